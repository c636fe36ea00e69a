/*
 * Bottom bar for the driving range, showing the current club family's icon and name plus the tee
 * height. Enabling the bar redraws the club and webcam parts; the tee buttons change the tee
 * through AutoTee and redraw the height label.
 */
using UnityEngine;

public class UI_DrivingRange_Bottom : UI_Bottom
{
    [SerializeField]
    private UISprite clubImage;

    [SerializeField]
    private UILabel clubLabel;

    [SerializeField]
    private GameObject notUsingWebcamIcon;

    [SerializeField]
    private GameObject teeIcon;

    [SerializeField]
    private UILabel teeHeightLabel;

    private void OnEnable()
    {
        UpdateClubUI();
        UpdateWebcamUI();
    }

    /// <summary>
    /// Reads the club from HWSensor and picks one sprite and one text per club family; unlike the
    /// basic bottom bar, the label shows one text per family, not per club.
    /// </summary>
    public override void UpdateClubUI()
    {
        var nowClub = HWSensor.Instance.nowClubType;

        switch (nowClub)
        {
            // Driver, all woods and both CLUB_UT types share the driver sprite and label.
            case Define.ClubTypeZentetix.Driver:
            case Define.ClubTypeZentetix.Wood2:
            case Define.ClubTypeZentetix.Wood3:
            case Define.ClubTypeZentetix.Wood4:
            case Define.ClubTypeZentetix.Wood5:
            case Define.ClubTypeZentetix.Wood7:
            case Define.ClubTypeZentetix.Wood9:
            case Define.ClubTypeZentetix.CLUB_UT_L:
            case Define.ClubTypeZentetix.CLUB_UT_L2:
                clubImage.spriteName = "dolls_bottom_club_driver";
                clubLabel.text = TextLoader.Get(20027);
                break;
            case Define.ClubTypeZentetix.CLUB_IRON_2:
            case Define.ClubTypeZentetix.Iron3:
            case Define.ClubTypeZentetix.Iron4:
            case Define.ClubTypeZentetix.Iron5:
            case Define.ClubTypeZentetix.Iron6:
            case Define.ClubTypeZentetix.Iron7:
            case Define.ClubTypeZentetix.Iron9:
                clubImage.spriteName = "dolls_bottom_club_iron";
                clubLabel.text = TextLoader.Get(20028);
                break;
            case Define.ClubTypeZentetix.SW:
            case Define.ClubTypeZentetix.GW:
            case Define.ClubTypeZentetix.CLUB_WEDGE_56b:
            case Define.ClubTypeZentetix.LW:
                clubImage.spriteName = "dolls_bottom_club_wedge";
                clubLabel.text = TextLoader.Get(20064);
                break;
            case Define.ClubTypeZentetix.Putter:
                clubImage.spriteName = "dolls_bottom_club_putt";
                clubLabel.text = TextLoader.Get(20065);
                break;
            // An unlisted club is logged and leaves the sprite and label unchanged.
            default:
                Debug.LogError("Error...  UpdateClubUI() ..." + nowClub);
                break;
        }
    }
    
    public void UpdateWebcamUI()
    {
    }

    public void ClickWebCamBtn()
    {
    }

    /// <summary>
    /// Raises the tee through AutoTee and refreshes the label right away.
    /// </summary>
    public void OnClickTeeUp()
    {
        AutoTee.TeeUp();
        UpdateTeeHeightInfo();
    }

    public void OnClickTeeDown()
    {
        AutoTee.TeeDown();
        UpdateTeeHeightInfo();
    }

    void UpdateTeeHeightInfo()
    {
        // Known heights use localized text from Define.teeHeightTextDic; others fall back to the
        // number with "mm", e.g. 30 gives "30mm".
        var height = PlayerInfo.Instance.GetTeeHeight(RoundInfo.Instance.NowPlayer);

        if (Define.teeHeightTextDic.ContainsKey(height))
        {
            teeHeightLabel.text = TextLoader.Get(Define.teeHeightTextDic[height]);
        }
        else
        {
            teeHeightLabel.text = height + "mm";
        }
    }
}
