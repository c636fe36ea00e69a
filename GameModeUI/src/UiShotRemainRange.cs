/*
 * Shows a remaining-distance readout from three labels, the number, a unit label and a dist label,
 * over a background sprite sized to fit them. Awake stores the instance in the static field and
 * subscribes to unit changes and secret mode changes. It removes each handler before registering
 * it, so the handler is never registered twice, and OnDestroy removes both. A unit change resets
 * the unit text, measures the label widths and redraws with no number, and a secret mode change
 * hides the object. SetRange lays the labels out side by side around the number's measured width.
 */
using UnityEngine;

public class UiShotRemainRange : UiRoot
{
	public static UiShotRemainRange i = null;

    public UILabel	lblText;
	public UILabel	lblTextMeter;
	public UILabel	lblTextDist;

	public float	widthTextMeter = 0;
	public float	widthTextDist = 0;

	public UISprite	uiBack;

	/// <summary>
	/// Unit label position cached by CalcMeterYardWidth; SetRange builds both side labels'
	/// positions from it.
	/// </summary>
	Vector3 posTextMeter = Vector3.zero;

	void Awake()
	{
		i = this;
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.MeterYardChange, Event_MeterYardChange);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.MeterYardChange, Event_MeterYardChange);

        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.ChangeSecretMode, Event_ChangeSecretMode);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.ChangeSecretMode, Event_ChangeSecretMode);

        if (Application.systemLanguage== SystemLanguage.English)
        {
            GUIManager.Instance.ChangeAllFont(lblText.gameObject, "Fonts/Roboto/Roboto-Medium");
            GUIManager.Instance.ChangeAllFont(lblTextMeter.gameObject, "Fonts/Roboto/Roboto-Regular");
        }
    }

    private void OnEnable()
    {
        SetMeterYard();
    }

    private void SetMeterYard()
    {
        lblTextMeter.text = UtilUnit.GetRangeUnit();
    }
    void Start()
	{
		Event_MeterYardChange(null);
		Debug.LogWarning("SAM PIN Start");
	}

    void OnDestroy()
    {
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.MeterYardChange, Event_MeterYardChange);
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.ChangeSecretMode, Event_ChangeSecretMode);
    }
	
	void CalcMeterYardWidth()
	{
		lblTextMeter.AssumeNaturalSize();

		posTextMeter = lblTextMeter.transform.localPosition;
		widthTextMeter = lblTextMeter.width;
		widthTextDist = lblTextDist.width;

		var tmpPos = lblText.transform.localPosition;
		tmpPos.x = -widthTextMeter * 0.5f + widthTextDist * 0.5f;
		lblText.transform.localPosition = tmpPos;
	}

	public void Event_MeterYardChange(object[] args)
    {
        lblTextMeter.text = UtilUnit.GetRangeUnit();
        CalcMeterYardWidth();
		SetRange(-1f);
	}

	public void Event_ChangeSecretMode(object[] args)
    {
		Debug.LogWarning("SAM PIN Event_ChangeSecretMode");
        SetActive(false);
    }
    /// <summary>
    /// Showing happens only in course mode, while hiding always happens.
    /// </summary>
    public void SetActive(bool show)
    {
        if (show)
        {
            if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course)
                this.gameObject.SetActive(show);
        }
        else
            this.gameObject.SetActive(show);
    }
	public void SetRange(float range)
	{
		string strRange = "";
		// The value passed in only decides whether a number is shown. The number itself always
		// comes from Stroke's remaining distance, so none shows once the game has ended.
		if (range > 0f && Stroke.instance != null)
		{
			float uiRange = UtilUnit.GetRangeUI(Stroke.instance.GetRemainDistance());
			strRange = string.Format("{0:0.0}", uiRange);
		}

		lblText.text = strRange;
		lblText.AssumeNaturalSize();

		Vector3 posMeter = posTextMeter;
		// Example: with a number width of 40, a unit width of 20 and a dist width of 30, the unit
		// sits at x = 40 and the dist at x = -45, each 10 units clear of the number, and the
		// background is 40 + 20 + 30 + 30 = 120 wide.
		posMeter.x = lblText.width * 0.5f + widthTextMeter * 0.5f + 10f;
		Vector3 posDist = posTextMeter;
		posDist.x = -(lblText.width * 0.5f + widthTextDist * 0.5f + 10f);
		posDist.y = lblTextDist.transform.localPosition.y;

		uiBack.width = lblText.width + lblTextMeter.width + 30 + lblTextDist.width;
		uiBack.height = lblText.height + 5;

		lblTextMeter.transform.localPosition = posMeter;
		lblTextDist.transform.localPosition = posDist;
	}
}
