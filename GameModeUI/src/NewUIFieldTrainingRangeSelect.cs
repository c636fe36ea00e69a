/*
 * Distance-selection panel for field training. Awake indexes the child buttons by name and caches
 * the label pair inside each of twenty range buttons. Every enable relabels them with the current
 * unit, highlights selectRange, hides the ball point and minimap, and blocks shots. Choosing a
 * range stores it, passes an index to FieldTrainingRange, and closes the panel half a second
 * later, restoring the HUD and shots.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewUIFieldTrainingRangeSelect : MonoBehaviour {

    protected static NewUIFieldTrainingRangeSelect instance = null;
    public static NewUIFieldTrainingRangeSelect I {
        get { return GetInstance(); }
    }

    protected static NewUIFieldTrainingRangeSelect GetInstance() {
        if (instance == null) {
            instance = FindObjectOfType<NewUIFieldTrainingRangeSelect>();

            if (instance == null) {
                instance = new GameObject(typeof(NewUIFieldTrainingRangeSelect).Name).AddComponent<NewUIFieldTrainingRangeSelect>();
            }
        }
        return instance;
    }

    public GameObject rootButton;
    
    private Dictionary<string, UIButton> dicButton = new Dictionary<string, UIButton>();

    /// <summary>
    /// Static, so the chosen distance survives disabling or recreating the panel; Reset returns it
    /// to 100.
    /// </summary>
    public static int selectRange = 100;

    private List<UITable> listRangeGroup = new List<UITable>();
    private List<UILabel> listLblRange = new List<UILabel>();
    private List<UILabel> listLblRangeUnit = new List<UILabel>();


    public UILabel lblSelectRange;
    public UILabel lblSelectRangeUnit;


    void Awake() {
		NewUIManager.I.ui = NewUIManager.eUI.FT_RangeSelect;

        NewUIManager.I.AddUIDic( NewUIManager.eUI.FT_RangeSelect, gameObject);

        UIButton[] buttons = rootButton.GetComponentsInChildren<UIButton>();

        dicButton.Clear();

        for(int i=0; i<buttons.Length; ++i) {
            dicButton.Add( buttons[i].gameObject.name, buttons[i] );
        }

        // Twenty buttons named "30" through "220" in steps of 10 must exist, each with a TextGroup
        // child holding Label and Unit children; a missing name makes the dictionary indexer
        // throw.
        int range = 0;
        for(int i=0; i<20; ++i) {
            range = 30 + (i * 10);

            listRangeGroup.Add( dicButton[range.ToString()].transform.Find("TextGroup").GetComponent<UITable>() );
            listLblRange.Add( listRangeGroup[i].transform.Find("Label").GetComponent<UILabel>() );
            listLblRangeUnit.Add( listRangeGroup[i].transform.Find("Unit").GetComponent<UILabel>() );
        }

		NewUIManager.I.UISetActive( NewUIManager.eUI.FT_RangeSelect, false );
    }

    void OnEnable() {
        Init();
    }

    public void Reset() {
        selectRange = 100;
        Init();
        // With 100, this passes 100 / 10 - 1 = 9, the same index SelectRange computes.
        FieldTrainingRange.SetRange( (selectRange / 10)-1 );
    }


    private void SetRangeUnit()
    {
        int range = 0;
        for(int i=0; i<20; ++i) {
            range = 30 + (i * 10);

            listLblRange[i].text = range.ToString();
            listLblRangeUnit[i].text = UtilUnit.GetRangeUnit();

            // Reposition re-lays out the table after the text change, and the group is then moved
            // back to its parent's origin.
            listRangeGroup[i].Reposition();
            listRangeGroup[i].gameObject.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// range must be a button name in dicButton, or the indexer throws after every button has
    /// already been reset.
    /// </summary>
    void SelectRange ( int range ) {

        selectRange = range;

        // 기존 선택 초기화 
        string key = range.ToString();

        foreach(KeyValuePair<string, UIButton> kvp in dicButton) {
            kvp.Value.normalSprite = "btnLengthInit";
        }

        dicButton[key].normalSprite = "btnGA_Select";

        // 선택 변경
        int rangeIndex = (range / 10) - 1;
        // Integer division maps a distance to an index: 30 gives 2, 100 gives 9, and 220 gives 21.
        FieldTrainingRange.i.IndexRange = rangeIndex;

        GUIManager.Instance.HideUI<UI_Minimap>();
    }

    public void Init() {

        // Without a FieldTrainingRange, labels, highlight, HUD and shot state are left untouched.
        if (null == FieldTrainingRange.i) {
            return;
        }

        SetRangeUnit();
        SelectRange( selectRange );

        GUIManager.Instance.HideUI<UI_Ball_Point>();
        GUIManager.Instance.HideUI<UI_Minimap>();
        Ball.SetEnableShot(false);
    }

	private void Hide()
    {
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
		GUIManager.Instance.ShowUI<UI_Minimap>();
        Ball.SetEnableShot(true);
		NewUIManager.I.UISetActive(NewUIManager.eUI.FT_RangeSelect, false);
	}

    public void btnSelectRange ( GameObject go ) {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // Button names double as the distance, so "150" selects 150; a non-numeric name makes
        // int.Parse throw.
        SelectRange(int.Parse(go.name));
        
        Invoke("Hide", 0.5f);
    }
	
	public void btnOK () {
        Singleton<SoundManager>.Instance.PlayClickUI();
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
		GUIManager.Instance.ShowUI<UI_Minimap>();
        Ball.SetEnableShot(true);
		NewUIManager.I.UISetActive(NewUIManager.eUI.FT_RangeSelect, false);
	}

    void Update () {
    }
}
