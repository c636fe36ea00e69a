/*
 * Runs the mode-selection menu. btnMode parses a mode from the leading digit of the clicked
 * button's name. After a short Invoke delay it either starts that mode through GameDataModel
 * (InvokeChangeMode), when the mode's range component does not exist yet, or only hides the menu
 * and restores the in-game HUD (HideDR, HideGA, HideFT, Hide) when it does. Course instead opens
 * the multiplayer course screen. The menu registers itself with NewUIManager and is shown and
 * hidden through it. changeMode carries the pick from btnMode to the delayed InvokeChangeMode.
 */
using UnityEngine;
using System.Collections.Generic;


public class NewUIModeSelect : MonoBehaviour
{
	public enum MODE
	{
		None			= 0,
		DravingRange	= 1,
		GreenAttack		= 2,
		CoursTeeShot	= 3,
		Course			= 4,
		Putting			= 5,
		Pro				= 6,
		FieldTraining	= 7,
	}

	private MODE _mode;
	private int _mode_sub;
    // The old menu's screens read the mode there (UiModeSelect.i.mode), where that menu is in the scene.
    public MODE mode { get { return _mode; } set { _mode = value; if (UiModeSelect.i != null) UiModeSelect.i.mode = (UiModeSelect.MODE)value; } }
    public int mode_sub { get { return _mode_sub; } set { _mode_sub = value; } }
	
	/// <summary>
	/// Returns -1 for every mode except Course; for Course, the count comes from the player setting
	/// screen.
	/// </summary>
	public int GetCoursePlayerCount()
	{
		if(mode != MODE.Course)		return -1;
        return NewUIPlayerSettingVC.I.GetPlayerCount();
	}
	
	
	/////////////////////////////////////////////////////////////////////

	[System.Serializable]
	public class CModeButton
	{
		public UIButton button;
		public GameObject On;
		public GameObject Off;
		public GameObject Text;
    }
    /// <summary>
    /// Init resets every entry to its Off visuals each time the menu is shown.
    /// </summary>
    public List<CModeButton> listBtnMode = new List<CModeButton>();
    public UIButton buttonHome;
    public UIButton buttonRetrun;
    public GameObject lblHello;
    public UIButton[] offlineDisableButton;
    public UITexture[] offlineDisableTexture;
    public UILabel[]   offlineDisableLabel;
    public UILabel offlineNotice;
	public UILabel ConDevice;

    /////////////////////////////////////////////////////////////////////

    protected static NewUIModeSelect instance;
	public static NewUIModeSelect I {
		get {
			return GetInstance();
		}
	}
	/// <summary>
	/// Awake never assigns instance, so it is filled only by a lookup. If the first lookup happens
	/// while the menu is inactive, FindObjectOfType misses it and a new bare component is created.
	/// </summary>
	protected static NewUIModeSelect GetInstance() {
		if(instance == null) {
			instance = FindObjectOfType(typeof(NewUIModeSelect)) as NewUIModeSelect;
			if(instance == null) {
				instance = (new GameObject(typeof(NewUIModeSelect).Name)).AddComponent<NewUIModeSelect>();
			}
		}
		return instance;
	}

    bool _isInGameOpen = false;
    public bool isInGameOpen { get { return _isInGameOpen; } set { _isInGameOpen = value; } }

    /// <summary>
    /// Six counters, indexed by buttonIndex 0 to 5 in btnMode; they are only ever incremented.
    /// </summary>
    List<int> listModeTouchCount = new List<int>() { 0, 0, 0, 0, 0, 0 };

    /// <summary>
    /// Writes the label only when the connection state changes. bIsBLECon starts false, so a device
    /// already connected is written on the first frame.
    /// </summary>
    void Update()
    {
        if(bIsBLECon != VSEBLEManager.I.IsConnected)
        {
            bIsBLECon = VSEBLEManager.I.IsConnected;
            if(bIsBLECon) ConDevice.text = VSEBLEManager.I.strConnectedDeviceName;
            else ConDevice.text = "No devices connected";
        }
    }

