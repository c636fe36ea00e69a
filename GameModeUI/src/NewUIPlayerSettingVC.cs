using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameModeUI;


public class NewUIPlayerSettingVC : MonoBehaviour
{
    protected static NewUIPlayerSettingVC instance;
    public static NewUIPlayerSettingVC I { get { return GetInstance(); } }
    /// <summary>
    /// Resolves the singleton lazily: it returns the cached instance, or else the first one found
    /// in the scene, or else a new GameObject carrying a new component.
    /// </summary>
    protected static NewUIPlayerSettingVC GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<NewUIPlayerSettingVC>();
            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIPlayerSettingVC).Name).AddComponent<NewUIPlayerSettingVC>(); //make instance if it is not found
            }

        }
        return instance;

    }


    public static UI_CustomScroll_VC nowActiveScroll;
    /// <summary>
    /// Slot count. playerItemList must hold at least this many views, because SetLinkCallback and
    /// UpdateUI index it up to this bound.
    /// </summary>
    const int playerMaxCount = 6;
    [SerializeField]
    List<NewUIPlayerSettingItemVC> playerItemList;
    [SerializeField]
    GameObject scrollItemPfb;
    [SerializeField]
    Transform hideItemRoot;
    public int GetPlayerCount()
    {
        if(playerDataList == null)
        {
            return 0;
        }

        return playerDataList.Count;
    }

    readonly Vector3 rightPos = new Vector3(1920, 0, 0);
    readonly Vector3 leftPos = new Vector3(-1920, 0, 0);


    public List<PlayerData> playerDataList;

    private MiniPool<UI_CustomScrollItem_VC> scrollItemPool;


    #region Component@@@

    #endregion

    #region Init

    void Awake()
    {
        scrollItemPool = new MiniPool<UI_CustomScrollItem_VC>(hideItemRoot, scrollItemPfb);
        SetLinkCallback();
        Singleton<GameSystem>.Instance.SetMulliganCallback(OnMulliganDecreased);
        // Holds a reference to the model's list, not a copy, so changes here are seen through
        // GameDataModel too.
        playerDataList = GameDataModel.i.nowPlayerDataList;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    void SetLinkCallback()
    {
        // Slot i always reports index i, so slot positions map one to one onto playerDataList
        // positions.
        for (int i = 0; i < playerMaxCount; i++)
        {
            playerItemList[i].SetIndex(i);
            playerItemList[i].SetChangeValueCallback(ChangeLevel, ChangeTeePos, ChangeTeeHeight, ChangeMulligan, ChangeConcede, ChangePuttingLv, ChangeName, ChangeRandomName);
            playerItemList[i].SetDataCallback(AddUserData, AddGuestData, DeletePlayerData);
            playerItemList[i].SetItemPool(scrollItemPool);
        }
    }


    #endregion

    public void Init()
    {
        // Re-reads the model's list and clears it, then appends one default player from
        // PlayerData.BasicData with index 0.
        playerDataList = GameDataModel.i.nowPlayerDataList;
        playerDataList.Clear();
        UpdateUI();

        if (playerDataList.Count >= playerMaxCount)
        {
            Debug.LogError("something is wrong");
            return;
        }

        playerDataList.Add(PlayerData.BasicData(playerDataList.Count));
        UpdateUI();

    }



    public string GetUniquePlayerName()
    {
        int i = 1;

        if (playerDataList != null && playerDataList.Count > 0)
        {
            // Counts up from 1 until "Player i" is free: with "Player 1" and "Player 3" taken, it
            // returns "Player 2".
            while (playerDataList.Exists(p => p != null && p.userName == "Player " + i))
            {
                i++;
            }
        }


        return "Player " + i;
    }
    #region Update UI


    public void UpdateUI()
    {
        // playerAddCount counts the filled slots seen so far, and an empty slot shows the add
        // panel only when every slot before it is filled. With two players, slots 0 and 1 show
        // data, slot 2 shows the add panel and slots 3 to 5 are hidden. With six players, no add
        // panel appears.
        int playerAddCount = 0;
        for (int i = 0; i < playerMaxCount; i++)
        {
            if (playerDataList.Count <= i || playerDataList[i] == null)
            {
                if (playerAddCount == i)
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
                playerAddCount++;
                playerItemList[i].UpdateUI(playerDataList[i]);
            }
        }
    }

    /// <summary>
    /// Each Change handler stores the picked value and refreshes only that slot, which also closes
    /// its dropdowns.
    /// </summary>
    void ChangeLevel(int playerIdx, int level)
    {
        playerDataList[playerIdx].level = level;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    void ChangeTeePos(int playerIdx, int teePos)
    {
        playerDataList[playerIdx].teePos = teePos;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    void ChangeTeeHeight(int playerIdx, int teeHeight)
    {
        playerDataList[playerIdx].teeHeight = teeHeight;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    void ChangeMulligan(int playerIdx, int mulligan)
    {
        playerDataList[playerIdx].baseMulligan = mulligan;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    void ChangeConcede(int playerIdx, int concede)
    {
        playerDataList[playerIdx].concede = concede;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    void ChangePuttingLv(int playerIdx, int puttingLv)
    {
        playerDataList[playerIdx].puttingLv = puttingLv;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    /// <summary>
    /// Refreshes no slot, because the calling slot already shows the name in its label.
    /// </summary>
    void ChangeName(int playerIdx, string userName)
    {
        playerDataList[playerIdx].userName = userName;
    }

    void ChangeRandomName(int playerIdx)
    {
        // The slot reads the new name back from this same PlayerData after this call returns.
        playerDataList[playerIdx].ChangeRandomName();
    }

    void AddGuestData()
    {
        // Count becomes the new player's index in BasicData, which matches the position the player
        // takes when appended.
        AddUserData(PlayerData.BasicData(playerDataList.Count));
    }

    /// <summary>
    /// Builds a PlayerData from a JSON record. Numeric fields arrive as floats and the int casts
    /// truncate them, so 2.9 becomes 2.
    /// </summary>
    void AddLoginUserData(JSONObject data)
    {
        string ri = data.GetField("_id").str;
        string nn = data.GetField("nickName").str;
        int baseM = (int)data.GetField("mulligan").f;
        float concedeD = data.GetField("concedeDistance").f;
        int teeH = (int)data.GetField("teeHeight").f;
        int teeP = (int)data.GetField("teePosition").f;
        int level = (int)data.GetField("playerLevel").f;

        int concede = 0;    // check text property
        // Buckets concedeDistance into a concede index: 0 or less gives 0, up to 0.5 gives 1, up
        // to 1 gives 2, up to 1.5 gives 3, and anything above gives 4. For example, 0.7 gives 2.
        if (concedeD <= 0)
            concede = 0;
        else if (concedeD <= 0.5f)
            concede = 1;
        else if (concedeD <= 1f)
            concede = 2;
        else if (concedeD <= 1.5f)
            concede = 3;
        else
            concede = 4;

        int puttingLv = 1;

        PlayerData newData = new PlayerData(
            playerDataList.Count,
            ri,
            nn,
            "None",
            level,
            teeP,
            teeH,
            0,
            baseM,
            concede,
            puttingLv,
            false
        );

        AddUserData(newData);
    }

    /// <summary>
    /// Registered with GameSystem in Awake. For a non-guest player it charges one mulligan through
    /// APIService, and guests are not charged.
    /// </summary>
    void OnMulliganDecreased(int idx)
    {
        if (!playerDataList[idx].bGuest)
        {
            APIService.Instance.MinusPayment(playerDataList[idx].id, PAYMENT_TYPE.MULLIGAN, 1);
        }
    }

    public bool IsNameDuplicated(string targetName)
    {
        if (playerDataList == null || playerDataList.Count == 0)
        {
            return false;
        }

        return playerDataList.Exists(p => p != null && p.userName == targetName);
    }

    void AddUserData(PlayerData data)
    {
        // Six players fill every slot, so further adds are logged and dropped.
        if (playerDataList.Count >= playerMaxCount)
        {
            Debug.LogError("something is wrong");
            return;
        }

        // A clashing name is replaced with the next free "Player N" name before the player is
        // appended.
        if (playerDataList.Count > 0 && IsNameDuplicated(data.userName))
        {
            var t = GetUniquePlayerName();
            data.userName = t;
        }

        playerDataList.Add(data);
        UpdateUI();

        Singleton<SoundManager>.Instance.PlayClickUI();
    }

    void DeletePlayerData(int playerIdx)
    {
        // Nulling the entry and then compacting shifts later players up, so slot i then shows
        // whichever player moved into index i.
        playerDataList[playerIdx] = null;
        ResortPlayerDataList();

        UpdateUI();

        Singleton<SoundManager>.Instance.PlayClickUI();
    }

    void ResortPlayerDataList()
    {
        // Walks backwards so that RemoveAt does not shift entries the loop has not visited yet.
        for (int i = playerDataList.Count - 1; i >= 0; i--)
        {
            if (playerDataList[i] == null)
            {
                playerDataList.RemoveAt(i);
            }
        }
    }

    public bool IsDuplicateName(int playerIdx, string nameToCheck)
    {
        if (string.IsNullOrEmpty(nameToCheck))
        {
            return false; 
        }

        // Compares against every other player and skips the one at playerIdx, so a player's own
        // current name is not a clash. A null or empty name never counts as a clash.
        return playerDataList.Where((data, index) => index != playerIdx)
                         .Any(data => data.userName == nameToCheck);

    }
    #endregion
}
