/*
 * On enable, this fills in the course name, the current hole number followed by 'H', and that
 * hole's par from CCInfo, and it clears the distance label.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UI_HoleInfo : IGUI {
	[SerializeField]
	private UILabel fieldNameLabel;
	[SerializeField]
	private UILabel holeLable;
	[SerializeField]
	private UILabel parLabel;
	[SerializeField]
	private UILabel distanceLable;
	[SerializeField]
	private UILabel windSpeedLable;

	private void OnEnable () {
		UpdateUI ();
	}

	public void UpdateUI () {
		fieldNameLabel.text = RoundInfo.Instance.CCName;
		holeLable.text = RoundInfo.Instance.CurrentHole.ToString() + "H";
		// holeData is indexed by hole number, so hole 3 reads holeData[3].
		parLabel.text = string.Format("{0}{1}", "Par", CCInfo.Instance.holeData[RoundInfo.Instance.CurrentHole].Par);
		distanceLable.text = "";
	}

}
