/*
 * Drives a swing plate through three actuator values sent in fixed-length byte frames. Init reads
 * the rate and green settings after the shared ones and attaches serial handlers. Move passes the
 * two tilt inputs to ConvertSlope, which turns them into three heights and returns each one's
 * difference from the lowest. Send clamps each value, writes its digits into the frame, appends an
 * XOR check as two hex characters and writes the frame. Flat sends all zeros, and every Send ends
 * with a 150 ms sleep.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Xml;

namespace PeripheralDevice
{
    public class SwingPlateWoonChang : HWSwingPlate
    {
        /// <summary>
        /// rate scales both tilt inputs in ConvertSlope. When green is 1, the outputs are levelled
        /// for club numbers above 17.
        /// </summary>
        private int rate;
        private int green;

        public SwingPlateWoonChang()
        {
            this.Model = "WoonChang";
        }
        protected override void Init(ref XmlReader reader)
        {
            reader.ReadToFollowing("rate");
            // Both elements are found by forward searches from where the base Open left the
            // reader, so rate must come before green in the config.
            rate = reader.ReadElementContentAsInt();

            reader.ReadToFollowing("green");
            green = reader.ReadElementContentAsInt();

            comm.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(this.ErrorReceived);
            comm.PinChanged += new System.IO.Ports.SerialPinChangedEventHandler(this.PinChanged);
            comm.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.DataReceived);
            comm.Disposed += new EventHandler(this.Disposed);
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
        /// <summary>
        /// Runs on the SerialPort worker thread and collects bytes until a 0xFF byte arrives. Each
        /// ReadByte waits for data or the read timeout.
        /// </summary>
        private void DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            String rxString = "";
            byte ch;

            ch = (byte)comm.ReadByte();

            while (ch != 0xFF)
            {
                rxString += ((char)ch).ToString();

                ch = (byte)comm.ReadByte();
            }
        }
        public override void Abort()
        {
        }
        public override void Flat()
        {
            // Each zero is formatted as 0.0 and padded to 00.0, so every axis gets the digits 0, 0
            // and 0.
            Send(0, 0, 0);
        }
        public override void Move(int golfClub, bool teeShot, float x, float y)
        {               
            float Z1 = (float)x;
            float Z2 = (float)y;
            float Z3 = (float)0.0f;

            // Z1 and Z2 carry the inputs in, and on return Z1, Z2 and Z3 hold the three outputs.
            ConvertSlope(golfClub, teeShot, ref Z1, ref Z2, ref Z3);

            Send(Z1, Z2, Z3);
        }
        private void ConvertSlope(int golfClub, bool teeShot, ref float Z1, ref float Z2, ref float Z3)
        {
            // Caps every computed height, and the final differences are divided by it, so the
            // outputs are fractions of this value.
            float fHole = 24.5f;
            float fData1 = 0;
            float fData2 = 0;
            float fData3 = 0;

            // Inputs are scaled by a tenth of rate and then treated as degrees. For example, rate
            // 10 and Z1 = 2 give 2 degrees.
            float ldlta0 = 0.1f * rate * Z1;
            float delta1 = 0.1f * rate * Z2;

            int nClub;
            
            float x, y, z;
            float dx;
            float dy;

            {
                // The sign of the first angle decides which of x and y gets 100 times its sine,
                // while the other stays 0. For example, 2 degrees gives y = 0 and x = sin(0.0349)
                // * 100, about 3.49.
                if (ldlta0 < 0.0f)
                {
                    x = 0.0f;
                    y = (float)(System.Math.Sin(ToRadian(System.Math.Abs(ldlta0))) * 100) + x;
                }
                else
                {
                    y = 0.0f;
                    x = (float)(System.Math.Sin(ToRadian(System.Math.Abs(ldlta0))) * 100) + y;
                }

                // dx starts at half the gap between x and y, and the second angle adds or
                // subtracts 100 * sin(|angle|) * cos(angle). With a second angle of 0, the example
                // gives dx of about 1.74.
                if (delta1 >= 0)
                {
                    dx = (float)(System.Math.Sin(ToRadian(System.Math.Abs(delta1))) * 100 * System.Math.Cos(ToRadian(delta1))
                        + System.Math.Abs(x - y) * 0.5f);
                }
                else
                {
                    dx = (float)(System.Math.Abs(x - y) * 0.5f - (float)(System.Math.Sin(ToRadian(System.Math.Abs(delta1)))
                        * 100 * System.Math.Cos(ToRadian(delta1))));
                }

                // A negative dx raises x and y by the same amount, so dx can become 0 without
                // changing their differences.
                if (dx < 0)
                {
                    y = y - dx;
                    x = x - dx;
                    dx = 0;
                }

                if (y < 0)
                {
                    y = 0;
                    x = x - y;
                    dx = dx - y;
                }

                if (x < 0)
                {
                    y = y - x;
                    x = 0;
                    dx = dx - x;
                }
            }    

            if (dx > fHole) dx = fHole;
            if (y > fHole) y = fHole;
            if (x > fHole) x = fHole;

            // A tee shot gives 1, club numbers up to 17 give 0 and higher numbers give 2. Only 1
            // and 2 change the outputs below.
            if (teeShot == true)
                nClub = 1;
            else if (golfClub <= 17)
                nClub = 0;
            else
                nClub = 2;

            // Takes the lowest of dx, y and x as the reference and sets its output to 0. The other
            // two gaps are divided by fHole, and results below 0.001 become 0. In the example, y =
            // 0 is lowest, so Z1 is about 1.74 / 24.5 = 0.071, Z2 is 0 and Z3 is about 3.49 / 24.5
            // = 0.142.
            if (dx <= y && dx <= x)
            {
                fData1 = 0;
                fData2 = ((y - dx) / fHole);
                fData3 = ((x - dx) / fHole);

                if (fData2 < 0.001) fData2 = 0;
                if (fData3 < 0.001) fData3 = 0;
            }
            else if (y <= dx && y <= x)
            {
                fData2 = 0;
                fData1 = ((dx - y) / fHole);
                fData3 = ((x - y) / fHole);

                if (fData1 < 0.001) fData1 = 0;
                if (fData3 < 0.001) fData3 = 0;
            }
            else
            {
                fData3 = 0;
                fData1 = ((dx - x) / fHole);
                fData2 = ((y - x) / fHole);

                if (fData2 < 0.001) fData2 = 0;
                if (fData1 < 0.001) fData1 = 0;
            }

            // A tee shot levels all three outputs. With green set to 1, club numbers above 17 do
            // too.
            if (nClub == 1)
            {
                fData1 = 0;
                fData2 = 0;
                fData3 = 0;
            }
            if (green == 1)
            {
                if (nClub == 2)
                {
                    fData1 = 0;
                    fData2 = 0;
                    fData3 = 0;
                }
            }
            Z1 = fData1; Z2 = fData2; Z3 = fData3;
        }

        private void Send(float fAngleX, float fAngleY, float fAngleZ)
        {
            int nLoop;
            byte byBcc = 0x00;
            // Rebuilt on every call. Only the digit slots 6 to 8, 11 to 13 and 16 to 18 and the
            // check slots 19 and 20 are overwritten. All 23 bytes are written, including the
            // trailing 0.
            byte[] byTestTemp = {   0x02, 0x44, 0x30, 0x31, 0x41, 0x30, 0x39, // Z1축 제어
                                     0x00, 0x00, 0x42, 0x30, 0x36, 0x00, 0x35, // Z2축 제어
                                     0x43, 0x30,0x33, 0x00, 0x32, 0x30, 0x45, 0x03, 0
                                 };

            // Each value is clamped to 0 to 60, so its text has at most two digits before the
            // decimal separator.
            if (fAngleX > 60.0f)
            {
                fAngleX = 60.0f;
            }
            else if (fAngleX < 0.0f)
            {
                fAngleX = 0.0f;
            }

            if (fAngleY > 60.0f)
            {
                fAngleY = 60.0f;
            }
            else if (fAngleY < 0.0f)
            {
                fAngleY = 0.0f;
            }

            if (fAngleZ > 60.0f)
            {
                fAngleZ = 60.0f;
            }
            else if (fAngleZ < 0.0f)
            {
                fAngleZ = 0.0f;
            }


            //-------------------------------
            // X
            //-------------------------------
            string str = string.Format("{0:f1}", fAngleX);
            // Values below 10 get a leading zero, so 3.4 becomes 03.4 and gives '0', '3' and '4',
            // while 12.5 gives '1', '2' and '5'. str[2], the separator, is skipped.
            if (fAngleX < 10)
                str = str.Insert(0, "0");

            byTestTemp[6] = System.Convert.ToByte(str[0]);
            byTestTemp[7] = System.Convert.ToByte(str[1]);
            byTestTemp[8] = System.Convert.ToByte(str[3]);



            //-------------------------------
            // Y
            //-------------------------------
            str = string.Format("{0:f1}", fAngleY);
            if (fAngleY < 10)
                str = str.Insert(0, "0");

            byTestTemp[11] = System.Convert.ToByte(str[0]);
            byTestTemp[12] = System.Convert.ToByte(str[1]);
            byTestTemp[13] = System.Convert.ToByte(str[3]);



            //-------------------------------
            // Z
            //-------------------------------
            str = string.Format("{0:f1}", fAngleZ);
            if (fAngleZ < 10)
                str = str.Insert(0, "0");

            byTestTemp[16] = System.Convert.ToByte(str[0]);
            byTestTemp[17] = System.Convert.ToByte(str[1]);
            byTestTemp[18] = System.Convert.ToByte(str[3]);



            //-------------------------------
            // BCC
            //-------------------------------
            nLoop = 1;
            byBcc = byTestTemp[nLoop];
            nLoop++;

            for (; nLoop < 19; nLoop++)
            {
                byBcc ^= (byTestTemp[nLoop]);
            }

            // to ascii hex
            byte byMask1 = 0xF0;
            byte byMask2 = 0x0F;

            // Splits the check byte into its high and low nibbles and turns each into an uppercase
            // hex character. For example, 0x3C becomes '3' then 'C'.
            byTestTemp[19] = System.Convert.ToByte(byBcc & byMask1);
            byTestTemp[20] = System.Convert.ToByte(byBcc & byMask2);

            byTestTemp[19] >>= 4;

            if (byTestTemp[19] < 10)
            {
                byTestTemp[19] += System.Convert.ToByte('0');
            }
            else
            {
                byTestTemp[19] = System.Convert.ToByte(System.Convert.ToByte('A') + byTestTemp[19] - System.Convert.ToByte(10));
            }

            if (byTestTemp[20] < 10)
            {
                byTestTemp[20] += System.Convert.ToByte('0');
            }
            else
            {
                byTestTemp[20] = System.Convert.ToByte(System.Convert.ToByte('A') + byTestTemp[20] - System.Convert.ToByte(10));
            }


            comm.Write(byTestTemp, 0, byTestTemp.Length);
            // Blocks the caller for 150 ms, spacing consecutive frames at least that far apart.
            Thread.Sleep(150);
        }
    }
}
