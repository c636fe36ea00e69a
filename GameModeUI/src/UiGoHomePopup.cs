/*
 * Go-home confirmation popup. OK sets isInGameOpen on the mode selection screen and shows it;
 * Cancel only closes the popup.
 */
using UnityEngine;

public class UiGoHomePopup : UiRoot
{
    public static UiGoHomePopup i;
    
    protected override void Awake()
    {
        ui = UI.GoHomePopup;
        base.Awake();
        i = this;
        gameObject.SetActive(false);
        dicStopMotionUi.Add(this, gameObject);
    }

    public void btnOk()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        UiModeSelect.i.isInGameOpen = true;
        ShowUI(UI.ModeSelect);
        SetActive(false);
    }

    public void btnCancel()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
    }
}
