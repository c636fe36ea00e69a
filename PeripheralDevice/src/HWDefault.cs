/*
 * Turns a sensor's shot values into a ball trajectory and a ball launch. OnShotDataAvailable asks
 * the shared SC4BTM instance for a path and copies its points into the inherited TrajPoints list
 * until the ball lands. It then derives the launch direction, notifies a ShotData event and calls
 * Ball.Instance.Shot. The lifecycle overrides log, and they start or stop the sensor sleep timer,
 * partly from MEC coroutines that first switch to an external thread.
 */
using BTM.NET;
using MEC;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class HWDefault : HWSensor
{

    public static HWDefault i;

    private const int numPointsToRequest = 2010;
    /// <summary>
    /// Millisecond Unix time of the latest shot, sent with ShotData and GoodShotClubInfo; it stays
    /// -999 until a shot fires.
    /// </summary>
    long shotUnixTime = -999;

    /// <summary>
    /// Carry of the latest non-putting shot, zero when SC4BTM reports none; putts leave it
    /// unchanged.
    /// </summary>
    double dLastCarryDistanceBTM;
    SC4BTM vct = SC4BTM.Instance();

    public static Vector3 BallInitDir = Vector3.zero;

    protected override void Init()
    {
        UnityEngine.Debug.Log("########## HWDefault::Init()...");
    }

    protected override void Run()
    {
        UnityEngine.Debug.Log("########## HWDefault::Run()... : " + DateTime.Now.ToString(" HH: mm: ss"));
        BeginSensorSleepTimer();
    }

    public override void RunThread()
    {
        Timing.RunCoroutine(coRunThread());
    }

    protected override void Stop()
    {
        UnityEngine.Debug.Log("########## HWDefault::Stop()...");
    }

    protected override void Quit()
    {
        UnityEngine.Debug.Log("########## HWDefault::Quit()..." + DateTime.Now.ToString(" HH: mm: ss"));
        EndSensorSleepTimer();
    }

    public override void QuitThread()
    {
        Timing.RunCoroutine(coQuitThread());
    }

    /// <summary>
    /// Switches to an external thread and yields 200 times, so the sleep timer starts only after
    /// that delay.
    /// </summary>
    private IEnumerator<float> coRunThread()
    {
        yield return MEC.Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);

        for (int i = 0; i < 200; i++)
        {
            yield return float.NegativeInfinity;
        }

        yield return 0.0f;


        BeginSensorSleepTimer();
    }

    /// <summary>
    /// The sleep timer stops at once, before any yield; the yields that follow do no further work.
    /// </summary>
    private IEnumerator<float> coQuitThread()
    {
        EndSensorSleepTimer();

        yield return MEC.Threading.SwitchToExternalThread(System.Threading.ThreadPriority.Normal);

        for (int i = 0; i < 200; i++)
        {
            yield return float.NegativeInfinity;
        }

        yield return 0.0f;

    }

    void OnDestroy()
    {
        UnityEngine.Debug.Log("########## HWDefault::OnDestroy()...");
    }

    protected override void SetClubToSensor(Define.ClubTypeZentetix clubType, bool bForce = false)
    {
        UnityEngine.Debug.Log("########## HWDefault::SetClubToSensor()... : " + DateTime.Now.ToString(" HH: mm: ss"));
    }

    public float GetCarryDistance()
    {
        return (float)dLastCarryDistanceBTM;
    }

    /// <summary>
    /// Every call resets the sleep timer first. It returns false without a shot while the ball
    /// still has speed, and true otherwise, even when IsMoving skips the launch.
    /// </summary>
    public override bool OnShotDataAvailable(int clubId, double dballSpeed, double dlaunchAngle, double launchDirection, double backSpin, double sideSpin,
    double temperature, double airPressure, double deviceCarry, double deviceApex, double sideFactor = 1.0, bool spinAdjustment = false, double spinRate = 0.0)
    {
        OutputDebug.Log("[LOG] Sensor : " + DateTime.Now.Millisecond.ToString());
        string str = "";
        float fMaxHeight = 0.0f;
        HWSensor.ResetSensorSleepTimer();

        if (Ball.Instance.GetBallSpeed() > 0.0f)
        {
            return false;
        }

        if (!Ball.IsPuttingMode())
        {
            float ballSpeed = (float)dballSpeed;
            float launchAngle = (float)dlaunchAngle;


            dLastCarryDistanceBTM = vct.GetTrajectory(clubId, ballSpeed, launchAngle, launchDirection, backSpin, sideSpin, temperature, airPressure, deviceCarry, deviceApex, sideFactor, true, spinRate);
            trajCount = vct.trajN;

            // Copies points until landing. The first point after index 3 at or below ground is
            // kept and ends the copy; a later point with z exactly zero ends it without being
            // kept. fMaxHeight only feeds the log line.
            TrajPoints.Clear();
            {
                float fPosX, fPosY, fPosZ;

                for (int i = 0; i < trajCount; i++)
                {

                    fPosX = (float)vct.trajX[i];
                    fPosY = (float)vct.trajY[i];
                    fPosZ = (float)vct.trajZ[i];

                    if (fPosY > fMaxHeight)
                        fMaxHeight = fPosY;

                    Vector3 v = new Vector3(fPosX, fPosY, fPosZ);

                    if (i > 3 && fPosY <= 0.0f) { TrajPoints.Add(v); break; }
                    if (i != 0 && fPosZ == 0.0f) break;

                    TrajPoints.Add(v);

                    str += v.ToString() + " ";
                }

            }

            trajCount = TrajPoints.Count;
            // With positive carry, SC4BTM's spins replace the given ones for the launch and event
            // below. Otherwise the direction falls back to forward and the carry is reset to zero.
            if (dLastCarryDistanceBTM > 0.0)
            {
                BallInitDir = GetTrajectoryPoint(1) - GetTrajectoryPoint(0);
                backSpin = (float)vct.GetBackSpin();
                sideSpin = (float)vct.GetSideSpin();

                vct.GetState();

            }
            else
            {
                BallInitDir = Vector3.forward;
                dLastCarryDistanceBTM = 0.0f;
            }
        }
        else
        {
            BallInitDir = Vector3.forward;
            // Putts turn world forward about the up axis by launchDirection degrees.
            BallInitDir = Quaternion.AngleAxis((float)launchDirection, Vector3.up) * BallInitDir;
        }

        UnityEngine.Debug.LogWarning("########## Max H : " + fMaxHeight.ToString());

            if (false == Ball.Instance.IsMoving())
            {
                Vector3 vInitialDir = Vector3.zero;

                if (Ball.IsPuttingMode())
                {
                    vInitialDir = BallInitDir;
                }
                else if (dLastCarryDistanceBTM > 0.0)
                {
                    vInitialDir = TrajPoints[1] - TrajPoints[0];
                }
                else
                {
                    vInitialDir = Vector3.forward;
                }

                Vector3 initialDir = new Vector3(vInitialDir.x, vInitialDir.y, vInitialDir.z);

                if (Ball.IsPuttingMode())
                {
                    initialDir.y = 0;
                }

                // Only the direction is kept, rescaled to the ball speed; putts have y zeroed
                // first so the ball stays level. Back spin enters negated as the x angular
                // velocity, and the event truncates both spins to int.
                initialDir = initialDir.normalized * (float)dballSpeed;

                Vector3 ballAngluarVel = new Vector3(-(float)backSpin, (float)sideSpin, 0.0f);

                shotUnixTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.ShotData, shotUnixTime, (float)dballSpeed, (float)dlaunchAngle, (float)launchDirection, (int)backSpin, (int)sideSpin);
                Ball.Instance.Shot(shotUnixTime, initialDir, ballAngluarVel
                    , (float)dballSpeed, (float)dlaunchAngle, (float)launchDirection, (float)backSpin, (float)sideSpin, 0);

            }

        return true;
    }

    void InvokeShotClubInfo()
    {
        BRAVATIA.Event.EventManager.Notify(BRAVATIA.Event.EventEnum.GoodShotClubInfo, new object[]
        {
            shotUnixTime,99f,99f,false,0f

        });

    }

    /// <summary>
    /// Samples a Bézier curve through repeated linear interpolation of all input points. t stops
    /// one step short of 1, so the last input point is never returned. Example: 3 points at
    /// smoothness 2 give 5 samples at t = 0, 0.2 … 0.8. Mathf.Max makes an empty input return an
    /// empty array.
    /// </summary>
    Vector3[] GetInverseLerpPath(Vector3[] arrayToCurve, float smoothness)
    {
        int curvedLength = 0;
        int pointsCnt = 0;
        if (smoothness < 1.0f)
            smoothness = 1.0f;

        curvedLength = arrayToCurve.Length;
        pointsCnt = curvedLength * Mathf.RoundToInt(smoothness) - 1;

        pointsCnt = Mathf.Max(pointsCnt, 0);

        List<Vector3> allPoints = new List<Vector3>(pointsCnt);
        List<Vector3> points;
        float t = 0.0f;

        for (int pointInTimeOnCurve = 0; pointInTimeOnCurve < pointsCnt; pointInTimeOnCurve++)
        {
            t = Mathf.InverseLerp(0f, (float)(pointsCnt), (float)(pointInTimeOnCurve));
            points = new List<Vector3>(arrayToCurve);

            for (int j = curvedLength - 1; j > 0; j--)
            {
                for (int i = 0; i < j; i++)
                {
                    points[i] = (1 - t) * points[i] + t * points[i + 1];
                }
            }

            allPoints.Add(points[0]);
        }

        return (allPoints.ToArray());
    }

    /// <summary>
    /// The bound is the fixed numPointsToRequest, not the inherited list's count.
    /// </summary>
    public override Vector3 GetTrajectoryPoint(int idx)
    {
        if (idx > numPointsToRequest - 1)
        {
            return new Vector3(0f, 0f, 0f);
        }

        return new Vector3(TrajPoints[idx].x, TrajPoints[idx].y, TrajPoints[idx].z);
    }
}
