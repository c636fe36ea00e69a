/*
 * Per-player info panel with a header showing hole number and hole length. UpdatePlayerInfo shows
 * one item per player in the round and refreshes each. A MeterYardChange event refreshes the
 * active items and the header, so distances follow the unit setting. Player indices passed to
 * items and to ResetPause are 1-based, while playerList is 0-based.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_PlayerInfo : IGUI
{
    [SerializeField]
    private List<UI_PlayerInfo_Item> playerList;
    public UILabel lblHoleNumber;
    public UILabel lblHoleLength;
    private string str_hole_num = "Hole";
    private const float unselectedHeight = 78;
    private const float selectedHeight = 90;

    private void Awake()
    {
        // Replaces the default "Hole" with the localized term; an English system language also
        // switches the whole panel to the Roboto font.
        str_hole_num = TermModel.GetTermFromKey("VC_PRJ_NUM_HOLE");

        if (Application.systemLanguage == SystemLanguage.English)
        {
            GUIManager.Instance.ChangeAllFont(gameObject, "Fonts/Roboto/Roboto-Regular");
        }
    }

    void Start()
    {
        if (RoundInfo.Instance.TheNumberOfPlayer == 1)
        {
            playerList[0].HidePauseButton();
        }
    }

    void OnEnable()
    {
        // Removing before registering keeps a re-enabled panel from registering the handler twice.
        // It is removed again only in OnDestroy, so it also runs while the panel is disabled.
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.MeterYardChange, Event_MeterYardChange);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.MeterYardChange, Event_MeterYardChange, false);

        UpdateHoleNumberDistance();
    }
    void OnDestroy()
    {
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.MeterYardChange, Event_MeterYardChange);
    }

    public void Event_MeterYardChange(object[] args)
    {
        for (int i = 0; i < playerList.Count; ++i)
        {
            if (playerList[i].gameObject.activeSelf)
            {
                playerList[i].UpdateUI();
            }
        }

        UpdateHoleNumberDistance();
    }

    public void UpdatePlayerInfo()
    {
        ActivePlayerInfo();
        RepositionPlayerInfo();
        UpdatePlayerData();
    }


    private void ActivePlayerInfo()
    {
        // Walks all Define.maxPlayerCount slots, so playerList needs at least that many items;
        // slots past the player count are hidden.
        for (int i = 0; i < Define.maxPlayerCount; ++i)
        {
            playerList[i].gameObject.SetActive(i < RoundInfo.Instance.TheNumberOfPlayer);
        }
    }

    private void RepositionPlayerInfo()
    {

    }

    private void UpdateHoleNumberDistance()
    {
        // E.g. the term "Hole" and hole 3 give "Hole 3"; the length is the current player's
        // tee-to-hole distance, formatted by EnvironInfo.
        lblHoleNumber.text = str_hole_num + " " + RoundInfo.Instance.CurrentHole.ToString();
        lblHoleLength.text = EnvironInfo.Instance.GetConvertedDistanceStr2(PlayerInfo.Instance.GetTee2HoleDistance(RoundInfo.Instance.NowPlayer));
    }


    private void UpdatePlayerData()
    {
        UpdateHoleNumberDistance();
        Vector3 basePos = Vector3.zero;
        for (int i = 0; i < RoundInfo.Instance.TheNumberOfPlayer; ++i)
        {
            int playerIdx = i + 1;
            float selectHeight = playerIdx == RoundInfo.Instance.NowPlayer ? selectedHeight : unselectedHeight;

            playerList[i].UpdateUI(playerIdx);
            basePos += new Vector3(0, selectHeight, 0);
        }
    }

    public void ResetAllPlayerPauseStatus()
    {
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; ++i)
        {
            playerList[i - 1].gameObject.GetComponent<UI_PlayerInfo_Item>().ResetPause(i);
        }
    }

    public void ResetPause(int playerIdx)
    {
        playerList[playerIdx - 1].gameObject.GetComponent<UI_PlayerInfo_Item>().ResetPause(playerIdx);
    }


}
