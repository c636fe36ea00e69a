/*
 * Base for tilting swing plates. Open(ref XmlReader) reads serial settings and metadata, creates
 * the port, lets a subclass Init read its own elements and attach handlers, then opens the port.
 * Subclasses override Flat to level the plate and override Move, which takes either two tilt
 * values or a direction code and a height. ToRadian and ToDegree convert angles using 3.14 for pi.
 */
using System.IO.Ports;
using System.Xml;
using System;
using UnityEngine;


namespace PeripheralDevice
{
    public class HWSwingPlate : Comm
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

            // Init sits between Create and Open so subclasses can subscribe to comm events before
            // data can arrive.
            Create(port, baudRate, parity, dataBits, stopBits, handShake);
            Init(ref reader);
            Open();
        }

        // PROTECTED METHODS -----------------------------------------------------------------

        protected float ToRadian(float data)
        {
            // Scales by 3.14 rather than Math.PI, so 180 degrees becomes 3.14 radians and 90
            // degrees becomes 1.57.
            return (data / 180.0f * 3.14f);
        }

        protected float ToDegree(float data)
        {
            // Inverse of ToRadian with the same 3.14 constant, so ToDegree(3.14) returns 180.
            return (data * 180.0f / 3.14f);
        }

        protected virtual void Init(ref XmlReader reader)
        {
        }

        public virtual void Abort()
        {
        }
        public virtual void Flat()
        {
        }

        public virtual void Move(int golfClub, bool teeShot, float x, float y)
        {
        }
        public virtual void Move(int golfClub, bool teeShot, string type, int height)
        {
        }
    }
}
