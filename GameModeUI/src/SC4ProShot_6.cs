/*
 * Handles a 16-byte shot record whose middle fields are spin and club readings, mostly signed.
 * SC4ProShot_6 gives each public field of SC4ProShot_6_DataInfo a width and a "0" default.
 * ParserBase.Parse fills _data with one hex string per field name, and GetData decodes them
 * through the data object's SetData. Unlike the float records, the width choice in Init and the
 * type choice in SetData use different name lists: backSpin is 2 bytes wide like the short fields
 * but is decoded as an unsigned integer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC4ProShot_6_DataInfo : DataInfo
{
    public uint     index;
    public uint     seq;
    public uint		backSpin;
    public short	sideSpin;
    public short	spinAxis;
    public short	attackAngle;
    public short	clubPath;
    public uint     reserved;

    public SC4ProShot_6_DataInfo() : base((int)MessageType.SC4ProShot_1)
    {
        
    }

    public SC4ProShot_6_DataInfo(SC4ProShot_6_DataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// A key that names no public field makes GetField return null, and SetValue then fails. Fields
    /// without a key keep their values.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)   return;
        foreach (var item in data)
        {
            // sideSpin, spinAxis, attackAngle and clubPath are short fields, so they are decoded
            // as signed 16-bit values. The boxed value must be a short for SetValue to accept it
            // on these fields.
            if (item.Key == "sideSpin" || item.Key == "spinAxis" || item.Key == "attackAngle" || item.Key == "clubPath" )
            {
                short d = VCBLEUtil.HexStringToInt16(item.Value);
                typeof( SC4ProShot_6_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else
            {
                // backSpin, index, seq and reserved are all decoded as 32-bit integers and cast to
                // uint, even though backSpin is only 2 bytes wide.
                uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
                typeof( SC4ProShot_6_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
        }
    }

    /// <summary>
    /// Copies every public field by reflection. A null source changes nothing.
    /// </summary>
    public void SetData(SC4ProShot_6_DataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProShot_6_DataInfo).GetFields())
        {
            typeof( SC4ProShot_6_DataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    /// <summary>
    /// One "name: value" line per public field, between START and END markers.
    /// </summary>
    public override string ToString()
    {
        string msg = "[SC4ProShot_6_DataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProShot_6_DataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProShot_6_DataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProShot_6_DataInfo] ------------ END";
        
        return msg;
    }
}

public class SC4ProShot_6 : ParserBase 
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShot_6(int name) : base(name)
    {
        Init();
    }

    /// <summary>
    /// index and the five spin and club fields are 2 bytes each, reserved is 3 and seq is 1: 2 + 1
    /// + 10 + 3 = 16 bytes for the declared fields.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        foreach (var item in typeof(SC4ProShot_6_DataInfo).GetFields())
        {
            if (item.Name == "index")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "backSpin" || item.Name == "sideSpin" || item.Name == "spinAxis" 
                || item.Name == "attackAngle" || item.Name == "clubPath")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "reserved")
            {
                _dataType[item.Name] = new SizeAndValue(3, DEFAULT_VALUE, item.FieldType);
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
        Debug.LogWarning("SC4ProShot_6 Parse = " + content );
        return base.Parse(content);
    }

    /// <summary>
    /// Returns a new object built from the current _data strings.
    /// </summary>
    public override void GetData(out object data)
    {
        SC4ProShot_6_DataInfo info = new SC4ProShot_6_DataInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// Only an SC4ProShot_6_DataInfo works, because the as cast gives null otherwise and GetValue
    /// on null fails.
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProShot_6_DataInfo itemInfo = info as SC4ProShot_6_DataInfo;

        foreach (var item in typeof(SC4ProShot_6_DataInfo).GetFields())
        {
            _dataType[item.Name].value = item.GetValue(itemInfo).ToString();
            Debug.LogWarning("SetData " + item.Name + " : " + _dataType[item.Name].value );
        }
    }
}
