/*
 * Wires handlers for the tee-up device's command messages and connection events, and turns each
 * message into a log line. Tee heights are also broadcast through EventManager. Start registers
 * one handler per command character and subscribes to the connect, connect-failure and
 * receive-timeout events, and OnDestroy detaches them. A message arrives as a byte array:
 * following the framing noted in OnCommandA, index 0 is '^', index 1 is the command and the
 * payload starts at index 2. Failed connections and timeouts both pass control to
 * AutoTeeUpWrapper.Recovery.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BRAVATIA.Event;

public class AutoTeeUpLog : MonoBehaviour
{
    [SerializeField] Text text;
    [SerializeField] Text runendtext;
    [SerializeField] Text stext;
    [SerializeField] Text rtext;
    [SerializeField] Text etext;

    bool onBall =false;
    int level = 0;
    int time = 0;
    int ballCount = 0;

    void Awake()
    {
        // When AutoTeeUpWrapper.Init adds this component, this keeps the wrapper's shared object
        // alive across scene loads, so the registrations stay in place.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Each pair removes and then adds the same handler for one command character. A new
        // delegate over the same method and instance equals the earlier one, so a repeated Start
        // leaves no duplicates, provided unregistration matches by delegate equality.
        AutoTeeUp.i.UnregisterRecvMsgCallBack('B', new OnAutoTeeUpRecvCallback(OnCommandB));
        AutoTeeUp.i.RegisterRecvMsgCallBack('B', new OnAutoTeeUpRecvCallback(OnCommandB));
        AutoTeeUp.i.UnregisterRecvMsgCallBack('M', new OnAutoTeeUpRecvCallback(OnCommandM));
        AutoTeeUp.i.RegisterRecvMsgCallBack('M', new OnAutoTeeUpRecvCallback(OnCommandM));
        AutoTeeUp.i.UnregisterRecvMsgCallBack('R', new OnAutoTeeUpRecvCallback(OnCommandRun));
        AutoTeeUp.i.RegisterRecvMsgCallBack('R', new OnAutoTeeUpRecvCallback(OnCommandRun));
        AutoTeeUp.i.UnregisterRecvMsgCallBack('E', new OnAutoTeeUpRecvCallback(OnCommandEnd));
        AutoTeeUp.i.RegisterRecvMsgCallBack('E', new OnAutoTeeUpRecvCallback(OnCommandEnd));
        AutoTeeUp.i.UnregisterRecvMsgCallBack('A', new OnAutoTeeUpRecvCallback(OnCommandA));
        AutoTeeUp.i.RegisterRecvMsgCallBack('A', new OnAutoTeeUpRecvCallback(OnCommandA));

        AutoTeeUp.i.OnConnect += OnAutoTeeUpConnect;
        AutoTeeUp.i.OnConnectFailed += OnAutoTeeUpConnectFailed;
        AutoTeeUp.i.OnRecvTimeOut += OnRecivedTimeOut;
    }
    void OnDestroy()
    {
        AutoTeeUp.i.OnRecvTimeOut -= OnRecivedTimeOut;
        AutoTeeUp.i.OnConnectFailed -= OnAutoTeeUpConnectFailed;
        AutoTeeUp.i.OnConnect -= OnAutoTeeUpConnect;

        AutoTeeUp.i.UnregisterRecvMsgCallBack('B', new OnAutoTeeUpRecvCallback(OnCommandB));
        AutoTeeUp.i.UnregisterRecvMsgCallBack('M', new OnAutoTeeUpRecvCallback(OnCommandM));
        
    }
    void OnAutoTeeUpConnect()
    {
        Debug.LogWarning("OnAutoTeeUpConnect()");


        // On a Korean system language an end command, with argument 0.3, is sent before the
        // tee-height request.
        if (SystemLanguage.Korean == Application.systemLanguage)
        {
            AutoTeeUp.i.SendEnd(0.3f);
        }
        
        AutoTeeUp.i.SendGetTeeHeight(0.3f);
    }

    void OnAutoTeeUpConnectFailed(string portName)
    {
        Debug.LogWarning("OnAutoTeeUpConnectFailed()");

        AutoTeeUpWrapper.i.Recovery();
    }

    void OnCommandB(byte[] bytes, int len)
    {
        // bytes[2] is read as one ASCII digit. '1' gives state 1 and onBall true, and any other
        // digit gives false. A non-digit makes GetNumericValue return -1, which is also false.
        int state = (int)Char.GetNumericValue(Convert.ToChar(bytes[2]));
        onBall = state == 1;
        string s = string.Format("### OnCommandB ball state {0}", state);
        Log(s);
    }

    void OnCommandM(byte[] bytes, int len)
    {
        // level is reset first because GetByteTopNumberInt writes through ref, here called with
        // start index 2 and length 3.
        level = 0;
        AutoTeeUp.GetByteTopNumberInt(bytes, 2, 3, ref level);
        string s = string.Format("### OnCommandM tee height {0}", level);
        Log(s);
        Debug.LogWarning("OnCommandM");
        // Listeners of AutoTeeUp_TeeHeight receive the height as the only element of the args
        // array.
        EventManager.Notify(EventEnum.AutoTeeUp_TeeHeight, new object[] { level });
    }

    void OnCommandRun(byte[] bytes, int len)
    {
        string s = "";
        // Copies bytes 1 to 3, so the text starts with the command character itself, followed by
        // two payload bytes.
        for (int i = 0; i < 3; ++i) {
            s += Convert.ToChar(bytes[1 + i]).ToString();
        }
        string log = string.Format("### OnCommandRun {0}", s);
        SetRunEndLog(log);
    }

    void OnCommandEnd(byte[] bytes, int len)
    {
        string s = "";
        for (int i = 0; i < 3; ++i)
        {
            s += Convert.ToChar(bytes[1 + i]).ToString();
        }
        string log = string.Format("### OnCommandEnd {0}", s);
        SetRunEndLog(log);
    }


    void OnCommandA(byte[] bytes, int len)
    {
        int p = 2;
        char cmd2 = Convert.ToChar(bytes[p]);
        // time and ballCount are zeroed on every A message. A sub-command other than R, E or S, or
        // an 'E' frame of the wrong length, therefore leaves both at zero.
        time = 0;
        ballCount = 0;
        string s = string.Empty;
        ClearSRELog();

        switch (cmd2)
        {
            case 'R':
                // After the sub-command the payload holds two three-byte fields: time at indexes 3
                // to 5 and ball count at 6 to 8.
                AutoTeeUp.GetByteTopNumberInt(bytes, p + 1, 3, ref time);
                AutoTeeUp.GetByteTopNumberInt(bytes, p + 1 + 3, 3, ref ballCount);
                s = string.Format("### OnCommandA cmd2 : {0}, time : {1} , ballcount : {2}", cmd2, time, ballCount);
                SetRLog(s);
                break;

            case 'E':
            {
                    // The payload length leaves out the four framing bytes, so a 10-byte frame
                    // gives 6. The two fields are read only for that length.
                    int bytelen = len - 1 /* "^" */ - 1/*cmd1*/ - 1/*cmd2*/ - 1/* end "!"*/;
                    if (0 < bytelen && bytelen == 6)
                    {
                        AutoTeeUp.GetByteTopNumberInt(bytes, p + 1, 3, ref time);
                        AutoTeeUp.GetByteTopNumberInt(bytes, p + 1 + 3, 3, ref ballCount);

                        if (0 == time && 0 == ballCount)
                        {
                            s = string.Format("### OnCommandA cmd2 : {0}, time : {1} , ballcount : {2}", 'E', time, ballCount);
                            SetELog(s);
                        }
                        else
                        {
                            s = string.Format("### OnCommandA cmd2 : {0}, time : {1} , ballcount : {2}", 'E', time, ballCount);
                            SetELog(s);
                        }
                    }
                    break;
                }

            case 'S':
                {
                    AutoTeeUp.GetByteTopNumberInt(bytes, p + 1, 3, ref time);
                    AutoTeeUp.GetByteTopNumberInt(bytes, p + 1 + 3, 3, ref ballCount);
                    s = string.Format("### OnCommandA cmd2 : {0}, time : {1} , ballcount : {2}", 'S', time, ballCount);
                    SetSLog(s);
                    break;
                }
        }
    }

    void OnRecivedTimeOut()
    {
        Debug.LogWarning("OnRecivedTimeOut()");

        // A timeout takes the same Recovery path as a failed connection and counts toward the
        // wrapper's longer delay.
        AutoTeeUpWrapper.i.Recovery();
    }


    /// <summary>
    /// Like the other Set*Log methods, this only writes to the Unity console with a fixed prefix.
    /// </summary>
    public void Log(string s)
    {
        Debug.Log("AUTO TEE UP... Log() : " + s);
    }
    private void ClearSRELog()
    {
        Debug.Log("AUTO TEE UP : ClearSRELog()");
    }
    public void SetSLog(string s)
    {
        Debug.Log("AUTO TEE UP... SetSLog() : "+ s);
    }
    public void SetRLog(string s)
    {
        Debug.Log("AUTO TEE UP... SetRLog() : " + s);
    }
    public void SetELog(string s)
    {
        Debug.Log("AUTO TEE UP... SetELog() : " + s);
    }
    public void SetRunEndLog(string s)
    {
        Debug.Log("AUTO TEE UP... SetRunEndLog() : " + s);
    }
}
