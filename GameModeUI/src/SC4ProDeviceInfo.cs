/*
 * Describes the device-info request as sixteen uint fields, r1 to r16, and the parser that maps
 * them to and from named string values. The parser's Init gives each field a size and a "0"
 * default, and Parse defers to the base class. GetData builds a new SC4ProDeviceInfoDataInfo from
 * the decoded strings. SetData writes an info's values back into the size-and-value table.
 */
using System.Collections.Generic;
using OPCBluetooth;
using UnityEngine;

public class SC4ProDeviceInfoDataInfo : DataInfo
{
    /// <summary>
    /// The parser gives each of these sixteen fields size 1, so together they total 16.
    /// </summary>
    public uint r1;
    public uint r2;
    public uint r3;
    public uint r4;
    public uint r5;
    public uint r6;
    public uint r7;
    public uint r8;
    public uint r9;
    public uint r10;
    public uint r11;
    public uint r12;
    public uint r13;
    public uint r14;
    public uint r15;
    public uint r16;

    public SC4ProDeviceInfoDataInfo() : base((int) BLEDataType.VC_GET_DEVICE_INFO)
    {
    }

    public SC4ProDeviceInfoDataInfo(SC4ProDeviceInfoDataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            if (item.Key == "reserved")
            {
                string value = VCBLEUtil.HexStringToString(item.Value);
                var field = typeof(SC4ProDeviceInfoDataInfo).GetField(item.Key);
                field.SetValue(this, value);
            }
            else
            {
                // For the r fields, values are parsed from hex and cast to uint. An unknown key
                // gives a null field, and SetValue then throws.
                uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);
                var field = typeof(SC4ProDeviceInfoDataInfo).GetField(item.Key);
                field.SetValue(this, value);
            }
        }
    }

    public void SetData(SC4ProDeviceInfoDataInfo info)
    {
        if (info == null)
            return;

        System.Reflection.FieldInfo[] fieldInfos = typeof(SC4ProDeviceInfoDataInfo).GetFields();
        foreach (System.Reflection.FieldInfo item in fieldInfos)
        {
            // Copies every public field by name from the source, whose runtime type must expose
            // each of them.
            typeof(SC4ProDeviceInfoDataInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SS10DeviceInfoAckDataInfo] ------------ START\n";
        System.Reflection.FieldInfo[] fieldInfos = typeof(SC4ProDeviceInfoDataInfo).GetFields();
        foreach (var item in fieldInfos)
        {
            string name = item.Name;
            var value = item.GetValue(this);
            str += name + ": " + value + "\n";
        }
        str += "[SS10DeviceInfoAckDataInfo] ------------ END";
        return str;
    }
}

public class SC4ProDeviceInfo : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDeviceInfo(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        var fields = typeof(SC4ProDeviceInfoDataInfo).GetFields();
        foreach (var field in fields)
        {  
        	if(field.Name == "reserved")
            {
                _dataType[field.Name] = new SizeAndValue(16, DEFAULT_VALUE, field.FieldType);
            }
            else
            {
                // Every r field reaches this branch and gets size 1.
                _dataType[field.Name] = new SizeAndValue(1, DEFAULT_VALUE, field.FieldType);
            }
            // Seeding _data means that GetData, called before any parse, builds an info from "0"
            // strings.
            _data[field.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.Log("VCDeviceInfoAck Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDeviceInfoDataInfo info = new SC4ProDeviceInfoDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        var content = info as SC4ProDeviceInfoDataInfo;
        var fields  = typeof(SC4ProDeviceInfoDataInfo).GetFields();
        foreach (var field in fields)
        {
            // Only the _dataType values change here; _data stays as the last decode left it.
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.Log("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
