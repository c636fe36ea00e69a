/*
 * Converts a 16-byte shot record holding total, apex and total spin between SC4ProShot_4_DataInfo
 * and the parser's string maps. Init gives each public field a byte width and a "0" default.
 * ParserBase.Parse stores one hex string per field name in _data, and GetData turns that map into
 * a typed object through SetData. The float names are listed in both Init and SetData and must be
 * kept the same.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC4ProShot_4_DataInfo : DataInfo
{
    public uint     index;
    public uint     seq;
    public float    total;
    public float    apex;
    public float    totalSpin;
    public uint     reserved;

    public SC4ProShot_4_DataInfo() : base((int)MessageType.SC4ProShot_1)
    {
        
    }

    public SC4ProShot_4_DataInfo(SC4ProShot_4_DataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// Field lookup is by key through reflection, so a key with no matching public field makes
    /// SetValue fail on a null FieldInfo. Missing keys leave their fields unchanged.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)   return;
        foreach (var item in data)
        {
            // total, apex and totalSpin are decoded as floats. Each other key is decoded as a
            // 32-bit integer and cast to uint.
            if (item.Key == "total" || item.Key == "apex" || item.Key == "totalSpin")
            {
                float d = VCBLEUtil.HexStringToFloat(item.Value);
                typeof( SC4ProShot_4_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else
            {
                uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
                typeof( SC4ProShot_4_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
        }
    }

    /// <summary>
    /// Copies all public fields by reflection. A null source is skipped.
    /// </summary>
    public void SetData(SC4ProShot_4_DataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProShot_4_DataInfo).GetFields())
        {
            typeof( SC4ProShot_4_DataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    /// <summary>
    /// Builds one "name: value" line per public field between START and END markers.
    /// </summary>
    public override string ToString()
    {
        string msg = "[SC4ProShot_4_DataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProShot_4_DataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProShot_4_DataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProShot_4_DataInfo] ------------ END";
        
        return msg;
    }
}

public class SC4ProShot_4 : ParserBase 
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShot_4(int name) : base(name)
    {
        Init();
    }

    /// <summary>
    /// Widths are 2 bytes for index, 4 for total, apex and totalSpin, and 1 for seq and reserved.
    /// Together they make 2 + 1 + 12 + 1 = 16 bytes for the declared fields.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        foreach (var item in typeof(SC4ProShot_4_DataInfo).GetFields())
        {
            if (item.Name == "index")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "total" || item.Name == "apex" || item.Name == "totalSpin")
            {
                _dataType[item.Name] = new SizeAndValue(4, DEFAULT_VALUE, item.FieldType);
            }
            else 
            {
                _dataType[item.Name] = new SizeAndValue(1, DEFAULT_VALUE, item.FieldType);
            }

            // The "0" default means _data holds a string for every field even before Parse runs.
            _data[item.Name] = DEFAULT_VALUE;

        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProShot_4 Parse = " + content );
        return base.Parse(content);
    }

    /// <summary>
    /// Each call returns a new object decoded from the current _data strings.
    /// </summary>
    public override void GetData(out object data)
    {
        SC4ProShot_4_DataInfo info = new SC4ProShot_4_DataInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// info must be an SC4ProShot_4_DataInfo, or the as cast yields null and GetValue fails. The
    /// field text is written into _dataType values.
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProShot_4_DataInfo itemInfo = info as SC4ProShot_4_DataInfo;

        foreach (var item in typeof(SC4ProShot_4_DataInfo).GetFields())
        {
            _dataType[item.Name].value = item.GetValue(itemInfo).ToString();
            Debug.LogWarning("SetData " + item.Name + " : " + _dataType[item.Name].value );
        }
    }
}
