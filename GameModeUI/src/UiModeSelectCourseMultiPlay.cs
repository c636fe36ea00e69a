/*
 * Runs the multiplayer course screen: course buttons spread over pages of UiModeSelectCourseList,
 * hole-count and tee buttons, and an OK button that starts the game. The static ccName is set by
 * btnCC and cleared on every page change. Init runs in Awake and on each SetActive(true); it
 * resets the choices, shows page 0, selects that page's first course and sets hole index 2. btnOK
 * needs a ccName longer than one character. It then schedules CheckInput after 0.5 s, which hands
 * the course, hole index and player list to GameDataModel and blocks clicks for 5 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiModeSelectCourseMultiPlay : UiRoot
{
    public static UiModeSelectCourseMultiPlay i;

    public string sprCourseUnSelectBG = "btn_course_bg";
    public string sprCourseSelectBG = "img_list_select_bg";
    public Texture imgCourseUnSelectBG;
    public Texture imgCourseSelectBG;

    public Texture texHoleUnSelectBG;
    public Texture texHoleSelectBG;

    public Texture imgArrowLeftOn;
    public Texture imgArrowLeftOff;
    public Texture imgArrowRightOn;
    public Texture imgArrowRightOff;

    [Serializable]
    public class btnCCInfo
    {
        public UITexture uiButtonSprite;
        public UIButton uiButton;
        public UILabel uiCCName;

        /// <summary>
        /// Reads the textures through the static instance i, so it depends on Awake having set i.
        /// </summary>
        public void SelectButton(bool bSelect)
        {
            if (bSelect)
            {
                uiButtonSprite.mainTexture = i.imgCourseSelectBG;
            }
            else
            {
                uiButtonSprite.mainTexture = i.imgCourseUnSelectBG;
            }
        }
    }
    public List<btnCCInfo> listBtnCCInfo = new List<btnCCInfo>();

    public List<UIButton> listBtnHoleCount = new List<UIButton>();
    List<UITexture> listTexHoleCount = new List<UITexture>();

    public List<UIButton> listBtnTeePos = new List<UIButton>();

    public GameObject goInputBlock;
    public UIButton uiBtnOK;

    int maxHoleSelectIndex = 3;
    int selectHoleIndex = -999;
    int selectTeePos = -999;
    /// <summary>
    /// Page index, kept in 0–2 by the arrow handlers; CCListOn only accepts 0, 1 and 2.
    /// </summary>
    int selectCCListPage = 0;
    public static string ccName;

    public UITexture leftArrow;
    public UITexture rightArrow;

    public UILabel lblPrev;
    public UILabel lblNext;

    public UILabel lblPageNum;

    public List<UiModeSelectCourseList> listCourseList = new List<UiModeSelectCourseList>();

    public bool isMultiPlay = false;

    bool bCCNameIsSceneName = false;

    protected override void Awake()
    {
        i = this;
        ui = UI.ModeSelectCourseMultiPlay;

        base.Awake();

        // Filled only once. Each hole button must carry a UITexture, and this list stays parallel
        // to listBtnHoleCount by index.
        if (listTexHoleCount.Count < 1)
        {
            for (int i = 0; i < listBtnHoleCount.Count; i++)
            {
                listTexHoleCount.Add(listBtnHoleCount[i].gameObject.GetComponent<UITexture>());
            }
        }

        Init();

        dicStopMotionUi.Add(this, gameObject);
    }

    protected override void Start()
    {
        base.Start();
        // Hidden in Start, after Awake's Init; SetActive(false) does not run Init again.
        SetActive(false);
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if (active)
        {
            Init();
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public override void Init()
    {
        selectHoleIndex = -999;
        selectTeePos = -999;

        uiBtnOK.normalSprite = "OK3";

        for (int i = 0; i < listBtnHoleCount.Count; i++)
        {
            // Indexes listTexHoleCount using listBtnHoleCount's count, so both lists must be the
            // same length.
            listTexHoleCount[i].mainTexture = texHoleUnSelectBG;
        }

        if (VSE_Setting.i.GetRealGame_18_Flag() == 0)
        {
            listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(false);
        }
        else
        {
            listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(true);
        }

        lblPageNum.text = "1";
        leftArrow.color = Color.gray;
        lblPrev.color = Color.gray;
        rightArrow.color = Color.white;
        lblNext.color = Color.white;

        selectCCListPage = 0;
        CCListOn(selectCCListPage);

        // Selects the first course on page 0. If this runs while checkSuccessTime is still in the
        // future, btnCC returns early and ccName stays "" from CCListOn, so btnOK does nothing.
        btnCC(listCourseList[selectCCListPage].listBtnCCInfo[0].uiButtonSprite.gameObject);

        // Index 2 highlights the third hole button, the one whose name starts with "3".
        SetHoleCount(2);
    }

    public void btnReturn()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);

        UiModeSelect.i.SetActive(true);
    }

    void InvokeChangeScene()
    {
        GameDataModel.i.OnClickNextButton();
    }

    void CheckInput()
    {
        // Blocks the course, hole and tee handlers for 5 seconds after the game is started.
        checkSuccessTime = Time.realtimeSinceStartup + 5.0f;

        ProjectUI.i.SetActive(ProjectUI.UI.Intro);

        GameDataModel.i.SelectModeCourse(ccName, selectHoleIndex);
        GameDataModel.i.SetPlayerData(UI_PlayerSetting_VC.i.playerDataList);

        GameDataModel.i.OnClickNextButtonMultiPlay();

        //GameData 영어 대응
        if (Application.systemLanguage == SystemLanguage.English)
        {
            UiOptionDR.Meter_Yard = (UiOptionDR.MeterYard)VSE_Setting.i.vse_data.Meter_Yard;
            UiOptionDR.Speed_Unit = (UiOptionDR.SpeedUnit)VSE_Setting.i.vse_data.Speed;
            UiOptionDR.i.ChangeUnit(false);
        }
    }

    public void InvokeCancel()
    {
        CancelInvoke("CheckInput");
    }

    float checkSuccessTime = -999.0f;
    public void btnCC(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        // This class's ccName is set before the page lookup, separately from
        // UiModeSelectCourseList.ccName.
        ccName = go.name;
        // The button must be on the current page. Otherwise that page's buttons are all
        // unselected, but ccName here still holds the clicked name.
        listCourseList[selectCCListPage].SelectButton(go.name, imgCourseSelectBG, imgCourseUnSelectBG);
    }

    void CCListOn(int selectIndex)
    {
        //왼쪽 화살표 컬러 변경 
        ccName = "";

        // The arrow and label at an end of the page range turn gray: left on page 0, right on page
        // 2.
        if (selectIndex == 0)
        {
            leftArrow.color = Color.gray;
            lblPrev.color = Color.gray;
            rightArrow.color = Color.white;
            lblNext.color = Color.white;
        }
        else if (1 == selectIndex)
        {
            leftArrow.color = Color.white;
            lblPrev.color = Color.white;
            rightArrow.color = Color.white;
            lblNext.color = Color.white;
        }
        else if (2 == selectIndex)
        {
            leftArrow.color = Color.white;
            lblPrev.color = Color.white;
            rightArrow.color = Color.gray;
            lblNext.color = Color.gray;
        }
        else
        {
            Debug.LogError("Error.. CCListOn(int selectIndex) : " + selectIndex);
            return;
        }

        lblPageNum.text = (selectIndex + 1).ToString();

        // Every page is unselected and hidden before the chosen one is shown, so listCourseList
        // needs at least selectIndex + 1 entries.
        for (int i = 0; i < listCourseList.Count; i++)
        {
            listCourseList[i].UnSelectAll(imgCourseUnSelectBG);
            listCourseList[i].gameObject.SetActive(false);
        }

        listCourseList[selectIndex].gameObject.SetActive(true);
    }

    public void btnCCLeft()
    {
        // Example: on page 0 the index drops to -1, is set back to 0, and the method returns
        // without redrawing.
        selectCCListPage--;
        if (selectCCListPage < 0)
        {
            selectCCListPage = 0;
            return;
        }
        CCListOn(selectCCListPage);
    }

    public void btnCCRight()
    {
        selectCCListPage++;
        if (selectCCListPage > 2)
        {
            selectCCListPage = 2;
            return;
        }
        CCListOn(selectCCListPage);
    }

    void SetHoleCount(int count)
    {
        // Accepts 0–3. Example: count 2 gives the third texture the selected background and all
        // others the unselected one.
        if (count < 0 || count > 3)
        {
            Debug.LogError("Error.. SetHoleCount().... if (count < 0 || count >  3) : " + count);
            return;
        }
        Debug.Log("SetHoleCount() count : " + count);
        for (int i = 0; i < listBtnHoleCount.Count; i++)
        {
            if (i == count)
            {
                listTexHoleCount[i].mainTexture = texHoleSelectBG;
            }
            else
            {
                listTexHoleCount[i].mainTexture = texHoleUnSelectBG;
            }
        }

        selectHoleIndex = count;
    }
    public void btnHoleCount(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        // No range check here; a name starting with "0" gives -1, which SetHoleCount rejects with
        // a log.
        int i_num = int.Parse(go.name[0].ToString());
        i_num -= 1;

        SetHoleCount(i_num);
    }

    public void btnTeePos(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        int i_num = int.Parse(go.name[0].ToString());
        i_num -= 1;

        if (i_num < 0 || i_num >= listBtnTeePos.Count)
        {
            Debug.LogError("Error.. btnTeePos().... if(i_num < 0 || i_num >= listBtnTeePos.Count) : " + i_num);
            return;
        }

        for (int i = 0; i < listBtnTeePos.Count; i++)
        {
            if (i == i_num)
            {
                listBtnTeePos[i].normalSprite = "btnHoleSelect";
            }
            else
            {
                listBtnTeePos[i].normalSprite = "btnHoleUnSelect";
            }
        }

        selectTeePos = i_num;
    }

    public static float SelectTeePosIndex
    {
        get
        {
            return i.selectTeePos;
        }
    }

    public static Define.TeeType SelectTeeType
    {
        get
        {
            switch (i.selectTeePos)
            {
                case 0: return Define.TeeType.WHITE;
                case 1: return Define.TeeType.RED;
                case 2: return Define.TeeType.BLUE;
                case 3: return Define.TeeType.Gold;
            };
            Debug.LogError("Error... Tee Type Index  : " + i.selectTeePos);
            return Define.TeeType.RED;
        }
    }

    public void btnOK()
    {
        // With no course chosen (ccName "" or one character), the click is ignored without a
        // sound.
        if (ccName.Length <= 1)
        {
            return;
        }

        // More than one player turns secret mode off. Pro mode is turned off on every accepted
        // click.
        if (1 < UI_PlayerSetting_VC.i.GetPlayerCount())
        {
            VSE_Setting.i.SetSecretMode(false);
        }

        Singleton<SoundManager>.Instance.PlayClickUI();
        VSE_Setting.i.SetProMode(false);
        CancelInvoke("CheckInput");
        Invoke("CheckInput", 0.50f);
    }

    public void btnAllCourse()
    {
        // Passes the current hole index, which may be -999 if no hole count has been set.
        UiSelectCourseTest.i.Open(selectHoleIndex);
    }

    public void btnBG()
    {

    }

    void Update()
    {

    }
}
