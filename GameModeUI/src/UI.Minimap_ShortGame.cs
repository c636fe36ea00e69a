/// <summary>
/// Short-game minimap header showing the course name, the hole number with an H suffix, and the
/// shot count.
/// </summary>
public class UI_Minimap_ShortGame : UI_Minimap
{
	[UnityEngine.SerializeField]
	private UILabel shotCountLabel;

	protected override void UpdateCCInfo()
	{
		// The +1 counts the shot about to be played, so a player with 0 shots taken sees 1/2.
		int shotCount = PlayerInfo.Instance.GetTheNumberOfShot(RoundInfo.Instance.NowPlayer) + 1;
		fieldNameLabel.text = RoundInfo.Instance.CCName;
		holeLabel.text = RoundInfo.Instance.CurrentHole.ToString() + "H";
		shotCountLabel.text = string.Format("{0}/{1}", shotCount, 2);
	}
}
