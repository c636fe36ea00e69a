/*
 * Exit confirmation popup. OK goes back to full resolution, logs out, resets the mode and returns
 * to the intro screen; Result opens the result UI.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UiExitPopup : UiRoot
{
    public static UiExitPopup i;

    protected override void Awake()
    {
        ui = UI.ExitPopup;
        base.Awake();
        i = this;
        gameObject.SetActive(false);
        dicStopMotionUi.Add(this, gameObject);
    }

    /// <summary>
    /// Starting at -999 lets the first click always pass the check below.
    /// </summary>
    float clickTime = -999;
    public void btnOk()
    {
        // Clicks less than 2 seconds after the last accepted one are ignored. realtimeSinceStartup
        // is not affected by timeScale.
        if (Time.realtimeSinceStartup - clickTime < 2f)
        {
            return;
        }

        EventManager.Notify(EventEnum.RESOLUTION_FULL);
        clickTime = Time.realtimeSinceStartup;
        Singleton<SoundManager>.Instance.PlayClickUI();
        UiModeSelect.i.mode = UiModeSelect.MODE.None;
        VCHttp.i.ReqLogout();
        ProjectUI.i.SetActive(ProjectUI.UI.Intro);
        NewUIManager.I.ShowUI(NewUIManager.eUI.Intro, false);
        SetActive(false);
    }

    public void btnCancel()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
    }

    public void btnResult()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
        ShowUI(UI.Result);
    }
}
