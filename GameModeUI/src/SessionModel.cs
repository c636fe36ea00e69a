/// <summary>
/// The current session's record: the course and mode it is played on, the id the server gave it,
/// and the last shot's values that the next shot record is made from.
/// </summary>
public class SessionModel
{
    public string SessionId;
    public string CourseId;
    public string strPlayerId;
    public int GameMode;
    public int CurrentHole;

    public int BallType;
    public int Shot_result;
    public int end_attribute;
    public float shot_distance;
    public float carry;

    public int clubNo;
    public int ParCount;
    public float EndPos_x;
    public float EndPos_y;
    public float EndPos_z;

    public int BallSpeed;
    public int LaunchAngle;
    public int SideAngle;
    public int BackSpin;
    public int SideSpin;

    public bool Mulligan_Yn;
    public bool Putting_YN;
    public int hitCount;
}
