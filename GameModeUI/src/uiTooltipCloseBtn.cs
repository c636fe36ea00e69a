/*
 * Popup with a close button that shows one of the listText messages about sensor network problems.
 * CheckSensorConnect runs once in Start and maps UtilUnit's IP state to a message: setting error,
 * lost connection or low speed; other states hide the popup. Event_Error_SensorApi, registered in
 * Awake, sends the error text through VCHttp and shows message 3. With a HIKVISION or
 * SELLAFEN_SIDE sensor the popup is always hidden. Under a Japanese system language, Awake moves
 * the popup and close button 45 units right and widens the background to 620.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 소켓 tooltip 및 sensorIp 문제 발생시 닫기 버튼
/// </summary>

public class UiTooltipCloseBtn : MonoBehaviour
{
    public static UiTooltipCloseBtn i = null;

    public List<GameObject> listText; //0: 일반 소켓문제, 1:sensor Ip문제, 2:Ip속도문제, 3:사진찍으면서  b소켓 문제발생

    private void Awake()
    {
        i = this;

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + 45f, transform.localPosition.y, transform.localPosition.z);

            var tBg = transform.Find("bg");
            if (tBg != null)
            {
                tBg.GetComponent<UISprite>().width = 620;
            }

            var tBtn = transform.Find("btn_close");
            if (tBtn != null)
            {
                tBtn.localPosition = new Vector3(tBtn.localPosition.x + 45f, tBtn.localPosition.y, tBtn.localPosition.z);
            }
        }


        // Removing first avoids registering the handler twice if Awake runs again.
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.Error_SensorApi, Event_Error_SensorApi);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.Error_SensorApi, Event_Error_SensorApi, false);
    }

    public void Event_Error_SensorApi(object[] args)
    {
        string errMsg = string.Empty;
        // Without arguments a fixed message is sent; with them args[0] must be a string or the
        // cast throws.
        if (args != null && args.Length > 0)
        {
            errMsg = (string)args[0];
            VCHttp.i.CheckSellafenConnectSpeed(errMsg);
        }
        else
        {
            VCHttp.i.CheckSellafenConnectSpeed("센서 api 에러 발생... EventEnum.Error_SensorApi");
        }


        // SetText runs after SetActive(true), so for HIKVISION or SELLAFEN_SIDE the panel ends up
        // hidden.
        gameObject.SetActive(true);
        SetText(3);
    }

    // Start is called before the first frame update
    void Start()
    {
        CheckSensorConnect();
    }

    public void OnClick()
    {
        // Only hides the popup; a later sensor error event or CheckSensorConnect can show it
        // again.
        gameObject.SetActive(false);
    }

    public void SetText(int type)
    {        
        if (HWSensor.nowSensor == Define.SENSOR_TYPE.HIKVISION || HWSensor.nowSensor == Define.SENSOR_TYPE.SELLAFEN_SIDE)
        {
            gameObject.SetActive(false);
            return;
        }

        // A type past the end of listText returns and leaves the current messages as they are.
        if (listText.Count <= type)
        {
            return;
        }
        
        // Hiding all messages before showing one leaves exactly one visible.
        foreach (var obj in listText)
        {
            obj.SetActive(false);
        }

        listText[type].SetActive(true);        
    }

    public void CheckSensorConnect()
    {
        long nSpeed = -1;
        // The check runs before the sensor type test; nSpeed is filled by reference and only used
        // in the messages below.
        var socketState = UtilUnit.CheckSensorConnect(ref nSpeed);
        if (HWSensor.nowSensor == Define.SENSOR_TYPE.HIKVISION || HWSensor.nowSensor == Define.SENSOR_TYPE.SELLAFEN_SIDE)
        {
            gameObject.SetActive(false);
            return;
        }

        switch (socketState)
        {
            case UtilUnit.IP_STATE.Error_IpSetting:
                SetText(0);
                gameObject.SetActive(true);
                BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "SellafenConnectSpeed", "인텔 랜카드 라온센서IP 설정 오류");
                return;
            case UtilUnit.IP_STATE.Error_Connect:
                {
                    // If UtilUnit.firstCheckState was Normal, the lost connection shows message 3;
                    // otherwise it shows the sensor IP message 1.
                    if (UtilUnit.firstCheckState == UtilUnit.IP_STATE.Normal)
                    {
                        SetText(3);
                    }
                    else
                    {
                        SetText(1);
                    }

                    gameObject.SetActive(true);
                    VCHttp.i.CheckSellafenConnectSpeed("인텔 랜카드 센서 네트워크 끊어짐.  속도 : " + nSpeed.ToString());
                }
                return;
            case UtilUnit.IP_STATE.Error_LowSpeed:
                SetText(2);
                gameObject.SetActive(true);
                VCHttp.i.CheckSellafenConnectSpeed("인텔 랜카드 센서 네트워크 속도 문제 발생.  속도 : " + nSpeed.ToString());
                return;
            // Any state not listed above hides the popup.
            default:
                gameObject.SetActive(false);
                return;
        }
    }


}
