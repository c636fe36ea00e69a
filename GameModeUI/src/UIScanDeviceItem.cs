/*
 * One scan-result row. Init stores a device ID and name and shows the row only when the ID is
 * non-empty. Clicking asks VSEBLEManager to connect by name, unless a connection is in progress,
 * then blanks every row of the connect popup.
 */
using UnityEngine;

public class UIScanDeviceItem : MonoBehaviour
{
    public UILabel lbDeviceName;

    public string strDeviceID = "";
    public string strDeviceName = "";


    public void OnclickConnect()
    {
        if (VSEBLEManager.I.bIsConnecting) return;

        // A row with an empty name does nothing when clicked.
        if (strDeviceName.Length > 0)
        {
            VSEBLEManager.I.ConnectDevice(strDeviceName);

            // Rows are cleared through UIDeviceConnect.I, whose search includes inactive objects.
            for (int i = 0; i < UIDeviceConnect.I.deviceItem.Length; i++)
            {
                UIDeviceConnect.I.deviceItem[i].Init("", "");
            }
        }
    }

    public void Init(string strID, string strName)
    {
        strDeviceID = strID;
        strDeviceName = strName;
        lbDeviceName.text = strDeviceName;

        // Visibility follows the ID, not the name.
        if (strID.Length > 0) this.gameObject.SetActive(true);
        else this.gameObject.SetActive(false);

    }
}
