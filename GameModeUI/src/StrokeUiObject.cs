/*
 * Exposes the last awakened instance through the static i and holds tee anchor transforms set in
 * the inspector. On request it hides the minimap texture and the ball point marker.
 */
using UnityEngine;

public class StrokeUiObject : MonoBehaviour
{
	public static StrokeUiObject i;
	
	public UITexture textureMiniMap;
	public Transform TeePositionNGUI;
	public Transform TeePositionNGUIPromode;
	public Transform TeePositionNGUIPromodeSide;
	public Transform TeePosition2DShot;

	void Awake()
	{
		i = this;
	}

	public void OffScreenGameUi()
	{
		if(null != textureMiniMap.gameObject)
		{
			textureMiniMap.gameObject.SetActive(false);
		}

		if(null != UI_Ball_Point.i && null != UI_Ball_Point.i.gameObject)
		{
			UI_Ball_Point.i.gameObject.SetActive(false);
		}
	}

}
