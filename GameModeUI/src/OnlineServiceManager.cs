/*
 * Turns shot data reported by the game into session and shot records sent through APIService.
 * OnShotDataAvailable copies each shot value into the shared GameInfo.CurrSession; CreateSession
 * stamps course and mode on that same object and sends it. OnSessionCreated then calls CreateShot,
 * which builds a ShotModel from CurrSession and sends it. Because CreateShot reads only
 * CurrSession, OnShotDataAvailable has to run before it, or the shot carries whatever values were
 * stored last.
 */
using BestHTTP;
using BTM.NET;
using TAssetBundle;
using UnityEngine;

public class OnlineServiceManager : MonoBehaviour
{
    delegate void dlgCreateSession();
    delegate void dlgSendShotData();

    private static OnlineServiceManager _instance = null;

    /// <summary>
    /// Lazily resolves the instance: it reuses a GameObject named OnlineServiceMgr or creates one,
    /// then takes its OnlineServiceManager component or adds one.
    /// </summary>
    public static OnlineServiceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = GameObject.Find("OnlineServiceMgr");
                if (go == null)
                {
                    go = new GameObject("OnlineServiceMgr");
                }
                _instance = go.GetComponent<OnlineServiceManager>();
                if (_instance == null)
                {
                    _instance = go.AddComponent<OnlineServiceManager>();
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// Only stores values; nothing is sent here. BallSpeed and the angle and spin parameters arrive
    /// as integers.
    /// </summary>
    public void OnShotDataAvailable(string ccIndex, int currentHole, int gameMode,
          int BallType, int ResultType, int end_attribute, float shot_distance, float carry,
          int clubNo, int Par, float EndPos_x, float EndPos_y, float EndPos_z,
          int BallSpeed, int LaunchAngle, int BallSideAngle, int BackSpin, int SideSpin,
          bool Mulligan_Yn, bool isPutting, int hitCount)
    {
        GameInfo.CurrSession.CourseId = ccIndex;
        GameInfo.CurrSession.CurrentHole = currentHole;
        GameInfo.CurrSession.GameMode = gameMode;

        //shot data
        GameInfo.CurrSession.BallType = BallType;
        GameInfo.CurrSession.Shot_result = ResultType;
        GameInfo.CurrSession.end_attribute = end_attribute;
        GameInfo.CurrSession.shot_distance = shot_distance;
        GameInfo.CurrSession.carry = carry;

        GameInfo.CurrSession.clubNo = clubNo;
        GameInfo.CurrSession.ParCount = Par;
        GameInfo.CurrSession.EndPos_x = EndPos_x;
        GameInfo.CurrSession.EndPos_y = EndPos_y;
        GameInfo.CurrSession.EndPos_z = EndPos_z;

        GameInfo.CurrSession.BallSpeed = BallSpeed;
        GameInfo.CurrSession.LaunchAngle = LaunchAngle;
        GameInfo.CurrSession.SideAngle = BallSideAngle;
        GameInfo.CurrSession.BackSpin = BackSpin;
        GameInfo.CurrSession.SideSpin = SideSpin;

        GameInfo.CurrSession.Mulligan_Yn = Mulligan_Yn;
        GameInfo.CurrSession.Putting_YN = isPutting;
        GameInfo.CurrSession.hitCount = hitCount;
    }
    public void CreateSession(string ccIdx, int gameMode)
    {
            GameInfo.CurrSession.CourseId = ccIdx;
            GameInfo.CurrSession.GameMode = gameMode;

        // The whole shared session object is submitted, including any shot fields already copied
        // into it.
        APIService.Instance.SessionRecord(GameInfo.CurrSession);
    }
    public void OnSessionCreated()
    {
        CreateShot();
    }


    public void CreateShot()
    {
        var newShot = new ShotModel();
        newShot.SessionId = GameInfo.CurrSession.SessionId;
        newShot.GameMode = GameInfo.CurrSession.GameMode;
        newShot.PlayerId = GameInfo.CurrSession.strPlayerId;
        newShot.CourseId = GameInfo.CurrSession.CourseId;
        // Handedness is fixed to right-handed, and Point and Offline are set to zero rather than
        // taken from the session.
        newShot.IsRightHand = true;
        newShot.ClubId = GameInfo.CurrSession.clubNo;
        newShot.HoleId = GameInfo.CurrSession.CurrentHole;

        newShot.Par = GameInfo.CurrSession.ParCount;
        newShot.EndX = GameInfo.CurrSession.EndPos_x;
        newShot.EndY = GameInfo.CurrSession.EndPos_y;
        newShot.EndZ = GameInfo.CurrSession.EndPos_z;
        newShot.field_type = GameInfo.FindFieldType(GameInfo.CurrSession.end_attribute);
        newShot.IsPutting = GameInfo.CurrSession.Putting_YN;
        newShot.IsMulligan = GameInfo.CurrSession.Mulligan_Yn;
        newShot.Hitcount = GameInfo.CurrSession.hitCount;

        newShot.Point = 0;
        newShot.BallSpeed = GameInfo.CurrSession.BallSpeed;     
        // Club speed is estimated from ball speed, e.g. a ball speed of 100 gives 85.
        newShot.ClubSpeed = newShot.BallSpeed * 0.85f;
        newShot.LaunchDeg = GameInfo.CurrSession.LaunchAngle;
        newShot.SideDeg = GameInfo.CurrSession.SideAngle;
        newShot.BackSpin = GameInfo.CurrSession.BackSpin;
        newShot.SideSpin = GameInfo.CurrSession.SideSpin;
        newShot.Offline = 0;
        newShot.Carry = GameInfo.CurrSession.carry;
        // Roll is the remainder of the total distance after carry, e.g. 200 total and 180 carry
        // give 20.
        newShot.Roll = GameInfo.CurrSession.shot_distance - newShot.Carry;
        newShot.Total = GameInfo.CurrSession.shot_distance;
        newShot.ImageLink = Application.streamingAssetsPath + "/Golf.png";

        APIService.Instance.ShotRecord(newShot);
    }
}
