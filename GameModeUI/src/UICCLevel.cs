/*
 * Shows a course difficulty level as a row of stars plus a number, with each star standing for two
 * levels.
 */
using System.Collections.Generic;
using UnityEngine;
using static Define;

public class UICCLevel : MonoBehaviour
{
    [SerializeField]
    List<UISprite> starList = null;
    [SerializeField]
    UILabel startLabel = null;

    const int minLevel = 0;
    const int maxLevel = 10;

    const string emptyStar = "menu_cc_item_star_empty";
    const string halfStar = "menu_cc_item_star_half";
    const string fullStar = "menu_cc_item_star_full";

    public void SetLevel(int level)
    {
        UpdateStar(level);
        UpdateLabel(level);
    }

    void UpdateStar(int level)
    {
        if (starList == null)
        {
            return;
        }

        int count = starList.Count;
        //이 방식으로 하면 maxLevel에서 개수가 짝수여야 한다.
        level = Mathf.Clamp(level, minLevel, maxLevel);

        //동작을 보면 홀수는 star를 하나 채우고 star 하나를 draw 한다.
        int fullCount = level / 2;
        int drawCount = level % 2;

        // Example with five stars and level 7: fullCount is 3 and drawCount is 1, so stars 0 to 2
        // are full, star 3 is half and star 4 is empty. At level 10 all five stars are full, and
        // the i == fullCount branch is never reached.
        for (int i = 0; i < count; i++)
        {
            if (i < fullCount)
            {
                starList[i].spriteName = fullStar;
            }
            else if (i == fullCount)
            {
                if (drawCount == 0)
                {
                    starList[i].spriteName = emptyStar;
                }
                else
                {
                    starList[i].spriteName = halfStar;
                }
            }
            else
            {
                starList[i].spriteName = emptyStar;
            }
        }
    }

    void UpdateLabel(int level)
    {
        if (startLabel != null)
        {
            // The label uses the unclamped level, so a level of 12 shows 12 while the stars show
            // 10.
            startLabel.text = level.ToString();
        }
    }
}
