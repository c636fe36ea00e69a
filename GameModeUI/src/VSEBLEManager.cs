using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using sc4_ble;

/// <summary>
/// The game's link to the SC4 launch monitor over BLE: scans, connects, subscribes to the
/// device's notifications, parses its frames with VSEBLEParser and the SC4Pro classes, keeps the
/// last shot's values and hands each shot to HWSensor. Like the sensor, the link is kept across scene
/// loads, one instance.
/// </summary>
public class VSEBLEManager : MonoBehaviour
{
    const string LAST_DEVICE_KEY = "VSEBLEManager.LastDevice";

    // The last shot, as the modes and screens read it.
    public string strShotIndex = "";
    public int nDeiveClub;
    public float fSpeed;
    public float fClubSpeed;
    public float fShotAngle;
    public float fSideAngle;
    public float fBackSpin;
    public float fSpinRate;
    public float fClubPath;

    public bool bIsShotReady;
    public bool bIsShotEnable = true;
    public bool isProcessingShotData;
    public bool bIsConnecting;
    public bool bIsModePage;
    public bool bIsSettingPage;
    public string strConnectedDeviceName = "";

    public bool IsConnected { get { return strConnectedDeviceName.Length > 0; } }

    readonly SC4_BleLib ble = new SC4_BleLib();
    // Frames arrive on the library's thread and are handled in Update, on the main thread.
    readonly Queue<KeyValuePair<string, byte[]>> frames = new Queue<KeyValuePair<string, byte[]>>();
    readonly Dictionary<System.Type, DataInfo> shotParts = new Dictionary<System.Type, DataInfo>();
    int nUnitSetting;

    static VSEBLEManager instance;

