/*
 * Runs the driving range practice mode on top of Stroke's shot state machine. Every shot is teed
 * at the scene marker found in GameInit, and each ball-created event rewires the ball's begin,
 * move, bound and end callbacks to this instance. Those callbacks drive the range minimap unless
 * secret mode was on at shot begin. READYTOSHOT_START first logs a record built from VSEBLEManager
 * and UiShotInfo values when a ball speed is present, then re-tees and resets the UI. Time-over is
 * a flag raised by PracticeTimeEnd and acted on once during ready-to-shot updates, and it ends in
 * a popup whose button exits the game.
 */
using UnityEngine;
using System.Collections;
using static BRAVATIA.Event.EventManager;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using DG.Tweening;
using static Define;
using BRAVATIA.Event;

/// <summary>
/// Driving range mode. The ball is always teed at a fixed scene marker, and the minimap follows
/// each shot. Each measured shot is logged when the next shot is prepared.
/// </summary>
public class DrivingRange : Stroke
{
    public static DrivingRange i;

    /// <summary>
    /// bTimeOver asks for the time-over popup; bTimeOverChecked records that it has been shown, so
    /// the popup fires at most once per GameInit.
    /// </summary>
    bool bTimeOver = false;
    bool bTimeOverChecked = false;

    const float swingMotionRecordTimeBeforeShot = 2.5f;
    const float swingMotionRecordTimeAfterShot = 2.5f;

    const int shotTrajSavedTotalCount = 5;

    /// <summary>
    /// Found in GameInit and read by ShotTheBall and SetKeypadThreadPause, so both of those need
    /// GameInit to have run first.
    /// </summary>
    DrivingRangeController controller;
    List<List<Vector3>> allShotTraj;
    TeeType nowTeeType;
    /// <summary>
    /// Scene object at marks/hole_1/red; its transform position is the tee spot used for every
    /// player.
    /// </summary>
    GameObject teePosition;

    protected override void Awake()
    {
        base.Awake();
        // The subscription is removed before it is registered, so a repeated Awake still leaves
        // one Event_CreateBall handler.
        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        EventManager.Register(EventEnum.CreateBall, Event_CreateBall);
    }

