/*
 * Each time the card opens it copies the hole order, pars and player scores from RoundInfo, CCInfo
 * and PlayerInfo into private snapshots, ranks the players, and fills the course, hole, par and
 * player rows. Holes before the current one show scores. The current hole shows a score, '-' or a
 * blank, depending on the subclass hook and on whether that player finished it. In ROUNDING mode
 * each total carries a suffix relative to par, and the first player's per-hole scores are also
 * written to UserDataModel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public abstract class UI_Game_ScoreCard : UI_ScoreCard {
	/// <summary>
	/// Number of hole columns; holeCountLabel and parCountLabel must each hold at least this many
	/// labels.
	/// </summary>
	[SerializeField]
	private int	maxHoleCount = 18;

	[SerializeField]
	private UILabel ccNameLabel;
	[SerializeField]
	private UILabel titleHoleLabel;
	[SerializeField]
	private UILabel titleParLabel;
	[SerializeField]
	private UILabel titleTotalLabel;
	[SerializeField]
	private List<UILabel> holeCountLabel;
	[SerializeField]
	private List<UILabel> parCountLabel;
	[SerializeField]
	private UILabel parTotalLabel;
	[SerializeField]
	private List<UI_ScorePlayer_Item> playerList;

	/// <summary>
	/// Rebuilt by ParsingData in player-id order: entry i belongs to player i+1.
	/// </summary>
	private List<ScoreData> playerData = new List<ScoreData>();
	private CourseData courseData = new CourseData();

	/// <summary>
	/// Cell mode: ShowAll writes the score, JustUI writes '-', and Hide writes an empty string.
	/// </summary>
	private enum ScoreUIType {
		ShowAll,
		Hide,
		JustUI
	}

	private void OnEnable () {
		
	}

	public void UpdateDataUI () {
		ParsingData ();
		UpdateUI ();
	}

	public override void Init () {
		// Each time the card opens it shows the round as it stands.
		SetOpenCallback (UpdateDataUI, null);
		// The columns read 1 to maxHoleCount until UpdateUI writes the round's actual hole
		// numbers.
		titleHoleLabel.text = "Hole";
		for (int i = 0; i < maxHoleCount; i++) {
			holeCountLabel[i].text = (i+1).ToString();
		}

		titleParLabel.text = "Par";
		titleTotalLabel.text = "Total";
	}

	/// <summary>
	/// Reads hole scores 1 to 18 for player idx+1 into scoreData, keyed by hole number. Their sum
	/// becomes the total, and the player's HoleEnd state is recorded.
	/// </summary>
	private void SetPlayerScores (int idx) {
		playerData[idx].SetTotalScore (0);
		playerData[idx].scoreData.Clear ();

		int totalScore = 0;
		int playerNumber = idx + 1;		// playerID starts from 1
		for (int i = 1; i <= 18; i++) {
			playerData[idx].scoreData.Add (i, PlayerInfo.Instance.GetScore(playerNumber, i));
			totalScore += playerData[idx].scoreData[i];
		}
		playerData[idx].SetTotalScore (totalScore);
		playerData[idx].SetHoleEnd (PlayerInfo.Instance.GetState (playerNumber) == Define.PlayerState.HoleEnd);
	}

	private void ParsingData () {
		courseData.playerCount =  RoundInfo.Instance.TheNumberOfPlayer;
		courseData.holeInfo.Clear ();
		for (int i = 0, iMax = RoundInfo.Instance.HoleInfo.Count; i < iMax; i++) {
			courseData.holeInfo.Add (RoundInfo.Instance.HoleInfo [i]);
		}

		courseData.ccName = NewUIModeSelectCourseMultiPlay.ccName;
		courseData.parTotal = 0;
		courseData.parInfo.Clear ();
		for (int i = 0; i < courseData.holeInfo.Count; i++) {
			int holeIdx = courseData.holeInfo [i];
			// holeData is indexed by hole number; a hole number repeated in HoleInfo makes
			// parInfo.Add throw.
			int parValue = CCInfo.Instance.holeData [holeIdx].Par;
			courseData.parInfo.Add (holeIdx, parValue);
			courseData.parTotal += parValue;
		}
		courseData.currentHoleIdx = RoundInfo.Instance.CurrentHole;

		playerData.Clear ();
		for (int i = 0; i < courseData.playerCount; i++) {
			playerData.Add (new ScoreData (i, PlayerInfo.Instance.GetAlias (i + 1)));
			SetPlayerScores (i);
		}

		SetPlayerRanking ();
	}

	/// <summary>
	/// A player whose total is 0 gets rank -1. Otherwise the rank is 1 plus the number of other
	/// players with a nonzero total who compare better, and by default a lower total is better. For
	/// example, totals 72, 70, 70, 0 give ranks 3, 1, 1, -1.
	/// </summary>
	private void SetPlayerRanking () {
		int playerCount = playerData.Count;

		for (int i = 0; i < playerCount; i++) {
			if (playerData [i].totalScore == 0) {
				playerData [i].SetRank (-1);
			} else {
				int myRank = 1;
				for (int j = 0; j < playerCount; j++) {
					if (i != j) {
						int compareResult = 0;
						if (callbackGetBetterScore == null) {
							compareResult = playerData [j].totalScore - playerData [i].totalScore;
							compareResult = Mathf.Clamp (compareResult, -1, 1);
						} else {
							// The callback gets (own total, other total) and must return -1 when
							// the other is better; any other value leaves the rank unchanged.
							compareResult = callbackGetBetterScore (playerData [i].totalScore, playerData [j].totalScore);
						}
						if (compareResult == -1 && playerData [j].totalScore != 0) {
							myRank++;
						}
					}
				}
				playerData [i].SetRank (myRank);
			}
		}
	}

	private void SetPlayerOrderByRank () {
		int playerCount = playerData.Count;
		int[] orgIndex = new int [playerCount];
		int orgIndexLastPos = -1;

		for (int i = 0; i < playerCount; i++) {
			if (playerData [i].rank > 0) {
				for (int j = playerData [i].rank - 1; j < playerCount; j++) {
					if (orgIndex [j] == 0) {
						orgIndex [j] = playerData [i].idx;
						if (orgIndexLastPos < j) {
							orgIndexLastPos = j;
						}
						break;
					}
				}
			}
		}
		orgIndexLastPos++;
		for (int i = 0; i < playerCount; i++) {
			if (playerData [i].rank <= 0) {
				orgIndex [orgIndexLastPos] = playerData [i].idx;
				orgIndexLastPos++;
			}
		}

		ScoreData[] temp = new ScoreData[playerCount];
		for (int i = 0; i < playerCount; i++) {
			temp [i] = playerData [orgIndex[i]];
		}

		playerData.Clear ();
		for (int i = 0; i < temp.Length; i++) {
			playerData.Add(temp[i]);
		}
	}

	private void SetCourseName () {
		ccNameLabel.text = TermModel.GetTermFromKey (courseData.ccName);
	}

	/// <summary>
	/// Each played hole gets a column with its number and par, and the remaining columns are
	/// blanked. A 9-hole round on 18 columns leaves columns 9 to 17 empty.
	/// </summary>
	private void SetHoleAndParUI () {
		for (int i = 0; i < maxHoleCount; i++) {
			if (i < courseData.holeInfo.Count) {
				int holeNum = courseData.holeInfo [i];
				int parValue = courseData.parInfo [holeNum];
				holeCountLabel [i].text = holeNum.ToString ();
				parCountLabel [i].text = parValue.ToString ();
			} else {
				holeCountLabel[i].text = "";
				parCountLabel[i].text = "";
			}
		}

		parTotalLabel.text = courseData.parTotal.ToString ();
	}

	/// <summary>
	/// Returns the current hole's position in the play order. If that hole is not listed, it
	/// returns the hole count, so every listed hole counts as played.
	/// </summary>
	private int GetCurrentHoleIdx () {
		int pos = 0;
		for (int i = 0, iMax = courseData.holeInfo.Count; i < iMax; i++) {
			if (courseData.holeInfo [i] == courseData.currentHoleIdx) {
				break;
			}
			pos++;
		}
		return pos;
	}

	/// <summary>
	/// Subclass hook: returning false shows '-' on the current hole for players who have not
	/// finished it.
	/// </summary>
	protected virtual bool IsNeedToShowCurrentHoleScore () {
		return true;
	}

	/// <summary>
	/// Sums par over the positions before currentHoleIdx, and adds the current hole when bHoleEnd
	/// is true. For example, pars 4, 3, 5 with position 2 and bHoleEnd true give 12.
	/// </summary>
	private int GetEvenParCount(int currentHoleIdx, bool bHoleEnd = false) {
		int evenParTotal = 0;

		for (int i = 0; i < currentHoleIdx; i++) {
			int holeNum = courseData.holeInfo[i];
			evenParTotal += courseData.parInfo[holeNum];
		}
		if (bHoleEnd) {
			int holeNum = courseData.holeInfo[currentHoleIdx];
			evenParTotal += courseData.parInfo[holeNum];
		}

		return evenParTotal;
	}

	private void UpdateUI () {
		ScoreUIType scoreUIType = ScoreUIType.Hide;

		SetCourseName ();
		SetHoleAndParUI ();
		// set current hole index
		int currentHoleIdx = GetCurrentHoleIdx ();
		// playerList needs Define.maxPlayerCount rows; rows past the player count are deactivated.
		for (int i = 0; i < Define.maxPlayerCount; i++) {
			if (i < playerData.Count) {
				// player info on card
				(playerList [i]).UpdateItem (playerData[i].idx + 1, playerData[i].rank);
				playerList [i].ActivePlayer (true);
				playerList [i].SetPlayerName (playerData[i].playerName);

				for (int j = 0; j < maxHoleCount; j++) {
					if (j >= courseData.holeInfo.Count) {
						scoreUIType = ScoreUIType.Hide;
					} else if (j < currentHoleIdx) {
						scoreUIType = ScoreUIType.ShowAll;
					} else if (j == currentHoleIdx ) {
						if (IsNeedToShowCurrentHoleScore () || playerData[i].bHoleEnd) {
							scoreUIType = ScoreUIType.ShowAll;
						} else {
							scoreUIType = ScoreUIType.JustUI;
						}
					} else {
						scoreUIType = ScoreUIType.Hide;
					}

					// Strokes minus par for the score icon, only for ShowAll cells in ROUNDING
					// mode and 0 otherwise. For example, 5 on a par 4 gives 1.
					int evenValue = scoreUIType == ScoreUIType.ShowAll &&  RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING ? playerData[i].scoreData [courseData.holeInfo [j]] - courseData.parInfo[courseData.holeInfo [j]] : 0;
					switch (scoreUIType) {
					case ScoreUIType.ShowAll:
						// The current hole stays blank until this player finishes it.
						if (j == currentHoleIdx && !playerData[i].bHoleEnd) {
							(playerList [i]).SetScore (j, "");
							(playerList [i]).SetScoreIcon (j, 0);
						} else {
							(playerList [i]).SetScore (j, playerData[i].scoreData [courseData.holeInfo [j]].ToString ());
							(playerList [i]).SetScoreIcon (j, evenValue);
						}
						break;
					case ScoreUIType.JustUI:
						(playerList [i]).SetScore (j, "-");
						(playerList [i]).SetScoreIcon (j, evenValue);
						break;
					case ScoreUIType.Hide:
						(playerList [i]).SetScore (j, "");
						(playerList [i]).SetScoreIcon (j, evenValue);
						break;
					}

					// Only the first row is saved. English or Japanese system languages save raw
					// strokes, and any other language saves strokes minus par.
					if (i == 0 && j < courseData.holeInfo.Count) {
						if (Application.systemLanguage == SystemLanguage.English ||
							Application.systemLanguage == SystemLanguage.Japanese) {
							UserDataModel.courseData.SetScore(j, playerData[i].scoreData[courseData.holeInfo[j]]);
						} else {
							UserDataModel.courseData.SetScore(j, playerData[i].scoreData[courseData.holeInfo[j]] - courseData.parInfo[courseData.holeInfo[j]]);
						}
					}
				}
				if (RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING) {
					int totalScore = playerData[i].totalScore;
					// An unfinished hole is left out of the total; the key is the current hole
					// number.
					if (!playerData [i].bHoleEnd) {
						totalScore -= playerData[i].scoreData [courseData.currentHoleIdx];
					}
					// Par covers the same holes as totalScore. For example, 38 against par 36
					// shows 38(+2), and a value of zero or below gets no plus sign, as in 35(-1).
					int temp = GetEvenParCount (currentHoleIdx, playerData [i].bHoleEnd);
					int evenTotalScore = totalScore - temp;
					string strEvenScore = string.Format ("({0}{1})", evenTotalScore > 0 ? "+" : "", evenTotalScore);
					(playerList [i]).SetTotalScore (totalScore.ToString () + strEvenScore);
				} else {
					(playerList[i]).SetTotalScore (playerData[i].totalScore.ToString ());	
				}
			} else {
				playerList [i].ActivePlayer (false);
			}
		}
	}

	/// <summary>
	/// Per-player snapshot: idx is the player id minus one, scoreData maps hole number to strokes,
	/// and a rank of -1 means no score yet.
	/// </summary>
	private class ScoreData {
		public int idx {get; private set;}
		public string playerName {get; private set;}
		public int totalScore {get; private set;}
		public int rank {get; private set;}
		public int uiOrder {get; private set;}
		public bool bHoleEnd {get; private set;}
		public Dictionary<int, int> scoreData;

		public ScoreData (int idx, string name) {
			this.idx = idx;
			this.playerName = name;
			this.totalScore = 0;
			this.rank = 0;
			this.uiOrder = 0;
			this.bHoleEnd = false;
			this.scoreData = new Dictionary<int, int>();
		}

		public void SetTotalScore (int totalScore) {
			this.totalScore = totalScore;
		}

		public void SetHoleEnd (bool bHoleEnd) {
			this.bHoleEnd = bHoleEnd;
		}

		public void SetRank (int rank) {
			this.rank = rank;
		}
	}

	/// <summary>
	/// Round snapshot: holeInfo lists hole numbers in play order, parInfo maps hole number to par,
	/// and currentHoleIdx holds a hole number, not a position.
	/// </summary>
	private class CourseData {
		public List<int> holeInfo = new List<int>();
		public string ccName;
		public int playerCount;
		public int currentHoleIdx;
		public int parTotal;
		public Dictionary<int, int> parInfo = new Dictionary<int, int>();
	}
}
