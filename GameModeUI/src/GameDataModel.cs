using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameModeUI;

/// <summary>
/// Starts a game as the mode menus ask: the chosen mode, course and holes go to RoundInfo.xml and
/// the players to PlayerInfo.xml (which Stroke loads), then the "2.Strokes" scene is loaded and its
/// SceneLoader loads the course scene and adds the mode's manager.
/// </summary>
public class GameDataModel : MonoBehaviour
{
    public static GameDataModel i;

    // The practice modes play on the driving range map.
    const string PRACTICE_CC_NAME = "DrivingrangeNew";
    const string STROKE_SCENE = "2.Strokes";

    public List<PlayerData> nowPlayerDataList = new List<PlayerData>();

    public Define.GameMode nowGameMode { get; private set; }
    public string nowCCName { get; private set; }
    public List<int> nowHoleList { get; private set; }

    // Courses read from StreamingAssets/CCInfo, as the select screens list them.
    List<CourseData> courseList;
    // The course scene of the last game started, which a go-home (that unloads 2.Strokes only) leaves loaded.
    Scene ccScene;

    void Awake()
    {
        i = this;
        nowHoleList = new List<int>();
    }

    public void SelectModeDrivingRange()
    {
        SelectMode(Define.GameMode.DRIVINGRANGE, PRACTICE_CC_NAME, 1);
    }

    public void SelectModeCourseTeeShot(int holeIdx)
    {
        SelectMode(Define.GameMode.CourseTeeShot, PRACTICE_CC_NAME, holeIdx + 1);
    }

    public void SelectModeGreenAttack(int holeIdx)
    {
        SelectMode(Define.GameMode.GreenAttackRange, PRACTICE_CC_NAME, holeIdx + 1);
    }

    public void SelectModePutting()
    {
        SelectMode(Define.GameMode.Putting, PRACTICE_CC_NAME, 1);
    }

    // Pro mode is the driving range with the pro setting on (the caller turns it on).
    public void SelectModePro()
    {
        SelectMode(Define.GameMode.DRIVINGRANGE, PRACTICE_CC_NAME, 1);
    }

    public void SelectModeFieldTraining(int holeIdx)
    {
        SelectMode(Define.GameMode.FieldTraining, PRACTICE_CC_NAME, holeIdx + 1);
    }

    // One hole of the named course (holeIdx from 0).
    public void SelectModeCourse(string ccName, int holeIdx)
    {
        SelectMode(Define.GameMode.ROUNDING, ccName, holeIdx + 1);
    }

    // A round of holeCount holes from the first hole of the ccIndex-th course with that many holes.
    public void SelectModeCourseAll(int ccIndex, int holeCount)
    {
        CourseData cc = GetCourseData(holeCount, ccIndex);
        if (cc == null)
        {
            Debug.LogError("GameDataModel::SelectModeCourseAll() no course " + ccIndex + " of " + holeCount + " holes");
            return;
        }
        nowGameMode = Define.GameMode.ROUNDING;
        nowCCName = cc.ccNameKey;
        nowHoleList = new List<int>();
        for (int hole = 1; hole <= holeCount; hole++)
            nowHoleList.Add(hole);
    }

    // A game of the mode chosen on the game select screens, on the holes of the chosen course.
    public void SelectGame(Define.GameMode mode, string ccName, List<int> holes)
    {
        nowGameMode = mode;
        nowCCName = ccName;
        nowHoleList = new List<int>(holes);
    }

    void SelectMode(Define.GameMode mode, string ccName, int hole)
    {
        nowGameMode = mode;
        nowCCName = ccName;
        nowHoleList = new List<int> { hole };
    }

    public void SetPlayerData(List<PlayerData> playerDataList)
    {
        nowPlayerDataList = playerDataList;
    }

    public void OnClickNextButton()
    {
        // A practice mode is played by one player.
        if (nowPlayerDataList == null || nowPlayerDataList.Count == 0)
            nowPlayerDataList = new List<PlayerData> { PlayerData.BasicData(0) };
        else if (nowPlayerDataList.Count > 1)
            nowPlayerDataList = nowPlayerDataList.GetRange(0, 1);
        StartGame();
    }

    public void OnClickNextButtonMultiPlay()
    {
        if (nowPlayerDataList == null || nowPlayerDataList.Count == 0)
            nowPlayerDataList = new List<PlayerData> { PlayerData.BasicData(0) };
        StartGame();
    }

    void StartGame()
    {
        string dir = Application.dataPath + "/../XML/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "RoundInfo.xml", RoundInfoXml());
        File.WriteAllText(dir + "PlayerInfo.xml", PlayerInfoXml());

        // The new game replaces the one that runs: its scenes go before the new ones load.
        Scene strokes = SceneManager.GetSceneByName(STROKE_SCENE);
        if (strokes.isLoaded)
            SceneManager.UnloadSceneAsync(strokes);
        if (ccScene.isLoaded)
            SceneManager.UnloadSceneAsync(ccScene);

        SceneManager.sceneLoaded += AfterLoadedScene;
        SceneManager.LoadSceneAsync(STROKE_SCENE, LoadSceneMode.Additive);
    }

    void AfterLoadedScene(Scene scene, LoadSceneMode mode)
    {
        // With the course in, the loading ends: the projector screen, shot HUD and minimap turn to the game.
        if (scene.name == nowCCName)
        {
            ccScene = scene;
            SceneManager.sceneLoaded -= AfterLoadedScene;
            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EndLoadingSceneStroke);
            // The mode menu (or the course screen that started the round) has done its part: it closes, and its loading
            // screen soon after.
            NewUIManager.I.UISetActive(NewUIManager.eUI.ModeSelectCourseMultiPlay, false);
            NewUIModeSelect.I.Hide();
            return;
        }
        if (scene.name != STROKE_SCENE)
            return;

