/*
 * Holds a reply to the time message: a result, a value, a serial number and a reserved value.
 * SetData decodes a map of hex strings keyed by field name, another SetData copies every public
 * field from a second instance, and ToString lists the fields. serialNo is the only string field,
 * so it is the only value not decoded as an integer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SC4ProTimeAckDataInfo : DataInfo
{
    public uint     result;
    public uint     value;
    public string   serialNo;
    public uint     reserved;

    public SC4ProTimeAckDataInfo() : base((int)MessageType.SC4ProTime)
    {
        
    }

    public SC4ProTimeAckDataInfo(SC4ProTimeAckDataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// A key that names no public field makes GetField return null and SetValue fail. Fields
    /// without a key keep their values.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {   
        if (data == null)   return;
        foreach (var item in data)
        {
            // serialNo is the one text field; its hex bytes are turned into a string rather than a
            // number, put back in wire order since the parser reverses fields as for numbers.
            if (item.Key == "serialNo")
            {
                string d = new string(VCBLEUtil.HexStringToString(item.Value).Reverse().ToArray());
                
                typeof( SC4ProTimeAckDataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else
            {
                // result, value and reserved are decoded as 32-bit integers and cast to uint.
                uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
                typeof( SC4ProTimeAckDataInfo ).GetField(item.Key).SetValue(this, d);
            }
        }
    }

    /// <summary>
    /// Copies all public fields by reflection, including the serialNo string reference. A null
    /// source does nothing.
    /// </summary>
    public void SetData(SC4ProTimeAckDataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProTimeAckDataInfo).GetFields())
        {
            typeof( SC4ProTimeAckDataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    /// <summary>
    /// Writes one "name: value" line per public field between START and END markers.
    /// </summary>
    public override string ToString()
    {
        string msg = "[SC4ProTimeAckDataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProTimeAckDataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProTimeAckDataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProTimeAckDataInfo] ------------ END";
        
        return msg;
    }
}
