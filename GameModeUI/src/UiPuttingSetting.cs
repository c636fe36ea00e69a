/*
 * Stores the putting practice settings (a target length and one of five green speed levels) in
 * static fields and shows them on a panel of length and speed buttons. A click calls btnRange or
 * btnSpeedLevel, which parse the pressed button's name and store the choice through SetRange or
 * SetGreenSpeed. Those methods repaint the highlighted button and the value labels, and the click
 * handler then notifies the event manager. Label text and units depend on the system language and
 * on UtilUnit.Meter_Yard. Awake must cache the button labels before Start's Init writes into them,
 * and Start then hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiPuttingSetting : UiRoot
{
    /// <summary>
    /// Set in Awake to the latest awakened instance.
    /// </summary>
    public static UiPuttingSetting i;
    /// <summary>
    /// Selected putting length in meters, kept static so it outlives the panel; 5 is the default
    /// that ClearLogOutData restores.
    /// </summary>
    public static int puttingRange = 5;
    /// <summary>
    /// Index 0 to 4 into the five speed buttons; SetGreenSpeed sets the value and text below to
    /// match it (index 2 gives 1.0f and "2.8").
    /// </summary>
    public static int puttingGreenSpeedIndex = 2;
    public static float puttingGreenSpeedValue = 1.0f;
    public static string puttingGreenSpeedText = "2.8";
    /// <summary>
    /// Length buttons; each GameObject name is the length in meters as a number string, which both
    /// SetRange's match and btnRange's int.Parse rely on.
    /// </summary>
    public List<UIButton> listBtnLenght = new List<UIButton>();
    public List<UIButton> listBtnSpeed = new List<UIButton>();

    public UILabel lblPuttingLength;
    public UILabel lblPuttingLengthUnit;

    public UILabel lblGreenSpeed;
    public UILabel lblGreenSpeedUnit;

    public UIButton uiBtnOK;

    public UILabel lblInch;
    public UILabel lblInchUnit;

    /// <summary>
    /// One label per length button, in the same order, filled in Awake; SetRangeUnit pairs the two
    /// lists by index.
    /// </summary>
    private List<UILabel> listLblRange = new List<UILabel>();
    private List<UILabel> listLblSpeed = new List<UILabel>();

    protected override void Awake()
    {
        ui = UiRoot.UI.PuttingSetting; //  Call before parent Awake

        base.Awake();
        i = this;

        // Each button needs a child called "label" with a UILabel, or GetComponent is called on a
        // null Transform.
        for (int i = 0; i < listBtnLenght.Count; i++)
        {
            listLblRange.Add(listBtnLenght[i].transform.Find("label").GetComponent<UILabel>());
            listLblRange[i].width = 70;
        }

        for (int i = 0; i < listBtnSpeed.Count; i++)
        {
            listLblSpeed.Add(listBtnSpeed[i].transform.Find("label").GetComponent<UILabel>());
        }
        // Registers the panel in the shared dictionary once per Awake; Dictionary.Add throws if
        // this instance is already a key.
        UiRoot.dicStopMotionUi.Add(this, gameObject);
    }

    /// <summary>
    /// Init runs after Awake has cached the labels, so the panel is filled with the stored settings
    /// before it is hidden.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        Init();

        SetActive(false);
    }
    /// <summary>
    /// Restores the defaults and then redraws the panel with them.
    /// </summary>
    public void Reset()
    {
        ClearLogOutData();
        Init();
    }
    public override void ClearLogOutData()
    {
        puttingRange = 5;
        puttingGreenSpeedIndex = 2;
        puttingGreenSpeedValue = 1.0f;
        puttingGreenSpeedText = "2.8";
    }
    /// <summary>
    /// Order matters: SetRange can overwrite the length label that SetRangeUnit's unit choice
    /// depends on, so unit text is set first.
    /// </summary>
    public override void Init()
    {
        SetRangeUnit();
        SetRange(puttingRange);
        SetGreenSpeed(puttingGreenSpeedIndex);

    }
    void OnEnable()
    {
        // Sub mode 0 shows every length button again, undoing any limit an earlier SetMaxRange
        // call left in place.
        if (null != UiModeSelect.i && UiModeSelect.i.mode_sub == 0)
        {
            for (int i = 0; i < listBtnLenght.Count; i++)
                listBtnLenght[i].gameObject.SetActive(true);
        }
        uiBtnOK.normalSprite = "OK2";
        // English and Japanese get a full redraw including the two-line speed captions; other
        // languages refresh only the length labels.
        if (Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese)
        {
            Init();
            SetSpeedUnit();
        }
        else
        {
            SetRangeUnit();
            SetRange(puttingRange);
        }

    }
    public void Hide()
    {
        SetActive(false);
    }
    /// <summary>
    /// Turns the OK button red, then hides the panel half a second later so the red state is
    /// visible.
    /// </summary>
    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        uiBtnOK.normalSprite = "OK_Red2";

        // Cancelling first means repeated clicks leave a single pending Hide, timed from the last
        // click.
        this.CancelInvoke("Hide");

        this.Invoke("Hide", 0.5f);
    }
    public void btnBack()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
    }
    /// <summary>
    /// Highlights the speed button at index, maps the index to a speed value and meter text, then
    /// shows the speed in feet and inches, Japanese levels, or meters.
    /// </summary>
    void SetGreenSpeed(int index)
    {
        puttingGreenSpeedIndex = index;
        for (int i = 0; i < listBtnSpeed.Count; i++)
        {
            if (i == index)
                listBtnSpeed[i].normalSprite = "btnRed2";
            else
                listBtnSpeed[i].normalSprite = "btnBlack2";
        }
        // An index outside 0 to 4 matches no case and keeps the previous value and text, while
        // every button is painted black.
        switch (index)
        {
            case 0:
                puttingGreenSpeedValue = 0.6f; puttingGreenSpeedText = "2.4"; break;
            case 1:
                puttingGreenSpeedValue = 0.8f; puttingGreenSpeedText = "2.6"; break;
            case 2:
                puttingGreenSpeedValue = 1.0f; puttingGreenSpeedText = "2.8"; break;
            case 3:
                puttingGreenSpeedValue = 1.2f; puttingGreenSpeedText = "3.0"; break;
            case 4:
                puttingGreenSpeedValue = 1.4f; puttingGreenSpeedText = "3.2"; break;
        }

        if (Application.systemLanguage == SystemLanguage.English && UtilUnit.Meter_Yard == 1)
        {
            // Indexes 0 and 3 convert from "2.35" and "2.98" instead of their meter text;
            // SetSpeedUnit uses the same substitution.
            string speedText = puttingGreenSpeedText;
            if (puttingGreenSpeedIndex == 0)
                speedText = "2.35";
            else if (puttingGreenSpeedIndex == 3)
                speedText = "2.98";
            
            // Example for index 2: 2.8 * 3.281 = 9.1868, so the whole part shows 9 feet and 0.1868
            // * 12 = 2.24 shows as 2 inches.
            double feet = (float.Parse(speedText) * 3.281f);
            double feetInt = System.Math.Truncate(feet);
            lblGreenSpeed.text = feetInt.ToString("0");
            lblGreenSpeedUnit.text = UtilUnit.GetFeetUnit();
            double feetDouble = feet - feetInt;
            // The feet layout moves the value and unit labels left to leave room for the inch
            // labels.
            lblGreenSpeed.transform.localPosition = new Vector3(-145, lblGreenSpeed.transform.localPosition.y, lblGreenSpeed.transform.localPosition.z);

            lblGreenSpeedUnit.transform.localPosition = new Vector3(-18, lblGreenSpeedUnit.transform.localPosition.y, lblGreenSpeedUnit.transform.localPosition.z);
          
            lblInch.gameObject.SetActive(true);
            lblInchUnit.gameObject.SetActive(true);
            lblInch.text = (feetDouble * 12).ToString("0");
            lblInchUnit.text = UtilUnit.GetInchUnit();
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblGreenSpeed.transform.localPosition = new Vector3(-25, lblGreenSpeed.transform.localPosition.y, lblGreenSpeed.transform.localPosition.z);
            lblGreenSpeedUnit.transform.localPosition = new Vector3(102, lblGreenSpeedUnit.transform.localPosition.y, lblGreenSpeedUnit.transform.localPosition.z);

            lblInch.gameObject.SetActive(false);
            lblInchUnit.gameObject.SetActive(false);
            string[] arr = { "7", "8", "9", "10", "11"};
            int ui = puttingGreenSpeedIndex;
            // Levels "7" to "11" follow index order; an index out of range shows level "9", the
            // entry for index 2.
            if (ui < 0 || ui > 4)
                ui = 2;
            lblGreenSpeed.text = arr[ui];
            lblGreenSpeedUnit.text = UtilUnit.GetFeetUnit();
        }
        else
        {
            lblGreenSpeed.transform.localPosition = new Vector3(-25, lblGreenSpeed.transform.localPosition.y, lblGreenSpeed.transform.localPosition.z);

            lblGreenSpeedUnit.transform.localPosition = new Vector3(102, lblGreenSpeedUnit.transform.localPosition.y, lblGreenSpeedUnit.transform.localPosition.z);

            lblInch.gameObject.SetActive(false);
            lblInchUnit.gameObject.SetActive(false);
            lblGreenSpeed.text = puttingGreenSpeedText;
            lblGreenSpeedUnit.text = "m";
        }

    }
    /// <summary>
    /// Fills each length button's caption from its name: whole feet via UtilUnit.GetFeet when
    /// English or Japanese use Meter_Yard 1, else the name plus UtilUnit.GetRangeUnit.
    /// </summary>
    void SetRangeUnit()
    {
        if (Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese)
        {
            if (UtilUnit.Meter_Yard == 1)
            {
                for (int i = 0; i < listLblRange.Count; i++)
                {
                    // The button name must parse as a float here, or float.Parse throws.
                    listLblRange[i].text = (UtilUnit.GetFeet(float.Parse(listBtnLenght[i].gameObject.name))).ToString("0") + UtilUnit.GetFeetUnit();
                }
            }
            else
            {
                for (int i = 0; i < listLblRange.Count; i++)
                    listLblRange[i].text = listBtnLenght[i].gameObject.name + UtilUnit.GetRangeUnit();
            }
        }
        else
        {
            for (int i = 0; i < listLblRange.Count; i++)
                listLblRange[i].text = listBtnLenght[i].gameObject.name + UtilUnit.GetRangeUnit();
        }
    }
    /// <summary>
    /// Writes two-line speed captions (description, then value) and enlarges each label to 160 by
    /// 90 to fit both lines.
    /// </summary>
    void SetSpeedUnit()
    {
        string[] speedLv;
        string[] speedInText;

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            speedLv = new string[] { "7", "8", "9", "10", "11" };
            speedInText = new string[] { "とても遅い", "遅い", "普通", "速い", "とても速い" };
            // The caption arrays hold five entries, so listLblSpeed must not have more than five
            // labels.
            for (int i = 0; i < listLblSpeed.Count; i++)
            {
                listLblSpeed[i].text = speedInText[i] + System.Environment.NewLine + speedLv[i] + UtilUnit.GetFeetUnit();
                listLblSpeed[i].width = 160;
                listLblSpeed[i].height = 90;
                listLblSpeed[i].spacingY = 6;
                listLblSpeed[i].transform.localPosition = new Vector3(0, -6, 0);
            }
        }
        else
        {
            string[] speedM = { "2.4", "2.6", "2.8", "3.0", "3.2" };
            string[] speedInTextEn = new string[] { "Very Slow", "Slow", "Moderate", "Fast", "Very Fast" };

            // With Meter_Yard 1 the value is shown in feet and inches by UtilUnit.GetFeetInchUI;
            // otherwise it is the meter text plus the range unit.
            if (UtilUnit.Meter_Yard == 1)
            {
                speedM[0] = "2.35";
                speedM[3] = "2.98";
                for (int i = 0; i < listLblSpeed.Count; i++)
                {
                    listLblSpeed[i].text = speedInTextEn[i] + System.Environment.NewLine + UtilUnit.GetFeetInchUI(float.Parse(speedM[i]), false);
                    listLblSpeed[i].width = 160;
                    listLblSpeed[i].height = 90;
                    listLblSpeed[i].spacingY = 6;
                    listLblSpeed[i].transform.localPosition = new Vector3(0, -6, 0);
                }
            }
            else
            {
                for (int i = 0; i < listLblSpeed.Count; i++)
                {
                    listLblSpeed[i].text = speedInTextEn[i] + System.Environment.NewLine + speedM[i] + UtilUnit.GetRangeUnit();
                    listLblSpeed[i].width = 160;
                    listLblSpeed[i].height = 90;
                    listLblSpeed[i].spacingY = 6;
                    listLblSpeed[i].transform.localPosition = new Vector3(0, -6, 0);
                }
            }
        }
    }
    /// <summary>
    /// Stores the length and highlights the button whose name equals range written in decimal; if
    /// no name matches, every button is painted black.
    /// </summary>
    public void SetRange(int range)
    {
        puttingRange = range;
        string range10 = range.ToString();
        lblPuttingLength.text = range10;
        for (int i = 0; i < listBtnLenght.Count; i++)
        {
            // This is a string comparison, so a name such as "05" would never match range 5.
            if (range10 == listBtnLenght[i].gameObject.name)
                listBtnLenght[i].normalSprite = "btnRed1";
            else
                listBtnLenght[i].normalSprite = "btnBlack1";
        }

        if (Application.systemLanguage == SystemLanguage.English || Application.systemLanguage == SystemLanguage.Japanese)
        {
            // In feet mode the length label is replaced by the UtilUnit.GetFeet conversion;
            // otherwise it keeps the meter number set above.
            if (UtilUnit.Meter_Yard == 1)
            {
                lblPuttingLength.text = UtilUnit.GetFeet(range).ToString();
                lblPuttingLengthUnit.text = UtilUnit.GetFeetUnit();
            }
            else
                lblPuttingLengthUnit.text = UtilUnit.GetRangeUnit();
        }
        else
            lblPuttingLengthUnit.text = UtilUnit.GetRangeUnit();
    }
    /// <summary>
    /// Limits which length buttons are shown: 0 shows them all, and each step of 5 below 30 hides
    /// one more button from the end of the list.
    /// </summary>
    public void SetMaxRange(int maxRange = 0)
    {
        if (maxRange == 0)
        {
            for (int i = 0; i < listBtnLenght.Count; i++)
                listBtnLenght[i].gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < listBtnLenght.Count; i++)
                listBtnLenght[i].gameObject.SetActive(false);

            // Example with six buttons: maxRange 22 falls to this chain's third branch and shows
            // Count - 2 = 4 buttons, the first four in list order.
            if (maxRange >= 30)
            {
                for (int i = 0; i < listBtnLenght.Count; i++)
                    listBtnLenght[i].gameObject.SetActive(true);
            }
            else if (maxRange >= 25)
            {
                for (int i = 0; i < listBtnLenght.Count - 1; i++)
                    listBtnLenght[i].gameObject.SetActive(true);
            }
            else if (maxRange >= 20)
            {
                for (int i = 0; i < listBtnLenght.Count - 2; i++)
                    listBtnLenght[i].gameObject.SetActive(true);
            }            
            else if (maxRange >= 15)
            {
                for (int i = 0; i < listBtnLenght.Count - 3; i++)
                    listBtnLenght[i].gameObject.SetActive(true);
            }
            else if (maxRange >= 10)
            {
                for (int i = 0; i < listBtnLenght.Count - 4; i++)
                    listBtnLenght[i].gameObject.SetActive(true);
            }
            else if (maxRange >= 5)
            {
                for (int i = 0; i < listBtnLenght.Count - 5; i++)
                    listBtnLenght[i].gameObject.SetActive(true);
            }
            else
            {
                // Below 5 the first maxRange buttons are shown; a negative value shows none.
                for (int i = 0; i < maxRange; i++)
                    listBtnLenght[i].gameObject.SetActive(true);
            }
        }
    }
    public void btnRange(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // The pressed button's name must be an integer string here, or int.Parse throws.
        SetRange(int.Parse(go.name));
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.ChangePuttingTargetLength, new object[] { puttingRange});
    }
    public void btnSpeedLevel(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        // Speed button names are 1-based levels: a button named "3" selects index 2, value 1.0f
        // and text "2.8".
        SetGreenSpeed(int.Parse(go.name) - 1);
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.ChangePuttingGreenSpeed, new object[] { puttingGreenSpeedValue, puttingGreenSpeedText });
    }
}
