/*
 * Numbers the events that parts of the program can raise or handle. They cover sensor errors, ball
 * and shot data, replays, club changes, scene loading, unit and putting settings, video saves and
 * uploads, login, logging and UI popups. Alongside them is a callback shape that takes any number
 * of untyped arguments.
 */
namespace BRAVATIA.Event
{
    /// <summary>
    /// Values run from 0 to 46 without gaps, and each name is pinned to its integer explicitly.
    /// </summary>
    public enum EventEnum
    {
        Error_SensorApi = 0,
        CreateBall = 1,
        ReadyBall = 2,
        GoodShot = 3,
        ShotData = 4,
        GoodShotClubInfo = 5,
        PlaySensorShotImage = 6,
        ReadyReplay = 7,
        ClubChange = 8,
        ClubChangeCourseGame = 9,
        FirstBound = 10,
        EndBallMove = 11,
        PopupLogOutOk = 12,
        BeginLogOut = 13,
        BeginLoadingScene = 14,
        EndLoadingSceneStroke = 15,
        MeterYardChange = 16,
        SpeedUnityChange = 17,
        ChangePuttingTargetLength = 18,
        ChangePuttingGreenSpeed = 19,
        ChangeGreenAttackLength = 20,
        ScreenLog = 21,
        CompleteVideoFileSaveFront = 22,
        CompleteVideoFileSaveBack = 23,
        VideoFileUploadSuccess = 24,
        VideoFileUploadFail = 25,
        QRCodeLoginSuccess = 26,
        UpdateRemainTime = 27,
        ReLoadVCLiveCamera = 28,
        VSE_SettingDataChange = 29,
        ChangeSecretMode = 30,
        FileLogo = 31,
        FileLogoReo = 32,
        RefreshToken = 33,
        BeginSensorSleep = 34,
        OnEnable_UiProjectIntro = 35,
        OnDisable_UiProjectIntro = 36,
        MakeBallLine_DR = 37,
        AutoTeeUp_TeeHeight = 38,
        EVENT_LOG_UNITY = 39, // a line for a log file: (file name, text)
        eOpenPopup_ExitGame = 40,
        UILabelSpinInfoBasicCheck = 41,
        SHOW_PUTTING_BUTTON = 42,
        RESOLUTION_FULL = 43,
        REFRESH_HAND_STATE = 44,
        OnModifyBatFiles = 45,
        ExitHomePopup = 46,
    }

    /// <summary>
    /// Handlers receive each payload as an object array and must cast each element themselves. A
    /// call made with no arguments passes an empty array.
    /// </summary>
    public delegate void ObjectCallback(params object[] data);
}
