/*
 * Reads device settings from XML/Setting.xml once, when Instance is first accessed, and exposes
 * them as read-only properties. The values stay fixed for the life of the process, because only
 * the constructor's load assigns them.
 */
using UnityEngine;
using System.Xml;
using System;
using Newtonsoft.Json;

public class SettingInfo
{
    private static SettingInfo instance;
    private string path;

    public static SettingInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SettingInfo();
            }

            return instance;
        }
    }

    public Define.SENSOR_TYPE sensor { get; private set; }

    /// <summary>
    /// 선택된 언어 Enum
    /// </summary>
    public Define.Language language { get; private set; }

    public int ProjectorWH { get; private set; }

    public int AutoTeeUp { get; private set; }

    public SettingInfo()
    {
        path = Application.dataPath + "/../XML/Setting.xml";
        LoadFromXML();
    }

	private int GetParseValue(XmlDocument Doc, string key)
	{
		// Returns -1 when the node is missing or empty. Non-numeric text makes int.Parse throw.
		int nResult = -1;

		XmlNode pResultNode = Doc.SelectSingleNode("Setting/" + key);
		if (pResultNode != null && pResultNode.InnerText != null && string.Empty != pResultNode.InnerText)
			nResult = int.Parse(pResultNode.InnerText);

		return nResult;
	}

    private void LoadFromXML()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(path);

        // These three nodes are required. A missing node makes SelectSingleNode return null, and
        // the read throws.
        sensor = (Define.SENSOR_TYPE)int.Parse(doc.SelectSingleNode("Setting/Sensor").InnerText);
        language = (Define.Language)int.Parse(doc.SelectSingleNode("Setting/Language").InnerText);
        ProjectorWH = int.Parse(doc.SelectSingleNode("Setting/ProjectorWH").InnerText);

		XmlNode pTeeUpNode = doc.SelectSingleNode("Setting/AutoTeeUp");
		// An absent or empty AutoTeeUp node is replaced by AutoTeeUp = 1 and saved to the file.
		if (pTeeUpNode != null && pTeeUpNode.InnerText != null && string.Empty != pTeeUpNode.InnerText)
			AutoTeeUp = int.Parse(pTeeUpNode.InnerText);
		else
		{
			AutoTeeUp = 1;
			XmlNode pParentNode = doc.SelectSingleNode("Setting");
			// The empty node is removed before the new one is appended, so it is not left beside
			// the replacement. The new AutoTeeUp is placed last under Setting.
			if (pTeeUpNode != null)
				pParentNode.RemoveChild(pTeeUpNode);

			XmlNode pNode = doc.CreateNode(XmlNodeType.Element, "AutoTeeUp", null);
			pNode.InnerText = "1";
			pParentNode.AppendChild(pNode);
			doc.Save(path);
		}
    }
}
