/*
 * Shows the current club and the current player's tee height in the long-drive bottom bar. Both
 * are refreshed each time the bar is enabled. The club part overrides UI_Bottom's UpdateClubUI and
 * reads the club from HWSensor. The tee buttons call AutoTee and then read the height again from
 * PlayerInfo, so the label follows each step.
 */
using UnityEngine;
using UnityEngine.UI;




/// <summary>
/// Long-drive bottom bar, with only club and tee height.
/// </summary>
public class UI_LongDrive_Bottom : UI_Bottom
{
    [SerializeField] private UILabel clubLabel;
    [SerializeField] private UILabel teeHeightLabel;
    [SerializeField] private UISprite clubImage;
    [SerializeField] private GameObject teeIcon;

    private void OnEnable()
    {
        UpdateClubUI();
        UpdateTeeHeightInfo();
    }

    public override void UpdateClubUI()
    {
        var club = HWSensor.Instance.nowClubType;
        // Relies on enum order: every value from DRIVER through W_19 counts as a wood, and
        // everything else shows the iron image.
        if (club >= Define.ClubTypeZentetix.Driver && club <= Define.ClubTypeZentetix.W_19)
        {
            clubImage.spriteName = "dolls_bottom_club_driver";
            clubLabel.text = TextLoader.Get(20027);
        }
        else
        {
            clubImage.spriteName = "dolls_bottom_club_iron";
            clubLabel.text = TextLoader.Get(20028);
        }

        // The tee icon appears only for the driver, not for the other clubs that share the wood
        // image.
        teeIcon.SetActive(club == Define.ClubTypeZentetix.Driver);
    }


    #region teeTouchButton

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

    private void UpdateTeeHeightInfo()
    {
        var idx = PlayerInfo.Instance.GetTeeHeight(RoundInfo.Instance.NowPlayer);

        if (Define.teeHeightTextDic.ContainsKey(idx))
        {
            teeHeightLabel.text = TextLoader.Get(Define.teeHeightTextDic[idx]);
        }
        else
        {
            // A height with no localized text falls back to the number followed by "mm".
            teeHeightLabel.text = idx + "mm";
        }
    }

    #endregion
}
