using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary>
/// The machine's Ethernet cards that are up with an IPv4 address, each known by its hardware
/// address, and how many of them have a way out (an IPv4 gateway).
/// </summary>
public static class UtilEthernet
{
    public class EthernetInfo
    {
        public string deviceId;     // hardware address, e.g. "001122334455"
    }

    public static List<EthernetInfo> listEthernet = new List<EthernetInfo>();

    public static int connetInternetEthernetCount = 0;

    /// <summary>
    /// Builds listEthernet and connetInternetEthernetCount anew from the machine's cards.
    /// </summary>
    public static void CheckEthernet_IPv4()
    {
        listEthernet.Clear();
        connetInternetEthernetCount = 0;

        foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (ni.NetworkInterfaceType != NetworkInterfaceType.Ethernet && ni.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet)
                continue;
            if (ni.OperationalStatus != OperationalStatus.Up)
                continue;

            IPInterfaceProperties props = ni.GetIPProperties();
            bool hasIPv4 = false;
            foreach (UnicastIPAddressInformation addr in props.UnicastAddresses)
            {
                if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                    hasIPv4 = true;
            }
            if (!hasIPv4)
                continue;

            listEthernet.Add(new EthernetInfo { deviceId = ni.GetPhysicalAddress().ToString() });

            foreach (GatewayIPAddressInformation gateway in props.GatewayAddresses)
            {
                if (gateway.Address.AddressFamily == AddressFamily.InterNetwork && !gateway.Address.Equals(IPAddress.Any))
                {
                    connetInternetEthernetCount++;
                    break;
                }
            }
        }
    }
}
