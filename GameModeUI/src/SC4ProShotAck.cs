/*
 * Parser for the shot result ack, laid out by SC4ProShotAckDataInfo. Init registers index at size
 * 2, reserved at size 13 and seq at size 1, 16 in all. This matches the shot request parser, with
 * reserved where the request has shotData. GetData builds an SC4ProShotAckDataInfo from the _data
 * strings. SetData copies such an object's uint fields into _dataType as decimal strings.
 */
using UnityEngine;

/// <summary>
/// 샷 결과 요청 Ack
/// </summary>
public class SC4ProShotAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShotAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        foreach (var member in typeof(SC4ProShotAckDataInfo).GetFields())
        {
            if (member.Name == "index")
            {
                _dataType[member.Name] = new SizeAndValue(2, DEFAULT_VALUE, member.FieldType);
            }
            else if (member.Name == "reserved")
            {
                _dataType[member.Name] = new SizeAndValue(13, DEFAULT_VALUE, member.FieldType);
            }
            else
            {
                // Only seq reaches this branch.
                _dataType[member.Name] = new SizeAndValue(1, DEFAULT_VALUE, member.FieldType);
            }

            // Seeding _data with "0" gives GetData an entry for each field before anything is
            // parsed.
            _data[member.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning($"SC4ProShotAck Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProShotAckDataInfo info = new SC4ProShotAckDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProShotAckDataInfo shotAckInfo = info as SC4ProShotAckDataInfo;

        foreach (var member in typeof(SC4ProShotAckDataInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(shotAckInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
