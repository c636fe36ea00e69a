/*
 * Runs a field training range mode on top of Stroke, where the player picks a target distance in
 * 10 m steps and every shot is played toward the hole cup for that step. Each ready-to-shot cycle
 * drops the ball at the position FieldTrainingManager gives for the current index, aims the IP and
 * camera at that index's cup, and sets the sensor's club from a distance-to-club table. Ball
 * callbacks are reattached on every CreateBall event, and the manager is polled after Start until
 * it exists and is cached in rst. Changing IndexRange, or the meter/yard unit, repositions the
 * tee, reinitialises the hole and reruns READYTOSHOT_START. Once bTimeOver is set, the next
 * ready-to-shot update ends the session with a popup whose button exits the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class FieldTrainingRange : Stroke
{
    /// <summary>
    /// Assigned in GameInit, so it refers to the most recently initialised instance.
    /// </summary>
    public static FieldTrainingRange i;

    /// <summary>
    /// Set by PracticeTimeEnd or TimeOver; ReadyToShotUpdateCustom acts on it only while
    /// bTimeOverChecked is still false.
    /// </summary>
    private bool bTimeOver;
    private bool bTimeOverChecked;

    private const float swingMotionRecordTimeBeforeShot = 2.5f; //최대 2.5초
    private const float swingMotionRecordTimeAfterShot = 2.5f; //최대 2.5초
    private const int shotTrajSavedTotalCount = 5;

    /// <summary>
    /// Found in GameInit; ShotTheBall and SetKeypadThreadPause dereference it, so GameInit must
    /// have run and found a controller first.
    /// </summary>
    private DrivingRangeController controller;
    private List<List<Vector3>> allShotTraj;

    /// <summary>
    /// Entry i is the club for a target of (i + 1) * 10 m, so the 24 entries cover 10 m to 240 m;
    /// indexRange indexes into it.
    /// </summary>
    private Define.ClubTypeZentetix[] clubTypeRange = new Define.ClubTypeZentetix[]
    {
        Define.ClubTypeZentetix.SW, /// 10M
        Define.ClubTypeZentetix.SW, /// 20M
        Define.ClubTypeZentetix.LW, /// 30M
        Define.ClubTypeZentetix.GW, /// 40M
        Define.ClubTypeZentetix.SW, /// 50M
        Define.ClubTypeZentetix.SW, /// 60M
        Define.ClubTypeZentetix.SW, /// 70M
        Define.ClubTypeZentetix.GW, /// 80M
        Define.ClubTypeZentetix.GW, /// 90M
        Define.ClubTypeZentetix.GW, /// 100M
        Define.ClubTypeZentetix.PW, /// 110M
        Define.ClubTypeZentetix.Iron9, /// 120M
        Define.ClubTypeZentetix.Iron8, /// 130M
        Define.ClubTypeZentetix.Iron7, /// 140M
        Define.ClubTypeZentetix.Iron6, /// 150M
        Define.ClubTypeZentetix.Iron5, /// 160M
        Define.ClubTypeZentetix.Iron4, /// 170M
        Define.ClubTypeZentetix.Util4, /// 180M
        Define.ClubTypeZentetix.Util3, /// 190M
        Define.ClubTypeZentetix.Wood3, /// 200M
        Define.ClubTypeZentetix.Wood3, /// 210M
        Define.ClubTypeZentetix.Wood3, /// 220M
        Define.ClubTypeZentetix.Wood3, /// 230M
        Define.ClubTypeZentetix.Driver, /// 240M
    };

    /// <summary>
    /// Logs and falls back to Iron7 for an out-of-range index, e.g. -1 or 24; index 9 returns GW.
    /// </summary>
    public Define.ClubTypeZentetix GetClubRange(int index)
    {
        if (index < 0 || index >= clubTypeRange.Length)
        {
            Debug.LogError("FieldTrainingManager::GetClub() index : " + index);
            return Define.ClubTypeZentetix.Iron7;
        }

        return clubTypeRange[index];
    }

    /// <summary>
    /// Static, so the chosen range survives between instances and SetRange can store it before any
    /// instance exists; the default 9 means a 100 m target.
    /// </summary>
    private static int indexRange = 9;
    public static int targetLenght
    {
        get
        {
            // Converts the index to metres, e.g. index 9 gives (9 + 1) * 10 = 100.
            return (indexRange + 1) * 10;
        }
    }

    /// <summary>
    /// Unlike SetRange, assigning here also repositions the ball and restarts the whole
    /// ready-to-shot sequence.
    /// </summary>
    public int IndexRange
    {
        get
        {
            return indexRange;
        }
        set
        {
            indexRange = value;
            RePosition_RangeShot();

            // Tee shots show no target length; other shots display the new distance in metres.
            if (FieldTrainingManager.IsTeeShot())
            {
                UiShotInfo.i.SetActiveTargetLength(false);
            }
            else
            {
                UiShotInfo.i.SetTargetLength(targetLenght);
            }
        }
    }

    private Define.TeeType nowTeeType = Define.TeeType.WHITE;
    /// <summary>
    /// Stores the index only, with no repositioning or UI update.
    /// </summary>
    public static void SetRange(int range)
    {
        indexRange = range;
    }

    protected override void Awake()
    {
        base.Awake();

        // Removing before registering keeps a repeated Awake from leaving two registrations of the
        // same handler.
        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        EventManager.Register(EventEnum.CreateBall, Event_CreateBall);

        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
        EventManager.Register(EventEnum.MeterYardChange, Event_MeterYardChange);
    }

    protected override void Start()
    {
        // Polls every 0.1 s until FieldTrainingManager.i exists, then caches it in rst;
        // READYTOSHOT_START dereferences rst, so it must not run before this succeeds.
        CancelInvoke("InvokeCheckMapLoading");
        InvokeRepeating("InvokeCheckMapLoading", 0.001f, 0.1f);

        // Moves the shot range and carry range widgets to fixed heights for this mode.
        Vector3 localPos = UiShotRange.i.transform.localPosition;
        localPos.y = 300f;
        UiShotRange.i.transform.localPosition = localPos;

        localPos = UiShotCarryRange.i.transform.localPosition;
        localPos.y = 240f;
        UiShotCarryRange.i.transform.localPosition = localPos;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);

        // Detaches the ball callbacks so Ball no longer calls into this destroyed component.
        RemoveCallback();
    }

    private void InvokeCheckMapLoading()
    {
        if (null != FieldTrainingManager.i)
        {
            CancelInvoke("InvokeCheckMapLoading");
            rst = FieldTrainingManager.i;
        }
    }

    /// <summary>
    /// A newly created ball has no callbacks from this mode, so they are cleared and attached again
    /// on every creation.
    /// </summary>
    private void Event_CreateBall(object[] args)
    {
        RemoveCallback();
        RegisterCallback();
    }
    public void Event_MeterYardChange(object[] args)
    {
        RePosition_RangeShot();
    }

    private FieldTrainingManager rst;

    private void RegisterCallback()
    {
        // Without a ball, registration is skipped after logging, and shots will not reach this
        // class's handlers.
        if (null == Ball.Instance)
        {
            Debug.LogError("Error... GreenAttackRange::RegisterCallback()....");
            return;
        }

        Ball.Instance.SetCallbackBeginShot(ShotBegin);
        Ball.Instance.SetCallbackMoveShot(ShotMove);
        Ball.Instance.SetCallbackEndShot(ShotEnd);
        Ball.Instance.SetCallbackBoundShot(ShotBound);
    }

    private void RemoveCallback()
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

        // The range readout appears in flight only outside secret mode, and the carry readout is
        // hidden at launch.
        if (!VSE_Setting.i.bSecretMode)
        {
            UiShotRange.i.SetActive(true);
            UiShotCarryRange.i.SetActive(false);
        }

        // Uses the flag captured by the base ShotBegin rather than the live setting, so the
        // minimap follows the mode in effect when the shot started.
        if (false == bSecretModeFromShotBeginTime)
        {
            DrivingRangeMiniMap.i.ShotBegin(posBall, false);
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

    protected override void GameInit()
    {
        // Resets the singleton and the time-over flags, and starts with an empty trajectory list.
        i = this;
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
        // Player indices are 1-based, up to TheNumberOfPlayer inclusive; every player starts on a
        // tee shot with a 7-iron.
        for (int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx++)
        {
            PlayerInfo.Instance.SetState(playerIdx, Define.PlayerState.TeeShot);
            PlayerInfo.Instance.SetClubType(playerIdx, Define.ClubTypeZentetix.Iron7);
        }
    }
    protected override void ReadyToShotUpdateCustom()
    {
        // The time-over popup is held back while the menu is open and shows at most once because
        // TimeOver sets bTimeOverChecked.
        if (bTimeOver && !bTimeOverChecked && !GUIManager.Instance.IsShow<UI_Menu>())
        {
            TimeOver();
        }
    }

    protected override void SetClubData()
    {
        // The club follows the chosen distance, e.g. index 12 (130 m) sends Iron8 to the sensor.
        Define.ClubTypeZentetix clubType = GetClubRange(indexRange);
        HWSensor.Instance.SetClubType(clubType);
    }

    private void TimeOver()
    {
        bTimeOver = true;
        bTimeOverChecked = true;

        // Every player is moved to HoleEnd and shooting is disabled before the popup, so no
        // further shot can start while it is shown.
        for (int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx++)
        {
            PlayerInfo.Instance.SetState(playerIdx, Define.PlayerState.HoleEnd);
        }
        Ball.SetEnableShot(false);
        GUIManager.Instance.ShowUI<UI_Common_OneBtnPopup>();
        GUIManager.Instance.GetUI<UI_Common_OneBtnPopup>().SetUI(TextLoader.Get(20062), () =>
        {
            Singleton<GameSystem>.Instance.ExitGame(true);
            return;
        });
    }

    protected override void StartProlog()
    {
        // Clearing the intro flag lets the first shot start without an intro sequence.
        bOnIntro = false; // 첫 샷 진행시 인트로 없음
    }

    void EndCameraEffect()
    {
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
        PathMagicController.Stop();
        bOnIntro = false;
    }

    protected override void ReadyToShotCustom()
    {
        //if RoundInfo.Instance.GameTime == 0 means infinity
        if (RoundInfo.Instance.GameTime > 0)
        {
            GUIManager.Instance.ShowUI<UI_DrivingRange_Time>();
        }
        ShowShotInfoUI(true);
    }

    protected override void ShotTheBall()
    {
        // Hides the time display and the trajectory preview as soon as the ball is struck.
        GUIManager.Instance.HideUI<UI_DrivingRange_Time>();

        Singleton<BallTrajectoryController>.Instance.Hide();

        // The skip key and its guide are offered only when the controller allows successive shots.
        if (controller.IsPossibleToShotSuccessively())
        {
            AutoTee.AddInputCallback(AutoTee.KeyType.Function, SkipMovingBall);
            GUIManager.Instance.ShowUI<UI_Skip_Guide>();
        }
    }



    /// <summary>
    /// Aborts and hides the ball in flight, clears the skip input and its UI, and sends the state
    /// machine straight to STOPBALL_EVENT.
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

    private IEnumerator StopRecording(float time)
    {
        yield return new WaitForSecondsRealtime(time);
    }

    protected override void ShowPlayerListUI(bool bShow)
    {
    }

    protected override void StartStopBallEvent()
    {
        // Clearing the flag at once means no stop-ball presentation is played in this mode.
        bStopBallEvent = false;
    }

    private void SkipCamera()
    {
        GUIManager.Instance.HideUI<UI_Skip_Guide>();
        bStopBallEvent = false;
        AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
    }

    protected override void ShowBottomUI(bool bShow)
    {
    }

    protected override void OnClickLeftKey()
    {
    }

    protected override void OnClickRightKey()
    {
    }

    protected override void OnClickUpKey()
    {
        // The up and down keys raise or lower the tee only when the sensor reports a tee shot.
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

    protected override void CheckHoleEnd(ref int shotCount, Define.GroundAttributes attribute)
    {
        // The hole never ends here: the current player is put back to TeeShot so the range
        // continues shot after shot.
        PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, Define.PlayerState.TeeShot);
    }

    protected override void ShowShotResultUI(bool bShow, Define.GroundAttributes attribute = Define.GroundAttributes.common)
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

    protected override void ShowShotInfoUI(bool bShow)
    {
    }

    protected override void ExitGameProcess()
    {
        // Hides the trajectory and both range readouts before the base exit sequence runs.
        Singleton<BallTrajectoryController>.Instance.Hide();

        UiShotRange.i.SetActive(false);
        UiShotCarryRange.i.SetActive(false);

        base.ExitGameProcess();
    }

    protected override void SetKeypadThreadPause(bool bPause)
    {
        // When successive shots are allowed, the keypad thread is never paused.
        if (controller.IsPossibleToShotSuccessively())
        {
            return;
        }

        base.SetKeypadThreadPause(bPause);
    }

    protected override void StopTheBall()
    {

        base.StopTheBall();
    }

    protected override Vector3 GetNowHolecupPos()
    {
        // The target cup depends only on indexRange, so changing the range moves the IP and camera
        // target.
        return FieldTrainingManager.i.GetHoleCupPosition(indexRange);
    }

    protected override void ShotCameraDirection()
    {
        cameraController.StartFollowBall(GetNowHolecupPos());
    }

    protected override void PlayBallStopSound(Define.GroundAttributes objectName)
    {
    }

    protected override void InitPlayersStartShotPosition()
    {
        ChangeShotPositionFromTeeColor(nowTeeType);
    }

    private void ChangeShotPositionFromTeeColor(Define.TeeType teeType)
    {
        // The ball start is lifted 0.01 above the ground height found below the tee.
        float height = 0.01f;

        for (int playerIdx = 1; playerIdx <= RoundInfo.TheNumberOfPlayer; playerIdx++)
        {
            Vector3 localPosition = GetNowTeePosition(teeType);

            // 높이 조절
            Vector3 newPos = Vector3.zero;
            // If no ground is found within the 10f search, the tee position keeps its own height.
            if(Ball.Instance.TryGetGroundPosition(localPosition, ref newPos, 10f))
            {
                localPosition.y = newPos.y;
            }

            Vector3 start = new Vector3(localPosition.x, localPosition.y + height, localPosition.z);

            PlayerInfo.SetBallPosition(playerIdx, start);
            // Remaining distance is measured to the cup for the current indexRange.
            PlayerInfo.SetRemainDistance(playerIdx, GetDistanceToNowHolecup(start));

            PlayerInfo.SetStartShotPosition(playerIdx, start);
        }
    }

    protected override void UpdateCamera()
    {
        Vector3 ballPos = Ball.Instance.Position;

        if (null != cameraController)
        {
            cameraController.CameraSet(CurrentIP, ballPos);
        }
    }

    protected override void UpdateIP(Vector3 ip, bool bShowUI = true)
    {
        // CurrentIP is set first because UpdateCamera reads it.
        CurrentIP = ip;

        UpdateCamera();

        SetIPObject();

        if (bShowUI)
        {
            ShowIPUI(true);
        }

        PlayerInfo.Instance.SetIPPosition(RoundInfo.Instance.NowPlayer, ip);
    }

    protected override void READYTOSHOT_START()
    {
        Debug.Log("GreenAttackRange::READYTOSHOT_START()...");

        // SC-4PRO (블루투스) 타수정보
        if (UiShotInfo.i.ballSpeed > 0.0f)
        {
            SC4ProShotData _shotData = new SC4ProShotData();
            // The fifth value is ball speed over club speed, the smash factor; a zero club speed
            // gives 0.
            _shotData.Init(VSEBLEManager.I.strShotIndex, VSEBLEManager.I.nDeiveClub, VSEBLEManager.I.fClubSpeed,
                VSEBLEManager.I.fSpeed, VSEBLEManager.I.fClubSpeed != 0 ? VSEBLEManager.I.fSpeed / VSEBLEManager.I.fClubSpeed : 0, VSEBLEManager.I.fShotAngle,
                VSEBLEManager.I.fSideAngle, VSEBLEManager.I.fSpinRate, VSEBLEManager.I.fBackSpin, UiShotInfo.i.sideSpin,
                VSEBLEManager.I.fClubPath, UiShotInfo.i.total, UiShotInfo.i.carry, UiShotInfo.i.apex, (int)NewUIModeSelect.I.mode);

            LocalShotDataManager.I.AddNewShotData(_shotData);
        }

        ScreenLog.i.Log4("그린 공략 거리 :  " + ((indexRange + 1) * 10).ToString() + "m");

        Ball.Instance.Show();

        ReadyToShotUIShowDelayTime = ReadyToShotUIShowDelayTimeEdit;
        ReadyToShotUpdateStageNumber = 0;

        Ball.SetEnableShot(true);

        Ball.Instance.SetPuttingSpeedValue(PlayerInfo.Instance.GetPuttingSpeed(RoundInfo.Instance.NowPlayer));
        // rst comes from InvokeCheckMapLoading; the ball is dropped 0.005 above the manager's
        // position for the current range index.
        var vBall = rst.GetBallPosition(indexRange);
        vBall.y += 0.005f;
        Ball.Instance.DropTheBall(vBall, true);
        Vector3 ballPos = Ball.Instance.Position;
        PlayerInfo.Instance.SetBallPosition(RoundInfo.Instance.NowPlayer, ballPos);
        PlayerInfo.Instance.SetRemainDistance(RoundInfo.Instance.NowPlayer,
            GetDistanceToNowHolecup(ballPos));
        PlayerInfo.Instance.SetStartShotPosition(RoundInfo.Instance.NowPlayer, ballPos);

        //trail 초기화. 
        ballTailController.SetTrailRendererEnabled(false);
        //ball 재질 변경.
        Ball.Instance.ChangeMaterial(RoundInfo.Instance.NowPlayer);

        // IP 카메라 동작.
        Vector3 ip = GetNowHolecupPos();
        // The same cup position drives the ball's hole cup, the active cup object and the IP,
        // without showing the IP UI.
        Ball.Instance.vHoleCup = ip;
        rst.SetActiveHoleCup(IndexRange);
        UpdateIP(ip, false);
        SetHolecupFlag();

        // 공 업 & 카메라 페이드 인
        BallUp();
        changeScreenController.Hide(null);

        Ball.Instance.SetPlayerLevel(PlayerInfo.Instance.GetPlayerLevel(RoundInfo.Instance.NowPlayer));
        // The vector from ball to IP feeds the slope and swing plate calculations below.
        Vector3 ipVector = CurrentIP - ballPos;

        // The club is set from the range table before terrain and swing settings are calculated.
        SetClubData();

        // 지형,경사등 스윙감 계산...
        SetTopography();
        SetSlopeTerrain(ipVector);
        SetSwingPlate(ipVector);

        ///...남은거리 계산.
        Define.remainDistance = GetDistanceToNowHolecup(Ball.Instance.Position);

        // The ball point marker is shown only while the range selection panel is closed.
        if (NewUIManager.I.dicUi[NewUIManager.eUI.FT_RangeSelect].activeSelf == false)
        {
            // UI 업데이트.
            GUIManager.Instance.ShowUI<UI_Ball_Point>();
            GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
        }

        Ball.Instance.ReadyToShot();


        if (fishManager != null)
        {
            fishManager.ActiveFished(PlayerInfo.Instance.GetBallPosition(RoundInfo.Instance.NowPlayer), 200f);
        }

        ReadyToShotCustom();

        ShowStartShotUI(true);
        ShowPlayerListUI(true);
        ShowBottomUI(true);
        // Hiding and then showing the minimap refreshes it for the new ball position.
        ShowMinimapUI(false);
        ShowMinimapUI(true);

        bCheer = false;

        // Stores the starting distance to the cup as the reference for this shot.
        lastDistanceToHole = GetDistanceToNowHolecup(Ball.Instance.Position);

        SetIPObject();

        // Target length is shown again for shots that are not tee shots, matching the IndexRange
        // setter.
        if (!FieldTrainingManager.IsTeeShot())
        {
            UiShotInfo.i.SetActiveTargetLength(true);
        }
    }


    public void RePosition_RangeShot()
    {
        // Order matters: tee positions are set before shot positions are derived from them, the
        // hole info is reinitialised, and then the ball is placed and the cycle restarts.
        SetTeePos();

        ChangeShotPositionFromTeeColor(nowTeeType);

        InitRoundInfoAndPlayerInfoPerHole(RoundInfo.CurrentHole);

        READYTOSHOT_START();
    }

    void Update()
    {
        base.Update();

        _ = UiSerialRegister.isShow;
    }
}
