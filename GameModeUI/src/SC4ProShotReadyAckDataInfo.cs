/*
 * Holds the next-shot-ready ack as uint result, value and reserved, filled by reflection.
 * SetData(Dictionary) turns each string into a uint through VCBLEUtil.HexStringToInt32.
 * SetData(info) copies the fields from another instance. ToString lists each field between START
 * and END markers.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 다음 샷 준비 완료 요청 Ack DataInfo
/// </summary>
public class SC4ProShotReadyAckDataInfo : DataInfo
{
    public uint result;
    public uint value;
    public uint reserved; // 14

    /// <summary>
    /// Uses 119, the value the ready request's DataInfo also passes.
    /// </summary>
    public SC4ProShotReadyAckDataInfo() : base(119)
    {
    }

    public SC4ProShotReadyAckDataInfo(SC4ProShotReadyAckDataInfo info) : base(info)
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
            uint value = (uint)VCBLEUtil.HexStringToInt32(kv.Value);
            // An unknown key makes GetField return null and SetValue throw; keys not present in
            // data leave their fields as they were.
            typeof(SC4ProShotReadyAckDataInfo).GetField(kv.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProShotReadyAckDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        foreach (var member in typeof(SC4ProShotReadyAckDataInfo).GetFields())
        {
            typeof(SC4ProShotReadyAckDataInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProShotReadyAckDataInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProShotReadyAckDataInfo).GetFields())
        {
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProShotReadyAckDataInfo] ------------ END";

        return str;
    }
}
