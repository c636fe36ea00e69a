/*
 * Shows a picker for a range of 10 to 200 in steps of 10 and keeps the choice in a static field,
 * so it persists between openings. Awake maps the child buttons by GameObject name and collects
 * their labels. Each activation runs Init, which relabels the buttons with the current unit and
 * re-highlights the stored range. The choice reaches GreenAttackRange as a zero-based index.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiGreenAttackRangeSelect : UiRoot
{
    const int nMIN_RANGE = 10;
    const int nMAX_RANGE = 200;

    public static UiGreenAttackRangeSelect i;

    /// <summary>
    /// Static default of 100; Reset and ClearLogOutData both restore it.
    /// </summary>
    public static int selectRange = 100;

    public GameObject rootButton = null;
    
    public UILabel lblSelectRange = null;
    public UILabel lblSelectRangeUnit = null;

    public Dictionary<string, UIButton> dicButton = new Dictionary<string, UIButton>();

    List<UILabel> listLblRange = new List<UILabel>(); 

    protected override void Awake()
    {
        ui = UI.GA_RangeSelect;

        base.Awake();

        i = this;

        UIButton[] buttons = rootButton.GetComponentsInChildren<UIButton>();
        dicButton.Clear();

        for (int i = 0; i < buttons.Length; ++i)
        {
            dicButton.Add(buttons[i].gameObject.name, buttons[i]);
        }

        // Looks up 19 buttons named "10" through "200"; a missing name makes the dictionary lookup
        // throw.
        for (int cnt = 0; cnt <= (nMAX_RANGE - nMIN_RANGE) / 10; ++cnt)
        {
            int range = nMIN_RANGE + cnt * 10;
            listLblRange.Add(dicButton[range.ToString()].transform.Find("Label").GetComponent<UILabel>());
        }
        
        dicStopMotionUi.Add(this, gameObject);

        SetActive(false);
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        if (active)
        {
            Init();
        }
    }

    public void Reset()
    {
        selectRange = 100;
        Init();
        // Same index rule as SelectRange: the default 100 gives 9.
        GreenAttackRange.SetRange(selectRange / 10 - 1);
    }

    void SetRangeUnit()
    {
        for (int cnt = 0; cnt <= (nMAX_RANGE - nMIN_RANGE) / 10; ++cnt)
        {
            int range = nMIN_RANGE + cnt * 10;
            listLblRange[cnt].text = range + UtilUnit.GetRangeUnit();
        }
    }

    void SelectRange(int range)
    {
        selectRange = range;

        string name = range.ToString();

        foreach (var pair in dicButton)
        {
            pair.Value.normalSprite = "btnGA_UnSelect";
        }

        dicButton[name].normalSprite = "btnGA_Select";

        // Converts a range to a zero-based index: 10 gives 0 and 200 gives 19.
        int index = range / 10 - 1;
        GreenAttackRange.i.IndexRange = index;

        lblSelectRange.text = range.ToString();
        lblSelectRangeUnit.text = UtilUnit.GetRangeUnit();
    }

    public override void ClearLogOutData()
    {
        selectRange = 100;
    }

    public override void Init()
    {
        // Init does nothing without a GreenAttackRange instance, because SelectRange writes to it.
        if (null == GreenAttackRange.i)
        {
            return;
        }

        SetRangeUnit();

        SelectRange(selectRange);
    }

    private void Hide()
    {
        SetActive(false);
    }

    public void btnSelectRange(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // The button's GameObject name is parsed as the range, so a non-numeric name throws.
        SelectRange(int.Parse(go.name));

        // Hides the panel half a second later, by method name.
        Invoke("Hide", 0.5f);
    }

    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        SetActive(false);
    }


}
