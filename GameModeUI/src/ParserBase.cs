/*
 * Converts between framed byte messages and named text fields for the device link. A subclass
 * fills _dataType with field names, byte widths and types in wire order. Parse checks a frame,
 * slices its payload into those widths as hex text and copies the results into _data.
 * ComposeMessage does the reverse from the stored values and adds the header, end byte and
 * checksum. Both directions rely on _dataType enumerating its entries in the order they were
 * added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParserBase
{
    const byte FIRST_BYTE = 0x53; //83

    const byte SECOND_BYTE = 0x24; //36

    const byte END_BYTE = 0x45; //69

    public readonly int ParserName;

    /// <summary>
    /// _dataType holds the layout and the latest raw values; _data holds what subclasses read
    /// through GetData.
    /// </summary>
    protected Dictionary<string, SizeAndValue> _dataType = new Dictionary<string, SizeAndValue>();
    protected Dictionary<string, string> _data = new Dictionary<string, string>();

    public ParserBase()
    {

    }

    public ParserBase(int name)
    {
        this.ParserName = name;
    }

    /// <summary>
    /// Empties both maps; a subclass such as SC4ProTimeAck then re-adds its fields.
    /// </summary>
    protected virtual void Init()
    {
        _dataType.Clear();
        _data.Clear();
    }

    public virtual bool Parse(byte[] content)
    {
        Debug.LogWarning(" ParserBase::Parse  ParserName = " + this.ParserName.ToString("X"));
        if (this.ParserName == 0x77)
        {
            Debug.LogWarning("    ------    [ shotready ] ParserBase::Parse  ParserName = Shot Ready");
        }

        var infoSize = new List<int>();
        foreach (var pair in _dataType) {
            infoSize.Add(pair.Value.size);
        }

        List<string> result;
        // ParseData returns one string per field it managed to read, in layout order.
        if (!ParseData(content, infoSize, out result)) {
            return false;
        }

        if ( result == null) {
            return false;
        }

        var index = 0;
        foreach (var pair in _dataType) {
            // If the frame ended early, later fields keep their previous values.
            if(result.Count <= index) {
                break;
            }
            pair.Value.value = result[index];
            Debug.LogWarning("Parse : " + pair.Key + ": " + result[index]);
            index++;
        }

        SetData();

        return true;
    }

    protected bool ParseData(byte[] content, List<int> sizeOfElement, out List<string> result)
    {
        Debug.LogWarning("ParserBase Parse content size = " + (content?.Length ?? 0) + ", number of data = " + (sizeOfElement?.Count ?? 0));

        result = null;
        if (Validation(content, true) == false || sizeOfElement == null) {
            return false;
        }

        // Payload bytes available: the total minus the four framing bytes (start, command, end,
        // checksum).
        int sizeOfElem = content.Length - VCBLEUtil.MinMsgSize;

        result = new List<string>();

        int index = 4; // 0x53('S'), 0x24('$'), Command, Size
                       //    对齐
        index = 2; // 0x53('S'), 0x24('$')

        // A 7-byte frame with sizes {1, 2} has 3 payload bytes: the first field reads offset 2,
        // the second offsets 3 and 4, index reaches 5 = 7 - 2 and the loop stops, giving ["p0",
        // "p2p1"] for payload bytes p0, p1, p2.
        foreach (int elem in sizeOfElement) {
            Debug.LogWarning("ParserBase Parse[1]  " + elem + " sizeOfElem = " + sizeOfElem + ", index = " + index);
            // A zero or negative width can't be sliced, and widths summing past the payload fail
            // the whole parse.
            if (elem <= 0) {
                return false;
            }

            sizeOfElem -= elem;

            if (sizeOfElem < 0) {
                return false;
            }

            byte[] bytes = new byte[elem];

            for (int i = 0; i < elem; i++) {
                bytes[i] = content[index];
                index++;
            }

            // Short fields are reversed so little-endian bytes read as one number, e.g. 01 02
            // becomes "0201"; fields of 16 bytes or more stay in order with dashes, e.g.
            // "41-42-...".
            if (elem < 16) {
                Array.Reverse(bytes);
                result.Add(BitConverter.ToString(bytes).Replace("-", ""));
            } else {
                result.Add(BitConverter.ToString(bytes));
            }

            // Stops once the end byte is reached, so extra layout fields are left unread.
            if (index >= content.Length - 2) {
                break;
            }
        }

        Debug.LogWarning("ParserBase Parse[2]  sizeOfElem = " + sizeOfElem);

        if (sizeOfElem < 0) {
            return false;
        }

        return true;
    }

    public bool ComposeMessage(int cmd, out byte[] outContent)
    {
        Debug.LogWarning("++ ComposeMessage " + cmd.ToString("X") + ", _dataType " + _dataType.Count);
        outContent = null;

        var buffer = new List<byte>();
        int sum = 0;
        foreach (var pair in _dataType) {
            sum += pair.Value.size;

            // Only int, uint, float and short fields convert; any other type yields null and the
            // whole message fails.
            var data = ConvertToByte(pair.Value.value, pair.Value.type);

            Debug.LogWarning("  | ComposeMessage size " + pair.Value.size + ", value "
                + pair.Value.value + ", byte[0] "  + data?[0] + ", byte length " + data?.Length);

            if (data == null || data.Length == 0) {
                return false;
            }

            // Each field takes exactly size bytes: shorter data is zero-padded and longer data
            // truncated, so an int 300 (2C 01 00 00) in a 1-byte field sends only 0x2C.
            for (int i = 0; i < pair.Value.size; ++i) {
                if (data.Length <= i) {
                    Debug.LogWarning("     [" + i + "] 0");
                    buffer.Add(0x00);
                } else {
                    Debug.LogWarning("     [" + i + "] " + data[i]);
                    buffer.Add(data[i]);
                }
            }
        }

        // The frame is the payload plus four bytes, and the payload begins at the returned offset
        // 2.
        int index = AddDefaultData(out outContent, buffer.Count, cmd, sum);

        for (int i = 0; i < buffer.Count; i++) {
            outContent[i + index] = buffer[i];
        }

        // ChkSum 게산
        byte[] calcBody = new byte[outContent.Length - 1];
        // The checksum covers every byte except its own slot, including the end byte already
        // written at Length - 2; with no payload this body is only 3 bytes, CheckSum refuses it
        // and the checksum stays 0.
        Array.Copy(outContent, calcBody, calcBody.Length);
        bool _;
        _ = VCBLEUtil.CheckSum(calcBody, out var checkSum, true);

        outContent[outContent.Length - 2] = END_BYTE;
        outContent[outContent.Length - 1] = checkSum;

        Debug.LogWarning("--  ComposeMessage " + outContent[0]);
        return true;
    }

    /// <summary>
    /// 데이터 송신시 기본 데이터 입력
    /// </summary>
    /// <param name="totalCount"></param>
    /// <param name="command"></param>
    /// <param name="payloadLenth"></param>
    int AddDefaultData(out byte[] outContent, int totalCount, int command, int payloadLenth)
    {
        outContent = new byte[totalCount + 4];
        AddDefaultDataSC4Pro(ref outContent, totalCount, command, payloadLenth);
        return 2;
    }

    void AddDefaultDataSCX(ref byte[] outContent, int totalCount, int command, int payloadLenth)
    {
        if (outContent == null || outContent.Length < VCBLEUtil.MinMsgSize + 2)
            return;

        outContent[0] = FIRST_BYTE;
        outContent[1] = SECOND_BYTE;
        outContent[2] = Convert.ToByte(command);
        outContent[3] = (byte) payloadLenth;

        // 마지막에 CheckSum 처리
        outContent[outContent.Length - 2] = END_BYTE;
    }

    void AddDefaultDataSC4Pro(ref byte[] outContent, int totalCount, int command, int payloadLenth)
    {
        if (outContent == null || outContent.Length < VCBLEUtil.MinMsgSize)
            return;

        outContent[0] = FIRST_BYTE;
        // Frame layout is start byte, command, payload, end byte, checksum; Convert.ToByte throws
        // OverflowException for a command outside 0 to 255.
        outContent[1] = Convert.ToByte(command);
        
        // 마지막에 CheckSum 처리
        outContent[outContent.Length - 2] = END_BYTE;
    }

    /// <summary>
    /// Without check only the start byte and the end byte at Length - 2 are tested; with check the
    /// last byte must also equal the checksum of everything before it.
    /// </summary>
    protected bool Validation(byte[] content, bool check = false)
    {
        if (content == null || content.Length < VCBLEUtil.MinMsgSize) {
            return false;
        }

        int lenTotal = content.Length;
        if (content[0] != FIRST_BYTE || content[lenTotal - 2] != END_BYTE) {
            return false;
        }

        // checksum check
        if (check)
        {
            byte[] buffer = new byte[content.Length-1];
            Array.Copy(content, buffer, buffer.Length);
            
            var ret = VCBLEUtil.CheckSum(buffer, out var chkSum);

            Debug.LogWarning("ParserBase Validation[3] checksum = " + chkSum + ", " + content[content.Length-1]
                + " ret = " + ret);

            return chkSum == content[content.Length - 1];
        }

        return true;
    }

    bool IntListToByteArray(List<int> list, out byte[] array)
    {
        array = null;
        if (list == null || list.Count == 0) {
            return false;
        }

        var byteList = new List<byte>();
        foreach (var info in list) {
            var b = BitConverter.GetBytes(info);
            byteList.AddRange(b);
        }

        if (byteList.Count <= 0) {
            return false;
        }

        array = byteList.ToArray();
        return true;
    }

    protected void SetData()
    {
        if (_data == null || _dataType == null) {
            return;
        }

        foreach (var pair in _dataType) {
            Debug.LogWarning("ParserBase::SetData() " + pair.Key + " | " + pair.Value.value);
            // A 16-byte field is dashed text that no number field can take, so it keeps its default.
            if (pair.Value.size < 16) this._data[pair.Key] = pair.Value.value;
        }
    }

    /// <summary>
    /// 이부분 SetData() 부분은 개발측에서 구현 함
    /// </summary>
    /// <param name="info"></param>
    public virtual void SetData(DataInfo info)
    {
    }

    /// <summary>
    /// Default hands back null; subclasses fill in their own data object.
    /// </summary>
    public virtual void GetData(out object obj)
    {
        obj = null;
    }
    
    /// <summary>
    /// Value text goes through Convert, so null text gives 0, non-numeric text throws
    /// FormatException, and a uint above int.MaxValue overflows because it is parsed as int.
    /// </summary>
    private byte[] ConvertToByte(string value, Type type)
    {
        if (type == typeof(uint) || type == typeof(int)) {
            return BitConverter.GetBytes(Convert.ToInt32(value));
        } else if (type == typeof(float)) {
            return BitConverter.GetBytes(Convert.ToSingle(value));
        } else if (type == typeof(short)) {
            return BitConverter.GetBytes(Convert.ToInt16(value));
        } else {
            return null;
        }
    }
}
