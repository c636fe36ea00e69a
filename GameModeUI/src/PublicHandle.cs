/*
 * Receives QR registration and login messages as JSON and forwards them to Login_QRCode while it
 * waits for a QR login.
 */
using System;
using UnityEngine;

public class PublicHandle : MonoBehaviour
{
    //--> Singleton
    public static PublicHandle Instance;
    //<-- Singleton

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void Send_RegistQR()
    {
    }
    public void Recv_RegistQR(JSONObject json)
    {        
        if (Login_QRCode.Instance.isWaitQRLogin)
        {
            Login_QRCode.Instance.QRValue = json.GetField("session").str;
            Login_QRCode.Instance.ShowQRCode();
        }
    }

    //Recv_UserLogin CallBack
    System.Action<JSONObject> LoginCB;
    /// <summary>
    /// Must be set before a login arrives; a null callback throws inside Recv_UserLogin and is only
    /// logged.
    /// </summary>
    public void SetLoginCallback(System.Action<JSONObject> LoginCallback)
    {
        LoginCB = LoginCallback;
    }

    public void Recv_UserLogin(JSONObject json)
    {
        // Any exception, including a null callback, is caught and logged rather than passed on.
        try
        {
            Debug.Log(json.ToString());
            if (Login_QRCode.Instance.isWaitQRLogin)
            {
                var field = json.GetField("data");
                LoginCB(field);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
