// Stand-in for the launch monitor's BLE library (sc4_ble): it simulates the devices named by the
// SC4_BLE_DEVICES setting (environment variable, names separated by commas), with no radio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace sc4_ble
{
    public class SC4_BleLib
    {
        private const string ServiceUuid = "50340001-2065-6964-6461-63676E697773";
        private const byte CmdDfu = 0x75;

        public static string gSvcName;
        public int gDFUMode;

        private readonly List<string> foundDevices = new List<string>();
        private string connectedDevice;
        private bool subscribed;
        private bool dfuReady;

        private static IEnumerable<string> SimulatedDevices()
        {
            string setting = Environment.GetEnvironmentVariable("SC4_BLE_DEVICES") ?? string.Empty;
            return setting.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
        }

        public string SC4_Scan_Devices()
        {
            foundDevices.Clear();
            foundDevices.AddRange(SimulatedDevices());
            return string.Join(",", foundDevices);
        }

        public string SC4_Connect_Device(string deviceName)
        {
            if (!foundDevices.Contains(deviceName))
                return "ERROR.Open: " + deviceName + " not found";
            connectedDevice = deviceName;
            return "OK.Open: " + deviceName;
        }

        public string SC4_Disconnect_Device()
        {
            connectedDevice = null;
            subscribed = false;
            return "OK.Close";
        }

        /// <summary>
        /// Frames the device sends on a subscribed characteristic: (characteristic UUID, bytes).
        /// </summary>
        public event Action<string, byte[]> Notified;

        /// <summary>
        /// The command frames the device took, in order.
        /// </summary>
        public List<byte[]> Written { get; } = new List<byte[]>();

        /// <summary>
        /// Input side of the simulation: the device sends this frame to the subscriber, as a shot
        /// or an answer would arrive. False when nothing is subscribed.
        /// </summary>
        public bool SC4_Notify(string characteristic, byte[] frame)
        {
            var notified = Notified;
            if (!subscribed || notified == null)
                return false;
            notified(characteristic, frame);
            return true;
        }

        public string SC4_GetServiceList()
        {
            if (connectedDevice == null)
                return "ERROR.NotConnected";
            gSvcName = ServiceUuid;
            return gSvcName;
        }

        public string SC4_Subscribe_Characteristics(string deviceName, string characteristic)
        {
            if (deviceName != connectedDevice || string.IsNullOrEmpty(gSvcName))
                return "ERROR.Subscribe";
            subscribed = true;
            return "OK.Subscribe";
        }

        /// <summary>
        /// Takes a frame as hex bytes separated by spaces: 'S', command, payload, 'E', and a checksum
        /// that brings the byte total to 0 mod 256. The DFU command puts the device in DFU mode.
        /// </summary>
        public string SC4_WriteCommand(string hexBytes)
        {
            if (!subscribed)
                return "ERROR.Write: not subscribed";
            byte[] frame = hexBytes.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(h => Convert.ToByte(h, 16)).ToArray();
            if (frame.Length < 4 || frame[0] != (byte)'S' || frame[frame.Length - 2] != (byte)'E'
                || frame.Aggregate(0, (sum, b) => sum + b) % 256 != 0)
                return "ERROR.Write: bad frame";
            if (frame[1] == CmdDfu)
                dfuReady = true;
            lock (Written)
                Written.Add(frame);
            return "OK.Write";
        }

        /// <summary>
        /// Uploads the init packet (.dat) and the image (.bin) on its own thread; gDFUMode is 1
        /// until it is done. A missing or empty file fails at once.
        /// </summary>
        public string SC4_DFU1(string datPath, string binPath, string dfuCmd)
        {
            if (!dfuReady)
                return "ERROR.DFU: device not in DFU mode";
            byte[] dat = File.ReadAllBytes(datPath);
            byte[] bin = File.ReadAllBytes(binPath);
            if (dat.Length == 0 || bin.Length == 0)
                throw new InvalidDataException("empty firmware file");
            gDFUMode = 1;
            new Thread(() =>
            {
                const int chunk = 4096;
                for (int sent = 0; sent < dat.Length + bin.Length; sent += chunk)
                    Thread.Sleep(5);
                dfuReady = false;
                gDFUMode = 0;
            }) { IsBackground = true }.Start();
            return "OK.DFU";
        }
    }
}
