using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using sc4_ble;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The user's input, one command a line, as the engine's input and the launch monitor give it:
    ///   click PATH            a click on the active object at PATH (as GameObject.Find reads it, e.g. UI Root/Intro/Screen)
    ///   show PATH             the texts of the labels under the object at PATH are written out (what the user reads)
    ///   press KEY, release KEY   a key (a KeyCode name) goes down or up at the next frame
    ///   type PATH = TEXT      the input field at PATH takes TEXT (selected, typed, left)
    ///   frames N              N frames run
    ///   shot SPEED ANGLE SIDE SPIN AXIS CLUB CLUBSPEED   the launch monitor sends a shot: ball speed (m/s), launch and
    ///                         side angle (degrees), total spin (rpm), spin axis (degrees), the device's club code, club speed (m/s)
    ///   quit
    /// An unknown command or path is reported and skipped.
    /// </summary>
    public static class Commands
    {
        private static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        private static int shotIndex;

        // The standard input is read on a thread of its own, so frames run while no line comes (or none ever does).
        public static void ReadInput()
        {
            if (InputClosed())
                return;
            var input = new StreamReader(Console.OpenStandardInput());
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    lines.Enqueue(line);
            }) { IsBackground = true }.Start();
        }

        public static bool Next(out string line) { return lines.TryDequeue(out line); }

        // Does one command; false when it is quit.
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            KeyCode key;
            switch (words[0])
            {
                case "":
                    break;
                case "quit":
                    return false;
                case "click":
                    GameObject go = Find(rest);
                    if (go != null)
                        UICamera.Click(go);
                    break;
                case "show":
                    GameObject shown = Find(rest);
                    if (shown != null)
                        foreach (UILabel label in shown.GetComponentsInChildren<UILabel>())
                            Console.WriteLine("[Player] " + rest + " " + label.name + ": " + label.text);
                    break;
                case "press":
                case "release":
                    if (!Enum.TryParse(rest, true, out key))
                        Report("no key " + rest);
                    else if (words[0] == "press")
                        StandIn.PressKey(key);
                    else
                        StandIn.ReleaseKey(key);
                    break;
                case "type":
                    int equals = rest.IndexOf(" = ", StringComparison.Ordinal);
                    GameObject field = equals < 0 ? null : Find(rest.Substring(0, equals));
                    UIInput input = field == null ? null : field.GetComponent<UIInput>();
                    if (input != null)
                        Type(input, rest.Substring(equals + 3));
                    else if (field != null || equals < 0)
                        Report("no input field: " + line);
                    break;
                case "frames":
                    int n;
                    if (!int.TryParse(rest, out n))
                        Report("not a number of frames: " + line);
                    for (int i = 0; i < n && !StandIn.QuitRequested; i++)
                        StandIn.Frame();
                    break;
                case "shot":
                    float[] v = Array.ConvertAll(rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN);
                    var device = UnityEngine.Object.FindObjectOfType<VSEBLEManager>();
                    if (v.Length != 7 || Array.Exists(v, float.IsNaN))
                        Report("a shot takes 7 numbers: " + line);
                    else if (device == null || !Shot(device.Device, DateTime.Now, v[0], v[1], v[2], v[3], v[4], (int)v[5], v[6]))
                        Report("no launch monitor connected: " + line);
                    break;
                default:
                    Report("unknown command: " + line);
                    break;
            }
            return true;
        }

        // An input field takes a text as typed: selected, the text, left.
        public static void Type(UIInput input, string text)
        {
            input.isSelected = true;
            input.value = text;
            input.isSelected = false;
        }

        /// <summary>
        /// A shot as the launch monitor sends it: its six parts, each a notification frame made by the program's own
        /// SC4Pro shot message. The air is the ball-flight engine's standard (1013.25 hPa, 25 degrees); the device's
        /// own carry, total and apex go as 0 (the game flies the ball from the launch values). False when nothing subscribed.
        /// </summary>
        public static bool Shot(SC4_BleLib device, DateTime time, float ballSpeed, float launchAngle, float sideAngle, float totalSpin,
            float spinAxis, int club, float clubSpeed)
        {
            uint index = (uint)++shotIndex;
            float axis = spinAxis * Mathf.Deg2Rad;
            var parts = new (ParserBase message, DataInfo data)[]
            {
                (new SC4ProShot_1(SC4PROConstant.BLECMD_Shot), new SC4ProShot_1_DataInfo { index = index, seq = 1, shotTime_year = (uint)time.Year % 100,
                    shotTime_month = (uint)time.Month, shotTime_day = (uint)time.Day, shotTime_hour = (uint)time.Hour, shotTime_min = (uint)time.Minute,
                    shotTime_sec = (uint)time.Second, club = (uint)club }),
                (new SC4ProShot_2(SC4PROConstant.BLECMD_Shot), new SC4ProShot_2_DataInfo { index = index, seq = 2, pressure = 1013.25f, temperature = 25, ballSpeed = ballSpeed }),
                (new SC4ProShot_3(SC4PROConstant.BLECMD_Shot), new SC4ProShot_3_DataInfo { index = index, seq = 3, clubSpeed = clubSpeed, launchAngle = launchAngle }),
                (new SC4ProShot_4(SC4PROConstant.BLECMD_Shot), new SC4ProShot_4_DataInfo { index = index, seq = 4, totalSpin = totalSpin }),
                (new SC4ProShot_5(SC4PROConstant.BLECMD_Shot), new SC4ProShot_5_DataInfo { index = index, seq = 5, launchDirection = sideAngle, tilt = spinAxis }),
                (new SC4ProShot_6(SC4PROConstant.BLECMD_Shot), new SC4ProShot_6_DataInfo { index = index, seq = 6, backSpin = (uint)(totalSpin * Mathf.Cos(axis)),
                    sideSpin = (short)(totalSpin * Mathf.Sin(axis)), spinAxis = (short)spinAxis }),
            };
            foreach (var part in parts)
            {
                byte[] frame;
                part.message.SetData(part.data);
                if (!part.message.ComposeMessage(SC4PROConstant.BLECMD_Shot, out frame) || !device.SC4_Notify(SC4PROConstant.UUID_RX_FULL, frame))
                    return false;
            }
            return true;
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        // A closed standard input's number goes to the first file the runtime opens (an assembly), which is no input.
        private static bool InputClosed()
        {
            var target = new byte[4096];
            int n = readlink("/proc/self/fd/0", target, target.Length);
            string file = n > 0 ? Encoding.UTF8.GetString(target, 0, n) : "";
            return AppDomain.CurrentDomain.GetAssemblies().Any(a => !a.IsDynamic && a.Location == file);
        }

        // The active object at a path in the scene; reported when there is none.
        private static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
                Report("no object at " + path);
            return go;
        }

        private static void Report(string text)
        {
            Console.WriteLine("[Player] " + text + " (skipped)");
        }
    }
}
