/*
 * Decodes and encodes a 16-byte shot record that holds three float measurements between an index,
 * a sequence byte and a reserved byte. SC4ProShot_2 gives each public field of
 * SC4ProShot_2_DataInfo a width and a "0" default. After ParserBase.Parse fills _data with hex
 * strings keyed by field name, GetData builds a new data object and lets its SetData decode them.
 * The float fields are picked by name in both Init and SetData, so the two lists must match: a
 * field added to only one list would get one byte yet be decoded as a float, or four bytes decoded
 * as an integer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC4ProShot_2_DataInfo : DataInfo
{
    public uint     index;
    public uint     seq;
    public  float    pressure;
    public  float    temperature;
    public  float    ballSpeed;
    public  uint     reserved;

    public SC4ProShot_2_DataInfo() : base((int)MessageType.SC4ProShot_1)
    {
        
    }

    public SC4ProShot_2_DataInfo(SC4ProShot_2_DataInfo info) : base(info)
    {
        SetData(info);
    }

    /// <summary>
    /// Keys are matched to fields by reflection. A key that names no public field makes GetField
    /// return null, and SetValue then fails.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)   return;
        foreach (var item in data)
        {
            // pressure, temperature and ballSpeed are decoded as floats from their 4-byte hex.
            // index, seq and reserved are decoded as 32-bit integers and cast to uint.
            if (item.Key == "pressure" || item.Key == "temperature" || item.Key == "ballSpeed")
            {
                float d = VCBLEUtil.HexStringToFloat(item.Value);
                typeof( SC4ProShot_2_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
            else
            {
                uint d = (uint)VCBLEUtil.HexStringToInt32(item.Value);
                typeof( SC4ProShot_2_DataInfo ).GetField(item.Key).SetValue(this, d);
            }
        }
    }

    /// <summary>
    /// Copies the fields one by one by reflection. A null source is ignored.
    /// </summary>
    public void SetData(SC4ProShot_2_DataInfo info)
    {
        if (info == null)   return;
        foreach (var item in typeof(SC4ProShot_2_DataInfo).GetFields())
        {
            typeof( SC4ProShot_2_DataInfo ).GetField(item.Name).SetValue(this, info.GetType().GetField(item.Name).GetValue(info));
        }
        
    }

    /// <summary>
    /// Writes one "name: value" line per public field between START and END markers.
    /// </summary>
    public override string ToString()
    {
        string msg = "[SC4ProShot_2_DataInfo] ------------ START\n";
        foreach (var item in typeof(SC4ProShot_2_DataInfo).GetFields())
        {
            msg = msg + item.Name + ": " + typeof( SC4ProShot_2_DataInfo ).GetField(item.Name).GetValue(this) + "\n";
        }
        msg = msg + "[SC4ProShot_2_DataInfo] ------------ END";
        
        return msg;
    }
}

public class SC4ProShot_2 : ParserBase 
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProShot_2(int name) : base(name)
    {
        Init();
    }

    /// <summary>
    /// Widths are 2 bytes for index, 4 for each of the three floats, and 1 each for seq and
    /// reserved, giving 2 + 1 + 12 + 1 = 16 bytes for the declared fields.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        foreach (var item in typeof(SC4ProShot_2_DataInfo).GetFields())
        {
            if (item.Name == "index")
            {
                _dataType[item.Name] = new SizeAndValue(2, DEFAULT_VALUE, item.FieldType);
            }
            else if (item.Name == "pressure" || item.Name == "temperature" || item.Name == "ballSpeed")
            {
                _dataType[item.Name] = new SizeAndValue(4, DEFAULT_VALUE, item.FieldType);
            }
            else 
            {
                _dataType[item.Name] = new SizeAndValue(1, DEFAULT_VALUE, item.FieldType);
            }

            // The "0" default gives every field name a string in _data before the first parse.
            _data[item.Name] = DEFAULT_VALUE;

        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProShot_2 Parse = " + content );
        return base.Parse(content);
    }

    /// <summary>
    /// Builds a new data object on each call, so an object handed out earlier is not changed by
    /// later parses.
    /// </summary>
    public override void GetData(out object data)
    {
        SC4ProShot_2_DataInfo info = new SC4ProShot_2_DataInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// The as cast gives null for any other DataInfo type, and item.GetValue on null then fails.
    /// Values are stored in _dataType as ToString text.
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProShot_2_DataInfo itemInfo = info as SC4ProShot_2_DataInfo;

        foreach (var item in typeof(SC4ProShot_2_DataInfo).GetFields())
        {
            _dataType[item.Name].value = item.GetValue(itemInfo).ToString();
            Debug.LogWarning("SetData " + item.Name + " : " + _dataType[item.Name].value );
        }
    }
}
