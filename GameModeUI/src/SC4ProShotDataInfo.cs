/*
 * Holds the shot result as uint index and seq, plus shotData kept as a string. SetData(Dictionary)
 * converts index and seq through VCBLEUtil.HexStringToInt32 but stores shotData untouched.
 * SetData(info) copies the fields from another instance. ToString lists each field, and the
 * null-conditional turns an unset shotData into an empty value.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 샷 결과 요청 DataInfo
/// </summary>
public class SC4ProShotDataInfo : DataInfo
{
    public uint index;
    public uint seq;
    public string shotData; // 13

    public SC4ProShotDataInfo() : base(115)
    {
    }

    public SC4ProShotDataInfo(SC4ProShotDataInfo info) : base(info)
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
            // shotData is stored as the raw text; putting a uint into this string field would make
            // SetValue throw.
            if (kv.Key == "shotData")
            {
                string shotData = kv.Value;
                typeof(SC4ProShotDataInfo).GetField(kv.Key).SetValue(this, shotData);
            }
            else
            {
                uint value = (uint)VCBLEUtil.HexStringToInt32(kv.Value);
                typeof(SC4ProShotDataInfo).GetField(kv.Key).SetValue(this, value);
            }
        }
    }

    public void SetData(SC4ProShotDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        foreach (var member in typeof(SC4ProShotDataInfo).GetFields())
        {
            // shotData is copied as the same string reference; strings are immutable, so neither
            // instance can change the other through it.
            typeof(SC4ProShotDataInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProShotDataInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProShotDataInfo).GetFields())
        {
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProShotDataInfo] ------------ END";

        return str;
    }
}
