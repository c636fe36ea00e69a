/*
 * Shows one player slot in one of three states: a filled player panel, an "add player" panel, or
 * nothing. The owner first gives it a fixed slot index, callbacks and a shared scroll pool. It
 * keeps a reference to the record it last drew. Every edit goes up as (slot index, value), and the
 * owner writes the record and calls UpdateUI back. The six option scrolls open at the record's
 * current value and report the picked index through the private Change handlers. The scroll
 * buttons and the random-name button read that record, so they only work while the player panel is
 * showing.
 */
using System;
using UnityEngine;

//[포팅] 플레이어 단위 UI
public class UI_PlayerSettingItem : MonoBehaviour
{
    /// <summary>
    /// Sent as the first argument of every callback, so it must equal this slot's position in the
    /// owner's list.
    /// </summary>
    private int index;

    // 각 항목을 변경하는 값
    private Action<int, int> changeLevelCallback;
    private Action<int, int> changeTeePosCallback;
    private Action<int, int> changeTeeHeightCallback;
    private Action<int, int> changeMulliganCallback;
    private Action<int, int> changeConcedeCallback;
    private Action<int, int> changePuttingLvCallback;
    private Action<int, string> changeNameCallback;
    private Action<int> changeRandomNameCallback;

    private Action addGuestDataCallback;

    private Action<int> deletePlayerDataCallback;

    private Func<GameObject> getScrollItemCallback;

    // 이곳에 데이터가 저장된다, 데이터는 PlayerDataList 에 있는 리스트를 가리킨다.
    private GameModeUI.PlayerData data;


    [SerializeField] private GameObject playerUIPanel;
    [SerializeField] private GameObject addUIPanel;


    [SerializeField] private GameObject randomNameBtn;
    [SerializeField] private UIInput guestNameInput;

    [SerializeField] private UILabel levelTitle;
    [SerializeField] private UILabel teePosTitle;
    [SerializeField] private UILabel teeHeightTitle;
    [SerializeField] private UILabel mulliganTitle;
    [SerializeField] private UILabel concedeTitle;
    [SerializeField] private UILabel puttingLvTitle;
    [SerializeField] private UILabel userNameLabel;

    [SerializeField] private UILabel levelLabel;
    [SerializeField] private UILabel teePosLabel;
    [SerializeField] private UILabel teeHeightLabel;
    [SerializeField] private UILabel mulliganLabel;
    [SerializeField] private UILabel concedeLabel;
    [SerializeField] private UILabel puttingLvLabel;

    // onLayout 스크롤 항목.
    [SerializeField] private UI_CustomScroll levelScr;
    [SerializeField] private UI_CustomScroll teePosScr;
    [SerializeField] private UI_CustomScroll teeHeightScr;
    [SerializeField] private UI_CustomScroll mulliganScr;
    [SerializeField] private UI_CustomScroll concedeScr;
    [SerializeField] private UI_CustomScroll puttingLvScr;

    [SerializeField] private UILabel addGuestLabel;
    [SerializeField] private UILabel loginLabel;

    /// <summary>
    /// Sets the fixed titles and button captions once, on creation.
    /// </summary>
    private void Awake()
    {
        levelTitle.text = TextLoader.Get(2051);
        teePosTitle.text = TextLoader.Get(2052);
        teeHeightTitle.text = TextLoader.Get(2053);
        mulliganTitle.text = TextLoader.Get(2054);
        concedeTitle.text = TextLoader.Get(2055);
        puttingLvTitle.text = TextLoader.Get(2056);
        loginLabel.text = TextLoader.Get(2057);
        addGuestLabel.text = TextLoader.Get(2058);
    }
    
    public void SetIndex(int idx)
    {
        index = idx;
    }

    public void UpdateUI(GameModeUI.PlayerData data)
    {
        // A null record logs an error and hides the slot rather than drawing empty fields.
        if (data == null)
        {
            Debug.LogError("something is wrong");
            HideUI();
            return;
        }
        // Holds the same object as the owner's list, so changes the owner makes are visible here
        // without copying.
        this.data = data;

        playerUIPanel.SetActive(true);
        addUIPanel.SetActive(false);

        userNameLabel.text = data.userName;

        // The name input and random-name button appear only for guests. Logged-in players show the
        // label alone.
        guestNameInput.gameObject.SetActive(data.bGuest);
        randomNameBtn.SetActive(data.bGuest);

        if (data.bGuest)
        {
            guestNameInput.value = data.userName;
        }

        levelLabel.text = TextLoader.Get(Define.levelTextDic[data.level]);
        teePosLabel.text = TextLoader.Get(Define.teePosTextDic[data.teePos]);
        teeHeightLabel.text = TextLoader.Get(Define.teeHeightTextDic[data.teeHeight]);

        // A player mulligan above zero is added after the base text, for example "<base text> + 2"
        // when it is 2.
        string mulliganStr = TextLoader.Get(Define.mulliganTextDic[data.baseMulligan]);
        if ( data.playerMulligan > 0 )
            mulliganStr += " + " + data.playerMulligan.ToString();

        mulliganLabel.text = mulliganStr;

        concedeLabel.text = TextLoader.Get(Define.concedeTextDic[data.concede]);
        puttingLvLabel.text = TextLoader.Get(Define.puttingLvTextDic[data.puttingLv]);

        // The owner calls this after every picked value, so choosing an option also closes the
        // list.
        HideAllScroll();
    }

    /// <summary>
    /// Clears the record so that no stale player is referenced while the add panel shows.
    /// </summary>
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

