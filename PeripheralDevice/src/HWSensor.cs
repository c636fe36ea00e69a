/*
 * Abstract Unity component base for a golf launch-monitor sensor, kept as one static Instance on a
 * GameObject that survives scene loads. The static StartSensor, StopSensor, QuitSensor and
 * QuitSensorThread entry points forward to the abstract hooks of that instance, swapping the
 * component when a different sensor type is requested. The instance tracks the current club. It
 * picks a club from the ground type or the distance, broadcasts it through EventManager, sets the
 * ball's putting mode and pushes the club to the device. Measured backspin can be re-estimated
 * through a native SEM library. An idle timer, polled every 10 s, ends the sensor thread once a
 * static deadline passes, and ReStartSensor brings the thread back.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;
using BRAVATIA.Event;

public abstract class HWSensor : MonoBehaviour
{
  protected HWSensor()
  {
  }

  /// <summary>
  /// Club ids handed to the native SEM estimator by SEM_BackSpin; the driver is 0 (CLUB_DR below),
  /// and woods, utilities, irons and wedges count up from 1.
  /// </summary>
  private int CLUB_W3 = 1;
  private int CLUB_W4 = 2;
  private int CLUB_W5 = 3;
  private int CLUB_W6 = 4;
  private int CLUB_W7 = 5;
  private int CLUB_U3 = 6;
  private int CLUB_U4 = 7;
  private int CLUB_U5 = 8;
  private int CLUB_U6 = 9;
  private int CLUB_U7 = 10;
  private int CLUB_I3 = 11;
  private int CLUB_I4 = 12;
  private int CLUB_I5 = 13;
  private int CLUB_I6 = 14;
  private int CLUB_I7 = 15;
  private int CLUB_I8 = 16;
  private int CLUB_I9 = 17;
  private int CLUB_PW = 18;
  private int CLUB_GW = 19;
  private int CLUB_LW = 20;
  private int CLUB_SW = 21;
  private int NUM_CLUBS = 22;
  public static float smashFactorErrorValue = 2f;
  public static float confidenceTraj = 0;
  public static Define.SENSOR_TYPE nowSensor;
  /// <summary>
  /// Static counters that only number the StartSensor and CreateSensor log messages, so the count
  /// runs across sensor recreations.
  /// </summary>
  private static int countStartSensor = 0;
  public static bool reserveBallLine = false;
  public static List<Vector3> TrajPoints = new List<Vector3>();
  protected float fFieldSurfaceAngle = 0.0f;
  public static bool bNowStopping = false;
  public static bool bUseSEM = false;
  private static int countCreateSensor = 0;
  private int topographyStrengthValue = 0;

  private int CLUB_DR = 0;

  /// <summary>
  /// Deadline for the idle sleep, in realtimeSinceStartup seconds; any negative value means the
  /// timer is off, which ResetSensorSleepTimer and InvokeTimerSensorSleep both check.
  /// </summary>
  private static float checkSensorSleepTime = -999.0f;
  /// <summary>
  /// Idle seconds before sleep, read each time the deadline is set; 900 gives 15 minutes.
  /// </summary>
  public static int sensorSleepTime = 900;

  /// <summary>
  /// Native entry point in the SEM library, called with the Cdecl convention; SEM_BackSpin passes
  /// the measured spin through it and truncates the double result to int.
  /// </summary>
  [DllImport("SEM", CallingConvention = CallingConvention.Cdecl, EntryPoint = "SEMEstimateSpinRate")]
  public static extern double SEMEstimateSpinRate(int club_id,                 // 클럽 ID
                                              double ball_speed,            // 볼속도 (m/s)
                                              double club_speed,            // 헤드속도 (m/s)
                                              double launch_angle,          // 발사각 (deg)
                                              double launch_direction,      // 발사방향 (deg)
                                              double spin_rate_measured);   // 측정된 백스핀 (rpm)

  /// <summary>
  /// Hooks a concrete sensor fills in: CreateSensor calls Init once after adding the component,
  /// StartSensor calls Run, StopSensor calls Stop, QuitSensor calls Quit, QuitSensorThread calls
  /// QuitThread, ReStartSensor calls RunThread, and SetClubType calls SetClubToSensor with bForce
  /// left false.
  /// </summary>
  protected abstract void SetClubToSensor(Define.ClubTypeZentetix clubType, bool bForce = false);
  protected abstract void Init();
  protected abstract void Run();
  public abstract void RunThread();
  protected abstract void Stop();
  protected abstract void Quit();
  public abstract void QuitThread();
  public abstract bool OnShotDataAvailable(int clubId, double ballSpeed, double launchAngle, double launchDirection, double backSpin, double sideSpin, double temperature, double airPressure, double deviceCarry, double deviceApex, double sideFactor = 1, bool spinAdjustment = false, double spinRate = 0);
  public abstract Vector3 GetTrajectoryPoint(int idx);

  /// <summary>
  /// Re-estimates backspin for the current club through SEMEstimateSpinRate. Some clubs share an
  /// id: Wood2 uses the 3-wood id, Wood8 and Wood9 use the 7-wood id, and Util2 uses the 3-utility
  /// id. A club with no case, such as Putter or Error, logs an error and returns the measured spin
  /// truncated, so 2750.9 rpm comes back as 2750.
  /// </summary>
  protected int SEM_BackSpin(double ball_speed, double club_speed, double launch_angle, double launch_direction, double spin_rate_measured)
  {
    int club_id = -999;
    switch (nowClubType)
    {
      case Define.ClubTypeZentetix.Driver:
        club_id = CLUB_DR;
        break;
      case Define.ClubTypeZentetix.Wood2:
        club_id = CLUB_W3;
        break;
      case Define.ClubTypeZentetix.Wood3:
        club_id = CLUB_W3;
        break;
      case Define.ClubTypeZentetix.Wood4:
        club_id = CLUB_W4;
        break;
      case Define.ClubTypeZentetix.Wood5:
        club_id = CLUB_W5;
        break;
      case Define.ClubTypeZentetix.Wood6:
        club_id = CLUB_W6;
        break;
      case Define.ClubTypeZentetix.Wood7:
        club_id = CLUB_W7;
        break;
      case Define.ClubTypeZentetix.Wood8:
        club_id = CLUB_W7;
        break;
      case Define.ClubTypeZentetix.Wood9:
        club_id = CLUB_W7;
        break;
      case Define.ClubTypeZentetix.Util2:
        club_id = CLUB_U3;
        break;
      case Define.ClubTypeZentetix.Util3:
        club_id = CLUB_U3;
        break;
      case Define.ClubTypeZentetix.Util4:
        club_id = CLUB_U4;
        break;
      case Define.ClubTypeZentetix.Util5:
        club_id = CLUB_U5;
        break;
      case Define.ClubTypeZentetix.Util7:
        club_id = CLUB_U7;
        break;
      case Define.ClubTypeZentetix.Iron3:
        club_id = CLUB_I3;
        break;
      case Define.ClubTypeZentetix.Iron4:
        club_id = CLUB_I4;
        break;
      case Define.ClubTypeZentetix.Iron5:
        club_id = CLUB_I5;
        break;
      case Define.ClubTypeZentetix.Iron6:
        club_id = CLUB_I6;
        break;
      case Define.ClubTypeZentetix.Iron7:
        club_id = CLUB_I7;
        break;
      case Define.ClubTypeZentetix.Iron8:
        club_id = CLUB_I8;
        break;
      case Define.ClubTypeZentetix.Iron9:
        club_id = CLUB_I9;
        break;
      case Define.ClubTypeZentetix.PW:
        club_id = CLUB_PW;
        break;
      case Define.ClubTypeZentetix.GW:
        club_id = CLUB_GW;
        break;
      case Define.ClubTypeZentetix.SW:
        club_id = CLUB_SW;
        break;
      case Define.ClubTypeZentetix.LW:
        club_id = CLUB_LW;
        break;
      default:
        UnityEngine.Debug.LogError("Error Club : " + nowClubType.ToString());
        return (int)spin_rate_measured;
    }


    return (int)SEMEstimateSpinRate(club_id, ball_speed, club_speed, launch_angle, launch_direction, spin_rate_measured);
  }

  /// <summary>
  /// Logs the call, makes sure a sensor of the requested type exists, then runs it. A different
  /// type quits the old sensor before CreateSensor swaps the component. The same type reuses
  /// Instance and only calls Run again.
  /// </summary>
  public static void StartSensor(Define.SENSOR_TYPE sensor)
  {
    EventManager.Notify(EventEnum.FileLogo, new object[] { "SellafenConnectSpeed", "HWSensor::StartSensor() " + (++countStartSensor).ToString() });

    if (Instance == null)
    {
      CreateSensor(sensor);
    }
    else
    {
      if (nowSensor != sensor)
      {
        QuitSensor();
        CreateSensor(sensor);
      }
    }

    Instance.Run();
  }

  /// <summary>
  /// Without an Instance, a new GameObject named HWSensor is made and kept across scene loads. With
  /// an Instance of another type, the old component is destroyed and the new one is added to the
  /// same GameObject; the same type returns at once. HWDefault is added for every sensor type, and
  /// nowSensor records the requested type for later comparisons. Init runs right after
  /// AddComponent, before any Run.
  /// </summary>
  private static void CreateSensor(Define.SENSOR_TYPE sensor)
  {
    GameObject sensorObj = null;

    if (Instance == null)
    {
      sensorObj = new GameObject("HWSensor");

      DontDestroyOnLoad(sensorObj);
    }
    else
    {
      if (nowSensor != sensor)
      {
        sensorObj = Instance.gameObject;
        Destroy(Instance);
      }
      else
      {
        return;
      }
    }

    HWSensor.nowSensor = sensor;

    EventManager.Notify(EventEnum.FileLogo, new object[] { "SellafenConnectSpeed", "HWSensor::CreateSensor() " + (++countCreateSensor).ToString() });

    Instance = sensorObj.AddComponent<HWDefault>();
    Instance.Init();
    DontDestroyOnLoad(Instance.gameObject);
  }

  /// <summary>
  /// Stopping leaves Instance and its GameObject in place, so a later StartSensor with the same
  /// type calls Run on the same component.
  /// </summary>
  public static void StopSensor()
  {
    EventManager.Notify(EventEnum.FileLogo, new object[] { "SellafenConnectSpeed", "HWSensor::StopSensor() in..." });

    if (Instance != null)
    {
      Instance.Stop();
    }
  }

  /// <summary>
  /// The one live sensor component, shared by all the static entry points and assigned only in
  /// CreateSensor.
  /// </summary>
  public static HWSensor Instance { get; private set; }

  /// <summary>
  /// Quit is called on the component but Instance stays set, so StartSensor with the same type
  /// afterwards does not recreate it.
  /// </summary>
  public static void QuitSensor()
  {
    EventManager.Notify(EventEnum.FileLogo, new object[] { "SellafenConnectSpeed", "HWSensor::QuitSensor() in..." });

    if (Instance == null)
    {
      return;
    }

    Instance.Quit();
  }

  //센서 주행이 중단되면서 센서가 슬립되었을 때, 쓰레드만 종료한다. 이후 쓰레드를 실행시킨다.
  public static void QuitSensorThread()
  {
    if (Instance == null)
      return;
    Instance.QuitThread();
  }


  /// <summary>
  /// Written by SetClubType and also directly by GetClubByAttribute and GetClubByDistance.
  /// </summary>
  public Define.ClubTypeZentetix nowClubType { get; protected set; }
  public int trajCount { get; protected set; }


  public bool IsTeeshot()
  {
    return nowClubType == Define.ClubTypeZentetix.Driver;
  }

  public bool IsPutting()
  {
    return nowClubType == Define.ClubTypeZentetix.Putter;
  }

  /// <summary>
  /// The loft of the club in use, in degrees, from the usual lofts of each club; 0 for Error.
  /// </summary>
  public float GetGolfShotLoftAngle()
  {
    // Iron7, for instance, falls to the default branch and gets 21 + 4 × 4 = 37 degrees, which
    // relies on Iron3 to Iron9 being consecutive enum members.
    switch (nowClubType)
    {
      case Define.ClubTypeZentetix.Driver: return 10.5f;
      case Define.ClubTypeZentetix.Wood2: return 13f;
      case Define.ClubTypeZentetix.Wood3: return 15f;
      case Define.ClubTypeZentetix.Wood4: return 17f;
      case Define.ClubTypeZentetix.Wood5: return 18f;
      case Define.ClubTypeZentetix.Wood6: return 19f;
      case Define.ClubTypeZentetix.Wood7: return 21f;
      case Define.ClubTypeZentetix.Wood8: return 23f;
      case Define.ClubTypeZentetix.Wood9: return 24f;
      case Define.ClubTypeZentetix.Util2: return 17f;
      case Define.ClubTypeZentetix.Util3: return 19f;
      case Define.ClubTypeZentetix.Util4: return 22f;
      case Define.ClubTypeZentetix.Util5: return 25f;
      case Define.ClubTypeZentetix.Util7: return 31f;
      case Define.ClubTypeZentetix.PW: return 46f;
      case Define.ClubTypeZentetix.GW: return 50f;
      case Define.ClubTypeZentetix.SW: return 56f;
      case Define.ClubTypeZentetix.LW: return 60f;
      case Define.ClubTypeZentetix.Putter: return 3f;
      case Define.ClubTypeZentetix.Error: return 0f;
      // Irons from Iron3 at 21 degrees rise 4 degrees a club up to Iron9 at 45.
      default: return 21f + 4f * (nowClubType - Define.ClubTypeZentetix.Iron3);
    }
  }

  public void SetTopographyStrength(float value)
  {
    // Stores 100 minus the given strength, rounded. A strength of 36 is stored as 64, so
    // GeDecValue returns sqrt(0.64) = 0.8 and GetDecrementPer returns "36%". Before any call the
    // stored value is 0, giving 0 and "100%".
    topographyStrengthValue = Mathf.RoundToInt(100f - value);
  }

  protected float GeDecValue()
  {
    return Mathf.Sqrt(topographyStrengthValue * 0.01f);
  }

  public string GetDecrementPer()
  {
    return (100 - topographyStrengthValue).ToString()+"%";
  }

  public void UpdateClub()
  {
    SetClubType(nowClubType);
  }

  /// <summary>
  /// Order matters: ClubChange is broadcast with the new club while nowClubType still holds the old
  /// one. The club is stored next, then the ball's putting mode follows whether it is the Putter,
  /// and the sensor gets the club last.
  /// </summary>
  public void SetClubType(Define.ClubTypeZentetix clubType)
  {
    BRAVATIA.Event.EventManager.Notify(EventEnum.ClubChange, new object[] { clubType });

    nowClubType = clubType;

    Ball.SetPuttingMode(clubType == Define.ClubTypeZentetix.Putter); // 게임샷 퍼팅모드인경우 구역별 퍼팅처리를 위해...

    SetClubToSensor(clubType);
  }

  /// <summary>
  /// GetClubByAttribute already writes nowClubType; SetClubType then broadcasts and pushes it, and
  /// ClubChangeCourseGame goes out after ClubChange.
  /// </summary>
  public void SearchGolfClubByAttribute(Define.GroundAttributes groundAttribute)
  {
    Define.ClubTypeZentetix club = GetClubByAttribute(groundAttribute);
    SetClubType(club);

    BRAVATIA.Event.EventManager.Notify(EventEnum.ClubChangeCourseGame, new object[] { club });
  }

  /// <summary>
  /// In a bunker the club depends on distance: 80 gives SW and 150 gives Iron7, whereas
  /// GetClubByAttribute picks PW for a bunker. Green and tee ground map to Putter and Driver, and
  /// any other ground uses the distance table in Define.
  /// </summary>
  public void SearchGolfClub(float fLength, Define.GroundAttributes groundAttribute)
  {
    Define.ClubTypeZentetix club;
    switch (groundAttribute)
    {
      case Define.GroundAttributes.bunker:
        club = fLength < 100 ? Define.ClubTypeZentetix.SW : Define.ClubTypeZentetix.Iron7;
        break;
      case Define.GroundAttributes.apron:
        club = Define.ClubTypeZentetix.GW;
        break;
      case Define.GroundAttributes.green:
      case Define.GroundAttributes.teeground:
        club = GetClubByAttribute(groundAttribute);
        break;
      default:
        club = GetClubByDistance(fLength);
        break;
    }

    SetClubType(club);

    BRAVATIA.Event.EventManager.Notify(EventEnum.ClubChangeCourseGame, new object[] { club });
  }

  /// <summary>
  /// Fixed club per ground type, with Iron7 for any type not listed. It writes nowClubType before
  /// returning it, without the events or sensor update that SetClubType sends.
  /// </summary>
  private Define.ClubTypeZentetix GetClubByAttribute(Define.GroundAttributes groundAttribute)
  {
    switch (groundAttribute)
    {
      case Define.GroundAttributes.bunker:
        nowClubType = Define.ClubTypeZentetix.PW;
        break;
      case Define.GroundAttributes.apron:
        nowClubType = Define.ClubTypeZentetix.GW;
        break;
      case Define.GroundAttributes.green:
        nowClubType = Define.ClubTypeZentetix.Putter;
        break;
      case Define.GroundAttributes.teeground:
        nowClubType = Define.ClubTypeZentetix.Driver;
        break;
      default:
        nowClubType = Define.ClubTypeZentetix.Iron7;
        break;
    }

    return nowClubType;
  }

  public void SearchGolfClubByDistance(float fLength)
  {
    Define.ClubTypeZentetix club = GetClubByDistance(fLength);
    SetClubType(club);

    BRAVATIA.Event.EventManager.Notify(EventEnum.ClubChangeCourseGame, new object[] { club });
  }

  private Define.ClubTypeZentetix GetClubByDistance(float distance)
  {
    nowClubType = Define.GetClubByDistance(distance);
    return nowClubType;
  }

  public void SetTerrainSurfaceAngle(float angle)
  {
    fFieldSurfaceAngle = angle;
  }

  protected Action<bool> SensorStateCallback { get; private set; }

  /// <summary>
  /// The callback is invoked with false immediately, so it must not be null, and every new callback
  /// starts in the false state.
  /// </summary>
  public void SetSensorStateCallback(Action<bool> callback)
  {
    SensorStateCallback = callback;
    SensorStateCallback(false);
  }

  /// <summary>
  /// Arms the idle timer: the deadline is now plus sensorSleepTime, any earlier repeating check is
  /// cancelled so only one runs, and InvokeTimerSensorSleep then polls after 1 s and every 10 s.
  /// Because of the polling, sleep starts up to 10 s late: begun at t = 100 with 900 s, checks fall
  /// at 101, 111 and so on, and the first at or past 1000 is 1001.
  /// </summary>
  protected void BeginSensorSleepTimer()
  {
    checkSensorSleepTime = Time.realtimeSinceStartup + (float)sensorSleepTime;
    CancelInvoke("InvokeTimerSensorSleep");
    InvokeRepeating("InvokeTimerSensorSleep", 1, 10);
  }

  /// <summary>
  /// Disarms with a negative deadline, so ResetSensorSleepTimer stops extending it.
  /// </summary>
  protected void EndSensorSleepTimer()
  {
    checkSensorSleepTime = -999;
    CancelInvoke("InvokeTimerSensorSleep");
  }

  /// <summary>
  /// Pushes the deadline to sensorSleepTime from now, but only while the timer is armed; a disarmed
  /// timer stays off.
  /// </summary>
  public static void ResetSensorSleepTimer()
  {
    if (checkSensorSleepTime < 0)
      return;

    checkSensorSleepTime = Time.realtimeSinceStartup + (float)sensorSleepTime;
  }

  /// <summary>
  /// Called by name through InvokeRepeating, so renaming it breaks the timer. Once the deadline
  /// passes it stops polling, broadcasts BeginSensorSleep and ends only the sensor thread, leaving
  /// the deadline value as it is.
  /// </summary>
  void InvokeTimerSensorSleep()
  {
    if (checkSensorSleepTime < 0)
      return;

    if (checkSensorSleepTime <= Time.realtimeSinceStartup)
    {
      CancelInvoke("InvokeTimerSensorSleep");
      EventManager.Notify(EventEnum.BeginSensorSleep);
      QuitSensorThread();
    }
  }

  /// <summary>
  /// Restarts the thread that QuitSensorThread ended, on the same component, without calling Init
  /// again.
  /// </summary>
  public void ReStartSensor()
  {
    RunThread();
  }
}
