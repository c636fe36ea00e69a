/*
 * Runs the driving-range mode on top of the Stroke shot flow. It overrides Stroke's hooks so the
 * hole never ends, each shot restarts from the tee, the intro and stop-ball event are skipped, and
 * most result, player and IP UI stays hidden. Each CreateBall event rebinds the current
 * Ball.Instance's four shot callbacks to this object. READYTOSHOT_START places the tee and ball,
 * sets the light, terrain and swing data, and shows the ready UI before each shot; the two
 * RePosition methods rerun it after tee positions change. PracticeTimeEnd sets bTimeOver, and
 * ReadyToShotUpdateCustom acts on it once, between shots.
 */
using UnityEngine;
using static Define;
using System.Collections;
using System.Collections.Generic;

public class DrivingRangeCourse : Stroke
{
  /// <summary>
  /// Set in Awake to the instance that awoke most recently.
  /// </summary>
  public static DrivingRangeCourse i;

    /// <summary>
    /// bTimeOver records that practice time has run out; bTimeOverChecked makes TimeOver run only
    /// once, even though ReadyToShotUpdateCustom keeps polling.
    /// </summary>
    bool bTimeOver;
    bool bTimeOverChecked;
    const float swingMotionRecordTimeBeforeShot = 2.5f;
    const float swingMotionRecordTimeAfterShot = 2.5f;
    const int shotTrajSavedTotalCount = 5;
    DrivingRangeController controller;
    List<List<Vector3>> allShotTraj;
    Transform dLight;

