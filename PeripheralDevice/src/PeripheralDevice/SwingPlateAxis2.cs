/*
 * Turns a requested slope for a golf swing plate into actuator targets and writes them to the
 * inherited serial port. There is one class per hardware model, each deriving from HWSwingPlate.
 * Each class reads its calibration integers from XML in Init and hooks the port's events there, so
 * Init must run before any command is sent. Move passes the club number, tee flag and two slope
 * values to a private ConvertSlope, which overwrites its ref arguments with targets; Move then
 * frames those targets in that model's protocol. Flat sends each model's resting command, and
 * every serial write is followed by a blocking Thread.Sleep, so these calls hold the calling
 * thread for hundreds of milliseconds.
 */
using System.Xml; 
using System.Threading;
using System; 
using System.Text;
using System.IO.Ports;
using UnityEngine;
using Object = System.Object;

namespace PeripheralDevice
{ 
    /// <summary>
    /// Three-actuator plate driven with "SA" frames of two-character decimal fields, with RTS
    /// pulsed low then high as its reset.
    /// </summary>
    public class SwingPlateAxis2 : HWSwingPlate
    {

        #region CONSTRUCT
        public SwingPlateAxis2() 
        {
			Model = "Axis2";
        }
        #endregion

        #region Property
        /// <summary>
        /// Resting position of each actuator; Flat sends these unchanged, and ConvertSlope adds
        /// lift on top of them and falls back to them when a computed value would be lower.
        /// </summary>
        private Int32 tilt1;
        private Int32 tilt2;
        private Int32 tilt3;
        /// <summary>
        /// Maximum lift above rest for any one actuator, so actuator n never gets more than tilt n
        /// + highest from the angle mapping, e.g. tilt1 50 and highest 100 cap it at 150.
        /// </summary>
        private Int32 highest;
        /// <summary>
        /// Extra lift added to all three targets for non-tee shots with club numbers above 17 when
        /// the second slope is negative and C &lt; B; ironHigh does the same for club numbers up to
        /// 17.
        /// </summary>
        private Int32 putHigh;
        private Int32 ironHigh;
        /// <summary>
        /// Input slopes are multiplied by 0.1 * rate, so a rate of 10 passes them through unchanged
        /// and 20 doubles them.
        /// </summary>
        private Int32 rate;
        /// <summary>
        /// When 1, non-tee shots with club numbers above 17 are sent with no lift at all, the same
        /// as a tee shot.
        /// </summary>
        private Int32 green;
        #endregion
        
        #region VIRTUAL
        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="reader"></param>		
        protected override void Init(ref XmlReader reader)
        {
            // XmlReader only moves forward, so these elements must appear in the configuration in
            // exactly this order; one placed earlier is skipped and the search runs on to a later
            // match or the end.
            reader.ReadToFollowing("tilt1"); tilt1 = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("tilt2"); tilt2 = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("tilt3"); tilt3 = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("highest"); highest = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("putHigh"); putHigh = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("ironHigh"); ironHigh = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("rate"); rate = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("green"); green = reader.ReadElementContentAsInt();

            // SerialPort raises these events on its own worker thread, not the caller's;
            // subscribing again on a second Init would make each handler run twice.
            comm.ErrorReceived += new SerialErrorReceivedEventHandler(ErrorReceived);
            comm.PinChanged += new SerialPinChangedEventHandler(PinChanged);
            comm.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
            comm.Disposed += new EventHandler(Disposed);
        }

        /// <summary>
        /// 메모리에서 해지
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>		
        private void Disposed(Object sender, EventArgs e)
        {

        }

        /// 에러로 종료
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void ErrorReceived(Object sender, SerialErrorReceivedEventArgs e)
        {

        }

        /// <summary>
        /// SerialPinChangedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PinChanged(Object sender, SerialPinChangedEventArgs e)
        {

        }

        /// <summary>
        /// DataReceivedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            string value = "";
			// Reads one message byte by byte up to a 0xff terminator; ReadByte blocks until a byte
			// arrives or the port's read timeout throws, and the terminator itself is not added to
			// the text.
			byte data = (byte)comm.ReadByte();
			while (data != (byte)0xff)
			{
			    value += Convert.ToChar(data);
			    data = (byte)comm.ReadByte();
            }
        }

        /// <summary>
        /// 장비를 해지한다.
        /// </summary>		
        public override void Abort()
        {
			//==========================================================
			//== command 1 
			//==========================================================
			comm.RtsEnable = false;
            // The 150 ms pauses hold RTS low and then high long enough for the line change to
            // register, so one call takes about 300 ms.
            Thread.Sleep(150);
            comm.RtsEnable = true;
            Thread.Sleep(150);
        }

        /// <summary>
        /// 장비를 수평되게 한다.
        /// </summary>		
        public override void Flat()
        {

			// Runs the RTS reset before the rest position is sent, so the unit is reset on every
			// Flat.
			Abort(); //전부 한번씩 세팅을 해줘야한다. 
            //==========================================================
            //== command 2
            //==========================================================
            Send("SA", tilt1, tilt2, tilt3);
            // Same 200 ms gap and duplicate send as Move, so Flat takes about 0.3 s for the reset
            // plus 2 × 0.6 s for the two frames.
            Thread.Sleep(200); 
			Send("SA", tilt1, tilt2, tilt3);
		}

        /// <summary>
        /// 설정된 지형을 장비로 전송한다 
        /// </summary>
        /// <param name="golfClub">구 번호</param>
        /// <param name="teeShot">샷유무</param>
        /// <param name="x">x값</param>
        /// <param name="y">y값</param>			
        public override void Move(Int32 golfClub, Boolean teeShot, Single x,  Single y)
        {
            // Starts at zero only as a holder; ConvertSlope writes the third actuator's target
            // into it.
            Single z1 = 0;
            // On return x, y and z1 no longer hold slopes but the three actuator targets; the int
            // casts below drop their fractions, e.g. 253.79 becomes 253.
            ConvertSlope(golfClub, teeShot, ref x, ref y, ref z1);

            //==========================================================
            //== command 3
            //==========================================================
            // 한번으로는 정상동작하지 않아 2회 보낸다.

            Send("SA", (int)x , (int)y, (int)z1);
			Thread.Sleep(200);
			Send("SA", (int)x, (int)y, (int)z1);
		}
       
