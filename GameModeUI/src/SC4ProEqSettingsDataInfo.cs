/*
 * Holds the EQ settings, with setFlag, eqOnOff and reserved as uint and ballSpeed, clubSpeed,
 * launchAngle and carry as int. SetData(Dictionary) fills them from the parser's string map.
 * SetData(info) copies another instance by reflection. ToString lists every field between START
 * and END markers.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// EQ 설정 DataInfo
/// </summary>
public class SC4ProEqSettingsDataInfo : DataInfo
{
    public uint setFlag;
    public uint eqOnOff;
    public int ballSpeed;
    public int clubSpeed;
    public int launchAngle;
    public int carry;
    public uint reserved; // 6

    /// <summary>
    /// 118 equals the 0x76 given in the EQ settings parser's summary.
    /// </summary>
    public SC4ProEqSettingsDataInfo() : base(118)
    {
    }

    public SC4ProEqSettingsDataInfo(SC4ProEqSettingsDataInfo info) : base(info)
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
            int hexValue = VCBLEUtil.HexStringToInt32(kv.Value);

            // FieldInfo.SetValue needs a boxed value the field's type accepts, so the three uint
            // fields get the cast value. The int fields keep the signed result of
            // HexStringToInt32, which lets them hold negative values.
            if (kv.Key == "setFlag" || kv.Key == "eqOnOff" || kv.Key == "reserved")
            {
                typeof(SC4ProEqSettingsDataInfo).GetField(kv.Key).SetValue(this, (uint)hexValue);
            }
            else
            {
                typeof(SC4ProEqSettingsDataInfo).GetField(kv.Key).SetValue(this, hexValue);
            }
        }
    }

    public void SetData(SC4ProEqSettingsDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        foreach (var member in typeof(SC4ProEqSettingsDataInfo).GetFields())
        {
            typeof(SC4ProEqSettingsDataInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProEqSettingsDataInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProEqSettingsDataInfo).GetFields())
        {
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProEqSettingsDataInfo] ------------ END";

        return str;
    }
}
