/*
 * Holds one shot record as public int, uint and float fields and offers reflection helpers to zero
 * them, copy them from another object by field name and print them. Because every helper walks
 * GetFields, a field added to the class is cleared, copied and printed without further changes.
 */
using System.Reflection;
using UnityEngine;

public class SC4ProShotInfo
{
    public uint index;
    public uint seq;
    public uint shotTime_year;
    public uint shotTime_month;
    public uint shotTime_day;
    public uint shotTime_hour;
    public uint shotTime_min;
    public uint shotTime_sec;
    public uint mode;
    public uint club;
    public float loftAngle;
    public uint unit;
    public float pressure;
    public float temperature;
    public float ballSpeed;
    public float clubSpeed;
    public float launchAngle;
    public float carry;
    public float total;
    public float apex;
    public float totalSpin;
    public float launchDirection;
    public float tilt;
    public int calAngle_C;
    public int calAngle_D;
    public uint equalizer;
    public uint backSpin;
    public int sideSpin;
    public int spinAxis;
    public int attackAngle;
    public int clubPath;
    public uint reserved;

    public void ClearAll()
    {
        // Each field is reset by its type; every field here is int, uint or float, so all end at
        // zero, and the boxed zero must match the field type exactly or SetValue throws.
        foreach (var info in typeof(SC4ProShotInfo).GetFields()) {
            if (typeof(SC4ProShotInfo).GetField(info.Name).FieldType == typeof(int)) {
                typeof(SC4ProShotInfo).GetField(info.Name).SetValue(this, 0);
            } else if (typeof(SC4ProShotInfo).GetField(info.Name).FieldType == typeof(uint)) {
                typeof(SC4ProShotInfo).GetField(info.Name).SetValue(this, 0u);
            } else if (typeof(SC4ProShotInfo).GetField(info.Name).FieldType == typeof(float)) {
                typeof(SC4ProShotInfo).GetField(info.Name).SetValue(this, 0f);
            } else if (typeof(SC4ProShotInfo).GetField(info.Name).FieldType == typeof(double)) {
                typeof(SC4ProShotInfo).GetField(info.Name).SetValue(this, 0d);
            } else if (typeof(SC4ProShotInfo).GetField(info.Name).FieldType == typeof(string)) {
                typeof(SC4ProShotInfo).GetField(info.Name).SetValue(this, string.Empty);
            }
        }
    }

    public void SetData(SC4ProShotInfo info)
    {
        // A null info throws NullReferenceException at info.GetType().
        foreach (var field in typeof(SC4ProShotInfo).GetFields()) {
            typeof(SC4ProShotInfo).GetField(field.Name).SetValue(
                this, info.GetType().GetField(field.Name).GetValue(info));
        }
    }

    public void SetData(object shot)
    {
        // Copies by name from any object: a field of shot with no same-named field here throws
        // NullReferenceException, and a mismatched field type throws ArgumentException.
        foreach (var field in shot.GetType().GetFields()) {
            this.GetType().GetField(field.Name).SetValue(this, field.GetValue(shot));
        }
    }

    public override string ToString()
    {
        string sSendData = "[SC4ProShotInfo] ------------ START\n";
        // One name: value line per field, between START and END markers.
        foreach (var fieldInfo in typeof(SC4ProShotInfo).GetFields()) {
            sSendData += fieldInfo.Name + ": " + fieldInfo.GetValue(this) + "\n";
        }

        sSendData += "[SC4ProShotInfo] ------------ END";
        return sSendData;
    }
}
