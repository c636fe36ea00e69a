/*
 * Runs the pre-game player setup screen, which edits a list of at most six player records shared
 * with SelectGameScene through six per-slot item views. Init must run first: it wires every slot
 * with callbacks and one shared scroll-item pool, and registers OnUI as the open callback. OnUI
 * takes the scene's current list, which every later handler needs. Slot edits come back as (slot
 * index, value), write into the record and redraw that slot. Adding or deleting a player changes
 * the list and redraws all six slots. The navigation buttons register a close callback that shows
 * the next screen, set the slide direction, then hide this UI.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 게임 시작전 플레이어들의 정보를 세팅하는 UI
public class UI_PlayerSetting : IGUI
{
    /// <summary>
    /// Horizontal offsets of 1920 units, used as off-screen start or end points for the slide
    /// animation of this and neighbouring screens.
    /// </summary>
    private readonly Vector3 rightPos = new Vector3(1920, 0, 0);
    private readonly Vector3 leftPos = new Vector3(-1920, 0, 0);

    // 현재 캐릭터 설정 스크롤 부분
    public static UI_CustomScroll nowActiveScroll;

    // 최대 6명
    private const int playerMaxCount = 6;

    //[포팅] 각각의 플레이어의 UI
    [SerializeField] private List<UI_PlayerSettingItem> playerItemList;

    // [포팅] 스크롤 프리팹
    [SerializeField] private GameObject scrollItemPfb;

    // [포팅] 스크롤 프리팹을 저장해두는 숨겨진 부모 트랜스폼
    [SerializeField] private Transform hideItemRoot;

    // [포팅] 다음 버튼
    [SerializeField] private GameObject nextBtn;

    // [포팅] 배경 이미지
    [SerializeField] private UISprite background;

    // [포팅] 서브메뉴 라벨
    [SerializeField] private UILabel subMenuLabl;

    // [포팅] 플레이어메뉴 라벨
    [SerializeField] private UILabel playerMenuLabel;

    // [포팅] 캐릭터설정 라벨
    [SerializeField] private UILabel ccMenuLabel;

    // [포팅] 로그인 창
    [SerializeField] private GameObject UI_PlayerLogin;

    // [포팅] 서브메뉴 버튼 콜라이더
    [SerializeField] private BoxCollider subMenuBtnCol;

    // [포팅] UI 움직임 애니메이션
    [SerializeField] private MoveAnimation moveAnim;

    /// <summary>
    /// Only played when the screen is shown; hiding uses the move animation alone.
    /// </summary>
    [SerializeField] private ChangeColorUISpriteAnimation changeColorAnim;

    // 현재 플레이어들의 데이터
    private List<GameModeUI.PlayerData> playerDataList;

    //[포팅] 플레이어 단위 UI의 각각의 스크롤 UI들이 생성되는 부분(메모리 풀)
    // 리스트 형식으로 넣어둔다 (UI_PlayerSettingItem 에서 모두 6개가 들어있음)
    private MiniPool<UI_CustomScrollItem> scrollItemPool;

    //[포팅] 초기 설정
    public override void Init()
    {
        base.Init();

        // Both login sources, when present, feed the same handler, so either one appends a
        // logged-in player.
        if (PublicHandle.Instance != null)
        {
            PublicHandle.Instance.SetLoginCallback(AddLoginUserData);
        }
        if (APIHandle.Instance != null)
        {
            APIHandle.Instance.SetLoginCallback(AddLoginUserData);
        }

        // Created before SetLinkCallback because that method hands this one pool to all six slots,
        // which share it.
        scrollItemPool = new MiniPool<UI_CustomScrollItem>(hideItemRoot, scrollItemPfb);

        SetLinkCallback();

        // The game system reports mulligan use by player index, which is later charged through
        // OnMulliganDecreased.
        Singleton<GameSystem>.Instance.SetMulliganCallback(OnMulliganDecreased);

        SetOpenCallback(OnUI, null);

        showUIAnim = new List<IAnimation>()
        {
            moveAnim,
            changeColorAnim
        };

        hideUIAnim = new List<IAnimation>()
        {
            moveAnim
        };
    }

    /// <summary>
    /// Indexes playerItemList from 0 to 5, so the serialized list needs at least six entries. Slot
    /// i keeps index i for good. Only the data shown in a slot moves when players are deleted.
    /// </summary>
    private void SetLinkCallback()
    {
        for (int i = 0; i < playerMaxCount; i++)
        {
            // 연결해주는 부분
            playerItemList[i].SetIndex(i);
            playerItemList[i].SetChangeValueCallback(ChangeLevel, ChangeTeePos, ChangeTeeHeight, ChangeMulligan, ChangeConcede, ChangePuttingLv,
                ChangeName, ChangeRandomName);
			playerItemList[i].SetDataCallback(AddUserData, AddGuestData, DeletePlayerData);
            playerItemList[i].SetItemPool(scrollItemPool);
        }
    }

    // 이 UI가 켜질때
    private void OnUI()
    {
        UI_PlayerLogin.SetActive(false);

        // The scene's list object itself is kept, so every edit here changes the scene's data
        // directly.
        playerDataList = SelectGameScene.Instance.nowPlayerDataList;
        // Clears the shared static scroll marker so no list from an earlier visit counts as open.
        nowActiveScroll = null;

        // The sprite is reassigned only when the mode's background differs.
        string bgName = SelectGameScene.Instance.modeDataDic[SelectGameScene.Instance.nowSelectedModeType].background;
        if (background.spriteName != bgName)
        {
            background.spriteName = bgName;
        }

        subMenuLabl.text = TextLoader.Get(SelectGameScene.Instance.modeDataDic[SelectGameScene.Instance.nowSelectedModeType].modeTextIdx);
        playerMenuLabel.text = TextLoader.Get(1107);
        ccMenuLabel.text = TextLoader.Get(1108);

        UpdateUI();
        // The sub-menu button works only when the selected mode has more than one game type to go
        // back to.
        subMenuBtnCol.enabled = CanGoSelectGameTypeBack();
    }

    //[포팅] UI 갱신
    private void UpdateUI()
    {
        // Counts filled slots so that only the first empty slot offers the add panel. With two
        // players, slots 0 and 1 show data, slot 2 shows add, and slots 3 to 5 hide. With six
        // players, no add slot appears.
        int occupiedPlayerCount = 0;
        // player list (각각의 플레이어 단위 UI)
        for (int i = 0; i < playerMaxCount; i++)
        {
            if (playerDataList.Count <= i || playerDataList[i] == null)
            {
                if (occupiedPlayerCount == i)
                {
                    playerItemList[i].AddPlayerUI();
                }
                else
                {
                    playerItemList[i].HideUI();
                }
            }
            else
            {
                occupiedPlayerCount++;
                playerItemList[i].UpdateUI(playerDataList[i]);
            }
        }

        // 다음으로 버튼을 표시할것인가?
        bool showNextBtn = playerDataList.Count > 0;

        // Next is offered as soon as at least one player exists.
        nextBtn.SetActive(showNextBtn);
    }

    /// <summary>
    /// Each numeric change handler writes one field of the record at that index and redraws only
    /// that slot. The redraw also closes its open scrolls.
    /// </summary>
    private void ChangeLevel(int playerIdx, int level)
    {
        playerDataList[playerIdx].level = level;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeTeePos(int playerIdx, int teePos)
    {
        playerDataList[playerIdx].teePos = teePos;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeTeeHeight(int playerIdx, int teeHeight)
    {
        playerDataList[playerIdx].teeHeight = teeHeight;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeMulligan(int playerIdx, int mulligan)
    {
        playerDataList[playerIdx].baseMulligan = mulligan;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeConcede(int playerIdx, int concede)
    {
        playerDataList[playerIdx].concede = concede;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangePuttingLv(int playerIdx, int puttingLv)
    {
        playerDataList[playerIdx].puttingLv = puttingLv;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    /// <summary>
    /// No redraw here, because the name comes from the slot's own input.
    /// </summary>
    private void ChangeName(int playerIdx, string userName)
    {
        playerDataList[playerIdx].userName = userName;
    }

    /// <summary>
    /// The slot reads the new name back from the same record object right after this returns.
    /// </summary>
    private void ChangeRandomName(int playerIdx)
    {
        playerDataList[playerIdx].ChangeRandomName();
    }

    private void AddGuestData()
    {
        // The current count becomes the new record's index, because AddUserData appends at exactly
        // that position.
        AddUserData(GameModeUI.PlayerData.BasicData(playerDataList.Count));
    }

    //[포팅] 로그인시 데이터 추가 후 렌더
    private void AddLoginUserData(JSONObject data)
    {
        // Reads the login payload's fields. Numeric fields arrive as floats and are truncated to
        // ints.
        string id = data.GetField("_id").str;
        string name = data.GetField("nickName").str;
        int baseMulligan = (int)data.GetField("mulligan").f;
        float concedeDis = data.GetField("concedeDistance").f; // 0 ~ 2 => 0 ~ 4
        int teeHeight = (int)data.GetField("teeHeight").f; // 0 or 1
        int teePos = (int)data.GetField("teePosition").f; // 0 ~ 2
        int level = (int)data.GetField("playerLevel").f; // 1 ~ 10

        // The login window closes before the record is built.
        HideLoginWindow();
               
        // Maps the concede distance onto five steps: 0 or less gives 0, 0.3 gives 1, 0.75 gives 2,
        // 1.2 gives 3, and anything above 1.5 gives 4.
        int concedeIndex = 0;
        if (concedeDis <= 0f)
        {
            concedeIndex = 0;
        }
        else if (concedeDis <= 0.5f)
        {
            concedeIndex = 1;
        }
        else if (concedeDis <= 1f)
        {
            concedeIndex = 2;
        }
        else if (concedeDis <= 1.5f)
        {
            concedeIndex = 3;
        }
        else
        {
            concedeIndex = 4;
        }

        // Logged-in players always start at putting level 1, since the payload carries none.
        int puttingLevel = 1;

        GameModeUI.PlayerData user = new GameModeUI.PlayerData(playerDataList.Count, id, name, "None", level, teePos, teeHeight,
            0, baseMulligan, concedeIndex, puttingLevel, false);
        AddUserData(user);
    }

    //[포팅]
    // 멀리건 하나가 사용된다
    private void OnMulliganDecreased(int idx)
    {
        // Guests are not charged. Other players pay one mulligan, billed through APIService under
        // their record id.
        if (!playerDataList[idx].bGuest)
        {
            APIService.Instance.MinusPayment(playerDataList[idx].id, PAYMENT_TYPE.MULLIGAN, 1);
        }
    }

    //[포팅] 플레이어 데이터를 추가하고 동기화 한다.
    private void AddUserData(GameModeUI.PlayerData data)
    {
        // A seventh player is rejected with a log and no click sound. The list is left unchanged.
        if (playerDataList.Count >= playerMaxCount)
        {
            Debug.LogError("something is wrong");
            return;
        }

        playerDataList.Add(data);

        UpdateUI();
        Singleton<SoundManager>.Instance.PlayClickUI();
    }

    //[포팅] 플레이어 데이터를 삭제하고 동기화 한다.
    private void DeletePlayerData(int playerIdx)
    {
        // Nulling the entry and then compacting the list shifts every later player down one index.
        // UpdateUI then redraws them into the lower slots.
        playerDataList[playerIdx] = null;

        ResortPlayerDataList();

        UpdateUI();
        Singleton<SoundManager>.Instance.PlayClickUI();
    }

    // 빈 플레이어를 삭제하고 재정렬
    private void ResortPlayerDataList()
    {
        // The loop walks backwards so that RemoveAt does not shift entries the loop has yet to
        // check.
        for (int i = playerDataList.Count - 1; i >= 0; i--)
        {
            if (playerDataList[i] == null)
            {
                playerDataList.RemoveAt(i);
            }
        }
    }

    //[포팅] 버튼 입력을 받으며, 버튼을 눌렀을시, 각각의 매소드가 호출된다.
    // 홈으로 가기
    public void OnClickHome()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // The close callback is registered before hiding, so the mode selection slides in from the
        // left once this screen goes.
        SetCloseCallback(null, () =>
        {
            GUIManager.Instance.GetUI<UI_SelectGameMode>().SetUIMoveAnimDirection(leftPos, Vector3.zero);
            GUIManager.Instance.ShowUI<UI_SelectGameMode>();
        });

        // This screen slides from the centre out to the right.
        moveAnim.SetPosition(Vector3.zero, rightPos);
        GUIManager.Instance.HideUI<UI_PlayerSetting>();
    }

    // 이전으로 버튼
    public void OnClickPreBtn()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        SetCloseCallback(null, () =>
        {
            // Goes back to game type selection when the mode has several types, otherwise to mode
            // selection. This is the same test that enables the sub-menu button.
            if (CanGoSelectGameTypeBack())
            {
                GUIManager.Instance.GetUI<UI_SelectGameType>().SetUIMoveAnimDirection(leftPos, Vector3.zero);
                GUIManager.Instance.ShowUI<UI_SelectGameType>();
                return;
            }

            GUIManager.Instance.GetUI<UI_SelectGameMode>().SetUIMoveAnimDirection(leftPos, Vector3.zero);
            GUIManager.Instance.ShowUI<UI_SelectGameMode>();
        });

        moveAnim.SetPosition(Vector3.zero, rightPos);
        GUIManager.Instance.HideUI<UI_PlayerSetting>();
    }

    //[포팅]
    // 게임 타입으로 돌아갈 수 있는가?
    private bool CanGoSelectGameTypeBack()
    {
        return SelectGameScene.Instance.modeDataDic[SelectGameScene.Instance.nowSelectedModeType].gameModeList.Count > 1;
    }

    //[포팅] 다음 씬으로 이동한다
    // 다음으로 넘어가기 버튼
    public void OnClickNextBtn()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        SetCloseCallback(null, () =>
        {
            // The edited list is handed to the scene only when the close callback runs.
            SelectGameScene.Instance.SetPlayerData(playerDataList);

            GUIManager.Instance.GetUI<UI_CCSetting>().SetUIMoveAnimDirection(rightPos, Vector3.zero);
            GUIManager.Instance.ShowUI<UI_CCSetting>();
        });

        // Leaving forward slides left, the opposite of the Home and Back buttons.
        moveAnim.SetPosition(Vector3.zero, leftPos);
        GUIManager.Instance.HideUI<UI_PlayerSetting>();
    }

    // 로그인 창 보이기
    public void ShowLoginWindow()
    {
        UI_PlayerLogin.SetActive(true);
    }

    // 로그인 창 감추기
    public void HideLoginWindow()
    {
        UI_PlayerLogin.SetActive(false);
    }

    // UI 움직임 방향 설정
    public void SetUIMoveAnimDirection(Vector3 first, Vector3 last)
    {
        // Other screens call this before showing this one, to choose where its slide starts and
        // ends.
        moveAnim.SetPosition(first, last);
    }
}
