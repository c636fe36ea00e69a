/*
 * Distance picker for field training. Each button is named after its distance, and the chosen
 * distance is kept in the static selectRange and passed to FieldTrainingRange as the index
 * range/10 - 1. The popup reapplies the highlight and the unit labels each time it is shown, and
 * closes half a second after a pick.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA;
using BRAVATIA.Event;

public class UiFieldTrainingRangeSelect : UiRoot
{
    public static UiFieldTrainingRangeSelect i;
    public GameObject rootButton;

    /// <summary>
    /// Static, so the choice outlives this instance; the default of 100 is index 9. ClearLogOutData
    /// and Reset set it back to 100.
    /// </summary>
    public static int selectRange = 100;
    Dictionary<string, UIButton> dicButton = new Dictionary<string, UIButton>();
    public UILabel lblSelectRange;
    public UILabel lblSelectRangeUnit;
    List<UILabel> listLblRange = new List<UILabel>();

    protected override void Awake()
    {
        ui = UI.FT_RangeSelect;
        base.Awake();
        i = this;

        UIButton[] buttons = rootButton.GetComponentsInChildren<UIButton>();
        dicButton.Clear();
        for(int i = 0; i < buttons.Length; i++)
        {
            dicButton.Add(buttons[i].gameObject.name, buttons[i]);
        }
        int range;
        // Covers the labels for 10 to 230 in steps of 10. Each of these must exist as a button
        // name with a child "Label", or Awake throws.
        for (int i = 0; i < 23; i++)
        {
            range = 10 + i * 10;
            listLblRange.Add(dicButton[range.ToString()].transform.Find("Label").GetComponent<UILabel>());
        }

        dicStopMotionUi.Add(this, gameObject);
        SetActive(false);
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if (active == true)
        {
            Init();
        }
    }

    public void Reset()
    {
        selectRange = 100;
        Init();
        // Reset pushes the index through the static SetRange, while SelectRange sets IndexRange on
        // the instance.
        FieldTrainingRange.SetRange(selectRange/10 - 1);
    }

    private void SetRangeUnit()
    {
        int range;
        for (int i = 0; i < 23; i++)
        {
            range = 10 + i * 10;
            listLblRange[i].text = range.ToString() + UtilUnit.GetRangeUnit();
        }
    }

    void SelectRange(int range)
    {
        selectRange = range;
        string keyRange = range.ToString();

        foreach (var pair in dicButton)
        {
            pair.Value.normalSprite = "btnGA_UnSelect";
        }
        dicButton[keyRange].normalSprite = "btnGA_Select";


        // For example, 100 gives index 9 and 10 gives index 0.
        int indexRange = range / 10 - 1;
        FieldTrainingRange.i.IndexRange = indexRange;
        lblSelectRange.text = range.ToString();
        lblSelectRangeUnit.text = UtilUnit.GetRangeUnit();

        //240이라면 240 라벨을 숨김
        if(240 == range)
        {
            lblSelectRange.gameObject.SetActive(false);
            lblSelectRangeUnit.gameObject.SetActive(false);
        }
        else
        {
            lblSelectRange.gameObject.SetActive(true);
            lblSelectRangeUnit.gameObject.SetActive(true);
        }
    }

    public override void ClearLogOutData()
    {
        selectRange = 100;
    }

    public override void Init()
    {
        // Nothing is refreshed until a FieldTrainingRange instance exists.
        if (null == FieldTrainingRange.i)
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
        // The button name is parsed as the distance; a name that is not a number makes int.Parse
        // throw.
        SelectRange(int.Parse(go.name));
        Invoke("Hide", 0.5f);
    }


    /**
     * @brief    확인버튼 클릭 리스너.
     */
    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
    }
}
