/*
 * Shows one of three GameObjects for the normal, pressed and hovered looks of a button. Awake maps
 * each state to an object, with fallbacks when one is unassigned. It then wraps each mapping in
 * the base class's actions, so UIButtonEvent's choices turn into object switches.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIButtonObject : UIButtonEvent
{
    [SerializeField]
    private GameObject onNormalObject;

    [SerializeField]
    private GameObject onPressObject;

    [SerializeField]
    private GameObject onHoverObject;

    private Dictionary<ButtonEventType, GameObject> eventDic = new Dictionary<ButtonEventType, GameObject>();


    private void Awake()
    {
        this.eventDic.Clear();
        this.eventDic.Add(ButtonEventType.Normal, this.onNormalObject);

        // Press falls back to the hover object, then to normal; e.g. with only normal and hover
        // assigned, a press shows the hover object.
        if (null != this.onPressObject)
        {
            this.eventDic.Add(ButtonEventType.Press, this.onPressObject);
        }
        else if(null != this.onHoverObject)
        {
            this.eventDic.Add(ButtonEventType.Press, this.onHoverObject);
        }
        else
        {
            this.eventDic.Add(ButtonEventType.Press, this.onNormalObject);
        }

        // Hover falls back to the press object, then to normal.
        if (null != this.onHoverObject)
        {
            this.eventDic.Add(ButtonEventType.Hover, this.onHoverObject);
        }
        else if(null != this.onPressObject)
        {
            this.eventDic.Add(ButtonEventType.Hover, this.onPressObject);
        }
        else
        {
            this.eventDic.Add(ButtonEventType.Hover, this.onNormalObject);
        }


        this.onNormalEvent = () => { this.ActiveButton(this.eventDic[ButtonEventType.Normal]); };
        this.onPressEvent = () => { this.ActiveButton(this.eventDic[ButtonEventType.Press]); };
        this.onHoverEvent = () => { this.ActiveButton(this.eventDic[ButtonEventType.Hover]); };
    }

    private void ActiveButton(GameObject type)
    {
        // Each assigned object is active only when it is the chosen one; when fallbacks make two
        // states share an object, that object stays on between them.
        this.ActiveButton(this.onNormalObject, this.onNormalObject == type);
        this.ActiveButton(this.onPressObject, this.onPressObject == type);
        this.ActiveButton(this.onHoverObject, this.onHoverObject == type);
    }

    private void ActiveButton(GameObject button, bool bActive)
    {
        if (null != button && button.activeSelf != bActive)
        {
            button.SetActive(bActive);
        }
    }
}
