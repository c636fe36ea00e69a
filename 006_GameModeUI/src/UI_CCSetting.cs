using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Course selection screen: its course items show which course is selected, and a click on an item
/// selects that course. It slides in and out like the other select screens.
/// </summary>
public class UI_CCSetting : IGUI
{
    [SerializeField]
    private List<UI_CCItem> itemList = new List<UI_CCItem>();
    [SerializeField]
    private MoveAnimation moveAnim;
    [SerializeField]
    private ChangeColorUISpriteAnimation changeColorAnim;

    private static GameModeUI.CourseData selectedCCData;

    public override void Init()
    {
        base.Init();

        showUIAnim = new List<IAnimation>
        {
            moveAnim,
            changeColorAnim
        };

        hideUIAnim = new List<IAnimation>
        {
            moveAnim
        };
    }

    public static bool IsSelectedCCData(GameModeUI.CourseData ccData)
    {
        return ccData != null && ccData == selectedCCData;
    }

    public void UpdateCCInfo(GameModeUI.CourseData ccData)
    {
        selectedCCData = ccData;
        for (int i = 0; i < itemList.Count; ++i)
        {
            itemList[i].UpdateUI();
        }
    }

    public void SetUIMoveAnimDirection(Vector3 first, Vector3 last)
    {
        moveAnim.SetPosition(first, last);
    }
}