    protected override void Awake()
    {
        i = this;
        base.Awake();

        // Removing first keeps this handler from being registered twice.
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.CreateBall, Event_CreateBall);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.CreateBall, Event_CreateBall, false);
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unhooks the event and clears the ball callbacks so a remaining Ball no longer calls into
        // this destroyed course.
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.CreateBall, Event_CreateBall);
        RemoveCallback();
    }

    private void Event_CreateBall(object[] args)
    {
        // Clears and then rebinds, so whichever ball is now Ball.Instance reports begin, move, end
        // and bound to this course.
        RemoveCallback();
        RegisterCallback();
    }

    void RegisterCallback()
    {
        // With no ball there is nothing to bind, so it only logs.
        if (null == Ball.Instance)
        {
            Debug.LogError("Error... CourseTeeShot::RegisterCallback()....");
            return;
        }
        Ball.Instance.SetCallbackBeginShot(this.ShotBegin);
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

        // Unless secret mode is on, every shot start shows UiShotRange and hides UiShotCarryRange.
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

    public override void ShotBound(long shotUnixTime, Vector3 posBound)
    {
        base.ShotBound(shotUnixTime, posBound);
    }

    /// <summary>
    /// Resets the time-over flags and the trajectory list, and finds the scene's
    /// DrivingRangeController, which ShotTheBall and SetKeypadThreadPause dereference later.
    /// </summary>
    protected override void GameInit()
    {
        bTimeOver = false;
        bTimeOverChecked = false;
        controller = FindObjectOfType<DrivingRangeController>();
        allShotTraj = new List<List<Vector3>>();
    }

    void PracticeTimeEnd()
    {
        bTimeOver = true;
    }

    /// <summary>
    /// Players 1 to TheNumberOfPlayer start in TeeShot with Iron7 stored as their club, while the
    /// sensor and the club-select UI are set to Driver. READYTOSHOT_START later sends each player's
    /// stored club to the sensor.
    /// </summary>
    protected override void InitPlayersStartShotState()
    {
        for (int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx++)
        {
            PlayerInfo.Instance.SetState(playerIdx, PlayerState.TeeShot);
            PlayerInfo.Instance.SetClubType(playerIdx, ClubTypeZentetix.Iron7);
        }

        HWSensor.Instance.SetClubType(ClubTypeZentetix.Driver);

        UiClubSelectDR.i.ChangeClubOutSide(ClubTypeZentetix.Driver);
    }

    protected override void ReadyToShotUpdateCustom()
    {
        // Time-over waits for the ready-to-shot phase and for UI_Menu to close, so the popup does
        // not open over the menu.
        if (bTimeOver && !bTimeOverChecked && !GUIManager.Instance.IsShow<UI_Menu>())
        {
            TimeOver();
        }
    }

    protected override void SetClubData()
    {
    }

    /// <summary>
    /// Putting every player in HoleEnd and disabling shots stops play; the popup's callback calls
    /// ExitGame(true).
    /// </summary>
    void TimeOver()
    {
        bTimeOver = true;
        bTimeOverChecked = true;
        
        for (int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx++)
        {
            PlayerInfo.Instance.SetState(playerIdx, PlayerState.HoleEnd);
        }
        Ball.SetEnableShot(false);
        GUIManager.Instance.ShowUI<UI_Common_OneBtnPopup>();
        GUIManager.Instance.GetUI<UI_Common_OneBtnPopup>().SetUI(TextLoader.Get(20062),
            delegate ()
            {
                Singleton<GameSystem>.Instance.ExitGame(true);
            });
    }

    /// <summary>
    /// Skips the intro by clearing bOnIntro at once.
    /// </summary>
    protected override void StartProlog()
    {
        bOnIntro = false;
    }

    /// <summary>
    /// Ends the intro camera path: it hides the skip guide, drops the Function-key handler and
    /// stops PathMagicController.
    /// </summary>
    void EndCameraEffect()
    {
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
        PathMagicController.Stop();
        bOnIntro = false;
    }

    protected override void ReadyToShotCustom()
    {
        // The countdown panel is shown only when a time limit is set (GameTime > 0).
        if(RoundInfo.Instance.GameTime > 0)
        {
            GUIManager.Instance.ShowUI<UI_DrivingRange_Time>();
        }

        ShowShotInfoUI(true);
    }

    /// <summary>
    /// When the ball is hit, this hides the timer and the previous trajectory. If the controller
    /// allows successive shots, the Function key is bound to SkipMovingBall and the skip guide
    /// appears.
    /// </summary>
    protected override void ShotTheBall()
    {
        if (null != DrivingRangeLineScale.i)
        {
            DrivingRangeLineScale.i.ShotBegin();
        }
        GUIManager.Instance.HideUI<UI_DrivingRange_Time>();
        Singleton<BallTrajectoryController>.Instance.Hide();
        StartCoroutine(StopRecording(2.5f));
        if (controller.IsPossibleToShotSuccessively())
        {
            AutoTee.AddInputCallback(AutoTee.KeyType.Function, SkipMovingBall);
            GUIManager.Instance.ShowUI<UI_Skip_Guide>();
        }
    }

    /// <summary>
    /// Aborts the flight at once and unbinds the key so it acts only once. It hides the ball UI and
    /// jumps the state machine straight to STOPBALL_EVENT.
    /// </summary>
    void SkipMovingBall()
    {
        Ball.Instance.Abort();
        Ball.Instance.Hide();
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
        GUIManager.Instance.HideUI<UI_Ball_Cursor>();
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        GUIManager.Instance.HideUI<UI_Ball_Point>();

        NextState = "STOPBALL_EVENT";
    }

    IEnumerator StopRecording(float time)
    {
        // WaitForSecondsRealtime counts unscaled time, so Time.timeScale does not stretch the
        // wait.
        yield return new WaitForSecondsRealtime(time);
    }

    protected override void ShowPlayerListUI(bool bShow)
    {
    }

    /// <summary>
    /// Clears bStopBallEvent at once so the stop-ball event does not hold up the flow.
    /// </summary>
    protected override void StartStopBallEvent()
    {
        bStopBallEvent = false;
    }

    /// <summary>
    /// Same exit as the stop-ball skip: it hides the guide, clears the flag and unbinds the
    /// Function key.
    /// </summary>
    void SkipCamera()
    {
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        bStopBallEvent = false;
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
        if (bShow)
        {
            GUIManager.Instance.ShowUI<UI_Minimap_DrivingRange2>();
        }
        else
            GUIManager.Instance.HideUI<UI_Minimap_DrivingRange2>();
    }

    protected override void OnClickLeftKey()
    {
    }
    protected override void OnClickRightKey()
    {
    }

    /// <summary>
    /// Up and down change tee height only when the sensor reports a tee shot; left, right and
    /// general arrow input are empty here.
    /// </summary>
    protected override void OnClickUpKey()
    {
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
    /// Never ends the hole. The current player goes back to TeeShot, and because
    /// GetShotBallPosition returns the stored start position, the next shot starts from the tee
    /// again.
    /// </summary>
    protected override void CheckHoleEnd(ref int shotCount, GroundAttributes attribute)
    {
        PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.TeeShot);
    }

    protected override void ShowShotResultUI(bool bShow, GroundAttributes attribute = GroundAttributes.fairway)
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
        return PlayerInfo.Instance.GetStartShotPosition(playerIdx);
    }

    /// <summary>
    /// The hole-cup flag is always hidden in this mode.
    /// </summary>
    protected override void SetHolecupFlag()
    {
        flagController.Hide();
    }

    protected override void ShowShotInfoUI(bool bShow)
    {
    }

    /// <summary>
    /// Hides the trajectory and both range panels before the base cleanup.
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
        // While successive shots are allowed, the keypad thread is neither paused nor resumed
        // here.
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
        // The shot camera follows the ball, using the current hole-cup position.
        cameraController.StartFollowBall(GetNowHolecupPos(), false);
    }

    protected override void PlayBallStopSound(GroundAttributes objectName)
    {
    }

    protected override void InitPlayersStartShotPosition()
    {
        ChangeShotPositionFromTeeColor(nowTeeType);
    }

    /// <summary>
    /// Tee used for start positions; Gold by default.
    /// </summary>
    TeeType nowTeeType = TeeType.Gold;
    int tee_index = (int)TeeType.WHITE;
    int[] tee_index_color = new int[] { (int)TeeType.WHITE, (int)TeeType.RED,(int)TeeType.BLUE,(int)TeeType.BLACK,(int)TeeType.Gold };
    /// <summary>
    /// Used in READYTOSHOT_START as the light's X (pitch) euler angle and shown in the screen log.
    /// </summary>
    int light_rot_y = 45;
    /// <summary>
    /// Puts every player's ball at the chosen tee. The tee point is snapped to ground height when
    /// TryGetGroundPosition succeeds, then lifted by 0.01; that point becomes the ball position,
    /// the start-shot position and the basis for remaining distance. Example: ground at y = 3.20
    /// gives a ball at y = 3.21.
    /// </summary>
    void ChangeShotPositionFromTeeColor(TeeType teeType)
    {
        float dropDelta = 0.01f;

        for (int playerIdx = 1; playerIdx <= RoundInfo.TheNumberOfPlayer; playerIdx++)
        {
            Vector3 posBall = GetNowTeePosition(teeType);
            Vector3 posOut = Vector3.zero;
            if (Ball.Instance.TryGetGroundPosition(posBall, ref posOut, 10.0f))
                posBall.y = posOut.y;
            Vector3 posOpp = new Vector3(posBall.x, posBall.y + dropDelta, posBall.z);
            PlayerInfo.SetBallPosition(playerIdx, posOpp);
            PlayerInfo.SetRemainDistance(playerIdx, GetDistanceToNowHolecup(posOpp));
            PlayerInfo.SetStartShotPosition(playerIdx, posOpp);
        }
    }

    /// <summary>
    /// Prepares one shot for the current player, and the order matters. The ball is placed and read
    /// back before distances are stored, UpdateIP runs before CurrentIP feeds dirShot, and
    /// ReadyToShotCustom and the Show*UI overrides run last, after the ball and hole data are set.
    /// </summary>
    protected override void READYTOSHOT_START()
    {
        if (null != DrivingRangeLineScale.i)
        {
            DrivingRangeLineScale.i.Init();
        }

        ScreenLog.i.Log2(UiModeSelectCourseList.ccNameKor + " : " + UiModeSelectCourseList.ccName + " : " + this.RoundInfo.CurrentHole);
        ScreenLog.i.Log3(this.nowTeeType.ToString() + " : "+ this.light_rot_y);
        Ball.Instance.Show();

        this.ReadyToShotUIShowDelayTime = this.ReadyToShotUIShowDelayTimeEdit;
        this.ReadyToShotUpdateStageNumber = 0;

        Ball.SetEnableShot(true);

        Ball.Instance.SetPuttingSpeedValue(this.PlayerInfo.GetPuttingSpeed(this.RoundInfo.NowPlayer));

        Vector3 posBall = GetShotBallPosition(this.RoundInfo.NowPlayer);

        // For a live player, the tee is set on the found ground, or on the raw point if none is
        // found. The ball drops onto it at tee height + BallRadius + 0.0286. A HoleEnd player's
        // ball drops 0.005 above its stored point, with the other flag value.
        if (PlayerState.HoleEnd != this.PlayerInfo.GetState(this.RoundInfo.NowPlayer))
        {
            Vector3 posOut = posBall;
            if (Ball.Instance.TryGetGroundPosition(posBall, ref posOut, 10.0f))
                teeController.SetPosition(posOut);
            else
                teeController.SetPosition(posBall);

            posBall.y = teeController.GetPosition().y + Ball.Instance.BallRadius + 0.0286f;
            Ball.Instance.DropTheBall(posBall, false);
        }
        else
        {
            posBall.y += 0.005f;
            Ball.Instance.DropTheBall(posBall, true);
        }

        // Uses the ball's position after the drop, not the requested point, for the stored
        // positions and distance.
        posBall = Ball.Instance.Position;
        PlayerInfo.SetBallPosition(RoundInfo.Instance.NowPlayer, posBall);
        PlayerInfo.SetRemainDistance(RoundInfo.Instance.NowPlayer, GetDistanceToNowHolecup(posBall));
        PlayerInfo.SetStartShotPosition(RoundInfo.Instance.NowPlayer, posBall);

        ballTailController.SetTrailRendererEnabled(false);

        HWSensor.Instance.SetClubType(PlayerInfo.Instance.GetClubType(RoundInfo.Instance.NowPlayer));

        Ball.Instance.ChangeMaterial(this.RoundInfo.NowPlayer);

        Ball.Instance.vHoleCup = this.GetNowHolecupPos();

        UpdateIP(GetIPPosition(), false);

        //───────── Light
        if (null == this.dLight)
        {
            // Found by name once and cached in dLight; if no such object exists, the search
            // repeats on each call and the lighting is left alone.
            GameObject go = GameObject.Find("Directional Light");
            if (null != go) { this.dLight = go.transform; }
        }
        if (null != this.dLight)
        {
            // Copies the camera's rotation so the light points along the view, then replaces only
            // the pitch with light_rot_y (45 by default).
            dLight.rotation = this.cameraController.transform.rotation;
            Vector3 v = this.dLight.eulerAngles;
            v.x = light_rot_y;
            this.dLight.eulerAngles = v;
        }

        SetHolecupFlag();
        this.BallUp();

        this.changeScreenController.Hide(() => { });

        Ball.Instance.SetPlayerLevel(this.PlayerInfo.GetPlayerLevel(this.RoundInfo.NowPlayer));

        // The direction from the ball to the current IP drives the slope and swing-plate setup.
        Vector3 dirShot = CurrentIP - posBall;
        SetClubData();
        SetTopography();
        SetSlopeTerrain(dirShot);
        SetSwingPlate(dirShot);

        Define.remainDistance = GetDistanceToNowHolecup(Ball.Instance.Position);

        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
        
        Ball.Instance.ReadyToShot();

        if (fishManager != null)
        {
            fishManager.ActiveFished(PlayerInfo.GetBallPosition(RoundInfo.NowPlayer), 200f);
        }

        ReadyToShotCustom();

        ShowStartShotUI(true);
        ShowPlayerListUI(true);
        ShowBottomUI(true);
        ShowMinimapUI(true);

        bCheer = false;

        // Baseline distance to the hole for this shot, measured from the placed ball.
        lastDistanceToHole = GetDistanceToNowHolecup(Ball.Instance.Position);
    }

    /// <summary>
    /// Recomputes tee and start positions for all players and rebuilds the ready state.
    /// RePosition_TeeShot does the same but also reloads round and player info for the current hole
    /// first.
    /// </summary>
    public void RePosition_ChangeRange()
    {
        SetTeePos();
        InitPlayersStartShotPosition();
        READYTOSHOT_START();
    }

    public void RePosition_TeeShot()
    {
        SetTeePos();
        ChangeShotPositionFromTeeColor(nowTeeType);
        InitRoundInfoAndPlayerInfoPerHole(RoundInfo.CurrentHole);
        READYTOSHOT_START();
    }

    /// <summary>
    /// Forwards to Stroke's Update so its per-frame handling still runs.
    /// </summary>
    private void Update()
    {
        base.Update();
    }
}
