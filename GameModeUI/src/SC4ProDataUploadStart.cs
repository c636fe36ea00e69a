/*
 * Describes the upload-start message and its parser. SC4ProDataUploadStartInfo holds the file
 * type, the size and the block counters as uints. It is filled either from hex strings keyed by
 * field name or by copying another instance through reflection. SC4ProDataUploadStart sets a size
 * and a "0" default per field in Init, hands bytes to the base class in Parse, builds an info from
 * the decoded strings in GetData, and pushes an info's values into the outgoing table in SetData.
 * Both classes match fields by name, so the info's public field names and the parser's keys must
 * stay identical.
 */
using System.Collections.Generic;
using System.Reflection;
using OPCBluetooth;
using UnityEngine;

public class SC4ProDataUploadStartInfo : DataInfo
{
    public uint fileType;
    public uint fileSize;
    public uint totalBlockNum;
    public uint blockSize;
    public uint blockNum;
    public uint reserved;

    public SC4ProDataUploadStartInfo() : base((int) BLEDataType.VC_SET_DATA_UPLOAD_START)
    {
    }

    public SC4ProDataUploadStartInfo(uint type,
                                     uint size,
                                     uint total,
                                     uint bSize,
                                     uint index) : base((int) BLEDataType.VC_SET_DATA_UPLOAD_START)
    {
        // reserved is not assigned here and keeps its default of 0.
        this.fileType       = type;
        this.fileSize       = size;
        this.totalBlockNum  = total;
        this.blockSize      = bSize;
        this.blockNum       = index;
    }

    public SC4ProDataUploadStartInfo(SC4ProDataUploadStartInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (var item in data)
        {
            // Values are read as hex and then cast to uint. Each key must name a public field: an
            // unknown key leaves GetField returning null, and SetValue then throws.
            uint value = (uint) VCBLEUtil.HexStringToInt32(item.Value);

            var field = typeof(SC4ProDataUploadStartInfo).GetField(item.Key);
            field.SetValue(this, value);
        }
    }

    public void SetData(SC4ProDataUploadStartInfo info)
    {
        if (info == null)
            return;

        FieldInfo[] fieldInfos = typeof(SC4ProDataUploadStartInfo).GetFields();
        foreach (FieldInfo item in fieldInfos)
        {
            // The source field is looked up on the source's runtime type, so an instance of a
            // derived type also copies.
            typeof(SC4ProDataUploadStartInfo).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProDataUploadStartInfo] ------------ START\n";
        FieldInfo[] fieldInfos = typeof(SC4ProDataUploadStartInfo).GetFields();
        foreach (var item in fieldInfos)
        {
            string name = item.Name;
            var value = item.GetValue(this);
            str += name + ": " + value + "\n";
        }
        str += "[SC4ProDataUploadStartInfo] ------------ END";
        return str;
    }
}

public class SC4ProDataUploadStart : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDataUploadStart(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        var fields = typeof(SC4ProDataUploadStartInfo).GetFields();
        foreach (var field in fields)
        {  
        	// Sizes by name: fileType and reserved take 1, blockSize takes 2, and fileSize,
        	// totalBlockNum and blockNum take 4, which adds up to 1+1+2+4+4+4 = 16.
        	if(field.Name == "fileType" || field.Name == "reserved")
            {
                _dataType[field.Name] = new SizeAndValue(1, DEFAULT_VALUE, field.FieldType);
            }
            else if(field.Name == "blockSize")
            {
                _dataType[field.Name] = new SizeAndValue(2, DEFAULT_VALUE, field.FieldType);
            }
            else
            {
                _dataType[field.Name] = new SizeAndValue(4, DEFAULT_VALUE, field.FieldType);
            }
            _data[field.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProDataUploadStart Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDataUploadStartInfo info = new SC4ProDataUploadStartInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        var content = info as SC4ProDataUploadStartInfo;
        var fields  = typeof(SC4ProDataUploadStartInfo).GetFields();
        foreach (var field in fields)
        {
            // Only the _dataType values change; _data, which GetData reads, is not updated by this
            // method.
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
