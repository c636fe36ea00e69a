/*
 * Holds the environment settings read from XML/EnvironInfo.xml beside the application's data
 * folder, shared through the static Instance. Load fills that instance from the file, then reads a
 * pause flag from a test-mode file under the streaming assets, and finally replaces Distance with
 * the unit chosen in UtilUnit.Meter_Yard. Save writes the fields back by editing the existing
 * nodes of the same file in place, so the file must already contain every element it writes. The
 * distance helpers all depend on Distance, where "0" means metres and any other value means yards.
 */
using UnityEngine;
using System.Xml;
using Newtonsoft.Json;

public class EnvironInfo
{
	public string Language;
	public string BackGroundMusic;
	public string Narration;
	public string SoundEffect;
	public string Distance;
	public string Mac;
	public string Ip;
	public string Port;
	public string ManagerYn;
	public string PasswordYn;
	public string Password;
	public string InternetYn;
	public string PlayerOrder;
	public string TheNumberOfPlayer;
	public string AdminPassword;
	public string Data;
	public string Level;
	public string Tee;
	public string Camera;
	public string GolfCC_New;

	public static EnvironInfo Instance;


	public bool pauseMode;

	public EnvironInfo()
	{
		// Each construction replaces the shared Instance, so creating a second object sends every
		// later Load and Save to that object.
		Instance = this;
		path = Application.dataPath + "/../XML/EnvironInfo.xml";
	}
	
	public static EnvironInfo Load()
	{
		if(Instance == null)
		{
			Instance = new EnvironInfo();
		}
		
		// Every call rereads the file, even when Instance already existed, so in-memory changes
		// that were not saved are overwritten. A missing element makes SelectSingleNode return
		// null, and reading InnerText then throws.
		Instance.LoadFromXML();

		try
		{
			var doc = new XmlDocument();
			doc.Load(Application.streamingAssetsPath + "/Data/test_mode.xml");
			
			// Any failure here leaves pauseMode false, including a missing file, a missing node,
			// or text other than true/false.
			Instance.pauseMode = bool.Parse(doc.SelectSingleNode ("TestMode/PauseMode").InnerText);

		}
		catch(System.Exception e)
		{
			Debug.Log(e.ToString());
			Instance.pauseMode = false;
		}
		
		// Runs after LoadFromXML, so the Distance read from the file is always replaced: a nonzero
		// Meter_Yard gives "1" (yards) and zero gives "0" (metres).
		if (UtilUnit.Meter_Yard != 0 )
			Instance.Distance = "1";
		else Instance.Distance = "0";


		return Instance;
	}
	
	string path;
	private void LoadFromXML()
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(path);

