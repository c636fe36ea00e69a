/*
 * Fills the long-drive start panel for the current player: the alias, every colour widget tinted
 * with that player's colour, and one distance label per allowed shot.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class UI_LongDrive_Start : StartUI
{
    [SerializeField] private UILabel nicknameLable;
    [SerializeField] private List<UILabel> distanceLabel;
    [SerializeField] private List<UIWidget> playerColorWidget;

    public override void UpdateUI()
    {
        var gameScore = ScoreData.Instance as LongDriveScore;
        var playerIdx = RoundInfo.Instance.NowPlayer;


        // Player
        nicknameLable.text = PlayerInfo.Instance.GetAlias(playerIdx);

        // Player Color
        var length = playerColorWidget.Count;
        // Every widget in the list gets the same colour, taken from the current player.
        for (var i = 0; i < length; i++)
        {
            playerColorWidget[i].color = Define.GetPlayerUIColor(RoundInfo.Instance.NowPlayer);
        }

        // Distance
        for (var i = 0; i < Define.maxLongDriveShotCount; i++)
        {
            var currentShot = i + 1;
            // Label i holds shot i+1, and only shots already taken get a value. With 2 shots done,
            // labels 0 and 1 show shots 1 and 2 and the rest show "-", so distanceLabel needs at
            // least maxLongDriveShotCount entries.
            if (i < PlayerInfo.Instance.GetTheNumberOfShot(RoundInfo.Instance.NowPlayer))
            {
                var distance = gameScore.GetDistance(playerIdx, currentShot);
                // A stored distance of -1 is shown as "OB" rather than converted.
                if (distance == -1.0f)
                {
                    distanceLabel[i].text = "OB";
                }
                else
                {
                    distanceLabel[i].text = EnvironInfo.Instance.GetConvertedDistanceStr(distance);
                }
            }
            else
            {
                distanceLabel[i].text = "-";
            }
        }
    }
}
