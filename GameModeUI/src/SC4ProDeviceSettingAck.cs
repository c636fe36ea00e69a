/*
 * Describes the device-setting acknowledgement and its parser. The message is a result, a value
 * and a reserved block. The info's extra int constructor lets the same three-field layout carry a
 * type id other than VC_SET_VC_SETTING. The parser gives result and value size 1 and reserved size
 * 14, and decodes through the base class. GetData converts the decoded hex strings into a new
 * info, and SetData copies an info's fields into the outgoing table.
 */
using System.Collections.Generic;
using System.Reflection;
using OPCBluetooth;
using UnityEngine;

public class SC4ProDeviceSettingAckDataInfo : DataInfo
{
    public uint result;
    public uint value;
    public uint reserved;

    public SC4ProDeviceSettingAckDataInfo() : base((int) BLEDataType.VC_SET_VC_SETTING)
    {
    }

    /// <summary>
    /// The caller-supplied id replaces the VC_SET_VC_SETTING that the parameterless constructor
    /// uses.
    /// </summary>
    public SC4ProDeviceSettingAckDataInfo(int name) : base(name)
    {
    }

    public SC4ProDeviceSettingAckDataInfo(SC4ProDeviceSettingAckDataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            // Each value is read as hex and cast to uint. A key that names no public field leaves
            // GetField returning null, and SetValue then throws.
            uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);

            var field = typeof(SC4ProDeviceSettingAckDataInfo).GetField(item.Key);
            field.SetValue(this, value);
        }
    }

    public void SetData(SC4ProDeviceSettingAckDataInfo info)
    {
        if (info == null)
            return;

        FieldInfo[] fieldInfos = typeof(SC4ProDeviceSettingAckDataInfo).GetFields();
        foreach (FieldInfo item in fieldInfos)
        {
            // Copies each public field by name, reading from the source's runtime type.
            typeof(SC4ProDeviceSettingAckDataInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProDeviceSettingAckDataInfo] ------------ START\n";
        FieldInfo[] fieldInfos = typeof(SC4ProDeviceSettingAckDataInfo).GetFields();
        foreach (var item in fieldInfos)
        {
            string name = item.Name;
            var value = item.GetValue(this);
            str += name + ": " + value + "\n";
        }
        str += "[SC4ProDeviceSettingAckDataInfo] ------------ END";
        return str;
    }
}

public class SC4ProDeviceSettingAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDeviceSettingAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        var fields = typeof(SC4ProDeviceSettingAckDataInfo).GetFields();
        foreach (var field in fields)
        {  
        	// reserved takes 14, and result and value take 1 each: 14 + 1 + 1 = 16.
        	if(field.Name == "reserved")
            {
                _dataType[field.Name] = new SizeAndValue(14, DEFAULT_VALUE, field.FieldType);
            }
            else
            {
                _dataType[field.Name] = new SizeAndValue(1, DEFAULT_VALUE, field.FieldType);
            }
            _data[field.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProDeviceSettingAck Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        // The parameterless constructor is used, so the result is always tagged VC_SET_VC_SETTING,
        // whatever id the parser was built with.
        SC4ProDeviceSettingAckDataInfo info = new SC4ProDeviceSettingAckDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        var content = info as SC4ProDeviceSettingAckDataInfo;
        var fields  = typeof(SC4ProDeviceSettingAckDataInfo).GetFields();
        foreach (var field in fields)
        {
            // Only _dataType is written; a non-matching info type leaves content null, and this
            // line throws.
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
