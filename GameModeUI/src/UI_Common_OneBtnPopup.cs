/*
 * A one-button message popup: SetUI sets the text and an optional action, and OK hides the popup
 * before running that action, if any. The stored action is not cleared on close.
 */
using UnityEngine;

public class UI_Common_OneBtnPopup : IGUI
{
    [SerializeField]
    private UILabel mainText;

    private System.Action okBtnCallback;

    public void SetUI(string msg, System.Action okBtnCallback = null)
    {
        mainText.text = msg;
        this.okBtnCallback = okBtnCallback;
    }

    public void OnClose()
    {
        GUIManager.Instance.HideUI<UI_Common_OneBtnPopup>();
    }

    public void OnClickOKBtn()
    {
        OnClose();

        if (okBtnCallback != null)
        {
            okBtnCallback();
        }
    }
}
