/*
 * Shows a session panel with the remaining time until VCHttp.tVSE.dtEndTime, the local clock, and
 * a count of good shots. GoodShot events only set incShotCount, and the one-second timer
 * InvokeRemineTime2 adds it to the shown count while redrawing the time. When
 * VCHttp.successFindMac is empty, RefreshTimeUI hides the time part and resets the count. Changes
 * to the VSE settings move the panel by secret mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiRemainTimeAndShotCount : MonoBehaviour
{
    public static UiRemainTimeAndShotCount i;

    public UILabel lblTime;
    public UILabel lblShotCount;
    public UILabel lblNowTime;

    public GameObject icoMinute;

    public GameObject goTime;
    public GameObject goShot;

    public GameObject goOffline;

    float remainTime = -999;
    int shotCount = 0;
    int incShotCount = 0;

    string[] arr_str_time_shot = new string[] { "min", "sec", "연습타수", "남은시간" };

    /// <summary>
    /// Each handler is removed before it is registered, so running Awake again does not add it a
    /// second time.
    /// </summary>
    void Awake()
    {
        i = this;
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.GoodShot, Event_GoodShot);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.GoodShot, Event_GoodShot, false);

        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange, false);
    }
    /// <summary>
    /// Start loads the localized terms into arr_str_time_shot and hides the panel; turning it
    /// inactive also cancels the timer that OnEnable started.
    /// </summary>
    void Start()
    {
        this.gameObject.SetActive(false);

        lblTime.text = "";

        arr_str_time_shot[0] = TermModel.GetTermFromKey("VC_REMAIN_TIME_MIN");
        arr_str_time_shot[1] = TermModel.GetTermFromKey("VC_REMAIN_TIME_SEC");
        arr_str_time_shot[2]= TermModel.GetTermFromKey("VC_SHOT_COUNT");
        arr_str_time_shot[3] = TermModel.GetTermFromKey("VC_REMAIN_TIME");

        RefreshTimeUI();

    }

    void RefreshTimeUI()
    {
        // A MAC value of one character or less counts as not found.
        Transform bg1 = goShot.transform.Find("bg");
        string strMacNO = VCHttp.successFindMac;
        if (strMacNO == string.Empty || strMacNO.Length <= 1)
        {
            goTime.SetActive(false);
            goShot.transform.localPosition = new Vector3(-205, goShot.transform.localPosition.y, goShot.transform.localPosition.z);

            if (null != bg1)
            {
                bg1.GetComponent<UISprite>().width = 260;
                lblShotCount.width = 250;
            }
            // Without a found MAC the shot count is cleared every time the panel is enabled.
            Reset();
        }
        else
        {
            goTime.SetActive(true);
            goShot.transform.localPosition = Vector3.zero;
            if (null != bg1)
            {
                bg1.GetComponent<UISprite>().width = 260;
                lblShotCount.width = 250;
            }
        }
    }    
    void OnEnable()
    {
        this.CancelInvoke("InvokeRemineTime2");
        this.InvokeRepeating("InvokeRemineTime2", 0f, 1.0f);
        RefreshTimeUI();
    }
    void OnDisable()
    {
        this.CancelInvoke("InvokeRemineTime2");
    }
    void OnDestroy()
    {
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.GoodShot, Event_GoodShot);
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.VSE_SettingDataChange, Event_VSE_SettingDataChange);
    }

    /// <summary>
    /// Only raises a flag; several GoodShot events between two timer ticks add a single shot.
    /// </summary>
    public void Event_GoodShot(object[] args)
    {
        incShotCount = 1;
    }
    public void Reset()
    {
        shotCount = 0;
        incShotCount = 0;
        lblShotCount.text = arr_str_time_shot[2]/*"연습타수"*/ + " : " + shotCount;
    }
    public void SetTime(int minute)
    {
        remainTime = Time.realtimeSinceStartup + (60f * minute);
    }
    /// <summary>
    /// Counts down to the time given to SetTime, showing seconds at 60 or fewer and whole minutes
    /// above that; once past the end it restarts two hours ahead.
    /// </summary>
    public void InvokeRemainTime()
    {
        if (incShotCount > 0)
        {
            shotCount += incShotCount;
            incShotCount = 0;
            lblShotCount.text = arr_str_time_shot[2]/*"연습타수"*/ + " : " + shotCount;
        }

        float second = remainTime - Time.realtimeSinceStartup;

        if (second < 0)
            remainTime = Time.realtimeSinceStartup + 7200;
        int number = 0;
        if (second <= 60)
        {
            number = (int)(second);
            lblTime.text = arr_str_time_shot[3] + " : " + number;
        }
        else
        {
            number = (int)(second / 60);
            lblTime.text = arr_str_time_shot[3] + " : " + number;
        }
    }
    public void CheckRemainTime()
    {
        InvokeRemineTime2();
    }

    /// <summary>
    /// Runs every second while enabled: it adds any pending shot, then shows the time left to the
    /// VSE end time, rounded up to whole minutes, or in seconds at the last minute.
    /// </summary>
    public void InvokeRemineTime2()
    {
        bool blink = false;
        string remainTimeString;
        if (incShotCount > 0)
        {
            shotCount += incShotCount;
            incShotCount = 0;
            lblShotCount.text = arr_str_time_shot[2]/*"연습타수"*/ + " : " + shotCount;
        }

        VCHttp.timeVSE tVSE = VCHttp.tVSE;

        if (System.DateTime.UtcNow.Ticks < tVSE.dtEndTime.Ticks)
        {
            icoMinute.SetActive(true);
            var leftTime = tVSE.dtEndTime.Subtract(System.DateTime.UtcNow);
            int remainTime = (int)(leftTime.TotalMinutes);
            // Partial minutes round up: 4 min 30 s gives 4 plus 1, so "5" minutes is shown and,
            // being under 6, it blinks.
            if ((int)leftTime.TotalSeconds % 60 > 0)
                remainTime++;


            if (remainTime > 1)
            {
                remainTimeString = string.Format(arr_str_time_shot[3] + ":" + "{0}" + arr_str_time_shot[0], remainTime);
            }
            else
            {
                // Example: 45 seconds left gives remainTime 0 + 1 = 1, so this branch shows "45"
                // seconds.
                int min = (int)leftTime.TotalSeconds;
                remainTimeString = string.Format(arr_str_time_shot[3] + ":" + "{0}" + arr_str_time_shot[1], min);
            }
            if (remainTime < 6)
            {
                blink = true;
            }
        }
        else
        {
            // After the end time the label reads zero minutes, loses the minute icon and blinks.
            remainTimeString = string.Format(arr_str_time_shot[3] + ":" + "{0}" + arr_str_time_shot[0], 0);
            icoMinute.SetActive(false);
            blink = true;
        }

        lblTime.text = remainTimeString;
        lblNowTime.text = System.DateTime.Now.ToString("HH:mm");
        if (blink)
        {
            lblTime.color = Color.red;
            // Toggling the label's active state on each one-second tick makes it blink on and off.
            lblTime.gameObject.SetActive(!lblTime.gameObject.activeSelf);
        }
        else
        {
            lblTime.color = Color.white;
            lblTime.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Secret mode moves the whole panel to x = 15, otherwise to x = -540; outside Korean the shot
    /// part is moved too, overriding the position RefreshTimeUI set.
    /// </summary>
    public void Event_VSE_SettingDataChange(object[] args)
    {
        if (VSE_Setting.i.GetSecretMode())
        {
            gameObject.transform.localPosition = new Vector3(15, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            if (Application.systemLanguage != SystemLanguage.Korean)
            {
                goShot.transform.localPosition = new Vector3(-60, goShot.transform.localPosition.y, goShot.transform.localPosition.z);
            }

        }
        else
        {
            gameObject.transform.localPosition = new Vector3(-540, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            if (Application.systemLanguage != SystemLanguage.Korean)
            {
                goShot.transform.localPosition = new Vector3(-205, goShot.transform.localPosition.y, goShot.transform.localPosition.z);
            }

        }
    }
}
