/*
 * Polls the pro mode setting each frame and, only when it changes, toggles the basic and pro
 * objects, the terrain and the mesh colour.
 */
using UnityEngine;

public class JayTest : MonoBehaviour
{
	/// <summary>
	/// Starts false, so nothing is toggled until the setting first reads true.
	/// </summary>
	bool bisPro = false;

	public GameObject objBasic;
	public GameObject objPro;

	public Terrain Terrain;
	public MeshRenderer mesh;
	// Start is called before the first frame update
	void Start()
	{
		
	}
	void Update()
	{
		CheckPromode();
	}
	public void CheckPromode()
	{
		if (bisPro != VSE_Setting.i.GetProModeOn())
		{
			bisPro = VSE_Setting.i.GetProModeOn();
			if (bisPro)
			{
				objBasic.SetActive(false);
				objPro.SetActive(true);
				Terrain.enabled = false;
                mesh.material.color = Color.black;
            }
			else
			{
				objBasic.SetActive(true);
				objPro.SetActive(false);
				Terrain.enabled = true;
                mesh.material.color = Color.white;
            }
		}
	}
}
