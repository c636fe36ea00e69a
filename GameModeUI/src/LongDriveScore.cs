/*
 * Stores long-drive distances per player and shot, and answers best-shot, best-player and rank
 * queries. Values are compared with the inherited IsBetterScore, so the ordering follows
 * compareType. A missing player or shot reads as -1, and SetDistance inserts or overwrites one
 * entry.
 */
using System.Collections.Generic;

public class LongDriveScore : ScoreData
{
    Dictionary<int, Dictionary<int, float>> distanceDic; // <playerIdx, <shotCount, distance>>

    public LongDriveScore()
    {
        distanceDic = new Dictionary<int, Dictionary<int, float>>();
    }

    public float GetDistance(int playerIdx, int shotCount) // return -1 is not achieved
    {
        if (!distanceDic.ContainsKey(playerIdx))
        {
            return -1;
        }
        if(!distanceDic[playerIdx].ContainsKey(shotCount)) {
            return -1;
        }

        return distanceDic[playerIdx][shotCount];
    }

    // need: 게임 실행 시 초기 SetDistance
    public void SetDistance(int playerIdx, int shotCount, float distance)
    {
        if(!distanceDic.ContainsKey(playerIdx)) {
            distanceDic.Add(playerIdx, new Dictionary<int, float>());
        }
        if(!distanceDic[playerIdx].ContainsKey(shotCount)) {
            distanceDic[playerIdx].Add(shotCount, distance);
        }
        else {
            distanceDic[playerIdx][shotCount] = distance;
        }
    }

    public float GetBestDistance(int playerIdx) // return -1 is not achieved
    {
        int bestShotCount = -1;
        float bestDistance = 0;

        if (!distanceDic.ContainsKey(playerIdx))
        {
            return -1;
        }
        foreach (KeyValuePair<int, float> item in distanceDic[playerIdx])
        {
            // The first entry is taken unconditionally. After that, an entry replaces the best
            // unless the held best ranks Better, so ties go to the later shot. Under
            // HigherIsBetter, 230 then 250 then 250 ends on the last 250.
            if (-1 == bestShotCount || ScoreCompareType.Better != IsBetterScore(bestDistance, item.Value))
            {
                bestShotCount = item.Key;
                bestDistance = item.Value;
            }
        }

        // Reached only when the player's shot dictionary exists but is empty.
        if (-1 == bestShotCount)
        {
            return -1;
        }
        return bestDistance;
    }

	public bool TryGetBestShot(int playerIdx, ref int bestShotCount, ref float bestDistance)
	{
		bestShotCount = -1;
        bestDistance = 0;

        if (!distanceDic.ContainsKey(playerIdx))
        {
            return false;
        }
        foreach (KeyValuePair<int, float> item in distanceDic[playerIdx])
        {
            // An out-of-bounds drive (-1) has no distance to be the best.
            if (item.Value == -1)
                continue;
            // An entry replaces the best only when the held best ranks Worse than it, so ties keep
            // the earlier shot. If every value was -1, the method still returns true with
            // bestShotCount -1.
            if (-1 == bestShotCount || ScoreCompareType.Worse == IsBetterScore(bestDistance, item.Value))
            {
                bestShotCount = item.Key;
                bestDistance = item.Value;
            }
        }

        return true;
	}

    public int GetBestPlayer(int shotCount)
    {
        int bestPlayerIdx = 0;
        float bestDistance = 0;

        // Players are numbered from 1, and the first playing player is taken unconditionally. A
        // player without this shot competes with -1, and 0 is returned when no one is playing.
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; ++i)
        {
            if (PlayerInfo.Instance.IsPlayingPlayer(i))
            {
                float distance = GetDistance(i, shotCount);

                if (0 == bestPlayerIdx || ScoreCompareType.Worse == IsBetterScore(bestDistance, distance))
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
        List<int> bestDistanceList = new List<int>();

        foreach (KeyValuePair<int, Dictionary<int, float>> item in distanceDic)
        {
            bestDistanceList.Add(item.Key);
        }

        int bestPlayerIdx = -1;
        float bestDistance = 0;

        // Only players with some recorded shot are considered, and -1 is returned when there are
        // none.
        for (int i = 0, count = bestDistanceList.Count; i < count; ++i)
        {
            float distance = GetBestDistance(bestDistanceList[i]);

            if (0 == i || ScoreCompareType.Worse == IsBetterScore(bestDistance, distance))
            {
                bestPlayerIdx = bestDistanceList[i];
                bestDistance = distance;
            }
        }
        return bestPlayerIdx;
    }

    public int GetRank(int playerIdx)
    {
        int rank = 1;
        float distance = GetBestDistance(playerIdx);

        List<int> listPlayerIdx = new List<int>();

        foreach (KeyValuePair<int, Dictionary<int, float>> item in distanceDic)
        {
            listPlayerIdx.Add(item.Key);
        }

        for (int i = 0, count = listPlayerIdx.Count; i < count; ++i)
        {
            int idx = listPlayerIdx[i];
            float otherDistance = GetBestDistance(idx);

            // Rank is 1 plus the number of players whose best ranks above this one, so ties share
            // a rank. Under HigherIsBetter, bests of 250, 230 and 250 rank the 230 player third
            // and both 250 players first. A player compares Same with itself.
            if (ScoreCompareType.Worse == IsBetterScore(distance, otherDistance))
            {
                ++rank;
            }
        }
        return rank;
    }
}
