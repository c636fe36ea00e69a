/*
 * End-of-round 9-hole scorecard: Init binds the keypad Function key to closing, and closing
 * returns to mode select, drops that binding and hides the card.
 */
using UnityEngine;

public class UI_Game_ScoreCard9_Ending : UI_Game_ScoreCard
{
    public override void Init()
    {
        base.Init();

        SetKeypad(AutoTee.KeyType.Function, OnCloseBtn);
    }

    public void OnCloseBtn()
    {
        UiRoot.ShowUI(UiRoot.UI.ModeSelect, true);
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function); // Keypad Button Removed
        GUIManager.Instance.HideUI<UI_Game_ScoreCard9_Ending>();
    }
}
