/*
 * Picks a tee-up driver from SettingInfo one second after start and adds the matching components.
 * SetTime and Recovery then reach that driver through two delegates chosen in Init. Recovery
 * counts closely spaced calls and asks for a longer delay after repeated failures.
 */
using System;
using UnityEngine;

public class AutoTeeUpWrapper : MonoBehaviour
{
    public static AutoTeeUpWrapper i;

    Action<int> cbSetTime;
    Action<float> cbRecovery;

    public enum AutoTeeUpType : int
    {
        None,
        Type1,
        Type2
    }

    public const float maxRecoveryTime = 10f;
    const float recoveryTime = 60f;

    bool bSuccessConnected = false;

    public static AutoTeeUpType typeAutoTeeUp = AutoTeeUpType.Type1;

    int recoveryCount;
    float prevRecoveryTime = -999;

    void Awake()
    {
        i = this;
        // No driver until Init has read the setting.
        typeAutoTeeUp = AutoTeeUpType.None;
    }

    void Start()
    {
        Invoke("Init", 1.0f);
    }

    void Init()
    {
        if (null == SettingInfo.Instance)
        {
            Debug.LogError("Error... AutoTeeUpWrapper::Start()... if(null == SettingInfo.Instance)");
            return;
        }
        // Setting 2 selects AutoTeeUpCT, and 1 selects AutoTeeUp plus AutoTeeUpLog. Any other
        // value, or a null SettingInfo, leaves the type None and both delegates unassigned.
        if (2 == SettingInfo.Instance.AutoTeeUp)
        {
            typeAutoTeeUp = AutoTeeUpType.Type2;
            cbSetTime = cbSetTime_2;
            cbRecovery = cbRecovery_2;

            gameObject.AddComponent<AutoTeeUpCT>();
        }
        else if (1 == SettingInfo.Instance.AutoTeeUp)
        {
            typeAutoTeeUp = AutoTeeUpType.Type1;
            cbSetTime = cbSetTime_1;
            cbRecovery = cbRecovery_1;

            gameObject.AddComponent<AutoTeeUp>();
            gameObject.AddComponent<AutoTeeUpLog>();
        }
    }

    void cbSetTime_1(int t)
    {
        AutoTeeUp.i.SendSetTime(t);
    }

    void cbSetTime_2(int t)
    {
        // A positive time starts the device. Zero or less schedules an end through InvokeSendEnd
        // with 5.
        if (t > 0)
        {
            AutoTeeUpCT.i.SendStart();
        }
        else
        {
            AutoTeeUpCT.i.InvokeSendEnd(5f);
        }
    }

    void cbRecovery_1(float t)
    {
        AutoTeeUp.i.InvokeRecovery(t);
    }

    void cbRecovery_2(float t)
    {
        AutoTeeUpCT.i.InvokeRecovery(t);
    }

    // --------- public -----------

    public void SetTime(int t)
    {
        // Returning on None keeps cbSetTime, which stays unassigned until Init, from being called.
        if(typeAutoTeeUp == AutoTeeUpType.None) {
            return;
        }
        cbSetTime(t);
    }

    public void Recovery(float t = maxRecoveryTime)
    {
        // The counter resets once more than 60 seconds have passed since the last call, and
        // prevRecoveryTime starting at -999 makes the first call reset it. From the 11th call
        // onward, with gaps of 60 seconds or less, the driver gets maxRecoveryTime (10) instead of
        // 0.
        if(Time.realtimeSinceStartup - prevRecoveryTime > recoveryTime) {
            recoveryCount = 0;
        }
        recoveryCount++;
        prevRecoveryTime = Time.realtimeSinceStartup;

        if (recoveryCount > 10)
        {
            cbRecovery(maxRecoveryTime);
        }
        else
        {
            cbRecovery(0);
        }
    }
    public void SuccessConnect()
    {
        bSuccessConnected = true;
    }
}
