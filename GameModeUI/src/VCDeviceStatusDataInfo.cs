/*
 * Holds three device status values and copies or prints them by reflecting over its public fields.
 */
using System.Reflection;
using UnityEngine;

public class VCDeviceStatusDataInfo
{
    public uint deviceState;
    public uint ballState;
    public uint connectionState;

    public VCDeviceStatusDataInfo()
    {
    }

    public VCDeviceStatusDataInfo(VCDeviceStatusDataInfo info)
    {
        // The copy constructor reuses SetData, so a null source leaves all three at 0.
        SetData(info);
    }

    public void SetData(VCDeviceStatusDataInfo info)
    {
        if (info == null) {
            return;
        }

        foreach (var field in typeof(VCDeviceStatusDataInfo).GetFields()) {
            // Each public field is copied by name, so fields added later are copied without
            // touching this loop.
            typeof(VCDeviceStatusDataInfo).GetField(field.Name).SetValue(this, info.GetType().GetField(field.Name).GetValue(info));
        }
    }

    public override string ToString()
    {
        string sSendData = "[VCDeviceStatusDataInfo] ------------ START\n";
        foreach (var fieldInfo in typeof(VCDeviceStatusDataInfo).GetFields()) {
            sSendData += fieldInfo.Name + ": " + fieldInfo.GetValue(this) + "\n";
        }

        sSendData += "[VCDeviceStatusDataInfo] ------------ END";
        return sSendData;
    }
}
