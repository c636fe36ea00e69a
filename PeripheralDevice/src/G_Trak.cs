/*
 * Receives golf shot packets over UDP, computes a flight path and launches the game ball. It also
 * sends the chosen club and distance back out over UDP. Start registers OnDataFromSensor as the
 * receive callback. Each shot packet is parsed into the private launch fields and handed to
 * OnBallSpinDataAvailable. That method runs FlightModel, converts and extends the path, smooths it
 * with GetInverseLerpPath into the static TrajPoints, and calls Ball.Instance.Shot. The three club
 * setters share nCurrentClub, so a packet goes out only when the selected club changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using BRAVATIA;

public class G_Trak : MonoBehaviour
{
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern void OutputDebugString(string message);

    [DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool SetDllDirectory(string lpPathName);

    [DllImport("GTrackPlugin.dll")]
    private static extern bool InitSensor();

    [DllImport("GTrackPlugin.dll")]
    private static extern void StopSensor();

    [DllImport("GTrackPlugin.dll")]
    private static extern void GetFlightSegment(float ballspeed, float sideSpin, float backSpin, float azimuth, float incline, ref int TrajCount, ref float carry,
        [In, Out] PointInSpaceType[] outputArray);

    /// <summary>
    /// Club values are sent as ints and compared by order in SetPracticeClub, so reordering members
    /// changes what is sent and how clubs are grouped.
    /// </summary>
    private enum GOLF_CLUB
    {
        WOOD1 = 0,
        WOOD2,
        WOOD3,
        WOOD4,
        WOOD5,
        IRON1,
        IRON2,
        IRON3,
        IRON4,
        IRON5,
        IRON6,
        IRON7,
        IRON8,
        IRON9,
        PITCHING,
        APPROACH,
        SAND,
        LOFT,
        PUTTER
    };

    private enum TRCK_STATUS
    {
        MCAM_OPEN = 0,
        CALIBRATION_OK,
        GAME_READY,
        HOST_SEND_DONE,
        MCAM_GRABED,
        HOST_RECV_DONE,
        WINSOCK_INITIALIZED,
        GAME_SOCKET_CREATED,
        WAIT,
        COPY_DATA_DONE,
        HOST_PARAMS_OK,
        HOST_IMAGE_OK,
        DATA_COPY_START,
        MCAM_OPEN_FAILED,
        CALIBRATION_FAILED,
        HOST_QUIT,
        HOST_RECV_FAILED,
        HOST_PROC_FAILED,
        HOST_PROC_DONE,
        HOST_SEND_FAILED,
        WINSOCK_INITIALIZED_FAILED,
        GAME_SOCKET_CREATION_FAILED,
        GET_WIDTH_FAILED,
        GET_HEIGHT_FAILED,
        IMAGE_SIZE_UNEQUAL,
        MCAM_START_FAILED,
        HOST_PARAM_FAILED,
        HOST_GRABSTART_FAILED,
        HOST_RECV_RESTARTED,
        HOST_IMAGE_FAILED,
        HOST_BGS_FAILED,
        HOST_CCLAF_FAILED,
        HOST_CHT1_FAILED,
        HOST_CHT2_FAILED,
        HOST_RBS_FAILED,
        HOST_LVR_FAILED,
        MCAM_GRAB_FAILED,
        GRAB_IMAGE_FAILED,
        MCAM_ACQSTART_FAILED,
        MCAM_SETACQUSITIONMODE_FAILED
    };


    /// <summary>
    /// Sequential layout with Pack = 1 fixes each entry as four consecutive floats, the layout the
    /// native GetFlightSegment writes into; changing field order or types changes where its values
    /// land.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PointInSpaceType
    {
        public float x;
        public float y;
        public float z;
        public float time;
    };

    public Vector3 WorldDir = Vector3.zero;
    public Vector3 WorldTarget = Vector3.zero;

    public static Vector3 BallInitDir = Vector3.zero;

    public static Vector3 InitTarget = Vector3.zero;

    private float fBallSpeed;
    private float fLaunchAngle;
    private float fHorizontalAngle;
    private float fSideSpin;
    private float fBackSpin;
    private float fPeakHeight;
    public static float fCarryFromSensor;

    public static bool bIsConnected = false;

    /// <summary>
    /// Upper bound of the trajectory buffer. gpGetTrajectoryPoint assumes TrajPoints holds at
    /// least this many entries.
    /// </summary>
    const int numPointsToRequest = 2010;

    public static int nTrajCount = 0;

    /// <summary>
    /// Start allocates numPointsToRequest entries, but each shot replaces the array with the
    /// smoothed path, whose length is five times the raw point count.
    /// </summary>
    public static Vector3[] TrajPoints = null;
    public float m_TopoGraphy_Strength;

    public static bool bIsInitialized = false;

    /// <summary>
    /// Reset to zero for every accepted shot, set to the raw point count before smoothing, and
    /// possibly lowered inside GetInverseLerpPath.
    /// </summary>
    public static int nHitGroundTime = 0;


    /// <summary>
    /// Starting at 5 means a first request for club 5 sends nothing.
    /// </summary>
    static int nCurrentClub = 5;

    private const int DRIVINGRANGE_CC = 7;

    const int ROUNDING = 2;

    /// <summary>
    /// SetDriveRangeMode switches this between DRIVINGRANGE_CC and 2; OnBallSpinDataAvailable
    /// compares it to choose which value to negate.
    /// </summary>
    public static int GameType = 2;

    /// <summary>
    /// Appends the current directory's Assets/Plugins folder to this process's PATH, which Windows
    /// searches when loading GTrackPlugin.dll. The Contains test is a substring match that skips
    /// the append when the folder is already listed.
    /// </summary>
    static G_Trak()
    {
        string a = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
        string b = Environment.CurrentDirectory + Path.DirectorySeparatorChar + "Assets" +
                   Path.DirectorySeparatorChar + "Plugins";
        if (!a.Contains(b))
        {
            Environment.SetEnvironmentVariable("PATH", a + Path.PathSeparator + b, EnvironmentVariableTarget.Process);
        }
    }


    /// <summary>
    /// Allocates the buffer before any packet can arrive and caps rendering at 24 frames per second
    /// until a shot lifts the cap.
    /// </summary>
    void Start()
    {
        TrajPoints = new Vector3[numPointsToRequest];
        gameObject.AddComponent<UDPRec>().init(OnDataFromSensor);
        gameObject.AddComponent<UDPSend>().init();
        Application.targetFrameRate = 24;
    }

    /// <summary>
    /// Drops the vertical component so the target direction lies in the ground plane.
    /// </summary>
    public static void SetInitialDirection(Vector3 dir)
    {
        InitTarget = new Vector3(dir.x, 0, dir.z);
    }

    /// <summary>
    /// Builds the path for the values parsed just before the call and fires the shot. It returns
    /// without a shot when the player panel exists, when shots are disabled, or when the ball
    /// already has speed.
    /// </summary>
    void OnBallSpinDataAvailable()
    {
        // -1 restores Unity's platform default frame rate.
        Application.targetFrameRate = -1;
        if (GameObject.Find("/Game_Root(Clone)/Camera/GUI_Anchor_Center/UI_Player1_Panel(Clone)") != null)
        {
            return;
        }

        if (Ball.IsEnableShot() == false)
        {
            return;
        }
        nHitGroundTime = 0;
        if (false == Ball.IsPuttingMode())
        {
            // The negation changes the fields themselves; each call still starts from the sensor's
            // sign because OnDataFromSensor reparses every field first.
            if (GameType == DRIVINGRANGE_CC)
                fHorizontalAngle *= -1.0f;
            else
                fSideSpin *= -1.0f;

            // 2.23694 converts metres per second to miles per hour.
            FlightModel.instance.Flight(fBallSpeed * 2.23694f, fLaunchAngle, fBackSpin, fSideSpin,
                fHorizontalAngle, false);
            nTrajCount = FlightModel.instance.TrajDt;

            Vector3[] temp = new Vector3[nTrajCount];
            nHitGroundTime = nTrajCount;
            bool bIsOutOfScreen = false;
            Vector3 offset = Vector3.zero;

            // Values are scaled from feet to metres by 0.3048. Once a point after index 3 is at or
            // below ground, every later point repeats the last step, so the tail runs on in a
            // straight line. Example: point 40 at y = -0.1 after point 39 at y = 0.4 gives
            // offset.y = -0.5, so point 41 is at y = -0.6. The i > 3 check stops the first points
            // near ground level from ending the flight.
            for (int i = 0; i < nTrajCount; i++)
            {
                if (false == bIsOutOfScreen)
                {
                    temp[i].x = (float)FlightModel.instance.TrajOffLine[i] * 0.3048f;
                    temp[i].y = (float)FlightModel.instance.TrajHeight[i] * 0.3048f;
                    temp[i].z = (float)FlightModel.instance.TrajDownRange[i] * 0.3048f;
                    if (i > 3 && temp[i].y <= 0.0f)
                    {
                        bIsOutOfScreen = true;
                        offset = temp[i] - temp[i - 1];
                    }
                }
                else
                {
                    temp[i] = temp[i - 1] + offset;
                }
            }


            fCarryFromSensor = (float)FlightModel.instance.GetCarry();
            // With smoothness 5, 100 raw points become 500 samples, and nTrajCount follows the new
            // length.
            TrajPoints = GetInverseLerpPath(temp, 5.0f);
            nTrajCount = TrajPoints.Length;

            BallInitDir = gpGetTrajectoryPoint(1) - gpGetTrajectoryPoint(0);
        }
        else
        {
            // Putts turn world forward about the up axis by the horizontal angle in degrees; 90
            // gives (1, 0, 0).
            BallInitDir = Vector3.forward;
            BallInitDir = Quaternion.AngleAxis(fHorizontalAngle, Vector3.up) * BallInitDir;
        }

        if (Ball.Instance.GetBallSpeed() > 0.0)
        {
            return;
        }

        // Full shots launch along the first smoothed step scaled by 6, and putts along BallInitDir
        // times ball speed. Spin is passed as (back spin, side spin, 0).
        if (false == Ball.Instance.IsMoving())
        {
            Vector3 vInitialDir = TrajPoints[1] - TrajPoints[0];
            Vector3 ballAngluarVel = new Vector3(fBackSpin, fSideSpin, 0.0f);
            Vector3 initialDir = new Vector3(vInitialDir.x, vInitialDir.y, vInitialDir.z);

            if (Ball.IsPuttingMode())
            {
                initialDir = BallInitDir * fBallSpeed;
            }

            if (!Ball.IsPuttingMode())
            {
                initialDir *= 6;
            }

            Ball.Instance.Shot(-999, initialDir, ballAngluarVel, fBallSpeed, fLaunchAngle, fHorizontalAngle, fBackSpin,
                fSideSpin, 0);
        }
    }

    /// <summary>
    /// Any packet marks the sensor as connected. Shot packets are space-separated, with speed,
    /// launch angle, horizontal angle, back spin and side spin in fields 4 to 8. Short lines are
    /// ignored. float.Parse uses the invariant culture and throws on malformed values.
    /// </summary>
    void OnDataFromSensor(DataType type, string data)
    {
        if (!bIsConnected)
        {
            bIsConnected = true;
        }

        string[] aStrArray = null;

        char[] splitter = {' '};
        aStrArray = data.Split(splitter);

        if (type == DataType.INFO_DATA)
        {
            return;
        }
        else
        {
            if (aStrArray.Length < 9)
            {
                return;
            }

            fBallSpeed = float.Parse(aStrArray[4], CultureInfo.InvariantCulture);
            fLaunchAngle = float.Parse(aStrArray[5], CultureInfo.InvariantCulture);
            fHorizontalAngle = float.Parse(aStrArray[6], CultureInfo.InvariantCulture);
            fBackSpin = float.Parse(aStrArray[7], CultureInfo.InvariantCulture);
            fSideSpin = float.Parse(aStrArray[8], CultureInfo.InvariantCulture);
            OnBallSpinDataAvailable();
        }
    }

    /// <summary>
    /// The bound checked is the fixed numPointsToRequest, not the current TrajPoints length.
    /// </summary>
    public static Vector3 gpGetTrajectoryPoint(int idx)
    {
        if (idx > numPointsToRequest - 1)
        {
            return new Vector3(0f, 0f, 0f);
        }

        return new Vector3(TrajPoints[idx].x, TrajPoints[idx].y, TrajPoints[idx].z);
    }

    /// <summary>
    /// Ground attributes 6 and 0 give PUTTER and 7 gives SAND; any other value walks 10-unit length
    /// bands downward from 220. Attribute 1 picks a longer wood from 190 up. Example: 205 gives
    /// WOOD2 with attribute 1 and WOOD4 with attribute 3, 85 gives SAND, and anything under 80
    /// gives LOFT.
    /// </summary>
    public static int SearchGolfClub(float fLength, int groundAttribute)
    {
        int nResult = 0;

        switch (groundAttribute)
        {
            case 6:
                nResult = (int) GOLF_CLUB.PUTTER;
                break;
            case 0:
                nResult = (int) GOLF_CLUB.PUTTER;
                break;
            case 7:
                nResult = (int) GOLF_CLUB.SAND;
                break;
            default:
                if (fLength >= 220)
                {
                    if (groundAttribute == 1)
                    {
                        nResult = (int) GOLF_CLUB.WOOD1;
                    }
                    else
                    {
                        nResult = (int) GOLF_CLUB.WOOD2;
                    }
                }
                else if (fLength >= 210)
                {
                    if (groundAttribute == 1)
                    {
                        nResult = (int) GOLF_CLUB.WOOD1;
                    }
                    else
                    {
                        nResult = (int) GOLF_CLUB.WOOD3;
                    }
                }
                else if (fLength >= 200)
                {
                    if (groundAttribute == 1)
                    {
                        nResult = (int) GOLF_CLUB.WOOD2;
                    }
                    else
                    {
                        nResult = (int) GOLF_CLUB.WOOD4;
                    }
                }
                else if (fLength >= 190)
                {
                    if (groundAttribute == 1)
                    {
                        nResult = (int) GOLF_CLUB.WOOD2;
                    }
                    else
                    {
                        nResult = (int) GOLF_CLUB.WOOD5;
                    }
                }
                else if (fLength >= 180)
                {
                    nResult = (int) GOLF_CLUB.WOOD5;
                }
                else if (fLength >= 170)
                {
                    nResult = (int) GOLF_CLUB.IRON3;
                }
                else if (fLength >= 160)
                {
                    nResult = (int) GOLF_CLUB.IRON4;
                }
                else if (fLength >= 150)
                {
                    nResult = (int) GOLF_CLUB.IRON5;
                }
                else if (fLength >= 140)
                {
                    nResult = (int) GOLF_CLUB.IRON6;
                }
                else if (fLength >= 130)
                {
                    nResult = (int) GOLF_CLUB.IRON7;
                }
                else if (fLength >= 120)
                {
                    nResult = (int) GOLF_CLUB.IRON8;
                }
                else if (fLength >= 110)
                {
                    nResult = (int) GOLF_CLUB.IRON9;
                }
                else if (fLength >= 100)
                {
                    nResult = (int) GOLF_CLUB.PITCHING;
                }
                else if (fLength >= 90)
                {
                    nResult = (int) GOLF_CLUB.APPROACH;
                }
                else if (fLength >= 80)
                {
                    nResult = (int) GOLF_CLUB.SAND;
                }
                else
                {
                    nResult = (int) GOLF_CLUB.LOFT;
                }

                break;
        }

        return nResult;
    }

    /// <summary>
    /// Start must have run first, because Array.Clear throws on a null array.
    /// </summary>
    public static void gpClearFlightModelArray()
    {
        Array.Clear(TrajPoints, 0, TrajPoints.Length);
    }


    public static void SetClub(int nClub, float distanceToHole)
    {
        if (nClub == nCurrentClub)
        {
            return;
        }

        nCurrentClub = nClub;
        Debug.Log("................................" + nClub.ToString() + "........................." +
                  distanceToHole.ToString());
        UDPSend.sendString(distanceToHole, nClub);
    }

    /// <summary>
    /// Looks up a length, then collapses the club into three groups before sending. PITCHING and
    /// above, including PUTTER, become PITCHING; WOOD1 stays; everything else becomes IRON1.
    /// Unlisted clubs such as IRON2, LOFT and PUTTER get length 60. Example: IRON7 sends length 130
    /// with IRON1, or sends nothing when IRON1 is already current.
    /// </summary>
    public static void SetPracticeClub(int nClub)
    {
        float fLength = 100.0f;

        if (nClub == (int) GOLF_CLUB.WOOD1)
            fLength = 220.0f;
        else if (nClub == (int) GOLF_CLUB.WOOD2)
            fLength = 210.0f;
        else if (nClub == (int) GOLF_CLUB.WOOD3)
            fLength = 200.0f;
        else if (nClub == (int) GOLF_CLUB.WOOD4)
            fLength = 190.0f;
        else if (nClub == (int) GOLF_CLUB.WOOD5)
            fLength = 180.0f;
        else if (nClub == (int) GOLF_CLUB.IRON1)
            fLength = 120.0f;
        else if (nClub == (int) GOLF_CLUB.IRON3)
            fLength = 170.0f;
        else if (nClub == (int) GOLF_CLUB.IRON4)
            fLength = 160.0f;
        else if (nClub == (int) GOLF_CLUB.IRON5)
            fLength = 150.0f;
        else if (nClub == (int) GOLF_CLUB.IRON6)
            fLength = 140.0f;
        else if (nClub == (int) GOLF_CLUB.IRON7)
            fLength = 130.0f;
        else if (nClub == (int) GOLF_CLUB.IRON8)
            fLength = 120.0f;
        else if (nClub == (int) GOLF_CLUB.IRON9)
            fLength = 110.0f;
        else if (nClub == (int) GOLF_CLUB.PITCHING)
            fLength = 40.0f;
        else if (nClub == (int) GOLF_CLUB.APPROACH)
            fLength = 90.0f;
        else if (nClub == (int) GOLF_CLUB.SAND)
            fLength = 80.0f;
        else
            fLength = 60.0f;


        if (nClub >= (int) GOLF_CLUB.PITCHING)
        {
            nClub = (int) GOLF_CLUB.PITCHING;
        }
        else if (nClub == (int) GOLF_CLUB.WOOD1)
        {
            nClub = (int) GOLF_CLUB.WOOD1;
        }
        else
        {
            nClub = (int) GOLF_CLUB.IRON1;
        }

        if (nClub == nCurrentClub)
        {
            return;
        }

        nCurrentClub = nClub;
        Debug.Log("................................" + nClub.ToString() + "........................." +
                  fLength.ToString());
        UDPSend.sendString(fLength, nClub);
    }

    /// <summary>
    /// Uses the same three ids by distance: 220 and up gives 0, 110 to 219 gives 5, and below 110
    /// gives 14. Example: 150 sends 150 with id 5.
    /// </summary>
    public static void SetPracticeClubByDistance(int distance)
    {
        int newClubID = 0;

        if (distance >= 220)
            newClubID = 0;
        else if (distance >= 110)
            newClubID = 5;
        else
            newClubID = 14;

        if (newClubID == nCurrentClub)
            return;

        nCurrentClub = newClubID;
        UDPSend.sendString(distance, newClubID);
    }

    void OnApplicationQuit()
    {
        if (Application.isEditor)
        {
            UDPRec.CloseUdpConnection();
            UDPSend.CloseSendConnection();
        }
    }

    /// <summary>
    /// Samples a Bézier curve that uses every input point as a control point, evaluated by repeated
    /// linear interpolation. t runs evenly from 0 to 1 inclusive, so the first and last samples
    /// equal the first and last inputs. Example: 4 points at smoothness 5 give pointsCnt 19 and 20
    /// samples.
    /// </summary>
    public Vector3[] GetInverseLerpPath(Vector3[] arrayToCurve, float smoothness)
    {
        int curvedLength = 0;
        int pointsCnt = 0;
        if (smoothness < 1.0f) smoothness = 1.0f;

        curvedLength = arrayToCurve.Length;
        pointsCnt = curvedLength * Mathf.RoundToInt(smoothness) - 1;

        List<Vector3> allPoints = new List<Vector3>(pointsCnt);
        List<Vector3> points;
        float t = 0.0f;

        for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < pointsCnt + 1; pointInTimeOnCurve++)
        {
            t = Mathf.InverseLerp(0f, (float) pointsCnt, (float) pointInTimeOnCurve);

            // A fresh copy is needed because the inner loops overwrite points in place.
            points = new List<Vector3>(arrayToCurve);

            for (int j = curvedLength - 1; j > 0; j--)
            {
                for (int i = 0; i < j; i++)
                {
                    points[i] = (1 - t) * points[i] + t * points[i + 1];

                    // The result depends on the nHitGroundTime left by the caller: while level j
                    // exceeds it, a below-ground point lowers it to that index i.
                    if (j > nHitGroundTime && points[i].y < 0.0f)
                    {
                        nHitGroundTime = i;
                    }
                }
            }

            allPoints.Add(points[0]);
        }

        return (allPoints.ToArray());
    }

    public static void SetDriveRangeMode(bool bIsDriveRange)
    {
        if (bIsDriveRange)
        {
            GameType = DRIVINGRANGE_CC;
        }
        else
        {
            GameType = 2;
        }
    }

    /// <summary>
    /// Starts the executable, resets the native DLL search directory with a null call, then sets
    /// the plugin folder. The new process id is stored in PlayerPrefs under "PID".
    /// </summary>
    void StartGtrakSensor()
    {
        System.Diagnostics.Process p = new System.Diagnostics.Process();
        p.StartInfo.FileName = @"C:\GTRACK\G_TRACK";
        p.Start();
        SetDllDirectory(null);
        SetDllDirectory(@"C:\GTRACK\G_TRACK_DLL");
        int pid = p.Id;
        PlayerPrefs.SetInt("PID", pid);
    }
}
