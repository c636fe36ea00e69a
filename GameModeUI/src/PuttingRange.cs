using UnityEngine;
using BRAVATIA.Event;

/// <summary>
/// Putting practice: every ball is placed, with the putter, on the green's spot of the length chosen
/// on the putting screen (GreenPuttingDummyRoot's meter or yard spot, by the unit chosen) and putted
/// toward that green's cup; the practice never ends a hole.
/// </summary>
public class PuttingRange : Stroke
{
    public static PuttingRange i;

    protected override void Awake()
    {
        base.Awake();

        EventManager.Register(EventEnum.CreateBall, Event_CreateBall);
        EventManager.Register(EventEnum.ChangePuttingTargetLength, Event_ChangePuttingTargetLength);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        EventManager.Remove(EventEnum.ChangePuttingTargetLength, Event_ChangePuttingTargetLength);
    }

    /// <summary>
    /// Each new ball starts with no callbacks; through them the putts reach the statistics.
    /// </summary>
    private void Event_CreateBall(object[] args)
    {
        Ball.Instance.SetCallbackBeginShot(ShotBegin);
        Ball.Instance.SetCallbackMoveShot(ShotMove);
        Ball.Instance.SetCallbackEndShot(ShotEnd);
        Ball.Instance.SetCallbackBoundShot(ShotBound);
    }

    /// <summary>
    /// A length chosen on the putting screen: the ball is placed again, on that length's spot.
    /// </summary>
    private void Event_ChangePuttingTargetLength(object[] args)
    {
        READYTOSHOT_START();
    }

    public override void ShotBegin(long shotUnixTime, Vector3 posBall)
    {
        base.ShotBegin(shotUnixTime, posBall);

        // The putt is filed under the length it was putted from.
        shotData.targetLenght = UiPuttingSetting.puttingRange;
    }

    protected override void GameInit()
    {
        i = this;
    }

    /// <summary>
    /// The players putt from the start, so no ball is teed up.
    /// </summary>
    protected override void InitPlayersStartShotState()
    {
        for (int playerIdx = 1; playerIdx <= RoundInfo.TheNumberOfPlayer; playerIdx++)
        {
            PlayerInfo.SetState(playerIdx, Define.PlayerState.SecondShot);
        }
    }

    protected override void SetClubData()
    {
        HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Putter);
        PlayerInfo.SetClubType(RoundInfo.NowPlayer, Define.ClubTypeZentetix.Putter);
    }

    /// <summary>
    /// Practice never ends a hole: the player putts again.
    /// </summary>
    protected override void CheckHoleEnd(ref int shotCount, Define.GroundAttributes attribute)
    {
        PlayerInfo.SetState(RoundInfo.NowPlayer, Define.PlayerState.SecondShot);
    }

    /// <summary>
    /// Every ball lies on the chosen length's spot, wherever the last putt stopped.
    /// </summary>
    protected override Vector3 GetShotBallPosition(int playerIdx)
    {
        return GreenPuttingDummyRoot.i.GetBallPosition(UiPuttingSetting.puttingRange - 1);
    }

    protected override Vector3 GetNowHolecupPos()
    {
        return GreenPuttingDummyRoot.i.org_hole_cup.transform.position;
    }
}
