/*
 * Runs the multiplayer course-selection screen: it tracks the chosen course name, hole-count index
 * and tee index, paints the matching buttons, and on confirmation passes these and the player list
 * to GameDataModel. Awake registers the screen with NewUIManager, builds the hole-texture list
 * from the hole buttons and calls Init. Init resets the selection to page 0, the first course of
 * that page and hole index 2. The course, hole and tee handlers ignore clicks while
 * checkSuccessTime lies in the future, which is a five-second window opened when CheckInput starts
 * the round. btnOK checks names and course, shows loading, and schedules CheckInput half a second
 * later; InvokeCancel can drop that pending call.
 */
using System;
using DG.Tweening;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class NewUIModeSelectCourseMultiPlay : MonoBehaviour
{
    /// <summary>
    /// Holds one course button's texture, button and label; SelectButton swaps the texture between
    /// the two course backgrounds held by the screen singleton I.
    /// </summary>
    [Serializable]
    public class btnCCInfo
    {
        public UITexture uiButtonSprite;
        public UIButton uiButton;
        public UILabel uiCCName;

        public void SelectButton(bool bSelect)
        {
            if ( bSelect )
            {
                uiButtonSprite.mainTexture = NewUIModeSelectCourseMultiPlay.I.imgCourseSelectBG;
            }
            else
            {
                uiButtonSprite.mainTexture = NewUIModeSelectCourseMultiPlay.I.imgCourseUnSelectBG;
            }
        }
    }


    /// <summary>
    /// Backing field for I, filled lazily by GetInstance.
    /// </summary>
    protected static NewUIModeSelectCourseMultiPlay instance;

    public Texture imgCourseUnSelectBG;
    public Texture imgCourseSelectBG;

    public Texture texHoleUnSelectBG;
    public Texture texHoleSelectBG;

    public Texture imgArrowLeftOn;
    public Texture imgArrowLeftOff;

    public Texture imgArrowRightOn;
    public Texture imgArrowRightOff;

    public bool bIsClick = false;
    public GameObject goInputBlock;

    public UIButton uiBtnOK;

    public string sprCourseUnSelectBG = "btn_course_bg";
    public string sprCourseSelectBG = "img_list_select_bg";

    public List<btnCCInfo> listBtnCCInfo = new List<btnCCInfo>();
    public List<UIButton> listBtnHoleCount = new List<UIButton>();

    /// <summary>
    /// Parallel to listBtnHoleCount: entry i is the UITexture on hole button i, so Init and
    /// SetHoleCount index both lists with the same i and need them the same length.
    /// </summary>
    List<UITexture> listTexHoleCount = new List<UITexture>();

    public List<UIButton> listBtnTeePos = new List<UIButton>();

    int maxHoleSelectIndex = 3;

    /// <summary>
    /// -999 marks "nothing chosen"; Init resets both fields to it. The tee index keeps that value
    /// until btnTeePos runs, so SelectTeeType then logs and falls back to BLACK.
    /// </summary>
    int selectHoleIndex = -999;
    int selectTeePos = -999;

    /// <summary>
    /// Page of courses on screen, kept within 0..2 by btnCCLeft and btnCCRight; CCListOn rejects
    /// any other value.
    /// </summary>
    int selectCCListPage = 0;

    public List<UiModeSelectCourseList> listCourseList = new List<UiModeSelectCourseList>();

    /// <summary>
    /// Static and read by CheckInput; CCListOn clears it and btnCC sets it to the clicked object's
    /// name, and btnOK refuses a name of length 0 or 1.
    /// </summary>
    public static string ccName;

    public UITexture leftArrow;
    public UITexture rightArrow;

    public UILabel lblPrev;
    public UILabel lblNext;
    public UILabel lblPageNum;

    public UILabel textError;
    public GameObject goPopupError;

    public bool isMultiPlay;
    bool bCCNameIsSceneName;

    /// <summary>
    /// Deadline on the realtimeSinceStartup clock; -999 means no lock, and CheckInput sets it to
    /// now plus five seconds.
    /// </summary>
    float checkSuccessTime = -999f;

    public static NewUIModeSelectCourseMultiPlay I { get { return GetInstance(); } }
    protected static NewUIModeSelectCourseMultiPlay GetInstance()
    {
        if( instance == null )
        {
            instance = GameObject.FindObjectOfType<NewUIModeSelectCourseMultiPlay>();
            if( instance == null )
            {
                instance = new GameObject(typeof(NewUIModeSelectCourseMultiPlay).Name).AddComponent<NewUIModeSelectCourseMultiPlay>();
            }
        }
        return instance;
    }

    /// <summary>
    /// Raw tee index widened to float; -999 when no tee was picked since Init.
    /// </summary>
    public static float SelectTeePosIndex
    {
        get
        {
            return I.selectTeePos;
        }
    }

    /// <summary>
    /// Maps tee index 0..3 to BLUE, BLACK, WHITE, RED. btnTeePos gives index 1 for an object whose
    /// name starts with "2", so that button means BLACK. Any other value logs and returns BLACK.
    /// </summary>
    public static Define.TeeType SelectTeeType
    {
        get
        {
            switch( I.selectTeePos )
            {
            case 0: return Define.TeeType.BLUE;
            case 1: return Define.TeeType.BLACK;
            case 2: return Define.TeeType.WHITE;
            case 3: return Define.TeeType.RED;
            }

            Debug.LogError("Error... Tee Type Index  : " + I.selectTeePos);
            return Define.TeeType.BLACK;
        }
    }

    protected void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.ModeSelectCourseMultiPlay;

        NewUIManager.I.AddUIDic(NewUIManager.eUI.ModeSelectCourseMultiPlay, gameObject);

        // Filled only when empty, so the texture list is not doubled.
        if( listTexHoleCount.Count < 1 )
        {
            for(int i = 0; i < listBtnHoleCount.Count; ++i)
            {
                listTexHoleCount.Add(listBtnHoleCount[i].gameObject.GetComponent<UITexture>());
            }
        }

        Init();
    }

    // Use this for initialization
    protected void Start()
    {
        // Hides the screen right after Awake's Init; showing it again through SetActive(true)
        // reruns Init.
        SetActive(false);
    }

    public void SetActive( bool active )
    {
        NewUIManager.I.UISetActive(NewUIManager.eUI.ModeSelectCourseMultiPlay, active);
        if (active)
        {
            Init();
        }
    }

    /// <summary>
    /// Clearing bIsClick here lets btnOK work again after the screen is reopened.
    /// </summary>
    private void OnEnable()
    {
        NewUIManager.I.bIsCourseSelectOn = true;
        bIsClick = false;
    }

    private void OnDisable()
    {
        NewUIManager.I.bIsCourseSelectOn = false;
    }

    /// <summary>
    /// Order matters: CCListOn clears ccName and unselects every course, so btnCC must follow it to
    /// set the default course.
    /// </summary>
    public void Init()
    {
        selectHoleIndex = -999;
        selectTeePos = -999;

        uiBtnOK.normalSprite = "OK3";

        for(int i = 0; i < listBtnHoleCount.Count; ++i )
        {
            listTexHoleCount[i].mainTexture = texHoleUnSelectBG;
        }

        // The last hole button is shown only when GetRealGame_18_Flag returns nonzero.
        if (VSE_Setting.i.GetRealGame_18_Flag() == 0)
            listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(false);
        else
            listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(true);

        lblPageNum.text = "1";

        leftArrow.color = Color.gray;
        lblPrev.color = Color.gray;
        rightArrow.color = Color.white;
        lblNext.color = Color.white;

        selectCCListPage = 0;
        CCListOn(selectCCListPage);
        // Picks the first course button of page 0, which also plays a click sound; inside the
        // five-second lock btnCC returns early and ccName stays empty.
        btnCC(listCourseList[selectCCListPage].listBtnCCInfo[0].uiButtonSprite.gameObject);

        // Index 2 is the third hole button, the one btnHoleCount reaches from a name starting with
        // "3".
        SetHoleCount(2);
    }

    public void btnReturn()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        SetActive(false);
        NewUIManager.I.ShowUI(NewUIManager.eUI.ModeSelect, false);
    }

    void InvokeChangeScene()
    {
        GameDataModel.i.OnClickNextButton();
    }

    /// <summary>
    /// Runs through Invoke from btnOK. It opens the lock, switches ProjectUI to Intro, and hands
    /// over course and hole index before the player list, then starts play. On a Japanese system
    /// language it reloads saved units into UiOptionDR and applies them with ChangeUnit(false),
    /// which does not save them again.
    /// </summary>
    void CheckInput()
    {
        checkSuccessTime = Time.realtimeSinceStartup + 5f;
        ProjectUI.i.SetActive(ProjectUI.UI.Intro);

        GameDataModel.i.SelectModeCourse(ccName, selectHoleIndex);

        GameDataModel.i.SetPlayerData(NewUIPlayerSettingVC.I.playerDataList);

        GameDataModel.i.OnClickNextButtonMultiPlay();

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            UiOptionDR.Meter_Yard = (UiOptionDR.MeterYard)VSE_Setting.i.vse_data.Meter_Yard;
            UiOptionDR.Speed_Unit = (UiOptionDR.SpeedUnit)VSE_Setting.i.vse_data.Speed;
            NewUIOptionDR.I.ChangeUnit(false);
        }
    }

    public void InvokeCancel()
    {
        CancelInvoke("CheckInput");
    }

    /// <summary>
    /// The clicked object's name becomes ccName, so course button objects must be named by course;
    /// highlighting is left to the current page list.
    /// </summary>
    public void btnCC(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        ccName = go.name;

        listCourseList[selectCCListPage].SelectButton(go.name, imgCourseSelectBG, imgCourseUnSelectBG);
    }

    /// <summary>
    /// Page 0 greys the left arrow, page 2 greys the right one and page 1 lights both; for example
    /// index 2 gives a white left arrow, a grey right arrow and label "3". Every page is unselected
    /// and hidden before only the chosen one is shown.
    /// </summary>
    void CCListOn(int selectIndex)
    {
        // Cleared before the index check, so even a rejected index leaves no course chosen; after
        // a page change the user must click a course or btnOK refuses.
        ccName = "";

        if(selectIndex == 0)
        {
            leftArrow.color = Color.gray;
            lblPrev.color = Color.gray;
            rightArrow.color = Color.white;
            lblNext.color = Color.white;
        }
        else if(selectIndex == 1)
        {
            leftArrow.color = Color.white;
            lblPrev.color = Color.white;
            rightArrow.color = Color.white;
            lblNext.color = Color.white;
        }
        else if(selectIndex == 2)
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

        for(int i=0;i<listCourseList.Count;++i)
        {
            listCourseList[i].UnSelectAll(imgCourseUnSelectBG);

            listCourseList[i].gameObject.SetActive(false);
        }
        listCourseList[selectIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// Decrement first, then clamp: on page 0 it stays 0 and nothing is redrawn, so the current
    /// course stays chosen.
    /// </summary>
    public void btnCCLeft()
    {
        --selectCCListPage;

        if (selectCCListPage < 0)
        {
            selectCCListPage = 0;
            return;
        }
        else
        {
            CCListOn(selectCCListPage);
        }        
    }

    public void btnCCRight()
    {
        ++selectCCListPage;

        if (selectCCListPage > 2)
        {
            selectCCListPage = 2;
            return;
        }
        else
        {
            CCListOn(selectCCListPage);
        }         
    }

    /// <summary>
    /// Accepts 0..3 only; out-of-range values log and leave the old selection. Exactly one texture,
    /// the one at index count, gets the selected background.
    /// </summary>
    void SetHoleCount(int count)
    {
        if(count < 0 || count > 3)
        {
            Debug.LogError("Error.. SetHoleCount().... if (count < 0 || count >  3) : " + count);
            return;
        }

        Debug.Log("SetHoleCount() count : " + count);

        for(int i = 0; i < listBtnHoleCount.Count; ++i)
        {
            if(i == count)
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

    public void btnHoleCount( GameObject go )
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        // Uses the first character of the object name as a 1-based digit, e.g. "3..." gives index
        // 2; a non-digit makes int.Parse throw.
        char ch = go.name[0];
        int count = int.Parse(ch.ToString()) - 1;
        SetHoleCount(count);
    }

    public void btnTeePos(GameObject go)
    {
        if (checkSuccessTime > Time.realtimeSinceStartup)
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        // Same 1-based digit rule: a name starting with "1" gives index 0, which SelectTeeType
        // reads as BLUE.
        char ch = go.name[0];
        int i_num = int.Parse(ch.ToString()) - 1;

        if (i_num < 0 || i_num >= listBtnTeePos.Count)
        {
            Debug.LogError("Error.. btnTeePos().... if(i_num < 0 || i_num >= listBtnTeePos.Count) : " + i_num);
            return;
        }

        for(int i = 0; i < listBtnTeePos.Count; ++i)
        {
            if(i == i_num)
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

    
    /// <summary>
    /// The duplicate-name check runs before bIsClick is set, so the player can fix names and press
    /// again. bIsClick then blocks repeat presses until the course check fails or the screen is
    /// re-enabled. With more than one player, secret mode is turned off. CancelInvoke before Invoke
    /// keeps at most one CheckInput pending.
    /// </summary>
    public void btnOK()
    {
        if (bIsClick)
        {
            return;
        }

        if (IsNameDuplicated(NewUIPlayerSettingVC.I.playerDataList))
        {
            Debug.LogError("Duplication Player Name!!!");
            textError.text = "Please ensure player names are unique.";
            goPopupError.SetActive(true);
            return;
        }

        bIsClick = true;

        if (ccName.Length <= 1)
        {
            bIsClick = false;
            return;
        }

        NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, true);

        if (NewUIPlayerSettingVC.I.GetPlayerCount() > 1)
        {
            VSE_Setting.i.SetSecretMode(false);
        }

        Singleton<SoundManager>.Instance.PlayClickUI();

        VSEBLEManager.I.bIsShotEnable = true;

        VSE_Setting.i.SetProMode(false);

        CancelInvoke("CheckInput");
        Invoke("CheckInput", 0.5f);
    }
    /// <summary>
    /// Fewer than two players returns false. Null entries and empty names are skipped, so two blank
    /// names do not count as a clash. Comparison is ordinal, so "Ace" and "ace" are distinct.
    /// </summary>
    public bool IsNameDuplicated(List<GameModeUI.PlayerData> existingPlayers)
    {
        if (existingPlayers == null || existingPlayers.Count < 2)
            return false;

        HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);

        foreach (var player in existingPlayers)
        {
            if (player == null || string.IsNullOrEmpty(player.userName))
                continue;

            // Returns true as soon as we see a name that's already in the set.
            if (!seen.Add(player.userName))
                return true;
        }

        return false;
    }
    public void btnPopupOK()
    {
        goPopupError.SetActive(false);
    }


    /// <summary>
    /// Opens the full course list with the current hole index, which is still -999 if nothing set
    /// it since Init.
    /// </summary>
    public void btnAllCourse()
    {
        UiSelectCourseTest.i.Open(selectHoleIndex);
    }

    //돈  배경 눌렀을 때...
    public void btnBG()
    {   
    }

    void Update( )
    {
    }
}
