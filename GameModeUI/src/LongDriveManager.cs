/*
 * Runs the long-drive contest on top of Stroke. Each player drives from a fixed start point toward
 * a fixed target, and each drive's distance is stored as a score. GameInit caches both points from
 * scene objects, and the overrides below return them, so hole-cup, IP, tee and shot-position
 * lookups all resolve to those two points. Each player gets Define.maxLongDriveShotCount drives,
 * and StopTheBall records each one in LongDriveScore under the shot index. Turn order goes to the
 * player with the fewest drives until everyone is HoleEnd.
 */
using UnityEngine;
using DG.Tweening;
using static Define;

public class LongDriveManager : Stroke
{
	/// <summary>
	/// Aim point read from the scene object "Holes/Hole", returned as both the hole-cup and the IP
	/// position.
	/// </summary>
	Vector3 viewTarget;
	/// <summary>
	/// Start point read from "StartPosition", returned for every tee and shot-position request
	/// regardless of player, hole or tee type.
	/// </summary>
	Vector3 teePos;

    protected override void Awake()
    {
        base.Awake();

    }

	/// <summary>
	/// Both named objects must exist when this runs. GameObject.Find returns null for a missing
	/// object, and the .transform access would then throw.
	/// </summary>
	protected override void GameInit()
	{
		viewTarget = GameObject.Find("Holes/Hole").transform.position;
		teePos = GameObject.Find("StartPosition").transform.position;
	}

