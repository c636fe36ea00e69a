/*
 * Parser for the EQ settings ack, mirroring SC4ProEqSettingsAckDataInfo. Init registers result and
 * value at size 1 and reserved at size 14, 16 in all, each defaulting to "0" in both _dataType and
 * _data. Parse hands off to ParserBase. GetData converts _data into a new
 * SC4ProEqSettingsAckDataInfo. SetData copies a DataInfo's field values as strings into the
 * _dataType entries Init created.
 */
using UnityEngine;

/// <summary>
/// EQ 설정 Ack
/// </summary>
public class SC4ProEqSettingsAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProEqSettingsAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        foreach (var member in typeof(SC4ProEqSettingsAckDataInfo).GetFields())
        {
            if (member.Name == "reserved")
            {
                _dataType[member.Name] = new SizeAndValue(14, DEFAULT_VALUE, member.FieldType);
            }
            else
            {
                // Any field other than reserved, here result and value, takes size 1.
                _dataType[member.Name] = new SizeAndValue(1, DEFAULT_VALUE, member.FieldType);
            }

            _data[member.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning($"SC4ProEqSettingsAck Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProEqSettingsAckDataInfo info = new SC4ProEqSettingsAckDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProEqSettingsAckDataInfo eqSettingAckInfo = info as SC4ProEqSettingsAckDataInfo;

        foreach (var member in typeof(SC4ProEqSettingsAckDataInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(eqSettingAckInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
