/*
 * Base for buttons driven by OnPress, OnHover and OnClick messages. Subclasses fill the three
 * actions, and this class picks one to run. A press over the button prefers press, a release still
 * over it prefers hover, and anything else uses normal; a missing action falls back to the other
 * one, then to normal. Clicks invoke the Inspector UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public abstract class UIButtonEvent : MonoBehaviour
{
    protected enum ButtonEventType
    {
        Normal,
        Press,
        Hover,
    }

    [SerializeField]
    private UnityEvent onClickEvent;
    protected System.Action onNormalEvent;
    protected System.Action onPressEvent;
    protected System.Action onHoverEvent;

    private void OnEnable()
    {
        // Awake runs before OnEnable, so subclasses that set onNormalEvent in Awake get their
        // normal look applied here.
        DoCallback(this.onNormalEvent);
    }

    private void OnPress(bool bPress)
    {
        if (bPress && UICamera.hoveredObject == this.gameObject)
        {
            this.activeEvent = (null != this.onPressEvent) ? this.onPressEvent : ((null != this.onHoverEvent) ? this.onHoverEvent : this.onNormalEvent);
        }
        else if(UICamera.hoveredObject == this.gameObject)
        {
            this.activeEvent = (null != this.onHoverEvent) ? this.onHoverEvent : ((null != this.onPressEvent) ? this.onPressEvent : this.onNormalEvent);
        }
        else
        {
            this.activeEvent = this.onNormalEvent;
        }

        this.DoCallback(this.activeEvent);
    }

    private void OnHover(bool bHover)
    {
        if (bHover)
        {
            this.activeEvent = (null != this.onHoverEvent) ? this.onHoverEvent : this.onNormalEvent;
        }
        else
        {
            this.activeEvent = this.onNormalEvent;
        }

        this.DoCallback(this.activeEvent);
    }

    private void DoCallback(System.Action uEvent)
    {
        if (null != uEvent)
        {
            uEvent();
        }
    }

    private void OnClick()
    {
        if (null != this.onClickEvent)
        {
            this.onClickEvent.Invoke();
        }
    }


    private System.Action activeEvent;
}