    protected override void InitPlayersStartShotPosition()
    {
		// A small lift so the ball rests just above the ground found below the tee.
		float height = 0.01f;
		for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
			TeeType teeType = PlayerInfo.Instance.GetTeeType(playerIdx);
            Vector3 teePos = GetNowTeePosition(teeType);
			Vector3 gPos = Vector3.zero;
			// Snaps the tee height to the ground found under it. If no ground is found, the tee's
			// own height is kept.
			if (Ball.Instance.TryGetGroundPosition(teePos, ref gPos, 10.0f))
			{
				teePos.y = gPos.y;
			}

			Vector3 newPos = new Vector3(teePos.x, teePos.y + height, teePos.z);

			PlayerInfo.Instance.SetBallPosition(playerIdx, newPos);
            PlayerInfo.Instance.SetRemainDistance(playerIdx, GetDistanceToNowHolecup(newPos));

			PlayerInfo.Instance.SetStartShotPosition(playerIdx, newPos);
			// Every player is given the driver and an IP at the view target before the first
			// drive.
			PlayerInfo.Instance.SetClubType(playerIdx, ClubTypeZentetix.Driver);
			PlayerInfo.Instance.SetIPPosition(playerIdx, this.viewTarget);
		}

	}

    protected override void InitPlayersStartShotState()
    {
        for(int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx ++)
        {
            PlayerInfo.Instance.SetState(playerIdx, PlayerState.TeeShot);
        }
    }

    /// <summary>
    /// A player keeps driving until their shot count reaches Define.maxLongDriveShotCount, and is
    /// then marked HoleEnd.
    /// </summary>
    protected override void CheckHoleEnd(ref int shotCount, GroundAttributes attribute)
    {
        if(shotCount >= Define.maxLongDriveShotCount)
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
		// The club comes from the player's stored type, set to Driver at start, and is pushed to
		// the sensor. The other modes here instead pick the club from the lie.
		HWSensor.Instance.SetClubType(PlayerInfo.Instance.GetClubType(RoundInfo.Instance.NowPlayer));
	}

	protected override void SetHolecupFlag()
	{
		// The hole flag is hidden, since the target is not a hole cup.
		this.flagController.Hide();
	}

	protected override Vector3 GetHolecupPos(int holeIdx)
	{
		return this.viewTarget;
	}

	protected override Vector3 GetIPPosition()
	{
		return this.viewTarget;
	}

	protected override Vector3 GetShotBallPosition(int playerIdx)
	{
		return this.teePos;
	}

	protected override Vector3 GetTeePosition(int holeIdx, TeeType teename)
	{
		return this.teePos;
	}

	/// <summary>
	/// The arrow-key handlers are all empty, so arrow input has no effect in this mode.
	/// </summary>
	protected override void OnClickUpKey()
    {
    }

    protected override void OnClickDownKey()
    {
    }

    protected override void OnClickLeftKey()
    {
    }

    protected override void OnClickRightKey()
    {
    }

    protected override void OnInputArrowKey()
    {
    }

    protected override void StopTheBall()
    {
        int playerIdx = RoundInfo.Instance.NowPlayer;
        int shotCount = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx);
        // The result is filed in LongDriveScore using the player's current shot count as the
        // index.
        LongDriveScore score = ScoreData.Instance as LongDriveScore;
        float distance = 0.0f;

        var v3Pos = Ball.Instance.GetNowFieldType();

        // A drive ending on background, out of bounds or Multi ground scores -1 and shows the OB
        // result. Any other ground scores the ball's TotalDistance.
        switch(v3Pos)
        {
            case GroundAttributes.BackGround:
            case GroundAttributes.outofbound:
            case GroundAttributes.Multi:
                distance = -1.0f;
                GUIManager.Instance.GetUI<UI_Shot_Result>().OB();
                GUIManager.Instance.ShowUI<UI_Shot_Result>();
                break;

            default:
                distance = Ball.Instance.TotalDistance;
                break;
        }

        score.SetDistance(playerIdx, shotCount, distance);
        shotCount ++;
    }

    protected override void CheckOvershot(GroundAttributes attribute, ref int shotCount)
    {

    }

    protected override void ShowShotResultUI(bool bShow, GroundAttributes attribute)
    {
    }

    protected override void PlayBallStopSound(GroundAttributes objectName)
    {

    }

    protected override void ShowNicePlayEffect()
    {
        base.ShowNicePlayEffect();

    }

    protected override void ShowBottomUI(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_LongDrive_Bottom>();
            GUIManager.Instance.GetUI<UI_LongDrive_Bottom>().UpdateClubUI();
            GUIManager.Instance.GetUI<UI_LongDrive_Bottom>().SetOnClickMenuBtn(OnClickMenuButton);
        }
        else
        {
            GUIManager.Instance.HideUI<UI_LongDrive_Bottom>();
        }
    }

	/// <summary>
	/// SetScores and SetIPObject are empty, because distances are already scored per drive in
	/// StopTheBall.
	/// </summary>
	protected override void SetScores()
	{

	}

	protected override void SetIPObject()
	{

	}

	/// <summary>
	/// Toggles the long-drive scorecard in View mode; ShowFinalScorecard opens the same card in End
	/// mode.
	/// </summary>
	protected override void OpenScorecard(bool bShow)
	{
		if(bShow)
		{
			GUIManager.Instance.ShowUI<UI_ScoreCard_LongDrive>();
			GUIManager.Instance.GetUI<UI_ScoreCard_LongDrive>().ShowUI(ScoreCard.UIType.View);
		}
		else
		{
			GUIManager.Instance.HideUI<UI_ScoreCard_LongDrive>();
		}
	}

	protected override void ShowFinalScorecard()
	{
        GUIManager.Instance.ShowUI<UI_ScoreCard_LongDrive>();
        GUIManager.Instance.GetUI<UI_ScoreCard_LongDrive>().ShowUI(ScoreCard.UIType.End);
    }

    protected override void OnClickMenuButton()
    {
        GUIManager.Instance.ShowUI<UI_LongDrive_Menu>();
    }

	protected override void ShowIPUI(bool bShow)
	{

    }

    /// <summary>
    /// Returns -1 once every player is HoleEnd. Otherwise it picks the player with the fewest
    /// shots, and the lowest index wins ties: with shots 2, 1, 1, player 2 goes next.
    /// </summary>
    protected override int DecidePlayer(int holeNumber)
    {
		//모두 끝난 사람들이면 -1
		bool doneGame = true;
		for (int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx++)
		{
			if (PlayerInfo.Instance.GetState(playerIdx) != PlayerState.HoleEnd)
				doneGame = false;
		}

		if (doneGame)
			return -1;


		//타수비교위해  한명 대표선수 뽑아옴.
		int speakerPlayerIdx = 1;
		for (int playerIdx = 1; playerIdx <= RoundInfo.Instance.TheNumberOfPlayer; playerIdx++)
		{
			int speakerShot = PlayerInfo.Instance.GetTheNumberOfShot(speakerPlayerIdx);
			int thisShot = PlayerInfo.Instance.GetTheNumberOfShot(playerIdx); 

			if(speakerShot > thisShot)
			{
				speakerPlayerIdx = playerIdx;
			}
		}

		return speakerPlayerIdx;
    }

    protected override void ShowPlayerListUI(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_LongDrive_PlayerInfo>();
            GUIManager.Instance.GetUI<UI_LongDrive_PlayerInfo>().UpdateUI();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_LongDrive_PlayerInfo>();
        }
    }

    protected override void ShowStartShotUI(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_LongDrive_Start>();
            GUIManager.Instance.GetUI<UI_LongDrive_Start>().UpdateUI();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_LongDrive_Start>();
        }
    }

    protected override void ShowMinimapUI(bool bShow)
    {
    }

    /// <summary>
    /// The shot info panel shows the flight-distance readout rather than the remaining-distance
    /// panel used by the short-game modes.
    /// </summary>
    protected override void ShowShotInfoUI(bool bShow)
    {
        if(bShow)
        {
            GUIManager.Instance.ShowUI<UI_ShortGame_Fly_Distance>();
        }
        else
        {
            GUIManager.Instance.HideUI<UI_ShortGame_Fly_Distance>();
        }
    }
}
