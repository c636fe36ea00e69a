/*
 * Draws one player's row in the round HUD and handles that row's pause button. UpdateUI stores the
 * index and shows the selected or unselected layout. It fills in the name, remaining distance or
 * "Hole Out", shot number, score text, mulligan count, member picture and an optional one-line
 * summary. While the row is enabled, a meter/yard change event redraws it with the stored index,
 * so distances follow the unit setting. The pause callback works out the player index from the
 * object's name and toggles that player's pause flag, which can make GameSystem reset the player
 * order.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using BRAVATIA.Event;

#endregion

public class UI_PlayerInfo_Item : MonoBehaviour
{
    [Header("Selected")]
    [SerializeField] private GameObject selectedObj;
    [SerializeField] private UILabel selectedPlayerName;
    [SerializeField] private UILabel selectedMuligunCoung;
    [SerializeField] private UILabel selectedDistanceHole;
    [SerializeField] private UILabel selectedHitCountLabel;
    [SerializeField] private UILabel selectedScoreLabel;
    [SerializeField] private UITexture userPicture;
    [SerializeField] private GameObject basePicture;
    [Header("Unselected")]
    [SerializeField] private GameObject unselectedObj;
    [SerializeField] private UILabel unselectedPlayerName;
    [SerializeField] private UILabel unselectedMuligunCoung;
    [SerializeField] private UILabel unselectedDistanceHole;
    [SerializeField] private UILabel unselectedHitCountLabel;
    [SerializeField] private UILabel unselectedScoreLabel;
    [Header("PlayerPause")]
    [SerializeField] private UISprite PauseSprite;
    [SerializeField] private UISprite PauseSpriteSelected;

    public UILabel lbl_st_meter;

    /// <summary>
    /// Stays -999 until the first UpdateUI call, so an event that arrives earlier redraws with that
    /// index.
    /// </summary>
    private int playerIdx = -999;

    private string str_hole_num = "Hole";

    private UILabel lbl_top_info_cc;
    private UILabel lbl_top_info_shot;

    private void Awake()
    {
        // Loaded once in Awake; the summary label uses this term after the hole number.
        str_hole_num = TermModel.GetTermFromKey("VC_PRJ_NUM_HOLE");

        if (Application.systemLanguage == SystemLanguage.English)
        {
            GUIManager.Instance.ChangeAllFont(gameObject, "Fonts/Roboto/Roboto-Regular");
        }
    }

    private void OnEnable()
    {
        // The handler is removed before it is registered, so repeated enable cycles do not stack a
        // second copy if Remove drops an existing one.
        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
        EventManager.Register(EventEnum.MeterYardChange, Event_MeterYardChange);
    }

    private void OnDisable()
    {
        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
    }

    /// <summary>
    /// The event arguments are ignored; only the last index drawn is used.
    /// </summary>
    public void Event_MeterYardChange(object[] args)
    {
        UpdateUI(playerIdx);
    }

    public void HidePauseButton()
    {
        PauseSpriteSelected.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        UpdateUI(playerIdx);
    }

    public void UpdateUI(int _playerIdx)
    {
        playerIdx = _playerIdx;

        var isSelected = RoundInfo.Instance.NowPlayer == playerIdx ? true : false;
        selectedObj.SetActive(isSelected);
        unselectedObj.SetActive(!isSelected);
        // When a paused player's turn comes up, their pause is cleared and both pause sprites go
        // back to "unpaused".
        if (isSelected == true && PlayerInfo.Instance.IsPause(playerIdx))
        {
            ResetPause(playerIdx);
        }

        var playerName = PlayerInfo.Instance.GetAlias(playerIdx);
        var curScore = PlayerInfo.Instance.GetTotalScore(playerIdx);
        var remDistance = PlayerInfo.Instance.GetRemainDistance(playerIdx);
        // A player in the HoleEnd state shows "Hole Out" instead of a converted distance.
        var remDistanceStr = PlayerInfo.Instance.GetState(playerIdx) == Define.PlayerState.HoleEnd
            ? "Hole Out"
            : EnvironInfo.Instance.GetConvertedDistanceStr2(remDistance);
        var theNumberOfShot = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx);
        // The current player's count includes the shot about to be hit, so 2 finished shots become
        // 3.
        if (isSelected == true)
        {
            theNumberOfShot += 1;
        }

        var scoreStr =
            RoundInfo.Instance.GetEvenScore(curScore, PlayerInfo.Instance.GetState(playerIdx) == Define.PlayerState.HoleEnd);

        // The mulligan count is written to both layouts whichever one is visible.
        unselectedMuligunCoung.text = selectedMuligunCoung.text =
            "x" + PlayerInfo.Instance.GetMulligan(playerIdx).ToString();
        if (isSelected == true)
        {
            selectedPlayerName.text = playerName;
            selectedDistanceHole.text = remDistanceStr;
            selectedHitCountLabel.text = Util.GetOrdinal(theNumberOfShot);
            selectedScoreLabel.text = scoreStr;

            var isMemeber = PlayerInfo.Instance.IsMember(playerIdx);
            // Members show their own picture texture; other players get the default base picture.
            if (isMemeber == true)
            {
                basePicture.SetActive(false);
                userPicture.gameObject.SetActive(true);
                userPicture.mainTexture = PlayerInfo.Instance.GetPicture(playerIdx);
            }
            else
            {
                basePicture.SetActive(true);
                userPicture.gameObject.SetActive(false);
            }
        }
        else
        {
            unselectedPlayerName.text = playerName;
            unselectedDistanceHole.text = remDistanceStr;
            unselectedHitCountLabel.text = Util.GetOrdinal(theNumberOfShot);
            unselectedScoreLabel.text = scoreStr;
        }

        // The summary label is optional and is skipped when it is not assigned.
        if (lbl_st_meter != null)
        {
            var rangeFull = UtilUnit.GetRangeUI(remDistance);
            var rangeStr = $"{rangeFull:0.0}" + UtilUnit.GetRangeUnit();

            string shotPostfix = string.Empty;
            // Only 1, 2 and 3 get special suffixes, so 11, 12 and 21 all get "th". Hole 5, range
            // 123.4 and shot 3 give "5", the hole term, " │ 123.4", the unit, " │ 3rd".
            switch (theNumberOfShot)
            {
                case 1:
                    shotPostfix = "st";
                    break;

                case 2:
                    shotPostfix = "nd";
                    break;

                case 3:
                    shotPostfix = "rd";
                    break;

                default:
                    shotPostfix = "th";
                    break;
            }

            lbl_st_meter.text = RoundInfo.Instance.CurrentHole.ToString() + $"{str_hole_num} │ " + rangeStr + " │ " +
                                theNumberOfShot + shotPostfix;
        }
    }

    //-------------callback--------------
    public void PauseCurrentPlayer()
    {
        // The last character of the object's name must be a digit; "Item_2" gives player 2. A name
        // ending in anything else makes int.Parse throw, and indexes above 9 cannot be expressed.
        var str = gameObject.name;
        Debug.Log(str);
        var idx = int.Parse(str.Substring(str.Length - 1, 1));
        SetPause(idx);
    }

    //-------------utility---------------
    private void SetPause(int playerIdx)
    {
        // When unpausing, paused players are counted before the flag is cleared. If every player
        // was paused, the player order is reset after this one resumes.
        if (PlayerInfo.Instance.IsPause(playerIdx))
        {
            var isAllPlayerPassed = false;
            if (GetHolePassCount() == RoundInfo.Instance.TheNumberOfPlayer)
            {
                isAllPlayerPassed = true;
            }


            PlayerInfo.Instance.SetPause(playerIdx, false);
            PauseSprite.spriteName = "unpaused";
            PauseSpriteSelected.spriteName = "unpaused";
            if (isAllPlayerPassed == true)
            {
                Singleton<GameSystem>.Instance.ResetPlayerOrder();
            }
        }
        else
        {
            PlayerInfo.Instance.SetPause(playerIdx, true);
            PauseSprite.spriteName = "paused";
            PauseSpriteSelected.spriteName = "paused";

            // Pausing the current player moves play on through ResetPlayerOrder while anyone is
            // still unpaused. If everyone is now paused, the row only switches to the unselected
            // layout.
            if (playerIdx == RoundInfo.Instance.NowPlayer)
            {
                if (GetHolePassCount() != RoundInfo.Instance.TheNumberOfPlayer)
                {
                    Singleton<GameSystem>.Instance.ResetPlayerOrder();
                    return;
                }


                selectedObj.SetActive(false);
                unselectedObj.SetActive(true);

                return;
            }
        }
    }

    /// <summary>
    /// Clears the pause flag and both sprites without touching the player order.
    /// </summary>
    public void ResetPause(int idx)
    {
        PlayerInfo.Instance.SetPause(idx, false);
        PauseSprite.spriteName = "unpaused";
        PauseSpriteSelected.spriteName = "unpaused";
    }

    private int GetHolePassCount()
    {
        var result = 0;
        // Player indexes are counted from 1 to TheNumberOfPlayer inclusive.
        for (var i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            if (PlayerInfo.Instance.IsPause(i))
            {
                result++;
            }
        }

        return result;
    }
}
