/*
 * Runs the whole update as one coroutine, so each wait (the server reply, both downloads, the
 * updater process) is yielded and the game keeps rendering. A single result string carries the
 * outcome: it stays null while every stage succeeds, each later stage runs only while it is still
 * null, and the first failure text is what the screens show at the end. The device name is read
 * before any disconnect so that the updater and the reconnect both use it. bIsUpdating brackets
 * the run, so a second start request during an update is ignored.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;

/// <summary>
/// Updates the connected launch monitor's firmware: asks the server for the model's firmware record
/// (DeviceFirmware), downloads its image (.bin) and init packet (.dat, beside the image), hands the
/// device over to the background updater program (BLEBackgroundUpdater.exe beside the game, started
/// with the device name and the two files), and reports how it ended on the device screens from its
/// exit code, then connects the device again. Also called TELDANOFirmwareManager.
/// </summary>
public class VSEFirmwareManager : MonoBehaviour
{
    const string UPDATER = "BLEBackgroundUpdater.exe";

    public bool bIsUpdating { get; private set; }

    static VSEFirmwareManager instance;

    /// <summary>
    /// Lazy accessor: it finds an existing manager in the scene, or creates one on a new object,
    /// and caches whichever it gets.
    /// </summary>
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
        string device = VSEBLEManager.I.strConnectedDeviceName;
        DeviceFirmware.Data record = null;
        string result = null;
        if (!VSEBLEManager.I.IsConnected)
            result = "No device connected.";
        else
        {
            Report("Checking firmware...");
            bool answered = false;
            var request = new DeviceFirmware(GameInfo.UserToken, SC4PROConstant.NAME);
            // Request returning false means it never sent, so the code does not wait. Otherwise
            // both the success and the error callback set answered, so the WaitUntil ends on
            // either path.
            if (!request.Request(resp => { record = ((MSCBaseResponseData)resp).data as DeviceFirmware.Data; answered = true; },
                err => { result = "Firmware check failed : " + err.statusCode; answered = true; }))
                result = "Firmware check failed : not signed in";
            else
                yield return new WaitUntil(() => answered);
            // A reply without a record, or with an empty URL, still counts as a failure here, so
            // the download stage never runs without a URL.
            if (result == null && (record == null || string.IsNullOrEmpty(record.firmwareUrl)))
                result = "No firmware for " + SC4PROConstant.NAME;
        }

        string dir = Application.temporaryCachePath + "/Firmware";
        string bin = dir + "/app.bin", dat = dir + "/app.dat";
        if (result == null)
        {
            Report("Downloading firmware " + record.firmwareVersion + "...");
            Directory.CreateDirectory(dir);
            // The image and then the init packet are downloaded in that order. The packet's URL is
            // the image's URL with its extension swapped, so ".../x.bin" becomes ".../x.dat". The
            // break leaves the loop on the first failure, so the packet is not fetched when the
            // image fails.
            foreach (var file in new[] { new[] { record.firmwareUrl, bin }, new[] { Path.ChangeExtension(record.firmwareUrl, ".dat"), dat } })
            {
                using (var download = UnityWebRequest.Get(file[0]))
                {
                    // Writes the body straight to the target path, replacing the files of any
                    // earlier run.
                    download.downloadHandler = new DownloadHandlerFile(file[1]);
                    yield return download.SendWebRequest();
                    if (download.result != UnityWebRequest.Result.Success)
                    {
                        result = "Firmware download failed : " + download.error;
                        break;
                    }
                }
            }
        }

        if (result == null)
        {
            // The updater takes the device over: the game lets it go until the update has ended.
            Report("Updating firmware...");
            VSEBLEManager.I.DisconnectFromSettings();
            string updater = Path.Combine(Path.GetDirectoryName(Application.dataPath), UPDATER);
            Process process = null;
            try
            {
                // Each argument is wrapped in quotes so a device name or path containing spaces
                // stays one argument. The order is device, packet, image.
                process = Process.Start(new ProcessStartInfo(updater, "\"" + device + "\" \"" + dat + "\" \"" + bin + "\"") { UseShellExecute = false });
            }
            catch (System.Exception e)
            {
                result = "Firmware update failed : " + e.Message;
            }
            if (process != null)
            {
                // Polls in real time, so the wait continues even when the game's time scale is
                // zero.
                while (!process.HasExited)
                    yield return new WaitForSecondsRealtime(0.5f);
                result = ExitMessage(process.ExitCode);
                process.Dispose();
            }
            // This is reached even when the updater failed to start, so the device released above
            // is always reconnected.
            VSEBLEManager.I.ForceReScan();
            VSEBLEManager.I.ConnectDevice(device);
        }

        Report(result);
        // The flag is cleared only after the final report, so StartFullUpdateSequence ignores
        // calls until here.
        bIsUpdating = false;
        // Passing true includes inactive objects, so hidden screens are still told that the update
        // ended.
        var settings = FindObjectOfType<UIDeviceSettings>(true);
        if (settings != null)
            settings.OnUpdateFinished();
        var screen = FindObjectOfType<NewUIDeviceUpdate>(true);
        if (screen != null)
            screen.objBTN.SetActive(true);
    }

    // The updater's exit codes.
    static string ExitMessage(int code)
    {
        switch (code)
        {
            // Exit codes not listed here, including 1, fall to the default message with the raw
            // code.
            case 0: return "Firmware update completed.";
            case 2: return "Firmware update failed : device not found";
            case 3: return "Firmware update failed : no service found";
            case 4: return "Firmware update failed : the device did not take the firmware";
            default: return "Firmware update failed : updater exit code " + code;
        }
    }

    void Report(string msg)
    {
        Debug.Log("VSEFirmwareManager : " + msg);
        var settings = FindObjectOfType<UIDeviceSettings>(true);
        if (settings != null)
            settings.UpdateProgressText(msg);
        var screen = FindObjectOfType<NewUIDeviceUpdate>(true);
        if (screen != null)
            screen.lbMSG.text = msg;
    }
}
