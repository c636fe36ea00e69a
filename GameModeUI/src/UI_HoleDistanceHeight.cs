/*
 * Shows the flat distance and height difference from the ball to the hole, formatted by
 * EnvironInfo, at the hole's 2D UI position. Both values are computed once per SetHole call.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UI_HoleDistanceHeight : IGUI {
	[SerializeField]
	private UILabel titleDistanceLabel;
	[SerializeField]
	private UILabel titleHeightLabel;
	[SerializeField]
	private UILabel distanceLabel;
	[SerializeField]
	private UILabel heightLabel;

	[SerializeField]
	private Transform target;

	private Vector3 holePos;

	public override void Init () {
		titleDistanceLabel.text = TextLoader.Get(20031);
		titleHeightLabel.text = TextLoader.Get(20032);
	}

	public void SetHole (Vector3 holePos) {
		this.holePos = holePos;

		Vector3 d = holePos - Ball.Instance.transform.position;
		// The vertical offset is the height; zeroing y leaves the ground distance. An offset of
		// (30, 2, 0) gives distance 30 and height 2.
		float height = d.y;
		d.y = 0;
		float distance = d.magnitude;
		distanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(distance);
		heightLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(height);
		UpdateUI ();
	}

	private void UpdateUI () {
		target.localPosition = Util.GetPositionTo2DUI (holePos);
	}
}
