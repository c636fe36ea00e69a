/*
 * Plays the swing recorder as a TCP server on loopback port 8099 and drives the game's recorder
 * link through a whole exchange in the driving range. The exchange covers connect, record, stop,
 * encode, showing the recorded file, and disconnecting when the player goes home. The test reads
 * the link's messages as lines but writes its replies without line ends, and checks the link's
 * state through its properties after each step.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using eUI = NewUIManager.eUI;

// Part 006's link to the swing recorder (TCP 127.0.0.1:8099), held with the mode's manager in the game scene, the
// recorder played by the test.
[Collection("Engine")]
public class SwingMovieTests
{
    [Fact]
    public void TheRecorderIsAskedToRecordAndItsFileShowsOnTheSwingMotionScreen()
    {
        var listener = new TcpListener(IPAddress.Loopback, 8099);
        // The listener starts before the game so the port is open when the range loads; the
        // finally block stops it even if an assertion fails.
        listener.Start();
        try
        {
            GameModeTests.InGameFolder(game =>
            {
                GameModeTests.StartDrivingRange(game);
                // The link sits where the strokes look for it: on the mode manager's object.
                SwingMovie movie = Stroke.instance.GetComponent<SwingMovie>();
                UI_Game_SwingMotion screen = GUIManager.Instance.GetUI<UI_Game_SwingMotion>();
                using (TcpClient recorder = listener.AcceptTcpClient())
                {
                    var stream = recorder.GetStream();
                    var reader = new StreamReader(stream);
                    var writer = new StreamWriter(stream) { AutoFlush = true };
                    // Sleeps 5 ms on each turn so the link's socket reading has time to run
                    // between frames, and gives up after 300 turns.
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
                    // The reply names swing.ogg, yet the link keeps the name with a .flv
                    // extension.
                    Assert.Equal("swing.flv", movie.Ogg_File_Str1);
                    movie.VidRec_Stop();
                    Assert.Equal("VidRec_Stop", reader.ReadLine());
                    movie.VidRec_Encoding();
                    Assert.Equal("VidRec_Encoding:" + RoundInfo.Instance.GameMode + ":1", reader.ReadLine());

                    // The recorded file is shown on the swing-motion screen.
                    Directory.CreateDirectory(Application.dataPath + "/../Movie");
                    // An empty file in the Movie folder beside the data folder is enough for
                    // VidRec_Show to find it, and Ogg_VidRec_Show then returns 1.
                    File.WriteAllText(Application.dataPath + "/../Movie/swing.ogg", "");
                    movie.VidRec_Show();
                    Assert.Equal(1, movie.Ogg_VidRec_Show());
                    Assert.Equal("swing.ogg", SwingMovie.SwingPrevFile);
                    Assert.True(Until(() => screen.gameObject.activeSelf));

                    writer.Write("VidRec_Stops");
                    Assert.True(Until(() => !movie.IsRecordedVid()));
                    Assert.Equal(0, movie.Ogg_VidRec_Show());
                    // Leaving the game closes the link.
                    NewUIManager.I.ShowUI(eUI.GoHomePopup);
                    HomeProgramTests.Click(eUI.GoHomePopup, "OK");
                    // Unity's equality reports a destroyed component as null, and a read of 0
                    // bytes means the link has closed its end of the connection.
                    Assert.True(Until(() => movie == null));
                    Assert.Equal(0, stream.Read(new byte[1], 0, 1));
                }
            });
        }
        finally
        {
            listener.Stop();
        }
    }
}
