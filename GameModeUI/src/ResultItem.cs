/*
 * Fills one row of shot results from an SC4ProShotData: the club index becomes a name, speeds and
 * distances pass through UtilUnit conversions, and numbers are formatted to fixed precision.
 */
using UnityEngine;

public class ResultItem : MonoBehaviour {
    public UILabel textShotType; 
    public UILabel textShotDate; 
    public UILabel textClubType; 
    public UILabel textClubSpeed; 
    public UILabel textBallSpeed; 
    public UILabel textSmashFactor; 
    public UILabel textLaunchAngle; 
    public UILabel textLaunchDirection; 
    public UILabel textTotalSpin; 
    public UILabel textTotalDistance; 
    public UILabel textApex; 
    public UILabel textCarry; 


    /// <summary>
    /// Kept so the row's source data stays reachable after InitItem.
    /// </summary>
    public SC4ProShotData data;

    public void InitItem(SC4ProShotData _data) {
        data = _data;        
        
        textShotDate.text =  data.strShotDate;

        string str = "";
        // Index 0 is "Driver"; 1 to 5 map to Wood3 to Wood7, 6 to 10 to Util3 to Util7, and 11 to
        // 17 to Iron3 to Iron9, so 14 gives "Iron6". 18 to 21 are the wedges, and any other value
        // leaves the label empty.
        switch (data.nClubType) {
            case 0:     str = "Driver";             break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:     str = "Wood" + (data.nClubType + 2).ToString(); break;
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:    str = "Util" + (data.nClubType - 3).ToString(); break;
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:    str = "Iron" + (data.nClubType - 8).ToString(); break;
            case 18:    str = "PW";                     break;
            case 19:    str = "GW";                     break;
            case 20:    str = "SW";                     break;
            case 21:    str = "LW";                     break;
        }
        textClubType.text = str;
        textClubSpeed.text = UtilUnit.GetSpeed(data.fClubSpeed).ToString("0.0");
        textBallSpeed.text = UtilUnit.GetSpeed(data.fBallSpeed).ToString("0.0");
        // "0.0" rounds to one decimal place, so 1.456 shows as "1.5"; spin and the distances below
        // use "0" for whole numbers.
        textSmashFactor.text = data.fSmashFactor.ToString("0.0");
        textLaunchAngle.text = data.fLaunchAngle.ToString("0.0")+ "°";
        textLaunchDirection.text = data.fLaunchDirection.ToString("0.0")+ "°";

        textTotalSpin.text = data.fTotalSpin.ToString("0");
        textTotalDistance.text = UtilUnit.GetRangeUI(data.fTotalDistance).ToString("0");
        textApex.text = UtilUnit.GetFeetHeight(data.fDeviceApex).ToString("0");
        textCarry.text = UtilUnit.GetRangeUI(data.fDeviceCarry).ToString("0");

        // Only shot type 1 is labelled "Driving Range"; every other value shows "Target Practice".
        if (data.nShotype == 1) {
            textShotType.text = "Driving Range";
        } else {
            textShotType.text = "Target Practice";
        }

    }
}
