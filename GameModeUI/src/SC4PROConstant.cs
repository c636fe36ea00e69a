/// <summary>
/// Fixed identifiers for the SC4PRO Bluetooth LE device: service and characteristic UUID strings,
/// integer command codes, and byte flag masks for setting and EQ fields. Each command code is
/// distinct, and each mask set gives one bit per value so masks combine with OR.
/// </summary>
public static class SC4PROConstant
{
    public const string NAME = "SC4PRO";

    public const string SERVICE_UUID = "50340001-2065-6964-6461-63676E697773";
    /// <summary>
    /// These two differ from SERVICE_UUID only in the last digit of the first group.
    /// </summary>
    public const string UUID_TX_FULL = "50340002-2065-6964-6461-63676E697773";
    public const string UUID_RX_FULL = "50340003-2065-6964-6461-63676E697773";

    public const string BATTERY_SERVICE_UUID = "0000180f-0000-1000-8000-00805f9b34fb";
    public const string BATTERY_LEVEL_CHARACTERISTIC_UUID = "00002a19-0000-1000-8000-00805f9b34fb";

    public const string DFU_SERVICE_UUID = "0000FE59-0000-1000-8000-00805F9B34FB";

    public const string DIS_SERVICE_UUID = "0000180a-0000-1000-8000-00805f9b34fb";
    public const string DIS_RADAR_REVISION_STRING_UUID = "00002b02-0000-1000-8000-00805f9b34fb";
    public const string DIS_VOICE_REVISION_STRING_UUID = "00002b03-0000-1000-8000-00805f9b34fb";
    public const string DIS_SPINMODEL_REVISION_STRING_UUID = "00002b04-0000-1000-8000-00805f9b34fb";

    /// <summary>
    /// Codes are not in numeric order; any new code must differ from all thirteen here.
    /// </summary>
    public const int BLECMD_Sync = 116;
    public const int BLECMD_DeviceInfo = 100;
    public const int BLECMD_DeviceSetting = 111;
    public const int BLECMD_DeviceSetting2 = 110;
    public const int BLECMD_Shot = 115;
    public const int BLECMD_ShotReady = 119;
    public const int BLECMD_DFU = 117;
    public const int BLECMD_DataUploadStart = 102;
    public const int BLECMD_DataUploadEnd = 101;
    public const int BLECMD_RemoteControl = 120;
    public const int BLECMD_AppSetting2 = 78;
    public const int BLECMD_EqSetting = 118;
    public const int BLECMD_DeviceStatus = 121;

    /// <summary>
    /// One bit each across all eight bits of a byte: Mode | Club is 33, and all flags together make
    /// 255.
    /// </summary>
    public const byte Setting_1_Flag_Mode = 1;
    public const byte Setting_1_Flag_Unit = 2;
    public const byte Setting_1_Flag_TeeHeight = 4;
    public const byte Setting_1_Flag_DistanceToBall = 8;
    public const byte Setting_1_Flag_TargetDistance = 16;
    public const byte Setting_1_Flag_Club = 32;
    public const byte Setting_1_Flag_LoftAngle = 64;
    public const byte Setting_1_Flag_CarryTotal = 128;

    /// <summary>
    /// Uses bits 0 to 5 only, so 64 and 128 are free.
    /// </summary>
    public const byte Setting_2_Flag_Language = 1;
    public const byte Setting_2_Flag_Volume = 2;
    public const byte Setting_2_Flag_VerticalOffset = 4;
    public const byte Setting_2_Flag_HorizontalOffset = 8;
    public const byte Setting_2_Flag_AppIndex = 16;
    public const byte Setting_2_Flag_AppIndexOnOff = 32;

    /// <summary>
    /// Bits 0 to 4; OnOff | Carry is 17.
    /// </summary>
    public const byte Eq_Flag_OnOff = 1;
    public const byte Eq_Flag_BallSpeed = 2;
    public const byte Eq_Flag_ClubSpeed = 4;
    public const byte Eq_Flag_LaunchAngle = 8;
    public const byte Eq_Flag_Carry = 16;
}
