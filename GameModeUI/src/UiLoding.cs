/*
 * Loading screen. It registers like the other UiRoot screens, hides itself in Start, and while
 * enabled it hides the shot range overlays.
 */
using UnityEngine;

public class UiLoding : UiRoot
{
    public static UiLoding i;

    protected override void Awake()
    {
        ui = UI.Loading;
        base.Awake();

        i = this;

        // 일정시간 이상일 때 멈추는 오브젝트 추가
        UiRoot.dicStopMotionUi.Add(this, gameObject);
    }

    protected override void Start()
    {
        base.Start();

        SetActive(false);
    }

    void OnEnable()
    {
        // Each overlay is hidden only if its static instance exists.
        if (UiShotRange.i != null)
        {
            UiShotRange.i.SetActive(false);
        }

        if (UiShotCarryRange.i != null)
        {
            UiShotCarryRange.i.SetActive(false);
        }
    }
    public override void SetActive(bool active)
    {
        base.SetActive(active);
    }
}
