/*
 * UiRoot screen that hides itself in Start and, while enabled, tries every half second to show
 * next_ui with UiRoot.ShowUI, logging an error instead while next_ui is UI.None.
 */
using UnityEngine;

public class UiWaitTime : UiRoot
{
    public static UiWaitTime i;

    UI next_ui;

    override protected void Awake()
    {
        base.Awake();

        i = this;
    }

    // Start is called before the first frame update
    override protected void Start()
    {
        base.Start();

        SetActive(false);
    }

    private void OnEnable()
    {
        InvokeRepeating("InvokeTime", 0.0f, 0.5f);
    }

    void InvokeTime()
    {
        if (next_ui == UI.None)
        {
            Debug.LogError("Error... UiNotice::InvokeNextUi().. " + next_ui.ToString());
            return;
        }

        UiRoot.ShowUI(next_ui, true);
    }
}
