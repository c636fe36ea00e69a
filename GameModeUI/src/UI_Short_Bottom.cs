/*
 * Bottom HUD that shows the ground under the ball, the current club and a topography value.
 * UpdateUI refreshes these parts in turn. The club and field parts map a club type or a ground
 * type to a sprite through the two dictionaries. The club comes from HWSensor, and the ground
 * comes from Ball at its current position.
 */
using System.Collections.Generic;
using UnityEngine;
using static Define;

public class UI_Short_Bottom : UI_Bottom
{
    /// <summary>
    /// Maps each ground type to its field icon sprite. The NONE entry is the fallback for merged
    /// types and for types with no entry.
    /// </summary>
    private Dictionary<GroundAttributes, string> fieldStateInfo = new Dictionary<GroundAttributes, string>() {
        { GroundAttributes.teeground, "hud_bottom_field_tba" },
        { GroundAttributes.heavyrough, "hud_bottom_field_rgh" },
        { GroundAttributes.fairway, "hud_bottom_field_fwy" },
        { GroundAttributes.bunker, "hud_bottom_field_bnk" },
        { GroundAttributes.green, "hud_bottom_field_grn" },
        { GroundAttributes.apron, "hud_bottom_field_frg" },
        { GroundAttributes.Flatby, "hud_bottom_field_con" },
        { GroundAttributes.NONE, "hud_bottom_field_hrg" },
    };

    /// <summary>
    /// Maps each club type to its club icon sprite, and several types share one sprite.
    /// </summary>
    readonly private Dictionary<ClubTypeZentetix, string> clubInfo = new Dictionary<ClubTypeZentetix, string>() {
        {ClubTypeZentetix.D, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D3, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D4, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D5, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D7, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D9, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D11, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D13, "hud_bottom_wood_icon" },
        {ClubTypeZentetix.D15, "hud_bottom_wood_icon" },

        {ClubTypeZentetix.Fe1, "hud_bottom_iron_icon" },
        {ClubTypeZentetix.Fe2, "hud_bottom_iron_icon" },
        {ClubTypeZentetix.Fe3, "hud_bottom_iron_icon" },
        {ClubTypeZentetix.Fe4, "hud_bottom_iron_icon" },
        {ClubTypeZentetix.Fe5, "hud_bottom_iron_icon" },
        {ClubTypeZentetix.Fe6, "hud_bottom_iron_icon" },
        {ClubTypeZentetix.Fe7, "hud_bottom_iron_icon" },

        {ClubTypeZentetix.Driver, "hud_bottom_wedge_icon" },
        {ClubTypeZentetix.W2, "hud_bottom_wedge_icon" },
        {ClubTypeZentetix.Wood3, "hud_bottom_wedge_icon" },
        {ClubTypeZentetix.Wood4, "hud_bottom_wedge_icon" },

        {ClubTypeZentetix.P, "hud_bottom_putter_icon" }
    };

    [SerializeField]
    UISprite fieldStateIcon = null;
    [SerializeField]
    UISprite clubIcon = null;
    [SerializeField]
    GameObject muliganRoot = null;
    [SerializeField]
    BoxCollider clubBtnCol = null;

    [SerializeField]
    UILabel fieldStateLabel = null;
    [SerializeField]
    UILabel topoGraphyLabel = null;
    [SerializeField]
    UILabel menuLabel = null;
    [SerializeField]
    UILabel clubLabel = null;

    public override void UpdateClubUI()
    {
        ClubTypeZentetix type = HWSensor.Instance.nowClubType;
        // A club type with no entry leaves the previous icon and label unchanged.
        if (clubInfo.ContainsKey(type))
        {
            clubIcon.spriteName = clubInfo[type];
            clubLabel.text = GetClubText(type);
        }
    }

    public void UpdateUI()
    {
        UpdateMulligan();
        UpdateClubUI();
        UpdateFieldUI();
        UpdateTopographyUI();
    }

    private void UpdateMulligan()
    {

    }

    private void UpdateFieldUI()
    {
        GroundAttributes attribute = Ball.Instance.GetFieldType(Ball.Instance.Position);
        // These types are merged into NONE before the lookup. For example, LowRough shows the NONE
        // icon and the NONE label text.
        switch (attribute)
        {
            case GroundAttributes.LowRough:
            case GroundAttributes.Grass1:
            case GroundAttributes.Grass2:
            case GroundAttributes.Flatby:
            case GroundAttributes.Grass3:
            case GroundAttributes.common:
                attribute = GroundAttributes.NONE;
                break;
        }

        string iconName = "";
        if (fieldStateInfo.ContainsKey(attribute) == true)
        {
            iconName = fieldStateInfo[attribute];
        }
        else
        {
            // An attribute that is still missing from the map is logged and drawn with the NONE
            // icon. The label below still uses that attribute's own text, not NONE's.
            Debug.LogError("something is wrong : " + attribute);
            iconName = fieldStateInfo[GroundAttributes.NONE];
        }

        fieldStateLabel.text = TextLoader.GetAttributeText(attribute);
        fieldStateIcon.spriteName = iconName;
        // Resizes the sprite to the source size of the sprite that was just set.
        fieldStateIcon.MakePixelPerfect();
    }

    private void UpdateTopographyUI()
    {
        // The sensor's string is shown as it is.
        topoGraphyLabel.text = HWSensor.Instance.GetDecrementPer();
    }
}
