/*
 * Describes the device-setting command and its parser. SC4ProDeviceSettingDataInfo mixes uint
 * fields with two float fields, teeHeight and distanceToBall. Its dictionary SetData picks a
 * hex-to-float or a hex-to-uint conversion by key. The parser sizes each field in Init and seeds
 * nonzero outgoing defaults for the two floats and loftAngle. It lets the base class decode bytes,
 * and converts between the string tables and the info object in GetData and SetData.
 */
using System.Collections.Generic;
using System.Reflection;
using OPCBluetooth;
using UnityEngine;

public class SC4ProDeviceSettingDataInfo : DataInfo
{
    public uint setFlag;
    public uint carryTotal;
    public uint mode;
    public uint unit;
    public float teeHeight;
    public float distanceToBall;
    public uint targetDistance;
    public uint club;
    public uint loftAngle;

    public SC4ProDeviceSettingDataInfo() : base((int) BLEDataType.VC_SET_VC_SETTING)
    {
    }

    public SC4ProDeviceSettingDataInfo(SC4ProDeviceSettingDataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            // Only these two keys go through HexStringToFloat; every other key is read as a hex
            // uint. A new float field must be added to this check, or it receives a boxed uint and
            // SetValue throws on the type mismatch.
            if(item.Key == "teeHeight" || item.Key == "distanceToBall")
            {
                float value = (float) VCBLEUtil.HexStringToFloat(item.Value);

                var field = typeof(SC4ProDeviceSettingDataInfo).GetField(item.Key);
                field.SetValue(this, value);
            }
            else
            {
                uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);

                var field = typeof(SC4ProDeviceSettingDataInfo).GetField(item.Key);
                field.SetValue(this, value);
            }
        }
    }

    public void SetData(SC4ProDeviceSettingDataInfo info)
    {
        if (info == null)
            return;

        FieldInfo[] fieldInfos = typeof(SC4ProDeviceSettingDataInfo).GetFields();
        foreach (FieldInfo item in fieldInfos)
        {
            // Copies each public field by name from the source's runtime type; a null source has
            // already returned early.
            typeof(SC4ProDeviceSettingDataInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProDeviceSettingDataInfo] ------------ START\n";
        FieldInfo[] fieldInfos = typeof(SC4ProDeviceSettingDataInfo).GetFields();
        foreach (var item in fieldInfos)
        {
            string name = item.Name;
            var value = item.GetValue(this);
            str += name + ": " + value + "\n";
        }
        str += "[SC4ProDeviceSettingDataInfo] ------------ END";
        return str;
    }
}

public class SC4ProDeviceSetting : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDeviceSetting(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        var fields = typeof(SC4ProDeviceSettingDataInfo).GetFields();
        foreach (var field in fields)
        {
            // The floats take 4 each, loftAngle takes 2 and the other six fields take 1, so
            // 4+4+2+6 = 16.
            if (field.Name == "teeHeight")
            {
                // These defaults (0.055, 1.5 and 105) go into _dataType only. _data still starts
                // at "0", so GetData before a parse builds these fields from "0", not from these
                // values.
                _dataType[field.Name] = new SizeAndValue(4, "0.055", field.FieldType);
            }
            else if (field.Name == "distanceToBall")
            {
                _dataType[field.Name] = new SizeAndValue(4, "1.5", field.FieldType);
            }
            else if(field.Name == "loftAngle")
            {
                _dataType[field.Name] = new SizeAndValue(2, "105", field.FieldType);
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
        Debug.LogWarning("SC4ProDeviceSetting Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDeviceSettingDataInfo info = new SC4ProDeviceSettingDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        var content = info as SC4ProDeviceSettingDataInfo;
        var fields  = typeof(SC4ProDeviceSettingDataInfo).GetFields();
        foreach (var field in fields)
        {
            // uint fields are stored as decimal text and float fields as their ToString text, both
            // in _dataType only; a wrong info type makes content null, and this line throws.
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
