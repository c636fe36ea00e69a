/*
 * Sends ASCII commands to a tee-up unit over the inherited serial port. Reset writes "tr\n\r" and
 * Move writes "n" with a one-digit player number; each waits 150 ms after writing.
 */
using System;
using System.Xml;
using System.Text;
using System.Threading;

namespace PeripheralDevice
{
	public class AutoTeeupMirip2 : HWAutoTeeup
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
			// Blocks until a 0xff byte arrives, gathering the earlier bytes as characters.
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
			String strTemp = "tr\n\r";
			encoder.GetBytes(strTemp, 0, strTemp.Length, array, 0);

			comm.Write(array, 0, array.Length);
			Thread.Sleep(150);
		}

		public override void Move(int nPlayerNum, bool bTeeShot, int nTeeHeight)
		{
			{
				Encoding encoder = Encoding.ASCII;
				// Only nPlayerNum is sent; bTeeShot and nTeeHeight do not affect the frame.
				byte[] array = new byte[2];

                // Player 3 gives "n3", two bytes with no line ending. A player number of 10 or
                // more, or a negative one, gives three characters, and GetBytes throws since the
                // buffer holds two.
                string strTemp = string.Format("n{0:d1}", nPlayerNum);
                encoder.GetBytes(strTemp, 0, strTemp.Length, array, 0);
				comm.Write(array, 0, array.Length);
                Thread.Sleep(150);
            }
        }
    }
}
