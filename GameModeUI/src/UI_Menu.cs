/*
 * In-round pause menu. Init fills every label of each button with its localized text, and each
 * button handler first closes the menu, then opens a scorecard or a popup. Mulligan, hole skip and
 * quit ask for confirmation through UI_Common_Popup, whose OK runs the GameSystem action; when a
 * mulligan or skip is not allowed, a one-button notice is shown instead. OnClose and OnScoreBtn
 * are virtual, and the long-drive and short-game menus override them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Menu : IGUI
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel closeBtnLabel;

    /// <summary>
    /// A button can carry several labels, and all of them get the same text.
    /// </summary>
    [SerializeField]
    private List<UILabel> scoreBtnLabel;
    [SerializeField]
    private List<UILabel> mulliganBtnLabel;
    [SerializeField]
    private List<UILabel> skipHoleBtnLabel;
    [SerializeField]
    private List<UILabel> quitGameBtnLabel;

    public override void Init()
    {
        base.Init();

        SetTextButton(scoreBtnLabel, TextLoader.Get(20056));
        SetTextButton(mulliganBtnLabel, TextLoader.Get(20057));
        SetTextButton(skipHoleBtnLabel, TextLoader.Get(20058));
        SetTextButton(quitGameBtnLabel, TextLoader.Get(20059));
        titleLabel.text = TextLoader.Get(20063);
        closeBtnLabel.text = TextLoader.Get(20005);
    }

    private void SetTextButton(List<UILabel> button, string text)
    {
        // A null list is skipped; an empty list changes nothing.
        if (button == null) return;

        foreach (var obj in button)
        {
            obj.text = text;
        }
    }

    public virtual void OnClose()
    {
        GUIManager.Instance.HideUI<UI_Menu>();
    }

    public virtual void OnScoreBtn()
    {
        OnClose();

        // Scorecard size follows the round's hole count: up to 6 holes uses the 6-hole card, 7 to
        // 9 the 9-hole card, and anything larger the 18-hole card; e.g. 9 holes opens
        // UI_Game_ScoreCard9_PopUp.
        var holeCount = RoundInfo.Instance.GameHoleCount;

        if (holeCount <= 6)
            GUIManager.Instance.ShowUI<UI_Game_ScoreCard6_Popup>();
        else if (holeCount <= 9)
            GUIManager.Instance.ShowUI<UI_Game_ScoreCard9_PopUp>();
        else
            GUIManager.Instance.ShowUI<UI_Game_ScoreCard18_Popup>();
    }

    public void OnMuliganBtn()
    {
        OnClose();

        // The check runs when the button is pressed; the mulligan itself runs only if the player
        // confirms with OK, and cancel does nothing.
        if (Singleton<GameSystem>.Instance.CanUseMulliganNow())
        {
            GUIManager.Instance.ShowUI<UI_Common_Popup>();
            GUIManager.Instance.GetUI<UI_Common_Popup>().SetUI(TextLoader.Get(20008), () =>
            {
                Singleton<GameSystem>.Instance.UseMulligan();
            }, null);
        }
        else
        {
            GUIManager.Instance.ShowUI<UI_Common_OneBtnPopup>();
            GUIManager.Instance.GetUI<UI_Common_OneBtnPopup>().SetUI(TextLoader.Get(20034));
        }

    }

    public void OnSkipHoleBtn()
    {
        OnClose();

        if (Singleton<GameSystem>.Instance.CanHoleSkip())
        {
            GUIManager.Instance.ShowUI<UI_Common_Popup>();
            GUIManager.Instance.GetUI<UI_Common_Popup>().SetUI(TextLoader.Get(20061), () =>
            {
                Singleton<GameSystem>.Instance.HoleSkip();
            }, null);
        }
        else
        {
            GUIManager.Instance.ShowUI<UI_Common_OneBtnPopup>();
            GUIManager.Instance.GetUI<UI_Common_OneBtnPopup>().SetUI(TextLoader.Get(20060));
        }
    }

    public void OnFinishRoundBtn()
    {
        OnClose();
        GUIManager.Instance.ShowUI<UI_Common_Popup>();
        GUIManager.Instance.GetUI<UI_Common_Popup>().SetUI(TextLoader.Get(20007), () =>
        {
            Singleton<GameSystem>.Instance.ExitGame(false);
        }, null);
    }
}
