/// <summary>
/// Round menu for long drive: closing hides this type, and the score button opens the long-drive
/// scorecard in popup mode instead of a hole-count card.
/// </summary>
public class UI_LongDrive_Menu : UI_Menu
{
    public override void OnClose()
    {
        GUIManager.Instance.HideUI<UI_LongDrive_Menu>();
    }

    public override void OnScoreBtn()
    {
        OnClose();
        GUIManager.Instance.ShowUI<UI_ScoreCard_LongDrive>();
        GUIManager.Instance.GetUI<UI_ScoreCard_LongDrive>().ShowUI(ScoreCard.UIType.Popup);
    }
}
