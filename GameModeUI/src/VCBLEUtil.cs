/*
 * Shared helpers for the device link: frame constants, a lookup of standard Bluetooth names to
 * their 16-bit assigned numbers, the one-byte frame checksum used by ParserBase, hex-text
 * conversions for parsed fields, unit conversions and a table-driven CRC-16. All members are
 * static and keep no state apart from the fixed tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class VCBLEUtil
{
    /// <summary>
    /// Smallest frame accepted by Validation and CheckSum, and the framing overhead ParserBase
    /// subtracts to find the payload length.
    /// </summary>
    public static readonly byte MinMsgSize = 4;

    public static readonly string DeviceNameSCX = "SCX";
    public static readonly string DeviceNameSC4PRO = "SC4PRO";

    /// <summary>
    /// Default MTU(Max Transmission Unit) size
    /// </summary>
    public static readonly int DefaultMtuSize = 240;

    /// <summary>
    /// Keys are standard service and characteristic names, values the matching 16-bit assigned
    /// numbers in upper-case hex.
    /// </summary>
    public static readonly Dictionary<string, string> BLE_STANDARD_SERVICE_TABLE = new Dictionary<string, string> {
        {"Battery", "180F"},
        {"Battery Level", "2A19"},
        {"Device Information",  "180A"},
        {"Model Number String", "2A24"},
        {"Serial Number String","2A25"},
        {"Firmware Revision String", "2A26"},
        {"Hardware Revision String", "2A27"},
        {"Software Revision String", "2A28"},
        {"Manufacturer Name String", "2A29"},
    };

    public static string GetUuid(string name)
    {
        // Names not in the table pass through unchanged, so a raw UUID can be handed in as well.
        if (!BLE_STANDARD_SERVICE_TABLE.ContainsKey(name)) {
            return name;
        }

        return BLE_STANDARD_SERVICE_TABLE[name];
    }

    public static string IsStandardServiceByCharacteristicUuid(string characteristicUuid)
    {
        // Reverse lookup by exact, case-sensitive value; an unknown UUID gives null, the Key of a
        // default pair.
        return BLE_STANDARD_SERVICE_TABLE.FirstOrDefault(key => key.Value == characteristicUuid).Key;
    }

    static string FullUUID(string uuid)
    {
        var fullUUID = uuid;
        if (fullUUID.Length == 4) {
            fullUUID = "0000" + uuid + "-0000-1000-8000-00805f9b34fb";
        }

        return fullUUID;
    }

    public static bool CheckSum(byte[] content, out byte checksum, bool make = false)
    {
        checksum = 0;
        // Inputs shorter than MinMsgSize return false and leave checksum at 0.
        if (content == null || content.Length < MinMsgSize) {
            return false;
        }
        
        uint sum = 0;
        int len = content.Length;
        for (int i = 0; i < len; i++) {
            if (!make && i > len - 1) {
                break;
            }

            sum += content[i];
        }

        // The checksum is the low byte of the two's complement of the byte sum, so all bytes plus
        // the checksum add up to 0 mod 256: bytes 53 10 05 45 sum to 0xAD and give 0x53.
        byte[] lsb = BitConverter.GetBytes(~sum + 1);

        checksum = lsb[0];

        return true;
    }

    /// <summary>
    /// bytearray to hex string
    /// </summary>
    /// <param name="bytes">bytearray</param>
    /// <param name="hex">hex string으로 변환 옵션</param>
    /// <param name="debug">디버깅을 위한 옵션</param>
    /// <returns></returns>
    public static string MakeStringFromByteArray(byte[] bytes, bool hex = false, bool debug = false)
    {
        // Null gives an empty string; otherwise upper-case hex pairs joined by dashes, e.g.
        // "0A-FF".
        if (bytes == null) {
            return "";
        }

        return BitConverter.ToString(bytes);
    }

    public static float HexStringToFloat(string hexString)
    {
        if (hexString == null) {
            return 0;
        }

        // The hex text is read as a uint and its bits reinterpreted as a float, so "3F800000"
        // gives 1.0f.
        return BitConverter.ToSingle(BitConverter.GetBytes(uint.Parse(hexString, System.Globalization.NumberStyles.AllowHexSpecifier)), 0);
    }

    public static int HexStringToInt32(string hexString)
    {
        if (hexString == null) {
            return 0;
        }

        // Hex digits are read as two's complement, so "FFFFFFFF" gives -1; non-hex text throws
        // FormatException.
        return Int32.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
    }

    public static short HexStringToInt16(string hexString)
    {
        if (hexString == null) {
            return 0;
        }

        // Same as above at 16 bits: "FFFF" gives -1.
        return Int16.Parse(hexString, System.Globalization.NumberStyles.HexNumber);
    }

    public static string HexStringToString(string hexString, char seperator)
    {
        if (hexString == null || seperator == 0) {
            return string.Empty;
        }

        var hexNumbers = hexString.Split(seperator);

        var result = string.Empty;
        foreach (var hexChar in hexNumbers) {
            // Each separated token is one character code, e.g. "41-42" with '-' gives "AB".
            result += (((char)System.Convert.ToInt32(hexChar, 16))).ToString();
        }

        return result;
    }

    public static string HexStringToString(string hexString)
    {
        if (hexString == null || hexString == string.Empty) {
            return string.Empty;
        }

        List<string> hexNumbers = new List<string>();
        // Splits into two-digit codes; an odd final digit is read alone, so "414" gives "A"
        // followed by the character with code 4.
        for (int i = 0; i < hexString.Length; i += 2) {
            if ((i + 2) <= hexString.Length) {
                hexNumbers.Add(hexString.Substring(i, 2));
            } else {
                hexNumbers.Add(hexString.Substring(i, hexString.Length - i));
            }
        }

        var result = string.Empty;
        foreach (var hexChar in hexNumbers) {
            result += (((char)System.Convert.ToInt32(hexChar, 16))).ToString();
        }

        return result;
    }

    public static float ConvertTemperatureCtoF(float celsius)
    {
        // 100 °C gives 212 °F; the Fahrenheit-to-Celsius method below is its inverse.
        return (1.8f * celsius) + 32.0f;
    }

    public static float ConvertTemperatureFtoC(float fahrenheit)
    {
        return (fahrenheit - 32.0f) / 1.8f;
    }

    public static float ConvertAtmtoHpa(float atm)
    {
        // One standard atmosphere is 1013.25 hPa.
        return (atm * 1013.25f);
    }

    /// <summary>
    /// CRC16_CCITT-FALSE 계산 방법
    /// </summary>
    /// <returns></returns>
    public static short CRC16_ccitt(byte[] bytes)
    {
        // Starts from all ones; each byte shifts the CRC left by 8 and XORs in the table entry
        // picked by the CRC's high byte XOR the data byte, with the cast keeping 16 bits.
        var wCRCin = (short)-1;                       //0xFFFF
        var count = 0;
        for(var i = 0; i < bytes.Length; ++i) {
            wCRCin = (short)((wCRCin << 8) ^ crc16tab[((wCRCin >> 8) ^ bytes[count++]) & 0xFF]);
        }

        return wCRCin;
    }

    /// <summary>
    /// Continues from the crc passed in instead of all ones and runs endAt - startAt steps.
    /// </summary>
    public static short CRC16_ccitt(short crc, byte[] bytes, int startAt, int endAt)
    {
        var count = 0;
        for (var i = startAt; i < endAt; ++i) {
            crc = (short)((crc << 8) ^ crc16tab[((crc >> 8) ^ bytes[count++]) & 0xFF]);
        }

        return crc;
    }


    /// <summary>
    /// 256 entries, one per possible index byte, used by both CRC methods.
    /// </summary>
    private static short[] crc16tab =
    {
        0,        4129,    8258,    12387,    16516,    20645,    24774,    28903,    -32504,    -28375,    -24246,    -20117,    -15988,    -11859,    -7730,    -3601,
        4657,    528,    12915,    8786,    21173,    17044,    29431,    25302,    -27847,    -31976,    -19589,    -23718,    -11331,    -15460,    -3073,    -7202,
        9314,    13379,    1056,    5121,    25830,    29895,    17572,    21637,    -23190,    -19125,    -31448,    -27383,    -6674,    -2609,    -14932,    -10867,
        13907,    9842,    5649,    1584,    30423,    26358,    22165,    18100,    -18597,    -22662,    -26855,    -30920,    -2081,    -6146,    -10339,    -14404,
        18628,    22757,    26758,    30887,    2112,    6241,    10242,    14371,    -13876,    -9747,    -5746,    -1617,    -30392,    -26263,    -22262,    -18133,
        23285,    19156,    31415,    27286,    6769,    2640,    14899,    10770,    -9219,    -13348,    -1089,    -5218,    -25735,    -29864,    -17605,    -21734,
        27814,    31879,    19684,    23749,    11298,    15363,    3168,    7233,    -4690,    -625,    -12820,    -8755,    -21206,    -17141,    -29336,    -25271,
        32407,    28342,    24277,    20212,    15891,    11826,    7761,    3696,    -97,    -4162,    -8227,    -12292,    -16613,    -20678,    -24743,    -28808,
        -28280,    -32343,    -20022,    -24085,    -12020,    -16083,    -3762,    -7825,    4224,    161,    12482,    8419,    20484,    16421,    28742,    24679,
        -31815,    -27752,    -23557,    -19494,    -15555,    -11492,    -7297,    -3234,    689,    4752,    8947,    13010,    16949,    21012,    25207,    29270,
        -18966,    -23093,    -27224,    -31351,    -2706,    -6833,    -10964,    -15091,    13538,    9411,    5280,    1153,    29798,    25671,    21540,    17413,
        -22565,    -18438,    -30823,    -26696,    -6305,    -2178,    -14563,    -10436,    9939,    14066,    1681,    5808,    26199,    30326,    17941,    22068,
        -9908,    -13971,    -1778,    -5841,    -26168,    -30231,    -18038,    -22101,    22596,    18533,    30726,    26663,    6336,    2273,    14466,    10403,
        -13443,    -9380,    -5313,    -1250,    -29703,    -25640,    -21573,    -17510,    19061,    23124,    27191,    31254,    2801,    6864,    10931,    14994,
        -722,    -4849,    -8852,    -12979,    -16982,    -21109,    -25112,    -29239,    31782,    27655,    23652,    19525,    15522,    11395,    7392,    3265,
        -4321,    -194,    -12451,    -8324,    -20581,    -16454,    -28711,    -24584,    28183,    32310,    20053,    24180,    11923,    16050,    3793,    7920
    };
}
