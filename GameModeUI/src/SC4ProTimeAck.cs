/*
 * Parser for the time acknowledgement message, whose layout is built from the public fields of
 * SC4ProTimeAckDataInfo, each mapped to one payload field. GetData turns the parsed text into that
 * data object, and SetData loads one back for ComposeMessage.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SC4ProTimeAck: ParserBase
{
    const string DEFAULT_VALUE = "0";
    
    public SC4ProTimeAck (int name) : base(name)
    {
        Init ();
    }
    
    protected override void Init ()
    {
        base.Init ();

        foreach (var fieldInfo in typeof(SC4ProTimeAckDataInfo).GetFields ()) {
            // serialNo occupies 13 bytes and every other field 1 byte; all start at "0", and being
            // under 16 bytes, serialNo is parsed as reversed hex without dashes.
            if (fieldInfo.Name == "serialNo") {
                _dataType [fieldInfo.Name] = new SizeAndValue (13, DEFAULT_VALUE, fieldInfo.FieldType);
            } else {
                _dataType [fieldInfo.Name] = new SizeAndValue (1, DEFAULT_VALUE, fieldInfo.FieldType);
            }
            _data [fieldInfo.Name] = DEFAULT_VALUE;
        }
    }

    public override bool Parse (byte[] content)
    {
        Debug.LogWarning ("SC4ProTimeAck Parse = " + content);
        return base.Parse (content);
    }
    
    public override void GetData (out object data)
    {
        SC4ProTimeAckDataInfo info = new SC4ProTimeAckDataInfo ();
        info.SetData (this._data);

        data = info;
    }

    public override void SetData (DataInfo info)
    {
        SC4ProTimeAckDataInfo new_info = info as SC4ProTimeAckDataInfo;

        foreach (var fieldInfo in typeof(SC4ProTimeAckDataInfo).GetFields ()) {
            // An info of another type makes new_info null, and reading its fields then throws.
            _dataType [fieldInfo.Name].value = fieldInfo.GetValue (new_info).ToString ();
            Debug.LogWarning ("SetData " + fieldInfo.Name + " : " + _dataType [fieldInfo.Name].value);
        }
    }
}
