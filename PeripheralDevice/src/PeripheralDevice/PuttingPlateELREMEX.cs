/*
 * Controls a putting plate and its hole cups through ASCII frames on the inherited serial port.
 * Init reads plateLeft, Plateright, ACTIVE_MIN and ACTIVE_MAX from XML and hooks the port events.
 * Move classifies each side's value as top, middle or bottom and sends one bit per side; Reset
 * sends both middle bits and then a cup command. Every outgoing frame is 0x05, an ASCII command,
 * then 0x04, followed by a 150 ms pause.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO.Ports;
using System.Threading;
using System.Text;

namespace PeripheralDevice
{
	public class  PuttingPlateELREMEX : HWPuttingPlate
	{
		private readonly int	CTAG1_LEFT_TOP = 0x01;
		private readonly int	CTAG1_LEFT_MIDDLE = 0x02;
		private readonly int CTAG1_LEFT_BOTTOM = 0x04;
		private readonly int CTAG1_RIGHT_TOP = 0x08;
		private readonly int CTAG1_RIGHT_MIDDLE = 0x10;
		private readonly int CTAG1_RIGHT_BOTTOM = 0x20;

		private readonly int CTAG1_HOLECUP_OPEN1 = 0x01;
		private readonly int CTAG1_HOLECUP_OPEN2 = 0x02;
		private readonly int CTAG1_HOLECUP_OPEN3 = 0x04;
		private readonly int CTAG1_HOLECUP_OPEN4 = 0x08;
		private readonly int CTAG1_HOLECUP_OPEN5 = 0x10;
		private readonly int CTAG1_HOLECUP_CLOSE = 0x00;
		private readonly int CTAG1_HOLECUP_UNKNOWN = 0xffff;


		protected override void Init(ref XmlReader reader)
		{
			// ReadToFollowing only moves forward, so the XML must list these four elements in this
			// order, with these exact case-sensitive names.
			reader.ReadToFollowing("plateLeft");
            plateLeft = reader.ReadElementContentAsFloat();

			// 오차 입력값
			reader.ReadToFollowing("Plateright");
			plateRight = reader.ReadElementContentAsFloat();
            


            reader.ReadToFollowing("ACTIVE_MIN");
			ACTIVE_MIN = reader.ReadElementContentAsFloat();
			reader.ReadToFollowing("ACTIVE_MAX");
			ACTIVE_MAX = reader.ReadElementContentAsFloat();
            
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

			// Reads only what is already buffered, stopping at a 0xff byte or when the buffer is
			// empty.
			while (comm.BytesToRead > 0)
			{
				byte rx = (byte)comm.ReadByte();
				if (rx == 0xff) break;
				rxString += ((char)rx).ToString();
			}
		}
		public override void Reset()
		{
			SendPlate(CTAG1_LEFT_MIDDLE);
			SendPlate(CTAG1_RIGHT_MIDDLE);
			SendHolecup(CTAG1_HOLECUP_CLOSE);
		}

		public override bool Move(float fLeft, float fRight)
		{
			bool success = true;

			// With plateLeft 0.05, an input of 0.08 sends the top bit, -0.08 the bottom bit and
			// 0.03 the middle bit. Exactly ±0.05 counts as middle.
			if (fLeft > plateLeft)
			{
				success &= SendPlate(CTAG1_LEFT_TOP);
			}
			else if (fLeft < -plateLeft)
			{
				success &= SendPlate(CTAG1_LEFT_BOTTOM);
			}
			else
			{
				success &= SendPlate(CTAG1_LEFT_MIDDLE);
			}
			if (fRight > plateRight)
			{
				success &= SendPlate(CTAG1_RIGHT_TOP);
			}
			else if (fRight < -plateRight)
			{
				success &= SendPlate(CTAG1_RIGHT_BOTTOM);
			}
			else
			{
				success &= SendPlate(CTAG1_RIGHT_MIDDLE);
			}
			// SendPlate returns true on every path, so this is true unless a write throws.
			return success;
		}

		protected bool SendPlate(int state)
		{
			Encoding encoder = Encoding.ASCII;
			byte[] sendData = new byte[25];

			sendData[0] = 0x05;
			// Fifteen command characters plus four lowercase hex digits fill bytes 1 to 19; e.g.
			// state 0x10 ends in "0010". Byte 20 is 0x04, so 21 bytes go out.
			string s1 = string.Format("{0:s}{1:x4}", "00WSB06%DW00101", state);
			encoder.GetBytes(s1, 0, s1.Length, sendData, 1);
			sendData[20] = 0x04;
			int length = 1 + s1.Length + 1;
			comm.Write(sendData, 0, length);
            Thread.Sleep(150); // DANGER !!! 통신 부하방지

			return true;
		}
		protected void SendHolecup(int state)
		{
			int ctagState;

			if (state == PUTTINGPLATE_HOLECUP_CLOSE) ctagState = CTAG1_HOLECUP_CLOSE;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN1) ctagState = CTAG1_HOLECUP_OPEN1;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN2) ctagState = CTAG1_HOLECUP_OPEN2;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN3) ctagState = CTAG1_HOLECUP_OPEN3;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN4) ctagState = CTAG1_HOLECUP_OPEN4;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN5) ctagState = CTAG1_HOLECUP_OPEN5;
			else
			{
				// Any state outside the listed cases sends "ffff".
				ctagState = CTAG1_HOLECUP_UNKNOWN;
			}

			Encoding encoder = Encoding.ASCII;
			byte[] sendData = new byte[25];

			// 뭔가 검출해서 벌리는 것
			sendData[0] = 0x05;
			string s1 = string.Format("{0:s}{1:x4}", "00WSB06%DW00201", ctagState);
			encoder.GetBytes(s1, 0, s1.Length, sendData, 1);
			sendData[20] = 0x04;
			int length = 1 + s1.Length + 1;

			comm.Write(sendData, 0, length);
            Thread.Sleep(150);
		}
		protected void SendHolecupCheck()
		{
			Encoding encoder = Encoding.ASCII;
			byte[] sendData = new byte[25];

			// 홀컵 체크함
			sendData[0] = 0x05;
			// This read command has no value digits, so it is fifteen characters long. The 0x04
			// sits at byte 16, giving 17 bytes.
			string s1 = string.Format("00RSB06%DW00001");
			encoder.GetBytes(s1, 0, s1.Length, sendData, 1);
			sendData[16] = 0x04;
			int length = 1 + s1.Length + 1;

			comm.Write(sendData, 0, length);
            Thread.Sleep(150);
		}
		protected int HoleInCheck(string rxString)
		{
			int startPos = rxString.IndexOf("00RSB0102");

			if (startPos != -1)
			{
				char[] temp = new char[4];
				// Throws ArgumentOutOfRangeException if fewer than four characters follow the
				// marker.
				rxString.CopyTo(startPos + 9, temp, 0, 4);

				if (temp[3] == '1') return PUTTINGPLATE_HOLECUP_IN_1;
				if (temp[3] == '2') return PUTTINGPLATE_HOLECUP_IN_2;
				if (temp[3] == '4') return PUTTINGPLATE_HOLECUP_IN_3;
				if (temp[3] == '8') return PUTTINGPLATE_HOLECUP_IN_4;
				// The reply "00RSB01020010" gives the digits "0010": the last digit is '0' and '1'
				// has an odd character code, so cup 5 is reported. Two bits set, as in "0003",
				// match no case and return no cup.
				if ((temp[2] & 0x01) == 0x01) return PUTTINGPLATE_HOLECUP_IN_5;
			}
			return PUTTINGPLATE_HOLECUP_IN_NO;
		}

		/// <summary>
		/// Dead-band half-widths used by Move; Init replaces them with the XML values.
		/// </summary>
		float plateLeft = 0.05f;
		float plateRight = 0.05f;
	}
}
