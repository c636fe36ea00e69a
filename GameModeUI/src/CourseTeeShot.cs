/*
 * Runs a tee-shot-only practice mode on top of Stroke. Each time a ball is created, this mode
 * binds its shot callbacks to the Ball. READYTOSHOT_START places the tee and ball, stores the
 * positions in PlayerInfo, and prepares the terrain and UI. A time-out flag is checked during the
 * ready-to-shot update and ends the session with a popup that exits the game. The
 * DrivingRangeController found in GameInit decides whether a flying ball can be skipped and
 * whether the base keypad pause runs. Because of this, GameInit must run before ShotTheBall or
 * SetKeypadThreadPause.
 */
using UnityEngine;
using System.Collections;
using BRAVATIA.Event;
using static BRAVATIA.Event.EventManager;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using static Define;
using DG.Tweening;

public class CourseTeeShot : Stroke
{
    /// <summary>
    /// Set to the most recently awakened instance so other code can reach the mode without a
    /// reference.
    /// </summary>
    public static CourseTeeShot i;

    /// <summary>
    /// Once bTimeOver is set, bTimeOverChecked makes sure TimeOver runs only one time.
    /// </summary>
    bool bTimeOver = false;
    bool bTimeOverChecked = false;

    const float swingMotionRecordTimeBeforeShot = 2.5f;
    const float swingMotionRecordTimeAfterShot = 2.5f;

    const int shotTrajSavedTotalCount = 5;

    /// <summary>
    /// Null until GameInit runs, or if the scene has no DrivingRangeController; ShotTheBall and
    /// SetKeypadThreadPause dereference it without a check.
    /// </summary>
    DrivingRangeController controller;
    List<List<Vector3>> allShotTraj;
    TeeType nowTeeType;

    protected override void Awake()
    {
        i = this;
        base.Awake();
        // Removing before registering keeps a repeated Awake from adding the handler twice.
        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        EventManager.Register(EventEnum.CreateBall, Event_CreateBall);
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unregisters the event and clears the ball callbacks so the Ball does not call back into
        // a destroyed object.
        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        RemoveCallback();
    }

    /// <summary>
    /// Every newly created ball gets fresh bindings; the old ones are cleared first.
    /// </summary>
    void Event_CreateBall(params object[] args)
    {
        RemoveCallback();
        RegisterCallback();
    }

    void RegisterCallback()
    {
        // With no ball present, nothing is bound and shots will not reach this mode's handlers.
        if (null == Ball.Instance)
        {
            Debug.LogError("Error... CourseTeeShot::RegisterCallback()....");
            return;
        }
        Ball.Instance.SetCallbackBeginShot(ShotBegin);
        Ball.Instance.SetCallbackMoveShot(ShotMove);
        Ball.Instance.SetCallbackEndShot(ShotEnd);
        Ball.Instance.SetCallbackBoundShot(ShotBound);
    }

    void RemoveCallback()
    {
        // With no ball, there is nothing to clear, so it returns without logging.
        if (null == Ball.Instance)
        {
            return;
        }
        Ball.Instance.SetCallbackBeginShot(null);
        Ball.Instance.SetCallbackMoveShot(null);
        Ball.Instance.SetCallbackEndShot(null);
        Ball.Instance.SetCallbackBoundShot(null);
    }

    public override void ShotBegin(long shotUnixTime, Vector3 posBall)
    {
        base.ShotBegin(shotUnixTime, posBall);

        // Outside secret mode, a shot shows the total-range display and hides the carry-range
        // display.
        if (false == VSE_Setting.i.bSecretMode)
        {
            UiShotRange.i.SetActive(true);
            UiShotCarryRange.i.SetActive(false);
        }
    }

    public override void ShotMove(long shotUnixTime, Vector3 posBall)
    {
        base.ShotMove(shotUnixTime, posBall);
    }

    public override void ShotEnd(long shotUnixTime, Vector3 posBall)
    {
        base.ShotEnd(shotUnixTime, posBall);
    }

    public override void ShotBound(long shotUnixTime, Vector3 posBall)
    {
        base.ShotBound(shotUnixTime, posBall);
    }

