/*
 * Holds the shot ack as uint index, seq and reserved, filled by reflection. SetData(Dictionary)
 * converts each string through VCBLEUtil.HexStringToInt32. SetData(info) copies the fields from
 * another instance. ToString lists every field between START and END markers.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 샷 결과 요청 Ack DataInfo
/// </summary>
public class SC4ProShotAckDataInfo : DataInfo
{
    public uint index;
    public uint seq;
    public uint reserved; // 13 

    /// <summary>
    /// Uses 115, the same value SC4ProShotDataInfo passes, so the request and ack share it.
    /// </summary>
    public SC4ProShotAckDataInfo() : base(115)
    {
    }

    public SC4ProShotAckDataInfo(SC4ProShotAckDataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
        {
            return;
        }

        foreach (var kv in data)
        {
            // An unknown key makes GetField return null and SetValue throw. The parser's _data
            // keys are built by Init from these same field names.
            uint value = (uint)VCBLEUtil.HexStringToInt32(kv.Value);
            typeof(SC4ProShotAckDataInfo).GetField(kv.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProShotAckDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        foreach (var member in typeof(SC4ProShotAckDataInfo).GetFields())
        {
            typeof(SC4ProShotAckDataInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProShotAckDataInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProShotAckDataInfo).GetFields())
        {
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProShotAckDataInfo] ------------ END";

        return str;
    }
}
