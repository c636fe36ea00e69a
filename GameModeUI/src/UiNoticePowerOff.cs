/*
 * Powers the machine off on request: ShowMessageEndGame schedules InvokePowerOff, which starts the
 * system shutdown process and then quits the application.
 */
using UnityEngine;

/// <summary>
/// Power-off notice; each call restarts the 2 s delay.
/// </summary>
public class UiNoticePowerOff : UiRoot
{
    public static UiNoticePowerOff i;

    protected override void Awake()
    {
        ui = UI.NoticePowerOff;
        base.Awake();
        i = this;
    }
    protected override void Start()
    {
        base.Start();
        SetActive(false);
    }

    void InvokePowerOff()
    {
        // The /s /t 0 arguments request an immediate shutdown; the process starts without a shell
        // or window.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("shutdown", "/s /t 0") { CreateNoWindow = true, UseShellExecute = false });
        Application.Quit();
    }

    public void ShowMessageEndGame()
    {
        CancelInvoke("InvokePowerOff");
        Invoke("InvokePowerOff", 2.0f);
    }
}