    public static VSEBLEManager I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<VSEBLEManager>();
                if (instance == null)
                    instance = new GameObject(typeof(VSEBLEManager).Name).AddComponent<VSEBLEManager>();
            }
            return instance;
        }
    }

    public SC4_BleLib Device { get { return ble; } }

    void Awake()
    {
        // A later scene's copy goes: the link made before stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        ble.Notified += OnNotified;
    }

    void OnDestroy()
    {
        ble.Notified -= OnNotified;
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Scans and connects to the device used last time, or else to the first one found.
    /// </summary>
    public void InitializeSystem()
    {
        if (IsConnected)
            return;
        string[] found = Scan();
        if (found.Length == 0)
            return;
        string last = PlayerPrefs.GetString(LAST_DEVICE_KEY, "");
        ConnectDevice(System.Array.IndexOf(found, last) >= 0 ? last : found[0]);
    }

    /// <summary>
    /// Scans again and lists what was found in the device rows of the connect and settings screens.
    /// </summary>
    public void ForceReScan()
    {
        string[] found = Scan();
        var rowLists = new List<UIScanDeviceItem[]>();
        var connect = FindObjectOfType<UIDeviceConnect>(true);
        if (connect != null) rowLists.Add(connect.deviceItem);
        var settings = FindObjectOfType<UIDeviceSettings>(true);
        if (settings != null) rowLists.Add(settings.deviceItem);
        foreach (var rows in rowLists)
            for (int i = 0; i < rows.Length; i++)
                if (rows[i] != null)
                    rows[i].Init(i < found.Length ? found[i] : "", i < found.Length ? found[i] : "");
        if (connect != null) connect.UpdateScrollLock(found.Length);
        if (settings != null) settings.UpdateScrollLock(found.Length);
    }

    string[] Scan()
    {
        string list = ble.SC4_Scan_Devices();
        return list.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    public void ConnectDevice(string deviceName)
    {
        if (bIsConnecting)
            return;
        bIsConnecting = true;
        StartCoroutine(Connect(deviceName));
    }

    // A radio link takes time: the connection is opened now and finished on a later frame, so the
    // caller's own lines still run against the screen it was started from.
    IEnumerator Connect(string deviceName)
    {
        string result = ble.SC4_Connect_Device(deviceName);
        yield return null;
        if (result.StartsWith("OK"))
        {
            ble.SC4_GetServiceList();
            result = ble.SC4_Subscribe_Characteristics(deviceName, SC4PROConstant.UUID_RX_FULL);
            ble.SC4_Subscribe_Characteristics(deviceName, SC4PROConstant.BATTERY_LEVEL_CHARACTERISTIC_UUID);
        }
        bIsConnecting = false;
        if (!result.StartsWith("OK"))
        {
            Debug.LogWarning("VSEBLEManager : connect " + deviceName + " failed : " + result);
            yield break;
        }
        strConnectedDeviceName = deviceName;
        PlayerPrefs.SetString(LAST_DEVICE_KEY, deviceName);
        // Connected: the connect popup has done its part.
        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceConnect, false);
        var settings = FindObjectOfType<UIDeviceSettings>(true);
        if (settings != null)
            settings.OnConnectionSuccess(deviceName);
    }

    public void DisconnectFromSettings()
    {
        ble.SC4_Disconnect_Device();
        strConnectedDeviceName = "";
        bIsShotReady = false;
        isProcessingShotData = false;
        shotParts.Clear();
        ForceReScan();
    }

    public void SetClubDevice(int club)
    {
        nDeiveClub = club;
        SendSetting();
    }

    public void SetDeviceUnitSetting(int unit)
    {
        nUnitSetting = unit;
        SendSetting();
    }

    void SendSetting()
    {
        if (!IsConnected)
            return;
        var info = new SC4ProDeviceSettingDataInfo();
        info.setFlag = SC4PROConstant.Setting_1_Flag_Club;
        info.club = (uint)nDeiveClub;
        // km/h has no unit code (-1): the frame then goes without the unit.
        if (nUnitSetting >= 0)
        {
            info.setFlag |= SC4PROConstant.Setting_1_Flag_Unit;
            info.unit = (uint)nUnitSetting;
        }
        var setting = new SC4ProDeviceSetting(SC4PROConstant.BLECMD_DeviceSetting);
        setting.SetData(info);
        byte[] frame;
        if (setting.ComposeMessage(SC4PROConstant.BLECMD_DeviceSetting, out frame))
            ble.SC4_WriteCommand(System.BitConverter.ToString(frame).Replace('-', ' '));
    }

    void OnNotified(string characteristic, byte[] frame)
    {
        lock (frames)
            frames.Enqueue(new KeyValuePair<string, byte[]>(characteristic, frame));
    }

    void Update()
    {
        while (true)
        {
            KeyValuePair<string, byte[]> frame;
            lock (frames)
            {
                if (frames.Count == 0)
                    return;
                frame = frames.Dequeue();
            }
            HandleFrame(frame.Key, frame.Value);
        }
    }

    void HandleFrame(string characteristic, byte[] payload)
    {
        // The battery service reports the level in percent, one byte.
        if (string.Equals(characteristic, SC4PROConstant.BATTERY_LEVEL_CHARACTERISTIC_UUID, System.StringComparison.OrdinalIgnoreCase))
        {
            NewUIManager.I.ShowUI(NewUIManager.eUI.DeviceBattery);
            NewUIBattery.I.ShowBatter(payload.Length > 0 ? payload[0] : 0);
            return;
        }
        ParserBase parser = VSEBLEParser.Create(characteristic, payload);
        if (parser == null || !parser.Parse(payload))
            return;
        object data;
        parser.GetData(out data);

        if (data is SC4ProShotReadyAckDataInfo)
        {
            bIsShotReady = ((SC4ProShotReadyAckDataInfo)data).result == 0;
            return;
        }
        if (data is SC4ProShotDataInfo || data is SC4ProShot_1_DataInfo)
        {
            // A shot comes in parts; the first one starts a new shot.
            if (data is SC4ProShotDataInfo || !isProcessingShotData)
                shotParts.Clear();
            isProcessingShotData = true;
        }
        if (!isProcessingShotData || !(data is DataInfo))
            return;
        shotParts[data.GetType()] = (DataInfo)data;
        if (data is SC4ProShot_6_DataInfo)
            EndShot();
    }

    T Part<T>() where T : DataInfo, new()
    {
        DataInfo part;
        return shotParts.TryGetValue(typeof(T), out part) ? (T)part : new T();
    }

    // The last part has come: the values are kept and the shot goes to the sensor.
    void EndShot()
    {
        var p1 = Part<SC4ProShot_1_DataInfo>();
        var p2 = Part<SC4ProShot_2_DataInfo>();
        var p3 = Part<SC4ProShot_3_DataInfo>();
        var p4 = Part<SC4ProShot_4_DataInfo>();
        var p5 = Part<SC4ProShot_5_DataInfo>();
        shotParts.Clear();

        // The device's shot time (its year in two digits), which the saved shot keeps as its date and key.
        strShotIndex = string.Format("{1:D2}/{2:D2}/{0:D4} {3:D2}:{4:D2}:{5:D2}", p1.shotTime_year < 100 ? 2000 + p1.shotTime_year : p1.shotTime_year,
            p1.shotTime_month, p1.shotTime_day, p1.shotTime_hour, p1.shotTime_min, p1.shotTime_sec);
        nDeiveClub = (int)p1.club;
        fSpeed = p2.ballSpeed;
        fClubSpeed = p3.clubSpeed;
        fShotAngle = p3.launchAngle;
        fSideAngle = p5.launchDirection;
        fSpinRate = p4.totalSpin;
        // The spin axis tilt splits the total spin into back spin and side spin.
        float tilt = p5.tilt * Mathf.Deg2Rad;
        fBackSpin = p4.totalSpin * Mathf.Cos(tilt);
        float sideSpin = p4.totalSpin * Mathf.Sin(tilt);
        fClubPath = 0f;
        bIsShotReady = false;

        if (bIsShotEnable && HWSensor.Instance != null)
            HWSensor.Instance.OnShotDataAvailable(nDeiveClub, fSpeed, fShotAngle, fSideAngle, fBackSpin, sideSpin,
                p2.temperature, p2.pressure, p3.carry, p4.apex, 1, false, fSpinRate);
        isProcessingShotData = false;
    }
}
