/*
 * Runs a Bluetooth LE firmware update from the command line, taking a device name and two file
 * paths. An invisible one-pixel form keeps a Windows Forms message loop running, and its Load
 * event starts the update on a background thread. That thread scans, connects, polls for a service
 * name, subscribes, writes a fixed command, starts the transfer, then waits on gDFUMode. Every
 * path ends the process through Environment.Exit.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using sc4_ble;

namespace BLE_Background_Updater
{
    internal static class Program
    {
        /// <summary>
        /// One shared instance, used only by the worker thread; gSvcName is read statically,
        /// gDFUMode through this instance.
        /// </summary>
        static sc4_ble.SC4_BleLib sc4Lib = new sc4_ble.SC4_BleLib();

        [STAThread]
        static void Main(string[] args)
        {
            // Exit codes: 1 = missing arguments, 2 = connect failed, 3 = no service found, 4 =
            // unhandled exception or a transfer not ended in ten minutes, 0 = update finished.
            if (args.Length < 3) Environment.Exit(1);

            string targetDevice = args[0];
            string datPath = args[1];
            string binPath = args[2];

            // The form exists only so Application.Run has a loop to drive; it has no border and no
            // taskbar entry, and it is fully transparent.
            Form dummy = new Form();
            dummy.Opacity = 0;
            dummy.ShowInTaskbar = false;
            dummy.FormBorderStyle = FormBorderStyle.None;
            dummy.Size = new System.Drawing.Size(1, 1);

            dummy.Load += (sender, e) => {
                Thread dfuThread = new Thread(() => RunDFU(targetDevice, datPath, binPath));
                // As a background thread it cannot keep the process alive, so the process ends
                // through the Exit calls in RunDFU.
                dfuThread.IsBackground = true;
                dfuThread.Start();
            };

            Application.Run(dummy);
        }

        private static void RunDFU(string targetDevice, string datPath, string binPath)
        {
            try
            {
                sc4Lib.SC4_Scan_Devices();
                // Fixed three-second wait for the scan before connecting.
                Thread.Sleep(3000);

                string status = sc4Lib.SC4_Connect_Device(targetDevice);
                if (status.Contains("ERROR.Open")) Environment.Exit(2);

                int retries = 0;
                // Up to 30 polls, 500 ms apart, about fifteen seconds in all.
                while (string.IsNullOrEmpty(SC4_BleLib.gSvcName) && retries < 30)
                {
                    sc4Lib.SC4_GetServiceList();
                    if (!string.IsNullOrEmpty(SC4_BleLib.gSvcName))
                    {
                        sc4Lib.SC4_Subscribe_Characteristics(targetDevice, "");
                        break;
                    }
                    Thread.Sleep(500);
                    retries++;
                }

                if (string.IsNullOrEmpty(SC4_BleLib.gSvcName)) Environment.Exit(3);

                string dfuCmd = "53 75 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 45 F3";
                sc4Lib.SC4_WriteCommand(dfuCmd);
                Thread.Sleep(7000); 

                sc4Lib.SC4_DFU1(datPath, binPath, dfuCmd);

                // Waits while gDFUMode stays 1, for at most ten minutes: a transfer that stalls or loses
                // the device ends the updater with code 4.
                int waited = 0;
                while (sc4Lib.gDFUMode == 1)
                {
                    if (++waited > 600) Environment.Exit(4);
                    Thread.Sleep(1000);
                }

                Environment.Exit(0);
            }
            catch
            {
                Environment.Exit(4);
            }
        }
    }
}
