/*
 * Sets a putting plate's side positions, surface pattern and hole cups through ASCII frames on the
 * inherited serial port. Init reads the offsets, scale and surface thresholds from XML and hooks
 * the port events. Move turns each side's value into a step from 0 to 50 and writes both sides in
 * one frame. Reset writes the surface pattern for all-zero inputs, then 0xff for both sides, then
 * a cup command. Every frame is 0x05, an ASCII command, then 0x04, followed by a 150 ms pause.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO.Ports;
using System.Threading;
using System.Text;

namespace PeripheralDevice
{
	public class PuttingPlateELREMEX2 : HWPuttingPlate
	{
		private readonly int CTAG2_HOLECUP_OPEN1 = 0x01;
		private readonly int CTAG2_HOLECUP_OPEN2 = 0x02;
		private readonly int CTAG2_HOLECUP_OPEN3 = 0x04;
		private readonly int CTAG2_HOLECUP_OPEN4 = 0x08;
		private readonly int CTAG2_HOLECUP_OPEN5 = 0x10;
		private readonly int CTAG2_HOLECUP_CLOSE = 0x00;
		private readonly int CTAG2_HOLECUP_UNKNOWN = 0xffff;

		protected override void Init(ref XmlReader reader)
		{
			// 거리 기본기준 25mm
			reader.ReadToFollowing("PlateLeftPlat");
			// Each ReadToFollowing continues from the last position, so the XML must list
			// PlateLeftPlat, PlaterightPlat, PlateRate, SurfaceMiddle and SurfaceTop in that
			// order.
			nPlateLeftPlat = reader.ReadElementContentAsInt();
			reader.ReadToFollowing("PlaterightPlat");
			nPlaterightPlat = reader.ReadElementContentAsInt();

			// 거리산정시 패이트의 위치?
			reader.ReadToFollowing("PlateRate");
			fPlateRate = reader.ReadElementContentAsFloat();

			// 그린컨디션상 중간값의 기준. 빨간색 인식위치
			reader.ReadToFollowing("SurfaceMiddle");
			fSurfaceMiddle = reader.ReadElementContentAsFloat();

			// 그린컨디션상 상위값의 기준.(파란 인식위치)
			reader.ReadToFollowing("SurfaceTop");
			fSurfaceTop = reader.ReadElementContentAsFloat();
            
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

			// Reads only bytes already buffered, stopping at 0xff or when none remain.
			while (comm.BytesToRead > 0)
			{
				byte rx = (byte)comm.ReadByte();
				if (rx == 0xff) break;
				rxString += ((char)rx).ToString();
			}
		}
		public override void Reset()
		{
			// With thresholds above zero, all six inputs fall below middle and each packs as 3, so
			// the value sent is 0x0fff.
			SendPlateSurface(0, 0, 0, 0, 0, 0);
			// 0xff on both sides formats as "ffff", outside the 0 to 50 range Move sends.
			SendPlate(0xff, 0xff);

			SendHolecup(CTAG2_HOLECUP_CLOSE);
		}

		public override bool Move(float fLeft, float fRight)
		{
			// Worked example with fPlateRate 1 and both offsets 25: fLeft 0.1 becomes 10, then 35.
			// An input of -0.3 becomes -5 and is clamped to 0.
			fLeft *= fPlateRate;
			fRight *= fPlateRate;

			fLeft *= 100;
			fRight *= 100;

			fLeft += nPlateLeftPlat;
			fRight += nPlaterightPlat;

			if (fLeft < 0)
			{
				fLeft = 0;
			}
			if (fLeft > 50)
			{
				fLeft = 50;
			}
			if (fRight < 0)
			{
				fRight = 0;
			}
			if (fRight > 50)
			{
				fRight = 50;
			}

			// The cast truncates toward zero, so 35.9 is sent as 35. SendPlate returns true on
			// every path.
			return SendPlate((int)fLeft, (int)fRight);
		}

		protected bool SendPlate(int nLeft, int nRight)
		{
			Encoding encoder = Encoding.ASCII;
			byte[] sendData = new byte[25];

			sendData[0] = 0x05;
			// Right is written before left, two lowercase hex digits each: right 35 and left 10
			// give "230a". Values over 255 would lengthen the string; Move keeps both within 0 to
			// 50.
			string s1 = string.Format("{0:s}{1:x2}{2:x2}", "00WSB06%DW00101", nRight, nLeft);
			encoder.GetBytes(s1, 0, s1.Length, sendData, 1);
			// Byte 20 follows the 19 command characters, so 21 bytes are written.
			sendData[20] = 0x04;
			int length = 1 + s1.Length + 1;
			comm.Write(sendData, 0, length);

			Thread.Sleep(150); // DANGER !!! 통신 부하방지

			return true;
		}

		bool SendPlateSurface(float fLeft1, float fLeft2, float fLeft3, float fRight1, float fRight2, float fRight3)
		{
			int state1 = 3, state2 = 3, state3 = 3, state4 = 3, state5 = 3, state6 = 3;
			int finalState = 0;

			// Each input maps to 3 below fSurfaceMiddle, 2 at or above it, and 1 at or above
			// fSurfaceTop. The top checks run second, so they override.
			if (fLeft1 >= fSurfaceMiddle) state1 = 2;
			if (fLeft2 >= fSurfaceMiddle) state2 = 2;
			if (fLeft3 >= fSurfaceMiddle) state3 = 2;
			if (fRight1 >= fSurfaceMiddle) state4 = 2;
			if (fRight2 >= fSurfaceMiddle) state5 = 2;
			if (fRight3 >= fSurfaceMiddle) state6 = 2;

			if (fLeft1 >= fSurfaceTop) state1 = 1;
			if (fLeft2 >= fSurfaceTop) state2 = 1;
			if (fLeft3 >= fSurfaceTop) state3 = 1;
			if (fRight1 >= fSurfaceTop) state4 = 1;
			if (fRight2 >= fSurfaceTop) state5 = 1;
			if (fRight3 >= fSurfaceTop) state6 = 1;

			// Packs the six codes two bits each, fLeft1 in the lowest bits and fRight3 in the
			// highest. With fLeft1 at top and the rest low, the value is 0xffd, sent as "0ffd".
			finalState = state6;
			finalState *= 4;
			finalState += state5;
			finalState *= 4;
			finalState += state4;
			finalState *= 4;
			finalState += state3;
			finalState *= 4;
			finalState += state2;
			finalState *= 4;
			finalState += state1;

			Encoding encoder = Encoding.ASCII;
			byte[] sendData = new byte[25];

			// 현황올림
			sendData[0] = 0x05;
			string s1 = string.Format("{0:s}{1:x4}", "00WSB06%DW00301", finalState);
			encoder.GetBytes(s1, 0, s1.Length, sendData, 1);
			sendData[20] = 0x04;
			int length = 1 + s1.Length + 1;

			comm.Write(sendData, 0, length);
            Thread.Sleep(150);

			return true;
		}

		protected void SendHolecup(int state)
		{
			int ctagState;

			if (state == PUTTINGPLATE_HOLECUP_CLOSE) ctagState = CTAG2_HOLECUP_CLOSE;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN1) ctagState = CTAG2_HOLECUP_OPEN1;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN2) ctagState = CTAG2_HOLECUP_OPEN2;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN3) ctagState = CTAG2_HOLECUP_OPEN3;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN4) ctagState = CTAG2_HOLECUP_OPEN4;
			else if (state == PUTTINGPLATE_HOLECUP_OPEN5) ctagState = CTAG2_HOLECUP_OPEN5;
			else
			{
				// Any state outside the listed cases sends "ffff".
				ctagState = CTAG2_HOLECUP_UNKNOWN;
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
			string s1 = string.Format("00RSB06%DW00001");
			encoder.GetBytes(s1, 0, s1.Length, sendData, 1);
			// No value digits follow the fifteen-character read command, so 0x04 goes at byte 16
			// and 17 bytes are sent.
			sendData[16] = 0x04;
			int length = 1 + s1.Length + 1;

			comm.Write(sendData, 0, length);
			Thread.Sleep(150);
		}
		/// <summary>
		/// Parses the same reply as PuttingPlateELREMEX, whose cup bits this plate writes too.
		/// </summary>
		protected int HoleInCheck(string rxString)
		{
			int startPos = rxString.IndexOf("00RSB0102");

			if (startPos != -1)
			{
				char[] temp = new char[4];
				// Throws ArgumentOutOfRangeException when fewer than four characters follow the
				// marker. A value with several bits set, such as "0003", returns no cup.
				rxString.CopyTo(startPos + 9, temp, 0, 4);

				if (temp[3] == '1') return PUTTINGPLATE_HOLECUP_IN_1;
				if (temp[3] == '2') return PUTTINGPLATE_HOLECUP_IN_2;
				if (temp[3] == '4') return PUTTINGPLATE_HOLECUP_IN_3;
				if (temp[3] == '8') return PUTTINGPLATE_HOLECUP_IN_4;
				// Cup 5 is bit 0x10, the low bit of the third digit.
				if ((temp[2] & 0x01) == 0x01) return PUTTINGPLATE_HOLECUP_IN_5;
			}
			return PUTTINGPLATE_HOLECUP_IN_NO;
		}

		/// <summary>
		/// Defaults used until Init overwrites them from the XML.
		/// </summary>
		int nPlateLeftPlat = 25;
		int nPlaterightPlat = 25;
		float fPlateRate = 1;

		float fSurfaceMiddle = 0.04f;
		float fSurfaceTop = 0.07f;
	}
}
