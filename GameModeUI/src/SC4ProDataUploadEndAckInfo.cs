/*
 * Data holder for the upload-end acknowledgement with uint result, value and reserved fields,
 * filled from hex strings or copied from another holder by reflection.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SC4ProDataUploadEndAckInfo : DataInfo
{
    public uint result;
    public uint value;
    public uint reserved;

    public SC4ProDataUploadEndAckInfo() : base(101)
    {
    }

    public SC4ProDataUploadEndAckInfo(SC4ProDataUploadEndAckInfo info) : base(info)
    {
        this.SetData(info);
    }

    /// <summary>
    /// Every key must be one of the public field names; each value goes through
    /// VCBLEUtil.HexStringToInt32 and a uint cast.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (KeyValuePair<string, string> pair in data)
        {
            uint value = (uint)VCBLEUtil.HexStringToInt32(pair.Value);
            typeof(SC4ProDataUploadEndAckInfo).GetField(pair.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProDataUploadEndAckInfo info)
    {
        if (info == null)
            return;
        foreach (FieldInfo field in typeof(SC4ProDataUploadEndAckInfo).GetFields())
        {
            typeof(SC4ProDataUploadEndAckInfo).GetField(field.Name).SetValue(this, info.GetType().GetField(field.Name).GetValue(info));
        }
    }

    /// <summary>
    /// Lists each public field as a name: value line between START and END marker lines, for
    /// logging.
    /// </summary>
    public override string ToString()
    {
        string infoStr = "[SC4ProDataUploadEndAckInfo] ------------ START\n";
        foreach (FieldInfo field in typeof(SC4ProDataUploadEndAckInfo).GetFields())
        {
            infoStr += field.Name + ": " + field.GetValue(this)?.ToString() + "\n";
        }
        infoStr += "[SC4ProDataUploadEndAckInfo] ------------ END";
        return infoStr;
    }
}
