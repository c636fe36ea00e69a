/*
 * Status panel showing the sensor's BLE link state. While enabled, it polls VSEBLEManager every
 * half second and swaps the network icon between an available and a problem sprite.
 */
using UnityEngine;

public class NewUIStatusDashboard : MonoBehaviour
{
    protected static NewUIStatusDashboard instance;

    public UISprite sprSensorNetwork;

    public UILabel lblVersion;

    /// <summary>
    /// Registers as StatusDR first, then deactivates itself, so it starts hidden with the manager
    /// already holding its reference.
    /// </summary>
    void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.StatusDR;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.StatusDR, gameObject);
        
        // 강제로 먼저 추가해줌
        gameObject.SetActive(false);

    }
    void Start()
    {
    }
    void OnEnable()
    {
        // Cancelling first keeps a second repeat from running alongside one already scheduled; the
        // first poll then runs at once.
        CancelInvoke("UpdateStatus");

        InvokeRepeating("UpdateStatus", 0f, 0.5f);
    }
    void OnDisable()
    {
        // Polling only runs while the panel is enabled.
        CancelInvoke("UpdateStatus");
    }

    public void UpdateStatus()
    {
        // Sensor BLE Network V5에서 V6으로 변경
        if (VSEBLEManager.I.IsConnected)
        {
            sprSensorNetwork.spriteName = "icoAvailable";
        }
        else
        {
            sprSensorNetwork.spriteName = "icoProblem";
        }
    }

    public void OnBtnBack()
    {
        NewUIManager.I.UISetActive(NewUIManager.eUI.StatusDR, false);
    }

    //================================================================================

    protected static NewUIStatusDashboard GetInstance()
    {
        // Unlike UIDeviceConnect, this search skips inactive objects.
        if (instance == null)
        {
            instance = FindObjectOfType<NewUIStatusDashboard>();

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIStatusDashboard).Name)
                    .AddComponent<NewUIStatusDashboard>();
            }
        }

        return instance;
    }

    public static NewUIStatusDashboard I
    {
        get
        {
            return NewUIStatusDashboard.GetInstance();
        }
    }
}
