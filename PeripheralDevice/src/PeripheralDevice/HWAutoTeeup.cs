/*
 * Base for automatic tee-up devices. Open(ref XmlReader) reads serial settings and metadata from a
 * device config, then builds and opens the port through Comm. Subclasses read their own config
 * elements in Init, set Model themselves and override Reset and Move, which do nothing here.
 */
using System.IO.Ports;
using System.Xml;
using System;
using UnityEngine;

namespace PeripheralDevice
{
    public class HWAutoTeeup : Comm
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
            // ReadToFollowing only searches forward, so the config must list company, port, bps,
            // databits, parity, stopbits, handshake and update in exactly this order. An element
            // placed out of order is not found by the forward search.
            reader.ReadToFollowing("company");
            company = reader.ReadElementContentAsString();
            reader.ReadToFollowing("port");
            port = reader.ReadElementContentAsString();
            reader.ReadToFollowing("bps");
            baudRate = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("databits");
            dataBits = reader.ReadElementContentAsInt();
            reader.ReadToFollowing("parity");
            // Parity, stop bits and handshake are stored as the integer values of their
            // System.IO.Ports enums and cast directly.
            parity = (Parity)(reader.ReadElementContentAsInt());
            reader.ReadToFollowing("stopbits");
            stopBits = (StopBits)(reader.ReadElementContentAsInt());
            reader.ReadToFollowing("handshake");
            handShake = (Handshake)(reader.ReadElementContentAsInt());
            reader.ReadToFollowing("update");
            update = reader.ReadElementContentAsDateTime();

            // Init runs after Create, so comm exists when subclasses attach handlers, and before
            // Open, so the handlers are in place when the port starts. Init continues reading from
            // where the update element left the reader.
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
        public virtual void Move(int nPlayerNum, bool bTeeShot, int nTeeHeight)
        {
        }
    }
}
