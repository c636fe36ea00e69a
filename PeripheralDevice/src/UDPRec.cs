/*
 * Receives colon-separated UTF-8 text datagrams on UDP port 9099 on a background thread and passes
 * INFO and SHOT payloads to a callback on Unity's main thread. init stores the callback and starts
 * the thread. The thread handles SET messages through G_Trak and stores the latest type and
 * payload under packetLock. Update takes and clears that pair each frame, then invokes the
 * callback. The thread and socket are static, so CloseUdpConnection stops whatever the last init
 * started.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System;
using System.Runtime.InteropServices;

public class UDPRec : MonoBehaviour
{
    // 定义回调 用于发送数据 type, data
    public delegate void callbackOnDataFromSensor(DataType type, string data);
    UDPRec.callbackOnDataFromSensor callback; 
    
    static Thread recThread;    //接收数据线程

    public int port;    //监听端口

    static UdpClient udpClient; //接收对象
    //调试窗口
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern void OutputDebugString(string message);

    public DataType eCurrentDataTyp = DataType.NONE;
    public string recPacket = "";
    private readonly object packetLock = new object();

    private void Awake()
    {

    }

	void Start ()
	{
	}

    public void init(callbackOnDataFromSensor cb)
    {
        callback = cb;

        
        // This overwrites any Inspector value, and it must be set before the thread starts because
        // recDataThread reads port when it opens the socket.
        port = 9099;
		
        recThread = new Thread(new ThreadStart(recDataThread));
        recThread.IsBackground = true;
        recThread.Start();
		
    }
	
	// 数据格式解析线程
    private void recDataThread ()
    {
		udpClient = new UdpClient(port);//创建链接并且等待接收！
        
		while (true)
		{	
            try
            {
                IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
                byte[] data = udpClient.Receive(ref anyIP);
                string text = Encoding.UTF8.GetString(data);

                string[] split = null; //数组
                char[] charSeparator = new char[] { ':' };
                //按冒号拆分为数组
                split = text.Split(charSeparator);

                if(split[0] == "SET")
                {
                    //连接设备
                    if(G_Trak.bIsConnected == false)
                    {
                        //第一次联设备，为了保证上启时某些指令能执行。
                        G_Trak.SetClub(0, 220);
                        
                    }

                    G_Trak.bIsConnected = true;

                    // SET messages never reach the callback; only one that arrives while
                    // bIsConnected is false triggers G_Trak.SetClub.
                    continue; //设备通讯
                }

                lock (packetLock)
                {
                    //数据信息类型
                    if (split[0] == "INFO")
                    {
                        eCurrentDataTyp = DataType.INFO_DATA;
                    }
                    else if(split[0] == "SHOT")
                    {
                        eCurrentDataTyp = DataType.SHOT_DATA;
                    }

                    // Only the text between the first and second colon is kept, so "SHOT:a:b"
                    // stores "a". Any other prefix leaves the type unchanged but still replaces
                    // the payload. A newer packet overwrites one that Update has not yet taken.
                    if (split.Length > 1)
                        recPacket = split[1]; //split[1]是消息的实际内容
                }
            }
            catch (Exception err)
            {
                Debug.Log(err.ToString());
            }			
		}
	}
	
	// 关闭链接
    public static void CloseUdpConnection()
	{
		//中止线程
        if (recThread != null)
		{
			recThread.Abort();
		}
		
		//关闭链接
        if (udpClient != null)
		{
			udpClient.Close();
		}
	}
	
	void Update ()
	{
		DataType type;
		string packet;
		lock (packetLock)
		{
			type = eCurrentDataTyp;
			packet = recPacket;
			eCurrentDataTyp = DataType.NONE;
			//清空信息
			recPacket = "";
		}

		//接收到消息，发送发送给触发机制(外部消息处理)
		if (type != DataType.NONE)
        {
            callback(type, packet);
        }
	}
}
