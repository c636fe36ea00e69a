/*
 * Loads the game selection menu data from StreamingAssets at startup and holds the player's
 * choices for later use. Awake registers the instance, loads game modes, adjective and noun name
 * lists and course data, then hides the other setup screens and shows mode selection. The public
 * lists and dictionaries are filled once by Awake, while the Set methods record the chosen mode,
 * game, play style and players as the menus advance.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using static Define;
using BRAVATIA.Event;
using GameModeUI;


public class SelectGameScene : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static SelectGameScene Instance { get; private set; }

    /// <summary>
    /// Keyed by each Mode's Type value from GameMode.xml.
    /// </summary>
    public Dictionary<int, ModeData> modeDataDic { get; private set; }

    public List<string> abjNameList { get; private set; }
    public List<string> nouNameList { get; private set; }

    /// <summary>
    /// Keyed by each course's CCName value.
    /// </summary>
    public Dictionary<string, CCData> ccDic { get; private set; }

    public int nowSelectedModeType { get; private set; }
    public GameModeData nowSelectedGameModData { get; private set; }
    public Define.PlayStyle nowSelectedGameStyle { get; private set; }

    public List<PlayerData> nowPlayerDataList = new List<PlayerData>();

    private void Awake()
    {
        Instance = this;
        // Data is loaded before any UI is shown, so screens opened from here can read these
        // collections.
        LoadAllData();

        // Hidden immediately so only the mode selection screen appears.
        GUIManager.Instance.HideUIImmediately<UI_SelectGameType>();
        GUIManager.Instance.HideUIImmediately<UI_PlayerSetting>();
        GUIManager.Instance.HideUIImmediately<UI_CCSetting>();

        GUIManager.Instance.ShowUI<UI_SelectGameMode>();

        GameObject dcGO = GameObject.Find("DebugConsole");
    }

    private void LoadAllData()
    {
        LoadGameModeData();
        LoadAbjNameList();
        LoadNouNameList();

        LoadCCData();
    }

    /// <summary>
    /// 골프 용어 및 Gimmick 관련 기능 로드
    /// </summary>
    private void LoadAbjNameList()
    {
        abjNameList = new List<string>();

        // 형용사      
        string filePath = string.Format("{0}/Text/{1}/adjname.xml", Application.streamingAssetsPath, SettingInfo.Instance.language);
        string elementPath = "Front/Name";
        SetNameData(filePath, elementPath, abjNameList);
    }

    /// <summary>
    /// 골프 용어 및 Gimmick 관련 기능 로드
    /// </summary>
    private void LoadNouNameList()
    {
        nouNameList = new List<string>();

        // 명사
        string filePath = string.Format("{0}/Text/{1}/nouname.xml", Application.streamingAssetsPath, SettingInfo.Instance.language);
        string elementPath = "Back/Name";
        SetNameData(filePath, elementPath, nouNameList);
    }

    /// <summary>
    /// Appends the inner text of every node matching elementPath to the given list, in document
    /// order; a missing file throws from Load.
    /// </summary>
    private void SetNameData(string filePath, string elementPath, List<string> list)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the XML are not fetched.
        doc.XmlResolver = null;
        doc.Load(filePath);

        XmlNodeList nodeList = doc.SelectNodes(elementPath);

        foreach (XmlNode node in nodeList)
        {
            list.Add(node.InnerText);
        }
    }

    private void LoadGameModeData()
    {
        modeDataDic = new Dictionary<int, ModeData>();

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(Application.streamingAssetsPath + "/Field/GameMode.xml");
        foreach (XmlElement modeNode in doc.SelectNodes("GameMode/Mode"))
        {
            // Each Mode needs all of these child elements; a missing one fails on InnerText, and
            // bad numbers or booleans throw from Parse.
            int modeType = int.Parse(modeNode.SelectSingleNode("Type").InnerText);
            int modeText = int.Parse(modeNode.SelectSingleNode("Text").InnerText);
            string modeBg = modeNode.SelectSingleNode("Background").InnerText;
            string modeSelectedIcon = modeNode.SelectSingleNode("SelectedIcon").InnerText;
            string modeBaiscIcon = modeNode.SelectSingleNode("BasicIcon").InnerText;
            bool activate = bool.Parse(modeNode.SelectSingleNode("Open").InnerText);
            int modeIntro = int.Parse(modeNode.SelectSingleNode("Intro").InnerText);
            string modeIntroImage = modeNode.SelectSingleNode("IntroImage").InnerText;

            // Every Game child becomes a GameModeData tagged with its parent Mode's type.
            XmlNodeList nodeList = modeNode.SelectNodes("Game");
            List<GameModeData> dataList = new List<GameModeData>();
            foreach (XmlElement node in nodeList)
            {

                int textNumber = int.Parse((node["Text"]).InnerText);

                string selectedIcon = (node["SelectedIcon"]).InnerText;
                string basicIcon = (node["BasicIcon"]).InnerText;
                int gameIdx = int.Parse((node["GameIdx"]).InnerText);
                GameMode gameType = (GameMode)int.Parse((node["GameType"]).InnerText);
                string map = (node["Map"]).InnerText;
                bool gameActivate = bool.Parse((node["Open"]).InnerText);
                bool partyPlay = bool.Parse((node["PartyPlay"]).InnerText);

                int intro = int.Parse((node["Intro"]).InnerText);
                string introImage = (node["IntroImage"]).InnerText;

                dataList.Add(new GameModeData(modeType, textNumber, selectedIcon, basicIcon, gameIdx, gameType, map, gameActivate, partyPlay, intro, introImage));
            }
            // Duplicate Type values make Dictionary.Add throw.
            modeDataDic.Add(modeType, new ModeData(modeText, modeBg, modeSelectedIcon, modeBaiscIcon, activate, modeIntro, modeIntroImage, dataList));
        }
    }

    private void LoadCCData()
    {
        ccDic = new Dictionary<string, CCData>();

        // Every .xml file under CCInfo, including subfolders, is read as one course.
        string[] ccInfoPathList = Directory.GetFiles(Application.streamingAssetsPath + $"/CCInfo", "*.xml", SearchOption.AllDirectories);

        foreach (var path in ccInfoPathList)
        {
            XMLBase xmlBase = XMLBase.LoadFile(path);

            CCData ccData = new CCData();
            ccData.countryCode = (Define.CountryCode)xmlBase.GetInt("CCInfo/CountryCode", 0);
            ccData.ccNameKey = xmlBase.GetString("CCInfo/CCName", null);
            ccData.ccNameText = TextLoader.Get(xmlBase.GetInt("CCInfo/Text", 0));
            ccData.ccLevel = xmlBase.GetInt("CCInfo/Level", 0);
            ccData.ccType = (CCType)xmlBase.GetInt("CCInfo/CourseType", 0);
            ccData.ccIntro = TextLoader.Get(xmlBase.GetInt("CCInfo/Intro", 0));
            ccData.theNumberOfHole = xmlBase.GetInt("CCInfo/Course/TheNumberOfHole", 0);
            // The image path in the file is relative to the CCInfo folder; a missing image leaves
            // ccImage null.
            ccData.ccImage = GetTexture(Application.streamingAssetsPath + "/CCInfo/" + xmlBase.GetString("CCInfo/CCImage", null));
            ccData.windAngle = xmlBase.GetFloat("CCInfo/WindDir", 0);
            ccData.windSpeed = xmlBase.GetFloat("CCInfo/WindSpeed", 0);
            ccData.windType = (WindType)xmlBase.GetInt("CCInfo/WindRandomType", 0);
            ccData.parCountByHole = new Dictionary<int, int>();
            // Par per hole is keyed 1 to theNumberOfHole, so 18 holes read Hole1/Par through
            // Hole18/Par.
            for (int i = 1; i <= ccData.theNumberOfHole; i++)
            {
                ccData.parCountByHole.Add(i, xmlBase.GetInt($"CCInfo/Course/Hole{i}/Par", 0));
            }

            // Two files with the same CCName make Add throw.
            ccDic.Add(ccData.ccNameKey, ccData);
        }
    }

    private Texture2D GetTexture(string filePath)
    {
        if (File.Exists(filePath))
        {
            byte[] bytes = File.ReadAllBytes(filePath);
            // The texture starts at 2x2, and LoadImage resizes it to the decoded image.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);
            return texture;
        }
        return null;
    }

    public void SetModeType(int modeType)
    {
        nowSelectedModeType = modeType;
    }

    public void SetGameData(GameModeData gameModData)
    {
        nowSelectedGameModData = gameModData;
    }

    public void SetGameStyle(PlayStyle style)
    {
        nowSelectedGameStyle = style;
    }

    public void SetPlayerData(List<PlayerData> playerDataList)
    {
        // Stores the caller's list itself, so later changes made through that list show here.
        nowPlayerDataList = playerDataList;
    }
}
