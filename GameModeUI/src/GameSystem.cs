/*
 * Keeps one snapshot of the current player's ball position, state, shot count and remaining
 * distance so that a mulligan can put it back, and passes hole-skip, exit and pause requests on to
 * callbacks that other code registers. SavePlayerStates has to run before a mulligan. It reads the
 * snapshot for RoundInfo.NowPlayer, sets the saved flag and installs a count-decrease callback
 * that charges member players through APIService. Both UseMulligan overloads write the snapshot
 * back through PlayerInfo, make the saved player current again, drop the flag and fire the
 * registered use callback. CanUseMulliganNow is the gate that the other checks feed into.
 */
using UnityEngine;

public class GameSystem : Singleton<GameSystem>
{
    public bool IsPar3Game = false;
    /// <summary>
    /// These snapshot fields are filled together by SavePlayerStates and read back by both
    /// UseMulligan overloads. ClearSavedData leaves them holding their old values and only resets
    /// bSaveData.
    /// </summary>
    private int savedPlayerIdx;
    private Vector3 savedPlayerPos;
    private float savedPlayerRemainDistance;
    private Define.PlayerState savedPlayerState;
    private int savedPlayerShotCount;
    /// <summary>
    /// This flag is true from SavePlayerStates until ClearSavedData runs. Only CanUseMulliganNow
    /// checks it; the UseMulligan overloads restore the snapshot whether or not it is set.
    /// </summary>
    private bool bSaveData;
    private System.Action useMulliganCallback;
    /// <summary>
    /// This callback receives savedPlayerIdx - 1. Each SavePlayerStates call replaces it, so a
    /// callback set through SetMulliganCallback lasts only until the next save.
    /// </summary>
    private System.Action<int> MulliganCountDecreaseCB;
    private System.Action holeSkipCallback;
    private System.Action exitGameCallback;
    private System.Action pausePlayerCallback;

    protected override void Init()
    {
        bSaveData = false;
    }

    protected override void Destructor()
    {
    }

    public void SetUseMulliganCallback(System.Action callback)
    {
        useMulliganCallback = callback;
    }
    #region 멀리건
    //저장했니
    public bool CanUseMulliganNow()
    {
        if(bSaveData == false)
        {
            return false;
        }
        
        // The count belongs to the saved player, not to RoundInfo's current player, so a later
        // turn change does not affect this check.
        if (PlayerInfo.Instance.GetMulligan(savedPlayerIdx) <= 0)
        {
            return false;
        }

        if (useMulliganCallback == null)
        {
            return false;
        }

        // A snapshot taken after the hole ended cannot be replayed.
        if (savedPlayerState == Define.PlayerState.HoleEnd)
        {
            return false;
        }

        return true;
    }
    //실제로
    public bool UseMulligan()
    {
        // The decrease callback fires for any count of 3 or less, including 0, and it fires before
        // the zero check returns false. For example, a count of 5 skips the callback and becomes
        // 4, while a count of 2 fires the callback and becomes 1.
        int nowCount = PlayerInfo.Instance.GetMulligan(savedPlayerIdx);

        if (nowCount <= 3)
        {
            //횟수업데이트
            MulliganCountDecreaseCB.Invoke(savedPlayerIdx - 1);
        }

        if (nowCount <= 0)
        {
            //멀리건 0개 남음 실행할 수 없음.
            return false;
        }

        nowCount = Mathf.Max(nowCount - 1, 0);

        // NowPlayer is set first so that play returns to the saved player even if the turn has
        // already passed to someone else.
        RoundInfo.Instance.NowPlayer = savedPlayerIdx;
        PlayerInfo.Instance.SetMulligan(savedPlayerIdx, nowCount);
        PlayerInfo.Instance.SetBallPosition(savedPlayerIdx, savedPlayerPos);
        PlayerInfo.Instance.SetState(savedPlayerIdx, savedPlayerState);
        PlayerInfo.Instance.SetTheNumberOfShot(savedPlayerIdx, savedPlayerShotCount);
        PlayerInfo.Instance.SetRemainDistance(savedPlayerIdx, savedPlayerRemainDistance);

        // After this, CanUseMulliganNow returns false until SavePlayerStates runs again.
        ClearSavedData();

        if (useMulliganCallback != null)
        {
            useMulliganCallback();
        }

        return true;
    }

