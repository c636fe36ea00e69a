/*
 * Runs a round of golf as a string-keyed state machine: Update calls the current state's _START,
 * _UPDATE and _END handlers from StateFunctions, and handlers or GameSystem callbacks advance play
 * by writing NextState. Play goes INTRO, DECIDECOURSEHOLEPLAYER, PREVIEW on a new hole,
 * READYTOSHOT, MOVEBALL, STOPBALL_EVENT, SAVESCOREANDETC and back to choosing a player, with
 * ENDING after the last hole. Tee, cup, IP and AP markers under marks/hole_N are cached and used
 * to aim, pick clubs, find relief spots and order players. Ball callbacks and the Shot* methods
 * report each shot, and AfterStopedTheBall turns it into penalties, hole ends and scores in
 * PlayerInfo.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Stroke : IScene
{
    /// <summary>
    /// Points at the most recently awoken Stroke and is cleared in OnDestroy; isRoundEnd reads it,
    /// so it is null before Awake and after the scene object is destroyed.
    /// </summary>
    public static Stroke instance;
	/// <summary>
	/// Set in Awake when the system language is Japanese or Korean; only then does
	/// CheckThisHoleArea test the hole's in-bound area, so out-of-bounds by hole area applies only
	/// in this mode.
	/// </summary>
	bool m_bLocalGameRuleMode = false;

    public string _CurrentState { get { return CurrentState; } }

    /// <summary>
    /// Maps keys of the form STATE_START, STATE_UPDATE and STATE_END to handlers; Update builds
    /// those keys from CurrentState, so a state name with no registered key simply does nothing in
    /// that phase.
    /// </summary>
    private Dictionary<string, System.Action> StateFunctions = new Dictionary<string, System.Action>();

    /// <summary>
    /// Countdown for stage 2 of READYTOSHOT_UPDATE; stage 1 sets it to 0 and it is reset to 1 when
    /// stage 2 finishes.
    /// </summary>
    protected float ReoperatingSensorTime = 1f;
    protected float ScoreShowDelayTime;    // 스코어 보여줄때까지 딜레이 시간  

    protected float ReadyToShotUIShowDelayTimeEdit = 2f;        // ready to shot 상태에서 UI 보여주기 딜레이 시간

    /// <summary>
    /// Outcome of DecidePlayerHoleCourse: CHANGEHOLE when every player finished and a later hole
    /// exists, ENDROUND when the finished hole was the last in RoundInfo.HoleInfo, and GOGOSSING
    /// when a player still has to shoot.
    /// </summary>
    private enum HoleState
    {       
        CHANGEHOLE,
        ENDROUND,
        GOGOSSING,
    }

    protected int tk = 45;
    protected RoundInfo RoundInfo;
    protected PlayerInfo PlayerInfo;
    protected EnvironInfo EnvironInfo;
    protected CCInfo CCInfo;

    protected BallTailController ballTailController;
    
    protected FlagController flagController; //홀컵 표식 Flag
    protected CameraController cameraController;
    protected GridController gridController; //그린 그리드 표시
    protected TeeController teeController;
    protected ChangeScreenController changeScreenController;


    /// <summary>
    /// Approach-point positions for the current hole, read from children of the ap marker by GetAP;
    /// empty when the marker is missing, in which case GetRandomPositonForApproach falls back to
    /// IPs or the tee.
    /// </summary>
    protected List<Vector3> CurrentAPList = new List<Vector3>();

    protected List<int> CourseHoleIdx = new List<int>();

    /// <summary>
    /// Filled in LoadGameObjects for the holes in RoundInfo.HoleInfo; holes with no cup marker get
    /// no entry, and GetHolecupPos then returns Vector3.zero.
    /// </summary>
    private Dictionary<int, Vector3> HolecupPos = new Dictionary<int, Vector3>(); //key : HoleNum, value : 홀컵 위치
    /// <summary>
    /// Built by SetTeePos with an entry for every hole in the round and every TeeType value; a
    /// missing marker is stored as Vector3.zero rather than left out, so lookups by a round hole
    /// and any tee find a key.
    /// </summary>
    private Dictionary<int, Dictionary<Define.TeeType, Vector3>> TeePos = new Dictionary<int, Dictionary<Define.TeeType, Vector3>>(); //key : HoleNum, value : 각 티박스 위치

    protected ConcedeLineController concedeLineController; // 컨시드 범위 표식

    protected float BallStopDelayTime; // 공이 멈추고 나타나기 위해 기다리는 시간
    /// <summary>
    /// Starting value of BallStopDelayTime; MOVEBALL_UPDATE compares against it by equality to
    /// detect the first frame the ball has stopped, so the countdown must start exactly at this
    /// value.
    /// </summary>
    private const float BallStopDelayTimeEdit = 0.5f;

    protected float ScoreShowDelayTimeEdit = 5f; // 스코어 보여줄때까지 딜레이 시간
    protected float ReadyToShotUIShowDelayTime;
    /// <summary>
    /// Starting value of MoveBallStopUIShowDelayTime; like BallStopDelayTimeEdit it doubles as a
    /// first-frame marker, so AfterStopedTheBall runs only while the timer still equals this value.
    /// </summary>
    private const float ShotResultUIShowTime_Nice = 3;
    private const float ShotResultUIShowTime_Bad = 3;


    protected float MoveBallStopUIShowDelayTime; // 최하 샷 모습을 보여주기 위한 대기 시간

    protected bool MovingBallFirstCollision; // 처음 벽이든 나무든 박았는지 확인
    protected bool bCheer;

    /// <summary>
    /// Horizontal distance to the cup on the previous frame; seeded in READYTOSHOT_START so the
    /// first MOVEBALL frame compares against the pre-shot distance.
    /// </summary>
    protected float lastDistanceToHole;
    protected int ReadyToShotUpdateStageNumber; // Ready To Shot -> Start to Shot -> Settle to Shot ( 3 Stage )
    protected float PreviewDelayTime;
    
    /// <summary>
    /// Written by state handlers and by GameSystem callbacks; Update switches CurrentState to it
    /// after running the current state's _END handler.
    /// </summary>
    protected string NextState;
    protected string CurrentState;
    
    /// <summary>
    /// CurrentState as of the previous Update; a mismatch with CurrentState is what triggers a
    /// state's _START handler.
    /// </summary>
    protected string PreState;

    protected Transform tj;
    protected Vector3 CurrentIP;
    protected int CurrentHolePar;
    
    protected bool PreviewOnOff;

    /// <summary>
    /// IP marker positions for the current hole from GetIP; GetIP adds at least one entry (the cup
    /// when ip_0 is missing), so indexing [0] is valid after InitRoundInfoAndPlayerInfoPerHole.
    /// </summary>
    protected List<Vector3> CurrentHoleIPArray;
    protected FishManager fishManager;

    protected const float showGridMaximumDistance = 25; //홀컵 위치에 네모난 박스 표기기준 거리

    private PauseModeCamera pauseModeCam;
    /// <summary>
    /// Ball positions recorded once per MOVEBALL frame, starting with the shot position;
    /// FindValidDropPos walks it backward to choose a relief spot.
    /// </summary>
    protected List<Vector3> lastShotTraj;
    protected Coroutine ShowMinimapCoroutine;
    /// <summary>
    /// A relief candidate must be at least this far from the last water point seen while walking
    /// the trajectory backward.
    /// </summary>
    private const float MinimumDistanceFromWater = 4f;
    /// <summary>
    /// Sum of consecutive frame-to-frame increases in distance from the cup; any frame where the
    /// distance does not grow resets it to 0.
    /// </summary>
    private float AccumulateMissLength;
    private int kkk;

    /// <summary>
    /// Registers the singleton, sets ambient lighting by mode and turns on the local in-bound rule
    /// for Japanese or Korean systems.
    /// </summary>
    protected virtual void Awake()
    {
        instance = this;

        // Skybox ambient is used for Pro mode and for driving range sub-mode 0; every other mode
        // gets flat white ambient light.
        if ((NewUIModeSelect.I.mode_sub == 0 && (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.DravingRange))
            || (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Pro))
        {
            // 기존 셋팅으로 원복
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Skybox;
            RenderSettings.fogColor = new Color(0, 0, 0);
        }
        else
        {
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = Color.white;
        }

        if ((Application.systemLanguage == SystemLanguage.Japanese) || (Application.systemLanguage == SystemLanguage.Korean))
        {
            m_bLocalGameRuleMode = true;
        }
    }
    protected virtual void Start()
    {

    }

    /// <summary>
    /// Entry point once all scenes are loaded; nothing is registered in StateFunctions before this,
    /// so Update dispatches no handlers until it runs.
    /// </summary>
    public override void LoadedAllScenes()
    {
        LoadSceneData();
    }

    #region PROLOG
    protected bool bOnIntro;

    protected bool bStopBallEvent;
    #endregion

    /// <summary>
    /// Loads round, environment, course and player data, prepares course statistics, registers
    /// every state handler and then builds scene objects; LoadGameObjects reads RoundInfo and
    /// CCInfo set here, so it must come after the loads.
    /// </summary>
    private void LoadSceneData()
    {


        // 드라이빙레인지모드라면 타겟 프레임 75 설정
        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.DravingRange || NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Pro)
        {
            Application.targetFrameRate = 75;
        }
        else
        {
            Application.targetFrameRate = 60;
        }

        Application.targetFrameRate = 60;


        bEndRound = false;
        // RoundInfo must load first: CCInfo is looked up by its CCName and PlayerInfo is sized by
        // its player count.
        RoundInfo = global::RoundInfo.Load();
        EnvironInfo = global::EnvironInfo.Load();   //calibration 값이 여기에 속해 있다. 
        CCInfo = global::CCInfo.Load(RoundInfo.CCName);
        PlayerInfo = global::PlayerInfo.Load(RoundInfo.TheNumberOfPlayer);
        ScoreData.Init(global::RoundInfo.Instance.GameMode);

        // Only Course mode seeds per-hole statistics, which AfterStopedTheBall later adds shots
        // to; other modes clear them.
        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course)
        {
            UserDataModel.courseData.SetHoleInfo(CCInfo.CCName, RoundInfo.GameHoleCount, RoundInfo.HoleInfo, CCInfo.holeData);
        }
        else
        {
            UserDataModel.courseData.Clear();
        }


        // Fish are optional: when the scene has a fishset object it gets a FishManager (added if
        // absent), and READYTOSHOT_START later activates fish near the ball.
        GameObject fishset = GameObject.Find("fishset");
        if (fishset != null)
        {
            fishManager = fishset.GetComponent<FishManager>();
            if (fishManager == null)
            {
                fishManager = fishset.AddComponent<FishManager>();
            }
            fishManager.Init();
        }


        //Stroke 상태에서 사용하는 함수에 대한 대리자들을 등록
        StateFunctions.Add("INTRO_START", INTRO_START);
        // Dictionary.Add throws on an existing key, so these registrations expect LoadSceneData to
        // run once per instance; the SAVESCOREANDETC entries below use the indexer, which
        // overwrites instead.
        StateFunctions.Add("INTRO_UPDATE", INTRO_UPDATE);
        StateFunctions.Add("INTRO_END", INTRO_END);

        StateFunctions.Add("ENDING_START", ENDING_START);
        StateFunctions.Add("ENDING_UPDATE", ENDING_UPDATE);
        StateFunctions.Add("ENDING_END", ENDING_END);

        StateFunctions.Add("PREVIEW_START", PREVIEW_START);
        StateFunctions.Add("PREVIEW_UPDATE", PREVIEW_UPDATE);
        StateFunctions.Add("PREVIEW_END", PREVIEW_END);
        
        StateFunctions.Add("DECIDECOURSEHOLEPLAYER_START", DECIDECOURSEHOLEPLAYER_START);
        StateFunctions.Add("DECIDECOURSEHOLEPLAYER_UPDATE", DECIDECOURSEHOLEPLAYER_UPDATE);
        StateFunctions.Add("DECIDECOURSEHOLEPLAYER_END", DECIDECOURSEHOLEPLAYER_END);
        
        StateFunctions.Add("READYTOSHOT_START", READYTOSHOT_START);
        StateFunctions.Add("READYTOSHOT_UPDATE", READYTOSHOT_UPDATE);
        StateFunctions.Add("READYTOSHOT_END", READYTOSHOT_END);
        
        StateFunctions.Add("MOVEBALL_START", MOVEBALL_START);
        StateFunctions.Add("MOVEBALL_UPDATE", MOVEBALL_UPDATE);
        StateFunctions.Add("MOVEBALL_END", MOVEBALL_END);

        StateFunctions.Add("STOPBALL_EVENT_START", STOPBALL_EVENT_START);
        StateFunctions.Add("STOPBALL_EVENT_UPDATE", STOPBALL_EVENT_UPDATE);
        StateFunctions.Add("STOPBALL_EVENT_END", STOPBALL_EVENT_END);

        StateFunctions["SAVESCOREANDETC_START"] = SAVESCOREANDETC_START;
        StateFunctions["SAVESCOREANDETC_UPDATE"] = SAVESCOREANDETC_UPDATE;
        StateFunctions["SAVESCOREANDETC_END"] = SAVESCOREANDETC_END;

        // Lists 1 through TheNumberOfHole; for an 18-hole course this is 1 to 18.
        CourseHoleIdx = new List<int>();
        for (int i = 1; i <= CCInfo.TheNumberOfHole; i++)
        {
            CourseHoleIdx.Add(i);
        }

        flagController = AssetBundleInfo.i.GetObjectComponent<FlagController>("NewFlag");

        LoadGameObjects();
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.SHOW_PUTTING_BUTTON);

        // Shows the in-game UI half a second later, after LoadGameObjects has created the
        // controllers.
        Invoke("InvokeUIShow", 0.5f);
		
		// playSpeed selects the multiplier: 0 gives 1.5, 1 gives 2, 2 gives 3, and any other value
		// throws IndexOutOfRangeException. Every Time.deltaTime countdown in the states scales
		// with it, so the 5-second score delay lasts 2.5 real seconds at 2x; the flight time in
		// the Shot* methods uses realtimeSinceStartup and is not scaled.
		Time.timeScale = new float[] { 1.5f, 2f, 3f }[VSE_Setting.i.vse_data.playSpeed]; // 0:1.5배, 1:2배, 2:3배
    }

    /// <summary>
    /// Runs through Invoke from LoadSceneData: shows the in-game UI, clears GameSystem's saved data
    /// and refreshes the mulligan count.
    /// </summary>
    void InvokeUIShow()
    {
        NewUIManager.I.ShowUI(NewUIManager.eUI.InGame);
        Singleton<GameSystem>.Instance.ClearSavedData();
        NewUIInGame.I.updateMulliganCnt();
    }

    /// <summary>
    /// Caches the position of every tee colour for every hole in the round by calling
    /// GetTeePosition for each pair.
    /// </summary>
    protected virtual void SetTeePos()
    {
        TeePos.Clear();
        List<Define.TeeType> teeTypeList = new List<Define.TeeType>();
        foreach (Define.TeeType value in System.Enum.GetValues(typeof(Define.TeeType)))
        {
            teeTypeList.Add(value);
        }

        for (int i = 0, count = RoundInfo.HoleInfo.Count; i < count; i++)
        {
            int holeNumber = RoundInfo.HoleInfo[i];
            TeePos.Add(holeNumber, new Dictionary<Define.TeeType, Vector3>());
            for (int j = 0, count1 = teeTypeList.Count; j < count1; j++)
            {
                Define.TeeType teeType = teeTypeList[j];
                TeePos[holeNumber].Add(teeType, GetTeePosition(holeNumber, teeType));
            }
        }
    }

    /// <summary>
    /// Starts the sensor, obtains the ball and wires its callbacks, caches cup and tee positions,
    /// fetches controllers from asset bundles, then queues INTRO as the first state and calls
    /// GameInit last.
    /// </summary>
    private void LoadGameObjects()
    {
        HWSensor.StartSensor(SettingInfo.Instance.sensor);

        GameObject ballObj = GetBall();
        ballTailController = Util.GetComponent<BallTailController>(ballObj);

        Util.GetComponent<Ball>(ballObj);

        HolecupController.nowCCNameForLog = RoundInfo.CCName; //대회 홀컵 별 수치 확인용
        // These Ball callbacks run from ball physics, outside the state machine, and only play
        // effects and sounds or adjust the trail.
        Ball.Instance.SetBoundingCallback(BoundingProcess);
        Ball.Instance.SetShotCallback(ShotProcess);
        Ball.Instance.SetHitWaterCallback(HitWaterProcess);
        Ball.Instance.SetHitTreeCallback(HitTreeProcess);
        Ball.Instance.SetHoleInCallback(HoleInProcess);

        // Duplicate hole numbers in HoleInfo are cached once; a missing cup object is skipped.
        HolecupPos.Clear();
        for (int i = 0, count = RoundInfo.HoleInfo.Count; i < count; i++)
        {
            int holeIdx = RoundInfo.HoleInfo[i];
            GameObject holecup = GetHolecup(holeIdx);
            if (HolecupPos.ContainsKey(holeIdx) == false)
            {
                if (holecup != null)
                {
                    HolecupPos.Add(holeIdx, holecup.transform.position);
                }
            }
        }

        SetTeePos();

        teeController = AssetBundleInfo.i.GetObjectComponent<TeeController>("Tee");

        gridController = AssetBundleInfo.i.GetObjectComponent<GridController>("GreenGrid");
        gridController.Hide();

        concedeLineController = AssetBundleInfo.i.GetObjectComponent<ConcedeLineController>("GimmeCircle");
        concedeLineController.Hide();

        changeScreenController = AssetBundleInfo.i.GetObjectComponent<ChangeScreenController>("ChangeScreen");

        // Starting from empty strings makes the first Update switch to INTRO without running any
        // handler; INTRO_START then runs on the following frame.
        PreState = "";
        CurrentState = "";
        NextState = "INTRO";

        cameraController = Util.GetComponent<CameraController>(Camera.main.gameObject);
        // Field of view is reset to 60 at the start of every round.
        cameraController.GetComponent<Camera>().fieldOfView = (float)60.0f;

        // 점수판 호출 할 때 Best Score 확인용 로직 추가
        UI_ScoreCard.SetCheckBestScore(IsBetterScore);

        lastShotTraj = new List<Vector3>();


        Singleton<LogManager>.Instance.StartGame();

        // GameSystem triggers these from outside the state machine; mulligan and player hold send
        // play back to DECIDECOURSEHOLEPLAYER, and hole skip runs GoToNextHole.
        Singleton<GameSystem>.Instance.SetUseMulliganCallback(AfterUseMulligan);
        Singleton<GameSystem>.Instance.SetHoleSkipCallback(GoToNextHole);
        Singleton<GameSystem>.Instance.SetExitGame(ExitGame);
        Singleton<GameSystem>.Instance.SetPlayerPauseCallback(OnPlayerHold);

        // Hook for derived classes, called after all shared objects exist and INTRO is queued.
        GameInit();
    }

    protected virtual void GameInit()
    {

    }

    #region INTRO
    // INTRO -> Decide -> Shot ready 

    // INTRO상태 진입시 호출
    private void INTRO_START()
    {
        // Prepares the starting hole (flag, IP and AP lists, par and player positions) before wind
        // is initialised and the prolog starts.
        InitRoundInfoAndPlayerInfoPerHole(RoundInfo.CurrentHole);
        Singleton<WindController>.Instance.Initialize();

        changeScreenController.Hide();

        SceneBlinder.TryFadeIn();

        StartProlog();
    }

    // INTRO상태일때 Update마다 호출
    private void INTRO_UPDATE()
    {
        // 인트로가 끝나면 DECIDECOURSEHOLEPLAYER로 넘어간다.
        if (OnProlog() == false)
        {
            // Leaving INTRO goes straight to choosing the first player; PREVIEW is used only when
            // the hole changes later.
            NextState = "DECIDECOURSEHOLEPLAYER";
        }
    }
    // INTRO상태 종료시 호출
    private void INTRO_END()
    {

    }

    /// <summary>
    /// The base clears bOnIntro, so INTRO_UPDATE leaves INTRO on its first frame; an override that
    /// sets bOnIntro to true holds the game in INTRO until it is cleared.
    /// </summary>
    protected virtual void StartProlog()
    {
        bOnIntro = false;
    }

    /// <summary>
    /// INTRO_UPDATE polls this each frame; false means the prolog is over.
    /// </summary>
    private bool OnProlog()
    {
        return bOnIntro;
    }

    // 샷거리를 기준으로 IP 위치를 찾는다.
    Vector3 SearchIPPosionByDistance(Vector3 vCurBallPos, float fShotDist)
    {
        // Picks an aiming point about fShotDist from the ball using only the first IP: if the IP
        // is farther than the shot, the point lies on the ball-to-IP line at shot distance; if
        // nearer, it continues past the IP toward the cup (or ip_1 on a par 5) by the leftover
        // distance. A candidate is returned only on fairway; otherwise FindSafeIPPos walks back
        // toward the IP. Example: IP 180 away and a 200 shot leave 20, so the candidate is 20 past
        // the IP.
        Vector3 vhole_pos = GetNowHolecupPos();

        float tee2hole = 0f;
        float shotvector = 0f;
        
        Vector3 vDestIP = CurrentHoleIPArray[0];
        
        tee2hole = Mathf.Abs((vDestIP - vCurBallPos).magnitude); // IP까지 거리

        if (tee2hole == fShotDist)  // IP까지의 거리와 샷거리가 같다.
        {
            return vDestIP;
        }
        // IP가 샷거리보다 멀다.
        else if (tee2hole > fShotDist)
        {
            // shotvector keeps the gap between IP distance and shot distance; it is used only if
            // the fallback search runs.
            shotvector = tee2hole - fShotDist;

            vDestIP = CurrentHoleIPArray[0] - vCurBallPos; // 공 위치에서 IP까지의 방향벡터
            vDestIP.Normalize();
            vDestIP = vCurBallPos + vDestIP * fShotDist;
            if (Ball.Instance.GetFieldType(vDestIP) == Define.GroundAttributes.fairway)
            {
                return vDestIP;
            }

        }
        // IP가 샷거리보다 짧다.
        else 
        {
            shotvector = fShotDist - tee2hole;
            int holePar = CurrentHolePar;

            // The continuation target defaults to the cup; on a par 5 it is ip_1 when that marker
            // exists.
            Vector3 vDestIP1 = vhole_pos;

            if (holePar == 5)
            {
                GameObject objip = GameObject.Find("marks/hole_" + RoundInfo.CurrentHole.ToString() + "/ip_1");

                if (objip == null)
                {
                    vDestIP1 = GetNowHolecupPos();
                }
                else
                {
                    vDestIP1 = objip.transform.position;
                }
            }

            // vDestIP still holds the first IP here, so this is the direction from the IP to the
            // continuation target.
            vDestIP = vDestIP1 - vDestIP;
            vDestIP.Normalize();
            vDestIP = CurrentHoleIPArray[0] + vDestIP * shotvector;

            if (Ball.Instance.GetFieldType(vDestIP) == Define.GroundAttributes.fairway)
            {
                return vDestIP;
            }
        }

        // 기본 로직
        return FindSafeIPPos(CurrentHoleIPArray[0], vDestIP, shotvector);
    }

    /// <summary>
    /// Steps from vStartToFindPos toward vIP one unit at a time, for whole steps below
    /// fDistanceToIP, and returns the first fairway point; with fDistanceToIP of 20 it tries
    /// offsets 1 through 19. If none is fairway, or fDistanceToIP is 1 or less, it returns vIP
    /// itself.
    /// </summary>
    Vector3 FindSafeIPPos(  Vector3 vIP, Vector3 vStartToFindPos, float fDistanceToIP)
    {
        Vector3 vDir = vIP - vStartToFindPos;
        Vector3 vThisPos = Vector3.zero;

        vDir.Normalize();

        for (float c = 1; c < fDistanceToIP; c++)
        {
            vThisPos = vStartToFindPos + vDir * c;
            
            if (Ball.Instance.GetFieldType(vThisPos) == Define.GroundAttributes.fairway)
            {
                return vThisPos;
            } 
        }

        return vIP;
    }

    /// <summary>
    /// 미니맵에 공, IP, 홀 위치를 표시
    /// </summary>
    /// <param name="bShow">UI 사용할 지 말지</param>
    protected virtual void ShowMinimapUI(bool bShow)
    {
        // Only true does anything here; passing false leaves an open minimap as it is.
        if (bShow)
        {
            Vector3 ballPos = Ball.Instance.Position;
            Vector3 ipPos = CurrentIP;
            Vector3 holePos = GetNowHolecupPos();

            GUIManager.Instance.ShowUI<UI_Minimap>();
            if (null != TopViewCameraOnOff.i)
            {
                TopViewCameraOnOff.i.ResetCount();
            }

            UI_Minimap ui = GUIManager.Instance.GetUI<UI_Minimap>();
            ui.UpdateMinimap(ballPos, ipPos, holePos);
            // Moving the IP on the minimap comes back through UpdateIP, which refreshes the
            // camera, the minimap and the player's stored IP.
            ui.SetChangeIPCallback(UpdateIP);
        }
    }
    #endregion


    #region READYTOSHOT
    // -> MoveBall 상태 

    protected virtual void READYTOSHOT_START()
    {
        // Entered once per shot: places the ball, refreshes player distances, aims at a fresh IP,
        // configures club, lie, slope and plate on the sensor, shows the shot UI and binds AutoTee
        // keys. Order matters: distances use the position after DropTheBall, the grid needs
        // CurrentIP from UpdateIP, and SetSwingPlate reads the club chosen by SetClubData.
        Debug.Log("Stroke::READYTOSHOT_START()...");
        tj = null;


        Ball.Instance.Show();

        ReadyToShotUIShowDelayTime = ReadyToShotUIShowDelayTimeEdit;
        ReadyToShotUpdateStageNumber = 0;
        Ball.SetEnableShot(true);
        Ball.Instance.SetPuttingSpeedValue(PlayerInfo.GetPuttingSpeed(RoundInfo.NowPlayer)); // pause 시 사용했다가 다시 꺼내 사용

        Vector3 ballPosition = GetShotBallPosition(RoundInfo.NowPlayer);

        // Tee shots sit on the tee object; other shots are dropped onto the ground from slightly
        // above.
        if (PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.TeeShot)
        {
            Vector3 checkGroundPos = ballPosition;

            // 티샷이고 SetTeePos가 땅속에 들어가있으면 (worldPivot 이슈) Ball.TryGetGroundPosition을 통해 땅에 닿아있는 Tee 위치를 찾는다.
            if (Ball.Instance.TryGetGroundPosition(ballPosition, ref checkGroundPos, 10) == true)
            {
                // 찾은 위치에 티 설치
                teeController.SetPosition(checkGroundPos);
            }
            else
            {
                // 땅을 찾지 못했다면, 원본 위치 유지
                teeController.SetPosition(ballPosition);
            }

            // ball 높이조정
            ballPosition.y = teeController.GetPosition().y + Ball.Instance.BallRadius + 0.00585f;
            Ball.Instance.DropTheBall(ballPosition, false);
        }  
        else
        {
            // ball drop
            ballPosition.y += 0.005f;
            Ball.Instance.DropTheBall(ballPosition, true);
        }

        // DropTheBall may settle the ball elsewhere, so the stored positions below are taken from
        // where it actually ended up.
        ballPosition = Ball.Instance.Position; // ball drop 처리 후 Ball 위치 값 다시 셋업


        PlayerInfo.SetBallPosition(RoundInfo.NowPlayer, ballPosition);  // 현재 타자의 PlayerInfo.ballPosition 위치값 최신화

        PlayerInfo.SetRemainDistance(RoundInfo.NowPlayer, GetDistanceToNowHolecup(ballPosition)); // 잔여 거리값 최신화

        PlayerInfo.SetStartShotPosition(RoundInfo.NowPlayer, ballPosition); // startshotposition 위치값 최신화



        ballTailController.SetTrailRendererEnabled(false); // 공 움직이는 꼬리 Trail 비활성화

        Ball.Instance.ChangeMaterial(RoundInfo.NowPlayer); // 공 마테리얼 원복.

        Ball.Instance.vHoleCup = GetNowHolecupPos();

        Ball.Instance.vHoleCup = GetNowHolecupPos();
        // The IP is recomputed for every shot; false keeps UpdateIP from opening the IP UI, which
        // READYTOSHOT_UPDATE shows after its delay.
        UpdateIP(GetIPPosition(), false);
        UpdateGrid();

        // Flag 보이기
        SetHolecupFlag();

        SetConcedeGuide(true);

        PlayReadyToShotSound();

        BallUp();

        changeScreenController.Hide();


        Ball.Instance.SetPlayerLevel(PlayerInfo.GetPlayerLevel(RoundInfo.NowPlayer));

        // 바람 갱신 미리 갱신해야 분석기에서 측정 가능
        Singleton<WindController>.Instance.UpdateWind(RoundInfo.CurrentHole);


        // Direction from the ball to the current IP, used for slope and plate tilt below.
        Vector3 shotVector = CurrentIP - ballPosition;


        // 클럽 셋팅
        SetClubData();
        SetTopography();
        SetSlopeTerrain(shotVector);
        SetSwingPlate(shotVector);


        // Shared globals read elsewhere: horizontal distance to the cup and the sensor's loft
        // angle.
        Define.remainDistance = GetDistanceToNowHolecup(Ball.Instance.Position); // Ball <-> HoleCup Distance
        Define.nowSlopeOfIP = HWSensor.Instance.GetGolfShotLoftAngle();

        GUIManager.Instance.ShowUI<UI_Ball_Point>();
        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();

        Ball.Instance.ReadyToShot();

        if (fishManager != null)
        {
            fishManager.ActiveFished(PlayerInfo.GetBallPosition(RoundInfo.NowPlayer), 200f);
        }

        ReadyToShotCustom();

        // 샷 관련 GUI 보임.
        ShowStartShotUI(true);
        ShowPlayerListUI(true);
        ShowBottomUI(true);
        ShowMinimapUI(false);
        ShowMinimapUI(true);    // MinimapUI 강제로 바로 보여지게 한다. (false -> true)

        // 직전 샷 결과 UI 숨김.
        GUIManager.Instance.HideUI<UI_Shot_Result>();

        // Bound only for the duration of READYTOSHOT; READYTOSHOT_END clears all AutoTee
        // callbacks.
        AutoTee.SetInputCallback(AutoTee.KeyType.Up, OnClickUpKey);
        AutoTee.SetInputCallback(AutoTee.KeyType.Down, OnClickDownKey);
        AutoTee.SetInputCallback(AutoTee.KeyType.Left, OnClickLeftKey);
        AutoTee.SetInputCallback(AutoTee.KeyType.Right, OnClickRightKey);
        AutoTee.SetInputCallback(AutoTee.KeyType.Grid, OnClickGridKey);
        AutoTee.SetInputCallback(AutoTee.KeyType.Function, OnClickFuncKey);

        // 칭찬 기능 플래그 초기화
        bCheer = false;
        // Baseline for CheckToPlayCheerSound during the coming flight.
        lastDistanceToHole = GetDistanceToNowHolecup(Ball.Instance.Position);

        NewUIInGame.I.updateMulliganCnt();
    }

    /// <summary>
    /// Single path for changing the aim: stores CurrentIP, re-aims the camera, refreshes the
    /// minimap and saves the IP on the current player; bShowUI false skips only the IP UI.
    /// </summary>
    protected virtual void UpdateIP(Vector3 ip, bool bShowUI = true)
    {
        CurrentIP = ip;

        UpdateCamera();

        SetIPObject();
        if (bShowUI)
        {
            ShowIPUI(true);
        }

        ShowMinimapUI(true);

        PlayerInfo.SetIPPosition(RoundInfo.NowPlayer, ip);
    }

    protected virtual void SetIPObject()
    {
        Vector3 ballPos = PlayerInfo.GetBallPosition(RoundInfo.NowPlayer);

        float remainDist = GetDistanceToNowHolecup(ballPos);
    }

    /// <summary>
    /// On the green the grid is shown in its green form; off the green it still appears within
    /// showGridMaximumDistance (25) of the cup and is hidden beyond that. Example: a fringe ball 18
    /// from the cup gets the plain grid.
    /// </summary>
    protected virtual void UpdateGrid()  //그린 그리드 보여줌
    {
        Vector3 ballPos = Ball.Instance.Position;
        float remainDist = GetDistanceToNowHolecup(ballPos);

        if (IsOnGreen(ballPos))
        {
            gridController.Show(ballPos, CurrentIP, GetNowHolecupPos(), true);
        }
        else if (remainDist <= showGridMaximumDistance)
        {
            gridController.Show(ballPos, CurrentIP, GetNowHolecupPos());
        }
        else
        {
            gridController.Hide();
        }
    }

    /// <summary>
    /// True only when the putter can be used at the point and the straight line to the cup crosses
    /// nothing but green or apron.
    /// </summary>
    protected bool IsOnGreen(Vector3 ballpos)
    {
        if (Ball.Instance.IsAbleToUsePutter(ballpos) && !IsOnSideGreen(ballpos))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The base only hides UI_HoleDistanceHeight; passing true does nothing here.
    /// </summary>
    protected virtual void ShowIPUI(bool bShow)
    {
        if (bShow)
        {
        }
        else
        {
            GUIManager.Instance.HideUI<UI_HoleDistanceHeight>();
        }
    }

    /// <summary>
    /// Keeps the camera looking from the ball toward CurrentIP; skipped when no camera controller
    /// exists yet.
    /// </summary>
    protected virtual void UpdateCamera()
    {
        Vector3 ballPos = Ball.Instance.Position;
        if (null != cameraController)
        {
            cameraController.CameraSet(CurrentIP, ballPos);
        }
    }

    /// <summary>
    /// Hook called near the end of READYTOSHOT_START, after the ball, IP and sensor are set up and
    /// before the shot UI appears.
    /// </summary>
    protected virtual void ReadyToShotCustom() { }

    // 티샷 판정이 가능한 지 여부
    public bool IsTeeShot()
    {
        // True only for a tee shot on a hole with par above 3; holeData is indexed by the current
        // hole number.
        int park = CCInfo.holeData[RoundInfo.CurrentHole].Par;
        if (PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.TeeShot && park > 3) //현재 코스가 비파3 필드이냐
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Chooses the sensor club before each shot: par 3 tee shots pick by remaining distance, tee
    /// shots on longer holes force Driver, and later shots pick by distance and lie with OUTLINE
    /// treated as fairway. The sensor's final choice is copied to PlayerInfo.
    /// </summary>
    protected virtual void SetClubData()
    {
        int par = CCInfo.holeData[RoundInfo.CurrentHole].Par;
        Define.GroundAttributes state = Ball.Instance.GetNowGroundAttribute();
        float remainDist = GetDistanceToNowHolecup(PlayerInfo.GetBallPosition(RoundInfo.NowPlayer)); // BALL의 위치에서 잔여 거리를 찾는다.

        if (PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.TeeShot)
        {
            if (par <= 3)
            {
                HWSensor.Instance.SearchGolfClubByDistance(remainDist); // 파3 티샷은 거리로 클럽 선택
            }
            else
            {
                // Auto Tee 시 Driver 고정
                HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Driver);
            }
        }
        else
        {
            // 아웃라인은 페어웨이로 판단
            if (state == Define.GroundAttributes.OUTLINE)
            {
                state = Define.GroundAttributes.fairway;
            }

            HWSensor.Instance.SearchGolfClub(remainDist, state);
        }
        
        // 플레이어 영역에 클럽 Data 셋팅
        PlayerInfo.SetClubType(RoundInfo.NowPlayer, HWSensor.Instance.nowClubType);
                

    }

    /// <summary>
    /// Sends a lie strength to the sensor: bunker 15, heavy rough 10, SCREENOUTLINE 20, and 0 for
    /// any other ground.
    /// </summary>
    protected void SetTopography()
    {
        Vector3 ballPos = PlayerInfo.GetBallPosition(RoundInfo.NowPlayer);
        Define.GroundAttributes groundType = Ball.Instance.GetFieldType(ballPos);

        int checkProValue = 0;

        if (groundType == Define.GroundAttributes.bunker)
        {
            checkProValue = 15;
        }
        else if (groundType == Define.GroundAttributes.heavyrough)
        {
            checkProValue = 10;
        }
        else if (groundType == Define.GroundAttributes.SCREENOUTLINE)
        {
            checkProValue = 20;
        }


        HWSensor.Instance.SetTopographyStrength(checkProValue);
    }

    /// <summary>
    /// The ground angle along the shot direction goes to the sensor, clamped so negative angles
    /// become 0.
    /// </summary>
    protected void SetSlopeTerrain(Vector3 shotDir)
    {
        Vector3 ballPos = PlayerInfo.GetBallPosition(RoundInfo.NowPlayer);
        float angle = Ball.Instance.GetSurfaceAngle(ballPos, shotDir);
        angle = Mathf.Max(angle, 0f);
        HWSensor.Instance.SetTerrainSurfaceAngle(angle);
    }

    /// <summary>
    /// Driver and putter shots flatten the swing plate; other clubs tilt it to the ground at the
    /// ball along the shot direction. Needs nowClubType already set by SetClubData.
    /// </summary>
    protected void SetSwingPlate(Vector3 shotDir)
    {
        Vector3 ballPos = Ball.Instance.Position;

        if (HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Driver || HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Putter)
        {
            SwingPlate.SetPlateToFlat();
        }
        else
        {
            SwingPlate.SetPlate(ballPos, shotDir);
        }
    }

    /// <summary>
    /// Three chained checks advance the stage; since they are not else-if, stages 1 to 3 complete
    /// in the same frame once the initial delay passes. The ball-moving check runs at every stage,
    /// so a shot taken during the delay still moves on to MOVEBALL.
    /// </summary>
    private void READYTOSHOT_UPDATE()
    {
        if (ReadyToShotUpdateStageNumber == 0)
        {
            ReadyToShotUIShowDelayTime -= Time.deltaTime;
            // Delay동안 영상 보여주고, Delay끝나면 UI들 설정
            if (ReadyToShotUIShowDelayTime < 0)
            {
                ReadyToShotUpdateStageNumber = 1;
            }
        }
        // Hides the start-shot info and shows the IP UI once the delay is over.
        if (ReadyToShotUpdateStageNumber == 1)
        {
            ShowStartShotUI(false);
            ReadyToShotUpdateStageNumber = 2;
            ReoperatingSensorTime = 0f;
            ShowIPUI(true);
        }

        // ReoperatingSensorTime is 0 on entry, so the first decrement already makes it negative
        // and stage 3 follows at once.
        if (ReadyToShotUpdateStageNumber == 2)
        {
            ReoperatingSensorTime -= Time.deltaTime;
            // 센서 데이터들 재계산
            if (ReoperatingSensorTime < 0f)
            {
                ReoperatingSensorTime = 1f;
                ReadyToShotUpdateStageNumber = 3;
            }
        }
        // A ball that is no longer sleeping means the shot has been struck; the trail is turned on
        // except for putts.
        if (!Ball.Instance.IsSleeping())
        {

            // 퍼터가 아닐 때 Tail 그려지도록
            if (HWSensor.Instance.nowClubType != Define.ClubTypeZentetix.Putter)
            {
                ballTailController.SetTrailRendererEnabled(true);
            }

            NextState = "MOVEBALL"; //날아가는 공을 추적하여 카메라 제어
        }

        ReadyToShotUpdateCustom();
    }

    protected virtual void ReadyToShotUpdateCustom() { }

    /// <summary>
    /// Runs once the ball moves: snapshots player states, hides aiming UI, disables further shots
    /// and unbinds AutoTee keys so they stop moving the IP during flight.
    /// </summary>
    private void READYTOSHOT_END()
    {
        Singleton<GameSystem>.Instance.SavePlayerStates(); // 현재 샷을 하기 직전 상태
        ShowPlayerListUI(false);
        ShowBottomUI(false);
        ShowIPUI(false);

        GUIManager.Instance.HideUI<UI_Start_GameInfo>();
        gridController.Hide();
        GUIManager.Instance.HideUI<UI_Ball_Point>();

        Ball.SetEnableShot(false);
        AutoTee.ClearAllCallback();
    }

    /// <summary>
    /// The base only hides UI_Round_Bottom; OnClickGridKey also calls it with true after a club
    /// change.
    /// </summary>
    protected virtual void ShowBottomUI(bool bShow)
    {
        if (bShow)
        {
        }
        else
        {
            GUIManager.Instance.HideUI<UI_Round_Bottom>();
        }
    }
    #endregion


    #region MOVEBALL
    //-> STOPBALL_EVENT

    private void MOVEBALL_START()
    {
        // Pauses the AutoTee listener for the whole flight; MOVEBALL_END resumes it.
        SetKeypadThreadPause(true);
        ShowStartShotUI(false);

        // Both timers start at their marker values, which MOVEBALL_UPDATE relies on to run each
        // stop handler once.
        BallStopDelayTime = BallStopDelayTimeEdit;
        MoveBallStopUIShowDelayTime = ShotResultUIShowTime_Nice;

        ShotCameraDirection();

        ShowShotInfoUI(true);

        MovingBallFirstCollision = false;
        if (!IsOnGreen(Ball.Instance.Position) && !VSE_Setting.i.bSecretMode)
        {
            GUIManager.Instance.ShowUI<UI_Ball_Cursor>();
        }

        // 공이 멈춘 뒤 드랍 위치를 찾기 위해 샷 궤적을 기록한다.
        lastShotTraj.Clear();
        // The first recorded point is the shot position, so a backward walk of the trajectory ends
        // where the shot began.
        lastShotTraj.Add(PlayerInfo.GetBallPosition(RoundInfo.NowPlayer));


        // bShotTimeSecretMode records whether secret mode was on when this shot started.
        VSE_Setting.i.bShotTimeSecretMode = false;
        if (VSE_Setting.i.bSecretMode == true)
        {
            VSE_Setting.i.bShotTimeSecretMode = true;
        }

        // Hook for derived classes, called last when flight begins.
        ShotTheBall();
    }
    protected virtual void ShotTheBall() { }

    /// <summary>
    /// Each flight frame updates the concede ring, checks for a stop, runs cheer logic and records
    /// the trajectory. On the first frame the ball sleeps or is in water StopMovingBallProcess
    /// runs; the result is then handled once the ball is within 10 of the camera, the 0.5 s stop
    /// delay ran out, or the ball is holed. AfterStopedTheBall runs once, and after the 3 s result
    /// timer the state moves to STOPBALL_EVENT.
    /// </summary>
    private void MOVEBALL_UPDATE()
    {
        Vector3 ballPos = Ball.Instance.Position;
        Vector3 camPos = cameraController.GetPosition();
        Vector3 currenBallVelocity = Ball.Instance.ShotVelocity;
        
        float ballAngle = Vector3.Angle(new Vector3(currenBallVelocity.x, 0, currenBallVelocity.z), new Vector3(0, 0, currenBallVelocity.z));
        if (currenBallVelocity.x < 0)
        {
            ballAngle *= -1;
        }

        // The ring size follows the player's concede value and the 3D distance from the ball to
        // the cup.
        concedeLineController.UpdateConcedeGuide(PlayerInfo.GetConcede(RoundInfo.NowPlayer), (GetNowHolecupPos() - ballPos).magnitude);


        if (Ball.Instance.IsSleeping() || Ball.Instance.bEnterWater)
        {
            // Equality holds only before the first decrement, so this fires on the first stopped
            // frame.
            if (BallStopDelayTime == BallStopDelayTimeEdit)
            {
                StopMovingBallProcess();
            }
            BallStopDelayTime -= Time.deltaTime;


            // 화면에서 너무 멀리 떨어져 있으면, 최하 샷 모습을 조금 더 오래 보게 한다
            if (Vector3.Distance(ballPos, camPos) < 10f || BallStopDelayTime < 0f || Ball.Instance.IsHoleIn() == true)
            {
                // Same marker test as above: AfterStopedTheBall runs on the first frame this
                // branch is reached, before the timer is decremented below 3.
                if (MoveBallStopUIShowDelayTime == ShotResultUIShowTime_Nice)
                {
                    AfterStopedTheBall();
                }

                MoveBallStopUIShowDelayTime -= Time.deltaTime;

                if (MoveBallStopUIShowDelayTime < 0) // 제한 시간 만료 시에만 다음 상태로 넘어간다.
                {
                    // Returning here skips trajectory recording and cheer checks on the final
                    // frame.
                    NextState = "STOPBALL_EVENT";
                    Ball.Instance.CallbackEndShot();
                    return;
                }
            }
        }
        // 칭찬을 위한 루틴
        CheckToPlayCheerSound();

        // One sample per frame, so trajectory density depends on frame rate.
        lastShotTraj.Add(ballPos);

        MovingBallCustom();
    }

    protected virtual void MovingBallCustom() { }

    /// <summary>
    /// Decides whether the camera follows the ball in its cheer style: tee shots need speed above
    /// 40, launch above 6 and side angle below 5; other shots need speed above 30, launch above 12
    /// and side angle below 5.
    /// </summary>
    protected virtual void ShotCameraDirection()
    {
        bool bTeeShotForCheer = false;
        if (HWSensor.Instance.IsTeeshot())
        {
            if (Ball.Instance.GetShotSpeed() > 40 && Ball.Instance.GetShotLaunchAngle() > 6 && Ball.Instance.GetShotSideAngle() < 5)
            {
                bTeeShotForCheer = true;
            }
        }
        else
        {
            if (Ball.Instance.GetShotSpeed() > 30 && Ball.Instance.GetShotLaunchAngle() > 12 && Ball.Instance.GetShotSideAngle() < 5)
            {
                bTeeShotForCheer = true;
            }
        }

        cameraController.StartFollowBall(GetNowHolecupPos(), bTeeShotForCheer);
    }

    /// <summary>
    /// Plays a cheer once per shot when the ball rolls past the cup: within 0.5 of it, having moved
    /// away by more than 0.09 over consecutive growing distances, slower than 3, and not holed.
    /// Example: distances 0.30, 0.35, 0.42 accumulate 0.05 + 0.07 = 0.12, so the cheer plays; a
    /// frame at 0.40 would reset the sum. Shots longer than 3 in total get Cheer_Byebye, shorter
    /// ones Cheer.
    /// </summary>
    protected virtual void CheckToPlayCheerSound()
    {
        float dist = GetDistanceToNowHolecup(Ball.Instance.Position);
        bool closeToHole = (dist < 0.5f);
        bool distFixed = (lastDistanceToHole < dist);
        bool slowed = (Ball.Instance.GetBallSpeed() < 3f);

        // 홀에서 멀어지는 거리 누적
        if (distFixed)
        {
            AccumulateMissLength += (dist - lastDistanceToHole);
        }
        // 리셋
        else
        {
            AccumulateMissLength = 0.0f;
        }

        // 칭찬
        if (!bCheer
            && closeToHole
            && AccumulateMissLength > 0.09f // 굴러간 거리의 합이 이것보다 클때
            && slowed
            && !Ball.Instance.IsHoleIn())
        {
            if (Ball.Instance.TotalDistance > 3f) // 샷한 총거리가 이것보다 클 때
            {
                Singleton<SoundManager>.Instance.Play2DSound(Define.SoundEffect.Cheer_Byebye);
            }
            else // 샷거리가 짧으면 "Cheer" 한다.
            {
                Singleton<SoundManager>.Instance.Play2DSound(Define.SoundEffect.Cheer);
            }
            bCheer = true;
        }

        // Saved after the checks so the next frame compares against this frame.
        lastDistanceToHole = dist;
    }

    /// <summary>
    /// Overridable pause or resume of the AutoTee input thread.
    /// </summary>
    protected virtual void SetKeypadThreadPause(bool bPause)
    {
        AutoTee.PauseListeningThread(bPause);
    }

    /// <summary>
    /// Resumes keypad input, stops the follow camera and hides the score result and shot info UI;
    /// the trail stays on only when pro mode is on.
    /// </summary>
    private void MOVEBALL_END()
    {
        SetKeypadThreadPause(false);
        cameraController.StopFollowBall();

        if (VSE_Setting.i.GetProModeOn() == false)
        {
            ballTailController.SetTrailRendererEnabled(false);
        }

        
        ShowShotResultUI(false);
        ShowShotInfoUI(false);
    }
    #endregion


    #region STOPBALL_EVENT
    // -> SAVESCOREANDETC
    private void STOPBALL_EVENT_START()
    {
        // The base sets bStopBallEvent false, so STOPBALL_EVENT lasts one frame unless an override
        // sets it true.
        StartStopBallEvent();
    }
    private void STOPBALL_EVENT_UPDATE()
    {
        if (OnStopBallEvent() == false)
        {
            // 기본 경로
            NextState = "DECIDECOURSEHOLEPLAYER";
        }
    }
    private void STOPBALL_EVENT_END()
    {
        // Runs after _UPDATE has chosen NextState and before Update copies it into CurrentState,
        // so this assignment wins: whenever STOPBALL_EVENT is left, the next state is
        // SAVESCOREANDETC, whatever STOPBALL_EVENT_UPDATE wrote.
        NextState = "SAVESCOREANDETC";
    }

    /// <summary>
    /// Overridable start of the post-stop event; setting bStopBallEvent true holds the state until
    /// it is cleared.
    /// </summary>
    protected virtual void StartStopBallEvent()
    {
        bStopBallEvent = false;
    }
    private bool OnStopBallEvent()
    {
        return bStopBallEvent;
    }
    #endregion


    /// <summary>
    /// Hook called on the first frame the ball is found stopped or in water, before the stop delay
    /// begins.
    /// </summary>
    protected virtual void StopMovingBallProcess()
    {

    }

    /// <summary>
    /// Scores a finished shot. The count rises by one, CheckOvershot adds a penalty for water or
    /// OB, SetLastBallPosition moves the ball to where the next shot is played and stores its
    /// remaining distance, and CheckHoleEnd reads that distance, so those two must stay in order.
    /// Sounds, effects and result UI come after CheckHoleEnd because they look for the HoleEnd
    /// state it sets.
    /// </summary>
    private void AfterStopedTheBall()
    {
        Vector3 ballPos = Ball.Instance.Position;

        GUIManager.Instance.HideUI<UI_Ball_Cursor>();

        // Outside water, a point beyond the hole's in-bound area counts as OB; that test applies
        // only in local rule mode.
        Define.GroundAttributes fieldType = Ball.Instance.GetFieldTypeAfterStop(ballPos);
        if (fieldType != Define.GroundAttributes.waterhazard)
        {
            if (CheckThisHoleArea(ballPos) == false)
            {
                fieldType = Define.GroundAttributes.outofbound;
            }
        }

        int score = PlayerInfo.GetTheNumberOfShot(RoundInfo.NowPlayer);
        score++;

        // Kept so the Course statistics can tell whether a penalty stroke was added.
        int scoreBeforePenalty = score;
        CheckOvershot(fieldType, ref score);


        SetLastBallPosition(ballPos);
        CheckHoleEnd(ref score, fieldType);

        // Stored after CheckHoleEnd, which may add strokes or set the count to double par.
        PlayerInfo.SetTheNumberOfShot(RoundInfo.NowPlayer, score);

        PlayBallStopSound(fieldType);
        ShowNicePlayEffect();

        ShowShotResultUI(true, fieldType);
        StopTheBall();


        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course)
        {
            bool isOvershot = false;
            if (scoreBeforePenalty != score)
            {
                isOvershot = true;
            }

            // Flags OB and water results for the statistics calls below.
            bool isNoDoubleBogy = false;
            if (fieldType == Define.GroundAttributes.outofbound || fieldType == Define.GroundAttributes.waterhazard)
            {
                isNoDoubleBogy = true;
            }

            switch (HWSensor.Instance.nowClubType)
            {
                case Define.ClubTypeZentetix.Driver:
                    // Passes CurrentHole - 1, so hole 1 is recorded at index 0; drivers also
                    // record moved distance and whether the ball lies on fairway.
                    UserDataModel.courseData.AddShotDriver(
                        RoundInfo.Instance.CurrentHole - 1,
                        isOvershot,
                        isNoDoubleBogy,
                        Ball.Instance.movingDistance,
                        Ball.Instance.GroundAttributes == Define.GroundAttributes.fairway
                    );
                    break;
                case Define.ClubTypeZentetix.Putter:
                    UserDataModel.courseData.AddShotPutting(
                        RoundInfo.Instance.CurrentHole - 1,
                        isOvershot,
                        isNoDoubleBogy,
                        Ball.Instance.GroundAttributes == Define.GroundAttributes.green
                    );
                    break;
                default:

                    UserDataModel.courseData.AddShotOther(
                        RoundInfo.Instance.CurrentHole - 1,
                        isOvershot,
                        isNoDoubleBogy,
                        Ball.Instance.GroundAttributes == Define.GroundAttributes.green
                    );
                    break;
            }
        }


        
        // score 계산이 끝난 시점임.
        if (PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.HoleEnd)
        {
           
            // Once this player's hole is over, GameSystem's saved data is cleared.
            Singleton<GameSystem>.Instance.ClearSavedData();
        }

        
    }

    protected virtual void StopTheBall()
    {
    }

    /// <summary>
    /// Adds one penalty stroke for water hazard or OB; example: a third stroke into water is
    /// counted as 4.
    /// </summary>
    protected virtual void CheckOvershot(Define.GroundAttributes attribute, ref int shotCount)
    {
        if (attribute == Define.GroundAttributes.waterhazard || attribute == Define.GroundAttributes.outofbound)
        {
            shotCount++;
        }
    }

    // 주로 벙커에서 샷을 하는 경우 처리하는 함수
    protected virtual Vector3 GetShotBallPosition(int playerIdx)
    {
        // The base returns the stored ball position; READYTOSHOT_START places the ball wherever
        // this returns.
        return PlayerInfo.GetBallPosition(playerIdx);
    }

    /// <summary>
    /// Decides where the next shot is played from and stores it with the horizontal distance to the
    /// cup (0 when holed). OB replays from the shot position; bunker, hazard, water, penalty area,
    /// concrete and bridge take a relief spot from FindValidDropPos; green or apron get relief only
    /// when the line to the cup leaves the green; road and other ground keep the stop position.
    /// </summary>
    protected virtual void SetLastBallPosition(Vector3 ballPos)
    {
        Define.GroundAttributes fieldType = Ball.Instance.GetFieldTypeAfterStop(ballPos);

        if (fieldType != Define.GroundAttributes.waterhazard)                                    //공이 WATER가 아닐 때
        {
            if (CheckThisHoleArea(ballPos) == false) //홀 구역을 벗어나면 OB
            {
                fieldType = Define.GroundAttributes.outofbound;
            }
        }

        switch (fieldType)
        {
            case Define.GroundAttributes.outofbound:
                {
                    ballPos = PlayerInfo.GetStartShotPosition(RoundInfo.NowPlayer); // 친 위치에서 다시 샷
                }
                break;
            case Define.GroundAttributes.bunker: // 샷 궤적에서 드랍할 수 있는 위치를 찾는다.
            case Define.GroundAttributes.Hazard:
            case Define.GroundAttributes.waterhazard:
            case Define.GroundAttributes.PENALTYAREA:
            case Define.GroundAttributes.concrete:
            case Define.GroundAttributes.BRIDGE:
                {
                    ballPos = FindValidDropPos(fieldType, ballPos);
                }
                break;
            case Define.GroundAttributes.road:
                break;
            case Define.GroundAttributes.green:
            case Define.GroundAttributes.apron:
                if (IsOnSideGreen(ballPos))
                {
                    ballPos = FindValidDropPos(fieldType, ballPos);
                }
                break;
        }

        PlayerInfo.SetBallPosition(RoundInfo.NowPlayer, ballPos); 
        float remainDistance = GetDistanceToNowHolecup(ballPos);
        if (Ball.Instance.IsHoleIn() == true)
        {
            remainDistance = 0;
        }
        PlayerInfo.SetRemainDistance(RoundInfo.NowPlayer, remainDistance);
    }

    /// <summary>
    /// Applies pickup rules and decides whether the hole is over. On the green with a clear line, 1
    /// stroke is added within 5 and 2 beyond, capped at double par; off the green, 1 is added
    /// within 5 and 2 within 20; any of these ends the hole. Otherwise a ball within concede gets
    /// 1, and a count within one of double par or above is set to double par. Example: par 4, count
    /// 3, on green 8 away gives 5 and ends the hole.
    /// </summary>
    protected virtual void CheckHoleEnd(ref int shotCount, Define.GroundAttributes attribute)
    {
        bool isHoleIn = Ball.Instance.IsHoleIn();
        int doubleParNum = CCInfo.holeData[RoundInfo.CurrentHole].Par * 2;
        float concede = PlayerInfo.GetConcede(RoundInfo.NowPlayer);
        // Remaining distance converted by UtilUnit.GetRangeUI, so the 5 and 20 thresholds and the
        // concede comparison below are in those units.
        float distBallToHoleCup = UtilUnit.GetRangeUI(PlayerInfo.GetRemainDistance(RoundInfo.NowPlayer)); //홀컵과 공사이 거리
        bool isMaxScore = false;


        Debug.LogWarning("Sam CheckHoleEnd bHoleIn = " + isHoleIn + " doubleParNum = " + doubleParNum + " concede = " + concede + " distBallToHoleCup = " + distBallToHoleCup + " attribute = " + attribute);
        if (isHoleIn == false)
        {
            bool isOnSideGreen = IsOnSideGreen(Ball.Instance.Position);
            // Green here is the lie after the stop; a green lie whose line to the cup crosses
            // other ground falls to the final else branch.
            if (attribute == Define.GroundAttributes.green && isOnSideGreen == false)
            {
                if (distBallToHoleCup <= 5)
                {
                    shotCount++;
                    isMaxScore = true;
                }
                else if (distBallToHoleCup > 5)
                {
                    shotCount++;
                    shotCount++;
                    isMaxScore = true;
                }
                // Example: par 3 gives 6; a count of 5 plus 2 strokes becomes 7 and is cut back to
                // 6.
                if (shotCount > doubleParNum)
                {
                    shotCount = doubleParNum;
                }
            }
            else if (attribute != Define.GroundAttributes.green && distBallToHoleCup <= 5)
            {
                // Off the green within 5: one stroke is added and the hole ends.
                shotCount++;
                isMaxScore = true;
            }
            else if (attribute != Define.GroundAttributes.green && distBallToHoleCup > 5 && distBallToHoleCup <= 20)
            {
                shotCount++;
                shotCount++;
                isMaxScore = true;
            }
            else
            {
                // Reached for green lies without a clear line and for any ball farther than 20 off
                // the green.
                isMaxScore = false;
                if (distBallToHoleCup <= concede)
                {
                    shotCount++;
                }
                else
                {
                    // Example: par 4, double par 8; a count of 7 becomes 8, which ends the hole
                    // below.
                    if ((shotCount + 1) >= doubleParNum)
                        shotCount = doubleParNum;
                }
            }
        }

        // The hole ends when the ball is within concede, the count reached double par, the ball is
        // holed, or a pickup stroke was added above.
        if (distBallToHoleCup <= concede || shotCount >= doubleParNum || isHoleIn == true || isMaxScore == true)
        {
            Debug.LogWarning("Sam CheckHoleEnd HoleEnd ");
            PlayerInfo.SetState(RoundInfo.NowPlayer, Define.PlayerState.HoleEnd);  //종료 상태 저장
        }
        else
        {
            Debug.LogWarning("Sam CheckHoleEnd NOT HoleEnd ");
            // After OB the state is left as it was, so a tee shot that goes OB is replayed as a
            // tee shot; any other unfinished result becomes SecondShot.
            if (attribute != Define.GroundAttributes.outofbound)
            {
                PlayerInfo.SetState(RoundInfo.NowPlayer, Define.PlayerState.SecondShot);
            }
        }
    }

    /// <summary>
    /// With bShow true, a finished hole shows the score name and announces par or better, and an
    /// unfinished hole shows the OB or water panel when that was the result. With bShow false only
    /// the score UI is hidden.
    /// </summary>
    protected virtual void ShowShotResultUI(bool bShow, Define.GroundAttributes attribute = Define.GroundAttributes.fairway)
    {
        if (bShow)
        {
            if (PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.HoleEnd)
            {
                
                int park = CCInfo.holeData[RoundInfo.CurrentHole].Par;
                // Uses the final count that AfterStopedTheBall stored before this call.
                Define.ScoreType scoreTerm = GetScoreTerm(PlayerInfo.GetTheNumberOfShot(RoundInfo.NowPlayer), park);

                GUIManager.Instance.GetUI<UI_Result_Score>().SetScore(scoreTerm); //holeinone albatross eagle birdie par 텍스트
                GUIManager.Instance.ShowUI<UI_Result_Score>();
                

                switch (scoreTerm)
                {
                    case Define.ScoreType.HoleInOne : PlayAutoTTS("Nice Hole In One", 1); break;
                    case Define.ScoreType.Albatross : PlayAutoTTS("Nice Albatross", 1); break;
                    case Define.ScoreType.Eagle : PlayAutoTTS("Nice Eagle", 1); break;
                    case Define.ScoreType.Birdie : PlayAutoTTS("Nice Birdie", 1); break;
                    case Define.ScoreType.Par : PlayAutoTTS("Nice Pah", 1); break;

                }
                

            }
            else if (attribute == Define.GroundAttributes.waterhazard || attribute == Define.GroundAttributes.outofbound)
            {
                // 웅덩이 및 오비 UI
                ShowWrongShotUI(attribute);
            }
        }
        else
        {
            GUIManager.Instance.HideUI<UI_Result_Score>();
        }
    }

    // 웅덩이 및 오비 UI
    private void ShowWrongShotUI(Define.GroundAttributes attribute)
    {
        // Sets the message for OB or water, then shows the shared shot result panel.
        if (attribute == Define.GroundAttributes.outofbound)
        {
            GUIManager.Instance.GetUI<UI_Shot_Result>().OB();
        }
        else if (attribute == Define.GroundAttributes.waterhazard)
        {
            GUIManager.Instance.GetUI<UI_Shot_Result>().WaterHazard();
        }
        

        GUIManager.Instance.ShowUI<UI_Shot_Result>();
    }

    #region ENDING
    // 게임 종료시 스코어 보여주기
    private void ENDING_START()
    {
        // Marks the round ended so isRoundEnd reports true, then shows the final scorecard.
        _bEndRound = true;
        ShowPlayerListUI(false);
        ShowFinalScorecard();
        changeScreenController.Hide();

        EndingProcess();
    }
    /// <summary>
    /// Hook called last in ENDING_START.
    /// </summary>
    protected virtual void EndingProcess() { }

    private void ENDING_UPDATE()
    {
    }

    private void ENDING_END()
    {
    }
    #endregion

    /// <summary>
    /// Set false by LoadSceneData and true by ENDING_START.
    /// </summary>
    private bool _bEndRound = false;
    public bool bEndRound
    {
        get { return _bEndRound; }
        set { _bEndRound = value; }
    }

    #region Static Line
    /// <summary>
    /// Static check usable without a reference; false when no Stroke instance exists.
    /// </summary>
    public static bool isRoundEnd()
    {
        if (null == instance)
        {
            return false;
        }

        if (instance.bEndRound == true)
        {
            return true;
        }
        return false;
    }


    #endregion

    /// <summary>
    /// Leaves the round for another course: tells the server the game ended, runs the shutdown
    /// hook, quits the sensor, then unloads 2.Strokes and the given course scene.
    /// </summary>
    public void ChangeGame(string CCName)
    {
        if (null != ClientNetwork.Instance)
        {
            ClientNetwork.Instance.Send_GameEnd();
        }

        ExitGameProcess();

        HWSensor.QuitSensor();
        SceneManager.UnloadSceneAsync("2.Strokes");
        SceneManager.UnloadSceneAsync(CCName);
    }
    /// <summary>
    /// Exit runs behind the screen transition: if it is not showing, it is shown with ExitGameFunc
    /// as its completion callback; if it is already up, exit happens at once.
    /// </summary>
    public void ExitGame()
    {
        if (changeScreenController.IsShow() == false)
        {
            changeScreenController.Show(ExitGameFunc);
        }
        else
        {
            ExitGameFunc();
        }
    }

    /// <summary>
    /// Loads 3.GUI in single mode, which replaces the loaded scenes, then notifies the server and
    /// shuts down sound and sensor.
    /// </summary>
    private void ExitGameFunc()
    {
        TAssetBundle.TAssetBundles.LoadSceneAsync(AssetBundleInfo.i.GetSceneAssetRef("3.GUI"), LoadSceneMode.Single);

        if (null != ClientNetwork.Instance)
        {
            ClientNetwork.Instance.Send_GameEnd();
        }

        ExitGameProcess();
        UiSensorSleep.i.Hide();
        HWSensor.QuitSensor();
    }

    /// <summary>
    /// The base stops background music and the sensor; ChangeGame and ExitGameFunc both call it.
    /// </summary>
    protected virtual void ExitGameProcess()
    {
        Singleton<SoundManager>.Instance.StopBackgroundMusic();
        HWSensor.StopSensor();
    }


    #region SCORE

    /// <summary>
    /// Distance on the horizontal plane; heights are zeroed first.
    /// </summary>
    private float GetDistance(Vector3 vP1, Vector3 vP2)
    {
        Vector3 pos1 = vP1;
        Vector3 pos2 = vP2;

        pos1.y = 0;
        pos2.y = 0;

        return Vector3.Distance(pos1, pos2);
    }
    #endregion
    #region PREVIEW
    private void PREVIEW_START()
    {
    }

    private void PREVIEW_UPDATE()
    {
        // PREVIEW does nothing in the base and sends play straight back to DECIDECOURSEHOLEPLAYER,
        // which then picks the first player on the new hole.
        NextState = "DECIDECOURSEHOLEPLAYER";

    }

    private void PREVIEW_END()
    {

    }
    #endregion


    #region SAVESCOREANDETC
    // 남은 플레이어들을 홀 종료 처리하고 다음 홀로 넘어간다.
    private void GoToNextHole()
    {
        // Skips the current hole: every player who has not finished gets double par and HoleEnd,
        // the ball is put at the cup, and SAVESCOREANDETC saves and shows scores. Example: on a
        // par 4, two players still playing both get 8.
        int doubleParNum = CCInfo.holeData[RoundInfo.CurrentHole].Par * 2;
        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            if (PlayerInfo.GetState(i) != Define.PlayerState.HoleEnd)
            {
                PlayerInfo.SetTheNumberOfShot(i, doubleParNum);
                PlayerInfo.SetState(i, Define.PlayerState.HoleEnd);
            }
        }
        Ball.Instance.Position = GetNowHolecupPos();
        NextState = "SAVESCOREANDETC";

        if (null != ClientNetwork.Instance)
        {
            ClientNetwork.Instance.Send_HeleNoUpdated();
        }
    }

    /// <summary>
    /// If every player has finished, scores are written and the scorecard is held open for
    /// ScoreShowDelayTimeEdit (5 s); otherwise the update moves on at once. Player data is saved
    /// each time, round data only in Course mode.
    /// </summary>
    private void SAVESCOREANDETC_START()
    {
        ShowShotResultUI(false);
        if (IsAllPlayerHoleEnd() == true)
        {
            SetScores();
            OpenScorecard(true);
            ScoreShowDelayTime = ScoreShowDelayTimeEdit;
        }
        else
        {
            ScoreShowDelayTime = 0f;
        }

        if (NewUIModeSelect.I.mode == NewUIModeSelect.MODE.Course)
        {
            RoundInfo.SaveToXML();
        }

        PlayerInfo.SaveToXML();
    }

    void DelayedShowScoreCard()
    {
        SetScores();
        OpenScorecard(true);
        ScoreShowDelayTime = ScoreShowDelayTimeEdit;
    }

    IEnumerator WaitAndVidRecShow(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.gameObject.GetComponent<SwingMovie>().VidRec_Show();

    }


    // STATE가 SAVESCOREANDETC 에서 Update 될 때 실행 
    private void SAVESCOREANDETC_UPDATE()
    {

        // After the delay the change-screen transition starts and the scorecard closes; when the
        // transition reports complete, play returns to DECIDECOURSEHOLEPLAYER.
        ScoreShowDelayTime -= Time.deltaTime;
        if (ScoreShowDelayTime < 0)
        {
            // IsShow keeps the transition from being restarted on later frames.
            if (changeScreenController.IsShow() == false)
            {
                changeScreenController.Show();
                if (IsAllPlayerHoleEnd() == true)
                {
                    OpenScorecard(false);
                }
            }

            if (changeScreenController.IsShowComplete() == true)
            {
                NextState = "DECIDECOURSEHOLEPLAYER";
                ShowStartShotUI(false);
            }
        }
    }

    private void SAVESCOREANDETC_END()
    {
    }
    #endregion

    #region DECIDECOURSEHOLEPLAYER
    private void DECIDECOURSEHOLEPLAYER_START()
    {
    }
    /// <summary>
    /// Decides on its first frame: a new hole re-initialises players and goes through PREVIEW, the
    /// last hole goes to ENDING, and otherwise the chosen player moves to READYTOSHOT.
    /// </summary>
    private void DECIDECOURSEHOLEPLAYER_UPDATE()
    {
        Stroke.HoleState state = DecidePlayerHoleCourse(RoundInfo.CurrentHole);
        if (state == Stroke.HoleState.CHANGEHOLE)
        {
            
            // RoundInfo.CurrentHole was already advanced by DecidePlayerHoleCourse.
            InitRoundInfoAndPlayerInfoPerHole(RoundInfo.CurrentHole);
            NextState = "PREVIEW";
            if (null != UiShotInfo.i)
            {
                UiShotInfo.i.Init();
            }
        }
        else if (state == Stroke.HoleState.ENDROUND)
        {
            NextState = "ENDING";
        }
        else if (state == Stroke.HoleState.GOGOSSING)
        {
            NextState = "READYTOSHOT";
        }
    }

    private void DECIDECOURSEHOLEPLAYER_END()
    {
    }
    #endregion

    /// <summary>
    /// Maps idx modulo 8 to one of eight headings: 0, 90, 180 and 270 first, then the diagonals 45,
    /// 135, 225 and 315. A negative idx gives a negative remainder and falls through to 0.
    /// </summary>
    private float GetRandomAngle(int idx)
    {
        idx %= 8;
        switch (idx)
        {
            case 0: return 0.0f;
            case 1: return 90.0f;
            case 2: return 180.0f;
            case 3: return 270.0f;
            case 4: return 45.0f;
            case 5: return 135.0f;
            case 6: return 225;
            case 7: return 315;
        }
        return 0.0f;
    }

    /// <summary>
    /// Searches for a green spot at the given radius around the cup, shrinking the radius by one
    /// after each round of eight headings, each jittered by ±5° around one random direction. A spot
    /// must be green, have a clear green line to the cup and have ground found under it. Example:
    /// distance 5 tries radii 5, 4, 3, 2 and 1. If all fail, the cup position raised by 1 is
    /// returned.
    /// </summary>
    protected Vector3 GetRandomPositonOnGreen(Vector3 holePosition, float distance)
    {
        // The raise by 1 also applies to the fallback value returned at the end.
        holePosition.y += 1;
        Vector3 v2 = Vector3.zero;
        for (; distance > 0; distance--)
        {
            int c = 0;
            Vector3 vDir2Target2;
            vDir2Target2 = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
            vDir2Target2.Normalize();

            for (; c < 8; c++)
            {
                Vector3 vOffsetDir = Quaternion.AngleAxis(Random.Range(GetRandomAngle(c) - 5f, GetRandomAngle(c) + 5f), Vector3.up) * vDir2Target2 * distance;
                v2 = holePosition + vOffsetDir;

                if ((Ball.Instance.GetFieldType(v2) == Define.GroundAttributes.green) && (IsOnSideGreen(v2) == false))
                {
                    Vector3 checkGroundPos = Vector3.zero;
                    if (Ball.Instance.TryGetGroundPosition(v2, ref checkGroundPos, 10) == true)
                    {
                        return checkGroundPos;
                    }
                }
            }

            // 찾지 못했다면 조금 더 짧은 거리로 다시 시도한다.
        }

        return holePosition;
    }

    // Holecup 위치를 기준으로 ap 또는 ip 방향에서 약간 틀어진 지점을 찾는다.
    protected Vector3 GetRandomPositonForApproach(Vector3 holePosition)
    {
        // Finds a lie near the cup's approach line: a random AP when any exist, else the last IP
        // when there are two or more IPs, else the white tee's direction at a random 20–40
        // distance. Up to ten tries rotate that direction by a random angle whose half-width grows
        // by 10° per try (3, 13, 23 … 93) and accept fairway, heavy rough or SCREENOUTLINE where
        // ground is found.
        holePosition.y += 1;

        Vector3 vTargetPos = Vector3.zero;
        Vector3 vIPDir = Vector3.zero;
        float fDistanceToIP = 0;
        float randomAngleDeltaMax = 3f;

        // ap가 존재할 때는 ap 지점을 사용
        if (CurrentAPList.Count > 0)
        {
            vTargetPos = CurrentAPList[Random.Range(0, CurrentAPList.Count)];    // 랜덤 위치 선정
            vIPDir = vTargetPos - holePosition;
            fDistanceToIP = Vector3.Distance(vTargetPos, holePosition);
        }
        // ap가 존재하지 않을 때는 마지막 IP를 사용
        else if (CurrentHoleIPArray.Count >= 2)
        {
            // With a single IP the only entry may be the cup itself, so at least two are required
            // here.
            vTargetPos = CurrentHoleIPArray[CurrentHoleIPArray.Count - 1];
            vIPDir = vTargetPos - holePosition;
            fDistanceToIP = Vector3.Distance(vTargetPos, holePosition);
        }
        else
        {
            vIPDir = GetNowTeePosition(Define.TeeType.WHITE) - holePosition; // 방향만을 체크하기 때문에 어느 티든 상관없다.
            vTargetPos = holePosition + vIPDir;
            // No marker to measure from, so the distance from the cup is random.
            fDistanceToIP = Random.Range(20f, 40f);
        }

        vIPDir.y = 0;

        vIPDir.Normalize();

        for (int c = 0; c < 10; c++)
        {
            Vector3 vCheckDir = Quaternion.AngleAxis(Random.Range(-randomAngleDeltaMax, randomAngleDeltaMax), Vector3.up) * vIPDir;
            vCheckDir *= fDistanceToIP;
            Vector3 vCheckPos = holePosition + vCheckDir;

            Define.GroundAttributes targetGroundAttribute = Ball.Instance.GetFieldType(vCheckPos);
            if (targetGroundAttribute == Define.GroundAttributes.fairway ||
                targetGroundAttribute == Define.GroundAttributes.heavyrough ||
                targetGroundAttribute == Define.GroundAttributes.SCREENOUTLINE)
            {
                Vector3 checkGroundPos = Vector3.zero;
                if (Ball.Instance.TryGetGroundPosition(vCheckPos, ref checkGroundPos, 10) == true)
                {
                    return checkGroundPos;
                }
            }

            if (randomAngleDeltaMax <= 0)
            {
                // 양의 방향으로 조금 더 틀어진 곳을 체크한다.
                randomAngleDeltaMax = Mathf.Abs(randomAngleDeltaMax) + 10f;
            }
            else
            {
                // 음의 방향으로 조금 더 틀어진 곳을 체크한다.
                randomAngleDeltaMax = (randomAngleDeltaMax + 10f) * -1f;
            }

        }

        Debug.LogError("Something is wrong.");
        // Reached after ten failures; vTargetPos is the chosen AP, IP or tee point.
        return vTargetPos;
    }

    /// <summary>
    /// Per-hole setup used when the round starts and whenever the hole changes: places the flag,
    /// loads IP and AP lists and par, then either resets players to their tees or, after an admin
    /// task, keeps positions loaded from XML. The admin task is cleared so only the first hole
    /// after it uses the XML path.
    /// </summary>
    protected virtual void InitRoundInfoAndPlayerInfoPerHole(int tHoleNumber)
    {
        int curHole = tHoleNumber;
        // Flag 보이기
        flagController.SetPosition(GetNowHolecupPos());
        flagController.Show();


        // Must run before anything that calls GetIPPosition or SearchIPPosionByDistance, which
        // index this list.
        CurrentHoleIPArray = GetIP(curHole);

        CurrentAPList = GetAP(curHole);

        CurrentHolePar = CCInfo.holeData[tHoleNumber].Par;

        if (AdminFeatureManager.adminTask == AdminFeatureManager.ADMIN_TASK.NONE)
        {
            InitPlayerData();
        }
        else
        {
            LoadPlayerDataFromXML();
        }

        if (AdminFeatureManager.adminTask != AdminFeatureManager.ADMIN_TASK.NONE)
        {
            AdminFeatureManager.adminTask = AdminFeatureManager.ADMIN_TASK.NONE;
        }
    }

    /// <summary>
    /// True when every player is in HoleEnd; with zero players it is also true.
    /// </summary>
    private bool IsAllPlayerHoleEnd()
    {
        bool result = false;

        int count = 0;
        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            if (PlayerInfo.GetState(i) == Define.PlayerState.HoleEnd)
            {
                count++;
            }
        }

        if (RoundInfo.TheNumberOfPlayer == count)
        {
            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Returns GOGOSSING with RoundInfo.NowPlayer set when someone still has to play. When
    /// DecidePlayer reports -1, the entry after holeNumber in RoundInfo.HoleInfo becomes
    /// CurrentHole; if holeNumber is the last entry or absent, the round ends. Example: HoleInfo 10
    /// to 18 then 1 to 9 moves from 18 to 1.
    /// </summary>
    private HoleState DecidePlayerHoleCourse(int holeNumber)
    {
        int result = DecidePlayer(holeNumber);
        
        // 모든 플레이어가 홀을 마쳤다면 다음 홀로 변경 또는 라운드 종료
        if (result == -1)
        {
            bool bEndRound = true;
            for (int i = 0, count = RoundInfo.HoleInfo.Count; i < count; i++)
            {
                if (RoundInfo.HoleInfo[i] == holeNumber)
                {
                    if ((i + 1) >= count)
                        break;
                    holeNumber = RoundInfo.HoleInfo[i + 1];
                    bEndRound = false;

                    break;
                }

                
            }
            if (true == bEndRound)
            {
                return HoleState.ENDROUND;
            }

            // CurrentHole changes here, before DECIDECOURSEHOLEPLAYER_UPDATE re-initialises
            // players for it.
            RoundInfo.CurrentHole = holeNumber;
            return HoleState.CHANGEHOLE;
        }

        RoundInfo.NowPlayer = result;

        return HoleState.GOGOSSING;
    }


    /// <summary>
    /// 홀의 위치에서 가장 멀리 있으면서 진행 플레이어인 사람을 찾는 함수
    /// </summary>
    protected virtual int DecidePlayer(int holeNumber)
    {
        // Picks who plays next by pairwise comparison against a running choice: a finished player
        // is replaced by the next one compared, paused players lose to unpaused ones, a ball that
        // cannot be putted beats one that can, the farther ball beats the nearer, and equal
        // distances go to fewer shots and then to CompareScore. Returns -1 when all have finished.
        Vector3 holePos = GetNowHolecupPos();
    
        int idxFinishedPlaer = 0;
        int idxPausePlayer = 0;

        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            if (PlayerInfo.GetState(i) == Define.PlayerState.HoleEnd)
            {
                idxFinishedPlaer++;

            }
            else if (PlayerInfo.IsPause(i))
            {
                idxPausePlayer++;
            }
        }


        // 모든 플레이어가 홀을 마쳤다면 -1을 반환한다.
        if (idxFinishedPlaer == RoundInfo.TheNumberOfPlayer)
        {

            return -1;
        }

        // 모든 플레이어 순회
        int longestPlayer = 1;
        

        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            if (longestPlayer != i)
            {
                // end 라면 Pass
                if (PlayerInfo.GetState(longestPlayer) == Define.PlayerState.HoleEnd)
                {
                    // A finished incumbent is replaced by whoever comes next, finished or not.
                    longestPlayer = i;
                    continue;
                }

                // end가 아니라면 비교
                if (PlayerInfo.GetState(i) != Define.PlayerState.HoleEnd)
                {
                    // pause 상태
                    if (PlayerInfo.IsPause(longestPlayer))
                    {
                        longestPlayer = i;
                        continue;
                    }
                    if (PlayerInfo.IsPause(i))
                    {
                        continue;
                    }
                    // putting 판정 - 그린 밖의 플레이어가 먼저 친다.
                    bool b1 = Ball.Instance.IsAbleToUsePutter(PlayerInfo.GetBallPosition(longestPlayer));

                    bool b2 = Ball.Instance.IsAbleToUsePutter(PlayerInfo.GetBallPosition(i));
                    // A ball that cannot be putted is played before one that can.
                    if (!b1 && b2)
                    {
                        continue;
                    }
                    if (b1 && !b2)
                    {
                        longestPlayer = i;
                        continue;
                    }

                    Vector3 v1, v2;
                    v1 = PlayerInfo.GetBallPosition(longestPlayer);
                    v2 = PlayerInfo.GetBallPosition(i);

                    
                    // Distances are truncated to tenths before comparing; 12.34 and 12.38 both
                    // become 123 and count as a tie.
                    int d1 = (int)(Vector3.Distance(holePos, v1) * 10.0f);
                    int d2 = (int)(Vector3.Distance(holePos, v2) * 10.0f);

                    if (d1 <= d2)
                    {
                        if (d1 < d2)
                        {
                            longestPlayer = i; // 홀에서 더 먼 플레이어
                        }
                        else // 거리가 같다.
                        {
                            int numShot1 = PlayerInfo.GetTheNumberOfShot(longestPlayer);
                            int numShot2 = PlayerInfo.GetTheNumberOfShot(i);

                            if (numShot1 >= numShot2)
                            {
                                if (numShot1 > numShot2)
                                {
                                    longestPlayer = i;
                                }
                                else // 샷 수가 같으면 이전 홀들의 스코어로 비교한다.
                                {
                                    // Equal shots fall back to earlier holes' scores, starting
                                    // from the previous hole.
                                    longestPlayer = CompareScore(longestPlayer, i, holeNumber - 1);
                                }

                            }
                        }
                    }
                }
            }
        }

        return longestPlayer;
    }


    /// <summary>
    /// Returns 1 when score is higher, -1 when lower and 0 when equal. CompareScore and the
    /// scorecard's best-score check both use it, so an override changes both.
    /// </summary>
    protected virtual int IsBetterScore(int score, int controlScore)
    {
        if (score > controlScore)
        {

            return 1;

        }
        else if (score < controlScore)
        {

            return -1;
        }
        return 0;
    }

    // 이전 홀부터 거꾸로 스코어를 비교하여 순서를 정한다. 모두 같으면 번호가 작은 플레이어.
    protected int CompareScore(int player1, int player2, int holeNumber)
    {
        // Walks hole numbers from holeNumber down to 1 and, with the base IsBetterScore, returns
        // the player whose stored score is higher on the first hole where they differ; if all are
        // equal, or holeNumber starts at 0 or below, the lower player number wins. Example: scores
        // 4 and 4 on hole 2, then 5 and 3 on hole 1, return player1.
        while (true)
        {
            if (holeNumber <= 0)
            {

                if (player1 < player2)
                {
                    return player1;
                }
                else
                {
                    return player2;
                }

            }

            int score1 = PlayerInfo.GetScore(player1, holeNumber);
            int score2 = PlayerInfo.GetScore(player2, holeNumber);

            int temp = IsBetterScore(score1, score2);
            if (temp == 1)
            {
                return player1;
            }
            else if (temp == -1)
            {
                return player2;
            }

            holeNumber--;
        }
    }
    /// <summary>
    /// Drives the state machine once per frame: _START runs on the first frame in a state, then
    /// _UPDATE; if NextState differs, _END runs and CurrentState switches, so the next state's
    /// _START comes on the following frame. NextState changes made during _END still take effect
    /// because the copy happens after it.
    /// </summary>
    protected void Update()
    {
        if (PreState != CurrentState && StateFunctions.ContainsKey(CurrentState + "_START"))
            StateFunctions[CurrentState + "_START"]();

        if (StateFunctions.ContainsKey(CurrentState + "_UPDATE"))
            StateFunctions[CurrentState + "_UPDATE"]();

        PreState = CurrentState;

        if (CurrentState != NextState)
        {
            if (StateFunctions.ContainsKey(CurrentState + "_END"))
                StateFunctions[CurrentState + "_END"]();

            CurrentState = NextState;
        }
        // Keyboard input is read after the state step, so it sees any state just switched to.
        ProcessKeyDown();
    }
    /// <summary>
    /// Clears the static pointer so isRoundEnd reports false, destroys the ball and removes AutoTee
    /// callbacks.
    /// </summary>
    protected virtual void OnDestroy()
    {
        instance = null;
        Ball.DestroyBall();
        AutoTee.ClearAllCallback();
    }

    #region OVERRIDE FUNCTIONS

    // Stroke
    protected virtual GameObject GetBall()
    {
        // Reuses a Ball already in the scene; otherwise takes the tee-shot ball asset in
        // CourseTeeShot mode and the normal one in others.
        Ball ball = GameObject.FindObjectOfType<Ball>();
        if (ball != null)
        {
            return ball.gameObject;
        }
        else
        {
            GameObject ballObj = null;
            if (RoundInfo.Instance.GameMode == Define.GameMode.CourseTeeShot)
            {
                ballObj = AssetBundleInfo.i.GetGameObject("Ball_TeeShot");
            }
            else
            {
                ballObj = AssetBundleInfo.i.GetGameObject("Ball");
            }
            return ballObj;
        }
    }


    // Stroke
    protected GameObject GetHolecup(int holeIdx)
    {
        // Cup markers are found by the scene path marks/hole_N/hole_cup; null when absent.
        return GameObject.Find("marks/hole_" + holeIdx + "/hole_cup");
    }

    /// <summary>
    /// Reads the cache filled in LoadGameObjects; a missing hole logs an error and yields
    /// Vector3.zero, which then feeds every distance computed from it.
    /// </summary>
    protected virtual Vector3 GetHolecupPos(int holeIdx)
    {
        if (HolecupPos.ContainsKey(holeIdx))
        {
            return HolecupPos[holeIdx];
        }
        Debug.LogError("something is wrong : No Holecup // " + holeIdx);
        return Vector3.zero;
    }
    protected virtual Vector3 GetNowHolecupPos()
    {
        return GetHolecupPos(RoundInfo.CurrentHole);
    }

    protected virtual float GetDistanceToNowHolecup(Vector3 pos) //현재 홀컵까지의 수평 거리 반환
    {
        Vector3 holePos = GetNowHolecupPos();
        Vector3 tgtPos = pos;
        // Heights are dropped, so a cup 2 above a ball 10 away horizontally still reads 10.
        holePos.y = 0;
        tgtPos.y = 0;
        return (holePos - tgtPos).magnitude;
    }

    /// <summary>
    /// Positive when the cup is above pos.
    /// </summary>
    protected float GetHeightToNowHolecup(Vector3 pos)
    {
        Vector3 holePos = GetNowHolecupPos();
        Vector3 tgtPos = pos;
        float hDiff = holePos.y - tgtPos.y;
        return hDiff;
    }


    // CCName 은 고려하지 않는다.
    protected virtual Vector3 GetIPPosition()
    {
        // Chooses the default aim. From within 1 of the player's tee it aims by tee colour: 150
        // for RED except on par 3, 200 for WHITE, 220 for BLUE or BLACK. Otherwise a cup within
        // 220 is the target; farther away, the IP whose distance from the ball is closest to 150
        // among those nearer the cup than the ball wins, with the cup as fallback.
        Vector3 ballPos = PlayerInfo.GetBallPosition(RoundInfo.NowPlayer);
        Vector3 holePos = GetNowHolecupPos();
        Define.TeeType teeType = PlayerInfo.GetTeeType(RoundInfo.NowPlayer);
        Vector3 teePos = GetNowTeePosition(teeType);
        // Tee height is set to the ball's so the 1-unit tee test ignores height difference.
        teePos.y = ballPos.y;

        int par = CurrentHolePar;

        Vector3 bestIP = Vector3.zero;
        float bestAccuracy = 0f;
        Vector3 ipData = ballPos - teePos;



        // 티샷일 때는 티 종류에 따른 기본 샷거리로 IP를 찾는다.
        if (par != 3 && teeType == Define.TeeType.RED && ipData.magnitude < 1f)
        {
            return SearchIPPosionByDistance(ballPos, 150);
        }

        if (teeType == Define.TeeType.WHITE && ipData.magnitude < 1f)
        {
            return SearchIPPosionByDistance(ballPos, 200);
        }

        if (teeType == Define.TeeType.BLUE || teeType == Define.TeeType.BLACK)
        {
            if (ipData.magnitude < 1f)
            {
                return SearchIPPosionByDistance(ballPos, 220);
            }
        }

        // From here distances are 3D, from the ball to the cup.
        ipData = holePos - ballPos;

        // 220 보다 가까우면 홀 위치를 IP로 지정
        if (ipData.magnitude <= 220)
        {
            bestIP = holePos;

        }
        else
        {
            // 10000 marks that nothing was chosen; it survives only if no IP is nearer the cup
            // than the ball.
            bestAccuracy = 10000f;
            float accuracy;
            // 공에서 150 거리에 가장 가까운, 홀 쪽으로 나아가는 IP를 찾는다.
            foreach (Vector3 ip in CurrentHoleIPArray)
            {
                Vector3 ipDataHole = holePos - ballPos;
                Vector3 holeDataIp = holePos - ip;
                Vector3 ipDataBall = ip - ballPos;
                // Example: IPs 140 and 250 from the ball score 10 and 100; the first wins if it is
                // nearer the cup than the ball.
                accuracy = Mathf.Abs(ipDataBall.magnitude - 150);
                if (accuracy < bestAccuracy && ipDataHole.magnitude > holeDataIp.magnitude)
                {
                    bestAccuracy = accuracy;
                    bestIP = ip;
                }
            }
        }

        if (bestAccuracy == 10000f)
        {
            bestIP = holePos;
        }       

        return bestIP;
    }


    //  Stroke
    protected virtual void ShowPlayerListUI(bool bShow)
    {
        // Shows and refreshes the player list, or hides it.
        if (bShow)
        {
            GUIManager.Instance.ShowUI<UI_PlayerInfo>();
            GUIManager.Instance.GetUI<UI_PlayerInfo>().UpdatePlayerInfo();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_PlayerInfo>();
        }
    }

    protected virtual void ShowShotInfoUI(bool bShow)
    {
        // do nothing
    }

    /// <summary>
    /// Shown with its close button disabled; SAVESCOREANDETC_UPDATE closes it after the delay.
    /// </summary>
    protected virtual void OpenScorecard(bool bShow)
    {
        int holeCount = RoundInfo.GameHoleCount;
        if (bShow == true)
        {
            var ui = GUIManager.Instance.GetUI<UI_Game_ScoreCard18_View_VC>();
            ui.ShowGUI();
            ui.UpdateDataUI();
            ui.SetCloseBtn(false);
        }
        else
        {
            GUIManager.Instance.HideUI<UI_Game_ScoreCard18_View_VC>();
        }
    }


    // Stroke
    protected virtual void ShowFinalScorecard()
    {
        GUIManager.Instance.ShowUI<UI_Game_ScoreCard18_View_VC>();
        // For a single player (fewer than 2) course end data is also requested over HTTP.
        if(RoundInfo.Instance.TheNumberOfPlayer < 2)
        {
            VCHttp.i.ReqCourseEndData();
        }

        int holeCount = RoundInfo.GameHoleCount;
    }
    #endregion

    #region END

    /// <summary>
    /// From within 1 of the tee, returns the path length tee to IPs to cup from SumIPDistance;
    /// elsewhere, the horizontal distance to the cup. The tee test uses full 3D distance.
    /// </summary>
    public float GetRemainDistance()
    {
        // 티 위치에서는 IP를 거쳐 홀까지의 거리를, 나머지는 잔여거리를 반환한다.
        Vector3 ballPos = Ball.Instance.Position;
        Vector3 teePos = GetNowTeePosition(PlayerInfo.GetTeeType(RoundInfo.NowPlayer));
        if (Vector3.Distance(ballPos, teePos) < 1)
        {
            return SumIPDistance(PlayerInfo.GetTeeType(RoundInfo.NowPlayer));
        }
        return GetDistanceToNowHolecup(ballPos);
    }

    /// <summary>
    /// The base only hides UI_Start_GameInfo; passing true does nothing here.
    /// </summary>
    protected virtual void ShowStartShotUI(bool bShow)
    {
        if (bShow)
        {
        }
        else
        {
            GUIManager.Instance.HideUI<UI_Start_GameInfo>();
        }
    }


    /// <summary>
    /// Throws KeyNotFoundException if the current hole is not in the round's tee cache.
    /// </summary>
    protected Vector3 GetNowTeePosition(Define.TeeType teeName)
    {
        return TeePos[RoundInfo.CurrentHole][teeName];
    }

    /// <summary>
    /// Same lookup using the current player's own tee.
    /// </summary>
    protected Vector3 GetNowTeePosition()
    {
        return TeePos[RoundInfo.CurrentHole][PlayerInfo.GetTeeType(RoundInfo.NowPlayer)];
    }

    /// <summary>
    /// Gives the marker colour name for a tee; any unlisted value gets an empty string.
    /// </summary>
    public static string GetTeeColorString(Define.TeeType teename)
    {
        switch (teename)
        {
            case Define.TeeType.BLACK:
                {
                    return "black";
                }
            case Define.TeeType.BLUE:
                {
                    return "blue";
                }
            case Define.TeeType.WHITE:
                {
                    return "white";
                }
            case Define.TeeType.RED:
                {
                    return "red";
                }
            case Define.TeeType.GREEN:
                {
                    return "green";
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// Looks for marks/hole_N/colour, then marks/hole_N/_colour, logging a warning or error;
    /// returns Vector3.zero when neither exists. Unlisted tee values are treated as black.
    /// </summary>
    protected virtual Vector3 GetTeePosition(int holeNumber, Define.TeeType teename)
    {
        GameObject teeObj = null;
        string teeColorText = string.Empty;
        switch (teename)
        {
            case Define.TeeType.BLACK:
            default:
                {
                    teeColorText = "black";
                    break;
                }
            case Define.TeeType.BLUE:
                {
                    teeColorText = "blue";
                    break;
                }
            case Define.TeeType.WHITE:
                {
                    teeColorText = "white";
                    break;
                }
            case Define.TeeType.RED:
                {
                    teeColorText = "red";
                    break;
                }
            case Define.TeeType.GREEN:
                {
                    teeColorText = "green";
                    break;
                }
        }
        teeObj = GameObject.Find("marks/hole_" + holeNumber + "/" + teeColorText);
        if (null == teeObj)
        {
            teeObj = GameObject.Find("marks/hole_" + holeNumber + "/_" + teeColorText);
            if (null != teeObj)
            {
                Debug.LogWarning("Error.. Find __" + teeColorText);
            }
            else
            {
                Debug.LogError("Error.. Not Find _" + teeColorText);
            }
        }

        if (null == teeObj)
        {
            return Vector3.zero;
        }
        return teeObj.transform.position;
    }

    /// <summary>
    /// Collects ip_0, ip_1, ip_2 and on under marks/hole_N, stopping at the first gap from ip_2 on.
    /// Without ip_0 it returns the cup of RoundInfo.CurrentHole; ip_0 without ip_1 gives just ip_0.
    /// Every branch adds an entry, so the list is never empty.
    /// </summary>
    protected List<Vector3> GetIP(int holenumber)   
    {
        List<Vector3> tmp = new List<Vector3>();

        string ipstr = "marks/hole_" + holenumber + "/ip_0";
        string ipstr1 = "marks/hole_" + holenumber + "/ip_1";

        GameObject obj = GameObject.Find(ipstr);
        GameObject obj1 = GameObject.Find(ipstr1);

        if (obj == null) // IP가 없으면 홀 위치 사용
        {
            Vector3 vTemp = GetNowHolecupPos();
            tmp.Add(vTemp);
        }
        else if (obj1 == null)
        {
            Vector3 vTemp = obj.transform.position;
            tmp.Add(vTemp);
        }
        else
        {
            Vector3 vTemp = obj.transform.position;
            tmp.Add(vTemp);
            vTemp = obj1.transform.position;
            tmp.Add(vTemp);

            bool exit = false;
            int idx = 2;
            while (!exit)
            {
                GameObject objIP = GameObject.Find("marks/hole_" + holenumber + "/ip_" + idx);
                if (objIP != null)
                {
                    tmp.Add(objIP.transform.position);
                }
                else
                {
                    exit = true;
                }

                ++idx;
            }
        }
        return tmp;
    }

    /// <summary>
    /// Gathers positions of every descendant under marks/hole_N/ap, inactive ones included and at
    /// any depth; empty if the marker is missing.
    /// </summary>
    protected List<Vector3> GetAP(int holenumber)
    {
        List<Vector3> tmp = new List<Vector3>();

        GameObject meshBase = GameObject.Find("marks/hole_" + holenumber + "/ap");

        if (meshBase != null)
        {
            // GetComponentsInChildren은 자기 자신도 포함하므로 제외한다.
            foreach (Transform v in meshBase.transform.GetComponentsInChildren<Transform>(true))
            {
                if (v != meshBase.transform)
                {
                    tmp.Add(v.position);
                }
            }
        }
        return tmp;
    }

    #endregion

    #region KEY CONTROL
    /// <summary>
    /// True once secret mode was toggled during the current shot's flight; reset in ShotBegin.
    /// </summary>
    public bool IsChangeSecretModeChangeBallMoveTime
    {
        get { return bSecretModeChangeFromShotMoveTime; }
    }

    /// <summary>
    /// Ignores keys in TEST_MODE or while the serial registration UI is open. B uses a mulligan
    /// when GameSystem allows it; otherwise, in READYTOSHOT only, arrow keys adjust the IP. A frame
    /// that uses a mulligan skips arrow handling.
    /// </summary>
    private void ProcessKeyDown()
    {
        if (CurrentState == "TEST_MODE")
        {
            return;
        }
        if (UiSerialRegister.isShow)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.B) && Singleton<GameSystem>.Instance.IsPossibleToUseMullgan() && Singleton<GameSystem>.Instance.CanUseMulliganNow())
        {
            Singleton<GameSystem>.Instance.UseMulligan(false);
        }
        else
        {
            switch (CurrentState)
            {
                case "READYTOSHOT":
                    {
                        OnInputArrowKey();
                        break;
                    }
            }
        }
    }

    #endregion

    #region CALLBACKS
    /// <summary>
    /// Called by Ball on each bounce: picks a landing effect by ground type, plays a bounce sound
    /// scaled by speed, and on the first contact turns off the trail if it is the green. Water
    /// returns early and is handled by HitWaterProcess.
    /// </summary>
    protected virtual void BoundingProcess(Vector3 pos, Vector3 vel, Vector3 normal, Define.GroundAttributes attribute)
    {
        if (attribute == Define.GroundAttributes.waterhazard)
            return;

        switch (attribute)
        {
            case Define.GroundAttributes.SCREENOUTLINE: Singleton<EffectManager>.Instance.ShowBoundingEffect(Define.EffectType.Fx_Stonewall, pos, vel); break;
            case Define.GroundAttributes.green:
            case Define.GroundAttributes.fairway:
            case Define.GroundAttributes.apron:
                if (!Ball.IsPuttingMode()) Singleton<EffectManager>.Instance.ShowBoundingEffect(Define.EffectType.Fx_Grass, pos, vel);
                 break;
            case Define.GroundAttributes.heavyrough:
            case Define.GroundAttributes.bunker:
            case Define.GroundAttributes.outofbound:
                Singleton<EffectManager>.Instance.ShowBoundingEffect(Define.EffectType.Fx_Soil, pos, vel); break;
        }

        float speed = vel.magnitude;
        float volumeLowerBound = 2.0f;
        float volumeUpperBound = 10.0f;

        if (speed >= volumeLowerBound)
        {
            // Volume rises linearly from 0 at speed 2 to 1 at speed 10; speed 6 gives (6 − 2) / 8
            // = 0.5. Below 2 no sound plays.
            float volume = speed > volumeUpperBound ? 1 : (speed - volumeLowerBound) / (volumeUpperBound - volumeLowerBound);
            Define.SoundEffect soundType = GetBoundSoundType(vel, attribute);
            Singleton<SoundManager>.Instance.Play3DSound(soundType, pos, volume);
        }
        
        // MovingBallFirstCollision is reset in MOVEBALL_START, so this runs on the first bounce of
        // each shot.
        if (!MovingBallFirstCollision)
        {
            MovingBallFirstCollision = true;
            if (attribute == Define.GroundAttributes.green)
            {
                ballTailController.SetTrailRendererEnabled(false);
            }
        }
    }

    /// <summary>
    /// Called by Ball when the shot is struck: plays a strike effect for the lie, and for
    /// non-putter shots from anywhere but green or apron sets a 9-second trail.
    /// </summary>
    private void ShotProcess(Vector3 pos, Vector3 vel, Vector3 normal, Define.GroundAttributes attribute)
    {
        switch (attribute)
        {
            case Define.GroundAttributes.OUTLINE: Singleton<EffectManager>.Instance.ShowShotEffect(Define.EffectType.Fx_Bunker, pos, vel); break;
            case Define.GroundAttributes.fairway: Singleton<EffectManager>.Instance.ShowShotEffect(Define.EffectType.Fx_Drive_Grass, pos, vel); break;
            case Define.GroundAttributes.SCREENOUTLINE: Singleton<EffectManager>.Instance.ShowShotEffect(Define.EffectType.Fx_Wire_Hit, pos, vel); break;
            case Define.GroundAttributes.heavyrough: Singleton<EffectManager>.Instance.ShowShotEffect(Define.EffectType.Fx_Soil_Hit, pos, vel); break;
        }

        switch (attribute)
        {
            case Define.GroundAttributes.green:
            case Define.GroundAttributes.apron:
                break;
            default:
            {
                if (HWSensor.Instance.nowClubType != Define.ClubTypeZentetix.Putter)
                {
                    ballTailController.SetTrailRendererTime(9f);
                }
                break;
            }
        }
    }

    // 워터 해저드 특별 연출
    private void HitWaterProcess(Vector3 pos, Vector3 vel)
    {
        // Water entry plays at full volume plus a splash effect at the entry point.
        Define.SoundEffect soundType = GetBoundSoundType(vel, Define.GroundAttributes.waterhazard);
        Singleton<SoundManager>.Instance.Play3DSound(soundType, pos, 1);

        Singleton<EffectManager>.Instance.PlayEffect(Define.EffectType.Fx_Water, pos);
    }


    /// <summary>
    /// Tree hits play the tree bounce sound at full volume.
    /// </summary>
    private void HitTreeProcess(Vector3 pos, Vector3 vel)
    {
        Define.SoundEffect soundType = GetBoundSoundType(vel, Define.GroundAttributes.treetrunk);
        Singleton<SoundManager>.Instance.Play3DSound(soundType, pos, 1);
    }

    /// <summary>
    /// Plays the cup sound at the cup's position.
    /// </summary>
    private void HoleInProcess(GameObject holecup)
    {
        Singleton<SoundManager>.Instance.Play3DSound(Define.SoundEffect.HOLECUP, holecup.transform.position, 1);
    }

    private Define.SoundEffect GetShotSoundType(float distance, Define.GroundAttributes attribute)
    {
        Define.SoundEffect idx;
        switch (attribute)
        {
            case Define.GroundAttributes.green:
            case Define.GroundAttributes.apron:
                idx = Define.SoundEffect.PUTTING;
                break;
            case Define.GroundAttributes.SCREENOUTLINE:
                idx = Define.SoundEffect.SWING_SHORT;
                break;
            case Define.GroundAttributes.heavyrough:
            case Define.GroundAttributes.bunker:
            case Define.GroundAttributes.outofbound:
                idx = Define.SoundEffect.SWING_LONG;
                break;
            default:
                idx = distance > 200f ? Define.SoundEffect.SWING_FULL : Define.SoundEffect.SWING_LONG;
                break;
        }

        return idx;
    }

    /// <summary>
    /// Chooses a bounce sound by ground and speed; with thresholds 4 and 2, speed 3 on fairway
    /// gives BOUND_GRASS_MID and 5 gives BOUND_GRASS_HARD. Green and apron use putter sounds, water
    /// and tree single sounds, and unlisted grounds the hard grass sound.
    /// </summary>
    protected Define.SoundEffect GetBoundSoundType(float speed, Define.GroundAttributes attribute)
    {
        Define.SoundEffect idx;

        switch (attribute)
        {
            case Define.GroundAttributes.green:
            case Define.GroundAttributes.apron:
                idx = speed > 4f ? Define.SoundEffect.BOUND_PUTTER_HARD : Define.SoundEffect.BOUND_PUTTER_SOFT;
                break;
            case Define.GroundAttributes.PENALTYAREA:
            case Define.GroundAttributes.BRIDGE:
                idx = Define.SoundEffect.BOUND_WOOD;
                break;
            case Define.GroundAttributes.waterhazard:
                idx = Define.SoundEffect.WATER;
                break;
            case Define.GroundAttributes.SCREENOUTLINE:
            case Define.GroundAttributes.concrete:
                idx = speed > 4f ? Define.SoundEffect.BOUND_WALL_HARD : (speed > 2f ? Define.SoundEffect.BOUND_WALL_MID : Define.SoundEffect.BOUND_WALL_SOFT);
                break;
            case Define.GroundAttributes.OUTLINE:
            case Define.GroundAttributes.fairway:
                idx = (speed > 4f ? Define.SoundEffect.BOUND_GRASS_HARD : (speed > 2f ? Define.SoundEffect.BOUND_GRASS_MID : Define.SoundEffect.BOUND_GRASS_SOFT));
                break;
            case Define.GroundAttributes.heavyrough:
            case Define.GroundAttributes.bunker:
            case Define.GroundAttributes.outofbound:
                idx = (speed > 4f ? Define.SoundEffect.BOUND_SOIL_HARD : (speed > 2f ? Define.SoundEffect.BOUND_SOIL_MID : Define.SoundEffect.BOUND_SOIL_SOFT));
                break;
            case Define.GroundAttributes.treetrunk:
                idx = Define.SoundEffect.BOUND_TREE;
                break;
            default:
                idx = Define.SoundEffect.BOUND_GRASS_HARD;
                break;
        }
        return idx;
    }

    /// <summary>
    /// Overload that uses the velocity's magnitude as the speed.
    /// </summary>
    protected Define.SoundEffect GetBoundSoundType(Vector3 vel, Define.GroundAttributes attribute)
    {
        float speed = vel.magnitude;
        return GetBoundSoundType(speed, attribute);
    }

    #endregion

    #region USE MULLIGAN
    /// <summary>
    /// After a mulligan, play returns to choosing the player.
    /// </summary>
    private void AfterUseMulligan()
    {
        NextState = "DECIDECOURSEHOLEPLAYER";
    }
    #endregion

    #region USE PLAYER WITHOLD
    /// <summary>
    /// A player hold also returns to choosing the player; DecidePlayer passes over paused players
    /// when unpaused ones remain.
    /// </summary>
    private void OnPlayerHold()
    {
        NextState = "DECIDECOURSEHOLEPLAYER";
    }
    #endregion

    /// <summary>
    /// Horizontal path length from the tee through each IP in order to the cup. Example: tee to
    /// ip_0 180, ip_0 to ip_1 150, ip_1 to cup 120 sums to 450. The empty-list branch measures tee
    /// to cup directly.
    /// </summary>
    float SumIPDistance(Define.TeeType teename)
    {
        int count = CurrentHoleIPArray.Count;
        float acc = 0;

        if (count > 0)
        {
            Vector3 temp = GetNowTeePosition(teename);
            Vector3 temp1 = CurrentHoleIPArray[0];
            temp.y = 0;
            temp1.y = 0;
            acc = Vector3.Distance(temp, temp1);

            for (int i = 1; i < count; ++i)
            {
                temp = CurrentHoleIPArray[i - 1];
                temp1 = CurrentHoleIPArray[i];
                temp.y = 0;
                temp1.y = 0;
                acc += Vector3.Distance(temp, temp1);
            }

            acc += GetDistanceToNowHolecup(CurrentHoleIPArray[count - 1]);
        }
        else
        {
            acc = acc + GetDistanceToNowHolecup(GetNowTeePosition(teename));
        }

        return acc;
    }

    #region SOUND
    /// <summary>
    /// Announces before each shot: on the green, the score name that holing this putt would earn
    /// plus Chance Time; off it, a tee-off or take-your-shot line with the player's alias. Example:
    /// par 4 with 2 shots played gives Birdie Chance Time.
    /// </summary>
    protected virtual void PlayReadyToShotSound()
    {
        float remainDist = GetDistanceToNowHolecup(Ball.Instance.Position);
        remainDist = EnvironInfo.GetConvertedDistance(remainDist);
        
        if (IsOnGreen(Ball.Instance.Position))
        {
            int score = PlayerInfo.GetTheNumberOfShot(RoundInfo.NowPlayer);
            Define.ScoreType scoreTerm = GetScoreTerm(score + 1, CurrentHolePar);
            PlayAutoTTS(scoreTerm.ToString() + " Chance Time", 1);
        }
        else
        {
            if (PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.TeeShot)
            {
                PlayAutoTTS(PlayerInfo.GetAlias(RoundInfo.NowPlayer) + " Tee off", 1);
            }
            else
            {
                PlayAutoTTS(PlayerInfo.GetAlias(RoundInfo.NowPlayer) + " take your shot", 1);
            }
        }
    }


    /// <summary>
    /// Speaks text through a PowerShell process using System.Speech with an en-US voice; the
    /// process handle is not kept, so PlayAutoTTS cannot stop it.
    /// </summary>
    public void PlayTTS(string text, int nLang = 0)
    {
        string lang = "en-US"; // 기본 언어는 영어
        // The text reaches the script through $env:TTS_TEXT, so quotes or semicolons in it are
        // read as text rather than parsed as script.
        string ttsCommand = $"Add-Type -AssemblyName System.Speech; $synth = New-Object System.Speech.Synthesis.SpeechSynthesizer; $synth.SelectVoiceByHints([System.Speech.Synthesis.VoiceGender]::Neutral, [System.Speech.Synthesis.VoiceAge]::NotSet, 0, [System.Globalization.CultureInfo]::GetCultureInfo('{lang}')); $synth.Speak($env:TTS_TEXT)";

        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo()
        {
            FileName = "powershell",
            Arguments = $"-Command \"{ttsCommand}\"",
            CreateNoWindow = true,
            UseShellExecute = false
        };
        // 읽을 문장은 명령줄이 아닌 환경 변수로 전달한다.
        startInfo.EnvironmentVariables["TTS_TEXT"] = text ?? string.Empty;

        System.Diagnostics.Process.Start(startInfo);
    }

    /// <summary>
    /// Handle of the latest PlayAutoTTS process, kept so the next call can kill it.
    /// </summary>
    private System.Diagnostics.Process currentTTSProcess;  // 현재 실행 중인 TTS 프로세스

    /// <summary>
    /// Speaks text, cutting off any announcement still running. nLang 1 is en-US, 2 ko-KR, 3 ja-JP;
    /// 0 follows the system language (Japanese or Korean, else English) and other values use en-US.
    /// </summary>
    public void PlayAutoTTS(string text, int nLang = 0)
    {
        // 만약 이전 TTS 프로세스가 실행 중이면 강제 종료
        if (currentTTSProcess != null && !currentTTSProcess.HasExited)
        {
            // Kill throws if the process exits between the check and the call; the failure is
            // logged and the new announcement still starts.
            try
            {
                currentTTSProcess.Kill();
                currentTTSProcess.Dispose();
                Debug.Log("SAM TTS : 이전 사운드를 즉시 종료하고 새 사운드를 재생합니다.");
            }
            catch (System.Exception ex)
            {
                Debug.LogWarning("SAM TTS : 프로세스 강제 종료 실패 - " + ex.Message);
            }
        }

        string lang = "en-US"; // 기본 언어는 영어

        switch (nLang)
        {
            case 1: lang = "en-US"; break; // US 영어
            case 2: lang = "ko-KR"; break; // 한국어
            case 3: lang = "ja-JP"; break; // 일본어
            default: lang = "en-US"; break;
            // C# allows case 0 after default; the switch still matches it by value.
            case 0:
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Japanese: lang = "ja-JP"; break; // 일본어로 설정되어 있을경우
                    case SystemLanguage.Korean: lang = "ko-KR"; break; // 한국어로 설정되어 있을경우
                    default: lang = "en-US"; break;
                }
                break;
        }

        string ttsCommand = $"Add-Type -AssemblyName System.Speech; $synth = New-Object System.Speech.Synthesis.SpeechSynthesizer; $synth.SelectVoiceByHints([System.Speech.Synthesis.VoiceGender]::Neutral, [System.Speech.Synthesis.VoiceAge]::NotSet, 0, [System.Globalization.CultureInfo]::GetCultureInfo('{lang}')); $synth.Speak($env:TTS_TEXT)";

        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo()
        {
            FileName = "powershell",
            Arguments = $"-Command \"{ttsCommand}\"",
            CreateNoWindow = true,
            UseShellExecute = false
        };
        // 읽을 문장은 명령줄이 아닌 환경 변수로 전달한다.
        startInfo.EnvironmentVariables["TTS_TEXT"] = text ?? string.Empty;

        // The same $env:TTS_TEXT hand-off as PlayTTS keeps the text out of the script.
        currentTTSProcess = System.Diagnostics.Process.Start(startInfo);
    }

    /// <summary>
    /// Announces the stop result. A finished hole that was holed names the score when par or
    /// better; a finished hole without a hole-in says nothing here. Unfinished holes announce OB or
    /// water, or play the nice-shot sound chosen from start and end lies, flight distance and
    /// distance to the cup.
    /// </summary>
    protected virtual void PlayBallStopSound(Define.GroundAttributes endAttr)
    {
        if (PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.HoleEnd)
        {
            if (Ball.Instance.IsHoleIn())
            {
                int score = PlayerInfo.GetTheNumberOfShot(RoundInfo.NowPlayer);
                int park = CCInfo.holeData[RoundInfo.CurrentHole].Par;
                Define.ScoreType scoreTerm = GetScoreTerm(score, park);


                switch (scoreTerm)
                {
                    case Define.ScoreType.HoleInOne: PlayAutoTTS("Nice Hole In One", 1); break;
                    case Define.ScoreType.Albatross: PlayAutoTTS("Nice Albatross", 1); break;
                    case Define.ScoreType.Eagle:  PlayAutoTTS("Nice Eagle", 1); break;
                    case Define.ScoreType.Birdie: PlayAutoTTS("Nice Birdie", 1); break;
                    case Define.ScoreType.Par: PlayAutoTTS("Nice Par", 1); break;
                }
            }

        }
        else
        {
            if (endAttr == Define.GroundAttributes.outofbound)
            {
                PlayAutoTTS("Out of Bound", 1);
            }
            else if (endAttr == Define.GroundAttributes.waterhazard)
            {
                PlayAutoTTS("waterhazard", 1);
            }
            else
            {
                // Both distances are 3D and use the position SetLastBallPosition stored, which may
                // be a relief spot.
                Vector3 ballPos = PlayerInfo.GetBallPosition(RoundInfo.NowPlayer);
                float distFly = Vector3.Distance(ballPos, PlayerInfo.GetStartShotPosition(RoundInfo.NowPlayer));
                float distToHole = Vector3.Distance(ballPos, GetNowHolecupPos());
                Define.TeeType tee = PlayerInfo.GetTeeType(RoundInfo.NowPlayer);

                Define.GroundAttributes startAttr = Ball.Instance.GetFieldType(PlayerInfo.GetStartShotPosition(RoundInfo.NowPlayer));
                Singleton<SoundManager>.Instance.PlayNiceshotSound(startAttr, endAttr, distFly, distToHole, tee);
                if (IsNeededToShotNiceShotUI(startAttr, endAttr, distFly, distToHole, tee))
                {
                    ShowNiceShotUI(Define.NiceShot.NiceShot);
                }
            }
        }
    }
    /// <summary>
    /// The base never asks for the nice-shot panel; overrides receive the same values the nice-shot
    /// sound uses.
    /// </summary>
    protected virtual bool IsNeededToShotNiceShotUI(Define.GroundAttributes startAttr, Define.GroundAttributes endAttr, float distFly, float distToHole, Define.TeeType tee)
    {
        return false;
    }

    void ShowNiceShotUI(Define.NiceShot shotType)
    {
        if (shotType == Define.NiceShot.NiceShot)
        {
            GUIManager.Instance.GetUI<UI_Shot_Result>().NiceShot();
            GUIManager.Instance.ShowUI<UI_Shot_Result>();
        }
    }
    /// <summary>
    /// On a holed finish of eagle or better one firework prefab is spawned at the cup, on a birdie
    /// another; par or worse spawns nothing. With an effect, the camera moves to frame the cup and
    /// a good-score sound plays.
    /// </summary>
    protected virtual void ShowNicePlayEffect()
    {
        if ((PlayerInfo.GetState(RoundInfo.NowPlayer) == Define.PlayerState.HoleEnd) && (Ball.Instance.IsHoleIn() == true))
        {
            // 홀인시에 불꽃 이펙트.
            int score = PlayerInfo.GetTheNumberOfShot(RoundInfo.NowPlayer);
            int park = CCInfo.holeData[RoundInfo.CurrentHole].Par;
            string effectPrefad = "";
            Define.ScoreType scoreTerm = GetScoreTerm(score, park);
            switch (scoreTerm)
            {
                case Define.ScoreType.HoleInOne: effectPrefad = "FireWorks/BurningTwinkle2"; break;
                case Define.ScoreType.Albatross: effectPrefad = "FireWorks/BurningTwinkle2"; break;
                case Define.ScoreType.Eagle: effectPrefad = "FireWorks/BurningTwinkle2"; break;
                case Define.ScoreType.Birdie: effectPrefad = "FireWorks/PinkSnapCrackle"; break;
            }

            if (effectPrefad != "")
            {
                Vector3 holecup = GetNowHolecupPos();
                GameObject go = Instantiate(Resources.Load(effectPrefad)) as GameObject;
                go.transform.position = holecup;

                ChangeCameraPosForEffect(holecup);

                // Assigned after ChangeCameraPosForEffect, so the result timer holds
                // ShotResultUIShowTime_Nice when this returns; MOVEBALL_UPDATE decrements it in
                // the same frame, so AfterStopedTheBall does not run again.
                MoveBallStopUIShowDelayTime = ShotResultUIShowTime_Nice;

                Singleton<SoundManager>.Instance.PlayGoodScoreSound();
            }
        }
    }
    #endregion SOUND

    #region SOLO STAR
    /// <summary>
    /// Without local rule mode every point counts as inside the hole area; with it, Ball decides
    /// from the current hole's in-bound area.
    /// </summary>
    private bool CheckThisHoleArea(Vector3 collisionPosition)
    {
        if (!m_bLocalGameRuleMode)
        {
            return true;
        }

        return Ball.Instance.IsInbound(collisionPosition, RoundInfo.CurrentHole);
    }

    /// <summary>
    /// 샷 궤적을 거꾸로 따라가며 공을 드랍할 수 있는 위치를 찾는다.
    /// 찾지 못하면 샷을 시작한 위치를 반환한다.
    /// </summary>
    protected Vector3 FindValidDropPos(Define.GroundAttributes objType, Vector3 ballPos)
    {
        // Walks the recorded trajectory from the stop point back toward the shot position and
        // returns the first usable ground spot. Bunker, apron, hazard, penalty, OB, concrete,
        // bridge and under-tree points are skipped; water points are remembered. A candidate must
        // be inside the hole area, farther from the cup than the stop point, at least
        // MinimumDistanceFromWater from the last water point seen, and on fairway, heavy rough,
        // SCREENOUTLINE, or green when the stop point has a clear line. Otherwise the shot
        // position is returned.
        Vector3 result = ballPos;
        Vector3 findValidPos = ballPos;

        // 현재 공의 위치와 hole과의 거리 확인
        float distHoleToMe = Vector3.Distance(GetNowHolecupPos(), result);

        // if found on ball dropping trajectory
        bool bFoundValidPos = false;

        bool bHoleAreaSafe = true;          // 홀 구역 안에 있나
        for (int i = lastShotTraj.Count - 1; i >= 0; i--)
        {
            if (bFoundValidPos) break;

            Vector3 checkPos = lastShotTraj[i];
            Vector3 checkGroundPos = Vector3.zero;
            
            bHoleAreaSafe = CheckThisHoleArea(checkPos);

            Define.GroundAttributes checkType = Ball.Instance.GetFieldType(checkPos);
            switch (checkType)
            {
                case Define.GroundAttributes.bunker:
                case Define.GroundAttributes.apron:
                case Define.GroundAttributes.Hazard:
                case Define.GroundAttributes.PENALTYAREA:
                case Define.GroundAttributes.outofbound_safe:
                case Define.GroundAttributes.outofbound:
                case Define.GroundAttributes.concrete:
                case Define.GroundAttributes.BRIDGE:
                    continue;
                // Each water point overwrites findValidPos, so the distance rule measures from the
                // water point nearest the shot start seen so far; before any water point it
                // measures from the stop position.
                case Define.GroundAttributes.waterhazard:
                    findValidPos = checkPos;
                    continue;
            }

            if (Ball.Instance.IsUnderTrees(checkPos))
            {
                continue;
            }


            // Example: for a ball stopping in a pond, a fairway point 2 behind the last water
            // point fails the 4-unit rule, and the next fairway point 5 back is accepted if it is
            // farther from the cup than the stop point.
            if (bHoleAreaSafe && 
                // Hole과의 거리는 현재 공 거리보다 멀어야 함.
                (Vector3.Distance(GetNowHolecupPos(), checkPos) > distHoleToMe) &&
                
                // 물에 빠진 지점에서 일정 거리 이상 떨어져야 함.
                (Vector3.Distance(findValidPos, checkPos) >= MinimumDistanceFromWater)            
                )
            {
                if (Ball.Instance.TryGetGroundPosition(checkPos, ref checkGroundPos, 10) == true)
                {
                    result.y = checkGroundPos.y;
                }


                switch (checkType)
                {
                    case Define.GroundAttributes.fairway:
                    case Define.GroundAttributes.heavyrough:
                    case Define.GroundAttributes.SCREENOUTLINE:
                        ballPos = checkGroundPos;
                        bFoundValidPos = true;
                        break;
                    case Define.GroundAttributes.green:
                        // The side-green test here uses the stop position, not the candidate.
                        if (!IsOnSideGreen(ballPos))
                        {
                            ballPos = checkGroundPos;
                            bFoundValidPos = true;
                        }
                        break;
                }
            }
        }

        if (bFoundValidPos == false)
        {
            // 궤적에서 찾지 못하면 샷 시작 위치로
            ballPos = PlayerInfo.GetStartShotPosition(RoundInfo.NowPlayer);
        }
        return ballPos;
    }

    /// <summary>
    /// AutoTee arrow buttons move the IP with rate 0.1 (about 5.7° per left or right press), ten
    /// times the keyboard's 0.01.
    /// </summary>
    protected virtual void OnClickUpKey() { MoveIP(KeyCode.UpArrow, 0.1f); }
    protected virtual void OnClickDownKey() { MoveIP(KeyCode.DownArrow, 0.1f); }
    protected virtual void OnClickLeftKey() { MoveIP(KeyCode.LeftArrow, 0.1f); }
    protected virtual void OnClickRightKey() { MoveIP(KeyCode.RightArrow, 0.1f); }

    /// <summary>
    /// Behaviour depends on the lie: on the green it toggles the grid; on the apron it selects
    /// GREENDRIVER; in heavy rough within 20 it turns Putter into Iron7 and anything else into
    /// Putter, farther it turns Driver into Iron7 and anything else into Driver; elsewhere it does
    /// the same Driver and Iron7 switch. Any change goes to the sensor and the player, with a
    /// ball-position message when Driver is involved.
    /// </summary>
    protected virtual void OnClickGridKey()
    {
        Define.GroundAttributes ballState = Ball.Instance.GetFieldType(Ball.Instance.Position);
        Define.ClubTypeZentetix nowClubType = HWSensor.Instance.nowClubType;
        Define.ClubTypeZentetix nextClubType = nowClubType;


        if (ballState == Define.GroundAttributes.green)
        {
            // 그리드 표시
            if (gridController.IsShow() == true)
            {
                gridController.Hide();
            }
            else
            {
                gridController.Show();
            }
        }
        else if (ballState == Define.GroundAttributes.apron)
        {
            nextClubType = Define.ClubTypeZentetix.GREENDRIVER;
        }
        else if (ballState == Define.GroundAttributes.heavyrough)
        {
            
            if (PlayerInfo.GetRemainDistance(RoundInfo.NowPlayer) < 20)
            {
                if (nowClubType == Define.ClubTypeZentetix.Putter)
                {
                    nextClubType = Define.ClubTypeZentetix.Iron7;
                }
                else
                {
                    nextClubType = Define.ClubTypeZentetix.Putter;
                }
            }
            else
            {
                if (nowClubType == Define.ClubTypeZentetix.Driver)
                {
                    nextClubType = Define.ClubTypeZentetix.Iron7;
                }
                else
                {
                    nextClubType = Define.ClubTypeZentetix.Driver;
                }
            }
        }
        // 드라이버, 아이언 교환 기능
        else
        {
            if (nowClubType == Define.ClubTypeZentetix.Driver)
            {
                nextClubType = Define.ClubTypeZentetix.Iron7;
            }
            else
            {
                nextClubType = Define.ClubTypeZentetix.Driver;
            }
        }

        // 클럽 타입 스위칭이 발생하는 부분이다.
        if (nowClubType != nextClubType)
        {
            HWSensor.Instance.SetClubType(nextClubType);
            PlayerInfo.SetClubType(RoundInfo.NowPlayer, HWSensor.Instance.nowClubType);
            ShowBottomUI(true);

            if (nowClubType == Define.ClubTypeZentetix.Driver || nextClubType == Define.ClubTypeZentetix.Driver)
            {
                GUIManager.Instance.ShowUI<UI_Ball_Position_Change_Message>();
            }
        }
    }

    /// <summary>
    /// Public entry for opening the menu from outside; routes through the overridable handler.
    /// </summary>
    public void forceOnClickMenuButton()
    {
        OnClickMenuButton();
    }
    protected virtual void OnClickMenuButton()
    {
        GUIManager.Instance.ShowUI<UI_Menu>();
    }


    /// <summary>
    /// The function key re-applies the player's stored tee height to AutoTee.
    /// </summary>
    protected virtual void OnClickFuncKey()
    {
        BallUp();
    }

    /// <summary>
    /// 번호에 따라 IP를 상하좌우로 이동
    /// </summary>
    /// <param name="idx">0:위, 1:아래, 2:왼쪽, 3:오른쪽</param>
    public void SetTeePos(int idx)
    {
        // Moves the IP: 0 forward, 1 back, 2 left, 3 right, each with rate 0.01; other values only
        // reset the top-view counter.
        if (null != TopViewCameraOnOff.i)
        {
            TopViewCameraOnOff.i.ResetCount();
        }

        switch (idx)
        {
            case 0: MoveIP(KeyCode.UpArrow, 0.01f); break;
            case 1: MoveIP(KeyCode.DownArrow, 0.01f); break;
            case 2: MoveIP(KeyCode.LeftArrow, 0.01f); break;
            case 3: MoveIP(KeyCode.RightArrow, 0.01f); break;
        }
    }

    // Stroke
    protected virtual void OnInputArrowKey()
    {
        // Acts only while the BLE manager allows shots and the ball accepts one. Up and Down react
        // once per press; Left and Right repeat every frame while held, about 0.57° per frame.
        if (!VSEBLEManager.I.bIsShotEnable)
        {
            return;
        }

        if (!Ball.IsEnableShot())
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            MoveIP(KeyCode.UpArrow, 0.01f);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            MoveIP(KeyCode.DownArrow, 0.01f);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            MoveIP(KeyCode.LeftArrow, 0.01f);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            MoveIP(KeyCode.RightArrow, 0.01f);
        }
    }

    /// <summary>
    /// Public left and right aiming at the keyboard rate.
    /// </summary>
    public void CourseAimingLeft()
    {
        MoveIP(KeyCode.LeftArrow, 0.01f);
    }

    public void CourseAimingRight()
    {
        MoveIP(KeyCode.RightArrow, 0.01f);
    }


    // 현재 공 위치를 기준으로 IP를 앞뒤로 이동하거나 좌우로 회전시킨다.
    /// <summary>
    /// 키 입력에 따라 IP 이동
    /// </summary>
    /// <param name="keyCode">방향키</param>
    /// <param name="distanceRate">좌우 회전 시 사용하는 비율 (각도 = atan(distanceRate))</param>
    protected void MoveIP(KeyCode keyCode, float distanceRate = 0.1f)
    {
        // Adjusts CurrentIP around the current player's ball. Up and Down move it 10 along the
        // ball-to-IP line and ignore distanceRate; Left and Right rotate it about the vertical
        // axis by atan(distanceRate) at the same distance. The result is snapped to ground and
        // sent through UpdateIP. Ignored while shot data is being processed or the UI is loading.
        Debug.Log(" SAM MoveIP CurrentIP = " + CurrentIP.ToString());

        if (VSEBLEManager.I.isProcessingShotData)
        {
            return;
        }

        if (NewUIManager.I.bIsLoading)
        {
            return;
        }

        Vector3 currentIP = CurrentIP;
        Vector3 ballPos = PlayerInfo.GetBallPosition(RoundInfo.NowPlayer);


        Vector3 vDir = currentIP - ballPos;
        Debug.Log("SAM MoveIP vDir = " + vDir.ToString());
        float fLength = vDir.magnitude;
        Debug.Log("SAM MoveIP fLength = " + fLength.ToString());
        vDir.Normalize();

        Debug.Log("SAM MoveIP vDir.Normalize() = " + vDir.ToString());

        if (keyCode == KeyCode.UpArrow)
        {
            // Forward is refused beyond 400, and a step that crosses 400 is taken back, so from
            // 395 the IP stays at 395.
            if (fLength > 400f)
                return;
            currentIP += vDir * 10f;

            Vector3 v3 = currentIP - ballPos;
            float dis = v3.magnitude;
            v3.Normalize();
            if (dis > 400f)
                currentIP += -v3 * 10f;
        }
        else if (keyCode == KeyCode.DownArrow)
        {
            // Backward stops at 10 the same way: from 15, a step to 5 is undone.
            if (fLength < 10f)
                return;
            currentIP += -vDir * 10f;

            Vector3 v3 = currentIP - ballPos;
            float dis = v3.magnitude;
            v3.Normalize();
            if (dis < 10f)
                currentIP += v3 * 10f;
        }
        else
        {
            // Example: rate 0.01 gives about 0.573°, rate 0.1 about 5.71°.
            float angle = Mathf.Atan(distanceRate) * Mathf.Rad2Deg;

            if (keyCode == KeyCode.LeftArrow)
            {
                Vector3 dirRot = Quaternion.Euler(0, -angle, 0) * vDir;
                currentIP = ballPos + dirRot * fLength;
                Debug.Log("SAM MoveIP L vTargetPos = " + currentIP.ToString());

            }
            else if (keyCode == KeyCode.RightArrow)
            {
                Vector3 dirRot = Quaternion.Euler(0, angle, 0) * vDir;
                currentIP = ballPos + dirRot * fLength;
                Debug.Log("SAM MoveIP R vTargetPos = " + currentIP.ToString());
            }
        }

        Ball.Instance.TryGetGroundPosition(currentIP, ref currentIP, 10);
        CurrentIP = currentIP;
        Debug.Log("SAM MoveIP Last CurrentIP = " + CurrentIP.ToString());
        UpdateIP(CurrentIP);

        GUIManager.Instance.GetUI<UI_Ball_Point>().UpdatePos();
    }

    // 공과 홀 사이에 그린이 아닌 지역이 있는지 확인
    public bool IsOnSideGreen(Vector3 ballPos)
    {
        // Samples the straight line from ball to cup about one unit apart and returns true on the
        // first sample that is neither green nor apron. The unit next to the ball and the last
        // three before the cup are not sampled. Example: a ball 10 away samples points 9, 8 … 4
        // from the cup. A ball 4 or less from the cup, including one exactly on it, returns false.
        Vector3 holePos = GetNowHolecupPos();
        Vector3 dirVec = holePos - ballPos;
        float distanceToHole = dirVec.magnitude;
        float idx = 1.0f / distanceToHole;
        --distanceToHole;

        for (; distanceToHole > 3; --distanceToHole)
        {
            float percnet = distanceToHole * idx;
            Vector3 checkPos = Vector3.Lerp(holePos, ballPos, percnet);
            checkPos.y += 10f;
            switch (Ball.Instance.GetFieldType(checkPos))
            {
                case Define.GroundAttributes.green:
                case Define.GroundAttributes.apron:
                    continue;
                default:
                    return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Pushes the current player's stored tee height to AutoTee.
    /// </summary>
    protected void BallUp()
    {
        AutoTee.SetTeeHeight(PlayerInfo.GetTeeHeight(RoundInfo.NowPlayer));
    }

    protected void TeeUp()
    {
        AddTeeHeight(10);
    }

    protected void TeeDown()
    {
        AddTeeHeight(-10);
    }

    /// <summary>
    /// Changes the current player's tee height by addValue, clamped to 0–50, and applies it.
    /// Example: 45 + 10 becomes 50.
    /// </summary>
    private void AddTeeHeight(int addValue)
    {
        int value = PlayerInfo.GetTeeHeight(RoundInfo.NowPlayer);
        value += addValue;
        if (value < 0)
            value = 0;
        else if (value > 50)
            value = 50;
        AutoTee.SetTeeHeight(value);
        PlayerInfo.SetTeeHeight(RoundInfo.NowPlayer, value);
    }

    /// <summary>
    /// True when all players have the same shot count, which also holds for one or zero players.
    /// </summary>
    protected bool IsNewRoundInNearGame()
    {
        int score = -999;

        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            if (score == -999)
            {
                score = PlayerInfo.GetTheNumberOfShot(i);
            }
            else
            {
                if (PlayerInfo.GetTheNumberOfShot(i) != score)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Turns the flag to face the camera and shows it.
    /// </summary>
    protected virtual void SetHolecupFlag()
    {
        Vector3 ballPos = PlayerInfo.GetBallPosition(RoundInfo.NowPlayer);

        float dist = GetDistanceToNowHolecup(ballPos);

        flagController.SetLookAt(cameraController.GetPosition());
        flagController.Show();
    }

    /// <summary>
    /// Copies each player's shot count into their score for the current hole; SetScores does the
    /// same as an overridable step.
    /// </summary>
    public void UpdateScores()
    {
        int playerNum = RoundInfo.TheNumberOfPlayer;
        int curHole = RoundInfo.CurrentHole;

        for (int i = 1; i <= playerNum; ++i)
        {
            PlayerInfo.SetScore(i, curHole, PlayerInfo.GetTheNumberOfShot(i));
        }
    }

    protected virtual void SetScores()
    {
        int playerNum = RoundInfo.TheNumberOfPlayer;
        int curHole = RoundInfo.CurrentHole;
        for (int i = 1; i <= playerNum; ++i)
        {
            PlayerInfo.SetScore(i, curHole, PlayerInfo.GetTheNumberOfShot(i));
        }
    }

    /// <summary>
    /// Fresh-hole reset: tee positions, zero shots, TeeShot state unpaused, then the custom hook.
    /// </summary>
    protected void InitPlayerData()
    {
        InitPlayersStartShotPosition();
        InitPlayersShotCount();
        InitPlayersStartShotState();
        InitPlayerDataCostom();
    }

    /// <summary>
    /// Admin path: keeps positions already loaded into PlayerInfo and only recomputes distance and
    /// shot start.
    /// </summary>
    protected void LoadPlayerDataFromXML()
    {
        InitPlayersStartPositionFromXML();
    }

    /// <summary>
    /// Places each player's ball at their own tee, snapped to ground and raised 0.01, and stores
    /// remaining and tee-to-cup distance from there.
    /// </summary>
    protected virtual void InitPlayersStartShotPosition()
    {
        float groundApplyValue = 0.01f;
        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)   //현재 총 Player수를 순회
        {
            Define.TeeType pickedTee = PlayerInfo.GetTeeType(i);
            Vector3 teePos = GetNowTeePosition(pickedTee);

            // 티 위치가 땅에 박혀있을 시 지면 높이로 보정
            Vector3 checkGroundPos = Vector3.zero;
            if (Ball.Instance.TryGetGroundPosition(teePos, ref checkGroundPos, 10) == true)
            {
                teePos.y = checkGroundPos.y;
            }

            #region NO_CHANGE
            Vector3 ballPos = new Vector3(teePos.x, teePos.y + groundApplyValue, teePos.z);
            float distance = GetDistanceToNowHolecup(ballPos);
            PlayerInfo.SetBallPosition(i, ballPos);
            PlayerInfo.SetRemainDistance(i, distance);

            PlayerInfo.SetTee2HoleDistance(i, distance);
            PlayerInfo.SetStartShotPosition(i, ballPos);
            #endregion
        }
    }

    private void InitPlayersStartPositionFromXML()
    {
        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            Vector3 ballPos = PlayerInfo.GetBallPosition(i);
            PlayerInfo.SetBallPosition(i, ballPos);
            PlayerInfo.SetRemainDistance(i, GetDistanceToNowHolecup(ballPos));
            PlayerInfo.SetStartShotPosition(i, ballPos);
        }
    }

    /// <summary>
    /// Every player starts the hole with a tee shot and not paused.
    /// </summary>
    protected virtual void InitPlayersStartShotState()
    {
        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            PlayerInfo.SetState(i, Define.PlayerState.TeeShot);
            PlayerInfo.SetPause(i, false);
        }
    }

    protected virtual void InitPlayerDataCostom()
    {
        // do nothing
    }

    private void InitPlayersShotCount()
    {
        for (int i = 1; i <= RoundInfo.TheNumberOfPlayer; i++)
        {
            PlayerInfo.SetTheNumberOfShot(i, 0);
        }
    }

    /// <summary>
    /// The ring is shown only when the player's concede is above 0.
    /// </summary>
    protected void SetConcedeGuide(bool bShow)
    {
        if (PlayerInfo.GetConcede(RoundInfo.NowPlayer) > 0 && bShow)
        {
            concedeLineController.Show(GetNowHolecupPos(), PlayerInfo.GetConcede(RoundInfo.NowPlayer));
        }
        else
        {
            concedeLineController.Hide();
        }
    }

    /// <summary>
    /// Names a score from strokes and par. One stroke is always HoleInOne; double par or more is
    /// DoublePar; otherwise strokes minus par maps −3 to 4 onto Albatross through Quadruple, and
    /// anything outside gives DoublePar. Examples: par 4 in 3 is Birdie, par 5 in 2 is Albatross,
    /// par 3 in 6 is DoublePar.
    /// </summary>
    protected Define.ScoreType GetScoreTerm(int shotTh, int par)
    {
        if (shotTh == 1)
        {
            return Define.ScoreType.HoleInOne;
        }

        if (shotTh >= (par + par))
        {
            return Define.ScoreType.DoublePar;
        }

        int termIdx = shotTh - par;
        switch (termIdx)
        {
            case -3:
                return Define.ScoreType.Albatross;
            case -2:
                return Define.ScoreType.Eagle;
            case -1:
                return Define.ScoreType.Birdie;
            case 0:
                return Define.ScoreType.Par;
            case 1:
                return Define.ScoreType.Bogey;
            case 2:
                return Define.ScoreType.DoubleBogey;
            case 3:
                return Define.ScoreType.TrippleBogey;
            case 4:
                return Define.ScoreType.Quadruple;
            default:
                return Define.ScoreType.DoublePar;
        }
    }

    /// <summary>
    /// 이펙트 시 카메라 위치 강제 고정 로직
    /// </summary>
    public void ChangeCameraPosForEffect(Vector3 holecup)
    {
        // Puts the camera 20 from the cup along its current line to the cup and points it at the
        // cup.
        Vector3 camPos = cameraController.GetPosition();
        Vector3 dir = (camPos - holecup).normalized;

        float distance = 20f;
        camPos = holecup + dir * distance;

        cameraController.SetEffectViewCamera(camPos, holecup);

        // Adds 5 to whatever the result timer holds at the moment of the call.
        MoveBallStopUIShowDelayTime += 5;
    }

    /// <summary>
    /// Coroutine that hides the minimap after 20 scaled seconds.
    /// </summary>
    protected IEnumerator HideMinimap()
    {
        yield return new WaitForSeconds(20);
        GUIManager.Instance.HideUI<UI_Minimap>();
    }

    protected void HideMinimapInstantly()
    {
        GUIManager.Instance.HideUI<UI_Minimap>();
    }
    #endregion

    #region GreenAttack
    /// <summary>
    /// Shared per-shot record filled by ShotBegin, ShotMove, ShotBound and ShotEnd and passed to
    /// UiResult; -99999 coordinates mean not reached yet.
    /// </summary>
    public static UiResult.ResultShotData shotData = new UiResult.ResultShotData();
    public static NewUIModeSelect.MODE shotMode = NewUIModeSelect.MODE.None;
    protected bool bSecretModeFromShotBeginTime = false;
    protected bool bSecretModeChangeFromShotMoveTime = false;
    private bool bFirstBound;

    /// <summary>
    /// Starts a shot record: clears the secret-mode change flag, stores mode, club, start and cup
    /// positions, and sets the target length for GreenAttack or FieldTraining. flightTime holds the
    /// start time until ShotBound turns it into a duration.
    /// </summary>
    public virtual void ShotBegin(long shotUnixTime, Vector3 posBall)
    {
        GUIManager.Instance.HideUI<UI_Minimap>();

        bSecretModeFromShotBeginTime = VSE_Setting.i.bSecretMode;
        bSecretModeChangeFromShotMoveTime = false;

        bFirstBound = false;

        shotMode = NewUIModeSelect.I.mode;
        shotData.mode = NewUIModeSelect.I.mode;
        shotData.targetLenght = 0;
        switch (shotData.mode)
        {
            case NewUIModeSelect.MODE.GreenAttack:
                shotData.targetLenght = GreenAttackRange.targetLenght;
                break;
            case NewUIModeSelect.MODE.FieldTraining:
                if (FieldTrainingManager.IsTeeShot())
                {
                    shotData.targetLenght = (int)FieldTrainingManager.tee_hole_Distance;
                }
                else
                {
                    shotData.targetLenght = FieldTrainingRange.targetLenght;
                }
                break;
        }

        shotData.clubType = HWSensor.Instance.nowClubType;


        shotData.ballStart = posBall;
        shotData.holecup = Ball.Instance.vHoleCup;
        shotData.carryPos = new Vector3(-99999, -99999, -99999);

        shotData.flightTime = Time.realtimeSinceStartup;
        shotData.maxHeight = 0;

        shotData.ballStart2D = new Vector2(posBall.x, posBall.z);
        shotData.ballStop2D = new Vector2(-99999, -99999);
        shotData.holecup2D = new Vector2(shotData.holecup.x, shotData.holecup.z);
        shotData.carryPos2D = new Vector2(-99999, -99999);
        shotData.zeroBaseResult2D = new Vector2(-99999, -99999);
    }

    public virtual void ShotMove(long shotUnixTime, Vector3 posBall)
    {
        // Comparing with the value saved in ShotBegin detects a secret-mode toggle mid-flight;
        // turning it off reveals the range UI, and either way GreenAttack and FieldTraining hide
        // the target length.
        if (bSecretModeFromShotBeginTime != VSE_Setting.i.bSecretMode)
        {
            bSecretModeChangeFromShotMoveTime = true;
            if (false == VSE_Setting.i.bSecretMode)
            {
                UiShotRange.i.SetActive(true);
                UiShotCarryRange.i.SetActive(true);
            }
            switch (shotData.mode)
            {
                case NewUIModeSelect.MODE.GreenAttack:
                case NewUIModeSelect.MODE.FieldTraining:
                    UiShotInfo.i.SetActiveTargetLength(false);
                    break;
            }
        }

        // Maximum height above the start point; points below the start never raise it.
        float y = posBall.y - shotData.ballStart.y;
        if (y > shotData.maxHeight && y > 0)
        {
            shotData.maxHeight = y;
        }
    }

    /// <summary>
    /// Closes the record: stop position, total and carry lengths on the horizontal plane, and a
    /// start-to-stop vector flipped so its y is not negative. Example: a move of (3, −40) is stored
    /// as (−3, 40). Without a bounce, carry and flight time are 0.
    /// </summary>
    public virtual void ShotEnd(long shotUnixTime, Vector3 posBall)
    {
        shotData.bHoleIn = Ball.Instance.IsHoleIn();

        shotData.ballStop = posBall;
        shotData.ballStop2D.x = posBall.x;
        shotData.ballStop2D.y = posBall.z;

        if (shotData.carryPos2D.x < -9999)
        {
            shotData.flightTime = 0;
        }

        float totalLength = Vector2.Distance(shotData.ballStart2D, shotData.ballStop2D);
        float carryLength = 0;
        if (shotData.carryPos2D.x > -99999)
        {
            carryLength = Vector2.Distance(shotData.ballStart2D, shotData.carryPos2D);
        }

        shotData.totalLength = totalLength;
        shotData.carryLength = carryLength;

        shotData.moveLengthFromStart2D.x = shotData.ballStop2D.x - shotData.ballStart2D.x;
        shotData.moveLengthFromStart2D.y = shotData.ballStop2D.y - shotData.ballStart2D.y;
        if (shotData.moveLengthFromStart2D.y < 0)
        {
            shotData.moveLengthFromStart2D.x *= -1;
            shotData.moveLengthFromStart2D.y *= -1;
        }

        shotData.groundAttribute = Ball.Instance.GroundAttributes;

        UiResult.i.SetShotMoveEndInfo(shotUnixTime, shotData);
    }

    /// <summary>
    /// Only the first bounce counts: it fires the FirstBound event, records the carry position and
    /// turns flightTime into real seconds since ShotBegin.
    /// </summary>
    public virtual void ShotBound(long shotUnixTime, Vector3 posBound)
    {
        if (!bFirstBound)
        {
            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.FirstBound);
            bFirstBound = true;
            shotData.carryPos = posBound;
            shotData.carryPos2D.x = posBound.x;
            shotData.carryPos2D.y = posBound.z;
            shotData.flightTime = Time.realtimeSinceStartup - shotData.flightTime;
        }
    }
    #endregion
}
