/*
 * Simulates a golf ball in Unity by integrating its motion by hand each physics step, not through
 * the Rigidbody's own gravity or collisions. The public Shot only stores launch data and raises
 * bHitBall. The next Update then calls Init, which drops the ball and records the shot position,
 * and then the private Shot, which rotates the launch velocity into the aim direction and sets
 * bBallMoving. From then on, FixedUpdate picks one branch per step in a fixed order: hole-cup
 * physics, sinking in water, rolling with friction, replaying HWSensor trajectory points, or free
 * flight with spin, drag and wind. Collisions go through cast-based checks and Bounding, and
 * ground type comes from object-name prefixes or the terrain's dominant texture. Abort ends a
 * shot, zeroes motion and fires the stop callback.
 */
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Fly uses this as the drag area, and Bounding turns it back into a diameter with 2*sqrt(A/π),
    /// which gives about 0.0411.
    /// </summary>
    private const float ballArea = 0.0013267f;                        // projection area : πR^2 = 22/7 * (42.67/1000)^2 / 4
    /// <summary>
    /// Used only by ApplyWindFactor, where it scales the wind acceleration on top of the density
    /// and area factor.
    /// </summary>
    private const float CW = 0.004f;                            // drag coefficient
    /// <summary>
    /// Copied into m_fAreaDensity at construction; the flight and wind formulas read the field, not
    /// this constant.
    /// </summary>
    private const float airDensity = 1.225f;                    // unit =>  kg/m^3(sea level, 15 degree, 1 atm)

    /// <summary>
    /// Any value set in the Inspector is replaced in Awake by the smallest world-scale axis times
    /// the SphereCollider radius. The Inspector value therefore only matters before Awake runs.
    /// </summary>
    [SerializeField]
    private float ballRadius;

    /// <summary>
    /// Built in Awake and shared by every ground and collision cast. It excludes the Ball, Holecup
    /// and KioskUI layers plus whatever ignoreLayerMask holds.
    /// </summary>
    private LayerMask layerMask;
    /// <summary>
    /// Has two roles. In Roll it scales the gravity components along the surface. In CollisionCheck
    /// it is the normal-speed threshold above which a rolling ball hitting terrain is bounced.
    /// </summary>
    private const float m_G = 0.1f;

    /// <summary>
    /// Stays at -999 until the first Shot call and is passed unchanged to the begin, move, bound
    /// and end callbacks.
    /// </summary>
    public long shotUnixTime = -999;

    /// <summary>
    /// Speed thresholds for stopping the ball. GREEN_FLY is checked in the non-putting flight
    /// branch, and GREEN in the putting flight branch. IsNeedToStopRolling maps each ground type to
    /// one of GREEN, FAIRWAY, LR or HR.
    /// </summary>
    public static float STOP_CRITERIA_VELOCITY_MAG_GREEN_FLY = 0.038f;
    public static float STOP_CRITERIA_VELOCITY_MAG_GREEN = 0.05f;
    public static float STOP_CRITERIA_VELOCITY_MAG_FAIRWAY = 0.1f;
    public static float STOP_CRITERIA_VELOCITY_MAG_LR = 0.15f;
    public static float STOP_CRITERIA_VELOCITY_MAG_HR = 0.2f;
    /// <summary>
    /// Compared in the rolling branch against totalDistance, the straight-line distance from
    /// ShotPosition, only while bIsPutting is true.
    /// </summary>
    public static float MAX_PUTTING_ROLL_LENGHT = 60f;

    /// <summary>
    /// A negative value marks the pair as unset. Because the fields are static, only the first Ball
    /// whose Start runs copies the driving-range coefficients into them.
    /// </summary>
    public static float defaultCF = -999f;
    public static float defaultCRF = -999f;

    private float m_fAreaDensity = airDensity;                // air density
    private float m_fBallProjectionArea = ballArea;           // projection area
    public float ballMass = 0.045f;
    /// <summary>
    /// IsRolling counts the ball as rolling only while the velocity component along the ground
    /// normal is below this value.
    /// </summary>
    private float ROLL_CRITERIA_UP = 1f;
    /// <summary>
    /// Applied as the Rigidbody's linear damping in Awake and restored in Abort. It has no effect
    /// on the hand-integrated motion.
    /// </summary>
    private float rigidbodydrag_FLY = 0.01225f;
    private const float HOLEIN_CRITERIA_VELOCITY = 0.7f;
    /// <summary>
    /// Serves two purposes. Awake uses it as the global fixed timestep (0.02 s, so 50 steps per
    /// second). Sensor playback uses it as the wait reset in fElapsed, which makes one trajectory
    /// point be consumed per step.
    /// </summary>
    private const float HOLEIN_CRITERIA_DIST = 0.02f;           // fOneFrameDistance * 2.0 = 0.01f * 2.0 = 0.02
    /// <summary>
    /// A small margin reused in several places: extra sphere-cast reach in IsRolling, the gap left
    /// above a surface after snapping, the sink depth per water step, and the fElapsed threshold.
    /// </summary>
    private const float detailAcquracy = 0.001f;      // don't need to be so accurate

    /// <summary>
    /// 기본 물리계수.
    /// </summary>
    private Foundation.Coefficient coefficient;

    /// <summary>
    /// 게임에서 사용하는 물리량.
    /// </summary>
    public Foundation.PhysicalMaterial physicalMaterial;

    /// <summary>
    /// 공의 위치.
    /// </summary>
    private Vector3 previousPosition = Vector3.zero;

    /// <summary>
    /// 공의 변환행렬.\n
    /// 공의 좌표계와 "좌표계 변환행렬"을 곱하게되면 World coordinate 값이 나온다.
    /// </summary>
    private Matrix4x4 matTransform = Matrix4x4.identity;

    /// <summary>
    /// The per-step displacement between two consecutive sensor trajectory points, after rotation
    /// by shotReviseRotation into the aim direction.
    /// </summary>
    private Vector3 velNow = Vector3.zero;

    /// <summary>
    /// 공의 3축 각속도.
    /// </summary>
    private Vector3 angularVelocity = Vector3.zero;

    /// <summary>
    /// 공의 방향.
    /// </summary>
    private Vector3 direction = Vector3.forward;

    /// <summary>
    /// 공의 위치 정보.
    /// </summary>
    private Vector3 position = Vector3.zero;

    /// <summary>
    /// 샷을 했는가
    /// </summary>
    private bool bBallMoving = false;


    /// <summary>
    /// Fly and Roll set FLY and ROLL. FixedUpdate and Abort set STOP, and IsMoving reads the value.
    /// </summary>
    private BallState ballState = BallState.STOP;
    /// <summary>
    /// Starts as "EXIT" and is set to "READY" by each launch in the private Shot. It is exposed
    /// read-only through CollisionState.
    /// </summary>
    private string collisionState = "EXIT";

    /// <summary>
    /// True from launch until the trajectory runs out, the first bound, a roll step, a tree hit or
    /// entry into the hole area. While true, flight replays sensor points instead of integrating
    /// forces, and bBounded reports the opposite.
    /// </summary>
    private bool bUseSensorTraj = true;
    /// <summary>
    /// Vector3.zero means no bound has happened yet. Bounding treats any bound while this is zero
    /// as the first one, and the private Shot resets it.
    /// </summary>
    private Vector3 vFirstBound = Vector3.zero;
    /// <summary>
    /// The point where the first roll step began. rollDistance is the straight-line distance from
    /// it.
    /// </summary>
    private Vector3 vFirstRoll = Vector3.zero;

    /// <summary>
    /// The world-space velocity carried between FixedUpdate steps. It is written back at the end of
    /// each step and zeroed by Abort.
    /// </summary>
    private Vector3 velocity;

    private const int divideCount = 3;

    /// <summary>
    /// Set from outside through vHoleCup. Each step it is used for the horizontal distance in
    /// distanceToHolecup.
    /// </summary>
    private Vector3 holecuppos = Vector3.zero;

    private Vector3 wind;

    /// <summary>
    /// The last ground type detected under or against the ball. Rolling steps, collisions and the
    /// launch raycast in the private Shot all update it.
    /// </summary>
    private Define.GroundAttributes groundAttributes;
    private bool firstRoll = false;

    private float rollDistance = 0;
    private float totalDistance = 0;
    private float distanceToHolecup;

    /// <summary>
    /// Index into the HWSensor trajectory. The private Shot sets it to 1, and each consumed sensor
    /// step moves it forward by one.
    /// </summary>
    private int currentIdx = 0;
    public static bool bIsGtrackStarted = false;
    private float shotSpeed = 0.0f;
    private float shotLaunchAngle = 0.0f;
    private float shotSideAngle = 0.0f;
    private float shotBackSpin = 0.0f;
    private float shotSideSpin = 0.0f;
    private float clubSpeed = 0.0f;
    /// <summary>
    /// Multiplier applied to ShotVelocity in Update when putting mode is on, for example 1.1 for
    /// Fast. SetPuttingSpeedValue sets it.
    /// </summary>
    private float puttingSpeed = 1f;
    /// <summary>
    /// Static, so it switches every ball between the putting and full-shot branches of FixedUpdate
    /// and Bounding.
    /// </summary>
    public static bool bIsPutting = false;
    /// <summary>
    /// Countdown used in the sensor playback branch. Each step subtracts fixedDeltaTime. After a
    /// point is consumed it is reset to 0.02, so with the 0.02 s timestep it reaches 0 on the next
    /// step and the next point is consumed.
    /// </summary>
    private float fElapsed = 0f;
    /// <summary>
    /// Selects the wind factor in ApplyWindFactor and the green factor in Roll. It is set through
    /// SetPlayerLevel.
    /// </summary>
    private Define.PlayerLevel playerLevel;
    /// <summary>
    /// Terrain cache filled by GetTerrainData or lazily by GetTextureMix. The alphamap lookups
    /// depend on it.
    /// </summary>
    private Terrain cTerrain;
    private TerrainData cTerrainData;
    private Vector3 vTerrainPos;
    private bool bHoleIn;
    private Rigidbody rigid;
    private SphereCollider col;
    /// <summary>
    /// Total depth sunk since entering water. Underwater adds detailAcquracy each step and calls
    /// Abort once it passes 2.
    /// </summary>
    private float bEnterWaterDistance;
    /// <summary>
    /// Set by SendMessages when the touched collider's name contains "HZD_", and cleared by
    /// ReadyToShot.
    /// </summary>
    private bool bOverWaterArea;

    private LayerMask holecupMask;
    private HolecupController holecupInfo;

    #region 테스트용.
    private string speedStr = "50.0";
    private string shotAngleStr = "20.0";
    private string sideAngleStr = "0";
    private string backSpinStr = "2700";
    private string sideSpinStr = "0";
    #endregion

    /// <summary>
    /// Name passed to AssetBundleInfo in Awake to fetch the shadow object. FixedUpdate shows or
    /// hides that object depending on whether the ball is in the hole area.
    /// </summary>
    public string ballShadowPrefabName;
    private GameObject ballShadow;
    /// <summary>
    /// Both factors are computed in Awake. convertRPMToRadian is 2π/60, so 3000 rpm becomes about
    /// 314 rad/s. convertVelToAngVel is 1/ballRadius, the rolling-without-slipping spin per unit
    /// speed.
    /// </summary>
    private float convertRPMToRadian;
    private float convertVelToAngVel;

    /// <summary>
    /// Each callback holds one delegate that its Set method replaces. A null callback means that
    /// event is not reported.
    /// </summary>
    private Action<Vector3, Vector3, Vector3, Define.GroundAttributes> boundingCallback = null;
    private Action<Vector3, Vector3, Vector3, Define.GroundAttributes> shotCallback = null;
    private Action stopBallCallback = null;
    private Action<Vector3, Vector3> hitWaterCallback = null;
    private Action<Vector3, Vector3> hitTreeCallback = null;
    private Action<GameObject, Vector3> hitRigidbodyCallback = null;
    private Action<GameObject> holeInCallback = null;

    private Action<long, Vector3> cbBeginShot = null;
    private Action<long, Vector3> cbMoveShot = null;
    private Action<long, Vector3> cbEndShot = null;
    private Action<long, Vector3> cbBoundShot = null;

    /// <summary>
    /// Handshake flag. The public Shot sets it and Update consumes it once bEnableShot is true, so
    /// launching always happens on the frame after the data arrives.
    /// </summary>
    private bool bHitBall;
    /// <summary>
    /// Only the Default layer. Water sinking, tree detection and TryGetPositionOnTerrain cast
    /// against it.
    /// </summary>
    private int terrainLayer;
    /// <summary>
    /// Latch that lets a tree change the ball once. CollisionCheck clears it on the next collision
    /// that is not a tree.
    /// </summary>
    private bool bHitTree;
    private const float trunkHeight = 5f;

    /// <summary>
    /// Yaw rotation computed at launch. It turns the sensor trajectory, whose forward is +Z, toward
    /// the shot direction.
    /// </summary>
    public static Quaternion shotReviseRotation;
    private MeshRenderer meshRenderer;
    private int shotFrameIndex;
    /// <summary>
    /// Counts consecutive rolling steps that moved less than 1 mm, since a squared length of 1e-6
    /// equals 0.001². Five such steps in a row stop the ball.
    /// </summary>
    private int rollingStopCount;
    public bool bIsFirstBound;
    private int boundCount;
    private bool bKeyboardShot;

    /// <summary>
    /// Radius of the ring of extra probe points that IsInboundExtendOB casts from when no Inbound
    /// collider lies directly under the ball.
    /// </summary>
    private int obLength = 25;
    /// <summary>
    /// initPos holds fixed offsets built once by InitExtendOB. rayPos is rebuilt on every query by
    /// adding the ball position to each offset.
    /// </summary>
    private List<Vector3> initPos = new List<Vector3>();
    private List<Vector3> rayPos = new List<Vector3>();

    /// <summary>
    /// Static counter incremented on every public Shot call and readable or writable through
    /// MuligunCheckShotCount.
    /// </summary>
    private static int muligunCheckShotCount = 0;

    public enum BallState
    {
        NONE = 0,
        STOP = 1,
        BOUND = 2,
        ROLL = 3,
        FLY = 4,
    }

    public float BallRadius
    {
        get { return ballRadius; }
    }

    /// <summary>
    /// Reads the rolling coefficient of the fairway_drivingrange ground type. The DR_ setters below
    /// overwrite it in this ball's PhysicalMaterial.
    /// </summary>
    public float DR_GetCF()
    {
        return physicalMaterial.GetCF(Define.GroundAttributes.fairway_drivingrange);
    }

    public float DR_GetCRF()
    {
        return physicalMaterial.GetCRF(Define.GroundAttributes.fairway_drivingrange);
    }

    public void DR_SetCF(float cf)
    {
        physicalMaterial.SetCF(Define.GroundAttributes.fairway_drivingrange, cf);
    }

    public void DR_SetCRF(float crf)
    {
        physicalMaterial.SetCRF(Define.GroundAttributes.fairway_drivingrange, crf);
    }

    /// <summary>
    /// Platform-invoke declaration of the Windows SetDllDirectory function. Its Win32 BOOL result
    /// is marshalled to a bool.
    /// </summary>
    [DllImport("Kernel32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool SetDllDirectory(string lpPathName);

    /// <summary>
    /// The launch velocity in the shot-local frame, where +Z is forward. Update scales and
    /// surface-projects it in putting mode before Init stores it, and the private Shot rotates a
    /// copy into world space.
    /// </summary>
    public Vector3 ShotVelocity
    {
        get;
        private set;
    }

    public Vector3 ShotAngularVelocity
    {
        get;
        private set;
    }

    public Vector3 ShotPosition
    {
        get;
        private set;
    }

    /// <summary>
    /// The horizontal unit aim direction taken from the main camera's forward in Init.
    /// </summary>
    public Vector3 Direction
    {
        get { return direction; }
    }

    /// <summary>
    /// Goes straight to the transform and does not touch the internal position fields. While the
    /// ball moves, FixedUpdate overwrites the transform from its own position, so use DropTheBall
    /// to relocate it.
    /// </summary>
    public Vector3 Position
    {
        get { return this.transform.position; }
        set { this.transform.position = value; }
    }

    /// <summary>
    /// The normalized displacement of the last step. Init sets it to the aim direction, and it
    /// becomes zero when a step does not move.
    /// </summary>
    public Vector3 forward
    {
        get;
        private set;
    }

    public string CollisionState
    {
        get { return collisionState; }
    }

    public Vector3 Wind
    {
        get { return wind; }
        set { wind = value; }
    }

    public Define.GroundAttributes GroundAttributes
    {
        get { return groundAttributes; }
    }

    /// <summary>
    /// True once sensor playback has ended for this shot, whether by bound, roll, tree, hole area
    /// or running out of points.
    /// </summary>
    public bool bBounded
    {
        get { return bUseSensorTraj == false; }
    }

    /// <summary>
    /// The 3D distance from ShotPosition to the first bound point, set once per shot in Bounding.
    /// </summary>
    public float carryDistance
    {
        get;
        private set;
    }

    /// <summary>
    /// The horizontal distance from ShotPosition to the ball, updated every simulated step.
    /// </summary>
    public float movingDistance
    {
        get;
        private set;
    }

    /// <summary>
    /// The largest height above ShotPosition reached during the shot. Init resets it to 0.
    /// </summary>
    public float heightDistance
    {
        get;
        private set;
    }
    /// <summary>
    /// The world Z component of ShotPosition minus the current position, so it is positive when the
    /// ball has moved toward -Z.
    /// </summary>
    public float movingDistanceToFront
    {
        get;
        private set;
    }
    public float RollDistance
    {
        get { return rollDistance; }
    }

    /// <summary>
    /// Recomputed every step as the 3D straight-line distance from ShotPosition, so any value set
    /// here lasts only until the next step.
    /// </summary>
    public float TotalDistance
    {
        get { return totalDistance; }
        set { totalDistance = value; }
    }

    /// <summary>
    /// The wind vector that ApplyWindFactor reads. Zero length means no wind force is applied.
    /// </summary>
    public Vector3 windData { private get; set; }

    public Vector3 vHoleCup
    {
        get
        {
            return holecuppos;
        }
        set
        {
            holecuppos = value;
        }
    }

    /// <summary>
    /// The horizontal distance to vHoleCup from the last step, forced to 0 on hole-in.
    /// </summary>
    public float DistanceToHoleCup
    {
        get
        {
            return distanceToHolecup;
        }
    }


    /// <summary>
    /// The ground type under ShotPosition found by the launch raycast. It keeps its previous value
    /// if that raycast misses.
    /// </summary>
    public Define.GroundAttributes shotAttr
    {
        get;
        private set;
    }

    /// <summary>
    /// Init sets this to true on every launch.
    /// </summary>
    public static bool bNewShotDataAvailable = false;

    /// <summary>
    /// 볼을 샷할 수 있게 만든다.
    /// </summary>
    /// <param name="enable"></param>
    private static bool bEnableShot = false;
    /// <summary>
    /// Gates Update: a pending shot waits until this is true. Awake enables it.
    /// </summary>
    public static void SetEnableShot(bool enable) { bEnableShot = enable; }

    /// <summary>
    /// 현재 샷 할 수 있는 상태인가 체크.
    /// </summary>
    /// <returns></returns>
    public static bool IsEnableShot()
    {
        // Returns false when no Ball has become the singleton, whatever the flag holds.
        if (null == Instance)
            return false;

        return bEnableShot;
    }

    /// <summary>
    /// Singleton Pattern
    /// </summary>
    public static Ball Instance
    {
        get;
        private set;
    }

    public bool IsHoleIn()
    {
        return bHoleIn;
    }

    /// <summary>
    /// 현재 그린 위에 있는지 체크
    /// </summary>
    /// <returns></returns>
    public bool IsPuttingGreen()
    {
        // Reads the stored groundAttributes instead of casting again. Unlike IsOnPuttingZone, it
        // does not count apron.
        if (GroundAttributes == Define.GroundAttributes.green)
            return true;

        return false;
    }

    /// <summary>
    /// 워터해저드 볼 진입 체크
    /// </summary>
    public bool bEnterWater
    {
        get;
        private set;
    }

    /// <summary>
    /// 샷 후 볼이 움직이기 시작한 시간
    /// </summary>
    public float shotTime { get; private set; }

    public static int MuligunCheckShotCount
    {
        get { return muligunCheckShotCount; }
        set { muligunCheckShotCount = value; }
    }

    #region Unity Framework
    /// <summary>
    /// Sets the global physics timestep, gravity and bounce threshold, so it affects the whole
    /// scene. The Rigidbody keeps gravity off and the collider is a trigger because all motion is
    /// integrated and collided by hand in FixedUpdate.
    /// </summary>
    void Awake()
    {
        coefficient = new Foundation.Coefficient();
        physicalMaterial = new Foundation.PhysicalMaterial();
        bKeyboardShot = true;

        // Only the first instance takes the singleton slot; a second Ball still initialises fully
        // but is not reachable through Instance.
        if (Instance == null)
        {
            Instance = this;
        }

        // NameToLayer returns -1 for a missing layer, and in C# 1 << -1 sets bit 31. A missing
        // layer name therefore excludes layer 31 instead.
        layerMask = ~((1 << LayerMask.NameToLayer("Ball")) |
                      (1 << LayerMask.NameToLayer("Holecup")) |
                      (1 << LayerMask.NameToLayer("KioskUI")) |
                      ignoreLayerMask.value
                      );

        terrainLayer = (1 << LayerMask.NameToLayer("Default"));
        holecupMask = (1 << LayerMask.NameToLayer("Holecup"));

        // fixedDeltaTime becomes 0.02 s. Sensor playback and convertSensorToPhysicTime = 50 rely
        // on this to consume one trajectory point per step.
        Time.fixedDeltaTime = HOLEIN_CRITERIA_DIST;     // for better impact graphic

        Physics.bounceThreshold = 10f;
        Physics.gravity = new Vector3(0, -9.8f, 0);

        rigid = GetComponent<Rigidbody>();
        rigid.useGravity = false;
        rigid.isKinematic = false;
        rigid.detectCollisions = true;
        rigid.collisionDetectionMode = CollisionDetectionMode.Discrete;
        rigid.interpolation = RigidbodyInterpolation.Interpolate;
        rigid.linearDamping = rigidbodydrag_FLY;
        // A high spin cap lets the visual angular velocity that FixedUpdate writes reach
        // sensor-scale spin rates without being clipped.
        rigid.maxAngularVelocity = 6000;
        rigid.mass = ballMass;

        col = GetComponent<SphereCollider>();
        col.isTrigger = true;

        position = this.transform.position;
        previousPosition = this.transform.position;

        // For example, a uniform scale of 0.04 with a collider radius of 0.5 gives a radius of
        // 0.02, and convertVelToAngVel then becomes 50.
        ballRadius = Mathf.Min(Mathf.Min(this.transform.lossyScale.x, this.transform.lossyScale.y), this.transform.lossyScale.z);
        ballRadius *= col.radius;

        convertVelToAngVel = 1f / ballRadius;        // Rolling : r = v / w
        convertRPMToRadian = (2f * Mathf.PI) / 60f;  // 2pi / 60

        currentIdx = 0;
        bIsGtrackStarted = false;
        shotSpeed = 0.0f;
        shotLaunchAngle = 0.0f;
        shotSideAngle = 0.0f;
        shotBackSpin = 0.0f;
        shotSideSpin = 0.0f;
        clubSpeed = 0.0f;
        bIsPutting = false;
        fElapsed = 0f;
        SetEnableShot(true);
        matTransform = Matrix4x4.identity;
        bBallMoving = false;

        // Caches the terrain now so GetTextureMix and GetTerrainTextureType have data before the
        // first ground query.
        GetTerrainData();

        ballShadow = AssetBundleInfo.i.GetGameObject(ballShadowPrefabName);
        if (null == ballShadow)
        {
            Debug.LogError("Instantiate(Resources.Load(ballShadowPrefabName)) as GameObject");
        }

        bUseUnityPhysics = false;
        meshRenderer = GetComponent<MeshRenderer>();

        // Removing before registering prevents the handler from being registered twice if Awake
        // runs again for the same object.
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.BeginLoadingScene, Event_BeginLoadingScene, false);
    }

    /// <summary>
    /// InitExtendOB must build the probe ring here, before any IsInbound call falls back to the
    /// extended check.
    /// </summary>
    void Start()
    {
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.CreateBall);

        InitExtendOB();

        // Because defaultCF and defaultCRF are static, only the first Ball to start records the
        // material's defaults. Later instances keep those values.
        if (defaultCF < 0)
        {
            defaultCF = physicalMaterial.GetCF(Define.GroundAttributes.fairway_drivingrange);
            defaultCRF = physicalMaterial.GetCRF(Define.GroundAttributes.fairway_drivingrange);
        }
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.ScreenLog, 2, "cf : " + defaultCF + " crf : " + defaultCRF);
    }

    void OnDestroy()
    {
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
    }

    /// <summary>
    /// Clearing bBallMoving makes IsSleeping true, so the next FixedUpdate only sets STOP. Unlike
    /// Abort, this fires no stop callback and does not zero the Rigidbody's velocity.
    /// </summary>
    public void Event_BeginLoadingScene(object[] args)
    {
        bBallMoving = false;
    }

    public void ChangeMaterial(int nPlayerNum)
    {

    }

    /// <summary>
    /// Show and Hide switch the mesh renderer and the shadow object together. The shadow is skipped
    /// when it failed to load.
    /// </summary>
    public void Show()
    {
        if (null != ballShadow)
        {
            ballShadow.SetActive(true);
        }
        meshRenderer.enabled = true;
    }

    public void Hide()
    {
        meshRenderer.enabled = false;
        if (null != ballShadow)
        {
            ballShadow.SetActive(false);
        }
    }

    /// <summary>
    /// True for any state other than STOP, including during hole-cup and underwater handling.
    /// </summary>
    public bool IsMoving()
    {
        return (ballState != BallState.STOP);
    }

    /// <summary>
    /// Records the shot only. The launch happens in Update once bEnableShot is true. Several calls
    /// before that Update keep only the last data, but each call still increments the shot counter.
    /// </summary>
    public void Shot(long shotUnixTime, Vector3 shotVelocity, Vector3 shotAngularVelocity,
                    float shotSpeed        /* launch spped          */,
                    float shotLaunchAngle  /* launch angle          */,
                    float shotSideAngle    /* side angle            */,
                    float shotBackSpin     /* backspin ( >= 0 )     */,
                    float shotSideSpin     /* sidespin              */,
                    float clubSpeed /* club speed            */)
    {
        HWSensor.reserveBallLine = true;
        this.shotUnixTime = shotUnixTime;

        ShotVelocity = shotVelocity;
        ShotAngularVelocity = shotAngularVelocity;

        this.shotSpeed = shotSpeed;
        this.shotLaunchAngle = shotLaunchAngle;
        this.shotSideAngle = shotSideAngle;
        this.shotBackSpin = shotBackSpin;
        this.shotSideSpin = shotSideSpin;
        this.clubSpeed = clubSpeed;
        shotFrameIndex = 0;
        rollingStopCount = 0;
        bHitBall = true;
        muligunCheckShotCount++;
    }

    /// <summary>
    /// Affects every Ball through the static flag: it chooses the flight branch, the stop threshold
    /// and the restitution set in Bounding.
    /// </summary>
    public static void SetPuttingMode(bool IsPutting)
    {
        Ball.bIsPutting = IsPutting;
    }

    public static bool IsPuttingMode()
    {
        return bIsPutting;
    }

    /// <summary>
    /// Update calls this with the values already stored by Shot, so the fields keep the sensor's
    /// launch numbers for the getters.
    /// </summary>
    public void SetShotDataFromSensor(float speed, float lAngle, float sAngle, float bSpin, float sSpin)
    {
        shotSpeed = speed;
        shotLaunchAngle = lAngle;
        shotSideAngle = sAngle;
        shotBackSpin = bSpin;
        shotSideSpin = sSpin;
    }

    /// <summary>
    /// Runs only while no terrain is cached. It takes the first active terrain, but switches to the
    /// second when the first one's name marks a far or y0 variant. It leaves the cache empty when
    /// no terrain is active.
    /// </summary>
    public void GetTerrainData()
    {
        if (cTerrain == null)
        {
            if (Terrain.activeTerrains.Length > 0)
            {
                cTerrain = Terrain.activeTerrains[0];
                if (cTerrain.name.Contains("_far") || cTerrain.name.Contains("_Far") || cTerrain.name.Contains("_y0"))
                {
                    cTerrain = Terrain.activeTerrains[1];
                }
                cTerrainData = cTerrain.terrainData;
                vTerrainPos = cTerrain.transform.position;
            }
        }
    }

    /// <summary>
    /// Uses the internal simulated position, which can differ from the transform in pro mode
    /// because of the y scaling.
    /// </summary>
    public Define.GroundAttributes GetNowGroundAttribute()
    {
        return GetGroundAttribute(position);
    }

    /// <summary>
    /// Casts down from 2 m above over radius + 3 m on the Holecup layer. A cached controller other
    /// than the main hole cup is replaced by the one hit and re-initialised. An empty cache is
    /// filled. The main hole cup stays cached. The result reflects the cache, so once filled it
    /// stays true until the private Shot clears holecupInfo.
    /// </summary>
    bool HasHolecupInfo(Vector3 pos, ref HolecupController holecupInfo)
    {
        RaycastHit hit;
        if (Physics.Raycast(pos + Vector3.up * 2, Vector3.down, out hit, ballRadius + 2f + 1f, holecupMask.value) == true)
        {
            if (holecupInfo != null && holecupInfo != HolecupController.mainHolecup)
            {
                holecupInfo = hit.collider.gameObject.GetComponent<HolecupController>();
                if (holecupInfo != null)
                {
                    holecupInfo.Init();
                }
            }
            else if (holecupInfo == null)
            {
                holecupInfo = hit.collider.gameObject.GetComponent<HolecupController>();
                if (holecupInfo != null)
                {
                    holecupInfo.Init();
                }
            }
        }


        return (holecupInfo != null) ? true : false;
    }
    #endregion

    #region Ball Life Cycle
    /// <summary>
    /// 샷 하기전 공의 기본적인 값들을 초기화한다.
    /// </summary>
    public void ReadyToShot()
    {
        bHoleIn = false;
        bOverWaterArea = false;
        bEnterWater = false;
        bEnterWaterDistance = 0f;
        bHitTree = false;

        rigid.rotation = Quaternion.identity;
        fElapsed = 0f;
        movingDistanceToFront = 0;
    }

    /// <summary>
    /// The sphere cast reaches only detailAcquracy past the sphere's bottom, so the ground must be
    /// within about 1 mm. For example, velocity (0, -0.5, 3) on flat ground has a normal part of
    /// 0.5 &lt; 1, so it counts as rolling. On a miss hitGround is false whatever the normal.
    /// </summary>
    bool IsRolling(Vector3 pos, Vector3 vel, out RaycastHit hit)
    {
        bool hitGround = Physics.SphereCast(pos, ballRadius, Vector3.down, out hit, ballRadius + detailAcquracy, layerMask);
        Vector3 normal = hit.normal;
        Vector3 velocityNormal = Vector3.Dot(vel, normal) * normal;

        return hitGround && velocityNormal.magnitude < ROLL_CRITERIA_UP;
    }

    /// <summary>
    /// When true, FixedUpdate returns right after the sleep check and no hand integration runs.
    /// </summary>
    private bool bUseUnityPhysics = false;

    public void SetUseUnityPhysics(bool bUse)
    {
        bUseUnityPhysics = bUse;
    }

    [SerializeField] private LayerMask ignoreLayerMask;

    /// <summary>
    /// Converts a per-step sensor displacement into a per-second velocity, matching the 0.02 s
    /// step. For example, 0.6 m per step gives 30 m/s.
    /// </summary>
    private const float convertSensorToPhysicTime = 50f;

    private void FixedUpdate()
    {
        // A stopped ball freezes its Rigidbody rotation every step. Abort unfreezes it, so the
        // freeze comes back on the next step.
        if (IsSleeping())
        {
            ballState = BallState.STOP;
            rigid.freezeRotation = true;
            return;
        }

        if (bUseUnityPhysics == true)
        {
            return;
        }

        // Works on local copies and writes them back at the end. The early returns below therefore
        // leave the stored state untouched.
        Vector3 prePos = previousPosition;
        Vector3 curPos = position;
        Vector3 vel = velocity;
        Vector3 spin = angularVelocity;

        RaycastHit hit;
        // Rolling is tested at the previous position, before this step moves the ball.
        bool isRolling = IsRolling(prePos, vel, out hit);
        bool bUseUpdateHoleCupPos = false;
        bool bHasHolecupInfo = HasHolecupInfo(curPos, ref holecupInfo) && holecupInfo.IsInHoleArea(curPos) == true;


        // The else-if chain sets precedence: the hole area beats water, water beats rolling, and
        // rolling beats both flight branches.
        if (bHasHolecupInfo == true)
        {
            bUseSensorTraj = false;
            bUseUpdateHoleCupPos = true;
            bool outputisInHole = false;
            Vector3 dynamicGravity = Physics.gravity;
            // The hole-cup controller may change the position, velocity and local gravity. Its
            // return value decides whether PositionCorrection is applied after integration.
            bHasHolecupInfo = holecupInfo.TryCalculatePhysics(ref curPos, ref vel, ref dynamicGravity, out outputisInHole);
            if (outputisInHole == true)
            {
                distanceToHolecup = 0f;
                bHoleIn = true;

                // Abort runs first, so stopBallCallback fires before holeInCallback and the ball
                // is already sleeping when hole-in is reported.
                Abort();

                if (holeInCallback != null)
                {
                    holeInCallback(holecupInfo.gameObject);
                }

                ballShadow.SetActive(false);
            }
            else
            {
                // Velocity is updated first and then used for the position, plus a half-gravity
                // term, so gravity enters the position step slightly more than once.
                vel += dynamicGravity * Time.fixedDeltaTime;
                curPos = curPos + (vel * Time.fixedDeltaTime) + ((0.5f * dynamicGravity) * Time.fixedDeltaTime * Time.fixedDeltaTime);
                if (bHasHolecupInfo == true)
                {
                    holecupInfo.PositionCorrection(ref curPos, ref vel);
                }
            }
        }
        else if (bEnterWater == true)
        {
            Underwater(ref curPos);
        }
        else if (isRolling)
        {
            // The ground type is read at the contact point of the rolling cast. Roll and the stop
            // threshold both depend on it.
            groundAttributes = GetGroundAttribute(hit.point);
            Roll(groundAttributes, hit.normal, prePos, ref curPos, ref vel, ref spin);
            if (IsNeedToStopRolling(groundAttributes, vel))
            {
                Abort();
            }
            else if ((curPos - prePos).sqrMagnitude < 0.000001f)
            {
                rollingStopCount++;
                Debug.Log("Ball::FixedUpdate()  rollingStopCount : " + rollingStopCount);
                if (rollingStopCount >= 5)
                {
                    Abort();
                }
            }
            else
            {
                if (rollingStopCount > 0)
                {
                    Debug.Log("Ball::FixedUpdate()  rollingStopCount Clear...");
                }
                rollingStopCount = 0;
            }

            // totalDistance still holds the previous step's value here, because it is recomputed
            // further down.
            if (bIsPutting == true)
            {
                /***************************************/
                /*  Putting 거리 이상 굴르면 정지한다. */
                /***************************************/
                if (totalDistance > MAX_PUTTING_ROLL_LENGHT)
                {
                    Abort();
                }
            }
        }
        else if (bIsPutting == false)
        {
            // With the 0.02 s step and the 0.02 reset, fElapsed reaches 0 after one step, so this
            // early return only triggers if the timestep has been changed. It also skips the
            // write-back and the move callback.
            fElapsed -= Time.fixedDeltaTime;
            if (fElapsed > detailAcquracy && bUseSensorTraj)
            {
                // 센서에 입력이 들어왔거나 fElapsed 값이 남아 있으면 되돌림
                rigid.angularVelocity = GetAngularVelocity(position, vel, spin, bUseSensorTraj == false, bIsPutting);
                return;
            }

            if (bUseSensorTraj)
            {
                Vector3 nextpos = Vector3.zero;
                Vector3 prepos = Vector3.zero;

                // Needs both the current and the next trajectory point. Once either is missing,
                // playback ends for good and Fly takes over with the last derived velocity.
                if ((TryGetFlighyPoint(currentIdx + 1, ref nextpos) && TryGetFlighyPoint(currentIdx, ref prepos)) == false)
                {
                    bUseSensorTraj = false;
                }
                else
                {
                    if (currentIdx < 3)
                    {
                        OutputDebug.Log("[DEV] Flying - " + currentIdx + " : " + DateTime.Now.Millisecond);
                    }

                    // Positions build up from step-to-step differences rotated into the aim
                    // direction, not from absolute points. TryGetFlightPosition gives the absolute
                    // equivalent.
                    velNow = nextpos - prepos;
                    currentIdx++;

                    velNow = shotReviseRotation * velNow;

                    curPos = curPos + velNow;
                    fElapsed = HOLEIN_CRITERIA_DIST;

                    // Derives a physical velocity from the replayed step so that collision checks
                    // and the later Fly handoff start with realistic momentum.
                    vel = (curPos - prePos) * convertSensorToPhysicTime;
                }
            }

            ballState = BallState.FLY;
            // During sensor playback only collisions are resolved. Forces, spin and wind apply
            // only after playback ends.
            if (bUseSensorTraj == false)
            {
                // 레이저가 끊긴 후
                Fly(prePos, ref curPos, ref vel, ref spin);
            }
            else
            {
                //컬리션 체크
                CollisionCheck(prePos, ref curPos, ref vel, ref spin, true);
            }

            if (vel.magnitude < STOP_CRITERIA_VELOCITY_MAG_GREEN_FLY)
            {
                Abort();
            }
        }
        else
        {
            Fly(prePos, ref curPos, ref vel, ref spin);

            if (vel.magnitude < STOP_CRITERIA_VELOCITY_MAG_GREEN)
            {
                Abort();
            }
        }

        forward = (curPos - prePos).normalized;
        position = curPos;
        velocity = vel;
        angularVelocity = spin;

        // Pro mode scales only the rendered height by Define.fPromodeAddY. The internal position
        // used for physics stays unscaled.
        if (Define.bIsPromode)
        {
            var pos = position;
            pos.y *= Define.fPromodeAddY;
            transform.position = pos;
        }
        else
        {
            transform.position = position;
        }

        previousPosition = position;

        totalDistance = (ShotPosition - curPos).magnitude;
        float nowdistanceheight = curPos.y - ShotPosition.y;
        if (nowdistanceheight > heightDistance)
        {
            heightDistance = nowdistanceheight;
        }
        // A safety stop: any shot more than 400 units from ShotPosition in a straight line is
        // ended.
        if (totalDistance > 400f)
        {
            Abort();
        }
        // Spins the Rigidbody only for visual rotation. Passing bUseSensorTraj == false selects
        // rolling-style spin once playback has ended.
        if (bBallMoving)
        {
            Vector3 calveloc = GetAngularVelocity(position, vel, spin, bUseSensorTraj == false, bIsPutting);
            rigid.angularVelocity = calveloc;
        }

        // The vertical difference is dropped, so the distance to the hole cup is measured on the
        // horizontal plane only.
        Vector3 disvec = holecuppos - curPos;
        disvec.y = 0;
        distanceToHolecup = disvec.magnitude;

        Vector3 distancevector = ShotPosition - curPos;
        distancevector.y = 0;
        movingDistance = distancevector.magnitude;
        movingDistanceToFront = distancevector.z;

        // The shadow is hidden while the ball is inside the hole area and shown otherwise.
        // SetActive is called only when the state actually changes.
        if (ballShadow.activeSelf == bUseUpdateHoleCupPos)
        {
            ballShadow.SetActive(!bUseUpdateHoleCupPos);
        }


        // Fires on every simulated step, including the step on which Abort stopped the ball.
        if (cbMoveShot != null)
        {
            cbMoveShot(shotUnixTime, curPos);
        }
    }

    /// <summary>
    /// Picks the threshold by ground type; types not listed, such as bunker, apron or road, fall
    /// back to the heavy-rough value. For example, 0.08 stops on fairway (below 0.1) but keeps
    /// rolling on green (not below 0.05).
    /// </summary>
    bool IsNeedToStopRolling(Define.GroundAttributes attr, Vector3 vel)
    {
        float criteria = 0f;
        switch (attr)
        {
            case Define.GroundAttributes.green:
            case Define.GroundAttributes.teeground:
            case Define.GroundAttributes.common:
            case Define.GroundAttributes.concrete:
            case Define.GroundAttributes.holecup:
            case Define.GroundAttributes.treetrunk:
            case Define.GroundAttributes.treebrush:
            case Define.GroundAttributes.perfect_elasticity:
            case Define.GroundAttributes.inelastic:
            case Define.GroundAttributes.dirtroad:
                criteria = STOP_CRITERIA_VELOCITY_MAG_GREEN;
                break;

            case Define.GroundAttributes.fairway:
            case Define.GroundAttributes.fairway_drivingrange:
                criteria = STOP_CRITERIA_VELOCITY_MAG_FAIRWAY;
                break;

            case Define.GroundAttributes.lightrough:
                criteria = STOP_CRITERIA_VELOCITY_MAG_LR;
                break;

            case Define.GroundAttributes.heavyrough:
            case Define.GroundAttributes.outofbound:
                criteria = STOP_CRITERIA_VELOCITY_MAG_HR;
                break;

            default:
                criteria = STOP_CRITERIA_VELOCITY_MAG_HR;
                break;
        }

        if (vel.magnitude < criteria)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// rpm값을 radian값으로 변경하고 매트릭스에 월드 포지션을 곱해서 오일러각 형태로 반환한다.
    /// </summary>
    /// <param name="rpm"></param>
    /// <returns></returns>
    Vector3 GetAngularVelocity(Vector3 pos, Vector3 vel, Vector3 rpm, bool bFirstBound, bool bPuttingMode)
    {
        Vector3 RadianToSpeed;

        if (bFirstBound == false && bPuttingMode == false)
        {
            // 각속도
            RadianToSpeed = rpm * convertRPMToRadian;
            return Matrix4x4.TRS(pos, Quaternion.LookRotation(vel.normalized, Vector3.up), Vector3.one).MultiplyVector(RadianToSpeed);
        }
        else
        {
            // to roll speed
            RadianToSpeed = (Vector3.right * vel.magnitude) * convertVelToAngVel + rpm;
            // A zero velocity has no look direction, so rolling spin is returned as zero.
            if (vel.normalized != Vector3.zero)
            {
                return Matrix4x4.TRS(pos, Quaternion.LookRotation(vel.normalized, Vector3.up), Vector3.one).MultiplyVector(RadianToSpeed);
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 공의 이동 전, 후 위치에 이동성 오브젝트(캐디, 셔틀)가 있다면 true.
    /// </summary>
    /// <param name="prePos"></param>
    /// <param name="nextPos"></param>
    /// <param name="hit"></param>
    /// <returns></returns>
    int IsHitObjectsOnTheMove(Vector3 prePos, Vector3 nextPos, out RaycastHit hit)
    {
        Vector3 nextDirection = nextPos - prePos;
        float distance = nextDirection.magnitude;
        if (Physics.SphereCast(prePos, ballRadius, nextDirection, out hit, distance, layerMask))
        {
            return 1;
        }
        else if (Physics.Raycast(prePos, nextDirection, out hit, distance + ballRadius, layerMask))
        {
            return 0;
        }

        return -1;
    }

    /// <summary>
    /// Moves curPos to a point that does not pass through the obstacle and keeps the leftover
    /// travel as a reflection. For example, a 1.0 step that hits at 0.7 places the ball one radius
    /// off the surface plus 0.3 along the reflected direction.
    /// </summary>
    bool CheckCollision(Vector3 prePos, ref Vector3 curPos, out RaycastHit hit)
    {
        Vector3 curDirection = curPos - prePos;
        float distance = curDirection.magnitude;

        int hitTypeFlag = IsHitObjectsOnTheMove(prePos, curPos, out hit);
        if (hitTypeFlag == 1)
        {
            // 이 조건부 때문에 공이 낙하하는게 반사각으로 튕긴다.
            if (hit.distance < distance)
            {
                float reflactLength = distance - hit.distance;
                Vector3 reflactOffset = Vector3.Reflect(curDirection, hit.normal).normalized * reflactLength;
                curPos = hit.point + (hit.normal * ballRadius) + reflactOffset;
            }
            else
            {
                curPos = hit.point;
            }

            return true;
        }
        else if (hitTypeFlag == 0)
        {
            // For a ray-only hit, the leftover is at least one radius, so the ball ends clear of
            // the surface even for tiny overshoots.
            if (distance > hit.distance)
            {
                float reflactLength = distance - hit.distance;
                if (reflactLength < ballRadius)
                {
                    reflactLength = ballRadius;
                }
                Vector3 reflactOffset = Vector3.Reflect(curDirection, hit.normal).normalized * reflactLength;
                curPos = hit.point + reflactOffset;
            }
            else
            {
                if ((hit.distance - ballRadius) < distance)
                {
                    curPos = hit.point + Vector3.Reflect(curDirection, hit.normal).normalized * ballRadius;
                }
                else
                {
                    curPos = hit.point;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Resolves an obstacle hit, changes velocity through Bounding or HitTree, then snaps the ball
    /// to the ground. A hit on the RigidObject layer also pushes that Rigidbody after the ball's
    /// own state is settled.
    /// </summary>
    void CollisionCheck(Vector3 prePos, ref Vector3 curPos, ref Vector3 vel, ref Vector3 spin, bool bFlying)
    {
        RaycastHit hit;

        Vector3 velocityAddToRigidBody = vel;
        Rigidbody hitRigidBody = null;
        Vector3 normalToRigidBody = Vector3.zero;
        bool isHitToRigid = false;

        if (CheckCollision(prePos, ref curPos, out hit))
        {
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer("RigidObject"))
            {
                hitRigidBody = hit.rigidbody;
                normalToRigidBody = hit.normal;
                if (hitRigidbodyCallback != null)
                {
                    hitRigidbodyCallback(hit.transform.gameObject, hit.point);
                }
                isHitToRigid = true;
            }

            Vector3 hitPos = hit.point;
            Vector3 hitNormal = hit.normal;
            bool isGround = hit.transform.name.ToLower() == "terrain";

            groundAttributes = GetObjectName(hit);
            // A water hit sets up sinking and returns early, so there is no ground snapping and no
            // push. The callback receives the stored position and velocity from the previous step.
            if (groundAttributes == Define.GroundAttributes.waterhazard)
            {
                bEnterWaterDistance = 0f;
                bEnterWater = true;
                if (hitWaterCallback != null)
                {
                    hitWaterCallback(position, velocity);
                }
                return;
            }


            // Sweeps again along the adjusted path. If the reflected position would still cross
            // something, the ball stays at prePos this step. This reuses hit, which is why hitPos
            // and hitNormal were saved first.
            int bCheck = IsHitObjectsOnTheMove(prePos, curPos, out hit);

            if (bCheck != -1)
            {
                curPos = prePos;
            }

            bool bHitTrunk = false;
            // Tree handling applies only to terrain hits. IsHitTree decides between trunk and
            // canopy from the height of the terrain surfaces above and below the contact.
            if (isGround && IsHitTree(hitPos, ref bHitTrunk))
            {
                if (bHitTree == false)
                {
                    bHitTree = true;
                    if (bHitTrunk == true)
                    {
                        Bounding(Define.GroundAttributes.treetrunk, hitPos, hitNormal, ref vel, ref spin, isHitToRigid);
                        curPos = hitPos + (hitNormal * (ballRadius + detailAcquracy));
                    }
                    else
                    {
                        HitTree(hitPos, ref vel, ref spin);
                    }
                }
            }
            else
            {
                bHitTree = false;

                // The normal velocity is taken before Bounding changes vel, so the rolling
                // re-bounce test uses the impact speed.
                Vector3 velocityNormal = Vector3.Dot(vel, hitNormal) * hitNormal;
                if (bFlying)
                {
                    Bounding(groundAttributes, hitPos, hitNormal, ref vel, ref spin, isHitToRigid);
                }
                else
                {
                    if (isGround == false)
                    {
                        Bounding(groundAttributes, hitPos, hitNormal, ref vel, ref spin, isHitToRigid);
                    }
                    else
                    {
                        // 롤링을 너무 강하게 걷어 올릴 수 있으니 감도를 정해줌
                        if (velocityNormal.magnitude > m_G)
                        {
                            Bounding(groundAttributes, hitPos, hitNormal, ref vel, ref spin, isHitToRigid);
                        }
                    }
                }

                // Sets the ball one radius plus a small gap off the contact, so the next IsRolling
                // cast finds the ground.
                curPos = hitPos + (hitNormal * (ballRadius + detailAcquracy));
            }
        }

        if (IsRolling(curPos, vel, out hit))
        {
            // For a unit normal n, (n × v) × n equals v − (v·n)n. This removes the velocity's
            // component into the surface while keeping the along-surface motion.
            vel = Vector3.Cross(Vector3.Cross(hit.normal, vel), hit.normal);

            Vector3 groundPos = GetBallPositionOnGround(curPos, true);
            // Snaps from the long cast only when the result is within one radius vertically.
            // Otherwise the short cast is used, so a far surface below does not pull the ball
            // down.
            if (Mathf.Abs(groundPos.y - curPos.y) < ballRadius)
            {
                curPos = groundPos;
            }
            else
            {
                curPos = GetBallPositionOnGround(curPos, false);
            }
        }
        else
        {
            curPos = GetBallPositionOnGround(curPos, false);
        }

        // Hit to Rigidbody on Scene
        if (hitRigidBody != null)
        {
            // Pushes into the struck object with magnitude equal to the ball's incoming speed
            // times Define.ShotForce, using ForceMode.Force.
            Vector3 impactForceDirection = -normalToRigidBody;

            float ratio = 1f;
            impactForceDirection = impactForceDirection.normalized * velocityAddToRigidBody.magnitude;
            impactForceDirection *= (Define.ShotForce * ratio);
            hitRigidBody.AddForce(impactForceDirection, ForceMode.Force);
        }
    }

    /// <summary>
    /// The green version skips obstacle sweeps and bouncing. It only flattens the velocity onto the
    /// surface and snaps the ball to the ground.
    /// </summary>
    void CollisionCheck_InGreen(Vector3 prePos, ref Vector3 curPos, ref Vector3 vel, ref Vector3 spin, bool bFlying)
    {
        RaycastHit hit;

        Vector3 velocityAddToRigidBody = vel;
        Rigidbody hitRigidBody = null;
        Vector3 normalToRigidBody = Vector3.zero;
        if (IsRolling(curPos, vel, out hit))
        {
            vel = Vector3.Cross(Vector3.Cross(hit.normal, vel), hit.normal);
            Vector3 groundPos = GetBallPositionOnGround(curPos, true);
            if (Mathf.Abs(groundPos.y - curPos.y) < ballRadius)
            {
                curPos = groundPos;
            }
            else
            {
                curPos = GetBallPositionOnGround(curPos, false);
            }
        }
        else
        {
            curPos = GetBallPositionOnGround(curPos, false);
        }

        // Hit to Rigidbody on Scene
        if (hitRigidBody != null)
        {
            Vector3 impactForceDirection = -normalToRigidBody;

            float ratio = 1f;
            impactForceDirection = impactForceDirection.normalized * velocityAddToRigidBody.magnitude;
            impactForceDirection *= (Define.ShotForce * ratio);
            hitRigidBody.AddForce(impactForceDirection, ForceMode.Force);
        }
    }

    /// <summary>
    /// Sends trigger-style messages to both the struck object and the ball. Neither side needs a
    /// handler, because DontRequireReceiver is used.
    /// </summary>
    void SendMessages(RaycastHit hit, Vector3 vel, Vector3 spin)
    {
        if (hit.collider == null)
        {
            return;
        }

        hit.collider.gameObject.SendMessage("OnTriggerEnter", col, SendMessageOptions.DontRequireReceiver);
        this.gameObject.SendMessage("OnTriggerEnter", hit.collider, SendMessageOptions.DontRequireReceiver);

        if (hit.collider.name.Contains("HZD_"))
        {
            if (bOverWaterArea == false)
            {
                bOverWaterArea = true;
            }
        }

        CollisionInfo crashInfo = new CollisionInfo(hit.collider.gameObject.name, vel, spin, hit.point);
        hit.collider.gameObject.SendMessage("OnTrigger", crashInfo, SendMessageOptions.DontRequireReceiver);
        this.gameObject.SendMessage("OnTrigger", crashInfo, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 날라가는 공의 물리적 움직임.
    /// </summary>
    /// <param name="prePos"></param>
    /// <param name="pos"></param>
    /// <param name="vel"></param>
    private void Fly(Vector3 prePos, ref Vector3 pos, ref Vector3 vel, ref Vector3 spin)
    {
        float velMagnitude = vel.magnitude;
        float velMagnitudeXZ = Mathf.Sqrt(Mathf.Pow(vel.x, 2) + Mathf.Pow(vel.z, 2));

        // The zero guards keep the ratios finite at zero speed or when the ball moves vertically,
        // in which case the spin terms vanish.
        float velocityHypotRatio = (velMagnitude != 0f) ? (velMagnitudeXZ / velMagnitude) : 0f;
        float velocityHypYRatio = (velMagnitude != 0f) ? (vel.y / velMagnitude) : 0f;  // velocity y ratio
        float velocityHypZRatio = (velMagnitudeXZ != 0f) ? (vel.z / velMagnitudeXZ) : 0f;  // velocity z ratio
        float velocityHypXRatio = (velMagnitudeXZ != 0f) ? (vel.x / velMagnitudeXZ) : 0f;  // velocity x ratio

        float cSideSpin = 0.0f;
        float cBackSpin = 0.0f;
        float cRollSpin = 0.0f;
        coefficient.SpinCoefficient_Interpolation(vel, spin, out cSideSpin, out cBackSpin, out cRollSpin);

        /// <summary>
        /// 현재의 가속
        /// </summary>
        Vector3 acceleration;

        float dragA = (velMagnitude * velMagnitude) * m_fAreaDensity * m_fBallProjectionArea / (2.0f * ballMass);

        acceleration.x = (cRollSpin * velocityHypZRatio - cBackSpin * velocityHypXRatio * velocityHypYRatio - cSideSpin * velocityHypXRatio * velocityHypotRatio) * dragA
                        + Physics.gravity.x;
        acceleration.y = (cBackSpin * velocityHypotRatio - cSideSpin * velocityHypYRatio) * dragA + Physics.gravity.y;
        acceleration.z = -(cRollSpin * velocityHypXRatio + cBackSpin * velocityHypZRatio * velocityHypYRatio + cSideSpin * velocityHypZRatio * velocityHypotRatio) * dragA
                        + Physics.gravity.z;

        Vector3 windspeedvec = Vector3.zero;
        ApplyWindFactor(ref windspeedvec, vel, playerLevel);
        acceleration += (windspeedvec);

        pos = pos + (vel * Time.fixedDeltaTime) + ((0.5f * acceleration) * Time.fixedDeltaTime * Time.fixedDeltaTime);
        vel = vel + acceleration * Time.fixedDeltaTime;

        ballState = BallState.FLY;

        CollisionCheck(prePos, ref pos, ref vel, ref spin, true);
    }

    /// <summary>
    /// Splits a drag-like acceleration, factor × w² × CW, into the horizontal travel direction and
    /// its right-hand side, using the signed angle between the travel and the wind. Zero wind
    /// returns early and leaves windAcc as the caller set it.
    /// </summary>
    private void ApplyWindFactor(ref Vector3 windAcc, Vector3 vel, Define.PlayerLevel level)
    {
        float windSpeed = windData.magnitude;
        if (windSpeed <= 0f)
        {
            return;
        }
        vel.y = 0;
        vel.Normalize();
        Vector3 v1 = windData.normalized;
        float angle = Vector3.Angle(vel, v1);
        if (Vector3.Cross(vel, v1).y < 0)
        {
            angle = -angle;
        }
        float windComplentZ = Mathf.Cos(angle * 0.017453292f);
        float windComplentX = Mathf.Sin(angle * 0.017453292f);

        Vector3 right = Vector3.Cross(Vector3.up, vel.normalized).normalized;
        Vector3 front = Vector3.Cross(right, Vector3.up).normalized;
        float factor = m_fAreaDensity * m_fBallProjectionArea / (2.0f * ballMass);

        front = front * factor * Mathf.Pow(windSpeed, 2) * CW * windComplentZ;
        right = right * factor * Mathf.Pow(windSpeed, 2) * CW * windComplentX;

        windAcc = (front + right) * physicalMaterial.GetWindFactor(level);
    }

    /// <summary>
    /// Applies the wind acceleration alone for deltaTime, using constant-acceleration kinematics
    /// for both position and velocity.
    /// </summary>
    private void ApplyWindFactor(ref Vector3 pos, ref Vector3 vel, float deltaTime)
    {
        Vector3 windAcc = Vector3.zero;
        ApplyWindFactor(ref windAcc, vel, playerLevel);

        pos = pos + 0.5f * windAcc * deltaTime * deltaTime;
        vel = vel + windAcc * deltaTime;
    }

    /// <summary>
    /// Sinks 0.001 per step, so the 2 m limit takes about 2000 steps, or 40 s at 0.02 s. It stops
    /// earlier, resting one radius above it, if Default-layer ground comes within reach.
    /// </summary>
    private void Underwater(ref Vector3 pos)
    {
        float moveDistance = detailAcquracy;
        bEnterWaterDistance += moveDistance;

        pos.y -= moveDistance;

        if (bEnterWaterDistance > 2f)
        {
            Abort();
            return;
        }

        RaycastHit hit;
        if (Physics.SphereCast(pos + new Vector3(0, ballRadius, 0), ballRadius, Vector3.down, out hit, ballRadius, terrainLayer))
        {
            pos = hit.point + (hit.normal * ballRadius);
            Abort();
        }
    }
    #endregion

    #region Dynamics System
    /// <summary>
    /// 임팩트 업데이트.
    /// </summary>
    void Update()
    {
        if (bHitBall == true && bEnableShot == true)
        {
            Vector3 ShotPos = this.transform.position;
            Vector3 ShotDir = Camera.main.transform.forward;

            if (IsPuttingMode())
            {
                // normalized × magnitude reproduces the vector, so this only scales it by
                // puttingSpeed. The velocity is then projected along the ground slope.
                ShotVelocity = ShotVelocity.normalized * ShotVelocity.magnitude * puttingSpeed;
                ShotVelocity = GetSurfaceDirection(ShotPos, ShotVelocity);
            }

            Init(ShotPos, ShotDir, ShotVelocity, ShotAngularVelocity);
            SetShotDataFromSensor(shotSpeed, shotLaunchAngle, shotSideAngle, shotBackSpin, shotSideSpin);
            Shot();
            bHitBall = false;
        }
    }
    #endregion

    #region Impact Ground Attributes
    /// <summary>
    /// Ground Attributes - Roll
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="vel"></param>
    /// <param name="type"></param>
    private void Roll(Define.GroundAttributes groundAttribute, Vector3 normal, Vector3 prePos, ref Vector3 pos, ref Vector3 vel, ref Vector3 spin)
    {
        float CrollingFriction = physicalMaterial.GetCF(groundAttribute);
        float CrollingFriction2 = physicalMaterial.GetCRF(groundAttribute);

        float currentVelocity = vel.magnitude;
        physicalMaterial.Get_CF(currentVelocity, ref CrollingFriction);

        CrollingFriction += Mathf.Abs(currentVelocity) * CrollingFriction2;

        /// <summary>
        /// Normal Vector
        /// </summary>
        Vector3 normalVec = normal;                               // Unity : 법선벡터도 대입만 하면 됨

        /// <summary>
        /// 수직항력
        /// </summary>
        Vector3 normalForce = Vector3.Dot(vel, normalVec) * normalVec;    // 수직항력

        /// <summary>
        /// 순수하게 앞으로 굴러가는 속도의 합
        /// </summary>
        Vector3 tempup = vel - normalForce;

        /// <summary>
        /// 벡터의 단위화.
        /// </summary>
        Vector3 rollingBallVelocityVector = tempup.normalized;    // 구름운동하는 공의 속도벡터를 단위벡터로 변환
        // The in-plane direction perpendicular to the motion, used to take the cross-slope
        // component of gravity.
        Vector3 rollingBottomSurfaceVector = Vector3.Cross(rollingBallVelocityVector, normalVec);


        float scalar_angle = Mathf.Abs(Vector3.Dot(Physics.gravity, normalVec));
        Vector3 gravityAccOnHorizon = Vector3.Dot(Physics.gravity, rollingBottomSurfaceVector) * rollingBottomSurfaceVector;
        Vector3 gravityAccOnVertical = Vector3.Dot(Physics.gravity, rollingBallVelocityVector) * rollingBallVelocityVector;
        Vector3 friction = Vector3.zero;

        if (IsOnPuttingZone(groundAttribute))
        {
            float greenFactor = physicalMaterial.GetGreenFactor(playerLevel);
            friction = (greenFactor * gravityAccOnHorizon + greenFactor * gravityAccOnVertical) * m_G - scalar_angle * CrollingFriction * tempup.normalized;
        }
        else
        {
            friction = (gravityAccOnHorizon + gravityAccOnVertical) * m_G - scalar_angle * CrollingFriction * tempup.normalized;
        }

        /// <summary>
        /// 현재의 가속
        /// </summary>
        vel = vel + friction * Time.fixedDeltaTime;
        Vector3 acceleration = vel * Time.fixedDeltaTime + ((0.5f * friction) * Time.fixedDeltaTime * Time.fixedDeltaTime);
        pos = pos + acceleration;
        ballState = BallState.ROLL;

        // Green ground uses the lighter check without obstacle sweeps. Every other ground can
        // still bounce off objects while rolling.
        if (groundAttribute != Define.GroundAttributes.green)
        {
            CollisionCheck(prePos, ref pos, ref vel, ref spin, false);
        }
        else
        {
            CollisionCheck_InGreen(prePos, ref pos, ref vel, ref spin, false);
        }

        // Halving each step leaves 1/32 of the spin after five steps, so residual sensor spin dies
        // out quickly once rolling starts.
        spin = spin * 0.5f;

        if (groundAttribute != Define.GroundAttributes.holecup)
        {
            if (firstRoll == false)
            {
                firstRoll = true;
                vFirstRoll = pos;
            }

            rollDistance = (vFirstRoll - pos).magnitude;

            // A roll step on water kills the velocity. The speed check in FixedUpdate then stops
            // the ball on the same step.
            if (groundAttribute == Define.GroundAttributes.waterhazard)
            {
                vel = Vector3.zero;
            }
        }

        bUseSensorTraj = false;
    }

    /// <summary>
    /// Uses the full field-type query, which casts from 10 m above, so an out-of-bounds spot is
    /// never putter-eligible.
    /// </summary>
    public bool IsAbleToUsePutter(Vector3 pos)
    {
        return IsOnPuttingZone(GetFieldType(pos));
    }

    public bool IsOnPuttingZone(Define.GroundAttributes attribute)
    {
        if (attribute == Define.GroundAttributes.green ||
            attribute == Define.GroundAttributes.apron)
            return true;

        return false;
    }

    /// <summary>
    /// Ground Attributes - Hit Tree
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="vel"></param>
    /// <param name="spin"></param>
    private void HitTree(Vector3 pos, ref Vector3 vel, ref Vector3 spin)
    {
        if (hitTreeCallback != null)
        {
            hitTreeCallback(pos, vel);
        }
        vel *= 30 * 0.01f;
        spin = Vector3.zero;
        bUseSensorTraj = false;
    }

    /// <summary>
    /// Ground Attributes - Bounding
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="normal"></param>
    /// <param name="preVel"></param>
    /// <param name="vel"></param>
    /// <param name="spin"></param>
    private void Bounding(Define.GroundAttributes groundAttribute, Vector3 pos, Vector3 normal, ref Vector3 vel, ref Vector3 spin, bool bHitRigidObject = false)
    {
        if (cbBoundShot != null)
        {
            cbBoundShot(shotUnixTime, pos);
        }

        // Putting uses a separate coefficient set, so a putt off a surface reacts differently from
        // a full shot off the same ground.
        float CrestitutionRatio = (bIsPutting == true) ? physicalMaterial.GetRCBR(groundAttribute) : physicalMaterial.GetCBR(groundAttribute);
        float CboundingFriction = (bIsPutting == true) ? physicalMaterial.GetRCBF(groundAttribute) : physicalMaterial.GetCBF(groundAttribute);
        float CspinSpeedRatio = physicalMaterial.GetCSS(groundAttribute);
        float CspinAxisVariationRatio = physicalMaterial.GetCSV(groundAttribute);

        float ballDiameter = Mathf.Sqrt(m_fBallProjectionArea / Mathf.PI) * 2f;        // 2 * r  ==>  sqrt(A / π) * 2  = sqrt(4A / π)   = sqrt(4A / π) = 2 * sqrt(A / π)
        float timeToStop = physicalMaterial.GetCWV(groundAttribute);

        Vector3 preVel = vel;
        Vector3 onSpin = spin;
        onSpin = matTransform.MultiplyVector(onSpin);

        // 수직항력
        Vector3 normalVelVec = Vector3.Dot(vel, normal) * normal;                 // 수직항력

        // 순수하게 앞으로 굴러가는 속도의 합
        Vector3 vHorizon = vel - normalVelVec;

        // 단위벡터화.    각 축에서 속도 비율만 나옴.
        Vector3 vHorizonN = vHorizon.normalized;

        Vector3 normalN = normal;
        Vector3 vBottomN = Vector3.Cross(vHorizonN, normalN);

        // Angle(normal, −vel) is 0 for a straight-down hit. 90 minus it gives the elevation above
        // the surface, which is 90 for vertical and near 0 for grazing.
        float fAttackAngle = Vector3.Angle(normal, -vel.normalized);
        fAttackAngle = 90f - fAttackAngle;
        physicalMaterial.Get_CBR_CBF(fAttackAngle, ref CrestitutionRatio, ref CboundingFriction);
        Vector3 spinVertical = Vector3.Dot(onSpin, vBottomN) * vBottomN;
        Vector3 spinPlane = Vector3.Dot(onSpin, normalN) * normalN;
        Vector3 spinHorizon = Vector3.Dot(onSpin, vHorizonN) * vHorizonN;

        Vector3 nvel = Vector3.zero;
        Vector3 nvelN = -CrestitutionRatio * normalVelVec;  // Z 대비 유무 CrestitutionRatio                     //반발력이후의 속도
        Vector3 nvelR = CboundingFriction * vHorizon;                //마찰력

        Vector3 vspinVertical = CspinSpeedRatio * spinVertical;   //회전력
        Vector3 vspinPlane = CspinSpeedRatio * spinPlane;
        Vector3 vspinHorizon = CspinSpeedRatio * spinHorizon;

        //샷일 때는 마찰력까지만 적용하고 이후는 무시한다.
        if (bIsPutting == false)
        {
            //normalHorizon을 중심으로 회전운동한 velocity
            Vector3 addVelH = Vector3.zero;
            Vector3 addVelV = Vector3.zero;

            // The spin-to-velocity lever grows with the ground's time coefficient CWV. The added
            // speed is the spin magnitude times this radius times sqrt(1 − CSV²), and it points
            // along normal × (spin change).
            float HorizonRadius = ballDiameter * Mathf.Sqrt(timeToStop * 0.5f);
            float nvelHorizon = spinHorizon.magnitude;
            float nvelHorizonLimit = spinHorizon.magnitude * HorizonRadius * Mathf.Sqrt(1f - (CspinAxisVariationRatio * CspinAxisVariationRatio));
            addVelH = vspinHorizon - spinHorizon;
            nvelHorizon = addVelH.magnitude;
            // When CspinSpeedRatio is 1 the spin does not change, addVelH is zero, and the
            // division is skipped.
            if (nvelHorizon > 0)
            {
                addVelH *= (nvelHorizonLimit / nvelHorizon);
                addVelH = Vector3.Cross(normal, addVelH);
                nvelR += addVelH;
            }

            float nvelVertical = spinVertical.magnitude;
            float nvelVerticalLimit = spinVertical.magnitude * HorizonRadius * Mathf.Sqrt(1f - (CspinAxisVariationRatio * CspinAxisVariationRatio));
            addVelV = vspinVertical - spinVertical;
            nvelVertical = addVelV.magnitude;
            if (nvelVertical > 0)
            {
                addVelV *= (nvelVerticalLimit / nvelVertical);
                addVelV = Vector3.Cross(normal, addVelV);
                nvel += addVelV;
            }
        }

        // OUTPUT
        vel = nvel + nvelN + nvelR;
        spin = vspinVertical + vspinPlane + vspinHorizon;
        // Spin was handled in world axes, so it is rotated back into the shot frame in which
        // angularVelocity is stored.
        spin = matTransform.inverse.MultiplyVector(spin);

        // The first bound fixes carryDistance from ShotPosition and switches flight to physics.
        if (vFirstBound == Vector3.zero)
        {
            bUseSensorTraj = false;
            vFirstBound = pos;
            bIsFirstBound = true;
            carryDistance = (ShotPosition - vFirstBound).magnitude;
        }

        // A bound against a RigidObject still fires cbBoundShot above but not boundingCallback.
        if (boundingCallback != null && bHitRigidObject == false)
        {
            boundingCallback(pos, preVel, normal, groundAttribute);
        }
    }
    #endregion

    /// <summary>
    /// Infinity 체크시 공 중심에서 Raycasting, Infinity를 넘어갈 시 끝날 모양 비어둠.
    /// 땅에 넣을 수 있을만한 최종 좌표를 반환
    /// </summary>
    /// <param name="position">땅에 위치를 찾아야할 위치</param>
    /// <param name="bInfinity">infinity 체크할 것인지. 공 스피드 0으로 수렴하는 느낌을 낼 것인가</param>
    /// <returns></returns>
    public Vector3 GetBallPositionOnGround(Vector3 position, bool bInfinity = true)
    {
        RaycastHit hit;
        Vector3 down = Vector3.down;
        Vector3 from = bInfinity ? position - down * 1.0f : position - down * ballRadius;
        float m_Dist = bInfinity ? Mathf.Infinity : ballRadius;

        if (Physics.SphereCast(from, ballRadius, down, out hit, m_Dist, layerMask))
        {
            position = hit.point + hit.normal * (ballRadius + detailAcquracy);
        }
        else if (Physics.Raycast(from, down, out hit, bInfinity ? m_Dist : m_Dist + ballRadius, layerMask))
        {
            Vector3 relativeFootPos = hit.point + new Vector3(0f, ballRadius, 0f);
            RaycastHit footHit;
            Vector3 _normal = hit.normal;

            if (Physics.Raycast(relativeFootPos, -_normal, out footHit, Mathf.Infinity, layerMask))
            {
                float heightDif = ballRadius * ballRadius / footHit.distance;
                position = footHit.point + new Vector3(0, heightDif + detailAcquracy, 0f);
            }
            else
            {
                position = hit.point + hit.normal * (ballRadius + detailAcquracy);
            }
        }
        else
        {
            if (bInfinity)
            {
                Debug.LogError("something is wrong");
            }
        }

        return position;
    }

    /// <summary>
    /// 공을 주어진 좌표 공중에 배치. 
    /// </summary>
    /// <param name="_position">공을 배치할 위치</param>
    /// <param name="autoMoveToGround">true : 공중에 배치 후 수직으로 땅으로 내림. false : 공중에서 자유낙하(낙하 스피드는 0)</param>
    public void DropTheBall(Vector3 _position, bool autoMoveToGround = false)
    {
        if (autoMoveToGround)
        {
            _position = GetBallPositionOnGround(_position, true);
        }

        Abort();
        this.transform.position = _position;
        rigid.position = _position;
        position = _position;
        previousPosition = _position;
    }

    public bool IsSleeping()
    {
        return !bBallMoving;
    }

    /// <summary>
    /// Reports the end of a shot with the transform's position and notifies the end-of-move event.
    /// Abort does not call this.
    /// </summary>
    public void CallbackEndShot()
    {
        if (cbEndShot != null)
        {
            cbEndShot(shotUnixTime, this.transform.position);
        }

        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EndBallMove);
    }

    /// <summary>
    /// 공이 멈춘 상태로 만든다.
    /// </summary>
    public void Abort()
    {
        rigid.freezeRotation = false;
        rigid.linearVelocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.linearDamping = rigidbodydrag_FLY;
        rigid.useGravity = false;
        velocity = Vector3.zero;
        angularVelocity = Vector3.zero;

        rigid.Sleep();

        ballState = BallState.STOP;
        bBallMoving = false;
        bEnterWater = false;
        if (stopBallCallback != null)
        {
            stopBallCallback();
        }
    }

    /// <summary>
    /// 공의 물리적 해석을 위한 초기값 설정.
    /// </summary>
    /// <param name="_shotPos"></param>
    /// <param name="_direction"></param>
    /// <param name="_velocity"></param>
    /// <param name="_angularVelocity"></param>
    private void Init(Vector3 _shotPos, Vector3 _direction, Vector3 _velocity, Vector3 _angularVelocity)
    {
        DropTheBall(_shotPos, true);
        _direction[1] = 0;
        _direction.Normalize();
        ShotVelocity = _velocity;
        ShotAngularVelocity = _angularVelocity;
        ShotPosition = _shotPos;
        direction = _direction;
        forward = direction;
        velocity = _velocity;
        angularVelocity = _angularVelocity;
        previousPosition = _shotPos;
        bNewShotDataAvailable = true;
        bHoleIn = false;
        heightDistance = 0;
    }

    /// <summary>
    /// Hit Golf Ball.
    /// 해당 매소드가 호출되고, 실행 되며 볼이 이동한다.
    /// </summary>
    private void Shot()
    {
        // shot callback
        if (cbBeginShot != null)
        {
            cbBeginShot(shotUnixTime, ShotPosition);
        }

        shotTime = Time.realtimeSinceStartup;
        OutputDebug.Log("[LOG] Checked Hit : " + DateTime.Now.Millisecond);

        // Slow launches get a small boost: 0.8 becomes 0.88 (×1.1), and 1.5 becomes 1.575 (×1.05).
        // Launches of 2 or more are unchanged.
        if (velocity.magnitude < 1f)
        {
            velocity *= 1.1f;
        }
        else if (velocity.magnitude < 2f)
        {
            velocity *= 1.05f;
        }

        //위치보정하고
        Vector3 surfaceNormal = Vector3.up;
        RaycastHit hit;
        // If this ray misses, the surface normal stays up and shotCallback later receives the
        // default zero normal from hit.
        if (Physics.Raycast(ShotPosition, Vector3.down, out hit, Mathf.Infinity, layerMask))
        {
            surfaceNormal = hit.normal;
            groundAttributes = GetGroundAttribute(hit.point);
            shotAttr = groundAttributes;
        }

        this.transform.position = ShotPosition;

        //위치보정후 행렬
        matTransform = Matrix4x4.TRS(Vector3.zero, Quaternion.LookRotation(direction, Vector3.up), Vector3.one);
        velocity = matTransform.MultiplyVector(velocity);

        if (IsPuttingMode())
        {
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, surfaceNormal.normalized);
            velocity = rotation * velocity;
        }

        //속도벡터 (스피드의 X,Z 벡터값)
        position = ShotPosition;
        previousPosition = ShotPosition;

        //yz평면에 사영된 부분의 속도벡터값
        Vector3 heightVelocityVector = new Vector3(velocity.x, 0, velocity.z);

        //입사각?
        float radiationAccidenceAngle = Vector3.Angle(velocity, heightVelocityVector);

        //드라이버 = spin coefficient 1
        //아이언 = spin coefficient 0  ==>  param 12
        float borderAngle = 12;

        // A launch within 12° of horizontal selects coefficient set 1, and a steeper launch
        // selects set 0.
        if (radiationAccidenceAngle <= borderAngle)
            coefficient.SpinCoefficient(1);
        else
            coefficient.SpinCoefficient(0);

        rigid.WakeUp();
        collisionState = "READY";

        // for sensor spin
        rigid.AddTorque(angularVelocity, ForceMode.VelocityChange);


        // controller system
        bBallMoving = true;
        bIsFirstBound = false;
        firstRoll = false;
        bUseSensorTraj = true;
        vFirstBound = Vector3.zero;
        vFirstRoll = position;
        carryDistance = 0;
        rollDistance = 0;
        totalDistance = 0;
        holecupInfo = null;

        if (shotCallback != null)
        {
            shotCallback(position, velocity, hit.normal, groundAttributes);
        }

        // Sensor playback starts from the segment between points 1 and 2.
        currentIdx = 1;

        // make a ball trajectory shot direction

        //y축을 중심으로 센서 방위각만큼의 회전각을 구해준다.
        Vector3 forward = new Vector3(0f, 0f, 1f);
        float angleBetweenVelAndForward = Vector3.Angle(direction, forward);
        // The cross product's y sign gives the turn direction. For example, direction +X gives 90°
        // and a negative y, so the angle stays +90 and Euler(0, 90, 0) turns +Z into +X.
        if (Vector3.Cross(direction, forward).y > 0)
        {
            angleBetweenVelAndForward *= -1f;
        }
        shotReviseRotation = Quaternion.Euler(0f, angleBetweenVelAndForward, 0f);
    }

    #region 센서 데이터

    /// <summary>
    /// 센서로부터 샷을 했다면, 센서로부터 넘어온 데이터가 저장되어 있다.
    /// </summary>
    /// <returns>센서로부터 데이터를 받았다면 true, 아니면 false</returns>
    public float GetShotSpeed() { return shotSpeed; }
    public float GetShotLaunchAngle() { return shotLaunchAngle; }
    public float GetShotSideAngle() { return shotSideAngle; }
    public float GetBackSpin() { return shotBackSpin; }
    public float GetSideSpin() { return shotSideSpin; }
    public float GetClubSpeed() { return clubSpeed; }
    #endregion

    /// <summary>
    /// 이하 내부 관리 함수
    /// </summary>
    #region Utility

    /// <summary>
    /// 센서에서 리턴받은 py 벡터값 pos를 반환.
    /// 리턴값이 있는 경우(true), 없는 경우(false) 분석해야 함.
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    private bool TryGetFlighyPoint(int idx, ref Vector3 pos)
    {
        // Only the upper bound is checked against HWSensor's count.
        if (idx < HWSensor.Instance.trajCount)
        {
            pos = HWSensor.Instance.GetTrajectoryPoint(idx);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 특정 순간에 볼이 위치해야 하는 곳
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool TryGetFlightPosition(int idx, ref Vector3 pos)
    {
        if (TryGetFlighyPoint(idx, ref pos))
        {
            pos = ShotPosition + shotReviseRotation * pos;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 데이터 배열 갯수
    /// </summary>
    /// <returns></returns>
    public int GetMaxTrajectoryCount()
    {
        return HWSensor.Instance.trajCount;
    }

    public void SetPlayerLevel(Define.PlayerLevel level)
    {
        playerLevel = level;
    }

    /// <summary>
    /// 볼이 떨어질 지면에 평행하게 지면과 직각인 방향으로 볼을 쏜다.
    /// </summary>
    /// <param name="vShotPos"></param>
    /// <param name="vShotDirection"></param>
    /// <returns></returns>
    public Vector3 GetSurfaceDirection(Vector3 vShotPos, Vector3 vShotDirection)
    {
        vShotDirection.y = 0;
        RaycastHit hit;
        if (Physics.Raycast(vShotPos, Vector3.down, out hit, Mathf.Infinity, layerMask))
        {
            return Vector3.Cross(Vector3.Cross(hit.normal, vShotDirection.normalized), hit.normal) * vShotDirection.magnitude;
        }
        else
        {
            return vShotDirection;
        }
    }

    /// <summary>
    /// Projects dir onto the ground under pos and returns its elevation in degrees, 90 minus the
    /// angle from up: positive uphill, negative downhill, 0 on flat ground or on a miss.
    /// </summary>
    public float GetSurfaceAngle(Vector3 pos, Vector3 dir)
    {
        RaycastHit hit;
        if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, layerMask))
        {
            dir = Vector3.Cross(Vector3.Cross(hit.normal, dir.normalized), hit.normal).normalized;
            float angle = Vector3.Angle(Vector3.up, dir);
            return 90f - angle;
        }
        return 0;
    }

    /// <summary>
    /// 발사 위치 or 볼이 떨어질 예상 위치의 실제 월드 맵상의 지면과 픽셀이 충돌하는 포인트 좌표
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Vector3 GetSurfacePosition(Vector3 pos)
    {
        return GetPositionOnObjects(pos, layerMask);
    }

    /// <summary>
    /// pos좌표에서 true를 반환하는 경우만 해당 지점에 있는 terrain 컴포넌트가 달린 지형에 공을 드랍함
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="retPos"></param>
    /// <returns></returns>
    public bool TryGetPositionOnTerrain(Vector3 pos, ref Vector3 retPos, float distance = Mathf.Infinity)
    {
        List<RaycastHit> data = new List<RaycastHit>();
        distance = distance == Mathf.Infinity ? distance : distance + 100f;
        RaycastHit[] retHit = Physics.RaycastAll(pos + new Vector3(0f, 100f, 0f), Vector3.down, distance, terrainLayer);
        for (int i = 0; i < retHit.Length; i++)
        {
            if (retHit[i].transform.name.ToLower() == "terrain")
            {
                data.Add(retHit[i]);
            }
        }

        if (data.Count <= 0)
        {
            return false;
        }
        else if (data.Count == 1)
        {
            retPos = GetSurfacePosition(data[0].point);
        }
        else
        {
            int min = 0;
            float minHeigh = Mathf.Infinity;

            for (int i = 0, count = data.Count; i < count; i++)
            {
                if (minHeigh > data[i].point.y)
                {
                    minHeigh = data[i].point.y;
                    min = i;
                }
            }

            retPos = data[min].point;
        }


        Vector3 tempPos = retPos;
        if (GetFieldType(ref tempPos) == Define.GroundAttributes.waterhazard && tempPos.y > retPos.y)
        {
            retPos = tempPos;
        }


        return true;
    }

    /// <summary>
    /// pos좌표에서 픽셀과 오브젝트가 충돌하는 월드상의 좌표를 반환한다.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    Vector3 GetPositionOnObjects(Vector3 pos, int layer)
    {
        RaycastHit hit;
        Vector3 origin = pos;
        pos.y += 100;
        if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, layer))
        {
            return hit.point;
        }
        else
        {
            return origin;
        }
    }

    /// <summary>
    /// 공의 현재 속력 반환
    /// </summary>
    /// <returns></returns>
    public float GetBallSpeed()
    {
        return velocity.magnitude;
    }

    public Vector3 GetBallVelocity()
    {
        return velocity;
    }

    /// <summary>
    /// 3개의 점 사이의 부드럽게 보간된 결과를 얻는다.
    /// </summary>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public Vector3 GetSplinePoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1 - t;
        return oneMinusT * oneMinusT * p0 + 2 * oneMinusT * t * p1 + t * t * p2;
    }

    /// <summary>
    /// 현재 볼 좌표에서 텍스쳐 정보를 0~1 float 형태로 리턴. 공과 닿지 않는다.
    /// </summary>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public float[] GetTextureMix(Vector3 worldPos)
    {
        if (cTerrain == null)
        {
            cTerrain = Terrain.activeTerrains[0];
            if (cTerrain.name.Contains("_far") || cTerrain.name.Contains("_Far") || cTerrain.name.Contains("_y0"))
            {
                cTerrain = Terrain.activeTerrains[1];
            }
            Debug.Log("...... " + cTerrain.name);
            cTerrainData = cTerrain.terrainData;
            vTerrainPos = cTerrain.transform.position;
        }

        int mapX = (int)(((worldPos.x - vTerrainPos.x) / cTerrainData.size.x) * cTerrainData.alphamapWidth);
        int mapZ = (int)(((worldPos.z - vTerrainPos.z) / cTerrainData.size.z) * cTerrainData.alphamapHeight);

        // 현재 텍스쳐 정보 어레이 가져옴
        float[,,] splatMapData = cTerrainData.GetAlphamaps(mapX, mapZ, 1, 1);

        float[] arrayCount = new float[splatMapData.GetUpperBound(2) + 1];
        for (int t = 0; t < arrayCount.Length; t++)
        {
            // 반환되는 float, 높을수록 가중치 높음
            arrayCount[t] = splatMapData[0, 0, t];
        }
        return arrayCount;
    }

    /// <summary>
    /// Returns the index of the largest weight. Ties keep the first one, and all-zero weights give
    /// 0.
    /// </summary>
    public int GetMainTexture(Vector3 worldPos)
    {
        float[] mix = GetTextureMix(worldPos);

        float maxMix = 0;
        int maxIndex = 0;

        for (int n = 0; n < mix.Length; n++)
        {
            if (mix[n] > maxMix)
            {
                maxIndex = n;
                maxMix = mix[n];
            }
        }
        return maxIndex;
    }
    #endregion

    #region Get Infomation
    /// <summary>
    /// Matches name fragments in a fixed order and the first match wins, so, for example,
    /// "bridge_Road" maps to concrete before "Road" is checked. Only the exact name "hole" maps to
    /// green, and anything unmatched is common.
    /// </summary>
    private Define.GroundAttributes GetObjectAttribute(string objectName)
    {
        if (objectName.Contains("HZD_"))
        {
            return Define.GroundAttributes.waterhazard;
        }
        else if (objectName.Contains("GRN_"))
        {
            return Define.GroundAttributes.green;
        }
        else if (objectName.Contains("FWY_"))
        {
            return Define.GroundAttributes.fairway;
        }
        else if (objectName.Contains("FWYDR_"))
        {
            return Define.GroundAttributes.fairway_drivingrange;
        }
        else if (objectName.Contains("FRG_"))
        {
            return Define.GroundAttributes.apron;
        }
        else if (objectName.Contains("BNK_"))
        {
            return Define.GroundAttributes.bunker;
        }
        else if (objectName.Contains("TBA_"))
        {
            return Define.GroundAttributes.teeground;
        }
        else if (objectName.Contains("RGH_"))
        {
            return Define.GroundAttributes.lightrough;
        }
        else if (objectName.Contains("HRG_"))
        {
            return Define.GroundAttributes.heavyrough;
        }
        else if (objectName.Contains("ROD_") || objectName.Contains("road_"))
        {
            return Define.GroundAttributes.road;
        }
        else if (objectName.Contains("rock") || objectName.Contains("Rock") || objectName.Contains("ROCK"))
        {
            return Define.GroundAttributes.concrete;
        }
        else if (objectName.Contains("bridge_"))
        {
            return Define.GroundAttributes.concrete;
        }
        else if (objectName.Contains("MUD_"))
        {
            return Define.GroundAttributes.dirtroad;
        }
        else if (objectName.Contains("Road"))
        {
            return Define.GroundAttributes.road;
        }
        else if (objectName == "hole")
        {
            return Define.GroundAttributes.green;
        }
        else if (objectName.Contains("_Far") || objectName.Contains("OB_"))
        {
            return Define.GroundAttributes.outofbound;
        }
        else if (objectName.Contains("PFT_"))
        {
            return Define.GroundAttributes.perfect_elasticity;
        }
        else if (objectName.Contains("INEL_"))
        {
            return Define.GroundAttributes.inelastic;
        }
        else
        {
            return Define.GroundAttributes.common;
        }
    }

    /// <summary>
    /// 낙하하는 좌표를 받아서 해당 좌표의 Tag명을 String형태로 반환
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Define.GroundAttributes GetFieldType(ref Vector3 pos)
    {
        pos = pos + new Vector3(0, 10, 0);

        Define.GroundAttributes highestHitType;

        RaycastHit firstHit;
        if (Physics.Raycast(pos, Vector3.down, out firstHit, Mathf.Infinity, layerMask))
        {
            if (firstHit.transform.name.ToLower() == "terrain")
            {
                highestHitType = GetTerrainTextureType(pos);
            }
            else
            {
                highestHitType = GetObjectAttribute(firstHit.transform.name);
            }
        }
        else
        {
            Debug.LogError("something is wrong");
            highestHitType = Define.GroundAttributes.outofbound; // default
        }

        pos = firstHit.point;
        if (highestHitType == Define.GroundAttributes.waterhazard)
        {
            return highestHitType;
        }

        else
        {
            if (IsInbound(pos) == false)
            {
                highestHitType = Define.GroundAttributes.outofbound;
            }
        }

        return highestHitType;
    }

    /// <summary>
    /// 낙하하는 좌표를 받아서 해당 좌표의 Tag명을 String형태로 반환.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Define.GroundAttributes GetFieldTypeAfterStop(ref Vector3 pos)
    {
        pos = pos + new Vector3(0, 10, 0);

        Define.GroundAttributes highestHitType;

        RaycastHit firstHit;
        if (Physics.Raycast(pos, Vector3.down, out firstHit, Mathf.Infinity, layerMask))
        {
            if (firstHit.transform.name.ToLower() == "terrain")
            {
                highestHitType = GetTerrainTextureType(pos);
            }
            else
            {
                highestHitType = GetObjectAttribute(firstHit.transform.name);
            }
        }
        else
        {
            Debug.LogError("something is wrong");
            highestHitType = Define.GroundAttributes.outofbound; // default
        }

        pos = firstHit.point;
        if (highestHitType == Define.GroundAttributes.waterhazard)
        {
            return highestHitType;
        }
        else
        {
            if (IsInbound(pos) == false)
            {
                highestHitType = Define.GroundAttributes.outofbound;
            }
            else if (Define.GroundAttributes.outofbound == highestHitType)
            {
                Debug.LogWarning("OB : " + highestHitType + " ==> " + Define.GroundAttributes.outofbound_safe);
                highestHitType = Define.GroundAttributes.outofbound_safe;
            }
        }

        return highestHitType;
    }

    /// <summary>
    /// 현재 볼의 위치를 Tag명을 String형태로 반환.
    /// </summary>
    /// <returns></returns>
    public Define.GroundAttributes GetNowFieldType()
    {
        return GetFieldType(this.transform.position);
    }

    /// <summary>
    /// 현재 볼의 위치를 Tag명을 String형태로 반환.
    /// </summary>
    /// <returns></returns>
    public Define.GroundAttributes GetFieldType(Vector3 pos)
    {
        return GetFieldType(ref pos);
    }

    /// <summary>
    /// 현재 볼의 위치를 Tag명을 String형태로 반환.
    /// </summary>
    /// <returns></returns>
    public Define.GroundAttributes GetFieldTypeAfterStop(Vector3 pos)
    {
        return GetFieldTypeAfterStop(ref pos);
    }

    /// <summary>
    /// 코스 관련 스크립트.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsInbound(Vector3 pos, int nowHole = -1)
    {
        RaycastHit hit;
        int m_2InboundLayer = 1 << LayerMask.NameToLayer("Inbound");
        if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, m_2InboundLayer) == false)
        {
            if (-1 == nowHole)
            {
                if (IsInboundExtendOB(pos, ref hit, m_2InboundLayer) == false)
                    return false;
            }
            else
            {
                if (IsInboundExtendOB(pos, ref hit, m_2InboundLayer, nowHole) == false)
                    return false;
            }
        }

        if (nowHole == -1)
        {
            return true;
        }

        string[] holeSplit = hit.transform.name.Split('_');

        string nowHitHole = "0";
        if (holeSplit.Length > 0)
            nowHitHole = holeSplit[holeSplit.Length - 1];

        if (int.Parse(nowHitHole) == nowHole)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Casts from 10 m above. A miss gives outofbound, and no inbound test is done.
    /// </summary>
    public Define.GroundAttributes GetGroundAttribute(Vector3 pos)
    {
        RaycastHit hit;
        return GetObjectNameFromPos(pos, 10, out hit);
    }

    /// <summary>
    /// 현재 공중 좌표에서 차례대로 오브젝트를 필터링하며 덜어질 정보를 파악하는 함수.
    /// </summary>
    /// <param name="pos">예측 공 좌표</param>
    /// <param name="height">예측 공 임팩트 후 상승할 예정이었던 y축 좌표</param>
    /// <param name="hit">imapct시의 정보를 담을 레이</param>
    /// <returns>지면에 그려져 있는 Attribute 타입</returns>
    private Define.GroundAttributes GetObjectNameFromPos(Vector3 pos, float height, out RaycastHit hit)
    {
        pos += (new Vector3(0f, height, 0f));
        Define.GroundAttributes highestHitType = Define.GroundAttributes.outofbound;

        if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, layerMask))
        {
            highestHitType = GetObjectName(hit);
        }

        return highestHitType;
    }

    /// <summary>
    /// 히트한 RaycastHit 좌표에서 지형 텍스처 또는 오브젝트 이름으로 지면 속성을 파악하는 함수.
    /// </summary>
    /// <param name="hit"></param>
    /// <returns></returns>
    private Define.GroundAttributes GetObjectName(RaycastHit hit)
    {
        if (hit.transform.name.ToLower() == "terrain")
        {
            return GetTerrainTextureType(hit.point);
        }

        return GetObjectAttribute(hit.transform.name);
    }

    /// <summary>
    /// 히트한 포인트에서 지형을 그려주는 텍스처 정보를 파악하는 함수.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Define.GroundAttributes GetTerrainTextureType(Vector3 pos)
    {
        int terrainIndex = GetMainTexture(pos);

        string textureName = "";
        if (cTerrainData.terrainLayers[terrainIndex].diffuseTexture != null)
        {
            textureName = cTerrainData.terrainLayers[terrainIndex].diffuseTexture.name;
        }
        return GetObjectAttribute(textureName);
    }

    /// <summary>
    /// 공이 바운드될 때 호출되는 콜백 설정.
    /// </summary>
    /// <param name="callback"></param>
    public void SetBoundingCallback(Action<Vector3, Vector3, Vector3, Define.GroundAttributes> callback)
    {
        boundingCallback = callback;
    }

    public void SetShotCallback(Action<Vector3, Vector3, Vector3, Define.GroundAttributes> callback)
    {
        shotCallback = callback;
    }

    public void SetHitWaterCallback(Action<Vector3, Vector3> callback)
    {
        hitWaterCallback = callback;
    }

    public void SetHitTreeCallback(Action<Vector3, Vector3> callback)
    {
        hitTreeCallback = callback;
    }

    public void SetBallStopCallback(Action callback)
    {
        stopBallCallback = callback;
    }

    public void SetHitRigidbodyCallback(Action<GameObject, Vector3> callback)
    {
        hitRigidbodyCallback = callback;
    }

    public void SetHoleInCallback(Action<GameObject> callback)
    {
        holeInCallback = callback;
    }

    public void SetCallbackBeginShot(Action<long, Vector3> callback)
    {
        cbBeginShot = callback;
    }

    public void SetCallbackMoveShot(Action<long, Vector3> callback)
    {
        cbMoveShot = callback;
    }

    public void SetCallbackEndShot(Action<long, Vector3> callback)
    {
        cbEndShot = callback;
    }

    public void SetCallbackBoundShot(Action<long, Vector3> callback)
    {
        cbBoundShot = callback;
    }

    #endregion

    /// <summary>
    /// 임팩트 후 캐디 레이저 혹은 skyview 백그라운드의 오브젝트 클릭 인터렉션은 내부적으로 막혀있지만 백그라운 오브젝트의 렌더 포지션으로 공을 드랍시키는 경우에는 해당 함수 사용하여 체크.
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="hitPoint"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public bool TryGetGroundPosition(Vector3 pos, ref Vector3 hitPoint, float height = 10f)
    {
        RaycastHit hit;
        Define.GroundAttributes attr = GetObjectNameFromPos(pos, height, out hit);
        if (hit.collider == null)
        {
            return false;
        }

        hitPoint = hit.point;

        switch (attr)
        {
            case Define.GroundAttributes.green:
            case Define.GroundAttributes.teeground:
            case Define.GroundAttributes.fairway:
            case Define.GroundAttributes.lightrough:
            case Define.GroundAttributes.apron:
            case Define.GroundAttributes.bunker:
                return true;
            default:
                return false;
        }
    }

    public bool IsUnderTrees(Vector3 pos)
    {
        bool bHitTrunk = false;
        return IsHitTree(pos, ref bHitTrunk);
    }

    /// <summary>
    /// Sweeps down from 50 m above on the Default layer and keeps hits on colliders named terrain.
    /// Two or more are needed, one per collider. With the lowest at 10 and the highest at 18, a
    /// ball at 12 hits the trunk, at 16 the canopy, and at 20 or 10.01 nothing.
    /// </summary>
    private bool IsHitTree(Vector3 pos, ref bool bHitTrunk)
    {
        RaycastHit[] hits = Physics.SphereCastAll(pos + new Vector3(0, 50f, 0), ballRadius, Vector3.down, Mathf.Infinity, terrainLayer);

        if (hits.Length < 2)
        {
            // no trees
            return false;
        }

        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.name.ToLower() == "terrain")
            {
                positions.Add(hits[i].point);
            }
        }

        if (positions.Count < 2)
        {
            // no trees
            return false;
        }

        // Sorts ascending by height, so headPos is the lowest terrain surface and shootPos the
        // highest.
        positions.Sort((a, b) =>
        {
            return (a.y > b.y) ? 1 : -1;
        });

        Vector3 headPos = positions[0];
        Vector3 shootPos = positions[positions.Count - 1];

        if ((headPos.y + ballRadius) > pos.y)
        {
            return false;
        }

        if ((headPos.y + 5f) > pos.y)
        {
            bHitTrunk = true;
        }
        else if ((shootPos.y + ballRadius) >= pos.y)
        {
            bHitTrunk = false;
        }
        else
        {
            // 머리위쪽, 슛팅 지점 위에서 머무른다.
            return false;
        }

        return true;

    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// Destroys the shadow as well as the ball and clears Instance. The next Ball's Awake can then
    /// take the slot, and OnDestroy unregisters the scene-loading handler.
    /// </summary>
    public static void DestroyBall()
    {
        if (Instance != null)
        {
            Destroy(Instance.ballShadow);
            Destroy(Instance.gameObject);
            Instance = null;
        }
    }

    /// <summary>
    /// Slow, Fast and VeryFast give 0.9, 1.1 and 1.2; any other value gives 1.
    /// </summary>
    public void SetPuttingSpeedValue(Define.PuttingSpeed ptSpeed)
    {
        switch (ptSpeed)
        {
            case Define.PuttingSpeed.Slow:
                puttingSpeed = 0.9f;
                break;
            case Define.PuttingSpeed.Fast:
                puttingSpeed = 1.1f;
                break;
            case Define.PuttingSpeed.VeryFast:
                puttingSpeed = 1.2f;
                break;
            default:
                puttingSpeed = 1f;
                break;
        }
    }

    /// <summary>
    /// Sets the multiplier directly, with no clamping.
    /// </summary>
    public void SetPuttingSpeedValue(float ptSpeed)
    {
        puttingSpeed = ptSpeed;
    }

    /// <summary>
    /// Returns Vector3.zero until the current shot's first bound.
    /// </summary>
    public Vector3 GetFirstBoundPosition()
    {
        return vFirstBound;
    }

    /// <summary>
    /// Builds eight probe offsets. Entry 0 is the +Z unit vector, and entries 1 to 7 are obLength
    /// long at 45° steps from 45° to 315° around Y.
    /// </summary>
    private void InitExtendOB()
    {
        Vector3 baseDir = new Vector3(0f, 0f, 1f);
        rayPos.Clear();
        rayPos.Add(baseDir);
        initPos.Clear();
        initPos.Add(baseDir);
        for (int i = 1; i < 8; i++)
        {
            float angle = 45f * i;
            Vector3 offset = Quaternion.Euler(0f, angle, 0f) * baseDir * (float)obLength;
            initPos.Add(offset);
            rayPos.Add(offset);
        }
    }

    /// <summary>
    /// Shifts the offsets to the ball and reports inbound if any probe's downward ray hits the
    /// Inbound layer. hit receives the last cast's result. A non-positive obLength falls back to a
    /// single cast under the ball.
    /// </summary>
    private bool IsInboundExtendOB(Vector3 posBall, ref RaycastHit hit, int inboundLayer)
    {
        for (int i = 0; i < initPos.Count; i++)
        {
            rayPos[i] = initPos[i] + posBall;
        }

        if (obLength <= 0)
        {
            return Physics.Raycast(posBall, Vector3.down, out hit, Mathf.Infinity, inboundLayer);
        }

        for (int i = 0; i < rayPos.Count; i++)
        {
            if (Physics.Raycast(rayPos[i], Vector3.down, out hit, Mathf.Infinity, inboundLayer))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Like the other overload, but a probe counts only when its Inbound collider's name ends in
    /// the requested hole number.
    /// </summary>
    private bool IsInboundExtendOB(Vector3 posBall, ref RaycastHit hit, int inboundLayer, int nowHole)
    {
        for (int i = 0; i < initPos.Count; i++)
        {
            rayPos[i] = initPos[i] + posBall;
        }

        if (obLength <= 0)
        {
            Physics.Raycast(posBall, Vector3.down, out hit, Mathf.Infinity, inboundLayer);
        }

        for (int i = 0; i < rayPos.Count; i++)
        {
            if (Physics.Raycast(rayPos[i], Vector3.down, out hit, Mathf.Infinity, inboundLayer))
            {
                string[] holeSplit = hit.transform.name.Split('_');
                if (holeSplit.Length > 0 && int.Parse(holeSplit[holeSplit.Length - 1]) == nowHole)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