    //실제로 멀리건 확률 게임에는 체크하고 안되는게 있으니
    public bool UseMulligan(bool bCounting)
    {
        //정상적으로 플레이중인 플레이어(공을 굴림,갤러리 볼 수 없음)가 아닐때
        if(PlayerInfo.Instance.IsPlayingPlayer(savedPlayerIdx) == false)
        {
            return false;
        }

        if (bCounting)
        {
            int nowCount = PlayerInfo.Instance.GetMulligan(savedPlayerIdx);
            if (nowCount <= 3)
            {
                MulliganCountDecreaseCB.Invoke(savedPlayerIdx - 1);
            }
            if (nowCount <= 0)
            {
                //모든 횟수 소비 무료 멀리건 조차 없음
                return false;
            }

            nowCount = Mathf.Max(nowCount - 1, 0);
            PlayerInfo.Instance.SetMulligan(savedPlayerIdx, nowCount);
        }

        //이하는 멀리건 체크 또는 레귤러 마커 액션에서 멀리건을 사용한 상황
        RoundInfo.Instance.NowPlayer = savedPlayerIdx;
        PlayerInfo.Instance.SetBallPosition(savedPlayerIdx, savedPlayerPos);
        PlayerInfo.Instance.SetState(savedPlayerIdx, savedPlayerState);
        PlayerInfo.Instance.SetTheNumberOfShot(savedPlayerIdx, savedPlayerShotCount);
        PlayerInfo.Instance.SetRemainDistance(savedPlayerIdx, savedPlayerRemainDistance);

        ClearSavedData();

        if (useMulliganCallback != null)
        {
            useMulliganCallback();
        }

        return true;
    }

    public void SavePlayerStates()
    {
        bSaveData = true;
        savedPlayerIdx = RoundInfo.Instance.NowPlayer;
        savedPlayerPos = PlayerInfo.Instance.GetBallPosition(savedPlayerIdx);
        savedPlayerState = PlayerInfo.Instance.GetState(savedPlayerIdx);
        savedPlayerShotCount = PlayerInfo.Instance.GetTheNumberOfShot(savedPlayerIdx);
        savedPlayerRemainDistance = PlayerInfo.Instance.GetRemainDistance(savedPlayerIdx);

        //기본 멀리건 횟수 감소처리
        MulliganCountDecreaseCB = (int idx) => {
            // The lambda ignores its idx argument and reads savedPlayerIdx at the moment it is
            // invoked. Non-members are not charged.
            if (PlayerInfo.Instance.IsMember(savedPlayerIdx))
            {
                //결제 사용 결과 업데이트 필요 없음
                APIService.Instance.MinusPayment(PlayerInfo.Instance.GetAlias(savedPlayerIdx), PAYMENT_TYPE.MULLIGAN, 1);
            }
        };
    }

    public void ClearSavedData()
    {
        bSaveData = false;
    }

    public void AddMulliganCount(int playerIdx, int add)
    {
        // add may be negative, and nothing here clamps the sum, so the stored count can drop below
        // zero.
        int nowCount = PlayerInfo.Instance.GetMulligan(playerIdx);
        SetMulliganCount(playerIdx, nowCount + add);
    }

    public void SetMulliganCount(int playerIdx, int count)
    {
        PlayerInfo.Instance.SetMulligan(playerIdx, count);
    }

    public void SetMulliganCallback(System.Action<int> callback)
    {
        MulliganCountDecreaseCB = callback;
    }

    public bool IsPossibleToUseMullgan()
    {
        //갤러리 마커는 무조건 멀리건 못 받는다.
        if (RoundInfo.Instance.GameMode == Define.GameMode.PVG)
        {
            return false;
        }

        return true;
    }
    #endregion 멀리건

    public void SetHoleSkipCallback(System.Action callback)
    {
        holeSkipCallback = callback;
    }
    public void HoleSkip()
    {
        if(holeSkipCallback != null)
        {
            holeSkipCallback();
        }
    }
    public bool CanHoleSkip()
    {
        return true;
    }


    public void SetExitGame(System.Action callback)
    {
        exitGameCallback = callback;
    }
    public void ExitGame(bool bPlayAllRound = false)
    {
        // The exit is logged before the callback runs, and it is logged even when no callback is
        // registered.
        LogManager.Instance.ExitGame(bPlayAllRound);
        if (exitGameCallback != null)
        {
            exitGameCallback();
        }
    }
    public void SetPlayerPauseCallback(System.Action cb)
    {
        pausePlayerCallback = cb;
    }
    public void ResetPlayerOrder()
    {
        //마지막 라운드에서 누군가 중단이 되어 플레이어 순서를 바꾸고 다시 시작한다
        //배열 순서만 바꾸고 모든 마커 정보는 인덱스로 불러오고 있기 때문에 별문제 없을듯
        if(pausePlayerCallback != null)
        {
            pausePlayerCallback();
        }
    }
}
