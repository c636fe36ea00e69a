/*
 * Shows the total shot distance, with the unit label placed to the right of the number and the
 * pair centred around x 0. Awake registers the unit and secret-mode handlers, and Start applies
 * the unit and hides the object. SetRange remembers the value, passes it to UiShotRemainRange.i
 * and lays out both labels. SetActive toggles this object and UiShotRemainRange.i together.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UiShotRange : MonoBehaviour
{
    public static UiShotRange i;
    public UILabel lblText;
    public UILabel lblTextMeter;

    Vector3 posTextMeter = Vector3.zero;
    /// <summary>
    /// -999 means no range has been shown yet; a unit change redraws only ranges above zero.
    /// </summary>
    float oldRange = -999;

    void Awake()
    {
        i = this;

        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
        EventManager.Register(EventEnum.MeterYardChange, Event_MeterYardChange, false);
        EventManager.Remove(EventEnum.ChangeSecretMode, Event_ChangeSecretMode);
        EventManager.Register(EventEnum.ChangeSecretMode, Event_ChangeSecretMode, false);

        
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                {
                    // 폰트변경
                    GUIManager.Instance.ChangeAllFont(lblText.gameObject
                        , "Fonts/Roboto/Roboto-Medium");
                    GUIManager.Instance.ChangeAllFont(lblTextMeter.gameObject
                        , "Fonts/Roboto/Roboto-Regular");
                }
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        Event_MeterYardChange(null);

        SetActive(false);
    }

    void OnDestroy()
    {
        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
        EventManager.Remove(EventEnum.ChangeSecretMode, Event_ChangeSecretMode);
    }

    /// <summary>
    /// Measures the unit label at its natural size, then moves the number left by half that width.
    /// </summary>
    void CalcMeterYardWidth()
    {
        lblTextMeter.AssumeNaturalSize();

        posTextMeter = lblTextMeter.transform.localPosition;
        widthTextMeter = lblTextMeter.width;

        Vector3 vpos = lblText.transform.localPosition;
        vpos.x = -widthTextMeter * 0.5f;
        lblText.transform.localPosition = vpos;
    }

    public void Event_MeterYardChange(object[] args)
    {
        lblTextMeter.text = UtilUnit.GetRangeUnit();

        CalcMeterYardWidth();

        lblTextMeter.text = "";

        if (oldRange > 0f)
        {
            SetRange(oldRange);
            lblTextMeter.text = UtilUnit.GetRangeUnit();
        }
    }

    public void Event_ChangeSecretMode(object[] args)
    {
        SetActive(false);
    }

    public void SetActive(bool show)
    {
        this.gameObject.SetActive(show);
        UiShotRemainRange.i.SetActive(show);
    }

    float widthTextMeter;

    public void SetRange(float range)
    {
        oldRange = range;

        UiShotRemainRange.i.SetRange(range);

        float v = UtilUnit.GetRangeUI(range);

        string fstr = string.Format("{0:0.0}", v);

        lblText.text = fstr;
        lblText.AssumeNaturalSize();

        Vector3 pos = posTextMeter;
        // For example, a number 60 wide and a unit 40 wide put the unit label at x 30 + 20 = 50.
        pos.x = lblText.width * 0.5f + widthTextMeter * 0.5f;

        lblTextMeter.text = " " + UtilUnit.GetRangeUnit();
        lblTextMeter.transform.localPosition = pos;
    }
}
