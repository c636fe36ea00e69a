/*
 * Describes the second device-setting message and the parser that maps it to sized string values.
 * The message carries language, volume, two float offsets and app index flags. The info's
 * dictionary SetData converts verticalOffset and horizontalOffset with HexStringToFloat and every
 * other key with HexStringToInt32, so the float key check must match the field types. The parser's
 * Init assigns sizes and "0" defaults and Parse defers to the base class. GetData and SetData
 * convert between the info and the string tables.
 */
using System.Collections.Generic;
using System.Reflection;
using OPCBluetooth;
using UnityEngine;

public class SC4ProDeviceSetting2DataInfo : DataInfo
{
    public uint setFlag;
    public uint language;
    public uint volume;
    public float verticalOffset;
    public float horizontalOffset;
    public uint appIndex;
    public uint appIndexOnOff;
    public uint reserved;

    /// <summary>
    /// Tagged VC_SET_APP_INFO, an id distinct from the VC_SET_VC_SETTING used by the first setting
    /// message.
    /// </summary>
    public SC4ProDeviceSetting2DataInfo() : base((int) BLEDataType.VC_SET_APP_INFO)
    {
    }

    public SC4ProDeviceSetting2DataInfo(SC4ProDeviceSetting2DataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            if(item.Key == "verticalOffset" || item.Key == "horizontalOffset")
            {
                float value = (float) VCBLEUtil.HexStringToFloat(item.Value);

                var field = typeof(SC4ProDeviceSetting2DataInfo).GetField(item.Key);
                field.SetValue(this, value);
            }
            else
            {
                // Any key other than the two offsets lands here. An unknown key yields a null
                // FieldInfo, and SetValue then throws.
                uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);

                var field = typeof(SC4ProDeviceSetting2DataInfo).GetField(item.Key);
                field.SetValue(this, value);
            }
        }
    }

    public void SetData(SC4ProDeviceSetting2DataInfo info)
    {
        if (info == null)
            return;

        FieldInfo[] fieldInfos = typeof(SC4ProDeviceSetting2DataInfo).GetFields();
        foreach (FieldInfo item in fieldInfos)
        {
            // Reflection copy by field name, reading each value from the source's runtime type.
            typeof(SC4ProDeviceSetting2DataInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProDeviceSetting2DataInfo] ------------ START\n";
        FieldInfo[] fieldInfos = typeof(SC4ProDeviceSetting2DataInfo).GetFields();
        foreach (var item in fieldInfos)
        {
            string name = item.Name;
            var value = item.GetValue(this);
            str += name + ": " + value + "\n";
        }
        str += "[SC4ProDeviceSetting2DataInfo] ------------ END";
        return str;
    }
}

public class SC4ProDeviceSetting2 : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDeviceSetting2(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        var fields = typeof(SC4ProDeviceSetting2DataInfo).GetFields();
        foreach (var field in fields)
        {
            // The offsets take 4 each, reserved takes 3 and the five remaining fields take 1, so 8
            // + 3 + 5 = 16.
            if (field.Name == "verticalOffset" || 
                field.Name == "horizontalOffset")
            {
                _dataType[field.Name] = new SizeAndValue(4, DEFAULT_VALUE, field.FieldType);
            }
            else if (field.Name == "reserved")
            {
                _dataType[field.Name] = new SizeAndValue(3, DEFAULT_VALUE, field.FieldType);
            }
            else
            {
                _dataType[field.Name] = new SizeAndValue(1, DEFAULT_VALUE, field.FieldType);
            }
            // Unlike SC4ProDeviceSetting, the outgoing defaults and the decoded defaults here are
            // both "0".
            _data[field.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProDeviceSetting2 Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDeviceSetting2DataInfo info = new SC4ProDeviceSetting2DataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        var content = info as SC4ProDeviceSetting2DataInfo;
        var fields  = typeof(SC4ProDeviceSetting2DataInfo).GetFields();
        foreach (var field in fields)
        {
            // Only _dataType changes. A wrong info type makes content null, and GetValue then
            // throws.
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
