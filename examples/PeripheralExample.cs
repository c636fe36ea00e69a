using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PeripheralDevice;

namespace Examples
{
    /// <summary>
    /// PeripheralDevice's serial peripheral models: opens the model named on the port (9600 8N1, with the model's
    /// own settings) and sends one move: an auto tee-up the tee height (player 1's tee shot), a putting
    /// plate the value up on the left and down on the right, a swing plate a tilt x of the value for an
    /// iron (club 5). The frames go to the port.
    /// </summary>
    public static class PeripheralExample
    {
        // Each model's own settings after the port's, one element a line: a model reads each with ReadToFollowing after
        // ReadElementContentAs..., which would skip an element that follows at once.
        private static readonly Dictionary<string, (Func<Comm> create, string settings)> Models = new Dictionary<string, (Func<Comm>, string)>
        {
            { "AutoTeeupJungwon", (() => new AutoTeeupJungwon(), "") },
            { "AutoTeeupMirip", (() => new AutoTeeupMirip(), "") },
            { "AutoTeeupMirip2", (() => new AutoTeeupMirip2(), "") },
            { "AutoTeeupTeakwang", (() => new AutoTeeupTeakwang(), "") },
            { "PuttingPlateELREMEX", (() => new PuttingPlateELREMEX(), "\n<plateLeft>0.05</plateLeft>\n<Plateright>0.05</Plateright>\n<ACTIVE_MIN>1.0</ACTIVE_MIN>\n<ACTIVE_MAX>2.3</ACTIVE_MAX>") },
            { "PuttingPlateELREMEX2", (() => new PuttingPlateELREMEX2(), "\n<PlateLeftPlat>25</PlateLeftPlat>\n<PlaterightPlat>25</PlaterightPlat>\n<PlateRate>1</PlateRate>\n<SurfaceMiddle>0.04</SurfaceMiddle>\n<SurfaceTop>0.07</SurfaceTop>") },
            { "SwingPlateAxis2", (() => new SwingPlateAxis2(), "\n<tilt1>20</tilt1>\n<tilt2>20</tilt2>\n<tilt3>20</tilt3>\n<highest>60</highest>\n<putHigh>5</putHigh>\n<ironHigh>10</ironHigh>\n<rate>10</rate>\n<green>0</green>") },
            { "SwingPlateAxis3", (() => new SwingPlateAxis3(), "\n<tilt1>20</tilt1>\n<tilt2>20</tilt2>\n<tilt3>20</tilt3>\n<tilt4>20</tilt4>\n<highest>50</highest>\n<rate>10</rate>\n<green>0</green>") },
            { "SwingPlateAxis3M", (() => new SwingPlateAxis3M(), "\n<highest>115</highest>\n<rate>10</rate>\n<green>0</green>") },
            { "SwingPlateJhon", (() => new SwingPlateJhon(), "\n<rate>10</rate>\n<green>0</green>") },
            { "SwingPlateWoonChang", (() => new SwingPlateWoonChang(), "\n<rate>10</rate>\n<green>0</green>") },
        };

        public static void Run(string[] a)
        {
            var model = Models[a[0]];
            XmlReader reader = XmlReader.Create(new StringReader("<device>\n<company>Example</company>\n<port>" + a[1] + "</port>\n<bps>9600</bps>\n<databits>8</databits>\n" +
                "<parity>0</parity>\n<stopbits>1</stopbits>\n<handshake>0</handshake>\n<update>2025-01-01T00:00:00</update>" + model.settings + "\n</device>"));
            float value = float.Parse(a[2]);
            switch (model.create())
            {
                case HWAutoTeeup tee:
                    tee.Open(ref reader);
                    tee.Move(1, true, (int)value);
                    tee.Close();
                    Console.WriteLine(a[0] + ": Move(player 1, tee shot, height " + (int)value + ") sent on " + a[1]);
                    break;
                case HWPuttingPlate plate:
                    plate.Open(ref reader);
                    Console.WriteLine(a[0] + ": Move(left " + value + ", right " + -value + ") returned " + plate.Move(value, -value));
                    plate.Close();
                    break;
                case HWSwingPlate plate:
                    plate.Open(ref reader);
                    plate.Move(5, false, value, 0);
                    plate.Close();
                    Console.WriteLine(a[0] + " (model " + plate.Model + "): Move(club 5, x " + value + ", y 0) sent on " + a[1]);
                    break;
            }
        }
    }
}