    void Awake()
	{
        // AddUIDic must come before SetActive(false), because UISetActive ignores ids that are not
        // registered.
        NewUIManager.I.ui = NewUIManager.eUI.ModeSelect;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.ModeSelect, this.gameObject);
        SetActive(false);
        isInGameOpen = false;
    }

    bool bIsBLECon = false;

    /// <summary>
    /// Resets the pick each time the menu becomes active, so btnOk refuses to continue until a mode
    /// is chosen again.
    /// </summary>
    void OnEnable()
    {
        mode = MODE.None;
        VSEBLEManager.I.bIsModePage = true;

    }
    void OnDisable()
    {
        VSEBLEManager.I.bIsModePage = false;
    }

    void Start()
	{
	
	}
	/// <summary>
	/// Showing goes through the registry, then Init resets the buttons, shots are disabled, and the
	/// label is refreshed at once, because Update only writes it when the state changes.
	/// </summary>
	public void SetActive(bool active)
	{
		NewUIManager.I.UISetActive(NewUIManager.eUI.ModeSelect, active);
		if(active)
		{
			Init();
            VSEBLEManager.I.bIsShotEnable = false;
            UiTooltipCloseBtn.i.CheckSensorConnect();

            if (VSEBLEManager.I.IsConnected)
                ConDevice.text = VSEBLEManager.I.strConnectedDeviceName;
            else
                ConDevice.text = "No devices connected";
        }
	}

    /// <summary>
    /// The Loading overlay that btnMode turned on is cleared half a second after the menu hides.
    /// </summary>
    public void Hide()
    {
        SetActive(false);
        Invoke("InvokeHideLoadingUI", 0.5f);
    }
    public void InvokeHideLoadingUI() { NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, false); }

    /// <summary>
    /// Used when the range is already loaded: it restores the ball marker, the shot-range widgets
    /// and the in-game view, hides the menu, and clears Loading after 0.5 s. HideDR adds the
    /// driving-range minimaps. HideFT adds UI_Minimap at 0.7 s, which is 0.2 s after Loading is
    /// cleared.
    /// </summary>
    public void HideGA()
    {
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

        UiShotRange.i.SetActive(true);
        UiShotCarryRange.i.SetActive(true);

        ProjectUI.i.SetActive(ProjectUI.UI.InGame);
        SetActive(false);

        Invoke("InvokeHideLoadingUI", 0.5f);
    }
    public void HideDR()
    {
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

        GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();
        DrivingRangeMiniMap.i.gameObject.SetActive(true);

        UiShotRange.i.SetActive(true);
        UiShotCarryRange.i.SetActive(true);

        ProjectUI.i.SetActive(ProjectUI.UI.InGame);
        SetActive(false);

        Invoke("InvokeHideLoadingUI", 0.5f);
    }
    public void HideFT()
    {
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

        UiShotRange.i.SetActive(true);
        UiShotCarryRange.i.SetActive(true);

        ProjectUI.i.SetActive(ProjectUI.UI.InGame);
        SetActive(false);

        Invoke("InvokeHideLoadingUI", 0.5f);
        Invoke("InvokeShowMiniMap", 0.7f);
    }
    void InvokeShowMiniMap()
    {
        GUIManager.Instance.ShowUI<UI_Minimap>();
    }
    public void Init()
	{
		// The greeting shows only when no Stroke instance exists.
		if(Stroke.instance == null)
		{
			lblHello.SetActive(true);
		}
		else
		{
			lblHello.SetActive(false);
		}

		for(int i=0;i<listBtnMode.Count;i++)
		{
			listBtnMode[i].On.SetActive(false);
			listBtnMode[i].Off.SetActive(true);
		}
		
	}
	
	void SetActiveButtonAll(bool active) {
                       

        if (active) {
            beginBlcokTime = -999.0f;
        } else {
            beginBlcokTime = UnityEngine.Time.realtimeSinceStartup;
        }
		for(int i=0;i<listBtnMode.Count;i++)
		{
			listBtnMode[i].button.isEnabled = active;
		}
		buttonHome.isEnabled = active;
		buttonRetrun.isEnabled = active;
	}
	
	/// <summary>
	/// Closes only when the round has not ended and the in-game screen is open. It deactivates the
	/// GameObject directly rather than through SetActive, but OnDisable still runs.
	/// </summary>
	public void btnReturn()
	{
		if(Stroke.isRoundEnd())
		{
			return;
		}
		if(isInGameOpen == false) // 게임화면이 떠있지 않다면.
		{
            return;
		}

		Singleton<SoundManager>.Instance.PlayClickUI();

        gameObject.SetActive(false);
	}
	
	public void btnOk()
	{
        if (mode == MODE.None)
		{
			return;
		}

		// Advances with whatever GameDataModel already holds; it does not select the mode itself.
		GameDataModel.i.OnClickNextButton();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Course mode's delayed step: it swaps this menu for the multiplayer course screen and resets
	/// its player settings.
	/// </summary>
	void InvokeShowSelectCourse()
	{
		SetActive(false);
		NewUIManager.I.UISetActive(NewUIManager.eUI.ModeSelectCourseMultiPlay, true);

        NewUIPlayerSettingVC.I.Init();
    }

	public void InvokeCancel()
	{
		// Cancels only a pending InvokeChangeMode, not pending Hide, HideDR, HideGA or HideFT
		// calls.
		CancelInvoke("InvokeChangeMode");
	}

    /// <summary>
    /// Set by btnMode before the delayed InvokeChangeMode reads it.
    /// </summary>
    MODE changeMode = MODE.None;
    /// <summary>
    /// Each case sets the pro flag (true only for Pro), selects the mode in GameDataModel and
    /// advances. Course only logs here, because btnMode sends Course to InvokeShowSelectCourse
    /// instead.
    /// </summary>
    void InvokeChangeMode()
	{
		switch(changeMode)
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

		// On a Korean system, Putting forces meters and m/s. Every other mode restores the units
		// saved in VSE_Setting, and the option screen then applies them.
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			if(changeMode == MODE.Putting)
			{
				UiOptionDR.Meter_Yard = UiOptionDR.MeterYard.Meter; 
				UiOptionDR.Speed_Unit = UiOptionDR.SpeedUnit.Meter_S;
			}
			else
			{
				UiOptionDR.Meter_Yard = (UiOptionDR.MeterYard)VSE_Setting.i.vse_data.Meter_Yard;				
				UiOptionDR.Speed_Unit = (UiOptionDR.SpeedUnit)VSE_Setting.i.vse_data.Speed;				
			}
			
			NewUIOptionDR.I.ChangeUnit(false);
		}
    }

    /// <summary>
    /// Debounce uses realtime. With a click at 10.0 s, a click at 11.5 s is ignored and one at 12.0
    /// s is accepted. Ignored clicks do not move clickTime.
    /// </summary>
    float clickTime = -999.0f;
	public void btnMode(GameObject go)
	{
        if ((Time.realtimeSinceStartup - clickTime) < 2.0f) {
            return;
        }
        clickTime = Time.realtimeSinceStartup;
        Singleton<SoundManager>.Instance.PlayClickUI();

        // Button names must start with a digit. "3..." gives index 3, which is CoursTeeShot.
        // int.Parse throws a FormatException on a non-digit, and a digit above 7 gives an
        // undefined MODE that falls to default.
        char c = go.name[0];
		int index = int.Parse(c.ToString());
        changeMode = (MODE)index;
        mode = (MODE)(index);
		mode_sub = 0;

		// With no argument, this cancels every pending Invoke on this component, including one
		// left over from an earlier click.
		CancelInvoke();
                
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "SellafenConnectSpeed", "모드 선택 : " + mode.ToString());

        // Picks the touch-counter slot. GreenAttack and FieldTraining both use slot 2.
        var buttonIndex = -1;
		switch(mode)
		{
		case MODE.DravingRange:
			NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, true);
            VSEBLEManager.I.bIsShotEnable = true;
            buttonIndex = 0;
            // When DrivingRange.i is null the range is not loaded, so the mode is started;
            // otherwise drawn ball lines are cleared and the menu just returns to the HUD.
            if (null == DrivingRange.i)
            {
                CancelInvoke("InvokeChangeMode");
                Invoke("InvokeChangeMode", 0.3f);

            }
            else
            {
                if(BallLineManager.i != null)
                {
                    BallLineManager.i.ClearAll();
                }
                CancelInvoke("HideDR");
                Invoke("HideDR", 0.3f);
            }

            break;
			
		case MODE.CoursTeeShot:
			NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, true);
            buttonIndex = 3;
            if (null == CourseTeeShot.i) {
                CancelInvoke("InvokeChangeMode");
                Invoke("InvokeChangeMode", 0.3f);
            } else {
                CancelInvoke("HideGA");
                // Tee shot waits 0.5 s before hiding, unlike the 0.3 s used by the other modes.
                Invoke("HideGA", 0.5f);
            }
			break;
			
		case MODE.GreenAttack:
			NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, true);
            buttonIndex = 2;
            if (null == GreenAttackRange.i) {
                CancelInvoke("InvokeChangeMode");
                Invoke("InvokeChangeMode", 0.3f);
            } else {
                CancelInvoke("HideGA");
                Invoke("HideGA", 0.3f);
            }
			break;
			
		case MODE.Course:
			{
                buttonIndex = 4;
                CancelInvoke("InvokeShowSelectCourse");
				Invoke("InvokeShowSelectCourse", 0.3f);
			}			
			break;
			
		// Putting has no counter slot, so it is logged as an error below.
		case MODE.Putting:
			NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, true);
			VSEBLEManager.I.bIsShotEnable = true;
			CancelInvoke("InvokeChangeMode");
			Invoke("InvokeChangeMode", 0.3f);
			break;

		case MODE.Pro:
            buttonIndex = 5;
            // Pro is started when the pro flag is off, or when it is on but no driving range
            // exists. Otherwise plain Hide runs, which clears Loading but restores no HUD. This
            // case never turns Loading on.
            if (VSE_Setting.i.GetProModeOn() == false)
            {
                CancelInvoke("InvokeChangeMode");
                Invoke("InvokeChangeMode", 0.3f);

            }
            else
            {
                if (null == DrivingRange.i) {
                    CancelInvoke("InvokeChangeMode");
                    Invoke("InvokeChangeMode", 0.3f);

                } else {
                    CancelInvoke("Hide");
                    Invoke("Hide", 0.3f);
                }
            }

                break;

		case MODE.FieldTraining:
			NewUIManager.I.UISetActive(NewUIManager.eUI.Loading, true);
			VSEBLEManager.I.bIsShotEnable = true;
			buttonIndex = 2;
			if(null == FieldTrainingRange.i)
			{
				CancelInvoke("InvokeChangeMode");
				Invoke("InvokeChangeMode", 0.3f);
			}
			else
			{
				CancelInvoke("HideFT");
				Invoke("HideFT", 0.3f);
			}
  			break;
			
		// Unknown modes only log and hide the menu.
		default:
			Debug.LogError("Error... btnMode()...default:");
            CancelInvoke("Hide");
            Invoke("Hide", 0.3f);
            break;
		}

		if(0 <= buttonIndex && buttonIndex <= 5)
		{
			listModeTouchCount[buttonIndex]++;
		}
		else
		{
			Debug.LogError("Error... buttonIndex index : " + buttonIndex);
		}
	}

    public void btnLogOut(GameObject go) {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Uses UISetActive directly, because ShowUI has no case for PowerOffPopup.
        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, true);
    }

    public void btnStats() {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Called without hideAll, so this menu stays active beneath the result screen; the same
        // holds for the two settings buttons below.
        NewUIManager.I.ShowUI(NewUIManager.eUI.Result);
    }
    public void btnSetting() {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.ShowUI(NewUIManager.eUI.DR_OptionSetting);
    }
    public void btnDeviceSettings() {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.ShowUI(NewUIManager.eUI.DeviceSettings);
    }

    float beginBlcokTime = -9999.0f;

}
