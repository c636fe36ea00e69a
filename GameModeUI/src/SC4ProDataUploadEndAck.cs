/*
 * Parser for the upload-end acknowledgement. Init gives each public field of
 * SC4ProDataUploadEndAckInfo a size and a "0" default, and the base class decodes incoming bytes.
 * GetData turns the decoded strings into an info object, and SetData copies an info object's field
 * values into the outgoing table.
 */
using OPCBluetooth;
using UnityEngine;

public class SC4ProDataUploadEndAck : ParserBase
{
    private const string DEFAULT_VALUE = "0";

    public SC4ProDataUploadEndAck(int name) : base(name)
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        var fields = typeof(SC4ProDataUploadEndAckInfo).GetFields();

        foreach (var field in fields)
        {
            // Sizes are chosen by field name: reserved takes 13, value takes 2 and every other
            // field takes 1, so a renamed field falls back to size 1.
            if (field.Name == "reserved")
            {
                _dataType[field.Name] = new SizeAndValue(13, SC4ProDataUploadEndAck.DEFAULT_VALUE, field.FieldType);
            }
            else if (field.Name == "value")
            {
                _dataType[field.Name] = new SizeAndValue(2, SC4ProDataUploadEndAck.DEFAULT_VALUE, field.FieldType);
            }
            else
            {
                _dataType[field.Name] = new SizeAndValue(1, SC4ProDataUploadEndAck.DEFAULT_VALUE, field.FieldType);
            }

            _data[field.Name] = SC4ProDataUploadEndAck.DEFAULT_VALUE;
        }
    }

    public override bool Parse(byte[] content)
    {
        Debug.LogWarning("SC4ProDataUploadEndAck Parse = " + content);
        return base.Parse(content);
    }

    public override void GetData(out object data)
    {
        SC4ProDataUploadEndAckInfo info = new SC4ProDataUploadEndAckInfo();
        info.SetData(_data);
        data = info;
    }

    public override void SetData(DataInfo info)
    {
        // If info is not an SC4ProDataUploadEndAckInfo, content becomes null and the first
        // GetValue on it throws.
        var content = info as SC4ProDataUploadEndAckInfo;
        var fields  = typeof(SC4ProDataUploadEndAckInfo).GetFields();
        foreach (var field in fields)
        {
            // Only the _dataType values change here; _data, which GetData reads, is not touched by
            // this method.
            _dataType[field.Name].value = field.GetValue(content).ToString();
            Debug.LogWarning("SetData " + field.Name + " : " + _dataType[field.Name].value);
        }
    }
}
