/*
 * Shows a stroke score as a number next to a fixed localized caption.
 */
#region

using UnityEngine;
using BRAVATIA;

#endregion

public class UI_Stroke_Result_Score : IGUI
{
    [SerializeField] private UILabel scoreLabel;

    [SerializeField] private UILabel textLabel;

    public void SetScore(int score)
    {
        scoreLabel.text = score.ToString();

        textLabel.text = TextLoader.Get(20035);
    }
}
