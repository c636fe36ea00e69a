/*
 * A driving-range mode built on Stroke that drops the ball at a chosen distance from a practice
 * hole cup and resets the shot state after every shot. A static range index, shared by all
 * instances, selects the target. READYTOSHOT_START places the ball at the tee manager's position
 * for that index, activates the matching cup object and aims the IP, club, slope and swing plate
 * at it. Changing the index through the IndexRange setter, or a meter/yard change event, runs
 * RePosition_RangeShot, which re-seats tees and players and restarts the ready-to-shot sequence.
 * Ball callbacks are re-bound on every CreateBall event. The tee manager is polled every 0.1 s
 * from Start until it exists, and READYTOSHOT_START reads it through rst.
 */
using UnityEngine;
using static Define;
using BRAVATIA.Event;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GreenAttackRange : Stroke
{
	/// <summary>
	/// Assigned in GameInit, not in Awake.
	/// </summary>
	public static GreenAttackRange i = null;

	/// <summary>
	/// Set by PracticeTimeEnd or TimeOver; ReadyToShotUpdateCustom watches it to raise the
	/// time-over popup.
	/// </summary>
	bool bTimeOver;
	/// <summary>
	/// Once true, ReadyToShotUpdateCustom stops calling TimeOver, so the popup opens only once.
	/// </summary>
	bool bTimeOverChecked;

	const float swingMotionRecordTimeBeforeShot = 2.5f;
	const float swingMotionRecordTimeAfterShot = 2.5f;
	const int shotTrajSavedTotalCount = 5;

	DrivingRangeController controller;
	List<List<Vector3>> allShotTraj;
	RangeShotTeeManager rst;

    Define.TeeType nowTeeType = TeeType.WHITE;
	/// <summary>
	/// Static, so the chosen range outlives this component. The default of 9 gives a target of (9 +
	/// 1) * 10 = 100.
	/// </summary>
	static int indexRange = 9;

	/// <summary>
	/// Maps the index to a distance in steps of 10: index 0 gives 10 and index 4 gives 50.
	/// SetClubData and the ready log both use this formula.
	/// </summary>
	public static int targetLenght
	{
		get
		{
			return (indexRange + 1) * 10;
		}
	}

	public int IndexRange
	{
		get
		{
			return GreenAttackRange.indexRange;
		}
		// Setting through the property also moves the ball at once via RePosition_RangeShot.
		// SetIndexRange only refreshes the UI, and SetRange only stores the value.
		set
		{
			GreenAttackRange.indexRange = value;
			UiShotInfo.i.SetTargetLength();
			RePosition_RangeShot();			
		}
	}
	public void SetIndexRange(int nValue)
	{
		GreenAttackRange.indexRange = nValue;
		UiShotInfo.i.SetTargetLength();
	}
	public static void SetRange(int range)
	{
		GreenAttackRange.indexRange = range;
	}

	protected override void Awake()
	{
		base.Awake();
		// Each handler is removed before it is registered, so a repeated Awake does not add a
		// second subscription.
		EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
		EventManager.Register(EventEnum.CreateBall, Event_CreateBall, false);

		EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);
		EventManager.Register(EventEnum.MeterYardChange, Event_MeterYardChange, false);
	}

	protected override void Start()
	{
		// Cancelling first keeps two repeating polls from running at the same time.
		CancelInvoke("InvokeCheckMapLoading");
		InvokeRepeating("InvokeCheckMapLoading", 0.001f, 0.1f);

		// Pins the total-range label at local height 300 and the carry label at 240, keeping only
		// their x and z.
		Vector3 Ult = UiShotRange.i.transform.localPosition;
		Ult.y = 300;

		UiShotRange.i.transform.localPosition = Ult;
		Ult = UiShotCarryRange.i.transform.localPosition;
		Ult.y = 240;

		UiShotCarryRange.i.transform.localPosition = Ult;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Unsubscribes and clears the Ball callbacks so nothing calls into this component after it
		// is destroyed.
		EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
		EventManager.Remove(EventEnum.MeterYardChange, Event_MeterYardChange);

		RemoveCallback();
	}

	void InvokeCheckMapLoading()
	{
		if (RangeShotTeeManager.i != null)
		{
			// Polling stops as soon as the manager exists; the reference is cached in rst for
			// READYTOSHOT_START.
			CancelInvoke("InvokeCheckMapLoading");
			rst = RangeShotTeeManager.i;
		}
	}

	/// <summary>
	/// A newly created ball has none of this mode's callbacks, so any old ones are cleared and all
	/// four are set again.
	/// </summary>
	void Event_CreateBall(object[] args)
	{
		RemoveCallback();
		RegisterCallback();
	}

	public void Event_MeterYardChange(object[] args)
	{
		RePosition_RangeShot();
	}

	void RegisterCallback()
	{
		// With no ball present, the error is logged and no callbacks are bound, so shot events
		// will not reach this mode.
		if (Ball.Instance == null)
		{
			Debug.LogError("Error... GreenAttackRange::RegisterCallback()....");
			return;
		}

		Ball.Instance.SetCallbackBeginShot(ShotBegin);
		Ball.Instance.SetCallbackMoveShot(ShotMove);
		Ball.Instance.SetCallbackEndShot(ShotEnd);
		Ball.Instance.SetCallbackBoundShot(ShotBound);
	}

	void RemoveCallback()
	{
		if (Ball.Instance == null) return;


		Ball.Instance.SetCallbackBeginShot(null);
		Ball.Instance.SetCallbackMoveShot(null);
		Ball.Instance.SetCallbackEndShot(null);
		Ball.Instance.SetCallbackBoundShot(null);
	}

	public override void ShotBegin(long shotUnixTime, Vector3 posBall)
	{
		base.ShotBegin(shotUnixTime, posBall);

		// The total-range label is shown only outside secret mode. Separately, the minimap follows
		// the shot only when the base class's secret flag taken at shot start is false.
		if( ((VSE_Setting.i.bSecretMode == false)))
		{
			UiShotRange.i.SetActive(true);
			UiShotCarryRange.i.SetActive(false);
		}

		if( bSecretModeFromShotBeginTime == false )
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

	#region Gameflow



	/// <summary>
	/// 게임 최초 초기화 - 1회
	/// </summary>
	protected override void GameInit()
	{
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

	/// <summary>
	/// 플레이어들 홀 시작 상태값 초기화
	/// </summary>
	protected override void InitPlayersStartShotState()
	{
        // Player indices are 1-based. Every player starts as a tee shot with club X, and the
        // sensor is set to the same club.
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; ++i)
        {
            PlayerInfo.Instance.SetState(i, PlayerState.TeeShot);
            PlayerInfo.Instance.SetClubType(i, ClubTypeZentetix.X);
        }
		HWSensor.Instance.SetClubType(ClubTypeZentetix.X);
	}

	protected override void ReadyToShotUpdateCustom()
	{
		if ( bTimeOver && !bTimeOverChecked )
		{
			// The time-over popup waits until the menu UI is closed.
			if (GUIManager.Instance.IsShow<UI_Menu>() == false)
			{
				TimeOver();
			}
		}
	}

	protected override void SetClubData()
	{
		// The club is chosen from the target distance. For example, index 4 gives 50, which is
		// passed to GetClubByDistance as 50.0f.
		Define.ClubTypeZentetix eCT = Define.GetClubByDistance(Convert.ToSingle(targetLenght));
		HWSensor.Instance.SetClubType(eCT);
	}

	void TimeOver()
	{
		bTimeOver = true;
		bTimeOverChecked = true;

       // Every player is moved to HoleEnd and shooting is disabled. The popup's only button exits
       // the game.
       for (int i = 1; i <=  RoundInfo.Instance.TheNumberOfPlayer; ++i)
		{

            PlayerInfo.Instance.SetState(i, PlayerState.HoleEnd);
		}

		Ball.SetEnableShot(false);
		GUIManager.Instance.ShowUI<UI_Common_OneBtnPopup>();
		GUIManager.Instance.GetUI<UI_Common_OneBtnPopup>().SetUI(TextLoader.Get(20062), () =>
		{
			Singleton<GameSystem>.Instance.ExitGame(true);
		});
	}

	/// <summary>
	/// 매 홀마다 초기화
	/// </summary>
	protected override void StartProlog()
	{
		// No intro sequence runs; the intro flag is simply cleared.
		bOnIntro = false;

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
        // The timer UI appears only when the round has a positive game time.
        if (RoundInfo.Instance.GameTime > 0)
			GUIManager.Instance.ShowUI<UI_DrivingRange_Time>();

		ShowShotInfoUI(true);
	}

	protected override void ShotTheBall()
	{
		GUIManager.Instance.HideUI<UI_DrivingRange_Time>();
		Singleton<BallTrajectoryController>.Instance.Hide();

		// When successive shots are allowed, the function key becomes a skip for the ball in
		// flight, and the skip guide is shown.
		if (controller.IsPossibleToShotSuccessively())
		{
			AutoTee.AddInputCallback(AutoTee.KeyType.Function, SkipMovingBall);
			GUIManager.Instance.ShowUI<UI_Skip_Guide>();
		}
	}

	/// <summary>
	/// Aborts and hides the ball, removes the skip key and its UI, then jumps the state machine
	/// straight to "STOPBALL_EVENT".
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

	IEnumerator StopRecording( float time )
	{
		yield return new WaitForSecondsRealtime( time );
	}

	protected override void ShowPlayerListUI(bool bShow)
	{
	}

	protected override void StartStopBallEvent()
	{
		// Clears the stop-ball flag at once instead of running a stop-ball presentation.
		bStopBallEvent = false;
	}

	void SkipCamera()
	{
		GUIManager.Instance.HideUI<UI_Skip_Guide>();
		
		bStopBallEvent = false;

		AutoTee.RemoveInputCallback(AutoTee.KeyType.Function);
	}

	protected override void ShowBottomUI(bool bShow)
	{
	}

	#endregion Gameflow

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
			TeeUp();
	}

	protected override void OnClickDownKey()
	{
		if (HWSensor.Instance.IsTeeshot())
			TeeDown();
	}

	protected override void OnInputArrowKey()
	{
	}

	protected override void CheckHoleEnd(ref int shotCount, Define.GroundAttributes attribute)
	{
        // The hole never ends on a shot. The current player goes back to TeeShot, so each shot
        // starts fresh.
        PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.TeeShot);
	}

	protected override void ShowShotResultUI(bool bShow, Define.GroundAttributes attribute = Define.GroundAttributes.NONE)
	{
	}

	#region Control_UI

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

	#endregion Control_UI

	protected override void ExitGameProcess()
	{
		Singleton<BallTrajectoryController>.Instance.Hide();
		UiShotRange.i.SetActive(false);
		UiShotCarryRange.i.SetActive(false);
		base.ExitGameProcess();
	}

	protected override void SetKeypadThreadPause(bool bPause)
	{
		// While successive shots are allowed, the keypad thread is never paused.
		if (controller.IsPossibleToShotSuccessively()) return;
		base.SetKeypadThreadPause(bPause);
	}

	protected override void StopTheBall()
	{
		base.StopTheBall();
	}

	protected override Vector3 GetNowHolecupPos()
	{
		// The shortest target, index 0, uses its own cup object; every other index shares the
		// second one.
		if(indexRange == 0)
		{
			return RangeShotTeeManager.i.rangeshot_hole_cup_0.transform.position;
		}

		else
			return RangeShotTeeManager.i.rangeshot_hole_cup.transform.position;
	}

	protected override void ShotCameraDirection()
	{
		cameraController.StartFollowBall(GetNowHolecupPos(), false);
	}

	protected override void PlayBallStopSound(Define.GroundAttributes objectName)
	{
	}

	protected override void InitPlayersStartShotPosition()
	{
		ChangeShotPositionFromTeeColor(nowTeeType);
	}

	void ChangeShotPositionFromTeeColor(Define.TeeType teeType)
	{
		float ballFloatHeight = 0.01f;

		// GetNowTeePosition does not depend on the player, so all players end up on the same tee
		// spot.
		for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; ++i)
		{
			Vector3 teePos = GetNowTeePosition(teeType);

			Vector3 realGroundPos = new Vector3();

			// If no ground is found, the tee's own y is kept. Either way, the ball sits 0.01 above
			// that height.
			if (Ball.Instance.TryGetGroundPosition(teePos, ref realGroundPos, 10))
				teePos.y = realGroundPos.y;

			Vector3 ballPos = new Vector3(teePos.x, teePos.y + ballFloatHeight, teePos.z);

			PlayerInfo.SetBallPosition(i, ballPos);
			PlayerInfo.SetRemainDistance(i, GetDistanceToNowHolecup(ballPos));
			PlayerInfo.SetStartShotPosition(i, ballPos);
		}
	}

	protected override void UpdateCamera()
	{
		Vector3 posTemp = Ball.Instance.Position;

		if (null != cameraController)
		{
			cameraController.CameraSet(CurrentIP, posTemp);
		}
	}

	protected override void UpdateIP(Vector3 ip, bool bShowUI = true)
	{
		// 방향을 결정하는 IP위치
		CurrentIP = ip;

		// The camera is updated after CurrentIP is stored, because UpdateCamera reads it.
		UpdateCamera();

		SetIPObject();

		// UI를 보여주어야 하는 경우
		if (bShowUI)
		{
			ShowIPUI(true);
		}

		PlayerInfo.SetIPPosition(RoundInfo.NowPlayer, ip);
	}

	protected override void READYTOSHOT_START()
	{
		Debug.Log("GreenAttackRange::READYTOSHOT_START()...");

		ScreenLog.i.Log4("그린 공략 거리 :  " + ((indexRange+1) * 10).ToString() + "m");

		Ball.Instance.Show();

		ReadyToShotUIShowDelayTime = ReadyToShotUIShowDelayTimeEdit;
		ReadyToShotUpdateStageNumber = 0;


		Ball.SetEnableShot(true);
        Ball.Instance.SetPuttingSpeedValue(PlayerInfo.GetPuttingSpeed( RoundInfo.NowPlayer ));

		// The ball is raised 0.005 above the manager's spot before it is dropped. The stored
		// positions are then read back from the ball, not from ballPos.
		Vector3 ballPos = rst.GetBallPosition(indexRange);
		ballPos.y += 0.005f;
		Ball.Instance.DropTheBall(ballPos, true);

		Vector3 ballDropPos = Ball.Instance.Position;
		PlayerInfo.SetBallPosition(RoundInfo.NowPlayer, ballDropPos);
		PlayerInfo.SetRemainDistance(RoundInfo.NowPlayer, GetDistanceToNowHolecup(ballDropPos));
		PlayerInfo.SetStartShotPosition(RoundInfo.NowPlayer, ballDropPos);

		ballTailController.SetTrailRendererEnabled(false);

		// ==== board update ==== //
		Ball.Instance.ChangeMaterial(RoundInfo.NowPlayer);
		Ball.Instance.vHoleCup = GetNowHolecupPos();
		// Exactly one of the two cup objects is active, and the IP is aimed at it with the IP UI
		// suppressed.
		if(indexRange == 0)
		{
			rst.rangeshot_hole_cup.SetActive(false);
			rst.rangeshot_hole_cup_0.SetActive(true);

			UpdateIP(rst.rangeshot_hole_cup_0.transform.position, false);
		}

		else
		{
			rst.rangeshot_hole_cup.SetActive(true);
			rst.rangeshot_hole_cup_0.SetActive(false);

			UpdateIP(rst.rangeshot_hole_cup.transform.position, false);
		}

		SetHolecupFlag();

		BallUp();

		changeScreenController.Hide(null);
		Ball.Instance.SetPlayerLevel(PlayerInfo.GetPlayerLevel(RoundInfo.NowPlayer));
		Vector3 v;
		// v runs from the dropped ball to the IP; SetSlopeTerrain and SetSwingPlate both use it.
		v = CurrentIP - ballDropPos;
		SetClubData();
		SetTopography();
		SetSlopeTerrain(v);
		SetSwingPlate(v);
		// Stores the distance in a global on Define as well as in lastDistanceToHole below.
		Define.remainDistance = GetDistanceToNowHolecup(Ball.Instance.Position);
		GUIManager.Instance.ShowUI<UI_Ball_Point>();
		GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

		Ball.Instance.ReadyToShot();

        if (fishManager != null)
        { 
            // Fish are activated around the current player's ball with a value of 200.
            fishManager.ActiveFished(PlayerInfo.GetBallPosition(RoundInfo.NowPlayer), 200);
        }
		    
		ReadyToShotCustom();
		ShowStartShotUI(true);
		ShowPlayerListUI(true);
		ShowBottomUI(true);
		bCheer = false;

		lastDistanceToHole = GetDistanceToNowHolecup(Ball.Instance.Position);
		
		SetIPObject();

		UiShotInfo.i.SetActiveTargetLength(true);
	}

	// 해당홀에 맞는 티로 세팅
	public void RePosition_RangeShot()
	{

		SetTeePos();

		// Order matters: tees first, then player positions from the tee color, then per-hole info,
		// and finally the ready sequence, which drops the ball again at the current index.
		ChangeShotPositionFromTeeColor(nowTeeType);

		InitRoundInfoAndPlayerInfoPerHole(RoundInfo.CurrentHole);

		READYTOSHOT_START();
	}

	private void Update()
	{
		base.Update();
	}
}
