/*
 * Refreshes the short-game start panel for the current player and picks a speech line for them.
 * Each call records that player's nearest distance, shot count and total score in dictionaries
 * keyed by player index. GetSpeech ranks the player only against the entries recorded so far, so
 * players not yet seen are left out. The title text is set once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ShortGame_Start : IGUI
{
	[SerializeField] private UILabel remainDistanceTitle;

	[SerializeField] private UILabel remainDistanceLabel;

	[SerializeField] private UILabel stateLabel;

	[SerializeField] private UILabel nicknameLable;

	[SerializeField] private UILabel shotCountLabel;

	[SerializeField] private List<UIWidget> playerColorWidget;

	private Dictionary<int, int> shotCountDic = new Dictionary<int, int>();
	private Dictionary<int, float> scoreDistanceDic = new Dictionary<int, float>();
	private Dictionary<int, int> totalScoreDic = new Dictionary<int, int>();

	private void Awake()
	{
		remainDistanceTitle.text = TextLoader.Get(20002);
	}

	public void UpdateUI()
	{
		int playerIdx = RoundInfo.Instance.NowPlayer;
		float distance = PlayerInfo.Instance.GetRemainDistance(playerIdx);
		// The +1 counts the shot about to be played, so the count is 1 before any shot is taken.
		int shotCount = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx) + 1;
		float scoreDistance = PlayerInfo.Instance.GetNearestDistance(playerIdx);

		shotCountLabel.text = string.Format("{0}/{1}", shotCount, 2);
		nicknameLable.text = PlayerInfo.Instance.GetAlias(playerIdx);
		remainDistanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(distance);

		if(scoreDistanceDic.ContainsKey(playerIdx) == false)
        {
			scoreDistanceDic.Add(playerIdx, scoreDistance);
        }
        else
        {
			scoreDistanceDic[playerIdx] = scoreDistance;
        }

		if (shotCountDic.ContainsKey(playerIdx) == false)
		{
			shotCountDic.Add(playerIdx, shotCount);
		}
		else
		{
			shotCountDic[playerIdx] = shotCount;
		}

		if(totalScoreDic.ContainsKey(playerIdx) == false)
        {
			totalScoreDic.Add(playerIdx, PlayerInfo.Instance.GetTotalScore(playerIdx));
        }
        else
        {
			totalScoreDic[playerIdx] = PlayerInfo.Instance.GetTotalScore(playerIdx);
        }

		stateLabel.text = GetSpeech(playerIdx);

		for (int i = 0, nMax = playerColorWidget.Count; i < nMax; ++i)
		{
			playerColorWidget[i].color = Define.GetPlayerUIColor(RoundInfo.Instance.NowPlayer);
		}
	}

	private string GetSpeech(int idx)
    {
		// A count of 1 means no shot has been taken yet; one of three lines, 20036 to 20038, is
		// then chosen at random.
		if (shotCountDic[idx] <= 1)
		{
			return TextLoader.Get(UnityEngine.Random.Range(0, 3) + 20036);
		}

		int sameCount = 0;
		int roundLevel = GetRoundLevel(idx, ref sameCount);

		// sameCount includes the player's own entry, so this fires only when every recorded
		// distance is equal.
		if(sameCount == scoreDistanceDic.Count)
        {
			return TextLoader.Get(20039);
        }

		// When the recorded totals sum to zero, the line depends only on this hole's ranking.
		if (IsFirstHole())
		{
			switch (roundLevel)
			{
				case 1:
					return TextLoader.Get(20040);
				case 2:
					return TextLoader.Get(20041);
				case 3:
					return TextLoader.Get(20042);
				default:
					return TextLoader.Get(20043);
			}
		}

		int totalLevel = GetTotalLevel(idx, ref sameCount);
		if(totalLevel == 1)
        {
			return TextLoader.Get(20044);
        }

		return TextLoader.Get(20045);
    }

	/// <summary>
	/// Level is 1 plus the number of players with a larger nearest distance. Example: with
	/// distances 3, 5 and 8, the player at 3 gets level 3. The player's own entry also adds to
	/// sameLevelCount.
	/// </summary>
	private int GetRoundLevel(int idx, ref int sameLevelCount)
    {
		sameLevelCount = 0;
		int level = 1;
		float distance = scoreDistanceDic[idx];
		foreach (KeyValuePair<int, float> kv in scoreDistanceDic)
		{
			if (kv.Value > distance)
			{
				++level;
			}
			else if(kv.Value == distance)
            {
				++sameLevelCount;
            }
		}
		return level;
    }

	/// <summary>
	/// Level is 1 plus the number of other players with a higher total; the player's own entry is
	/// skipped in both counts.
	/// </summary>
	private int GetTotalLevel(int idx, ref int sameLevelCount)
    {
		sameLevelCount = 0;
		int level = 1;
		int totalScore = totalScoreDic[idx];
		foreach(KeyValuePair<int, int> kv in totalScoreDic)
        {
			if (kv.Key != idx)
			{
				if (kv.Value > totalScore)
				{
					++level;
				}
				else if(kv.Value == totalScore)
                {
					++sameLevelCount;
                }
			}
        }
		return level;
    }

	private bool IsFirstHole()
    {
		int totalcount = 0;
		foreach (KeyValuePair<int, int> kv in totalScoreDic)
		{
			totalcount += kv.Value;
		}
		return totalcount == 0;
	}

}
