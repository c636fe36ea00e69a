/*
 * In-game control bar whose layout depends on the game mode and whose buttons open the other
 * setting panels through NewUIManager. On every enable, ShowInGameMenu hides all root groups and
 * then turns on the pieces that match RoundInfo's GameMode. Most button handlers first pass the
 * same four gates (ball not moving, shots enabled, no shot data being processed, stroke state
 * "READYTOSHOT"). After that they usually hide overlays, disable shots and open a panel. Aiming
 * arrow clicks, and tee commands that OnCommandK reads from a byte packet, both end in
 * Stroke.SetTeePos. Mulligans are limited by shot count, GameSystem rules and a 3-second cooldown.
 */
using UnityEngine;
using static Define;
using System.Collections.Generic;
using System;

// 인게임 UI
public class NewUIInGame : MonoBehaviour
{
    protected static NewUIInGame instance;

    public GameObject goRealGame;
    public GameObject objDR;
    public GameObject rootArrowKeys;            // 에이밍 방향키 버튼 루트
    public UILabel uiLblMulCnt;             // 멀리건 잔여 사용 횟수
    public GameObject objClubSelect;
    public GameObject objShotInfo;
    public bool bActiveAnalyze;


    // singleton
    public static NewUIInGame I
    {
        get
        {
            return GetInstance();
        }
    }

    protected static NewUIInGame GetInstance()
    {
        if (instance == null)
        {
            // Inactive ones too: the bar hides itself as it wakes, and a bar not found here is made again, empty.
            instance = FindObjectOfType(typeof(NewUIInGame), true) as NewUIInGame;

            if (instance == null)
            {
                instance = new GameObject(typeof(NewUIInGame).Name).AddComponent<NewUIInGame>();
            }
        }

        return instance;
    }

    /// <summary>
    /// ShowInGameMenu reads entries 0 and 1, so the list needs at least two roots, or the modes
    /// that use [1] throw.
    /// </summary>
    public List<GameObject> listRoot = new List<GameObject>();

    private int nAimingCntLR;       // 에이밍 방향키 좌/우 회전 횟수

    //////////////////////////////////////////////////////////////////////////
    /// init
    private void Awake()
    {
        NewUIManager.I.ui = NewUIManager.eUI.InGame;
        NewUIManager.I.AddUIDic(NewUIManager.eUI.InGame, this.gameObject);

        nAimingCntLR = 0;

        UIButton[] arrChild = rootArrowKeys.transform.GetComponentsInChildren<UIButton>();
        foreach (UIButton child in arrChild)
        {
            // Replaces any previous onClick. GetComponentsInChildren is called without
            // includeInactive, so only arrow buttons active at Awake are wired.
            UIEventListener.Get(child.gameObject).onClick = OnPressArrowBtn;
        }

        isCallUpdateArrowBtn = false;
        // Hides itself right after registering, which is why GetInstance searches inactive objects
        // too.
        NewUIManager.I.UISetActive(NewUIManager.eUI.InGame, false);
    }

    private void OnEnable()
    {
        ShowInGameMenu();
    }
    
    protected void OnPressArrowBtn(GameObject sender)
    {
        // Only the first character of the name is used, as a 1-based digit; a button named "3..."
        // gives index 2, and a non-digit first character throws FormatException.
        char buttonName = sender.name[0];
        nCurBtnAiming = int.Parse(buttonName.ToString()) - 1;

        btnArrows(nCurBtnAiming);
    }

    public void UpdateArrowBtn()
    {
        // Sets the flag that silences the click sound in btnArrows. Only Awake clears it, so after
        // the first call the arrow clicks stay silent too.
        isCallUpdateArrowBtn = true;
        btnArrows(nCurBtnAiming);
    }

    public void Event_GoodShot(System.Object[] args)
    {
        rootArrowKeys.SetActive(false);
        // Cancels any pending UpdateArrowBtn calls that were scheduled by name.
        this.CancelInvoke("UpdateArrowBtn");
    }

