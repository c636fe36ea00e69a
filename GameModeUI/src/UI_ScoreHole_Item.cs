/*
 * Shows one hole cell on a scorecard: the score text, plus a coloured mark chosen from the score
 * relative to par.
 */
using UnityEngine;
using UnityEngine.UI;




public class UI_ScoreHole_Item : MonoBehaviour
{
    [SerializeField] private UILabel scoreLabel;
    [SerializeField] private UISprite scoreIcon;

    public void SetScore(string score)
    {
        scoreLabel.text = score;
    }

    /// <summary>
    /// Below -1 gets the eagle mark, -1 the buddy mark, 0 no mark, 1 the bogey mark and above 1 the
    /// double-bogey mark, each tinted with its own colour at alpha 0xcc; -3, for example, takes the
    /// eagle branch.
    /// </summary>
    public void SetScoreIcon(int score)
    {
        var active = true;
        var color = Color.white;
        if (score < -1)
        {
            scoreIcon.spriteName = "mark_eagle";
            color = Define.GetColor(0xff, 0x92, 0x95, 0xcc);
        }
        else if (score > 1)
        {
            scoreIcon.spriteName = "mark_d-bogey";
            color = Define.GetColor(0x6a, 0xc6, 0xe4, 0xcc);
        }
        else
        {
            switch (score)
            {
                case -1:
                    scoreIcon.spriteName = "mark_buddy";
                    color = Define.GetColor(0xfc, 0xaf, 0xb0, 0xcc);
                    break;
                case 0:
                    active = false;
                    break;
                case 1:
                    scoreIcon.spriteName = "mark_bogey";
                    color = Define.GetColor(0x9b, 0xdd, 0xf3, 0xcc);
                    break;
            }
        }

        scoreIcon.color = color;
        scoreIcon.MakePixelPerfect();
        scoreIcon.gameObject.SetActive(active);
    }
}
