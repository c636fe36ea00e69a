/*
 * Runs the putting contest on top of Stroke. All players putt twice from one shared random spot on
 * the green, and each keeps their nearest finish to the cup in PlayerInfo. SetLastBallPosition
 * saves the remaining distance, StopTheBall folds it into the nearest distance, and SetScores
 * ranks players on that value. When IsNewRoundInNearGame holds, StartStopBallEvent runs a
 * frame-driven camera sequence and keeps bStopBallEvent true until it ends. DecidePlayer skips
 * finished players and breaks ties in shot count with CompareScore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Define;

public class PuttingNearManager : Stroke
{
    /// <summary>
    /// Camera component fetched from the main camera the first time the sequence runs.
    /// </summary>
    PuttingCameraViewer cameraEffect = null;
    /// <summary>
    /// Sequence stage: 0 waits for the transition, 1 counts viewing time, 2 finishes.
    /// StartStopBallEvent resets it to 0 before each run.
    /// </summary>
    int puttingCameraEffectStep = 0;
    /// <summary>
    /// Seconds gathered in stage 1; the sequence moves on once this exceeds puttingCameraMaxTime.
    /// </summary>
    float puttingCameraDeltaTime = 0.0f;
    float puttingCameraMaxTime = 5.0f;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void InitPlayersStartShotState()
    {
        for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
            PlayerInfo.Instance.SetState(playerIdx, PlayerState.TeeShot);
        }
    }

    /// <summary>
    /// A holed ball is snapped to the cup position with distance 0. Otherwise the stop position and
    /// its measured distance are kept.
    /// </summary>
    protected override void SetLastBallPosition(Vector3 ballPos)
    {
        float remainDistance = GetDistanceToNowHolecup(ballPos);
        if(Ball.Instance.IsHoleIn())
        {
            remainDistance = 0.0f;
            ballPos = GetNowHolecupPos();
        }
        PlayerInfo.Instance.SetBallPosition(RoundInfo.Instance.NowPlayer, ballPos);
        PlayerInfo.Instance.SetRemainDistance(RoundInfo.Instance.NowPlayer, remainDistance);
    }

    /// <summary>
    /// Keeps the smallest remaining distance across the player's putts, and the first putt always
    /// overwrites any older value. Putting 2.4 then 1.1 stores 1.1; putting 1.1 then 3.0 keeps 1.1.
    /// </summary>
    protected override void StopTheBall()
    {
        int playerIdx = RoundInfo.Instance.NowPlayer;

        float nowDistance = PlayerInfo.Instance.GetRemainDistance(playerIdx);
        float currentDistance = PlayerInfo.Instance.GetNearestDistance(playerIdx);
        if(PlayerInfo.Instance.GetTheNumberOfShot(playerIdx) <= 1 || currentDistance > nowDistance)
        {
            PlayerInfo.Instance.SetNearestDistance(playerIdx, nowDistance);
        }
    }

    protected override void SetClubData()
    {
        GroundAttributes groundAttribute = Ball.Instance.GetNowGroundAttribute();
        HWSensor.Instance.SearchGolfClubByAttribute(groundAttribute);
        PlayerInfo.Instance.SetClubType(RoundInfo.Instance.NowPlayer, HWSensor.Instance.nowClubType);
    }

    /// <summary>
    /// Two putts per player: a count of 2 or more ends the player's hole.
    /// </summary>
    protected override void CheckHoleEnd(ref int shotCount, GroundAttributes attribute)
    {
        if(shotCount >= 2)
        {
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.HoleEnd);
        }
        else
        {
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.TeeShot);
        }
    }

    /// <summary>
    /// The stage and timer are reset before the coroutine starts, because CameraEvent only begins
    /// its work at stage 0. Without a new round, the flag clears at once.
    /// </summary>
    protected override void StartStopBallEvent()
    {
        if(IsNewRoundInNearGame())
        {
            bStopBallEvent = true;
            puttingCameraEffectStep = 0;
            puttingCameraDeltaTime = 0.0f;
            this.changeScreenController.Show();
            this.flagController.Show();

            StartCoroutine(CameraEvent(()=>
            {
                bStopBallEvent = false;
            }));
        }
        else
        {
            bStopBallEvent = false;
        }
    }

    /// <summary>
    /// Polls once per frame. Stage 0 waits until the transition is fully shown, then hides it,
    /// calls ChangeCamera with the cup position and 6.0, parks the ball at the origin and moves to
    /// stage 1. Stage 1 adds frame time only while the transition reports hidden, so the 5-second
    /// view starts once it is gone. Stage 2 restores the camera, runs the callback and leaves the
    /// loop.
    /// </summary>
    IEnumerator CameraEvent(System.Action afterStopEventCallback)
    {
        while(true)
        {
            if(changeScreenController.IsShowComplete() && puttingCameraEffectStep == 0)
            {
                changeScreenController.Hide();
                if(cameraEffect == null)
                {
                    cameraEffect = Util.GetComponent<PuttingCameraViewer>(Camera.main.gameObject);
                }
                float distance = 6.0f;
                cameraEffect.ChangeCamera(GetNowHolecupPos(), distance);
                SetConcedeGuide(false);
                puttingCameraDeltaTime = 0.0f;
                puttingCameraEffectStep = 1;
                Ball.Instance.Position = Vector3.zero;
            }

            if(changeScreenController.IsHide() && puttingCameraEffectStep == 1)
            {
                puttingCameraDeltaTime += Time.deltaTime;
                if(puttingCameraDeltaTime > puttingCameraMaxTime)
                {
                    puttingCameraEffectStep = 2;
                }
            }

            if(puttingCameraEffectStep == 2)
            {
                cameraEffect.FinishCamera();
                SetConcedeGuide(false);
                if(afterStopEventCallback != null)
                {
                    afterStopEventCallback();
                }
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Ranks players by nearest distance, where breakNumber counts players who finished strictly
    /// closer, so ties share a rank. With 0.9, 0.3, 0.9 the ranks are 1, 0, 1. PuttingNearScore
    /// needs an entry for every index below the player count.
    /// </summary>
    protected override void SetScores()
    {
        int numberOfPlayer = RoundInfo.Instance.TheNumberOfPlayer;
        int holeNumber = RoundInfo.Instance.CurrentHole;
        for(int playerIdx = 1; playerIdx <= numberOfPlayer; playerIdx ++)
        {
            int breakNumber = 0;
            float thisPlayerDistance = PlayerInfo.Instance.GetNearestDistance(playerIdx);
            for(int otherPlayerIdx = 1; otherPlayerIdx <= numberOfPlayer; otherPlayerIdx ++)
            {
                if(playerIdx == otherPlayerIdx)
                    continue;
                float otherPlayerDistance = PlayerInfo.Instance.GetNearestDistance(otherPlayerIdx);
                if(thisPlayerDistance > otherPlayerDistance)
                    breakNumber ++;
            }
            PlayerInfo.Instance.SetScore(playerIdx, holeNumber, PuttingNearScore[breakNumber]);
        }
    }

    protected override void InitPlayersStartShotPosition()
    {
        // Random.Range on floats includes both ends, so a distance from 12.0 to 16.0 is passed to
        // GetRandomPositonOnGreen. The single spot it returns is shared by all players.
        float distance = Random.Range(12.0f, 16.0f);
        Vector3 holecupPos = GetNowHolecupPos();
        Vector3 teePos = GetRandomPositonOnGreen(holecupPos, distance);
        for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
            PlayerInfo.Instance.SetBallPosition(playerIdx, teePos);
            PlayerInfo.Instance.SetStartShotPosition(playerIdx, teePos);
            PlayerInfo.Instance.SetRemainDistance(playerIdx, GetDistanceToNowHolecup(teePos));
        }
    }

    /// <summary>
    /// Returns -1 when all players are HoleEnd. Otherwise it walks players from 1: a finished
    /// candidate is replaced by the current index, finished players are skipped, and anyone with
    /// fewer shots takes over. On equal shots, CompareScore picks between the two using holeNumber
    /// - 1. With shots 1, 0, 0 and nobody finished, player 2 replaces 1, then CompareScore decides
    /// between 2 and 3.
    /// </summary>
    protected override int DecidePlayer(int holeNumber)
    {
        int endCount = 0;
        for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
            if(PlayerInfo.Instance.GetState(playerIdx) == PlayerState.HoleEnd)
                endCount ++;
        }

        if(endCount == RoundInfo.Instance.TheNumberOfPlayer)
            return -1;

        int speakerPlayer = 1;
        for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
            if(speakerPlayer == playerIdx)
                continue;
            if(PlayerInfo.Instance.GetState(speakerPlayer) == PlayerState.HoleEnd)
            {
                speakerPlayer = playerIdx;
                continue;
            }
            if(PlayerInfo.Instance.GetState(playerIdx) == PlayerState.HoleEnd)
                continue;
            int speakerShot = PlayerInfo.Instance.GetTheNumberOfShot(speakerPlayer);
            int thisShot = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx); 
            if(speakerShot > thisShot)
            {
                speakerPlayer = playerIdx;
            }
            else if(speakerShot == thisShot)
            {
                speakerPlayer = CompareScore(speakerPlayer, playerIdx, holeNumber - 1);
            }
        }
        return speakerPlayer;
    }

    /// <summary>
    /// Plays the per-player shot prompt instead of a distance callout.
    /// </summary>
    protected override void PlayReadyToShotSound()
    {
        SoundManager.Instance.PlayPlayerShotGuideSound(RoundInfo.Instance.NowPlayer);
    }

    protected override void PlayBallStopSound(GroundAttributes objectName)
    {
    }

    protected override void ShowNicePlayEffect()
    {
    }

    protected override void ShowPlayerListUI(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_ShortGame_PlayerInfo>();
            GUIManager.Instance.GetUI<UI_ShortGame_PlayerInfo>().UpdateUI();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_ShortGame_PlayerInfo>();
        }
    }

    /// <summary>
    /// Every putt starts from the shared stored start position, not from the last stop position.
    /// </summary>
    protected override Vector3 GetShotBallPosition(int playerIdx)
    {
        return PlayerInfo.Instance.GetStartShotPosition(playerIdx);
    }

    protected override void ShowShotResultUI(bool bShow, GroundAttributes attribute)
    {
    }

    protected override void CheckOvershot(GroundAttributes attribute, ref int shotCount)
    {

    }

    protected override void ShowStartShotUI(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_ShortGame_Start>();
            GUIManager.Instance.GetUI<UI_ShortGame_Start>().UpdateUI();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_ShortGame_Start>();
        }
    }

    /// <summary>
    /// The minimap shows the ball, current IP and cup, and UpdateIP is registered so an IP change
    /// made there comes back here.
    /// </summary>
    protected override void ShowMinimapUI(bool bShow)
    {
        if(bShow)
        {
            Vector3 ballPos = Ball.Instance.Position;
            Vector3 ipPos = CurrentIP;
            Vector3 holecupPos = GetNowHolecupPos();

            GUIManager.Instance.ShowUI<UI_Minimap_ShortGame>();
            GUIManager.Instance.GetUI<UI_Minimap_ShortGame>().UpdateMinimap(ballPos, ipPos, holecupPos);
            GUIManager.Instance.GetUI<UI_Minimap_ShortGame>().SetChangeIPCallback(UpdateIP);
        }
        else
        {
            GUIManager.Instance.HideUI<UI_Minimap_ShortGame>();
        }
    }

    protected override void ShowShotInfoUI(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_ShortGame_Remain_Distance>();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_ShortGame_Remain_Distance>();
        }
    }

    /// <summary>
    /// Nothing is shown while the start panel is up. Otherwise the hole distance-height panel
    /// appears only on the green or within 25.0 of the cup, and is left as it was when neither
    /// holds.
    /// </summary>
    protected override void ShowIPUI(bool bShow)
    {
        if(bShow)
        {
            if(GUIManager.Instance.IsShow<UI_ShortGame_Start>())
                return;

            Vector3 ballPos = Ball.Instance.Position;
            float distance = GetDistanceToNowHolecup(ballPos);

            if(IsOnGreen(ballPos) || distance <= 25.0f)
            {
                GUIManager.Instance.GetUI<UI_HoleDistanceHeight>().SetHole(GetHolecupPos(RoundInfo.Instance.CurrentHole));
                GUIManager.Instance.ShowUI<UI_HoleDistanceHeight>();
            }
        }
        else
        {
            GUIManager.Instance.HideUI<UI_HoleDistanceHeight>();
        }
    }
}
