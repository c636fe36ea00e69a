#nullable disable
using System;
using static SC4ProDeviceSettingAckDataInfo;
using static SC4ProDeviceStatusAckDataInfo;
using static SC4ProEqSettingsAckDataInfo;
using static SC4ProShotDataInfo;
using UnityEngine;

/// <summary>
/// Factory mapping a BLE characteristic and payload to the parser for that message; every
/// unrecognised case logs a warning and returns null, so callers must null-check.
/// </summary>
public class VSEBLEParser
{
  public static ParserBase Create(string characteristicUuid, byte[] payload = null)
  {
    // Normalises the UUID so braced, padded or lower-case forms match the upper-case constants
    // below.
    string upperInvariant = characteristicUuid.Trim().Trim('{', '}').ToUpperInvariant();
    // Payload byte 1 is the command, so at least two bytes are required before it is read.
    if (upperInvariant == "50340003-2065-6964-6461-63676E697773" && payload != null && payload.Length > 1)
    {
      switch (payload[1])
      {
        case 100:
          return (ParserBase) new SC4ProDeviceInfoAck((byte) 100);
        case 110:
        case 111:
          return (ParserBase) new SC4ProDeviceSettingAck(payload[1]);
        case 115:
          // Shot records arrive in several parts; byte 4 is the part index (0 to 6), so a shot
          // packet needs at least five bytes.
          if (payload.Length >= 5)
          {
            switch (payload[4])
            {
              case 0:
                return (ParserBase) new SC4ProShot((byte) 115);
              case 1:
                return (ParserBase) new SC4ProShot_1((byte) 115);
              case 2:
                return (ParserBase) new SC4ProShot_2((byte) 115);
              case 3:
                return (ParserBase) new SC4ProShot_3((byte) 115);
              case 4:
                return (ParserBase) new SC4ProShot_4((byte) 115);
              case 5:
                return (ParserBase) new SC4ProShot_5((byte) 115);
              case 6:
                return (ParserBase) new SC4ProShot_6((byte) 115);
              default:
                Debug.LogWarning((object) $"REX BLE : 알 수 없는 Shot Seq = {payload[4]}");
                return (ParserBase) null;
            }
          }
          else
          {
            Debug.LogWarning((object) "REX BLE : 샷 데이터 패킷 길이가 너무 짧습니다.");
            return (ParserBase) null;
          }
        case 116:
          return (ParserBase) new SC4ProTimeAck((byte) 116);
        case 118:
          return (ParserBase) new SC4ProEqSettingsAck(payload[1]);
        case 119:
          return (ParserBase) new SC4ProShotReadyAck((byte) 119);
        case 121:
          return (ParserBase) new SC4ProDeviceStatusAck((byte) 121);
        default:
          Debug.LogWarning((object) $"REX BLE : 알 수 없는 CMD=0x{payload[1]:X2}");
          return (ParserBase) null;
      }
    }
    else if (upperInvariant == "50340002-2065-6964-6461-63676E697773" && payload != null && payload.Length > 1)
    {
      // This characteristic only carries time (116) and shot-ready (119) commands; the others are
      // recognised only on the ...0003 characteristic.
      byte num = payload[1];
      switch (num)
      {
        case 116:
          return (ParserBase) new SC4ProTime((byte) 116);
        case 119:
          return (ParserBase) new SC4ProShotReady(num);
        default:
          Debug.LogWarning((object) $"REX BLE : 전송용 알 수 없는 CMD=0x{num:X2}");
          return (ParserBase) null;
      }
    }
    else
    {
      // Also reached when the UUID matches but the payload is null or shorter than two bytes.
      Debug.LogWarning((object) ("REX BLE : 해당 특성(" + upperInvariant + ")용 Parser 미등록"));
      return (ParserBase) null;
    }
  }

  public enum ClubType
  {
    W1,
    W3,
    W4,
    W5,
    W6,
    W7,
    U3,
    U4,
    U5,
    U6,
    U7,
    I3,
    I4,
    I5,
    I6,
    I7,
    I8,
    I9,
    PW,
    GW,
    SW,
    LW,
    PT,
  }

  public enum DistanceUnit
  {
    Meter,
    Yard,
  }

  public enum HeightUnit
  {
    M,
    FT,
  }

  public enum SpeedUnit
  {
    MS,
    MPH,
  }
}
