/*
 * Turns one 16-byte shot record into a typed object and back. SC4ProShot_1 gives each public field
 * of SC4ProShot_1_DataInfo a byte width and a "0" default. ParserBase.Parse fills _data with one
 * hex string per field name, and GetData hands that map to the data object's SetData, which
 * decodes each string by field type. Field names are the keys shared by both classes, so renaming
 * a field also renames its parser entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC4ProShot_1_DataInfo : DataInfo
{
    public uint     index;
    public uint     seq;
    public uint     shotTime_year;
    public uint     shotTime_month;
    public uint     shotTime_day;
    public uint     shotTime_hour;
    public uint     shotTime_min;
    public uint     shotTime_sec;
    
    public  uint     mode;
    public  uint     club;
    public  float    loftAngle;
    public  uint     unit;

    public SC4ProShot_1_DataInfo() : base((int)MessageType.SC4ProShot_1)
    {
        
    }

    public SC4ProShot_1_DataInfo(SC4ProShot_1_DataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// Each key must be the exact name of a public field here, because GetField returns null for
    /// any other key and the SetValue call then fails. Fields whose names are absent from the map
    /// keep their current values.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)   return;
        foreach (var item in data)
        {
            // loftAngle is the only float field, so it alone takes float decoding. Every other
            // value is read as a 32-bit integer and cast to uint.
            if (item.Key == "loftAngle")
            {
                float d = VCBLEUtil.HexStringToFloat(item.Value);
                typeof( SC4ProShot_1_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else
            {
                uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
                typeof( SC4ProShot_1_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
        }
    }

    /// <summary>
    /// Copies every public field by reflection, so a field added later is copied with no change
    /// here. A null source leaves this object as it was.
    /// </summary>
    public void SetData(SC4ProShot_1_DataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProShot_1_DataInfo).GetFields())
        {
            typeof( SC4ProShot_1_DataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    /// <summary>
    /// Lists each public field as "name: value" on its own line between START and END markers.
    /// </summary>
    public override string ToString()
    {
        string msg = "[SC4ProShot_1_DataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProShot_1_DataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProShot_1_DataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProShot_1_DataInfo] ------------ END";
        
        return msg;
    }
}

public class SC4ProShot_1 : ParserBase 
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShot_1(int name) : base(name)
    {
        Init();
    }

    /// <summary>
    /// Widths in bytes are chosen by field name: index takes 2, loftAngle 4 and every other field
    /// 1. The fields declared here add up to 2 + 1 + 6 + 1 + 1 + 4 + 1 = 16 bytes.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        foreach (var item in typeof(SC4ProShot_1_DataInfo).GetFields())
        {
            if (item.Name == "index")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "loftAngle")
            {
                _dataType[item.Name] = new SizeAndValue(4, DEFAULT_VALUE, item.FieldType);
            }
            else 
            {
                _dataType[item.Name] = new SizeAndValue(1, DEFAULT_VALUE, item.FieldType);
            }

            // Every field starts as "0", so GetData before any parse still finds a string for each
            // field.
            _data[item.Name] = DEFAULT_VALUE;

        }
    }

    public override bool Parse(byte[] content)
    {
        // Logs a warning and leaves all decoding to ParserBase.Parse, whose result is returned
        // unchanged.
        Debug.LogWarning("SC4ProShot_1 Parse = " + content );
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProShot_1_DataInfo info = new SC4ProShot_1_DataInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// info must be an SC4ProShot_1_DataInfo, because the as cast gives null otherwise and GetValue
    /// then fails. Each field's ToString text goes into the matching _dataType entry's value, not
    /// into _data.
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProShot_1_DataInfo itemInfo = info as SC4ProShot_1_DataInfo;

        foreach (var item in typeof(SC4ProShot_1_DataInfo).GetFields())
        {
            _dataType[item.Name].value = item.GetValue(itemInfo).ToString();
            Debug.LogWarning("SetData " + item.Name + " : " + _dataType[item.Name].value );
        }
    }
}
