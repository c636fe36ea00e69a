/*
 * Runs a player setup screen of six slots bound to GameDataModel's shared player list. Awake wires
 * each slot's callbacks to this class's change, add and delete handlers, hands every slot the same
 * scroll item pool, and registers a mulligan hook with GameSystem. Slot edits write into the
 * matching PlayerData and, except for name changes, refresh only that slot. Adds and deletes
 * change the list and redraw every slot through UpdateUI. Deletes null the entry and then compact
 * the list, so a slot's index always equals its list index. Init empties the shared list and
 * starts it with one guest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA;

public class UI_PlayerSetting_VC : MonoBehaviour {
    public static UI_PlayerSetting_VC i;

    public static UI_CustomScroll_VC nowActiveScroll;

    /// <summary>
    /// Also the loop bound over playerItemList, so the serialized list must hold at least six
    /// items.
    /// </summary>
    private const int playerMaxCount = 6;

    [SerializeField]
    private List<UI_PlayerSettingItem_VC> playerItemList;

    [SerializeField]
    private GameObject scrollItemPfb;
    [SerializeField]
    private Transform hideItemRoot;

    private readonly Vector3 rightPos = new Vector3(1920, 0, 0);
    private readonly Vector3 leftPos = new Vector3(-1920, 0, 0);

    /// <summary>
    /// Holds the same list object as GameDataModel.i.nowPlayerDataList, so changes made here are
    /// seen there.
    /// </summary>
    public List<GameModeUI.PlayerData> playerDataList;

    private MiniPool<UI_CustomScrollItem_VC> scrollItemPool;

    /// <summary>
    /// Returns 0 when the list has not been assigned yet.
    /// </summary>
    public int GetPlayerCount() {
        if (playerDataList == null) {
            return 0;
        }
        return playerDataList.Count;
    }

    private void Awake() {
        i = this;

        scrollItemPool = new MiniPool<UI_CustomScrollItem_VC>(hideItemRoot, scrollItemPfb);

        SetLinkCallback();
        // GameSystem calls OnMulliganDecreased with a player index.
        Singleton<GameSystem>.Instance.SetMulliganCallback(OnMulliganDecreased);
        playerDataList = GameDataModel.i.nowPlayerDataList;

    }

    // Start is called before the first frame update
    void Start() {

    }

    private void SetLinkCallback() {
        for (int i = 0; i < playerMaxCount; i++) {

            playerItemList[i].SetIndex(i);
            playerItemList[i].SetChangeValueCallback(
                ChangeLevel,
                ChangeTeePos,
                ChangeTeeHeight,
                ChangeMulligan,
                ChangeConcede,
                ChangePuttingLv,
                ChangeName,
                ChangeRandomName);
            playerItemList[i].SetDataCallback(AddUserData,
                AddGuestData,
                DeletePlayerData);
            playerItemList[i].SetItemPool(scrollItemPool);
        }
    }

    public void Init() {

        playerDataList = GameDataModel.i.nowPlayerDataList;

        playerDataList.Clear();
        // With the list empty, UpdateUI shows the add button on slot 0 and hides the rest;
        // AddGuestData then adds a player and redraws again.
        UpdateUI();
        AddGuestData();
    }

    public void UpdateUI() {
        int playerCount = 0;
        
        // Slots holding data show that player, the first empty slot shows the add button and later
        // slots are hidden: with two players, slots 0 and 1 show players, slot 2 shows add and
        // slots 3 to 5 are hidden.
        for (int i = 0; i < playerMaxCount; i++) {
            if (playerDataList.Count > i && playerDataList[i] != null) {
                playerCount += 1;
                playerItemList[i].UpdateUI(playerDataList[i]);
            } 
            else {
                // Because the list has no gaps, playerCount equals i only at the first empty slot;
                // with six players no add slot appears.
                if (playerCount == i) {
                    playerItemList[i].AddPlayerUI();
                } 
                else {
                    playerItemList[i].HideUI();
                }
            }
        }

        // Each filled slot's data is renumbered by position and renamed "Player N", so after the
        // first of three players is deleted, the old third player is labelled "Player 2".
        for(int i = 0; i < playerDataList.Count; ++i) {
            var userName = "Player " + (i + 1);
            playerItemList[i].data.idx = i;
            playerItemList[i].data.userName = userName;
            playerItemList[i].userNameLabel.text = userName;
        }
    }

    private void ChangeLevel(int playerIdx, int level) {
        playerDataList[playerIdx].level = level;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeTeePos(int playerIdx, int teePos) {
        playerDataList[playerIdx].teePos = teePos;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeTeeHeight(int playerIdx, int teeHeight) {
        playerDataList[playerIdx].teeHeight = teeHeight;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeMulligan(int playerIdx, int mulligan) {
        playerDataList[playerIdx].baseMulligan = mulligan;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangeConcede(int playerIdx, int concede) {
        playerDataList[playerIdx].concede = concede;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    private void ChangePuttingLv(int playerIdx, int value) {
        playerDataList[playerIdx].puttingLv = value;
        playerItemList[playerIdx].UpdateUI(playerDataList[playerIdx]);
    }

    /// <summary>
    /// A name change updates the data only and does not redraw the slot.
    /// </summary>
    private void ChangeName(int playerIdx, string userName) {
        playerDataList[playerIdx].userName = userName;
    }

    private void ChangeRandomName(int playerIdx) {
        playerDataList[playerIdx].ChangeRandomName();
    }

    private void AddGuestData() {
        // The new guest gets the current count as its index, which is the position it will take in
        // the list.
        AddUserData(GameModeUI.PlayerData.BasicData(playerDataList.Count));
    }

    private void AddLoginUserData(JSONObject data) {
        string userId = data.GetField("_id").str;
        string userName = data.GetField("nickName").str;
        int mulligan = (int)data.GetField("mulligan").f;
        float concedeDistance = data.GetField("concedeDistance").f;
        int teeHeight = (int)data.GetField("teeHeight").f;
        int teePos = (int)data.GetField("teePosition").f;
        int level = (int)data.GetField("playerLevel").f;

        int concedeIdx = 0;
        if (concedeDistance <= 0f) {
            concedeIdx = 0;
        }
        else if(concedeDistance <= 0.5f) {
            concedeIdx = 1;
        }
        else if (concedeDistance <= 1f) {
            concedeIdx = 2;
        }
        else if (concedeDistance <= 1.5f) {
            concedeIdx = 3;
        }
        else {
            concedeIdx = 4;
        }

        int puttingLv = 1;

        GameModeUI.PlayerData data2 = new GameModeUI.PlayerData(playerDataList.Count, userId, userName, "None", level,
            teePos, teeHeight, 0, mulligan, concedeIdx, puttingLv, false);
        AddUserData(data2);
    }

    private void OnMulliganDecreased(int idx) {
        // Only non-guest players have one mulligan deducted through the API.
        if (!playerDataList[idx].bGuest)
            APIService.Instance.MinusPayment(playerDataList[idx].id, PAYMENT_TYPE.MULLIGAN, 1);
    }

    private void AddUserData(GameModeUI.PlayerData data) {
        // When the list is full, the call logs and returns without adding a player or playing the
        // click sound.
        if (playerDataList.Count >= playerMaxCount) {
            Debug.LogError("something is wrong");
            return;
        }

        playerDataList.Add(data);
        UpdateUI();
        Singleton<SoundManager>.Instance.PlayClickUI();
    }

    private void DeletePlayerData(int playerIdx) {

        // The entry is nulled first and then compacted, so later players move up one slot before
        // the redraw.
        playerDataList[playerIdx] = null;
        ResortPlayerDataList();
        UpdateUI();
        Singleton<SoundManager>.Instance.PlayClickUI();
    }

    private void ResortPlayerDataList() {
        // Walking backwards lets RemoveAt shift only entries that have already been checked.
        for(int i = playerDataList.Count - 1; i >= 0; --i) {
            if (playerDataList[i] == null) {
                playerDataList.RemoveAt(i);
            }
        }
    }
}
