/*
 * Collects log lines from direct calls and from the FileLogo event into a queue, and a background
 * MEC coroutine appends them to per-name text files in a VSE_Log folder beside the application's
 * data folder. Producers and the writer share two index-aligned lists guarded by a lock on
 * listBufferFileName, while file appends go through fileLock. On startup the component also
 * schedules a worker-thread sweep that deletes files in that folder older than three days. The
 * writer loop runs until the static bRunning flag is cleared on destroy or quit.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

using System;

using BRAVATIA.Event;

public class LogText : MonoBehaviour
{
    /// <summary>
    /// The last instance whose Awake ran; it survives scene loads.
    /// </summary>
    static public LogText i;

    private string 		filePath;
    public static bool 	bRunning = true;
    private bool 		bCheckDeleteVideoFile = true;

    List<string> listBufferFileName = new List<string>();
    List<string> listBufferWriteString = new List<string>();

    private readonly object fileLock = new object();

    bool bSwitchWriteString	= true;

    private int addCount = 0;

    void Awake()
    {
        i = this;
        DontDestroyOnLoad(gameObject);

        string folderString = Application.dataPath + "/../VSE_Log/";
        // Every file name is appended to this prefix, giving <folder>yyyy_MM_dd_<name>.txt; the
        // date is taken once, in Awake.
        filePath = folderString + DateTime.Now.ToString("yyyy_MM_dd_");

        if (bCheckDeleteVideoFile)
        {
            bCheckDeleteVideoFile = false;

            if (Directory.Exists(folderString) == false)
            {
                Directory.CreateDirectory(folderString);
            }

            DeleteLogFile(2f);
        }

        EventManager.Remove(EventEnum.FileLogo, new ObjectCallback(Event_FileLogo));
        EventManager.Register(EventEnum.FileLogo, new ObjectCallback(Event_FileLogo), false);

        EventManager.Remove(EventEnum.FileLogoReo, new ObjectCallback(Event_FileLogoReo));
        EventManager.Register(EventEnum.FileLogoReo, new ObjectCallback(Event_FileLogoReo), false);

    }

    void Start()
    {
        MEC.Timing.RunCoroutine(MEC_LogWriteString());
    }

    void OnDestroy()
    {
        bRunning = false;

        EventManager.Remove(EventEnum.FileLogo, new ObjectCallback(Event_FileLogo));
        EventManager.Remove(EventEnum.FileLogoReo, new ObjectCallback(Event_FileLogoReo));
    }

    void OnApplicationQuit()
    {
        bRunning = false;
    }


    /// <summary>
    /// Cancels any pending sweep and schedules a new one two seconds later, so repeated calls
    /// within that window produce a single sweep.
    /// </summary>
    public void DeleteLogFile(float invoke_time = 2f)
    {
        Debug.Log("########## LogText::DeleteLogFile() invoke_time : " + invoke_time);
        CancelInvoke("InvokeDeleteLogFiles");
        Invoke("InvokeDeleteLogFiles", 2f);
    }


    public void InvokeDeleteLogFiles()
    {
        MEC.Timing.RunCoroutine(MEC_DeleteLogFiles());
    }


    System.Collections.Generic.IEnumerator<float> MEC_DeleteLogFiles()
    {
        string path = string.Empty;

        // Rebuilds the parent of the data folder by dropping the last '/' segment, e.g.
        // "A/B/App_Data" becomes "A/B/VSE_Log", the same folder Awake uses.
        string[] split = Application.dataPath.Split('/');

        for (int i = 0; i < split.Length - 1; i++)
        {
            path += split[i];
            path += "/";
        }
        path += "VSE_Log";

        // Everything after this yield, including the directory scan and the deletions, runs on a
        // worker thread.
        yield return MEC.Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);


        if (Directory.Exists(path) == true)
        {
            var oneFile = Directory.GetFiles(path);


            int bufferFileCount = 0;
            TimeSpan aa;
            DateTime fileTime;
            DateTime nowTime = DateTime.Now;
            for (int i = 0; i < oneFile.Length; i++)
            {
                fileTime = Directory.GetLastWriteTime(oneFile[i]);

                aa = nowTime.Subtract(fileTime);
                // TimeSpan.Days counts whole days only, so a file written 2 days and 23 hours ago
                // is kept, while one 3 days old is deleted.
                if (aa.Days >= 3)
                {
                    File.Delete(oneFile[i]);
                    ++bufferFileCount;
                }

            }
        }

        yield return 0;
    }

    /// <summary>
    /// Rejects a null or one-character name or contents; otherwise it prefixes the current time,
    /// queues the line for MEC_LogWriteString and optionally echoes it to the Unity console.
    /// </summary>
    public void SetFileLog(string fileName, string contents, bool unityLog = true)
    {

        if (fileName == null || fileName.Length < 2)
        {
            Debug.LogError("Error.... public void AddFileLog() fileName : " + fileName);
            return;
        }
        if (contents == null || contents.Length < 2)
        {
            Debug.LogError("Error.... public void AddFileLog() contents : " + contents);
            return;
        }

        string sendString = DateTime.Now.ToString("HH:mm:ss ") + " : " + fileName + " : " + contents;

        if (unityLog == true)
        {
            Debug.Log(sendString);
        }

        // Both lists are appended together under the same lock, so index i in one always pairs
        // with index i in the other.
        lock (listBufferFileName)
        {
            listBufferFileName.Add(fileName);
            listBufferWriteString.Add(sendString);
            ++addCount;
        }
    }

    /// <summary>
    /// Event form of SetFileLog, expecting the file name in args[0] and the contents in args[1] as
    /// strings; unlike SetFileLog it accepts one-character values and always echoes to the console.
    /// </summary>
    public void Event_FileLogo(object[] args)
    {
        if (args == null || args.Length < 2)
        {
            Debug.LogError("Error.... public void Event_FileLogo(object[] args)...  error...  args....");
            return;
        }

        string fileName = (string)args[0];
        string contents = (string)args[1];

        if (fileName.Length <= 0)
        {
            Debug.LogError("Error.... public void Event_FileLogo(object[] args)...  error...  args[0]....");
            return;
        }
        if (contents.Length <= 0)
        {
            Debug.LogError("Error.... public void Event_FileLogo(object[] args)...  error...  args[1]....");
            return;
        }

        string sendString = DateTime.Now.ToString("HH:mm:ss ") + " : " + fileName + " : " + contents;

        Debug.Log(sendString);

        lock (listBufferFileName)
        {
            listBufferFileName.Add(fileName);
            listBufferWriteString.Add(sendString);
            ++addCount;
        }
    }

    public void Event_FileLogoReo(object[] args)
    {

    }

    System.Collections.Generic.IEnumerator<float> eWriteString1(string fileName, string writeString)
    {
        yield return MEC.Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);
        lock (fileLock)
        {
            File.AppendAllText(filePath + fileName + ".txt", DateTime.Now.ToString("HH:mm:ss ") + writeString + Environment.NewLine);
        }
        yield return 0;
    }

    System.Collections.Generic.IEnumerator<float> eWriteString2(string fileName, string writeString)
    {
        yield return MEC.Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);
        lock (fileLock)
        {
            File.AppendAllText(filePath + fileName + ".txt", DateTime.Now.ToString("HH:mm:ss ") + writeString + Environment.NewLine);
        }
        yield return 0;
    }

    /// <summary>
    /// Writes at once instead of through the queue, alternating between two identical coroutines;
    /// each stamps the time when it reaches the worker thread.
    /// </summary>
    public void WriteString(string fileName, string writeString)
    {

        if (bSwitchWriteString)
        {
            bSwitchWriteString = !bSwitchWriteString;
            MEC.Timing.RunCoroutine(eWriteString1(fileName, writeString));
        }
        else
        {
            bSwitchWriteString = !bSwitchWriteString;
            MEC.Timing.RunCoroutine(eWriteString2(fileName, writeString));
        }
    }

    /// <summary>
    /// Each pass takes a snapshot of the count, writes that many entries, then removes exactly that
    /// many from the front, so lines queued during the pass stay for the next one.
    /// </summary>
    System.Collections.Generic.IEnumerator<float> MEC_LogWriteString()
    {
        yield return MEC.Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);


        while (bRunning)
        {
            int count;
            lock (listBufferFileName)
            {
                count = listBufferFileName.Count;
            }

            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    string bufferName;
                    string bufferText;
                    lock (listBufferFileName)
                    {
                        bufferName = listBufferFileName[i];
                        bufferText = listBufferWriteString[i];
                    }
                    lock (fileLock)
                    {
                        File.AppendAllText(filePath + bufferName + ".txt", bufferText + Environment.NewLine);
                    }
                }

                lock (listBufferFileName)
                {
                    listBufferFileName.RemoveRange(0, count);
                    listBufferWriteString.RemoveRange(0, count);
                }
            }

            yield return float.NegativeInfinity;
        }

        yield return 0;
    }


}
