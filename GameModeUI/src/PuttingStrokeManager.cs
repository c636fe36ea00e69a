/*
 * Runs the putting variant of stroke play by overriding hooks of Stroke and keeping all per-player
 * data in the PlayerInfo, RoundInfo and Ball singletons. Every player starts from one shared
 * random spot on the green, and each shot records the ball position and the remaining distance to
 * the cup. A hole ends on a hole-in, at five shots, or once the ball lies within the player's
 * concede distance. Players are then ranked by shot count, and that rank picks a score from
 * PuttingStrokeScore.
 */
using UnityEngine;
using static Define;

public class PuttingStrokeManager : Stroke {
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void InitPlayersStartShotState(){
        // Players are numbered from 1 to TheNumberOfPlayer inclusive, so the loop stops on that
        // count.
        for (int i = 1; i<= RoundInfo.Instance.TheNumberOfPlayer; i++){
            PlayerInfo.Instance.SetState(i, PlayerState.TeeShot);
        }
    }

    protected override void SetLastBallPosition(Vector3 ballPos){
        GroundAttributes groundAttribute = Ball.Instance.GetFieldType(ballPos);
        // OB and NoMove positions are moved to a valid drop position; any other ground is kept as
        // it is.
        switch(groundAttribute){
            case GroundAttributes.outofbound:
            case GroundAttributes.NoMove:
                ballPos = FindValidDropPos(groundAttribute, ballPos);
                break;
            default:
                break;
        }
        PlayerInfo.Instance.SetBallPosition(RoundInfo.Instance.NowPlayer, ballPos);
        float distance = GetDistanceToNowHolecup(ballPos);
        // A holed ball gets distance 0, which is always at or below the concede value, so
        // CheckHoleEnd also treats it as finished.
        if (Ball.Instance.IsHoleIn())
            distance = 0;
        PlayerInfo.Instance.SetRemainDistance(RoundInfo.Instance.NowPlayer, distance);
    }

    protected override void SetClubData(){
        GroundAttributes groundAttr = Ball.Instance.GetNowGroundAttribute();
        // SearchGolfClubByAttribute must run first, since nowClubType is read from the sensor only
        // after that search.
        HWSensor.Instance.SearchGolfClubByAttribute(groundAttr);
        PlayerInfo.Instance.SetClubType(RoundInfo.Instance.NowPlayer, HWSensor.Instance.nowClubType);
    }

    protected override void CheckHoleEnd(ref int shotCount, GroundAttributes attribute){
        // A ball within the concede distance counts as done; for example, 0.4 remaining with a
        // concede of 0.5 gives true.
        bool bDistanceDuplicate = PlayerInfo.Instance.GetRemainDistance(RoundInfo.Instance.NowPlayer) <= PlayerInfo.Instance.GetConcede(RoundInfo.Instance.NowPlayer);
        if (Ball.Instance.IsHoleIn() || shotCount >= 5 || bDistanceDuplicate){
            // A conceded ball that is not holed costs one more stroke, so three shots become four.
            if(!Ball.Instance.IsHoleIn() && bDistanceDuplicate) shotCount++;
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.HoleEnd);
        }else{
            PlayerInfo.Instance.SetState(RoundInfo.Instance.NowPlayer, PlayerState.TeeShot);
        }
    }

    protected override void ShowShotResultUI(bool bShow, GroundAttributes attribute){
        if(!bShow){
            GUIManager.Instance.HideUI<UI_Stroke_Result_Score>();
            return;
        }
        PlayerState playerState = PlayerInfo.Instance.GetState(RoundInfo.Instance.NowPlayer);
        int nowShot = PlayerInfo.Instance.GetTheNumberOfShot(RoundInfo.Instance.NowPlayer);
        // Until the hole ends, no score panel is shown for the shot.
        if(playerState == PlayerState.HoleEnd){
            GUIManager.Instance.GetUI<UI_Stroke_Result_Score>().SetScore(nowShot);
            GUIManager.Instance.ShowUI<UI_Stroke_Result_Score>();
        }
    }

    protected override void SetScores(){
        int i = RoundInfo.Instance.TheNumberOfPlayer;
        int currentHole = RoundInfo.Instance.CurrentHole;
        for (int j= 1; j<= i; j++){
            int socore = 0;
            float myScore = PlayerInfo.Instance.GetTheNumberOfShot(j);
            // The rank counts only players with strictly fewer shots, so ties share a rank; shots
            // of 3, 4 and 4 give ranks 0, 1 and 1, and each rank indexes PuttingStrokeScore.
            for (int k= 1; k<= i; k++){
                if((j != k) && myScore > PlayerInfo.Instance.GetTheNumberOfShot(k)){
                    socore++;
                }
            }
            PlayerInfo.Instance.SetScore(j, currentHole, PuttingStrokeScore[socore]);
        }
    }
    protected override void InitPlayersStartShotPosition(){
        // Random.Range with floats includes both ends, so the start lies 12 to 16 units from the
        // cup.
        float distance = Random.Range(12.0f, 16.0f);
        Vector3 holecupPos = GetNowHolecupPos();
        Vector3 ballPosition = GetRandomPositonOnGreen(holecupPos, distance);
        // Every player gets the same start position and the same remaining distance.
        for(int i = 1; i<= RoundInfo.Instance.TheNumberOfPlayer; i++){
            PlayerInfo.Instance.SetBallPosition(i, ballPosition);
            PlayerInfo.Instance.SetStartShotPosition(i, ballPosition);
            PlayerInfo.Instance.SetRemainDistance(i, GetDistanceToNowHolecup(ballPosition));
        }
    }

    protected override void PlayReadyToShotSound(){
        float distance = GetDistanceToNowHolecup(Ball.Instance.Position);
        distance = EnvironInfo.Instance.GetConvertedDistance(distance);
        // The distance is converted to the chosen unit and rounded before the sound is picked.
        SoundManager.Instance.PlayDistanceSound(RoundInfo.Instance.NowPlayer, Mathf.RoundToInt((float)distance), EnvironInfo.Instance.IsMeterUnit());
    }

    /// <summary>
    /// This hook and the two after it are left empty in putting mode.
    /// </summary>
    protected override void PlayBallStopSound(GroundAttributes objectName){
    }

    protected override void ShowNicePlayEffect(){
    }
    protected override void CheckOvershot(GroundAttributes attribute, ref int shotCount){
    }
}
