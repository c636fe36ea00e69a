using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BRAVATIA.Event;
using UnityEngine;
using Xunit;

// Part 006's auto tee-up drivers, started by the wrapper as the game's first object is, with the
// device played on a pty pair. The drivers find their port by trying each serial port the system
// lists, so the program's end of the pair is listed as a USB serial device for the time of a test.
[Collection("Engine")]
public class AutoTeeUpTests
{
    public sealed class ListedDevice : IDisposable
    {
        public readonly SerialPair Pair;
        public readonly string Node = "/dev/ttyUSB" + Process.GetCurrentProcess().Id;

        public ListedDevice(string name)
        {
            Pair = new SerialPair(name);
            Process.Start("ln", $"-sf {Path.GetFullPath(Pair.ProgramPort)} {Node}").WaitForExit();
        }

        // Runs frames (a few ms apart, so the serial line keeps up) until the program sent count bytes; those bytes.
        public string Sent(int count, int maxFrames = 600)
        {
            Assert.True(StandIn.RunUntil(() => { Thread.Sleep(2); return Pair.Device.BytesToRead >= count; }, maxFrames));
            return Pair.Read(count);
        }

        public void Reply(string frames)
        {
            Pair.Device.Write(frames);
            Thread.Sleep(200);
        }

        public void Dispose()
        {
            File.Delete(Node);
            Pair.Dispose();
        }
    }

    // The tee type in the settings of the data folder at root (none: the settings only read again).
    internal static void SetAutoTeeUp(string root, int autoTeeUp)
    {
        if (root != null)
        {
            string xml = root + "/XML/Setting.xml";
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("<AutoTeeUp>1</AutoTeeUp>", "<AutoTeeUp>" + autoTeeUp + "</AutoTeeUp>"));
        }
        typeof(SettingInfo).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    private static void WithSetting(int autoTeeUp, Action<string> test)
    {
        GameFiles.Use(root =>
        {
            SetAutoTeeUp(root, autoTeeUp);
            try
            {
                test(root);
            }
            finally
            {
                SetAutoTeeUp(null, 0);
            }
        });
    }

    [Fact]
    public void TypeOneFindsTheDeviceSendsItsFramesAndHandlesItsReplies()
    {
        WithSetting(1, root =>
        {
            using (var host = new GameHost(withServer: false))
            using (var device = new ListedDevice("teeup_type1"))
            {
                int height = -1;
                ObjectCallback onHeight = args => height = (int)args[0];
                EventManager.Register(EventEnum.AutoTeeUp_TeeHeight, onHeight);
                var wrapper = new GameObject("AutoTeeUpWrapper").AddComponent<AutoTeeUpWrapper>();
                // Before the setting is read (1 s after start) there is no driver to send to.
                wrapper.SetTime(30);
                Assert.Equal(AutoTeeUpWrapper.AutoTeeUpType.None, AutoTeeUpWrapper.typeAutoTeeUp);

                // Connected, the driver asks for the tee height; the device answers 45. Ports that
                // do not answer time out and the next one is tried.
                Assert.Equal("\u0002M000\u0003", device.Sent(6, 3000));
                Assert.Equal(AutoTeeUpWrapper.AutoTeeUpType.Type1, AutoTeeUpWrapper.typeAutoTeeUp);
                device.Reply("\u0002M045\u0003");
                Assert.True(StandIn.RunUntil(() => height == 45, 120));

                wrapper.SetTime(30);
                AutoTeeUp.i.SendSetTeeHeight(40);
                AutoTeeUp.i.SendTeeOnTheBall();
                // The run and end frames' last letter is overwritten by the ETX.
                AutoTeeUp.i.SendRun();
                AutoTeeUp.i.SendEnd();
                Assert.Equal("\u0002S030\u0003" + "\u0002L040\u0003" + "\u0002B\u0003" + "\u0002\0RU\u0003" + "\u0002\0EN\u0003", device.Sent(6 + 6 + 3 + 5 + 5));
                device.Reply("\u0002AS030000\u0003\u0002B1\u0003\u0002RUN\u0003\u0002END\u0003\u0002AR029012\u0003");
                Assert.True(StandIn.RunUntil(() => host.Logged("SetRLog() : ### OnCommandA cmd2 : R, time : 29 , ballcount : 12"), 120));
                Assert.True(host.Logged("SetSLog() : ### OnCommandA cmd2 : S, time : 30 , ballcount : 0"));
                Assert.True(host.Logged("Log() : ### OnCommandB ball state 1"));
                Assert.True(host.Logged("SetRunEndLog() : ### OnCommandRun RUN"));
                Assert.True(host.Logged("SetRunEndLog() : ### OnCommandEnd END"));

                // A command left unanswered closes the port; recovery tries the next listed port
                // and comes round to the device again.
                AutoTeeUp.i.SendTeeOnTheBall();
                Assert.Equal("\u0002B\u0003", device.Sent(3));
                Assert.Equal("\u0002M000\u0003", device.Sent(6));
                Assert.True(AutoTeeUp.i.RecoveryCount >= 1);

                // A stray ETX after the answer closes the port and reconnects; the height is asked and reported again.
                device.Reply("\u0002M045\u0003" + "\u0003\u0002M047\u0003");
                Assert.Equal("\u0002M000\u0003", device.Sent(6));
                device.Reply("\u0002M047\u0003");
                Assert.True(StandIn.RunUntil(() => height == 47, 120));
                EventManager.Remove(EventEnum.AutoTeeUp_TeeHeight, onHeight);
            }
        });
    }

