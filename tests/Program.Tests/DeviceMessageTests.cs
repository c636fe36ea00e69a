/*
 * Checks the launch-monitor message layer. VSEBLEParser.Create picks a parser from the
 * characteristic UUID, the command byte and, for shot messages, the part number. Each parser reads
 * a framed payload into its DataInfo. The composers turn a DataInfo back into a frame, and Parse
 * refuses damaged frames. Frame builds the expected bytes, so received and composed frames can be
 * compared byte for byte. Values flattens a DataInfo's public fields to name=value text, so a
 * single string comparison covers every field.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Xunit;
using static SC4ProDeviceStatusAckDataInfo;

// Part 006's launch-monitor messages: frames of 'S', command, 16-byte payload, 'E' and a checksum
// that brings the byte total to 0 mod 256.
public class DeviceMessageTests
{
    // The payload is given in hex (spaces ignored) and padded with zeros to size bytes.
    internal static byte[] Frame(int cmd, string payload, int size = 16)
    {
        // Spaces only group the fields for reading. Each pair of hex digits becomes one byte, and
        // any bytes not given stay zero.
        string hex = payload.Replace(" ", "");
        // The frame is the payload plus four bytes: start marker, command, end marker and
        // checksum. The default size makes 20 bytes, with the end marker at index 18 and the
        // checksum at 19.
        var bytes = new byte[size + 4];
        bytes[0] = 0x53;
        bytes[1] = (byte)cmd;
        for (int i = 0; i < hex.Length / 2; i++)
            bytes[2 + i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
        bytes[size + 2] = 0x45;
        // The checksum slot is still 0 when the sum is taken, so the negated sum cut to a byte
        // brings the total to 0 mod 256. For an all-zero payload with command 117: 0x53 + 0x75 +
        // 0x45 = 269, and -269 mod 256 = 243 = 0xF3.
        bytes[size + 3] = (byte)-bytes.Sum(b => b);
        return bytes;
    }

    private static string Values(object info)
    {
        // The invariant culture keeps decimal points, so values like 40.5 match the expected text.
        // The expected strings list the fields in the order GetFields returns them.
        return string.Join(" ", info.GetType().GetFields()
            .Select(f => f.Name + "=" + Convert.ToString(f.GetValue(info), CultureInfo.InvariantCulture)));
    }

    [Fact]
    public void AShotPartFromTheDeviceIsPickedParsedAndReadIntoItsData()
    {
        // Index bytes 0A 00 read little-endian as 10, and the next byte is the part number 3. The
        // bytes 00 00 22 42 form the float 0x42220000 = 1.265625 × 2^5 = 40.5, and 00 00 44 41
        // form 0x41440000 = 1.53125 × 8 = 12.25.
        byte[] frame = Frame(115, "0A00 03 00002242 00004441 00803443");
        // Create picks SC4ProShot_3 from the RX UUID, command 115 and the part byte at frame index
        // 4. Parse then reads the same frame.
        ParserBase parser = VSEBLEParser.Create(SC4PROConstant.UUID_RX_FULL, frame);

        Assert.IsType<SC4ProShot_3>(parser);
        Assert.True(parser.Parse(frame));
        parser.GetData(out object data);
        var shot = (SC4ProShot_3_DataInfo)data;
        Assert.Equal((10u, 3u, 40.5f, 12.25f, 180.5f), (shot.index, shot.seq, shot.clubSpeed, shot.launchAngle, shot.carry));
    }

    [Fact]
    public void EveryIncomingMessageIsReadIntoItsDataUnderItsCommand()
    {
        // Numbers are little-endian on the wire; floats are their IEEE bytes.
        var messages = new (ParserBase parser, int cmd, string payload, string data)[]
        {
            (new SC4ProShot(115), 115, "0A00 00 0102030405060708090A0B0C0D", "index=10 seq=0 shotData=0D0C0B0A090807060504030201"),
            (new SC4ProShot_1(115), 115, "0A00 01 18 05 11 0D 2D 1E 01 03 00002841 02",
                "index=10 seq=1 shotTime_year=24 shotTime_month=5 shotTime_day=17 shotTime_hour=13 shotTime_min=45 shotTime_sec=30 mode=1 club=3 loftAngle=10.5 unit=2"),
            (new SC4ProShot_2(115), 115, "0A00 02 0000803F 0000CC41 00007142", "index=10 seq=2 pressure=1 temperature=25.5 ballSpeed=60.25 reserved=0"),
            (new SC4ProShot_4(115), 115, "0A00 04 00804843 0000F441 00803B45", "index=10 seq=4 total=200.5 apex=30.5 totalSpin=3000 reserved=0"),
            (new SC4ProShot_5(115), 115, "0A00 05 000020C0 0000C03F FDFF 0400 01",
                "index=10 seq=5 launchDirection=-2.5 tilt=1.5 calAngle_C=-3 calAngle_D=4 equalizer=1"),
            (new SC4ProShot_6(115), 115, "0A00 06 F00A A2FE F9FF 0300 FEFF",
                "index=10 seq=6 backSpin=2800 sideSpin=-350 spinAxis=-7 attackAngle=3 clubPath=-2 reserved=0"),
            (new SC4ProShotReadyAck(119), 119, "01 00", "result=1 value=0 reserved=0"),
            // The app's own shot-ready request, which Create picks on the TX characteristic.
            (new SC4ProShotReady(119), 119, "", "reserved=0"),
            (new SC4ProTimeAck(116), 116, "01 00 53433450313233343536373839 00", "result=1 value=0 serialNo=SC4P123456789 reserved=0"),
            (new SC4ProDeviceInfoAck(100), 100, "00 00 0104 0201 0301 0401 55 0700 0501 06",
                "result=0 value=0 model=1025 main_fw_ver=258 ble_fw_ver=259 fpga_ver=260 battery=85 data=7 voice_ver=261 radar_fw_ver=6"),
            (new SC4ProDeviceStatusAck(121), 121, "00 00 02", "result=0 value=0 status=2 reserved=0"),
            (new SC4ProDeviceSettingAck(111), 111, "01 00", "result=1 value=0 reserved=0"),
            (new SC4ProEqSettingsAck(118), 118, "01 00", "result=1 value=0 reserved=0"),
            (new SC4ProDFUAck(117), 117, "01 00", "result=1 value=0 reserved=0"),
            (new SC4ProDataUploadStartAck(102), 102, "01 00", "result=1 value=0 reserved=0"),
            (new SC4ProDataUploadEndAck(101), 101, "01 0201", "result=1 value=258 reserved=0"),
            (new SC4ProRemoteControl(120), 120, "03", "button=3 reserved=0"),
        };
        // The parser's name, its data name and its fields are joined into one string, so a failure
        // shows which message broke. The data name has to match the command. Numbers read
        // little-endian, so the model bytes 01 04 give 0x0401 = 1025.
        foreach (var m in messages)
        {
            Assert.True(m.parser.Parse(Frame(m.cmd, m.payload)), m.parser.GetType().Name);
            m.parser.GetData(out object data);
            Assert.Equal(m.parser.GetType().Name + " " + m.cmd + " " + m.data,
                m.parser.GetType().Name + " " + ((DataInfo)data).GetDataName() + " " + Values(data));
        }
    }

    [Fact]
    public void CreatePicksTheParserByCharacteristicCommandAndShotPart()
    {
        const string rx = SC4PROConstant.UUID_RX_FULL, tx = SC4PROConstant.UUID_TX_FULL;
        // Command 110 and 111 both give the setting ack on RX. A null is expected for an unknown
        // shot part, a shot frame too short to hold its part byte, an unknown command, a TX
        // command with no outgoing parser, the other device's RX UUID, and a one-byte payload. The
        // padded, braced, lower-case UUID shows how the RX UUID is matched.
        var cases = new (string uuid, byte[] payload, Type parser)[]
        {
            (rx, Frame(100, ""), typeof(SC4ProDeviceInfoAck)),
            (rx, Frame(110, ""), typeof(SC4ProDeviceSettingAck)),
            (rx, Frame(111, ""), typeof(SC4ProDeviceSettingAck)),
            (rx, Frame(115, "0000 00"), typeof(SC4ProShot)),
            (rx, Frame(115, "0000 01"), typeof(SC4ProShot_1)),
            (rx, Frame(115, "0000 02"), typeof(SC4ProShot_2)),
            (rx, Frame(115, "0000 03"), typeof(SC4ProShot_3)),
            (rx, Frame(115, "0000 04"), typeof(SC4ProShot_4)),
            (rx, Frame(115, "0000 05"), typeof(SC4ProShot_5)),
            (rx, Frame(115, "0000 06"), typeof(SC4ProShot_6)),
            (rx, Frame(115, "0000 07"), null),
            (rx, new byte[] { 0x53, 115, 0, 0 }, null),
            (rx, Frame(116, ""), typeof(SC4ProTimeAck)),
            (rx, Frame(118, ""), typeof(SC4ProEqSettingsAck)),
            (rx, Frame(119, ""), typeof(SC4ProShotReadyAck)),
            (rx, Frame(121, ""), typeof(SC4ProDeviceStatusAck)),
            (rx, Frame(0x42, ""), null),
            (" {" + rx.ToLowerInvariant() + "} ", Frame(116, ""), typeof(SC4ProTimeAck)),
            (tx, Frame(116, ""), typeof(SC4ProTime)),
            (tx, Frame(119, ""), typeof(SC4ProShotReady)),
            (tx, Frame(100, ""), null),
            (SC4Constant.UUID_RX_FULL, Frame(116, ""), null),
            (rx, new byte[] { 0x53 }, null),
        };
        foreach (var c in cases)
        {
            ParserBase parser = VSEBLEParser.Create(c.uuid, c.payload);
            // The UUID and the first five frame bytes name the case in a failure message.
            string picked = c.uuid + " " + (c.payload == null ? "null" : BitConverter.ToString(c.payload, 0, Math.Min(5, c.payload.Length)));
            Assert.True(c.parser == parser?.GetType(), picked + " gave " + parser?.GetType().Name);
            // A parser's name is the command byte it was picked for.
            if (parser != null)
                Assert.Equal(c.payload[1], parser.ParserName);
        }
    }

    [Fact]
    public void EveryOutgoingMessageIsComposedWithItsCommandAndChecksum()
    {
        // CRC-16/CCITT-FALSE of "123456789" is 0x29B1.
        short crc = VCBLEUtil.CRC16_ccitt(Encoding.ASCII.GetBytes("123456789"));
        // Each case fills a DataInfo and gives the frame it should compose to. 2024 = 0x07E8 goes
        // out as E8 07, and a loft of 105 as 69 00. The upload end swaps the start's 4-byte last
        // field for the 2-byte CRC, written little-endian as B1 29.
        var messages = new (ParserBase parser, DataInfo info, int cmd, string payload)[]
        {
            (new SC4ProTime(116), new SC4ProTimeDataInfo { year = 2024, month = 5, day = 17, hour = 13, min = 45, sec = 30, user_id = 0x01020304 },
                116, "E807 05 11 0D 2D 1E 04030201"),
            (new SC4ProDeviceInfo(100), new SC4ProDeviceInfoDataInfo(), 100, ""),
            (new SC4ProDeviceSetting(111), new SC4ProDeviceSettingDataInfo { setFlag = 3, carryTotal = 1, mode = 2, unit = 1,
                teeHeight = 0.25f, distanceToBall = 1.5f, targetDistance = 150, club = 4, loftAngle = 105 },
                111, "03 01 02 01 0000803E 0000C03F 96 04 6900"),
            (new SC4ProDeviceSetting2(110), new SC4ProDeviceSetting2DataInfo { setFlag = 0x3F, language = 1, volume = 5,
                verticalOffset = -1.5f, horizontalOffset = 0.25f, appIndex = 2, appIndexOnOff = 1 },
                110, "3F 01 05 0000C0BF 0000803E 02 01"),
            (new SC4ProEqSettings(118), new SC4ProEqSettingsDataInfo { setFlag = 0x1F, eqOnOff = 1, ballSpeed = -5, clubSpeed = 3, launchAngle = -1, carry = 10 },
                118, "1F 01 FBFF 0300 FFFF 0A00"),
            (new SC4ProDataUploadStart(102), new SC4ProDataUploadStartInfo(1, 0x12345, 73, 1024, 3), 102, "01 45230100 49000000 0004 03000000"),
            (new SC4ProDataUploadEnd(101), new SC4ProDataUploadEndInfo(1, 0x12345, 73, 1024, crc), 101, "01 45230100 49000000 0004 B129"),
            (new SC4ProShotAck(115), new SC4ProShotAckDataInfo { index = 0x0102, seq = 3 }, 115, "0201 03"),
        };
        foreach (var m in messages)
        {
            m.parser.SetData(m.info);
            Assert.True(m.parser.ComposeMessage(m.cmd, out byte[] frame));
            // Comparing the hex strings shows the byte that differs when a frame is wrong.
            Assert.Equal(BitConverter.ToString(Frame(m.cmd, m.payload)), BitConverter.ToString(frame));
        }

        // The DFU request is the one the firmware updater (part 003) writes.
        var dfu = new SC4ProDFU(117);
        // The DFU payload is all zeros. Its checksum is 0xF3, traced on Frame above.
        dfu.SetData(new SC4ProDFUDataInfo());
        Assert.True(dfu.ComposeMessage(117, out byte[] dfuFrame));
        Assert.Equal("53 75 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 45 F3", BitConverter.ToString(dfuFrame).Replace("-", " "));
    }

    [Fact]
    public void AMessageWithATextFieldIsNotComposed()
    {
        // Composing this message fails with a false result and a null frame, so callers have to
        // check the result before sending.
        Assert.False(new SC4ProTimeAck(116).ComposeMessage(116, out byte[] frame));
        Assert.Null(frame);
    }

    [Fact]
    public void AFrameWithABadMarkerOrChecksumOrTooShortForItsFieldsIsRefused()
    {
        byte[] good = Frame(119, "01 00");
        // The good frame is 20 bytes long. The start and end cases raise a marker by one and lower
        // the checksum by one, so the sum still checks and only the marker is wrong. A 15-byte
        // payload keeps valid markers and checksum in a 19-byte frame, so only its length is
        // short.
        var frames = new (string why, byte[] frame)[]
        {
            ("checksum", good.Take(19).Concat(new[] { (byte)(good[19] + 1) }).ToArray()),
            ("start", good.Select((b, i) => i == 0 ? (byte)0x54 : i == 19 ? (byte)(b - 1) : b).ToArray()),
            ("end", good.Select((b, i) => i == 18 ? (byte)0x46 : i == 19 ? (byte)(b - 1) : b).ToArray()),
            ("under four bytes", new byte[] { 0x53, 119, 0x45 }),
            // The four frame bytes hold no field, so a payload one byte short of the fields is refused.
            ("payload one byte short", Frame(119, "01 00", 15)),
        };
        foreach (var f in frames)
            Assert.False(new SC4ProShotReadyAck(119).Parse(f.frame), f.why);
        // The unaltered frame is accepted, so each refusal above comes from its one change.
        Assert.True(new SC4ProShotReadyAck(119).Parse(good));
    }
}
