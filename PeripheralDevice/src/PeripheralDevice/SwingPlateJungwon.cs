using System;
using System.IO.Ports;
using System.Threading;
using System.Text;
using UnityEngine;
using System.Xml;

namespace PeripheralDevice
{
    public class SwingPlateJungwon : HWSwingPlate
    {
        /// <summary>
        /// Multiplier for the slope amount in ConvertSlope. It stays 1 until Init reads the rate
        /// element.
        /// </summary>
        private int rate = 1;

        /// <summary>
        /// These values index the SlopType array in ConvertSlope, so the enum order and that
        /// array's order must stay aligned.
        /// </summary>
        public enum DIRCTION
        {
            DN = 0,
	        NE = 1,
	        DE = 2,
	        SE = 3,
	        DS = 4,
	        SW = 5,
	        DW = 6,
	        NW = 7
        }

        public SwingPlateJungwon()
        {
            this.Model = "Jungwon";
        }
        protected override void Init(ref XmlReader reader)
        {
            // The rate element must come after update in the config, because the base Open has
            // already moved the reader past update.
            reader.ReadToFollowing("rate");
            rate = reader.ReadElementContentAsInt();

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
        /// Runs on a SerialPort worker thread. It reads one byte, then a length byte, then reads on
        /// while building the string it logs. Each ReadByte waits for data or the read timeout.
        /// </summary>
        private void DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            byte ch;
            int i, len;
            String rxString1 = "";

            ch = (byte)comm.ReadByte();

            len = comm.ReadByte();
            for (i = 0; i < len; i++)
            {
                rxString1 += ((char)ch).ToString();

                ch = (byte)comm.ReadByte();
            }
            Debug.Log("rxString1 : " + rxString1);
        }

        private byte[] ToSendType(string data, int height)
        {
            byte[] pDisp = new byte[] { 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x03 };
            // 방향 Parameter ((string) | "DN, NE, DE, SE, DS, SW, DW, NW" ||)
            // 높이 Parameter ((int)	|| 20 ~ 999 | || cm )                                    
            string txString = string.Format("{0:s2}{1:d3}", data, height);
            txString = "\u0002" + txString + "\u0003";
            // Encoding.Default turns each ASCII character into one byte, so the frame is as long
            // as its text.
            byte[] btxData = System.Text.Encoding.Default.GetBytes(txString);
            comm.Write(btxData, 0, btxData.Length);
            return pDisp;
        }
        public override void Abort()
        {
        }
        void OnDestroy()
        {
            if (comm.IsOpen)
                comm.Close();
        }
        void OnApplicationQuit()
        {
            if (comm.IsOpen)
                comm.Close();
        }
        public override void Flat()
        {
            string txString = "";
            txString = "INIT";
            txString = "\u0002" + txString + "\u0003";
            byte[] btxData = System.Text.Encoding.Default.GetBytes(txString);
            comm.Write(btxData, 0, btxData.Length);
            // Blocks the calling thread for 150 ms after each command, which spaces consecutive
            // writes at least that far apart.
            Thread.Sleep(150);
        }
        public override void Move(int golfClub, bool teeShot, float x, float y)
        {
            if (golfClub == 18 || teeShot)
            {
                Flat();
                return;
            }

            string txString = "";
            txString = ConvertSlope(golfClub, teeShot, x, y);
            txString = "\u0002" + txString + "\u0003";
            byte[] btxData = System.Text.Encoding.Default.GetBytes(txString);
            comm.Write(btxData, 0, btxData.Length);
            Thread.Sleep(150);
        }
        public override void Move(int golfClub, bool teeShot, string type, int height)
        {
            if (golfClub == 18 || teeShot)
            {
                Flat();
                return;
            }

            string txString = "";
            // string.Format ignores s2 for a string argument, so type is copied unchanged. d3
            // zero-pads height, so 25 becomes 025, but 1234 stays four digits because nothing
            // clamps it here.
            txString = string.Format("{0:s2}{1:d3}", type, height);
            txString = "\u0002" + txString + "\u0003";
            byte[] btxData = System.Text.Encoding.Default.GetBytes(txString);
            comm.Write(btxData, 0, btxData.Length);
            Thread.Sleep(150);
        }
        private string ConvertSlope(int golfClub, bool teeShot, float Z1, float Z2)
        {
            string[] SlopType = { "DN", "NE", "DE", "SE", "DS", "SW", "DW", "NW" };
            DIRCTION direction;
            float data1 = Z1;
            float data2 = Z2;
            int dis = 0;

            // Values from -2 to 2 inclusive count as level. For example, Z1 = 1.5 and Z2 = 3.7
            // take this branch and give DE with dis 3, since the int cast truncates.
            if (data1 <= 2 && data1 >= -2) //good
            {
                if (data2 <= 2 && data2 >= -2) // good
                {
                    direction = DIRCTION.DN;
                    dis = 0;
                }
                else // bad
                {
                    if (data2 > 2)
                        direction = DIRCTION.DE;
                    else
                        direction = DIRCTION.DW;
                    dis = (int)System.Math.Abs(data2);
                }
            }
            else
            {
                if (data2 <= 2 && data2 >= -2) // good
                {
                    if (data1 <= 2 && data1 >= -2) // good
                    {
                        direction = DIRCTION.DN;
                        dis = 0;
                    }
                    else // bad
                    {
                        if (data1 > 2)
                            direction = DIRCTION.DN;
                        else
                            direction = DIRCTION.DS;

                        dis = (int)System.Math.Abs(data1);
                    }
                }
                else // bad
                {
                    // Both axes are out of range, so their signs pick a diagonal and their amounts
                    // add. For example, Z1 = -3.4 and Z2 = 2.5 give SE with dis 3 + 2 = 5, which
                    // becomes SE005 with rate 1.
                    if (data1 < -2 && data2 > 2)
                        direction = DIRCTION.SE;
                    else if (data1 > 2 && data2 > 2)
                        direction = DIRCTION.NE;
                    else if (data1 > 2 && data2 < -2)
                        direction = DIRCTION.NW;
                    else
                        direction = DIRCTION.SW;

                    dis = System.Math.Abs((int)System.Math.Abs(data1) + (int)System.Math.Abs(data2));
                }
            }
            
            // Caps the amount at three digits. For example, dis 5 with rate 400 gives 2000, which
            // is sent as 999.
            int nMul = dis * rate;
            if (nMul > 999)
                nMul = 999;

            return string.Format("{0:s2}{1:d3}", SlopType[(int)direction], nMul);
        }
    }
}
