/*
 * Long-drive score card. On each show it writes the course name and "Shot" headers numbered from
 * 1, then refreshes one row per player and hides rows beyond the player count. Closing from the
 * End view exits the game before hiding the card.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ScoreCard_LongDrive : ScoreCard
{
    [Header("Title")]
    [SerializeField]
    UILabel ccNameLabel;
    [SerializeField]
    UILabel shotLabel;
    [SerializeField]
    List<UILabel> shotList;
    [SerializeField]
    UILabel bestScoreLabel;

    [Header("UI")]
    [SerializeField]
    List<ScoreCardItem> itemList;
    protected override void UpdateUI()
    {
        UpdateTitle();
        UpdateScore();
    }

    void UpdateTitle()
    {
        ccNameLabel.text = CCInfo.Instance.CCName;
        shotLabel.text = "Shot";
        for (int i = 0, max = shotList.Count; i < max; i++)
            shotList[i].text = (i+1).ToString();
        bestScoreLabel.text = "Best";
    }

    void UpdateScore()
    {
        for(int i = 0, max = itemList.Count; i < max; i++)
        {
            // Rows past TheNumberOfPlayer are hidden: with 2 players and 4 rows, rows 0 and 1
            // refresh and rows 2 and 3 are hidden.
            if (i < RoundInfo.Instance.TheNumberOfPlayer)
                itemList[i].UpdateUI();
            else
                if(itemList[i].gameObject.activeSelf)
                    itemList[i].gameObject.SetActive(false);
        }
    }

    public override void CloseUI()
    {
        if (uiType == UIType.End)
            Singleton<GameSystem>.Instance.ExitGame(true);
        GUIManager.Instance.HideUI<UI_ScoreCard_LongDrive>();
    }
}
