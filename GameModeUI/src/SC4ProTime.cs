/*
 * Decodes and encodes a 16-byte time record: a date and time, a user id and reserved bytes. Every
 * field of SC4ProTimeDataInfo is a uint, so decoding has no type choice and the widths set in Init
 * are the only per-field difference. ParserBase.Parse fills _data with hex strings keyed by field
 * name, and GetData turns them into a typed object through SetData. SetData(DataInfo) writes each
 * field's text back into _dataType.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC4ProTimeDataInfo : DataInfo
{
    public uint     year;
    public uint     month;
    public uint     day;
    public uint     hour;
    public uint     min;
    public uint     sec;
    public uint     user_id;
    public uint     reserved;

    public SC4ProTimeDataInfo() : base((int)MessageType.SC4ProTime)
    {
        
    }

    public SC4ProTimeDataInfo(SC4ProTimeDataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// Every value, whatever its width, is decoded as a 32-bit integer and cast to uint. A key must
    /// name a public field, or GetField returns null and SetValue fails.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)   return;
        foreach (var item in data)
        {
            uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
            typeof( SC4ProTimeDataInfo ).GetField(item.Key).SetValue(this, d);
        }
    }

    /// <summary>
    /// Reflective copy of all public fields. A null source is ignored.
    /// </summary>
    public void SetData(SC4ProTimeDataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProTimeDataInfo).GetFields())
        {
            typeof( SC4ProTimeDataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    public override string ToString()
    {
        string msg = "[SC4ProTimeDataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProTimeDataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProTimeDataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProTimeDataInfo] ------------ END";
        
        return msg;
    }
}

public class SC4ProTime : ParserBase 
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProTime(int name) : base(name)
    {
        Init();
    }

    /// <summary>
    /// year is 2 bytes, user_id 4 and reserved 5, and month, day, hour, min and sec 1 each: 2 + 5 +
    /// 4 + 5 = 16 bytes for the declared fields.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        foreach (var item in typeof(SC4ProTimeDataInfo).GetFields())
        {
            if (item.Name == "year")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "user_id")
            {
                _dataType[item.Name] = new SizeAndValue(4, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "reserved")
            {
                _dataType[item.Name] = new SizeAndValue(5, DEFAULT_VALUE, item.FieldType);
            }
            else 
            {
                _dataType[item.Name] = new SizeAndValue(1, DEFAULT_VALUE, item.FieldType);
            }

            _data[item.Name] = DEFAULT_VALUE;

        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProTime Parse = " + content );
        return base.Parse(content);
    }

    /// <summary>
    /// Each call builds a new object from the current _data strings.
    /// </summary>
    public override void GetData(out object data)
    {
        SC4ProTimeDataInfo info = new SC4ProTimeDataInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// info must be an SC4ProTimeDataInfo, or the as cast yields null and GetValue fails. The text
    /// goes into _dataType values, not _data.
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProTimeDataInfo itemInfo = info as SC4ProTimeDataInfo;

        foreach (var item in typeof(SC4ProTimeDataInfo).GetFields())
        {
            _dataType[item.Name].value = item.GetValue(itemInfo).ToString();
            Debug.LogWarning("SetData " + item.Name + " : " + _dataType[item.Name].value );
        }
    }
}
