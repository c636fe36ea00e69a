using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Updates the connected launch monitor's firmware over BLE: puts the device in DFU mode, sends
/// the init packet (.dat) and image (.bin) found in StreamingAssets/Firmware, waits until the
/// device is done and reports progress to the device screens. Also called TELDANOFirmwareManager.
/// </summary>
public class VSEFirmwareManager : MonoBehaviour
{
    // The DFU command frame, as the background updater sends it.
    const string DFU_CMD = "53 75 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 45 F3";

    public bool bIsUpdating { get; private set; }

    static VSEFirmwareManager instance;

    public static VSEFirmwareManager I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<VSEFirmwareManager>();
                if (instance == null)
                    instance = new GameObject(typeof(VSEFirmwareManager).Name).AddComponent<VSEFirmwareManager>();
            }
            return instance;
        }
    }

    public void StartFullUpdateSequence()
    {
        if (bIsUpdating)
            return;
        StartCoroutine(UpdateSequence());
    }

    IEnumerator UpdateSequence()
    {
        bIsUpdating = true;
        string result = Run();
        if (result == null)
        {
            Report("Updating firmware...");
            while (VSEBLEManager.I.Device.gDFUMode == 1)
                yield return new WaitForSecondsRealtime(0.5f);
            result = "Firmware update completed.";
        }
        Report(result);
        bIsUpdating = false;
        var settings = FindObjectOfType<UIDeviceSettings>(true);
        if (settings != null)
            settings.OnUpdateFinished();
    }

    // Starts the upload; returns null when it runs, else the reason it did not start.
    string Run()
    {
        if (!VSEBLEManager.I.IsConnected)
            return "No device connected.";
        string dir = Application.streamingAssetsPath + "/Firmware";
        string[] dats = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.dat") : new string[0];
        string[] bins = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.bin") : new string[0];
        if (dats.Length == 0 || bins.Length == 0)
            return "No firmware files.";
        var ble = VSEBLEManager.I.Device;
        string write = ble.SC4_WriteCommand(DFU_CMD);
        if (!write.StartsWith("OK"))
            return "Firmware update failed : " + write;
        try
        {
            string dfu = ble.SC4_DFU1(dats[0], bins[0], DFU_CMD);
            return dfu.StartsWith("OK") ? null : "Firmware update failed : " + dfu;
        }
        catch (System.Exception e)
        {
            return "Firmware update failed : " + e.Message;
        }
    }

    void Report(string msg)
    {
        Debug.Log("VSEFirmwareManager : " + msg);
        var settings = FindObjectOfType<UIDeviceSettings>(true);
        if (settings != null)
            settings.UpdateProgressText(msg);
    }
}
