/*
 * Settings screen for the BLE sensor and its firmware. On enable it mirrors VSEBLEManager's
 * connection state: either the connected name with a disconnect button, or 'Disconnected' with a
 * refresh button and a fresh scan. It keeps VSEBLEManager.I.bIsSettingPage raised while enabled.
 * The firmware flow swaps the device-info view for a progress view in BtnUpdate, and
 * UpdateProgressText and OnUpdateFinished are public so the progress text and the final swap back
 * can be driven from outside.
 */
using UnityEngine;

public class UIDeviceSettings : MonoBehaviour
{
    protected static UIDeviceSettings instance;

    [SerializeField] public UIScanDeviceItem[] deviceItem = new UIScanDeviceItem[10];

    [Header("화면 UI")]
    public UILabel lbConDeviceName;             // 연결된 장치이름을 출력
    public GameObject objDisconnectBTN;
    public GameObject objReFreshBTN;

    [Header("펌웨어 업데이트 UI")]
    public GameObject objDeviceInfo;            // 펌웨어 진행전에 보여줄 UI
    public GameObject objFirmwareUpdate;        // 펌웨어 진행중에 보여줄 UI
    public UILabel lbMSG;                       // 펌웨어 진행중에 알림창 출력
    public GameObject objBTN;                   // OK버튼 Update버튼

    public UIScrollView scrollView;

    void Awake()
    {
        instance = this;
        NewUIManager.I.ui = NewUIManager.eUI.DeviceSettings;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.DeviceSettings, gameObject);

        for (int i=0; i<deviceItem.Length; i++)
        {
            deviceItem[i].Init("","");
        }
        
        // Hidden only after registration, so the manager already knows the object it is hiding.
        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceSettings, false);
    }
    void Start()
    {
    }
    void OnEnable()
    {
        // Raised for as long as the page is shown and lowered in OnDisable.
        VSEBLEManager.I.bIsSettingPage = true;

        if (VSEBLEManager.I.IsConnected)
        {
            // Connected: show the device name and empty the scan rows, since no scan results
            // apply.
            lbConDeviceName.text = VSEBLEManager.I.strConnectedDeviceName;

            // 스캔기기 어레이 0으로..
            for (int i = 0; i < deviceItem.Length; i++)
            {
                deviceItem[i].Init("", "");
            }
            UpdateScrollLock(0);

            // 연결된 경우 재검색 버튼 숨기기/보이기 변경
            if (objDisconnectBTN != null) objDisconnectBTN.SetActive(true);
            if (objReFreshBTN != null) objReFreshBTN.SetActive(false);
        }
        else
        {
            lbConDeviceName.text = "Disconnected";

            if (objDisconnectBTN != null) objDisconnectBTN.SetActive(false);
            if (objReFreshBTN != null) objReFreshBTN.SetActive(true);

            // Not connected: empty rows, and a rescan starts immediately on entering the page.
            UpdateScrollLock(0);
            VSEBLEManager.I.ForceReScan();
        }

        // Each opening resets the firmware area to its idle view with the buttons shown.
        objDeviceInfo.SetActive(true);
        objFirmwareUpdate.SetActive(false);
        objBTN.SetActive(true);
    }
    void OnDisable()
    {
        VSEBLEManager.I.bIsSettingPage = false;
    }

    /// <summary>
    /// Switches the screen to the connected state without waiting for a re-enable. It shows the
    /// name, empties and hides the scan rows, and swaps the refresh button for disconnect.
    /// </summary>
    public void OnConnectionSuccess(string deviceName)
    {
        // UI를 "연결된 상태"로 변경
        lbConDeviceName.text = deviceName;

        // 리스트 비우기
        for (int i = 0; i < deviceItem.Length; i++)
        {
            deviceItem[i].Init("", "");
        }

        UpdateScrollLock(0);

        if (objDisconnectBTN != null) objDisconnectBTN.SetActive(true);
        if (objReFreshBTN != null) objReFreshBTN.SetActive(false);
    }


    //================================================================================
    public void btnReFresh()
    {
        // 연결이 안되어 있을 때만 스캔
        if (!VSEBLEManager.I.IsConnected)
        {
            // 스캔기기 어레이 0으로..
            for (int i = 0; i < deviceItem.Length; i++)
            {
                deviceItem[i].Init("", "");
            }
            UpdateScrollLock(0);

            VSEBLEManager.I.ForceReScan();
        }
        else
        {
            Debug.Log("DEV BLE : 이미 장치가 연결되어 있어 스캔하지 않습니다.");
        }
    }

    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceSettings, false);
    }

    /// <summary>
    /// Only asks the BLE manager to disconnect; the labels and buttons on this screen are not
    /// changed here.
    /// </summary>
    public void BtnDisconnect()
    {
        // 설정 화면용 유틸 함수 호출
        VSEBLEManager.I.DisconnectFromSettings();

    }

    public void btnShotDown()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, true);
    }

    /// <summary>
    /// 펌웨어 업데이트 버튼 클릭 시 호출됨
    /// </summary>
    public void BtnUpdate()
    {
        // 펌웨어 업데이트 시작 로그
        Debug.Log("DEV FW : [F12 버튼 클릭] 펌웨어 업데이트를 진행합니다.");

        // UI 초기 상태 설정
        objDeviceInfo.SetActive(false);
        objFirmwareUpdate.SetActive(true);
        // The OK and Update buttons stay hidden until OnUpdateFinished.
        objBTN.SetActive(false);

        // 업데이트 매니저 시작
        VSEFirmwareManager.I.StartFullUpdateSequence();
    }

    public void UpdateProgressText(string msg)
    {
        // Without a label the message is dropped.
        if (lbMSG != null) lbMSG.text = msg;
    }

    /// <summary>
    /// Restores the three objects BtnUpdate changed.
    /// </summary>
    public void OnUpdateFinished()
    {
        objFirmwareUpdate.SetActive(false);
        objDeviceInfo.SetActive(true);
        objBTN.SetActive(true);
    }

    // ScrollView에 스크롤을 넣어줄 경우 발생하는 버그가 있어서
    // 스크롤을 넣어주는 조건을 수정한다

    // Item 3개 넘어가면 스크롤이 작동
    public void UpdateScrollLock(int itemCount)
    {
        // Same rule as UIDeviceConnect: 3 or fewer rows reset and disable the view, and from 4
        // rows on it scrolls vertically.
        if (scrollView != null)
        {
            scrollView.ResetPosition();

            // 3개 이하면 스크롤 잠금, 4개 이상이면 스크롤 해제
            if (itemCount <= 3)
            {
                scrollView.enabled = false;
            }
            else
            {
                scrollView.enabled = true;
                scrollView.movement = UIScrollView.Movement.Vertical; // 또는 Free
            }
        }
    }

    //================================================================================

    protected static UIDeviceSettings GetInstance()
    {
        // Normally already set by Awake; this search only finds active objects.
        if (instance == null)
        {
            instance = FindObjectOfType<UIDeviceSettings>();

            if (instance == null)
            {
                instance = new GameObject(typeof(UIDeviceSettings).Name)
                    .AddComponent<UIDeviceSettings>();
            }
        }

        return instance;
    }

    public static UIDeviceSettings I
    {
        get
        {
            return UIDeviceSettings.GetInstance();
        }
    }
}
