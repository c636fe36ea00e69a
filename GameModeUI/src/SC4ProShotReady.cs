/*
 * Parser for the next-shot-ready message, whose DataInfo has a single field, reserved. Init
 * registers every field of SC4ProShotReadyDataInfo at size 16, with default "0" in both _dataType
 * and _data. A field added to that class would also get size 16. GetData rebuilds an
 * SC4ProShotReadyDataInfo from _data, and SetData copies its field into _dataType as a string.
 */
using UnityEngine;

/// <summary>
/// 다음 샷 준비 완료 요청 Parser
/// </summary>
public class SC4ProShotReady : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShotReady(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        foreach (var member in typeof(SC4ProShotReadyDataInfo).GetFields())
        {
            _dataType[member.Name] = new SizeAndValue(16, DEFAULT_VALUE, member.FieldType);
            _data[member.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning($"SC4ProShotReady Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProShotReadyDataInfo info = new SC4ProShotReadyDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProShotReadyDataInfo shotReadyInfo = info as SC4ProShotReadyDataInfo;

        foreach (var member in typeof(SC4ProShotReadyDataInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(shotReadyInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
