/*
 * Drives a separate swing-analysis window by posting window messages to it.
 * ActivateSwingMotionPlayer looks the window up by caption and caches its handle, and the other
 * methods each post one message, skipping the post while that handle is zero. GetReady4Replay and
 * ReplaySwingMotion share bIsNewSwingMotion, so one ready call permits at most one replay message.
 * PostMessage queues the message without waiting for the other process.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class SwingMotionPlayer : MonoBehaviour
{
	public const int WM_USER_1 = 0x0501;//GetReady to Replay
	public const int WM_USER_2 = 0x0502;//ReplayPlay
    public const int WM_USER_3 = 0x0503;//Pops up Analyzer
    public const int WM_USER_4 = 0x0504;//Quit Analyzer
    public const int WM_USER_5 = 0x0508;
    public const int WM_USER_6 = 0x0509;
    public const int WM_USER_7 = 0x0510;
    /// <summary>
    /// Set by GetReady4Replay and cleared by ReplaySwingMotion.
    /// </summary>
    private static bool bIsNewSwingMotion = false;
    public static bool bSwingPlayerOn = false;
    private static IntPtr mswindow;
    [DllImport("user32.dll")]
    private static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
    [DllImport("user32.dll")]
    private static extern IntPtr FindWindow(string lp1, string lp2);
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern void OutputDebugString(string message);

    public static void ActivateSwingMotionPlayer()
    {
        string caption = "SwingAnalysis";
        // FindWindow matches by caption alone, because the class name is null. It returns zero
        // when no window has that title, and the result is cached, so a window opened later needs
        // another call.
        mswindow = FindWindow(null, caption);
    }
    public static void GetReady4Replay()
    {
        if(true == bSwingPlayerOn)
        {
            if(Ball.IsPuttingMode())
                return;
            if(!Ball.IsEnableShot())
                return;
            // The flag is set before the handle check, so it is set even when no window exists.
            bIsNewSwingMotion = true;
            OutputDebugString(" Get Ready movie called");
            if(false == mswindow.Equals(System.IntPtr.Zero))
            {
                PostMessage(mswindow, WM_USER_1, 0, 0);
            }
        }
    }
	public static void ReplaySwingMotion()
	{
        if (true == bSwingPlayerOn)
        {
            if (Ball.IsPuttingMode())
                return;
            if (bIsNewSwingMotion)
            {
                // The flag is cleared before the handle check, so the pending ready is used up
                // even if nothing is posted.
                bIsNewSwingMotion = false;
                OutputDebugString(" ReplaySwingMotion called");
                if (false == mswindow.Equals(System.IntPtr.Zero))
                {
                    PostMessage(mswindow, WM_USER_2, 0, 0);
                    // Shots are disabled only when the replay message was actually posted.
                    Ball.SetEnableShot(false);
                }
            }
        }
    }
    public static void ShowAnalyzer()
    {
        if (true == bSwingPlayerOn)
        {
            if (false == mswindow.Equals(System.IntPtr.Zero))
            {
                PostMessage(mswindow, WM_USER_3, 0, 0);
            }
            else
            {
                OutputDebugString("No analyzer");
            }
        }
    }
    public static void QuitSwingMotion()
    {
        // Unlike the other posts, this one does not depend on bSwingPlayerOn.
        if (false == mswindow.Equals(System.IntPtr.Zero))
        {
            PostMessage(mswindow, WM_USER_4, 0, 0);
        }
    }
}
