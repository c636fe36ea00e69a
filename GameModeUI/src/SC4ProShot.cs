/*
 * Parser for the shot result message described by SC4ProShotDataInfo. Init gives index size 2,
 * shotData size 13 and seq size 1, which sum to 16, and seeds all _data entries with "0". Parse
 * defers to ParserBase. GetData hands _data to SC4ProShotDataInfo.SetData, which keeps shotData as
 * the raw string and converts the other fields. SetData writes field values into _dataType as
 * strings.
 */
using UnityEngine;

/// <summary>
/// 샷 결과 요청 Parser
/// </summary>
public class SC4ProShot : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShot(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        foreach (var member in typeof(SC4ProShotDataInfo).GetFields())
        {
            if (member.Name == "index")
            {
                _dataType[member.Name] = new SizeAndValue(2, DEFAULT_VALUE, member.FieldType);
            }
            else if (member.Name == "shotData")
            {
                // shotData is the only string field; its FieldType is passed on just as for the
                // numeric fields.
                _dataType[member.Name] = new SizeAndValue(13, DEFAULT_VALUE, member.FieldType);
            }
            else
            {
                _dataType[member.Name] = new SizeAndValue(1, DEFAULT_VALUE, member.FieldType);
            }
            
            _data[member.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning($"SC4ProShot Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProShotDataInfo info = new SC4ProShotDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProShotDataInfo shotInfo = info as SC4ProShotDataInfo;

        foreach (var member in typeof(SC4ProShotDataInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(shotInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