    /// <summary>
    /// Sends only the slot index. The owner then compacts its list and redraws every slot.
    /// </summary>
    public void OnClickDeleteBtn()
    {
        if (deletePlayerDataCallback == null)
        {
            Debug.LogError("something is wrong");
            return;
        }

        deletePlayerDataCallback(index);
    }

    public void OnClickLoginBtn()
    {
    }

    /// <summary>
    /// Asks the owner to append a guest. The owner refuses once six players exist.
    /// </summary>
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

        // Refreshes the input from the shared record, which the callback above has just renamed.
        guestNameInput.value = data.userName;
    }

    //[포팅] 각 항목들을 변경하는 값들을 연결한다.
    public void SetChangeValueCallback(Action<int, int> changeLevelCallback, Action<int, int> changeTeePosCallback, Action<int, int> changeTeeHeightCallback, Action<int, int> changeMulliganCallback,
        Action<int, int> changeConcedeCallback, Action<int,int> changePuttingLvCallback, Action<int, string> changeNameCallback, Action<int> changeRandomNameCallback)
    {
        // Stores the eight edit callbacks. A missing one turns the matching Change handler into a
        // no-op.
        this.changeLevelCallback = changeLevelCallback;
        this.changeTeePosCallback = changeTeePosCallback;
        this.changeTeeHeightCallback = changeTeeHeightCallback;
        this.changeMulliganCallback = changeMulliganCallback;
        this.changeConcedeCallback = changeConcedeCallback;
        this.changePuttingLvCallback = changePuttingLvCallback;
        this.changeNameCallback = changeNameCallback;
        this.changeRandomNameCallback = changeRandomNameCallback;
    }

    /// <summary>
    /// Keeps only the add-guest and delete callbacks.
    /// </summary>
    public void SetDataCallback(Action<GameModeUI.PlayerData> addUserDataCallback, Action addGuestDataCallback, Action<int> deletePlayerDataCallback)
    {
        this.addGuestDataCallback = addGuestDataCallback;
        this.deletePlayerDataCallback = deletePlayerDataCallback;
    }

    /// <summary>
    /// Every scroll gets the same pool plus its own handler, which receives the picked option
    /// index.
    /// </summary>
    public void SetItemPool(MiniPool<UI_CustomScrollItem> pool)
    {
        levelScr.Init(pool, ChangeLevel);
        teePosScr.Init(pool, ChangeTeePos);
        teeHeightScr.Init(pool, ChangeTeeHeight);
        mulliganScr.Init(pool, ChangeMulligan);
        concedeScr.Init(pool, ChangeConcede);
        puttingLvScr.Init(pool, ChangePuttingLv);

    }

    public void HideAllScroll()
    {
        levelScr.HideList();
        teePosScr.HideList();
        teeHeightScr.HideList();
        mulliganScr.HideList();
        concedeScr.HideList();
        puttingLvScr.HideList();
    }

    // 레벨 스크롤 보여주기
    public void OnShowLevelScroll()
    {
        // Pressing the button again while the list is open closes it. Otherwise the list opens
        // with the record's current value selected.
        if (levelScr.IsShow())
        {
            levelScr.HideList();
            return;
        }

        levelScr.ShowList(Define.levelTextDic, data.level);
    }

    public void OnShowTeePosScroll()
    {
        if (teePosScr.IsShow())
        {
            teePosScr.HideList();
            return;
        }

        teePosScr.ShowList(Define.teePosTextDic, data.teePos);
    }

    public void OnShowTeeHeightScroll()
    {
        if (teeHeightScr.IsShow())
        {
            teeHeightScr.HideList();
            return;
        }

        teeHeightScr.ShowList(Define.teeHeightTextDic, data.teeHeight);
    }

    public void OnShowMulliganScroll()
    {
        if (mulliganScr.IsShow())
        {
            mulliganScr.HideList();
            return;
        }
        
        mulliganScr.ShowList(Define.mulliganTextDic, data.baseMulligan);
    }

    public void OnShowConcedeScroll()
    {
        if (concedeScr.IsShow())
        {
            concedeScr.HideList();
            return;
        }

        concedeScr.ShowList(Define.concedeTextDic, data.concede);
    }

    public void OnShowPuttingLvScroll()
    {
        if (puttingLvScr.IsShow())
        {
            puttingLvScr.HideList();
            return;
        }

        puttingLvScr.ShowList(Define.puttingLvTextDic, data.puttingLv);
    }

    /// <summary>
    /// Passes the label's current text as the new name.
    /// </summary>
    public void ChangeUserName()
    {
        changeNameCallback(index, userNameLabel.text);
    }

    // [포팅] 실제로 변경된 값을 전달한다.
    private void ChangeLevel(int idx)
    {
        // Adds this slot's index to the picked value before sending it up. The owner then redraws
        // this slot.
        if (changeLevelCallback != null)
        {
            changeLevelCallback(index, idx);
        }
    }

    private void ChangeTeePos(int idx)
    {
        if (changeTeePosCallback != null)
        {
            changeTeePosCallback(index, idx);
        }
    }

    private void ChangeTeeHeight(int idx)
    {
        if (changeTeeHeightCallback != null)
        {
            changeTeeHeightCallback(index, idx);
        }
    }
    
    private void ChangeMulligan(int idx)
    {
        if (changeMulliganCallback != null)
        {
            changeMulliganCallback(index, idx);
        }
    }

    private void ChangeConcede(int idx)
    {
        if (changeConcedeCallback != null)
        {
            changeConcedeCallback(index, idx);
        }
    }

    private void ChangePuttingLv(int idx)
    {
        if (changePuttingLvCallback != null)
        {
            changePuttingLvCallback(index, idx);
        }
    }
}
