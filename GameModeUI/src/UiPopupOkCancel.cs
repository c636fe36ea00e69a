/*
 * Shows one shared message popup, either with a single OK button or with OK and Cancel, and runs
 * the callback that matches the button pressed. Opening the popup replaces any callbacks left from
 * an earlier opening. Every close path clears both callbacks, so each fires at most once per
 * opening. Awake stores the instance and hides the object, so the popup starts closed.
 */
using UnityEngine;

public class UiPopupOkCancel : MonoBehaviour
{
    public static UiPopupOkCancel i;

    protected System.Action CallbackOk { get; private set; }
    protected System.Action CallbackCancel { get; private set; }

    public void SetCallbackOk(System.Action callback)
    {
        CallbackOk = callback;
    }
    public void SetCallbackCancel(System.Action callback)
    {
        CallbackCancel = callback;
    }

    public UILabel lblMessage;
    public UIButton _1OkButton;
    public UIButton _2OkButton;
    public UIButton _2CancelButton;

    void Awake()
    {
        i = this;
        this.gameObject.SetActive(false);
    }

    public void OpenOkPopup(string msg, System.Action callbackOk = null)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        lblMessage.text = msg;
        // CallbackCancel is cleared because this form has no cancel button. SetState resets all
        // three buttons, hidden ones included, so none reappears in a leftover state.
        CallbackOk = callbackOk;
        CallbackCancel = null;
        this.gameObject.SetActive(true);
    
        _1OkButton.gameObject.SetActive(true);
        _2OkButton.gameObject.SetActive(false);
        _2CancelButton.gameObject.SetActive(false);

        _1OkButton.SetState(UIButtonColor.State.Normal, true);
        _2OkButton.SetState(UIButtonColor.State.Normal, true);
        _2CancelButton.SetState(UIButtonColor.State.Normal, true);
    }

    public void OpenOkCancelPopup(string msg, System.Action callbackOk = null, System.Action callbackCancel = null)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        lblMessage.text = msg;
        CallbackOk = callbackOk;
        CallbackCancel = callbackCancel;
        this.gameObject.SetActive(true);

        _1OkButton.gameObject.SetActive(false);
        _2OkButton.gameObject.SetActive(true);
        _2CancelButton.gameObject.SetActive(true);

        _1OkButton.SetState(UIButtonColor.State.Normal, true);
        _2OkButton.SetState(UIButtonColor.State.Normal, true);
        _2CancelButton.SetState(UIButtonColor.State.Normal, true);
    }

    public void btnOk()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // The callback is copied and both fields are cleared before it runs, so a callback that
        // opens a new popup keeps the callbacks it sets rather than having them wiped afterwards.
        this.gameObject.SetActive(false);
        System.Action callback = this.CallbackOk;
        this.CallbackOk = null;
        this.CallbackCancel = null;
        if (callback != null)
            callback();
    }

    public void btnCancel()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        this.gameObject.SetActive(false);
        System.Action callback = this.CallbackCancel;
        this.CallbackOk = null;
        this.CallbackCancel = null;
        if (callback != null)
            callback();
    }
    /// <summary>
    /// Closes without running either callback.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
        CallbackOk = null;
        CallbackCancel = null;
    }
}
