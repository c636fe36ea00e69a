namespace OPCBluetooth
{
    /// <summary>
    /// Command codes of the launch monitor's data messages, as in SC4PROConstant.
    /// </summary>
    public enum BLEDataType
    {
        VC_GET_DEVICE_INFO = SC4PROConstant.BLECMD_DeviceInfo,
        VC_SET_DATA_UPLOAD_START = SC4PROConstant.BLECMD_DataUploadStart,
        VC_SET_APP_INFO = SC4PROConstant.BLECMD_DeviceSetting2,
        VC_SET_VC_SETTING = SC4PROConstant.BLECMD_DeviceSetting,
        VC_DEVICE_STATUS = SC4PROConstant.BLECMD_DeviceStatus,
    }
}
