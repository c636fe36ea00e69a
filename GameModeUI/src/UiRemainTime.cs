/*
 * Shows a countdown label that SetRemainTime starts by recording the real time at which the count
 * ends. While the object is active, InvokeRemainTime runs every half second, takes the seconds
 * left until that end time and passes them to GetTimeStringFormat. GetTimeStringFormat writes them
 * in the largest fitting unit, using terms loaded in Awake.
 */
using UnityEngine;

public class UiRemainTime : MonoBehaviour
{
    public static UiRemainTime i;
    public UILabel lblText;

    private int remainTime = -999;
    private float realtimeInit = -999;
    private float realtimeEnd = -999;
    string[] arr_str_time = new string[] { "hour", "min", "sec" };
    /// <summary>
    /// Hides itself at once, so the label stays hidden until SetActive(true) is called.
    /// </summary>
    void Awake()
    {
        i = this;
        this.gameObject.SetActive(false);
        arr_str_time[0] = TermModel.GetTermFromKey("VC_REMAIN_TIME_HOUR");
        arr_str_time[1] = TermModel.GetTermFromKey("VC_REMAIN_TIME_MIN");
        arr_str_time[2] = TermModel.GetTermFromKey("VC_REMAIN_TIME_SEC");
    }

    /// <summary>
    /// Cancelling first keeps re-enabling from stacking a second repeating call; the first update
    /// comes 0.5 seconds after enabling.
    /// </summary>
    void OnEnable()
    {
        this.CancelInvoke("InvokeRemainTime");
        this.InvokeRepeating("InvokeRemainTime", 0.5f, 0.5f);
    }
    void OnDisable()
    {
        this.CancelInvoke("InvokeRemainTime");
    }
    public void SetActive(bool show)
    {
        gameObject.SetActive(show);
    }
    public void SetRemainTime(int remainSecond)
    {
        remainTime = remainSecond;
        realtimeInit = Time.realtimeSinceStartup;
        realtimeEnd = Time.realtimeSinceStartup + remainSecond;
    }
    /// <summary>
    /// Examples: 37000 gives 10 hours, so the hour branch; 3725 gives "1" hour plus "2" minutes;
    /// 125 gives "2" minutes with the seconds dropped.
    /// </summary>
    public string GetTimeStringFormat(long time)
    {
       
        int date_value = (int)(time / 3600 / 24);
        int hour = (int)(time / 3600 % 24);
        int minute = (int)((time % 3600) / 60);
        int ss = (int)(time % 3600 % 60);
        string strRemainTime = "";
        if (date_value >0 || hour > 9)
        {
            int shour = date_value * 24 + hour;
            // Hours, including whole days, are capped at 999 to keep the label short.
            if (shour > 999)
                shour = 999;
            strRemainTime = shour.ToString() + arr_str_time[0];// "hour";
        }
        else if (hour > 0)
        {
            strRemainTime = hour.ToString();
            if (minute >0)
                strRemainTime = hour.ToString() + arr_str_time[0] +" "+ minute.ToString() + arr_str_time[1];  //"hour min";
            else
                strRemainTime = hour.ToString() + arr_str_time[0]; // "hour";
        }
        else if (minute > 0)
        {
            strRemainTime = minute.ToString() + arr_str_time[1]; // "min";
        }
        else
        {
            // A negative time makes minute and ss negative, so it shows "0" seconds; -125 gives
            // minute -2 and ss -5, clamped to 0.
            if (ss <= 0)
                ss = 0;
            strRemainTime = ss.ToString() + arr_str_time[2];  // "sec";
        }
        return strRemainTime;
    }
    void InvokeRemainTime()
    {
        // Before SetRemainTime is called, realtimeEnd is -999, so the difference is negative and
        // the label shows zero seconds.
        float second = realtimeEnd - Time.realtimeSinceStartup;
        string strRemainTime = GetTimeStringFormat((int)second);
        
        lblText.text = strRemainTime;
    }
}
