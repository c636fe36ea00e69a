using UnityEngine;

public class UIDeviceConnect : MonoBehaviour
{
    protected static UIDeviceConnect instance;

    /// <summary>
    /// Every slot must be set in the inspector, since Awake and btnReScan call Init on each one.
    /// </summary>
    [SerializeField] public UIScanDeviceItem[] deviceItem = new UIScanDeviceItem[10];
    public UILabel lbMSG;
    public UIScrollView scrollView;

    public GameObject objReScanBTN;
    public GameObject objReFreshBTN;

    void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.DeviceConnect;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.DeviceConnect, gameObject);

        // Init with an empty ID hides the row, so the popup starts with no visible devices.
        for (int i = 0; i < deviceItem.Length; i++)
        {
            deviceItem[i].Init("", "");
        }

        UpdateScrollLock(0);

    }
    void Start()
    {
    }
    void OnEnable()
    {
        // Cleared back to None in OnDisable.
        NewUIManager.I.eNowUIState = NewUIManager.eUI.DeviceConnect;

        if (objReFreshBTN != null) objReFreshBTN.SetActive(false);
    }
    void OnDisable()
    {
        NewUIManager.I.eNowUIState = NewUIManager.eUI.None;
    }

    //================================================================================
    public void TempSkipConnect()
    {
    }
    public void btnShotDown()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, true);
    }
    /// <summary>
    /// Blanks and hides every row and locks scrolling before asking the BLE manager to scan again.
    /// </summary>
    public void btnReScan()
    {
        for (int i = 0; i < deviceItem.Length; i++)
        {
            deviceItem[i].Init("", "");
        }

        UpdateScrollLock(0);
        // 강제로 다시스캔
        VSEBLEManager.I.ForceReScan();
    }

    // ScrollView에 스크롤을 넣어줄 경우 발생하는 버그가 있어서
    // 스크롤을 넣어주는 조건을 수정한다

    // Item 3개 넘어가면 스크롤이 작동
    public void UpdateScrollLock(int itemCount)
    {
        // ResetPosition runs first, so a view that is locked again is not left scrolled part-way.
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

    protected static UIDeviceConnect GetInstance()
    {
        if (instance == null)
        {
            // Hidden too: a row of the settings screen clears this popup's rows while it is hidden.
            instance = FindObjectOfType<UIDeviceConnect>(true);

            if (instance == null)
            {
                instance = new GameObject(typeof(UIDeviceConnect).Name)
                    .AddComponent<UIDeviceConnect>();
            }
        }

        return instance;
    }

    public static UIDeviceConnect I
    {
        get
        {
            return UIDeviceConnect.GetInstance();
        }
    }
}