        /// <summary>
        /// Writes the command text, then each value as decimal ASCII, pausing 150 ms after every
        /// write, so one frame of four writes takes 600 ms.
        /// </summary>
        private void Send(string data, Int32 t1, Int32 t2, Int32 t3)
        {
            byte[] bs = Encoding.ASCII.GetBytes(data);
            comm.Write(bs, 0, bs.Length);
            Thread.Sleep(150);

            bs = Encoding.ASCII.GetBytes(t1.ToString());
            // Only the first two characters of each value are written, so 57 sends "57" and 150
            // sends "15"; a value that formats to one character, such as 7, makes Write throw
            // ArgumentException because the array is shorter than the count.
            comm.Write(bs, 0, 2);
            Thread.Sleep(150);

            bs = Encoding.ASCII.GetBytes(t2.ToString());
            comm.Write(bs, 0, 2);
            Thread.Sleep(150);

            bs = Encoding.ASCII.GetBytes(t3.ToString());
            comm.Write(bs, 0, 2);
            Thread.Sleep(150);
        }
        #endregion



        /// <summary>
        /// Reads two slopes from Z1 and Z2 and writes three actuator targets back into Z1, Z2 and
        /// Z3. It builds three lengths, shifts them so none is negative, caps them at 24.5, and
        /// subtracts the smallest. It then maps each remainder through asin onto a lift above its
        /// actuator's rest position.
        /// </summary>
        private void ConvertSlope(int golfClub, bool teeShot,  ref float Z1, ref float Z2, ref float Z3)
		{
			float actuator_up_length = 24.5f;
			// Scaled slopes; with rate 10 they equal the inputs.
			float z1 = 0.1f * rate* Z1;
			float z2 = 0.1f * rate * Z2;
			float A, B, C;
			float slopedTotalLength, horizontalLength01, horizontalLength02;
			float L_A_angle, C_B_angle;

			// The first slope raises exactly one of two lengths, chosen by its sign, by
			// sin(ToRadian(|z1|)) × 100; the other stays 0.
			if (z1 < 0)
			{
				L_A_angle = 0;
				horizontalLength01 = (float)Math.Sin(ToRadian((Math.Abs(z1)))) * 100 + L_A_angle;
			}
			else
			{
				horizontalLength01 = 0;
				L_A_angle = (float)Math.Sin(ToRadian((Math.Abs(z1)))) * 100 + horizontalLength01;
			}

			// The second slope starts from half the difference of the first two lengths and adds
			// or subtracts a sin·cos term by its sign, so a strongly negative z2 can drive this
			// length below zero.
			if (z2 >= 0)
			{
				slopedTotalLength = (float)Math.Sin(ToRadian((Math.Abs(z2)))) * 100 * (float)Math.Cos(ToRadian(z2)) + Math.Abs(L_A_angle - horizontalLength01) * 0.5f;
			}
			else
			{
				slopedTotalLength = (Math.Abs(L_A_angle - horizontalLength01)) * 0.5f - (float)Math.Sin(ToRadian((Math.Abs(z2)))) * 100 * (float)Math.Cos(ToRadian(z2));
			}


			// A negative third length is removed by raising the other two by the same amount,
			// keeping the differences between them while bringing the lowest back to 0.
			if (slopedTotalLength < 0)
			{
				horizontalLength01 = horizontalLength01 - slopedTotalLength;
				L_A_angle = L_A_angle - slopedTotalLength;
				slopedTotalLength = 0;
			}
			if (horizontalLength01 < 0)
			{
				horizontalLength01 = 0;

				L_A_angle = L_A_angle - horizontalLength01;
				slopedTotalLength = slopedTotalLength - horizontalLength01;
			}
			if (L_A_angle < 0)
			{
				horizontalLength01 = horizontalLength01 - L_A_angle;
				L_A_angle = 0;

				slopedTotalLength = slopedTotalLength - L_A_angle;
			}

			// Each length is capped at the 24.5 used as the divisor below, so every fraction stays
			// within asin's domain of [-1, 1].
			if (slopedTotalLength > actuator_up_length)
			{
				slopedTotalLength = actuator_up_length;
			}
			if (horizontalLength01 > actuator_up_length)
			{
				horizontalLength01 = actuator_up_length;
			}
			if (L_A_angle > actuator_up_length)
			{
				L_A_angle = actuator_up_length;
			}

			// tee is 1 for a tee shot, 0 for any other shot with a club number up to 17, and 2 for
			// higher club numbers.
			int tee = 0;

			if (teeShot == true)
				tee = 1;
			else if (golfClub <= 17)
				tee = 0;
			else
				tee = 2;


			// Subtracts the smallest length so the lowest actuator gets no lift, then divides by
			// 24.5; lengths s=5, h=0 and L=10 take the second branch and give A = 5/24.5 ≈ 0.204,
			// B = 0 and C = 10/24.5 ≈ 0.408.
			if (slopedTotalLength <= horizontalLength01 && slopedTotalLength <= L_A_angle)
			{

				A = 0;
				B = (horizontalLength01 - slopedTotalLength) / actuator_up_length;
				C = (L_A_angle - slopedTotalLength) / actuator_up_length;
				// Fractions under 0.001 are zeroed so tiny float remainders do not produce a small
				// lift.
				if (B < 0.001f)
				{
					B = 0;
				}
				if (C < 0.001f)
				{
					C = 0;
				}
			}
			else if (horizontalLength01 <= slopedTotalLength && horizontalLength01 <= L_A_angle)
			{
				B = 0;

				A = (slopedTotalLength - horizontalLength01) / actuator_up_length;
				C = (L_A_angle - horizontalLength01) / actuator_up_length;
				if (A < 0.001f)
				{
					A = 0;
				}
				if (C < 0.001f)
				{
					C = 0;
				}
			}
			else
			{
				C = 0;
				A = (slopedTotalLength - L_A_angle) / actuator_up_length;
				B = (horizontalLength01 - L_A_angle) / actuator_up_length;
				if (B < 0.001f)
				{
					B = 0;
				}
				if (A < 0.001f)
				{
					A = 0;
				}
			}

			// Tee shots always get a level plate, whatever slope was requested.
			if (tee == 1)
			{
				A = 0;
				B = 0;
				C = 0;
			}
			// Applies the green setting: club numbers above 17 on a non-tee shot are also sent
			// level.
			if (green == 1 && tee == 2)
			{
				A = 0;
				B = 0;
				C = 0;
			}

			float A_1 = tilt1;
			float A_2 = tilt2;
			float A_3 = tilt3;

			// Turns each fraction into an angle with asin and scales it by 6.7931 onto the
			// actuator's own range above rest; 0.5 gives 30 × 6.7931 ≈ 203.79, and 1 gives about
			// 611.4 before the highest cap.
			A_1 = (ToDegree((float)Math.Asin(A))) * 6.7931f + tilt1;
			if (A_1 > tilt1 + highest)
				A_1 = tilt1 + highest;

			A_2 = (ToDegree((float)Math.Asin(B))) * 6.7931f + tilt2;
			if (A_2 > tilt2 + highest)
				A_2 = tilt2 + highest;

			A_3 = (ToDegree((float)Math.Asin(C))) * 6.7931f + tilt3;

			if (A_3 > tilt3 + highest)
				A_3 = tilt3 + highest;


			// Extra lift applies only when the second slope is negative and C < B; its sum is
			// capped again at rest plus highest.
			if (tee == 2)
			{
				if (C < B && z2 < 0)
				{
					Z1 = A_1 + putHigh;
					Z2 = A_2 + putHigh;
					Z3 = A_3 + putHigh;
					if (Z1 > tilt1 + highest)
						Z1 = tilt1 + highest;
					if (Z2 > tilt2 + highest)
						Z2 = tilt2 + highest;
					if (Z3 > tilt3 + highest)
						Z3 = tilt3 + highest;
				}
				else
				{
					Z1 = A_1;
					Z2 = A_2;
					Z3 = A_3;
				}
			}
			else if (tee == 0)
			{
				// Same rule as the branch above but with ironHigh, for club numbers up to 17.
				if (C < B && z2 < 0)
				{
					Z1 = A_1 + ironHigh;
					Z2 = A_2 + ironHigh;
					Z3 = A_3 + ironHigh;
					if (Z1 > tilt1 + highest)
						Z1 = tilt1 + highest;
					if (Z2 > tilt2 + highest)
						Z2 = tilt2 + highest;
					if (Z3 > tilt3 + highest)
						Z3 = tilt3 + highest;
				}
				else
				{
					Z1 = A_1;
					Z2 = A_2;
					Z3 = A_3;
				}
			}
			else
			{
				Z1 = A_1;
				Z2 = A_2;
				Z3 = A_3;
			}

			// 값이 좌대 업볼륨이내인지 확인

			if (A_1 < tilt1)
			{
				// Compares the mapped values A_n with rest, not the sums that include the extra
				// lift, and resets a target to its rest value when the mapped value lies below it.
				Z1 = tilt1;
			}
			if (A_2 < tilt2)
			{
				Z2 = tilt2;
			}
			if (A_3 < tilt3)
			{
				Z3 = tilt3;
			}
		}
	}


    /// <summary>
    /// SwingPlate - Axis
    /// </summary>
    public class SwingPlateAxis3 : HWSwingPlate
    {

        #region CONSTRUCT
        /// <summary>
        /// 기본 생성자 
        /// </summary>
        public SwingPlateAxis3() 
        {
            // Four-actuator variant of the same "SA" protocol, in which a move lifts at most one
            // actuator.
            Model = "Axis3";
        }
        #endregion

        #region Property
        private Int32 tilt1;
        private Int32 tilt2;
        private Int32 tilt3;
        /// <summary>
        /// Resting position of the fourth actuator, sent as the last field of every frame.
        /// </summary>
        private Int32 tilt4;
        private Int32 highest;
        private Int32 rate;
        private Int32 green;
        #endregion

        #region VIRTUAL
        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="reader"></param>		
        protected override void Init(ref XmlReader reader)
        {
			// Same forward-only order rule as the other models, with tilt4 expected between tilt3
			// and highest.
			reader.ReadToFollowing("tilt1"); tilt1 = reader.ReadElementContentAsInt();
			reader.ReadToFollowing("tilt2"); tilt2 = reader.ReadElementContentAsInt();
			reader.ReadToFollowing("tilt3"); tilt3 = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("tilt4"); tilt4 = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("highest"); highest = reader.ReadElementContentAsInt();
			reader.ReadToFollowing("rate"); rate = reader.ReadElementContentAsInt();
			reader.ReadToFollowing("green"); green = reader.ReadElementContentAsInt();

			comm.ErrorReceived += new SerialErrorReceivedEventHandler(ErrorReceived);
            comm.PinChanged += new SerialPinChangedEventHandler(PinChanged);
            comm.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
            comm.Disposed += new EventHandler(Disposed);

        }

        /// <summary>
        /// 메모리에서 해지
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>		
        private void Disposed(Object sender, EventArgs e)
        {

        }

        /// 에러로 종료
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void ErrorReceived(Object sender, SerialErrorReceivedEventArgs e)
        {

        }

        /// <summary>
        /// SerialPinChangedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PinChanged(Object sender, SerialPinChangedEventArgs e)
        {

        }

        /// <summary>
        /// DataReceivedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            // Same 0xff-terminated byte read as the other models.
            string value = "";
			byte data = (byte)comm.ReadByte();
			while (data != (byte)0xff)
			{
			    value += Convert.ToChar(data);
			    data = (byte)comm.ReadByte();
            }
        }

        /// <summary>
        /// 장비를 해지한다.
        /// </summary>		
        public override void Abort()
        {
			//==========================================================
			//== command 1 
			//==========================================================
			comm.RtsEnable = false;
            // Same RTS low-then-high pulse as the three-actuator model, about 300 ms in total.
            Thread.Sleep(150);
            comm.RtsEnable = true;
            Thread.Sleep(150);
        }

        /// <summary>
        /// 장비를 수평되게 한다.
        /// </summary>		
        public override void Flat()
        {

			// The reset always runs before the resting frame is sent.
			Abort(); //전부 한번씩 세팅을 해줘야한다. 
            //==========================================================
            //== command 2
            //==========================================================
            Send("SA", tilt1, tilt2, tilt3, tilt4);
            // With five writes per frame this Flat takes about 0.3 s for the reset plus 2 × 0.75 s
            // for the two frames.
            Thread.Sleep(200);
			Send("SA", tilt1, tilt2, tilt3, tilt4);
		}

        /// <summary>
        /// 설정된 지형을 장비로 전송한다 
        /// </summary>
        /// <param name="golfClub">구 번호</param>
        /// <param name="teeShot">샷유무</param>
        /// <param name="x">x값</param>
        /// <param name="y">y값</param>			
        public override void Move(Int32 golfClub, Boolean teeShot, Single x,  Single y)
        {
            // z1 and z2 receive the third and fourth actuator targets; x and y are overwritten
            // with the first two.
            Single z1 = 0;
			Single z2 = 0;
			ConvertSlope(golfClub, teeShot, ref x, ref y, ref z1, ref z2);

			//==========================================================
			//== command 3
			//==========================================================
			// 한번으로는 정상동작하지 않아 2회 보낸다.

			Send("SA", (int)x , (int)y, (int)z1, (int)z2);
			// The frame goes out twice 200 ms apart, so a Move takes about 1.7 s.
			Thread.Sleep(200);
			Send("SA", (int)x, (int)y, (int)z1, (int)z2);
		}
       
        /// <summary>
        /// Same framing as the three-actuator Send with a fifth write, so one frame takes 750 ms.
        /// </summary>
        private void Send(string data, Int32 t1, Int32 t2, Int32 t3, Int32 t4)
        {
            byte[] bs = Encoding.ASCII.GetBytes(data);
            comm.Write(bs, 0, bs.Length);
            Thread.Sleep(150);

            bs = Encoding.ASCII.GetBytes(t1.ToString());
            // Each value must format to at least two characters, and only its first two are sent,
            // as in the three-actuator Send.
            comm.Write(bs, 0, 2);
            Thread.Sleep(150);

            bs = Encoding.ASCII.GetBytes(t2.ToString());
            comm.Write(bs, 0, 2);
            Thread.Sleep(150);

            bs = Encoding.ASCII.GetBytes(t3.ToString());
            comm.Write(bs, 0, 2);
			Thread.Sleep(150);
			bs = Encoding.ASCII.GetBytes(t4.ToString());
			comm.Write(bs, 0, 2);
			Thread.Sleep(150);
        }
        #endregion


		/// <summary>
		/// Turns two slopes into four actuator targets. It applies a dead band and picks the larger
		/// slope by magnitude, so only one length is ever non-zero. It then maps that length onto
		/// one actuator and leaves the other three at rest.
		/// </summary>
		private void ConvertSlope(int golfClub, bool teeShot, ref float Z1, ref float Z2, ref float Z3, ref float Z4)
		{
			float actuator_up_length = 24.5f;
			// Scaled slopes; with rate 10 they equal the inputs.
			float x = 0.1f* rate * Z1;
			float y = 0.1f*rate * Z2;
			float A, B, C, D;


			// Dead band: magnitudes below 3 become 0, and values strictly between 3 and 6 are
			// raised to 6, so 4.2 becomes 6 and -5 becomes -6. A value of exactly ±3 passes
			// through unchanged.
			if (Math.Abs(x) < 3)
			{
				x = 0;
			}
			else if (x > 3 && x < 6)
			{
				x = 6;
			}
			else if (x < -3 && x > -6)
			{
				x = -6;
			}
			if (Math.Abs(y) < 3)
			{
				y = 0;
			}
			else if (y > 3 && y < 6)
			{
				y = 6;
			}
			else if (y < -3 && y > -6)
			{
				y = -6;
			}

			float L_side_length, R_side_length, backward_slope_length, forward_slope_length;
			// Only the axis with the larger magnitude is used; a tie, including both zero, goes to
			// the second slope.
			if (Math.Abs(x) > Math.Abs(y))
			{
				if (x < 0)
				{
					backward_slope_length = 0;
					forward_slope_length = (float)Math.Sin(ToRadian((Math.Abs(x)))) * 100;
				}
				else
				{
					forward_slope_length = 0;
					backward_slope_length = (float)Math.Sin(ToRadian((Math.Abs(x)))) * 100;
				}
				L_side_length = 0;
				R_side_length = 0;
			}
			else
			{
				// A negative second slope lifts the R side and a positive one the L side.
				if (y < 0)
				{
					L_side_length = 0;
					R_side_length = (float)Math.Sin(ToRadian((Math.Abs(y)))) * 100;

				}
				else
				{
					R_side_length = 0;
					L_side_length = (float)Math.Sin(ToRadian((Math.Abs(y)))) * 100;
				}
				backward_slope_length = 0;
				forward_slope_length = 0;
			}
			// Each length is capped at 24.5, so the fraction passed to asin below is at most 1.
			if (L_side_length > actuator_up_length)
			{
				L_side_length = actuator_up_length;
			}
			if (R_side_length > actuator_up_length)
			{
				R_side_length = actuator_up_length;
			}
			if (backward_slope_length > actuator_up_length)
			{
				backward_slope_length = actuator_up_length;
			}
			if (forward_slope_length > actuator_up_length)
			{
				forward_slope_length = actuator_up_length;
			}
			// tee is 1 for a tee shot, 0 for any other shot with a club number up to 17, and 2 for
			// higher club numbers.
			int tee = 0;

			if (teeShot == true)
				tee = 1;
			else if (golfClub <= 17)
				tee = 0;
			else
				tee = 2;

			// Checks L, R, backward and forward in turn and sets only the fraction for the first
			// non-zero length, mapping them to actuators 1 to 4; all zero falls through to D = 0.
			if (L_side_length > 0)
			{
				A = L_side_length / actuator_up_length;
                B = 0; C = 0; D = 0;
				if (A < 0.001f)
				{
					A = 0;
				}
			}
			else if (R_side_length > 0)
			{
				A = 0;
				B = R_side_length / actuator_up_length;
                C = 0; D = 0;
				if (B < 0.001f)
				{
					B = 0;
				}
			}
			else if (backward_slope_length > 0)
			{
				A = 0;
				B = 0;
				C = backward_slope_length / actuator_up_length;
                D = 0;
				if (C < 0.001f)
				{
					C = 0;
				}
			}
			else
			{
				A = 0;
				B = 0;
				C = 0;
				D = forward_slope_length / actuator_up_length;
				if (D < 0.001f)
				{
					D = 0;
				}
			}

			// Tee shots, and with green set club numbers above 17, get a level plate.
			if (tee == 1)
			{
				A = 0;
				B = 0;
				C = 0;
                D = 0;
			}
			if (green == 1 && tee == 2)
			{
				A = 0;
				B = 0;
				C = 0;
                D = 0;
			}
			float A_1 = tilt1;
			float A_2 = tilt2;
			float A_3 = tilt3;
			float A_4 = tilt4;

			// Same asin mapping as the three-actuator model: 6.7931 steps per degree above rest,
			// capped at rest plus highest; a fraction of 0.5 gives about 203.79.
			A_1 = (ToDegree((float)Math.Asin(A))) * 6.7931f + tilt1;
			if (A_1 > tilt1 + highest)
				A_1 = tilt1 + highest;

			A_2 = (ToDegree((float)Math.Asin(B))) * 6.7931f + tilt2;
			if (A_2 > tilt2 + highest)
				A_2 = tilt2 + highest;

			A_3 = (ToDegree((float)Math.Asin(C))) * 6.7931f + tilt3;
			if (A_3 > tilt3 + highest)
				A_3 = tilt3 + highest;

			A_4 = (ToDegree((float)Math.Asin(D))) * 6.7931f + tilt4;
			if (A_4 > tilt4 + highest)
				A_4 = tilt4 + highest;

			// The targets are written back through the ref arguments, so Move's x, y, z1 and z2
			// become actuators 1 to 4.
			Z1 = A_1;
			Z2 = A_2;
			Z3 = A_3;
			Z4 = A_4;

			// Any mapped value below rest is replaced by the rest value.
			if (A_1 < tilt1)
			{
				Z1 = tilt1;
			}
			if (A_2 < tilt2)
			{
				Z2 = tilt2;
			}
			if (A_3 < tilt3)
			{
				Z3 = tilt3;
			}
            if (A_4 < tilt4)
			{
				Z4 = tilt4;
			}
        }
	}

	/// <summary>
	/// Sends the plate a single text frame "s&lt;direction&gt;d&lt;stroke&gt;\n\r" instead of
	/// per-actuator values; it has no rest offsets and no reset action.
	/// </summary>
	public class SwingPlateAxis3M : HWSwingPlate
	{

		#region CONSTRUCT
		/// <summary>
		/// 기본 생성자 
		/// </summary>
		public SwingPlateAxis3M()
		{
			Model = "Axis3M";
		}
		#endregion

		#region Property
		/// <summary>
		/// Upper limit on the stroke; the stroke is also capped at 115, so it never exceeds the
		/// smaller of the two.
		/// </summary>
		private Int32 highest; 
		private Int32 rate;
		private Int32 green;
		#endregion

		#region VIRTUAL
		/// <summary>
		/// 초기화
		/// </summary>
		/// <param name="reader"></param>		
		protected override void Init(ref XmlReader reader)
		{
			// Reads highest, rate and green in that order, forward only, like the other models.
			reader.ReadToFollowing("highest"); highest = reader.ReadElementContentAsInt();
			reader.ReadToFollowing("rate"); rate = reader.ReadElementContentAsInt();
			reader.ReadToFollowing("green"); green = reader.ReadElementContentAsInt();

			comm.ErrorReceived += new SerialErrorReceivedEventHandler(ErrorReceived);
			comm.PinChanged += new SerialPinChangedEventHandler(PinChanged);
			comm.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
			comm.Disposed += new EventHandler(Disposed);

		}

		/// <summary>
		/// 메모리에서 해지
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>		
		private void Disposed(Object sender, EventArgs e)
		{

		}

		/// 에러로 종료
		/// <param name="e"></param>
		/// <param name="sender"></param>
		private void ErrorReceived(Object sender, SerialErrorReceivedEventArgs e)
		{

		}

		/// <summary>
		/// SerialPinChangedEventHandler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PinChanged(Object sender, SerialPinChangedEventArgs e)
		{

		}

		/// <summary>
		/// DataReceivedEventHandler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DataReceived(Object sender, SerialDataReceivedEventArgs e)
		{
			// Same 0xff-terminated byte read as the other models.
			string value = "";
			byte data = (byte)comm.ReadByte();
			while (data != (byte)0xff)
			{
				value += Convert.ToChar(data);
				data = (byte)comm.ReadByte();
			}
		}

		/// <summary>
		/// 장비를 해지한다.
		/// </summary>		
		public override void Abort()
		{
		}

		/// <summary>
		/// 장비를 수평되게 한다.
		/// </summary>		
		public override void Flat()
		{

			// Direction 1 with stroke 000, the same pair ConvertSlope produces for tee shots and
			// zero slopes, sent twice 150 ms apart.
			byte[] bs = Encoding.ASCII.GetBytes("s1d000\n\r");
			comm.Write(bs, 0, bs.Length);
			Thread.Sleep(150);
			comm.Write(bs, 0, bs.Length);
			Thread.Sleep(150);
		}

		/// <summary>
		/// 설정된 지형을 장비로 전송한다 
		/// </summary>
		/// <param name="golfClub">구 번호</param>
		/// <param name="teeShot">샷유무</param>
		/// <param name="x">x값</param>
		/// <param name="y">y값</param>			
		public override void Move(Int32 golfClub, Boolean teeShot, Single x, Single y)
		{
			float X = (float)x;
			float Y = (float)y;
			Single z1 = 0;
			// On return X holds the direction code 1 to 8, Y the stroke length and z1 the R-side
			// length; Move sends only X and Y.
			ConvertSlope(golfClub, teeShot, ref X, ref Y, ref z1);

			//==========================================================
			//== command 3
			//==========================================================
			// 한번으로는 정상동작하지 않아 2회 보낸다.
			int x1 = (int)X;
			int x2 = (int)Y;
			// d1 and d3 pad the fields with zeros, so direction 4 and stroke 57 give "s4d057\n\r";
			// because the stroke is capped at 115 it fits in three digits.
			string stateString = string.Format("s{0:d1}d{1:d3}\n\r", x1, x2);
			byte[] bs = Encoding.ASCII.GetBytes(stateString);
			// The frame is written twice 200 ms apart, so a Move takes about 0.4 s.
			comm.Write(bs, 0, bs.Length);
			Thread.Sleep(200);
			comm.Write(bs, 0, bs.Length);
			Thread.Sleep(200);
		}

		#endregion


		/// <summary>
		/// Works out lengths for the four sides from two slopes, scaled by 1000, and picks the side
		/// with the longest length. It adds a neighbouring side when that side's length is more
		/// than half the largest. It encodes the result as one of eight direction codes in Z1 and a
		/// stroke in Z2.
		/// </summary>
		private void ConvertSlope(int golfClub, bool teeShot, ref float Z1, ref float Z2, ref float Z3)
		{
			// Stroke ceiling used in the clamp at the end; unlike the other models the lengths are
			// not scaled by it.
			float actuator_up_length = 115;
			float x = 0.1f*rate* Z1;
			float y = 0.1f *rate * Z2;

			float L_side_length, R_side_length, backward_slope_length, forward_slope_length;
			// Forward and backward exclude each other, as do L and R below, so at most two of the
			// four lengths are non-zero.
			if (x < 0)
			{
				backward_slope_length = 0;
				forward_slope_length = (float)Math.Sin(ToRadian((Math.Abs(x)))) * 1000;
			}
			else
			{
				forward_slope_length = 0;
				backward_slope_length = (float)Math.Sin(ToRadian((Math.Abs(x)))) * 1000;
			}
			// A negative second slope lifts the R side and a positive one the L side.
			if (y < 0)
			{
				L_side_length = 0;
				R_side_length = (float)Math.Sin(ToRadian((Math.Abs(y)))) * 1000;

			}
			else
			{
				R_side_length = 0;
				L_side_length = (float)Math.Sin(ToRadian((Math.Abs(y)))) * 1000;
			}
			// tee is 1 for a tee shot, 0 for any other shot with a club number up to 17, and 2 for
			// higher club numbers.
			int tee = 0;

			if (teeShot == true)
				tee = 1;
			else if (golfClub <= 17)
				tee = 0;
			else
				tee = 2;

			float A;
			float B;
			// Direction codes run round the plate: 1 backward, 2 backward+L, 3 L, 4 forward+L, 5
			// forward, 6 forward+R, 7 R, 8 backward+R.
			if (L_side_length > R_side_length && L_side_length >= forward_slope_length && L_side_length >= backward_slope_length)
			{

				// A diagonal is chosen only when the second length is over half the dominant one,
				// and the stroke becomes their hypotenuse; L=60 with forward=40 gives code 4 and a
				// stroke of √5200 ≈ 72.1.
				if (forward_slope_length > backward_slope_length && forward_slope_length > L_side_length / 2.0f)
				{
					A = 4;
					B = (float)Math.Sqrt(L_side_length * L_side_length + forward_slope_length * forward_slope_length); //행정거리
				}
				else if (backward_slope_length > forward_slope_length && backward_slope_length > L_side_length / 2.0f)
				{
					A = 2;
					B = (float)Math.Sqrt(L_side_length * L_side_length + backward_slope_length * backward_slope_length);
				}
				else
				{
					A = 3;
					B = L_side_length;
				}

			}
			else if (R_side_length > L_side_length && R_side_length >= forward_slope_length && R_side_length >= backward_slope_length)
			{
				// R-dominant case: forward gives 6, backward gives 8, otherwise pure R gives 7.
				if (forward_slope_length > backward_slope_length && forward_slope_length > R_side_length / 2.0f)
				{
					A = 6;
					B = (float)Math.Sqrt(R_side_length * R_side_length + forward_slope_length * forward_slope_length);
				}
				else if (backward_slope_length > forward_slope_length && backward_slope_length > R_side_length / 2.0f)
				{
					A = 8;
					B = (float)Math.Sqrt(R_side_length * R_side_length + backward_slope_length * backward_slope_length);

				}
				else
				{
					A = 7;
					B = R_side_length;
				}
			}
			else if (forward_slope_length > backward_slope_length && forward_slope_length >= L_side_length && forward_slope_length >= R_side_length)
			{
				// Forward-dominant case with the side as the secondary: L gives 4, R gives 6,
				// otherwise pure forward gives 5.
				if (L_side_length > R_side_length && L_side_length > forward_slope_length / 2.0f)
				{
					A = 4;
					B = (float)Math.Sqrt(L_side_length * L_side_length + forward_slope_length * forward_slope_length);
				}
				else if (R_side_length > L_side_length && R_side_length > forward_slope_length / 2.0f)
				{
					A = 6;
					B = (float)Math.Sqrt(forward_slope_length * forward_slope_length + R_side_length * R_side_length);
				}
				else
				{
					A = 5;
					B = forward_slope_length;
				}
			}
			else if (backward_slope_length > forward_slope_length && backward_slope_length >= L_side_length && backward_slope_length >= R_side_length)
			{
				// Backward-dominant case: L gives 2, R gives 8, otherwise pure backward gives 1.
				if (L_side_length > R_side_length && L_side_length > backward_slope_length / 2.0f)
				{
					A = 2;
					B = (float)Math.Sqrt(L_side_length * L_side_length + backward_slope_length * backward_slope_length);
				}
				else if (R_side_length > L_side_length && R_side_length > backward_slope_length / 2.0f)
				{
					A = 8;
					B = (float)Math.Sqrt(backward_slope_length * backward_slope_length + R_side_length * R_side_length);
				}
				else
				{
					A = 1;
					B = backward_slope_length;
				}
			}
			else
			{
				// When no branch wins, for example when all lengths are zero, the result is
				// direction 1 with no stroke, matching the frame Flat sends.
				A = 1; B = 0;
			}
			// Tee shots, and with green set club numbers above 17, become the level command.
			if (tee == 1)
			{
				A = 1; B = 0;
			}
			if (green == 1 && tee == 2)
			{
				A = 1;
				B = 0;
			}
			// Caps the stroke at highest and then at 115; with highest 80, a stroke of 100 becomes
			// 80, and with highest 200 it becomes 115.
			if (B > highest)
			{
				B = highest;
				if (B > actuator_up_length)
				{
					B = actuator_up_length;
				}
			}
			else if (B > actuator_up_length)
			{
				B = actuator_up_length;

			}


			// The ref arguments are reused as outputs, so the caller's slopes are replaced by
			// code, stroke and R-side length.
			Z1 = (float)A;
			Z2 = (float)B;
			Z3 = (float)R_side_length;
		}
	}



    /// <summary>
    /// SwingPlate - Jhon
    /// </summary>
    public class SwingPlateJhon : HWSwingPlate
    {

        #region CONSTRUCT
        /// <summary>
        /// 기본 생성자 
        /// </summary>
        public SwingPlateJhon() 
        {
            // Sends framed ASCII commands with 0x02 at the start and 0x05 at the end; a move
            // carries nine four-digit hex fields and a one-byte checksum.
            Model = "Jhon";
        }
        #endregion

        #region Property
        /// <summary>
        /// Only rate and green are configurable for this model; the lift limit is fixed inside
        /// ConvertSlope.
        /// </summary>
        private Int32 rate;
        private Int32 green;
        /// <summary>
        /// True after a level command has been sent for a zero move, so later zero moves send
        /// nothing until a non-zero move clears it.
        /// </summary>
        private bool m_bFlat;
        #endregion

        #region VIRTUAL
        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="reader"></param>		
        protected override void Init(ref XmlReader reader)
        {
            // Reads rate and then green, forward only.
            reader.ReadToFollowing("rate"); rate = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("green"); green = reader.ReadElementContentAsInt();

            comm.ErrorReceived += new SerialErrorReceivedEventHandler(ErrorReceived);
            comm.PinChanged += new SerialPinChangedEventHandler(PinChanged);
            comm.DataReceived += new SerialDataReceivedEventHandler(DataReceived);
            comm.Disposed += new EventHandler(Disposed);

        }

        /// <summary>
        /// 메모리에서 해지
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>		
        private void Disposed(Object sender, EventArgs e)
        {

        }

        /// 에러로 종료
        /// <param name="e"></param>
        /// <param name="sender"></param>
        private void ErrorReceived(Object sender, SerialErrorReceivedEventArgs e)
        {

        }

        /// <summary>
        /// SerialPinChangedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PinChanged(Object sender, SerialPinChangedEventArgs e)
        {

        }

        /// <summary>
        /// DataReceivedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            // Same 0xff-terminated byte read as the other models.
            string value = "";
            byte data = (byte)comm.ReadByte();
            while (data != (byte)0xff)
            {
                value += Convert.ToChar(data);
                data = (byte)comm.ReadByte();
            }
        }

		/// <summary>
		/// Builds a fixed five-byte frame 0x02, three ASCII characters, 0x05, so the text must be
		/// at most three characters; more would overrun the slots before the terminator and make
		/// GetBytes throw ArgumentException.
		/// </summary>
		private byte[] ToSendType(string data)
		{
			Encoding ascii = Encoding.ASCII;
			byte[] sendBuffer = new byte[] { 0x02, 0x00, 0x00, 0x00, 0x05 };
			ascii.GetBytes(data, 0, data.Length, sendBuffer, 1);
			return sendBuffer;
		}

		/// <summary>
		/// 장비를 해지한다.
		/// </summary>		
		public override void Abort()
        {
            // Sends only the "S51" frame and waits 150 ms.
            byte[] bs = ToSendType("S51");

			comm.Write(bs, 0, bs.Length);
            Thread.Sleep(150);
        }

        /// <summary>
        /// 장비를 수평되게 한다.
        /// </summary>		
        public override void Flat()
        {
			byte[] bs = ToSendType("S51");
			comm.Write(bs, 0, bs.Length);
            Thread.Sleep(150);

			// Sends "S51" and then "H4A", the same frame Move sends on its first zero move, taking
			// about 300 ms.
			bs = ToSendType("H4A");
			comm.Write(bs, 0, bs.Length);
			Thread.Sleep(150);

		}

        /// <summary>
        /// 설정된 지형을 장비로 전송한다 
        /// </summary>
        /// <param name="golfClub">구 번호</param>
        /// <param name="teeShot">샷유무</param>
        /// <param name="x">x값</param>
        /// <param name="y">y값</param>			
        public override void Move(Int32 golfClub, Boolean teeShot, Single x,  Single y)
        {
			float x_temp;
			float y_temp;
			float z_temp = 0;
			float z1_temp = 0;
			float z2_temp = 0;
            float z3_temp = 0;
            float sopAngle = 0;
            // On return x, y and z_temp hold the R, backward and L lifts, z3_temp holds the
            // clamped total tilt and sopAngle holds the direction angle.
            ConvertSlope(golfClub, teeShot, ref x, ref y, ref z_temp, ref z3_temp, ref sopAngle);
			x_temp = x;
			y_temp = y;


            // The three lifts become the base values of the three actuator groups in the frame
            // below.
            int data1 = (int)x_temp;
            int data2 = (int)y_temp;
            int data3 = (int)z_temp;

            int sopAn = (int)sopAngle;

            // Spreads the total tilt into three extra fields according to which lift is largest.
            // If R is largest, all extras are 0. If R is the strict smallest, two extras get the
            // full tilt. Otherwise the largest of backward or L gets the full tilt, and the last
            // extra gets half of it.
            if (x_temp >= y_temp && x_temp >= z_temp)
            {
                z1_temp = 0;
                z2_temp = 0;
                z3_temp = 0;
            }
            else if (x_temp < y_temp && x_temp <z_temp)
            {
                // Reached only when R is below both others, even if backward or L is the largest,
                // so this case wins over the two below.
                z1_temp = z3_temp;
                z2_temp = z3_temp;
                z3_temp = 0;
            }
            else if (y_temp >= x_temp && y_temp >= z_temp)
            {
                // Backward is largest and R is not the strict smallest, so this needs backward ≥ L
                // and backward > R.
                z1_temp = 0;
                z2_temp = z3_temp;
                z3_temp = z3_temp/2;
            }
            else if (z_temp >= x_temp && z_temp >= y_temp)
            {
                // L is largest in the remaining case; one of the four branches always matches.
                z1_temp = z3_temp;
                z2_temp = 0;
                z3_temp = z3_temp/2;
            }


            // Casting to int truncates, so a half tilt of 7.5 is sent as 7.
            int data4 = (int)z3_temp;
            int data5 = (int)z1_temp;
            int data6 = (int)z2_temp;

            // Rounds the angle toward zero to a multiple of 10, so 247 becomes 240.
            int data7 = sopAn % 10;
            if(data7 != 0)
            {
                sopAn = sopAn - data7;
            }



            // The first all-zero move sends "H4A" and sets m_bFlat; later ones match neither this
            // test nor the next and send nothing.
            if ((data1 == 0 && data2 == 0 && data3 == 0) && !m_bFlat)
            {
                byte[] bs = ToSendType("H4A");
                comm.Write(bs, 0, bs.Length);
                Thread.Sleep(150);
                m_bFlat = true;
                return;
            }

			if (data1 != 0 || data2 != 0 || data3 != 0)
			{
                // Frame text is a space, "M" and nine four-digit hex fields in groups of (lift,
                // angle, extra) for R, L and backward. A lift of 90 appears as 005A, and the text
                // is 38 characters when every field fits in four digits.
                string str1 = string.Format(" M{0:X4}{1:X4}{2:X4}{3:X4}{4:X4}{5:X4}{6:X4}{7:X4}{8:X4}",
               data1, sopAn, data4, data3, sopAn, data5, data2, sopAn, data6);

                // Fifty bytes fit 0x02, the text, the checksum and 0x05; because the tail is still
                // zero when the sum is taken, the checksum is 0x02 plus all text bytes, modulo 256
                // through the byte cast.
                byte[] sendBuffer = new byte[50];
                Encoding ascii = Encoding.ASCII;
                sendBuffer[0] = 0x02;
                ascii.GetBytes(str1, 0, str1.Length, sendBuffer, 1);

                byte sum = 0;

                foreach (byte stemp in sendBuffer)
                {
                    sum = (byte)(sum + stemp);
                }

                // The checksum and 0x05 follow the text directly, and only those str1.Length + 3
                // bytes are written, 41 for a 38-character text.
                sendBuffer[str1.Length + 1] = sum;
                sendBuffer[str1.Length + 2] = 0x05;

                comm.Write(sendBuffer, 0, str1.Length + 3);
                Thread.Sleep(150);
                // A non-zero move clears the flag so the next zero move sends the level command
                // again.
                m_bFlat = false;
            }
		}

  
       
        #endregion


        /// <summary>
        /// Turns two slopes into three lifts (Z1 = R, Z2 = backward, Z3 = L), each 0 to 200. It
        /// also returns the total tilt |x| + |y| capped at 20 in Z4 and a direction angle in Z5.
        /// </summary>
        private void ConvertSlope(int golfClub, bool teeShot, ref float Z1, ref float Z2, ref float Z3,ref float Z4,ref float Z5)
		{
			// Here 50 is only the factor that multiplies each sine; the lifts are capped by the
			// local highest of 20.
			int actuator_up_length = 50;
			float highest = 20F;
			float x = 0.1f* rate* Z1;
			float y = 0.1f*rate* Z2;

            float L_side_length, R_side_length, backward_slope_length;

            // The first slope raises either backward (when negative) or L (when positive), and its
            // magnitude starts the total tilt in Z4.
            if (x < 0)
            {
                L_side_length = 0;
                backward_slope_length = (float)Math.Sin(ToRadian((Math.Abs(x)))) * actuator_up_length + L_side_length;
                Z4 = Math.Abs(x);
            }
            else
            {
                backward_slope_length = 0;
                L_side_length = (float)Math.Sin(ToRadian((Math.Abs(x)))) * actuator_up_length + backward_slope_length;
                Z4 = Math.Abs(x);
            }
            // The R length starts from half the difference of the other two, plus or minus a
            // sin·cos term by the sign of the second slope, and can go negative.
            if (y >= 0)
            {
                R_side_length = (float)Math.Sin(ToRadian((Math.Abs(y)))) * actuator_up_length*(float)Math.Cos(ToRadian(y)) + (Math.Abs(backward_slope_length - L_side_length)) * 0.5f;
                Z4 = Z4 + Math.Abs(y);

            }
            else
            {
                R_side_length = (Math.Abs(backward_slope_length - L_side_length))*0.5f - (float)Math.Sin(ToRadian((Math.Abs(y)))) * actuator_up_length * (float)Math.Cos(ToRadian(y));
                Z4 = Z4 + Math.Abs(y);
            }


            // A negative R is removed by raising the other two by the same amount.
            if (R_side_length < 0)
            {
                backward_slope_length = backward_slope_length - R_side_length;
                L_side_length = L_side_length - R_side_length;
                R_side_length = 0;
            }
            if (backward_slope_length < 0)
            {
                backward_slope_length = 0;

                L_side_length = L_side_length - backward_slope_length;
                R_side_length = R_side_length - backward_slope_length;
            }
            if (L_side_length < 0)
            {
                backward_slope_length = backward_slope_length - L_side_length;
                L_side_length = 0;

                R_side_length = R_side_length - L_side_length;
            }
			

            // tee is 1 for a tee shot, 0 for any other shot with a club number up to 17, and 2 for
            // higher club numbers.
            int tee = 0;

            if (teeShot == true)
                tee = 1;
            else if (golfClub <= 17)
                tee = 0;
            else
                tee = 2;

            if (R_side_length <= backward_slope_length && R_side_length <= L_side_length)
            {
                // The smallest of the three lengths is set to 0 and the others keep their values,
                // apart from remainders under 0.001, which are dropped.
                R_side_length = 0;
                backward_slope_length = backward_slope_length - R_side_length;
                L_side_length = L_side_length - R_side_length;
                if (backward_slope_length < 0.001)
                {
                    backward_slope_length = 0;
                }
                if (L_side_length < 0.001)
                {
                    L_side_length = 0;
                }
            }
            else if (backward_slope_length <= R_side_length && backward_slope_length <= L_side_length)
            {
                backward_slope_length = 0;

                R_side_length = R_side_length - backward_slope_length;
                L_side_length = L_side_length - backward_slope_length;
                if (R_side_length < 0.001)
                {
                    R_side_length = 0;
                }
                if (L_side_length < 0.001)
                {
                    L_side_length = 0;
                }
            }
            else
            {
                L_side_length = 0;

                backward_slope_length = backward_slope_length - L_side_length;
                R_side_length = R_side_length - L_side_length;
                if (R_side_length < 0.001)
                {
                    R_side_length = 0;
                }
                if (backward_slope_length < 0.001)
                {
                    backward_slope_length = 0;
                }
            }

            // Tee shots, and with green set club numbers above 17, get zero lengths before the
            // clamp.
            if (tee == 1)
            {
                R_side_length = 0; backward_slope_length = 0; L_side_length = 0;
            }
            if (green == 1 && tee == 2)
            {
                R_side_length = 0; backward_slope_length = 0; L_side_length = 0;
            }

            // Each length is capped at 20 before it is scaled by 10 below.
            if (R_side_length > highest)
            {
                R_side_length = highest;
            }
            if (backward_slope_length > highest)
            {
                backward_slope_length = highest;
            }
            if (L_side_length > highest)
            {
                L_side_length = highest;
            }

            Z1 = R_side_length;
            Z2 = backward_slope_length;
            Z3 = L_side_length;

            // Works out a direction angle from which lift is smallest. With R smallest it lies in
            // 135 to 225, with backward smallest in 220 to 355, and otherwise in 0 to 135.
            if (Z1 <= Z2 && Z1 <= Z3)
            {
                if (Z2 < Z3)
                {
                    // Each branch divides by the larger of the two compared lifts, which is
                    // positive whenever they differ.
                    Z5 = 180 + 45 * (Z3 - Z2) / (Z3);
                }
                else
                {
                    Z5 = 180 - 45 * (Z2 - Z3) / (Z2);
                }
                
            }
            else if (Z2 <= Z1 && Z2 <= Z3)
            {
                // Backward is smallest, so the angle moves from 287.5 toward 220 or 355 depending
                // on how L compares with R.
                if (Z1 < Z3)
                {
                    Z5 = 287.5f - 67.5f * (Z3 - Z1) / (Z3);
                }
                else
                {
                    Z5 = 287.5f +  67.5f* (Z1 - Z3) / (Z1);
                }
            }
            else
            {
                // L is smallest, so the angle moves from 67.5 toward 0 or 135 depending on how
                // backward compares with R.
                if (Z1 < Z2)
                {
                    Z5 = 67.5f +  67.5f* (Z2-Z1)/(Z2);
                }
                else
                {
                    Z5 =  67.5f - 67.5f * (Z1 - Z2) / (Z1);
                }
                
            }

            // Total tilt is capped at 20 before it is added below.
            if (Z4 > 20)
            {
                Z4 = 20;
            }

            // From a total tilt of 5 upward, every lift also gets Z4 × 20 / 4 = 5 × Z4; R=3,
            // backward=0, L=8 with Z4=12 give 90, 60 and 140.
            if (Z4 >= 5)
            {
                Z1 = R_side_length * 10 + Z4 * highest / 4;

                Z2 = backward_slope_length * 10 + Z4 * highest / 4;

                Z3 = L_side_length * 10 + Z4 * highest / 4;
            }
            else
            {
                Z1 = R_side_length * 10;
                Z2 = backward_slope_length * 10;
                Z3 = L_side_length * 10;
            }

            // Each output is capped at 200, ten times highest.
            if (Z1 > highest * 10)
            {
                Z1 = highest * 10;
            }
            if (Z2 > highest * 10)
            {
                Z2 = highest * 10;
            }
            if (Z3 > highest * 10)
            {
                Z3 = highest * 10;
            }

            // Tee shots and green club numbers are zeroed again, because the tilt term above would
            // otherwise add lift back to them.
            if (tee == 1)
            {
                Z1 = 0; Z2 = 0; Z3 = 0;
            }
            if (green == 1 && tee == 2)
            {
                Z1 = 0; Z2 = 0; Z3 = 0;
            }
        }
        
    }
}
