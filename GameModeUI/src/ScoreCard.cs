/*
 * Base for score card windows. ShowUI records how the card was opened, sets the close button and
 * background to match, then asks the subclass to refresh. ScoreCardItem is the per-row counterpart
 * whose UpdateUI each card calls.
 */
using UnityEngine;

public abstract class ScoreCardItem : MonoBehaviour
{
    public abstract void UpdateUI();
}

public abstract class ScoreCard : IGUI
{
    public enum UIType
    {
        View,
        Popup,
        End
    }

    protected UIType uiType { get; private set; }

    [SerializeField]
    GameObject background;
    [SerializeField]
    GameObject closeBtn;

    public void ShowUI(UIType uiType)
    {
        this.uiType = uiType;
        // View hides both, Popup shows only the close button, and End or any other value shows
        // both.
        switch (uiType)
        {
            case UIType.View:
                closeBtn.SetActive(false);
                background.SetActive(false);
                break;

            case UIType.Popup:
                closeBtn.SetActive(true);
                background.SetActive(false);
                break;

            case UIType.End:
            default:
                closeBtn.SetActive(true);
                background.SetActive(true);
                break;
        }

        UpdateUI();
    }
    protected abstract void UpdateUI();
    public abstract void CloseUI();
}
