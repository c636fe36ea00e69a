/*
 * Drives one player row on the setup screen. The row shows a filled player panel, an add panel or
 * nothing, and it turns taps on its scrolls and buttons into callbacks tagged with its row index.
 * Before use, the owner calls SetIndex, SetChangeValueCallback, SetDataCallback and SetItemPool.
 * After that, UpdateUI binds a player data object, which the scroll and random-name handlers read,
 * and AddPlayerUI and HideUI clear it. A picked value goes from a scroll into a private Change
 * method and then out to the owner's callback along with the row index.
 */
using System;
using UnityEngine;

//[포팅] 플레이어 단위 UI
public class UI_PlayerSettingItem_VC : MonoBehaviour
{
    /// <summary>
    /// This row's position in the owner's player list. Every callback below passes it, so the owner
    /// knows which entry to change.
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
    public GameModeUI.PlayerData data;


    /// <summary>
    /// One of these two panels is active for a filled row or for the row that offers an add, and
    /// HideUI turns both off.
    /// </summary>
    [SerializeField] private GameObject playerUIPanel;
    [SerializeField] private GameObject addUIPanel;


    [SerializeField] private GameObject randomNameBtn;
    [SerializeField] private UIInput guestNameInput;

    [SerializeField] public UILabel userNameLabel;
    [SerializeField] private UILabel teePosLabel;
    [SerializeField] private UILabel mulliganLabel;


    // onLayout 스크롤 항목.
    [SerializeField] private UI_CustomScroll_VC levelScr;
    [SerializeField] private UI_CustomScroll_VC teePosScr;
    [SerializeField] private UI_CustomScroll_VC teeHeightScr;
    [SerializeField] private UI_CustomScroll_VC mulliganScr;
    [SerializeField] private UI_CustomScroll_VC concedeScr;
    [SerializeField] private UI_CustomScroll_VC puttingLvScr;

    public GameObject deleteButton;

    private void Awake()
    {
       
    }
    
    public void SetIndex(int idx)
    {
        index = idx;
    }

    /// <summary>
    /// Reduced variant: only the name, tee position and mulligan labels are drawn.
    /// </summary>
    public void UpdateUI(GameModeUI.PlayerData data)
    {
        // A null entry logs an error and hides the row instead of drawing it, which leaves data
        // null.
        if (data == null)
        {
            Debug.LogError("something is wrong");
            HideUI();
            return;
        }
        // Stored so that the scroll buttons and the random-name button can read the current values
        // later.
        this.data = data;

        playerUIPanel.SetActive(true);
        addUIPanel.SetActive(false);

        userNameLabel.text = data.userName;

        // The tee position value is used as a key into the text table, so a value with no entry
        // throws.
        teePosLabel.text = TextLoader.Get(Define.teePosTextDic[data.teePos]);

        string mulliganStr = TextLoader.Get(Define.mulliganTextDic[data.baseMulligan]);

        // The label shows the value from mulliganTextDic_2 directly; the localized string built
        // just above is not used.
        mulliganLabel.text = Define.mulliganTextDic_2[data.baseMulligan].ToString();

        // Closes any list left open, so a redraw after a pick leaves no scroll showing.
        HideAllScroll();
    }

    public void AddPlayerUI()
    {
        playerUIPanel.SetActive(false);
        addUIPanel.SetActive(true);

        // With data cleared, the scroll and random-name handlers must not run until UpdateUI binds
        // a player again.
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
        // Without a delete callback, the tap is logged and ignored.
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

    public void OnClickAddGuestBtn()
    {
        // This is called without a null check, so SetDataCallback must have run before this button
        // can be pressed.
        addGuestDataCallback();
    }

    public void OnClickRandomName()
    {
        if (changeRandomNameCallback != null)
        {
            changeRandomNameCallback(index);
        }

        // The input is refilled from data after the callback, so it shows whatever name the data
        // object holds once the callback returns; data must be bound, as it is after UpdateUI.
        guestNameInput.value = data.userName;
    }

    //[포팅] 각 항목들을 변경하는 값들을 연결한다.
    public void SetChangeValueCallback(Action<int, int> changeLevelCallback, Action<int, int> changeTeePosCallback, Action<int, int> changeTeeHeightCallback, Action<int, int> changeMulliganCallback,
        Action<int, int> changeConcedeCallback, Action<int,int> changePuttingLvCallback, Action<int, string> changeNameCallback, Action<int> changeRandomNameCallback)
    {
       
        // Only the tee position, mulligan and name callbacks are kept; the other change callbacks
        // stay null and their forwards do nothing.
        this.changeTeePosCallback = changeTeePosCallback;

        this.changeMulliganCallback = changeMulliganCallback;
        this.changeNameCallback = changeNameCallback;
    }

    public void SetDataCallback(Action<GameModeUI.PlayerData> addUserDataCallback, Action addGuestDataCallback, Action<int> deletePlayerDataCallback)
    {
        this.addGuestDataCallback = addGuestDataCallback;
        this.deletePlayerDataCallback = deletePlayerDataCallback;
    }

    /// <summary>
    /// Each initialised scroll gets the shared item pool and a private Change method. When an entry
    /// is picked, the scroll passes the picked index, and that method adds this row's index before
    /// calling the owner.
    /// </summary>
    public void SetItemPool(MiniPool<UI_CustomScrollItem_VC> pool)
    {
        
        // Only the tee position and mulligan scrolls are initialised from the pool.
        teePosScr.Init(pool, ChangeTeePos);
        mulliganScr.Init(pool, ChangeMulligan);

    }

    public void HideAllScroll()
    {
        // Only the scrolls initialised in SetItemPool are closed here.
        teePosScr.HideList();
        mulliganScr.HideList();
    }

    // 레벨 스크롤 보여주기
    public void OnShowLevelScroll()
    {
        // This scroll is not initialised in SetItemPool, unlike the tee position and mulligan
        // scrolls.
        if (levelScr.IsShow())
        {
            // A second tap on the same button closes the open list instead of reopening it, and
            // each Show method below toggles the same way.
            levelScr.HideList();
            return;
        }

        // The list opens with the level currently held in data, so a player must be bound first.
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

        // Mulligans use the count table mulliganTextDic_2 and a count-specific show method, unlike
        // the other scrolls.
        mulliganScr.ShowListMuligunCount(Define.mulliganTextDic_2, data.baseMulligan);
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

    public void ChangeUserName()
    {
        // Takes the name from userNameLabel, so the label must already hold the edited text, and
        // changeNameCallback must have been set by SetChangeValueCallback.
        changeNameCallback(index, userNameLabel.text);
    }

    // [포팅] 실제로 변경된 값을 전달한다.
    private void ChangeLevel(int idx)
    {
        // Each forward turns the picked value into a call of (row index, value) on the owner's
        // callback and does nothing while that callback is null.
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
