using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// The units chosen in the options and the conversion of the game's metre and metre-per-second
/// values into them for display; also the check of the network link to the Sellafen sensor.
/// </summary>
public static class UtilUnit
{
    /// <summary>
    /// 0 metres, 1 yards (UiOptionDR.MeterYard).
    /// </summary>
    public static int Meter_Yard { get; set; }

    /// <summary>
    /// 0 m/s, 1 km/h, 2 mph (UiOptionDR.SpeedUnit).
    /// </summary>
    public static int Speed_Unit { get; set; }

    private const float yardPerMeter = 1.09361f;    // as EnvironInfo.GetConvertedDistance
    private const float feetPerMeter = 3.281f;      // as UiPuttingSetting
    private const float feetPerYard = 3f;
    private const float kmhPerMs = 3.6f;
    private const float mphPerMs = 2.23694f;

    /// <summary>
    /// A distance in metres in the chosen unit, e.g. 150 m gives 164.04 in yards.
    /// </summary>
    public static float GetRange(float meter)
    {
        return Meter_Yard == 1 ? meter * yardPerMeter : meter;
    }

    /// <summary>
    /// A distance in metres as the screens show it, in the chosen unit.
    /// </summary>
    public static float GetRangeUI(float meter)
    {
        return GetRange(meter);
    }

    public static string GetRangeUnit()
    {
        return Meter_Yard == 1 ? "yd" : "m";
    }

    /// <summary>
    /// Both axes of a metre vector in the chosen unit.
    /// </summary>
    public static Vector2 GetVector2(Vector2 meter)
    {
        return GetVector2(meter, Meter_Yard);
    }

    /// <summary>
    /// Both axes of a metre vector in the unit given (0 metres, 1 yards).
    /// </summary>
    public static Vector2 GetVector2(Vector2 meter, int meter_yard)
    {
        return meter_yard == 1 ? meter * yardPerMeter : meter;
    }

    /// <summary>
    /// A speed in m/s in the chosen unit, e.g. 50 m/s gives 180 km/h or 111.8 mph.
    /// </summary>
    public static float GetSpeed(float ms)
    {
        switch (Speed_Unit)
        {
            case 1: return ms * kmhPerMs;
            case 2: return ms * mphPerMs;
            default: return ms;
        }
    }

    public static string GetSpeedUnit()
    {
        switch (Speed_Unit)
        {
            case 1: return "km/h";
            case 2: return "mph";
            default: return "m/s";
        }
    }

    /// <summary>
    /// Heights are shown in metres, or in feet when distances are in yards.
    /// </summary>
    public static string GetHeightUnit()
    {
        return Meter_Yard == 1 ? "ft" : "m";
    }

    /// <summary>
    /// A height in metres in the height unit: feet when distances are in yards, e.g. 10 m gives
    /// 32.81 ft.
    /// </summary>
    public static float GetFeetHeight(float meter)
    {
        return Meter_Yard == 1 ? meter * feetPerMeter : meter;
    }

    /// <summary>
    /// A distance in yards in feet, e.g. 2 yd gives 6 ft.
    /// </summary>
    public static float GetFeet(float yard)
    {
        return yard * feetPerYard;
    }

    public static string GetFeetUnit()
    {
        return "ft";
    }

    public static string GetInchUnit()
    {
        return "in";
    }

    /// <summary>
    /// A length as whole feet and inches, e.g. 2.8 m gives "9ft 2in"; bYard tells that value is in
    /// yards, not metres.
    /// </summary>
    public static string GetFeetInchUI(float value, bool bYard)
    {
        float feet = bYard ? value * feetPerYard : value * feetPerMeter;
        int feetInt = (int)feet;
        return feetInt.ToString() + GetFeetUnit() + " " + ((feet - feetInt) * 12).ToString("0") + GetInchUnit();
    }

    public enum IP_STATE
    {
        None,               // not checked yet
        Normal,
        Error_IpSetting,    // no Intel LAN card with an IPv4 address for the sensor
        Error_Connect,      // the card's link is down
        Error_LowSpeed,     // the link is slower than the sensor needs
    }

    /// <summary>
    /// The state the first check found; None until a check has run.
    /// </summary>
    public static IP_STATE firstCheckState = IP_STATE.None;

    /// <summary>
    /// The sensor sends its images over a gigabit link.
    /// </summary>
    private const long sensorLinkSpeed = 1000000000;

    public static bool CheckSensorConnect()
    {
        long speed = -1;
        return CheckSensorConnect(ref speed) == IP_STATE.Normal;
    }

    /// <summary>
    /// Checks the LAN card the sensor is wired to; speed gets its link speed in bits per second
    /// (left as it was when there is no such card).
    /// </summary>
    public static IP_STATE CheckSensorConnect(ref long speed)
    {
        IP_STATE state;
        string ip;
        NetworkInterface ni = IPManager.FindSellafenInterface(false, out ip);
        if (ni == null)
        {
            state = IP_STATE.Error_IpSetting;
        }
        else
        {
            speed = ni.Speed;
            if (ni.OperationalStatus != OperationalStatus.Up)
                state = IP_STATE.Error_Connect;
            else if (speed < sensorLinkSpeed)
                state = IP_STATE.Error_LowSpeed;
            else
                state = IP_STATE.Normal;
        }

        if (firstCheckState == IP_STATE.None)
        {
            firstCheckState = state;
        }
        return state;
    }

    /// <summary>
    /// Finds the Intel LAN card the Sellafen sensor is wired to: an Ethernet card named Intel that
    /// holds a set IPv4 address (not a 169.254 address given when none was set).
    /// </summary>
    public static class IPManager
    {
        /// <summary>
        /// Looks at every card, whether its link is up or not; ip and mac ("00-11-22-33-44-55")
        /// are left as they were when none is found.
        /// </summary>
        public static bool GetIP_SellafenIP_All(ref string ip, ref string mac)
        {
            return GetIP(false, ref ip, ref mac);
        }

        /// <summary>
        /// As GetIP_SellafenIP_All, among cards whose link is up.
        /// </summary>
        public static bool GetIP_SellafenIP_Active(ref string ip, ref string mac)
        {
            return GetIP(true, ref ip, ref mac);
        }

        private static bool GetIP(bool activeOnly, ref string ip, ref string mac)
        {
            string foundIp;
            NetworkInterface ni = FindSellafenInterface(activeOnly, out foundIp);
            if (ni == null)
            {
                return false;
            }
            ip = foundIp;
            mac = string.Join("-", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            return true;
        }

        internal static NetworkInterface FindSellafenInterface(bool activeOnly, out string ip)
        {
            ip = null;
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Ethernet && ni.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet)
                    continue;
                if (ni.Description.IndexOf("Intel", System.StringComparison.OrdinalIgnoreCase) < 0)
                    continue;
                if (activeOnly && ni.OperationalStatus != OperationalStatus.Up)
                    continue;

                foreach (UnicastIPAddressInformation addr in ni.GetIPProperties().UnicastAddresses)
                {
                    if (addr.Address.AddressFamily == AddressFamily.InterNetwork && !addr.Address.ToString().StartsWith("169.254."))
                    {
                        ip = addr.Address.ToString();
                        return ni;
                    }
                }
            }
            return null;
        }
    }
}
