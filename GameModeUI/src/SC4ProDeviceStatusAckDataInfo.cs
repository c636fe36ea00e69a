/*
 * Holds the device status ack fields and nests the parser that fills them, so outside code reaches
 * that parser as SC4ProDeviceStatusAckDataInfo.SC4ProDeviceStatusAck. The parser's Init registers
 * result, value and status at size 1 and reserved at size 13, which totals 1+1+1+13 = 16. GetData
 * turns the parser's string map _data into this class through SetData(Dictionary). The parser's
 * SetData goes the other way, writing each field's ToString into _dataType.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 기기 상태 가져오기 Ack DataInfo
/// </summary>
public class SC4ProDeviceStatusAckDataInfo : DataInfo
{
    public uint result;
    public uint value;
    public uint status;
    /// <summary>
    /// Every field is a uint; the 13 matches the size the nested parser registers for reserved.
    /// </summary>
    public uint reserved; // 13

    /// <summary>
    /// Passes 121 to DataInfo; the copy constructor takes its base state from the copied instance
    /// instead.
    /// </summary>
    public SC4ProDeviceStatusAckDataInfo() : base(121)
    {
    }

    public SC4ProDeviceStatusAckDataInfo(SC4ProDeviceStatusAckDataInfo info) : base(info)
    {
        SetData(info);
    }

    public void SetData(Dictionary<string, string> data)
    {
        if (data == null)
        {
            return;
        }

        foreach (var kv in data)
        {
            // Each string goes through VCBLEUtil.HexStringToInt32 and is cast to uint. A key that
            // is not a public field of this class makes GetField return null, so SetValue throws.
            uint value = (uint)VCBLEUtil.HexStringToInt32(kv.Value);
            typeof(SC4ProDeviceStatusAckDataInfo).GetField(kv.Key).SetValue(this, value);
        }
    }

    public void SetData(SC4ProDeviceStatusAckDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        // Copies each public field by reflection, reading the value through info's runtime type,
        // so an instance of a derived type still supplies the same-named fields.
        foreach (var member in typeof(SC4ProDeviceStatusAckDataInfo).GetFields())
        {
            typeof(SC4ProDeviceStatusAckDataInfo).GetField(member.Name).SetValue(this, info.GetType().GetField(member.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string str = "[SC4ProDeviceStatusAckDataInfo] ------------ START\n";

        foreach (FieldInfo info in typeof(SC4ProDeviceStatusAckDataInfo).GetFields())
        {
            // The null-conditional covers a null field value; with only uint fields here it never
            // applies.
            str += info.Name + ": " + info.GetValue(this)?.ToString() + "\n";
        }

        str += "[SC4ProDeviceStatusAckDataInfo] ------------ END";

        return str;
    }

    /// <summary>
    /// 기기 상태 가져오기 Ack Parser
    /// </summary>
    public class SC4ProDeviceStatusAck : ParserBase
    {
        private const string DEFAULT_VALUE = "0";

        public SC4ProDeviceStatusAck(int name) : base(name)
        {
            Init();
        }

        protected override void Init()
        {
            base.Init();

            foreach (var member in typeof(SC4ProDeviceStatusAckDataInfo).GetFields())
            {
                if (member.Name == "reserved")
                {
                    _dataType[member.Name] = new SizeAndValue(13, DEFAULT_VALUE, member.FieldType);
                }
                else
                {
                    _dataType[member.Name] = new SizeAndValue(1, DEFAULT_VALUE, member.FieldType);
                }

                // Seeding _data with "0" for every field gives GetData an entry for each field
                // name before anything has been parsed.
                _data[member.Name] = DEFAULT_VALUE;
            }
        }

        public override bool Parse(byte[] content)
        {
            Debug.LogWarning($"SC4ProDeviceStatusAck Parse = {content}");

            return base.Parse(content);
        }

        public override void GetData(out object data)
        {
            SC4ProDeviceStatusAckDataInfo info = new SC4ProDeviceStatusAckDataInfo();
            info.SetData(_data);
            data = info;
        }

        public override void SetData(DataInfo info)
        {
            SC4ProDeviceStatusAckDataInfo deviceStatusInfo = info as SC4ProDeviceStatusAckDataInfo;

            foreach (var member in typeof(SC4ProDeviceStatusAckDataInfo).GetFields())
            {
                // _dataType values are written as decimal strings from uint.ToString.
                _dataType[member.Name].value = member.GetValue(deviceStatusInfo).ToString();
                Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
            }
        }
    }
}
