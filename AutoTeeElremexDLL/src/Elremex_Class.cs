/*
 * Manages one RS232 link to a device. Open stores the settings, opens the port and starts a
 * background thread that appends each received character to strRxData, which GetValue returns.
 * Moves sends a framed height command, then closes the port, stops the reader thread and reopens
 * the port with the stored settings before starting a new reader. Open must run first, since the
 * other methods use comms and thr.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Text;
using System.Runtime.CompilerServices;

namespace AutoTee_Elremex_DLL
{
    public class Elremex_Class
    {
        public SerialPort comms = null;   // RS232 Port
        public string strRxData = "";
        private Thread thr = null;
        /// <summary>
        /// Kept so Moves can rebuild an identical port after closing it.
        /// </summary>
        private string port    = null;      // RS232 Setting Values
        private int baudRate   = 0;
        private int dataBits   = 0;
        private Parity parity       = Parity.None;
        private StopBits stopBits   = StopBits.None;
        private Handshake handShake = Handshake.None;
        
        public void Open(string _port, int _baudRate, int _dataBits, 
            Parity _parity, StopBits _stopBits, Handshake _handShake)
        {
            port        = _port.ToUpper().Trim();
            baudRate    = _baudRate;
            dataBits    = _dataBits;
            parity      = _parity;
            stopBits    = _stopBits;
            handShake   = _handShake;

            comms = new SerialPort();
            comms.Encoding = System.Text.Encoding.Default;
            comms.PortName = _port.ToUpper().Trim();
            comms.BaudRate = _baudRate;
            comms.DataBits = _dataBits;
            comms.Parity   = _parity;
            comms.StopBits = _stopBits;
            comms.Handshake = _handShake;
            comms.Open();

            if (comms.IsOpen)
            {
                // The reader starts only when the port really opened.
                thr = new Thread(new ThreadStart(ThreadFunc));
                thr.Start();
            }
        }
        public void CommsDestroy()
        {
            if (comms.IsOpen)
            {
                comms.Close();
                comms.Dispose();
            }
            if (thr.IsAlive)
                thr.Abort();
        }
        public void ThreadFunc()
        {
            while (true)
            {
                // ReadChar blocks until a character arrives, so the loop ends through Abort or when the port is closed.
                char cData;
                try { cData = (char)comms.ReadChar(); }
                catch (Exception) { break; }
                // strRxData is never cleared, so it keeps every character received since Open,
                // across the reopenings done by Moves.
                strRxData += cData;
                // Between reads, incoming characters wait in the port's receive buffer.
                Thread.Sleep(150);
            }
        }

        public string Moves(int nTeeHeight)
        {
            if (comms.IsOpen)
            {              
                // The command is framed by STX (0x02) and ETX (0x03); for example, nTeeHeight 25
                // gives STX, "L025", ETX.
                string str = (char)0x02 + "L0" +  nTeeHeight.ToString() + (char)0x03;
                comms.Write(str);
                // The port is closed right after the write, so the reply is read by the new reader
                // thread on the reopened port.
                comms.Close();
                comms.Dispose();
                if (thr.IsAlive)   thr.Abort();
                Thread.Sleep(150);
                comms = new SerialPort();
                comms.Encoding = System.Text.Encoding.Default;
                comms.PortName = port.ToUpper().Trim();
                comms.BaudRate = baudRate;
                comms.DataBits = dataBits;
                comms.Parity = parity;
                comms.StopBits = stopBits;
                comms.Handshake = handShake;
                comms.Open();
                thr = new Thread(new ThreadStart(ThreadFunc));
                thr.Start();
                
                return "Moves_ok";
            }
            else
                return "Moves_fail";

        }
        
        public string GetValue() { return strRxData; }

    }
}
