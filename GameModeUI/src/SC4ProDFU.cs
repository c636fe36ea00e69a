/*
 * Pairs a data holder with a parser for one 16-unit message made of a single reserved field.
 * SC4ProDFU registers every public field of SC4ProDFUDataInfo in ParserBase's _dataType and _data
 * maps and lets the base class parse raw bytes into _data. GetData then turns those strings into a
 * fresh SC4ProDFUDataInfo through reflection, and SetData goes the other way, writing a holder's
 * field values into _dataType.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SC4ProDFUDataInfo : DataInfo
{
    public uint reserved;

    public SC4ProDFUDataInfo() : base(117)
    {
    }

    public SC4ProDFUDataInfo(SC4ProDFUDataInfo info) : base(info)
    {
        this.SetData(info);
    }

    /// <summary>
    /// Each key must name a public field of this type, because GetField returns null for any other
    /// name; values are parsed by VCBLEUtil.HexStringToInt32 and cast to uint.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (KeyValuePair<string, string> pair in data)
        {
            uint value = (uint)VCBLEUtil.HexStringToInt32(pair.Value);
            typeof(SC4ProDFUDataInfo).GetField(pair.Key).SetValue(this, value);
        }
    }

    /// <summary>
    /// Copies every public field from info by reflection; a null info leaves this object unchanged.
    /// </summary>
    public void SetData(SC4ProDFUDataInfo info)
    {
        if (info == null)
            return;
        foreach (FieldInfo field in typeof(SC4ProDFUDataInfo).GetFields())
        {
            typeof(SC4ProDFUDataInfo).GetField(field.Name).SetValue(this, info.GetType().GetField(field.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string infoStr = "[SC4ProDFUDataInfo] ------------ START\n";
        foreach (FieldInfo field in typeof(SC4ProDFUDataInfo).GetFields())
        {
            infoStr += field.Name + ": " + field.GetValue(this)?.ToString() + "\n";
        }
        infoStr += "[SC4ProDFUDataInfo] ------------ END";
        return infoStr;
    }
}

public class SC4ProDFU : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    /// <summary>
    /// 생성자
    /// </summary>
    public SC4ProDFU(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();
        foreach (FieldInfo field in typeof(SC4ProDFUDataInfo).GetFields())
        {
            // Field names double as the keys that GetData and SetData use later, so renaming a
            // field changes the parser keys.
            _dataType[field.Name] = new SizeAndValue(16, DEFAULT_VALUE, field.FieldType);
            _data[field.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProDFU Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDFUDataInfo info = new SC4ProDFUDataInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProDFUDataInfo dataInfo = info as SC4ProDFUDataInfo;
        foreach (FieldInfo field in typeof(SC4ProDFUDataInfo).GetFields())
        {
            this._dataType[field.Name].value = field.GetValue(dataInfo).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + this._dataType[field.Name].value);
        }
    }
}