    [Fact]
    public void TypeTwoStartsAndStopsTheDeviceAndIgnoresHeightsForSixSecondsAfterAGoodShot()
    {
        WithSetting(2, root =>
        {
            using (var host = new GameHost(withServer: false))
            using (var device = new ListedDevice("teeup_type2"))
            {
                int height = -1;
                ObjectCallback onHeight = args => height = (int)args[0];
                EventManager.Register(EventEnum.AutoTeeUp_TeeHeight, onHeight);
                var wrapper = new GameObject("AutoTeeUpWrapper").AddComponent<AutoTeeUpWrapper>();
                // The driver opens the first listed port at once; a start that no device answers
                // closes it and the next port is tried.
                Assert.True(StandIn.RunUntil(() =>
                {
                    if (Time.frameCount % 120 == 119 && AutoTeeUpCT.i != null) wrapper.SetTime(1);
                    return host.Logged("AutoTeeUpCT SerialPort Connect : " + device.Node);
                }, 3000));
                Assert.Equal(AutoTeeUpWrapper.AutoTeeUpType.Type2, AutoTeeUpWrapper.typeAutoTeeUp);
                device.Pair.Device.DiscardInBuffer();

                wrapper.SetTime(5);
                Assert.Equal("\u0002zn\u0003", device.Sent(4));
                device.Reply("\u0002M035\u0003");
                Assert.True(StandIn.RunUntil(() => height == 35, 120));

                EventManager.Notify(EventEnum.GoodShot);
                device.Reply("\u0002M020\u0003");
                StandIn.RunFrames(120);
                Assert.Equal(35, height);
                StandIn.RunFrames(240);
                device.Reply("\u0002M025\u0003");
                Assert.True(StandIn.RunUntil(() => height == 25, 120));

                // Time up: the stop goes 5 s later.
                wrapper.SetTime(0);
                StandIn.RunFrames(290);
                Assert.Equal(0, device.Pair.Device.BytesToRead);
                Assert.Equal("\u0002zf\u0003", device.Sent(4, 30));

                // A stray ETX after the answer closes the port and recovery tries the ports again.
                device.Reply("\u0002M025\u0003" + "\u0003\u0002M030\u0003");
                Assert.True(StandIn.RunUntil(() => AutoTeeUpCT.i.RecoveryCount >= 1, 120));
                EventManager.Remove(EventEnum.AutoTeeUp_TeeHeight, onHeight);
            }
        });
    }
}
