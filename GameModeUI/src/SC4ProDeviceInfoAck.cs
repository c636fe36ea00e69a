/*
 * Describes the device-info reply and the parser that decodes it. The reply holds result, value,
 * and version, battery and data fields, all as uints. Init sets a size for each field, Parse hands
 * bytes to the base class, and GetData converts the decoded hex strings into a new
 * SC4ProDeviceInfoAckDataInfo. SetData copies an info's values into the outgoing table. Field
 * names link the two classes, so renaming a field on one side breaks the lookups.
 */
using System.Collections.Generic;
using System.Reflection;
using OPCBluetooth;
using UnityEngine;

public class SC4ProDeviceInfoAckDataInfo : DataInfo
{
    public uint result;
    public uint value;
    public uint model;
    public uint main_fw_ver;
    public uint ble_fw_ver;
    public uint fpga_ver;
    public uint battery;
    public uint data;
    public uint voice_ver;
    public uint radar_fw_ver;

    public SC4ProDeviceInfoAckDataInfo() : base((int) BLEDataType.VC_GET_DEVICE_INFO)
    {
    }

    public SC4ProDeviceInfoAckDataInfo(SC4ProDeviceInfoAckDataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            // Every value is parsed from hex and cast to uint, so version numbers arrive as plain
            // integers. Keys must match field names, or SetValue on a null field throws.
            uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);

            var field = typeof(SC4ProDeviceInfoAckDataInfo).GetField(item.Key);
            field.SetValue(this, value);
        }
    }

    public void SetData(SC4ProDeviceInfoAckDataInfo info)
    {
        if (info == null)
            return;

        FieldInfo[] fieldInfos = typeof(SC4ProDeviceInfoAckDataInfo).GetFields();
        foreach (FieldInfo item in fieldInfos)
        {
            // Reflection copy by field name, reading from the source's runtime type.
            typeof(SC4ProDeviceInfoAckDataInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SS10DeviceInfoAckDataInfo] ------------ START\n";
        FieldInfo[] fieldInfos = typeof(SC4ProDeviceInfoAckDataInfo).GetFields();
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

public class SC4ProDeviceInfoAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDeviceInfoAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        // Unlike the other parsers shown, this Init writes no "0" default into _data. GetData
        // called before a parse therefore sees only what _data already holds.
        var fields = typeof(SC4ProDeviceInfoAckDataInfo).GetFields();
        foreach (var field in fields)
        {  
        	// model, main_fw_ver, ble_fw_ver, fpga_ver, data and voice_ver take 2 each; result,
        	// value, battery and radar_fw_ver take 1 each, giving 12 + 4 = 16.
        	if(field.Name == "model" || field.Name == "main_fw_ver" || 
            field.Name == "ble_fw_ver" || field.Name == "fpga_ver" || 
            field.Name == "data" || field.Name == "voice_ver")
            {
                _dataType[field.Name] = new SizeAndValue(2, DEFAULT_VALUE, field.FieldType);
            }
            else
            {
                _dataType[field.Name] = new SizeAndValue(1, DEFAULT_VALUE, field.FieldType);
            }
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.Log("VCDeviceInfoAck Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDeviceInfoAckDataInfo info = new SC4ProDeviceInfoAckDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        // If info is another type, content becomes null and GetValue throws. Only _dataType is
        // written.
        var content = info as SC4ProDeviceInfoAckDataInfo;
        var fields  = typeof(SC4ProDeviceInfoAckDataInfo).GetFields();
        foreach (var field in fields)
        {
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.Log("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
