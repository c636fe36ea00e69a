using System;
using UnityEngine;
using System.Net;
using System.Net.Sockets;

public class UDPSend : MonoBehaviour
{
    int localPort;
    string IP;  // 定义IP
    int port;  // 定义端口

    static IPEndPoint remoteSvr = null;
    
    //创建可读取UDP数据
    static UdpClient client = null; 
    
	private void Awake()
    {
    }

	void Start()
	{
	}

    //初始化
    public void init()
    {
        IP = "127.0.0.1";  // 定义IP
        port = 9098;  // 定义端口       
        
        // 发送消息的服务器
        remoteSvr = new IPEndPoint(IPAddress.Parse(IP), port);
            
        //创建可读取UDP数据
        client = new UdpClient();

        //确保当启动时sensor默认为默认球杆!!
        sendString(140f, 1);
      
            
        //确保当启动时sensor默认为putting mode off 状态!!
        Ball.SetPuttingMode(false);
         
        
    }
    
    //Send命令 给G-Tark设备
    //说明
    //SET:SWINGMODE:CARRY=136:CLUB=1
    //club 1-14 1是DRIVER
    public static void sendString(float distanceToHole, int nClub)
    {
        G_Trak.OutputDebugString("...........^^^^>>>>>>>>>>>Sending string to the sensor");
                
        try
        {
            // For sendString(136f, 1) this builds "SET:SWINGMODE:CARRY=136:CLUB=1". float.ToString
            // uses the current culture, so a fractional distance may be written with a comma.
            string str = "SET:SWINGMODE:CARRY=" + distanceToHole.ToString() + ":CLUB=" + nClub.ToString();

            G_Trak.OutputDebugString("...........^^^^>>>>>>>>>>>>" + str);

            byte[] data = System.Text.Encoding.UTF8.GetBytes(str);
            client.Send(data, data.Length, remoteSvr);
        }
        catch (Exception error)
        {
            Debug.Log(error.ToString());
        }
    }
    
    public static void CloseGtrak()
    {
        try
        {

            // Uses the same endpoint and colon framing as sendString, with nothing appended.
            string str = "SET:EXIT";

            byte[] data = System.Text.Encoding.UTF8.GetBytes(str);
            client.Send(data, data.Length, remoteSvr);
        }
        catch (Exception error)
        {
            Debug.Log(error.ToString());
        }            

    }

    //关闭链接
    public static void CloseSendConnection()
    {
        //关闭链接
        if (client != null)
        {
            // The static client stays assigned after closing, so a later send throws and is logged
            // unless init runs again.
            client.Close();
        }
    }
}
