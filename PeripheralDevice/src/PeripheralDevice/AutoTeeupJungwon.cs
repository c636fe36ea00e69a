/*
 * Drives an automatic tee-up unit over the inherited serial port. Init hooks the port events.
 * Reset and Move each write one text frame: "L" and a three-digit height, wrapped in 0x02 and 0x03
 * bytes.
 */
using System;
using System.Xml;
using System.Text;
using System.Threading;
namespace PeripheralDevice
{
	public class AutoTeeupJungwon : HWAutoTeeup
	{
		protected override void Init(ref XmlReader reader )
		{
            comm.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(ErrorReceived);
            comm.PinChanged += new System.IO.Ports.SerialPinChangedEventHandler(PinChanged);
            comm.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(DataReceived);
            comm.Disposed += new EventHandler(Disposed);
        }
        private void Disposed(object sender, EventArgs e)
        {
        }
        private void ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
        {
        }
        private void PinChanged(object sender, System.IO.Ports.SerialPinChangedEventArgs e)
        {
        }
        private void OnDestroy()
		{
			if (comm.IsOpen)
			{
				comm.Close();
			}
		}
        private void OnApplicationQuit()
        {
            if (comm.IsOpen)
            {
                comm.Close();
            }
        }
        private void DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{
			string rxString = "";
			// Blocks on ReadByte until a 0xff byte arrives, gathering the bytes before it as
			// characters.
			byte rx = (byte)comm.ReadByte();

			while (rx != 0xff)
			{
				rxString += ((char)rx).ToString();
				rx = (byte)comm.ReadByte();
			}
        }
		public override void Reset()
		{
            
            // Height 0 formats as "L000", so the reset frame is 0x02 'L' '0' '0' '0' 0x03.
            string strTemp = string.Format("L{0:d3}", 0); //초기값 0
            strTemp = (char)0x02 + strTemp + (char)0x03;
            byte[] sendData = Encoding.Default.GetBytes(strTemp);
            comm.Write(sendData, 0, sendData.Length);
		}

		public override void Move(int nPlayerNum, bool bTeeShot, int nTeeHeight)
		{
            {
                // A height of 45 gives "L045". Values above 999, or below zero, give a longer
                // field, which is sent as is.
                string strTemp = string.Format("L{0:d3}", nTeeHeight);
                strTemp = (char)0x02 + strTemp + (char)0x03;
                byte[] sendData = Encoding.Default.GetBytes(strTemp);
                comm.Write(sendData, 0, sendData.Length);

                // Waits 150 ms after each write before the next call can send.
                Thread.Sleep(150);
            }
        }
	}
}
