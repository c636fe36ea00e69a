using System.IO.Ports;
using UnityEngine;

public class SwingPlate_GSPI : SwingPlate
{
    protected override void Connect() { }
    protected override void Disconnect() { }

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

    protected override void Flat() { }

    protected override void Move(float x, float y) { }

    string ConvertSlope(float Z1, float Z2) { return ""; }

    int rate = 5;
}
