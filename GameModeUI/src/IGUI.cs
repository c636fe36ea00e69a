using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen and popup under the GUIManager. The GUIManager links and initialises each
/// one, then shows and hides it; a screen sets its animations and open/close callbacks in Init.
/// </summary>
public abstract class IGUI : MonoBehaviour
{
    [SerializeField]
    private GUIManager.UIType uiType = GUIManager.UIType.GUI;

    protected List<IAnimation> showUIAnim = new List<IAnimation>();
    protected List<IAnimation> hideUIAnim = new List<IAnimation>();

    private Action openStartCallback;
    private Action openEndCallback;
    private Action closeStartCallback;
    private Action closeEndCallback;

    // Keypad keys this screen answers while it is shown.
    private readonly Dictionary<AutoTee.KeyType, Action> keypad = new Dictionary<AutoTee.KeyType, Action>();

    public GUIManager.UIType GetUIType()
    {
        return uiType;
    }

    public virtual void SetLink()
    {
    }

    public virtual void Init()
    {
    }

    // The key's callback is pushed on the keypad each time the screen shows; the screen removes it
    // when it closes.
    protected void SetKeypad(AutoTee.KeyType key, Action callback)
    {
        keypad[key] = callback;
    }

    private void PushKeypad()
    {
        foreach (var pair in keypad)
            AutoTee.AddInputCallback(pair.Key, pair.Value);
    }

    // The first callback runs when the screen starts to open, the second when its animations end.
    protected void SetOpenCallback(Action start, Action end)
    {
        openStartCallback = start;
        openEndCallback = end;
    }

    // The first callback runs when the screen starts to close, the second once it is hidden.
    protected void SetCloseCallback(Action start, Action end)
    {
        closeStartCallback = start;
        closeEndCallback = end;
    }

    public void ShowGUI()
    {
        gameObject.SetActive(true);
        PushKeypad();
        openStartCallback?.Invoke();
        PlayAnimations(showUIAnim, () => openEndCallback?.Invoke());
    }

    public void ShowGUIImmediately()
    {
        gameObject.SetActive(true);
        PushKeypad();
        openStartCallback?.Invoke();
        openEndCallback?.Invoke();
    }

    public void HideGUI()
    {
        closeStartCallback?.Invoke();
        PlayAnimations(hideUIAnim, () =>
        {
            gameObject.SetActive(false);
            closeEndCallback?.Invoke();
        });
    }

    public void HideGUIImmediately()
    {
        closeStartCallback?.Invoke();
        gameObject.SetActive(false);
        closeEndCallback?.Invoke();
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    // Calls done once every animation of the list has ended (at once when there are none).
    private void PlayAnimations(List<IAnimation> anims, Action done)
    {
        int remain = 0;
        if (anims != null)
            foreach (var anim in anims)
                if (anim != null)
                    remain++;
        if (remain == 0 || !gameObject.activeInHierarchy)
        {
            done();
            return;
        }
        foreach (var anim in anims)
            if (anim != null)
                anim.StartAnimation(() =>
                {
                    if (--remain == 0)
                        done();
                });
    }
}
