/*
 * Runs the nearest-to-the-pin contest on top of Stroke. Each player takes two shots from their own
 * tee at the current hole, and the distance left to the cup is recorded in NearPinScore per player
 * and hole. SetLastBallPosition stores the remaining distance, StopTheBall uses it to update the
 * record, and SetScores ranks players by that record. When IsNewRoundInNearGame holds,
 * StartStopBallEvent plays a camera sequence and keeps bStopBallEvent true until the coroutine
 * calls back. Turn order goes to the player with the fewest shots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using static Define;

public class NearPinManager : Stroke
{
    /// <summary>
    /// Camera component cached from the main camera on first use in CameraEvent.
    /// </summary>
    NearPinCameraViewer cameraViewer = null;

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
    /// Unlike the approach mode, the ball is stored exactly where it stopped with no relocation. A
    /// holed ball counts as distance 0.
    /// </summary>
    protected override void SetLastBallPosition(Vector3 ballPos)
    {
        float remainDistance = GetDistanceToNowHolecup(ballPos);
        if(Ball.Instance.IsHoleIn())
            remainDistance = 0.0f;
        PlayerInfo.Instance.SetBallPosition(RoundInfo.Instance.NowPlayer, ballPos);
        PlayerInfo.Instance.SetRemainDistance(RoundInfo.Instance.NowPlayer, remainDistance);
    }

    /// <summary>
    /// Reads the remaining distance saved by SetLastBallPosition. The player's first shot always
    /// overwrites the stored distance for this hole. Later shots replace it only when
    /// IsBetterScore, given the new and stored distances, returns Worse.
    /// </summary>
    protected override void StopTheBall()
    {
        int playerIdx = RoundInfo.Instance.NowPlayer;
        int holeNumber = RoundInfo.Instance.GetCurrentHoleIdx();
        NearPinScore score = ScoreData.Instance as NearPinScore;
        float nowDistance = PlayerInfo.Instance.GetRemainDistance(playerIdx);
        float currentDistance = score.GetDistance(playerIdx, holeNumber);
        if(PlayerInfo.Instance.GetTheNumberOfShot(playerIdx) <= 1 || score.IsBetterScore(nowDistance, currentDistance) == ScoreData.ScoreCompareType.Worse)
        {
            score.SetDistance(playerIdx, holeNumber, nowDistance);
        }
    }

    /// <summary>
    /// Each player gets two shots: a count of 2 or more marks the player HoleEnd, and anything less
    /// returns them to TeeShot.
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

    protected override void SetClubData()
    {
        GroundAttributes groundAttribute = Ball.Instance.GetNowGroundAttribute();
        HWSensor.Instance.SearchGolfClubByAttribute(groundAttribute);
        PlayerInfo.Instance.SetClubType(RoundInfo.Instance.NowPlayer, HWSensor.Instance.nowClubType);
    }

    /// <summary>
    /// If IsNewRoundInNearGame is false, the flag clears at once. Otherwise the transition screen
    /// and flag are shown, and the flag stays true until CameraEvent finishes and its callback
    /// clears it.
    /// </summary>
    protected override void StartStopBallEvent()
    {
        if(IsNewRoundInNearGame())
        {
            bStopBallEvent = true;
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
    /// Waits frame by frame until the transition screen is fully shown, then hides it. It switches
    /// the camera using the hole-cup and Champ tee positions and parks the ball at the world
    /// origin. After a fixed 5 seconds it restores the camera and runs the callback.
    /// </summary>
    IEnumerator CameraEvent(System.Action afterStopEventCallback)
    {
        while(changeScreenController.IsShowComplete() == false)
            yield return null;

        changeScreenController.Hide();
        if(cameraViewer == null)
        {
            cameraViewer = Util.GetComponent<NearPinCameraViewer>(Camera.main.gameObject);
        }
        cameraViewer.ChangeCamera(GetNowHolecupPos(), GetNowTeePosition(TeeType.Champ));
        SetConcedeGuide(false);
        Ball.Instance.Position = Vector3.zero;

        yield return new WaitForSeconds(5.0f);
        cameraViewer.FinishCamera();
        SetConcedeGuide(false);
        if(afterStopEventCallback != null)
        {
            afterStopEventCallback();
        }
    }

    /// <summary>
    /// Ranks players by their recorded distance for the current hole, where breakNumber counts
    /// players strictly closer, so ties share a rank. Distances 1.2, 0.5, 1.2 give ranks 1, 0, 1
    /// and scores PuttingNearScore[1], [0], [1]. The table needs an entry for every index below the
    /// player count.
    /// </summary>
    protected override void SetScores()
    {
        NearPinScore score = ScoreData.Instance as NearPinScore;
        int numberOfPlayer = RoundInfo.Instance.TheNumberOfPlayer;
        int currentHole = RoundInfo.Instance.GetCurrentHoleIdx();
        for(int playerIdx = 1; playerIdx <= numberOfPlayer; playerIdx ++)
        {
            int breakNumber = 0;
            float thisPlayerDistance = score.GetDistance(playerIdx, currentHole);
            for(int otherPlayerIdx = 1; otherPlayerIdx <= numberOfPlayer; otherPlayerIdx ++)
            {
                if(playerIdx == otherPlayerIdx)
                    continue;
                float otherPlayerDistance = score.GetDistance(otherPlayerIdx, currentHole);
                if(thisPlayerDistance > otherPlayerDistance)
                    breakNumber ++;
            }
            PlayerInfo.Instance.SetScore(playerIdx, RoundInfo.Instance.CurrentHole, PuttingNearScore[breakNumber]);
        }
    }

    /// <summary>
    /// Each player starts from the tee for their own tee type, so starting spots can differ between
    /// players.
    /// </summary>
    protected override void InitPlayersStartShotPosition()
    {
        for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
            Vector3 teePos = GetNowTeePosition(PlayerInfo.Instance.GetTeeType(playerIdx));
            PlayerInfo.Instance.SetBallPosition(playerIdx, teePos);
            PlayerInfo.Instance.SetStartShotPosition(playerIdx, teePos);
            PlayerInfo.Instance.SetRemainDistance(playerIdx, GetDistanceToNowHolecup(teePos));
        }
    }

    /// <summary>
    /// Returns -1 when every player is HoleEnd. Otherwise the player with the fewest shots goes
    /// next, and the lowest index wins ties.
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
            int speakerShot = PlayerInfo.Instance.GetTheNumberOfShot(speakerPlayer);
            int thisShot = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx); 
            if(speakerShot > thisShot)
            {
                speakerPlayer = playerIdx;
            }
        }
        return speakerPlayer;
    }

    /// <summary>
    /// Plays the per-player shot prompt rather than announcing a distance.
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
            GUIManager.Instance.ShowUI<UI_NearPin_PlayerInfo>();
            GUIManager.Instance.GetUI<UI_NearPin_PlayerInfo>().UpdateUI();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_NearPin_PlayerInfo>();
        }
    }

    /// <summary>
    /// Returns the stored start position, not the last stop position saved in SetLastBallPosition.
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
            GUIManager.Instance.ShowUI<UI_NearPin_Start>();
            GUIManager.Instance.GetUI<UI_NearPin_Start>().UpdateUI();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_NearPin_Start>();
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
    /// The minimap draws the ball, the current IP and the cup. UpdateIP is registered so the
    /// minimap can report an IP change back.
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

    /// <summary>
    /// Nothing is shown while the start panel is up. Otherwise the hole distance-height panel
    /// appears only when the ball is on the green or within 25.0 of the cup, as measured by
    /// GetDistanceToNowHolecup. When neither holds, the panel is left as it was.
    /// </summary>
    protected override void ShowIPUI(bool bShow)
    {
        if(bShow)
        {
            if(GUIManager.Instance.IsShow<UI_NearPin_Start>())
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

    /// <summary>
    /// View mode is for checks during play; ShowFinalScorecard opens the same card in End mode.
    /// </summary>
    protected override void OpenScorecard(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_ScoreCard_NearPin>();
            GUIManager.Instance.GetUI<UI_ScoreCard_NearPin>().ShowUI(ScoreCard.UIType.View);
        }
        else
        {
            GUIManager.Instance.HideUI<UI_ScoreCard_NearPin>();
        }
    }

    protected override void ShowFinalScorecard()
    {
        GUIManager.Instance.ShowUI<UI_ScoreCard_NearPin>();
        GUIManager.Instance.GetUI<UI_ScoreCard_NearPin>().ShowUI(ScoreCard.UIType.End);
    }

    protected override void OnClickMenuButton()
    {
        GUIManager.Instance.ShowUI<UI_ShortGame_Menu>();
    }
}
