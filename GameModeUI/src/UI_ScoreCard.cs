/*
 * Abstract base for score card UIs; a static setter stores a score-comparing callback for
 * subclasses, beside a static game-exit callback.
 */
using UnityEngine;
using System;
using BRAVATIA.Event;


public abstract class UI_ScoreCard : IGUI
{
    /// <summary>
    /// 홀 스코어 체크용으로 변경됨
    /// </summary>
    /// <param name="callback"></param>
    public static void SetCheckBestScore(Func<int, int, int> callback)
    {
        callbackGetBetterScore = callback;
    }

   

    protected static Action gameExitCallback;
    protected static Func<int, int, int> callbackGetBetterScore;
}
