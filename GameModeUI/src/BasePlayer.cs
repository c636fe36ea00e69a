/// <summary>
/// Holds one player's round settings: whether they joined, nickname, level, tee position and tee
/// height. The index constructor fills defaults and leaves bJoined false, while the full
/// constructor sets every property from its arguments. Properties have private setters, so later
/// changes go through JoinGame and the Set methods. The two static parsers turn setting strings
/// into enum values and fall back to a default on any text they do not recognise.
/// </summary>
[System.Serializable]
public class BasePlayer
{
    public bool bJoined { get; private set; }         // 게임참가 여부 변수
    public string nickname { get; private set; }      // 플레이어 닉네임
    public PlayerLevel level { get; private set; }      // 플레이어의 레벨(Beginner, Amateur, Pro, TourPro)
    public TeePositon teePositon { get; private set; }   // 티위치 (REd, White, Blue, Black)
    public int teeHeight { get; private set; }        // 티 높이

    public BasePlayer(int index)
    {
        // Index is zero-based here, so index 0 gives the nickname "DraveTo 1".
        this.nickname = "DraveTo " + (index + 1);
        this.teePositon = TeePositon.WHITE;
        this.level = PlayerLevel.BEGINNER;
        this.teeHeight = 60;
    }

    public BasePlayer(bool bJoined, string strNickname, PlayerLevel level, TeePositon teePos, int nHeight)
    {
        this.bJoined = bJoined;
        this.nickname = strNickname;
        this.level = level;
        this.teePositon = teePos;
        this.teeHeight = nHeight;
    }

    public void JoinGame(bool onOff)
    {
        this.bJoined = onOff;
    }

    public void SetNickname(string strNickname)
    {
        this.nickname = strNickname;
    }

    public void SetLevel(PlayerLevel level)
    {
        this.level = level;
    }

    public void SetTeePosition(TeePositon teePos)
    {
        teePositon = teePos;
    }

    public void SetTeeHeight(int teeHeight)
    {
        this.teeHeight = teeHeight;
    }

    /// <summary>
    /// Exact, case-sensitive match: "TpPro" selects TOURPRO, and any other text, including null or
    /// "TourPro", falls through to BEGINNER.
    /// </summary>
    public static PlayerLevel ParsingToPlayerLevel(string strLevel)
    {
        switch (strLevel)
        {
            case "Beginner":
                return PlayerLevel.BEGINNER;

            case "Amateur":
                return PlayerLevel.AMATEUR;

            case "Pro":
                return PlayerLevel.PRO;

            case "TpPro":
                return PlayerLevel.TOURPRO;

            default:
                return PlayerLevel.BEGINNER;
        }
    }

    /// <summary>
    /// Only the upper-case names match; "red", null or an empty string give WHITE, the same tee the
    /// index constructor assigns.
    /// </summary>
    public static TeePositon ParsingToTeePos(string strTeePos)
    {
        switch (strTeePos)
        {
            case "RED":
                return TeePositon.RED;

            case "WHITE":
                return TeePositon.WHITE;

            case "BLUE":
                return TeePositon.BLUE;

            case "BLACK":
                return TeePositon.BLACK;

            default:
                return TeePositon.WHITE;
        }
    }
}
