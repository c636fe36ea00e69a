/*
 * Runs the approach "closest to the pin" short game on top of the shared Stroke flow by overriding
 * its hooks. All players start from one random spot near the current hole cup, and every shot is
 * taken from that spot. Each player's best remaining distance is kept as their nearest distance. A
 * player's hole ends after the second shot. The next shooter is picked by fewest shots and then by
 * score, and hole scores come from ranking nearest distances against each other. On a new round a
 * coroutine runs a camera close-up sequence, holding bStopBallEvent true until it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRAVATIA.Event;

public class ApproachNearManager : Stroke
{
    #region Variable
    /// <summary>
    /// Stage of the CameraEvent sequence: 0 waits for the screen change to finish showing, 1 counts
    /// the black time, and 2 ends the sequence.
    /// </summary>
    private int puttingCameraEffectStep = 0;
    /// <summary>
    /// Seconds added up during stage 1 and compared with puttingCameraMaxTime, so the black stage
    /// lasts a little over 5 seconds.
    /// </summary>
    private float puttingCameraDeltaTime = 0;
    private float puttingCameraMaxTime = 5f;

    /// <summary>
    /// Fetched from the main camera the first time the close-up runs, then reused.
    /// </summary>
    private PuttingCameraViewer cameraEffect;
    #endregion

    #region Override or new methods
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void InitPlayersStartShotState()
    {
        // Player numbers are 1-based, running from 1 to TheNumberOfPlayer inclusive.
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            PlayerInfo.Instance.SetState(i, Define.PlayerState.TeeShot);
        }
    }
    protected override void SetLastBallPosition(Vector3 ballPos)
    {
        float remainDist = GetDistanceToNowHolecup(ballPos);

        // A holed ball records a remaining distance of 0 whatever was measured, so StopTheBall and
        // SetScores treat it as the best possible result.
        if (Ball.Instance.IsHoleIn())
            remainDist = 0f;

        PlayerInfo.Instance.SetBallPosition(RoundInfo.Instance.NowPlayer, ballPos);
        PlayerInfo.Instance.SetRemainDistance(RoundInfo.Instance.NowPlayer, remainDist);
    }

    protected override void StopTheBall()
    {
        int nowPlayer = RoundInfo.Instance.NowPlayer;
        float nowRemainDist = PlayerInfo.Instance.GetRemainDistance(nowPlayer);
        float nearestDist = PlayerInfo.Instance.GetNearestDistance(nowPlayer);

        // From the second shot on, the stored nearest distance is replaced only when the new
        // remaining distance is smaller. Example: nearest 3.2 and shot 2 leaves 5.0, so 3.2 stays;
        // leaving 1.5 would replace it. On the first shot the value is always written.
        if (PlayerInfo.Instance.GetTheNumberOfShot(nowPlayer) > 1 && nearestDist <= nowRemainDist)
            return;

        PlayerInfo.Instance.SetNearestDistance(nowPlayer, nowRemainDist);
    }
    /// <summary>
    /// 아프로치 인 경우 마무리 처리.
    /// 아프로치 숏게임은 2번 마무리처리를 할 수 있다.
    /// </summary>
    /// <param name="shotCount"></param>
    protected override void CheckHoleEnd(ref int shotCount, Define.GroundAttributes attribute)
    {
        // Two shots end the hole for this player; with fewer, the state goes back to TeeShot so
        // they shoot again from the start position.
        if (shotCount >= 2)
        {
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, Define.PlayerState.HoleEnd);
        }
        else
        {
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, Define.PlayerState.TeeShot);
        }
    }

    protected override void SetClubData()
    {
        // 이번 시합에 사용할 클럽 선택.
        Define.GroundAttributes attribute = Ball.Instance.GetNowGroundAttribute();
        // The sensor picks the club from the ground type under the ball, and that choice is then
        // stored for the current player.
        HWSensor.Instance.SearchGolfClubByAttribute(attribute);
        PlayerInfo.Instance.SetClubType(RoundInfo.Instance.NowPlayer, HWSensor.Instance.nowClubType);
    }

    /// <summary>
    /// 쇼트게임에서는 이 부분에 카메라 이펙트 처리를 합니다.
    /// </summary>
    protected override void StartStopBallEvent()
    {
        // Only a new round runs the camera sequence; otherwise the stop-ball flag is cleared at
        // once.
        if (IsNewRoundInNearGame())
        {
            // Stays true until the coroutine's callback clears it after the last stage.
            bStopBallEvent = true;

            // Reset so the sequence starts from stage 0 even if an earlier run ended at stage 2.
            puttingCameraEffectStep = 0;
            puttingCameraDeltaTime = 0;

            changeScreenController.Show();
            flagController.Show();

            StartCoroutine(CameraEvent(() =>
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
    /// Frame-by-frame state machine driven by puttingCameraEffectStep, yielding one frame per loop.
    /// Stage 0 waits until the screen change has finished showing, then hides it, points the camera
    /// at the hole cup and moves the ball to the origin. Stage 1 adds frame time while the screen
    /// is hidden. Stage 2 finishes the camera, invokes the callback and leaves the loop.
    /// </summary>
    IEnumerator CameraEvent(System.Action afterStopEventCallback)
    {
        do
        {
            // 클로즈 업 처리.
            if (changeScreenController.IsShowComplete() && puttingCameraEffectStep == 0)
            {
                changeScreenController.Hide();

                if (cameraEffect == null)
                {
                    cameraEffect = Util.GetComponent<PuttingCameraViewer>(Camera.main.gameObject);
                }

                // Delay passed to ChangeCamera together with the hole cup position.
                float delay = 15.0f;
                cameraEffect.ChangeCamera(GetNowHolecupPos(), delay);
                SetConcedeGuide(false);

                puttingCameraDeltaTime = 0;
                puttingCameraEffectStep = 1;
                Ball.Instance.Position = Vector3.zero;
            }

            // BLACK 처리...
            if (changeScreenController.IsHide() && puttingCameraEffectStep == 1)
            {
                puttingCameraDeltaTime += Time.deltaTime;
                // Time only builds up while changeScreenController reports hidden, so the 5-second
                // wait starts once the hide has taken effect.
                if (puttingCameraDeltaTime > puttingCameraMaxTime)
                {
                    puttingCameraEffectStep = 2;
                }
            }

            // 탑뷰
            if (puttingCameraEffectStep == 2)
            {
                cameraEffect.FinishCamera();
                SetConcedeGuide(false);

                // Invoked right before break, so the caller's flag is cleared once per run.
                afterStopEventCallback?.Invoke();
                break;
            }

            yield return null;
        } while (true);
    }

    protected override void SetScores()
    {
        int numberOfPlayer = RoundInfo.Instance.TheNumberOfPlayer;
        int nowHole = RoundInfo.Instance.CurrentHole;
        for (int nowPlayerOrder = 1; nowPlayerOrder <= numberOfPlayer; nowPlayerOrder++)
        {
            // The score index is the number of other players whose nearest distance is strictly
            // smaller. Example with distances 2.0, 3.5, 2.0: players 1 and 3 get index 0 and
            // player 2 gets index 2, so ties share an index. The index picks the hole score from
            // Define.PuttingNearScore, which therefore needs at least as many entries as players.
            int score = 0;
            float distance = PlayerInfo.Instance.GetNearestDistance(nowPlayerOrder);
            for (int otherPlayerOrder = 1; otherPlayerOrder <= numberOfPlayer; otherPlayerOrder++)
            {
                if (nowPlayerOrder != otherPlayerOrder)
                {
                    float otherDistance = PlayerInfo.Instance.GetNearestDistance(otherPlayerOrder);
                    if (distance > otherDistance)
                        score++;
                }
            }
            PlayerInfo.Instance.SetScore(nowPlayerOrder, nowHole, Define.PuttingNearScore[score]);
        }
    }

    protected override void InitPlayersStartShotPosition()
    {
        Vector3 holecupPos = GetNowHolecupPos();
        // One random position is drawn per call and shared by every player, so all players play
        // the same approach.
        Vector3 randStartPos = GetRandomPositonForApproach(holecupPos);

        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            PlayerInfo.Instance.SetBallPosition(i, randStartPos);
            PlayerInfo.Instance.SetStartShotPosition(i, randStartPos);
            // Remaining distance starts as the distance from that shared spot to the hole cup.
            PlayerInfo.Instance.SetRemainDistance(i, GetDistanceToNowHolecup(randStartPos));
        }
    }

    /// <summary>
    /// 플레이어의 가장 아래에 있는 애부터 플레이 시작.
    /// 만약 키아웃한 경우는... 누가 먼저 키아웃 했느냐...
    /// 만약 모두 키아웃 한 경우는 -1을 한다.
    /// 아프로치의 경우는 점수에 따라 다시 한번 던질 수 있다.
    /// 아프로치인 경우 ... 점수에 따라 방의 순서를 정한다.
    /// </summary>
    protected override int DecidePlayer(int holeNumber)
    {
        // Counts players already in HoleEnd; when all of them are, -1 signals that no one is left
        // to play.
        int keyoutPlayerCount = 0;
        for (int i = 1; i <= RoundInfo.Instance.TheNumberOfPlayer; i++)
        {
            if (PlayerInfo.Instance.GetState(i) == Define.PlayerState.HoleEnd)
                keyoutPlayerCount++;
        }

        // 모든 플레이어가 키아웃 한 경우는 -1
        if (keyoutPlayerCount == RoundInfo.Instance.TheNumberOfPlayer)
            return -1;

        // Linear scan that keeps a candidate, starting at player 1. A finished candidate is
        // replaced by the player being compared, finished challengers are skipped, and a player
        // with fewer shots takes over. Equal shot counts are settled by CompareScore on the
        // previous hole (holeNumber - 1). Example: shots 2, 1, 1 for players 1 to 3 give candidate
        // 2 after the first comparison, then CompareScore(2, 3, holeNumber - 1).
        int decidePlayer = 1;
        for (int compareTargetPlayer = 1; compareTargetPlayer <= RoundInfo.Instance.TheNumberOfPlayer; compareTargetPlayer++)
        {
            // 자기 자신과 비교할 수는 없다.
            if (decidePlayer != compareTargetPlayer)
            {
                if (PlayerInfo.Instance.GetState(decidePlayer) == Define.PlayerState.HoleEnd)
                {
                    decidePlayer = compareTargetPlayer;
                    continue;
                }

                if (PlayerInfo.Instance.GetState(compareTargetPlayer) == Define.PlayerState.HoleEnd)
                {
                    continue;
                }

                int currentPlayerTheNumberOfShot = PlayerInfo.Instance.GetTheNumberOfShot(decidePlayer);
                int compareTargetPlayerTheNumberOfShot = PlayerInfo.Instance.GetTheNumberOfShot(compareTargetPlayer);
                if (currentPlayerTheNumberOfShot > compareTargetPlayerTheNumberOfShot)
                {
                    decidePlayer = compareTargetPlayer;
                }
                else if (currentPlayerTheNumberOfShot >= compareTargetPlayerTheNumberOfShot)
                {
                    decidePlayer = CompareScore(decidePlayer, compareTargetPlayer, holeNumber - 1);
                }
            }
        }

        return decidePlayer;
    }
    #endregion

    #region Show, Hide 에 따른 sound, Animation, Effect, UI 처리.. 

    protected override void PlayReadyToShotSound()
    {
        // UI에 따른 보이스
        Singleton<SoundManager>.Instance.PlayPlayerShotGuideSound(RoundInfo.Instance.NowPlayer);                // 정확한 캐리샷 거리 등의 정보는 필요하지 않음. 그냥 다음 쳐야 할 선수 음성
    }

    protected override void PlayBallStopSound(Define.GroundAttributes objectName)
    {

    }

    protected override void ShowNicePlayEffect()
    {

    }

    protected override void ShowPlayerListUI(bool bShow)
    {
        if (bShow)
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
    /// Returns the stored start position rather than where the ball stopped, so each shot is played
    /// again from the shared approach spot.
    /// </summary>
    protected override Vector3 GetShotBallPosition(int playerIdx)
    {
        return PlayerInfo.Instance.GetStartShotPosition(playerIdx);
    }

    protected override void ShowShotResultUI(bool bShow, Define.GroundAttributes attribute)
    {

    }

    protected override void CheckOvershot(Define.GroundAttributes attribute, ref int shotCount)
    {

    }

    protected override void ShowStartShotUI(bool bShow)
    {
        if (bShow)
        {
            GUIManager.Instance.ShowUI<UI_ShortGame_Start>();
            GUIManager.Instance.GetUI<UI_ShortGame_Start>().UpdateUI();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_ShortGame_Start>();
        }
    }

    protected override void ShowShotInfoUI(bool bShow)
    {
        if (bShow)
        {
            GUIManager.Instance.ShowUI<UI_ShortGame_Remain_Distance>();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_ShortGame_Remain_Distance>();
        }
    }

    protected override void ShowMinimapUI(bool bShow)
    {
        if (bShow)
        {
            // The minimap receives the ball, the current target point and the hole. The registered
            // UpdateIP callback lets the minimap move the target.
            Vector3 nowBallPos = Ball.Instance.Position;
            Vector3 nowTargetPos = CurrentIP;
            Vector3 holePos = GetNowHolecupPos();
            GUIManager.Instance.ShowUI<UI_Minimap_ShortGame>();
            GUIManager.Instance.GetUI<UI_Minimap_ShortGame>().UpdateMinimap(nowBallPos, nowTargetPos, holePos);
            GUIManager.Instance.GetUI<UI_Minimap_ShortGame>().SetChangeIPCallback(UpdateIP);
        }
        else
        {
            GUIManager.Instance.HideUI<UI_Minimap_ShortGame>();
        }
    }

    protected override void ShowIPUI(bool bShow)
    {
        if (bShow)
        {
            if (GUIManager.Instance.IsShow<UI_ShortGame_Start>())        // 첫 공 치기 전에는 상단에 HIO거리를 출력하지 않음
                return;

            Vector3 ballPos = Ball.Instance.Position;
            float dist = GetDistanceToNowHolecup(ballPos);
            // The hole distance and height panel appears only when the ball is on the green or
            // within 25 of the hole cup by GetDistanceToNowHolecup; otherwise nothing is shown or
            // hidden here.
            if (IsOnGreen(ballPos) || dist <= 25f)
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
    #endregion
}
