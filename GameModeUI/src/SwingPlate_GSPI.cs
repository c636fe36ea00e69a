using System.IO.Ports;
using UnityEngine;

public class SwingPlate_GSPI : SwingPlate
{
    // The plate driver of PeripheralDevice that the tilts go to, opened with this plate's settings.
    private PeripheralDevice.HWSwingPlate plate;

    protected override void Connect()
    {
        plate = new PeripheralDevice.SwingPlateJungwon();
        string settings = string.Format("<plate>\n<company>GSPI</company>\n<port>{0}</port>\n<bps>{1}</bps>\n<databits>{2}</databits>\n<parity>{3}</parity>\n" +
            "<stopbits>{4}</stopbits>\n<handshake>{5}</handshake>\n<update>{6:s}</update>\n<rate>{7}</rate>\n</plate>",
            port, baudRate, dataBits, (int)parity, (int)stopBits, (int)handShake, System.DateTime.Now, rate);
        System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(settings));
        plate.Open(ref reader);
    }

    protected override void Disconnect()
    {
        plate?.Close();
    }

    void OnDestroy()
    {
        Disconnect();
    }

    private SerialPort comm;
    /// <summary>
    /// Eight directions in 45-degree steps, with values 0 to 7 in clockwise order.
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
    };

    protected override void Flat()
    {
        plate?.Flat();
    }

    // x is the pitch and y the roll, in degrees; no club or tee shot is known here.
    protected override void Move(float x, float y)
    {
        plate.Move(0, false, x, y);
    }

    string ConvertSlope(float Z1, float Z2) { return ""; }

    int rate = 5;
}
