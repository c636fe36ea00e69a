/*
 * Parser for the next-shot-ready ack mirrored by SC4ProShotReadyAckDataInfo. Init registers result
 * and value at size 1 and reserved at size 14, 16 in all, and seeds each _data entry with "0".
 * Parse logs and defers to ParserBase. GetData converts _data into a new
 * SC4ProShotReadyAckDataInfo. SetData writes an ack object's fields into _dataType, which relies
 * on Init having created every key.
 */
using UnityEngine;

/// <summary>
/// 다음 샷 준비 완료 요청 Ack
/// </summary>
public class SC4ProShotReadyAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShotReadyAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        foreach (var member in typeof(SC4ProShotReadyAckDataInfo).GetFields())
        {
            if (member.Name == "reserved")
            {
                _dataType[member.Name] = new SizeAndValue(14, DEFAULT_VALUE, member.FieldType);
            }
            else
            {
                // result and value fall through to size 1.
                _dataType[member.Name] = new SizeAndValue(1, DEFAULT_VALUE, member.FieldType);
            }

            _data[member.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning($"SC4ProShotReadyAck Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProShotReadyAckDataInfo info = new SC4ProShotReadyAckDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProShotReadyAckDataInfo shotReadyAckInfo = info as SC4ProShotReadyAckDataInfo;

        foreach (var member in typeof(SC4ProShotReadyAckDataInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(shotReadyAckInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
