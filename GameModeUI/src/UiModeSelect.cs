/*
 * Mode selection menu. Each mode button's name starts with a digit that is cast to MODE. btnMode
 * ignores taps within 2 s, records the mode, and after a short delay either switches the game mode
 * through GameDataModel or only hides the menu when that mode's scene object already exists.
 * Course mode opens course and player setup instead. Return and OK hide the menu and show the
 * remaining-time HUD again. Per-mode tap counts are written to the VSE log.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiModeSelect : UiRoot
{
    public static UiModeSelect i;

    [System.Serializable]
    public class CModeButton
    {
        public UIButton button;
        public GameObject On;
        public GameObject Off;
        public GameObject Text;
    }

    public List<CModeButton> listBtnMode = new List<CModeButton>();
    public UIButton buttonHome;
    public UIButton buttonRetrun;
    public GameObject lblHello;

    public UIButton[] offlineDisableButton;
    public UITexture[] offlineDisableTexture;
    public UILabel[] offlineDisableLabel;
    public UILabel offlineNotice;

    public enum MODE
    {
        None,
        DravingRange,
        GreenAttack,
        CoursTeeShot,
        Course,
        Putting,
        Pro,
        FieldTraining
    }

    MODE _mode;
    public MODE mode
    {
        get
        {
            return _mode;
        }

        set
        {
            _mode = value;
            // The game's strokes read the mode from the new menu (NewUIModeSelect.I.mode), which writes it back here.
            if (NewUIModeSelect.I.mode != (NewUIModeSelect.MODE)value)
                NewUIModeSelect.I.mode = (NewUIModeSelect.MODE)value;
        }
    }

    int _mode_sub = 0;
    public int mode_sub
    {
        get
        {
            return _mode_sub;
        }

        set
        {
            _mode_sub = value;
        }
    }

    public int GetCoursePlayerCount()
    {
        // Any mode other than Course returns -1. Otherwise the player-setting screen supplies the
        // count.
        if (mode != MODE.Course)
        {
            return -1;
        }

        return UI_PlayerSetting_VC.i.GetPlayerCount();
    }



    bool _isInGameOpen = false;
    public bool isInGameOpen
    {
        get
        {
            return _isInGameOpen;
        }

        set
        {
            _isInGameOpen = value;
        }
    }

    protected override void Awake()
    {
        ui = UI.ModeSelect;
        base.Awake();

        i = this;

        // Hidden from the start, so the first SetActive(true) runs Init and the sensor check.
        SetActive(false);

        isInGameOpen = false;

        // 일정시간 이상일 때 멈추는 오브젝트 추가
        UiRoot.dicStopMotionUi.Add(this, gameObject);
    }
    // Use this for initialization
    protected override void Start()
    {
        LogText.i.WriteString("VSE_Log", "========================  Mode Select  ==============================");

        // For Japanese, LocalizedText is turned off so it cannot overwrite these labels. A line
        // break is inserted at a fixed character index: "ABCDE".Insert(2, "\n") gives "AB\nCDE".
        // Each term needs at least that many characters. The paths expect children with these
        // exact names.
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            GameObject ob;

            ob = transform.Find("2_btnGreenAttack/Text").gameObject;
            ob.GetComponent<LocalizedText>().enabled = false;
            string resultstring = TermModel.GetTermFromKey("VC_MODE_SEL_GREEN");
            ob.GetComponent<UILabel>().text = resultstring.Insert(2, "\n");

            ob = transform.Find("3_btnCourseTeeShot/Text").gameObject;
            ob.GetComponent<LocalizedText>().enabled = false;
            resultstring = TermModel.GetTermFromKey("VC_MODE_SEL_COURSE");

            UILabel lblLabel = ob.GetComponent<UILabel>();
            lblLabel.text = resultstring.Insert(2, "\n");
            lblLabel.fontSize = 23;
            lblLabel.width = 170;

            ob = transform.Find("4_btnCourse/Text").gameObject;
            ob.GetComponent<LocalizedText>().enabled = false;
            resultstring = TermModel.GetTermFromKey("VC_MODE_SEL_REAL_GAME");
            ob.GetComponent<UILabel>().text = resultstring.Insert(3, "\n");

            ob = transform.Find("5_btnPutting/Text").gameObject;
            ob.GetComponent<UILabel>().fontSize = 26;
        }
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        // Init and the sensor check run only when the menu is shown, not when it is hidden.
        if (active)
        {
            Init();

            // 센서 연결 체크 바로 실행 (시간 지연으로 인한 화면표시 수정)
            UiTooltipCloseBtn.i.CheckSensorConnect();
        }
    }

    public void Hide()
    {
        SetActive(false);
    }

    public override void Init()
    {
        // The greeting appears only when no Stroke instance exists.
        if (Stroke.instance == null)
        {
            lblHello.SetActive(true);
        }
        else
        {
            lblHello.SetActive(false);
        }

        // No button is highlighted when the menu opens.
        for (int index = 0; index < listBtnMode.Count; index++)
        {
            listBtnMode[index].On.SetActive(false);
            listBtnMode[index].Off.SetActive(true);
        }
    }

    float beginBlcokTime = -9999.0f;
    /// <summary>
    /// Enables or disables every mode button plus Home and Return. When disabling it stores the
    /// real time the block started, and when enabling it resets that time to a past value.
    /// </summary>
    private void SetActiveButtonAll(bool active)
    {
        if(active == true)
        {
            beginBlcokTime = -999.0f;
        }
        else
        {
            beginBlcokTime = Time.realtimeSinceStartup;
        }

        for (int index = 0; index < listBtnMode.Count; index++)
        {
            listBtnMode[index].button.isEnabled = active;
        }

        buttonHome.isEnabled = active;
        buttonRetrun.isEnabled = active;
    }

    public void btnReturn()
    {
        // Return does nothing once the round has ended or when no game is open. Otherwise the menu
        // is hidden and the HUD shows again.
        if(Stroke.isRoundEnd() == true)
        {
            return;
        }
        else if (!isInGameOpen)
        {
            return;
        }

        SoundManager.Instance.PlayClickUI();

        gameObject.SetActive(false);
        UiRemainTimeAndShotCount.i.gameObject.SetActive(true);
    }


    public void btnOk()
    {
        // OK is ignored until a mode has been chosen.
        if (mode == MODE.None)
        {
            return;
        }
        GameDataModel.i.OnClickNextButton();
        gameObject.SetActive(false);
        UiRemainTimeAndShotCount.i.gameObject.SetActive(true);
    }

    /// <summary>
    /// Course flow: the menu closes, the multi-play course selector opens, and player settings are
    /// reset.
    /// </summary>
    void InvokeShowSelectCourse()
    {
        this.SetActive(false);
        UiModeSelectCourseMultiPlay.i.SetActive(true);
        UI_PlayerSetting_VC.i.Init();
    }

    public void InvokeCancel()
    {
        // Cancels only a pending mode switch. A pending Hide or course-selector call still runs.
        CancelInvoke("InvokeChangeMode");
    }

    MODE changeMode;
    void InvokeChangeMode()
    {
        // Each branch first sets the pro-mode flag, then selects the mode and advances with
        // OnClickNextButton. DrivingRange and FieldTraining skip the switch to the ProjectUI intro
        // screen. Course only logs an error, because btnMode sends Course to
        // InvokeShowSelectCourse instead.
        switch (changeMode)
        {
            case MODE.DravingRange:
                VSE_Setting.i.SetProMode(false);
                GameDataModel.i.SelectModeDrivingRange();
                GameDataModel.i.OnClickNextButton();
                break;
            case MODE.CoursTeeShot:
                VSE_Setting.i.SetProMode(false);
                ProjectUI.i.SetActive(ProjectUI.UI.Intro);
                GameDataModel.i.SelectModeCourseTeeShot(0);
                GameDataModel.i.OnClickNextButton();
                break;
            case MODE.GreenAttack:
                VSE_Setting.i.SetProMode(false);
                ProjectUI.i.SetActive(ProjectUI.UI.Intro);
                GameDataModel.i.SelectModeGreenAttack(0);
                GameDataModel.i.OnClickNextButton();
                break;
            case MODE.Course:
                VSE_Setting.i.SetProMode(false);
                Debug.LogError("Error...  InvokeChangeMode().. case MODE.Course:..");
                break;
            case MODE.Putting:
                VSE_Setting.i.SetProMode(false);
                ProjectUI.i.SetActive(ProjectUI.UI.Intro);
                GameDataModel.i.SelectModePutting();
                GameDataModel.i.OnClickNextButton();
                break;
            case MODE.Pro:
                VSE_Setting.i.SetProMode(true);
                ProjectUI.i.SetActive(ProjectUI.UI.Intro);
                GameDataModel.i.SelectModePro();
                GameDataModel.i.OnClickNextButton();
                break;
            case MODE.FieldTraining:
                mode = MODE.FieldTraining;
                changeMode = MODE.FieldTraining;
                VSE_Setting.i.SetProMode(false);
                GameDataModel.i.SelectModeFieldTraining(0);
                GameDataModel.i.OnClickNextButton();
                break;
            default:
                Debug.LogError("Error... btnMode()...default:");
                break;
        }

		// For Japanese, putting always uses meters and m/s, while other modes take the units saved
		// in vse_data. ChangeUnit then applies them.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			if (changeMode == MODE.Putting) {
				UiOptionDR.Meter_Yard = UiOptionDR.MeterYard.Meter;
				UiOptionDR.Speed_Unit = UiOptionDR.SpeedUnit.Meter_S;
			} else {
				UiOptionDR.Meter_Yard = (UiOptionDR.MeterYard)VSE_Setting.i.vse_data.Meter_Yard;
				UiOptionDR.Speed_Unit = (UiOptionDR.SpeedUnit)VSE_Setting.i.vse_data.Speed;
			}

            UiOptionDR.i.ChangeUnit(false);
        }


    }

    float clickTime = -999.0f;
    public void btnMode(GameObject go)
    {
        // A 2 s debounce on real time, which does not depend on timeScale. Taps at 10.0 and 11.5
        // let only the first through; clickTime stays 10.0, so a tap at 12.0 is accepted.
        if (Time.realtimeSinceStartup - clickTime < 2.0f)
        {
            return;
        }
        clickTime = Time.realtimeSinceStartup;

        SoundManager.Instance.PlayClickUI();

        // The name must start with a digit. For "3_btnCourseTeeShot", 3 becomes CoursTeeShot. A
        // non-digit first character makes int.Parse throw FormatException.
        char ch = go.name[0];
        int value = int.Parse(ch.ToString());

        changeMode = (MODE)value;
        mode = (MODE)value;
        mode_sub = 0;

        // With no arguments this cancels every pending Invoke on this component, so a timer from
        // an earlier tap cannot fire after the new choice.
        CancelInvoke();


        // 모드를 선택할 때..  커넥터 볼륨을 최소로 설정.
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "SellafenConnectSpeed", "모드 선택 : " + mode.ToString());



        // btnIndex is the tap-count slot: DravingRange 0, GreenAttack and FieldTraining 2,
        // CoursTeeShot 3, Course 4, Pro 5. Putting keeps -1, so its tap is logged as an error and
        // not counted.
        int btnIndex = -1;
        switch (mode)
        {
            case MODE.DravingRange:
                btnIndex = 0;
                // DrivingRange and Pro share the range scene. Leaving Pro for the plain range
                // needs a real mode switch even when the range exists. Only when the range exists
                // and pro mode already matches is the menu just hidden.
                if (VSE_Setting.i.GetProModeOn() == true)
                {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);
                }
                else if (null == DrivingRange.i)
                {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);
                }
                else
                {
                    CancelInvoke("Hide");
                    Invoke("Hide", 0.3f);
                }
                break;
            case MODE.CoursTeeShot:
                btnIndex = 3;
                if (null == CourseTeeShot.i)
                {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);
                }
                else
                {
                    CancelInvoke("Hide");
                    // Hiding for an existing tee shot course waits 0.5 s. The other hides wait 0.3
                    // s.
                    Invoke("Hide", 0.5f);
                }
                break;
            case MODE.GreenAttack:
                btnIndex = 2;
                if (null == GreenAttackRange.i)
                {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);
                }
                else
                {
                    CancelInvoke("Hide");
                    Invoke("Hide", 0.3f);
                }
                break;
            case MODE.Course:
                btnIndex = 4;

                CancelInvoke("InvokeShowSelectCourse");
                Invoke("InvokeShowSelectCourse", 0.3f);
                break;
            case MODE.Pro:
                btnIndex = 5;

                // The mirror of the DrivingRange rule: switch when pro mode is off or no range
                // exists, and otherwise only hide.
                if (VSE_Setting.i.GetProModeOn() == false)
                {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);
                }
                else if (null == DrivingRange.i)
                {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);
                }
                else
                {
                    CancelInvoke("Hide");
                    Invoke("Hide", 0.3f);
                }
                break;
            case MODE.Putting:
                CancelInvoke("InvokeChangeMode");
                Invoke("InvokeChangeMode", 0.3f);
                break;
            case MODE.FieldTraining:
                btnIndex = 2;
                if (null == FieldTrainingRange.i)
                {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);
                }
                else
                {
                    CancelInvoke("Hide");
                    Invoke("Hide", 0.3f);
                }
                break;
            default:
                Debug.LogError("Error... btnMode()...default:");

                // An unknown mode is logged and the menu is still hidden, so the screen is not
                // left stuck open.
                CancelInvoke("Hide");
                Invoke("Hide", 0.3f);
                break;
        }

        // Only slots 0 to 5 exist. All six counters are written to VSE_Log after each counted tap.
        if (0 <= btnIndex && btnIndex <= 5)
        {
            listModeTouchCount[btnIndex]++;
            LogText.i.WriteString("VSE_Log", "Game Mode : " + listModeTouchCount[0] + "   " + listModeTouchCount[1] + "   " + listModeTouchCount[2] + "   " + listModeTouchCount[3] + "   " + listModeTouchCount[4] + "   " + listModeTouchCount[5] + "   ");
        }
        else
        {
            Debug.LogError("Error... buttonIndex index : " + btnIndex);
        }
    }
    /// <summary>
    /// One tap counter for each slot that btnMode can set, starting at zero each time this
    /// component is created.
    /// </summary>
    List<int> listModeTouchCount = new List<int>()
    {
            0,
            0,
            0,
            0,
            0,
            0,
    };

    void Update()
    {
    }

    public void btnLogOut(GameObject go)
    {
        SoundManager.Instance.PlayClickUI();

        // Log out only opens the exit popup. The menu stays as it is.
        UiExitPopup.i.SetActive(true);
    }

    public void btnStats()
    {
        SoundManager.Instance.PlayClickUI();

        UiRoot.ShowUI(UI.Result, false);
    }

    public void btnSetting()
    {
        SoundManager.Instance.PlayClickUI();

        UiRoot.ShowUI(UI.DR_OptionSetting, false);
    }
}
