/*
 * Lists short-game players ranked by remaining distance, nearest first. On enable it builds a
 * rank-to-player table, then gives each item its player index and 1-based rank, hiding unused
 * items.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ShortGame_ShotInfo : IGUI
{
    [SerializeField]
    private List<UI_ShortGame_ShotInfo_Item> itemList;

    private int[] idxArray;

    private void OnEnable()
    {
        SortPlayerIdxByDistance();
        UpdateUI();
    }

    private void SortPlayerIdxByDistance()
    {
        // Zeros in the new array mark free ranks, since player indices start at 1.
        idxArray = new int[RoundInfo.Instance.TheNumberOfPlayer];

        for (int i = 0; i < RoundInfo.Instance.TheNumberOfPlayer; ++i)
        {
            int rank = 0;
            for (int j = 0; j < RoundInfo.Instance.TheNumberOfPlayer; ++j)
            {
                if (i != j)
                {
                    float distance = PlayerInfo.Instance.GetRemainDistance(j + 1);
                    float myDistance = PlayerInfo.Instance.GetRemainDistance(i + 1);

                    // rank counts only strictly closer players, so tied players share the same
                    // starting rank.
                    if (myDistance > distance)
                    {
                        ++rank;
                    }
                }
            }
            // If the rank is taken, the player moves to the next free one. Example: two players
            // tied nearest both start at 0, and the second lands in slot 1.
            while(rank < RoundInfo.Instance.TheNumberOfPlayer)
            {
                if(idxArray[rank] == 0)
                {
                    idxArray[rank] = i + 1;
                    break;
                }
                else
                {
                    ++rank;
                    continue;
                }    
            }
        }
    }

    private void UpdateUI()
    {
        for (int i = 0, nMax = itemList.Count; i < nMax; ++i)
        {
            if (i < RoundInfo.Instance.TheNumberOfPlayer)
            {
                itemList[i].SetActive(true);
                itemList[i].UpdateUI(idxArray[i], i + 1);
            }
            else
            {
                itemList[i].SetActive(false);
            }
        }
    }
}
