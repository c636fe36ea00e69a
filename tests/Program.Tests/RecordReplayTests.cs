using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Part 006's webcam record and replay (RecordManager) onto the screens registered with it, the
// camera's frames supplied by the test.
[Collection("Engine")]
public class RecordReplayTests
{
    // The numbers of the frames a replay shows on the screen, each once, until its callback has run.
    private static List<int> Replay(Renderer screen, System.Action<System.Action> start)
    {
        bool ended = false;
        var shown = new List<int>();
        start(() => ended = true);
        Assert.True(StandIn.RunUntil(() =>
        {
            if (screen.material.mainTexture is Texture2D frame)
            {
                int n = Mathf.RoundToInt(frame.GetPixels()[0].r * 1000f);
                if (shown.Count == 0 || shown[shown.Count - 1] != n) shown.Add(n);
            }
            return ended;
        }, 400));
        return shown;
    }

    [Fact]
    public void RecordedFramesAreReplayedInOrderOntoTheScreensThenTheLiveCameraAgain()
    {
        GameFiles.Use(root =>
        {
            using (new GameHost(withServer: false))
            {
                Directory.CreateDirectory(Application.streamingAssetsPath + "/Data");
                File.WriteAllText(Application.streamingAssetsPath + "/Data/record_setup.xml",
                    "<Record><FPS>30</FPS><Width>4</Width><Height>2</Height><BeforeTime>3</BeforeTime><AfterTime>2</AfterTime></Record>");
                // Without a camera nothing records or replays.
                Assert.False(RecordManager.Instance.IsActive());
                RecordManager.Destroy();
                StandIn.Frame();

                int shot = 0;
                StandIn.WebCamFrame = (w, h) =>
                {
                    var frame = new Color[w * h];
                    frame[0] = new Color(++shot / 1000f, 0f, 0f);
                    return frame;
                };
                var screenObject = new GameObject("ReplayScreen");
                var screen = screenObject.AddComponent<MeshRenderer>();
                screenObject.AddComponent<RecordScreen>();
                Texture blank = screen.material.mainTexture;
                RecordManager record = RecordManager.Instance;
                record.AddScreen(screen);
                StandIn.RunFrames(5);
                // Live, the screen shows the camera.
                Assert.IsType<WebCamTexture>(screen.material.mainTexture);

                record.StartToRecord();
                StandIn.RunFrames(30);
                record.StopRecording();
                StandIn.RunFrames(5);
                int recorded = shot;
                Assert.InRange(recorded, 10, 20);

                int done = 0;
                var shown = new List<int>();
                record.StartReplayAll(() => done++);
                Assert.True(StandIn.RunUntil(() =>
                {
                    if (screen.material.mainTexture is Texture2D frame)
                    {
                        int n = Mathf.RoundToInt(frame.GetPixels()[0].r * 1000f);
                        if (shown.Count == 0 || shown[shown.Count - 1] != n) shown.Add(n);
                    }
                    return done == 1;
                }, 200));
                // Each captured frame once, oldest first (the last one, taken as the recording
                // stopped, sits in the slot after the newest).
                Assert.Equal(System.Linq.Enumerable.Range(1, recorded), shown);
                StandIn.RunFrames(5);
                Assert.IsType<WebCamTexture>(screen.material.mainTexture);
                Assert.Equal(1, done);
                Assert.Equal(recorded, shot);
                Assert.NotSame(blank, screen.material.mainTexture);

                // Replayed again, the ring still holds every frame.
                Assert.Equal(System.Linq.Enumerable.Range(1, recorded), Replay(screen, end => record.StartReplayAll(end)));
                // While it records on, a replay from a time it recorded starts at the frame after that time.
                record.StartToRecord();
                StandIn.RunFrames(10);
                float from = record.GetRecordTime();
                int before = shot;
                StandIn.RunFrames(20);
                Assert.InRange(Replay(screen, end => record.StartReplay(from, end))[0], before, before + 2);
                record.StopRecording();
                RecordManager.Destroy();
            }
        });
    }
}
