/*
 * Lets the player pick a green-approach distance from seventeen buttons, 40 to 200 in steps of 10,
 * and hands the choice to GreenAttackRange as an index equal to range / 10 - 1. Awake registers
 * the panel with NewUIManager, maps the child buttons by GameObject name, caches each button's
 * "Label" child, and then hides the panel. Every time the panel is enabled, Init redraws the
 * labels in the current unit, highlights the button for the static selectRange and pushes its
 * index. A button click does the same through SelectRange and closes the panel half a second
 * later. While the panel is active, Update keeps the ball point marker hidden.
 */
using static Define;
using System.Collections.Generic;
using UnityEngine;

// 그린 공략 - 공략범위 선택 UI
public class NewUIGreenAttackRangeSelect : MonoBehaviour
{
    public GameObject rootButton;
    public UILabel lblSelectRange;
    public UILabel lblSelectRangeUnit;

    protected static NewUIGreenAttackRangeSelect instance = null;

    // singleton
    public static NewUIGreenAttackRangeSelect I
    {
        get
        {
            return GetInstance();
        }
    }

    protected static NewUIGreenAttackRangeSelect GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(NewUIGreenAttackRangeSelect)) as NewUIGreenAttackRangeSelect;

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIGreenAttackRangeSelect).Name).AddComponent<NewUIGreenAttackRangeSelect>();
            }
        }

        return instance;
    }

    /// <summary>
    /// Keyed by button GameObject name, so every range button must be named with its bare number,
    /// such as "120".
    /// </summary>
    public Dictionary<string, UIButton> dicButton = new Dictionary<string, UIButton>();
    private List<UILabel> listLblRange = new List<UILabel>();

    /// <summary>
    /// Static, so the last choice carries over between openings of the panel; the default of 100
    /// gives index 9.
    /// </summary>
    public static int selectRange = 100;
    //////////////////////////////////////////////////////////////////////////
    /// init
    private void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.GA_RangeSelect;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.GA_RangeSelect, this.gameObject);

        UIButton[] buttons = rootButton.GetComponentsInChildren<UIButton>();
        dicButton.Clear();
        for (int i = 0; i < buttons.Length; ++i)
        {
            dicButton.Add(buttons[i].gameObject.name, buttons[i]);
        }

        int range;
        // i = 0 gives 40 and i = 16 gives 200; if a button with one of these names is missing, the
        // dictionary lookup throws KeyNotFoundException.
        for (int i = 0; i < 17; ++i)
        {
            range = 40 + (i * 10);
            listLblRange.Add(dicButton[range.ToString()].transform.Find("Label").GetComponent<UILabel>());
        }

        NewUIManager.I.UISetActive(NewUIManager.eUI.GA_RangeSelect, false);
    }

    private void OnEnable()
    {
        Init();
    }

    public void Reset()
    {
        selectRange = 100;
        Init();

        // Init has already pushed index 9 through the instance when GreenAttackRange.i exists;
        // this static call passes the same 100 / 10 - 1 = 9.
        GreenAttackRange.SetRange(selectRange / 10 - 1);
    }

    private void SetRangeUnit()
    {
        int range;
        for (int i = 0; i < 17; ++i)
        {
            range = 40 + (i * 10);
            // The unit suffix comes from UtilUnit at call time, so labels follow a unit change on
            // the next enable.
            listLblRange[i].text = range.ToString() + UtilUnit.GetRangeUnit();
        }
    }

    private void SelectRange(int range)
    {
        selectRange = range;

        string selectRangeStr = range.ToString();
        foreach (KeyValuePair<string, UIButton> data in dicButton)
        {
            // Every button is reset to the unselected sprite before one is highlighted, so exactly
            // one shows as selected.
            data.Value.normalSprite = "btnGA_UnSelect";
        }
        dicButton[selectRangeStr].normalSprite = "btnGA_Select";

        // For example, 150 gives 150 / 10 - 1 = 14, and 40 gives 3.
        int index = range / 10 - 1;
        // SelectRange assigns the IndexRange property, whereas Init calls SetIndexRange.
        GreenAttackRange.i.IndexRange = index;

        lblSelectRange.text = range.ToString();
        lblSelectRangeUnit.text = UtilUnit.GetRangeUnit();
    }

    public void Init()
    {
        // If GreenAttackRange.i is null, the labels, highlight and index are all left as they
        // were.
        if (null == GreenAttackRange.i) return;

        SetRangeUnit();

        string selectRangeStr = selectRange.ToString();
        foreach (KeyValuePair<string, UIButton> data in dicButton)
        {
            data.Value.normalSprite = "btnGA_UnSelect";
        }
        dicButton[selectRangeStr].normalSprite = "btnGA_Select";

        int index = selectRange / 10 - 1;
        GreenAttackRange.i.SetIndexRange(index);

        lblSelectRange.text = selectRange.ToString();
        lblSelectRangeUnit.text = UtilUnit.GetRangeUnit();
    }

    private void Hide()
    {
        // Restores the ball point marker and its position before the panel closes; once the panel
        // is inactive, its Update stops hiding the marker.
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos(); // UI 원 위치 업데이트
        GUIManager.Instance.ShowUI<UI_Ball_Point>();

        NewUIManager.I.UISetActive(NewUIManager.eUI.GA_RangeSelect, false);
    }

    /// end init
    //////////////////////////////////////////////////////////////////////////

    public void btnSelectRange(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // The clicked button's name is parsed as the range, so a name that is not a number throws
        // FormatException.
        SelectRange(int.Parse(go.name));
        // Invoked by method name with a 0.5 s delay, so the new highlight is visible before the
        // panel closes.
        Invoke("Hide", 0.5f);
    }

    // 선택 범위 확인
    public void btnOK()  
    {
        // Closes the panel without changing selectRange or the index.
        Singleton<SoundManager>.Instance.PlayClickUI();

        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos(); // UI 원 위치 업데이트
        NewUIManager.I.UISetActive(NewUIManager.eUI.GA_RangeSelect, false); 
    }

    private void Update()
    {
        // Checked every frame while active, so the marker stays hidden even if another panel shows
        // it.
        if (GUIManager.Instance.IsShow<UI_Ball_Point>())
        {
            GUIManager.Instance.HideUI<UI_Ball_Point>();
        }
    }
}
