/*
 * Shows the flat distance and height difference from the ball to ipPos and the field-type text at
 * ipPos, and places the panel at ipPos's 2D UI position. All of this is recomputed on each SetIP
 * call.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UI_IPDistanceHeight_Panel : IGUI {
	[SerializeField]
	private UILabel titleDistanceLabel;
	[SerializeField]
	private UILabel titleHeightLabel;
	[SerializeField]
	private UILabel distanceLabel;
	[SerializeField]
	private UILabel heightLabel;
	[SerializeField]
	private UILabel attributeLabel;

	[SerializeField]
	private Transform target;

	private Vector3 ipPos;

	public override void Init () {
		titleDistanceLabel.text = TextLoader.Get(20031);
		titleHeightLabel.text = TextLoader.Get(20032);
	}

	public void SetIP (Vector3 ipPos) {
		this.ipPos = ipPos;

		UpdateUI ();
	}

	private void UpdateUI () {

		Vector3 d = ipPos - Ball.Instance.transform.position;
		// The vertical offset is the height, and zeroing y leaves the ground distance. For
		// example, an offset of (3, -1, 4) gives height -1 and distance 5.
		float height = d.y;
		d.y = 0;
		float distance = d.magnitude;
		distanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(distance);
		heightLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(height);
		attributeLabel.text = TextLoader.GetAttributeText (Ball.Instance.GetFieldType (ipPos));

		target.localPosition = Util.GetPositionTo2DUI (ipPos);
	}
}
