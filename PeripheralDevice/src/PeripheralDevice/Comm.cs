/*
 * Wraps one SerialPort kept in the protected comm field, which derived device classes configure,
 * open and write to. Create must run before Open or Write. It builds the port from the given
 * settings after closing any port that is already open. Open opens the port only if one exists.
 */
using System.IO.Ports;
using System.Text;

namespace PeripheralDevice
{
    public class Comm
    {
        /// <summary>
        /// Null until Create runs. Derived classes use it directly to attach event handlers and
        /// write frames.
        /// </summary>
        protected SerialPort comm;

        public Comm()
        {
        }

        public void Create(string port, int baudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handShake)
        {
            // Closes the previous port, if one is open, before the field is replaced.
            Close();

            comm = new SerialPort(port, baudRate, parity, dataBits, stopBits);
            comm.Handshake = handShake;
        }
        private void Disposed(object sender, System.EventArgs e)
        {
        }
        public void Open()
        {
            if (null != comm)
            {
                comm.Open();
            }
        }
        public void Close()
        {
            if ((null != comm) && (comm.IsOpen))
            {
                comm.Close();
            }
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
            byte ch;

            ch = (byte)comm.ReadByte();

            while (ch != 0xFF)
            {
                rxString += ((char)ch).ToString();

                ch = (byte)comm.ReadByte();
            }
        }
        public void Write(string data)
        {
            byte[] byData = Encoding.ASCII.GetBytes(data);
            // Unlike Open, neither Write overload checks comm for null, so calling one before
            // Create throws NullReferenceException.
            comm.Write(byData, 0, data.Length);
        }
        public void Write(byte[] data)
        {
            comm.Write(data, 0, data.Length);
        }

        public string[] EnumeratePorts()
        {
            return SerialPort.GetPortNames();
        }
    }
}
