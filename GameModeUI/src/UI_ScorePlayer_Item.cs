/*
 * Shows one player's scorecard row: the name, per-hole cells that pass scores and marks through to
 * UI_ScoreHole_Item, and the total.
 */
using UnityEngine;
using UnityEngine.UI;



using System.Collections.Generic;

public class UI_ScorePlayer_Item : MonoBehaviour
{
    [SerializeField] private UISprite playerRankBack;

    [SerializeField] private UISprite playerRankImage;

    [SerializeField] private UILabel playerNameLabel;

    [SerializeField] private List<UI_ScoreHole_Item> holeList;
    [SerializeField] private UILabel totalScoreLabel;

    public void ActivePlayer(bool bActive)
    {
        gameObject.SetActive(bActive);
    }

    public void UpdateItem(int playerIdx, int rank)
    {
    }

    /// <summary>
    /// Ranks 1 to 5 get their own sprite names; anything else, including 0 or negative values, gets
    /// the rank-6 sprite.
    /// </summary>
    private string GetRank(int rank)
    {
        switch (rank)
        {
            case 1:
                return "popup_score_rank1";
            case 2:
                return "popup_score_rank2";
            case 3:
                return "popup_score_rank3";
            case 4:
                return "popup_score_rank4";
            case 5:
                return "popup_score_rank5";
            default:
                return "popup_score_rank6";
        }
    }

    public void SetPlayerName(string name)
    {
        playerNameLabel.text = name;
    }

    /// <summary>
    /// hole is a zero-based index into holeList, and a value outside the list throws.
    /// </summary>
    public void SetScore(int hole, string score)
    {
        holeList[hole].SetScore(score);
    }
    public void SetScoreIcon( int hole, int score)
    {
        holeList[hole].SetScoreIcon(score);
    }

    public void SetTotalScore(string score)
    {
        totalScoreLabel.text = score;
    }
}
