/*
 * Maps a 16-byte shot record with club speed, launch angle and carry to SC4ProShot_3_DataInfo and
 * back. Init gives each public field a width and a "0" default in _dataType and _data.
 * ParserBase.Parse fills _data with hex strings named after the fields, and GetData passes them to
 * the data object's SetData for decoding. SetData(DataInfo) goes the other way, writing each
 * field's text into _dataType.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC4ProShot_3_DataInfo : DataInfo
{
    public uint     index;
    public uint     seq;
    public  float    clubSpeed;
    public  float    launchAngle;
    public  float    carry;
    public  uint     reserved;

    public SC4ProShot_3_DataInfo() : base((int)MessageType.SC4ProShot_1)
    {
        
    }

    public SC4ProShot_3_DataInfo(SC4ProShot_3_DataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// A key must name a public field of this class, or GetField returns null and SetValue fails.
    /// Fields with no key keep their old values.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)   return;
        foreach (var item in data)
        {
            // clubSpeed, launchAngle and carry are decoded as floats. index, seq and reserved go
            // through 32-bit integer decoding and a cast to uint.
            if (item.Key == "clubSpeed" || item.Key == "launchAngle" || item.Key == "carry")
            {
                float d = VCBLEUtil.HexStringToFloat(item.Value);
                typeof( SC4ProShot_3_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else
            {
                uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
                typeof( SC4ProShot_3_DataInfo ).GetField(item.Key).SetValue(this, d);
            }

        }
    }

    /// <summary>
    /// Reflective copy of every public field. Nothing happens when the source is null.
    /// </summary>
    public void SetData(SC4ProShot_3_DataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProShot_3_DataInfo).GetFields())
        {
            typeof( SC4ProShot_3_DataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    /// <summary>
    /// Each public field becomes one "name: value" line between START and END markers.
    /// </summary>
    public override string ToString()
    {
        string msg = "[SC4ProShot_3_DataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProShot_3_DataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProShot_3_DataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProShot_3_DataInfo] ------------ END";
        
        return msg;
    }
}

public class SC4ProShot_3 : ParserBase 
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShot_3(int name) : base(name)
    {
        Init();
    }

    /// <summary>
    /// index takes 2 bytes, clubSpeed, launchAngle and carry 4 each, and seq and reserved 1 each: 2
    /// + 1 + 12 + 1 = 16 bytes for the declared fields. This name list must match the float list in
    /// SetData.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        foreach (var item in typeof(SC4ProShot_3_DataInfo).GetFields())
        {
            if (item.Name == "index")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "clubSpeed" || item.Name == "launchAngle" || item.Name == "carry")
            {
                _dataType[item.Name] = new SizeAndValue(4, DEFAULT_VALUE, item.FieldType);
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
        Debug.LogWarning("SC4ProShot_3 Parse = " + content );
        return base.Parse(content);
    }

    /// <summary>
    /// The data object is new for each call and is filled from the current _data strings.
    /// </summary>
    public override void GetData(out object data)
    {
        SC4ProShot_3_DataInfo info = new SC4ProShot_3_DataInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// Only an SC4ProShot_3_DataInfo works here, since the as cast yields null for other types and
    /// GetValue on null fails.
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProShot_3_DataInfo itemInfo = info as SC4ProShot_3_DataInfo;

        foreach (var item in typeof(SC4ProShot_3_DataInfo).GetFields())
        {
            _dataType[item.Name].value = item.GetValue(itemInfo).ToString();
            Debug.LogWarning("SetData " + item.Name + " : " + _dataType[item.Name].value );
        }
    }
}
