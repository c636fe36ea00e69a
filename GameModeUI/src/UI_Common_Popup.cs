/*
 * A two-button confirmation popup: SetUI stores the message plus an OK action and an optional
 * cancel action, and each button hides the popup before running its action, if set.
 */
using UnityEngine;

public class UI_Common_Popup : IGUI
{
    [SerializeField]
    private UILabel mainText;

    private System.Action okBtnCallback = null;
    private System.Action cancelCallback = null;

    public void SetUI(string msg, System.Action okBtnCallback, System.Action cancelCallback = null)
    {
        mainText.text = msg;
        this.okBtnCallback = okBtnCallback;
        this.cancelCallback = cancelCallback;
    }

    public void OnClickOKBtn()
    {
        OnClose();
        // Only the OK path stops background music, and it does so before the OK action runs.
        Singleton<SoundManager>.Instance.StopBackgroundMusic();

        if (okBtnCallback != null)
        {
            okBtnCallback();
        }
    }

    public void OnClickCancelBtn()
    {
        OnClose();

        if (cancelCallback != null)
        {
            cancelCallback();
        }
    }

    public void OnClose()
    {
        GUIManager.Instance.HideUI<UI_Common_Popup>();
    }
}
