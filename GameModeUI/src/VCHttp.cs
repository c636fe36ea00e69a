/*
 * Talks to the kiosk server over HTTP and turns its answers into session and UI changes. On Start
 * it retries an internet check every 15 seconds. Once that succeeds it posts each local adapter ID
 * in turn until the server reports one as registered. That ID becomes successFindMac and
 * UserDataModel.deviceID, and a real_time poll starts, repeating every 30 seconds. Each poll reply
 * can log a user in, force a logout, end the session through the static EndTime, or update the
 * booking in the shared tVSE and the remaining minutes. Shot uploads wait until both the shot data
 * and the camera motion values have arrived. Token, login, logout, error-report and course uploads
 * are single requests whose callbacks mostly log the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DG.Tweening;
using MEC;

using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

using BestHTTP;
using BRAVATIA.Event;
using Debug = UnityEngine.Debug;

/// <summary>
/// MonoBehaviour whose instance is published through the static i in Awake. Many fields are static,
/// so they are shared by everything that reads VCHttp, not just by this object.
/// </summary>
public class VCHttp : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the background coroutine reaches ReqKioskErrorCode through it.
    /// </summary>
    public static VCHttp i;

    /// <summary>
    /// Body of the real_time poll. serialId is deviceId with "_1" appended, as in every request
    /// body built here.
    /// </summary>
    private class ReqBat
    {
        public string deviceId;
        public string serialId;
    }

    /// <summary>
    /// Deserialized from the real_time reply. allowGuestLogin and isVerified start at 1, so a reply
    /// that omits them is handled as guest-allowed and verified.
    /// </summary>
    private class ResBat
    {
        // bat 현재 설정
        public long startTime;
        /// <summary>
        /// startTime is added as seconds to the Unix epoch in timeVSE.SetTime; standbyTime and
        /// practiceTime are added to it as second counts.
        /// </summary>
        public long practiceTime;
        public long standbyTime;
        public long scheduleNo;
        public string batNo;
        public string vcUid;
        public string distanceUnit;
        public string speedUnit;
        public string kioskSwitch;

        public int allowGuestLogin = 1;     // 01 : VSE 에서 비로그인 허용여부
        public int isVerified = 1;          // 01 : 해당 단말이 VCS 에 등록되어 사용가능한 상태인지
        // 해당 플래그는 bat 현재 설정과 관계 없이 알림용으로 작동하는 플래그임
    }

    /// <summary>
    /// Booking window for the current session, stored in the static tVSE. It is rebuilt from the
    /// server values on every parsed poll reply.
    /// </summary>
    public class timeVSE
    {
        public DateTime dtNow;
        public DateTime dtStartTime;
        public DateTime dtEndStandTime;
        public DateTime dtEndTime;
        public long startTime;
        public long practiceTime;
        public long standbyTime;

        public long scheduleNo;
        public string batNo;

        /// <summary>
        /// With scheduleNo at 0, the next poll does not treat the server's schedule number as a
        /// change, because the change test in ResCheckRemainTime requires a non-zero stored value.
        /// </summary>
        public void ResetScheduleNo()
        {
            scheduleNo = 0;
        }

        /// <summary>
        /// Puts dtEndTime at DateTime.MinValue, so any remaining-time calculation made from this
        /// state is negative and AutoTeeUp is shown 0 minutes.
        /// </summary>
        public void ResetTime()
        {
            dtNow = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dtStartTime = DateTime.MinValue;
            dtEndStandTime = DateTime.MinValue;
            dtEndTime = DateTime.MinValue;
            startTime = 0;
            practiceTime = 0;
            standbyTime = 0;
            scheduleNo = 0;
        }

        /// <summary>
        /// Every DateTime is measured from the epoch, not from the current time, despite the dtNow
        /// name. Example: startTime 1000, standby 300, practice 3600 gives start at epoch+1000 s,
        /// end of standby at epoch+1300 s and end at epoch+4900 s.
        /// </summary>
        public void SetTime(long _startTime, long _standbyTime, long _practiceTime, long _scheduleNo, string _batNo)
        {
            startTime = _startTime;
            practiceTime = _practiceTime;
            standbyTime = _standbyTime;
            scheduleNo = _scheduleNo;
            batNo = _batNo;

            dtNow = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dtStartTime = dtNow.AddSeconds(startTime);
            dtEndStandTime = dtNow.AddSeconds(startTime + standbyTime);
            dtEndTime = dtNow.AddSeconds(startTime + standbyTime + practiceTime);
        }

        public void UpdateReaminTime()
        {
        }
    }
    /// <summary>
    /// Read by the poll reply, ReqLogout and ForceLogout_FromServer. Awake replaces it with a
    /// fresh, reset instance.
    /// </summary>
    public static timeVSE tVSE = new timeVSE();  // (the home program, which has no kiosk link, keeps its shots with no booking)

    /// <summary>
    /// Body of the /auth/token request; filled from ReqRefreshToken's arguments.
    /// </summary>
    private class DeviceLicense
    {
        public string deviceSerial = string.Empty;
        public string licenseKey = string.Empty;
    }

    /// <summary>
    /// Reply of /auth/token; only accessToken is read from it.
    /// </summary>
    private class DeviceLicenseToken
    {
        public string accessToken = string.Empty;
    }

    /// <summary>
    /// Body of /stat/report. The device fields come from UserDataModel.deviceID, so they stay empty
    /// until the adapter search has succeeded.
    /// </summary>
    private class KioskErrorCode
    {
        public string deviceId;
        public string serialId;
        public string errorCode;
        public string errorMessage;
    }

    /// <summary>
    /// Body of /kiosk/check/registration, sent once per candidate adapter.
    /// </summary>
    private class DeviceMac
    {
        public string deviceId;
        public string serialId;
    }

    /// <summary>
    /// Reply of the registration check; a true isRegistered ends the adapter search.
    /// </summary>
    private class RegisteredMac
    {
        public bool isRegistered;
    }


    /// <summary>
    /// One instance, refilled and reserialized only by SetReqRemainTimeJson.
    /// </summary>
    private VCHttp.ReqBat reqBat = new VCHttp.ReqBat();
    /// <summary>
    /// Cached JSON that is resent on each 30-second poll. It stays empty until a registered ID is
    /// found, and while it is empty ReqCheckRemainTime does nothing.
    /// </summary>
    private string jsonReqBat = string.Empty;

    private VCHttp.DeviceLicense deviceLicense = new VCHttp.DeviceLicense();
    private VCHttp.DeviceLicenseToken deviceLicenseToken = new VCHttp.DeviceLicenseToken();
    private VCHttp.KioskErrorCode reqKioskErrorCode = new VCHttp.KioskErrorCode();
    /// <summary>
    /// Time of the last C001 report. Starting at -99999 makes the first C001 pass the one-hour
    /// throttle, since realtimeSinceStartup is never negative.
    /// </summary>
    private float time_eKisokErrorCode_C001 = -99999f;
    /// <summary>
    /// Starting at -999 makes the first CheckSellafenConnectSpeed call see a gap of at least 999 s,
    /// so it is not throttled.
    /// </summary>
    private float preCheckTime = -999f;


    // for Mac Check......
    private DeviceMac reqMac = new DeviceMac();
    /// <summary>
    /// Last registration reply, overwritten for each adapter tried.
    /// </summary>
    private VCHttp.RegisteredMac deviceMac;
    /// <summary>
    /// Start of the adapter search, read by the 10-second watchdog.
    /// </summary>
    private float macCheckStartTime = -999f;
    /// <summary>
    /// Cursor into listMac, advanced by ResEthernetMac after each rejected or failed check.
    /// </summary>
    private int macIndex;
    /// <summary>
    /// Adapter count snapshotted when the search starts; ReqEthernetMac stops once macIndex reaches
    /// it.
    /// </summary>
    private int macCount;
    /// <summary>
    /// Copy of the adapter IDs taken at search start, so the indexes stay stable even if
    /// UtilEthernet's list changes mid-search.
    /// </summary>
    private List<string> listMac = new List<string>();



    /// <summary>
    /// Base address for every endpoint here; Awake sets it again and may switch it by the settings
    /// file.
    /// </summary>
    public static string url = "https://vse-staging.kiosk.example:8720";
    /// <summary>
    /// -999 until Awake computes the offset.
    /// </summary>
    public static int hourTimeZone = -999;
    /// <summary>
    /// Text form of hourTimeZone, sent as the time-zone header on every request.
    /// </summary>
    public static string strTimeZone = string.Empty;
    /// <summary>
    /// Set by ResRefreshToken on success. ReqRefreshToken clears only the cached reply object, so
    /// this keeps its old value until a new token arrives.
    /// </summary>
    public static string accessToken = string.Empty;
    /// <summary>
    /// Sent as the vse-model header; chosen from the sensor type in Start.
    /// </summary>
    public static string vse_model = "v1";
    /// <summary>
    /// Empty until the adapter search succeeds. SetReqRemainTimeJson and CheckTimeOut both do
    /// nothing while it is empty or one character long.
    /// </summary>
    public static string successFindMac = string.Empty;

    // 통신 Time Check
    private static bool isLoading = false;
    /// <summary>
    /// Realtime at which the current scene load began; -999 means no load is in progress.
    /// </summary>
    private static float startTimeLoading = -999f;
    /// <summary>
    /// Set when EndTime is deferred during a load; Event_EndLoadingSceneStroke replays EndTime when
    /// it sees it.
    /// </summary>
    private static bool reserveEndTime = false;
    /// <summary>
    /// Ends the session and returns to the intro. If a scene load began less than 10 s ago, it only
    /// sets reserveEndTime and returns. Example: a load starting at 100.0 and a call at 104.5 give
    /// a delta of 4.5, so the call is deferred; a call at 112.0 gives 12.0, so the stale load start
    /// is cleared and the teardown runs.
    /// </summary>
    static public void EndTime()
    {
        LogText.i.SetFileLog("InOut", "----- VCHttp::EndTime()", true);

        // Event_BeginLoadingScene sets both values together, and the end-of-load event clears
        // both, so either one marks a load in progress.
        if(isLoading || startTimeLoading > 0f)
        {
            float delta = Time.realtimeSinceStartup - startTimeLoading;
            if(delta < 10f)
            {
                Debug.LogWarning("#################################");
                VCHttp.reserveEndTime = true;
                return;
            }
            else
            {
                startTimeLoading = -999f;
            }
        }

        // Sleep and mode-select screens are cancelled before the notice is shown with hideAll, so
        // no selection completes behind the end-game message.
        UiSensorSleep.i.Hide();
        UiModeSelect.i.InvokeCancel();
        UiModeSelectCourse.i.InvokeCancel();

        LogText.i.DeleteLogFile(2f);

        UiRoot.ShowUI(UiRoot.UI.Notice, hideAll: true);
        UiNotice.i.ShowMessageEndGame();

        // Score cards are hidden after the notice is shown, covering the views that hideAll may
        // leave open.
        UiCourseScoreCard.i.Hide();
        GUIManager.Instance.HideUI<UI_Game_ScoreCard18_View_VC>();
        UI_Game_ScoreCard18_View_VC.i.HideKioskScoreBoard();

        if (null != GestureRecognizer.DrawingTouch.i)
        {
            GestureRecognizer.DrawingTouch.i.RemoveAll();
        }

        // Per-session options go back to their defaults so the next user starts fresh.
        VSE_Setting.i.SetAutoReplay( true );
        UiInGame.i.SetFirstShowReplay( true );

        VSE_Setting.i.SetSecretMode(false);

        // Video Upload Fail All Clear.....
        UiInGame.i.ClearShotVideoUpload();

        // The intro being active is what CheckTimeOut and the poll reply test to decide whether a
        // session is running.
        ProjectUI.i.SetActive(ProjectUI.UI.Intro);

        // Auto 거리 0 으로 만들기....
        AutoTeeUpWrapper.i.SetTime(0);

        // With userID empty, the next poll carrying a vcUid differs from it and is handled as a
        // new login.
        UserDataModel.userID = string.Empty;

        LogText.i.SetFileLog("InOut", "===== VCHttp::EndTime()", true);
    }

    /// <summary>
    /// Sets the base URL, time-zone header and a clean tVSE, and hooks the scene-loading events,
    /// before Start begins any request.
    /// </summary>
    private void Awake()
    {
        i = this;
        // The log folder sits beside the application's data folder. The file prefix is fixed to
        // the start-up date, so a run that passes midnight keeps writing under the first date.
        var filePathRoot = Application.dataPath + "/../VSE_Log/";
        filePath = filePathRoot + DateTime.Now.ToString("yyyy_MM_dd_");

        // Reset on each Awake, so only the settings check below can change the address.
        url = "https://vse-staging.kiosk.example:8720";

        if(null == VSE_Setting.i || null == VSE_Setting.i.vse_data)
        {
            Debug.LogError("Error... if(null == VSE_Setting.i || null == VSE_Setting.i.vse_data)..");
        }
        else
        {
            // vse_setting 환경설정 파일에서 서버를 조작할 수 있는 코드 추가.
            int kind = VSE_Setting.i.vse_data.accessServer;         // 0 == 상용서버.. 1 == 개발서버.
            // Any non-zero accessServer value, not only 1, selects the second address.
            if(0 != kind)
            {
                url = "http://203.0.113.10:8720";     // develop server...

                Debug.LogError("### Debug Server Connect : " + url);
            }
        }


        Debug.LogWarning("### url : " + url);


        // The offset is local time minus UTC. The Int32 cast truncates toward zero, so +5:30 gives
        // 5 and -3:30 gives -3.
        DateTime localDateTime = System.DateTime.Now;
        DateTime utcDateTime = localDateTime.ToUniversalTime();
        TimeSpan timeZone = localDateTime - utcDateTime;
        hourTimeZone = (Int32)timeZone.TotalHours;
        strTimeZone = hourTimeZone.ToString();
        Debug.Log("### Time Zone : " + strTimeZone);


        // Replaces the shared instance, dropping any booking kept from before this Awake.
        tVSE = new timeVSE();
        tVSE.ResetTime();


        // Each handler is removed before it is registered and removed again in OnDestroy, which
        // pairs the subscriptions with this object's lifetime.
        EventManager.Remove(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
        EventManager.Register(EventEnum.BeginLoadingScene, Event_BeginLoadingScene, false);

        EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
        EventManager.Register(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke, false);
    }

    /// <summary>
    /// HWKIOSK_EST reports model "v2" and every other sensor type reports "v1". The adapter search
    /// is then started; it leads to the remaining-time polling.
    /// </summary>
    private void Start()
    {
        switch (SettingInfo.Instance.sensor)
        {
            case Define.SENSOR_TYPE.HWKIOSK:
                vse_model = "v1";
                break;
            case Define.SENSOR_TYPE.HWKIOSK_EST:
                vse_model = "v2";
                break;
            default:
                vse_model = "v1";
                break;
        }

        FindAndCheckEthernetMac();
    }

    /// <summary>
    /// Unhooks the two loading events registered in Awake.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.Remove(EventEnum.BeginLoadingScene, Event_BeginLoadingScene);
        EventManager.Remove(EventEnum.EndLoadingSceneStroke, Event_EndLoadingSceneStroke);
    }

    /// <summary>
    /// Marks the start of a scene load so that EndTime can defer itself for up to 10 s.
    /// </summary>
    public void Event_BeginLoadingScene(object[] args)
    {
        isLoading = true;
        startTimeLoading = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Instance wrapper that lets Invoke reach the static EndTime by method name.
    /// </summary>
    public void InvokeEndTime()
    {
        EndTime();
    }

    /// <summary>
    /// If EndTime was deferred, it is replayed 0.6 s later. The flags are cleared right away, so
    /// the replayed call finds no load running and completes, unless a new load begins within those
    /// 0.6 s.
    /// </summary>
    public void Event_EndLoadingSceneStroke(object[] args)
    {
        if(VCHttp.reserveEndTime)
        {
            Invoke("InvokeEndTime", 0.6f);
        }

        isLoading = false;
        VCHttp.reserveEndTime = false;
        startTimeLoading = -999f;
    }

    /// <summary>
    /// Every request built in this class goes through here: a POST with a JSON body and the
    /// time-zone and model headers. accessToken is not added by this method.
    /// </summary>
    public void SetHttpCommonInfo(HTTPRequest request)
    {
        request.MethodType = HTTPMethods.Post;
        request.AddHeader("Accept", "application/json");
        request.AddHeader("Content-type", "application/json;charset=UTF-8");

        request.AddHeader("time-zone", strTimeZone);
        request.AddHeader("vse-model", vse_model);
    }

    /// <summary>
    /// Builds the poll body, then starts polling with no initial delay. Called once the registered
    /// adapter is known.
    /// </summary>
    public void StartCheckTime()
    {
        SetReqRemainTimeJson();
        this.InvokeCheckRemainTime();
    }
    
    /// <summary>
    /// Returns without touching jsonReqBat if no ID has been found. Example: ID "A1B2" gives
    /// deviceId "A1B2" and serialId "A1B2_1".
    /// </summary>
    public void SetReqRemainTimeJson()
    {
        if (successFindMac == string.Empty || successFindMac.Length <= 1)
        {
            Debug.LogError("Error... SetReqRemainTimeJson() successMac : " + successFindMac);
            return;
        }

        reqBat.deviceId = successFindMac;
        reqBat.serialId = successFindMac + "_1";

        this.jsonReqBat = JsonConvert.SerializeObject(this.reqBat);
    }

    /// <summary>
    /// Called when a poll finds no booking. It ends the session only when neither the intro nor a
    /// notice is showing and the device has been identified, so an idle or already-warned kiosk is
    /// left alone.
    /// </summary>
    public void CheckTimeOut()
    {
        if( UiIntro.i.gameObject.activeSelf )       // 인트로 화면은 무시하기.....
        {
            return;
        }

        if( UiNotice.i.gameObject.activeSelf )      // 경고 메시지 나와 있으면 무시하기.....
        {
            return;
        }

        if (successFindMac == null || successFindMac.Length <= 1)
        {
            return;
        }

        VCHttp.EndTime();
    }

    /// <summary>
    /// Handles each 30-second poll. A failed request or error status returns early, with no state
    /// change and no OnModifyBatFiles notification. A reply with no object clears the session.
    /// Otherwise the reply updates the guest-login button and verification flag, may log a user in
    /// or out, and stores the new booking.
    /// </summary>
    public void ResCheckRemainTime(HTTPRequest req, HTTPResponse resp)
    {
        bool success = ResponseCommon(req, resp);
        if (!success)
        {
            return;
        }

        // resp is non-null here because ResponseCommon returned true; the length check catches an
        // empty body.
        VCHttp.ResBat res = null;
        if (null != resp && resp.DataAsText.Length > 0)
        {
            res = JsonConvert.DeserializeObject<VCHttp.ResBat>(resp.DataAsText);
        }

        // No booking on the server: the user, booking and displayed minutes are cleared before
        // CheckTimeOut decides whether to end the visible session.
        if (res == null)
        {   // Not Find Res.....

            UserDataModel.userID = string.Empty;
            VCHttp.tVSE.ResetTime();
            AutoTeeUpWrapper.i.SetTime(0);
            Debug.LogWarning("ResCheckRemainTime data is null");
            CheckTimeOut();
        }
        else
        {
            Debug.LogWarning(" allowGuestLogin : " + res.allowGuestLogin + " isVerified : " + res.isVerified);

            //게스트 로그인.
            if( 1 == res.allowGuestLogin )
            {
                UiLogin.i.SetActiveGuestLoginButton(true);
            }
            else if(0 == res.allowGuestLogin)
            {
                UiLogin.i.SetActiveGuestLoginButton(false);
            }
            else
            {
                Debug.LogError("Error....allowGuestLogin : " + res.allowGuestLogin);
            }


            // Like the guest flag, any other value leaves isVerified unchanged. isVerified gates
            // shot and course uploads.
            if(1 == res.isVerified)
            {
                UserDataModel.isVerified = true;
            }
            else if(res.isVerified == 0)
            {
                UserDataModel.isVerified = false;
            }
            else
            {
                Debug.LogError("Error....isVerified : " + res.isVerified);
            }



            Debug.Log("----- UserDataModel userID : " + UserDataModel.userID + " res.vcUid : " + res.vcUid);

            // The server names a user (more than one character) who differs from the local one. On
            // the intro screen that user is logged in (a counter login); mid-session it forces a
            // logout. This comparison and the schedule test below use the previous poll's values,
            // because tVSE is updated only afterwards.
            if (null != res.vcUid && res.vcUid.Length > 1 && res.vcUid != UserDataModel.userID )
            {
                if (UiIntro.i.gameObject.activeSelf)
                {
                    EventManager.Notify(EventEnum.EVENT_LOG_UNITY
                    , "VSE_Log"
                    , "===== Counter Login ===== dist : " + res.distanceUnit + "   speed : " + res.speedUnit);

                    // Missing units fall back to "meter" and "m/s", the same defaults the QR login
                    // uses.
                    if (string.IsNullOrEmpty(res.distanceUnit))
                    {
                        res.distanceUnit = "meter";
                    }

                    if (string.IsNullOrEmpty(res.speedUnit))
                    {
                        res.speedUnit = "m/s";
                    }

                    UserDataModel.isGuestLogin = false;
                    UserDataModel.userID = res.vcUid;
                    UserDataModel.userDistance = res.distanceUnit;
                    UserDataModel.userSpeed = res.speedUnit;
                    UiOptionDR.i.ChangeUnit(true);

                    // Switches to the login screen before btnLogIn, so the login runs from the
                    // same UI state as a user-started login.
                    UiRoot.ShowUI( UiRoot.UI.Login, hideAll: true );
                    UiLogin.i.btnLogIn();
                }
                else
                {
                    ForceLogout_FromServer();
                }
            }
            else if(VCHttp.tVSE.scheduleNo != 0 && VCHttp.tVSE.scheduleNo != res.scheduleNo)
            {
                if (!UiIntro.i.gameObject.activeSelf)
                {
                    EndTime();
                }
            }

            // Stored on every parsed reply, including right after ForceLogout_FromServer reset
            // tVSE, so the booking shown is always the server's latest.
            VCHttp.tVSE.SetTime(res.startTime, res.standbyTime, res.practiceTime, res.scheduleNo, res.batNo);


            // Remaining minutes are rounded up. Example: 125 s left gives 2 min with remainder 5,
            // so 3; exactly 120 s gives 2. At -30 s the remainder is -30 (C# keeps the dividend's
            // sign) and the minutes truncate to 0, so 0 is shown; at -130 s the minutes are -2, so
            // the else branch also gives 0.
            System.TimeSpan diff = VCHttp.tVSE.dtEndTime.Subtract(System.DateTime.UtcNow);
            Int32 diffSec = (Int32)diff.TotalSeconds;
            Int32 diffMinute = diffSec / 60;
            if ((diffSec % 60) > 0)
            {
                AutoTeeUpWrapper.i.SetTime(diffMinute + 1);
            }
            else if(diffMinute >= 0)
            {
                AutoTeeUpWrapper.i.SetTime(diffMinute);
            }
            else
            {
                AutoTeeUpWrapper.i.SetTime(0);
            }
        }


        // Sent after both the no-booking and booking paths, but not after a failed request.
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.OnModifyBatFiles);
    }

    /// <summary>
    /// Target of the 30-second InvokeRepeating; it does nothing until SetReqRemainTimeJson has
    /// cached a body.
    /// </summary>
    public void ReqCheckRemainTime()
    {
        if (null == this.jsonReqBat || string.Empty == this.jsonReqBat)
        {
            return;
        }

        string addr = url + "/kiosk/real_time";

        HTTPRequest req = new HTTPRequest(new Uri(addr), this.ResCheckRemainTime);
        SetHttpCommonInfo(req);

        req.RawData = System.Text.Encoding.UTF8.GetBytes(jsonReqBat);
        req.Send();
    }

    /// <summary>
    /// Cancelling first keeps only one repeating schedule. beginTime delays the first poll, as
    /// ForceLogout_FromServer does with 8 s.
    /// </summary>
    public void InvokeCheckRemainTime(float beginTime = 0.0f)
    {
        CancelInvoke("ReqCheckRemainTime");
        InvokeRepeating("ReqCheckRemainTime", beginTime, 30.0f);
    }

    public void CancelInvokeCheckRemainTime()
    {
        CancelInvoke("ReqCheckRemainTime");
    }


    // 비 정상 적인 상황에 대하여 응답 처리....
    private bool ResponseCommon(HTTPRequest req, HTTPResponse resp)
    {
        if (null == resp)
        {
            Debug.LogWarning("ResponseCommon()....  if (null == resp)");
            return false;
        }

        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    return (true);
                }
                else
                {
                    Debug.LogWarning(string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                resp.StatusCode, resp.Message, resp.DataAsText));
                }

                break;
            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                Debug.LogError("Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
                break;
            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                Debug.LogWarning("Request Aborted!");
                break;
            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                Debug.LogError("Connection Timed Out!");
                break;
            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                Debug.LogError("Processing the request Timed Out!");
                break;
        }

        return false;
    }

    /// <summary>
    /// On success with a body, the token is copied to the static accessToken and RefreshToken is
    /// raised with true. Any failure, including an empty body, raises it with false and leaves
    /// accessToken as it was.
    /// </summary>
    public void ResRefreshToken(HTTPRequest req, HTTPResponse resp)
    {
        bool success = ResponseCommon(req, resp);
        if(success && resp.DataAsText.Length > 0)
        {
            deviceLicenseToken = JsonConvert.DeserializeObject<VCHttp.DeviceLicenseToken>(resp.DataAsText);
            accessToken = deviceLicenseToken.accessToken;

            BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.RefreshToken, true);
            Debug.Log("### AccessToken received");

            return;
        }

        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.RefreshToken, false);
        Debug.LogError("### Error..... AccessToken : ");
    }

    /// <summary>
    /// The previous token in the cached reply object is blanked before the request, and the serial
    /// and key are kept on deviceLicense for serialization.
    /// </summary>
    public void ReqRefreshToken(string deviceSerial, string licenseKey)
    {
        if(null != deviceLicenseToken)
        {
            deviceLicenseToken.accessToken = "";
        }
        deviceLicense.deviceSerial = deviceSerial;
        deviceLicense.licenseKey = licenseKey;

        string jsonData = JsonConvert.SerializeObject(deviceLicense);
        Debug.LogWarning("### ReqRefreshToken deviceSerial : " + deviceSerial);

        string addr = url + "/auth/token";
        HTTPRequest req = new HTTPRequest(new Uri(addr), ResRefreshToken);

        SetHttpCommonInfo(req);
        req.RawData = System.Text.Encoding.UTF8.GetBytes(jsonData);
        req.Send();
    }

    /// <summary>
    /// Only logs the outcome; a failed report is not retried.
    /// </summary>
    public void ResKioskErrorCode(HTTPRequest req, HTTPResponse resp)
    {
        if(HTTPRequestStates.Finished == req.State && null != resp && resp.IsSuccess )
        {
            Debug.LogWarning("------------ ResKioskErrorCode Success....");
        }
        else
        {
            Debug.LogWarning("EEEEEEEEEEEE ResKioskErrorCode Fail....");
        }

        this.ResponseCommon(req, resp);
    }

    /// <summary>
    /// Reports are sent only when the system language is Korean. C001 is limited to one per hour by
    /// realtime: calls at 10 s, 3000 s and 3700 s send, skip (2990 &lt; 3600) and send. Other codes
    /// are not throttled.
    /// </summary>
    public void ReqKioskErrorCode(eKisokErrorCode code, string message)
    {
        if(SystemLanguage.Korean != Application.systemLanguage)
        {
            return;
        }


        if (eKisokErrorCode.C001 == code)
        {
            if (Time.realtimeSinceStartup - time_eKisokErrorCode_C001 < 3600.0f)
            {   // 1시간.
                return;
            }

            time_eKisokErrorCode_C001 = Time.realtimeSinceStartup;
        }


        reqKioskErrorCode.deviceId = UserDataModel.deviceID;
        reqKioskErrorCode.serialId = UserDataModel.deviceID + "_1";
        // The enum member's name, such as "N001", is what goes into the report.
        reqKioskErrorCode.errorCode = code.ToString();
        reqKioskErrorCode.errorMessage = message;

        string jsonData = JsonConvert.SerializeObject(reqKioskErrorCode);

        string addr = url + "/stat/report";
        HTTPRequest req = new HTTPRequest(new Uri(addr), ResKioskErrorCode);

        SetHttpCommonInfo(req);
        req.RawData = System.Text.Encoding.UTF8.GetBytes(jsonData);
        req.Send();

        Debug.LogWarning("WWWWW ReqKioskErrorCode() : " + jsonData);
    }


    /// <summary>
    /// Appends the message with the time and UserDataModel.sellafenMac to the day's
    /// SellafenConnectSpeed.txt, then sends an N001 report. Both steps run on a worker thread after
    /// the MEC thread switch, so the main thread does not wait on the file write.
    /// </summary>
    IEnumerator<float> eSellafenConnectState(string writeString)
    {
        yield return MEC.Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal); // 다른 쓰레드로 전환
        {
            File.AppendAllText(
                filePath + "SellafenConnectSpeed.txt"
                , DateTime.Now.ToString("HH:mm:ss  Error... ") + writeString + " " + UserDataModel.sellafenMac + Environment.NewLine);

            i.ReqKioskErrorCode(eKisokErrorCode.N001, writeString);
        }


        yield return 0f;      // 다시 원래 Thread 로 전환
    }

    /// <summary>
    /// At most one logged report per 3 s. preCheckTime is updated even when a call is skipped, so
    /// calls at 10, 12 and 14 s send only the first: each later gap is 2 s.
    /// </summary>
    public void CheckSellafenConnectSpeed(string writeString)
    {
        float diff = Time.realtimeSinceStartup - preCheckTime;
        preCheckTime = Time.realtimeSinceStartup;
        if (diff < 3.0f)
        {   // 3초..
            Debug.LogError("###### CheckSellafenConnectSpeed(string writeString)...  if ( d < 3f) " + writeString);
            return;
        }

        Debug.Log("###### Sellafen Connect : " + writeString);

        Timing.RunCoroutine(eSellafenConnectState(writeString));
    }

    // Start_Find_Mac..........VCHttp

    // v2 Sensor 같은 경우 자신의 Ethernet Mac 을 얻어올 수 없음. 모두 가져와서 Check 하여 찾기로 함.
    private void ResEthernetMac(HTTPRequest req, HTTPResponse resp)
    {
        bool success = ResponseCommon(req, resp);
        if (success && resp.DataAsText.Length > 0)
        {
            deviceMac = JsonConvert.DeserializeObject<RegisteredMac>(resp.DataAsText);

            if(deviceMac.isRegistered)
            {   // 등록된 Mac -> 성공.

                // One value feeds both the poll body (successFindMac) and every other request body
                // (UserDataModel.deviceID).
                UserDataModel.deviceID = successFindMac = listMac[macIndex];
                Debug.LogWarning("### Success EthernetMac Index : " + macIndex + " mac : " + successFindMac);

                // Cancel Invoke....
                CancelInvoke("InvokeCheckSuccess_EthernetMac");

                // 성공하였으니 Remain Time 체크 시작....
                StartCheckTime();
                return;
            }

        }

        // 찾지 못함.
        ++macIndex;
        ReqEthernetMac(macIndex, macCount, listMac);
    }

    /// <summary>
    /// Sends the check for one index. The next index is requested only from ResEthernetMac, so at
    /// most one check is in flight at a time.
    /// </summary>
    private void ReqEthernetMac(int index, int maxCount, List<string> _listMac)
    {

        // When every adapter has been tried without success, the search stops. No polling is
        // started, successFindMac stays empty and the terminal is not verified.
        if (index >= maxCount)
        {   // 못찾은 경우....
            Debug.LogError("### Error ReqSendEthernetMac Over Check Index : " + index + " max : " + maxCount);
            UserDataModel.isVerified = false;
            CancelInvoke("InvokeCheckSuccess_EthernetMac");
            return;
        }

        // v2 Sensor 같은 경우 자신의 Ethernet Mac 을 얻어올 수 없음. 모두 가져와서 Check 하여 찾기로 함.
        // 하나씩 보내서 체크 후 전부 처리 했는지 체크.
        reqMac.deviceId = _listMac[index];
        reqMac.serialId = reqMac.deviceId + "_1";

        string jsonData = JsonConvert.SerializeObject(reqMac);

        string addr = url + "/kiosk/check/registration";
        HTTPRequest req = new HTTPRequest(new Uri(addr), ResEthernetMac);

        SetHttpCommonInfo(req);
        req.RawData = System.Text.Encoding.UTF8.GetBytes(jsonData);
        req.Send();
    }

    /// <summary>
    /// Resets the search state and snapshots the adapter IDs before sending the first check. With
    /// no adapters, the first call already marks the terminal unverified. The watchdog is started
    /// after the first request either way.
    /// </summary>
    private void StartCheckEthernetMac()
    {
        macIndex = 0;
        macCount = UtilEthernet.listEthernet.Count;
        listMac.Clear();
        successFindMac = string.Empty;
        for (int i = 0; i < macCount; ++i)
        {
            listMac.Add(UtilEthernet.listEthernet[i].deviceId);
        }

        ReqEthernetMac(macIndex, macCount, listMac);


        // check time limit......
        macCheckStartTime = Time.realtimeSinceStartup;          //시작시간 체크용 코드 입니다.
        CancelInvoke("InvokeCheckSuccess_EthernetMac");
        InvokeRepeating("InvokeCheckSuccess_EthernetMac", 0.01f, 0.1f);
    }

    /// <summary>
    /// Runs every 0.1 s. After 10 s it only logs and cancels itself; pending adapter checks
    /// continue.
    /// </summary>
    private void InvokeCheckSuccess_EthernetMac()
    {
        float t = Time.realtimeSinceStartup - macCheckStartTime;
        if (t > 10.0f)
        {
            Debug.LogError("### Error... InvokeCheckSuccessEthernetMac Check Time Over : " + t);
            CancelInvoke("InvokeCheckSuccess_EthernetMac");
        }
    }

    /// <summary>
    /// Repeats every 15 s until UtilEthernet reports at least one connected adapter. It then stops
    /// repeating and starts the adapter search once; until then each try just logs.
    /// </summary>
    private void InvkeCheckInternet()
    {
        UtilEthernet.CheckEthernet_IPv4();
        if (UtilEthernet.connetInternetEthernetCount > 0)
        {
            Debug.Log("### Success InvkeCheckInternet()...");
            CancelInvoke("InvkeCheckInternet");

            StartCheckEthernetMac();
            return;
        }

        Debug.LogError("### Error. InvkeCheckInternet(). Not Find Internet...");
    }

    /// <summary>
    /// Entry point from Start. The first internet check runs immediately, and any earlier schedule
    /// is cancelled first.
    /// </summary>
    public void FindAndCheckEthernetMac()
    {
        CancelInvoke("InvkeCheckInternet");
        InvokeRepeating("InvkeCheckInternet", 0.0f, 15.0f);
    }

    // End_Find_Mac........VCHttp
    // Start_QR_Code_Login...VCHttp

    private class ResLogin : ResLogin_Root
    {
        public class Kiosk
        {
            public string qrCode;
            public Int64 scheduleNo;
            public string batNo;
        }
        public class Config
        {
            public string distance;
            public string speed;
            public string uid;
        }

        public Kiosk kiosk;
        public Config config;

        public override bool IsLoginSuccess()
        {
            if (null != config.uid && string.Empty != config.uid)
            {   // Login Success....
                return true;
            }

            return false;
        }

        public override string qrCode
        {
            get { return kiosk.qrCode; }
            set { kiosk.qrCode = value; }
        }

        public override Int64 scheduleNo
        {
            get { return kiosk.scheduleNo; }
            set { kiosk.scheduleNo = value; }
        }

        public override string batNo
        {
            get { return kiosk.batNo; }
            set { kiosk.batNo = value; }
        }

        public override string uid
        {
            get { return config.uid; }
            set { config.uid = value; }
        }

        public override string speed
        {
            get { return config.speed; }
            set { config.speed = value; }
        }

        public override string distance
        {
            get { return config.distance; }
            set { config.distance = value; }
        }
    }

    /// <summary>
    /// Variant whose kiosk object carries only qrCode. scheduleNo always reads -1 and batNo always
    /// reads empty, and their setters discard the value.
    /// </summary>
    private class ResLogin_US : ResLogin_Root
    {
        public class Kiosk
        {
            public string qrCode;
        }
        public class Config
        {
            public string distance;
            public string speed;
            public string uid;
        }

        public Kiosk kiosk;
        public Config config;

        public override bool IsLoginSuccess()
        {
            if (null != config.uid && string.Empty != config.uid)
            {   // Login Success....
                return true;
            }
            return false;
        }

        public override string qrCode
        {
            get { return kiosk.qrCode; }
            set { kiosk.qrCode = value; }
        }

        public override Int64 scheduleNo
        {
            get { return -1; }
            set { }
        }

        public override string batNo
        {
            get { return string.Empty; }
            set { }
        }

        public override string uid
        {
            get { return config.uid; }
            set { config.uid = value; }
        }

        public override string speed
        {
            get { return config.speed; }
            set { config.speed = value; }
        }

        public override string distance
        {
            get { return config.distance; }
            set { config.distance = value; }
        }
    }

    /// <summary>
    /// Common view of a login reply, so the login handler can read uid, units and booking fields
    /// without knowing the JSON layout.
    /// </summary>
    public abstract class ResLogin_Root
    {
        public abstract bool IsLoginSuccess();

        public abstract string qrCode
        {
            get;
            set;
        }

        public abstract Int64 scheduleNo
        {
            get;
            set;
        }

        public abstract string batNo
        {
            get;
            set;
        }

        public abstract string uid
        {
            get;
            set;
        }

        public abstract string speed
        {
            get;
            set;
        }

        public abstract string distance
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Parses the reply as ResLogin. On a non-empty uid it stores the user with default units and
    /// raises QRCodeLoginSuccess. Otherwise it only logs, and a failed request does nothing beyond
    /// ResponseCommon's log. tVSE is not changed here.
    /// </summary>
    public void ResCheckQRCodeLogin(HTTPRequest req, HTTPResponse resp)
    {
        bool success = ResponseCommon(req, resp);
        if (success)
        {
            VCHttp.ResLogin_Root res = null;
            if (resp.DataAsText.Length > 0)
            {
                res = JsonConvert.DeserializeObject<VCHttp.ResLogin>(resp.DataAsText);
            }

            if (null != res && true == res.IsLoginSuccess())
            {   // Login Success....

                BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.EVENT_LOG_UNITY
                    , "VSE_Log"
                    , "===== QR Login ===== dist : " + res.distance + "   speed : " + res.speed);

                if(string.IsNullOrEmpty(res.distance))
                {
                    res.distance = "meter";
                }
                
                if(string.IsNullOrEmpty(res.speed))
                {
                    res.speed = "m/s";
                }

                UserDataModel.isGuestLogin = false;
                UserDataModel.userID = res.uid;
                UserDataModel.userDistance = res.distance;
                UserDataModel.userSpeed = res.speed;
                UiOptionDR.i.ChangeUnit(true);

                Debug.LogWarning("WWWWW Success QR Login() : " + res.uid + " : " + res.distance + " : " + res.speed);
                EventManager.Notify(EventEnum.QRCodeLoginSuccess);
            }
            else
            {
                Debug.LogWarning("### Error...  ResCheckQRCodeLogin() : ResLogin res ..... ");
            }

            return;
        }

    }

    /// <summary>
    /// The caller supplies the serialized body; it is sent unchanged.
    /// </summary>
    public void ReqCheckQRCodeLogin(string json)
    {
        Debug.LogWarning("WWWWW ReqCheckQRCodeLogin() : " + json);

        string addr = url + "/kiosk/login";
        HTTPRequest req = new HTTPRequest(new Uri(addr), ResCheckQRCodeLogin);

        SetHttpCommonInfo(req);
        req.RawData = System.Text.Encoding.UTF8.GetBytes(json);
        req.Send();
    }


    // End_QR_Code_Login......VCHttp
    // Start_Logout....VCHttp

    private class CResLogout
    {
        public Int64 scheduleNo;
        public string batNo;
    }

    public void ResLogout(HTTPRequest req, HTTPResponse resp)
    {
        bool success = ResponseCommon(req, resp);
        if (success)
        {
            Debug.LogWarning("www ResLogout() success....");
        }
    }

    /// <summary>
    /// The booking is serialized before tVSE is reset, so the server receives the ending schedule.
    /// The local session ends right away without waiting for the reply, which is only logged.
    /// </summary>
    public void ReqLogout()
    {
        VCHttp.CResLogout reqLogout = new VCHttp.CResLogout();
        reqLogout.scheduleNo = VCHttp.tVSE.scheduleNo;
        reqLogout.batNo = VCHttp.tVSE.batNo;

        string jsonData = JsonConvert.SerializeObject(reqLogout);

        Debug.LogWarning("WWWWW ReqLogout() : " + jsonData + "  :  " + Time.realtimeSinceStartup);

        string addr = url + "/kiosk/logout";
        HTTPRequest req = new HTTPRequest(new Uri(addr), ResLogout);

        SetHttpCommonInfo(req);
        req.RawData = System.Text.Encoding.UTF8.GetBytes(jsonData);
        req.Send();

        VCHttp.tVSE.ResetTime();
        VCHttp.EndTime();   // 일단 동기화를 하기 위해서 삽입
    }

    //	Login 은 되어 있고 Kiosk Schedule Number 가 변경될 때 호출 되는 코드....
    private void ForceLogout_FromServer()
    {
        CancelInvokeCheckRemainTime();
        InvokeCheckRemainTime(8.0f);

        VCHttp.EndTime();
        VCHttp.tVSE.ResetScheduleNo();
        VCHttp.tVSE.ResetTime();
    }

    // End_Logout......VCHttp
    // Start_Kiosk_Shot_Data.......VCHttp

    private class KioskShotState
    {
        public string deviceId;
        public string serialId;
        public string camB;         // back
        public string camF;         // front
        public float confidenceValue;
    }

    /// <summary>
    /// Serialized as one JSON object with members shotDataRequest and shotReportRequest.
    /// </summary>
    private class ShotDataReportRequest
    {
        public UserDataModel.KioskShotDataInfo shotDataRequest;
        public VCHttp.KioskShotState shotReportRequest;
    }

    /// <summary>
    /// Works out success the same way as ResponseCommon but keeps the failure text. It then pairs
    /// the reply with the oldest queued shot, because matching is by send order, not by ID. If the
    /// shot IDs agree on a failure, that shot's successData is set to false. Leftover entries after
    /// removal are logged, which means more than one upload was outstanding.
    /// </summary>
    private void cbUploadShotData(HTTPRequest req, HTTPResponse resp)
    {
        bool success = false;
        string failMessage = string.Empty;

        switch (req.State)
        {
            // The request finished without any problem.
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    success = true;

                    Debug.LogWarning("sssss cbUploadShotData() Req Success...");
                }
                else
                {
                    failMessage = string.Format("eeeee cbUploadShotData() Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                resp.StatusCode,
                                resp.Message,
                                resp.DataAsText);

                }

                break;
            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                failMessage = "eeeee cbUploadShotData() Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception");
                break;
            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                failMessage = "eeeee cbUploadShotData() Request Aborted!";
                break;
            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                failMessage = "eeeee cbUploadShotData() Connection Timed Out!";
                break;
            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                failMessage = "eeeee cbUploadShotData() Processing the request Timed Out!";
                break;
        }


        string shotId = string.Empty;
        UserDataModel.KioskShotDataInfo sdi = null;
        int shotID_Count = uploadShotID.Count;
        int shotSDI_Count = uploadShotDataInfo.Count;
        if (shotID_Count <= 0 || shotSDI_Count <= 0)
        {
            Debug.LogError("---  cbUploadShotData() sid_count : " + shotID_Count + "  sdi_count : " + shotSDI_Count);
        }
        else
        {   // 결과값 얻어오기....
            shotId = uploadShotID[0];
            sdi = uploadShotDataInfo[0];

            // A mismatch is logged but the entries are still removed, so the queue keeps moving.
            if (shotId != sdi.shotId)
            {
                Debug.LogError("---  cbUploadShotData() shotID : " + shotId + "  sdi.shotId : " + sdi.shotId);
            }

            uploadShotID.RemoveAt(0);
            uploadShotDataInfo.RemoveAt(0);
        }

        if (uploadShotID.Count != 0 || uploadShotDataInfo.Count != 0)
        {   // 사라지지 않고 쌓이면 안됨.
            Debug.LogError("---  cbUploadShotData()  uploadShotID.Count : " + uploadShotID.Count + "  uploadShotDataInfo.Count : " + uploadShotDataInfo.Count);
        }

        if (!success)
        {
            if (null != sdi && string.Empty != shotId && shotId == sdi.shotId)
            {
                sdi.successData = false;

                Debug.LogError(failMessage + " : cbUploadShotData() : " + shotId);

                EventManager.Notify(EventEnum.EVENT_LOG_UNITY
                    , "Shot_Log"
                    , "cbUploadShotData() shot_id : " + shotId + " : " + failMessage );
            }
            else
            {
                Debug.LogError(failMessage + " : cbUploadShotData() shot id not find...");
                EventManager.Notify(EventEnum.EVENT_LOG_UNITY
                    , "Shot_Log"
                    , " cbUploadShotData() shot id not find... : " + failMessage);
            }
        }
    }

    /// <summary>
    /// A single instance, refilled by every CheckKioskShotState call.
    /// </summary>
    private VCHttp.KioskShotState reqKioskShotState = new VCHttp.KioskShotState();
    /// <summary>
    /// Parallel queues in send order; cbUploadShotData removes the head of both for each reply.
    /// </summary>
    private List<string> uploadShotID = new List<string>();
    private List<UserDataModel.KioskShotDataInfo> uploadShotDataInfo = new List<UserDataModel.KioskShotDataInfo>();

    /// <summary>
    /// Static and reused: each upload overwrites both members before serializing.
    /// </summary>
    private static VCHttp.ShotDataReportRequest shotDataReportRequest = new VCHttp.ShotDataReportRequest();
    /// <summary>
    /// Set from outside to let the next shot upload without waiting for motion info;
    /// ReadyReqShotInfo clears it after use.
    /// </summary>
    public static bool skipMotionInfo = false;
    /// <summary>
    /// When the pending shot was parked, used only to log how long it waited.
    /// </summary>
    private float prevTimeSDI = -999f;
    /// <summary>
    /// Camera values for the next upload, filled by ReadyReqMotionInfo and overwritten by
    /// ReadyReqShotInfo in the flush and skip paths.
    /// </summary>
    private int camFront = -9999;
    private int camBack = -9999;

    /// <summary>
    /// Values outside the expected ranges (0 to 1 for cameras, 0 to 100 for confidence) are logged
    /// but still sent. Confidence below 0.01 is raised to 0.01: 0 and -5 both become 0.01, while
    /// 150 is logged and sent as is. The shared reqKioskShotState is returned, never a new object.
    /// </summary>
    private VCHttp.KioskShotState CheckKioskShotState(int camFront, int camBack)
    {
        if (0 > camFront || camFront > 1)
        {
            Debug.LogWarning("WWWWW Error...  CheckKioskShotState() camFront... " + camFront);
        }

        if (0 > camBack || camBack > 1)
        {
            Debug.LogWarning("WWWWW Error...  CheckKioskShotState() camBack... " + camBack);
        }

        float confiend = HWSensor.confidenceTraj;
        if ( 0.0f > confiend || confiend > 100.0f)
        {
            Debug.LogError("WWWWW Error...  CheckKioskShotState() conficence... " + confiend);
        }

        if (confiend < 0.01f)   // 값이 0.0 이면 안 올라 감...
        {
            confiend = 0.01f;
        }

        //Client to Server
        // mac 주소대신 deviceID 넣어서 보내주기.
        reqKioskShotState.deviceId = UserDataModel.deviceID;
        reqKioskShotState.serialId = UserDataModel.deviceID + "_1";
        reqKioskShotState.camF = camFront.ToString();
        reqKioskShotState.camB = camBack.ToString();
        reqKioskShotState.confidenceValue = confiend;

        return reqKioskShotState;
    }

    /// <summary>
    /// Uploads one shot. Nothing is sent for guests, unverified terminals, course rounds with more
    /// than one player, or a null shot. A NaN face angle becomes 0. A club of 0 or less, or a total
    /// distance over 600, marks the shot failed and skips the upload. A valid shot is queued for
    /// cbUploadShotData and then posted.
    /// </summary>
    private void ReqShotDataReportRequest(UserDataModel.KioskShotDataInfo sdi, int camFront, int camBack)
    {
        if (UserDataModel.isGuestLogin)
        {   // 비로그인 상태. 서버로 보내 지 않음....
            Debug.Log("return... VCHttpShot::ReqShotDataReportRequest()");
            return;
        }

        if (UserDataModel.isVerified == false)
        {   // 인가되지 않은 단말. 올리지 않기로 함.
            Debug.Log("return... VCHttpShot::ReqShotDataReportRequest()");
            return;
        }

        if(UiModeSelect.MODE.Course == UiModeSelect.i.mode && RoundInfo.Instance.TheNumberOfPlayer > 1)
        {   // 총 게임인원 2명 이상일 때 업로드 하지 않음.
            return;
        }

        if (null == sdi)
        {
            Debug.LogError("### ReqShotDataReportRequest() if(null == sdi)...");
            return;
        }

        VCHttp.KioskShotState shotState = CheckKioskShotState(camFront, camBack);
        if (null == shotState)
        {
            Debug.LogError("### ReqShotDataReportRequest() if (null == shotState || null == UserDataModel.SDI)...");
            return;
        }

        // clubFaceAngle_X10 이 Nan 값이 들어가 있을 때 Json Parsing 오류 발생.
        // Nan 값이면 0 으로 대체...
        if (float.IsNaN(sdi.clubFaceAngle_X10))
        {
            sdi.clubFaceAngle_X10 = 0.0f;
        }

        sdi.successData = true;
        if (sdi.club <= 0)
        {
            sdi.successData = false;
            Debug.LogError("### ReqShotDataReportRequest() if (UserDataModel.SDI.club <= 0) club is  : " + sdi.club);
            EventManager.Notify(EventEnum.EVENT_LOG_UNITY
                , "VSE_Log"
                , sdi.shotId + " ReqShotDataReportRequest() if (UserDataModel.SDI.club <= 0) club is  : " + sdi.club);
        }

        if (sdi.totalDistance > 600.0f)
        {
            sdi.successData = false;
            Debug.LogError("### ReqShotDataReportRequest() if (UserDataModel.SDI.totalDistance > 600.0f)  : " + sdi.totalDistance);
            EventManager.Notify(EventEnum.EVENT_LOG_UNITY
                , "VSE_Log"
                , sdi.shotId + " ReqShotDataReportRequest() if (UserDataModel.SDI.totalDistance > 600.0f)  : " + sdi.totalDistance);
        }


        if (false == sdi.successData)
        {   // 비정상 데이터....
            return;
        }

        // This local i hides the static VCHttp.i for the rest of the method.
        UserDataModel.KioskShotDataInfo i = sdi;
        EventManager.Notify(EventEnum.EVENT_LOG_UNITY
            , "Shot_Log"
            , i.shotId 
            + " : Ball_S:" + i.ballSpeed_X10.ToString()
            + " L_A:" + i.incline_X10.ToString()
            + " S_A:" + i.azimuth_X10.ToString()
            + " B_S:" + i.backSpin.ToString()
            + " S_S:" + i.sideSpin.ToString()
            + " C_S:" + i.clubSpeed.ToString()
            + " confi:" + HWSensor.confidenceTraj.ToString()
            + " C_D:" + i.carryDistance.ToString()
            + " T_D:" + i.totalDistance.ToString()
            + " R_D:" + (i.totalDistance - i.carryDistance).ToString() );

        // Queued before sending so the callback always finds an entry to pair with.
        uploadShotID.Add(sdi.shotId);
        uploadShotDataInfo.Add(sdi);

        shotDataReportRequest.shotDataRequest = sdi;
        shotDataReportRequest.shotReportRequest = shotState;

        string jsonData = JsonConvert.SerializeObject(shotDataReportRequest);
        Debug.LogWarning("Json : " + jsonData);

        string addr = url + "/shot/dataReport";
        HTTPRequest req = new HTTPRequest(new Uri(addr), cbUploadShotData);

        SetHttpCommonInfo(req);
        req.RawData = System.Text.Encoding.UTF8.GetBytes(jsonData);
        req.Send();

        Debug.LogWarning("Alex Video Send TEST ReqShotDataReportRequest shotId = " + i.shotId);
        Debug.LogWarning("WWWWW HttpRequestUploadShotData() : " + jsonData);
    }

    /// <summary>
    /// Clears both ready flags and prevSDI around the send, so the next shot starts a fresh
    /// handshake. Uses whatever is in the camFront and camBack fields at that moment.
    /// </summary>
    private void ReqShotDataReportRequest(UserDataModel.KioskShotDataInfo sdi)
    {
        Debug.LogWarning("Alex Video Send TEST ReqShotDataReportRequest");
        if (null == sdi)
        {   // 해당 메서드는 샷 정보가 준비 되지 않을 경우 불리지 않음. 완벽한 경우에만 불리기로 약속이 됨...
            Debug.LogError("Error... private void ReqShotDataReportRequest().. sdi is null....");
        }
            
        bReadyShotData = false;
        bReadyMotionInfo = false;
        ReqShotDataReportRequest(sdi, camFront, camBack);
        prevSDI = null;
    }

    private UserDataModel.KioskShotDataInfo prevSDI;
    private bool bReadyShotData;
    private bool bReadyMotionInfo;
    /// <summary>
    /// Marks the shot data as ready. A shot still parked from before is first flushed with -9999
    /// camera values. If motion info is already in, or skipMotionInfo is set (cameras -3), the shot
    /// is sent now. NoDelay camera mode also sends now, with the current camera fields; any other
    /// mode parks the shot in prevSDI until ReadyReqMotionInfo.
    /// </summary>
    public void ReadyReqShotInfo()
    {
        Debug.LogWarning("Alex Video Send TEST ReadyReqShotInfo");
        if (null != prevSDI )
        {
            Debug.LogWarning("Alex Video Send TEST null != prevSDI");
            Debug.LogError("Warning... ReadyReqShotInfo().. if (null != prevSDI).. delay time : " + (Time.realtimeSinceStartup - prevTimeSDI));
            camFront = -9999;
            camBack = -9999;
            ReqShotDataReportRequest(prevSDI);
        }

        bReadyShotData = true;
        if( bReadyMotionInfo )
        {
            Debug.LogWarning("Alex Video Send TEST bReadyMotionInfo");
            ReqShotDataReportRequest(UserDataModel.SDI);
        }
        else if(skipMotionInfo)
        {
            Debug.LogWarning("Alex Video Send TEST skipMotionInfo");
            skipMotionInfo = false;
            camFront = -3;
            camBack = -3;
            ReqShotDataReportRequest(UserDataModel.SDI);
        }
        else
        {
            Debug.LogWarning("Alex Video Send TEST prevSDI");
            if (Define.CAMERA_MODE.NoDelay == VSE_Setting.i.GetCameraMode())
            {
                ReqShotDataReportRequest(UserDataModel.SDI);
            }
            else
            {
                prevSDI = UserDataModel.SDI;
                prevTimeSDI = Time.realtimeSinceStartup;
            }
        }
    }

    /// <summary>
    /// Stores the camera values and marks motion info as ready. If the shot data is already
    /// waiting, UserDataModel.SDI is sent now. Example: shot data first (parked), then
    /// ReadyReqMotionInfo(1, 0) sends it with cameras 1 and 0 and clears both flags.
    /// </summary>
    public void ReadyReqMotionInfo(int _camFront, int _camBack)
    {
        Debug.Log("###  ReadyReqMotionInfo() front : " + _camFront + " back :" + _camBack);
        camFront = _camFront;
        camBack = _camBack;
        bReadyMotionInfo = true;
        if (bReadyShotData)
        {
            ReqShotDataReportRequest(UserDataModel.SDI);
        }
    }

    /// <summary>
    /// Only logs the outcome; nothing is retried or cleared.
    /// </summary>
    public void ResCourseEndData(HTTPRequest req, HTTPResponse resp)
    {
        if (HTTPRequestStates.Finished == req.State && null != resp && resp.IsSuccess)
        {
            Debug.LogWarning("------------ Course End Data Upload Success....");
        }
        else
        {
            Debug.LogError("EEEEEEEEEEEE Course End Data Upload Fail....");
        }

        this.ResponseCommon(req, resp);
    }

    /// <summary>
    /// Uses the same guest and verification gates as shot uploads, but with no player-count check.
    /// UserDataModel.courseData is serialized as it stands.
    /// </summary>
    public void ReqCourseEndData()
    {
        if (UserDataModel.isGuestLogin)
        {   // 비로그인 상태. 서버로 보내 지 않음....
            Debug.Log("return... VCHttpShot::ReqCourseEndData()");
            return;
        }

        if (UserDataModel.isVerified == false)
        {   // 인가되지 않은 단말. 올리지 않기로 함.
            Debug.Log("return... VCHttpShot::ReqCourseEndData()");
            return;
        }

        string jsonData = JsonConvert.SerializeObject(UserDataModel.courseData);
        string addr = url + "/shot/course/data";

        HTTPRequest req = new HTTPRequest(new Uri(addr), ResCourseEndData);
        SetHttpCommonInfo(req);

        req.RawData = System.Text.Encoding.UTF8.GetBytes(jsonData);
        req.Send();

        Debug.LogWarning("WWWWW ReqCourseEndData() : " + jsonData);
    }

    // End_Kiosk_Shot_Data.......VCHttp

        public enum eKisokErrorCode
    {
        /// <summary>
        /// ReqKioskErrorCode sends these member names as text, so renaming one changes what the
        /// server receives.
        /// </summary>
        N001    // Network...Call VCS
        , C001  // Code. Authorization Fail...
        , R001  // Retry.....
    }

    /// <summary>
    /// Set once in Awake to the log folder plus the start-up date prefix; the background coroutine
    /// appends its file name to it.
    /// </summary>
    string filePath = "";
}
