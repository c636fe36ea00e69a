/*
 * Loads a course's settings from an XML document under streaming assets into one shared instance,
 * which Load creates on its first call and refills on every call. Callers read the public fields
 * afterwards, so a later course load replaces the earlier values in the same object rather than in
 * a new one. After parsing, the wind angle is folded into the range 0 up to 360 degrees, and hole
 * pars are keyed from 1 to the hole count.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

public class CCInfo
{
    private string path = "";


    public string CCIndex;
    public string CCName;
    public int Text;
    public int Level;
    public int Intro;
    public float windAngle;
    public float windSpeed;
    public Define.WindType windType;
    public int TheNumberOfHole;

    public static CCInfo Instance;

    public Dictionary<int, HoleData> holeData = new Dictionary<int, HoleData>();
    
    private CCInfo()
    {

        
    }

    private string GetPath(string ccName)
	{
		return "file://" + Application.streamingAssetsPath + "/CCInfo/" + ccName + "\\" + ccName + ".xml";
	}

    /// <summary>
    /// Returns the same instance each time, so a second course load overwrites the first course's
    /// fields.
    /// </summary>
    public static CCInfo Load(string ccName)
    {
        if (Instance == null)
        {
            Instance = new CCInfo();
        }
        Instance.LoadFromXML(ccName);
        return Instance;
    }
    void LoadFromXML(string ccName)
    {
        path = GetPath(ccName);
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        CCName = doc.SelectSingleNode("CCInfo/CCName").InnerText;
        Text = int.Parse(doc.SelectSingleNode("CCInfo/Text").InnerText);
        Level = int.Parse(doc.SelectSingleNode("CCInfo/Level").InnerText);
        Intro = int.Parse(doc.SelectSingleNode("CCInfo/Intro").InnerText);
        // float.Parse uses the invariant culture, so decimal strings read the same on
        // every system.
        windAngle = float.Parse(doc.SelectSingleNode("CCInfo/WindDir").InnerText, CultureInfo.InvariantCulture);
        windSpeed = float.Parse(doc.SelectSingleNode("CCInfo/WindSpeed").InnerText, CultureInfo.InvariantCulture);
        windType = (Define.WindType)int.Parse(doc.SelectSingleNode("CCInfo/WindRandomType").InnerText);

        TheNumberOfHole = int.Parse(doc.SelectSingleNode("CCInfo/Course/TheNumberOfHole").InnerText);

        // Cleared first because Add throws on a key still present from a previous load.
        holeData.Clear();

        for (int i = 1; i <= TheNumberOfHole; ++i)
        {
            holeData.Add(i, new HoleData());
            holeData[i].Par = int.Parse(doc.SelectSingleNode("CCInfo/Course/Hole" + i + "/Par").InnerText);

        }

        // Example: -90 % 360 gives -90, then 360 + -90 gives 270, while 450 folds to 90.
        windAngle %= 360;
        if (windAngle < 0) { windAngle = 360 + windAngle; }
        
    }

    public class HoleData
    {
        public int Par;

        public HoleData()
        {

        }
    }
}
