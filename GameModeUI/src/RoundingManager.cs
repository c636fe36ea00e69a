/*
 * Runs stroke-play rounding on top of Stroke. Lower scores rank better, a finished hole scores its
 * shot count, and the nice-shot UI is offered for long shots that end on the green. It registers
 * for the CreateBall event and, each time a ball is created, attaches the ball's shot callbacks to
 * its own shot handlers again; on destroy it detaches both.
 */
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class RoundingManager : Stroke
{
    /// <summary>
    /// Latest instance, set in Awake.
    /// </summary>
    public static RoundingManager i;
    #region Override or new methods
    protected override void Awake()
    {
        i = this;
        base.Awake();

        // Gimmick 처리 삽입
        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        // Removing first keeps a second Awake from registering the handler twice.
        EventManager.Register(EventEnum.CreateBall, Event_CreateBall, false);
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventManager.Remove(EventEnum.CreateBall, Event_CreateBall);
        RemoveCallback();
    }

    #region Gimmick EventCallback
    // Event를 받아서 처리되는 callback들
    void Event_CreateBall(params object[] args)
    {
        // Clears all four ball callbacks, then sets them again to this manager's handlers.
        RemoveCallback();
        RegisterCallback();
    }
    #endregion
    #endregion

    #region private, protected methods
    // 기물 설치된 후 공이 새로 그려질 때 마다, callback이 초기화되는 것으로 추정됨. Awake에서 callback 삽입을 하면 null 참조가 뜸.
    private void RegisterCallback()
    {
        // With no ball instance nothing is attached; the next CreateBall event tries again.
        if (Ball.Instance != null)
        {
            Ball.Instance.SetCallbackBeginShot(ShotBegin);
            Ball.Instance.SetCallbackMoveShot(ShotMove);
            Ball.Instance.SetCallbackEndShot(ShotEnd);
            Ball.Instance.SetCallbackBoundShot(ShotBound);
        }
    }

    private void RemoveCallback()
    {
        if (Ball.Instance != null)
        {
            Ball.Instance.SetCallbackBeginShot(null);
            Ball.Instance.SetCallbackMoveShot(null);
            Ball.Instance.SetCallbackEndShot(null);
            Ball.Instance.SetCallbackBoundShot(null);
        }
    }

    /// <summary>
    /// 타구가 시작됐을 때,
    /// 타구 시작 지점을 기준으로 다음에 타구할 지점의 거리를 표시함
    /// </summary>
    public override void ShotBegin(long shotUnixTime, Vector3 posBall)
    {
        base.ShotBegin(shotUnixTime, posBall);

        // Unless secret mode is on, the shot range UI is shown and the carry range UI hidden as
        // the shot begins.
        if (VSE_Setting.i.bSecretMode == false)
        {
            UiShotRange.i.SetActive(true);
            UiShotCarryRange.i.SetActive(false);
        }
    }

    /// <summary>
    /// 타구 비행 중에 호출되며, 캐리샷인 경우 호출된다.
    /// </summary>
    public override void ShotMove(long shotUnixTime, Vector3 posBall)
    {
        base.ShotMove(shotUnixTime, posBall);
    }

    /// <summary>
    /// 타구가 멈췄을 때
    /// </summary>
    public override void ShotEnd(long shotUnixTime, Vector3 posBall)
    {
        base.ShotEnd(shotUnixTime, posBall);
    }

    public override void ShotBound(long shotUnixTime, Vector3 posBound)
    {
        base.ShotBound(shotUnixTime, posBound);
    }

    protected override int IsBetterScore(int score, int controlScore)
    {
        // Lower is better: returns 1 when score beats controlScore, -1 when it is worse, and 0 on
        // a tie; for example, 4 against 5 gives 1.
        if (score < controlScore)
            return 1;
        else if (score > controlScore)
            return -1;
        else
            return 0;
    }

    protected override void StopTheBall()
    {
        int nowPlayer = RoundInfo.Instance.NowPlayer;
        int nowHole = RoundInfo.Instance.CurrentHole;

        // A hole's score is written only once the player reaches HoleEnd, and it equals their shot
        // count.
        if (PlayerInfo.Instance.GetState(nowPlayer) == Define.PlayerState.HoleEnd)
        {
            PlayerInfo.Instance.SetScore(nowPlayer, nowHole, PlayerInfo.Instance.GetTheNumberOfShot(nowPlayer));
        }
    }

    protected override bool IsNeededToShotNiceShotUI(Define.GroundAttributes startAttr, Define.GroundAttributes endAttr, float distFly, float distToHole, Define.TeeType tee)
    {
        // Only shots ending on the green count. The fly distance must exceed 180 from a peg tee or
        // 150 otherwise, so 160 counts only without a peg.
        if (endAttr == Define.GroundAttributes.green)
        {
            if (tee == Define.TeeType.PEG)
            {
                if (distFly > 180) return true;
            }
            else
            {
                if (distFly > 150) return true;
            }
        }
        return false;
    }
    #endregion
}
