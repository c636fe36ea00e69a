/*
 * Runs single-player course setup. The user picks a course, a hole count and a tee, and each
 * button is identified by a 1-based digit at the start of its name. btnOK schedules CheckInput 0.5
 * s later. Once all three picks are made, CheckInput starts the round through GameDataModel with
 * one basic player and locks the picks for five seconds. Other code reads the chosen tee through
 * the static SelectTeeType. The screen registers with NewUIManager, and Init clears the picks each
 * time it is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewUIModeSelectCourse : MonoBehaviour {
    [System.Serializable]
    public class btnCCInfo {
        public Texture              texOn;
        public Texture              texOff;
        public UIButton             uiButton;
        public UISprite             sprLabel;
        public UITexture uiTexture;

        public void OnOffButton(bool bOnOff) {
            if(bOnOff) {
                uiTexture.mainTexture = texOn;
            } else {
                uiTexture.mainTexture = texOff;
            }
        }
    }



    protected static NewUIModeSelectCourse instance;
    public static NewUIModeSelectCourse I {
        get {
            return GetInstance();
        }
    }
    protected static NewUIModeSelectCourse GetInstance() {
        if(instance == null) {
            instance = FindObjectOfType(typeof(NewUIModeSelectCourse)) as NewUIModeSelectCourse;
            if(instance == null) {
                instance = (new GameObject(typeof(NewUIModeSelectCourse).Name)).AddComponent<NewUIModeSelectCourse>();
            }
        }
        return instance;
    }

	public List<btnCCInfo>		listBtnCCInfo	= new List<btnCCInfo>();
    public List<UIButton>       listBtnHoleCount= new List<UIButton>(); // 9 or 18
    public List<UIButton>       listBtnTeePos	= new List<UIButton>(); // Back[1] or White[0] or Blue[3] or Red[2]

	/// <summary>
	/// Keyed by the button GameObject's name, so names must be unique: Dictionary.Add throws on a
	/// duplicate key in Awake.
	/// </summary>
	private Dictionary<string, btnCCInfo> dicBtnCCInfo = new Dictionary<string, btnCCInfo>();
	
	/// <summary>
	/// -999 means not chosen. CheckInput proceeds only when all three values are 0 or more.
	/// </summary>
	private int selectCCIndex		= -999; // [0,3]
	private int selectHoleIndex		= -999; // [0,1]
	private int selectTeePos		= -999; // [0,3]


    public GameObject goInputBlock;
    public UIButton uiBtnOK;
    void Awake()
	{
        // The screen hides itself below, where I (FindObjectOfType) no longer finds it.
        instance = this;
        // Registration comes before SetActive(false), because UISetActive ignores unregistered
        // ids.
        NewUIManager.I.ui = NewUIManager.eUI.ModeSelectCourse;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.ModeSelectCourse, this.gameObject);
		
		//////////
		for(int i=0;i<listBtnCCInfo.Count;i++) {
            // Overwrites any uiTexture set in the inspector with the component on the button
            // itself.
            listBtnCCInfo[i].uiTexture = listBtnCCInfo[i].uiButton.GetComponent<UITexture>();
			dicBtnCCInfo.Add(listBtnCCInfo[i].uiButton.gameObject.name, listBtnCCInfo[i]);
		}
		Init();
		SetActive(false);
	}
	
	void Start() {

	}
	
	public void SetActive(bool active) {
		NewUIManager.I.UISetActive(NewUIManager.eUI.ModeSelectCourse, active);
		if(active) {			
			Init();
		}
	}
	
	public void Init() {		
		selectCCIndex	    =	-999;
		selectHoleIndex		=	-999;
		selectTeePos        =	-999;
        uiBtnOK.normalSprite = "OK3";

        for(int i=0;i<listBtnCCInfo.Count;i++) {
			listBtnCCInfo[i].OnOffButton(false);
		}
		for(int i=0;i<listBtnHoleCount.Count;i++) {
			listBtnHoleCount[i].normalSprite = "btnHoleUnSelect";
		}
		for(int i=0;i<listBtnTeePos.Count;i++) {
			listBtnTeePos[i].normalSprite = "btnHoleUnSelect";
		}

		// When the flag is 0, the last hole-count button (the 18-hole choice) is hidden; otherwise
		// it is shown again.
		if(VSE_Setting.i.GetRealGame_18_Flag() == 0) // 18홀 굴단 막기.
		{
			listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(false);
		}
		else
		{
			listBtnHoleCount[listBtnHoleCount.Count - 1].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Returns to the mode menu, which resets its own buttons when shown.
	/// </summary>
	public void btnReturn() {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
        NewUIModeSelect.I.SetActive(true);
	}

    private void InvokeChangeScene()
    {
        GameDataModel.i.OnClickNextButton();
    }
    // Starts the round once a course, its hole count and a tee are chosen; the picks stay locked
    // for 5 seconds meanwhile, as on the multiplayer screen.
    private void CheckInput()
    {
        if(selectCCIndex < 0 || selectHoleIndex < 0 || selectTeePos < 0) {
            return;
        }
        // Locks the course, hole and tee buttons. At 100.0 s, their clicks are ignored until 105.0
        // s. btnOK is not checked against this time.
        checkSuccessTime = Time.realtimeSinceStartup + 5f;
        ProjectUI.i.SetActive(ProjectUI.UI.Intro);

        // Hole index 0 gives 9 holes, and any other index gives 18.
        GameDataModel.i.SelectModeCourseAll(selectCCIndex, selectHoleIndex == 0 ? 9 : 18);
        GameDataModel.i.SetPlayerData(new List<GameModeUI.PlayerData> { GameModeUI.PlayerData.BasicData(0) });
        InvokeChangeScene();
    }
    public void InvokeCancel()
    {
        CancelInvoke("CheckInput");
    }

    /// <summary>
    /// Exposes the raw index as a float; it is -999 until a tee is chosen.
    /// </summary>
    public static float SelectTeePosIndex { get { return I.selectTeePos; } }
    public static Define.TeeType SelectTeeType {
        get {
            // The mapping is 0 White, 1 Back, 2 Red, 3 Blue. Any other value, such as the unchosen
            // -999, logs and falls back to Back.
            switch(I.selectTeePos) {
                case 0:     return Define.TeeType.WHITE;
                case 1:     return Define.TeeType.BACK;
                case 2:     return Define.TeeType.RED;
                case 3:     return Define.TeeType.BLUE;

                default:
                    Debug.LogError("Error... Tee Type Index  : " + I.selectTeePos);
                    return Define.TeeType.BACK;
            }
        }
    }

    public void btnCC(GameObject go) {
        if(checkSuccessTime > Time.realtimeSinceStartup) {
            return;
        }
		Singleton<SoundManager>.Instance.PlayClickUI();
		char c = go.name[0];
		// "1..." gives index 0, and a name starting with "0" gives -1, which is rejected below.
		// The lookup at the end uses go.name, so the button must be one registered in Awake.
		int index = int.Parse(c.ToString()) - 1;

		if(index < 0 || index >= dicBtnCCInfo.Count) {
			Debug.LogError("Error.. btnCC().... if(i_num < 0 || i_num >= dicBtnCCInfo.Count) : " + index);
			return;
		}
		
		foreach(KeyValuePair<string, btnCCInfo> pair in dicBtnCCInfo) {
			pair.Value.OnOffButton(false);
		}

		dicBtnCCInfo[go.name].OnOffButton(true);
		selectCCIndex = index;        
	}
	
	public void btnHoleCount(GameObject go) {
        if(checkSuccessTime > Time.realtimeSinceStartup) {
            return;
        }
		Singleton<SoundManager>.Instance.PlayClickUI();
		char c = go.name[0];
		int index = int.Parse(c.ToString()) - 1;

		if(index < 0 || index >= listBtnHoleCount.Count) {
			Debug.LogError("Error.. btnHoleCount().... if(i_num < 0 || i_num >= dicBtnCCInfo.Count) : " + index);
			return;
		}
		
		for(int i=0;i<listBtnHoleCount.Count;i++) {
			if(i == index)	{	listBtnHoleCount[i].normalSprite = "btnHoleSelect";		}
			else			{	listBtnHoleCount[i].normalSprite = "btnHoleUnSelect";	}
		}

		selectHoleIndex = index;
	}
	
	public void btnTeePos(GameObject go) {
        if(checkSuccessTime > Time.realtimeSinceStartup) {
            return;
        }
		Singleton<SoundManager>.Instance.PlayClickUI();
		char ch = go.name[0];
		int index = int.Parse(ch.ToString()) - 1;

		if(index < 0 || index >= listBtnTeePos.Count) {
			Debug.LogError("Error.. btnTeePos().... if(i_num < 0 || i_num >= listBtnTeePos.Count) : " + index);
			return;
		}
		
		for(int i=0;i<listBtnTeePos.Count;i++) {
			if(i == index)	{	listBtnTeePos[i].normalSprite = "btnHoleSelect";		}
			else			{	listBtnTeePos[i].normalSprite = "btnHoleUnSelect";	}
		}

		selectTeePos = index;
	}

    float checkSuccessTime = -999.0f;
    /// <summary>
    /// The red OK sprite appears only when all three picks are made. Each click restarts the 0.5 s
    /// delay, and with an incomplete pick CheckInput returns without doing anything.
    /// </summary>
    public void btnOK() {
		Singleton<SoundManager>.Instance.PlayClickUI();

        if(selectCCIndex>=0 && selectHoleIndex>=0 && selectTeePos>=0) {
            uiBtnOK.normalSprite = "OK_Red3";
        }
		
        CancelInvoke("CheckInput");
        Invoke("CheckInput", 0.5f);
    }
}
