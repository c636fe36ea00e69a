/*
 * Stores near-pin distances per player and hole, and picks best holes, best players and ranks with
 * the inherited IsBetterScore, so orderings depend on compareType. An unrecorded player or hole
 * reads as 0, and SetDistance inserts or overwrites an entry.
 */
using System.Collections.Generic;

public class NearPinScore : ScoreData
{
    Dictionary<int, Dictionary<int, float>> distanceDic; // <playerIdx, <holeIdx, distance>>

    public NearPinScore()
    {
        distanceDic = new Dictionary<int, Dictionary<int, float>>();
    }

    public float GetDistance(int playerIdx, int holeIdx) // return 0 is not achieved
    {
        if (!distanceDic.ContainsKey(playerIdx))
        {
            return 0;
        }
        if (!distanceDic[playerIdx].ContainsKey(holeIdx))
        {
            return 0;
        }

        return distanceDic[playerIdx][holeIdx];
    }

    // need: 게임 실행 시 초기 SetDistance
    public void SetDistance(int playerIdx, int holeIdx, float distance)
    {
        if (!distanceDic.ContainsKey(playerIdx))
        {
            distanceDic.Add(playerIdx, new Dictionary<int, float>());
        }
        if (!distanceDic[playerIdx].ContainsKey(holeIdx))
        {
            distanceDic[playerIdx].Add(holeIdx, distance);
        }
        else
        {
            distanceDic[playerIdx][holeIdx] = distance;
        }
    }

	public bool TryGetBestDistanceAndHoleIdx(int playerIdx, ref int holeIdx, ref float distance)
	{
        holeIdx = -1;
        distance = 1000;

        if (!distanceDic.ContainsKey(playerIdx))
        {
            return false;
        }
        foreach (KeyValuePair<int, float> item in distanceDic[playerIdx])
        {
            // The first entry is always taken, so the starting 1000 never competes. After that, an
            // entry replaces the held one when IsBetterScore ranks the entry Worse than it. An
            // existing but empty dictionary still returns true with holeIdx -1 and distance 1000.
            if (-1 == holeIdx || ScoreCompareType.Worse == IsBetterScore(item.Value, distance))
            {
                holeIdx = item.Key;
                distance = item.Value;
            }
        }
        return true;
	}

    public int GetBestPlayer(int holeIdx)
    {
        int bestPlayerIdx = 0;
        float bestDistance = 1000;

        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; ++i)
        {
            // Only playing players with a distance recorded for this hole compete, and 0 is
            // returned if none qualifies.
            if (PlayerInfo.Instance.IsPlayingPlayer(i) && distanceDic.ContainsKey(i) && distanceDic[i].ContainsKey(holeIdx))
            {
                float distance = GetDistance(i, holeIdx);

                if (0 == bestPlayerIdx || ScoreCompareType.Worse == IsBetterScore(distance, bestDistance))
                {
                    bestPlayerIdx = i;
                    bestDistance = distance;
                }
            }
        }
        return bestPlayerIdx;
    }

    public int GetBestPlayer()
    {
        int bestPlayerIdx = 0;
        float bestDistance = 1000;

		Dictionary<int, float> dic = new Dictionary<int, float>();

		for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; ++i)
		{
			if (PlayerInfo.Instance.IsPlayingPlayer(i))
			{
				int holeNumber = 0;
                float distance = 0;
				// Each playing player contributes the single value that
				// TryGetBestDistanceAndHoleIdx picks, and players without records are left out.
				if(TryGetBestDistanceAndHoleIdx(i, ref holeNumber, ref distance)) {
					dic.Add(i, distance);
				}
			}
		}

		bestPlayerIdx = 0;
		bestDistance = 0;
		foreach (var item in dic)
		{
			// Uses the same replacement rule as the per-hole overload. Resetting bestDistance to 0
			// has no effect because the first item is taken unconditionally.
			if (0 == bestPlayerIdx || ScoreCompareType.Worse == IsBetterScore(item.Value, bestDistance))
			{
				bestPlayerIdx = item.Key;
				bestDistance = item.Value;
			}
		}

        return bestPlayerIdx;
    }

    public int GetRank(int playerIdx)
    {
        Dictionary<int, float> dic = new Dictionary<int, float>();

        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; ++i)
        {
            if (PlayerInfo.Instance.IsPlayingPlayer(i))
            {
                int holeNumber = 0;
                float distance = 1000;
                if (TryGetBestDistanceAndHoleIdx(i, ref holeNumber, ref distance))
                {
                    dic.Add(i, distance);
                }
            }
        }

        // -1 means the player is not playing or has no recorded distance.
        if (!dic.ContainsKey(playerIdx))
        {
            return -1;
        }

        int rank = 1;
        float score = dic[playerIdx];
        foreach (var item in dic)
        {
            // rank grows by one for each collected player whose value IsBetterScore ranks Worse
            // than this player's. The player itself compares Same, so a lone player ranks 1.
            if (ScoreCompareType.Worse == IsBetterScore(item.Value, score))
            {
                ++rank;
            }
        }

        return rank;
    }
}
