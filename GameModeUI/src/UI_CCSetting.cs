using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Course selection screen: its items list the courses SelectGameScene read (the first one selected),
/// a click on an item selects that course, and the start button starts the chosen game on it with
/// the players set up before. It slides in and out like the other select screens.
/// </summary>
public class UI_CCSetting : IGUI
{
    [SerializeField]
    private List<UI_CCItem> itemList = new List<UI_CCItem>();
    [SerializeField]
    private MoveAnimation moveAnim;
    [SerializeField]
    private ChangeColorUISpriteAnimation changeColorAnim;

    private static GameModeUI.CourseData selectedCCData;

    public override void Init()
    {
        base.Init();

        SetOpenCallback(OnUI, null);

        showUIAnim = new List<IAnimation>
        {
            moveAnim,
            changeColorAnim
        };

        hideUIAnim = new List<IAnimation>
        {
            moveAnim
        };
    }

    private void OnUI()
    {
        var courses = new List<GameModeUI.CourseData>();
        foreach (var cc in SelectGameScene.Instance.ccDic.Values)
        {
            var course = new GameModeUI.CourseData
            {
                ccNameKey = cc.ccNameKey, text = cc.ccNameText, intro = cc.ccIntro, countryCode = cc.countryCode,
                ccLevel = cc.ccLevel, ccType = cc.ccType, totalHoleCount = cc.theNumberOfHole, ccTexture = cc.ccImage, bOpen = true
            };
            course.parCountByHole = new Dictionary<int, int>(cc.parCountByHole);
            course.holeOrder.AddRange(cc.parCountByHole.Keys);
            courses.Add(course);
        }

        selectedCCData = courses.Count > 0 ? courses[0] : null;
        for (int i = 0; i < itemList.Count; ++i)
        {
            itemList[i].gameObject.SetActive(i < courses.Count);
            if (i < courses.Count)
            {
                itemList[i].UpdateUI(courses[i]);
            }
        }
    }

    // The game chosen before, on every hole of the selected course, played by the players set up before.
    public void OnClickStartBtn()
    {
        if (selectedCCData == null)
        {
            return;
        }
        Singleton<SoundManager>.Instance.PlayClickUI();

        // The scorecards read the chosen course's name where the kiosk's course choice keeps it.
        NewUIModeSelectCourseMultiPlay.ccName = selectedCCData.ccNameKey;
        GameDataModel.i.SelectGame(SelectGameScene.Instance.nowSelectedGameModData.gameMode, selectedCCData.ccNameKey, selectedCCData.holeOrder);
        GameDataModel.i.SetPlayerData(SelectGameScene.Instance.nowPlayerDataList);
        GameDataModel.i.OnClickNextButtonMultiPlay();
    }

    public static bool IsSelectedCCData(GameModeUI.CourseData ccData)
    {
        return ccData != null && ccData == selectedCCData;
    }

    public void UpdateCCInfo(GameModeUI.CourseData ccData)
    {
        selectedCCData = ccData;
        // Items beyond the course list are hidden and hold no course.
        for (int i = 0; i < itemList.Count && itemList[i].gameObject.activeSelf; ++i)
        {
            itemList[i].UpdateUI();
        }
    }

    public void SetUIMoveAnimDirection(Vector3 first, Vector3 last)
    {
        moveAnim.SetPosition(first, last);
    }
}
