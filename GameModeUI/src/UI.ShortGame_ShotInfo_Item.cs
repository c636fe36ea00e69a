/*
 * Fills one ranked row of the short-game shot results. It sets a rank icon, the player's
 * background, the alias and the remaining distance. Members get a profile texture; other players
 * get a numbered placeholder picture. Sprite names are picked by rank or by player index.
 */
using UnityEngine;

public class UI_ShortGame_ShotInfo_Item : MonoBehaviour
{
	[SerializeField] private UISprite rankIcon;

	[SerializeField] private UISprite background;

	[SerializeField] private UILabel nameLabel;

	[SerializeField] private UILabel distanceLabel;

	[SerializeField] private UISprite playerBaseImage;

	[SerializeField]
	private UITexture playerProfile;

	/// <summary>
	/// playerIdx is the 1-based player and rank the 1-based position.
	/// </summary>
	public void UpdateUI(int playerIdx, int rank)
	{
		rankIcon.spriteName = GetRankIcon(rank);
		background.spriteName = GetPictureBackground(playerIdx);
		nameLabel.text = PlayerInfo.Instance.GetAlias(playerIdx);
		distanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(PlayerInfo.Instance.GetRemainDistance(playerIdx));

		bool bMember= PlayerInfo.Instance.IsMember(playerIdx);
		// Exactly one of the two pictures is active: the profile for members, the placeholder
		// otherwise.
		playerBaseImage.gameObject.SetActive(!bMember);
		playerProfile.gameObject.SetActive(bMember);

		if(bMember == false)
		{
			playerBaseImage.spriteName = GetPlayerBaseImage(playerIdx);
		}
	}

	private string GetRankIcon(int rank)
	{
		// Any rank outside 1 to 5, including 0, falls back to the rank 6 icon.
		switch (rank)
		{
			case 1:
				return "shortgame_near_score_rank1";
			case 2:
				return "shortgame_near_score_rank2";
			case 3:
				return "shortgame_near_score_rank3";
			case 4:
				return "shortgame_near_score_rank4";
			case 5:
				return "shortgame_near_score_rank5";
			case 6:
			default:
				return "shortgame_near_score_rank6";
		}
	}

	private string GetPlayerBaseImage(int playerIdx)
	{
		// As with the rank icon, any index outside 1 to 5 maps to the sixth image.
		switch (playerIdx)
		{
			case 1:
				return "hud_player_info_pic_p1";
			case 2:
				return "hud_player_info_pic_p2";
			case 3:
				return "hud_player_info_pic_p3";
			case 4:
				return "hud_player_info_pic_p4";
			case 5:
				return "hud_player_info_pic_p5";
			case 6:
			default:
				return "hud_player_info_pic_p6";
		}
	}

	private string GetPictureBackground(int playerIdx)
	{
        switch (playerIdx)
        {
            case 1:
                return "hud_player_info_select_p1";
            case 2:
                return "hud_player_info_select_p2";
            case 3:
                return "hud_player_info_select_p3";
            case 4:
                return "hud_player_info_select_p4";
            case 5:
                return "hud_player_info_select_p5";
            case 6:
            default:
                return "hud_player_info_select_p6";
        }
    }

	/// <summary>
	/// Lets the list toggle the row without reaching into its GameObject.
	/// </summary>
	public void SetActive(bool bActive)
	{
		gameObject.SetActive(bActive);
	}
}
