/*
 * Shows one golf shot's numbers on NGUI labels: ball and club speed, spin, smash factor, launch
 * and side angle, carry and total distance, and the left/right offset. The panel also slides in
 * and out. Awake loads the localized terms and calls Init. OnEnable zeroes the stored values and
 * registers the event handlers, and OnDisable and OnDestroy remove them. Each frame, Update polls
 * Ball: a new shot goes through SetBallInfo to SetUiInfo, and while the ball moves its distances
 * go through SetFlightInformation to UiShotRange and the labels. Club data arrives through events,
 * and bResetShotData makes each new shot clear the previous distances first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BRAVATIA.Event;

public class UiShotInfo : MonoBehaviour
{
    /// <summary>
    /// Used by StartTextEffect: PLUS makes the counter stop once it reaches or passes the target
    /// from below; any other value stops it when it reaches or passes the target from above.
    /// </summary>
    public enum eVARIATIONTYPE
    {
        eVARIATIONTYPE_NONE = -1,
        eVARIATIONTYPE_PLUS = 0,
        eVARIATIONTYPE_MINUS = 1,
    }

    /// <summary>
    /// Chooses the prefix in StartTextEffect's format: RIGHT gives "R ", LEFT gives "L ", and NONE
    /// gives no prefix.
    /// </summary>
    public enum eDIRECTIONTYPE
    {
        eDIRECTIONTYPE_NONE = -1,
        eDIRECTIONTYPE_RIGHT = 0,
        eDIRECTIONTYPE_LEFT = 1,
    }

    Dictionary<string, GameObject> dicClubIcon = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> dicClubSpeedIcon = new Dictionary<string, GameObject>();

    /// <summary>
    /// Set to this instance in Awake; Update calls SetActiveTargetLength through it.
    /// </summary>
    public static UiShotInfo i = null;

    /// <summary>
    /// Init activates this root, and the show/hide routines slide it between y -100 (hidden) and y
    /// 0 (shown).
    /// </summary>
    public GameObject goShotInfoRoot = null;

    public UILabel lblShotRange = null;
    public UILabel lblShotRange_meter = null;

    public UILabel lblShotCarryRange = null;
    public UILabel lblShotCarryRange_meter = null;

    public UILabel lblBallSpeed = null;
    public UILabel lblBallSpeed_ms = null;

    public UILabel lblTotalSpin = null;
    public UILabel lblSmashFactor = null;
    public UILabel lblClubSpeed = null;
    public UILabel lblClubSpeed_ms = null;
    public UILabel lblAngle = null;
    public UILabel lblSideAngle = null;
    public UILabel lblClubName = null;

    public GameObject minimapRightArrow = null;
    public GameObject minimapLeftArrow = null;
    public UILabel lblMinimapLeftRightRange;

    /// <summary>
    /// Last signed offset accepted by SetShotLeftRight, kept so Event_MeterYardChange can redraw it
    /// in the new unit; positive means right, negative means left.
    /// </summary>
    float lrRange = 0f;

    //목표거리 표시
    public UILabel lblGreenAttackTargetLangeth = null;
    public UILabel lblGreenAttackTargetLangeth2 = null;

    /// <summary>
    /// True means the next new shot must first clear the ball's distances through ResetData; it is
    /// set on enable and after a ball stops with carry above zero, and cleared when Update takes a
    /// new shot.
    /// </summary>
    bool bResetShotData = false;

    [HideInInspector]
    public float clubSpeed = 0f;
    [HideInInspector]
    public float clubAngle = 0f;

    [HideInInspector]
    public bool reviceClubSpeed = false;

    /// <summary>
    /// When true, Update stops rewriting the club speed label every frame.
    /// </summary>
    [HideInInspector]
    public bool hideClubSpeed = false;

    /// <summary>
    /// Raw speed; it is converted with UtilUnit.GetSpeed only for display, and the unit-change
    /// handlers call Init instead of SetUiInfo while it is negative.
    /// </summary>
    [HideInInspector]
    public float ballSpeed = 0f;
    [HideInInspector]
    public float backSpin = 0f;
    [HideInInspector]
    public float sideSpin = 0f;
    [HideInInspector]
    public float launchAngle = 0f;
    [HideInInspector]
    public float sideAngle = 0;
    /// <summary>
    /// Carry, total and apex are kept raw and converted by UtilUnit.GetRangeUI when written to
    /// labels.
    /// </summary>
    [HideInInspector]
    public float carry = 0;
    [HideInInspector]
    public float total = 0;     // 총거리
    [HideInInspector]
    public float apex = 0;

    /// <summary>
    /// Whether the panel is slid in: Init sets it false in Course mode and true in other modes,
    /// btnShotInfo toggles it, and Event_GoodShot clears it.
    /// </summary>
    [HideInInspector]
    public bool bIsShowInfo = false;

    //SHOT CAL
    public GameObject objIndicator;

    public UILabel lblRealClub;

    // Shot Info
    string[] arr_str_shotInfo = new string[]{"드라이버", "퍼터", "목표거리", "캐리"
        , "우"
        , "좌"
    };

    void Awake()
    {
        i = this;

        dicClubIcon.Clear();
        dicClubSpeedIcon.Clear();

        // Replaces the default labels by index: 0 driver name, 1 putter name, 2 target distance
        // caption, 3 carry prefix, 4 right, 5 left; later code reads them by these indexes.
        arr_str_shotInfo[0] = TermModel.GetTermFromKey("VC_CLUB_SEL_TITLE_1_1");
        arr_str_shotInfo[1] = TermModel.GetTermFromKey("VC_CLUB_SEL_TITLE_4_5");
        arr_str_shotInfo[2] = TermModel.GetTermFromKey("VC_PRJ_TARGET_DIST");
        arr_str_shotInfo[3] = TermModel.GetTermFromKey("VC_PRJ_CARRY");
        arr_str_shotInfo[4] = TermModel.GetTermFromKey("VC_PRJ_RIGHT");
        arr_str_shotInfo[5] = TermModel.GetTermFromKey("VC_PRJ_LEFT");

        // Only a Russian system language changes the layout: the root's font is swapped, both
        // angle labels shift 35 units right, and the two speed labels get the bold font.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                {
                    // 폰트변경
                    GUIManager.Instance.ChangeAllFont(goShotInfoRoot
                        , "Fonts/Roboto/Roboto-Medium");

                    // Angle
                    lblAngle.transform.localPosition = new Vector3(lblAngle.transform.localPosition.x + 35, lblAngle.transform.localPosition.y, lblAngle.transform.localPosition.z);
                    lblSideAngle.transform.localPosition = new Vector3(lblSideAngle.transform.localPosition.x + 35, lblSideAngle.transform.localPosition.y, lblSideAngle.transform.localPosition.z);

                    // If the font does not load, the null checks leave both speed labels with
                    // their current font.
                    Font myFont = Resources.Load("Fonts/Roboto/Roboto-Bold") as Font;

                    if (myFont != null)
                        lblClubSpeed.trueTypeFont = myFont;
                    if (myFont != null)
                        lblBallSpeed.trueTypeFont = myFont;
                }
                break;
        }

        EventManager.Notify(EventEnum.UILabelSpinInfoBasicCheck, new object[0]);

        // Init reads NewUIModeSelect.I's mode and moves NewUIInGame.I's transform, so both must
        // already exist when Awake runs.
        Init();
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        RemoveEvent();
    }

    /// <summary>
    /// Order matters: ResetData first clears the ball's total distance and pushes its current
    /// flight values, then the stored fields are zeroed, Init resets the labels, and only then are
    /// the events registered.
    /// </summary>
    void OnEnable()
    {
        bResetShotData = true;
        ResetData();

        ballSpeed = 0;
        clubSpeed = 0;
        clubAngle = 0;
        backSpin = 0;
        sideSpin = 0;
        launchAngle = 0;
        sideAngle = 0;

        // SetUiInfo shows the spin from this shared value, not from backSpin, so it is cleared
        // here as well.
        VSEBLEManager.I.fSpinRate = 0;

        // These are zeroed after ResetData has just copied them from the ball, so no distance is
        // kept until Update pushes new flight data.
        carry = 0;
        total = 0;
        apex = 0;

        Init();

        RegisterEvent();
    }

    void OnDisable()
    {
        RemoveEvent();
    }

    int kkk = 0;
    void OnTriggerEnter(Collider other)
    {
        Debug.LogError("####  Collider : " + other.gameObject.name + " : " + ++kkk);
    }

    void RegisterEvent()
    {
        RemoveEvent();

        EventManager.Register(EventEnum.GoodShotClubInfo, Event_GoodShotClubInfo, false);
        EventManager.Register(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke, false);
        EventManager.Register(EventEnum.ClubChange, Event_ClubChange, false);
        EventManager.Register(EventEnum.MeterYardChange, Event_MeterYardChange, false);
        EventManager.Register(EventEnum.SpeedUnityChange, Event_SpeedUnityChange, false);
        EventManager.Register(EventEnum.ChangeSecretMode, Event_ChangeSecretMode, false);


        EventManager.Register(EventEnum.FirstBound, Event_FirstBound, false);
        EventManager.Register(EventEnum.EndBallMove, Event_EndBallMove, false);

        EventManager.Register(EventEnum.GoodShot, Event_GoodShot, false);       // 미니맵 그린범위 밖에 벗어났을 때 UI on/off 처리
    }

    void RemoveEvent()
    {
        EventManager.Remove(EventEnum.GoodShotClubInfo, Event_GoodShotClubInfo);
        EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
        EventManager.Remove(EventEnum.ClubChange, Event_ClubChange);
        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
        EventManager.Remove(EventEnum.SpeedUnityChange, Event_SpeedUnityChange);
        EventManager.Remove(EventEnum.ChangeSecretMode, Event_ChangeSecretMode);
        EventManager.Remove(EventEnum.FirstBound, Event_FirstBound);
        EventManager.Remove(EventEnum.EndBallMove, Event_EndBallMove);

        EventManager.Remove(EventEnum.GoodShot, Event_GoodShot);    // 미니맵 그린범위 밖에 벗어났을 때 UI on/off 처리
    }

    // 미니맵 그린범위 밖에 벗어났을 때 UI on/off 처리
    public void Event_GoodShot(object[] args)
    {
        // Reacts only in ROUNDING mode and only while the panel is shown; clearing the flag first
        // means the next btnShotInfo press shows the panel again.
        if( RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING && bIsShowInfo == true )
        {
            bIsShowInfo = false;
            HideInfoUI();
        }
    }

    public void Event_FirstBound(object[] args)
    {
        // 코스 모드일 때에만 첫 바운드시에 공정보 UI 갱신
        if ( RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING )
        {
            ShowInfoUI();
        }
    }

    public void Event_EndBallMove( object[] args )
    {
        // 코스 모드일 때에만 볼이 멈추면 UI 숨김
        if (RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING)
        {
            HideInfoUI();
        }
    }

    public void ShowInfoUI()
    {
        StartCoroutine(ShowInfoUIRoutine());
    }

    /// <summary>
    /// Moves both objects from y -100 to y 0 over 0.5 s with t = elapsed / 0.5; for example, 0.25 s
    /// in gives t = 0.5 and y -50. Vector3.Lerp clamps t above 1, and the last two lines set the
    /// exact end position.
    /// </summary>
    IEnumerator ShowInfoUIRoutine()
    {
        Vector3 vBtnStartPos = new Vector3(0f, -100f, 0f);
        Vector3 vBtnEndPos = new Vector3(0f, 0f, 0f);
        float fMoveTime = 0.5f;

        float fTime = 0f;

        // Snapping to the start first makes every slide begin from fully hidden, even if the panel
        // was partly moved.
        goShotInfoRoot.transform.localPosition = vBtnStartPos;
        NewUIInGame.I.gameObject.transform.localPosition = vBtnStartPos;

        while (fTime < fMoveTime)
        {
            fTime += Time.deltaTime;
            float t = fTime / fMoveTime;

            goShotInfoRoot.transform.localPosition = Vector3.Lerp(vBtnStartPos, vBtnEndPos, t);
            NewUIInGame.I.gameObject.transform.localPosition = Vector3.Lerp(vBtnStartPos, vBtnEndPos, t);

            yield return null;
        }

        goShotInfoRoot.transform.localPosition = vBtnEndPos;
        NewUIInGame.I.gameObject.transform.localPosition = vBtnEndPos;
    }


    public void HideInfoUI()
    {
        StartCoroutine(HideInfoUIRoutine());
    }

    /// <summary>
    /// Mirror of ShowInfoUIRoutine: snaps to y 0, then moves both objects down to y -100 over 0.5
    /// s.
    /// </summary>
    IEnumerator HideInfoUIRoutine()
    {
        Vector3 vBtnStartPos = new Vector3(0f, 0f, 0f);
        Vector3 vBtnEndPos = new Vector3(0f, -100f, 0f);
        float fMoveTime = 0.5f;

        float fTime = 0f;

        goShotInfoRoot.transform.localPosition = vBtnStartPos;
        NewUIInGame.I.gameObject.transform.localPosition = vBtnStartPos;

        while (fTime < fMoveTime)
        {
            fTime += Time.deltaTime;
            float t = fTime / fMoveTime;

            goShotInfoRoot.transform.localPosition = Vector3.Lerp(vBtnStartPos, vBtnEndPos, t);
            NewUIInGame.I.gameObject.transform.localPosition = Vector3.Lerp(vBtnStartPos, vBtnEndPos, t);

            yield return null;
        }

        goShotInfoRoot.transform.localPosition = vBtnEndPos;
        NewUIInGame.I.gameObject.transform.localPosition = vBtnEndPos;
    }



    /*
     * 물음표 버튼
     */
    public void btnShotInfo()
    {
        // The click sound plays before the checks, so it is heard even when the press is ignored.
        SoundManager.Instance.PlayClickUI();

        // The press is ignored while the ball moves, while Ball does not allow a shot, or while
        // shot data is being processed; otherwise the arrow keys and the scorecard are hidden and
        // the panel toggles.
        if (Ball.Instance.IsMoving())
        {
            return;
        }

        if (false == Ball.IsEnableShot())
        {
            return;
        }

        // 성공적인 샷 처리 중에는 정보 UI 안불러 오도록 처리
        if (VSEBLEManager.I.isProcessingShotData)
            return;

        NewUIInGame.I.rootArrowKeys.SetActive(false);

        GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>().HideGUI();

        bIsShowInfo = !bIsShowInfo;

        if (bIsShowInfo)
        {
            ShowInfoUI();
        }
        else
        {
            HideInfoUI();
        }
    }

    public void SetTempo(float fSwingTempo)
    {
        
    }

    /*
     * EventManager Callback
     */
    public void Event_GoodShotClubInfo(object[] args)
    {
        //SecretMode
        if (VSE_Setting.i.bSecretMode)
            return;

        // Club speed and path are read from VSEBLEManager.I, not from args; args[2] must be a
        // boxed float and args[3] a boxed bool, or the unboxing casts throw.
        float _clubSpeed = VSEBLEManager.I.fClubSpeed;
        float _clubFaceAngle = (float)args[2];
        bool _reviceClubSpeed = (bool)args[3];

        float ClubPath = VSEBLEManager.I.fClubPath;

        // SetClubInfo stores only the speed and the flag and then redraws the labels.
        SetClubInfo(_clubSpeed, _clubFaceAngle, _reviceClubSpeed, ClubPath);
    }

    public void Event_MeterYardChange(object[] args)
    {
        // Redraws everything in the new unit; a negative ball speed resets the labels instead.
        if (ballSpeed < 0)
            Init();
        else
            SetUiInfo();

        // In GreenAttack and Course, distances are redrawn only while the ball moves; in other
        // modes they are redrawn whenever a total above zero is stored.
        if ((NewUIModeSelect.I.mode == NewUIModeSelect.MODE.GreenAttack)
            || (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course))
        {
            if (null != Ball.Instance && Ball.Instance.IsMoving())
            {
                SetFlightInformation();
            }
        }
        else if (total > 0)
            SetFlightInformation();

        // Redraws the kept offset and the target distance so they also switch unit.
        SetShotLeftRight(lrRange);
        SetTargetLength();
    }

    /// <summary>
    /// Same redraw as Event_MeterYardChange, but without the left/right offset and the target
    /// distance.
    /// </summary>
    public void Event_SpeedUnityChange(object[] args)
    {
        if (ballSpeed < 0)
            Init();
        else
            SetUiInfo();

        if ((NewUIModeSelect.I.mode == NewUIModeSelect.MODE.GreenAttack)
            || (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course))
        {
            if (null != Ball.Instance && Ball.Instance.IsMoving())
            {
                SetFlightInformation();
            }
        }
        else if (total > 0)
            SetFlightInformation();
    }

    /// <summary>
    /// Last club received by Event_ClubChange; defaults to Driver.
    /// </summary>
    public Define.ClubTypeZentetix clubType = Define.ClubTypeZentetix.Driver;
    public void Event_ClubChange(object[] args)
    {
        if (args == null || args.Length == 0)
        {
            Debug.LogError("Error... Event_ClubChange()... args...");
            return;
        }

        // args[0] must hold a ClubTypeZentetix value, or the cast throws.
        this.clubType = (Define.ClubTypeZentetix)args[0];

        switch (this.clubType)
        {
            case Define.ClubTypeZentetix.Driver:
                {
                    lblClubName.text = arr_str_shotInfo[0];
                    lblRealClub.text = "DR";
                }
                break;

            case Define.ClubTypeZentetix.Wood2:
            case Define.ClubTypeZentetix.Wood3:
            case Define.ClubTypeZentetix.Wood4:
            case Define.ClubTypeZentetix.Wood5:
            case Define.ClubTypeZentetix.Wood6:
            case Define.ClubTypeZentetix.Wood7:
                {
                    // Uses the last character of the enum name as the number; for example, Wood3
                    // gives "W3".
                    string txtClubType = this.clubType.ToString();
                    char number = txtClubType[txtClubType.Length - 1];
                    lblClubName.text = "W" + number;
                    lblRealClub.text = "W" + number;
                }
                break;

            case Define.ClubTypeZentetix._1U:
            case Define.ClubTypeZentetix.Util2:
            case Define.ClubTypeZentetix.Util3:
            case Define.ClubTypeZentetix.Util4:
            case Define.ClubTypeZentetix.Util5:
                {
                    // Parses the last character of the enum name as an int; for example, Util4
                    // gives "U4".
                    string txtClubType = this.clubType.ToString();
                    char txtClubNum = txtClubType[txtClubType.Length - 1];
                    int num = int.Parse(txtClubNum.ToString());

                    lblClubName.text = "U" + num.ToString();
                    lblRealClub.text = "U" + num.ToString();
                }
                break;

            case Define.ClubTypeZentetix.Iron3:
            case Define.ClubTypeZentetix.Iron4:
            case Define.ClubTypeZentetix.Iron5:
            case Define.ClubTypeZentetix.Iron6:
            case Define.ClubTypeZentetix.Iron7:
            case Define.ClubTypeZentetix.Iron8:
            case Define.ClubTypeZentetix.Iron9:
                {
                    string txtClubType = this.clubType.ToString();
                    char number = txtClubType[txtClubType.Length - 1];
                    lblClubName.text = "I" + number;
                    lblRealClub.text = "I" + number;
                }
                break;

            case Define.ClubTypeZentetix.CW:
                {
                    lblClubName.text = "PW";
                    lblRealClub.text = "PW";
                }
                break;

            case Define.ClubTypeZentetix.DW:
                {
                    lblClubName.text = "GW";
                    lblRealClub.text = "GW";
                }
                break;

            case Define.ClubTypeZentetix.EW:
                {
                    lblClubName.text = "SW";
                    lblRealClub.text = "SW";
                }
                break;

            case Define.ClubTypeZentetix.FW:
                {
                    lblClubName.text = "LW";
                    lblRealClub.text = "LW";
                }
                break;

            // Only the club name label changes here; lblRealClub keeps the text of the previous
            // club.
            case Define.ClubTypeZentetix.Putter:
                {
                    lblClubName.text = arr_str_shotInfo[1];
                }
                break;
        }

        // Runs for every club value, including ones no case matches, and passes the enum's integer
        // value.
        VSEBLEManager.I.SetClubDevice((int)this.clubType);
    }

    public void Event_EndLoadingSceneStroke(object[] args)
    {
        Init();
    }

    public void Event_ChangeSecretMode(object[] args)
    {
        Init();
    }

    /// <summary>
    /// Resets only the labels and the panel position, not the stored shot fields, and places the
    /// panel without animation: hidden in Course mode, shown in any other mode.
    /// </summary>
    public void Init()
    {
        goShotInfoRoot.SetActive(true);

        //LeftBarValue
        lblShotRange.text = "";
        lblShotRange_meter.text = "";
        lblShotCarryRange.text = "";
        lblShotCarryRange_meter.text = "";

        //RightBarValue
        lblBallSpeed.text = "0.0";
        lblBallSpeed_ms.text = UtilUnit.GetSpeedUnit();
        lblTotalSpin.text = "0";
        lblSmashFactor.text = "0.0";

        //Hole Minimap Text info
        lblClubSpeed.text = "0.0";
        lblClubSpeed_ms.text = UtilUnit.GetSpeedUnit();
        lblAngle.text = "0.0°";
        lblSideAngle.text = "0.0°";

        //Minimap ark, Range Text
        minimapRightArrow.SetActive(false);
        minimapLeftArrow.SetActive(false);
        lblMinimapLeftRightRange.gameObject.SetActive(false);

        if (null != NewUIModeSelect.I)
        {
            SetTargetLength();
        }
        else
        {
            SetActiveTargetLength(false);
        }

        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course)
        {
            bIsShowInfo = false;
            goShotInfoRoot.transform.localPosition = new Vector3(0f, -100f, 0f);
            NewUIInGame.I.gameObject.transform.localPosition = new Vector3(0f, -100f, 0f);
        }
        else
        {
            bIsShowInfo = true;
            goShotInfoRoot.transform.localPosition = new Vector3(0f, 0f, 0f);
            NewUIInGame.I.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Toggles the parents of both labels, so their whole containers appear or disappear.
    /// </summary>
    public void SetActiveTargetLength(bool active)
    {
        lblGreenAttackTargetLangeth.transform.parent.gameObject.SetActive(active);
        lblGreenAttackTargetLangeth2.transform.parent.gameObject.SetActive(active);
    }

    /// <summary>
    /// GreenAttack always shows the selected range, FieldTraining shows it only below 240, and any
    /// other mode hides it; the int overload writes only text, so it does not activate the
    /// containers.
    /// </summary>
    public void SetTargetLength()
    {
        //그린공격일 경우 목표거리 세팅
        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.GreenAttack)
        {
            SetTargetLength(NewUIGreenAttackRangeSelect.selectRange);
        }
        else if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.FieldTraining)
        {
            if (UiFieldTrainingRangeSelect.selectRange < 240)
                SetTargetLength(NewUIFieldTrainingRangeSelect.selectRange);
            else
                SetActiveTargetLength(false);
        }
        else
        {
            SetActiveTargetLength(false);
        }
    }

    public void SetTargetLength(int distance)
    {
        lblGreenAttackTargetLangeth.text = arr_str_shotInfo[2];
        // For example, 150 becomes "150 " followed by the current range unit.
        lblGreenAttackTargetLangeth2.text = distance.ToString() + " " + UtilUnit.GetRangeUnit();
    }

    public void SetShotLeftRight(float _lrRange)
    {
        // Other modes return before storing the value, so lrRange keeps its previous offset.
        if (NewUIModeSelect.I.mode != NewUIModeSelect.MODE.DravingRange
            && NewUIModeSelect.I.mode != NewUIModeSelect.MODE.Pro)
        {
            return;
        }

        float rangeLR = 0f;

        float dist = Mathf.Abs(_lrRange);

        lrRange = _lrRange;

        // With pro mode off, the label is hidden but still gets its text below.
        if (false == VSE_Setting.i.GetProModeOn())
        {
            lblMinimapLeftRightRange.gameObject.SetActive(false);
        }

        // Offsets within 0.001 of zero hide both arrows and show "0.0" with the unit.
        if (dist <= 0.001f)
        {
            minimapRightArrow.SetActive(false);
            minimapLeftArrow.SetActive(false);

            lblMinimapLeftRightRange.text = "0.0" + UtilUnit.GetRangeUnit();
            return;
        }

        // The sign chooses the arrow, and the magnitude is converted; for example, -4 shows the
        // left arrow and "L " followed by GetRangeUI(4) with one decimal.
        if (lrRange >= 0f)
        {
            minimapRightArrow.SetActive(true);
            minimapLeftArrow.SetActive(false);

            rangeLR = _lrRange;
        }
        else
        {
            minimapRightArrow.SetActive(false);
            minimapLeftArrow.SetActive(true);

            rangeLR = -_lrRange;
        }

        float fLR = UtilUnit.GetRangeUI(rangeLR);

        if (rangeLR == 0)
        {
            lblMinimapLeftRightRange.text = string.Format("{0:N1}", fLR);
        }
        else if (_lrRange > 0f)
        {
            lblMinimapLeftRightRange.text = string.Format("R {0:N1}", fLR);
        }
        else if (_lrRange < 0f)
        {
            lblMinimapLeftRightRange.text = string.Format("L {0:N1}", fLR);
        }
    }

    public void SetShotRange(float range)
    {
        float v = UtilUnit.GetRangeUI(range);
        lblShotRange.text = v.ToString("0.0");
    }

    // 비거리
    public void SetCarryRange(float range)
    {
        // The label is written only when carry is above 0.01; otherwise it keeps its text, which
        // SetUiInfo blanks on each new shot.
        float v = UtilUnit.GetRangeUI(range);

        if (range > 0.01f)
        {
            lblShotCarryRange.text = arr_str_shotInfo[3] + ((v).ToString("0.0"));
            lblShotCarryRange_meter.text = UtilUnit.GetRangeUnit();
        }
    }

    void ResetData()
    {
        // Without a ball, nothing happens; otherwise the ball's total is zeroed and its current
        // carry and height are pushed along with the zero total.
        if (Ball.Instance != null)
        {
            Ball.Instance.TotalDistance = 0;

            SetFlightInformation(Ball.Instance.carryDistance, Ball.Instance.TotalDistance, Ball.Instance.heightDistance);
        }
    }

    /// <summary>
    /// Sends total to UiShotRange and carry with apex to UiShotCarryRange; the carry display is
    /// skipped for the putter or when no HWSensor exists. Its own labels are then updated.
    /// </summary>
    void SetFlightInformation()
    {
        if (null != UiShotRange.i)
            UiShotRange.i.SetRange(total);

        if (null != UiShotCarryRange.i && null != HWSensor.Instance && HWSensor.Instance.nowClubType != Define.ClubTypeZentetix.Putter)
            UiShotCarryRange.i.SetRange(carry, apex);

        SetShotRange(total);
        SetCarryRange(carry);
    }

    void SetFlightInformation(float _carry, float _total, float _apex)
    {
        // A zero carry falls back to the total; for example, carry 0 and total 12.5 store carry
        // 12.5.
        if (_carry == 0)
        {
            carry = _total;
        }
        else
        {
            carry = _carry;
        }

        total = _total;
        apex = _apex;

        SetFlightInformation();
    }

    public void SetBallInfo(float _ballSpeed, float _backSpin, float _sideSpin, float _launchAngle, float _sideAngle)
    {
        ballSpeed = _ballSpeed;
        backSpin = _backSpin;
        sideSpin = _sideSpin;
        launchAngle = _launchAngle;
        sideAngle = _sideAngle;

        SetUiInfo();
    }

    public void SetClubInfo(float _clubSpeed, float _clubFaceAngle, bool _reviceClubSpeed, float ClubPath)
    {
        clubSpeed = _clubSpeed;
        reviceClubSpeed = _reviceClubSpeed;

        SetUiInfo();
    }   

    /// <summary>
    /// Rebuilds the ball and club labels from the stored values and blanks the distance labels, so
    /// a new shot shows no distance until flight data arrives.
    /// </summary>
    void SetUiInfo()
    {
        float _ballSpeed = UtilUnit.GetSpeed(ballSpeed);
        string _backSpin = VSEBLEManager.I.fSpinRate.ToString("0");
        float _clubSpeed = UtilUnit.GetSpeed(clubSpeed);
        // Both speeds are raw, so the unit cancels; for example, ball 60 and club 40 give 1.5. A
        // zero club speed gives infinity or NaN here, and the check below replaces it with 0.
        float _smashFactor = (float)ballSpeed / clubSpeed;

        if (clubSpeed == 0)
        {
            _smashFactor = 0;
        }

        lblBallSpeed.text = _ballSpeed.ToString("0.0");
        lblBallSpeed_ms.text = UtilUnit.GetSpeedUnit();

        lblSmashFactor.text = _smashFactor.ToString("0.0");
        lblTotalSpin.text = _backSpin;
        lblClubSpeed.text = _clubSpeed.ToString("0.0");
        lblClubSpeed_ms.text = UtilUnit.GetSpeedUnit();

        lblAngle.text = launchAngle.ToString("0.0") + "°";

        float _sideAngle = sideAngle;
        // Positive angles get the right term and negative ones the left term with the absolute
        // value; for example, -2.34 shows the left term, " 2.3°".
        if (_sideAngle == 0)
        {
            lblSideAngle.text = "0.0°";
        }
        else if (_sideAngle > 0)
        {
            lblSideAngle.text = arr_str_shotInfo[4] + " " + _sideAngle.ToString("0.0") + "°";
        }
        else if (_sideAngle < 0)
        {
            _sideAngle *= -1;
            lblSideAngle.text = arr_str_shotInfo[5] + " " + _sideAngle.ToString("0.0") + "°";
        }

        lblShotRange.text = "";
        lblShotRange_meter.text = UtilUnit.GetRangeUnit();

        lblShotCarryRange.text = "";
        lblShotCarryRange_meter.text = "";
    }

    /// <summary>
    /// Runs every frame except without a ball or in secret mode; the speed labels are rewritten
    /// from the stored values each frame, so a unit change shows at once.
    /// </summary>
    void Update()
    {
        if (null == Ball.Instance)
        {
            return;
        }

        if (VSE_Setting.i.GetSecretMode())
        {
            return;
        }

        {
            float _ballSpeed = UtilUnit.GetSpeed(ballSpeed);
            lblBallSpeed.text = _ballSpeed.ToString("0.0");

            if (!hideClubSpeed)
            {
                float _clubSpeed = UtilUnit.GetSpeed(clubSpeed);
                lblClubSpeed.text = _clubSpeed.ToString("0.0");
            }
        }

        // A new shot is taken once: old distances are cleared if a reset is pending, the static
        // flag is consumed, the target distance is hidden, and the ball values are stored.
        if (Ball.bNewShotDataAvailable)
        {
            if (bResetShotData)
            {
                ResetData();
            }

            Ball.bNewShotDataAvailable = false;

            i.SetActiveTargetLength(false);

            SetBallInfo(Ball.Instance.GetShotSpeed(), Ball.Instance.GetBackSpin(), Ball.Instance.GetSideSpin(), Ball.Instance.GetShotLaunchAngle(), Ball.Instance.GetShotSideAngle());

            bResetShotData = false;
        }

        // While the ball moves, the flight values are pushed every frame; after it stops with
        // carry above zero, the next shot is set to reset first.
        if (Ball.Instance.IsMoving())
        {
            SetFlightInformation(Ball.Instance.carryDistance
                , Ball.Instance.TotalDistance
                , Ball.Instance.heightDistance);
        }
        else
        {
            if (!bResetShotData && Ball.Instance.carryDistance > 0)
            {
                bResetShotData = true;
            }
        }
    }


    /// <summary>
    /// Rounds the target through its text form to 0 decimals when nDigit is 0 and to 1 decimal
    /// otherwise, so the counter ends on the value the label can show.
    /// </summary>
    public void SetTextWithEffect(UILabel uiLabel, float fNum, int nDigit, float fInerval, eVARIATIONTYPE eVariation, eDIRECTIONTYPE eDirction = eDIRECTIONTYPE.eDIRECTIONTYPE_NONE)
    {
        string strVar = "";

        if (nDigit == 0)
        {
            strVar = fNum.ToString("0");
        }
        else
        {
            strVar = fNum.ToString("0.0");
        }

        fNum = float.Parse(strVar);

        StartCoroutine(StartTextEffect(uiLabel, fNum, nDigit, fInerval, eVariation, eDirction));
    }

    /// <summary>
    /// Counts from 0 in steps of fNum * fInerval, waiting fInerval seconds between steps through
    /// MEC timing, so it always takes about 1 / fInerval steps; for example, 10 with 0.05 steps by
    /// 0.5, twenty times over about 1 s. A zero target skips the loop.
    /// </summary>
    public IEnumerator<float> StartTextEffect(UILabel uiLabel, float fNum, int nDigit, float fInerval, eVARIATIONTYPE eVariation, eDIRECTIONTYPE eDirction = eDIRECTIONTYPE.eDIRECTIONTYPE_NONE)
    {
        float fStartNum = 0f;
        float fAddNum = fNum * fInerval;

        string strFormat = "{0:N" + nDigit + "}";

        if (eDirction == eDIRECTIONTYPE.eDIRECTIONTYPE_RIGHT)
        {
            strFormat = "R {0:N" + nDigit + "}";
        }
        else if (eDirction == eDIRECTIONTYPE.eDIRECTIONTYPE_LEFT)
        {
            strFormat = "L {0:N" + nDigit + "}";
        }
        else
        {
            strFormat = "{0:N" + nDigit + "}";
        }

        uiLabel.text = string.Format(strFormat, fStartNum);
        while (fStartNum != fNum)
        {
            yield return MEC.Timing.WaitForSeconds(fInerval);
            fStartNum += fAddNum;

            uiLabel.text = string.Format(strFormat, fStartNum);

            if (eVariation == eVARIATIONTYPE.eVARIATIONTYPE_PLUS)
            {
                if (fStartNum >= fNum)
                {
                    fStartNum = fNum;
                    uiLabel.text = string.Format(strFormat, fNum);
                    break;
                }
            }
            else
            {
                if (fStartNum <= fNum)
                {
                    fStartNum = fNum;
                    uiLabel.text = string.Format(strFormat, fNum);
                    break;
                }
            }
        }

        uiLabel.text = string.Format(strFormat, fNum);
    }

    public void SetShotCal(bool bIsCal)
    {
        objIndicator.SetActive(bIsCal);
    }
}
