/*
 * Near-pin score card. The headers show the course name and hole columns labelled "1Hole", "2Hole"
 * and so on. Each row up to the player count then refreshes itself, and the rest are hidden.
 * CloseUI exits the game first when the card was shown as End.
 */
using System.Collections.Generic;
using UnityEngine;
public class UI_ScoreCard_NearPin : ScoreCard
{
    [Header("Title")]
    [SerializeField]
    UILabel ccNameLabel;
    [SerializeField]
    UILabel holeLabel;
    [SerializeField]
    List<UILabel> holeList;
    [SerializeField]
    UILabel finalLabel;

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
        holeLabel.text = "Hole";
        for (int i = 0, max = holeList.Count; i < max; i++)
            holeList[i].text = (i + 1).ToString() + "Hole";
        finalLabel.text = "Final";
    }

    void UpdateScore()
    {
        for (int i = 0, max = itemList.Count; i < max; i++)
        {
            if (i < RoundInfo.Instance.TheNumberOfPlayer)
                itemList[i].UpdateUI();
            else
                if (itemList[i].gameObject.activeSelf)
                    itemList[i].gameObject.SetActive(false);
        }
    }

    public override void CloseUI()
    {
        // Only the End view ends the game; View and Popup just hide the card.
        if (uiType == UIType.End)
            Singleton<GameSystem>.Instance.ExitGame(true);
        GUIManager.Instance.HideUI<UI_ScoreCard_NearPin>();
    }
}
