/*
 * Refreshes the near-pin start panel for the current player. It shows shots taken out of two, the
 * nickname and the remaining distance, and tints every player-colour widget with that player's UI
 * colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_NearPin_Start : StartUI
{
	[SerializeField]
	private UILabel remainDistanceTitle;

	[SerializeField]
	private UILabel remainDistanceLabel;

	[SerializeField]
	private UILabel nicknameLable;

	[SerializeField]
	private UILabel shotCountLabel;

	[SerializeField]
	private List<UIWidget> playerColorWidget;

    public override void UpdateUI()
    {
        int playerIdx = RoundInfo.Instance.NowPlayer;
		// No +1 is added here, so the label counts shots already taken.
		int shotCount = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx);
		float distance = PlayerInfo.Instance.GetRemainDistance(playerIdx);

		// The denominator is fixed at 2.
		shotCountLabel.text = string.Format("{0}/{1}", shotCount, 2);
		nicknameLable.text = PlayerInfo.Instance.GetAlias(playerIdx);
		remainDistanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(distance);

		for (int i = 0, nMax = playerColorWidget.Count; i < nMax; ++i)
		{
			playerColorWidget[i].color = Define.GetPlayerUIColor(RoundInfo.Instance.NowPlayer);
		}
    }
}
