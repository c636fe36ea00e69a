/*
 * Firmware-update screen that registers with NewUIManager, starts hidden, and keeps NewUIManager's
 * eNowUIState pinned to DeviceUpdate while it is active. Its update button starts the full
 * sequence in VSEFirmwareManager and hides itself until the screen is enabled again; a second
 * button opens the power-off popup.
 */
using UnityEngine;

public class NewUIDeviceUpdate : MonoBehaviour
{
    protected static NewUIDeviceUpdate instance = null;
    public static NewUIDeviceUpdate I
    {
        get { return GetInstance(); }
    }

    public UILabel lbMSG;

    public GameObject objBTN;

    protected static NewUIDeviceUpdate GetInstance()
    {
        if(instance == null)
        {
            instance = FindObjectOfType<NewUIDeviceUpdate>();

            if(instance == null)
            {
                instance = new GameObject(typeof(NewUIDeviceUpdate).Name).AddComponent<NewUIDeviceUpdate>();
            }
        }
        return instance;
    }

    void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.DeviceUpdate;

        NewUIManager.I.AddUIDic(NewUIManager.eUI.DeviceUpdate, gameObject);
        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceUpdate, false);
    }
    
    private void OnEnable() {
        NewUIManager.I.eNowUIState = NewUIManager.eUI.DeviceUpdate;
        // Each enable brings back the update button that BtnUpdate hid.
        objBTN.SetActive(true);
    }

    public void BtnUpdate()
    {
        Debug.Log("DEV FW : [F12 버튼 클릭] 펌웨어 업데이트를 진행합니다.");

        objBTN.SetActive(false); // 버튼 숨기기

        VSEFirmwareManager.I.StartFullUpdateSequence();
    }

    public void btnShotDown()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.UISetActive(NewUIManager.eUI.PowerOffPopup, true);
    }

    void Update()
    {
        // Reasserted every frame, so any other code that changes eNowUIState while this screen is
        // active is overridden on the next Update.
        if(NewUIManager.I.eNowUIState != NewUIManager.eUI.DeviceUpdate)
        {
            NewUIManager.I.eNowUIState = NewUIManager.eUI.DeviceUpdate;
        }
    }
}
