/// <summary>
/// Command codes of the launch monitor's shot and time messages, as in SC4PROConstant.
/// </summary>
public enum MessageType
{
    SC4ProShot_1 = SC4PROConstant.BLECMD_Shot,
    SC4ProTime = SC4PROConstant.BLECMD_Sync,
}
