/*
 * Fills the start-of-shot panel for the player whose turn it is: the alias, the remaining distance
 * converted for display, the lie under the ball, the ordinal of the coming shot, and that player's
 * color on each listed widget. The distance title is set once in Awake. Everything else is written
 * only when UpdateUI is called.
 */
#region

using System.Collections.Generic;
using BRAVATIA;
using UnityEngine;

#endregion

public class UI_Start_GameInfo : IGUI
{
    [SerializeField] private List<UIWidget> playerColorWidget;
    [SerializeField] private UILabel remainDistanceTitle;
    [SerializeField] private UILabel remainDistanceLabel;
    [SerializeField] private UILabel topoGraphyLabel;
    [SerializeField] private UILabel nicknameLable;
    [SerializeField] private UILabel shotCountLabel;

    private void Awake()
    {
        remainDistanceTitle.text = TextLoader.Get(20002);
    }

    public void UpdateUI()
    {
        // Plus one so the shot about to be played is shown, not the shots already taken.
        var shotIdx = PlayerInfo.Instance.GetTheNumberOfShot(RoundInfo.Instance.NowPlayer) + 1;
        // The lie is read at the ball's current position, and its name goes into topoGraphyLabel.
        var attributeName = Define.GetAttributeName(Ball.Instance.GetFieldType(Ball.Instance.Position));


        nicknameLable.text = PlayerInfo.Instance.GetAlias(RoundInfo.Instance.NowPlayer);
        var remDistance = PlayerInfo.Instance.GetRemainDistance(RoundInfo.Instance.NowPlayer);
        remainDistanceLabel.text =
            EnvironInfo.Instance.GetConvertedDistanceStr(remDistance);
        topoGraphyLabel.text = attributeName;
        shotCountLabel.text = Util.GetOrdinal(shotIdx);

        // An empty widget list leaves the color step with nothing to do.
        var length = playerColorWidget.Count;
        for (var i = 0; i < length; i++)
        {
            // Every tinted widget takes the current player's color.
            playerColorWidget[i].color = Define.GetPlayerUIColor(RoundInfo.Instance.NowPlayer);
        }
    }
}
