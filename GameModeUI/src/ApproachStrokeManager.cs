/*
 * Runs the approach-shot game mode on top of Stroke. All players start from one random spot near
 * the current hole cup and shoot toward it until the hole ends, then are scored by their rank in
 * stroke count. SetLastBallPosition moves balls out of hazards and stores the remaining distance.
 * CheckHoleEnd reads that stored distance for its concession test, so the position must be saved
 * before the hole-end check to count the current shot. SetScores then ranks every player against
 * the others.
 */
using UnityEngine;
using DG.Tweening;
using static Define;

public class ApproachStrokeManager : Stroke
{
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Every player, indexed from 1, begins in the TeeShot state; CheckHoleEnd returns a player to
    /// TeeShot after each unfinished shot.
    /// </summary>
    protected override void InitPlayersStartShotState()
    {
        for (int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx++)
        {
            PlayerInfo.Instance.SetState(playerIdx, PlayerState.TeeShot);
        }
    }

    /// <summary>
    /// Balls that stop in bunkers, hazards, water, background or out of bounds are not kept where
    /// they lie. They are moved to a drop spot from FindValidDropPos before being stored for the
    /// current player, while any other ground keeps the position as given.
    /// </summary>
    protected override void SetLastBallPosition(Vector3 ballPos)
    {
        GroundAttributes groundAttribute = Ball.Instance.GetFieldType(ballPos);
        switch(groundAttribute)
        {
            case GroundAttributes.bunker:
            case GroundAttributes.Hazard:
            case GroundAttributes.BackGround:
            case GroundAttributes.outofbound:
            case GroundAttributes.WaterHazard_Front:
            case GroundAttributes.WaterHazard_Side:
            case GroundAttributes.waterhazard:
                ballPos = FindValidDropPos(groundAttribute, ballPos);
                break;
            default:
                break;
        }
        PlayerInfo.Instance.SetBallPosition(RoundInfo.Instance.NowPlayer, ballPos);

        // The remaining distance is measured from the possibly relocated position. A holed ball is
        // forced to 0, so the concession test in CheckHoleEnd always passes for it.
        float remainDistance = GetDistanceToNowHolecup(ballPos);
        if(Ball.Instance.IsHoleIn())
            remainDistance = 0.0f;
        PlayerInfo.Instance.SetRemainDistance(RoundInfo.Instance.NowPlayer, remainDistance);
    }

    /// <summary>
    /// The sensor picks a club from the ground under the ball, and that choice is copied to the
    /// current player, so the club follows the lie.
    /// </summary>
    protected override void SetClubData()
    {
        GroundAttributes groundAttribute = Ball.Instance.GetNowGroundAttribute();
        HWSensor.Instance.SearchGolfClubByAttribute(groundAttribute);
        PlayerInfo.Instance.SetClubType(RoundInfo.Instance.NowPlayer, HWSensor.Instance.nowClubType);
    }

    /// <summary>
    /// Ends the hole when the ball is holed, the shot count reaches 5, or the remaining distance is
    /// within the player's concede distance. A conceded ball that is not holed costs one extra
    /// stroke for the putt not played: stopping 0.8 away with a concede of 1.0 after 3 shots
    /// records 4. Any other result sends the player back to TeeShot.
    /// </summary>
    protected override void CheckHoleEnd(ref int shotCount, GroundAttributes attribute)
    {
        bool isConceded = PlayerInfo.Instance.GetRemainDistance(RoundInfo.Instance.NowPlayer) <= PlayerInfo.Instance.GetConcede(RoundInfo.Instance.NowPlayer);
        if(Ball.Instance.IsHoleIn() || shotCount >= 5 || isConceded)
        {
            if(isConceded && !Ball.Instance.IsHoleIn())
                shotCount ++;
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.HoleEnd);
        }
        else
        {
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.TeeShot);
        }
    }

    /// <summary>
    /// Showing only does something at hole end, when the result panel gets the player's stored shot
    /// count. Hiding closes the panel whatever the state.
    /// </summary>
    protected override void ShowShotResultUI(bool bShow, GroundAttributes attribute)
    {
        if(bShow)
        {
            PlayerState state = PlayerInfo.Instance.GetState(RoundInfo.Instance.NowPlayer);
            int shotCount = PlayerInfo.Instance.GetTheNumberOfShot(RoundInfo.Instance.NowPlayer);

            if(state == PlayerState.HoleEnd)
            {
                GUIManager.Instance.GetUI<UI_Stroke_Result_Score>().SetScore(shotCount);
                GUIManager.Instance.ShowUI<UI_Stroke_Result_Score>();
            }
        }
        else
        {
            GUIManager.Instance.HideUI<UI_Stroke_Result_Score>();
        }
    }

    /// <summary>
    /// Each player's breakNumber counts the other players with strictly fewer shots, so ties share
    /// a rank and the best get index 0. With shots 3, 4, 3 the ranks are 0, 2, 0.
    /// PuttingStrokeScore must have an entry for every index up to the player count minus one.
    /// </summary>
    protected override void SetScores()
    {
        int numberOfPlayer = RoundInfo.Instance.TheNumberOfPlayer;
        int holeNumber = RoundInfo.Instance.CurrentHole;
        for(int playerIdx = 1; playerIdx <= numberOfPlayer; playerIdx ++)
        {
            int breakNumber = 0;
            float thisPlayerShot = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx);
            for(int otherPlayerIdx = 1; otherPlayerIdx <= numberOfPlayer; otherPlayerIdx ++)
            {
                if(playerIdx == otherPlayerIdx)
                    continue;
                float otherPlayerShot = PlayerInfo.Instance.GetTheNumberOfShot(otherPlayerIdx);
                if(thisPlayerShot > otherPlayerShot)
                    breakNumber ++;
            }
            PlayerInfo.Instance.SetScore(playerIdx, holeNumber, PuttingStrokeScore[breakNumber]);
        }
    }

    protected override void InitPlayersStartShotPosition()
    {
        // One random approach spot near the cup is picked and shared by all players, so everyone
        // starts from the same place and the same distance.
        Vector3 holecupPos = GetNowHolecupPos();
        Vector3 teePos = GetRandomPositonForApproach(holecupPos);
        for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
            PlayerInfo.Instance.SetBallPosition(playerIdx, teePos);
            PlayerInfo.Instance.SetStartShotPosition(playerIdx, teePos);
            PlayerInfo.Instance.SetRemainDistance(playerIdx, GetDistanceToNowHolecup(teePos));
        }
    }

    protected override void PlayReadyToShotSound()
    {
        // The distance is converted to the user's unit and rounded to a whole number before being
        // spoken, with the unit flag passed alongside.
        float distance = GetDistanceToNowHolecup(Ball.Instance.Position);
        distance = EnvironInfo.Instance.GetConvertedDistance(distance);
        SoundManager.Instance.PlayDistanceSound(RoundInfo.Instance.NowPlayer, Mathf.RoundToInt(distance), EnvironInfo.Instance.IsMeterUnit());
    }

    /// <summary>
    /// Empty body, as are ShowNicePlayEffect and CheckOvershot below: this mode plays no stop
    /// sound, shows no effect and applies no overshot rule.
    /// </summary>
    protected override void PlayBallStopSound(GroundAttributes objectName)
    {
    }

    protected override void ShowNicePlayEffect()
    {
    }


    protected override void CheckOvershot(GroundAttributes attribute, ref int shotCount)
    {

    }
}
