/*
 * Builds the parser object that matches a Bluetooth LE characteristic and its payload. Create
 * normalizes the characteristic identifier, then branches on whether it is the receive or the
 * transmit characteristic. Byte 1 of the payload selects the parser type, and for shot packets
 * byte 4 also picks one of seven shot parser variants. Anything it does not recognize logs a
 * warning and returns null, so callers must check the result. The nested enums list club types and
 * distance, height and speed units.
 */
#nullable disable
using System;
using static SC4ProDeviceSettingAckDataInfo;
using static SC4ProDeviceStatusAckDataInfo;
using static SC4ProEqSettingsAckDataInfo;
using static SC4ProShotDataInfo;
using UnityEngine;

public class VSEBLEParser
{
  public static ParserBase Create(string characteristicUuid, byte[] payload = null)
  {
    // Trimming whitespace and braces and upper-casing lets "{abc}" and "ABC" match the same
    // constant. A null identifier throws here.
    string upperInvariant = characteristicUuid.Trim().Trim('{', '}').ToUpperInvariant();
    // Byte 1 holds the command, so at least two bytes are needed. A null or one-byte payload falls
    // through to the final warning branch even when the identifier matches.
    if (upperInvariant == SC4PROConstant.UUID_RX_FULL && payload != null && payload.Length > 1)
    {
      switch (payload[1])
      {
        case SC4PROConstant.BLECMD_DeviceInfo:
          return new SC4ProDeviceInfoAck(SC4PROConstant.BLECMD_DeviceInfo);
        // Both setting commands share one parser, which gets the actual command byte instead of a
        // fixed constant.
        case SC4PROConstant.BLECMD_DeviceSetting2:
        case SC4PROConstant.BLECMD_DeviceSetting:
          return new SC4ProDeviceSettingAck(payload[1]);
        case SC4PROConstant.BLECMD_Shot:
          // Byte 4 selects the shot variant, so a four-byte shot packet logs a warning and returns
          // null.
          if (payload.Length >= 5)
          {
            switch (payload[4])
            {
              case 0:
                return new SC4ProShot(SC4PROConstant.BLECMD_Shot);
              case 1:
                return new SC4ProShot_1(SC4PROConstant.BLECMD_Shot);
              case 2:
                return new SC4ProShot_2(SC4PROConstant.BLECMD_Shot);
              case 3:
                return new SC4ProShot_3(SC4PROConstant.BLECMD_Shot);
              case 4:
                return new SC4ProShot_4(SC4PROConstant.BLECMD_Shot);
              case 5:
                return new SC4ProShot_5(SC4PROConstant.BLECMD_Shot);
              case 6:
                return new SC4ProShot_6(SC4PROConstant.BLECMD_Shot);
              default:
                Debug.LogWarning($"REX BLE : 알 수 없는 Shot Seq = {payload[4]}");
                return null;
            }
          }
          else
          {
            Debug.LogWarning("REX BLE : 샷 데이터 패킷 길이가 너무 짧습니다.");
            return null;
          }
        case SC4PROConstant.BLECMD_Sync:
          return new SC4ProTimeAck(SC4PROConstant.BLECMD_Sync);
        case SC4PROConstant.BLECMD_EqSetting:
          return new SC4ProEqSettingsAck(payload[1]);
        case SC4PROConstant.BLECMD_ShotReady:
          return new SC4ProShotReadyAck(SC4PROConstant.BLECMD_ShotReady);
        case SC4PROConstant.BLECMD_DeviceStatus:
          return new SC4ProDeviceStatusAck(SC4PROConstant.BLECMD_DeviceStatus);
        default:
          Debug.LogWarning($"REX BLE : 알 수 없는 CMD=0x{payload[1]:X2}");
          return null;
      }
    }
    else if (upperInvariant == SC4PROConstant.UUID_TX_FULL && payload != null && payload.Length > 1)
    {
      byte num = payload[1];
      switch (num)
      {
        case SC4PROConstant.BLECMD_Sync:
          return new SC4ProTime(SC4PROConstant.BLECMD_Sync);
        case SC4PROConstant.BLECMD_ShotReady:
          return new SC4ProShotReady(num);
        default:
          Debug.LogWarning($"REX BLE : 전송용 알 수 없는 CMD=0x{num:X2}");
          return null;
      }
    }
    else
    {
      Debug.LogWarning("REX BLE : 해당 특성(" + upperInvariant + ")용 Parser 미등록");
      return null;
    }
  }

  /// <summary>
  /// Declaration order fixes the underlying values, from W1 = 0 through I3 = 11 to PT = 22.
  /// </summary>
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
