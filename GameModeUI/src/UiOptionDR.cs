/*
 * Drives an options panel whose paired left/right toggle buttons choose the length unit, the speed
 * unit, secret mode, auto replay and a 2pc or 3pc ball type. The two unit choices live in static
 * fields behind Meter_Yard and Speed_Unit. SetMeterYard and SetSpeedUnit turn those fields into
 * highlighted sprites, push the index to UtilUnit, notify listeners through EventManager and, when
 * asked, save it through VSE_Setting. The other toggles write straight to VSE_Setting. Click
 * handlers parse the clicked GameObject's name as the option index, and Start paints every group
 * from stored state before hiding the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class UiOptionDR : UiRoot
{
    /// <summary>
    /// Static handle set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static UiOptionDR i;
    public UIButton uiBtnOK;
    public UISprite sprStatusProblem;
    private UIButton[] buttons;
    /// <summary>
    /// Secret-mode value captured on each OnEnable; checkChangeMode resyncs it after OK, Back or a
    /// secret-mode click.
    /// </summary>
    private bool bPrevSecretMode;

    public enum MeterYard
    {
        Meter = 0,
        Yard = 1,
    }
    /// <summary>
    /// Static, so the chosen unit is shared by all instances and keeps its value while the panel is
    /// hidden.
    /// </summary>
    private static MeterYard sMeterYard;
    /// <summary>
    /// The setter updates only the shared value, UtilUnit and EnvironInfo when one exists; toggle
    /// sprites are repainted and the value is saved only when SetMeterYard later runs, for example
    /// through ChangeUnit or Init.
    /// </summary>
    public static MeterYard Meter_Yard
    {
        set
        {
            sMeterYard = value;
            EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.Meter_Yard : " + sMeterYard.ToString());
            UtilUnit.Meter_Yard = (int)sMeterYard;
            if (EnvironInfo.Instance != null)
            {
                EnvironInfo.Instance.SetMeterYard((int)sMeterYard);
            }
        }
        get
        {
            return sMeterYard;
        }
    }
    public enum SpeedUnit
    {
        Meter_S = 0,
        KMeter_H = 1,
        Mile_H = 2,
    }
    private static SpeedUnit sSpeedUnit;
    /// <summary>
    /// Unlike Meter_Yard, this setter does not touch EnvironInfo; sprites and the saved setting
    /// change only when SetSpeedUnit later runs.
    /// </summary>
    public static SpeedUnit Speed_Unit
    {
        set
        {
            sSpeedUnit = value;
            EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.Speed_Unit : " + Speed_Unit.ToString());
            UtilUnit.Speed_Unit = (int)sSpeedUnit;
        }
        get
        {
            return sSpeedUnit;
        }
    }

    /// <summary>
    /// ui is assigned before base.Awake runs, so the base class already sees this panel's UI value
    /// during its own Awake.
    /// </summary>
    protected override void Awake()
    {
        ui = UI.DR_OptionSetting;
        base.Awake();
        i = this;
        dicStopMotionUi.Add(this, this.gameObject);
    }

    /// <summary>
    /// Init runs while the object is still active, so every toggle is painted from stored settings
    /// before SetActive(false) leaves the panel hidden.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        Init();

        SetActive(false);
    }

    /// <summary>
    /// Each time the panel is shown, this restores the OK sprite that btnOK switched to its pressed
    /// look, captures the current secret mode and restarts the UpdateStatus poll every 0.5 s;
    /// CancelInvoke first stops a second repeating call from stacking up.
    /// </summary>
    void OnEnable()
    {
        uiBtnOK.normalSprite = "OK2";

        bPrevSecretMode = VSE_Setting.i.GetSecretMode();
        UpdateSecretModeButtonUI(bPrevSecretMode);

        CancelInvoke("UpdateStatus");
        InvokeRepeating("UpdateStatus", 0f, 0.5f);
    }
    void OnDisable()
    {
        CancelInvoke("UpdateStatus");
    }

    /// <summary>
    /// Paints a two-part toggle in which element 0 uses left-edge sprites and every later element
    /// uses right-edge sprites; only the element whose index equals selectButtonIndex gets a Select
    /// sprite, so an out-of-range index such as -1 leaves all of them unselected.
    /// </summary>
    private void UpdateSecreModeButtonUI(int selectButtonIndex)
    {
        for (int A = 0; A < listBtnSecretMode.Count; A++)
        {
            if (A == 0)
            {
                if (A == selectButtonIndex)
                {
                    listBtnSecretMode[A].normalSprite = "btnLengthSelectL";
                }
                else
                {
                    listBtnSecretMode[A].normalSprite = "btnLenghtUnSelectL";
                }
            }
            else
            {
                if (A == selectButtonIndex)
                {
                    listBtnSecretMode[A].normalSprite = "btnLengthSelectR";
                }
                else
                {
                    listBtnSecretMode[A].normalSprite = "btnLenghtUnSelectR";
                }
            }
        }
    }
    private void UpdateSecretModeButtonUI(bool isSecretMode)
    {
        int selectButtonIndex = isSecretMode ? 0 : 1; // 0 : Secret, 1 : Pro
        UpdateSecreModeButtonUI(selectButtonIndex);
    }

    public void UpdateStatus()
    {
    }

    /// <summary>
    /// Repaints all toggles from the stored state.
    /// </summary>
    public override void Init()
    {
        // Passing true makes both unit methods save the current static values back to VSE_Setting
        // and raise their change events, so Init does more than repaint.
        SetMeterYard(true);
        SetSpeedUnit(true);
        UpdateSecretModeButtonUI(VSE_Setting.i.GetSecretMode());
        // Auto replay on lights the left button (index 0), matching onClickAutoReplay, where name
        // 0 stores true.
        bool autoReplay = VSE_Setting.i.GetAutoReplay();
        listBtnAutoReplay[0].normalSprite = autoReplay ? "btnLengthSelectL" : "btnLenghtUnSelectL";
        listBtnAutoReplay[1].normalSprite = autoReplay ? "btnLenghtUnSelectR" : "btnLengthSelectR";

        // backSpinType 0 lights the left (2pc) button and any other value the right one; this only
        // paints and does not set HWSensor.bUseSEM.
        if (VSE_Setting.i.vse_data.backSpinType == 0)
        {
            listBtnBallType[0].normalSprite = "btnBallTypeSelectL";
            listBtnBallType[1].normalSprite = "btnBallTypeUnSelectR";
        }
        else
        {
            listBtnBallType[0].normalSprite = "btnBallTypeUnSelectL";
            listBtnBallType[1].normalSprite = "btnBallTypeSelectR";
        }
    }

    public void Hide()
    {
        SetActive(false);
    }
    /// <summary>
    /// Calls Init again, which also re-saves both unit settings.
    /// </summary>
    public void Reset()
    {
        Init();
    }

    /// <summary>
    /// Rebuilds the length toggle from sMeterYard. With Yard (1), button 0 gets btnLenghtUnSelectL
    /// and button 1 gets btnLengthSelectR. The same index then goes to EnvironInfo if it exists, to
    /// UtilUnit and to listeners through MeterYardChange, and is saved only when bSave is true.
    /// </summary>
    private void SetMeterYard(bool bSave = true)
    {
        int yd_Index = (int)sMeterYard;
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.SetMeterYard() : " + yd_Index.ToString());

        for (int A = 0; A < listBtnLenght.Count; A++)
        {
            if (A == 0)
            {
                if (A == yd_Index)
                {
                    listBtnLenght[A].normalSprite = "btnLengthSelectL";
                }
                else
                {
                    listBtnLenght[A].normalSprite = "btnLenghtUnSelectL";
                }
            }
            else
            {
                if (A == yd_Index)
                {
                    listBtnLenght[A].normalSprite = "btnLengthSelectR";
                }
                else
                {
                    listBtnLenght[A].normalSprite = "btnLenghtUnSelectR";
                }
            }
        }

        if (EnvironInfo.Instance != null)
        {
            EnvironInfo.Instance.SetMeterYard(yd_Index);
        }
        UtilUnit.Meter_Yard = yd_Index;
        EventManager.Notify(EventEnum.MeterYardChange, yd_Index);

        if (bSave)
        {
            VSE_Setting.i.SetMeterYard(yd_Index);
        }
    }
    /// <summary>
    /// Same steps as SetMeterYard for speed. The highlighted button is the one whose list position
    /// equals the index, so Mile_H (2) shows as selected only if listBtnSpeed has a third entry.
    /// SpeedUnityChange carries no payload, unlike MeterYardChange.
    /// </summary>
    private void SetSpeedUnit(bool bSave = true)
    {
        int s_unitIndex = (int)sSpeedUnit;
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.SetSpeedUnit() : " + s_unitIndex.ToString());

        for (int A = 0; A < listBtnSpeed.Count; A++)
        {
            if (A == 0)
            {
                if (A == s_unitIndex)
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedSelectL";
                }
                else
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedUnSelectL";
                }
            }
            else
            {
                if (A == s_unitIndex)
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedSelectR";
                }
                else
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedUnSelectR";
                }
            }
        }

        UtilUnit.Speed_Unit = s_unitIndex;
        EventManager.Notify(EventEnum.SpeedUnityChange);

        if (bSave)
        {
            VSE_Setting.i.SetSpeed(s_unitIndex);
        }
    }

    /// <summary>
    /// Repaints and republishes both units from the current static values; pass false to apply them
    /// without writing to VSE_Setting.
    /// </summary>
    public void ChangeUnit(bool bSave)
    {
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.ChangeUnit()");
        SetMeterYard(bSave);
        SetSpeedUnit(bSave);
    }

    /// <summary>
    /// The OK sprite switches to its pressed look and the panel hides 0.5 s later; CancelInvoke
    /// keeps only one pending Hide when OK is clicked repeatedly.
    /// </summary>
    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        uiBtnOK.normalSprite = "OK_Red2";


        CancelInvoke("Hide");
        Invoke("Hide", 0.5f);

        checkChangeMode();
    }
    /// <summary>
    /// Toggle clicks already saved their settings, so Back does not undo them; it hides the panel
    /// at once instead of after a delay.
    /// </summary>
    public void btnBack()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        
        SetActive(false);

        checkChangeMode();
    }
    /// <summary>
    /// Its only effect is to copy the currently stored secret mode into bPrevSecretMode.
    /// </summary>
    public void checkChangeMode()
    {
        if(bPrevSecretMode != VSE_Setting.i.GetSecretMode())
        {
            bPrevSecretMode = VSE_Setting.i.GetSecretMode();
        }
    }

    public void onClickLength(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### onClickLength() go name : " + go.name);

        // int.Parse throws FormatException on a name that is not an integer, and the cast to
        // MeterYard below does not range-check, so each length button's name must be its list
        // position, 0 or 1.
        int toggleIndex = int.Parse(go.name);

        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.onClickLength() : " + toggleIndex.ToString());

        // SetMeterYard repaints the same buttons by parsed index right after this name-based pass;
        // the two agree only when each button's name equals its position in the list.
        for (int A = 0; A < listBtnLenght.Count; A++)
        {
            if (A == 0)
            {
                if (listBtnLenght[A].gameObject.name == go.name)
                {
                    listBtnLenght[A].normalSprite = "btnLengthSelectL";
                }
                else
                {
                    listBtnLenght[A].normalSprite = "btnLenghtUnSelectL";
                }
            }
            else
            {
                if (listBtnLenght[A].gameObject.name == go.name)
                {
                    listBtnLenght[A].normalSprite = "btnLengthSelectR";
                }
                else
                {
                    listBtnLenght[A].normalSprite = "btnLenghtUnSelectR";
                }
            }
        }
        sMeterYard = (MeterYard)toggleIndex;
        SetMeterYard(true);
    }

    public void onClickSpeed(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### onClickSpeed() go name : " + go.name);

        // Same naming rule as the length buttons: each speed button's name must be its list
        // position and a valid SpeedUnit value.
        int toggleIndex = int.Parse(go.name);

        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.onClickSpeed() : " + toggleIndex.ToString());

        for (int A = 0; A < listBtnSpeed.Count; A++)
        {
            if (A == 0)
            {
                if (listBtnSpeed[A].gameObject.name == go.name)
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedSelectL";
                }
                else
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedUnSelectL";
                }
            }
            else
            {
                if (listBtnSpeed[A].gameObject.name == go.name)
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedSelectR";
                }
                else
                {
                    listBtnSpeed[A].normalSprite = "btnSpeedUnSelectR";
                }
            }
        }
        sSpeedUnit = (SpeedUnit)toggleIndex;
        SetSpeedUnit(true);
    }

    public void onClickScreenAlign(GameObject go)
    {
        // While pro mode is on, the click is ignored entirely, without even the click sound.
        if (VSE_Setting.i.GetProModeOn())
            return;

        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### onClickScreenAlign() go name : " + go.name);

        int screenAlignIndex = int.Parse(go.name);
        // Names 0 to 4 map to move left, small left, reset, small right and move right; any other
        // integer only logs an error.
        switch (screenAlignIndex)
        {
            case 0:
                VSE_Setting.i.ScreenMoveLeft();
                break;
            case 1:
                VSE_Setting.i.ScreenMoveLeftSmall();
                break;
            case 2:
                VSE_Setting.i.ScreenMoveInit();
                break;
            case 3:
                VSE_Setting.i.ScreenMoveRightSmall();
                break;
            case 4:
                VSE_Setting.i.ScreenMoveRight();
                break;
            default:
                Debug.LogError("Error... onClickScreenAlign()...");
                break;
        }
    }

    public void onClickSecretMode(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### onClickSecretMode() go name : " + go.name);
        string clickObjName = go.name;

        int secretModeIndex = int.Parse(go.name);
        // In Course mode with more than one player, the index is forced to 1, so secret mode is
        // turned off whichever button was pressed.
        if(UiModeSelect.i.mode == UiModeSelect.MODE.Course && RoundInfo.Instance!= null && RoundInfo.Instance.TheNumberOfPlayer > 1)
        {
            secretModeIndex = 1;
        }
        // Painted from the possibly overridden index, so the buttons match what gets saved.
        UpdateSecreModeButtonUI(secretModeIndex);
        if (secretModeIndex == 0) // Secret Mode On
        {
            VSE_Setting.i.SetSecretMode(true);
        }
        else // Secret Mode Off
        {
            VSE_Setting.i.SetSecretMode(false);
        }
        checkChangeMode();
    }

    public void onClickAutoReplay(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### onClickAutoReplay() go name : " + go.name);

        // Name 0 means on and any other integer means off. Unlike the unit handlers, the sprites
        // here are painted only by comparing names, so they follow the clicked button.
        int onOffindex = int.Parse(go.name);

        for (int A = 0; A < listBtnAutoReplay.Count; A++)
        {
            if (A == 0)
            {
                if (listBtnAutoReplay[A].gameObject.name == go.name)
                {
                    listBtnAutoReplay[A].normalSprite = "btnLengthSelectL";
                }
                else
                {
                    listBtnAutoReplay[A].normalSprite = "btnLenghtUnSelectL";
                }
            }
            else
            {
                if (listBtnAutoReplay[A].gameObject.name == go.name)
                {
                    listBtnAutoReplay[A].normalSprite = "btnLengthSelectR";
                }
                else
                {
                    listBtnAutoReplay[A].normalSprite = "btnLenghtUnSelectR";
                }
            }
        }

        //있는 그대로 On / OFF 로 저장.
        if (onOffindex == 0)
        {
            VSE_Setting.i.SetAutoReplay(true);
        }
        else
        {
            VSE_Setting.i.SetAutoReplay(false);
        }
    }

    public void onClickBallType_2pc()
    {
        Debug.Log("VSE_Setting.i.vse_data.backSpinType = 0");
        // Sets the sensor flag together with backSpinType and saves all setting data at once;
        // neither ball-type handler takes a GameObject or plays the click sound.
        HWSensor.bUseSEM = false;
        VSE_Setting.i.vse_data.backSpinType = 0;
        VSE_Setting.i.SaveSettingData();

        listBtnBallType[0].normalSprite = "btnBallTypeSelectL";
        listBtnBallType[1].normalSprite = "btnBallTypeUnSelectR";
    }
    public void onClickBallType_3pc()
    {
        Debug.Log("VSE_Setting.i.vse_data.backSpinType = 1");
        // The 3pc counterpart: bUseSEM on and backSpinType 1.
        HWSensor.bUseSEM = true;
        VSE_Setting.i.vse_data.backSpinType = 1;
        VSE_Setting.i.SaveSettingData();

        listBtnBallType[0].normalSprite = "btnBallTypeUnSelectL";
        listBtnBallType[1].normalSprite = "btnBallTypeSelectR";
    }


    public void onClickStatusDashboard()
    {
        UiStatusDashboard.i.Show(true);
    }

    /// <summary>
    /// Each list is indexed by position, with element 0 as the left button. They are initialised
    /// when the object is constructed, so they already exist when Awake and Start run even though
    /// they are declared last.
    /// </summary>
    public List<UIButton> listBtnLenght = new List<UIButton>();
    public List<UIButton> listBtnSpeed = new List<UIButton>();
    public List<UIButton> listBtnSecretMode = new List<UIButton>();
    public List<UIButton> listBtnAutoReplay = new List<UIButton>();
    public List<UIButton> listBtnBallType = new List<UIButton>();
}
