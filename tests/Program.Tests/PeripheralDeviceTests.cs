using System;
using System.IO;
using System.Xml;
using PeripheralDevice;
using Xunit;

// Part 004's serial peripherals, each configured from its settings and driven over a pty pair
// whose other end the test plays.
public class PeripheralDeviceTests
{
    // One element a line, as a settings file is written: the devices read each element with
    // ReadToFollowing after ReadElementContentAs..., which skips an element that follows at once.
    private static XmlReader Settings(string port, string model)
    {
        string xml = "<device><company>Test</company><port>" + port + "</port><bps>9600</bps>" +
            "<databits>8</databits><parity>0</parity><stopbits>1</stopbits><handshake>0</handshake>" +
            "<update>2024-05-01T00:00:00</update>" + model + "</device>";
        return XmlReader.Create(new StringReader(xml.Replace("><", ">\n<")));
    }

    // What the device got: every call's frames, and nothing after them.
    private static void AssertSent(SerialPair pair, string expected)
    {
        Assert.Equal(expected, pair.Read(expected.Length));
        Assert.Equal(0, pair.Device.BytesToRead);
    }

    [Fact]
    public void EachAutoTeeupModelSendsItsFrameForAMoveAndAReset()
    {
        // Move(player 3, tee shot, height 45), then Reset.
        var models = new (HWAutoTeeup tee, string sent)[]
        {
            (new AutoTeeupJungwon(), "\u0002L045\u0003" + "\u0002L000\u0003"),
            (new AutoTeeupMirip(), "t45\n\r" + "tr\n\r"),
            (new AutoTeeupMirip2(), "n3" + "tr\n\r"),
            (new AutoTeeupTeakwang(), "\u0002\u0003\u0003" + "\u0002x\u0003"),
        };
        using (var pair = new SerialPair("teeup_models"))
        {
            foreach (var model in models)
            {
                XmlReader reader = Settings(pair.ProgramPort, "");
                model.tee.Open(ref reader);
                model.tee.Move(3, true, 45);
                model.tee.Reset();
                model.tee.Close();
                AssertSent(pair, model.sent);
            }
        }
    }

    private class Elremex : PuttingPlateELREMEX
    {
        public void OpenCup(int cup) { SendHolecup(cup); }
        public void CheckCup() { SendHolecupCheck(); }
        public int CupIn(string reply) { return HoleInCheck(reply); }
    }

    private class Elremex2 : PuttingPlateELREMEX2
    {
        public void OpenCup(int cup) { SendHolecup(cup); }
        public int CupIn(string reply) { return HoleInCheck(reply); }
    }

    private static string Write(string address, string data) { return "\u000500WSB06%DW" + address + data + "\u0004"; }

    [Fact]
    public void PuttingPlatesSendPlatePositionsAndOpenAndCheckTheHoleCup()
    {
        const string check = "\u000500RSB06%DW00001\u0004";
        using (var pair = new SerialPair("putting_plates"))
        {
            var plate = new Elremex();
            XmlReader reader = Settings(pair.ProgramPort, "<plateLeft>0.05</plateLeft><Plateright>0.05</Plateright><ACTIVE_MIN>1.0</ACTIVE_MIN><ACTIVE_MAX>2.3</ACTIVE_MAX>");
            plate.Open(ref reader);
            // One bit per side and level: top above the dead band, bottom below it, middle within it.
            Assert.True(plate.Move(0.08f, -0.08f));
            Assert.True(plate.Move(0.05f, 0f));
            plate.Reset();
            plate.OpenCup(plate.PUTTINGPLATE_HOLECUP_OPEN3);
            plate.OpenCup(plate.PUTTINGPLATE_HOLECUP_UNKNOWN);
            plate.CheckCup();
            plate.Close();
            AssertSent(pair, Write("00101", "0001") + Write("00101", "0020") + Write("00101", "0002") + Write("00101", "0010") +
                Write("00101", "0002") + Write("00101", "0010") + Write("00201", "0000") +
                Write("00201", "0004") + Write("00201", "ffff") + check);
            Assert.Equal(plate.PUTTINGPLATE_HOLECUP_IN_3, plate.CupIn("\u000600RSB01020004\u0003"));
            Assert.Equal(plate.PUTTINGPLATE_HOLECUP_IN_5, plate.CupIn("\u000600RSB01020010\u0003"));
            Assert.Equal(plate.PUTTINGPLATE_HOLECUP_IN_NO, plate.CupIn("\u000600RSB01020000\u0003"));

            var plate2 = new Elremex2();
            reader = Settings(pair.ProgramPort, "<PlateLeftPlat>25</PlateLeftPlat><PlaterightPlat>25</PlaterightPlat><PlateRate>1</PlateRate><SurfaceMiddle>0.04</SurfaceMiddle><SurfaceTop>0.07</SurfaceTop>");
            plate2.Open(ref reader);
            // A position of value × 100 + 25, kept within 0..50, right side first.
            Assert.True(plate2.Move(0.1f, -0.3f));
            Assert.True(plate2.Move(0.3f, 0.1f));
            plate2.Reset();
            plate2.OpenCup(plate2.PUTTINGPLATE_HOLECUP_OPEN1);
            plate2.Close();
            AssertSent(pair, Write("00101", "0023") + Write("00101", "2332") +
                Write("00301", "0fff") + Write("00101", "ffff") + Write("00201", "0000") + Write("00201", "0001"));
            Assert.Equal(plate2.PUTTINGPLATE_HOLECUP_IN_3, plate2.CupIn("\u000600RSB01020004\u0003"));
            Assert.Equal(plate2.PUTTINGPLATE_HOLECUP_IN_5, plate2.CupIn("\u000600RSB01020010\u0003"));
        }
    }

