using System;
using BRAVATIA.Event;

/// <summary>
/// Records each game's start and end in the game log file (through LogText, which writes
/// VSE_Log/yyyy_MM_dd_GameLog.txt).
/// </summary>
public class LogManager : Singleton<LogManager>
{
    private const string logName = "GameLog";

    private DateTime startTime = DateTime.Now;

    public void StartGame()
    {
        startTime = DateTime.Now;
        EventManager.Notify(EventEnum.FileLogo, logName, "StartGame");
    }

    /// <summary>
    /// bPlayAllRound tells that every hole of the round was played.
    /// </summary>
    public void ExitGame(bool bPlayAllRound)
    {
        TimeSpan playTime = DateTime.Now - startTime;
        EventManager.Notify(EventEnum.FileLogo, logName, "ExitGame playAllRound : " + bPlayAllRound + " playTime : " + playTime.ToString(@"hh\:mm\:ss"));
    }
}
