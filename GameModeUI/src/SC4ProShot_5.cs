/*
 * Decodes and encodes the fifth shot message. SC4ProShot_5_DataInfo holds the typed fields, and
 * SC4ProShot_5 is the parser that uses reflection over those fields to set one byte width per
 * field name. Parse passes the raw bytes to ParserBase. GetData then turns the parser's _data
 * string map into a SC4ProShot_5_DataInfo, decoding each hex string by its key. SetData(DataInfo)
 * goes the other way, writing each field's value as text into _dataType.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fifth shot message: launch direction and tilt as floats, two signed calibration angles and an
/// equalizer byte.
/// </summary>
public class SC4ProShot_5_DataInfo : DataInfo
{
    public uint     index;
    public uint     seq;
    public float    launchDirection;
    public float    tilt;
    public int		calAngle_C;
    public int		calAngle_D;
    public uint     equalizer;

    /// <summary>
    /// Reports message type SC4ProShot_1, like the other shot records.
    /// </summary>
    public SC4ProShot_5_DataInfo() : base((int)MessageType.SC4ProShot_1)
    {
        
    }

    /// <summary>
    /// Copies every public field of info through SetData, after the base constructor has taken
    /// info.
    /// </summary>
    public SC4ProShot_5_DataInfo(SC4ProShot_5_DataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// Each key must name a public field of this class, since GetField is looked up by the key and
    /// then written to; a null map leaves all fields unchanged.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)   return;
        foreach (var item in data)
        {
            if (item.Key == "launchDirection" || item.Key == "tilt")
            {
                // launchDirection and tilt are decoded from hex as floats.
                float d = VCBLEUtil.HexStringToFloat(item.Value);
                typeof( SC4ProShot_5_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else if (item.Key == "calAngle_C" || item.Key == "calAngle_D")
            {
                // calAngle_C and calAngle_D are signed two-byte values, read as Int16 so they keep
                // their sign.
                int d = VCBLEUtil.HexStringToInt16(item.Value);
                typeof( SC4ProShot_5_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else
            {
                // index, seq and equalizer fall through to an unsigned read.
                uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
                typeof( SC4ProShot_5_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
        }
    }

    /// <summary>
    /// Copies fields by name, one public field at a time, so adding a field needs no change here; a
    /// null info is ignored.
    /// </summary>
    public void SetData(SC4ProShot_5_DataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProShot_5_DataInfo).GetFields())
        {
            typeof( SC4ProShot_5_DataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    /// <summary>
    /// Builds one "name: value" line per public field, between START and END marker lines.
    /// </summary>
    public override string ToString()
    {
        string msg = "[SC4ProShot_5_DataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProShot_5_DataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProShot_5_DataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProShot_5_DataInfo] ------------ END";
        
        return msg;
    }
}

public class SC4ProShot_5 : ParserBase 
{
    /// <summary>
    /// The same default string seeds both the width table and the value map for every field.
    /// </summary>
    private const string DEFAULT_VALUE = "0";

    public SC4ProShot_5(int name) : base(name)
    {
        Init();
    }

    /// <summary>
    /// Widths: index 2, two floats 4 each, two calibration angles 2 each, seq and equalizer 1 each:
    /// 2+1+8+4+1 = 16 bytes.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        // Widths are chosen by field name, so renaming a field changes how many bytes it gets.
        foreach (var item in typeof(SC4ProShot_5_DataInfo).GetFields())
        {
            if (item.Name == "index")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "launchDirection" || item.Name == "tilt")
            {
                _dataType[item.Name] = new SizeAndValue(4, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "calAngle_C" || item.Name == "calAngle_D")
            {
                // Two-byte signed calibration fields.
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else 
            {
                // seq and equalizer get one byte here, as does any other field name not matched
                // above.
                _dataType[item.Name] = new SizeAndValue(1, DEFAULT_VALUE, item.FieldType);
            }

            // Seeding _data gives GetData an entry for every field even before anything is parsed.
            _data[item.Name] = DEFAULT_VALUE;

        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProShot_5 Parse = " + content );
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        // A fresh record is filled only from the current _data strings.
        SC4ProShot_5_DataInfo info = new SC4ProShot_5_DataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        // A mismatched info type gives null and GetValue throws.
        SC4ProShot_5_DataInfo itemInfo = info as SC4ProShot_5_DataInfo;

        foreach (var item in typeof(SC4ProShot_5_DataInfo).GetFields())
        {
            // Writes the value to _dataType as text from ToString, not as hex, and leaves _data
            // unchanged.
            _dataType[item.Name].value = item.GetValue(itemInfo).ToString();
            Debug.LogWarning("SetData " + item.Name + " : " + _dataType[item.Name].value );
        }
    }
}
