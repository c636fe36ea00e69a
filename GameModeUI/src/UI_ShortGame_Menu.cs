/// <summary>
/// Round menu for the short game: closing hides this type, and the score button opens the near-pin
/// scorecard in popup mode.
/// </summary>
public class UI_ShortGame_Menu : UI_Menu
{
    public override void OnClose()
    {
        GUIManager.Instance.HideUI<UI_ShortGame_Menu>();
    }

    public override void OnScoreBtn()
    {
        OnClose();
        GUIManager.Instance.ShowUI<UI_ScoreCard_NearPin>();
        GUIManager.Instance.GetUI<UI_ScoreCard_NearPin>().ShowUI(ScoreCard.UIType.Popup);
    }
}
