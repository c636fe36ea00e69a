/*
 * Keeps per-player round data in a dictionary keyed by player number starting at 1, loaded from
 * and saved to XML/PlayerInfo.xml through one shared instance. Load creates the instance on first
 * use and then fills or refreshes entries 1 to maxPlayerCount from nodes named
 * PlayerInfos/PlayerN/Field. While in memory, per-hole scores live in ScoreData. In the file they
 * are one comma-separated Score string of 18 values, parsed into the dictionary on load and
 * rebuilt from it before saving. Other code reads and changes single fields through the getter and
 * setter pairs, and SaveToXML writes every held player back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;

public class PlayerInfo
{
	/// <summary>
	/// Vectors are stored as "x,y,z" text, and ConvertStringToVector reads the same layout back.
	/// </summary>
	static readonly string vectorFormat = "{0},{1},{2}";
	static readonly char[] splite = new char[]{','};

    /// <summary>
    /// Mutable record for one player. Fields without a matching XML node exist only in memory: the
    /// distances, the shot start position, the pause flag and the picture.
    /// </summary>
    public class Data
    {
        public bool Login;            //로그인 여부
        public int Idx = 0;                //#
        public string ID;               //코드
        public string Alias;           //컴퓨터 별칭
        public string Image;           //이미지
        public Define.PlayerLevel PlayerLevel;   //레벨 (아마추어, 세미프로)
        public Define.TeeType Tee;               //Tee Type (블랙, 화이트, 레드)
        public int TeeHeight;                     //Tee-Height (0,10,20,,,250)
        public int Mulligan;                      //멀리건 (0,1,2...)
        public float Concede;                      //컨시드 (0, 1.27, 40.00...)
        public Define.PuttingSpeed PuttingLv;      //퍼팅스피드 (고수,중수,하수)
        public Vector3 BallPos;                //공 마지막 위치 좌표(Grid안에 탈경우) 
        public int TheNumberOfShot = 0;           //해당 홀이 몇번째 샷인지 확인

        /// <summary>
        /// Maps hole number to strokes on that hole. It is rebuilt from Score on each load, which
        /// gives keys 1 to 18.
        /// </summary>
        public Dictionary<int, int> ScoreData = new Dictionary<int, int>();
        public string Score;             //스코어
        public Define.PlayerState State;          //상태 (치는 중, 끊어친다, 게임끝)
        public int CCParTotal;                    //코스 파 총타 (파72, 파73...)

        public int ScoreTotal;         //총타 (stroke) 127, 128, ...

        public Define.ClubTypeZentetix ClubType;  //0 회원, 1 명예회원, 2 정회원, 3 준회원, 4 Zentetix 회원

        public Vector3 IPPosition; //비콘

		public float tee_hole_Distance;
        public float remainDistance;    //그린 중앙과 마지막으로 멈춘지점 사이의 남은거리
		public float nearestDistance;	// 그린 중앙에서 지나온 지점 중에서 가장 가까웠던 거리

		public Vector3 ShotStartBallPosition;	//해당 게임에서 처음으로 샷했던 위치

        public bool bPause;	// 일시정지 유무

		public Texture2D userPicture;	// 사용자 사진
    }

	/// <summary>
	/// Private, so Load is the only way the shared instance gets created.
	/// </summary>
	PlayerInfo()
	{
		path = Application.dataPath + "/../XML/PlayerInfo.xml";
	}
	
	public static PlayerInfo Instance = null;
	
	public static PlayerInfo Load(int maxPlayerCount)
	{
		if(Instance == null)
		{
			Instance = new PlayerInfo();
		}
		
		// Runs on every call and overwrites the file-backed fields of existing entries with the
		// file's values.
		Instance.LoadFromXML(maxPlayerCount);
		
		return Instance;
	}
	
	/// <summary>
	/// Keyed by player number from 1. Only LoadFromXML adds entries.
	/// </summary>
	Dictionary<int, Data> PlayerData = new Dictionary<int, Data> ();
	string path = "";
	
	private void LoadFromXML(int maxPlayerCount)
	{
		//maxPlayer 4명보다 많을 경우 6이 될 수있고 그렇지 않을경우에도 추가 문제는 없음.
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		
		// Existing entries are reused, so memory-only fields such as nearestDistance or
		// userPicture survive a reload. Entries above maxPlayerCount from an earlier, larger load
		// are not removed.
		for (int i = 0; i < maxPlayerCount; i++)
		{
			int playerIdx = i + 1;
			if (PlayerData.ContainsKey(playerIdx) == false)
			{
				PlayerData[playerIdx] = new Data();
			}
			Data data = PlayerData[playerIdx];
		
			// The check ignores case, so the "True"/"False" that bool.ToString writes on save
			// reads back correctly. Any other text gives false.
			data.Login                  = (doc.SelectSingleNode(GetInnerPath(playerIdx, "Login")).InnerText.ToLower() == "true" ? true : false);
			// SaveToXML uses this value, not the dictionary key, to pick the Player node it
			// writes. It must therefore match the node it was read from.
			data.Idx                    = int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "Idx")).InnerText);
			data.ID                     = doc.SelectSingleNode(GetInnerPath(playerIdx, "ID")).InnerText;
			data.Alias                  = doc.SelectSingleNode(GetInnerPath(playerIdx, "Alias")).InnerText;
			data.Image                  = doc.SelectSingleNode(GetInnerPath(playerIdx, "Image")).InnerText;
			data.PlayerLevel            = (Define.PlayerLevel)int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "PlayerLevel")).InnerText);
			data.Tee                    = (Define.TeeType)int.Parse (doc.SelectSingleNode(GetInnerPath(playerIdx, "Tee")).InnerText);
			data.TeeHeight              = int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "TeeHeight")).InnerText);
			data.Mulligan               = int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "Mulligan")).InnerText);
			data.Concede                = float.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "Concede")).InnerText);
			// The file's Concede is still parsed, so malformed text throws, but the value from
			// VSE_Setting.i.vse_data.concede replaces it.
			data.Concede                = VSE_Setting.i.vse_data.concede;
			data.PuttingLv              = (Define.PuttingSpeed)int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "PuttingLv")).InnerText);
			data.BallPos                = ConvertStringToVector (doc.SelectSingleNode(GetInnerPath(playerIdx, "BallPos")).InnerText);
			data.TheNumberOfShot = int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "TheNumberOfShot")).InnerText);
			data.Score                  = doc.SelectSingleNode(GetInnerPath(playerIdx, "Score")).InnerText;
		    data.State                  = (Define.PlayerState)int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "State")).InnerText);
		    data.CCParTotal             = int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "CCParTotal")).InnerText);
			data.ScoreTotal             = int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "ScoreTotal")).InnerText);
			data.ClubType               = (Define.ClubTypeZentetix)int.Parse(doc.SelectSingleNode(GetInnerPath(playerIdx, "ClubType")).InnerText);
			data.IPPosition             = ConvertStringToVector(doc.SelectSingleNode(GetInnerPath(playerIdx, "IPPosition")).InnerText);

			//반영된 score로 ScoreData를 만든다.
 			ParsingScoreToScoreData(data.Score, ref data.ScoreData);
		}
	}

	private string GetInnerPath(int idx, string value)
	{
		// For idx 2 and "Score", this gives "PlayerInfos/Player2/Score".
		return string.Format ("PlayerInfos/Player{0}/{1}", idx, value);
	}

	public void SaveToXML()
	{
	
		XmlDocument doc = new XmlDocument();
		// Edits the existing file in place. Each PlayerN node and field it writes must already
		// exist, otherwise SelectSingleNode returns null and the assignment throws.
		doc.Load(path);

		// Writes every held entry, including ones left from an earlier, larger load.
		foreach(var item in PlayerData)
		{
			Data data = item.Value;
			//PlayerData를 XML에 세이브 하기전에 ScoreData에있는 값을 XML임시 포멧인 Score에 대입해 주어야 된다.
			ParsingScoreDataToScore (data.ScoreData, ref data.Score);

			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Login")).InnerText = data.Login.ToString ();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Idx")).InnerText = data.Idx.ToString();
			// ID, Alias and Image are dereferenced here, so each must be non-null.
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "ID")).InnerText = data.ID.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Alias")).InnerText = data.Alias.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Image")).InnerText = data.Image.ToString();
			// Enums are saved as their integer values, which matches the int.Parse casts in
			// LoadFromXML.
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "PlayerLevel")).InnerText = ((int)data.PlayerLevel).ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Tee")).InnerText = ((int)data.Tee).ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "TeeHeight")).InnerText = data.TeeHeight.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Mulligan")).InnerText = data.Mulligan.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Concede")).InnerText = data.Concede.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "PuttingLv")).InnerText = ((int)data.PuttingLv).ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "BallPos")).InnerText = ConvertVectorToString(data.BallPos);
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "TheNumberOfShot")).InnerText = data.TheNumberOfShot.ToString ();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "Score")).InnerText = data.Score.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "State")).InnerText = ((int)data.State).ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "CCParTotal")).InnerText = data.CCParTotal.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "ScoreTotal")).InnerText = data.ScoreTotal.ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "ClubType")).InnerText = ((int)data.ClubType).ToString();
			doc.SelectSingleNode(string.Format ("PlayerInfos/Player{0}/{1}", data.Idx, "IPPosition")).InnerText = ConvertVectorToString(data.IPPosition);
		}
		
		doc.Save(path);
	}

	string ConvertVectorToString(Vector3 vec)
	{
		return string.Format(vectorFormat, vec.x, vec.y, vec.z);
	}

	Vector3 ConvertStringToVector(string str)
	{
		string[] spliteValues = str.Split(splite);

		// For "1.5,0,-2" this returns (1.5, 0, -2). Fewer than three parts throws, and parts after
		// the third are ignored.
		return new Vector3(float.Parse (spliteValues [0]), float.Parse (spliteValues [1]), float.Parse (spliteValues [2]));
	}


	//score는 "1,0,3,5,4......9" 형태로 온다. 이를 파싱하여 ScoreData에 삽입한다.
	private void ParsingScoreToScoreData(string score, ref Dictionary<int, int> scoreData)
	{
		// Cleared first, so holes absent from the string come back as 0 instead of keeping earlier
		// values.
		scoreData.Clear ();
		// Empty entries are dropped before indexing. For example, "4,,5" gives 4 on hole 1 and 5
		// on hole 2, so later values move down one hole.
		var scoreStrs = score.Split(new char[]{ ',' }, System.StringSplitOptions.RemoveEmptyEntries);

		int length = scoreStrs.Length;

		//18홀을 돌면서 파싱된 스코어가 있으면 scoreData에 넣어준다.
		for (int i = 0; i < 18; i++)
		{
			int scoreValue = 0;

			if (length <= i)
				scoreValue = 0;
			else
			{
				// Non-numeric text scores 0. For example, "4,x" gives hole 1 = 4, hole 2 = 0, and
				// holes 3 to 18 = 0.
				if (int.TryParse(scoreStrs[i], out scoreValue) == false)
					scoreValue = 0;
			}

			int holeIdx = i + 1;

			//파싱된 스코어 값이 ScoreData에 없으면 넣어주고, 있으면 덮어씌운다.
			if (scoreData.ContainsKey(holeIdx) == false)
			{
				scoreData.Add(holeIdx, scoreValue);
			}
			else
			{
				scoreData[holeIdx] = scoreValue;
			}
		}
	}

	//ScoreData를 "1,0,3,5,4......9" 형태의 score 문자열로 만든다.
	private void ParsingScoreDataToScore(Dictionary<int, int> scoreData, ref string score)
	{
		string tempScore = "";

		// Always emits 18 values and 17 commas. Missing holes become 0 and keys outside 1 to 18
		// are left out, so {1:4, 3:5} becomes "4,0,5,0,...,0".
		for (int i = 1; i <= 18; i++)
		{
			if (scoreData.ContainsKey(i) == false)
			{
				tempScore += "0";
			}
			else
			{
				tempScore += scoreData[i].ToString();
			}

			if (i < 18)
			{
				tempScore += ",";
			}
		}

		score = tempScore;
	}

	public bool IsPlayingPlayer(int playerIdx)
	{
		// True only for players created by a load. SetScore, GetScore and GetTotalScore make the
		// same check before touching an entry.
		return PlayerData.ContainsKey(playerIdx);
	}

	public void SetScore(int playerIdx, int holeIdx, int score)
	{
        if (PlayerData.ContainsKey(playerIdx) == false)
        {
            Debug.LogError("No Player : " + playerIdx);
            return;
        }

        // Any hole key is accepted, including ones outside 1 to 18, but only 1 to 18 are written
        // on save.
        if (PlayerData[playerIdx].ScoreData.ContainsKey(holeIdx) == false)
        {
            PlayerData[playerIdx].ScoreData.Add(holeIdx, score);
        }
        else
        {
            PlayerData[playerIdx].ScoreData[holeIdx] = score;
        }
	}

	public int GetScore(int playerIdx, int holeIdx)
	{
		if (PlayerData.ContainsKey(playerIdx) == false)
		{
			Debug.LogError("No Player : " + playerIdx);
			return 0;
		}

		if (PlayerData[playerIdx].ScoreData.ContainsKey(holeIdx) == false)
		{
			// Reading an absent hole stores a 0 entry for it, so this getter changes ScoreData.
			PlayerData[playerIdx].ScoreData.Add(holeIdx, 0);
		}

		return PlayerData[playerIdx].ScoreData[holeIdx];
	}

	public int GetTotalScore(int playerIdx)
	{
		if (PlayerData.ContainsKey(playerIdx) == false)
		{
			Debug.LogError("No Player : " + playerIdx);
			return 0;
		}

		int totalScore = 0;
		// Sums every stored entry, including hole keys outside 1 to 18 that SetScore may have
		// added.
		foreach (KeyValuePair<int, int> pair in PlayerData[playerIdx].ScoreData)
		{
			totalScore += pair.Value;
		}

		return totalScore;
	}

	//PlayerInfo getter ------ start
    public int GetTheNumberOfShot(int playerIdx)
    {
        // These accessors index the dictionary directly. An unknown playerIdx throws
        // KeyNotFoundException instead of logging the way the score methods do.
        return PlayerData[playerIdx].TheNumberOfShot;
    }

    public Vector3 GetBallPosition(int playerIdx)
    {
        return PlayerData[playerIdx].BallPos;
    }

    public float GetConcede(int playerIdx)
    {
        return PlayerData[playerIdx].Concede;
    }

    public Define.PuttingSpeed GetPuttingSpeed(int playerIdx)
    {
        return PlayerData[playerIdx].PuttingLv;
    }

    public Define.PlayerLevel GetPlayerLevel(int playerIdx)
	{
		return PlayerData[playerIdx].PlayerLevel;
	}

	public float GetNearestDistance(int playerIdx)
	{
		return PlayerData[playerIdx].nearestDistance;
	}

    public string GetAlias(int playerIdx)
    {
        return PlayerData[playerIdx].Alias;
    }

    public int GetTeeHeight(int playerIdx)
    {
        return PlayerData[playerIdx].TeeHeight;
    }

    public Define.TeeType GetTeeType(int playerIdx)
    {
        return PlayerData[playerIdx].Tee;
    }

    public Define.PlayerState GetState(int playerIdx)
    {
        return PlayerData[playerIdx].State;
    }

    public int GetMulligan(int playerIdx)
    {
        return PlayerData[playerIdx].Mulligan;
    }

    public bool IsMember(int playerIdx)
    {
        // Returns the flag read from the file's Login node.
        return PlayerData[playerIdx].Login;
    }

    public Define.ClubTypeZentetix GetClubType(int playerIdx)
    {
        return PlayerData[playerIdx].ClubType;
    }

    public Vector3 GetIPPosition(int playerIdx)
    {
        return PlayerData[playerIdx].IPPosition;
    }

	public Texture2D GetPicture(int playerIdx)
	{
		return PlayerData[playerIdx].userPicture;
	}

    //PlayerInfo getter ------ end

    public void SetTheNumberOfShot(int playerIdx, int shot)
    {
        // Setters change only memory, and nothing reaches the file until SaveToXML. Like the
        // getters, they throw for an unknown playerIdx.
        PlayerData[playerIdx].TheNumberOfShot = shot;
    }

    public void SetBallPosition(int playerIdx, Vector3 pos)
    {
        PlayerData[playerIdx].BallPos = pos;
    }

    public void SetConcede(int playerIdx, float concede)
    {
        PlayerData[playerIdx].Concede = concede;
    }

    public void SetPuttingSpeed(int playerIdx, Define.PuttingSpeed ptLv)
    {
        PlayerData[playerIdx].PuttingLv = ptLv;
    }

    public void SetPlayerLevel(int playerIdx, Define.PlayerLevel level)
    {
        PlayerData[playerIdx].PlayerLevel = level;
    }

	public void SetNearestDistance(int playerIdx, float nearestDistance)
	{
		PlayerData[playerIdx].nearestDistance = nearestDistance;
	}

    public void SetAlias(int playerIdx, string alias)
    {
        PlayerData[playerIdx].Alias = alias;
    }

    public void SetTeeHeight(int playerIdx, int teeHeight)
    {
        PlayerData[playerIdx].TeeHeight = teeHeight;
    }

    public void SetTeeType(int playerIdx, Define.TeeType teeType)
    {
        PlayerData[playerIdx].Tee = teeType;
    }

    public void SetState(int playerIdx, Define.PlayerState state)
    {
        PlayerData[playerIdx].State = state;
    }

    public void SetMulligan(int playerIdx, int mulligan)
    {
        PlayerData[playerIdx].Mulligan = mulligan;
    }

    public void SetMember(int playerIdx, bool bMember)
    {
        PlayerData[playerIdx].Login = bMember;
    }

    public void SetClubType(int playerIdx, Define.ClubTypeZentetix clubType)
    {
        PlayerData[playerIdx].ClubType = clubType;
	}

	public void SetIPPosition(int playerIdx, Vector3 pos)
	{
		PlayerData[playerIdx].IPPosition = pos;
	}

	/// <summary>
	/// ShotStartBallPosition, remainDistance, tee_hole_Distance and bPause have no XML node. They
	/// keep their values across loads and are never saved.
	/// </summary>
	public Vector3 GetStartShotPosition(int playerIdx)
	{
        return PlayerData[playerIdx].ShotStartBallPosition;
	}

    public float GetRemainDistance(int playerIdx)
    {
        return PlayerData[playerIdx].remainDistance;
    }

    public bool IsPause(int playerIdx)
    {
        return PlayerData[playerIdx].bPause;
    }

    public void SetStartShotPosition(int playerIdx, Vector3 startPos)
	{
		PlayerData[playerIdx].ShotStartBallPosition = startPos;
	}

	public void SetRemainDistance(int playerIdx, float remainDistance)
	{
		PlayerData[playerIdx].remainDistance = remainDistance;
	}

	public void SetTee2HoleDistance(int playerIdx, float distance)
	{
		PlayerData[playerIdx].tee_hole_Distance = distance;
	}
	public float GetTee2HoleDistance(int playerIdx)
	{
		return PlayerData[playerIdx].tee_hole_Distance;
	}
	public void SetPause(int playerIdx, bool bPause)
	{
		PlayerData[playerIdx].bPause = bPause;
	}
}
