/// <summary>
/// 18-hole scorecard opened from the round menu: the Function key closes it without leaving the
/// round, and the current hole's score is left out.
/// </summary>
public class UI_Game_ScoreCard18_Popup : UI_Game_ScoreCard
{
    public override void Init()
    {
        base.Init();

        SetKeypad(AutoTee.KeyType.Function, OnCloseBtn);
    }

    public void OnCloseBtn()
    {
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function); // Keypad Button Removed
        GUIManager.Instance.HideUI<UI_Game_ScoreCard18_Popup>();
    }

    protected override bool IsNeedToShowCurrentHoleScore()
    {
        return false;
    }
}
