/*
 * Static constants for the SC4 device: a table mapping two revision-string labels to
 * four-character hex codes, the device name, one service UUID with its transmit and receive UUIDs,
 * and a sync command value.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SC4Constant
{
    public static readonly Dictionary<string, string> EXTRA_DUS_SERVICE_TABLE = new Dictionary<string, string>()
    {
        {"Rader Revision String", "2B02"},
        {"Voice Revision String", "2B03"},
    };

    public const string NAME = "SC4";
    public const string SERVICE_UUID = "30300001-5365-6964-6461-63676E697773";
    public const string UUID_TX_FULL = "30300002-5365-6964-6461-63676E697773";
    public const string UUID_RX_FULL = "30300003-5365-6964-6461-63676E697773";

    #region TX Command(Tx)
    /// <summary>
    /// OTA Start
    /// </summary>
    public const int BLECMD_Sync = 0x74;
    #endregion
}
