/*
 * Drives a second kind of tee device using the same serial framing, buffering and once-a-second
 * polling as AutoTeeUp, but with a different set of commands. SendStart sends 'z' 'n', and SendEnd
 * or SendEndDelay send 'z' 'f'. bIsStart allows one end frame per start. Incoming 'M' frames are
 * decoded as a three-digit tee height and published on EventManager as AutoTeeUp_TeeHeight. They
 * are ignored for six seconds after a GoodShot event. Open failures, read errors, timeouts and
 * out-of-sync data all call AutoTeeUpWrapper.i.Recovery(10.0f) rather than raising events of their
 * own.
 */
using System.Collections.Generic;
using System.IO.Ports;
using UnityEngine;
using BRAVATIA.Event;


public class AutoTeeUpCT  : MonoBehaviour
{
    public static AutoTeeUpCT i;
    private SerialPort serialPort;
    private string[] portNames;
    private int portIndex;

    /// <summary>
    /// Only read in Recovery, where it must be true for another port to be tried.
    /// </summary>
    private bool autorecovery = true;
    /// <summary>
    /// True only after a poll has received bytes. recvState turns true as soon as Open succeeds.
    /// </summary>
    private bool connected;
    private bool recvState;

    private byte[] recvBuffer = new byte[MAX_BUFFER_LEN];
    private Dictionary<char, OnAutoTeeUpRecvCallback_CT> recvFuncs = new Dictionary<char, OnAutoTeeUpRecvCallback_CT>();

    private float recvTimeOut = -999;
    private int recvPos;

    private int recoveryCount;

    /// <summary>
    /// Absolute realtimeSinceStartup time until which tee-height frames are ignored. -999 means
    /// they are not ignored.
    /// </summary>
    private float goodshotTime = -999;


    private const int MAX_BUFFER_LEN = 32;
    public const float maxRecvTimeOut = 0.3f;
    public int RecoveryCount
    {
        get { return recoveryCount; }
    }

    private const byte STX = 0x02;
    private const byte EXT = 0x03;
    public const int CMD_LEN = 1;           // 명령어는 1바이트
    public const int TIME_LEN = 3;          // 타이머는 3바이트(0 ~ 999)
    public const int BALL_LEN = 3;          // 공은 3바이트(0 ~ 999)
    public const int LEVEL_LEN = 3;          // 레벨은 3바이트(0 ~ 999)
    public const int BALLSTATUS_LEN = 1;
    public const int STX_INDEX = 0;         // STX 위치
    public const int CMD_INDEX = 1;
    public const char CMD_K = 'K';
    public const char CMD_z = 'z';
    public const char CMD_M = 'M';          // 높이

    private void Awake()
    {
        i = this;
    }

    /// <summary>
    /// OnCommandM is unregistered before it is registered, so recvFuncs holds it only once. Unlike
    /// AutoTeeUp, the first connect attempt runs right away instead of after a delay.
    /// </summary>
    private void Start()
    {
        EventManager.Remove(EventEnum.GoodShot, Event_GoodShot);
        EventManager.Register(EventEnum.GoodShot, Event_GoodShot, false);

        UnregisterRecvMsgCallBack(CMD_M, OnCommandM);
        RegisterRecvMsgCallBack(CMD_M, OnCommandM);

        portNames = SerialPort.GetPortNames();
        ConectPort();

        CancelInvoke("ProceeRecvCommand");
        InvokeRepeating("ProceeRecvCommand", 1f, 1f);
    }

    /// <summary>
    /// Starts a six-second window. For example, a GoodShot at t=100 makes OnCommandM skip 'M'
    /// frames until t=106.
    /// </summary>
    public void Event_GoodShot(params object[] args)
    {
        goodshotTime = Time.realtimeSinceStartup + 6;
    }

    /// <summary>
    /// Registering a second callback for the same character adds it to the existing delegate.
    /// </summary>
    public void RegisterRecvMsgCallBack(char cmd, OnAutoTeeUpRecvCallback_CT callBack)
    {
        if (recvFuncs.ContainsKey(cmd) == false)
        {
            recvFuncs.Add(cmd, callBack);
        }
        else
        {
            recvFuncs[cmd] += callBack;
        }
    }

