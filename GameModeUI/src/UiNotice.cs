/*
 * Shows the end-of-game notice. ShowMessageEndGame hides the score card, shows label2 only for
 * verified non-guest users, starts a 5-second timer and exits the game when a Stroke instance
 * exists. Update returns to the Intro screen once the timer has run out.
 */
using UnityEngine;

public class UiNotice : UiRoot
{
    public static UiNotice i;

    public UILabel label1;
    public UILabel label2;

    UI next_ui;

    /// <summary>
    /// A positive value is the time the notice ends; -999 means no timer is running.
    /// </summary>
    float msgEndTime = -999.0f;
    public static bool bPowerOff = false;

    protected override void Awake()
    {
        ui = UI.Notice;
        base.Awake();
        i = this;

        dicStopMotionUi.Add(this, gameObject);
    }
    protected override void Start()
    {
        base.Start();
        SetActive(false);
    }

    public void ShowMessageEndGame()
    {
        GUIManager.Instance.HideUI<UI_Game_ScoreCard18_View_VC>();
        UI_Game_ScoreCard18_View_VC.i.HideKioskScoreBoard();
        if (UserDataModel.isGuestLogin == true || UserDataModel.isVerified == false)
        {
            label2.gameObject.SetActive(false);
        }
        else
        {
            label2.gameObject.SetActive(true);
        }

        msgEndTime = Time.realtimeSinceStartup + 5.0f;

        Debug.LogWarning("========= UiNotice Begin Time : " + Time.realtimeSinceStartup);

        if (null != Stroke.instance)
        {
            Singleton<GameSystem>.Instance.ExitGame(true);
        }
    }

    void Update()
    {
        if (0 < msgEndTime && msgEndTime < Time.realtimeSinceStartup)
        {
            Debug.LogWarning("========= UiNotice End Time : " + Time.realtimeSinceStartup);
            // Reset before showing Intro, so the switch happens once per notice.
            msgEndTime = -999.0f;
            NewUIManager.I.ShowUI(NewUIManager.eUI.Intro, false);
        }
    }
}
