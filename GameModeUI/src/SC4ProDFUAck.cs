/*
 * Holder and parser for an acknowledgement laid out as a 1-unit result, a 1-unit value and 14
 * reserved units, 16 in total. Init sizes each public field of SC4ProDFUAckkDataInfo by name and
 * seeds _data with "0". Parse hands raw bytes to ParserBase, GetData rebuilds a holder from the
 * parsed strings, and SetData copies a holder's values back into _dataType as text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SC4ProDFUAckkDataInfo : DataInfo
{
    // 1byte = result
    // 1byte = value
    public uint result;
    public uint value;
    public uint reserved;

    public SC4ProDFUAckkDataInfo() : base(117)
    {
    }

    public SC4ProDFUAckkDataInfo(SC4ProDFUAckkDataInfo info) : base(info)
    {
        this.SetData(info);
    }

    /// <summary>
    /// Keys must match public field names exactly; each value is parsed with
    /// VCBLEUtil.HexStringToInt32 and cast to uint, so result, value and reserved all end up as
    /// uint.
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
            return;
        foreach (KeyValuePair<string, string> pair in data)
        {
            uint value = (uint)VCBLEUtil.HexStringToInt32(pair.Value);
            typeof(SC4ProDFUAckkDataInfo).GetField(pair.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProDFUAckkDataInfo info)
    {
        if (info == null)
            return;
        foreach (FieldInfo field in typeof(SC4ProDFUAckkDataInfo).GetFields())
        {
            typeof(SC4ProDFUAckkDataInfo).GetField(field.Name).SetValue(this, info.GetType().GetField(field.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string infoStr = "[SC4ProDFUAckkDataInfo] ------------ START\n";
        foreach (FieldInfo field in typeof(SC4ProDFUAckkDataInfo).GetFields())
        {
            infoStr += field.Name + ": " + field.GetValue(this)?.ToString() + "\n";
        }
        infoStr += "[SC4ProDFUAckkDataInfo] ------------ END";
        return infoStr;
    }
}

public class SC4ProDFUAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    /// <summary>
    /// 생성자
    /// </summary>
    public SC4ProDFUAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();
        foreach (FieldInfo field in typeof(SC4ProDFUAckkDataInfo).GetFields())
        {
            // Only the field named reserved gets 14 units; result, value and any other public
            // field get 1, matching the layout comments on the holder.
            if (field.Name == "reserved")
                _dataType[field.Name] = new SizeAndValue(14, DEFAULT_VALUE, field.FieldType);
            else
                _dataType[field.Name] = new SizeAndValue(1, DEFAULT_VALUE, field.FieldType);
            _data[field.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProDFUAck Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDFUAckkDataInfo info = new SC4ProDFUAckkDataInfo();
        info.SetData(_data);
        data = info;
    }

    /// <summary>
    /// Casts with as, then reads every field from dataInfo and stores its ToString form in the
    /// matching _dataType entry, overwriting the defaults set in Init.
    /// </summary>
    public override void SetData(DataInfo info)
    {
        SC4ProDFUAckkDataInfo dataInfo = info as SC4ProDFUAckkDataInfo;
        foreach (FieldInfo field in typeof(SC4ProDFUAckkDataInfo).GetFields())
        {
            this._dataType[field.Name].value = field.GetValue(dataInfo).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + this._dataType[field.Name].value);
        }
    }
}
