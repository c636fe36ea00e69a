/*
 * Runs the driving-range options screen for the distance unit (meter or yard) and the speed unit.
 * Static properties keep these values in UiOptionDR's static fields. Init reloads saved units from
 * VSE_Setting, repaints both button rows, pushes the units to UtilUnit, EnvironInfo and event
 * listeners, saves them, hides the minimap and blocks shots. Hide, btnOK and btnBack restore the
 * round's HUD by game mode and allow shots again. A unit button parses its object name as the enum
 * value, applies and saves it, then sends a combined unit code to the connected device. While
 * enabled, the status icon refreshes twice a second and Update rewrites the device label when the
 * connection changes.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class NewUIOptionDR : MonoBehaviour
{
    /// <summary>
    /// Button i stands for MeterYard value i; index 0 uses left-end sprites, all later ones
    /// right-end sprites.
    /// </summary>
    public List<UIButton> listBtnLenght = new List<UIButton>();

    public List<UIButton> listBtnSpeed = new List<UIButton>();

    protected static NewUIOptionDR instance = null;
    public static NewUIOptionDR I { get { return GetInstance(); } }    
    protected static NewUIOptionDR GetInstance()
    {
        if( instance == null )
        {
            instance = GameObject.FindObjectOfType<NewUIOptionDR>();
            if( instance == null )
            {
                instance = new GameObject(typeof(NewUIOptionDR).Name).AddComponent<NewUIOptionDR>();
            }
        }
        return instance;
    }


    //단위 .. 야드..킬로..
    // One unit for both option screens: the game reads the old screen's (UiOptionDR.Meter_Yard).
    private static MeterYard sMeterYard { get { return (MeterYard)UiOptionDR.Meter_Yard; } set { UiOptionDR.Meter_Yard = (UiOptionDR.MeterYard)value; } }
    /// <summary>
    /// The setter stores the value, logs it and pushes it to UtilUnit and, if present, EnvironInfo;
    /// unlike SetMeterYard it neither repaints buttons, raises MeterYardChange nor saves.
    /// </summary>
    public static MeterYard Meter_Yard
    {
        get { return sMeterYard; }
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
    }
    /// <summary>
    /// Values 0 and 1 match the button object names parsed in onClickLength and the int saved
    /// through VSE_Setting.
    /// </summary>
    public enum MeterYard
    {
        Meter, 
        Yard
    }

    //바람.. mile..(킬달 옵션엔 빠짐...)
    private static SpeedUnit sSpeedUnit { get { return (SpeedUnit)UiOptionDR.Speed_Unit; } set { UiOptionDR.Speed_Unit = (UiOptionDR.SpeedUnit)value; } }
    /// <summary>
    /// The setter stores, logs and pushes only to UtilUnit; no repaint, event or save.
    /// </summary>
    public static SpeedUnit Speed_Unit
    {
        get { return sSpeedUnit; }
        set 
        {
            sSpeedUnit = value;
            EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.Speed_Unit : " + Speed_Unit.ToString());

            UtilUnit.Speed_Unit = (int)sSpeedUnit;
        }
    }
    /// <summary>
    /// Values 0..2 match the speed button names and list indices.
    /// </summary>
    public enum SpeedUnit
    {
        Meter_S, 
        KMeter_H, 
        Mile_H
    }
    
    public UISprite sprStatusProblem;

    UIButton[] buttons;
    /// <summary>
    /// Last connection state Update saw; it starts false, so while disconnected from the start the
    /// label keeps its scene text.
    /// </summary>
    bool bIsBLECon;
    public UILabel ConDevice;

    private void Awake()
    {
        // Found as I also while hidden (FindObjectOfType finds active screens only).
        instance = this;
        // Marks this as the current UI and registers it under DR_OptionSetting.
        NewUIManager.I.ui = NewUIManager.eUI.DR_OptionSetting;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.DR_OptionSetting, gameObject);
    }

    void Start()
    {
        // Runs Init again after OnEnable has already run it, then shows the screen through the
        // manager.
        Init();

        NewUIManager.I.UISetActive(NewUIManager.eUI.DR_OptionSetting, true);
    }

    /// <summary>
    /// Each enable reloads saved units; CancelInvoke first keeps the status check from repeating
    /// twice.
    /// </summary>
    private void OnEnable()
    {
        Init();

        CancelInvoke("UpdateStatus");
        InvokeRepeating("UpdateStatus", 0f, 0.5f);
    }

    private void OnDisable()
    {
        CancelInvoke("UpdateStatus");        
    }

    public void UpdateStatus()
    {
        if (VSEBLEManager.I.IsConnected)
        {
            sprStatusProblem.spriteName = "icoAvailable";
        }
        else
        {
            sprStatusProblem.spriteName = "icoProblem";
        }
    }

    /// <summary>
    /// Units are read from VSE_Setting and, through SetMeterYard and SetSpeedUnit with their
    /// default save flag, written back with the same values.
    /// </summary>
    public void Init()
    {                
        sSpeedUnit = (SpeedUnit)VSE_Setting.i.vse_data.Speed;
        sMeterYard = (MeterYard)VSE_Setting.i.vse_data.Meter_Yard;

        SetMeterYard();
        SetSpeedUnit();

        GUIManager.Instance.HideUI<UI_Minimap>();
        Ball.SetEnableShot(false);
    }

    /// <summary>
    /// Always shows and repositions the ball point. PRACTICE adds player info and minimap, Accuracy
    /// only the minimap, and any other mode the driving-range minimap and its object. Shots are
    /// allowed again before the screen closes.
    /// </summary>
    public void Hide()
    {
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

        if (RoundInfo.Instance.GameMode == Define.GameMode.PRACTICE)
        {
            GUIManager.Instance.ShowUI<UI_PlayerInfo>();
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.Accuracy)
        {
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else
        {
            GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();
            DrivingRangeMiniMap.i.gameObject.SetActive(true);
        }

        Ball.SetEnableShot(true);
        NewUIManager.I.UISetActive(NewUIManager.eUI.DR_OptionSetting, false);

    }

    public void Reset()
    {
        Init();
    }
    
    /// <summary>
    /// Repaints buttons by index against the stored unit, e.g. Yard (1) leaves button 0 on
    /// UnSelectL and button 1 on SelectR. It then informs EnvironInfo, UtilUnit and MeterYardChange
    /// listeners, and saves only when bSave is true, as ChangeUnit(false) relies on.
    /// </summary>
    void SetMeterYard(bool bSave = true)
    {
        int nlength = (int)sMeterYard;
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.SetMeterYard() : " + nlength.ToString());

        for (int i = 0; i < listBtnLenght.Count; ++i)
        {
            if (i == 0)
            {
                if (i == nlength)
                {
                    listBtnLenght[i].normalSprite = "btnLengthSelectL";
                }
                else
                {
                    listBtnLenght[i].normalSprite = "btnLenghtUnSelectL";
                }
            }
            else
            {
                if (i == nlength)
                {
                    listBtnLenght[i].normalSprite = "btnLengthSelectR";
                }
                else
                {
                    listBtnLenght[i].normalSprite = "btnLenghtUnSelectR";
                }
            }
        }

        if (EnvironInfo.Instance != null)
        {
            EnvironInfo.Instance.SetMeterYard(nlength);
        }
        
        UtilUnit.Meter_Yard = nlength;

        EventManager.Notify(EventEnum.MeterYardChange, nlength);

        if (bSave)
        {
            VSE_Setting.i.SetMeterYard(nlength);
        }
    }
    /// <summary>
    /// Same scheme for speed, e.g. Mile_H (2) gives button 0 UnSelectL, button 1 UnSelectR and
    /// button 2 SelectR. SpeedUnityChange carries no value, so listeners must read the unit
    /// themselves.
    /// </summary>
    void SetSpeedUnit(bool bSave = true)
    {
        int nSpeedUnit = (int)sSpeedUnit;        
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.SetSpeedUnit() : " + nSpeedUnit.ToString());

        for (int i = 0; i < listBtnSpeed.Count; ++i)
        {
            if (i == 0)
            {
                if (i == nSpeedUnit)
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedSelectL";
                }
                else
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedUnSelectL";
                }
            }
            else
            {
                if (i == nSpeedUnit)
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedSelectR";
                }
                else
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedUnSelectR";
                }
            }
        }
        
        UtilUnit.Speed_Unit = nSpeedUnit;
        
        EventManager.Notify(EventEnum.SpeedUnityChange);

        if (bSave)
        {
            VSE_Setting.i.SetSpeed(nSpeedUnit);
        }
    }

    /// <summary>
    /// 옵션 버튼 등으로부터 유닛 (단위) 불러오기
    /// </summary>
    public void ChangeUnit(bool bSave)
    {
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.ChangeUnit()");

        // Distance before speed, each saving only when bSave is true.
        SetMeterYard(bSave);
        SetSpeedUnit(bSave);
    }

    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Hide restores the HUD and closes the screen; btnBack below does the same work inline.
        Hide();        
    }

    public void btnBack()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

        if (RoundInfo.Instance.GameMode == Define.GameMode.PRACTICE)
        {
            GUIManager.Instance.ShowUI<UI_PlayerInfo>();
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.Accuracy)
        {
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else
        {
            GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();
            DrivingRangeMiniMap.i.gameObject.SetActive(true);
        }

        Ball.SetEnableShot(true);
        NewUIManager.I.UISetActive(NewUIManager.eUI.DR_OptionSetting, false);
    }

    /// <summary>
    /// The object name must parse as an int or int.Parse throws. Buttons are painted by name here
    /// and again by index in SetMeterYard, which agree when names are "0" and "1". The minimap is
    /// hidden again after the unit events run.
    /// </summary>
    public void onClickLength(GameObject go)
    {        
        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### onClickLength() go name : " + go.name);
        int nlength = int.Parse( go.name );
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.onClickLength() : " + nlength.ToString());

        for (int i = 0; i < listBtnLenght.Count; ++i)
        {
            if (i == 0)
            {
                if (listBtnLenght[i].gameObject.name == go.name)
                {
                    listBtnLenght[i].normalSprite = "btnLengthSelectL";
                }
                else
                {
                    listBtnLenght[i].normalSprite = "btnLenghtUnSelectL";
                }
            }
            else
            {
                if (listBtnLenght[i].gameObject.name == go.name)
                {
                    listBtnLenght[i].normalSprite = "btnLengthSelectR";
                }
                else
                {
                    listBtnLenght[i].normalSprite = "btnLenghtUnSelectR";
                }
            }
        }

        // Stored before SetMeterYard, which reads the stored unit, and before SendUnitySetting,
        // which reads both units.
        sMeterYard = (MeterYard)nlength;
        SetMeterYard();
        SendUnitySetting();
        
        GUIManager.Instance.HideUI<UI_Minimap>();
    }
    public void onClickSpeed(GameObject go)
    {        
        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### onClickSpeed() go name : " + go.name);
        int nlength = int.Parse( go.name );
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UiOptionDR.onClickSpeed() : " + nlength.ToString());

        for (int i = 0; i < listBtnSpeed.Count; ++i)
        {
            if (i == 0)
            {
                if (listBtnSpeed[i].gameObject.name == go.name)
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedSelectL";
                }
                else
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedUnSelectL";
                }
            }
            else
            {
                if (listBtnSpeed[i].gameObject.name == go.name)
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedSelectR";
                }
                else
                {
                    listBtnSpeed[i].normalSprite = "btnSpeedUnSelectR";
                }
            }
        }

        // Same order as the distance handler: store, apply and save, then inform the device.
        sSpeedUnit = (SpeedUnit)nlength;        
        SetSpeedUnit();        
        SendUnitySetting();        
    }

    /// <summary>
    /// Combines both units into one device code: Yard with Mile_H gives 0, Yard with Meter_S 1,
    /// Meter with Meter_S 2, Meter with Mile_H 3. KMeter_H has no code, so -1 is sent with either
    /// distance unit.
    /// </summary>
    public void SendUnitySetting()
    {
        int nSetting = -1;

        if (sMeterYard == MeterYard.Meter)
        {
            if (sSpeedUnit == SpeedUnit.Meter_S)
            {
                nSetting = 2;
            }
            else if(sSpeedUnit == SpeedUnit.Mile_H)
            {
                nSetting = 3;
            }
        }
        else if(sMeterYard == MeterYard.Yard)
        {
            if (sSpeedUnit == SpeedUnit.Meter_S)
            {
                nSetting = 1;
            }
            else if(sSpeedUnit == SpeedUnit.Mile_H)
            {
                nSetting = 0;
            }
        }

        VSEBLEManager.I.SetDeviceUnitSetting(nSetting);
    }

    public void onClickStatusDashboard()
    {        
        // Raises the status dashboard through the manager; this screen stays as it is here.
        NewUIManager.I.UISetActive(NewUIManager.eUI.StatusDR, true);
    }

    void Update()
    {
        // Keeps the ball point hidden each frame while this screen runs; Hide and btnBack show it
        // again on leaving.
        if( GUIManager.Instance.IsShow<UI_Ball_Point>() )
        {
            GUIManager.Instance.HideUI<UI_Ball_Point>();
        }

        // Rewrites the label only when the connection state flips, not every frame.
        if (bIsBLECon != VSEBLEManager.I.IsConnected)
        {
            bIsBLECon = VSEBLEManager.I.IsConnected;

            if (bIsBLECon)
            {
                ConDevice.text = VSEBLEManager.I.strConnectedDeviceName;
            }
            else
            {
                ConDevice.text = "No devices connected";
            }
        }
    }

    public void btnDeviceSettings()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Opens device settings through the manager; this screen's own state is left as it is.
        NewUIManager.I.ShowUI(NewUIManager.eUI.DeviceSettings, false);
    }
}
