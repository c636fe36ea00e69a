/*
 * Talks to a recording server on the local machine over TCP with newline-terminated text commands.
 * It connects in Start and keeps one asynchronous receive pending at a time, which parses replies
 * into IsServer and the recorded file name. IsServer gates every outgoing command. It becomes true
 * only when a reply contains Server_Connect_Ok, and turns false on socket errors or in
 * Server_Stop. VidRec_Show looks for the reported file in the Movie folder next to the data path
 * and, if it exists, opens the swing-motion UI after a short delay. OnDestroy closes the socket.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SwingMovie : MonoBehaviour
{
    private string movieName;
    public string Ogg_File_Str;
    public string Ogg_File_Str1;
    public bool Moving_Playing_End;
    private bool Moving_Num_Yn;
    public int Ogg_File_Yn;
    private Vector3 MousePosition;
    private FileInfo Ogg_File_Info;
    public AsyncCallback m_pfnCallBack;
    public Socket m_clientSocket;
    public bool IsServer;
    public static bool SwingMotion_Play_Yn;
    [NonSerialized]
    private System.Diagnostics.Process ServerSocket2;

    [DllImport("user32.dll", SetLastError=true)]
    private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    /// <summary>
    /// Set by VidRec_Show to the last server-reported file that existed on disk. It is static, so
    /// it can be read without a reference to this component.
    /// </summary>
    public static string SwingPrevFile { get; private set; }

    public void Init()
    {
    }

    // Use this for initialization
    void Awake()
    {
        // The path ends with a slash, so a file name reported by the server can be appended
        // directly in VidRec_Show.
        m_Movie_Path = Application.dataPath + "/../Movie/";
    }

    // Use this for initialization
    void Start()
    {
        IsServer = false;
        Ogg_File_Str = "";
        Ogg_File_Str1 = "";
        Moving_Playing_End = false;
        Moving_Num_Yn = false;
        Ogg_File_Yn = 0x2;
        try
        {
            // Connect blocks until it succeeds or throws. A refused or failed connection lands in
            // the SocketException handler and leaves IsServer false.
            this.m_clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPAddress address = IPAddress.Parse("127.0.0.1");
            int port = 0x1fa3;
            IPEndPoint remoteEP = new IPEndPoint(address, port);
            this.m_clientSocket.Connect(remoteEP);
            if (this.m_clientSocket.Connected)
            {
                // The receive loop starts before Server_Connect is sent, so the Server_Connect_Ok
                // reply that sets IsServer is read by OnDataReceived.
                this.WaitForData();
                // Each send wraps the socket in a new NetworkStream and StreamWriter. The writer
                // encodes in UTF-8 by default, WriteLine ends the command with a newline, and
                // Flush pushes it out immediately.
                StreamWriter writer = new StreamWriter(new NetworkStream(this.m_clientSocket));
                writer.WriteLine(("Server_Connect").ToString());
                writer.Flush();
            }
            else
            {
                this.IsServer = false;
            }
        }
        catch (SocketException exception)
        {
            Debug.Log("Connection failed, is the VidRec Server Running ? " + exception.Message);
            this.IsServer = false;
        }
    }

    /// <summary>
    /// Begins one receive; OnDataReceived begins the next.
    /// </summary>
    public void WaitForData()
    {
        try
        {
            // The callback delegate is created once and reused by every later BeginReceive.
            if (this.m_pfnCallBack == null)
            {
                this.m_pfnCallBack = new AsyncCallback(this.OnDataReceived);
            }
            // A fresh packet with its own 1024-byte buffer is made for each receive. It is passed
            // as the async state so the callback can find both the socket and the buffer.
            SocketPacket packet = new SocketPacket();
            packet.thisSocket = this.m_clientSocket;
            this.m_clientSocket.BeginReceive(packet.dataBuffer, 0, packet.dataBuffer.Length, SocketFlags.None, this.m_pfnCallBack, packet);
        }
        catch (SocketException exception)
        {
            Debug.Log(exception.Message);
        }
    }

    /// <summary>
    /// Runs as the socket's completion callback, not from a Unity frame method. Each received chunk
    /// is decoded and tested on its own with Contains.
    /// </summary>
    public void OnDataReceived(IAsyncResult asyn)
    {
        try
        {
            string[] strArray;
            string[] strArray2;
            SocketPacket packet = (SocketPacket) asyn.AsyncState;
            // EndReceive returns the number of bytes read, and only that many bytes of the buffer
            // are decoded.
            string str = Encoding.UTF8.GetString(packet.dataBuffer, 0, packet.thisSocket.EndReceive(asyn));
            this.Server_Msg = str;
            if (this.Server_Msg.Contains("Server_Connect_Ok"))
            {
                Debug.Log("Server_Connect_Ok");
                this.IsServer = true;
            }
            if (this.IsServer && this.Server_Msg.Contains("VidRec_File"))
            {
                // For a reply "VidRec_File:swing01.ogg", Ogg_File_Str becomes "swing01.ogg" and
                // Ogg_File_Str1 becomes "swing01.flv". The second value keeps the text before the
                // first dot.
                strArray = this.Server_Msg.Split(new char[] { ':' });
                this.Ogg_File_Str = strArray[1];
                strArray2 = this.Ogg_File_Str.Split(new char[] { '.' });
                this.Ogg_File_Str1 = strArray2[0] + ".flv";
                Debug.Log("VidRec_File : " + this.Ogg_File_Str);
                this.IsServer = true;
            }
            if (this.IsServer && this.Server_Msg.Contains("VidRec_Stops"))
            {
                // Clearing the name makes IsRecordedVid return false.
                this.Ogg_File_Str = "";
                this.Ogg_File_Yn = 0;
                this.IsServer = true;
            }
            // The next receive is queued only after a chunk is handled. Either exception handler
            // ends the loop.
            this.WaitForData();
        }
        catch (ObjectDisposedException)
        {
            Debug.Log("OnDataReceived : Server Socket has been Closed");
            this.IsServer = false;
        }
        catch (SocketException exception)
        {
            Debug.Log(exception.Message + " : Server_Stop");
            this.IsServer = false;
        }
    }

    void OnApplicationQuit()
    {
    }

    void OnDestroy()
    {
        this.Server_Stop();
    }

    public void Server_Stop()
    {
        try
        {
            // Nulling the socket makes later calls do nothing. Any exception from Close is
            // swallowed.
            if (this.m_clientSocket != null)
            {
                this.m_clientSocket.Close();
                this.m_clientSocket = null;
                this.IsServer = false;
            }
        }
        catch
        {
        }
    }

    public void VidRec_Start()
    {
        // Resets the flags so the next VidRec_Show may start playback again. The record command
        // goes out 0.3 s later through a coroutine.
        this.Moving_Playing_End = false;
        this.Moving_Num_Yn = false;
        this.Ogg_File_Str = "";
        if (this.IsServer)
        {
            base.StartCoroutine(this.VidRec_Record(0.3f));
        }
    }

    public IEnumerator VidRec_Record(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // VidRec_Start has just cleared Ogg_File_Str. Unless a VidRec_File reply arrives within
        // the wait, the message is "VidRec_Record:" with an empty name.
        string message = "VidRec_Record:" + this.Ogg_File_Str;
        StreamWriter writer = new StreamWriter(new NetworkStream(this.m_clientSocket));
        writer.WriteLine(message.ToString());
        writer.Flush();
    }

    public void VidRec_Stop()
    {
        if (this.IsServer)
        {
            StreamWriter writer = new StreamWriter(new NetworkStream(this.m_clientSocket));
            writer.WriteLine(("VidRec_Stop").ToString());
            writer.Flush();
        }
    }

    public void VidRec_Encoding()
    {
        if (this.IsServer)
        {
            string str = "";
            // The game mode is written as its enum name, for example
            // "VidRec_Encoding:Discipline_Ranking:1".
            str = "VidRec_Encoding:" + RoundInfo.Instance.GameMode + ":1";
            StreamWriter writer = new StreamWriter(new NetworkStream(this.m_clientSocket));
            writer.WriteLine(str.ToString());
            writer.Flush();
        }
    }

    public bool IsRecordedVid() => 
        (this.IsServer && !string.IsNullOrEmpty(this.Ogg_File_Str));

    public int Ogg_VidRec_Show() => 
        this.Ogg_File_Yn;

    public void VidRec_Show()
    {
        if (this.IsServer && this.Motion_Server_Upload_Yn)
        {
            // Looks for the file under m_Movie_Path using the name the server reported. If the
            // file is missing, Ogg_File_Yn becomes 0.
            if (!File.Exists(this.m_Movie_Path + this.Ogg_File_Str))
            {
                this.Ogg_File_Yn = 0;
            }
            else
            {
                SwingPrevFile = this.Ogg_File_Str;
                // Moving_Num_Yn lets only the first VidRec_Show after VidRec_Start open the movie
                // UI. Whether or not the UI opens, Ogg_File_Yn ends at 1 whenever the file exists.
                if (!this.Moving_Num_Yn)
                {
                    this.Moving_Num_Yn = true;
                    base.StartCoroutine(this.Movie_Func(this.Ogg_File_Str, 0.4f));
                    this.Ogg_File_Yn = 1;
                }
                else
                {
                    this.Ogg_File_Yn = 0;
                }
                this.Ogg_File_Yn = 1;
            }
        }
        else
        {
            this.Ogg_File_Yn = 0;
        }
    }

    private IEnumerator UploadFile(string FileName, string uploadURL, string mime)
    {
        yield return new WaitForSeconds(1f);
    }

    private IEnumerator UploadFile1(string FileName, string uploadURL, string mime)
    {
        yield return new WaitForSeconds(1f);
        WWW www = new WWW("file:///" + FileName);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("WWW_Error: " + www.error);
        }
        else
        {
            // Posts the bytes as a multipart form with a Mode text field and the file in the Names
            // field, under the given MIME type.
            WWWForm form = new WWWForm();
            form.AddField("Mode", "SwingMotion_MP4_Certify", Encoding.UTF8);
            form.AddBinaryData("Names", www.bytes, FileName, mime);
            WWW www2 = new WWW(uploadURL, form);
            yield return www2;
        }
    }

    private IEnumerator Movie_Close(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Hides the swing-motion UI after the delay.
        GUIManager.Instance.HideUI<UI_Game_SwingMotion>();
    }

    private IEnumerator Movie_Func(string str, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Shows the swing-motion UI after the delay and clears Moving_Playing_End.
        GUIManager.Instance.ShowUI<UI_Game_SwingMotion>();
        this.Moving_Playing_End = false;
    }

    private void SwingMotion_Play()
    {
    }

    private void OpenSwingCaptureProgram()
    {
        // FindWindow returns IntPtr.Zero when no top-level window has that title. The program is
        // therefore started only if no SwingAnalysis window is open and SwingCapture.exe exists.
        if (FindWindow(null, "SwingAnalysis").Equals(IntPtr.Zero) && File.Exists((Application.dataPath + "/../SwingPlayer/SwingCapture.exe")))
        {
            this.ServerSocket2 = new System.Diagnostics.Process();
            // EnableRaisingEvents lets the process raise Exited when it ends. The process object
            // is kept in ServerSocket2.
            this.ServerSocket2.EnableRaisingEvents = true;
            this.ServerSocket2.StartInfo.FileName = Application.dataPath + "/../SwingPlayer/SwingCapture.exe";
            this.ServerSocket2.Start();
        }
    }

    /// <summary>
    /// Set in Awake: the engine allows no Application.dataPath while it constructs the component.
    /// </summary>
    private string m_Movie_Path;
    public string Server_Msg = "";
    public bool Motion_Server_Upload_Yn = true;

    /// <summary>
    /// Pairs a socket with the buffer one BeginReceive fills, carried through the async call as its
    /// state object.
    /// </summary>
    public class SocketPacket
    {
        public Socket thisSocket;
        public byte[] dataBuffer = new byte[0x400];
    }
}
