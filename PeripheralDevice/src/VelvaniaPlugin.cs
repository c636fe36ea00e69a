/*
 * Wraps a native sensor library through P/Invoke and turns its events into shots in the game.
 * Awake initializes the library and registers OnVelvaniaData as the native callback. Update polls
 * the event status each frame, tracks the connection and connects after discovery. A type 1
 * callback reads speed data at once and may prepare a swing replay. A type 2 callback only sets a
 * flag, and the next Update reads spin and flight data. OnBallSpinDataAvailable rejects weak or
 * implausible readings, converts the flight points into TrajPoints, extends the path past landing,
 * fires Ball.Shot and rearms the sensor.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections;


public class VelvaniaPlugin : MonoBehaviour
{
    public static IntPtr  Ripe_Handle = IntPtr.Zero;
    public static VelvaniaDelegate delVelvania;
    public delegate void VelvaniaDelegate(int nDataType);
    public delegate void RipeDelegate(IntPtr h, RIPEEventType lastEvent);
    /// <summary>
    /// Only ResetSensorStatus writes this value, and GetSensorStatus returns it.
    /// </summary>
    static RIPEEventType dataType;
    /// <summary>
    /// This is set to the full array length (2010), not to the number of points the sensor filled.
    /// </summary>
    public static int nPointCount = 0;
    private RipeDelegate RipeDel;
    /// <summary>
    /// Starts as RIPE_EVT_LAST, so the first status Update polls always differs from it and is
    /// handled.
    /// </summary>
    private RIPEEventType lastEvent;
    public static Vector3 InitTarget = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Recomputed on each accepted spin reading from trajectory points 0 and 4.
    /// </summary>
    public static Vector3 BallInitDir = new Vector3(0f, 0f, 0f);
    public Vector3 WorldDir = new Vector3(0f, 0f, 0f);
    public Vector3 WorldTarget = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Runs before any DllImport call resolves, so appending
    /// &lt;CurrentDirectory&gt;/Assets/Plugins to this process's PATH lets the native loader find
    /// VelvaniaPlugin.dll and its dependencies. Only the process copy of PATH changes, and the
    /// Contains check keeps repeat runs from appending it twice.
    /// </summary>
    static VelvaniaPlugin()
    {
        string pluginPath = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
        string[] pluginDirs = {System.Environment.CurrentDirectory,System.IO.Path.DirectorySeparatorChar.ToString(),"Assets",System.IO.Path.DirectorySeparatorChar.ToString(),"Plugins"};
        string fullPath = string.Concat(pluginDirs);
        if (!pluginPath.Contains(fullPath))
        {
            System.Environment.SetEnvironmentVariable("PATH",
            pluginPath + System.IO.Path.PathSeparator + fullPath,
            EnvironmentVariableTarget.Process);
        }
    }
    /// <summary>
    /// Pack = 1 removes padding between the fields. Awake fills only handle, so callback stays zero
    /// and generateFlightData stays 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RIPEInitType
    {
        public IntPtr handle;
        public IntPtr callback;
        public int generateFlightData;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RIPENodeParamsType
    {
        public IntPtr nextNode;
        public uint   nodeID;
        public string name;
    }
    /// <summary>
    /// Holds one flight sample written by GetFlightSegment. OnBallSpinDataAvailable copies x into z
    /// and z into x, and no shown code reads time.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RIPEPointInSpaceType
    {
      public double x;
      public double y;
      public double z;
      public double time;
    };
    /// <summary>
    /// SearchGolfClub returns these values cast to int.
    /// </summary>
    enum GOLF_CLUB : int
    {
        WOOD1 = 0,
        WOOD2 = 1,
        WOOD3 = 2,
        WOOD4 = 3,
        WOOD5 = 4,
        IRON1 = 5,
        IRON2 = 6,
        IRON3 = 7,
        IRON4 = 8,
        IRON5 = 9,
        IRON6 = 10,
        IRON7 = 11,
        IRON8 = 12,
        IRON9 = 13,
        PITCHING = 14,
        APPROACH = 15,
        SAND = 16,
        LOFT = 17,
        PUTTER = 18
    }
    public enum RIPEErrType : int
    {
        RIPE_ERR_SUCCESS = 0,
        RIPE_ERR_RESOURCE_ERROR = 1,
        RIPE_ERR_BUSY = 2,
        RIPE_ERR_PARAMETER_INVALID = 3,
        RIPE_ERR_UNAVAILABLE = 4,
        RIPE_ERR_BOX_NOT_CONNECTED = 5,
        RIPE_ERR_FAIL_UNKNOWN = 6,
        RIPE_ERR_LAST = 7
    }
    public enum RIPEBoxCmdType : int
    {
        RIPE_CMD_NONE = 0,
        RIPE_CMD_SHUTDOWNBOX,
        RIPE_CMD_RESTART,
        RIPE_CMD_SHOT_MODE_DEFAULT,
        RIPE_CMD_SHOT_MODE_PUTTING,
        RIPE_CMD_MODE_NORMAL,
        RIPE_CMD_MODE_CALIBRATE,
        RIPE_CMD_MODE_DEBUG,
        RIPE_CMD_BOOT_FORCE_NETWORKCONNECT,
        RIPE_CMD_BOOT_FORCE_DIRECTCONNECT,
        RIPE_CMD_UPGRADE_FIRMWARE,
        RIPE_CMD_PLAYER_HAND_LEFT,
        RIPE_CMD_PLAYER_HAND_RIGHT,
        RIPE_CMD_ASSIST_ALIGNMENT_ON,
        RIPE_CMD_ASSIST_ALIGNMENT_OFF,
        RIPE_CMD_ARM,
        RIPE_CMD_DISARM,
        RIPE_CMD_SET_NWCONFIG,
        RIPE_CMD_SET_USERPERSISTENTDATA,
        RIPE_CMD_GET_USERPERSISTENTDATA,
        RIPE_CMD_ENABLE_REFERENCE_LASER,
        RIPE_CMD_ENABLE_PSC_JP_MODE,
        RIPE_CMD_DISABLE_PSC_JP_MODE,
        RIPE_CMD_BIT_RESERVED_3,
        RIPE_CMD_BIT_RESERVED_4,
        RIPE_CMD_BIT_RESERVED_5,
        RIPE_CMD_LAST
    }
    public enum RIPEOperationModeType : int
    {
        RIPE_MODE_DEFAULT = 0,
        RIPE_MODE_LAST
    }
    /// <summary>
    /// The values start at 26, so zero is not a named event. RIPE_EVT_LAST serves as the "no event
    /// yet" marker in lastEvent and ResetSensorStatus.
    /// </summary>
    public enum RIPEEventType : int
    {
        RIPE_EVT_BOX_CONNECTED=26,
        RIPE_EVT_BOX_DISCONNECTED=27,
        RIPE_EVT_BOX_STATUS_UPDATE=28,
        RIPE_EVT_BOX_BATTLOW=29,
        RIPE_EVT_BOX_TILTED=30,
        RIPE_EVT_DATA_TRIGGERDETECTED=31,
        RIPE_EVT_DATA_SPEEDREADY=32,
        RIPE_EVT_DATA_SPINREADY=33,
        RIPE_EVT_DATA_USERPERSISTENTDATA_READY=34,
        RIPE_EVT_FW_UPGRADE_AVAILABLE=35,
        RIPE_EVT_FW_SDK_INCOMPATIBLE=36,
        RIPE_EVT_FW_SDK_CUSTOMERCODE_INCOMPATIBLE=37,
        RIPE_EVT_FW_UPGRADE_SUCCESS=38,
        RIPE_EVT_FW_UPGRADE_ERROR=39,
        RIPE_EVT_COMM_DISCOVER_UPDATE=40,
        RIPE_EVT_BOX_STATIC_UPDATE=41,
        RIPE_EVT_BIT_RESERVED_0=42,
        RIPE_EVT_BOX_ERROR=43,
        RIPE_EVT_BIT_RESERVED_2=44,
        RIPE_EVT_BIT_RESERVED_3=45,
        RIPE_EVT_BIT_RESERVED_4=46,
        RIPE_EVT_LAST=47
    };

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern void OutputDebugString(string message);
    [DllImport("VelvaniaPlugin.dll", CharSet = CharSet.Unicode)]
    private static extern bool InitSensor(RIPEInitType initType);
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool StopSensor();
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool DiscoverList();  
    [DllImport("VelvaniaPlugin.dll")]
    private static extern RIPEEventType GetEventStatus();
    /// <summary>
    /// With a BStr return, the marshaller converts the native BSTR into a managed string and frees
    /// the BSTR.
    /// </summary>
    [DllImport("VelvaniaPlugin.dll",CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.BStr)]
    private static extern string FindSensorList();
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool ConnectToSensor();  
    [DllImport("VelvaniaPlugin.dll")]
    private static extern void GetBallSpeedRelatedData(ref float ballSpeed, ref float launchAngle,
        ref float sideAngle, ref int startBallPos); 
    [DllImport("VelvaniaPlugin.dll")] 
    private static extern void GetSpinRelatedData(ref float backSpin, ref float sideSpin, 
        ref float totalSpin, ref float spinAxis);
    /// <summary>
    /// [In, Out] copies the array to native memory and back, so the points written natively appear
    /// in the caller's array. The caller sizes the array, here to numPointsToRequest.
    /// </summary>
    [DllImport("VelvaniaPlugin.dll")]
    private static extern void GetFlightSegment(ref float carry, ref float maxHeight, ref float offLine,
        [In, Out] RIPEPointInSpaceType[] outputArray);
    [DllImport("VelvaniaPlugin.dll", CallingConvention = CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    private static extern string GetSerialNo();
    [DllImport("VelvaniaPlugin.dll")]
    private static extern float GetFWVersion();   
    [DllImport("VelvaniaPlugin.dll")]
    private static extern void GetActiveBoxStatusData(ref int wifi, ref float battery);
    [DllImport("VelvaniaPlugin.dll")]
    private static extern void GetRollTilt(ref float roll, ref float tilt);
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool SwitchHandedness(bool isRight);
    [DllImport("VelvaniaPlugin.dll")]
    private static extern void SetPuttingMode(bool isPutting);
    [DllImport("VelvaniaPlugin.dll")]
    private static extern void SetArm();
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool SetBoxName(string boxName);
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool SetRouterMode(string networkName, string pw, int securityType);
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool ToggleAPMode();
    [DllImport("VelvaniaPlugin.dll")]
    private static extern bool StartHardwareUpgrade();
    [DllImport("VelvaniaPlugin.dll")]
    private static extern int GetUpgradeProgress();
    /// <summary>
    /// The delegate passed here must stay referenced from managed code, which is why delVelvania is
    /// a static field; a local would be collected while native code still holds the pointer.
    /// </summary>
    [DllImport("VelvaniaPlugin.dll", CharSet = CharSet.Auto)]
    public static extern void SetVelvaniaCallback(MulticastDelegate cb);
    /// <summary>
    /// These three data wrappers, and the setters below, call native code with no editor check,
    /// unlike the platform-guarded wrappers further down.
    /// </summary>
    public static void gpGetSpeedRelatedData(ref float speed, ref float vAngle, 
        ref float hAngle, ref int startPos)
    {
        GetBallSpeedRelatedData(ref speed, ref vAngle, ref hAngle, ref startPos);
    }
    public static void gpGetSpinRelatedData(ref float bSpin, ref float sSpin,
        ref float tSpin, ref float aSpin)
    {
        GetSpinRelatedData(ref bSpin, ref sSpin, ref tSpin, ref aSpin);
    }
    public static void gpGetFlightSegment(ref float c, ref float mHeight, 
        ref float distance, RIPEPointInSpaceType[] flightData)
    {
        GetFlightSegment(ref c, ref mHeight, ref distance, flightData);
    }
    public static string data { get; set; }
    public static uint nNodeId { get; set; }
    public static RIPEEventType GetSensorStatus()
    {
        return (dataType);
    }
    /// <summary>
    /// Stores RIPE_EVT_LAST as the "no event" value and returns it.
    /// </summary>
    public static RIPEEventType ResetSensorStatus()
    {
        int nTemp = (int)RIPEEventType.RIPE_EVT_LAST;
        dataType = (RIPEEventType)nTemp;
        return (dataType);
    }
    public static bool SwitchSwingPos(bool bRight)
    {
        return SwitchHandedness(bRight);
    }
    /// <summary>
    /// Application.isEditor covers every editor platform, while the other wrappers check only
    /// WindowsEditor. Outside the editor, this sets the native mode, then bIsPutting, then Ball's
    /// putting mode.
    /// </summary>
    public static void SetPutting(bool isPutting)
    {
        if (Application.isEditor)
            return;
        SetPuttingMode(isPutting);
        bIsPutting = isPutting;
        Ball.SetPuttingMode(isPutting);
    }
    public static bool gpSetBoxName(string boxName)
    {
        return SetBoxName(boxName);
    }
    public static bool gpSetRouterMode(string routerName, string pw, int securityType)
    {
        return SetRouterMode(routerName, pw, securityType);
    }
    /// <summary>
    /// Always returns false; ToggleAPMode's outcome is not tracked here.
    /// </summary>
    public static bool IsAPMode()
    {
      return false;
    }
    public static bool gpToggleAPMode()
    {
        return ToggleAPMode();
    }
    public static bool StartHWUpdate()
    {
        return StartHardwareUpgrade();
    }
    /// <summary>
    /// The native int progress is widened to float without scaling.
    /// </summary>
    public static float GetProgress()
    {
        return GetUpgradeProgress();
    }
    /// <summary>
    /// The &amp;&amp; short-circuits, so InitSensor is never called in the Windows editor. The
    /// callback is registered only after a successful init.
    /// </summary>
    public static bool gpRIPEInit(RIPEInitType initData)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && InitSensor(initData))
        {
            delVelvania = OnVelvaniaData;
            SetVelvaniaCallback(delVelvania);
            return true;
        }
        return false;
    }
    public static RIPEEventType gpGetEventStatus()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return GetEventStatus();
        }
        // In the editor every poll returns RIPE_EVT_BOX_ERROR, which Update's switch does nothing
        // with, so bIsConnected stays false there.
        return RIPEEventType.RIPE_EVT_BOX_ERROR;
    }
    public static string gpFindSensorList()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return FindSensorList();
        }
        return "";
    }
    /// <summary>
    /// node is not used; the native call takes no argument.
    /// </summary>
    public static bool gpConnectToSensor(int node)
    {
        return Application.platform != RuntimePlatform.WindowsEditor && ConnectToSensor();
    }
    public static void Disconnect()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            StopSensor(); 
        }
    }
    public static string gpGetSerialNo()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return GetSerialNo();
        }
        return "";
    }
    public static float gpGetFWVersion()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return GetFWVersion();
        }
        return 0f;
    }
    public static void gpGetActiveBoxStatusData(ref int WifiProgress,
        ref float progress)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            GetActiveBoxStatusData(ref WifiProgress, ref progress);
        }
    }
    public static void gpGetRollTilt(ref float roll, ref float tilt)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            GetRollTilt(ref roll, ref tilt);
        }
    }
    public static void ArmSensor() 
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            SetArm();
        }
    }
    /// <summary>
    /// This is a coroutine, so it needs StartCoroutine to run. It waits sec seconds, then tries
    /// discovery outside the Windows editor.
    /// </summary>
    public static IEnumerator WaitForSec(float sec)
    {
        yield return new WaitForSeconds(sec);
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            DisCoverConnectionList();
        }
    }
    /// <summary>
    /// Discovery is skipped once connected, or once a discovery has succeeded. bIsDiscovered then
    /// stays true until OnDestroy clears it.
    /// </summary>
    public static void DisCoverConnectionList() 
    {
        if(bIsConnected || bIsDiscovered)
            return;
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            bool result = DiscoverList();
            if (result)
            {
                Debug.LogError("Discovered!");
                bIsDiscovered = true;
            }
            else
            {
                Debug.LogError("Discovered Fail!");
            }
        }
    }
    /// <summary>
    /// Sets the length of both the per-shot flight array and TrajPoints, and therefore the valid
    /// index range 0 to 2009.
    /// </summary>
    private const int numPointsToRequest = 2010;

    public static bool bIsInitialized=false;
    public static bool bIsConnected=false;
    public static bool bIsDiscovered=false;
    /// <summary>
    /// Allocated in Awake. Holds game-space points with the sensor's x and z swapped, followed by
    /// points extrapolated after landing.
    /// </summary>
    public static Vector3d[] TrajPoints;
    public float m_TopoGraphy_Strength;
    private int nTrialCountForConnection = 0;
    public static bool bIsPutting = false;
    public static float fCarryFromSensor = 0;
    /// <summary>
    /// volatile makes the write in OnVelvaniaData, on whatever thread the native callback uses,
    /// visible to the read in Update. Two type 2 callbacks before one Update collapse into one
    /// read.
    /// </summary>
    private static volatile bool bSpinDataPending = false;
    public static void SetInitialDirection(Vector3 dir)
    {
        InitTarget=new Vector3(dir.x, 0, dir.z);
    }
    /// <summary>
    /// Requires Awake to have allocated TrajPoints; Array.Clear throws on a null array.
    /// </summary>
    public static void gpClearFlightModelArray()
    {
        Array.Clear(TrajPoints, 0, numPointsToRequest);
    }

    /// <summary>
    /// Narrows the double components to float; idx must be within 0 to 2009.
    /// </summary>
    public static Vector3 gpGetTrajectoryPoint(int idx)
    {
        return new Vector3((float)TrajPoints[idx].x, (float)TrajPoints[idx].y, (float)TrajPoints[idx].z);
    }
    public static VelvaniaPlugin Instance
    {
        get;
        private set;
    }
    /// <summary>
    /// A Normal GCHandle keeps this component reachable while native code holds the pointer. The
    /// object is not pinned, so the pointer identifies it but does not address it.
    /// </summary>
    private void Awake()
    {
        // Instance is assigned before gpRIPEInit registers the callback, because OnVelvaniaData
        // dereferences Instance for type 1 data.
        Instance = this;
    
        var handle = GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Normal));
        RIPEInitType init = new RIPEInitType();
        init.handle = handle;
        if (gpRIPEInit(init))
        {
            bIsInitialized = true;
            OutputDebugString("Init success!--------------");
        }
        nTrialCountForConnection=0;
        lastEvent = RIPEEventType.RIPE_EVT_LAST;
        // Spin data is read only in Update, which Unity runs after Awake, so TrajPoints exists by
        // the time it is filled.
        TrajPoints = new Vector3d[numPointsToRequest];
    }
    /// <summary>
    /// The counter is post-incremented on every call, so calls one to four pass (0 to 3 against
    /// &gt; 3) and the fifth and later stop. Each passing call waits 5 s, tries discovery once if
    /// still unconnected, and does not reschedule itself.
    /// </summary>
    IEnumerator CheckForSensorList()
    {
        if ((nTrialCountForConnection++) > 3)
        {
            Debug.Log("Trial count over");
            yield break;
        }
        if (false == bIsConnected)
        {
            yield return new WaitForSeconds(5.0f);
            Debug.Log("calling Discover - " + nTrialCountForConnection);
            DisCoverConnectionList();
        }
    }
    void myCallbackfunc(IntPtr h, RIPEEventType EventNow)
    {
        Debug.Log("Velvania callback called: ");
    }

    public void Update()
    {
        // Spin/flight data flagged by the native callback is handled here on the main thread.
        if (bSpinDataPending)
        {
            bSpinDataPending = false;
            OnBallSpinDataAvailable();
        }
        // Handling is edge-triggered: a status repeated on consecutive frames is acted on once,
        // and it is handled again only after some other status has appeared in between.
        var nowEvent = gpGetEventStatus();
        if (nowEvent == lastEvent)
        {
            return;
        }
        // Only the connect, disconnect and discovery events change state here.
        switch (nowEvent)
        {
            case RIPEEventType.RIPE_EVT_BOX_CONNECTED:
                {
                    bIsConnected = true;
                }
                break;
            case RIPEEventType.RIPE_EVT_BOX_DISCONNECTED:
                {
                    bIsConnected = false;
                }
                break;
            case RIPEEventType.RIPE_EVT_COMM_DISCOVER_UPDATE:
                {
                    Debug.Log(" Discovered: ");
                    // In the editor this is "", which passes the null check, but gpConnectToSensor
                    // also returns false there.
                    string nodeList = gpFindSensorList();
                    if (nodeList != null)
                    {
                        Debug.Log(" Discovered: " + nodeList);
                        if(false == bIsConnected)
                        {
                            // The result is not checked; bIsConnected becomes true only when a
                            // later poll returns RIPE_EVT_BOX_CONNECTED.
                            gpConnectToSensor(0);
                        }
                    }
                }
            break;
            // These statuses are recognised but need no action here, because speed and spin data
            // arrive through OnVelvaniaData.
            case RIPEEventType.RIPE_EVT_DATA_SPEEDREADY:
            case RIPEEventType.RIPE_EVT_DATA_SPINREADY:
            case RIPEEventType.RIPE_EVT_BOX_STATIC_UPDATE:
            case RIPEEventType.RIPE_EVT_BOX_STATUS_UPDATE:
            case RIPEEventType.RIPE_EVT_FW_UPGRADE_AVAILABLE:
            case RIPEEventType.RIPE_EVT_FW_SDK_INCOMPATIBLE:
            case RIPEEventType.RIPE_EVT_FW_SDK_CUSTOMERCODE_INCOMPATIBLE:
            case RIPEEventType.RIPE_EVT_FW_UPGRADE_SUCCESS:
                {
                }
            break;
            default:
            break;
        }
        lastEvent = nowEvent;
    }

    /// <summary>
    /// These hold the last readings across callbacks. OnBallSpinDataAvailable uses fBallSpeed,
    /// fLaunchAngle and fHorizontalAngle as left by the preceding speed callback.
    /// </summary>
    float fBallSpeed;
    float fLaunchAngle;
    float fHorizontalAngle;
    float fCarry;
    float fSideSpin;
    float fBackSpin;
    float fSpinAxis;
    float fTotalSpin;
    float OffLine;
    float PeakHeight;
    int nBallPos;
    /// <summary>
    /// Runs inside the native type 1 callback. A speed below 1 counts as no shot. Otherwise the
    /// replay is prepared, subject to SwingMotionPlayer's own checks.
    /// </summary>
    void OnBallSpeedDataAvailable()
    {
        gpGetSpeedRelatedData(ref fBallSpeed, ref fLaunchAngle, ref fHorizontalAngle, ref nBallPos);
        if(fBallSpeed < 1)
            return;       
        SwingMotionPlayer.GetReady4Replay();
    } 
    /// <summary>
    /// Runs from Update once a type 2 callback has set the flag. Each rejection except the
    /// shot-disabled one rearms the sensor.
    /// </summary>
    void OnBallSpinDataAvailable()
    {
        // The panel is looked up by its full hierarchy path. While that object exists, the reading
        // is dropped.
        if (GameObject.Find("/Game_Root(Clone)/Camera/GUI_Anchor_Center/UI_Player1_Panel(Clone)"))
        {
                OutputDebugString("....Player GUI is visible.... ");
                SetArm();
                return;
        }
        var ball = gameObject.GetComponent<Ball>();
        gpGetSpinRelatedData(ref fBackSpin, ref fSideSpin, ref fTotalSpin, ref fSpinAxis);
        // Outside putting mode, backspin under 100 in magnitude counts as no shot: -80 is rejected
        // and 150 passes.
        if ((false == bIsPutting) && (Mathf.Abs(fBackSpin) < 100))
        {
                SetArm();
                return;
        }
        int nIndex = 0;
        bool found = false;
        RIPEPointInSpaceType[] trajectoryPoints = new RIPEPointInSpaceType[numPointsToRequest];
        gpGetFlightSegment(ref fCarryFromSensor, ref PeakHeight, ref OffLine, trajectoryPoints);
        // Rejects the reading when the stored ball speed is under 1 or the carry lies outside 1 to
        // 500. For example, a carry of 0.4 or 612 rearms the sensor with no shot.
        if((fBallSpeed < 1) || (fCarryFromSensor < 1) || (fCarryFromSensor > 500))
        {
            SetArm();
            return;
        } 

        // This is the one rejection that returns without rearming.
        if (false == Ball.IsEnableShot())
        {
            return;
        }
        nPointCount = trajectoryPoints.Length;
        foreach (var point in trajectoryPoints)
        {
            // Sensor x becomes game z and sensor z becomes game x, while y stays as the height.
            TrajPoints[nIndex].z = point.x;
            TrajPoints[nIndex].y = point.y;
            TrajPoints[nIndex].x = point.z;
            // Comparison starts at index 2. The first point lower than the point before it marks
            // the start of the descent.
            if (!found && nIndex>1  && (TrajPoints[nIndex].y < TrajPoints[nIndex-1].y))
            {
                found = true;
            }
            // Once the ball is descending and at or below 0.5 height, the sensor data stops being
            // used. Each later point repeats the previous displacement, turned toward straight
            // down by RotateTowards with step 0.1 * Time.deltaTime, which is about 0.0017 at 60
            // fps. The loop stops at 240 steps or when a point drops below -30. nIndex is at least
            // 2 here, so k - 1 is valid.
            if (found && TrajPoints[nIndex].y <= 0.5)
            {
                var moveDelta = Vector3d.zero;
                for (var k = nIndex; k < nIndex + 240; k++)
                {
                    moveDelta = TrajPoints[k] - TrajPoints[k - 1];
                    moveDelta = Vector3d.RotateTowards(moveDelta, -Vector3d.up, 0.1f * Time.deltaTime, 0);
                    TrajPoints[k + 1] = TrajPoints[k] + moveDelta;
                    if (TrajPoints[k + 1].y < -30) break;
                }
                break;
            }
            nIndex++;
        }
        // The direction runs from point 0 to point 4 and is not normalized.
        BallInitDir = gpGetTrajectoryPoint(4) - gpGetTrajectoryPoint(0);
        if (!Ball.Instance.IsMoving() && ball)
        {
            // The initial velocity is the raw displacement from point 0 to point 3, not divided by
            // time.
            var vShoot = TrajPoints[3] - TrajPoints[0];
            var velShoot = new Vector3((float)vShoot.x, (float)vShoot.y, (float)vShoot.z);
            if (bIsPutting)
            {
                // Putting replaces the velocity with no lift: x is the horizontal angle times 0.06
                // and z is the ball speed times 0.5. For example, speed 4 and angle 2 give (0.12,
                // 0, 2).
                velShoot = new Vector3(fHorizontalAngle * 0.06f, 0, fBallSpeed * 0.5f);
            }
            Vector3 spin = new Vector3(fBackSpin, fSideSpin, 0);

            OutputDebugString("Velocity initial: " + velShoot.ToString());
            ball.Shot(-999,velShoot, spin, fBallSpeed, fLaunchAngle,
                fHorizontalAngle, fBackSpin, fSideSpin, 0);
        }
        // Rearms whether or not the shot fired, for example when the ball was still moving.
        SetArm();
    }
    /// <summary>
    /// groundAttribute 0 or 6 selects the putter and 7 selects sand, whatever the length. Other
    /// values pick a club by length in 10-unit bands using &gt;=. From 180 up, attribute 1 picks
    /// the next longer club. For example, 205 gives WOOD3 (2) with attribute 1 and WOOD4 (3)
    /// otherwise; 175 gives IRON3 and anything under 80 gives LOFT.
    /// </summary>
    public int SearchGolfClub(float fLength, int groundAttribute)
    {
        int ClubNo = 0;
        switch(groundAttribute)
        {
            case 0:
            case 6:
                ClubNo = (int)GOLF_CLUB.PUTTER;
                break;
            case 7:
                ClubNo = (int)GOLF_CLUB.SAND;
                break;
            default:
                if (fLength >= 220)
                {
                    ClubNo = groundAttribute == 1 ? (int)GOLF_CLUB.WOOD1 : (int)GOLF_CLUB.WOOD2;
                }
                else if (fLength >= 210)
                {
                    ClubNo = (groundAttribute == 1) ? (int)GOLF_CLUB.WOOD2 : (int)GOLF_CLUB.WOOD3;
                }
                else if (fLength >= 200)
                {
                    ClubNo = (groundAttribute == 1) ? (int)GOLF_CLUB.WOOD3 : (int)GOLF_CLUB.WOOD4;
                }
                else if (fLength >= 190)
                {
                    ClubNo = (groundAttribute == 1) ? (int)GOLF_CLUB.WOOD4 : (int)GOLF_CLUB.WOOD5;
                }
                else if (fLength >= 180)
                {
                    ClubNo = (groundAttribute == 1) ? (int)GOLF_CLUB.WOOD5 : (int)GOLF_CLUB.IRON2;
                }
                else if (fLength >= 170)
                {
                    ClubNo = (int)GOLF_CLUB.IRON3;
                }
                else if (fLength >= 160)
                {
                    ClubNo = (int)GOLF_CLUB.IRON4;
                }
                else if (fLength >= 150)
                {
                    ClubNo = (int)GOLF_CLUB.IRON5;
                }
                else if (fLength >= 140)
                {
                    ClubNo = (int)GOLF_CLUB.IRON6;
                }
                else if (fLength >= 130)
                {
                    ClubNo = (int)GOLF_CLUB.IRON7;
                }
                else if (fLength >= 120)
                {
                    ClubNo = (int)GOLF_CLUB.IRON8;
                }
                else if (fLength >= 110)
                {
                    ClubNo = (int)GOLF_CLUB.IRON9;
                }
                else if (fLength >= 100)
                {
                    ClubNo = (int)GOLF_CLUB.PITCHING;
                }
                else if (fLength >= 90)
                {
                    ClubNo = (int)GOLF_CLUB.APPROACH;
                }
                else if (fLength >= 80)
                {
                    ClubNo = (int)GOLF_CLUB.SAND;
                }
                else
                {
                    ClubNo = (int)GOLF_CLUB.LOFT;
                }
                break;
        }
        return ClubNo;
    }
    /// <summary>
    /// Coroutine that rearms the sensor after 5 seconds; it needs StartCoroutine to run.
    /// </summary>
    IEnumerator SetArmState()
    {
        yield return new WaitForSeconds(5.0f);
        SetArm();
    }
    /// <summary>
    /// Type 1 is handled synchronously on the calling thread, type 2 is deferred to Update through
    /// the flag, and other types are ignored.
    /// </summary>
    public static void OnVelvaniaData( int nType )
    {
        if( nType == 1 )
        {
            Instance.OnBallSpeedDataAvailable();
        }
        else if ( nType == 2)
        {
            bSpinDataPending = true;
        }
    }
    /// <summary>
    /// Unregisters the callback before resetting the static flags, so a later instance starts
    /// initialization and discovery again.
    /// </summary>
    void OnDestroy()
    {
        if(bIsInitialized == true)
        {
            SetVelvaniaCallback(null);
            bIsInitialized=false;
            bIsConnected=false;
            bIsDiscovered=false;        
        }
    }
}