    protected override void Start()
    {
        base.Start();

        // Each command-line argument is sent as ReceivePadtaData with index i + 2, so argument 0
        // goes out with 2.
        string[] commandLineArgs = System.Environment.GetCommandLineArgs();

        // The null and length check skips the loop when no arguments are returned.
        if (null != commandLineArgs && 0 != commandLineArgs.Length)
        {
            for (int i = 0; i < commandLineArgs.Length; i++)
            {
                // The ScreenLog event receives the argument index plus two, so args[0] is sent
                // with 2 and args[1] with 3.
                EventManager.Notify(EventEnum.ScreenLog, i + 2, commandLineArgs[i]);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The event subscription is removed when the object is destroyed, so a destroyed instance
        // gets no more ball-created events.
        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        // The ball's callbacks are cleared as well, so a ball that outlives this object stops
        // calling its shot handlers.
        RemoveCallback();
    }

    /// <summary>
    /// On every ball creation, the old callbacks are cleared and the handlers are set again on the
    /// current Ball.Instance.
    /// </summary>
    void Event_CreateBall(params object[] args)
    {
        RemoveCallback();
        RegisterCallback();
    }

    void RegisterCallback()
    {
        // With no ball, the error is logged and no callbacks are set; the next CreateBall event
        // tries again.
        if (null == Ball.Instance)
        {
            Debug.LogError("Error... DrivingRange::RegisterCallback()....");
            return;
        }
        Ball.Instance.SetCallbackBeginShot(ShotBegin);
        Ball.Instance.SetCallbackMoveShot(ShotMove);
        Ball.Instance.SetCallbackEndShot(ShotEnd);
        Ball.Instance.SetCallbackBoundShot(ShotBound);
    }

    void RemoveCallback()
    {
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

        // In secret mode both distance overlays stay as they are. Otherwise the total range is
        // shown and the carry range is hidden.
        if (false == VSE_Setting.i.bSecretMode)
        {
            UiShotRange.i.SetActive(true);
            UiShotCarryRange.i.SetActive(false);
        }

        // The minimap uses the secret-mode state captured at shot begin, so it stays consistent
        // through the shot.
        if (false == bSecretModeFromShotBeginTime)
        {
            DrivingRangeMiniMap.i.ShotBegin(posBall);
        }
    }

    public override void ShotMove(long shotUnixTime, Vector3 posBall)
    {
        base.ShotMove(shotUnixTime, posBall);

        // A secret-mode change during flight stops all further minimap updates for the shot.
        if (bSecretModeChangeFromShotMoveTime)
            return;

        if (false == bSecretModeFromShotBeginTime)
        {
            DrivingRangeMiniMap.i.ShotMove(posBall);
        }
    }

    public override void ShotEnd(long shotUnixTime, Vector3 posBall)
    {
        base.ShotEnd(shotUnixTime, posBall);

        if (bSecretModeChangeFromShotMoveTime)
            return;

        if (false == bSecretModeFromShotBeginTime)
        {
            DrivingRangeMiniMap.i.ShotEnd(posBall);
        }
    }

    public override void ShotBound(long shotUnixTime, Vector3 posBound)
    {
        base.ShotBound(shotUnixTime, posBound);

        // The ball trail is switched off at the first bounce unless pro mode is on.
        if (false == VSE_Setting.i.GetProModeOn())
        {
            ballTailController.SetTrailRendererEnabled(false);
        }

        // The trail is handled before this check, so it is still switched off when minimap updates
        // are skipped.
        if (bSecretModeChangeFromShotMoveTime)
            return;

        if (false == bSecretModeFromShotBeginTime)
        {
            DrivingRangeMiniMap.i.ShotBound(posBound);
        }
    }

    protected override void GameInit()
    {
        // The static instance is set here, in GameInit, not in Awake.
        i = this;
        // Resetting both flags lets a new session reach TimeOver again.
        bTimeOver = false;
        bTimeOverChecked = false;
        controller = FindObjectOfType<DrivingRangeController>();
        allShotTraj = new List<List<Vector3>>();

        // The tee comes from a fixed scene path. If it is missing, GetShotBallPosition will
        // dereference null.
        teePosition = GameObject.Find("marks/hole_1/red");

        if (null == teePosition)
        {
            Debug.LogError("Error...  teePosition = GameObject.Find(marks / hole_1 / red)...");
        }
    }

    void PracticeTimeEnd()
    {
        // This only raises the flag. ReadyToShotUpdateCustom shows the popup on a later
        // ready-to-shot update.
        bTimeOver = true;
    }

    protected override void InitPlayersStartShotState()
    {
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            PlayerInfo.Instance.SetState(i, PlayerState.TeeShot);

            // Players get the W1_pro club while the sensor is still set to W1.
            PlayerInfo.Instance.SetClubType(i, ClubTypeZentetix.Driver);
        }

        HWSensor.Instance.SetClubType(ClubTypeZentetix.Driver);
    }

    protected override void ReadyToShotUpdateCustom()
    {
        // The popup waits while UI_Menu is open and appears only once, because TimeOver sets
        // bTimeOverChecked.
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
        // Every player from 1 to TheNumberOfPlayer is set to HoleEnd and shots are disabled, so
        // play stays stopped until the popup button exits the game.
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
        // The timer is shown only for a time limit above zero; zero or less leaves it hidden.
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
        
        GUIManager.Instance.HideUI<UI_DrivingRange_Time>();

        Singleton<BallTrajectoryController>.Instance.Hide();


        // With successive shots allowed, the function key calls SkipMovingBall during flight and
        // the skip guide is shown.
        if (controller.IsPossibleToShotSuccessively())
        {
            AutoTee.AddInputCallback(AutoTee.KeyType.Function, SkipMovingBall);
            GUIManager.Instance.ShowUI<UI_Skip_Guide>();
        }
    }

    /// <summary>
    /// Ends a flight early. The ball is aborted and hidden, the skip key and its UI are removed,
    /// and the state machine goes straight to STOPBALL_EVENT.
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
        // Only the course named DrivingrangeNew has this minimap; on any other course the method
        // returns without showing or hiding it.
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
        // Tee height changes only while the sensor reports a tee shot.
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

    /// <summary>
    /// A range shot never ends a hole. The current player goes back to TeeShot and shotCount is
    /// left unchanged.
    /// </summary>
    protected override void CheckHoleEnd(ref int shotCount, GroundAttributes attribute)
    {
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

    /// <summary>
    /// Every player tees from the same scene marker, so the player index is ignored.
    /// </summary>
    protected override Vector3 GetShotBallPosition(int playerIdx)
    {

        return teePosition.transform.position;
    }

    protected override void SetHolecupFlag()
    {
        flagController.Hide();
    }

    protected override void ShowShotInfoUI(bool bShow)
    {
    }
    /// <summary>
    /// The trajectory and both range overlays are hidden before the base exit work runs.
    /// </summary>
    protected override void ExitGameProcess()
    {
        Singleton<BallTrajectoryController>.Instance.Hide();
        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);

        base.ExitGameProcess();
    }

    protected override void SetKeypadThreadPause(bool bPause)
    {
        // With successive shots on, the keypad thread is never paused, so the skip key still works
        // while the ball flies.
        if (controller.IsPossibleToShotSuccessively())
            return;
        

        base.SetKeypadThreadPause(bPause);
    }

    protected override void StopTheBall()
    {
        base.StopTheBall();
    }

    /// <summary>
    /// The ball is followed with the driving-range camera variant, aimed at the current hole cup
    /// position.
    /// </summary>
    protected override void ShotCameraDirection()
    {
        // 카메라 방향이 팁방향 -> 오른쪽으로 90도 회전
        cameraController.StartFollowBallDrivingRange(GetNowHolecupPos());
    }

    protected override void PlayBallStopSound(GroundAttributes objectName)
    {
    }

    /// <summary>
    /// Start positions come from nowTeeType. READYTOSHOT_START later tees from the scene marker and
    /// overwrites the current player's positions.
    /// </summary>
    protected override void InitPlayersStartShotPosition()
    {
        ChangeShotPositionFromTeeColor(nowTeeType);
    }

    void ChangeShotPositionFromTeeColor(TeeType teeType)
    {
        // After snapping to the ground, the start position is raised by 0.01 units so it sits just
        // above the surface.
        float raisupHeightValue = 0.01f;
        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            Vector3 ballPos = GetNowTeePosition(teeType);

            Vector3 groundPos = Vector3.zero;
            //ray orign Y늘림
            if (Ball.Instance.TryGetGroundPosition(ballPos, ref groundPos))
            {
                // Only the height is taken from the ground hit; x and z keep the tee position.
                // With no hit, the tee height is used.
                ballPos.y = groundPos.y;
            }

            // For example, a ground hit at y 2.00 gives a stored y of 2.01. The same point is
            // stored as the ball position and start position, and it is used for the remaining
            // distance.
            Vector3 targetPos = new Vector3(ballPos.x, ballPos.y + raisupHeightValue, ballPos.z);

            PlayerInfo.SetBallPosition(i, targetPos);
            PlayerInfo.SetRemainDistance(i, GetDistanceToNowHolecup(targetPos));
            PlayerInfo.SetStartShotPosition(i, targetPos);
        }
    }

