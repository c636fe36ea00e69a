/*
 * Holds the remote control button message as two uint fields, button and reserved, set by
 * reflection. SetData(Dictionary) converts each string through VCBLEUtil.HexStringToInt32.
 * SetData(info) copies the fields from another instance. ToString prints every field between START
 * and END markers.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 리모트 컨트롤 버튼 요청 DataInfo
/// </summary>
public class SC4ProRemoteControlInfo : DataInfo
{
    public uint button;
    public uint reserved; // 15

    public SC4ProRemoteControlInfo() : base(120)
    {
    }

    public SC4ProRemoteControlInfo(SC4ProRemoteControlInfo info) : base(info)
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
            // The key must name a public field, otherwise GetField returns null and SetValue
            // throws. An empty map leaves the fields unchanged.
            typeof(SC4ProRemoteControlInfo).GetField(kv.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProRemoteControlInfo info)
    {
        if (info == null)
        {
            return;
        }

        foreach (var member in typeof(SC4ProRemoteControlInfo).GetFields())
        {
            typeof(SC4ProRemoteControlInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProRemoteControlInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProRemoteControlInfo).GetFields())
        {
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProRemoteControlInfo] ------------ END";

        return str;
    }
}
