/*
 * Parser for the remote control button message. Unlike the other parsers here, Init registers its
 * two _dataType entries by literal name: button at size 1 and reserved at size 15, 16 in all, both
 * typed UInt32. The _data keys still come from SC4ProRemoteControlInfo's fields. GetData builds an
 * SC4ProRemoteControlInfo from _data, and SetData writes that type's fields into _dataType.
 */
using System;
using UnityEngine;

/// <summary>
/// 리모트 컨트롤 버튼 요청 Parser
/// </summary>
public class SC4ProRemoteControl : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProRemoteControl(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        // These literal names must match SC4ProRemoteControlInfo's field names, because SetData
        // indexes _dataType by member.Name.
        _dataType["button"] = new SizeAndValue(1, DEFAULT_VALUE, typeof(UInt32));
        _dataType["reserved"] = new SizeAndValue(15, DEFAULT_VALUE, typeof(UInt32));

        foreach (var member in typeof(SC4ProRemoteControlInfo).GetFields())
        {
            _data[member.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning($"SC4ProRemoteControl Parse = {content}");

        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProRemoteControlInfo info = new SC4ProRemoteControlInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        SC4ProRemoteControlInfo remoteControlInfo = info as SC4ProRemoteControlInfo;

        foreach (var member in typeof(SC4ProRemoteControlInfo).GetFields())
        {
            _dataType[member.Name].value = member.GetValue(remoteControlInfo).ToString();
            Debug.LogWarning($"SetData {member.Name} : {_dataType[member.Name].value}");
        }
    }
}