    protected override void READYTOSHOT_START()
    {
        // DrivingRangeLineScale.i 애니메이션 initialize 
        if (null != DrivingRangeLineScale.i)
        {
            DrivingRangeLineScale.i.Init();
        }

        // A ball speed above zero means the previous shot was measured, so it is logged before the
        // next tee-up. Smash factor is ball speed divided by club speed, for example 60 / 40 gives
        // 1.5.
        if (UiShotInfo.i.ballSpeed > 0)
        {
            // The record is built from the sensor values in VSEBLEManager and the displayed values
            // in UiShotInfo, tagged with the current mode select value.
            SC4ProShotData shotData = new SC4ProShotData();

            // shotStart

            shotData.Init(VSEBLEManager.I.strShotIndex,
                    VSEBLEManager.I.nDeiveClub,
                    VSEBLEManager.I.fClubSpeed,
                    VSEBLEManager.I.fSpeed,
                    VSEBLEManager.I.fClubSpeed != 0 ? VSEBLEManager.I.fSpeed / VSEBLEManager.I.fClubSpeed : 0,
                    VSEBLEManager.I.fShotAngle,
                    VSEBLEManager.I.fSideAngle,
                    VSEBLEManager.I.fSpinRate,
                    VSEBLEManager.I.fBackSpin,
                    UiShotInfo.i.sideSpin,
                    VSEBLEManager.I.fClubPath,
                    UiShotInfo.i.total,
                    UiShotInfo.i.carry,
                    UiShotInfo.i.apex,
                    (int)NewUIModeSelect.I.mode);

            LocalShotDataManager.I.AddNewShotData(shotData);
        }

        Ball.Instance.Show();
        ReadyToShotUIShowDelayTime = ReadyToShotUIShowDelayTimeEdit;
        ReadyToShotUpdateStageNumber = 0;
        // Shots are re-enabled at every tee-up.
        Ball.SetEnableShot(true);

        // Unlike the course mode, the ball is always teed here, whatever the player's state.
        Vector3 ballPos = GetShotBallPosition(RoundInfo.NowPlayer);
        {
            // The tee goes on the mesh height when TryGetGroundPosition finds it; otherwise it
            // stays at the marker's raw position.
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

            // The ball rests at tee height plus ball radius plus 0.0286. For example, tee y 0.5
            // and radius 0.02 give 0.5486.
            ballPos.y = teeController.GetPosition().y + Ball.Instance.BallRadius + 0.0286f;
            Ball.Instance.DropTheBall(ballPos);
        }

        // The positions are read back after the drop, so the stored values follow where the ball
        // actually settled.
        ballPos = Ball.Instance.Position;
        PlayerInfo.SetBallPosition(RoundInfo.NowPlayer, ballPos);
        PlayerInfo.SetRemainDistance(RoundInfo.NowPlayer, GetDistanceToNowHolecup(ballPos));
        PlayerInfo.SetStartShotPosition(RoundInfo.NowPlayer, ballPos);

        ballTailController.SetTrailRendererEnabled(false);
        Ball.Instance.ChangeMaterial(RoundInfo.NowPlayer);
        Ball.Instance.vHoleCup = GetNowHolecupPos();

        // The IP is updated before shotIP is computed, because that vector uses CurrentIP.
        UpdateIP(GetIPPosition(), false);
        SetHolecupFlag();
        BallUp();
        changeScreenController.Hide();
        Ball.Instance.SetPlayerLevel(PlayerInfo.GetPlayerLevel(RoundInfo.NowPlayer));

        // The vector from the ball to the IP drives both the slope terrain and the swing plate.
        Vector3 shotIP = CurrentIP - ballPos;

        SetClubData();

        SetTopography();

        SetSlopeTerrain(shotIP);

        SetSwingPlate(shotIP);

        // The shared Define.remainDistance is set from the settled ball position.
        Define.remainDistance = GetDistanceToNowHolecup(Ball.Instance.Position);

        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
        Ball.Instance.ReadyToShot();

        if (null != fishManager)
        {
            // fishManager is optional; when present, it receives the current player's ball
            // position and 200.
            fishManager.ActiveFished(PlayerInfo.GetBallPosition(RoundInfo.NowPlayer), 200);
        }
        // Of these UI hooks, only ReadyToShotCustom and ShowMinimapUI do anything in this mode;
        // the others are empty overrides.
        ReadyToShotCustom();
        ShowStartShotUI(true);
        ShowPlayerListUI(true);
        ShowBottomUI(true);
        ShowMinimapUI(true);

        bCheer = false;
        // bCheer is cleared and the hole distance is reset from the teed ball, ready for the next
        // shot.
        lastDistanceToHole = GetDistanceToNowHolecup(Ball.Instance.Position);

        // drivingrange sensed shot event
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.REFRESH_HAND_STATE);
    }


    /// <summary>
    /// After a range change, this moves the tee, recomputes every player's start positions from the
    /// tee colour, then tees up again.
    /// </summary>
    public void RePosition_ChangeRange()
    {
        SetTeePos();
        InitPlayersStartShotPosition();
        READYTOSHOT_START();
    }

    /// <summary>
    /// Same as RePosition_ChangeRange, except that round and player info for the current hole are
    /// reinitialised before tee-up.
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
    }
}
