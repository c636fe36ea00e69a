/*
 * Holds the device-status payload as a single uint field, reserved, tagged VC_DEVICE_STATUS. It
 * can be filled from hex strings keyed by field name, copied field by field from another instance
 * via reflection, or written out as name: value lines by ToString.
 */
using System.Collections.Generic;
using System.Reflection;
using OPCBluetooth;
using UnityEngine;
using UnityEngine.UI;

public class SC4ProDeviceStatusDataInfo : DataInfo
{
    public uint reserved;

    public SC4ProDeviceStatusDataInfo() : base((int) BLEDataType.VC_DEVICE_STATUS)
    {
    }

    public SC4ProDeviceStatusDataInfo(SC4ProDeviceStatusDataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            // The only valid key is reserved. Any other key gives a null FieldInfo, and SetValue
            // then throws.
            uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);

            var field = typeof(SC4ProDeviceStatusDataInfo).GetField(item.Key);
            field.SetValue(this, value);
        }
    }

    public void SetData(SC4ProDeviceStatusDataInfo info)
    {
        if (info == null)
            return;

        FieldInfo[] fieldInfos = typeof(SC4ProDeviceStatusDataInfo).GetFields();
        foreach (FieldInfo item in fieldInfos)
        {
            // Reflection copy by name from the source's runtime type; with one field, this copies
            // just reserved.
            typeof(SC4ProDeviceStatusDataInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProDeviceStatusDataInfo] ------------ START\n";
        FieldInfo[] fieldInfos = typeof(SC4ProDeviceStatusDataInfo).GetFields();
        foreach (var item in fieldInfos)
        {
            string name = item.Name;
            var value = item.GetValue(this);
            // Each field adds one "name: value" line between the START and END marker lines.
            str += name + ": " + value + "\n";
        }
        str += "[SC4ProDeviceStatusDataInfo] ------------ END";
        return str;
    }
}