    protected override void GameInit()
    {
        // Resetting both flags lets a new session time out again.
        bTimeOver = false;
        bTimeOverChecked = false;
        controller = FindObjectOfType<DrivingRangeController>();
        allShotTraj = new List<List<Vector3>>();
    }

    void PracticeTimeEnd()
    {
        bTimeOver = true;
    }
    

    protected override void InitPlayersStartShotState()
    {
        // Player indices are 1-based, so the loop runs from 1 to TheNumberOfPlayer inclusive.
        // Every player starts in TeeShot with a Driver, and the sensor is set to match.
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            PlayerInfo.Instance.SetState(i, PlayerState.TeeShot);
            PlayerInfo.Instance.SetClubType(i, ClubTypeZentetix.Driver);
        }

        HWSensor.Instance.SetClubType(ClubTypeZentetix.Driver);
    }

    protected override void ReadyToShotUpdateCustom()
    {
        // The time-out is held back while the menu is open. It fires on the first ready-to-shot
        // update after the menu closes, and only once, because TimeOver sets bTimeOverChecked.
        if (bTimeOver && !bTimeOverChecked && !GUIManager.Instance.IsShow<UI_Menu>())
        {
            TimeOver();
        }
    }

    protected override void SetClubData()
    {
    }

    void TimeOver()
    {
        bTimeOver = true;
        bTimeOverChecked = true;
        // Setting every player to HoleEnd and disabling shots freezes play while the popup waits;
        // its only button exits the game.
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            PlayerInfo.Instance.SetState(i, PlayerState.HoleEnd);
        }
        Ball.SetEnableShot(false);

        GUIManager.Instance.ShowUI<UI_Common_OneBtnPopup>();
        GUIManager.Instance.GetUI<UI_Common_OneBtnPopup>().SetUI(TextLoader.Get(20062), () =>
        {
            GameSystem.Instance.ExitGame();
        });
    }

    protected override void StartProlog()
    {
        bOnIntro = false;
    }

    private void EndCameraEffect()
    {
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
        PathMagicController.Stop();
        bOnIntro = false;
    }

    protected override void ReadyToShotCustom()
    {
        if (RoundInfo.Instance.GameTime > 0)
        {
            GUIManager.Instance.ShowUI<UI_DrivingRange_Time>();
        }
        ShowShotInfoUI(true);
    }

    protected override void ShotTheBall()
    {
        // DrivingRangeLineScale.i 애니메이션 실행
        if(null!= DrivingRangeLineScale.i )
        {
            DrivingRangeLineScale.i.ShotBegin();
        }


        // The countdown UI and the previous trajectory are hidden as soon as the ball leaves.
        GUIManager.Instance.HideUI<UI_DrivingRange_Time>();
        Singleton<BallTrajectoryController>.Instance.Hide();

        StartCoroutine(StopRecording(swingMotionRecordTimeAfterShot));
        // When successive shots are allowed, the Function key is bound to SkipMovingBall and the
        // skip guide is shown for this flight.
        if (controller.IsPossibleToShotSuccessively())
        {
            AutoTee.AddInputCallback(AutoTee.KeyType.Function, SkipMovingBall);
            GUIManager.Instance.ShowUI<UI_Skip_Guide>();
        }
    }

    /// <summary>
    /// Aborts and hides the ball, then unbinds the key so a skip can fire only once per shot. It
    /// clears the ball UIs and jumps the state machine straight to STOPBALL_EVENT.
    /// </summary>
    private void SkipMovingBall()
    {
        Ball.Instance.Abort();
        Ball.Instance.Hide();
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
        GUIManager.Instance.HideUI<UI_Ball_Cursor>();
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        GUIManager.Instance.HideUI<UI_Ball_Point>();

        NextState = "STOPBALL_EVENT";
    }
    #region Talnolin Swing Motion
    IEnumerator StopRecording(float time)
    {
        yield return new WaitForSecondsRealtime(time);
    }
    #endregion


    protected override void ShowPlayerListUI(bool bShow)
    {
    }

    

    protected override void StartStopBallEvent()
    {
        // Clearing the flag right away means the stop-ball event has no camera sequence to wait
        // for.
        bStopBallEvent = false;
    }

    void SkipCamera()
    {
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        this.bStopBallEvent = false;
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
    }

    protected override void SetIPObject()
    {
    }

    protected override void ShowBottomUI(bool bShow)
    {
    }

    protected override void ShowMinimapUI(bool bShow)
    {
        // Only the course named "DrivingrangeNew" uses this minimap. On any other course, the
        // minimap is neither shown nor hidden.
        if(RoundInfo.Instance.CCName != "DrivingrangeNew")
            return;

        if (bShow)
        {
            Vector3 ballPos = Ball.Instance.Position;
            Vector3 ipPos = CurrentIP;
            GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();

        }
        else
        {
            GUIManager.Instance.HideUI<UI_Minimap_DrivingRange2>();
        }
    }

    protected override void OnClickLeftKey()
    {
    }

    protected override void OnClickRightKey()
    {
    }

    protected override void OnClickUpKey()
    {
        // Tee height can be changed only while the sensor reports a tee shot.
        if (HWSensor.Instance.IsTeeshot())
        {
            TeeUp();
        }

    }

    protected override void OnClickDownKey()
    {
        if (HWSensor.Instance.IsTeeshot())
        {
            TeeDown();
        }
    }

    protected override void OnInputArrowKey()
    {
    }

    protected override void CheckHoleEnd(ref int shotCount, GroundAttributes attribute)
    {
        // The current player is always put back to TeeShot and shotCount is left alone, so the
        // hole never ends through shots.
        PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.TeeShot);
    }

    protected override void ShowShotResultUI(bool bShow, GroundAttributes attribute = GroundAttributes.green)
    {

    }

    protected override void ShowIPUI(bool bShow)
    {
    }

    protected override void ShowStartShotUI(bool bShow)
    {
    }

    protected override Vector3 GetShotBallPosition(int playerIdx)
    {
        // Each shot starts from the stored start position, not from where the previous ball
        // stopped.
        return PlayerInfo.Instance.GetStartShotPosition(playerIdx);
    }

    protected override void SetHolecupFlag()
    {
        flagController.Hide();
    }

    protected override void ShowShotInfoUI(bool bShow)
    {
    }
    protected override void ExitGameProcess()
    {
        Singleton<BallTrajectoryController>.Instance.Hide();
        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);

        base.ExitGameProcess();
    }

    protected override void SetKeypadThreadPause(bool bPause)
    {
        // When successive shots are allowed, the base keypad pause is skipped entirely.
        if (controller.IsPossibleToShotSuccessively())
            return;

        base.SetKeypadThreadPause(bPause);
    }

    protected override void StopTheBall()
    {
        base.StopTheBall();
    }

    protected override void ShotCameraDirection()
    {
        // 카메라 방향이 전부 동일함
        cameraController.StartFollowBall(GetNowHolecupPos());
    }

    protected override void PlayBallStopSound(GroundAttributes objectName)
    {
    }

    protected override void InitPlayersStartShotPosition()
    {
        ChangeShotPositionFromTeeColor(nowTeeType);
    }

    void ChangeShotPositionFromTeeColor(TeeType teeType)
    {
        // All players get the same tee position for the tee type, and each player's remaining
        // distance is measured from that point to the current hole cup.
        for(int i = 1; i<= RoundInfo.TheNumberOfPlayer; i++)
        {
            Vector3 ballPos = GetNowTeePosition(teeType);
            PlayerInfo.SetBallPosition(i, ballPos);
            PlayerInfo.SetRemainDistance(i, GetDistanceToNowHolecup(ballPos));
            PlayerInfo.SetStartShotPosition(i, ballPos);
        }
    }

    /// <summary>
    /// Prepares the current player's ball for a shot. It places the tee and ball, records the
    /// resulting position, refreshes the IP, terrain and swing plate, then shows the ready UI.
    /// </summary>
    protected override void READYTOSHOT_START()
    {
        // DrivingRangeLineScale.i 애니메이션 initialize 
        if (null != DrivingRangeLineScale.i)
        {
            DrivingRangeLineScale.i.Init();
        }

        Ball.Instance.Show();
        ReadyToShotUIShowDelayTime = ReadyToShotUIShowDelayTimeEdit;
        ReadyToShotUpdateStageNumber = 0;
        Ball.SetEnableShot(true);
        // 5.6.3 퍼팅 도입으로 인해 퍼팅 속도값을 변경된 값으로 설정 (여기서 설정하는 이유는 볼오브젝트 높이가 여기서 결정되기 때문)
        Ball.Instance.SetPuttingSpeedValue(PlayerInfo.GetPuttingSpeed(RoundInfo.NowPlayer));
        Vector3 ballPos = GetShotBallPosition(RoundInfo.NowPlayer);
        if (PlayerInfo.GetState(RoundInfo.NowPlayer) == PlayerState.TeeShot)
        {
            // Defaults to the raw position so the tee still gets placed when no ground mesh is
            // found.
            Vector3 groundPos = ballPos;
            // 그라운드에 붙어있는 매시의 높이로 티 위치를 변경한다.
            if (Ball.Instance.TryGetGroundPosition(ballPos, ref groundPos))
            {
                teeController.SetPosition(groundPos);
            }
            else
            {
                teeController.SetPosition(ballPos);
            }

            // The ball rests on top of the tee. For example, a tee at y 1.0 with a radius of 0.02
            // gives y 1.0486.
            ballPos.y = teeController.GetPosition().y + Ball.Instance.BallRadius + 0.0286f;
            Ball.Instance.DropTheBall(ballPos);
        }
        else
        {
            // 5.6.5 예외상황으로 인하여 AllDone일 상황에 볼위치가 홀 안에 들어가는 문제 수정
            ballPos.y += 0.005f;
            Ball.Instance.DropTheBall(ballPos, true);
        }

        // The position is read back after the drop so PlayerInfo stores where the ball actually
        // lies, not the requested point.
        ballPos = Ball.Instance.Position;
        PlayerInfo.SetBallPosition(RoundInfo.NowPlayer, ballPos);
        PlayerInfo.SetRemainDistance(RoundInfo.NowPlayer, GetDistanceToNowHolecup(ballPos));
        PlayerInfo.SetStartShotPosition(RoundInfo.NowPlayer, ballPos);

        ballTailController.SetTrailRendererEnabled(false);
        Ball.Instance.ChangeMaterial(RoundInfo.NowPlayer);
        Ball.Instance.vHoleCup = GetNowHolecupPos();

        UpdateIP(GetIPPosition(), false);
        SetHolecupFlag();
        BallUp();
        changeScreenController.Hide();
        Ball.Instance.SetPlayerLevel(PlayerInfo.GetPlayerLevel(RoundInfo.NowPlayer));

        // Vector from the ball to the current IP; the slope and swing-plate setup use it as the
        // shot direction.
        Vector3 shotIP = CurrentIP - ballPos;

        SetClubData();

        SetTopography();

        SetSlopeTerrain(shotIP);

        SetSwingPlate(shotIP);

        // The shared remaining distance is taken from the ball's actual position after placement.
        Define.remainDistance = GetDistanceToNowHolecup(Ball.Instance.Position);

        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
        Ball.Instance.ReadyToShot();

        if (null != fishManager)
        {
            fishManager.ActiveFished(PlayerInfo.GetBallPosition(RoundInfo.NowPlayer), 200);
        }
        ReadyToShotCustom();
        ShowStartShotUI(true);
        ShowPlayerListUI(true);
        ShowBottomUI(true);
        ShowMinimapUI(true);

        bCheer = false;
        // Baseline distance from the ball to the hole at the start of the shot.
        lastDistanceToHole = GetDistanceToNowHolecup(Ball.Instance.Position);
    }


    /// <summary>
    /// Moves the tee, recomputes every player's start position from the tee type, then rebuilds the
    /// ready state.
    /// </summary>
    public void RePosition_ChangeRange()
    {
        SetTeePos();
        InitPlayersStartShotPosition();
        READYTOSHOT_START();
    }

    /// <summary>
    /// Like RePosition_ChangeRange, but it also re-initializes round and player info for the
    /// current hole before rebuilding the ready state.
    /// </summary>
    public void RePosition_TeeShot()
    {
        SetTeePos();
        ChangeShotPositionFromTeeColor(nowTeeType);
        InitRoundInfoAndPlayerInfoPerHole(RoundInfo.CurrentHole);
        READYTOSHOT_START();
        
    }

    void Update()
    {
        base.Update(); 

        bool bSerialRegisterShow = UiSerialRegister.isShow;
    }
}
