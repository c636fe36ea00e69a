/*
 * Keeps the session's shot records and uploads selected shot videos for a kiosk. Each sensor shot
 * event creates a KioskShotDataInfo in the static dicSDI, keyed by shot time. Club-info events and
 * SetShotEndInfo later fill that same record, and video-save events build ShotVideoFileInfo
 * entries under the same key, marking both ready once the needed files exist. Best-shot upload
 * uses the Find methods to pick up to five ready shots into dicFindShot, then posts them from a
 * background coroutine or queues snapshots in listSVD for a repeating invoke. Start derives
 * handType from the sensor address, and the nested CourseEndData tallies per-hole course stats
 * with a one-step undo.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Opencoding.Console;
using MEC;
using BestHTTP;

/// <summary>
/// Awake publishes the instance in i and wires the event handlers. Most data lives in statics, so
/// it outlives this component and is shared by whichever instance ran Awake last.
/// </summary>
public class UserDataModel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; OnDestroy leaves it as it is.
    /// </summary>
    public static UserDataModel i;

    // key : shotTime
    public static Dictionary<long, KioskShotDataInfo> dicSDI = new Dictionary<long, KioskShotDataInfo>();


    /// <summary>
    /// Together with isVerified this gates both best-shot upload entry points: a guest login or an
    /// unverified account makes them log and return. HttpRequestUploadVideoData checks only this
    /// flag.
    /// </summary>
    public static bool isGuestLogin = true;     // 게스트인지, 계정 로그인인지 체크
    public static bool isVerified = true;       // 추가 인증 (비밀번호가 없는 계정의 경우)

    /// <summary>
    /// userID, deviceID and ip are copied into each new shot record by SensorShotData. deviceID is
    /// also the prefix of shotId and of the fallback video names, so it needs its value before the
    /// first shot arrives.
    /// </summary>
    public static string userID = string.Empty;
    public static string deviceID = string.Empty;
    public static string ip = string.Empty;

    /// <summary>
    /// Rewritten on each sensor shot with the decimal form of the shot time, e.g. 12345 becomes
    /// "12345", which then forms the tail of shotId.
    /// </summary>
    public static string shotKey = string.Empty;                                                // Shot Data Key 값 저장용

    /// <summary>
    /// Filled by reference in Start from the sensor address lookup; handType is derived from the
    /// third dot-separated part of this value.
    /// </summary>
    public static string sellafenIP = string.Empty;                                                 // SellafenIp , -
    public static string sellafenMac = string.Empty;                                                // Sellafen Mac Address , - -
    /// <summary>
    /// sellafenMac with its hyphens removed in Start, e.g. "00-1A-2B-3C-4D-5E" becomes
    /// "001A2B3C4D5E".
    /// </summary>
    public static string sellafenMac12Char = string.Empty;                                          // Sellafen Mac Address - 제거
    /// <summary>
    /// -999 means not yet decided. Start resolves it to 0 or 1 and falls back to 1 on any other
    /// outcome. The value picks the "_L" or "_R" suffix of the video names.
    /// </summary>
    public static int handType = -999;     // 0:좌타석, 1:우타석                                 // 라온 센서의 IP 주소에 따른 왼손 오른손 타석 체크

    public static long scheduleNo = -999;    // schedule 번호

    /// <summary>
    /// Keyed by the same shot time as dicSDI. Whichever video-save event (front or back) arrives
    /// first for a key creates the entry, and the other one completes it.
    /// </summary>
    static Dictionary<long, ShotVideoFileInfo> dicShotVideoFileInfo = new Dictionary<long, ShotVideoFileInfo>();  // 샷 영상이 완성되면 해당 정보를 가지고 영상 서버로 push


    /// <summary>
    /// Course statistics for the current round. Event_GoodShot clears its bEndShot flag, and that
    /// flag decides whether Mulligan can restore the backup.
    /// </summary>
    public static CourseEndData courseData = new CourseEndData();               // Course Data Model

    /// <summary>
    /// Points at the record built by the most recent sensor shot. ReqUploadLastShotVideoData uses
    /// its shotDate to find the video entry, and ClearUserData sets it to null.
    /// </summary>
    public static KioskShotDataInfo SDI;                                        // Send Shot Data - 현재 사용하고 있는 shot 데이터

    /// <summary>
    /// Holds the last shotId that SetShotEndInfo processed, so a repeated result call for the same
    /// shot is ignored. Only one id is held at a time.
    /// </summary>
    static string strShotId = string.Empty;

    /// <summary>
    /// Despite the dic prefix this is a list. GetBestShotInfo rebuilds it in the order the Find
    /// methods add shots, and both upload paths read it.
    /// </summary>
    public static List<KioskShotDataInfo> dicFindShot = new List<KioskShotDataInfo>();      // Best Shot Upload 


    /// <summary>
    /// The setter logs the new value and mirrors it into UiOptionDR.Meter_Yard. Only the exact
    /// string "yard" selects Yard; any other value, including "Yard" or null, selects Meter.
    /// </summary>
    public static string userDistance                                           // 거리 단위, 파일에 저장되어 있는 값으로 초기화하고, 변경 시에 호출
    {
        get { return meter_yard; }
        set
        {
            meter_yard = value;
            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UserDataModel.userDistance : " + meter_yard);
            if (meter_yard == "yard")
                UiOptionDR.Meter_Yard = UiOptionDR.MeterYard.Yard;
            else
                UiOptionDR.Meter_Yard = UiOptionDR.MeterYard.Meter;
        }
    }
    static string meter_yard;                   // or "yard"

    /// <summary>
    /// Same mirroring as userDistance: "mile/h" maps to Mile_H, "km/h" to KMeter_H, and every other
    /// string, "m/s" included, falls to Meter_S.
    /// </summary>
    public static string userSpeed                                              // 속도 단위, 파일에 저장되어 있는 값으로 초기화하고, 변경 시에 호출
    {
        get { return speed_unit; }
        set
        {
            speed_unit = value;
            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "VSE_Log", "UserDataModel.userSpeed : " + speed_unit);
            if (speed_unit == "mile/h")
                UiOptionDR.Speed_Unit = UiOptionDR.SpeedUnit.Mile_H;
            else if (speed_unit == "km/h")
                UiOptionDR.Speed_Unit = UiOptionDR.SpeedUnit.KMeter_H;
            else
                UiOptionDR.Speed_Unit = UiOptionDR.SpeedUnit.Meter_S;
        }
    }
    static string speed_unit;                   // or "mile/h" or "m/s"


    /// <summary>
    /// One record per sensor shot, filled in stages. SensorShotData sets identity, ball values and
    /// video base names; Event_GoodShotClubInfo adds club speed and face angle; SetShotEndInfo adds
    /// distances and mission data; the video-save handlers set fileReady.
    /// </summary>
    public class KioskShotDataInfo
    {
        public string userId;           ///< client가 판별할 수 있는 유저 ID
        public string deviceId;         ///< device 아이디
        public string shotId;           ///< 샷 아이디( deviceId + "_" + time )
        public long shotDate;           ///< 샷한 시간( unix time ) millisecond로 클라쪽에서 제공
        public string ip;               ///< ip 주소
        public string courseUniqueId;   ///< 코스 진행 고유 아이디( 유저별 ) 유저 아이디 + "_" + time (unix time) - 실전 코스만 값이 있고 나머지는 빈값
        public long scheduleNo;         ///< 스케쥴 번호 or unix time

        public int club;                ///<클럽 정보
        public int practiceMode;        ///< 연습 모드
        public int setDistance;         ///< 설정한 연습 거리 미션 거리
        public int targetDistance;      ///< 연습 타겟 거리
        public float totalDistance;     ///< Shot의 전체 거리
        public float carryDistance;     ///< Shot의 Carry 거리 
        public float remainingDistance; ///< 남은 거리 - putting에서만 사용한다
        public float graph_Y;           ///< Shot의 그래프 세로 축 값
        public float sideDistance;      ///< Shot의 좌우 움직인 방향 음수 : 좌, 양수 : 우
        public float shotHeight;        ///< Shot 의 최고높이
        public float flightTime;        ///< 비행시간
        public float awayCoordinate_X;  ///< 홀 컵으로 부터 Shot의 좌표(X), 홀컵 기준 시작 위치 좌표, 목표와 얼마나 오차가 있었는가와 관련있는 축
        public float awayCoordinate_Y;  ///< 홀 컵으로 부터 Shot의 좌표(Y), 홀컵 기준 시작 위치 좌표, 목표와 얼마나 오차가 있었는가와 관련있는 축

        public float settlingRate;      ///< Hole In One 성공률
        
        public int clubSpeedB_X10;      ///< 헤드 스턴 속도
        public int clubSpeedA_X10;      ///< 분석 전 헤드스턴 속도
       
        public float ballSpeed_X10;    ///< 공의 발사속도
        public float incline_X10;      ///< 공의 앙각
        public float azimuth_X10;      ///< 공의 방향각
        public float clubSpeed;         ///< 클럽 헤드 속도
        public float clubFaceAngle_X10; ///< 클럽 페이스 각
        public int clubPath_X10;        ///< 클럽 궤도각
        public int backSpin;            ///< Backspin
        public int sideSpin;            ///< Sidespin

        public bool missionSuccess;     ///< 미션 성공 여부
        public int curveCode;           ///< curveCode  그린에서 이전 샷에 대한 홀컵 방향

        /// <summary>
        /// The Find methods select only records with this set to true, so a shot whose videos never
        /// finish saving cannot become a best-shot pick.
        /// </summary>
        public bool fileReady;          ///< 파일 정보 준비(미리 보기 전송 후 셋팅됨)
        public string frontVideoName = string.Empty;    ///< Unity에서의 전방 비디오 파일명
        public string sideVideoName = string.Empty;     ///< Unity에서의 측면 비디오 파일명

        /// <summary>
        /// SensorShotData sets this true when it creates the record; the Find methods skip any
        /// record where it is false.
        /// </summary>
        public bool successData = true;     ///< Unity에서 이 배열의 Shot 데이터가 정상 데이터인지?
    }

    /// <summary>
    /// Video companion to a shot record, stored under the same key. CreateShotVideoFileInfo fixes
    /// the file and thumbnail names when the entry is built, while the full paths arrive later from
    /// the save events.
    /// </summary>
    public class ShotVideoFileInfo
    {
        public long key;
        public bool fileReady;
        /// <summary>
        /// Time.realtimeSinceStartup at the moment the entry was built, in seconds.
        /// </summary>
        public float createTime;
        public string frontFileName = string.Empty;               // 파일 이름
        public string backFileName = string.Empty;

        public string frontFileFullPath = string.Empty;           // 비디오 파일 경로
        public string backFileFullPath = string.Empty;

        public string frontThumbnailName = string.Empty;          // 썸네일 파일 이름
        public string backThumbnailName = string.Empty;

        public string frontThumbnailFullPath = string.Empty;      // 비디오 썸네일 파일 경로
        public string backThumbnailFullPath = string.Empty;
    }

    /// <summary>
    /// Reset to zero at each best-shot request and raised by the upload callbacks; the running
    /// counts appear in the upload log lines.
    /// </summary>
    private int successVideoUploadCount = 0;
    private int failVideoUploadCount = 0;

    /// <summary>
    /// Whole seconds since startup, truncated from Time.realtimeSinceStartup in
    /// PrepareShotVideoData (12.7 becomes 12), and stamped on each queued ShotVideoData of that
    /// batch.
    /// </summary>
    public uint nowAddTime = 0;

    /// <summary>
    /// Each registration is preceded by a Remove of the same handler for the same event. OnDestroy
    /// removes these same five handlers.
    /// </summary>
    private void Awake()
    {
        i = this;
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.ShotData, Event_ShotData);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.ShotData, Event_ShotData);

        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.GoodShot, Event_GoodShot);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.GoodShot, Event_GoodShot);
        
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.GoodShotClubInfo, Event_GoodShotClubInfo);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.GoodShotClubInfo, Event_GoodShotClubInfo);

        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.CompleteVideoFileSaveFront, Event_CompleteVideoFileSaveFront);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.CompleteVideoFileSaveFront, Event_CompleteVideoFileSaveFront);

        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.CompleteVideoFileSaveBack, Event_CompleteVideoFileSaveBack);
        BRAVATIA.Event.EventManager.Register(BRAVATIA.Event.EventEnum.CompleteVideoFileSaveBack, Event_CompleteVideoFileSaveBack);
    }

    // Use this for initialization
    void Start()
    {
        long packetCount = -1;
        UtilUnit.CheckSensorConnect( ref packetCount );

        // Worked case: an address of the form x.x.0.x splits into four parts with split[2] equal
        // to "0", giving handType 0 (left), and x.x.1.x gives 1 (right). Any other third part
        // leaves handType at -999 until the fallback below.
        if (UtilUnit.IPManager.GetIP_SellafenIP_All(ref sellafenIP, ref sellafenMac))       // 라온 센서 연결된 IP
        {
            string[] split = sellafenIP.Split('.');
            // Fewer than four parts skips the hand check and leaves handType unset. For example,
            // an empty string splits into a single part.
            if( split.Length > 3 )
            {
                if (split[2] == "0")
                {
                    handType = 0;
                }
                else if (split[2] == "1")
                {
                    handType = 1;
                }

                Debug.LogWarning("##### 좌타석 우타석 handTyhpe : " + handType + "   split[2] : " +  split[2]);
            }
            else
            {
                Debug.LogWarning("Error... if(split.Length > 3) : " + split.Length );
            }
        }
        else
        {
            Debug.LogWarning("Error... if(false == UtilUnit.IPManager.GetIP_SellafenIP(ref ip, ref deviceID))....");
        }

        // A failed lookup, a short address or an unexpected third part each end here with handType
        // 1.
        if( handType < 0 )
        {
            handType = 1;       // 에러가 나면 무조건 우타석
        }

        Debug.LogWarning("### Sellafen Hand Type : " + handType + " ### 0:좌타석, 1:우타석 ...라온 센서 처음 한번 설정");

        // Runs even when the lookup failed, so sellafenMac12Char is whatever sellafenMac holds,
        // minus hyphens.
        sellafenMac12Char = sellafenMac.Replace( "-", "" );

        Debug.LogWarning("### sellafen Mac address : " + sellafenMac);
        Debug.LogWarning("### sellafen Mac address 12 char : " + sellafenMac12Char);

        if ( 0 == handType )                // 좌타석
        {
            Debug.LogWarning("********** UserDataModel::Start() hand Type : Left");
        }
        else
        {
            Debug.LogWarning("********** UserDataModel::Start() hand Type : Right");
        }
    }

    /// <summary>
    /// Probes the sensor address into locals only and returns just the success flag; the static
    /// sellafenIP and sellafenMac are left unchanged.
    /// </summary>
    private bool FindSellafenIP()
    {
        string sellafenIP_Temp = string.Empty;
        string sellafenMac_Temp = string.Empty;
        if (UtilUnit.IPManager.GetIP_SellafenIP_All(ref sellafenIP_Temp, ref sellafenMac_Temp))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike FindSellafenIP, this writes the active-adapter lookup straight into the static
    /// sellafenIP and sellafenMac. handType and sellafenMac12Char are not recomputed from the new
    /// values.
    /// </summary>
    private bool FindSellafenIP_ActiveEthernat()
    {
        if (UtilUnit.IPManager.GetIP_SellafenIP_Active(ref sellafenIP, ref sellafenMac))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirrors Awake: the same five handlers are removed from the event manager.
    /// </summary>
    void OnDestroy()
    {
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.ShotData, Event_ShotData);
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.GoodShot, Event_GoodShot);
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.GoodShotClubInfo, Event_GoodShotClubInfo);
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.CompleteVideoFileSaveFront, Event_CompleteVideoFileSaveFront);
        BRAVATIA.Event.EventManager.Remove(BRAVATIA.Event.EventEnum.CompleteVideoFileSaveBack, Event_CompleteVideoFileSaveBack);
    }

    /// <summary>
    /// 샷 데이터를 모두 삭제
    /// </summary>
    public void ClearUserData()
    {
        // Drops every shot record, every video entry and the current SDI. dicFindShot, listSVD,
        // strShotId and courseData keep their contents.
        dicSDI.Clear();
        dicShotVideoFileInfo.Clear();
        SDI = null;
    }

    /// <summary>
    /// Reset is also the name of a Unity editor message, so besides explicit calls Unity may invoke
    /// it when the component is reset in the Inspector, which clears the shared shot data as well.
    /// </summary>
    public void Reset()
    {
        ClearUserData();
    }

    public void Event_ShotData(object[] args)
    {
        // Expected args: [0] boxed long shot time; [1] to [3] boxed floats for ball speed, front
        // angle and side angle; [4] and [5] boxed ints for back and side spin. Unboxing a
        // different type throws InvalidCastException.
        long duc = (long)args[0];
        SensorShotData(duc, (float)args[1], (float)args[2], (float)args[3], (int)args[4], (int)args[5]);
    }

    /// <summary>
    /// 정상 샷
    /// </summary>
    /// <param name="args"></param>
    public void Event_GoodShot(object[] args)
    {
        // Clearing bEndShot makes a later Mulligan return without restoring the backup, until
        // another AddShot call sets the flag again.
        UserDataModel.courseData.bEndShot = false;
    }

    public void Event_GoodShotClubInfo(object[] args)
    {
        // Args: [0] long shot time, [1] float club speed, [2] float face angle. The record must
        // already exist, so this event only has an effect after Event_ShotData for the same time
        // key.
        long key = (long)args[0];
        float clubSpeed = (float)args[1];
        float facAngle = (float)args[2];

        if (false == dicSDI.ContainsKey(key))
        {
            Debug.LogWarning("Error... if (false == dicSDI.ContainsKey(shotUnixTime))..");
            return;
        }
        KioskShotDataInfo sdi = dicSDI[key];
        sdi.clubSpeed = clubSpeed;
        // The face angle is stored unscaled in the _X10 field. SensorShotData zeroes both fields,
        // so a shot without this event keeps 0 for each.
        sdi.clubFaceAngle_X10 = facAngle;
    }

    /// <summary>
    /// 비디오 파일 하나가 저장된 경우 ( 프론트, 또는 백 )
    /// </summary>
    /// <param name="key"></param>
    private ShotVideoFileInfo CreateShotVideoFileInfo(long key)
    {
        Debug.LogWarning("Robin Video Send TEST CreateShotVideoFileInfo ");

        // Builds a fresh, not-yet-ready entry for key and returns it without storing it; the save
        // handlers add it to dicShotVideoFileInfo themselves.
        KioskShotDataInfo sdi = null;

        string targetVideoFileBackName = string.Empty;
        string shotVideoFileNameFront = string.Empty;
        string shotVideoFileNameBack = string.Empty;
        // Normal path: reuse the base names that SensorShotData stored on the shot record, so the
        // uploaded file names match the record's frontVideoName and sideVideoName.
        if (dicSDI.TryGetValue(key, out sdi))
        {
            Debug.LogWarning("Robin Video Send TEST true == dicSDI.TryGetValue(key, out sdi) ");
            shotVideoFileNameFront = sdi.frontVideoName;
            shotVideoFileNameBack = sdi.sideVideoName;

            Debug.LogWarning("Robin Video Send TEST shotVideoFileNameFront = " + shotVideoFileNameFront);
            Debug.LogWarning("Robin Video Send TEST shotVideoFileNameBack = " + shotVideoFileNameBack);
        }
        else
        {
           
            // Fallback when no record exists: rebuild the names from deviceID and key with the
            // SensorShotData pattern, adding suffixes in club, sensor, hand order. Example:
            // deviceID "D1", key 12345, a driver, an HMD sensor and handType 1 give
            // "fD1_12345_dri_v2_R" and "bD1_12345_dri_v2_R". Club and sensor are read at this
            // moment, not at shot time.
            Debug.LogWarning("Robin Video Send TEST true != dicSDI.TryGetValue(key, out sdi) ");
            Debug.LogWarning("Robin Video Send TEST Error.. not find dicSDI : " + key);

            Debug.LogError("Error.. not find dicSDI : " + key );

            // 19.03.06 경우가 있는지를 체크해보자
            shotVideoFileNameFront = "f" + deviceID + "_" + key;
            shotVideoFileNameBack = "b" + deviceID + "_" + key;

            if (HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Driver)
            {
                shotVideoFileNameFront += "_dri";
                shotVideoFileNameBack += "_dri";
            }
            else if ( HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Putter )
            {
                shotVideoFileNameFront += "_put";
                shotVideoFileNameBack += "_put";
            }           
            if ( SettingInfo.Instance.sensor == Define.SENSOR_TYPE.HMD )
            {
                shotVideoFileNameFront += "_v2";
                shotVideoFileNameBack += "_v2";
            }
            else
            {
                shotVideoFileNameFront += "_v1";
                shotVideoFileNameBack += "_v1";
            }
            if (UserDataModel.handType == 0 )
            {
                shotVideoFileNameFront += "_L";
                shotVideoFileNameBack += "_L";
            }
            else
            {
                shotVideoFileNameFront += "_R";
                shotVideoFileNameBack += "_R";
            }

            Debug.LogWarning("Robin Video Send TEST shotVideoFileNameFront = " + shotVideoFileNameFront);
            Debug.LogWarning("Robin Video Send TEST shotVideoFileNameBack = " + shotVideoFileNameBack);
        }

        // Both video names get .mp4 and both thumbnails .jpg, e.g. "fD1_12345_dri_v2_R.mp4".
        // fileReady starts false, and the full paths stay empty until the save handlers fill them.
        ShotVideoFileInfo sfi = new ShotVideoFileInfo();
        sfi.key = key;
        sfi.fileReady = false;
        sfi.frontFileName = shotVideoFileNameFront + ".mp4";
        sfi.backFileName = shotVideoFileNameBack + ".mp4";
        sfi.frontThumbnailName = shotVideoFileNameFront + ".jpg";
        sfi.backThumbnailName = shotVideoFileNameBack + ".jpg"; 
        sfi.createTime = Time.realtimeSinceStartup;

        return sfi;
    }

    /// <summary>
    /// Runs when the front camera file is saved. Args: [0] boxed long shot time, [1] video full
    /// path, [2] thumbnail full path. The entry is looked up or created, the front paths are
    /// stored, and then readiness is checked.
    /// </summary>
    public void Event_CompleteVideoFileSaveFront(object[] args)
    {
        Debug.LogWarning("Robin Video Send TEST Event_CompleteVideoFileSaveFront ");

        LogText.i.SetFileLog("InOut", "----- UserDataModel::Event_CompleteVideoFileSaveFront()", true);
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "VSE_Log", "Event_CompleteVideoFileSaveFront()... in .... : ");

        // Rejects a null array, fewer than three items, or a null among the first three, before
        // any cast, so a malformed event changes nothing.
        if (null == args || args.Length < 3 || null == args[0] || null == args[1] || null == args[2])
        {
            Debug.LogWarning("Robin Video Send TEST null == args || args.Length < 3 || null == args[0] || null == args[1] || null == args[2]");

            Debug.LogError("Error... Event_CompleteVideoFileSaveFront().... if (null == args || args.Length < 3 || null == args[0] || null == args[1] || null == args[2])...");
            LogText.i.SetFileLog("InOut", "===== UserDataModel::Event_CompleteVideoFileSaveFront() Error...", true);
            return;
        }
        long key = (long)args[0];
        Debug.LogWarning("Robin Video Send TEST key = " + key);

        // The first of the two save events for a key creates and stores the entry; the second
        // finds it here and adds its own paths to the same object.
        ShotVideoFileInfo sfi;
        if(dicShotVideoFileInfo.ContainsKey(key))
        {
            Debug.LogWarning("Robin Video Send TEST true == dicShotVideoFileInfo.ContainsKey(key) ");
            sfi = dicShotVideoFileInfo[key];
        }
        else
        {
            Debug.LogWarning("Robin Video Send TEST true != dicShotVideoFileInfo.ContainsKey(key) ");
            sfi = CreateShotVideoFileInfo(key);
            Debug.LogWarning("Robin Video Send TEST sfi = " + sfi.ToString() );

            dicShotVideoFileInfo.Add(key, sfi);
            Debug.LogWarning("Robin Video Send TEST dicShotVideoFileInfo.Add(key, sfi);");       
        }

        sfi.frontFileFullPath = (string)args[1];
        Debug.LogWarning("Robin Video Send TEST sfi.frontFileFullPath = " + sfi.frontFileFullPath );
        sfi.frontThumbnailFullPath = (string)args[2];
        Debug.LogWarning("Robin Video Send TEST sfi.frontThumbnailFullPath = " + sfi.frontThumbnailFullPath );

       // With a camera mode set, readiness also needs the back path. Example: the back file saves
       // first, and its handler sees an empty front path and does nothing. When this front event
       // arrives, both paths are set, so the entry and the shot record become ready and the UI is
       // told. With camera mode None, the front file alone is enough.
       if( VSE_Setting.i.GetCameraMode() != Define.CAMERA_MODE.None )
        {
            if( sfi.frontFileFullPath != string.Empty && sfi.backFileFullPath != string.Empty )
            {
                Debug.LogWarning("Robin Video Send TEST sfi.frontFileFullPath != string.Empty && sfi.backFileFullPath != string.Empty");

                BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "VSE_Log", "Event_CompleteVideoFileSaveFront()... Success : " + sfi.key);
                sfi.fileReady = true;

                KioskShotDataInfo shot;
                if( dicSDI.TryGetValue( sfi.key, out shot ) )
                {
                    Debug.LogWarning("Robin Video Send TEST true == dicSDI.TryGetValue(sfi.key, out shot)");
                    shot.fileReady = true;          // 영상 파일 준비 완료
                }

                // Hands the completed entry to the in-game UI. This runs for each save event that
                // finds the paths complete, so a repeated save event for the same key notifies
                // again.
                UiInGame.i.CompleteSaveVideoFile(sfi);
            }
        }
        else
        {
            // Camera mode None: only the front path is checked, so readiness can be reached while
            // the back path is still empty.
            if ( sfi.frontFileFullPath != string.Empty )
            {
                Debug.LogWarning("Robin Video Send TEST sfi.frontFileFullPath != string.Empty");
                BRAVATIA.Event.EventManager.Notify( BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "VSE_Log", "Event_CompleteVideoFileSaveFront()... Success : " + sfi.key);
                sfi.fileReady = true;

                KioskShotDataInfo shot;
                if ( dicSDI.TryGetValue( sfi.key, out shot ) )
                {
                    Debug.LogWarning("Robin Video Send TEST true == dicSDI.TryGetValue(sfi.key, out shot)");
                    shot.fileReady = true;
                }
                UiInGame.i.CompleteSaveVideoFile( sfi );
            }
        }

        LogText.i.SetFileLog("InOut", "===== UserDataModel::Event_CompleteVideoFileSaveFront()", true);
    }

    /// <summary>
    /// Back-camera counterpart of the front handler, with the same args layout. It has no
    /// camera-mode branch and signals readiness only when both front and back paths are set.
    /// </summary>
    public void Event_CompleteVideoFileSaveBack(object[] args)
    {
        LogText.i.SetFileLog("InOut", "----- UserDataModel::Event_CompleteVideoFileSaveBack()", true);
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "VSE_Log", "Event_CompleteVideoFileSaveBack()... in .... : ");

        if (null == args || args.Length < 3 || null == args[0] || null == args[1] || null == args[2])
        {
            Debug.LogError("Error... Event_CompleteVideoFileSaveBack().... if (null == args || args.Length < 3 || null == args[0] || null == args[1] || null == args[2])...");
            LogText.i.SetFileLog("InOut", "===== UserDataModel::Event_CompleteVideoFileSaveBack() Error...", true);
            return;
        }
        long key = (long)args[0];

        ShotVideoFileInfo sfi;
        if (dicShotVideoFileInfo.ContainsKey(key))
        {
            sfi = dicShotVideoFileInfo[key];
        }
        else
        {
            sfi = CreateShotVideoFileInfo(key);
            dicShotVideoFileInfo.Add(key, sfi);
        }

        // Overwrites any earlier back paths for this key; a later save event for the same key
        // replaces them again.
        sfi.backFileFullPath = (string)args[1];
        sfi.backThumbnailFullPath = (string)args[2];

        if (sfi.frontFileFullPath != string.Empty && sfi.backFileFullPath != string.Empty)
        {
            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "VSE_Log", "Event_CompleteVideoFileSaveBack()... Success : " + sfi.key);
            sfi.fileReady = true;

            KioskShotDataInfo shot;
            if (dicSDI.TryGetValue(sfi.key, out shot))
            {
                shot.fileReady = true;          // 영상 파일 준비 완료
            }

            UiInGame.i.CompleteSaveVideoFile(sfi);
        }

        LogText.i.SetFileLog("InOut", "===== UserDataModel::Event_CompleteVideoFileSaveBack()", true);
    }

    /// <summary>
    /// Builds a new record for a sensor shot, makes it the current SDI, then stores it under
    /// unityTime. Club values start at zero and are filled later by Event_GoodShotClubInfo; target
    /// distances are preset only for modes that have one.
    /// </summary>
    private void SensorShotData(long unityTime, float ballSpeed, float ballFrontAngle, float ballSideAngle, int backSpin, int sideSpin)
    {
        shotKey = unityTime.ToString();

        SDI = new KioskShotDataInfo();
        SDI.successData = true;

        SDI.clubSpeed = 0f;
        SDI.clubFaceAngle_X10 = 0f;
        SDI.clubPath_X10 = 0;
        SDI.clubSpeedA_X10 = 0;
        SDI.clubSpeedB_X10 = 0;

        SDI.userId = userID;
        SDI.deviceId = deviceID;
        SDI.ip = ip;
        SDI.scheduleNo = VCHttp.tVSE.scheduleNo;
        SDI.courseUniqueId = UserDataModel.courseData.courseUniqueId;
        SDI.shotDate = unityTime;
        // Example: deviceID "D1" and unityTime 12345 give shotKey "12345" and shotId "D1_12345",
        // while shotDate holds 12345 itself.
        SDI.shotId = deviceID + "_" + shotKey;
        SDI.club = (int)HWSensor.Instance.nowClubType;

        // The suffix is built in club, sensor version, hand order. A putter on a non-HMD sensor
        // with handType 0 gives "_put_v1_L". Any club other than driver or putter adds no club
        // part, e.g. "_v2_R".
        string clubType = "";
        if (HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Driver)
        {
            clubType = "_dri";
        }
        else if (HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Putter)
        {
            clubType = "_put";
        }
        if (SettingInfo.Instance.sensor == Define.SENSOR_TYPE.HMD )
        {
            clubType += "_v2";
        }
        else  
        {
            clubType += "_v1";
        }
        if (handType == 0)
        {
            clubType += "_L";
        }
        else
        {
            clubType += "_R";
        }
        // With shotId "D1_12345" and suffix "_put_v1_L", front is "fD1_12345_put_v1_L" and side is
        // "bD1_12345_put_v1_L"; CreateShotVideoFileInfo appends the extensions later.
        SDI.frontVideoName = "f" + SDI.shotId + clubType;
        SDI.sideVideoName = "b" + SDI.shotId + clubType;
        SDI.fileReady = false;
        SDI.ballSpeed_X10 = ballSpeed;
        SDI.incline_X10 = ballFrontAngle;
        SDI.azimuth_X10 = ballSideAngle;
        SDI.backSpin = backSpin;
        SDI.sideSpin = sideSpin;
        SDI.practiceMode = (int)NewUIModeSelect.I.mode;

    

        // Only GreenAttack, FieldTraining and Putting preset targetDistance and setDistance, both
        // to the same value. The other modes leave them at 0 until SetShotEndInfo overwrites them
        // from the result.
        switch (NewUIModeSelect.I.mode)
        {
            case NewUIModeSelect.MODE.DravingRange:
                break;
            case NewUIModeSelect.MODE.CoursTeeShot:
                break;
            case NewUIModeSelect.MODE.GreenAttack:
                SDI.targetDistance = SDI.setDistance = GreenAttackRange.targetLenght;
                break;
            case NewUIModeSelect.MODE.FieldTraining:
                // Field training uses the hole distance for a tee shot, truncated to int (312.8
                // becomes 312), and the range target otherwise.
                if (FieldTrainingManager.IsTeeShot())
                {
                    SDI.targetDistance = SDI.setDistance = (int)FieldTrainingManager.tee_hole_Distance;
                }
                else
                {
                    SDI.targetDistance = SDI.setDistance = FieldTrainingRange.targetLenght;
                }
                break;
            case NewUIModeSelect.MODE.Course:
                break;
            case NewUIModeSelect.MODE.Pro:
                break;
            case NewUIModeSelect.MODE.Putting:
                SDI.targetDistance = SDI.setDistance = UiPuttingSetting.puttingRange;
                break;
        }

        // A second shot with the same time key is not stored; the entry already in dicSDI keeps
        // its data.
        if (dicSDI.ContainsKey(unityTime))
        {
            Debug.LogWarning("### Error... Good Shot SensorShotData()  if(dicSDI.ContainsKey(unityTime)) : " + unityTime);
            return;
        }
        dicSDI.Add(unityTime, SDI);
    }

    // NewShotDataManager.ResultShotData is UiResult.ResultShotData, so the overload that took it was a duplicate of this one; this one, which UiResult calls, is kept.
    public void SetShotEndInfo(long shotUnixTime, UiResult.ResultShotData shot)
    {
        // Copies a finished shot's result onto the record stored under shotUnixTime, then asks
        // VCHttp to prepare the shot upload. An unknown time key, or a shot already handled,
        // returns before any change.
        KioskShotDataInfo sdi = null;
        if (false == dicSDI.ContainsKey(shotUnixTime))
        {
            Debug.LogWarning("Error... if (false == dicSDI.ContainsKey(shotUnixTime))..");
            return;
        }
        sdi = dicSDI[shotUnixTime];
        // Only the last handled id is remembered: results for shots A, B, A in turn process A
        // twice, while A, A processes it once.
        if (strShotId == sdi.shotId)
        {
            return;
        }
        strShotId = sdi.shotId;

        // Mode, target and measured distances from the result replace the values SensorShotData
        // set; setDistance gets the same target as targetDistance.
        sdi.practiceMode = (int)shot.mode;
        sdi.targetDistance = shot.targetLenght;
        sdi.setDistance = shot.targetLenght;            // 19.05.07 퍼팅에서 targetLenght -999 내려오는 경우가 있어, 확인해서 나오는지..
        sdi.totalDistance = shot.totalLength;
        sdi.carryDistance = shot.carryLength;
        sdi.shotHeight = shot.maxHeight;
        sdi.flightTime = shot.flightTime;

        // awayCoordinate_X and _Y hold the shot's 2D position relative to the zero base, while
        // graph_Y and sideDistance hold the movement from the start point. sideDistance is what
        // the driving-range finder tests against its width limits.
        sdi.awayCoordinate_X = shot.zeroBaseResult2D.x;
        sdi.awayCoordinate_Y = shot.zeroBaseResult2D.y;

        sdi.graph_Y = shot.moveLengthFromStart2D.y;                     // 최고 높이 표현에 사용하는 축과 사용하지 않는 축 좌표
        sdi.sideDistance = shot.moveLengthFromStart2D.x;                // 좌 우 거리

        sdi.missionSuccess = shot.missionSuccess;
        
        // Per-mode extras. DrivingRange and Pro only update the left/right display. GreenAttack
        // and FieldTraining store the remaining distance and, for non-driver clubs, the success
        // rate looked up by target length. Putting does the same from its own table, CoursTeeShot
        // takes one shared rate, and other modes add nothing.
        switch (shot.mode)
        {
            case NewUIModeSelect.MODE.DravingRange:
            case NewUIModeSelect.MODE.Pro:
                {
                    // The display update is skipped while either secret-mode flag is set; the
                    // record itself is unaffected.
                    if( !Stroke.instance.IsChangeSecretModeChangeBallMoveTime && !VSE_Setting.i.bSecretMode )
                    {
                        UiShotInfo.i.SetShotLeftRight(sdi.sideDistance);
                    }
               
                    break;
                }
            case NewUIModeSelect.MODE.GreenAttack:  // RK_SendData
            case NewUIModeSelect.MODE.FieldTraining:    // RK_SendData
                sdi.remainingDistance = shot.zeroBaseLength;                     // 수치로서의 거리
                if (sdi.club != (int)Define.ClubTypeZentetix.Driver)
                {
                    // Dictionary indexer: targetLenght has to be a key of
                    // dicSuccessRateGreenAttack. Otherwise KeyNotFoundException is thrown and the
                    // call to ReadyReqShotInfo below is not reached.
                    sdi.settlingRate = UiResult.ResultShotData.dicSuccessRateGreenAttack[shot.targetLenght];
                }
                else
                {
                    Debug.LogError("Error... if(sdi.club != (int)Define.ClubTypeZentetix.Driver) ");
                }
                break;
            // Same lookup rule as green attack, against the putting table: a target length missing
            // from dicSuccessRatePutting throws before the request is prepared.
            case NewUIModeSelect.MODE.Putting:
                sdi.remainingDistance = shot.zeroBaseLength;
                sdi.settlingRate = UiResult.ResultShotData.dicSuccessRatePutting[shot.targetLenght];
                break;
            case NewUIModeSelect.MODE.CoursTeeShot:
                sdi.settlingRate = UiResult.ResultShotData.successRateCourseTeeShot;
                break;
        }

        // -999 serves as the no-value marker; any larger X is logged together with Y.
        if (sdi.awayCoordinate_X > -999)
        {
            Debug.LogWarning("##### zero X : " + sdi.awayCoordinate_X + " Y : " + sdi.awayCoordinate_Y);
        }

        // Called last, so the request is prepared from a record whose result fields are already
        // filled.
        VCHttp.i.ReadyReqShotInfo();            // 준비 후에 전송한다
    }

    /// <summary>
    /// Completion callback for a shot-data request: it only logs the outcome for each request state
    /// and changes no state.
    /// </summary>
    public void cbUploadShotData(HTTPRequest req, HTTPResponse resp)
    {
        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    Debug.LogWarning("sssss Req Success.. CBShotData()..");
                }
                else
                {
                    Debug.LogWarning(string.Format("sssss Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                                    resp.StatusCode,
                                                    resp.Message,
                                                    resp.DataAsText));
                }
                break;
            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                Debug.LogError("sssss Request Finished with Error! " + (req.Exception != null ?
                                (req.Exception.Message + "\n" + req.Exception.StackTrace) :
                                "No Exception"));
                break;
            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                Debug.LogWarning("sssss Request Aborted!");
                break;
            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                Debug.LogError("sssss Connection Timed Out!");
                break;
            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                Debug.LogError("sssss Processing the request Timed Out!");
                break;
        }
    }

    // Upload Error Code : R001
    public void cbUploadVideoData(HTTPRequest req, HTTPResponse resp)
    {
        // Completion callback for a best-shot video post. Only Finished with a success response
        // counts as success; every other state, and Finished with an error status, raises
        // failVideoUploadCount.
        bool bSuccess = false;
        string errText = string.Empty;

        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    {
                        bSuccess = true;
                        successVideoUploadCount++;
                        LogUploadShotVideo("sssss cbUploadVideoData() Shot Upload Success....   count : " + successVideoUploadCount);
                    }
                }
                else
                {
                    failVideoUploadCount++;
                    errText = string.Format("eeeee cbUploadVideoData() Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                                                resp.StatusCode,
                                                                resp.Message,
                                                                resp.DataAsText);
                }
                break;
            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                failVideoUploadCount++;
                errText = "eeeee cbUploadVideoData() Request Finished with Error! " + (req.Exception != null ?
                                (req.Exception.Message + "\n" + req.Exception.StackTrace) :
                                "No Exception");
                break;
            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                failVideoUploadCount++;
                errText = "eeeee cbUploadVideoData() Request Aborted!";
                break;
            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                failVideoUploadCount++;
                errText = "eeeee cbUploadVideoData() Connection Timed Out!";
                break;
            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                failVideoUploadCount++;
                errText = "eeeee cbUploadVideoData() Processing the request Timed Out!";
                break;
        }

        // Failure path: log with the running failure count, report kiosk error code R001 with the
        // message, show tooltip 6 and reset the shot data key to -1. Success shows tooltip 0.
        if (bSuccess == false)
        {
            ErrorLogUploadShotVideo(errText + " Shot Error count : " + failVideoUploadCount);
            VCHttp.i.ReqKioskErrorCode(VCHttp.eKisokErrorCode.R001, "ErrorUploadVideo " + errText);
            UiInGame.i.Invoke_Tooltip(6, 0.1f);
            UiInGame.i.SetShotDataKey(-1);
        }
        else
        {
            UiInGame.i.Invoke_Tooltip(0, 0.1f);
        }
    }

    /// <summary>
    /// Uploads one shot's two videos off the main thread. After the thread switch it reads both
    /// files and posts them, with the shot identifiers, as one multipart request. Any error text is
    /// collected in lists that are logged after the next yield.
    /// </summary>
    IEnumerator<float> UploadShotVideoDataMultiThread(ShotVideoFileInfo sfi)
    {
        KioskShotDataInfo sdi = null;
        List<string> listStrErr0 = new List<string>();        
        List<string> listStrErr1 = new List<string>();
        List<string> listStrErr2 = new List<string>();

        // The file reads below run after this yield on a worker thread at normal priority, not
        // inside the caller's frame.
        yield return Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);

        // Each run adds at most one message: a missing record goes to listStrErr0, an unusable
        // front file to listStrErr1, an unusable back file to listStrErr2.
        if (dicSDI.ContainsKey(sfi.key))
        {
            sdi = dicSDI[sfi.key];

            #region Front File 읽어 오기
            byte[] fByte = null;
            byte[] bByte = null;
            if ( System.IO.File.Exists( sfi.frontFileFullPath ) )
            {
                fByte = System.IO.File.ReadAllBytes( sfi.frontFileFullPath );
            }
            // A missing file, or one of 100 bytes or fewer, counts as unusable: a 100-byte front
            // file stops the upload, a 101-byte one passes. The back file is read only when the
            // front file passes.
            if (fByte != null && fByte.Length > 100 )
            {
                #region Back File 읽어 오기
                if ( System.IO.File.Exists( sfi.backFileFullPath ) )
                {
                    bByte = System.IO.File.ReadAllBytes( sfi.backFileFullPath );
                }
                if (bByte != null && bByte.Length > 100 )
                {
                    // Posts to VCHttp.url plus "/shot/best/" with cbUploadVideoData as the
                    // completion callback. The text fields come from the shot record and the file
                    // names from the video entry.
                    HTTPRequest request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData);

                    request.MethodType = HTTPMethods.Post;
                    request.FormUsage = BestHTTP.Forms.HTTPFormUsage.Multipart;
                    request.AddHeader( "time-zone", VCHttp.strTimeZone );
                    request.AddHeader( "vse-model", VCHttp.vse_model );

                    request.SetHeader("Content-Type", "multipart/form-data");
                    request.AddField("deviceId", sdi.deviceId);
                    request.AddField("shotDate", sdi.shotDate.ToString());
                    request.AddField("shotId", sdi.shotId);
                    request.AddField("userId", sdi.userId);
                    request.AddBinaryData("frontVideoFile", fByte, sfi.frontFileName);
                    request.AddBinaryData("sideVideoFile", bByte, sfi.backFileName);

                    request.Send();
                }
                else
                {
                    listStrErr2.Add("Error... UploadShotVideoData() if (null == bByte || bByte.Length <= 100)... back : " + sfi.backFileName);
                }
                #endregion
            }
            else
            {
                listStrErr1.Add("Error... UploadShotVideoData() if (null == fByte || fByte.Length <= 100)... front : " + sfi.frontFileName);
            }
            #endregion
        }
        else
        {
            listStrErr0.Add("Error... UploadShotVideoData() if (true == dicSDI.ContainsKey(sfi.key)) : " + sfi.key);
        }

        // Errors gathered during the threaded part are logged only after this yield.
        yield return 0f;

        for (int i = 0; i < listStrErr0.Count; i++)
        {
            ErrorLogUploadShotVideo(listStrErr0[i]);
        }
        for (int i = 0; i < listStrErr1.Count; i++)
        {
            ErrorLogUploadShotVideo(listStrErr1[i]);
        }
        for (int i = 0; i < listStrErr2.Count; i++)
        {
            ErrorLogUploadShotVideo(listStrErr2[i]);
        }
    }
    /// <summary>
    /// Key 로 파일 정보 가져와서 파일 읽고, 전송
    /// </summary>
    void UploadShotVideoData( ShotVideoFileInfo sfi)
    {
        // Same checks and request as UploadShotVideoDataMultiThread, but without its own thread
        // switch, so it runs on the calling thread. The best-shot coroutine calls it after
        // switching to a worker thread.
        KioskShotDataInfo sdi = null;
        List<string> listStrErr0 = new List<string>();
        List<string> listStrErr1 = new List<string>();
        List<string> listStrErr2 = new List<string>();

        if (dicSDI.ContainsKey(sfi.key))
        {
            sdi = dicSDI[sfi.key];

            #region Front File 읽어 오기
            byte[] fByte = null;
            byte[] bByte = null;
            if (System.IO.File.Exists(sfi.frontFileFullPath))
            {
                fByte = System.IO.File.ReadAllBytes(sfi.frontFileFullPath);
            }
            if (fByte != null && fByte.Length > 100)
            {
                #region Back File 읽어 오기
                if (System.IO.File.Exists(sfi.backFileFullPath))
                {
                    bByte = System.IO.File.ReadAllBytes(sfi.backFileFullPath);
                }
                if (bByte != null && bByte.Length > 100)
                {
                    HTTPRequest request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData);

                    request.MethodType = HTTPMethods.Post;
                    request.FormUsage = BestHTTP.Forms.HTTPFormUsage.Multipart;
                    request.AddHeader("time-zone", VCHttp.strTimeZone);
                    request.AddHeader("vse-model", VCHttp.vse_model);

                    request.SetHeader("Content-Type", "multipart/form-data");
                    request.AddField("deviceId", sdi.deviceId);
                    request.AddField("shotDate", sdi.shotDate.ToString());
                    request.AddField("shotId", sdi.shotId);
                    request.AddField("userId", sdi.userId);
                    request.AddBinaryData("frontVideoFile", fByte, sfi.frontFileName);
                    request.AddBinaryData("sideVideoFile", bByte, sfi.backFileName);

                    request.Send();
                }
                else
                {
                    listStrErr2.Add("Error... UploadShotVideoData() if (null == bByte || bByte.Length <= 100)... back : " + sfi.backFileName);
                }
                #endregion
            }
            else
            {
                listStrErr1.Add("Error... UploadShotVideoData() if (null == fByte || fByte.Length <= 100)... front : " + sfi.frontFileName);
            }
            #endregion
        }
        else
        {
            listStrErr0.Add("Error... UploadShotVideoData() if (true == dicSDI.ContainsKey(sfi.key)) : " + sfi.key);
        }

        for (int i = 0; i < listStrErr0.Count; i++)
        {
            ErrorLogUploadShotVideo(listStrErr0[i]);
        }
        for (int i = 0; i < listStrErr1.Count; i++)
        {
            ErrorLogUploadShotVideo(listStrErr1[i]);
        }
        for (int i = 0; i < listStrErr2.Count; i++)
        {
            ErrorLogUploadShotVideo(listStrErr2[i]);
        }
    }

    /// <summary>
    /// 선정된 Best Shot 들을 차례로 전송
    /// </summary>
    IEnumerator<float> UploadShotVideoData()
    {
        // Walks dicFindShot in order, uploads each pick that has a video entry, and builds a
        // summary line for it. Picks are looked up by shotDate, which equals the dicSDI key
        // because SensorShotData sets both from the same time.
        List<string> listLog = new List<string>();
        List<string> listLogError = new List<string>();

        yield return Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);

        for (int i = 0; i < dicFindShot.Count; i++)
        {
            ShotVideoFileInfo sfi;
            // A pick with no video entry is only added to the error list; the loop continues with
            // the next pick.
            if (dicShotVideoFileInfo.TryGetValue(dicFindShot[i].shotDate, out sfi))
            {
                UploadShotVideoData(sfi);

                KioskShotDataInfo sdi;
                if (dicSDI.TryGetValue(dicFindShot[i].shotDate, out sdi))
                {
                    string log = "### Best Shot : ";
                    // Label for the log only: the cast turns the stored practiceMode back into the
                    // mode enum, and a value outside the listed cases reads "Mode Error".
                    switch ((NewUIModeSelect.MODE)sdi.practiceMode)
                    {
                        case NewUIModeSelect.MODE.DravingRange:
                            log += "드라이빙레인지, ";
                            break;
                        case NewUIModeSelect.MODE.Putting:
                            log += "퍼팅, ";
                            break;
                        case NewUIModeSelect.MODE.CoursTeeShot:
                            log += "코스티샷, ";
                            break;
                        case NewUIModeSelect.MODE.GreenAttack:
                            log += "그린공략, ";
                            break;
                        case NewUIModeSelect.MODE.FieldTraining:
                            log += "필드트레이닝, ";
                            break;
                        case NewUIModeSelect.MODE.Course:
                            log += "실전코스, ";
                            break;
                        case NewUIModeSelect.MODE.Pro:
                            log += "프로모드, ";
                            break;
                        default:
                            log += "Mode Error... , ";
                            break;
                    }
                    log += Define.GetClubDisplayName((Define.ClubTypeZentetix)sdi.club);
                    log += ",  최대거리:";
                    log += string.Format("{0:0.0}", sdi.totalDistance);

                    listLog.Add(log);
                }
                else
                {
                    listLogError.Add("### Best Shot Error... not find. KioskShotDataInfo.. : " + dicFindShot[i].shotDate);
                }
            }
            else
            {
                listLogError.Add("### Best Shot Error... not find. ShotVideoFileInfo.. : " + dicFindShot[i].shotDate);
            }
        }

        yield return 0f;

        // Summary and error lines are written after the loop and the yield, not while the uploads
        // are being sent.
        for (int i = 0; i < listLog.Count; i++)
        {
            Debug.Log(listLog[i]);
        }
        for (int i = 0; i < listLogError.Count; i++)
        {
            ErrorLogUploadShotVideo("UploadShotVideoData() " + listLogError[i]);
        }
    }

    /// <summary>
    /// Returns false when there is no current shot, its record is not ready, or no video entry
    /// exists. Otherwise it starts the threaded upload and returns true, which only means the
    /// upload was started.
    /// </summary>
    public bool ReqUploadLastShotVideoData()
    {
        if (SDI == null || false == SDI.fileReady)
        {
            return false;
        }

        ShotVideoFileInfo sfi = null;

        if (false == dicShotVideoFileInfo.TryGetValue(SDI.shotDate, out sfi))
        {
            Debug.LogError("Error... ReqUploadLastShotVideoData()... not find dicShotVideoFileInfo....");
            return false;
        }
        if (null == sfi)
        {
            Debug.LogError("Error... ReqUploadLastShotVideoData()... sfi is null..");
            return false;
        }
        // An entry whose own fileReady is false only logs an error; the upload still starts, and
        // the file checks inside it decide the outcome.
        if (false == sfi.fileReady)
        {
            Debug.LogError("Error... ReqUploadLastShotVideoData()... sfi.fileReady is false..");
        }
        Timing.RunCoroutine(UploadShotVideoDataMultiThread(sfi));

        return true;
    }
    /// <summary>
    /// Both log helpers send through the Unity log event with a userID prefix, on separate
    /// channels: "UploadVideo" for progress and "UploadVideoError" for failures.
    /// </summary>
    public void LogUploadShotVideo(string log)
    {
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "UploadVideo", userID + " : " + log);
    }
    public void ErrorLogUploadShotVideo(string log)
    {
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY, "UploadVideoError", userID + " : " + log);
    }
    /// <summary>
    /// Best-shot upload as one coroutine: skip guests and unverified accounts, reset the counters,
    /// pick shots, then start UploadShotVideoData. With shots recorded but none picked (e.g. 12
    /// shots, 0 picks) it logs and stops. With no shots at all, it still starts the coroutine,
    /// which finds an empty list.
    /// </summary>
    public void ReqUploadBestShot()
    {
        if (isGuestLogin || false == isVerified )
        {
            LogUploadShotVideo("ReqUploadBestShot() Guest Login.. return");
            return;
        }
        successVideoUploadCount = 0;
        failVideoUploadCount = 0;
        int findCount = GetBestShotInfo();
        if (findCount <= 0 && dicSDI.Count != 0)
        {
            ErrorLogUploadShotVideo("ReqUploadBestShot() 총 샷 : " + dicSDI.Count + " 업로드 샷 : " + findCount); 
            return;
        }
        Timing.RunCoroutine(UploadShotVideoData());
    }

    void HttpRequestUploadVideoData(ShotVideoFileInfo sfi)
    {
        if (sfi.frontFileFullPath != string.Empty && sfi.backFileFullPath != string.Empty)
        {
            // The entry is removed before isGuestLogin is checked, so a guest login drops it
            // without uploading. An entry lacking either path is left in the dictionary untouched.
            dicShotVideoFileInfo.Remove(sfi.key);

            if ( isGuestLogin )
            {
                LogUploadShotVideo("return isGuestLogin... UserDataModel::HttpRequestUploadVideoData()");
                return;
            }

            Debug.LogWarning("WWWWW HttpRequestUploadVideoData()...");
            // 하나씩 Push
            Timing.RunCoroutine(UploadShotVideoDataMultiThread(sfi));

            if (dicShotVideoFileInfo.Count > 0)
            {
                Debug.Log("### Event_CompleteVideoFileSaveFront() dicSendShotFileInfo count : " + dicShotVideoFileInfo.Count);
            }
        }
    }

    /// /////////////////////////////////////////////
    /// 처음 샷이 드라이빙 레인지인 경우 확률적으로 이쪽으로...
    public void FindDrivingRangeShot()
    {
        // Picks driving-range shots by club group. Buckets are keyed by totalDistance, each group
        // takes its first item from Reverse(), and up to three drivers follow. Example: non-empty
        // wedge and iron buckets plus four drivers give wedge, iron, then drivers until the third
        // hits the cap, five picks in all. With all four club groups filled, the first driver
        // already reaches five and the method returns.
        MultiValueSortedDictionary<float, KioskShotDataInfo > findDriver = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        MultiValueSortedDictionary<float, KioskShotDataInfo > findWood = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        MultiValueSortedDictionary<float, KioskShotDataInfo > findUtil = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        MultiValueSortedDictionary<float, KioskShotDataInfo > findIron = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        MultiValueSortedDictionary<float, KioskShotDataInfo > findWedg = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        foreach (var item in dicSDI)
        {
            KioskShotDataInfo sdi = item.Value;
            // Only records whose videos have finished saving and that are marked as valid data are
            // considered.
            if (1 == sdi.practiceMode && sdi.fileReady && sdi.successData ) // 1 : (int)NewUIModeSelect.MODE.DravingRange .. Lib 참조할 수 없어, 이렇게 하드 코딩.... ㅠㅠㅠ
            {
                if (sdi.club == (int)Define.ClubTypeZentetix.Driver)
                {
                    // Driver shots qualify when sideDistance lies within -30 to 30 inclusive;
                    // other clubs need -15 to 15. A driver at 25 qualifies, an iron at 25 does
                    // not.
                    if (-30f <= sdi.sideDistance && sdi.sideDistance <= 30f)
                    {
                        findDriver.Add(sdi.totalDistance, sdi );
                    }
                }
                else
                {
                    if (-15f <= sdi.sideDistance && sdi.sideDistance <= 15f)
                    {
                        // Club groups by stored club value: 2 to 9 go to findWood, 13 to 19 to
                        // findIron, 24 to 28 to findUtil and 20 to 23 to findWedg. Any other
                        // value, such as 10, is dropped.
                        if (2 <= sdi.club && sdi.club <= 9)
                        {
                            findWood.Add(sdi.totalDistance, sdi );
                        }
                        else if (13 <= sdi.club && sdi.club <= 19)
                        {
                            findIron.Add(sdi.totalDistance, sdi );
                        }
                        else if (24 <= sdi.club && sdi.club <= 28)
                        {
                            findUtil.Add(sdi.totalDistance, sdi );
                        }
                        else if (20 <= sdi.club && sdi.club <= 23)
                        {
                            findWedg.Add(sdi.totalDistance, sdi );
                        }
                    }
                }
            }
        }

        LogUploadShotVideo("DrivingRange Wedg Count : " + findWedg.Count);
        if (findWedg.Count > 0)
        {
            // The break keeps only the first item of the reversed walk, so each group adds one
            // shot. The group order wedge, util, iron, wood sets the order in dicFindShot.
            foreach (var item in findWedg.Reverse())
            {
                dicFindShot.Add(item.Value);
                LogUploadShotVideo("DrivingRange Add Wedg");
                break;
            }
        }

        LogUploadShotVideo("DrivingRange Util Count : " + findUtil.Count);
        if (findUtil.Count > 0)
        {
            foreach (var item in findUtil.Reverse())
            {
                dicFindShot.Add(item.Value);
                LogUploadShotVideo("DrivingRange Add Util");
                break;
            }
        }
        
        LogUploadShotVideo("DrivingRange Iron Count : " + findIron.Count);
        if (findIron.Count > 0)
        {
            foreach (var item in findIron.Reverse())
            {
                dicFindShot.Add(item.Value);
                LogUploadShotVideo("DrivingRange Add Iron");
                break;
            }
        }
        LogUploadShotVideo("DrivingRange Wood Count : " + findWood.Count);
        if (findWood.Count > 0)
        {
            foreach (var item in findWood.Reverse())
            {
                dicFindShot.Add(item.Value);
                LogUploadShotVideo("DrivingRange Add Wood");
                break;
            }
        }

        LogUploadShotVideo("DrivingRange Driver Count : " + findDriver.Count);
        if (findDriver.Count > 0)
        {
            int addCount = 0;
            // The add comes before both checks: a third driver ends the loop, and reaching
            // maxFindShotCount returns early. With four groups filled, the first driver makes five
            // and returns.
            foreach (var item in findDriver.Reverse())
            {
                dicFindShot.Add(item.Value);
                addCount++;
                LogUploadShotVideo("DrivingRange Add Driver : " + addCount);
                if (addCount >= 3)
                {
                    break;
                }
                if ( dicFindShot.Count >= maxFindShotCount)
                {
                    return;
                }
            }
        }
    }

    public void FindCourseTeeShot()
    {
        KioskShotDataInfo sdi;
        // Tee shots from mode 3 that are ready and valid, keyed by totalDistance and taken in
        // reversed order. At most three are added, stopping once the total reaches
        // maxFindShotCount: entering with 4 picks, one tee shot is added and the method returns at
        // 5.
        MultiValueSortedDictionary<float, KioskShotDataInfo > findCourseTeeShot = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        foreach (var item in dicSDI)
        {
            sdi = item.Value;
            if (3 == sdi.practiceMode && sdi.fileReady && sdi.successData ) //  3 : (int)NewUIModeSelect.MODE.CoursTeeShot .. Lib 참조할 수 없어, 이렇게 하드 코딩.... ㅠㅠㅠ
            {
                findCourseTeeShot.Add(sdi.totalDistance, sdi );
            }
        }

        LogUploadShotVideo("CourseTeeShot Count : " + findCourseTeeShot.Count);
        if (findCourseTeeShot.Count > 0)
        {
            int addCount = 0;
            foreach (var item in findCourseTeeShot.Reverse())
            {
                dicFindShot.Add(item.Value);
                addCount++;
                LogUploadShotVideo("CourseTeeShot Add : " + addCount);
                if (addCount >= 3)
                {
                    break;
                }
                if (dicFindShot.Count >= maxFindShotCount)
                {
                    return;
                }
            }
        }
    }

    public void FindGreenAttackShot()
    {
        KioskShotDataInfo sdi;
        MultiValueSortedDictionary<float, KioskShotDataInfo > findGreenAttack = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        foreach (var item in dicSDI)
        {
            sdi = item.Value;
            // Green-attack picks also require missionSuccess and are keyed by remainingDistance.
            // Unlike the distance-based finders this walks forward, with the same three-pick and
            // total limits.
            if (2 == sdi.practiceMode && sdi.fileReady && sdi.missionSuccess && sdi.successData ) // 2 : (int)NewUIModeSelect.MODE.GreenAttack .. Lib 참조할 수 없어, 이렇게 하드 코딩.... ㅠㅠㅠ
            {
                findGreenAttack.Add(sdi.remainingDistance, sdi );
            }
        }

        LogUploadShotVideo("GreenAttack Count : " + findGreenAttack.Count);
        if (findGreenAttack.Count > 0)
        {
            int addCount = 0;
            foreach (var item in findGreenAttack)           // 남은 거리 적은 거부터 선정
            {
                dicFindShot.Add(item.Value);
                addCount++;
                LogUploadShotVideo("GreenAttack Add : " + addCount);
                if (addCount >= 3)
                {
                    break;
                }
                if (dicFindShot.Count >= maxFindShotCount)
                {
                    return;
                }
            }
        }
    }

    public void FindPuttingShot()
    {
        KioskShotDataInfo sdi;
        MultiValueSortedDictionary<float, KioskShotDataInfo > findPutting = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        foreach (var item in dicSDI)
        {
            sdi = item.Value;
            // Putting picks use mode 5 and remainingDistance like green attack, but without the
            // missionSuccess requirement; the same three-pick and total limits apply.
            if (5 == sdi.practiceMode && sdi.fileReady && sdi.successData ) // 5 : (int)NewUIModeSelect.MODE.Putting .. Lib 참조할 수 없어, 이렇게 하드 코딩.... ㅠㅠㅠ
            {
                findPutting.Add(sdi.remainingDistance, sdi );
            }
        }

        LogUploadShotVideo("Putting Count : " + findPutting.Count);
        if (findPutting.Count > 0)
        {
            int addCount = 0;
            foreach (var item in findPutting)           // 남은 거리 적은 거부터 선정
            {
                dicFindShot.Add(item.Value);
                addCount++;
                LogUploadShotVideo("Putting Add : " + addCount);
                if (addCount >= 3)
                {
                    break;
                }
                if (dicFindShot.Count >= maxFindShotCount)
                {
                    return;
                }
            }
        }
    }

    public void FindCourseShot()
    {
        KioskShotDataInfo sdi;
        MultiValueSortedDictionary<float, KioskShotDataInfo > findCourseDriver = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        MultiValueSortedDictionary<float, KioskShotDataInfo > findCourseNoDriverNoPutter = new MultiValueSortedDictionary<float, KioskShotDataInfo >();
        foreach (var item in dicSDI)
        {
            sdi = item.Value;
            // Course mode 4 shots split into drivers and clubs other than driver or putter, both
            // keyed by totalDistance and taken in reversed order; putter shots are ignored.
            if (4 == sdi.practiceMode && sdi.fileReady && sdi.successData ) // 4 : (int)NewUIModeSelect.MODE.Course .. Lib 참조할 수 없어, 이렇게 하드 코딩.... ㅠㅠㅠ
            {
                if (sdi.club == (int)Define.ClubTypeZentetix.Driver)
                {
                    findCourseDriver.Add(sdi.totalDistance, sdi );
                }
                else if (sdi.club != (int)Define.ClubTypeZentetix.Putter)
                {
                    findCourseNoDriverNoPutter.Add(sdi.totalDistance, sdi );
                }
            }
        }

        LogUploadShotVideo("Course Driver Count : " + findCourseDriver.Count);
        if (findCourseDriver.Count > 0)
        {
            int addCount = 0;
            foreach (var item in findCourseDriver.Reverse())
            {
                dicFindShot.Add(item.Value);
                addCount++;
                LogUploadShotVideo("Course Driver Add : " + addCount);
                // The driver loop has no three-pick cap and stops only when dicFindShot holds five
                // entries; the other-club loop then checks maxFindShotCount after each add.
                if( dicFindShot.Count >= 5 )
                { 
                    break;
                }
            }
        }

        LogUploadShotVideo("Course NoDriverNoPutter Count : " + findCourseNoDriverNoPutter.Count);
        if (findCourseNoDriverNoPutter.Count > 0)
        {
            int addCount = 0;
            foreach (var item in findCourseNoDriverNoPutter.Reverse())
            {
                dicFindShot.Add(item.Value);
                addCount++;
                LogUploadShotVideo("Course NoDriverNoPutter Add : " + addCount);
                if (dicFindShot.Count >= maxFindShotCount)
                {
                    return;
                }
            }
        }
    }
    public int GetBestShotInfo()
    {
        LogUploadShotVideo("in... GetBestShotInfo()");
        // Rebuilds dicFindShot from scratch and returns its size. Finders run in the order driving
        // range, course tee shot, green attack, putting, and each next one runs only while fewer
        // than five are picked. Example: 2 driving-range picks plus 3 tee shots give 5, so green
        // attack and putting are skipped.
        dicFindShot.Clear();

        FindDrivingRangeShot();
        if( dicFindShot.Count >= 5 )
        {
            LogUploadShotVideo("GetBestShotInfo()  Only DrivingRange Shot : " + dicFindShot.Count);
            return dicFindShot.Count;
        }
        FindCourseTeeShot();
        if (dicFindShot.Count >= 5)
        {
            LogUploadShotVideo("GetBestShotInfo()  DrivingRange + CourseTeeShot : " + dicFindShot.Count);
            return dicFindShot.Count;
        }
        FindGreenAttackShot();
        if (dicFindShot.Count >= 5)
        {
            LogUploadShotVideo("GetBestShotInfo()  DrivingRange + CourseTeeShot + GreenAttack : " + dicFindShot.Count);
            return dicFindShot.Count;
        }
        FindPuttingShot();
        if (dicFindShot.Count >= 5)
        {
            LogUploadShotVideo("GetBestShotInfo()  DrivingRange + CourseTeeShot + GreenAttack + Putting : " + dicFindShot.Count);
            return dicFindShot.Count;
        }

        return dicFindShot.Count;
    }

    /// <summary>
    /// The limit checked inside the Find methods. The checks in GetBestShotInfo and the course
    /// driver loop use a literal 5, so changing this field alone does not move those limits.
    /// </summary>
    int maxFindShotCount = 5;

    public void cbUploadVideoData2(HTTPRequest req, HTTPResponse resp , int callback_index )
    {
        // Shared body for the indexed video callbacks. It follows the same success and failure
        // rules as cbUploadVideoData, with callback_index leading each message so a log line can
        // be matched to its queued upload.
        Debug.Log("cbUploadVideoData2() callback_index : " + callback_index + "  " + Time.realtimeSinceStartup );


        bool bSuccess = false;
        string errText = string.Empty;

        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    {
                        bSuccess = true;
                        successVideoUploadCount++;
                        errText = callback_index +  ": sssss cbUploadVideoData() Shot Upload Success....   count : " + successVideoUploadCount;
                    }
                }
                else
                {
                    failVideoUploadCount++;
                    errText = callback_index + string.Format(": eeeee cbUploadVideoData() Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                                                resp.StatusCode,
                                                                resp.Message,
                                                                resp.DataAsText);
                }
                break;
            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                failVideoUploadCount++;
                errText = callback_index + ": eeeee cbUploadVideoData() Request Finished with Error! " + (req.Exception != null ?
                                (req.Exception.Message + "\n" + req.Exception.StackTrace) :
                                "No Exception");
                break;
            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                failVideoUploadCount++;
                errText = callback_index + ": eeeee cbUploadVideoData() Request Aborted!";
                break;
            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                failVideoUploadCount++;
                errText = callback_index + ": eeeee cbUploadVideoData() Connection Timed Out!";
                break;
            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                failVideoUploadCount++;
                errText = callback_index + ": eeeee cbUploadVideoData() Processing the request Timed Out!";
                break;
        }


        // Success logs to the progress channel and shows tooltip 0. Failure reports R001, shows
        // tooltip 6 and resets the shot data key to -1, as cbUploadVideoData does.
        if ( bSuccess )
        {
            LogUploadShotVideo(errText + " Shot Error count : " + failVideoUploadCount);
            UiInGame.i.Invoke_Tooltip(0, 0.1f);
        }
        else
        {
            ErrorLogUploadShotVideo(errText + " Shot Error count : " + failVideoUploadCount);
            VCHttp.i.ReqKioskErrorCode(VCHttp.eKisokErrorCode.R001, "ErrorUploadVideo " + errText);
            UiInGame.i.Invoke_Tooltip(6, 0.1f);
            UiInGame.i.SetShotDataKey(-1);
        }

    }

    // Thread 계산을 받았더니.... 다음을 처리 못하거나 불안정하여 Invoke() 형태로 다시 코드 정리
    public void cbUploadVideoData2_0(HTTPRequest req, HTTPResponse resp)
    {
        // BestHTTP callbacks receive only the request and response, so each of these six wrappers
        // binds a fixed index (0 to 5) before calling cbUploadVideoData2.
        Debug.Log("cbUploadVideoData2_0() " + Time.realtimeSinceStartup );
        cbUploadVideoData2(req, resp, 0);
    }
    public void cbUploadVideoData2_1(HTTPRequest req, HTTPResponse resp)
    {
        Debug.Log("cbUploadVideoData2_1() " + Time.realtimeSinceStartup );
        cbUploadVideoData2(req, resp, 1);
    }
    public void cbUploadVideoData2_2(HTTPRequest req, HTTPResponse resp)
    {
        Debug.Log("cbUploadVideoData2_2() " + Time.realtimeSinceStartup);
        cbUploadVideoData2(req, resp, 2);
    }
    public void cbUploadVideoData2_3(HTTPRequest req, HTTPResponse resp)
    {
        Debug.Log("cbUploadVideoData2_3() " + Time.realtimeSinceStartup);
        cbUploadVideoData2(req, resp, 3);
    }
    public void cbUploadVideoData2_4(HTTPRequest req, HTTPResponse resp)
    {
        Debug.Log("cbUploadVideoData2_4() " + Time.realtimeSinceStartup);
        cbUploadVideoData2(req, resp, 4);
    }
    public void cbUploadVideoData2_5(HTTPRequest req, HTTPResponse resp)
    {
        Debug.Log("cbUploadVideoData2_5() " + Time.realtimeSinceStartup);
        cbUploadVideoData2(req, resp, 5);
    }
    void SendShotVideoData(ShotVideoData svd , int callback_index)
    {
        // Reads both files on the calling thread from a ShotVideoData snapshot and posts them. The
        // same 100-byte rule as the other upload paths applies, and at most one error message is
        // logged.
        Debug.Log("### UploadShotVideoData2() callback_index : " + callback_index + "  " + Time.realtimeSinceStartup);

        string errorLog = string.Empty;

        byte[] frontFileByte = null;
        byte[] sideFileByte = null;

        if (System.IO.File.Exists(svd.frontFileFullPaht))
        {
            frontFileByte = System.IO.File.ReadAllBytes(svd.frontFileFullPaht);
        }
        if (frontFileByte != null && frontFileByte.Length > 100)
        {
            #region Back File 읽어 오기
            if (System.IO.File.Exists(svd.backFileFullPaht))
            {
                sideFileByte = System.IO.File.ReadAllBytes(svd.backFileFullPaht);
            }
            if (sideFileByte != null && sideFileByte.Length > 100)
            {
                HTTPRequest request = null;
                // callback_index 0 to 4 each get their own wrapper. Any other value, such as
                // invokeCount 7 in a long batch, uses the index-5 wrapper, so those uploads all
                // log as 5.
                switch (callback_index)
                {
                    case 0:
                        request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData2_0);
                        break;
                    case 1:
                        request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData2_1);
                        break;
                    case 2:
                        request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData2_2);
                        break;
                    case 3:
                        request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData2_3);
                        break;
                    case 4:
                        request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData2_4);
                        break;
                    default:
                        request = new HTTPRequest(new System.Uri(VCHttp.url + "/shot/best/"), cbUploadVideoData2_5);
                        break;
                }

                request.MethodType = HTTPMethods.Post;
                request.FormUsage = BestHTTP.Forms.HTTPFormUsage.Multipart;
                request.AddHeader("time-zone", svd.strTimeZone );
                request.AddHeader("vse-model", svd.vse_model );

                request.SetHeader("Content-Type", "multipart/form-data");

                request.AddField("deviceId", svd.deviceId);
                // shotDate is already a string here, converted when the snapshot was built.
                request.AddField("shotDate", svd.shotDate);
                request.AddField("shotId", svd.shotId);
                request.AddField("userId", svd.userId);
                request.AddBinaryData("frontVideoFile", frontFileByte, svd.frontFileName);
                request.AddBinaryData("sideVideoFile", sideFileByte, svd.backFileName);

                request.Send();
            }
            else
            {
                errorLog = "Error... UploadShotVideoData() if (null == bByte || bByte.Length <= 100)... back : " + svd.backFileName;
            }
            #endregion
        }
        else
        {
            errorLog = "Error... UploadShotVideoData() if (null == fByte || fByte.Length <= 100)... front : " + svd.frontFileName;
        }

        // Any error message set above is far longer than five characters, so this check only
        // separates no error from an error.
        if( errorLog.Length > 5 )
        {
            ErrorLogUploadShotVideo(errorLog);
        }
    }

    /// <summary>
    /// Queue of upload snapshots built by PrepareShotVideoData, drained from the front one item per
    /// InvokeUploadShotVideoData tick.
    /// </summary>
    public List<ShotVideoData> listSVD = new List<ShotVideoData>();

    /// <summary>
    /// Position of the next upload within the current batch. It selects the callback index and
    /// returns to 0 when the batch ends or is restarted.
    /// </summary>
    int invokeCount;

    void InvokeUploadShotVideoData()
    {
        // Timer tick: sends the head of listSVD, logs a summary with the current time, removes the
        // item and advances invokeCount, cancelling the repeat once the list is empty. With
        // InvokeRepeating at 0.01 s and then every 2 s, three queued shots go out at about 0.01,
        // 2.01 and 4.01 s after the start.
        Debug.Log("### InvokeUploadShotVideoData() invokeCount : " + invokeCount + "  " + Time.realtimeSinceStartup );


        // An empty list at tick time stops the repeat and resets the counter instead of sending.
        if( null == listSVD || 0 == listSVD.Count )
        {
            Debug.LogError("### InvokeUploadShotVideoData()... if (null == listSVD || 0 == listSVD.Count) : ");
            invokeCount = 0;
            CancelInvoke("InvokeUploadShotVideoData");
            return;
        }

        ShotVideoData svd = listSVD[0];

        SendShotVideoData( svd, invokeCount );

        string log = "### Best Shot : ";
        // practiceMode is cast to UiModeSelect.MODE only to build the label; nothing here affects
        // the upload.
        switch( (UiModeSelect.MODE)svd.practiceMode )
        {
            case UiModeSelect.MODE.DravingRange:
                log += "드라이빙레인지, ";
                break;
            case UiModeSelect.MODE.Putting:
                log += "퍼팅, ";
                break;
            case UiModeSelect.MODE.CoursTeeShot:
                log += "코스티샷, ";
                break;
            case UiModeSelect.MODE.GreenAttack:
                log += "그린공략, ";
                break;
            case UiModeSelect.MODE.FieldTraining:
                log += "필드트레이닝, ";
                break;
            case UiModeSelect.MODE.Course:
                log += "실전코스, ";
                break;
            case UiModeSelect.MODE.Pro:
                log += "프로모드, ";
                break;
            default:
                log += "Mode Error... , ";
                break;
        }
        log += Define.GetClubDisplayName((Define.ClubTypeZentetix)svd.club);
        log += ",  최대거리:";
        log += string.Format("{0:0.0}", svd.totalDistance);

        log = log + " Time : " + Time.realtimeSinceStartup;

        LogUploadShotVideo(log);

        // The item is removed after SendShotVideoData has run, so a failed file read is logged and
        // still removed, and that upload is not tried again.
        listSVD.RemoveAt(0);

        invokeCount++;
        if( listSVD.Count == 0 )
        {
            invokeCount = 0;
            CancelInvoke( "InvokeUploadShotVideoData" );
        }
    }

    void PrepareShotVideoData()
    {
        // Leftover items from an earlier batch are only reported; they stay at the front of the
        // list and are sent before the new ones.
        if( listSVD.Count > 0 )
        {
            ErrorLogUploadShotVideo("Error.. PrepareShotVideoData() SVD Data Count : " + listSVD.Count );
        }

        // Turns each pick in dicFindShot into a ShotVideoData snapshot, copying ids, paths and
        // header values now, so the timed sends no longer read the shared dictionaries. It then
        // starts the repeating send.
        nowAddTime = (uint)Time.realtimeSinceStartup;

        for(int i=0;i<dicFindShot.Count;i++)
        {
            ShotVideoFileInfo sfi;
            KioskShotDataInfo sdi;
            // A pick lacking a video entry or a shot record is skipped without a log line.
            if ( dicShotVideoFileInfo.TryGetValue( dicFindShot[i].shotDate, out sfi ) && dicSDI.ContainsKey(sfi.key) )
            {
                sdi = dicSDI[sfi.key];

                ShotVideoData svd = new ShotVideoData();

                svd.addTime = nowAddTime;
                svd.shotId = sdi.shotId;
                svd.userId = sdi.userId;
                svd.deviceId = sdi.deviceId;

                svd.shotDate = sdi.shotDate.ToString();
                svd.vse_model = VCHttp.vse_model;
                svd.strTimeZone = VCHttp.strTimeZone;
                svd.frontFileName = sfi.frontFileName;
                svd.backFileName = sfi.backFileName;
                svd.frontFileFullPaht = sfi.frontFileFullPath;
                svd.backFileFullPaht = sfi.backFileFullPath;

                svd.club = sdi.club;
                svd.practiceMode = sdi.practiceMode;

                svd.totalDistance = sdi.totalDistance;

                listSVD.Add( svd );
            }
        }

        invokeCount = 0;

        // Cancelling any running repeat before InvokeRepeating leaves a single repeating schedule
        // driving the queue.
        CancelInvoke( "InvokeUploadShotVideoData" );
        InvokeRepeating( "InvokeUploadShotVideoData", 0.01f, 2.0f );
    }

    public void ReqUploadBestShot2()
    {
        // Second entry point for best-shot upload: the same gate, counter reset and selection as
        // ReqUploadBestShot, but picks are queued and sent one every two seconds through the
        // indexed callbacks.
        if (isGuestLogin || false == isVerified)
        {
            LogUploadShotVideo("ReqUploadBestShot() Guest Login.. return");
            return;
        }
        successVideoUploadCount = 0;
        failVideoUploadCount = 0;
        int findCount = GetBestShotInfo();

        LogUploadShotVideo("ReqUploadBestShot() 총 샷 : " + dicSDI.Count + " 업로드 샷 : " + findCount);

        // With shots recorded but none picked it logs and stops. With no shots at all,
        // PrepareShotVideoData still runs and the first tick finds an empty list.
        if (findCount <= 0 && dicSDI.Count != 0)
        {
            ErrorLogUploadShotVideo("ReqUploadBestShot() 총 샷 : " + dicSDI.Count + " 업로드 샷 : " + findCount);
            return;
        }
        PrepareShotVideoData();
    }

    /// <summary>
    /// Course round statistics with a one-shot undo. Each AddShot call first backs up the totals
    /// and the current hole's entries into the underscore fields, and Mulligan copies them back
    /// while bEndShot is set. Per-hole arrays hold 18 entries, indexed from 0.
    /// </summary>
    public class CourseEndData
    {
        public string userId;                       // 유저 아이디

        public string courseUniqueId; 		        // 코스 진행 고유 아이디( 유저별 )
        public long holeCount; 		                // 코스 선택 해당 홀 수
        public string courseName;                   // 코스명

        public int[] par;                           // 해당 홀의 Par    
        public int[] score;                         // 해당 홀마다의 스코어
        public int[] shotCount;                     // 해당 홀의 샷 횟수
        public int[] putting;                       // 해당 홀의 퍼팅 횟수

        public int totalShotCount;                  // 총 샷 횟수
        public int maxShotCount;                    // 코스의 최대 샷 횟수(par 합산값)
        public float maxDriverRange;                 // 드라이버 최대 비거리

        public float fairwaySuccessRate;            // 페어웨이 안착률, 0 ~ 1 사이의 값, 0.5 는 50%를 뜻한다
        public int puttingCount;                    // 퍼팅 횟수
        public int obCount;                         // OB 횟수

        public int tShotFairwayCount;               // 페어웨이 안착률 계산할 티샷 횟수( 파3 제외)
        public int tShotFairwaySuccessCount;        // 페어웨이 안착률 계산 성공 횟수( 파3 제외)

        //Back Up
        public int _currentHole;
        /// <summary>
        /// Backup copies restored by Mulligan. Only the entry at _currentHole is backed up and
        /// restored, and BackUp does not write the _score array.
        /// </summary>
        public int[] _score;                         // 해당 홀마다의 스코어
        public int[] _shotCount;                     // 해당 홀의 샷 횟수
        public int[] _putting;                       // 해당 홀의 퍼팅 횟수

        public int _totalShotCount;                  // 총 샷 횟수
        public float _maxDriverRange;                 // 드라이버 최대 비거리

        public float _fairwaySuccessRate;            // 페어웨이 안착률, 0 ~ 1 사이의 값, 0.5 는 50%를 뜻한다
        public int _puttingCount;                    // 퍼팅 횟수
        public int _obCount;                         // OB 횟수

        public int _tShotFairwayCount;               // 페어웨이 안착률 계산할 티샷 횟수( 파3 제외)
        public int _tShotFairwaySuccessCount;        // 페어웨이 안착률 계산 성공 횟수( 파3 제외)

        /// <summary>
        /// Set by each AddShot call and cleared by Mulligan and by Event_GoodShot; Mulligan does
        /// nothing while it is false.
        /// </summary>
        public bool bEndShot;
        //-------------------------------------------------------------

        public CourseEndData()
        {
            // Every per-hole array is fixed at 18 entries, so a hole index of 18 or more throws
            // IndexOutOfRangeException in SetScore, SetHoleInfo and the AddShot methods.
            par = new int[18];
            shotCount = new int[18];
            putting = new int[18];
            score = new int[18];

            _shotCount = new int[18];
            _putting = new int[18];
            _score = new int[18];
            Clear();

        }

        public void Clear()
        {
            // Zeroes all seven per-hole arrays, using par.Length as the shared bound, and resets
            // the counters. userId is taken from the static userID at the moment of the call.
            for (int i = 0; i < par.Length; i++)
            {
                score[i] = par[i] = shotCount[i] = putting[i] = 0;
                _score[i] = _shotCount[i] = _putting[i] = 0;
            }
            userId = UserDataModel.userID;
            courseUniqueId = "";

            courseName = "";

            holeCount = 0;

            totalShotCount = 0;
            maxShotCount = 0;
            maxDriverRange = 0f;
            fairwaySuccessRate = 0f;
            puttingCount = 0;
            obCount = 0;
            tShotFairwayCount = 0;
            tShotFairwaySuccessCount = 0;

            _totalShotCount = 0;
            _maxDriverRange = 0f;
            _fairwaySuccessRate = 0f;
            _puttingCount = 0;
            _obCount = 0;
            _tShotFairwayCount = 0;
            _tShotFairwaySuccessCount = 0;
        }

        /// <summary>
        /// Class외부에서 Score 변경
        /// </summary>
        /// <param name="_holeIndex"></param>
        /// <param name="_score"></param>
        public void SetScore(int _holeIndex, int _score)
        {
            // No range check: the index has to be 0 to 17, and only the live score is written, not
            // its backup.
            score[_holeIndex] = _score;
        }

        /// <summary>
        /// 게임 시작시 코스정보 셋팅
        /// </summary>
        /// <param name="cName"></param>
        /// <param name="holeCount"></param>
        /// <param name="holeIndex"></param>
        /// <param name="holeData"></param>
        public void SetHoleInfo(string cName, int holeCount, List<int> holeIndex, Dictionary<int, CCInfo.HoleData> holeData)
        {
            // Clear runs first, so a new course starts from zero. courseUniqueId joins userID and
            // the current Unix time in whole seconds: userID "u1" at 1000 s gives "u1_1000".
            Clear();
            userId = UserDataModel.userID;

            long intTime = (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
            courseUniqueId = UserDataModel.userID + "_" + intTime;

            courseName = TermModel.GetTermFromKey(cName);

            this.holeCount = holeCount;
            for (int i = 0; i < holeCount; i++)
            {
                // holeData is keyed from 1 while par is indexed from 0, so key 1 fills par[0].
                // Each key from 1 to holeCount has to exist, or KeyNotFoundException is thrown.
                par[i] = holeData[i + 1].Par;
            }

            // maxShotCount is the par total: three holes with par 4, 3 and 5 give 12.
            maxShotCount = 0;

            for (int i = 0; i < holeCount; i++)
            {
                maxShotCount += par[i];
            }
        }
        /// <summary>
        /// 현재 타석정보 저장
        /// </summary>
        public void BackUp()
        {
            // Snapshots the totals and only the current hole's shot and putting counts, so
            // Mulligan can undo just the most recent shot on that hole.
            _totalShotCount = totalShotCount;
            _shotCount[_currentHole] = shotCount[_currentHole];
            _putting[_currentHole] = putting[_currentHole];


            _obCount = obCount;
            _puttingCount = puttingCount;
            _maxDriverRange = maxDriverRange;
            _fairwaySuccessRate = fairwaySuccessRate;
            _tShotFairwayCount = tShotFairwayCount;
            _tShotFairwaySuccessCount = tShotFairwaySuccessCount;
        }

        /// <summary>
        /// 백업된 데이터로 Restore
        /// </summary>
        public void Mulligan()
        {
            // Restores the state saved by the last AddShot call and clears bEndShot, so a second
            // Mulligan in a row changes nothing; it also does nothing after Event_GoodShot has
            // cleared the flag.
            if (!bEndShot)
                return;

            bEndShot = false;
            totalShotCount = _totalShotCount;
            shotCount[_currentHole] = _shotCount[_currentHole];
            putting[_currentHole] = _putting[_currentHole];


            obCount = _obCount;
            puttingCount = _puttingCount;
            maxDriverRange = _maxDriverRange;
            fairwaySuccessRate = _fairwaySuccessRate;
            tShotFairwayCount = _tShotFairwayCount;
            tShotFairwaySuccessCount = _tShotFairwaySuccessCount;
        }

        /// <summary>
        /// Shot 데이터 추가
        /// </summary>
        /// <param name="currentHole"></param>
        /// <param name="isOB"></param>
        /// <param name="length"></param>
        /// <param name="inFairway"></param>
        public void AddShotDriver(int currentHole, bool isOB, bool isOverShot, float length, bool inFairway)
        {
            // _currentHole is set before BackUp copies that hole's entries, and the counts change
            // only afterwards, so the backup holds the state from before this shot.
            bEndShot = true;

            _currentHole = currentHole;
            BackUp();

            totalShotCount++;
            shotCount[currentHole]++;

            // An overshot adds a second stroke, so totalShotCount and the hole's shotCount each
            // rise by 2 for this call.
            if (isOverShot)
            {
                totalShotCount++;
                shotCount[currentHole]++;
            }

            if (isOB)
                obCount++;
            // Only a shot that is neither OB nor an overshot can raise the longest drive: 250
            // replaces an earlier 230, while an OB 280 is ignored.
            if (!isOverShot && !isOB)
            {
                if (length > maxDriverRange)
                {
                    maxDriverRange = length;
                }
            }

            // Fairway stats count only holes with par above 3. Example: a par-4 tee shot in the
            // fairway gives 1 of 1, rate 1.0; a later par-5 overshot outside the fairway adds 2
            // attempts, giving 1 of 3, rate 0.333. The divisor is at least 1 because it was just
            // increased.
            if (par[currentHole] > 3)
            {
                tShotFairwayCount++;
                if (isOverShot)
                {
                    tShotFairwayCount++;
                }

                if (inFairway)
                    tShotFairwaySuccessCount++;
                fairwaySuccessRate = (float)tShotFairwaySuccessCount / (float)tShotFairwayCount;
            }
        }

        /// <summary>
        /// Putting shot: one stroke and one putt for the hole and for the totals. An overshot adds
        /// a second stroke, plus a second putt when isGreen is set.
        /// </summary>
        public void AddShotPutting(int currentHole, bool isOverShot, bool isOB, bool isGreen)
        {
            bEndShot = true;

            _currentHole = currentHole;
            BackUp();

            totalShotCount++;
            shotCount[currentHole]++;

            puttingCount++;
            putting[currentHole]++;

            if (isOverShot)
            {
                totalShotCount++;
                shotCount[currentHole]++;

                if (isGreen)
                {
                    puttingCount++;
                    putting[currentHole]++;
                }
            }

            if (isOB)
                obCount++;
        }

        /// <summary>
        /// Other shot: one stroke, plus a second on an overshot. The putt counters rise only for an
        /// overshot with isGreen set.
        /// </summary>
        public void AddShotOther(int currentHole, bool isOverShot, bool isOB, bool isGreen)
        {
            bEndShot = true;

            _currentHole = currentHole;
            BackUp();

            totalShotCount++;
            shotCount[currentHole]++;

            if (isOverShot)
            {
                totalShotCount++;
                shotCount[currentHole]++;

                if (isGreen)
                {
                    puttingCount++;
                    putting[currentHole]++;
                }
            }

            if (isOB)
                obCount++;
        }
    }
}
