/// <summary>
/// On enable, places one marker per player at that player's ball projected into 2D UI space. Each
/// marker is labelled with the alias, the remaining distance and the ball colour, and surplus
/// markers are hidden.
/// </summary>
public class UI_NearPin_BallPos : IGUI
{
	[System.Serializable]
	private class Ball
	{
		public UnityEngine.GameObject body;

		public UISprite ballImage;

		public UILabel nameLabel;

		public UILabel distanceLabel;
	}

	[UnityEngine.SerializeField]
	private System.Collections.Generic.List<Ball> ballItem;

    private void OnEnable()
    {
        int idx;
        // Positions are computed only in OnEnable, so the markers stay where they were put while
        // the panel remains shown.
        for (int i = 0, nMax = ballItem.Count; i < nMax; ++i)
        {
            if(i < RoundInfo.Instance.TheNumberOfPlayer)
            {
                // ballItem is 0-based while player indices start at 1, so slot i shows player i +
                // 1.
                idx = i + 1;
                ballItem[i].body.SetActive(true);
                ballItem[i].body.transform.localPosition = Util.GetPositionTo2DUI(PlayerInfo.Instance.GetBallPosition(idx));
                ballItem[i].nameLabel.text = PlayerInfo.Instance.GetAlias(idx);
                ballItem[i].distanceLabel.text = EnvironInfo.Instance.GetConvertedDistanceStr(PlayerInfo.Instance.GetRemainDistance(idx));
                ballItem[i].ballImage.color = Define.GetPlayerBallColor(idx);
            }
            else
            {
                ballItem[i].body.SetActive(false);
            }
        }
    }

}
