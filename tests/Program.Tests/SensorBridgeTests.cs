using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The older sensor bridges: G-Trak over UDP on loopback, and the Velvania launch monitor through its native stand-in.
[Collection("Engine")]
public class SensorBridgeTests
{
    [DllImport("libVelvaniaPlugin.so")]
    private static extern int StandIn_VelvaniaShot(float speed, float launch, float sideAngle, float backSpin, float sideSpin);

    // A course as a game scene holds one: camera, fairway, the running sensor, and the ball with the bridge on it.
    private static Ball BallScene(GameHost game, Type bridge)
    {
        game.Start();
        Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
        new GameObject("Main Camera").AddComponent<Camera>();
        var fairway = new GameObject("FWY_01").AddComponent<BoxCollider>();
        fairway.center = new Vector3(0, -0.5f, 150);
        fairway.size = new Vector3(200, 1, 400);
        HWSensor.StartSensor(Define.SENSOR_TYPE.SENSOR_DEFAULT);
        var go = new GameObject("Ball");
        go.SetActive(false);
        go.layer = LayerMask.NameToLayer("Ball");
        go.transform.localScale = Vector3.one * 0.04267f;
        go.transform.position = new Vector3(0, 0.02135f, 0);
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Ball>().ballShadowPrefabName = "BallShadow";
        go.AddComponent(bridge);
        go.SetActive(true);
        StandIn.Frame();
        return go.GetComponent<Ball>();
    }

    // The device plays the shot on its own thread, as the box does.
    private static int Shoot(float speed, float launch, float side, float back, float sideSpin)
    {
        int taken = 0;
        var device = new Thread(() => taken = StandIn_VelvaniaShot(speed, launch, side, back, sideSpin));
        device.Start();
        device.Join();
        return taken;
    }

    private static void Send(string line)
    {
        using (var c = new UdpClient())
        {
            byte[] data = Encoding.UTF8.GetBytes(line);
            c.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, 9099));
        }
    }

    private static string Receive(UdpClient sensor)
    {
        var from = new IPEndPoint(IPAddress.Any, 0);
        return Encoding.UTF8.GetString(sensor.Receive(ref from));
    }

    // The box named in the stand-in's setting, found and connected by the plug-in's own steps as frames run.
    private static void WithConnectedBox(Action<Ball> test)
    {
        Environment.SetEnvironmentVariable("STANDIN_VELVANIA_DEVICES", "VLV_BOX1");
        try
        {
            using (var game = new GameHost())
            {
                Ball ball = BallScene(game, typeof(VelvaniaPlugin));
                Assert.True(VelvaniaPlugin.bIsInitialized);
                ball.GetComponent<VelvaniaPlugin>().StartCoroutine(VelvaniaPlugin.WaitForSec(1f));
                Assert.True(StandIn.RunUntil(() => VelvaniaPlugin.bIsConnected, 120));
                Assert.True(game.Logged("Discovered: VLV_BOX1"));
                test(ball);
            }
        }
        finally
        {
            VelvaniaPlugin.Disconnect();
            Environment.SetEnvironmentVariable("STANDIN_VELVANIA_DEVICES", null);
        }
    }

    private static float[] ShotValues(Ball ball)
    {
        return new[] { ball.GetShotSpeed(), ball.GetShotLaunchAngle(), ball.GetShotSideAngle(), ball.GetBackSpin(), ball.GetSideSpin() };
    }

    [Fact]
    public void GTrakShotLineLaunchesTheBallAndClubLinesGoToTheSensor()
    {
        using (var game = new GameHost())
        using (var sensor = new UdpClient(new IPEndPoint(IPAddress.Loopback, 9098)))
        {
            sensor.Client.ReceiveTimeout = 5000;
            try
            {
                Ball ball = BallScene(game, typeof(G_Trak));
                Assert.Equal("SET:SWINGMODE:CARRY=140:CLUB=1", Receive(sensor));
                // The sensor says hello until the listener is up; its first SET line makes the game send the driver.
                sensor.Client.ReceiveTimeout = 200;
                string answer = null;
                for (int i = 0; i < 25 && answer == null; i++)
                {
                    Send("SET:READY");
                    try { answer = Receive(sensor); } catch (SocketException) { }
                }
                Assert.Equal("SET:SWINGMODE:CARRY=220:CLUB=0", answer);

                // Fields 4 to 8: speed m/s, launch, horizontal angle, back spin, side spin.
                var rec = ball.GetComponent<UDPRec>();
                Send("SHOT:1 0 0 0 60 12.5 2 2700 300");
                Assert.True(SpinWait.SpinUntil(() => rec.recPacket != "", 5000));
                Assert.True(StandIn.RunUntil(() => ball.IsMoving(), 10));
                // Side spin is mirrored outside the driving range.
                Assert.Equal(new[] { 60f, 12.5f, 2f, 2700f, -300f }, ShotValues(ball));
                Assert.True(ball.transform.position.z > 0 && ball.transform.position.y > 0.03f);
                // The flight model's 0.1 s points in feet, smoothed five-fold: 0.02 s steps in metres, to the carry.
                Assert.Equal(5 * BRAVATIA.FlightModel.instance.TrajDt, G_Trak.nTrajCount);
                Assert.InRange((G_Trak.TrajPoints[1] - G_Trak.TrajPoints[0]).magnitude, 60 * 0.02f * 0.95f, 60 * 0.02f);
                Assert.InRange(G_Trak.TrajPoints[G_Trak.nTrajCount - 1].z, 0.97f * G_Trak.fCarryFromSensor, G_Trak.fCarryFromSensor);

                UDPSend.CloseGtrak();
                sensor.Client.ReceiveTimeout = 5000;
                Assert.Equal("SET:EXIT", Receive(sensor));
            }
            finally
            {
                UDPRec.CloseUdpConnection();
                UDPSend.CloseSendConnection();
            }
        }
    }

    [Fact]
    public void VelvaniaBoxConnectsByItsOwnStepsAndItsShotLaunchesTheBall()
    {
        WithConnectedBox(ball =>
        {
            Assert.Equal(1, Shoot(60, 12.5f, 2, 2700, 300));
            Assert.True(StandIn.RunUntil(() => ball.IsMoving(), 10));
            Assert.Equal(new[] { 60f, 12.5f, 2f, 2700f, 300f }, ShotValues(ball));
            Assert.True(ball.transform.position.z > 0);
            Assert.InRange(VelvaniaPlugin.fCarryFromSensor, 150, 250);
        });
    }

    [Fact]
    public void VelvaniaShotCarryingUnderAMetreIsRefusedAndTheBoxReArmed()
    {
        WithConnectedBox(ball =>
        {
            Assert.Equal(1, Shoot(3, 5, 0, 3000, 0));
            StandIn.RunFrames(10);
            Assert.InRange(VelvaniaPlugin.fCarryFromSensor, 0, 1);
            Assert.False(ball.IsMoving());
            Assert.Equal(0f, ball.GetShotSpeed());
            // Re-armed: the box takes the next swing.
            Assert.Equal(1, Shoot(3, 5, 0, 3000, 0));
        });
    }
}
