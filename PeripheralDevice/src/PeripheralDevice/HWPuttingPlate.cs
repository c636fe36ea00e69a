/*
 * Base for putting plate devices, with the same config-driven serial setup as the other device
 * bases. Open(ref XmlReader) reads port settings and metadata, creates the port, lets a subclass
 * Init read more elements and then opens the port. The class also defines hole-cup state numbers
 * and an inclusive distance window for reading decisions. Reset, Flat and Move are left to
 * subclasses, and Move reports true by default.
 */
using System.IO.Ports;
using System.Xml;
using UnityEngine;
using System;

namespace PeripheralDevice
{
    public class HWPuttingPlate : Comm
    {
        // PRIVATE FIELDS -----------------------------------------------------------------

        private string port;
        private int baudRate;
        private Parity parity;
        private int dataBits;
        private StopBits stopBits;
        private Handshake handShake;

        private string company;
        private DateTime update;
        private string model;

        // 하드웨어 사양 ( 초이하, 같은 한쪽 최대 0.5사이의 떨어진 차이 계산방법만이 가능하다 )
        public readonly int PUTTINGPLATE_HOLECUP_OPEN1 = 1;
        public readonly int PUTTINGPLATE_HOLECUP_OPEN2 = 2;
        public readonly int PUTTINGPLATE_HOLECUP_OPEN3 = 3;
        public readonly int PUTTINGPLATE_HOLECUP_OPEN4 = 4;
        public readonly int PUTTINGPLATE_HOLECUP_OPEN5 = 5;
        public readonly int PUTTINGPLATE_HOLECUP_UNKNOWN = 6;

        public readonly int PUTTINGPLATE_HOLECUP_CLOSE = 0;

        public readonly int PUTTINGPLATE_HOLECUP_IN_1 = 1;
        public readonly int PUTTINGPLATE_HOLECUP_IN_2 = 2;
        public readonly int PUTTINGPLATE_HOLECUP_IN_3 = 3;
        public readonly int PUTTINGPLATE_HOLECUP_IN_4 = 4;
        public readonly int PUTTINGPLATE_HOLECUP_IN_5 = 5;
        /// <summary>
        /// This field has no initializer, so it is 0, the same value as PUTTINGPLATE_HOLECUP_CLOSE.
        /// </summary>
        public readonly int PUTTINGPLATE_HOLECUP_IN_NO;

        /// <summary>
        /// These are protected so subclasses can change the window that IsActivateDistance checks.
        /// </summary>
        protected float ACTIVE_MIN = 1.0f;              //리딩 판정 가능한 최소 dist
        protected float ACTIVE_MAX = 2.3f;              //리딩 판정 가능한 최대 dist

        // PUBLIC PERTIES -----------------------------------------------------------------
        public string Company
        {
            get { return this.company; }
        }
        public DateTime Update
        {
            get { return this.update; }
        }
        public string Model
        {
            get { return this.model; }
            set { this.model = value; }
        }

        // PUBLIC METHODS -----------------------------------------------------------------

        public void Open(ref XmlReader reader)
        {
            // The elements are found by forward-only searches, so their order in the config must
            // match the order read here.
            reader.ReadToFollowing("company");
            company = reader.ReadElementContentAsString();
            reader.ReadToFollowing("port");
            port = reader.ReadElementContentAsString();
            reader.ReadToFollowing("bps");
            baudRate = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("databits");
            dataBits = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("parity");
            parity = (Parity)(reader.ReadElementContentAsInt());
            reader.ReadToFollowing("stopbits");
            stopBits = (StopBits)(reader.ReadElementContentAsInt());
            reader.ReadToFollowing("handshake");
            handShake = (Handshake)(reader.ReadElementContentAsInt());
            reader.ReadToFollowing("update");
            update = reader.ReadElementContentAsDateTime();

            // The port must exist before Init can attach to it, and it opens only after Init has
            // read its extra settings.
            Create(port, baudRate, parity, dataBits, stopBits, handShake);
            Init(ref reader);
            Open();
        }

        protected virtual void Init(ref XmlReader reader)
        {
        }

        public virtual void Reset()
        {
        }
        public virtual void Flat()
        {
        }
        /// <summary>
        /// Default for subclasses without plate motion: it accepts any left and right values and
        /// reports success.
        /// </summary>
        public virtual bool Move(float left, float right)
        {
            return true;
        }
        private bool IsActivateDistance(float fDistance)
        {
            // Both bounds are inclusive. With the defaults, 1.0 and 2.3 pass, while 0.99 and 2.31
            // fail.
            return (fDistance >= ACTIVE_MIN && fDistance <= ACTIVE_MAX);
        }
    }
}
