/*
 * Holds one shot's data in serializable form: a date string, a club type, speed, launch, spin and
 * distance values, and a shot type number. Instances are filled by one of three Init overloads,
 * which give cleared defaults, every field passed directly, or values copied from a device record.
 * The device overload also derives the smash factor and stamps the current local time. That date
 * string uses the fixed MM/dd/yyyy HH:mm:ss pattern in the invariant culture, so it can be parsed
 * back with the same pattern.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public class SC4ProShotData
{
    public string strShotDate;
    public int nClubType;
    public float fClubSpeed;
    public float fBallSpeed;
    public float fSmashFactor;
    public float fLaunchAngle;
    public float fLaunchDirection;
    public float fTotalSpin;
    public float fBackSpin;
    public float fSideSpin;
    public float fClubPath;
    public float fTotalDistance;
    public float fDeviceCarry;
    public float fDeviceApex;
    public int nShotype;
    /// <summary>
    /// Resets every field: the date to empty, the club type to -1, and all numbers, including the
    /// shot type, to 0.
    /// </summary>
    public void Init()
    {
        this.strShotDate = string.Empty;
        this.nClubType = -1;
        this.fClubSpeed = 0;
        this.fBallSpeed = 0;
        this.fSmashFactor = 0;
        this.fLaunchAngle = 0;
        this.fLaunchDirection = 0;
        this.fTotalSpin = 0;
        this.fTotalDistance = 0;
        this.fBackSpin = 0;
        this.fSideSpin = 0;
        this.fClubPath = 0;
        this.fDeviceCarry = 0;
        this.fDeviceApex = 0;
        this.nShotype = 0;
    }

    /// <summary>
    /// Copies each argument into the field of the same name without checks, so the date string is
    /// stored exactly as given.
    /// </summary>
    public void Init(string _strShotDate, int _nClubType, float _fClubSpeed, float _fBallSpeed, float _fSmashFactor, float _fLaunchAngle, float _fLaunchDirection, float _fTotalSpin, float _fBackSpin, float _fSideSpin, float _fClubPath, float _fTotalDistance, float _fDeviceCarry, float _fDeviceApex, int _nShotype)
    {
        this.strShotDate = _strShotDate;
        this.nClubType = _nClubType;
        this.fClubSpeed = _fClubSpeed;
        this.fBallSpeed = _fBallSpeed;
        this.fSmashFactor = _fSmashFactor;
        this.fLaunchAngle = _fLaunchAngle;
        this.fLaunchDirection = _fLaunchDirection;
        this.fTotalSpin = _fTotalSpin;
        this.fBackSpin = _fBackSpin;
        this.fSideSpin = _fSideSpin;
        this.fClubPath = _fClubPath;
        this.fTotalDistance = _fTotalDistance;
        this.fDeviceCarry = _fDeviceCarry;
        this.fDeviceApex = _fDeviceApex;
        this.nShotype = _nShotype;
    }

    /// <summary>
    /// Unlike the other overloads, this one takes the date from the clock rather than from the
    /// input, so two records made within the same second get the same date string.
    /// </summary>
    public void Init(SC4ProShotInfo data, int _nShotype)
    {
        nShotype = _nShotype;
        nClubType = (int)data.club;
        fClubSpeed = data.clubSpeed;
        fBallSpeed = data.ballSpeed;
        // When the club speed is 0, the smash factor stays 0, the same as the cleared value.
        // For example, 150 / 100 gives 1.5.
        fSmashFactor = fClubSpeed != 0 ? fBallSpeed / fClubSpeed : 0;
        fLaunchAngle = data.launchAngle;
        fLaunchDirection = data.launchDirection;
        fTotalSpin = data.totalSpin;
        // The explicit cast is needed because backSpin is not already a float.
        fBackSpin = (float)data.backSpin;
        fSideSpin = data.sideSpin;
        fClubPath = data.clubPath;
        fTotalDistance = data.total;
        fDeviceCarry = data.carry;
        fDeviceApex = data.apex;

        strShotDate = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        // Logs every field once per call, after all of them are filled.
        Debug.Log("SAM SC4ProShotData shot data "
            + "strShotDate = " + strShotDate + " "
            + "nShotype = " + nShotype + " "
            + "nClubType = " + nClubType + " "
            + "fClubSpeed = " + fClubSpeed + " "
            + "fBallSpeed = " + fBallSpeed + " "
            + "fSmashFactor = " + fSmashFactor + " "
            + "fLaunchAngle = " + fLaunchAngle + " "
            + "fLaunchDirection = " + fLaunchDirection + " "
            + "fTotalSpin = " + fTotalSpin + " "
            + "fBackSpin = " + fBackSpin + " "
            + "fSideSpin = " + fSideSpin + " "
            + "fClubPath = " + fClubPath + " "
            + "fTotalDistance = " + fTotalDistance + " "
            + "fDeviceCarry = " + fDeviceCarry + " "
            + "fDeviceApex = " + fDeviceApex);
    }

}
