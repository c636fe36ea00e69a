/*
 * Tests four helpers inside a running engine, each built by a GameHost without a server, with
 * frames advanced by hand through StandIn. The log test and the mark test point StandIn.DataPath
 * at a temporary root, so the code reads and writes beside root/Program_Data, and both restore the
 * path and delete the root in finally blocks. The swing-analysis test reads posted window messages
 * back through the native Posted helper and must run its calls in order, because each assertion
 * checks only the latest message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using BRAVATIA.Event;
using UnityEngine;
using Xunit;

// Part 004's helpers in a running engine: the file log, the countdown, the distance mark and the
// swing-analysis window messages.
[Collection("Engine")]
public class GameHelperTests
{
    // For work that runs on a worker thread, outside the frames.
    // The log's writer works on a worker thread between frames, so frames run until it is done.
    private static bool Eventually(Func<bool> condition)
    {
        return StandIn.RunUntil(condition, 5);
    }

    [Fact]
    public void FileLogoLinesGoToTodaysFileAndFilesThreeDaysOldArePruned()
    {
        string root = Path.Combine(Path.GetTempPath(), "log_" + Guid.NewGuid().ToString("N"));
        string logs = Path.Combine(root, "VSE_Log");
        Directory.CreateDirectory(logs);
        string old = Path.Combine(logs, "old.txt"), recent = Path.Combine(logs, "recent.txt");
        File.WriteAllText(old, "");
        // Old is three days and one minute old and recent is one minute short of three days, so
        // they sit on either side of the pruning cutoff.
        File.SetLastWriteTime(old, DateTime.Now.AddDays(-3).AddMinutes(-1));
        File.WriteAllText(recent, "");
        File.SetLastWriteTime(recent, DateTime.Now.AddDays(-3).AddMinutes(1));
        // Program_Data is only a base: the log folder is expected at root/VSE_Log, next to it.
        StandIn.DataPath = root + "/Program_Data";
        try
        {
            using (new GameHost(withServer: false))
            {
                new GameObject("LogText").AddComponent<LogText>();
                StandIn.Frame();
                EventManager.Notify(EventEnum.FileLogo, "Shot", "ball speed 70");
                // The file name is today's date followed by the category passed to Notify, here
                // "Shot".
                string today = Path.Combine(logs, DateTime.Now.ToString("yyyy_MM_dd_") + "Shot.txt");
                Assert.True(Eventually(() => File.Exists(today) && File.ReadAllText(today).EndsWith(" : Shot : ball speed 70" + Environment.NewLine)));

                // Pruning runs 2 s after the log starts.
                StandIn.RunFrames(110);
                Assert.True(File.Exists(old));
                // The 2 s mark falls between the 110 frames above and these 11, so the old file
                // must survive the first run and be gone after the second.
                StandIn.RunFrames(11);
                Assert.True(Eventually(() => !File.Exists(old)));
                Assert.True(File.Exists(recent) && File.Exists(today));
            }
        }
        finally
        {
            StandIn.DataPath = null;
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void CountdownCallsBackEachSecondAndOnceAtTheEnd()
    {
        using (new GameHost(withServer: false))
        {
            var timer = new GameObject("Timer").AddComponent<TimeManager>();
            var seconds = new List<int>();
            int ends = 0;
            timer.SetCheckTimeCallback(seconds.Add);
            timer.StartTime(3, () => ends++);
            Assert.True(StandIn.RunUntil(() => ends > 0, 300));
            // A 3 s countdown reports the seconds left after each tick, 2, 1 and then 0.
            Assert.Equal(new[] { 2, 1, 0 }, seconds);
            // The host's reset starts the clock fresh, so the end may come at most 0.05 s after
            // the third second.
            Assert.InRange(Time.realtimeSinceStartup, 3f, 3.05f);
            // Sixty more frames show that the end callback does not fire a second time.
            StandIn.RunFrames(60);
            Assert.Equal(1, ends);

            // No time, no countdown.
            timer.StartTime(0, () => ends++);
            StandIn.RunFrames(60);
            Assert.Equal(1, ends);
        }
    }

    [Fact]
    public void MarkStandsOnTheGroundTowardTheHoleInTheSettingsUnit()
    {
        string root = Path.Combine(Path.GetTempPath(), "mark_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root + "/XML");
        File.WriteAllText(root + "/XML/EnvironInfo.xml", "<EnvironInfo><Distance>1</Distance></EnvironInfo>");
        try
        {
            using (new GameHost(withServer: false))
            {
                var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
                // The box spans -150 to 150 in x and z, and its top face is at y = 0.
                ground.AddComponent<BoxCollider>().size = new Vector3(300, 1, 300);
                ground.transform.position = new Vector3(0, -0.5f, 0);
                // The shipped settings give metres.
                var mark = new GameObject("Mark").AddComponent<MarkScript>();
                StandIn.Frame();
                mark.MovingMark(new Vector3(0, 0, 200), Vector3.zero, 100);
                // The mark is placed 100 along the line toward the hole at z = 200, at 0.0012
                // above the ground.
                Assert.True(mark.GetPosition() == new Vector3(0, 0.0012f, 100));
                // Off the ground the mark keeps the raised height.
                mark.MovingMark(new Vector3(0, 0, 200), Vector3.zero, 180);
                // At z = 180 the mark is past the box's edge at 150, so no ground is below it.
                Assert.True(mark.GetPosition() == new Vector3(0, 10, 180));

                // This is set after the first mark, so only the second mark reads the XML folder
                // written above.
                StandIn.DataPath = root + "/Program_Data";
                var yardMark = new GameObject("Mark").AddComponent<MarkScript>();
                StandIn.Frame();
                yardMark.MovingMark(new Vector3(200, 0, 0), Vector3.zero, 100);
                // A distance of 100 lands at 109.361, that is 100 × 1.09361.
                Assert.True(yardMark.GetPosition() == new Vector3(109.361f, 0.0012f, 0));
            }
        }
        finally
        {
            StandIn.DataPath = null;
            Directory.Delete(root, true);
        }
    }

    [DllImport("libuser32.so")]
    private static extern int StandIn_User32_Message(int back, out uint msg, out int wParam, out int lParam);

    private static uint Posted(int back = 0)
    {
        // Back counts messages before the latest one; 0 means the call found nothing.
        return StandIn_User32_Message(back, out uint msg, out _, out _) == 1 ? msg : 0;
    }

    [Fact]
    public void SwingAnalysisWindowIsToldToGetReadyReplayShowAndQuit()
    {
        using (new GameHost(withServer: false))
        {
            new GameObject("AssetBundleInfo").AddComponent<AssetBundleInfo>();
            // A ball ready for a shot, as a course scene holds it.
            var ball = new GameObject("Ball");
            // The components are added while the object is inactive, so its startup runs on
            // activation with the shadow prefab name already set.
            ball.SetActive(false);
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<SphereCollider>();
            ball.AddComponent<Ball>().ballShadowPrefabName = "BallShadow";
            ball.SetActive(true);
            Environment.SetEnvironmentVariable("STANDIN_WINDOWS", "Explorer,SwingAnalysis");
            // The player is activated after the window list is set, so it sees the analyzer
            // running.
            SwingMotionPlayer.ActivateSwingMotionPlayer();
            SwingMotionPlayer.bSwingPlayerOn = true;
            try
            {
                SwingMotionPlayer.GetReady4Replay();
                Assert.Equal(0x501u, Posted());
                SwingMotionPlayer.ReplaySwingMotion();
                Assert.Equal(0x502u, Posted());
                Assert.False(Ball.IsEnableShot());
                // A swing is replayed once.
                SwingMotionPlayer.ReplaySwingMotion();
                SwingMotionPlayer.ShowAnalyzer();
                Assert.Equal(0x503u, Posted());
                // The message before the latest is still 0x502, which shows that the second replay
                // posted nothing.
                Assert.Equal(0x502u, Posted(1));
                SwingMotionPlayer.QuitSwingMotion();
                Assert.Equal(0x504u, Posted());

                // With no analyzer running nothing is posted.
                Environment.SetEnvironmentVariable("STANDIN_WINDOWS", "Explorer");
                SwingMotionPlayer.ActivateSwingMotionPlayer();
                SwingMotionPlayer.ShowAnalyzer();
                Assert.Equal(0x504u, Posted());
            }
            finally
            {
                // These are process-wide values, so they are restored even when an assertion
                // fails.
                SwingMotionPlayer.bSwingPlayerOn = false;
                Environment.SetEnvironmentVariable("STANDIN_WINDOWS", null);
            }
        }
    }
}
