/*
 * Draws one player's row for the long-drive mode from that player's index. The abstract base fixes
 * the single entry point, UpdateUI(playerIdx). The long-drive version reads the score singleton as
 * a LongDriveScore and compares the index with RoundInfo's current player. It then shows either
 * the selected or the unselected set of widgets and fills in the name, best distance, shot count
 * and rank sprite.
 */
using UnityEngine;
using UnityEngine.UI;




public abstract class Item_PlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Implementations redraw the whole row for the given player index and keep no other input.
    /// </summary>
    public abstract void UpdateUI(int playerIdx);
}

public class Item_PlayerInfo_LongDrive : Item_PlayerInfo
{
    [Header("Selected")] [SerializeField]
    private GameObject selectedObj;

    [SerializeField] private UISprite selectedRank;
    [SerializeField] private UILabel selectedPlayerName;
    [SerializeField] private UILabel selectedScoreLabel;
    [SerializeField] private UILabel shotCount;
    [SerializeField] private UITexture userPicture;
    [SerializeField] private GameObject basePicture;

    [Header("Unselected")] [SerializeField]
    private GameObject unselectedObj;

    [SerializeField] private UISprite unselectedRank;
    [SerializeField] private UILabel unselectedPlayerName;
    [SerializeField] private UILabel unselectedScoreLabel;
    [SerializeField] private UILabel unselectedShotCount;

    public override void UpdateUI(int playerIdx)
    {
        var gameScore = ScoreData.Instance as LongDriveScore;
        // Only the player whose turn it is gets the selected layout; every other index uses the
        // unselected widgets.
        var isSelected = RoundInfo.Instance.NowPlayer == playerIdx ? true : false;
        var playerName = PlayerInfo.Instance.GetAlias(playerIdx);

        var distanceString = "";
        var rank = -1;
        var bestDistance = gameScore.GetBestDistance(playerIdx);
        // A best distance of -1 means no distance is recorded yet, so the score shows "-" and rank
        // -1 later hides the rank sprite.
        if (bestDistance == -1.0f) // 초기화
        {
            distanceString = "-";
            rank = -1;
        }
        else
        {
            distanceString = EnvironInfo.Instance.GetConvertedDistanceStr(bestDistance);
            rank = gameScore.GetRank(playerIdx);
        }

        if (isSelected) //객체때문에 분리
        {
            selectedObj.SetActive(true);
            unselectedObj.SetActive(false);

            selectedPlayerName.text = playerName;
            selectedScoreLabel.text = distanceString;
            // For the player on the tee the count includes the shot being taken, so with 2 shots
            // done it reads "3/" plus the maximum.
            var currentCount = PlayerInfo.Instance.GetTheNumberOfShot(RoundInfo.Instance.NowPlayer) + 1;
            shotCount.text = currentCount.ToString() + "/" + Define.maxLongDriveShotCount.ToString();

            selectedRank.gameObject.SetActive(false == (rank == -1));
            SetRankImage(rank, ref selectedRank);
        }
        else
        {
            selectedObj.SetActive(false);
            unselectedObj.SetActive(true);

            unselectedPlayerName.text = playerName;
            unselectedScoreLabel.text = distanceString;
            // Unselected players show only completed shots, with no +1.
            var currentCount = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx);
            unselectedShotCount.text = currentCount.ToString() + "/" + Define.maxLongDriveShotCount.ToString();

            unselectedRank.gameObject.SetActive(false == (rank == -1));
            SetRankImage(rank, ref unselectedRank);
        }
    }

    /// <summary>
    /// Ranks 1 to 5 get their own sprites. Rank 6 and any other value, including -1, fall through
    /// to the rank-6 sprite, but for -1 the image is hidden first.
    /// </summary>
    private void SetRankImage(int rank, ref UISprite image)
    {
        image.gameObject.SetActive(false == (rank == -1));
        switch (rank)
        {
            case 1:
                image.spriteName = "shortgame_near_score_rank1";
                break;
            case 2:
                image.spriteName = "shortgame_near_score_rank2";
                break;
            case 3:
                image.spriteName = "shortgame_near_score_rank3";
                break;
            case 4:
                image.spriteName = "shortgame_near_score_rank4";
                break;
            case 5:
                image.spriteName = "shortgame_near_score_rank5";
                break;
            case 6:
            default:
                image.spriteName = "shortgame_near_score_rank6";
                break;
        }
    }
}
