/*
 * Fills one player's row of the long-drive score card from the shared score data. A player who is
 * not in play gets a hidden row; otherwise the row shows the alias, one distance per shot slot,
 * the best distance and a rank icon. UpdateUI reads the number of shots taken from PlayerInfo and
 * asks the LongDriveScore for the best shot number and its distance. It then walks the serialized
 * shot slots, so slots past the shots taken show a dash. SetRankImage picks the rank sprite only
 * once a best shot exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Item_ScoreCard_LongDrive : ScoreCardItem
{
    /// <summary>
    /// One shot slot in the row: a label for that shot's distance and an icon shown only on the
    /// player's best shot.
    /// </summary>
    [Serializable]
    private class Hole
    {
        public UILabel distance;
        public GameObject bestIcon;
    }

    /// <summary>
    /// Index of the player this row shows; every PlayerInfo and score query in UpdateUI is keyed by
    /// it.
    /// </summary>
    [SerializeField]
    private int playerIdx;
    [SerializeField]
    private UILabel playerName;
    [SerializeField]
    private UISprite rankIcon;
    [SerializeField]
    private UISprite playerColor;
    /// <summary>
    /// Slots in shot order; slot i shows shot number i + 1, so the list length caps how many shots
    /// the row can show.
    /// </summary>
    [SerializeField]
    private List<Hole> shotList;

    [SerializeField]
    private UILabel bestDistance;

    public override void UpdateUI()
    {
        var scoreData = ScoreData.Instance as LongDriveScore;

        if (PlayerInfo.Instance.IsPlayingPlayer(playerIdx))
        {
            playerName.text = PlayerInfo.Instance.GetAlias(playerIdx);
            gameObject.SetActive (true);
            // Start values for the ref arguments. If bestShot is still -1 after TryGetBestShot,
            // the summary below shows a dash and hides the rank icon.
            var bestShot = -1;
            var max = float.NegativeInfinity;

            var shotNumber = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx);
            scoreData.TryGetBestShot(playerIdx, ref bestShot, ref max);

            for (int i = 0, Count = shotList.Count; i < Count; i++)
            {
                // Shot numbers are 1-based. With 3 shots taken and 5 slots, slots 0 to 2 show
                // shots 1 to 3 and slots 3 and 4 show a dash with no best icon.
                var number = i + 1;
                if (number <= shotNumber)
                {
                    shotList[i].bestIcon.SetActive (number == bestShot);
                    var distance = scoreData.GetDistance(playerIdx, number);
                    // A stored distance of -1 is written as the OB text instead of being
                    // converted.
                    if(distance == -1)
                    {
                        //OB
                        shotList[i].distance.text = "OB";
                    }
                    else
                    {
                        shotList[i].distance.text = EnvironInfo.Instance.GetConvertedDistanceStr(distance);
                    }
                }
                else
                {
                    shotList[i].bestIcon.SetActive (false);
                    shotList[i].distance.text = "-";
                }
            }

            if(bestShot == -1)
            {
                bestDistance.text = "-";
                rankIcon.gameObject.SetActive(false);
            }
            else
            {
                // max holds the best distance returned through the ref argument, converted for
                // display like the per-shot values.
                bestDistance.text = EnvironInfo.Instance.GetConvertedDistanceStr(max);
                // Shown here, but SetRankImage hides it again when the rank is zero or below.
                rankIcon.gameObject.SetActive(true);
                var rank = scoreData.GetRank(playerIdx);
                SetRankImage(rank, ref rankIcon);
            }


        }
        else
        {
            gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Ranks 1 to 5 each get their own sprite; any other rank gets the rank-6 sprite. A rank of
    /// zero or below hides the image, though the rank-6 sprite name is still set.
    /// </summary>
    void SetRankImage(int rank, ref UISprite image)
    {
        image.gameObject.SetActive(rank > 0);
        if (rank == 1)
        {
            image.spriteName = "popup_score_rank1";
        }
        else if (rank == 2)
        {
            image.spriteName = "popup_score_rank2";
        }
        else if (rank == 3)
        {
            image.spriteName = "popup_score_rank3";
        }
        else if (rank == 4)
        {
            image.spriteName = "popup_score_rank4";
        }
        else if (rank == 5)
        {
            image.spriteName = "popup_score_rank5";
        }
        else
        {
            image.spriteName = "popup_score_rank6";
        }
    }
}
