/*
 * Long-drive player info panel; it adds nothing to PlayerInfoUI.
 */
using UnityEngine;
using UnityEngine.UI;




public class UI_LongDrive_PlayerInfo : PlayerInfoUI
{
}
