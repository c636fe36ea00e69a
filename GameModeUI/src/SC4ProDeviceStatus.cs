/*
 * Parser for the device status message, driven by the public fields of SC4ProDeviceStatusDataInfo.
 * Init registers each field in _dataType with a size and the default "0", and seeds _data with the
 * same default. Parse defers to ParserBase. GetData builds a fresh SC4ProDeviceStatusDataInfo from
 * the _data strings. SetData copies a DataInfo's field values as strings into _dataType, so Init
 * must already have created those keys.
 */
using UnityEngine;

/// <summary>
/// 기기 상태 가져오기 Parser
/// </summary>
public class SC4ProDeviceStatus : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDeviceStatus(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        foreach (var member in typeof(SC4ProDeviceStatusDataInfo).GetFields())
        {
            if (member.Name == "reserved")
            {
                // The field named reserved takes 16 as its SizeAndValue size, and every other
                // field takes 1.
                _dataType[member.Name] = new SizeAndValue(16, DEFAULT_VALUE, member.FieldType);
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
        Debug.LogWarning($"SC4ProTimeAck Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDeviceStatusDataInfo info = new SC4ProDeviceStatusDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProDeviceStatusDataInfo deviceStatusInfo = info as SC4ProDeviceStatusDataInfo;

        foreach (var member in typeof(SC4ProDeviceStatusDataInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(deviceStatusInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