        SceneLoader sceneLoader = FindObjectOfType<SceneLoader>();
        if (sceneLoader != null)
            sceneLoader.LoadMapScene();
        else
            Debug.LogError("GameDataModel::AfterLoadedScene() no SceneLoader in " + STROKE_SCENE);
    }

    string RoundInfoXml()
    {
        var sb = new StringBuilder();
        sb.Append("<RoundInfo>");
        sb.Append("<CCName>").Append(nowCCName).Append("</CCName>");
        sb.Append("<GameMode>").Append((int)nowGameMode).Append("</GameMode>");
        sb.Append("<GameStyle>").Append((int)Define.PlayStyle.Individual).Append("</GameStyle>");
        sb.Append("<GreenType>0</GreenType>");
        sb.Append("<WindType>0</WindType>");
        sb.Append("<TheNumberOfPlayer>").Append(nowPlayerDataList.Count).Append("</TheNumberOfPlayer>");
        sb.Append("<CurrentHole>").Append(nowHoleList.Count > 0 ? nowHoleList[0] : 1).Append("</CurrentHole>");
        sb.Append("<GameTime>9999</GameTime>");
        sb.Append("<HoleInfo>").Append(string.Join(",", nowHoleList)).Append("</HoleInfo>");
        sb.Append("</RoundInfo>");
        return sb.ToString();
    }

    string PlayerInfoXml()
    {
        var sb = new StringBuilder();
        sb.Append("<PlayerInfos>");
        for (int n = 0; n < nowPlayerDataList.Count; n++)
        {
            PlayerData p = nowPlayerDataList[n];
            int idx = n + 1;
            sb.Append("<Player").Append(idx).Append(">");
            Node(sb, "Login", p.bGuest ? "false" : "true");
            Node(sb, "Idx", idx.ToString());
            Node(sb, "ID", p.id);
            Node(sb, "Alias", p.userName);
            Node(sb, "Image", p.userPicture);
            Node(sb, "PlayerLevel", p.level.ToString());
            Node(sb, "Tee", p.teePos.ToString());
            Node(sb, "TeeHeight", p.teeHeight.ToString());
            // The setup keeps list indexes: the mulligans (plus a member's own) and the concede distance are read from them.
            Node(sb, "Mulligan", (Define.mulliganValueDic[p.baseMulligan] + p.playerMulligan).ToString());
            Node(sb, "Concede", Define.concedeValueDic[p.concede].ToString(System.Globalization.CultureInfo.InvariantCulture));
            Node(sb, "PuttingLv", p.puttingLv.ToString());
            Node(sb, "BallPos", "0,0,0");
            Node(sb, "TheNumberOfShot", "0");
            Node(sb, "Score", "");
            Node(sb, "State", "0");
            Node(sb, "CCParTotal", "0");
            Node(sb, "ScoreTotal", "0");
            Node(sb, "ClubType", ((int)Define.ClubTypeZentetix.Driver).ToString());
            Node(sb, "IPPosition", "0,0,0");
            sb.Append("</Player").Append(idx).Append(">");
        }
        sb.Append("</PlayerInfos>");
        return sb.ToString();
    }

    static void Node(StringBuilder sb, string name, string value)
    {
        sb.Append('<').Append(name).Append('>').Append(System.Security.SecurityElement.Escape(value ?? ""))
          .Append("</").Append(name).Append('>');
    }

    public int GetCourseCount(int holeCount)
    {
        return CoursesWith(holeCount).Count;
    }

    public CourseData GetCourseData(int holeCount, int idx)
    {
        List<CourseData> list = CoursesWith(holeCount);
        return (idx >= 0 && idx < list.Count) ? list[idx] : null;
    }

    List<CourseData> CoursesWith(int holeCount)
    {
        if (courseList == null)
            LoadCourseList();
        return courseList.FindAll(cc => cc.totalHoleCount >= holeCount);
    }

    void LoadCourseList()
    {
        courseList = new List<CourseData>();
        string root = Application.streamingAssetsPath + "/CCInfo";
        if (!Directory.Exists(root))
            return;
        string[] paths = Directory.GetFiles(root, "*.xml", SearchOption.AllDirectories);
        System.Array.Sort(paths);
        foreach (var path in paths)
        {
            XMLBase xml = XMLBase.LoadFile(path);
            CourseData cc = new CourseData();
            cc.ccNameKey = xml.GetString("CCInfo/CCName", null);
            cc.text = TextLoader.Get(xml.GetInt("CCInfo/Text", 0));
            cc.intro = TextLoader.Get(xml.GetInt("CCInfo/Intro", 0));
            cc.countryCode = (Define.CountryCode)xml.GetInt("CCInfo/CountryCode", 0);
            cc.ccLevel = xml.GetInt("CCInfo/Level", 0);
            cc.ccType = (Define.CCType)xml.GetInt("CCInfo/CourseType", 0);
            cc.totalHoleCount = xml.GetInt("CCInfo/Course/TheNumberOfHole", 0);
            cc.bOpen = true;
            for (int hole = 1; hole <= cc.totalHoleCount; hole++)
            {
                cc.holeOrder.Add(hole);
                cc.parCountByHole.Add(hole, xml.GetInt("CCInfo/Course/Hole" + hole + "/Par", 0));
            }
            courseList.Add(cc);
        }
    }
}
