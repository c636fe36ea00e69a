using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Part 006's link to the swing recorder (TCP 127.0.0.1:8099), the recorder played by the test.
[Collection("Engine")]
public class SwingMovieTests
{
    [Fact]
    public void TheRecorderIsAskedToRecordAndItsFileShowsOnTheSwingMotionScreen()
    {
        var listener = new TcpListener(IPAddress.Loopback, 8099);
        listener.Start();
        try
        {
            GameFiles.Use(root =>
            {
                using (new GameHost(withServer: false))
                {
                    GameFiles.LoadRound(1);
                    SwingMovie movie = null;
                    UI_Game_SwingMotion screen = null;
                    // The game's object holds the link; the GUI manager holds the swing-motion screen.
                    StandIn.RegisterScene("SwingMovieTest", () =>
                    {
                        var gui = new GameObject("GUIManager");
                        var child = new GameObject("SwingMotion");
                        child.transform.SetParent(gui.transform);
                        child.SetActive(false);
                        screen = child.AddComponent<UI_Game_SwingMotion>();
                        gui.AddComponent<GUIManager>();
                        movie = new GameObject("Stroke").AddComponent<SwingMovie>();
                    });
                    StandIn.LoadFirstScene("SwingMovieTest");
                    StandIn.Frame();
                    using (TcpClient recorder = listener.AcceptTcpClient())
                    {
                        var stream = recorder.GetStream();
                        var reader = new StreamReader(stream);
                        var writer = new StreamWriter(stream) { AutoFlush = true };
                        bool Until(System.Func<bool> condition) => StandIn.RunUntil(() => { Thread.Sleep(5); return condition(); }, 300);

                        Assert.Equal("Server_Connect", reader.ReadLine());
                        Assert.False(movie.IsServer);
                        writer.Write("Server_Connect_Ok");
                        Assert.True(Until(() => movie.IsServer));

                        movie.VidRec_Start();
                        StandIn.RunFrames(20);
                        Assert.Equal("VidRec_Record:", reader.ReadLine());
                        writer.Write("VidRec_File:swing.ogg");
                        Assert.True(Until(() => movie.IsRecordedVid()));
                        Assert.Equal("swing.flv", movie.Ogg_File_Str1);
                        movie.VidRec_Stop();
                        Assert.Equal("VidRec_Stop", reader.ReadLine());
                        movie.VidRec_Encoding();
                        Assert.Equal("VidRec_Encoding:" + RoundInfo.Instance.GameMode + ":1", reader.ReadLine());

                        // The recorded file is shown on the swing-motion screen.
                        Directory.CreateDirectory(root + "/Movie");
                        File.WriteAllText(root + "/Movie/swing.ogg", "");
                        movie.VidRec_Show();
                        Assert.Equal(1, movie.Ogg_VidRec_Show());
                        Assert.Equal("swing.ogg", SwingMovie.SwingPrevFile);
                        Assert.True(Until(() => screen.gameObject.activeSelf));

                        writer.Write("VidRec_Stops");
                        Assert.True(Until(() => !movie.IsRecordedVid()));
                        Assert.Equal(0, movie.Ogg_VidRec_Show());
                        Object.Destroy(movie.gameObject);
                        StandIn.Frame();
                        Assert.Equal(0, stream.Read(new byte[1], 0, 1));
                    }
                }
            });
        }
        finally
        {
            listener.Stop();
        }
    }
}
