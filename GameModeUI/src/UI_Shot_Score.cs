/*
 * Writes the same score text to the main label and its shadow label, so the two stay matched.
 */
using UnityEngine;

public class UI_Shot_Score : IGUI
{
    [SerializeField] private UILabel scoreLabel;
    [SerializeField] private UILabel shadowLabel;

    public void UpdateUI(string score)
    {
        scoreLabel.text = score;
        shadowLabel.text = score;
    }
}