    public void ShowInGameMenu()
    {
        // All roots are hidden first, so only the one chosen below stays visible.
        for (int i = 0; i < listRoot.Count; ++i)
        {
            listRoot[i].SetActive(false);
        }

        switch (RoundInfo.Instance.GameMode)
        {
            // These two modes use root 1 and leave objClubSelect and rootArrowKeys in whatever
            // state they already had.
            case GameMode.FieldTraining:
            case GameMode.GreenAttackRange:
                goRealGame.SetActive(false);
                objDR.SetActive(true);
                listRoot[1].SetActive(true);
                objShotInfo.SetActive(true);
                break;
            case GameMode.DRIVINGRANGE:
                goRealGame.SetActive(false);
                objDR.SetActive(true);
                listRoot[0].SetActive(true);
                objClubSelect.SetActive(false);
                objShotInfo.SetActive(false);
                break;
            case GameMode.VIRTUAL_GOLF:
                listRoot[0].SetActive(true);
                objClubSelect.SetActive(true);
                rootArrowKeys.SetActive(false);
                objShotInfo.SetActive(true);
                goRealGame.SetActive(false);
                objDR.SetActive(true);
                break;
            case GameMode.ROUNDING:
                listRoot[0].SetActive(true);
                objClubSelect.SetActive(true);
                rootArrowKeys.SetActive(false);
                objShotInfo.SetActive(false);
                goRealGame.SetActive(true);
                objDR.SetActive(false);
                break;
            // For any mode not listed above, the else branch applies: goRealGame off, objDR on.
            default:
                listRoot[0].SetActive(true);
                objClubSelect.SetActive(true);
                rootArrowKeys.SetActive(false);
                if (RoundInfo.Instance.GameMode == GameMode.ROUNDING)
                {
                    objShotInfo.SetActive(false);
                    goRealGame.SetActive(true);
                    objDR.SetActive(false);
                }
                else
                {
                    goRealGame.SetActive(false);
                    objDR.SetActive(true);
                }
                break;
        }
    }

    /// end init
    //////////////////////////////////////////////////////////////////////////

    /////////////////////////////////////
    // 버튼 OnClick 처리 함수
    /////////////////////////////////////

    public void btnMode()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        // These four gates allow the action only while the ball is at rest and a shot can be
        // taken.
        if (Ball.Instance.IsMoving()) return;
        if (Ball.IsEnableShot() == false) return;
        if (VSEBLEManager.I.isProcessingShotData) return;
        if ("READYTOSHOT" != Stroke.instance._CurrentState) return;

        GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>().HideGUI();

        // In ROUNDING the button clears the course overlays and asks about going home instead of
        // opening mode select.
        if (RoundInfo.Instance.GameMode == GameMode.ROUNDING)
        {
            GUIManager.Instance.HideUI<UI_Ball_Point>();
            GUIManager.Instance.HideUI<UI_Ball_Cursor>();
            GUIManager.Instance.HideUI<UI_PlayerInfo>();
            GUIManager.Instance.HideUI<UI_Minimap>();

            NewUIManager.I.ShowUI(NewUIManager.eUI.GoHomePopup, false);

            UiShotRange.i.SetActive(false);
            UiShotCarryRange.i.SetActive(false);
            return;
        }

