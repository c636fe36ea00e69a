/*
 * Holder and parser for an upload-end message carrying fileType, fileSize, totalBlockNum,
 * blockSize, a 16-bit crc and reserved padding. Init gives each field its size by name, 1, 4, 4,
 * 2, 2 and 3 units, 16 in all, and seeds _data with "0". Parse delegates to ParserBase, GetData
 * turns the parsed strings into a SC4ProDataUploadEndInfo, and SetData writes a holder's values
 * into _dataType.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Constants;

public class SC4ProDataUploadEndInfo : DataInfo
{
    // 1byte = fileType
    // 4byte = fileSize
    // 4byte = totalBlockNum
    // 2byte = blockSize
    // 2byte = crc
    // 3byte = reserved
    public uint fileType;
    public uint fileSize;
    public uint totalBlockNum;
    public uint blockSize;
    public short crc;
    public uint reserved;

    public SC4ProDataUploadEndInfo() : base(101)
    {
    }

    /// <summary>
    /// Fills every field except reserved, which keeps its default of 0.
    /// </summary>
    public SC4ProDataUploadEndInfo(uint type, uint size, uint total, uint bSize, short crc) : base(101)
    {
        this.fileType = type;
        this.fileSize = size;
        this.totalBlockNum = total;
        this.blockSize = bSize;
        this.crc = crc;
    }

    public SC4ProDataUploadEndInfo(SC4ProDataUploadEndInfo info) : base(info)
    {
        this.SetData(info);
    }

    /// <summary>
    /// crc is the only short field, so it alone goes through VCBLEUtil.HexStringToInt16; every
    /// other key goes through HexStringToInt32 and a uint cast, and must name a public field.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (KeyValuePair<string, string> pair in data)
        {
            if (pair.Key == "crc")
            {
                short value = VCBLEUtil.HexStringToInt16(pair.Value);
                typeof(SC4ProDataUploadEndInfo).GetField(pair.Key).SetValue(this, value);
            }
            else
            {
                uint value = (uint)VCBLEUtil.HexStringToInt32(pair.Value);
                typeof(SC4ProDataUploadEndInfo).GetField(pair.Key).SetValue(this, value);
            }
        }
    }

    /// <summary>
    /// Copies every public field of info by reflection; a null info is ignored.
    /// </summary>
    public void SetData(SC4ProDataUploadEndInfo info)
    {
        if (info == null)
            return;
        foreach (FieldInfo field in typeof(SC4ProDataUploadEndInfo).GetFields())
        {
            typeof(SC4ProDataUploadEndInfo).GetField(field.Name).SetValue(this, info.GetType().GetField(field.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string infoStr = "[SC4ProDataUploadEndInfo] ------------ START\n";
        foreach (FieldInfo field in typeof(SC4ProDataUploadEndInfo).GetFields())
        {
            infoStr += field.Name + ": " + field.GetValue(this)?.ToString() + "\n";
        }
        infoStr += "[SC4ProDataUploadEndInfo] ------------ END";
        return infoStr;
    }
}

public class SC4ProDataUploadEnd : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    /// <summary>
    /// 생성자
    /// </summary>
    public SC4ProDataUploadEnd(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();
        foreach (FieldInfo field in typeof(SC4ProDataUploadEndInfo).GetFields())
        {
            // The branches follow the layout comments on the holder: fileType 1, blockSize and crc
            // 2, reserved 3, and the remaining fields, fileSize and totalBlockNum, 4.
            if (field.Name == "fileType")
                _dataType[field.Name] = new SizeAndValue(1, DEFAULT_VALUE, field.FieldType);
            else if (field.Name == "blockSize" || field.Name == "crc")
                _dataType[field.Name] = new SizeAndValue(2, DEFAULT_VALUE, field.FieldType);
            else if (field.Name == "reserved")
                _dataType[field.Name] = new SizeAndValue(3, DEFAULT_VALUE, field.FieldType);
            else
                _dataType[field.Name] = new SizeAndValue(4, DEFAULT_VALUE, field.FieldType);

            _data[field.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProDataUploadEnd Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDataUploadEndInfo info = new SC4ProDataUploadEndInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// Each value is stored with ToString, so uint fields become decimal text and crc keeps its
    /// sign, for example a crc of -1 is stored as "-1".
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProDataUploadEndInfo dataInfo = info as SC4ProDataUploadEndInfo;
        foreach (FieldInfo field in typeof(SC4ProDataUploadEndInfo).GetFields())
        {
            this._dataType[field.Name].value = field.GetValue(dataInfo).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + this._dataType[field.Name].value);
        }
    }
}
