/*
 * Sends ASCII commands to a tee-up unit over the inherited serial port. Reset writes "tr" and Move
 * writes "t" with a two-digit height; each ends with "\n\r" and is followed by a 150 ms pause.
 */
using System;
using System.Xml;
using System.Text;
using System.Threading;

namespace PeripheralDevice
{
	public class AutoTeeupMirip : HWAutoTeeup
	{
        protected override void Init(ref XmlReader reader)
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
        private void DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{
			string rxString = "";
			// Blocks until a 0xff byte is read; the bytes before it become characters.
			byte rx = (byte)comm.ReadByte();

			while (rx != 0xff)
			{
				rxString += ((char)rx).ToString();
				rx = (byte)comm.ReadByte();
			}
        }
		public override void Reset()
		{
			byte[] array = new byte[4];

			Encoding encoder = Encoding.ASCII;
			// The four characters fill the four-byte buffer exactly.
			String strTemp = "tr\n\r";
			encoder.GetBytes(strTemp, 0, strTemp.Length, array, 0);

			comm.Write(array, 0, array.Length);
			Thread.Sleep(150);
		}

		public override void Move(int nPlayerNum, bool bTeeShot, int nTeeHeight)
		{
			{
				Encoding encoder = Encoding.ASCII;
				byte[] array = new byte[5];

				// Heights 0 to 99 yield five characters, e.g. 7 gives "t07\n\r". A height of 100
				// or more, or any negative height, yields six characters, and GetBytes throws
				// because the buffer holds only five.
				string strTemp = string.Format("t{0:d2}\n\r", nTeeHeight);
				encoder.GetBytes(strTemp, 0, strTemp.Length, array, 0);
				comm.Write(array, 0, array.Length);
                Thread.Sleep(150);
			}
		}
    }
}