        // Tells the mode select panel that it was opened from in-game.
        NewUIModeSelect.I.isInGameOpen = true;
        NewUIManager.I.ShowUI(NewUIManager.eUI.ModeSelect, false);
        ProjectUI.i.SetActive(ProjectUI.UI.Intro);
    }

    // 그린 공략 버튼
    public void btnAttackRange()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (Ball.Instance.IsMoving()) return;
        if (Ball.IsEnableShot() == false) return;
        if (VSEBLEManager.I.isProcessingShotData) return;
        if ("READYTOSHOT" != Stroke.instance._CurrentState) return;

        // Shots are disabled before the picker opens. Which picker opens depends on
        // NewUIModeSelect's mode, not on GameMode; any other mode only logs an error, with shots
        // still disabled.
        Ball.SetEnableShot(false);

        GUIManager.Instance.HideUI<UI_Ball_Point>();
        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);
        GUIManager.Instance.HideUI<UI_Minimap>();

        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.GreenAttack)
        {
            NewUIManager.I.ShowUI(NewUIManager.eUI.GA_RangeSelect, false);
        }
        else if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.FieldTraining)
        {
            NewUIManager.I.ShowUI(NewUIManager.eUI.FT_RangeSelect, false);
        }
        else
        {
            Debug.LogError("Error... UiInGame::btnAttackRange() mode : " + NewUIModeSelect.I.mode);
        }
    }

    // 에이밍 UI
    public void btnAiming()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (Ball.Instance.IsMoving()) return;
        if (Ball.IsEnableShot() == false) return;
        if (VSEBLEManager.I.isProcessingShotData) return;
        if ("READYTOSHOT" != Stroke.instance._CurrentState) return;

        GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>().HideGUI();

        // Toggles the arrow keys and cancels any pending UpdateArrowBtn repeats.
        rootArrowKeys.SetActive(!rootArrowKeys.activeSelf);
        this.CancelInvoke("UpdateArrowBtn");
    }

    bool isCallUpdateArrowBtn;
    int nCurBtnAiming;

    // 에이밍 방향키 UI
    public void btnArrows(int index)
    {
        if (isCallUpdateArrowBtn == false)
        {
            Singleton<SoundManager>.Instance.PlayClickUI();
        }

        // Receives the 0-based index, so arrow "1" reaches SetTeePos(0).
        Stroke.instance.SetTeePos(index);
    }

    // 멀리건
    DateTime endDateTime = DateTime.Now;
    public void btnMulligan()
    {
        // Unlike the other buttons, this one plays no click sound.
        if (Ball.Instance.IsMoving()) return;
        if (Ball.IsEnableShot() == false) return;
        if (VSEBLEManager.I.isProcessingShotData) return;
        if ("READYTOSHOT" != Stroke.instance._CurrentState) return;

        GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>().HideGUI();

        // Needs at least one shot since the last mulligan, GameSystem's permission and an elapsed
        // cooldown. Zeroing the count afterward means the next mulligan needs a new shot.
        if (Ball.MuligunCheckShotCount > 0)
        {
            if (Singleton<GameSystem>.Instance.IsPossibleToUseMullgan() && Singleton<GameSystem>.Instance.CanUseMulliganNow())
            {
                if (endDateTime < DateTime.Now)
                {
                    // Mulligan 함수 실행까지 마친 직후 true.
                    if (Singleton<GameSystem>.Instance.UseMulligan())
                    {
                        Ball.MuligunCheckShotCount = 0;
                        endDateTime = DateTime.Now.AddSeconds(3d);
                        GUIManager.Instance.HideUI<UI_Ball_Cursor>();
                        UserDataModel.courseData.Mulligan();

                        // 변경된 멀리건 값 적용
                        updateMulliganCnt();
                    }
                }
            }
        }
    }

    public void updateMulliganCnt()
    {
        // The label changes only when the current player is a playing player.
        if (PlayerInfo.Instance.IsPlayingPlayer(RoundInfo.Instance.NowPlayer))
        {
            uiLblMulCnt.text = PlayerInfo.Instance.GetMulligan(RoundInfo.Instance.NowPlayer).ToString();
        }
    }

    // 클럽
    public void btnClub()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (Ball.Instance.IsMoving()) return;
        if (Ball.IsEnableShot() == false) return;
        if (VSEBLEManager.I.isProcessingShotData) return;
        if ("READYTOSHOT" != Stroke.instance._CurrentState) return;

        rootArrowKeys.SetActive(false);
        GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>().HideGUI();

        Ball.SetEnableShot(false);
        GUIManager.Instance.HideUI<UI_Minimap>();
        GUIManager.Instance.HideUI<UI_Ball_Point>();
        GUIManager.Instance.HideUI<UI_Minimap_DrivingRange2>();

        // ROUNDING also hides the player info; VIRTUAL_GOLF also deactivates the driving-range
        // minimap object.
        if (RoundInfo.Instance.GameMode == GameMode.ROUNDING)
        {
            GUIManager.Instance.HideUI<UI_PlayerInfo>();
            GUIManager.Instance.HideUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode == GameMode.VIRTUAL_GOLF)
        {
            DrivingRangeMiniMap.i.gameObject.SetActive(false);
        }

        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);
        NewUIManager.I.ShowUI(NewUIManager.eUI.DR_ClubSetting, false);
    }

    // 퍼팅
    public void btnPuttingSetting()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();
        NewUIManager.I.ShowUI(NewUIManager.eUI.PuttingSetting, false);
    }

    // Option
    public void btnOption()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (Ball.Instance.IsMoving()) return;
        if (Ball.IsEnableShot() == false) return;
        if (VSEBLEManager.I.isProcessingShotData) return;
        if ("READYTOSHOT" != Stroke.instance._CurrentState) return;

        rootArrowKeys.SetActive(false);
        GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>().HideGUI();

        Ball.SetEnableShot(false);
        GUIManager.Instance.HideUI<UI_Ball_Point>();
        GUIManager.Instance.HideUI<UI_Minimap>();

        if (RoundInfo.Instance.GameMode == GameMode.ROUNDING)
        {
            GUIManager.Instance.HideUI<UI_PlayerInfo>();
            GUIManager.Instance.HideUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode != GameMode.GreenAttackRange)
        {
            GUIManager.Instance.HideUI<UI_Minimap_DrivingRange2>();

            DrivingRangeMiniMap.i.gameObject.SetActive(false);
        }

        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);
        NewUIManager.I.ShowUI(NewUIManager.eUI.DR_OptionSetting, false);
    }

    // 라운드 결과
    public void btnResult()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        if (Ball.Instance.IsMoving()) return;
        if (Ball.IsEnableShot() == false) return;
        // Unlike the other panels, results can open without the "READYTOSHOT" state check.
        if (VSEBLEManager.I.isProcessingShotData) return;

        rootArrowKeys.SetActive(false);
        Ball.SetEnableShot(false);
        GUIManager.Instance.HideUI<UI_Ball_Point>();
        GUIManager.Instance.HideUI<UI_Minimap_DrivingRange2>();
        GUIManager.Instance.HideUI<UI_Minimap>();

        if (RoundInfo.Instance.GameMode == GameMode.ROUNDING)
        {
            GUIManager.Instance.HideUI<UI_PlayerInfo>();
            GUIManager.Instance.HideUI<UI_Minimap>();
        }
        else if (RoundInfo.Instance.GameMode == GameMode.VIRTUAL_GOLF)
        {
            DrivingRangeMiniMap.i.gameObject.SetActive(false);
        }

        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);
        NewUIManager.I.ShowUI(NewUIManager.eUI.Result, false);
    }

    // 스코어 버튼
    public void btnScore()
    {
        Singleton<SoundManager>.Instance.PlayClickUI();

        UI_Game_ScoreCard18_View_VC ui = GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>();

        /** endRound Check */
        if (Stroke.instance.bEndRound == true)
        {
            return;
        }
        /** shotEnable Check */
        if (Ball.Instance.IsMoving()) return;
        if (VSEBLEManager.I.isProcessingShotData) return;
        // With shots disabled: if the card is shown with its close button visible, this click
        // closes it; if the close button is hidden, nothing happens; a visible close button on a
        // hidden card falls through and opens the card.
        if (Ball.IsEnableShot() == false)
        {
            if (ui.btnClose.activeSelf)
            {
                if (ui.IsShow())
                {
                    ui.OnClickClose();
                    return;
                }
            }
            else
            {
                return;
            }
        }

        rootArrowKeys.SetActive(false);
        Ball.SetEnableShot(false);
        Stroke.instance.UpdateScores();
        ui.ShowGUI();
        ui.UpdateDataUI();	//20200601 strokeinfo 18홀 기준으로 바뀌면서 추가

        // 스코어카드는 창을 여러 개 띄울 수 있어서 ShowUI로 할 수 없다.
        ui.SetCloseBtn(true);
    }
    public void btnFolder()
    {
        // Resolves the parent of Application.dataPath and opens its "Captures" folder through the
        // OS shell.
        string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.dataPath, ".."));
        path = System.IO.Path.Combine(path, "Captures");
        System.Diagnostics.Process.Start(path);
    }

    /////////////////////////////////////
    // 명령 처리 함수
    /////////////////////////////////////
    private void OnCommandK(byte[] bytes, int len)
    {
        // Ignores the command until a stroke exists, while the mode select is showing, or in any
        // mode other than ROUNDING, DRIVINGRANGE or FieldTraining.
        if (Stroke.instance == null || UiModeSelect.i.gameObject.activeSelf ||
            (RoundInfo.Instance.GameMode != GameMode.ROUNDING &&
            RoundInfo.Instance.GameMode != GameMode.DRIVINGRANGE &&
            RoundInfo.Instance.GameMode != GameMode.FieldTraining))
        {
            Debug.LogWarning("### OnCommandK Not yet!!!");
            return;
        }

        int step = 0;
        // Steps 3 and 4 map to tee positions 2 and 3, the same 1-based to 0-based shift used by
        // the arrow buttons; any other value is ignored.
        AutoTeeUpCT.GetByteTopNumberInt(bytes, 2, 1, ref step);

        if (step == 3)
        {
            Stroke.instance.SetTeePos(2); // 3번째 스윙 정지
        }
        else if (step == 4)
        {
            Stroke.instance.SetTeePos(3); // 4번째 스윙 정지
        }
    }
}
