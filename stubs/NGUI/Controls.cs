// Stand-in for NGUI's input and value controls: text input, progress bar, slider and scroll bar.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    private string valueText = string.Empty;
    private bool selected;

    public string defaultText { get; set; } = string.Empty;
    public int characterLimit { get; set; }
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onFocusLost = new List<EventDelegate>();
    // The label that shows the text.
    public UILabel label;

    // The text, cut to characterLimit (0: no limit), shown in the label; a change runs onChange.
    public string value
    {
        get { return valueText; }
        set
        {
            string text = value ?? string.Empty;
            if (characterLimit > 0 && text.Length > characterLimit)
            {
                text = text.Substring(0, characterLimit);
            }
            if (text != valueText)
            {
                valueText = text;
                if (label != null)
                {
                    label.text = text;
                }
                EventDelegate.Execute(onChange);
            }
        }
    }

    // Losing the selection runs onFocusLost.
    public bool isSelected
    {
        get { return selected; }
        set
        {
            bool lost = selected && !value;
            selected = value;
            if (lost)
            {
                EventDelegate.Execute(onFocusLost);
            }
        }
    }

    // What the Enter key does in a selected input: onSubmit runs.
    public void Submit() { EventDelegate.Execute(onSubmit); }
}

public class UIProgressBar : MonoBehaviour
{
    private float valueAmount;

    public Transform thumb;
    public UIWidget backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // 0..1; a change moves the thumb along the background's width and runs onChange.
    public float value
    {
        get { return valueAmount; }
        set
        {
            float amount = Mathf.Clamp01(value);
            if (Mathf.Approximately(amount, valueAmount))
            {
                return;
            }
            valueAmount = amount;
            if (thumb != null && backgroundWidget != null)
            {
                Vector3 p = thumb.localPosition;
                thumb.localPosition = new Vector3((amount - 0.5f) * backgroundWidget.width, p.y, p.z);
            }
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
    private float size = 1f;

    // The part of the bar the handle covers, 0..1.
    public float barSize
    {
        get { return size; }
        set { size = Mathf.Clamp01(value); }
    }
}
