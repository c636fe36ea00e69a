/*
 * Holds the next-shot-ready request, whose only field is a uint reserved that the parser sizes at
 * 16. SetData(Dictionary) converts the parser's string map through VCBLEUtil.HexStringToInt32.
 * SetData(info) copies the field from another instance. ToString prints the field between START
 * and END markers.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 다음 샷 준비 완료 요청 DataInfo
/// </summary>
public class SC4ProShotReadyDataInfo : DataInfo
{
    public uint reserved; // 16

    public SC4ProShotReadyDataInfo() : base(119)
    {
    }

    public SC4ProShotReadyDataInfo(SC4ProShotReadyDataInfo info) : base(info)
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
            typeof(SC4ProShotReadyDataInfo).GetField(kv.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProShotReadyDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        foreach (var member in typeof(SC4ProShotReadyDataInfo).GetFields())
        {
            // Reads the value through info's runtime type, so an instance of a derived type still
            // supplies the same-named field.
            typeof(SC4ProShotReadyDataInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProShotReadyDataInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProShotReadyDataInfo).GetFields())
        {
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProShotReadyDataInfo] ------------ END";

        return str;
    }
}
