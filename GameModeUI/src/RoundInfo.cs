/*
 * Holds the settings of the current round, loaded from and saved to XML/RoundInfo.xml through a
 * shared Instance that each constructor call replaces. HoleInfo is the ordered list of hole
 * numbers being played, stored in the file as comma-separated text. CurrentHole is a hole number
 * that is looked up in that list. GetEvenScore turns a running stroke total into a score relative
 * to par for the holes played so far, using hole pars from CCInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;

public class RoundInfo
{
    public string CCName;
    public Define.GameMode GameMode;
    public Define.PlayStyle GameStyle;
    public int GreenType;
    public Define.WindType WindType;
    public int TheNumberOfPlayer;

    public int GameHoleCount
    {
        get
        {
            return HoleInfo.Count;
        }
    }
    public List<int> HoleInfo = new List<int> ();

    public int CurrentHole;
    public float GameTime;

	public int NowPlayer;

    public static RoundInfo Instance;

    public RoundInfo()
    {
        Instance = this;
        path = Application.dataPath + "/../XML/RoundInfo.xml";
    }

    public static RoundInfo Load()
    {
        if (Instance == null)
        {
            Instance = new RoundInfo();
        }

        Instance.LoadFromXML();

        return Instance;
    }

    string path;
    private void LoadFromXML()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(path);

        CCName = doc.SelectSingleNode("RoundInfo/CCName").InnerText;
        GameMode = (Define.GameMode)int.Parse(doc.SelectSingleNode("RoundInfo/GameMode").InnerText);
        GameStyle = (Define.PlayStyle)int.Parse(doc.SelectSingleNode("RoundInfo/GameStyle").InnerText);
        GreenType = int.Parse(doc.SelectSingleNode("RoundInfo/GreenType").InnerText);
        WindType = GetWindType(doc.SelectSingleNode("RoundInfo/WindType").InnerText);
        TheNumberOfPlayer = int.Parse(doc.SelectSingleNode("RoundInfo/TheNumberOfPlayer").InnerText);
        CurrentHole = int.Parse(doc.SelectSingleNode("RoundInfo/CurrentHole").InnerText);
        GameTime = float.Parse(doc.SelectSingleNode("RoundInfo/GameTime").InnerText);

        // Empty entries are dropped, so "1,,2," gives [1, 2]. A non-numeric entry throws.
        string[] holes = doc.SelectSingleNode("RoundInfo/HoleInfo").InnerText.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
        HoleInfo.Clear();
        for(int i = 0, iMax = holes.Length ; i < iMax ; ++i)
        {
            HoleInfo.Add(int.Parse(holes[i]));
        }

        // Overrides the GameTime just read from the file, so after Load it is always 9999.
        GameTime = 9999f;
    }

    public void SaveToXML()
    {
        XmlDocument doc = new XmlDocument();
        // GameMode and GameStyle are not written, so the file keeps the values it already had for
        // them.
        doc.Load(path);

        doc.SelectSingleNode("RoundInfo/CCName").InnerText = CCName;
        doc.SelectSingleNode("RoundInfo/GreenType").InnerText = GreenType.ToString();
        doc.SelectSingleNode("RoundInfo/WindType").InnerText = ((int)WindType).ToString();
        doc.SelectSingleNode("RoundInfo/TheNumberOfPlayer").InnerText = TheNumberOfPlayer.ToString();
        doc.SelectSingleNode("RoundInfo/CurrentHole").InnerText = CurrentHole.ToString();
        doc.SelectSingleNode("RoundInfo/GameTime").InnerText = GameTime.ToString();

        string holes = "";
        for (int i = 0, iMax = HoleInfo.Count; i < iMax; ++i)
        {
            holes += HoleInfo[i].ToString();
            if(i < iMax-1)
            {
                holes += ",";
            }
        }
        doc.SelectSingleNode("RoundInfo/HoleInfo").InnerText = holes;

        doc.Save(path);
    }

    public string GetEvenScore(int score, bool holeEnd = false)
    { 
        //첫홀일때만 -을 반환한다. 두번째홀부터는 계산하여 파의 차이를 계산해준다.
        int startHoleIdx = HoleInfo[0];

        // Before the first listed hole has ended there is no completed hole to compare, so "-" is
        // returned. An empty HoleInfo throws at HoleInfo[0].
        if (CurrentHole == startHoleIdx && holeEnd == false)
            return "-";

        // Reads the shared Instance here, not this object.
        if(Instance.GameMode != Define.GameMode.ROUNDING)
        {
            return score.ToString();
        }

        int par = 0;
		//par3 진행시 par에 사용되는 값 처리
		int endIdx = holeEnd ? GetCurrentHoleIdx() + 1 : GetCurrentHoleIdx();
		for (int i = 0; i < endIdx && i < HoleInfo.Count; ++i)
        {
			int hole = HoleInfo[i];
			int tmpHolePar = CCInfo.Instance.holeData[hole].Par;

			if (Singleton<GameSystem>.Instance.IsPar3Game)
			{
				// In a par-3 game only par-3 holes add their par, and every other hole adds 0.
				tmpHolePar = (tmpHolePar == 3) ? 3 : 0;
			}

			par += tmpHolePar;
        }


		int diff = score - par;

		if (diff == 0)
            return "0";

        if (diff > 0)
            return "+" + diff;

        return diff.ToString();
    }

    public Define.WindType GetWindType(string type)
    {
        int windTypeInt = 0;
        // Text that does not parse gives WindType 0.
        int.TryParse(type, out windTypeInt);
        return (Define.WindType)windTypeInt;
    }

	//현재 프로젝트설정에서 진행중인 홀의 인덱스 값을 반환하는 것이 아니라
	//플레이 홀리스트의 몇번째 인덱스 인지 값을 반환한다.
	public int GetCurrentHoleIdx()
	{
		int holeListIdx = 0;
		for (int i = 0, iMax = HoleInfo.Count; i < iMax ; ++i)
		{
			if (HoleInfo[i] == CurrentHole)
				return holeListIdx;
			
			++holeListIdx;
		}
		// A CurrentHole that is not in the list returns HoleInfo.Count, which makes GetEvenScore
		// count every listed hole.
		return holeListIdx;
	}
}