		Language = doc.SelectSingleNode ("EnvironInfo/Language").InnerText;
		BackGroundMusic = doc.SelectSingleNode ("EnvironInfo/BackGroundMusic").InnerText;
		Narration = doc.SelectSingleNode ("EnvironInfo/Narration").InnerText;
		SoundEffect = doc.SelectSingleNode ("EnvironInfo/SoundEffect").InnerText;
		Distance = doc.SelectSingleNode ("EnvironInfo/Distance").InnerText;
		Mac = doc.SelectSingleNode ("EnvironInfo/Mac").InnerText;
		Ip = doc.SelectSingleNode ("EnvironInfo/Ip").InnerText;
		Port = doc.SelectSingleNode ("EnvironInfo/Port").InnerText;
		ManagerYn = doc.SelectSingleNode ("EnvironInfo/ManagerYn").InnerText;
		PasswordYn = doc.SelectSingleNode ("EnvironInfo/PasswordYn").InnerText;
		Password = doc.SelectSingleNode ("EnvironInfo/Password").InnerText;
		InternetYn = doc.SelectSingleNode ("EnvironInfo/InternetYn").InnerText;
		PlayerOrder = doc.SelectSingleNode ("EnvironInfo/PlayerOrder").InnerText;
		TheNumberOfPlayer = doc.SelectSingleNode ("EnvironInfo/TheNumberOfPlayer").InnerText;
		AdminPassword = doc.SelectSingleNode ("EnvironInfo/AdminPassword").InnerText;
		Data = doc.SelectSingleNode ("EnvironInfo/Data").InnerText;
		Level = doc.SelectSingleNode ("EnvironInfo/Level").InnerText;
		Tee = doc.SelectSingleNode ("EnvironInfo/Tee").InnerText;
		Camera = doc.SelectSingleNode ("EnvironInfo/Camera").InnerText;
		GolfCC_New = doc.SelectSingleNode ("EnvironInfo/GolfCC_New").InnerText;


	}
	
	public static void Save()
	{
		if(Instance == null)
		{
			Instance = new EnvironInfo();
		}
		
		Instance.SaveToXML ();
	}
	
	public void SaveToXML()
	{
		XmlDocument doc = new XmlDocument();
		// Only the listed nodes are overwritten. Distance is not among them, so the file keeps
		// whatever Distance it already holds.
		doc.Load(path);

		doc.SelectSingleNode ("EnvironInfo/Language").InnerText = Language;
		doc.SelectSingleNode ("EnvironInfo/BackGroundMusic").InnerText = BackGroundMusic;
		doc.SelectSingleNode ("EnvironInfo/Narration").InnerText = Narration;
		doc.SelectSingleNode ("EnvironInfo/SoundEffect").InnerText = SoundEffect;
		doc.SelectSingleNode ("EnvironInfo/Mac").InnerText = Mac;
		doc.SelectSingleNode ("EnvironInfo/Ip").InnerText = Ip;
		doc.SelectSingleNode ("EnvironInfo/Port").InnerText = Port;
		doc.SelectSingleNode ("EnvironInfo/ManagerYn").InnerText = ManagerYn;
		doc.SelectSingleNode ("EnvironInfo/PasswordYn").InnerText = PasswordYn;
		doc.SelectSingleNode ("EnvironInfo/Password").InnerText = Password;
		doc.SelectSingleNode ("EnvironInfo/InternetYn").InnerText = InternetYn;
		doc.SelectSingleNode ("EnvironInfo/PlayerOrder").InnerText = PlayerOrder;
		doc.SelectSingleNode ("EnvironInfo/TheNumberOfPlayer").InnerText = TheNumberOfPlayer;
		doc.SelectSingleNode ("EnvironInfo/AdminPassword").InnerText = AdminPassword;
		doc.SelectSingleNode ("EnvironInfo/Data").InnerText = Data;
		doc.SelectSingleNode ("EnvironInfo/Level").InnerText = Level;
		doc.SelectSingleNode ("EnvironInfo/Tee").InnerText = Tee;
		doc.SelectSingleNode ("EnvironInfo/Camera").InnerText = Camera;
		doc.SelectSingleNode ("EnvironInfo/GolfCC_New").InnerText = GolfCC_New;


		doc.Save(path);
	}
	
	public string GetUnit()
	{
		return Distance == "0" ? "m" : "yd";
	}
	
	public bool IsMeterUnit()
	{
		// Only the exact string "0" counts as metres. Null, "1" or any other text is treated as
		// yards.
		return Distance == "0" ? true : false;
	}
	
	public float GetConvertedDistance(float distance)
	{
		if(IsMeterUnit())
			return distance;
		
		// Converts metres to yards, so 100 becomes 109.361.
		return distance * 1.09361f;
	}
	
	public string GetConvertedDistanceStr(float distance)
	{
		// Uses one decimal place and no space. For example, 100 m shown in yards gives "109.4yd".
		return GetConvertedDistance(distance).ToString("F1") + GetUnit();
	}

	public string GetConvertedDistanceStr2(float distance)
	{
		// Rounds to a whole number and adds a space. For example, 100 m shown in yards gives "109
		// yd".
		return GetConvertedDistance(distance).ToString("F0") + " " + GetUnit();
	}

	public void SetMeterYard(int meter_yard)
	{
		// Uses the same mapping that Load applies to Meter_Yard. It changes only memory until Save
		// is called.
		if (meter_yard != 0)
			Distance = "1";
		else Distance = "0";
	}

}
