/*
 * Club-selection panel for the practice modes. It indexes the child UIButtons of tfRootButton by
 * GameObject name and marks the current club by swapping each button's normalSprite between
 * "btnClubSelect" and "btnLengthInit". It also shows a matching front-view club sprite. When
 * HWSensor exists, the highlight follows the sensor's nowClubType on every enable, while a button
 * click sends the chosen club to the sensor and closes the panel half a second later. Closing, by
 * OK or by the delayed Hide, restores the in-game HUD for the current game mode and re-enables
 * shots.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewUIClubSelectDR : MonoBehaviour {

    /// <summary>
    /// Filled lazily by GetInstance: a scene search first, and a new GameObject carrying this
    /// component only if that search fails.
    /// </summary>
    protected static NewUIClubSelectDR instance = null;
    public static NewUIClubSelectDR I {
        get { return GetInstance(); }
    }

    public UISprite     sprClub;
    public Transform    tfRootButton;

    /// <summary>
    /// Refilled from tfRootButton each time the lookup is rebuilt, so buttons added or removed
    /// under it are picked up.
    /// </summary>
    UIButton[]          buttons;

    /// <summary>
    /// Keyed by button GameObject name, which must match the names in the switch statements and
    /// what Define.GetClubDisplayName returns; Add throws if two buttons share a name.
    /// </summary>
    public Dictionary<string, UIButton> listBtnSprite = new Dictionary<string, UIButton>();

    protected static NewUIClubSelectDR GetInstance() {
        if (instance == null) {
            instance = FindObjectOfType<NewUIClubSelectDR>();

            if (instance == null) {
                instance = new GameObject(typeof(NewUIClubSelectDR).Name).AddComponent<NewUIClubSelectDR>();
            }
        }
        return instance;
    }
    
    UIButton selectButton;

    public void Awake()
    {
		// Only registers the panel; unlike the popups that call UISetActive(false) in Awake, its
		// active state is left as placed in the scene.
		NewUIManager.I.ui = NewUIManager.eUI.DR_ClubSetting;

        NewUIManager.I.AddUIDic(NewUIManager.eUI.DR_ClubSetting, gameObject);
    }

    // Use this for initialization
    public void Start() {

		
		// Builds the lookup before Init so the fallback branch has buttons to walk.
		listBtnSprite.Clear();
        buttons = tfRootButton.GetComponentsInChildren<UIButton>();

        for(int i=0; i<buttons.Length; ++i) {
            listBtnSprite.Add(buttons[i].gameObject.name, buttons[i]);
        }

        Init();
		
		// Replaces the built-in default titles with localized terms once Start runs.
		arr_str_clubSelectDR[0] = TermModel.GetTermFromKey("VC_CLUB_SEL_TITLE_4");
		arr_str_clubSelectDR[1] = TermModel.GetTermFromKey("VC_CLUB_SEL_TITLE_5");
    }
	private string[] arr_str_clubSelectDR = {"웨지/퍼터", "웨지"};

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so this can reach
    /// ChangeClubOutSide while the lookup is still empty; that method rebuilds the lookup itself,
    /// so it still finds the buttons.
    /// </summary>
    public void OnEnable() {
        if (HWSensor.Instance != null) {
            ChangeClubOutSide(HWSensor.Instance.nowClubType);
        }
    }

    // 클럽 타입 뭐니
    public void Init()
    {
        // With a sensor, the highlight mirrors its current club; without one, the first entry the
        // dictionary enumerates is highlighted and every other entry is reset.
        if(HWSensor.Instance != null)
        {
            ChangeClubOutSide(HWSensor.Instance.nowClubType);
        }
        else
        {
            bool isFirst = true;
            foreach(KeyValuePair<string, UIButton> kvp in listBtnSprite)
            {
                if(isFirst)
                {
                    isFirst = false;
                    kvp.Value.normalSprite = "btnClubSelect";
                    selectButton = kvp.Value;
                }
                else
                {
                    kvp.Value.normalSprite = "btnLengthInit";
                }
            }
        }

    }

    public void SetActive ( bool active ) {
        NewUIManager.I.UISetActive(NewUIManager.eUI.DR_ClubSetting, active);
    }

    /// <summary>
    /// Plays a click sound, then restores the HUD. MULTI shows player info and the minimap,
    /// PRACTICE shows the minimap, and any other mode shows the driving-range minimap and activates
    /// its object. Shots are then re-enabled and the panel is hidden through NewUIManager.
    /// </summary>
    public void btnOK () {
        Singleton<SoundManager>.Instance.PlayClickUI();
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
        if (RoundInfo.Instance.GameMode == Define.GameMode.MULTI)
        {
            GUIManager.Instance.ShowUI<UI_PlayerInfo>();
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.PRACTICE)
        {
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else
        {
            GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();

            DrivingRangeMiniMap.i.gameObject.SetActive( true );
        }
        Ball.SetEnableShot(true);
        SetActive(false);
    }

    /// <summary>
    /// Reached through Invoke by name from onClickClub after that method's click sound; otherwise
    /// it does the same as btnOK without a sound.
    /// </summary>
    public void Hide () {
        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
        if (RoundInfo.Instance.GameMode == Define.GameMode.MULTI)
        {
            GUIManager.Instance.ShowUI<UI_PlayerInfo>();
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode == Define.GameMode.PRACTICE)
        {
            GUIManager.Instance.ShowUI<UI_Minimap>();
        }
        else
        {
            GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();

            DrivingRangeMiniMap.i.gameObject.SetActive( true );
        }
        Ball.SetEnableShot(true);

        SetActive(false);
    }

    /// <summary>
    /// Syncs the panel to a club chosen elsewhere; unlike onClickClub, it does not write the club
    /// back to HWSensor.
    /// </summary>
    public void ChangeClubOutSide ( Define.ClubTypeZentetix clubType ) {

        listBtnSprite.Clear();
        buttons = tfRootButton.GetComponentsInChildren<UIButton>();

        // 리스트 재 생성
        for(int i=0; i<buttons.Length; ++i) {
            listBtnSprite.Add(buttons[i].gameObject.name, buttons[i]);
        }

        // 온 아웃 해제
        foreach(KeyValuePair<string, UIButton> kvp in listBtnSprite)
        {
            kvp.Value.normalSprite = "btnLengthInit";
        }

        // 새로운 클럽 타입 초기화
        string clubName = Define.GetClubDisplayName(clubType);

        // Every button was already reset above, so an unknown name leaves no button highlighted
        // and the club sprite unchanged.
        if(false == listBtnSprite.ContainsKey(clubName)) {
            Debug.LogError("Error... if(false == listBtnSprite.ContainsKey(clubName))...." + clubType + " , " + clubName);
            return;
        }

        selectButton = listBtnSprite[clubName];
        selectButton.normalSprite = "btnClubSelect";

        // Several names share one sprite, for example "W3" through "W7" all show "wood_Front", and
        // both "PUTTER" and "Putter" show "Putter". A name with no case returns before
        // MakePixelPerfect, with its button still highlighted.
        switch(clubName) {
            case "Driver":      sprClub.spriteName = "driver_Front"; break;
            case "W3":
            case "W4":
            case "W5":
            case "W6":
            case "W7":          sprClub.spriteName = "wood_Front"; break;
            case "U2":
            case "U3":
            case "U4":
            case "U5":
            case "U7":          sprClub.spriteName = "util_Front"; break;
            case "I3":
            case "I4":
            case "I5":
            case "I6":
            case "I7":
            case "I8":
            case "I9":          sprClub.spriteName = "iron_Front"; break;
            case "PW":
            case "GW":
            case "SW":
            case "LW":          sprClub.spriteName = "wedge_Front"; break;

            case "PUTTER":
            case "Putter":      sprClub.spriteName = "Putter"; break;
            default:            Debug.LogError("Error.... UiClubSelectDR::onClickClub()..." + clubName); return;
        }

        sprClub.MakePixelPerfect();
    }


	
	/// <summary>
	/// Click handler for a club button. go.name must be a key in listBtnSprite, or the indexer
	/// throws after the reset loop has already cleared every highlight.
	/// </summary>
	public void onClickClub(GameObject go)
	{
        Singleton<SoundManager>.Instance.PlayClickUI();
        Debug.LogWarning("### go name : " + go.name);

        // 온 아웃 해제
        foreach (KeyValuePair<string, UIButton> kvp in listBtnSprite) {
            kvp.Value.normalSprite = "btnLengthInit";
        }

        // 재 설정
        selectButton = listBtnSprite[go.name];
        selectButton.normalSprite = "btnClubSelect";

        // Each case sets both the sprite and the sensor club type; for example "I7" shows
        // "iron_Front" and sends Iron7. An unknown name returns after the highlight is set,
        // skipping the sensor update, resize, scaling and delayed close.
        switch(go.name) {
            case "Driver":      sprClub.spriteName = "driver_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Driver); break;
            case "W3":          sprClub.spriteName = "wood_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood3); break;
            case "W4":          sprClub.spriteName = "wood_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood4); break;
            case "W5":          sprClub.spriteName = "wood_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood5); break;
            case "W6":          sprClub.spriteName = "wood_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood6); break;
            case "W7":          sprClub.spriteName = "wood_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood7); break;
            case "U2":          sprClub.spriteName = "util_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util2); break;
            case "U3":          sprClub.spriteName = "util_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util3); break;
            case "U4":          sprClub.spriteName = "util_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util4); break;
            case "U5":          sprClub.spriteName = "util_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util5); break;
            case "U7":          sprClub.spriteName = "util_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util7); break;
            case "I3":          sprClub.spriteName = "iron_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron3); break;
            case "I4":          sprClub.spriteName = "iron_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron4); break;
            case "I5":          sprClub.spriteName = "iron_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron5); break;
            case "I6":          sprClub.spriteName = "iron_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron6); break;
            case "I7":          sprClub.spriteName = "iron_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron7); break;
            case "I8":          sprClub.spriteName = "iron_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron8); break;
            case "I9":          sprClub.spriteName = "iron_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron9); break;
            case "PW":          sprClub.spriteName = "wedge_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.PW); break;
            case "GW":          sprClub.spriteName = "wedge_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.GW); break;
            case "SW":          sprClub.spriteName = "wedge_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.SW); break;
            case "LW":          sprClub.spriteName = "wedge_Front"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.LW); break;

            case "PUTTER":
            case "Putter":      sprClub.spriteName = "Putter"; HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Putter); break;
            default:            Debug.LogError("Error.... UiClubSelectDR::onClickClub()..." + go.name); return;
        }

        sprClub.MakePixelPerfect();
        // Set after MakePixelPerfect so the doubling is the last change made to the sprite's
        // transform.
        sprClub.transform.localScale = Vector3.one * 2f;
        
        // Hide runs half a second later by name, so the new highlight and sprite stay on screen
        // briefly before the HUD returns and the panel closes.
        Invoke("Hide", 0.5f);
    }
}
