/*
 * Builds the short-game player list. Rows are stacked for active players, with a taller slot for
 * the current player. Each call caches every player's nearest distance and shot count, keyed by
 * 0-based row. A single best player is picked from those caches, then each row is filled with
 * alias, distance text, even-score text and the best and selected flags. The caches persist
 * between calls, and entries for rows that later become inactive are kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ShortGame_PlayerInfo : IGUI
{
	[SerializeField] private List<UI_ShortGame_PlayerInfo_Item> playerUI;

	private const float unselectedHeight = 78f;

	private const float selectedHeight = 90f;

	private Dictionary<int, float> nearestDistanceDic = new Dictionary<int, float>();
	private Dictionary<int, int> shotCountDic = new Dictionary<int, int>();


	public void UpdateUI()
	{
		int cnt = RoundInfo.Instance.TheNumberOfPlayer;
		int idx = RoundInfo.Instance.NowPlayer;
		Vector3 localPosition = Vector3.zero;
		for (int i = 0; i < playerUI.Count; ++i)
		{
			if (i < cnt)
			{
				playerUI[i].transform.localPosition = localPosition;
				playerUI[i].gameObject.SetActive(true);
				float hegiht = (i + 1) == RoundInfo.Instance.NowPlayer ? selectedHeight : unselectedHeight;
				localPosition -= new Vector3(0f, hegiht, 0f);
				int shotCount = PlayerInfo.Instance.GetTheNumberOfShot(i + 1);
				if((i+1) == idx)
				{
					// The current player's count includes the shot about to be played.
					shotCount += 1;
				}

				float distance = PlayerInfo.Instance.GetNearestDistance(i + 1);

				if (nearestDistanceDic.ContainsKey(i) == false)
				{
					nearestDistanceDic.Add(i, distance);
				}
				else
				{
					nearestDistanceDic[i] = distance;
				}

				if(shotCountDic.ContainsKey(i) == false)
				{
					shotCountDic.Add(i, shotCount);
				}
				else
				{
					shotCountDic[i] = shotCount;
				}

				
			}
			else
			{
				playerUI[i].gameObject.SetActive(false);
			}
		}

		int bestPlayerIdx = -1;
		GetBestPlayer(ref bestPlayerIdx);

		for (int i = 0; i < cnt; ++i)
		{
			int totalScore = PlayerInfo.Instance.GetTotalScore(i+1);
			string evenScore = RoundInfo.Instance.GetEvenScore(totalScore, false);

			string recentHoleInDistance = "-";
			// Both conditions mean at least one shot has been taken, because the current player's
			// count carries the +1. Example: the player who is up with a count of 1 has taken none
			// and shows a dash.
			if (shotCountDic[i] > 1 || (shotCountDic[i] == 1 && idx != i + 1))
            {
				recentHoleInDistance = EnvironInfo.Instance.GetConvertedDistanceStr(PlayerInfo.Instance.GetNearestDistance(i + 1));
            }


            string playerName = PlayerInfo.Instance.GetAlias(i+1);

			playerUI[i].UpdatePlayerInfo(playerName, recentHoleInDistance, evenScore, i == bestPlayerIdx, (i + 1) == idx);
		}
	}

	/// <summary>
	/// Yields the row with the strictly smallest cached distance, or -1 when no best can be marked.
	/// </summary>
	private void GetBestPlayer(ref int idx)
	{
		idx = -1;
		// With fewer than two cached players, no best player is marked.
		if(nearestDistanceDic.Count < 2)
        {
			return;
        }
		if(nearestDistanceDic.Count <= 0)
        {
			return;
        }
		// Row 0 starts as best only if its count exceeds one. A strictly smaller distance
		// elsewhere replaces it, and ties keep the earlier row.
		idx = shotCountDic[0] > 1 ? 0 : -1;
		float bestDist = nearestDistanceDic[0];
		int bestCnt = 0;
		foreach(KeyValuePair<int, float> info in nearestDistanceDic )
        {
			if(info.Value == bestDist)
            {
				++bestCnt;
            }
			else if(info.Value < bestDist)
            {
				idx = info.Key;
				bestDist = info.Value;
            }
        }

		// bestCnt reaches the entry count only when every cached distance is identical; in that
		// case no one is marked best.
		if(bestCnt == nearestDistanceDic.Count)
        {
			idx = -1;
        }

	}
}
