/*
 * Parser for the EQ settings message laid out by SC4ProEqSettingsDataInfo. Init gives setFlag and
 * eqOnOff size 1, reserved size 6 and each of the four remaining fields size 2, for a total of
 * 1+1+4×2+6 = 16. It also seeds every _data entry with "0". GetData rebuilds an
 * SC4ProEqSettingsDataInfo from the _data strings. SetData writes a DataInfo's fields into
 * _dataType as strings, which needs Init to have created those keys.
 */
using UnityEngine;

/// <summary>
/// EQ 설정 0x76
/// </summary>
public class SC4ProEqSettings : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProEqSettings(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        foreach (var member in typeof(SC4ProEqSettingsDataInfo).GetFields())
        {
            if (member.Name == "setFlag" || member.Name == "eqOnOff")
            {
                _dataType[member.Name] = new SizeAndValue(1, DEFAULT_VALUE, member.FieldType);
            }
            else if (member.Name == "reserved")
            {
                _dataType[member.Name] = new SizeAndValue(6, DEFAULT_VALUE, member.FieldType);
            }
            else
            {
                // Reached by ballSpeed, clubSpeed, launchAngle and carry, the four int fields of
                // the DataInfo.
                _dataType[member.Name] = new SizeAndValue(2, DEFAULT_VALUE, member.FieldType);
            }

            _data[member.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning($"SC4ProEqSettings Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProEqSettingsDataInfo info = new SC4ProEqSettingsDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProEqSettingsDataInfo eqSettingInfo = info as SC4ProEqSettingsDataInfo;

        foreach (var member in typeof(SC4ProEqSettingsDataInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(eqSettingInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
