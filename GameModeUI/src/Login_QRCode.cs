/*
 * QR login screen. It keeps the first created instance in a static field, loads client settings on
 * Awake and marks itself as waiting for a QR login on Start. ShowQRCode draws whatever QRValue
 * holds into the assigned texture, so QRValue must be set first.
 */
using System.Collections;
using System.Collections.Generic;
using QRCoder;
using Opencoding.Console;
using TAssetBundle;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Login_QRCode : MonoBehaviour
{
    public static Login_QRCode Instance;

    public UITexture TexQRCode;

    public bool isWaitQRLogin;
    public string QRValue;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        ClientConfig.LoadConfig();
    }

    void Start()
    {
        OpenQRCodeLogin();
    }

    IEnumerator Login()
    {
        yield return new WaitForSeconds(1f);
        OpenQRCodeLogin();
    }

    public void CloseLoginUI()
    {
    }

    public void OpenQRCodeLogin()
    {
        isWaitQRLogin = true;
    }

    public void ShowQRCode()
    {
        PrintQR(TexQRCode, QRValue);
    }

    void PrintQR(UITexture texture, string value)
    {
        var qrGenerator = new QRCodeGenerator();
        var qrCode =
            new UnityQRCode(qrGenerator.CreateQrCode(value, QRCodeGenerator.ECCLevel.Q, false, false));
        // The code is built with Q level error correction. The argument is pixels per module, so
        // each QR module becomes a 30 by 30 pixel block.
        var texQR = qrCode.GetGraphic(30);
        texture.mainTexture = texQR;
    }
}
