/*
 * Drives the bottom bar of a normal round: club icon and name, the ground type under the ball, a
 * topography value and the tee height. Each refresh reads live state from singletons (HWSensor for
 * the club, Ball for the lie, PlayerInfo and RoundInfo for the tee) instead of keeping its own
 * copy, so UpdateUI can redraw everything at any time. The tee up and down buttons change the tee
 * through AutoTee and then redraw only the tee label.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class UI_Basic_Bottom : UI_Bottom
{
    [SerializeField]
    private UISprite fieldStateIcon;

    [SerializeField]
    private UISprite clubIcon;

    [SerializeField]
    private GameObject muliganRoot;

    [SerializeField]
    private GameObject teeIcon;

    [SerializeField]
    private BoxCollider clubBtnCol;

    [SerializeField]
    private UILabel fieldStateLabel;

    [SerializeField]
    private UILabel topoGraphyLabel;

    [SerializeField]
    private UILabel teeHeightLabel;

    [SerializeField]
    private UILabel menuLabel;

    [SerializeField]
    private UILabel clubLabel;


    /// <summary>
    /// Maps ground types to HUD sprites. UpdateFieldUI folds several ground types into NONE before
    /// the lookup, so only these eight keys are ever used.
    /// </summary>
    private Dictionary<Define.GroundAttributes, string> fieldStateInfo = new Dictionary<Define.GroundAttributes, string>()
    {
        {Define.GroundAttributes.teeground, "hud_bottom_field_tba" },
        {Define.GroundAttributes.heavyrough, "hud_bottom_field_rgh" },
        {Define.GroundAttributes.fairway, "hud_bottom_field_fwy" },
        {Define.GroundAttributes.bunker, "hud_bottom_field_bnk" },
        {Define.GroundAttributes.green, "hud_bottom_field_grn" },
        {Define.GroundAttributes.apron, "hud_bottom_field_frg" },
        {Define.GroundAttributes.concrete, "hud_bottom_field_con" },
        {Define.GroundAttributes.NONE, "hud_bottom_field_hrg" },
    };

    /// <summary>
    /// Clubs share one sprite per family: woods and utilities, irons, wedges, putter. A club with
    /// no entry here leaves the icon and label as they were.
    /// </summary>
    private readonly Dictionary<Define.ClubTypeZentetix, string> clubInfo = new Dictionary<Define.ClubTypeZentetix, string>()
    {
        {Define.ClubTypeZentetix.Driver, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.Wood2, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.Wood3, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.Wood4, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.Wood5, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.Wood7, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.Wood9, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.CLUB_UT_L, "hud_bottom_wood_icon" },
            {Define.ClubTypeZentetix.CLUB_UT_L2, "hud_bottom_wood_icon" },

            {Define.ClubTypeZentetix.CLUB_IRON_2, "hud_bottom_iron_icon" },
            {Define.ClubTypeZentetix.Iron3, "hud_bottom_iron_icon" },
            {Define.ClubTypeZentetix.Iron4, "hud_bottom_iron_icon" },
            {Define.ClubTypeZentetix.Iron5, "hud_bottom_iron_icon" },
            {Define.ClubTypeZentetix.Iron6, "hud_bottom_iron_icon" },
            {Define.ClubTypeZentetix.Iron7, "hud_bottom_iron_icon" },
            {Define.ClubTypeZentetix.Iron9, "hud_bottom_iron_icon" },

            {Define.ClubTypeZentetix.SW, "hud_bottom_wedge_icon" },
            {Define.ClubTypeZentetix.GW, "hud_bottom_wedge_icon" },
            {Define.ClubTypeZentetix.CLUB_WEDGE_56b, "hud_bottom_wedge_icon" },
            {Define.ClubTypeZentetix.LW, "hud_bottom_wedge_icon" },

            {Define.ClubTypeZentetix.Putter, "hud_bottom_putter_icon" }
    };

    /// <summary>
    /// With its collider disabled, the club button gets no clicks in the two speed-putt modes;
    /// every other mode turns it back on.
    /// </summary>
    private void Start()
    {
        if (RoundInfo.Instance.GameMode == Define.GameMode.GameSpeedPutt
            || RoundInfo.Instance.GameMode == Define.GameMode.GameSpeedPuttVs)
        {
            clubBtnCol.enabled = false;
        }
        else
        {
            clubBtnCol.enabled = true;
        }
    }

    void OnEnable()
    {
        menuLabel.text = TextLoader.Get(20063);
        // The mulligan group is hidden every time the bar is enabled.
        muliganRoot.SetActive(false);

    }

    /// <summary>
    /// Redraws every part of the bar from current game state; each step reads its own source, so no
    /// step depends on another.
    /// </summary>
    public void UpdateUI()
    {
        UpdateMulligan();
        UpdateClubUI();
        UpdateFieldUI();
        UpdateTopographyUI();
        UpdateTeeHeightInfo();
    }
    
    void UpdateTopographyUI()
    {
        var text = HWSensor.Instance.GetDecrementPer();
        topoGraphyLabel.text = text;
    }

    void UpdateMulligan()
    {
    }

    public override void UpdateClubUI()
    {
        var nowClub = HWSensor.Instance.nowClubType;

        if (clubInfo.ContainsKey(nowClub))
        {
            clubIcon.spriteName = clubInfo[nowClub];
            clubLabel.text = GetClubText(nowClub);
        }
        // The tee icon is refreshed even when the club has no entry in clubInfo.
        ActiveTeeIcon();
    }

    void UpdateFieldUI()
    {
        Define.GroundAttributes key = Ball.Instance.GetFieldType(Ball.Instance.Position);
        // Ground types with no HUD sprite of their own, such as the lettered roughs, DIRECT and
        // waterhazard, are shown as NONE, and the label text below is also taken for NONE.
        if (key == Define.GroundAttributes.DIRECT
            || key == Define.GroundAttributes.ROUGH_A
            || key == Define.GroundAttributes.ROUGH_B
            || key == Define.GroundAttributes.ROUGH_C
            || key == Define.GroundAttributes.ROUGH_D
            || key == Define.GroundAttributes.waterhazard)
        {
            key = Define.GroundAttributes.NONE;
        }

        string resource = "";

        if (fieldStateInfo.ContainsKey(key))
        {
            resource = fieldStateInfo[key];
        }
        else
        {
            // Any other unmapped type is logged and drawn with the NONE sprite, but the label
            // still uses that type's own text.
            Debug.LogError("something is wrong : " + key);
            resource = fieldStateInfo[Define.GroundAttributes.NONE];
        }

        fieldStateLabel.text = TextLoader.GetAttributeText(key);
        fieldStateIcon.spriteName = resource;
        // Resizes the widget to the native pixel size of the sprite just set.
        fieldStateIcon.MakePixelPerfect();
    }



    /// <summary>
    /// Changes the tee through AutoTee, then redraws only the tee height label.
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
        // Heights listed in Define.teeHeightTextDic show localized text; any other height is shown
        // raw, e.g. 45 becomes "45mm".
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

    void ActiveTeeIcon()
    {
        // The tee icon is shown only while the current club is the Driver.
        teeIcon.SetActive(HWSensor.Instance.nowClubType == Define.ClubTypeZentetix.Driver);
    }
}
