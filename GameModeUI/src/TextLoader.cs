/*
 * Loads display strings from a per-language XML file and serves them by integer index. The single
 * instance is created on the first static call and reads the language from SettingInfo at that
 * moment, so the table stays in that language.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using static Define;

public class TextLoader
{
    static TextLoader instance;
    /// <summary>
    /// Created lazily by this getter; every static method goes through it.
    /// </summary>
    static TextLoader Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new TextLoader();
            }
            return instance;
        }
    }
    Dictionary<int, string> textTable = new Dictionary<int, string>();
    private TextLoader()
    {
        string idxAttrName = "Idx";
        
        Define.Language language = SettingInfo.Instance.language;
        string lang = language.ToString();
        // The file is read from StreamingAssets under Text/<language name>/text.xml.
        string path = Application.streamingAssetsPath + $"/Text/{lang}/text.xml";
        
        XmlDocument xml = new XmlDocument();
        // With no resolver, external references in the document are not fetched.
        xml.XmlResolver = null;
        xml.Load(path);
        XmlNodeList nodeList = xml.SelectNodes("Language/Text");

        foreach (XmlNode node in nodeList)
        {
            // Each Language/Text element needs an integer Idx: int.Parse throws on non-numeric
            // text and Add throws on a repeated Idx.
            int idx = int.Parse(node.Attributes[idxAttrName].Value);
            string text = node.InnerText;

            textTable.Add(idx, text);
        }
    }

    /// <summary>
    /// Key : 문자열 경로
    /// </summary>
    /// <param name="idx"></param>
    /// <returns></returns>
    public static string Get(int idx) {
        // An unknown index returns a placeholder such as "There is no KEY : 5" instead of
        // throwing.
        if (Instance.textTable.ContainsKey(idx))
        {
            return Instance.textTable[idx];
        }
        return "There is no KEY : " + idx.ToString();
    }
    public static string GetAttributeText(GroundAttributes attr)
    {
        TEXT text;
        switch (attr)
        {
            case GroundAttributes.teeground: text = TEXT.TXT_20046; break;
            case GroundAttributes.bunker: text = TEXT.TXT_20047; break;
            case GroundAttributes.fairway: text = TEXT.TXT_20048; break;
            case GroundAttributes.green: text = TEXT.TXT_20049; break;
            case GroundAttributes.lightrough: text = TEXT.TXT_20050; break;
            case GroundAttributes.heavyrough: text = TEXT.TXT_20051; break;
            case GroundAttributes.waterhazard: text = TEXT.TXT_20067; break;
            case GroundAttributes.Hazard: text = TEXT.TXT_20068; break;
            // Tree trunk, concrete and building share one text, and unlisted attributes fall back
            // to TXT_20052.
            case GroundAttributes.treetrunk:
            case GroundAttributes.concrete:
            case GroundAttributes.Building:
                text = TEXT.TXT_20069; break;
            default: text = TEXT.TXT_20052; break;
        }
        // The TEXT value's number is the table key.
        return Get((int)text);
    }
}
