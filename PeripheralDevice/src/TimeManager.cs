/*
 * Counts down a number of real-time seconds, polling every 0.02 s in a coroutine. It reports each
 * change of the rounded-up remaining seconds through an optional callback, and calls an end
 * callback once time runs out.
 */
using UnityEngine;
using System.Collections;

public class TimeManager : MonoBehaviour {
    private float startTime;
    private float endTime;
    private bool bCheckTime = false;

    [SerializeField]
    private float remainTime;
    [SerializeField]
    private int remainSecond;

    [SerializeField]
    private bool bPause;

    private const float deltaTime = 0.02f;

    private System.Action<int> checkTimeCallback = null;
    private System.Action endTimeCallback = null;

    /// <summary>
    /// A non-positive endTime disables the countdown, so neither callback fires; restarting stops
    /// any running CheckTime first.
    /// </summary>
    public void StartTime(int endTime, System.Action callback = null)
    {
        startTime = Time.realtimeSinceStartup;
        if (endTime <= 0)
        {
            bCheckTime = false;
        }
        else
        {
            this.endTime = startTime + endTime;
            bCheckTime = true;
        }

        remainTime = endTime;
        remainSecond = endTime;
        bPause = false;
        endTimeCallback = callback;

        StopCoroutine("CheckTime");
        StartCoroutine("CheckTime");
    }

    public void SetCheckTimeCallback(System.Action<int> callback)
    {
        checkTimeCallback = callback;
    }

    public void Pause(bool bPause)
    {
        this.bPause = bPause;
    }

    IEnumerator CheckTime()
    {
        while (bCheckTime == true)
        {
            yield return new WaitForSecondsRealtime (deltaTime);
            // The deadline is absolute, so time spent paused still counts; after resuming, the
            // remainder is recomputed from the real clock.
            if (bPause == false)
            {
                remainTime = endTime - Time.realtimeSinceStartup;
                // Example: 4.3 s left gives 5, which is reported only when the value changes.
                int int_remain_second = Mathf.CeilToInt(remainTime);
                if (remainSecond != int_remain_second)
                {
                    remainSecond = int_remain_second;
                    if (checkTimeCallback != null)
                        checkTimeCallback(remainSecond);
                }

                if (remainTime <= 0)
                {
                    bCheckTime = false;
                    if (endTimeCallback != null)
                        endTimeCallback();
                    break;
                }
            }

        }
    }
    void OnDestroy()
    {
        bCheckTime = false;
        StopCoroutine("CheckTime");
    }
}
