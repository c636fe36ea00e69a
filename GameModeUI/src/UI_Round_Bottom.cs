/*
 * Drives the bottom HUD bar during a round. UpdateUI refreshes the club icon and label, the
 * ground-type icon and label, the slope text from the sensor, and the tee height label. Two lookup
 * tables turn ground attributes and club types into sprite names. The tee buttons move the tee
 * through AutoTee and then refresh only the height label.
 */
using UnityEngine;
using UnityEngine.UI;



using System.Collections.Generic;

public class UI_Round_Bottom : UI_Bottom
{
    /// <summary>
    /// Sprite per ground type. NONE is the fallback used by UpdateFieldUI for hazards and any type
    /// missing from this table.
    /// </summary>
    private Dictionary<Define.GroundAttributes, string> fieldStateInfo = new Dictionary<Define.GroundAttributes, string>()
    {
        {Define.GroundAttributes.teeground, "hud_bottom_field_tba"},
        {Define.GroundAttributes.heavyrough, "hud_bottom_field_rgh"},
        {Define.GroundAttributes.fairway, "hud_bottom_field_fwy"},
        {Define.GroundAttributes.bunker, "hud_bottom_field_bnk"},
        {Define.GroundAttributes.green, "hud_bottom_field_grn"},
        {Define.GroundAttributes.lightrough, "hud_bottom_field_frg"},
        {Define.GroundAttributes.concrete, "hud_bottom_field_con"},
        {Define.GroundAttributes.NONE, "hud_bottom_field_hrg"},
    };

    /// <summary>
    /// Woods and hybrids share one icon, irons another, the four wedges a third, and the putter its
    /// own; any club not listed keeps whatever icon was shown before.
    /// </summary>
    private readonly Dictionary<Define.ClubTypeZentetix, string> clubInfo = new Dictionary<Define.ClubTypeZentetix, string>()
    {
        //driver
        {Define.ClubTypeZentetix.Driver, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.Wood3, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.Wood4, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.Wood5, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.Wood7, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.Wood9, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.W_15, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.W_17, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.W_19, "hud_bottom_wood_icon"},
        {Define.ClubTypeZentetix.I_2, "hud_bottom_iron_icon"},
        {Define.ClubTypeZentetix.Iron3, "hud_bottom_iron_icon"},
        {Define.ClubTypeZentetix.Iron4, "hud_bottom_iron_icon"},
        {Define.ClubTypeZentetix.Iron5, "hud_bottom_iron_icon"},
        {Define.ClubTypeZentetix.Iron6, "hud_bottom_iron_icon"},
        {Define.ClubTypeZentetix.Iron7, "hud_bottom_iron_icon"},
        {Define.ClubTypeZentetix.Iron8, "hud_bottom_iron_icon"},
        {Define.ClubTypeZentetix.PW, "hud_bottom_wedge_icon"},
        {Define.ClubTypeZentetix.GW, "hud_bottom_wedge_icon"},
        {Define.ClubTypeZentetix.SW, "hud_bottom_wedge_icon"},
        {Define.ClubTypeZentetix.LW, "hud_bottom_wedge_icon"},
        {Define.ClubTypeZentetix.Putter, "hud_bottom_putter_icon"},
    };

    [SerializeField] private UISprite fieldStateIcon;
    [SerializeField] private UISprite clubIcon;
    [SerializeField] private GameObject muliganRoot;
    [SerializeField] private GameObject teeIcon;
    [SerializeField] private BoxCollider clubBtnCol;
    [SerializeField] private UILabel fieldStateLabel;
    [SerializeField] private UILabel topoGraphyLabel;
    [SerializeField] private UILabel teeHeightLabel;
    [SerializeField] private UILabel menuLabel;
    [SerializeField] private UILabel clubLabel;


    private void Start()
    {
        // In PlayGround and Dolls modes the club button's collider is turned off so it cannot be
        // tapped; every other mode turns it on.
        if (RoundInfo.Instance.GameMode == Define.GameMode.PlayGround || RoundInfo.Instance.GameMode == Define.GameMode.Dolls)
        {
            clubBtnCol.enabled = false;

        }
        else
        {
            clubBtnCol.enabled = true;
        }
    }

    private void OnEnable()
    {
        // The menu text is reloaded and the mulligan group hidden each time the bar is enabled.
        menuLabel.text = TextLoader.Get(20063);
        muliganRoot.SetActive(false);

    }

    public void UpdateUI()
    {
        UpdateMulligan();
        UpdateClubUI();
        UpdateFieldUI();
        UpdateTopographyUI();
        UpdateTeeHeightInfo();
    }

    private void UpdateTopographyUI()
    {
        topoGraphyLabel.text = HWSensor.Instance.GetDecrementPer();
    }

    private void UpdateMulligan()
    {
    }

    public override void UpdateClubUI()
    {
        var club = HWSensor.Instance.nowClubType;
        // An unknown club leaves the icon and label unchanged, but the tee icon is still updated.
        if (clubInfo.ContainsKey(club))
        {
            clubIcon.spriteName = clubInfo[club];

            clubLabel.text = GetClubText(club);
        }

        ActiveTeeIcon();
    }

    private void UpdateFieldUI()
    {
        var attr = Ball.Instance.GetFieldType(Ball.Instance.Position);

        // Out-of-bounds, obstacle, tree, water, lake, sand-pot and bunker-tee positions are all
        // shown as NONE, in both the label and the icon.
        switch (attr)
        {
            case Define.GroundAttributes.outofbound:
            case Define.GroundAttributes.OBSTACLE:
            case Define.GroundAttributes.TRAPPED_TREE:
            case Define.GroundAttributes.waterhazard:
            case Define.GroundAttributes.LAKE:
            case Define.GroundAttributes.SAND_POT:
            case Define.GroundAttributes.BUNKER_TEE:
                attr = Define.GroundAttributes.NONE;
                break;
        }

        var spriteName = "";
        // Any other type missing from the table logs an error and borrows NONE's sprite, while the
        // label still uses the original type.
        if (fieldStateInfo.ContainsKey(attr))
        {
            spriteName = fieldStateInfo[attr];
        }
        else
        {
            Debug.LogError("something is wrong : " + attr);
            spriteName = fieldStateInfo[Define.GroundAttributes.NONE];
        }

        fieldStateLabel.text = TextLoader.GetAttributeText(attr);
        fieldStateIcon.spriteName = spriteName;

        // The sprites differ in size, so the widget is resized to the new sprite's native size.
        fieldStateIcon.MakePixelPerfect();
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

        // Heights with an entry in teeHeightTextDic show localized text; any other value is
        // printed raw, so 45 becomes "45mm".
        if (Define.teeHeightTextDic.ContainsKey(idx))
        {
            teeHeightLabel.text = TextLoader.Get(Define.teeHeightTextDic[idx]);
        }
        else
        {
            teeHeightLabel.text = idx + "mm";
        }
    }

    #endregion

    private void ActiveTeeIcon()
    {
        // The tee icon appears only for the Driver, not for the other woods.
        teeIcon.SetActive(HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Driver);
    }
}
