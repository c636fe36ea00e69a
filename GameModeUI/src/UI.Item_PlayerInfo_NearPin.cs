/// <summary>
/// Fills one player's row in the near-pin player list. The row shows either a selected or an
/// unselected variant, depending on whether its player is the current one. Both variants get the
/// same three values: the nickname, the distance recorded on the current hole, and the player's
/// best distance across holes. When the player has no best distance yet, a dash is shown instead.
/// </summary>
public class Item_PlayerInfo_NearPin : Item_PlayerInfo
{
    [UnityEngine.Header("Selected")]
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject selectedObj;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject selectedBestPlayer;

    [UnityEngine.SerializeField]
    private UILabel selectedPlayerName;

    [UnityEngine.SerializeField]
    private UILabel selectedDistanceHole;

    [UnityEngine.SerializeField]
    private UILabel selectedScoreLabel;

    [UnityEngine.SerializeField]
    private UITexture userPicture;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject basePicture;

    [UnityEngine.Header("Unselected")]
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject unselectedObj;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject unselectedBestPlayer;

    [UnityEngine.SerializeField]
    private UILabel unselectedPlayerName;

    [UnityEngine.SerializeField]
    private UILabel unselectedDistanceHole;

    [UnityEngine.SerializeField]
    private UILabel unselectedScoreLabel;
    public override void UpdateUI(int playerIdx)
    {
        // playerIdx uses the same numbering as NowPlayer; PlayerInfoUI passes i + 1 here.
        bool bSelected = RoundInfo.Instance.NowPlayer == playerIdx;
        // Requires ScoreData.Instance to be a NearPinScore, because the as-cast yields null for
        // any other type.
        NearPinScore score = ScoreData.Instance as NearPinScore;
        int idx = RoundInfo.Instance.GetCurrentHoleIdx();
        string nickname = PlayerInfo.Instance.GetAlias(playerIdx);
        int resultHole = 0;
        float resultDistance = 0.0f;
        string scoreTxt = "";
        // The two ref values are filled only when a best distance exists. Only the distance is
        // displayed; the hole index is not used.
        if(score.TryGetBestDistanceAndHoleIdx(playerIdx, ref resultHole, ref resultDistance) == true)
        {
            scoreTxt = EnvironInfo.Instance.GetConvertedDistanceStr(resultDistance);
        }
        else
        {
            scoreTxt = "-";
        }

        // This is the current hole's distance, which is separate from the best distance held in
        // scoreTxt.
        string recentHoleInDistance = EnvironInfo.Instance.GetConvertedDistanceStr(score.GetDistance(playerIdx, idx));
        if (bSelected)
        {
            selectedObj.SetActive(true);
            unselectedObj.SetActive(false);


            selectedPlayerName.text = nickname;
            selectedDistanceHole.text = recentHoleInDistance;
            selectedScoreLabel.text = scoreTxt;
            // The best-player marker is hidden in both variants, so this row never shows it.
            selectedBestPlayer.SetActive(false);
        }
        else
        {
            selectedObj.SetActive(false);
            unselectedObj.SetActive(true);

            unselectedPlayerName.text = nickname;
            unselectedDistanceHole.text = recentHoleInDistance;
            unselectedScoreLabel.text = scoreTxt;
            unselectedBestPlayer.SetActive(false);
        }
    }
}
