/*
 * Runs the in-game screen as a singleton UI root. Awake wires the slider, pose-marker, arrow and
 * drawing controls and loads the tooltip texts. ShowInGameMenu then picks one menu strip from the
 * round's game mode. In replay it drives play, pause and stop, the slow-motion speed index, a seek
 * slider with three pose markers, and LeanTween slide-out coach, drawing and colour sub-menus.
 * Shared state includes the static instance, the AI flag and the speed index. The upload flow
 * needs Event_ShotData to record a shot key before btnUploadShotVideo can prompt, and
 * CompleteSaveVideoFile matches saved files against reservations made by btnPopupOk.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using BRAVATIA.Event;
using System.Linq;

public class UiInGame : UiRoot
{
	/// <summary>
	/// Set to the live instance in Awake; other screens and handlers reach this HUD through it.
	/// </summary>
	public static UiInGame i;
	public static bool bActiveAIServer = true;
    /// <summary>
    /// Static so the AI overlay setting is readable without an instance; SetActiveAi is the only
    /// writer here, and it also swaps the button sprite.
    /// </summary>
    public static bool bActiveAI = true;
    /// <summary>
    /// Index into listBtnSpeed of the chosen replay speed; 3 matches the value Reset restores.
    /// </summary>
    public static int selectMultipleIndex = 3;

    /// <summary>
    /// Menu strips chosen by ShowInGameMenu: 0 for normal play, 1 for replay and record play, 2 for
    /// swing analysis. Each may hold a child named "btnSwitch" that SetVisibleBtnSwitch greys out.
    /// </summary>
    public List<GameObject> listRoot = new List<GameObject>();
    /// <summary>
    /// Disabled when a good shot arrives and re-enabled by the ReadyReplay event, so replay
    /// controls stay locked until a replay exists.
    /// </summary>
    public List<UIButton> listRootButtonReplay = new List<UIButton>();

    public GameObject rootReplay;

	public UIButton uiBtnBack;
    public UIButton uiBtnStopReplay;
    public UIButton uiBtnAi;
    public UIButton uiBtnAnalyze;
    public UIButton uiBtnPlay;
    public UIButton uiBtnPause;
    public UIButton uiBtnPausePlay;
    /// <summary>
    /// Position in this list is the speed index; btnSpeed_FromReplayUi parses the pressed button's
    /// name as that index.
    /// </summary>
    public List<UILabel> listBtnSpeed;
    public UISlider uiSldReplay;

	public GameObject goRealGame;

	public GameObject rootArrowKeys;

    public UIButton uiBtnDrawing;
    public GameObject rootCanvasDrawing;
    public GameObject rootDrawingSubMenu;
    /// <summary>
    /// Index 0 is a background scaled along X and index 1 is shifted along X. Entries from index 2
    /// slide out; the last entry's x tells whether the menu finished closing, and the
    /// second-to-last holds the colour combobox.
    /// </summary>
    public List<RectTransform> listRectSubMenu;
    public List<UIButton> listBtnColor;
    public UILabel uiLblMulCnt;
    
    public GameObject rootAiSubMenu;
    /// <summary>
    /// Same layout as listRectSubMenu; entries 2 to 4 also carry the coach option buttons taken in
    /// Awake.
    /// </summary>
    public List<RectTransform> listRectSubMenuAi;
    /// <summary>
    /// Awake fills slots 0, 1 and 2 from listRectSubMenuAi[4], [3] and [2], in that reversed order.
    /// </summary>
    private UIButton[] arrBtnSubMenuAi = new UIButton[4];
    private UISprite uiSprThumb;
    private UIButton uiBtnPen;
    private UIButton uiBtnPen2;
    public bool[] bPartsOn = new bool[4];
    /// <summary>
    /// SelAiMenu clears every entry before setting one, so at most one coach option is on at a
    /// time.
    /// </summary>
    public bool[] arrCoachOn = new bool[3];

    public UIButton uiBtnUpload;
    public GameObject goWaitUpload;
	public RectTransform rectTooltip;
	public UILabel uiLblTooltip;
    /// <summary>
    /// Resting x of the tooltip, read in Awake; EndTooltip, InstantShowTooltip and the close button
    /// all send it back here.
    /// </summary>
    private float fPosXTooltip = 0;
    /// <summary>
    /// True from ShowTooltip until EndTooltip's tween completes; while set, ReadyTooltip keeps the
    /// label text so a tooltip already on screen is not relabelled.
    /// </summary>
    private bool bMovingTooltip = false;
    private int nTypeTooltip = 0;
	private float fTimeFirstPress = 0f;

	private bool bFirstShowReplay = true;

	/// <summary>
	/// Default texts, all replaced in Awake by term lookups; index 9 is the fallback ReadyTooltip
	/// uses for an out-of-range type.
	/// </summary>
	private string[] arr_str_inGame = { "저장되었습니다.", "최대 20개의 영상이 저장됩니다.", "1초 이상 길게 눌러 저장하세요."
									  , "5개 이상 저장되었습니다.", "스윙 영상을 저장하기위하여 로그인하여주시기 바랍니다."
									  , "저장 요청 중 입니다.", "저장에 실패하였습니다. 잠시후 다시 시도하세요.", "아직 저장할 수 없습니다. 잠시후 다시 시도하세요."
									  , "이미 저장 완료된 영상입니다.", "잠시후 다시 시도하세요."};

    // For Replay
    private float[] fRateSliderPose = new float[3]; // 0f ~ 1f
    /// <summary>
    /// Earliest time the next mulligan may be used; it starts at construction time, so the first
    /// mulligan waits for no cooldown.
    /// </summary>
    private System.DateTime endDateTime = System.DateTime.Now;
    private long lPreShotDataKey = 0;
    private int nAimingCntLR = 0;
    /// <summary>
    /// Set once the hold-to-repeat timer has fired, so the release handler does not add one more
    /// step and btnArrows skips the click sound for repeats.
    /// </summary>
    private bool isCallUpdateArrowBtn = false;
    /// <summary>
    /// Zero-based, taken from the first character of the pressed arrow button's name.
    /// </summary>
    private int nCurBtnAiming = 0;

    // Cursor Analyze
    public bool bActiveAnalyze = false;
    public GameObject goLblCoach;
    public GameObject rootCursorAnalyze;
    /// <summary>
    /// Pose marker (0 to 2) that analysis jumps to; reset to 0 on each good shot.
    /// </summary>
    private int nCurAnalyze = 0;
    /// <summary>
    /// Child of the slider thumb, shown only while the slider or a marker is held.
    /// </summary>
    private GameObject goThumbDraging;

    // Shot Video Upload
    long lastShotKey = -999, lastShotKeyUpload = -999, lastShotKeySuccess = -999;
    /// <summary>
    /// Maps a shot key to a realtimeSinceStartup deadline 60 s after the user confirmed saving;
    /// CheckReserveUploadShotVide drops entries past it.
    /// </summary>
    Dictionary<long, float> dicReserveUploadShotKey = new Dictionary<long, float>();
    /// <summary>
    /// Saved video file infos, capped at four by CompleteSaveVideoFile, which drops the oldest
    /// first.
    /// </summary>
    List<UserDataModel.ShotVideoFileInfo> sfi = new List<UserDataModel.ShotVideoFileInfo>();
    private int successUploadCount;
    private int nowUploadCount;

    // ClubPath
    public GameObject objReplayClubPath;
    /// <summary>
    /// Disabled while the club path panel is open, so slider presses don't reach the replay while
    /// it shows.
    /// </summary>
    public BoxCollider colReplaySlider;
    public UIButton uiBtnClubPath;

    /// <summary>
    /// Puts the HUD back to defaults: AI overlay on, speed index 3, analysis and club path off, and
    /// all upload keys, reservations and saved file infos cleared.
    /// </summary>
    public void Reset()
	{
        SetActiveAi(true, false);
        SetSlowMultipleIndex(3);
        SetActiveAnalyze(false);
        SetActiveClubPath(false);
        ClearShotVideoUpload();

	}

    /// <summary>
    /// The "Down" sprite marks the on state; the same pair of sprite names is used for the AI and
    /// club path buttons.
    /// </summary>
    public void SetActiveAnalyze(bool active)
    {
        if(active)
        {
            bActiveAnalyze = true;
            uiBtnAnalyze.normalSprite = "btnAiActiveDown";
            return;
        }
        bActiveAnalyze = false;
        uiBtnAnalyze.normalSprite = "btnAiActive";
    }

    /// <summary>
    /// Changes only the button sprite; btnOnOffClucPathUI owns the panel and slider collider.
    /// </summary>
    public void SetActiveClubPath(bool active)
    {
        if (active)
            uiBtnClubPath.normalSprite = "btnAiActiveDown";
        else
            uiBtnClubPath.normalSprite = "btnAiActive";
    }

    public void SetActiveAi(bool active, bool bClick = true)
	{
        if (active)
        {
            bActiveAI = true;
            uiBtnAi.normalSprite = "btnAiActiveDown";
        }
        else
        {
            bActiveAI = false;
            uiBtnAi.normalSprite = "btnAiActive";
        }
	}

    /// <summary>
    /// The chosen label turns red and all others turn white. An index outside the list is still
    /// stored but leaves every label white.
    /// </summary>
    public void SetSlowMultipleIndex(int index)
    {
        selectMultipleIndex = index;
        for (int i = 0; i < listBtnSpeed.Count; i++)
		{
			if (i == selectMultipleIndex)
			{
				listBtnSpeed[i].color = new Color(0.9372549f, 0.19215687f, 0.14509805f, 1f);
			}
			else
			{
				listBtnSpeed[i].color = new Color(1f, 1f, 1f, 1f);
			}
		}
    }

    protected override void Awake()
    {
        // The screen id is assigned before base.Awake runs.
        ui = UI.InGame;
        base.Awake();

        i = this;
        // Goes through the override below, so the replay root is hidden too at start.
        SetActive(false);
        

		{
            // Pressing or dragging the slider background feeds the slider's current value through
            // ChangeSlider to recolour the pose markers.
            var onPressReplay = UIEventListener.Get(uiSldReplay.transform.Find("sprite_bg").gameObject);
            onPressReplay.onPress = OnPressBgSlider;
            onPressReplay.onDrag = OnDragBgSlider;
        }
        {
            // Every pose marker gets drag and press handlers; ChangeSlider and InitCursorAnalyze
            // read children 0 to 2, so at least three are needed.
            for (int i = 0; i < rootCursorAnalyze.transform.childCount; i++)
            {
                UIEventListener var = UIEventListener.Get(rootCursorAnalyze.transform.GetChild(i).gameObject);
                var.onDrag = OnDragBtnCursor;
                var.onPress = OnPressBtnCursor;
            }
            uiSprThumb = uiSldReplay.thumb.GetComponent<UISprite>();
            goThumbDraging = uiSprThumb.transform.GetChild(0).gameObject;
        }
        {
            uiBtnPen = rootDrawingSubMenu.transform.Find("0_btnPen").GetComponent<UIButton>();
            uiBtnPen2 = rootDrawingSubMenu.transform.Find("1_btnPen").GetComponent<UIButton>();
        }
        
		{
            fPosXTooltip = rectTooltip.anchoredPosition.x;
        }
		{
            // Index i reads key VC_SHOT_UPLOAD_POPUP_{i+1}, so entry 0 comes from ..._1 and entry
            // 9 from ..._10.
            for (int i = 0; i < arr_str_inGame.Length; i++)
			{
				string key = string.Format("VC_SHOT_UPLOAD_POPUP_{0}", i + 1);
                arr_str_inGame[i] = TermModel.GetTermFromKey(key);
            }
        }

        // For English, every label object named "text" under the menu strips and the replay root
        // gets font size 22, inactive ones included because of the true argument.
        if(Application.systemLanguage == SystemLanguage.English)
		{
			for (int i = 0; i < listRoot.Count; i++)
			{
                var arrLabel = listRoot[i].transform.GetComponentsInChildren<Transform>(true).Where(t => t.name == "text").ToArray();
				foreach (var t in arrLabel)
				{
                    UILabel l = t.GetComponent<UILabel>();
					if(l != null)
					{
                        l.fontSize = 22;
                    }
                }
            }
            {
                var arrLabel = rootReplay.transform.GetComponentsInChildren<Transform>(true).Where(t => t.name == "text").ToArray();
				foreach (var t in arrLabel)
                {
                    UILabel l = t.GetComponent<UILabel>();
                    if (l != null)
                    {
                        l.fontSize = 22;
                    }
                }
            }
        }

        for (int i = 0; i < 4; i++)
        {
            bPartsOn[i] = false;
        }
        bPartsOn[0] = true;
        for (int i = 0; i < 3; i++)
        {
            // Slot i takes entry 4 - i, so coach option 0 is the button on listRectSubMenuAi[4].
            arrBtnSubMenuAi[i] = listRectSubMenuAi[4 - i].transform.GetComponent<UIButton>();
        }
        // Starts with coach option 0 on and the others off.
        SelAiMenu(0, true);
        nAimingCntLR = 0;
        // Arrow
        {
            // GetComponentsInChildren without the true flag returns only active buttons, so only
            // arrow buttons active at Awake get the press handler.
            for (int i = 0; i < rootArrowKeys.transform.GetComponentsInChildren<UIButton>().Length; i++)
            {
                UIButton var = rootArrowKeys.transform.GetComponentsInChildren<UIButton>()[i];
                UIEventListener.Get(var.gameObject).onPress = OnPressArrowBtn;
            }
        }
		isCallUpdateArrowBtn = false;
    }

	protected void OnPressBgSlider(GameObject go, bool isPressed)
	{
        // The drag indicator shows only while the background is held.
        if (isPressed)
            goThumbDraging.SetActive(true);
        else
            goThumbDraging.SetActive(false);

        ChangeSlider(uiSldReplay.value);

        // A visible pause button means playback is running; touching the slider pauses it.
        if(uiBtnPause.gameObject.activeSelf)
            btnPause_FromReplayUi();
	}

	protected void OnDragBgSlider(GameObject go, Vector2 delta)
	{
		ChangeSlider(uiSldReplay.value);
	}

    protected void OnDragBtnCursor(GameObject go, Vector2 delta)
	{
        if(delta.x != 0)
		{
            // Turns a pixel drag into a slider fraction: 40 px on an 800 px background adds 0.05.
            float temp = delta.x / uiSldReplay.backgroundWidget.width;
            uiSldReplay.value += temp;
            ChangeSlider(uiSldReplay.value);
        }
    }

    protected void OnPressBtnCursor(GameObject go, bool isPressed)
	{
        if (isPressed)
            goThumbDraging.SetActive(true);
        else
            goThumbDraging.SetActive(false);
    }

	protected void OnPressArrowBtn(GameObject sender, bool isPressed)
	{
		Debug.Log("OnPressArrowBtn " + sender.name + ", isPressed: " + isPressed);

        // Button names start with a 1-based digit, so "3_..." selects index 2; a non-digit first
        // character makes int.Parse throw.
        char index_num = sender.name[0];
        nCurBtnAiming = int.Parse(index_num.ToString()) - 1;

        // Holding starts repeats after 0.4 s, then one every 0.1 s. A release before the first
        // repeat makes exactly one step; a release after repeats adds none.
        if (isPressed)
		{
            CancelInvoke("UpdateArrowBtn");
            InvokeRepeating("UpdateArrowBtn", 0.4f, 0.1f);
        }
		else
		{
			if(isCallUpdateArrowBtn == false)
                btnArrows(nCurBtnAiming);
            CancelInvoke("UpdateArrowBtn");
            isCallUpdateArrowBtn = false;
        }
	}

	public void UpdateArrowBtn()
	{
		isCallUpdateArrowBtn = true;
        btnArrows(nCurBtnAiming);
    }

	public void SetShotDataKey(long key)
	{
        lPreShotDataKey = key;
    }

	public long GetShotDataKey()
	{
        return lPreShotDataKey;
    }

	/// <summary>
	/// Stores the type and shows the tooltip object, but sets the text only when no tooltip is
	/// sliding. For example, type 12 is out of range and shows entry 9.
	/// </summary>
	public void ReadyTooltip(int nTypeMsg)
	{
		nTypeTooltip = nTypeMsg;
        rectTooltip.gameObject.SetActive(true);
        if (bMovingTooltip == false)
        {
            if (0 <= nTypeMsg && nTypeMsg < arr_str_inGame.Length)
			{
                uiLblTooltip.text = arr_str_inGame[nTypeMsg];
            }
			else
			{
                uiLblTooltip.text = arr_str_inGame[9];
            }
        }
    }

	public void SetFirstShowReplay(bool bFirst)
	{
        bFirstShowReplay = bFirst;
    }

	/// <summary>
	/// The text is set now, but the slide-in waits time seconds.
	/// </summary>
	public void Invoke_Tooltip(int msg_type, float time)
	{
        Debug.Log("Invoke_Tooltip() msg_type: " + msg_type + ", time: " + time);

        ReadyTooltip(msg_type);
		
		
        Invoke("ShowTooltip", time);
    }

	public void InstantShowTooltip(int msg_type, float time)
	{
        Debug.Log("InstantShowTooltip() msg_type: " + msg_type + ", time: " + time);

        // Restarts cleanly: stops a pending slide-out, snaps the tooltip back and clears the
        // moving flag so ReadyTooltip will relabel it.
        CancelInvoke("EndTooltip");
        rectTooltip.anchoredPosition = new Vector2(fPosXTooltip, rectTooltip.anchoredPosition.y);
        bMovingTooltip = false;

        Invoke_Tooltip(msg_type, time);
    }

	/// <summary>
	/// Showing rebuilds the menu for the current game mode; hiding also closes the replay view.
	/// </summary>
	public override void SetActive(bool active)
    {
        base.SetActive(active);
        if (active)
        {
            ShowInGameMenu();
        }
        else
        {
            rootReplay.SetActive(false);
        }
    }

	private void OnEnable()
	{
        RegisterEvent();

        // Each enable dims the upload icon to 0.4 alpha and disables the button; this needs a
        // child named "icon", or only an error is logged.
        var trans = uiBtnUpload.transform.Find("icon");
        if (trans != null)
        {
            UiModeSelect.i.GetCoursePlayerCount();
            trans.GetComponent<UISprite>().alpha = 0.4f;
            uiBtnUpload.enabled = false;
        }
        else
            Debug.LogError("### Error... UiInGame::OnEnable()  if (trans != null)...");
    }

	private void OnDisable()
	{
        RemoveEvent();
    }

    private void RegisterEvent()
	{
        // Removing first keeps a second enable from registering twice. New ObjectCallback
        // delegates on the same method and target compare equal, which lets Remove match them.
        RemoveEvent();
        EventManager.Register(EventEnum.GoodShot, new ObjectCallback(Event_GoodShot), false);
        EventManager.Register(EventEnum.ReadyReplay, new ObjectCallback(Event_ReadyReplay), false);
        EventManager.Register(EventEnum.ShotData, new ObjectCallback(Event_ShotData), false);
        EventManager.Register(EventEnum.VideoFileUploadSuccess, new ObjectCallback(Event_VideoFileUploadSuccess), false);
        EventManager.Register(EventEnum.VideoFileUploadFail, new ObjectCallback(Event_VideoFileUploadFail), false);
        if (AutoTeeUpCT.i)
        {
            // Same unregister-then-register pattern for the tee device's 'K' message.
            AutoTeeUpCT.i.UnregisterRecvMsgCallBack('K', OnCommandK);
            AutoTeeUpCT.i.RegisterRecvMsgCallBack('K', OnCommandK);
        }
    }

    private void RemoveEvent()
	{
        EventManager.Remove(EventEnum.GoodShot, new ObjectCallback(Event_GoodShot));
        EventManager.Remove(EventEnum.ReadyReplay, new ObjectCallback(Event_ReadyReplay));
        EventManager.Remove(EventEnum.ShotData, new ObjectCallback(Event_ShotData));
        EventManager.Remove(EventEnum.VideoFileUploadSuccess, new ObjectCallback(Event_VideoFileUploadSuccess));
        EventManager.Remove(EventEnum.VideoFileUploadFail, new ObjectCallback(Event_VideoFileUploadFail));
        if (AutoTeeUpCT.i)
        {
            AutoTeeUpCT.i.UnregisterRecvMsgCallBack('K', OnCommandK);
        }
    }

	/// <summary>
	/// A new good shot hides the aiming arrows, stops any repeat, locks the replay buttons until
	/// ReadyReplay, and leaves an open replay through stop then back.
	/// </summary>
	public void Event_GoodShot(params object[] args)
	{
		rootArrowKeys.SetActive(false);

        CancelInvoke("UpdateArrowBtn");
        nAimingCntLR = 0;

        for (int i = 0; i < listRootButtonReplay.Count; i++)
        {
            listRootButtonReplay[i].isEnabled = false;
        }

        // Stop comes before back so the replay controls are reset before the view closes.
        if (rootReplay.activeSelf)
		{
            btnStop_FromReplayUi();
            btnBack_FromReplayUi();
        }
        nCurAnalyze = 0;
    }

	public void Event_ReadyReplay(params object[] args)
	{
        for (int i = 0; i < listRootButtonReplay.Count; i++)
        {
            listRootButtonReplay[i].isEnabled = true;
        }
    }

	public void SetVisibleBtnSwitch(bool bEnable)
	{
        // Disabled switches are drawn at 50% grey and their UIButton component is turned off.
        Color C = Color.white;
		if(bEnable == false)
		{
            C = new Color(0.5f, 0.5f, 0.5f);
        }

        for (int i = 0; i < listRoot.Count; i++)
        {
            var btnSwitch = listRoot[i].transform.Find("btnSwitch");
            if (btnSwitch != null)
            {
                btnSwitch.GetComponent<UIButton>().enabled = bEnable;                
                var t = btnSwitch.Find("icon");
                if (t != null)
                {
                    t.GetComponent<UISprite>().color = C;                    
                }
                t = btnSwitch.Find("text");
                if (t != null)
                {
                    t.GetComponent<UILabel>().color = C;
                }
            }
        }
    }

    void ShowInGameMenu()
	{
        for (int i = 0; i < listRoot.Count; i++)
        {
            listRoot[i].SetActive(false);
        }

        // All strips are hidden first, so exactly one is shown. ROUNDING falls into the default
        // branch and also shows goRealGame; Game_VR and any other mode show strip 0 without it.
        switch (RoundInfo.Instance.GameMode)
		{
            case Define.GameMode.Replay:
            case Define.GameMode.RecordPlay:
                listRoot[1].SetActive(true);
                break;
            case Define.GameMode.SwingAnalyze:
                listRoot[2].SetActive(true);
                break;
            case Define.GameMode.Game_VR:
            default:
                listRoot[0].SetActive(true);
                rootArrowKeys.SetActive(false);
                if (RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING)
                {
                    goRealGame.SetActive(true);
                }
                else
                {
                    goRealGame.SetActive(false);
                }
                break;
        }
    }

	public void btnMode()
	{
        Singleton<SoundManager>.Instance.PlayClickUI();
        // In a round, the button opens the go-home popup; otherwise it opens mode select with the
        // in-game flag set.
        if (RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING)
        {
			UiRoot.ShowUI(UI.GoHomePopup);
        }
        else
        {
            UiModeSelect.i.isInGameOpen = true;
            UiRoot.ShowUI(UI.ModeSelect);
        }
    }

    public void btnAttackRange()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // Only GreenAttack and FieldTraining have a range screen; other modes only log.
        if (UiModeSelect.i.mode == UiModeSelect.MODE.GreenAttack)
        {
            ShowUI(UI.GA_RangeSelect);
        }
        else if (UiModeSelect.i.mode == UiModeSelect.MODE.FieldTraining)
        {
            ShowUI(UI.FT_RangeSelect);
        }
        else
        {
            Debug.LogError("Error... UiInGame::btnAttackRange() mode : " + UiModeSelect.i.mode);
        }
    }

    public void btnAiming()
	{
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Toggles the arrow keys and stops any running hold-repeat so it can't keep stepping after
        // the keys hide.
        rootArrowKeys.SetActive(!rootArrowKeys.activeSelf);

        CancelInvoke("UpdateArrowBtn");
    }

	public void btnArrowKeys(GameObject go)
	{
	}

	public void btnArrows(int index)
	{
		// Click sound only for single taps, not for hold repeats.
		if(isCallUpdateArrowBtn == false)
		{
            Singleton<SoundManager>.Instance.PlayClickUI();
        }

        // The button index is passed straight to SetTeePos.
        Stroke.instance.SetTeePos(index);
    }

    public void btnMulligan()
    {
        // All four checks must pass: a shot counted since the last mulligan, a mulligan allowed
        // and usable now, and the 3 s cooldown over.
        if (Ball.MuligunCheckShotCount > 0 &&
           Singleton<GameSystem>.Instance.IsPossibleToUseMullgan() == true &&
           Singleton<GameSystem>.Instance.CanUseMulliganNow() == true
           && endDateTime < System.DateTime.Now)
        {
            bool isSuccess = false;
            // When the updater type is "debug", UseMulligan is called with false; otherwise its
            // default is used.
            if(NewUIManager.I.vse_updater_type.type == "debug")
            {
                isSuccess = Singleton<GameSystem>.Instance.UseMulligan(false);
            }
            else
            {
                isSuccess = Singleton<GameSystem>.Instance.UseMulligan();
            }
            // On success the shot count and cooldown are reset, the ball cursor hides, course data
            // records the mulligan and the label refreshes.
            if (isSuccess)
            {
                Ball.MuligunCheckShotCount = 0;
                endDateTime = System.DateTime.Now.AddSeconds(3);
                GUIManager.Instance.HideUI<UI_Ball_Cursor>();
                UserDataModel.courseData.Mulligan();
                updateMulliganCnt();
            }
        }
    }

	public void updateMulliganCnt()
	{
        // The label is updated only when the current player is a playing player.
        if (PlayerInfo.Instance.IsPlayingPlayer(RoundInfo.Instance.NowPlayer))
        {
            uiLblMulCnt.text = PlayerInfo.Instance.GetMulligan(RoundInfo.Instance.NowPlayer).ToString();
        }
    }

	public void btnClub()
	{
        Singleton<SoundManager>.Instance.PlayClickUI();
        ShowUI(UI.DR_ClubSetting);
    }

	public void btnPuttingSetting()
	{
        Singleton<SoundManager>.Instance.PlayClickUI();

        ShowUI(UI.PuttingSetting);
    }

	public void btnOption()
	{
        Singleton<SoundManager>.Instance.PlayClickUI();
        ShowUI(UI.DR_OptionSetting);
    }

	public void btnResult()
	{
        Singleton<SoundManager>.Instance.PlayClickUI();

        ShowUI(UI.Result);
    }

    // ScreenShot
    public void btnFolder()
	{
        // Opens the "Captures" folder beside the data folder (the parent of Application.dataPath)
        // in the system shell through Process.Start.
        string strFolder = Path.GetFullPath(Path.Combine(Application.dataPath, ".."));
        string realFolder = Path.Combine(strFolder, "Captures");
        System.Diagnostics.Process.Start(realFolder);
    }

    // Replay
    void BeginReplay()
	{
        // Playback layout: stop and pause buttons shown, back, play, resume and speed choices
        // hidden; speed can change only while stopped.
        Debug.LogWarning("---------- BeginReplay() ----------");
        
        uiBtnBack.gameObject.SetActive(false);
        uiBtnStopReplay.gameObject.SetActive(true);
        uiBtnPlay.gameObject.SetActive(false);
        uiBtnPause.gameObject.SetActive(true);
        uiBtnPausePlay.gameObject.SetActive(false);
        for (int i = 0; i < listBtnSpeed.Count; i++)
        {
            listBtnSpeed[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restores the stopped layout and rewinds the slider to 0; ChangeSlider does this only while
    /// the replay root is active.
    /// </summary>
    public void EndReplay()
    {
        uiBtnBack.gameObject.SetActive(true);
        uiBtnStopReplay.gameObject.SetActive(false);

        uiBtnAi.gameObject.SetActive(true);
        uiBtnPlay.gameObject.SetActive(true);
        uiBtnPause.gameObject.SetActive(false);
        uiBtnPausePlay.gameObject.SetActive(false);

        ChangeSlider(0f);

        for (int i = 0; i < listBtnSpeed.Count; i++)
        {
            listBtnSpeed[i].gameObject.SetActive(true);
        }
        // The drawing button comes back only when the last drawing sub-menu entry sits at x 0
        // exactly.
        if (listRectSubMenu[listRectSubMenu.Count - 1].anchoredPosition.x == 0)
        {
            uiBtnDrawing.gameObject.SetActive(true);
        }
    }

    public void btnBack_FromReplayUi()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // While the club path panel is open, the first click only closes it; most replay handlers
        // below share this guard.
        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        rootReplay.SetActive(false);
        ShowInGameMenu();
        // Leaving the replay returns to the mode's menu and opens the Mirror screen.
        UiRoot.ShowUI(UI.Mirror);
    }

    public void btnOnOffAi_FromReplayUi()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        // AI overlay and analysis are exclusive: turning AI on first turns analysis off.
        if (bActiveAI == true)
        {
            SetActiveAi(false);
        }
        else
        {
            SetActiveAnalyze(false);
            ClearAnalyzeInfo();
            SetActiveAi(true);
        }
    }

    public void btnOnOffAnalyze_FromReplayUi()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        SetActiveAnalyze(!bActiveAnalyze);
        
        // Turning analysis on turns AI off and jumps the slider to the current pose marker.
        if(bActiveAnalyze == true)
        {
            SetActiveAi(false);
            btnCursorAnalyze(rootCursorAnalyze.transform.GetChild(nCurAnalyze).gameObject);
        }
        else
        {
            ClearAnalyzeInfo();
        }
    }

    public void btnAiSubMenu(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // Only names starting with 0, 1 or 2 act. The option flips, SelAiMenu clears the others,
        // and a newly enabled option draws its motion line with state 1.
        char index_num = go.name[0];
        int i_num = int.Parse(index_num.ToString());
        if (i_num < 0 || i_num > 2) return;

        arrCoachOn[i_num] = !arrCoachOn[i_num];
        SelAiMenu(i_num, arrCoachOn[i_num]);
        if (arrCoachOn[i_num])
            DrawMotionLine(i_num, 1);
    }

    public void btnOnOffClucPathUI()
    {
        // Toggles the club path panel and the slider collider together, so the slider can't be
        // used while the panel shows.
        bool active = objReplayClubPath.activeSelf;

        active = !active;
        objReplayClubPath.SetActive(active);
        SetActiveClubPath(active);
        if (active)
            colReplaySlider.enabled = false;
        else
            colReplaySlider.enabled = true;
    }

    public void btnOnOffCoach_FromReplayUi(bool bAutoOpen = false)
    {
        // The coach and drawing menus share space. If drawing is open, it closes with bAutoOpen
        // set, and its close callback reopens this menu.
        if (rootDrawingSubMenu.activeSelf)
		{
            btnOnOffDrawing_FromReplayUi(true);
            return;
        }

        float orderActive = 0;
        float orderScaleA = 0;
        float deltaScale = 0;
        float wait_time = 0.3f;
        float pos = 0;
        float scalePos = 0;
        // Opening starts the offset at -10 and scales the background up. Closing starts at -86,
        // and orderActive -1 flips each target to positive x.
        if (rootAiSubMenu.activeSelf == false)
        {
            rootAiSubMenu.SetActive(true);
            goLblCoach.SetActive(false);
            listRectSubMenuAi[1].localPosition = new Vector3(-50f, 0f, 0f);
            orderActive = 1;
            scalePos = -10;
            orderScaleA = 1;
        }
        else
        {
            orderActive = -1;
            orderScaleA = 0;
            scalePos = -86;
        }

        // Entry 2 goes to the start offset, and each later entry adds its own width. With widths
        // of 80, opening places entries at -10, -90 and -170; closing places them at 86, 166 and
        // 246.
        for (int i = 2; i < listRectSubMenuAi.Count; i++)
        {
            if (i != 2)
            {
                scalePos -= listRectSubMenuAi[i].sizeDelta.x;
            }
            if (i < listRectSubMenuAi.Count - 1)
            {
                LeanTween.moveX(listRectSubMenuAi[i], orderActive * scalePos, wait_time).setEase(LeanTweenType.easeInQuad);
            }
            else
            {
                LeanTween.moveX(listRectSubMenuAi[i], orderActive * scalePos, wait_time).setEase(LeanTweenType.easeInQuad).setOnComplete(
                    () =>
                    {
                        // Only the last tween decides the end state: a positive x after closing
                        // hides the root, restores the coach label, and optionally opens drawing.
                        if (listRectSubMenuAi[listRectSubMenuAi.Count - 1].anchoredPosition.x > 0 && rootAiSubMenu.activeSelf)
                        {
                            rootAiSubMenu.SetActive(false);
                            goLblCoach.SetActive(true);
                            listRectSubMenuAi[1].localPosition = new Vector3(50f, 0f, 0f);
                            if (bAutoOpen)
                                btnOnOffDrawing_FromReplayUi();
                        }
                    }
                );
            }
        }
        // Continuing the 80-width example on open: scalePos is -250, so pos is (250 - 85) / 100 =
        // 1.65, the background scales to 1.65, and entry 1 shifts left by 0.65 of the background
        // width. Closing gives a scale of 1 and entry 1 at x -50.
        scalePos -= listRectSubMenuAi[2].sizeDelta.x;
        pos = (Mathf.Abs(scalePos) - 85) / 100;
        deltaScale = -(listRectSubMenuAi[0].sizeDelta.x * (pos - 1));
        LeanTween.scaleX(listRectSubMenuAi[0].gameObject, 1f + orderScaleA * (pos - 1), wait_time).setEase(LeanTweenType.easeInQuad);
        LeanTween.move(listRectSubMenuAi[1], new Vector3(-50f + orderScaleA * deltaScale, 0f, 0f), wait_time).setEase(LeanTweenType.easeInQuad);
    }

    /// <summary>
    /// Mirrors the coach menu's slide and scale logic for the drawing menu, and shows or hides the
    /// drawing canvas with it.
    /// </summary>
    public void btnOnOffDrawing_FromReplayUi(bool bAutoOpen = false)
    {
        float orderActive = 0;
        float orderScaleA = 0;
        float deltaScale = 0;
        float wait_time = 0.3f;
        float pos = 0;
        float scalePos = 0;
        if (rootDrawingSubMenu.activeSelf == false)
        {
            rootDrawingSubMenu.SetActive(true);
            rootCanvasDrawing.SetActive(true);
            orderActive = 1;
            scalePos = -10;
            orderScaleA = 1;
        }
        else
        {
            orderActive = -1;
            orderScaleA = 0;
            scalePos = -86;
            // Closing also folds the colour combobox (second-to-last entry) with force_close, so
            // it isn't left open inside a hidden menu.
            btnDrawingColor_FromReplayUi(listRectSubMenu[listRectSubMenu.Count - 2], true);
        }

        for (int i = 2; i < listRectSubMenu.Count; i++)
        {
            if (i != 2)
            {
                scalePos -= listRectSubMenu[i].sizeDelta.x;
            }
            if (i < listRectSubMenu.Count - 1)
            {
                LeanTween.moveX(listRectSubMenu[i], orderActive * scalePos, wait_time).setEase(LeanTweenType.easeInQuad);
            }
            else
            {
                LeanTween.moveX(listRectSubMenu[i], orderActive * scalePos, wait_time).setEase(LeanTweenType.easeInQuad).setOnComplete(
                    () =>
                    {
                        if (listRectSubMenu[listRectSubMenu.Count - 1].anchoredPosition.x > 0 && rootDrawingSubMenu.activeSelf)
                        {
                            rootDrawingSubMenu.SetActive(false);
                            rootCanvasDrawing.SetActive(false);
                            // bAutoOpen is set when the coach menu asked to replace this one, and
                            // it reopens the coach menu once this close finishes.
                            if(bAutoOpen)
                                btnOnOffCoach_FromReplayUi();
                        }
                    }
                );
            }
        }
        scalePos -= listRectSubMenu[2].sizeDelta.x;
        pos = (Mathf.Abs(scalePos) - 85) / 100;
        deltaScale = -(listRectSubMenu[0].sizeDelta.x * (pos - 1));
        LeanTween.scaleX(listRectSubMenu[0].gameObject, 1f + orderScaleA * (pos - 1), wait_time).setEase(LeanTweenType.easeInQuad);
        LeanTween.moveX(listRectSubMenu[1], -50f + orderScaleA * deltaScale, wait_time).setEase(LeanTweenType.easeInQuad);
    }

    public void btnDrawingColor_FromReplayUi(Transform trans, bool force_close = false)
    {
        bool bOpen = false;
        float orderActive = 0f;
        float height_start = 0f, height_end = 0f;
        float wait_time = 0.2f;
        float mPos = 0f;
        Transform trBg = trans.transform.Find("bg");
        // A missing "bg" child stops here, and a force close of an already closed box does
        // nothing.
        if (null == trBg || (force_close && trBg.gameObject.activeSelf == false)) return;

        // The height factor runs from 1 to 7.625 to open, and the reverse to close; the arrow
        // sprite flips vertically when closed.
        if (trBg.gameObject.activeSelf == false)
        {
            bOpen = true;
            orderActive = 1;
            height_start = 1f;
            height_end = 7.625f;
            trBg.gameObject.SetActive(true);
            trans.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
        }
        else
        {
            bOpen = false;
            orderActive = 0f;
            height_start = 7.625f;
            height_end = 1;
            trans.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Vertically;
        }

        List<RectTransform> list_rTr = new List<RectTransform>();
        // Children from index 2 on are the colour choices that slide.
        for (int i = 2; i < trans.transform.childCount; i++)
        {
            Transform trChild = trans.transform.GetChild(i);
            if (null != trChild)
            {
                list_rTr.Add(trChild.GetComponent<RectTransform>());
            }
        }
        UISprite sprBg = trBg.GetComponent<UISprite>();
        LeanTween.value(height_start, height_end, wait_time).setEase(LeanTweenType.easeInQuad).setOnUpdate(
            (float val) =>
            {
                // The height is 40 px times the factor, rounded up, so it grows from 40 to 305.
                int height = Mathf.CeilToInt(40f * val);
                sprBg.height = height;
            }
        ).setOnComplete(
            () =>
            {
                Debug.Log("Color Combobox Action Complete sprBg.height: " + sprBg.height);
                // On completion the exact end height is set: 40 and hidden when closed, 305 when
                // open.
                if (bOpen == false)
                {
                    sprBg.height = 40;
                    trBg.gameObject.SetActive(false);
                }
                else
                    sprBg.height = 305;
            }
        );

        for (int i = 0; i < list_rTr.Count; i++)
        {
            // Opening moves the choices to -60, -120 and so on; closing (orderActive 0) returns
            // them all to y 0.
            mPos -= 60;
            LeanTween.moveY(list_rTr[i], orderActive * mPos, wait_time).setEase(LeanTweenType.easeInQuad);
        }
    }

	public void btnOnOffUpload_FromReplayUi()
	{
		Debug.Log("btnOnOffUpload_FromReplayUi()");
        
        btnUploadShotVideo();
    }

    public void btnOnOffCloseTooltip_FromReplayUi()
    {
        // Closes at once: cancels the timed slide-out, snaps back to the resting x and clears the
        // moving flag.
        CancelInvoke("EndTooltip");
        rectTooltip.anchoredPosition = new Vector2(fPosXTooltip, rectTooltip.anchoredPosition.y);
        bMovingTooltip = false;
        rectTooltip.gameObject.SetActive(false);
    }

    // Slides the readied tooltip in (x 0, where the sub-menus show), and out again 3 seconds later.
    public void ShowTooltip()
    {
        bMovingTooltip = true;
        LeanTween.moveX(rectTooltip, 0f, 0.3f).setEase(LeanTweenType.easeInQuad);
        Invoke("EndTooltip", 3f);
    }

    public void EndTooltip()
    {
		Debug.Log("EndTooltip()");
		
        // Returns to the resting x with y set to 0; once the tween finishes, the moving flag
        // clears and the tooltip hides.
        LeanTween.move(
            rectTooltip,
            new Vector3(fPosXTooltip, 0, 0),
            0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(
                () =>
                {
                    bMovingTooltip = false;
                    rectTooltip.gameObject.SetActive(false);
                }
            );
    }

    void SelectSpeed_FromReplayUi(int index)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        SetSlowMultipleIndex(index);
    }

    public void btnSpeed_FromReplayUi(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        // The whole name must parse as an int, so a button named "2" selects speed 2; any other
        // name throws.
        int index = int.Parse(go.name);
        SelectSpeed_FromReplayUi(index);
    }

    public void btnPlay_FromReplayUi()
    {
        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        BeginReplay();
    }

    public void btnPause_FromReplayUi()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        // Pause and resume swap these two buttons; other handlers read a visible pause button as
        // "playing".
        uiBtnPause.gameObject.SetActive(false);
        uiBtnPausePlay.gameObject.SetActive(true);
    }

    public void btnPauseRePlay_FromReplayUi()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        uiBtnPause.gameObject.SetActive(true);
        uiBtnPausePlay.gameObject.SetActive(false);
    }

    public void btnStop_FromReplayUi()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        // Stop rewinds through EndReplay, then clears analysis.
        EndReplay();
        ClearAnalyzeInfo();
    }

    public void OnValueChange()
    {
    }

    public void ChangeSlider(float value)
    {
        // Nothing happens outside replay. An open club path panel is closed instead, and the value
        // is not applied.
        if (rootReplay.activeSelf == false) return;

        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        // Any value outside 0 to 1, negative ones included, becomes 1.
        if (value > 1f || value < 0f)
            value = 1f;

        if (bActiveAnalyze)
            ClearAnalyzeInfo();

        bool bReddish = false;
        {
            Transform child;
            for (int i = 0; i < fRateSliderPose.Length; i++)
            {
                child = rootCursorAnalyze.transform.GetChild(i);
                // A marker within 0.02 of the value turns red: with a marker at 0.40, a value of
                // 0.41 lights it and 0.43 doesn't. Under analysis, a lit marker also draws its
                // pose line.
                if (fRateSliderPose[i] - 0.02f < value && value < fRateSliderPose[i] + 0.02f)
                {
                    child.GetComponent<UISprite>().color = Color.red;
                    if (bActiveAnalyze)
                        DrawMotionLine(i, 2);
                    bReddish = true;
                }
                else
                {
                    child.GetComponent<UISprite>().color = Color.white;
                }
            }
        }
        // The thumb turns red when any marker is lit; the slider value itself is written last.
        if (bReddish)
            uiSprThumb.color = Color.red;
        else
            uiSprThumb.color = Color.white;
        uiSldReplay.value = value;
    }

    public void btnCursorAnalyze(GameObject go)
    {
        if (objReplayClubPath.activeSelf)
        {
            btnOnOffClucPathUI();
            return;
        }

        // The first character of the marker name (0 to 2) selects the marker. The slider jumps to
        // its fraction, and a running playback pauses.
        char index_num = go.name[0];
        int i_num = int.Parse(index_num.ToString());
        if (i_num < 0 || i_num > 2) return;

        nCurAnalyze = i_num;

        Debug.Log("btnCursorAnalyze() i_num: " + i_num + " == "
                + fRateSliderPose[0] + ", " + fRateSliderPose[1] + ", " + fRateSliderPose[2]);
        ChangeSlider(fRateSliderPose[i_num]);
        if (uiBtnPause.gameObject.activeSelf)
            btnPause_FromReplayUi();
    }

    public void ClearAnalyzeInfo()
    {
    }

    public void InitCursorAnalyze(int frame_cnt, int[] arrPoseNum)
	{
        // No frames means no markers: the whole marker row hides.
        if (frame_cnt <= 0)
        {
            rootCursorAnalyze.SetActive(false);
            return;
        }
        else
            rootCursorAnalyze.SetActive(true);
        
        {
            Transform child;
            // Expects at most three pose frames, one per marker slot. Each fraction is poseFrame /
            // frame_cnt; 30 of 120 frames gives 0.25, which puts the marker at x 200 on an 800 px
            // background.
            for (int i = 0; i < arrPoseNum.Length; i++)
            {
                fRateSliderPose[i] = (1f / frame_cnt) * arrPoseNum[i];
                child = rootCursorAnalyze.transform.GetChild(i);
                child.localPosition = new Vector3(
                    Mathf.Round(uiSldReplay.backgroundWidget.width * fRateSliderPose[i]),
                    child.localPosition.y, child.localPosition.z
                );
                child.GetComponent<UISprite>().color = Color.white;
                // A fraction of 0 hides that marker.
                if (fRateSliderPose[i] > 0)
                    child.gameObject.SetActive(true);
                else
                    child.gameObject.SetActive(false);
            }
        }
		// Jumps to the remembered marker only if it has a position.
		if(fRateSliderPose[nCurAnalyze] > 0)
		{
            btnCursorAnalyze(rootCursorAnalyze.transform.GetChild(nCurAnalyze).gameObject);
        }
    }

    /// <summary>
    /// All three colours go to off first. Types 5, 6 and 7 then light green, yellow and blue; any
    /// other type or inactive call leaves all off.
    /// </summary>
    public void SelColorDrawing(int type, bool active)
    {
        listBtnColor[0].normalSprite = "green_off";
        listBtnColor[1].normalSprite = "yellow_off";
        listBtnColor[2].normalSprite = "blue_off";
        if (active)
            switch (type)
            {
                case 5:
                    listBtnColor[0].normalSprite = "green_on";
                    break;
                case 6:
                    listBtnColor[1].normalSprite = "yellow_on";
                    break;
                case 7:
                    listBtnColor[2].normalSprite = "blue_on";
                    break;
                default:
                    break;
            }
    }

    public void SelPenDrawing(int num)
    {
        // Pen 0 lights the first pen and any other number lights the second; without both pen
        // buttons from Awake, nothing changes.
        if (uiBtnPen == null || uiBtnPen2 == null) return;
        if (num == 0)
        {
            uiBtnPen.normalSprite = "pen_on";
            uiBtnPen2.normalSprite = "pen1_off";
        }
        else
        {
            uiBtnPen2.normalSprite = "pen1_on";
            uiBtnPen.normalSprite = "pen_off";
        }
    }

    public void SelAiMenu(int idx, bool active)
    {
        // Indexes outside 0 to 2 only log a warning.
        if (idx < 0 || idx > 2)
        {
            Debug.LogWarning("SelAiMenu index error!");
            return;
        }

        string[] arrOff = { "coach_distance_off", "coach_direction_off", "coach_approach_off" };
        string[] arrOn = { "coach_distance_on", "coach_direction_on", "coach_approach_on" };
        for (int i = 0; i < arrCoachOn.Length; i++)
        {
            arrCoachOn[i] = false;
            arrBtnSubMenuAi[i].normalSprite = arrOff[i];
        }
        arrCoachOn[idx] = active;
        if (active)
        {
            arrBtnSubMenuAi[idx].normalSprite = arrOn[idx];
        }
        else
        {
            arrBtnSubMenuAi[idx].normalSprite = arrOff[idx];
        }
    }

    private void OnCommandK(byte[] bytes, int len)
	{
		// Tee commands count only when a stroke exists, mode select is closed, and the mode is
		// ROUNDING, Game_Practice or Replay.
		if (Stroke.instance == null || UiModeSelect.i.gameObject.activeSelf
            || (false == (RoundInfo.Instance.GameMode == Define.GameMode.ROUNDING || RoundInfo.Instance.GameMode == Define.GameMode.Game_Practice || RoundInfo.Instance.GameMode == Define.GameMode.Replay)))
        {
            Debug.LogWarning("### OnCommandK Not yet!!!");
            return;
        }

        int tmp = 0;
        // The value read from the message with arguments 2 and 1 picks the action: 3 calls
        // SetTeePos(2), 4 calls SetTeePos(3), and any other value is ignored.
        AutoTeeUpCT.GetByteTopNumberInt(bytes, 2, 1, ref tmp);
        if (tmp == 3) // tee up
        {
            Stroke.instance.SetTeePos(2);
        }
        else if (tmp == 4) // tee down
        {
            Stroke.instance.SetTeePos(3);
        }
    }

    public void DrawMotionLine(int type, int state)
    {
    }

    /// <summary>
    /// Linear search by shot key. It returns the index and entry, or -999 with null; callers test 0
    /// &lt;= result.
    /// </summary>
    int GetSFI(long key, out UserDataModel.ShotVideoFileInfo _sfi)
	{
        Debug.LogWarning("Alex Video Send TEST GetSFI()");
        Debug.LogWarning("Alex Video Send TEST GetSFI() key = " + key);        
        Debug.LogWarning("Alex Video Send TEST GetSFI() sfi.count = " + sfi.Count);

        for (int i = 0; i < sfi.Count; i++)
        {
            Debug.LogWarning("Alex Video Send TEST GetSFI() sfi[i].key = " + sfi[i].key);

            if (sfi[i].key == key)
            {
                _sfi = sfi[i];
                Debug.LogWarning("Alex Video Send TEST GetSFI() return i = " + i);

                return i;
            }
        }
        _sfi = null;
        return -999;
    }

	/// <summary>
	/// Removes only the first entry with the key and reports whether one was found.
	/// </summary>
	bool RemoveSFI(long key)
	{
        for(int i = 0; i < sfi.Count; i++)
		{
            if(sfi[i].key == key)
			{
                sfi.RemoveAt(i);
                return true;
            }
        }
        return false;
	}

    private void Event_VideoFileUploadSuccess(params object[] args)
    {
        Debug.LogError("### Success... Event_VideoFileUploadSuccess()... ");
        
        goWaitUpload.SetActive(false);

        // args[0] must be a boxed long, or the cast throws. The uploaded shot's file info is
        // dropped from the saved list.
        long key = (long)args[0];
        lastShotKeySuccess = key;
        RemoveSFI(key);
    }

    private void Event_VideoFileUploadFail(params object[] args)
    {
        Debug.LogError("### Fail... Event_VideoFileUploadSuccess()... ");
        
        goWaitUpload.SetActive(false);

        long key = (long)args[0];
        // Clearing the attempted key lets btnUploadShotVideo prompt again for the same shot.
        if (lastShotKeyUpload == key)
            lastShotKeyUpload = -999;

        string msg = TermModel.GetTermFromKey("VC_POPUP_SHOT_SAVE_FAILE");
        UiPopupOkCancel.i.OpenOkPopup(msg, () => { btnPopupCancel(); });
    }

    public void ClearShotVideoUpload()
    {
        // -999 marks "no key"; btnUploadShotVideo treats any key of 0 or less as no shot.
        lastShotKey = -999;
        lastShotKeyUpload = -999;
        lastShotKeySuccess = -999;
        dicReserveUploadShotKey.Clear();
        sfi.Clear();
    }

    void InvokeStopUploadAnimation()
    {
        // Hides the wait indicator if no upload result event arrives within the 60 s set by
        // btnPopupOk.
        goWaitUpload.SetActive(false);
    }

	public void btnPopupOk()
	{
        // Marks the current shot as requested, which blocks further prompts for it until a failure
        // clears the mark.
        lastShotKeyUpload = lastShotKey;
        Debug.LogWarning("Alex Video Send TEST btnPopupOk");
        Debug.LogWarning("Alex Video Send TEST lastShotKey = " + lastShotKey);

        goWaitUpload.SetActive(true);
        CancelInvoke("InvokeStopUploadAnimation");
        Invoke("InvokeStopUploadAnimation", 60f);
        
        UserDataModel.ShotVideoFileInfo _sfi = null;
        // If the shot's file is already saved, no reservation is needed.
        if (0 <= GetSFI(lastShotKey, out _sfi))
		{
            Debug.LogWarning("Alex Video Send TEST 0 <= GetSFI(lastShotKey, out _sfi)");
            return;
        }

        // reserve upload
        dicReserveUploadShotKey[lastShotKey] = Time.realtimeSinceStartup + 60;
    }

	public void btnPopupCancel()
	{
    }

	void btnUploadShotVideo()
	{
		Debug.Log("### UploadShotVideo...");

        // No prompt without a shot, for guest logins, or for unverified users; none either if this
        // shot was already requested.
        if (lastShotKey <= 0 || UserDataModel.isGuestLogin == true || UserDataModel.isVerified == false)
        {
            Debug.Log("return... UiInGameShotVideoUpload::btnUploadShotVideo()");
            return;
        }
        else if (lastShotKeyUpload == lastShotKey)
        {
            return;
        }

        string msg0 = TermModel.GetTermFromKey("VC_POPUP_SHOT_SAVE");
        UiPopupOkCancel.i.OpenOkCancelPopup(msg0, () => { btnPopupOk(); }, () => { btnPopupCancel(); });
    }

	public void Event_ShotData(params object[] arg)
	{
        long key = (long)arg[0];
        Debug.Log("### UiInGame::Event_ShotData key : " + key);

        lastShotKey = key;

        // A new shot closes any open popup, so a save prompt from the previous shot doesn't stay
        // up.
        UiPopupOkCancel.i.Hide();
    }

    void CheckReserveUploadShotVide()
	{
        List<long> list = new List<long>();
        // Reservations past their deadline are collected first and removed afterwards, because
        // changing a Dictionary during foreach throws.
        foreach (var v in dicReserveUploadShotKey)
        {
            if (Time.realtimeSinceStartup > v.Value)
            {
                list.Add(v.Key);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            dicReserveUploadShotKey.Remove(list[i]);
        }
        list.Clear();

        // A remaining reservation whose file is now saved is settled: both its file entry and its
        // reservation are removed.
        foreach (var v in dicReserveUploadShotKey)
        {
            UserDataModel.ShotVideoFileInfo _sfi = null;
            if (0 <= GetSFI(v.Key, out _sfi))
            {
                list.Add(_sfi.key);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            RemoveSFI(list[i]);
        }
        for (int i = 0; i < list.Count; i++)
        {
            dicReserveUploadShotKey.Remove(list[i]);
        }
        list.Clear();
    }

    public void CompleteSaveVideoFile(UserDataModel.ShotVideoFileInfo _sfi)
    {
        Debug.LogWarning("Alex Video Send TEST CompleteSaveVideoFile() _sfi = " + _sfi);

        // With the cap of four, a fifth saved file pushes out the oldest one, and then pending
        // reservations are checked against the list.
        sfi.Add(_sfi);
        if (sfi.Count > 4)
		{
            Debug.LogWarning("Alex Video Send TEST sfi.Count > 4 ");

            sfi.RemoveAt(0);
        }

        CheckReserveUploadShotVide();
    }
}
