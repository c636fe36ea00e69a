/*
 * Shows the result image whose configured score type matches and hides every other one; entries
 * with the same type all show.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class UI_Result_Score : IGUI
{
    [SerializeField] private List<Score> scoreImage;

    public void SetScore(Define.ScoreType type)
    {
        var length = scoreImage.Count;
        for (var i = 0; i < length; i++)
        {
            var active = scoreImage[i].type == type;
            scoreImage[i].body.SetActive(active);
        }
    }

    [System.Serializable]
    public class Score
    {
        public Define.ScoreType type;
        public GameObject body;
    }
}
