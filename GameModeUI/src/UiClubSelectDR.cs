/*
 * Club selection popup for the driving range. Start indexes the child UIButtons by GameObject
 * name, highlights the first one and loads two localized captions for the putter row; SetActive
 * picks the caption and whether that row is shown from the current mode. A button press in
 * onClickClub highlights that button, shows the club-category sprite, sends the club type to
 * HWSensor and closes the popup half a second later. ChangeClubOutSide makes the same visual
 * change for a club that was set elsewhere, without calling HWSensor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 드라이빙 레인지 클럽 선택 팝업창
/// </summary>
public class UiClubSelectDR : UiRoot
{
    /// <summary>
    /// Static reference to the last instance that ran Awake.
    /// </summary>
    public static UiClubSelectDR i;
    /// <summary>
    /// 클럽 버튼들의 루트
    /// </summary>
    public Transform tfRootButton;

    /// <summary>
    /// sprite key, button 의 우드, 아이언... , 퍼터 , 드라이버..
    /// </summary>
    public Dictionary<string, UIButton> listBtnSprite = new Dictionary<string, UIButton>();
    private UIButton[] buttons;

    public UISprite sprClub;
    public UILabel lblPutter;
    public GameObject goPutter;
    /// <summary>
    /// The highlighted button; Init, onClickClub and ChangeClubOutSide set it.
    /// </summary>
    private UIButton selectButton;

    /// <summary>
    /// Start replaces these defaults with localized terms. Index 0 is shown in Course mode and
    /// index 1 in any other mode.
    /// </summary>
    private string[] arr_str_clubSelectDR =
    {
        "웨지/퍼터",
        "웨지",
    };

    protected override void Awake()
    {
        // ui is assigned before base.Awake, which may depend on it; the popup is also registered
        // in dicStopMotionUi.
        ui = UI.DR_ClubSetting;
        base.Awake();
        i = this;
        dicStopMotionUi.Add(this, gameObject);
    }

    protected override void Start()
    {
        base.Start();

        // GetComponentsInChildren skips inactive children by default, so buttons under inactive
        // objects get no entry. Each key is a GameObject name, and Dictionary.Add throws if two
        // buttons share a name.
        buttons = tfRootButton.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            listBtnSprite.Add(buttons[i].gameObject.name, buttons[i]);
        }

        // Init runs before the popup hides itself, so the highlight is already set the first time
        // it opens.
        Init();

        gameObject.SetActive(false);

        // Under Portuguese the rootUtil/label caption is given a height of 25.
        if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            Transform trLabel = tfRootButton.Find("rootUtil/label");

            if (null != trLabel)
            {
                trLabel.GetComponent<UILabel>().height = 25;
            }
        }

        // These terms are read after the popup is hidden, and they are used only by SetActive.
        arr_str_clubSelectDR[0] = TermModel.GetTermFromKey("VC_CLUB_SEL_TITLE_4");
        arr_str_clubSelectDR[1] = TermModel.GetTermFromKey("VC_CLUB_SEL_TITLE_5");
    }

    public override void Init()
    {
        // Highlights the first entry the dictionary enumerates and makes it selectButton; every
        // other button gets the unselected sprite.
        bool first = true;
        foreach (var pair in listBtnSprite)
        {
            if (first == true)
            {
                first = false;
                pair.Value.normalSprite = "btnClubSelect";
                selectButton = pair.Value;
            }
            else
            {
                pair.Value.normalSprite = "btnClubUnSelect";
            }
           
        }
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        // The mode is read on each call, so the caption and the putter row match the mode each
        // time the popup is shown.
        if (UiModeSelect.i.mode == UiModeSelect.MODE.Course)
        {
            lblPutter.text = arr_str_clubSelectDR[0];
            goPutter.SetActive(true);
        }
        else
        {
            lblPutter.text = arr_str_clubSelectDR[1];
            goPutter.SetActive(false);
        }
    }

    public void btnOK()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        SetActive(false);
    }



    public void Hide()
    {
        // Exists so that Invoke("Hide") in onClickClub can reach btnOK by name.
        btnOK();
    }

    /// <summary>
    /// 외부에서 클럽을 수정시
    /// HWSensor.Instance.SetClubType((Define.ClubTypeZentetix)clubType); 를 호출한다.
    /// </summary>
    public void ChangeClubOutSide(Define.ClubTypeZentetix clubType)
    {
        // Every button is un-highlighted before the key is checked. An unknown club name logs an
        // error and returns with no button highlighted, while selectButton keeps its old value.
        foreach (var pair in listBtnSprite)
        {
            pair.Value.normalSprite = "btnClubUnSelect";
        }

        string clubName = Define.GetClubDisplayName(clubType);
        if (listBtnSprite.ContainsKey(clubName) == false)
        {
            Debug.LogError("Error... if(false == listBtnSprite.ContainsKey(clubName))...." + clubType.ToString() + " , " + clubName);
            return;
        }
        selectButton = listBtnSprite[clubName];
        selectButton.normalSprite = "btnClubSelect";

        // Uses the same name-to-sprite grouping as onClickClub. Both "PUTTER" and "Putter" are
        // accepted.
        switch (clubName)
        {
            case "Driver":
            case "W3":
            case "W4":
            case "W5":
            case "W6":
            case "W7":
                sprClub.spriteName = "Driver";
                break;
            case "U2":
            case "U3":
            case "U4":
            case "U5":
            case "U7":
                sprClub.spriteName = "Util";
                break;
            case "I3":
            case "I4":
            case "I5":
            case "I6":
            case "I7":
            case "I8":
            case "I9":
                sprClub.spriteName = "Iron";
                break;
            case "PW":
            case "GW":
            case "SW":
            case "LW":
                sprClub.spriteName = "Wedge";
                break;
            case "PUTTER":
            case "Putter":
                sprClub.spriteName = "Putter";
                break;
            default:
                Debug.LogError("Error.... UiClubSelectDR::onClickClub()..." + clubName);
                return;
        }
    }

    public void onClickClub(GameObject go)
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        Debug.LogWarning("### go name : " + go.name);
        foreach (var pair in listBtnSprite)
        {
            pair.Value.normalSprite = "btnClubUnSelect";
        }
        // The dictionary indexer throws KeyNotFoundException if the clicked object's name is not a
        // key.
        selectButton = listBtnSprite[go.name];
        selectButton.normalSprite = "btnClubSelect";

        // Each button name sets a category sprite and an exact club type. For example, "I7" shows
        // the Iron sprite and sends Iron7 to HWSensor.
        switch (go.name)
        {
            case "Driver":
                sprClub.spriteName = "Driver";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Driver);
                break;
            case "W3":
                sprClub.spriteName = "Driver";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood3);
                break;
            case "W4":
                sprClub.spriteName = "Driver";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood4);
                break;
            case "W5":
                sprClub.spriteName = "Driver";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood5);
                break;
            case "W6":
                sprClub.spriteName = "Driver";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood6);
                break;
            case "W7":
                sprClub.spriteName = "Driver";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Wood7);
                break;
            case "U2":
                sprClub.spriteName = "Util";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util2);
                break;
            case "U3":
                sprClub.spriteName = "Util";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util3);
                break;
            case "U4":
                sprClub.spriteName = "Util";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util4);
                break;
            case "U5":
                sprClub.spriteName = "Util";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util5);
                break;
            case "U7":
                sprClub.spriteName = "Util";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Util7);
                break;
            case "I3":
                sprClub.spriteName = "Iron";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron3);
                break;
            case "I4":
                sprClub.spriteName = "Iron";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron4);
                break;
            case "I5":
                sprClub.spriteName = "Iron";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron5);
                break;
            case "I6":
                sprClub.spriteName = "Iron";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron6);
                break;
            case "I7":
                sprClub.spriteName = "Iron";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron7);
                break;
            case "I8":
                sprClub.spriteName = "Iron";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron8);
                break;
            case "I9":
                sprClub.spriteName = "Iron";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Iron9);
                break;
            case "PW":
                sprClub.spriteName = "Wedge";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.PW);
                break;
            case "GW":
                sprClub.spriteName = "Wedge";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.GW);
                break;
            case "SW":
                sprClub.spriteName = "Wedge";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.SW);
                break;
            case "LW":
                sprClub.spriteName = "Wedge";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.LW);
                break;
            case "PUTTER":
            case "Putter":
                sprClub.spriteName = "Putter";
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Putter);
                break;
            default:
                Debug.LogError("Error.... UiClubSelectDR::onClickClub()..." + go.name);
                return;
        }

        // Runs only after a recognised name; the default case returns earlier, so an unknown
        // button leaves the popup open.
        Invoke("Hide", 0.5f);
    }
}
