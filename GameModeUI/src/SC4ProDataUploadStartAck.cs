/*
 * Describes the upload-start acknowledgement and its parser. Its info is tagged with the same
 * VC_SET_DATA_UPLOAD_START id as the request. SC4ProDataUploadStartAckInfo carries result, value
 * and reserved as uints. Its parser sizes each field in Init, lets the base class decode bytes,
 * and converts the decoded hex strings into a new info in GetData. SetData goes the other way,
 * copying an info's field values as strings into the outgoing table.
 */
using System.Collections.Generic;
using System.Reflection;
using OPCBluetooth;
using UnityEngine;

public class SC4ProDataUploadStartAckInfo : DataInfo
{
    public uint result;
    public uint value;
    public uint reserved;

    public SC4ProDataUploadStartAckInfo() : base((int) BLEDataType.VC_SET_DATA_UPLOAD_START)
    {
    }

    public SC4ProDataUploadStartAckInfo(SC4ProDataUploadStartAckInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            // Every value, reserved included, is read as hex and cast to uint. A key with no
            // matching field makes GetField return null, and SetValue then throws.
            uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);

            var field = typeof(SC4ProDataUploadStartAckInfo).GetField(item.Key);
            field.SetValue(this, value);
        }
    }

    public void SetData(SC4ProDataUploadStartAckInfo info)
    {
        if (info == null)
            return;

        FieldInfo[] fieldInfos = typeof(SC4ProDataUploadStartAckInfo).GetFields();
        foreach (FieldInfo item in fieldInfos)
        {
            // Copies field by field through reflection, reading each value from the source's
            // runtime type.
            typeof(SC4ProDataUploadStartAckInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProDataUploadStartAckInfo] ------------ START\n";
        FieldInfo[] fieldInfos = typeof(SC4ProDataUploadStartAckInfo).GetFields();
        foreach (var item in fieldInfos)
        {
            string name = item.Name;
            var value = item.GetValue(this);
            str += name + ": " + value + "\n";
        }
        str += "[SC4ProDataUploadStartAckInfo] ------------ END";
        return str;
    }
}

public class SC4ProDataUploadStartAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDataUploadStartAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        var fields = typeof(SC4ProDataUploadStartAckInfo).GetFields();
        foreach (var field in fields)
        {  
        	// reserved takes 14, and result and value take 1 each, so the three sizes add to 16.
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
        Debug.LogWarning("SC4ProDataUploadStartAck Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        // A fresh info is built on every call, so callers never share one instance.
        SC4ProDataUploadStartAckInfo info = new SC4ProDataUploadStartAckInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        // A non-matching info type turns content into null, and the first GetValue on it throws.
        var content = info as SC4ProDataUploadStartAckInfo;
        var fields  = typeof(SC4ProDataUploadStartAckInfo).GetFields();
        foreach (var field in fields)
        {
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
