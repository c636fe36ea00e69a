/*
 * Shows a QR code login screen and waits for the QR login to succeed. Start creates the QR encoder
 * prefab once, keeps it across scene loads, and shows each finished texture. OnEnable subscribes
 * to events, builds a new JSON payload, encodes it, and polls the server with that same JSON every
 * 3 seconds. A login success event, or the member button, goes to mode select after 0.5 s. The
 * guest button also marks the session as a guest and can force metric units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class UiLogin : UiRoot
{
    public static UiLogin i;


    /// <summary>
    /// Encode works only through this base type, so either request shape can sit in sQRCode. Awake
    /// creates the full request when none is set.
    /// </summary>
    public abstract class KioskQrLoginRequest_Root
    {
        public abstract void Set(string _qrCode, long _scheduleNo, string _batNo);
    }

    public class KioskQrLoginRequest : KioskQrLoginRequest_Root
    {
        public string qrCode = string.Empty;
        public long scheduleNo;
        public string batNo;

        public override void Set(string _qrCode, long _scheduleNo, string _batNo)
        {
            qrCode = _qrCode;
            scheduleNo = _scheduleNo;
            batNo = _batNo;
        }
    }

    /// <summary>
    /// Only qrCode is serialized. Set ignores the schedule number and the bat number.
    /// </summary>
    public class KioskQrLoginRequest_US : KioskQrLoginRequest_Root
    {
        public string qrCode = string.Empty;      // Length: 1 ~ 80

        public override void Set(string _qrCode, long _scheduleNo, string _batNo)
        {
            qrCode = _qrCode;
        }
    }

    public enum LOGIN
    {
        None,
        Login_Member,
        Login_NotMember,
    }

    LOGIN _login;
    public LOGIN login
    {
        get
        {
            return _login;
        }

        set
        {
            _login = value;
        }
    }

    /// <summary>
    /// The guest button and its notice label are always shown or hidden together.
    /// </summary>
    public void SetActiveGuestLoginButton(bool active)
    {
        Debug.LogWarning("GuestLogin Button On Off : " + active);
        btnGuestLogin.gameObject.SetActive(active);
        lblGuestLoginNotice.gameObject.SetActive(active);
    }





    public GameObject pfQRCode;
    QRCodeEncodeController e_qrController;
    public UITexture qrTexture;
    public UIButton btnGuestLogin;
    public UILabel lblGuestLoginNotice;

    UILabel lblGuestLogin;
    Color colorLabelOrg;
    Color colorLabelPress;

    protected override void Awake()
    {
        ui = UI.Login;
        base.Awake();

        i = this;

        // 일정시간 이상일 때 멈추는 오브젝트 추가
        UiRoot.dicStopMotionUi.Add(this, gameObject);

        // Expects a child named "label". The color it has at that moment is saved, so later
        // restores return to the color set in the scene. Pressed text is white.
        lblGuestLogin = btnGuestLogin.transform.Find("label").GetComponent<UILabel>();
        colorLabelOrg = lblGuestLogin.color;
        UIEventListener.Get(btnGuestLogin.gameObject).onPress = ButtonPress;
        UIEventListener.Get(btnGuestLogin.gameObject).onDragOut = ButtonDragOut;
        UIEventListener.Get(btnGuestLogin.gameObject).onDragOver = ButtonDragOver;
        colorLabelPress = new Color(1.0f, 1.0f, 1.0f);


        // 키오스크 사용자 QR 코드 인식 요청용 객체 
        if (sQRCode == null)
        {
            // sQRCode is static, so it is created only once, by whichever instance wakes first.
            sQRCode = new KioskQrLoginRequest();
        }
    }

    protected override void Start()
    {
        base.Start();

        // The encoder is built only when none is cached. If the prefab is missing or has no
        // encoder component, an error is logged and no QR code is ever shown.
        if (null == e_qrController)
        {
            if (null != pfQRCode)
            {
                GameObject go = GameObject.Instantiate(pfQRCode);
                if (null != go)
                {
                    e_qrController = go.GetComponent<QRCodeEncodeController>();
                    if (null != e_qrController)
                    {
                        GameObject.DontDestroyOnLoad(go);

                        e_qrController.onQREncodeFinished += qrEncodeFinished;
                    }
                    else
                    {
                        Debug.LogError("Error.. if(null == e_qrController)...");
                    }
                }
                else
                {
                    Debug.LogError("Error.. if(null != go)...");
                }
            }
            else
            {
                Debug.LogError("Error.. if (null == pfQRCode)...");
            }
        }

        // The screen starts hidden after setup and appears later through SetActive or ShowUI.
        SetActive(false);
    }

    void OnDestroy()
    {
        RemoveEvent();
    }

    void RegisterEvent()
    {
        // Removing first means repeated enables never leave duplicate handlers on the event
        // manager.
        RemoveEvent();

        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.UpdateRemainTime, Event_UpdateRemainTime);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.QRCodeLoginSuccess, Event_QRCodeLoginSuccess);
    }
    void RemoveEvent()
    {
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.UpdateRemainTime, Event_UpdateRemainTime);
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.QRCodeLoginSuccess, Event_QRCodeLoginSuccess);
    }

    public void Event_UpdateRemainTime(params object[] args)
    {
        // Each remaining-time update re-encodes, which puts a new timestamp into both the QR image
        // and the polled JSON.
        Encode();
    }

    public void Event_QRCodeLoginSuccess(params object[] args)
    {
        // Polling stops and the handlers are removed before moving on, so a later success notice
        // cannot start a second login.
        CancelInvoke("InvokeCheckQRCodeLogin");
        RemoveEvent();

        btnLogIn();
    }

    void OnEnable()
    {
        RegisterEvent();

        btnGuestLogin.normalSprite = "GuestLogin_Up";
        lblGuestLogin.color = colorLabelOrg;

        if (null == e_qrController)
        {
            // Without an encoder the QR code is not shown and polling never starts.
            return;
        }

        // QR 코드 보여주기.
        Encode();

        QRCodeLogin_ReqCount = 0;
        CancelInvoke("InvokeCheckQRCodeLogin");
        // The first check runs 3 s after enable, then one runs every 3 s until the screen is
        // disabled or login succeeds.
        InvokeRepeating("InvokeCheckQRCodeLogin", 3, 3);
    }

    void OnDisable()
    {
        RemoveEvent();

        CancelInvoke("InvokeCheckQRCodeLogin");
    }

    int QRCodeLogin_ReqCount = 0;
    public void InvokeCheckQRCodeLogin()
    {
        // The counter only feeds the log. Each request sends the last encoded JSON.
        QRCodeLogin_ReqCount++;
        Debug.LogWarning("### Check QRCode Login Count : " + QRCodeLogin_ReqCount);
        VCHttp.i.ReqCheckQRCodeLogin(jsonQRCode);
    }


    public static KioskQrLoginRequest_Root sQRCode;
    /// <summary>
    /// Holds the last payload that was serialized. The poll sends the exact string shown in the QR
    /// code until the next Encode replaces it.
    /// </summary>
    static string jsonQRCode;
    void qrEncodeFinished(Texture2D tex)//Event Return
    {
        if (null == tex)
        {
            Debug.LogError("Error... if(null == tex)...");
            return;
        }

        qrTexture.mainTexture = tex;
    }

    public void Encode()
    {
        if (e_qrController != null)
        {
            // Whole seconds since the Unix epoch. With device ID "ABC" and a tick of 1700000000,
            // the QR string becomes "ABC_1700000000".
            long tick = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
            sQRCode.Set(UserDataModel.deviceID + "_" + tick.ToString(), VCHttp.tVSE.scheduleNo, VCHttp.tVSE.batNo);
            jsonQRCode = JsonConvert.SerializeObject(sQRCode);

            // The return code is only logged here. The image itself arrives later through
            // qrEncodeFinished.
            int errorlog = e_qrController.Encode(jsonQRCode);

            switch (errorlog)
            {
                case 0:
                    Debug.Log("QR Code Encode successfully !");
                    break;
                case -8:
                    Debug.LogError("Must contain 7 digits,the 8th digit is automatically added !");
                    break;
                case -13:
                    Debug.LogError("Must contain 12 digits,the 13th digit is automatically added !");
                    break;
                case -39:
                    Debug.LogError("Only support digits");
                    break;
                case -1:
                    Debug.LogError("Please select one code type !");
                    break;
                case -128:
                    Debug.LogError("Contents length should be between 1 and 80 characters !");
                    break;
                default:
                    Debug.LogError("UnKnow Error....  switch (errorlog)");
                    break;

            }

        }
    }

    public override void btnHome(GameObject go)//Btn Event Register
    {
        SoundManager.Instance.PlayClickUI();
        NewUIManager.I.ShowUI(NewUIManager.eUI.Intro, false);
    }

public void btnLogIn()
	{
		SoundManager.Instance.PlayClickUI();

        // Going to mode select is delayed 0.5 s. Cancelling first means several taps schedule only
        // one screen change.
        login = UiLogin.LOGIN.Login_Member;


        CancelInvoke("InvokeModeSelect");
        Invoke("InvokeModeSelect", 0.5f);
	}

	void InvokeModeSelect()
	{
		UiRoot.ShowUI(UI.ModeSelect, true);
	}

	public void btnLoginNotMember()
	{
		SoundManager.Instance.PlayClickUI();

		// Korean system language switches the guest to meters and m/s before mode select.
		if (Application.systemLanguage == SystemLanguage.Korean)
        {
            UiOptionDR.Meter_Yard = UiOptionDR.MeterYard.Meter;
            UiOptionDR.Speed_Unit = UiOptionDR.SpeedUnit.Meter_S;
        }

        this.login = UiLogin.LOGIN.Login_NotMember;
        UserDataModel.isGuestLogin = true;

        // The pressed look stays until OnEnable resets the sprite and the label color.
        btnGuestLogin.normalSprite = "GuestLogin_Down";
        lblGuestLogin.color = colorLabelPress;

        CancelInvoke("InvokeModeSelect");
        Invoke("InvokeModeSelect", 0.5f);
	}

    /// <summary>
    /// Works together with the drag handlers so the label stays pressed-white only while the finger
    /// is on the button.
    /// </summary>
    private void ButtonPress(GameObject sender, bool state)
    {
        if(state == true)
        {
            lblGuestLogin.color = colorLabelPress;
        }
        else
        {
            lblGuestLogin.color = colorLabelOrg;
        }
    }

    private void ButtonDragOut(GameObject sender)
    {
        lblGuestLogin.color = colorLabelOrg;
    }

    private void ButtonDragOver(GameObject sender)
    {
        lblGuestLogin.color = colorLabelPress;
    }
}
