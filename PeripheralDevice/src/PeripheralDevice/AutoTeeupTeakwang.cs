/*
 * Drives a tee-up unit with three-byte frames: 0x02, one command byte, then 0x03. Each frame is
 * written to the inherited serial port and followed by a 150 ms pause.
 */
using System;
using System.Xml;
using System.Threading;

namespace PeripheralDevice
{
	public class AutoTeeupTeakwang : HWAutoTeeup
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
			// Blocks until a 0xff byte is read.
			byte rx = (byte)comm.ReadByte();

			while (rx != 0xff)
			{
				rxString += ((char)rx).ToString();
				rx = (byte)comm.ReadByte();
			}
		}
		public override void Reset()
		{
			byte[] array = new byte[] { 0x02, 0x00, 0x03 };

			// The reset command byte is the ASCII code of 'x', 0x78.
			array[1] = Convert.ToByte('x');
			comm.Write(array, 0, array.Length);
            Thread.Sleep(150);
		}

		public override void Move(int nPlayerNum, bool bTeeShot, int nTeeHeight)
		{
			{
				byte[] array = new byte[] { 0x02, 0x00, 0x03 };

				// The player number is sent as a raw byte, so player 2 gives 02 02 03.
				// Convert.ToByte throws OverflowException for values outside 0 to 255.
				array[1] = Convert.ToByte(nPlayerNum);
				comm.Write(array, 0, array.Length);
                Thread.Sleep(150);
			}
		}
    }
}
