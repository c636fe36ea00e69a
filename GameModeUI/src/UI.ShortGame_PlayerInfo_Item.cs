/*
 * Shows one short-game player row in either its selected or its unselected variant. Exactly one
 * variant is activated, and the name, distance text, score text and best-player marker are written
 * into it.
 */
using UnityEngine;

public class UI_ShortGame_PlayerInfo_Item : MonoBehaviour
{
	[Header("Selected")]
	[SerializeField]
	private GameObject selectedObj;
	[SerializeField]
	private GameObject selectedBestPlayer;

	[SerializeField] private UILabel selectedPlayerName;

	[SerializeField]
	private UILabel selectedDistanceHole;

	[SerializeField]
	private UILabel selectedScoreLabel;

	[SerializeField]
	private UITexture userPicture;

	[SerializeField]
	private GameObject basePicture;

	[Header("Unselected")]
	[SerializeField]
	private GameObject unselectedObj;
	[SerializeField]
	private GameObject unselectedBestPlayer;

	[SerializeField] private UILabel unselectedPlayerName;

	[SerializeField]
	private UILabel unselectedDistanceHole;

	[SerializeField]
	private UILabel unselectedScoreLabel;

	/// <summary>
	/// Only the visible variant's labels are written; the hidden variant keeps whatever it showed
	/// before.
	/// </summary>
	public void UpdatePlayerInfo(string playerName, string nearestDistance, string evenScore, bool bBestScore, bool bSelected)
	{
		if (bSelected)
		{
			selectedObj.SetActive(true);
			unselectedObj.SetActive(false);


			selectedPlayerName.text = playerName;
			selectedDistanceHole.text = nearestDistance;
			selectedScoreLabel.text = evenScore;
			// Here the best marker follows bBestScore, unlike the near-pin row, which always hides
			// it.
			selectedBestPlayer.SetActive(bBestScore);
		}
        else
		{
			selectedObj.SetActive(false);
			unselectedObj.SetActive(true);

			unselectedPlayerName.text = playerName;
			unselectedDistanceHole.text = nearestDistance;
			unselectedScoreLabel.text = evenScore;
			unselectedBestPlayer.SetActive(bBestScore);
		}
	}
}
