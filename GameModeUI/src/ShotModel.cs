/// <summary>
/// One shot as it is recorded on the shot service, under the session it belongs to.
/// </summary>
public class ShotModel
{
    public string SessionId;
    public int GameMode;
    public string PlayerId;
    public string CourseId;
    public bool IsRightHand;
    public int ClubId;
    public int HoleId;
    public int Par;
    public int Point;
    public int Hitcount;
    public GameInfo.FieldType field_type;
    public bool IsPutting;
    public bool IsMulligan;

    public float BallSpeed;
    public float ClubSpeed;
    public float LaunchDeg;
    public float SideDeg;
    public float BackSpin;
    public float SideSpin;
    public float Offline;
    public float Carry;
    public float Roll;
    public float Total;
    public float EndX;
    public float EndY;
    public float EndZ;
    public string ImageLink;
}
