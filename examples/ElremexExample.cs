using System;
using System.IO.Ports;
using System.Threading;
using AutoTee_Elremex_DLL;

namespace Examples
{
    /// <summary>
    /// AutoTeeElremexDLL (Elremex_Class): opens the port (9600 8N1), moves the tee to the height, prints what the
    /// device sent back within two seconds, and closes the port.
    /// </summary>
    public static class ElremexExample
    {
        public static void Run(string[] a)
        {
            var tee = new Elremex_Class();
            tee.Open(a[0], 9600, 8, Parity.None, StopBits.One, Handshake.None);
            Console.WriteLine("move to " + a[1] + ": " + tee.Moves(int.Parse(a[1])));
            Thread.Sleep(2000);
            Console.WriteLine("reply: " + tee.GetValue());
            tee.CommsDestroy();
            Console.WriteLine("port open: " + tee.comms.IsOpen);
        }
    }
}
