/*
 * Drives one player slot in the player-setup list. A slot shows either a filled panel with a
 * player's name, tee position and mulligan, or an add panel that asks for a new guest. The parent
 * screen gives each slot its index, its value-change and data callbacks, and a shared scroll-item
 * pool, then passes a PlayerData into UpdateUI. Dropdown picks and button presses go back to the
 * parent as (slot index, value) calls. The parent writes the change into its list and calls
 * UpdateUI again, which also closes any open dropdown. Name edits are written straight into the
 * held PlayerData, which is the same object the parent's list holds.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using GameModeUI;

public class NewUIPlayerSettingItemVC : MonoBehaviour
{
    /// <summary>
    /// Slot position set by the parent. It is the first argument of every callback, so the parent
    /// knows which list entry to change.
    /// </summary>
    int index;
    Action<int, int> changeLevelCallback;       // <playerIdx, level>
    Action<int, int> changeTeePosCallback;      // <playerIdx, teePos>
    Action<int, int> changeTeeHeightCallback;   // <playerIdx, teeHeight>
    Action<int, int> changeMulliganCallback;    // <playerIdx, mulligan>
    Action<int, int> changeConcedeCallback;     // <playerIdx, concede>
    Action<int, int> changePuttingLvCallback;   // <playerIdx, puttingLv>
    Action<int, string> changeNameCallback;     // <playerIdx, name>
    Action<int> changeRandomNameCallback;  // <playerIdx>

    Action addGuestDataCallback;
    Action<int> deletePlayerDataCallback;       // <playerIdx>

    Func<GameObject> getScrollItemCallback;     // return ScrollItem

    /// <summary>
    /// The PlayerData shown in the filled panel, or null while the slot shows the add panel or is
    /// hidden. The name methods and dropdown openers read it without a null check, so they only
    /// work in the filled state.
    /// </summary>
    public PlayerData data;

    [SerializeField]
    GameObject playerUIPanel;
    [SerializeField]
    GameObject addUIPanel;

    [SerializeField]
    GameObject randomNameBtn;
    [SerializeField]
    UIInput guestNameInput;

    [SerializeField]
    public UILabel userNameLabel;
    [SerializeField]
    UILabel teePosLabel;
    [SerializeField]
    UILabel mulliganLabel;
    [SerializeField]
    UI_CustomScroll_VC levelScr;
    [SerializeField]
    UI_CustomScroll_VC teePosScr;
    [SerializeField]
    UI_CustomScroll_VC teeHeightScr;
    [SerializeField]
    UI_CustomScroll_VC mulliganScr;
    [SerializeField]
    UI_CustomScroll_VC concedeScr;
    [SerializeField]
    UI_CustomScroll_VC puttingLvScr;

    public GameObject deleteButton;

    void Awake()
    {
        // Caps guest names at 15 characters.
        guestNameInput.characterLimit = 15;

        if(guestNameInput != null)
        {
            // Submitting on focus loss means an emptied field gets a generated name as soon as the
            // player leaves it.
            EventDelegate.Add(guestNameInput.onFocusLost, OnFocusLost);

        }

    }

    public void SetIndex(int idx)
    {
        index = idx;

    }

    public void UpdateUI(PlayerData data)
    {
        // A null entry hides both panels instead of leaving stale values on screen.
        if (data == null)
        {
            Debug.LogError("something is wrong");
            HideUI();
            return;
        }

        this.data = data;

        playerUIPanel.SetActive(true);
        addUIPanel.SetActive(false);

        userNameLabel.text = data.userName;

        guestNameInput.value = data.userName;

        // teePos is a key into Define.teePosTextDic, and the value found there is a text key that
        // TextLoader resolves. The mulligan label instead shows the mulliganTextDic_2 value
        // directly.
        teePosLabel.text = TextLoader.Get(Define.teePosTextDic[data.teePos]);
        TextLoader.Get(Define.mulliganTextDic[data.baseMulligan]);
        mulliganLabel.text = Define.mulliganTextDic_2[data.baseMulligan].ToString();

        // Closes open dropdowns. Picking a value routes through the parent back into this method,
        // so the pick also dismisses the list.
        HideAllScroll();
    }

    public void AddPlayerUI()
    {
        playerUIPanel.SetActive(false);
        addUIPanel.SetActive(true);

        data = null;
    }

    public void HideUI()
    {
        playerUIPanel.SetActive(false);
        addUIPanel.SetActive(false);
        data = null;
    }

    public void OnClickDeleteBtn()
    {
        if (deletePlayerDataCallback == null)
        {
            Debug.LogError("something is wrong");
            return;
        }

        // The parent nulls this slot's entry and compacts its list, so every player after this
        // slot moves up one slot.
        deletePlayerDataCallback(index);
    }

    public void OnClickLoginBtn()
    {

    }

    public void OnClickAddGuestBtn()
    {
        addGuestDataCallback();
    }

    public void OnClickRandomName()
    {
        if (changeRandomNameCallback != null)
        {
            changeRandomNameCallback(index);
        }

        // Reads the name back from data after the callback, which relies on the parent changing
        // this same PlayerData object.
        guestNameInput.value = data.userName;
    }

    /// <summary>
    /// Only the tee-position, mulligan and name callbacks are stored. The Change handlers below
    /// check for null, so a handler whose callback is unset does nothing.
    /// </summary>
    public void SetChangeValueCallback(Action<int, int> changeLevelCallback, Action<int, int> changeTeePosCallback, Action<int, int> changeTeeHeightCallback, Action<int, int> changeMulliganCallback, Action<int, int> changeConcedeCallback, Action<int, int> changePuttingLvCallback, Action<int, string> changeNameCallback, Action<int> changeRandomNameCallback)
    {
        this.changeTeePosCallback = changeTeePosCallback;
        this.changeMulliganCallback = changeMulliganCallback;
        this.changeNameCallback = changeNameCallback;
    }

    /// <summary>
    /// Stores the guest-add and delete callbacks that OnClickAddGuestBtn and OnClickDeleteBtn call.
    /// </summary>
    public void SetDataCallback(Action<PlayerData> addUserDataCallback, Action addGuestDataCallback, Action<int> deletePlayerDataCallback)
    {
        this.addGuestDataCallback = addGuestDataCallback;
        this.deletePlayerDataCallback = deletePlayerDataCallback;
    }

    /// <summary>
    /// Both dropdowns draw their rows from the parent's shared pool. A picked row index goes to
    /// ChangeTeePos or ChangeMulligan.
    /// </summary>
    public void SetItemPool(MiniPool<UI_CustomScrollItem_VC> pool)
    {
        teePosScr.Init(pool, ChangeTeePos);
        mulliganScr.Init(pool, ChangeMulligan);
    }

    public void HideAllScroll()
    {
        teePosScr.HideList();
        mulliganScr.HideList();
    }

    /// <summary>
    /// Each OnShow handler toggles its dropdown: an open list closes, and a closed one opens with
    /// the player's current value passed in.
    /// </summary>
    public void OnShowLevelScroll()
    {
        if (levelScr.IsShow())
        {
            levelScr.HideList();
        }
        else
        {
            levelScr.ShowList(Define.levelTextDic, data.level);
        }
    }

    public void OnShowTeePosScroll()
    {
        if (teePosScr.IsShow())
        {
            teePosScr.HideList();
        }
        else
        {
            teePosScr.ShowList(Define.teePosTextDic, data.teePos);
        }
    }

    public void OnShowTeeHeightScroll()
    {
        if (teeHeightScr.IsShow())
        {
            teeHeightScr.HideList();
        }
        else
        {
            teeHeightScr.ShowList(Define.teeHeightTextDic, data.teeHeight);
        }
    }

    public void OnShowMulliganScroll()
    {
        if (mulliganScr.IsShow())
        {
            mulliganScr.HideList();
        }
        else
        {
            // Uses mulliganTextDic_2, the same dictionary the mulligan label reads, through
            // ShowListMuligunCount.
            mulliganScr.ShowListMuligunCount(Define.mulliganTextDic_2, data.baseMulligan);
        }
    }

    public void OnShowConcedeScroll()
    {
        if (concedeScr.IsShow())
        {
            concedeScr.HideList();
        }
        else
        {
            concedeScr.ShowList(Define.concedeTextDic, data.concede);
        }
    }

    public void OnShowPuttingLvScroll()
    {
        if (puttingLvScr.IsShow())
        {
            puttingLvScr.HideList();
        }   
        else
        {
            puttingLvScr.ShowList(Define.puttingLvTextDic, data.puttingLv);
        }
    }

    public void ChangeUserName()
    {
        // by keyboard
        changeNameCallback(index, userNameLabel.text);
    }
    #region For Value Callback
    /// <summary>
    /// Each handler wraps a dropdown pick into (slot index, picked value) for the parent.
    /// </summary>
    void ChangeLevel(int idx)
    {
        if (changeLevelCallback != null)
        {
            changeLevelCallback(index, idx);
        }
    }

    void ChangeTeePos(int idx)
    {
        if (changeTeePosCallback != null)
        {
            changeTeePosCallback(index, idx);
        }
    }

    void ChangeTeeHeight(int idx)
    {
        if (changeTeeHeightCallback != null)
        {
            changeTeeHeightCallback(index, idx);
        }
    }

    void ChangeMulligan(int idx)
    {
        if (changeMulliganCallback != null)
        {
            changeMulliganCallback(index, idx);
        }
    }

    void ChangeConcede(int idx)
    {
        if (changeConcedeCallback != null)
        {
            changeConcedeCallback(index, idx);
        }
    }

    void ChangePuttingLv(int idx)
    {
        if (changePuttingLvCallback != null)
        {
            changePuttingLvCallback(index, idx);
        }
    }

    public void SetUserNickName()
    {
        if (guestNameInput == null)
        {
            return;
        }

        Debug.Log("idx: "+ index + ", name: "+guestNameInput.value);
        // Keeps only ASCII letters, digits and whitespace: "Tom_99!" becomes "Tom99".
        string filteredValue = Regex.Replace(guestNameInput.value, @"[^a-zA-Z0-9\s]", "");
        // Writes back only when something was stripped, so an unchanged value is not reassigned.
        if (guestNameInput.value != filteredValue)
        {
            guestNameInput.value = filteredValue; 
        }

        string tempName = guestNameInput.value;

        userNameLabel.text = tempName;
        // Changes the shared PlayerData directly rather than going through changeNameCallback.
        data.userName = tempName;
    }

    public void OnFocusLost()
    {
        SubmitUserNickName();
    }
    public void SubmitUserNickName()
    {
        Debug.Log("SubmitUserNickName() name: " + guestNameInput.value);
        // An emptied field gets the parent's next free "Player N" name, for example "Player 3"
        // when "Player 1" and "Player 2" are taken.
        if (guestNameInput.value.Length == 0)
        {
            guestNameInput.value = NewUIPlayerSettingVC.I?.GetUniquePlayerName();
            Debug.Log("SubmitUserNickName() name2: " + guestNameInput.value);
        }

        string tempName = guestNameInput.value;

        userNameLabel.text = tempName;
        data.userName = tempName;
    }

    #endregion

}
