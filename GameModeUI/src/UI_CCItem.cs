/*
 * Course list entry. UpdateUI stores a course and fills its name, hole count, country, course type
 * and star level. The parameterless UpdateUI redraws from the stored course, which must have been
 * set first. Whether UI_CCSetting reports this course as selected decides the background sprite
 * and the type label color.
 */
using UnityEngine;

public class UI_CCItem : MonoBehaviour
{
    /// <summary>
    /// Two fixed RGB label colors, built once and shared by all items.
    /// </summary>
    static readonly Color onItemLabelColor = Define.GetColor(85, 215, 255);
    static readonly Color offItemLabelColor = Define.GetColor(24, 178, 125);

    [SerializeField]
    UILabel ccNameLabel = null;
    [SerializeField]
    UILabel countryLabel = null;
    [SerializeField]
    UILabel holeCountLabel = null;
    [SerializeField]
    UILabel ccTypeLabel = null;
    [SerializeField]
    UILabel ccLevelTitle = null;
    [SerializeField]
    UISprite background = null;
    [SerializeField]
    UISprite ccTypeIcon = null;
    [SerializeField]
    UISprite countryIcon = null;
    [SerializeField]
    UICCLevel ccLevel = null;

    const string onItem = "menu_cc_item_back_on";
    const string offItem = "menu_cc_item_back";

    GameModeUI.CourseData ccData = null;

    public void UpdateUI(GameModeUI.CourseData ccData)
    {
        this.ccData = ccData;
        UpdateUI();
    }
    public void UpdateUI()
    {
        bool bSelected = UI_CCSetting.IsSelectedCCData(ccData);
        ccLevelTitle.text = TextLoader.Get(1110);
        ccNameLabel.text = ccData.text;
        holeCountLabel.text = ccData.GetUIHoleText();
        countryLabel.text = ccData.GetCountryText();
        countryIcon.spriteName = ccData.GetCountryImageName();
        ccTypeIcon.spriteName = ccData.GetCCTypeImageName();
        ccTypeLabel.text = ccData.GetCCTypeName();
        ccLevel.SetLevel(ccData.ccLevel);

        background.spriteName = bSelected ? onItem : offItem;
        ccTypeLabel.color = bSelected ? onItemLabelColor : offItemLabelColor;
        ccTypeLabel.color = bSelected ? onItemLabelColor : offItemLabelColor;
    }

    private void OnClick()
    {
        // A click hands this item's course to the UI_CCSetting instance from GUIManager, then
        // plays the click sound.
        GUIManager.Instance.GetUI<UI_CCSetting>().UpdateCCInfo(ccData);
        Singleton<SoundManager>.Instance.PlayClickUI();
    }
}