    /// <summary>
    /// Removes the key once no delegate is left, so dispatch only sees non-null entries.
    /// </summary>
    public void UnregisterRecvMsgCallBack(char cmd, OnAutoTeeUpRecvCallback_CT callBack)
    {
        if (recvFuncs.ContainsKey(cmd))
        {
            recvFuncs[cmd] -= callBack;
            if (recvFuncs[cmd] == null)
            {
                recvFuncs.Remove(cmd);
            }
        }
    }
    /// <summary>
    /// SendEnd writes only if a start is still pending, and it runs before the port is closed.
    /// </summary>
    void OnDestroy()
    {
        EventManager.Remove(EventEnum.GoodShot, Event_GoodShot);

        CancelInvoke("ProceeRecvCommand");
        UnregisterRecvMsgCallBack(CMD_M, OnCommandM);
        recvFuncs.Clear();
        SendEnd();
        if (serialPort != null && serialPort.IsOpen == true)
        {
            serialPort.Close();
        }
    }

    /// <summary>
    /// Opens portNames[portIndex] at 9600 baud, 8N1, with zero timeouts, wrapping back to index 0
    /// with a fresh port list once past the end. Any handled Open failure asks the wrapper for
    /// recovery in ten seconds and leaves recvState false.
    /// </summary>
    void ConectPort()
    {
        Debug.LogWarning("### AutoTeeUpCT ConectPort() " + portNames.Length);
        if (portNames != null && portIndex >= portNames.Length)
        {
            portIndex = 0;
            portNames = SerialPort.GetPortNames();
        }

        if (portNames == null || portNames.Length == 0)
        {
            Debug.LogError("### AutoTeeUpCT Not Find... SerialPort....");
            return;
        }
        
        Debug.LogWarning("AutoTeeUpCT portIndex: " + portIndex);
        if (serialPort != null)
        {
            Debug.LogWarning("AutoTeeUpCT serialPort.IsOpen: " + serialPort.IsOpen);
        }
        serialPort = new SerialPort();

        serialPort.PortName = portNames[portIndex];
        serialPort.BaudRate = 9600;
        serialPort.Parity = Parity.None;
        serialPort.DataBits = 8;
        serialPort.StopBits = StopBits.One;
        serialPort.ReadTimeout = 0;
        serialPort.WriteTimeout = 0;

        try
        {
            serialPort.Open();
        }
        catch (System.ArgumentOutOfRangeException ex)
        {
            Debug.LogWarning("### SerialPort ArgumentOutOfRangeException : " + ex);
            AutoTeeUpWrapper.i.Recovery(10.0f);
            return;
        }
        catch (System.IO.IOException ex)
        {
            Debug.LogWarning("### SerialPort IOException : " + ex);
            AutoTeeUpWrapper.i.Recovery(10.0f);
            return;
        }
        catch (System.InvalidOperationException ex)
        {
            Debug.LogWarning("### SerialPort InvalidOperationException : " + ex);
            AutoTeeUpWrapper.i.Recovery(10.0f);
            return;
        }
        catch (System.UnauthorizedAccessException ex)
        {
            Debug.LogWarning("### SerialPort UnauthorizedAccessException : " + ex);
            AutoTeeUpWrapper.i.Recovery(10.0f);
            return;
        }

        recvState = true;
        Debug.LogWarning("### AutoTeeUpCT SerialPort Connect : " + portNames[portIndex]);

        // SendEnd returns early while bIsStart is false. So this only writes 'z' 'f' when a
        // SendStart came before and was never followed by an end.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            SendEnd();
        }
    }

    public void InvokeRecovery(float time)
    {
        Debug.LogWarning("### AutoTeeUpCT InvokeRecovery " + time);

        CancelInvoke("Recovery");
        Invoke("Recovery", time);
    }

    /// <summary>
    /// Advances to the next port only when nothing has been received, no port is polling,
    /// autorecovery is on and bIsMovingBall is true (no Ball.Instance, or a ball that is not
    /// moving). Otherwise it asks the wrapper for recovery again in ten seconds, which keeps the
    /// retry cycle going.
    /// </summary>
    public void Recovery()
    {
        bool bIsMovingBall = true;
        if (Ball.Instance != null)
        {
            bIsMovingBall = !(Ball.Instance.IsMoving());
        }
        Debug.LogWarning("### AutoTeeUpCT Recovery() connected : " + connected + ", recvState: " + recvState + ", autorecovery: " + autorecovery + ", bStopBall: " + bIsMovingBall);

        if (!connected && !recvState && autorecovery && bIsMovingBall)
        {
            portIndex++;
            recoveryCount++;
            ConectPort();
        }
        else
        {
            AutoTeeUpWrapper.i.Recovery(10.0f);
        }
    }

    /// <summary>
    /// Looks only at [0, recvPos) and returns -1 while no complete frame is in the buffer.
    /// </summary>
    private int FindFirstEXTIndex()
    {
        for (int i = 0; i < recvPos; i++)
        {
            if (recvBuffer[i] == 0x03)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Clears the buffer, the position and the deadline together, so a later connection starts
    /// parsing from an empty state.
    /// </summary>
    private void ClosePort()
    {
        System.Array.Clear(recvBuffer, 0, recvBuffer.Length);
        recvPos = 0;
        recvTimeOut = -999;
        serialPort.Close();
        recvState = false;
        connected = false;
    }

    /// <summary>
    /// Runs once a second. It returns early unless a port is open and polling is on. It then reads
    /// every available byte, treats any data as a successful connection, and handles each complete
    /// frame in order.
    /// </summary>
    private void ProceeRecvCommand()
    {
        if (recvState == false)
        {
            return;
        }

        if (serialPort == null || serialPort.IsOpen == false)
        {
            return;
        }
        int toRead = -999;
        try
        {
            toRead = serialPort.BytesToRead;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            ClosePort();
            AutoTeeUpWrapper.i.Recovery(10.0f);
            return;
        }

        if (toRead <= 0)
        {
            // Silence is treated as a failure only when a deadline is set and has passed. The port
            // is then closed and the wrapper's recovery runs.
            if (recvTimeOut > 0 && Time.realtimeSinceStartup >= recvTimeOut)
            {
                ClosePort();
                AutoTeeUpWrapper.i.Recovery(10.0f);
            }
            return;
        }

        connected = true;
        recoveryCount = 0;
        AutoTeeUpWrapper.i.SuccessConnect();

        // Doubles the buffer when the incoming bytes would reach its end. For example, recvPos 28
        // plus 4 new bytes on 32 slots grows it to 64.
        if (recvPos + toRead >= recvBuffer.Length)
        {
            byte[] memory = recvBuffer;
            recvBuffer = new byte[recvBuffer.Length * 2];
            System.Array.Copy(memory, 0, recvBuffer, 0, memory.Length);
        }

        int read = 0;
        try
        {
            // Keeps reading until the counted bytes are in, because Read can return fewer than
            // asked for.
            while (toRead > 0)
            {
                read = serialPort.Read(recvBuffer, recvPos, toRead);
                recvPos += read;
                toRead -= read;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("AUTO TEE UP CT Exception: " + e.ToString());
            return;
        }
        {
            int etxIndex = -1;
            // Same framing rules as AutoTeeUp: a frame needs STX at index 0 before its ETX,
            // otherwise everything is dropped, the port closed and recovery scheduled.
            while ((etxIndex = FindFirstEXTIndex()) >= 0)
            {
                if (recvBuffer[0] != STX)
                {
                    System.Array.Clear(recvBuffer, 0, recvBuffer.Length);
                    recvPos = 0;
                    recvTimeOut = -999f;
                    serialPort.Close();
                    recvState = false;
                    connected = false;
                    AutoTeeUpWrapper.i.Recovery(10.0f);
                    return;
                }

                // A valid frame counts as the awaited reply, so the deadline is cleared.
                recvTimeOut = -999;
                char cmd = System.Convert.ToChar(recvBuffer[CMD_INDEX]);
                Debug.LogWarning("c : " + cmd);

                // Counts the bytes from STX through ETX. For example, STX 'M' '0' '4' '5' ETX has
                // len 6.
                int len = etxIndex + 1;
                if (recvFuncs.ContainsKey(cmd))
                {
                    recvFuncs[cmd](recvBuffer, len);
                }

                // Example: with recvPos 9 and a 6-byte frame, the 3 remaining bytes move to
                // indexes 0..2 and recvPos becomes 3.
                System.Array.Clear(recvBuffer, 0, len);
                for (int i = len; i < recvPos; i++)
                {
                    recvBuffer[i - len] = recvBuffer[i];
                    recvBuffer[i] = 0;
                }

                recvPos -= len;
            }
        }
    }

    /// <summary>
    /// Set by SendStart and cleared by either end method, so each start produces at most one 'z'
    /// 'f' frame.
    /// </summary>
    bool bIsStart = false;

    /// <summary>
    /// Writes the 4-byte frame STX 'z' 'f' ETX and sets a reply deadline, unless no start is
    /// pending.
    /// </summary>
    public void SendEnd(float timeOut = maxRecvTimeOut)
    {
        if (bIsStart == false)
        {
            Debug.LogWarning("return AutoTeeUpCT::SendEnd()");
            return;
        }

        bIsStart = false;

        Debug.LogWarning("AutoTeeUpCT::SendEnd()");
        byte[] sendBuffer = new byte[2 + 1 + 1];

        sendBuffer[0] = 0x02;
        sendBuffer[1] = System.Convert.ToByte('z');
        sendBuffer[2] = System.Convert.ToByte('f');
        sendBuffer[3] = 0x03;

        SerialWrite(sendBuffer, sendBuffer.Length);
        SetRecvTimeOut(timeOut);
    }

    /// <summary>
    /// Builds the same end frame as SendEnd, always with the default deadline. It is the method
    /// that InvokeSendEnd schedules.
    /// </summary>
    public void SendEndDelay()
    {
        if (bIsStart == false)
        {
            Debug.LogWarning("return AutoTeeUpCT::SendEnd()");
            return;
        }

        bIsStart = false;

        Debug.LogWarning("AutoTeeUpCT::SendEndDelay()");
        byte[] sendBuffer = new byte[2 + 1 + 1];

        sendBuffer[0] = 0x02;
        sendBuffer[1] = System.Convert.ToByte('z');
        sendBuffer[2] = System.Convert.ToByte('f');
        sendBuffer[3] = 0x03;

        SerialWrite(sendBuffer, sendBuffer.Length);
        SetRecvTimeOut(maxRecvTimeOut);
    }
    /// <summary>
    /// Does not cancel an earlier scheduled call. SendStart cancels any pending one, so an end
    /// queued before a new start cannot stop it.
    /// </summary>
    public void InvokeSendEnd(float delayTime)
    {
        Invoke("SendEndDelay", delayTime);
    }

    /// <summary>
    /// Marks a start as pending, drops any delayed end, then writes STX 'z' 'n' ETX and sets a
    /// reply deadline.
    /// </summary>
    public void SendStart(float timeOut = maxRecvTimeOut)
    {
        bIsStart = true;
        CancelInvoke("SendEndDelay");
        byte[] sendBuffer = new byte[2 + 1 + 1];

        sendBuffer[0] = 0x02;
        sendBuffer[1] = System.Convert.ToByte('z');
        sendBuffer[2] = System.Convert.ToByte('n');
        sendBuffer[3] = 0x03;
        SerialWrite(sendBuffer, sendBuffer.Length);

        SetRecvTimeOut(timeOut);
    }

    /// <summary>
    /// A zero or negative timeout clears the deadline instead of setting one.
    /// </summary>
    void SetRecvTimeOut(float timeOut)
    {
        recvTimeOut = (timeOut > 0) ? Time.realtimeSinceStartup + timeOut : -999;
    }

    /// <summary>
    /// Writes nothing when no port is open. Polling also stops then, so a deadline set after such a
    /// call never fires.
    /// </summary>
    void SerialWrite(byte[] buffer, int len)
    {
        if (serialPort == null || serialPort.IsOpen == false)
        {
            return;
        }
        serialPort.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Reads the digits at offset 2, after STX and the command byte. For example, STX 'M' '0' '4'
    /// '5' ETX publishes 45. Frames that arrive before goodshotTime are dropped.
    /// </summary>
    void OnCommandM(byte[] bytes, int len)
    {
        if (goodshotTime > Time.realtimeSinceStartup)
        {
            Debug.Log("OnCommandM()... if (goodshotTime > Time.realtimeSinceStartup)");
            return;
        }

        int mValue = 0;
        GetByteTopNumberInt(bytes, 2, LEVEL_LEN, ref mValue);
        Debug.LogWarning(string.Format("### OnCommandM tee height {0}", mValue));
        EventManager.Notify(EventEnum.AutoTeeUp_TeeHeight, mValue);
    }


    /// <summary>
    /// With len 1, the single digit counts as units. Otherwise positions are weighted as hundreds,
    /// tens and ones from the left, so "45" with len 2 gives 450. Out-of-range len or offset gives
    /// 0.
    /// </summary>
    public static void GetByteTopNumberInt(byte[] buffer, int offset, int len, ref int value)
    {
        value = 0;
        if (len < 0 || len > 3)
        {
            return;
        }

        if (offset < 0 || offset >= buffer.Length ||
            buffer.Length - offset < len)
        {
            return;
        }

        int n = 0;

        if (len == 1)
        {
            n = (int)(char.GetNumericValue(System.Convert.ToChar(buffer[offset])));
            value = n;
            return;
        }

        for (int i = 0; i < len; i++)
        {
            n = (int)(char.GetNumericValue(System.Convert.ToChar(buffer[offset + i])));
            if (i == 0)
            {
                n *= 100;
            }
            else if (i == 1)
            {
                n *= 10;
            }

            value += n;
        }
    }
}
