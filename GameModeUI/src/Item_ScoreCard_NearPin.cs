/*
 * Fills one player's row of a near-pin score card from the shared NearPinScore data. The row shows
 * the player's alias, a distance for each finished hole, a marker on the best hole, the best
 * distance and a rank sprite. It hides itself when its player index is not a playing player.
 * UpdateUI is the entry point, and it calls SetRankImage only once a best hole exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Item_ScoreCard_NearPin : ScoreCardItem
{
    /// <summary>
    /// Inspector-wired widgets for one hole column: its distance label and the icon shown on the
    /// player's best hole.
    /// </summary>
    [Serializable]
    class Hole
    {
        public UILabel distance;
        public GameObject bestIcon;
    }

    [SerializeField]
    int playerIdx;
    [SerializeField]
    UILabel playerName;
    [SerializeField]
    UISprite rankIcon;
    [SerializeField]
    UISprite playerColor;
    [SerializeField]
    List<Hole> holeList;
    [SerializeField]
    UILabel finalDis;

    public override void UpdateUI()
    {
        NearPinScore data = ScoreData.Instance as NearPinScore;
        int nowHoleIdx = RoundInfo.Instance.GetCurrentHoleIdx();

        if(PlayerInfo.Instance.IsPlayingPlayer(playerIdx))
        {
            playerName.text = PlayerInfo.Instance.GetAlias(playerIdx);
            gameObject.SetActive(true);

            // Starts as "no best hole". If it is still -1 after the lookup, the final column shows
            // "-" and the rank icon stays hidden.
            int bestHoleIdx = -1;
            float bestDis = float.PositiveInfinity;
            data.TryGetBestDistanceAndHoleIdx(playerIdx, ref bestHoleIdx, ref bestDis);

            // Holes up to the current index show their distance and later holes are blanked. With
            // 4 holes and nowHoleIdx 2, holes 0 to 2 are filled and hole 3 is empty. holeList
            // needs at least GameHoleCount entries.
            for (int setHoleIdx = 0; setHoleIdx < RoundInfo.Instance.GameHoleCount; setHoleIdx++)
            {
                if (setHoleIdx <= nowHoleIdx)
                {
                    holeList[setHoleIdx].bestIcon.SetActive(setHoleIdx == bestHoleIdx);
                    float dis = data.GetDistance(playerIdx, setHoleIdx);
                    holeList[setHoleIdx].distance.text = EnvironInfo.Instance.GetConvertedDistanceStr(dis);
                }
                else
                {
                    holeList[setHoleIdx].bestIcon.SetActive(false);
                    holeList[setHoleIdx].distance.text = "";
                }
            }

            if (bestHoleIdx == -1)
            {
                finalDis.text = "-";
                rankIcon.gameObject.SetActive(false);
            }
            else
            {
                finalDis.text = EnvironInfo.Instance.GetConvertedDistanceStr(bestDis);
                rankIcon.gameObject.SetActive(true);
                SetRankImage(data.GetRank(playerIdx), ref rankIcon);
            }
        }
        else
            gameObject.SetActive(false);
    }


    void SetRankImage(int rank, ref UISprite image)
    {
        // Ranks 1 to 5 each get their own sprite and any other rank gets the rank6 sprite. A rank
        // of 0 or below hides the image, overriding the SetActive(true) done just before in
        // UpdateUI.
        image.gameObject.SetActive(rank > 0);
        switch (rank)
        {
            case 1:
                image.spriteName = "popup_score_rank1";
                break;
            case 2:
                image.spriteName = "popup_score_rank2";
                break;
            case 3:
                image.spriteName = "popup_score_rank3";
                break;
            case 4:
                image.spriteName = "popup_score_rank4";
                break;
            case 5:
                image.spriteName = "popup_score_rank5";
                break;
            default:
                image.spriteName = "popup_score_rank6";
                break;
        }
    }
}