    [Fact]
    public void EachSwingPlateModelSendsTheActuatorValuesForASlope()
    {
        // A slope (x, y) for an iron (club 5), then Flat.
        var models = new (HWSwingPlate plate, string model, Action<HWSwingPlate> drive, string sent)[]
        {
            (new SwingPlateAxis2(), "<tilt1>20</tilt1><tilt2>20</tilt2><tilt3>20</tilt3><highest>60</highest><putHigh>5</putHigh><ironHigh>10</ironHigh><rate>10</rate><green>0</green>",
                p => { p.Move(5, false, 2, 0); p.Flat(); }, "SA472075SA472075" + "SA202020SA202020"),
            // The lifted actuator reaches its base plus highest.
            (new SwingPlateAxis3(), "<tilt1>20</tilt1><tilt2>20</tilt2><tilt3>20</tilt3><tilt4>20</tilt4><highest>50</highest><rate>10</rate><green>0</green>",
                p => { p.Move(5, false, 5, 0); p.Flat(); }, "SA20207020SA20207020" + "SA20202020SA20202020"),
            // Direction 2 (back and left) with the stroke of both lifts; here y is 4.
            (new SwingPlateAxis3M(), "<highest>115</highest><rate>10</rate><green>0</green>",
                p => { p.Move(5, false, 5, 4); p.Flat(); }, "s2d111\n\rs2d111\n\r" + "s1d000\n\rs1d000\n\r"),
            (new SwingPlateJhon(), "<rate>10</rate><green>0</green>",
                p => { p.Move(5, false, 5, 0); p.Flat(); }, "\u0002 M002E00FA0002004400FA0005001900FA0000\u00d4\u0005" + "\u0002S51\u0005\u0002H4A\u0005"),
            // Rate 1 here; a tee shot levels the plate.
            (new SwingPlateJungwon(), "<rate>1</rate>",
                p => { p.Move(5, false, 1, 5.7f); p.Move(5, false, -3.5f, 4.2f); p.Move(5, false, "SE", 45); p.Move(5, true, 1, 5.7f); },
                "\u0002DE005\u0003" + "\u0002SE007\u0003" + "\u0002SE045\u0003" + "\u0002INIT\u0003"),
            // The heights computed from the slope (0.2, 0, 0.4), not the raw slope (5, 0, 0).
            (new SwingPlateWoonChang(), "<rate>10</rate><green>0</green>",
                p => { p.Move(5, false, 5, 0); p.Flat(); }, "\u0002D01A0002B0000C000403\u0003\0" + "\u0002D01A0000B0000C000005\u0003\0"),
        };
        using (var pair = new SerialPair("swing_plates"))
        {
            foreach (var model in models)
            {
                XmlReader reader = Settings(pair.ProgramPort, model.model);
                model.plate.Open(ref reader);
                model.drive(model.plate);
                model.plate.Close();
                AssertSent(pair, model.sent);
            }
        }
    }
}
