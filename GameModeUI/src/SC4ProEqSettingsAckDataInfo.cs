/*
 * Holds the EQ settings ack as three uint fields filled by reflection. SetData(Dictionary)
 * converts each string with VCBLEUtil.HexStringToInt32. SetData(info) copies the field values from
 * another instance. ToString lists every public field between START and END markers.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// EQ 설정 Ack DataInfo
/// </summary>
public class SC4ProEqSettingsAckDataInfo : DataInfo
{
    public uint result;
    public uint value;
    public uint reserved; // 14

    /// <summary>
    /// Uses 118, the same value SC4ProEqSettingsDataInfo passes; the int overload lets a caller
    /// choose another.
    /// </summary>
    public SC4ProEqSettingsAckDataInfo() : base(118)
    {
    }

    public SC4ProEqSettingsAckDataInfo(int name) : base(name)
    {
    }

    public SC4ProEqSettingsAckDataInfo(SC4ProEqSettingsAckDataInfo info) : base(info)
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
            // A key with no matching public field makes GetField return null and SetValue throw.
            typeof(SC4ProEqSettingsAckDataInfo).GetField(kv.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProEqSettingsAckDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        foreach (var member in typeof(SC4ProEqSettingsAckDataInfo).GetFields())
        {
            typeof(SC4ProEqSettingsAckDataInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProEqSettingsAckDataInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProEqSettingsAckDataInfo).GetFields())
        {
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProEqSettingsAckDataInfo] ------------ END";

        return str;
    }
}
