/*
 * Shows a device battery-level popup that registers itself with NewUIManager on Awake, starts
 * hidden, and closes itself five seconds after each time it becomes enabled.
 */
using UnityEngine;

public class NewUIBattery : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by GetInstance, which searches the scene first and creates a new GameObject
    /// with this component only when none is found.
    /// </summary>
    protected static NewUIBattery instance = null;
    public static NewUIBattery I
    {
        get { return GetInstance(); }
    }

    public UILabel lbMSG;

    protected static NewUIBattery GetInstance()
    {
        if(instance == null)
        {
            instance = FindObjectOfType<NewUIBattery>();

            if(instance == null)
            {
                instance = new GameObject(typeof(NewUIBattery).Name).AddComponent<NewUIBattery>();
            }
        }
        return instance;
    }

    void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.DeviceBattery;

        NewUIManager.I.AddUIDic(NewUIManager.eUI.DeviceBattery, gameObject);
        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceBattery, false);
    }

    void OnEnable()
    {
        Debug.LogWarning($"DEV BLE BT : Popup Open");

        // Close is looked up by name, so renaming that method stops the timed close.
        Invoke("Close", 5f);
    }

    public void ShowBatter(int nBatteryLevel = 0)
    {
        // For example, 80 shows "Battery Level 80%", and calling with no argument shows "Battery
        // Level 0%".
        lbMSG.text = string.Format("Battery Level {0}%", nBatteryLevel);
    }

    public void Close()
    {
        Debug.LogWarning("DEV BLE BT : Popup Close");
        NewUIManager.I.UISetActive(NewUIManager.eUI.DeviceBattery, false);
    }
}
