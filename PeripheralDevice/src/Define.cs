/*
 * Central static catalogue for the game. It holds string keys, tuning constants, enums for modes,
 * clubs, ground types and sounds, dictionaries that pair option indexes with integer ids and
 * values, and mutable statics any script can overwrite. The methods are pure conversions: player
 * number to colour, sensor club code to a coarse club group, short string to club code and back to
 * a display name, distance to a suggested club, and club to a fixed back-spin. No call order is
 * needed: the dictionaries are built once by the static initializer, and the mutable statics keep
 * whatever was last written.
 */
using UnityEngine;
using System.Collections.Generic;

public class Define
{
    /// <summary>
    /// String identifiers compared by value, so every place that raises or listens for one of them
    /// must use exactly the same text.
    /// </summary>
    public static readonly string KEYPAD_GRID_FUNC = "KEYPAD_GRID";
    public static readonly string DoTesterMode = "DoTesterMode";
    public static readonly string ON_ENTER_HOLECUP_TRIGGER = "ON_ENTER_HOLECUP_TRIGGER";
    public static readonly string ON_LEAVE_HOLECUP_TRIGGER = "ON_LEAVE_HOLECUP_TRIGGER";
    
    public const float TopViewShowTime = 10.0f;
    public const int StrokeShotMaxCount = 5;
    public const int NearShotMaxCount = 2;

    /// <summary>
    /// Reciprocal of 255, used by GetColor to turn 0–255 channel values into Unity's 0–1 range with
    /// a multiply instead of a divide.
    /// </summary>
    static readonly float inv255 = 1.0f / 255.0f;
    /// <summary>
    /// Six, matching the six player cases in GetPlayerBallColor and GetPlayerUIColor and the six
    /// entries of the putting score arrays.
    /// </summary>
    public static readonly int maxPlayerCount = 6;
    public static float nowSlopeOfIP; // loft angle of the current shot, set by Stroke
    /// <summary>
    /// Size and formats for the screen render texture; these are plain mutable statics, so a change
    /// affects any code that reads them afterwards.
    /// </summary>
    public static int ScreenRenderTextureWidth = 1536;
	public static int ScreenRenderTextureHeight = 768;
	public static TextureFormat ScreenTextureFormat = TextureFormat.ARGB32;
	public static RenderTextureFormat ScreenRenderTextureFormat = RenderTextureFormat.ARGB32;
    
    /// <summary>
    /// Six entries, 5, 3, 1 and then zeros; reading an index above 5 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static readonly int[] PuttingNearScore = { 5, 3, 1, 0, 0, 0 };
    public static readonly int[] PuttingStrokeScore = { 5, 3, 1, 0, 0, 0 };

	public enum UIMode
	{
		Basic,
		RHS
	}
    
    public enum CountryCode
    {
        KOR,
        JAPAN,
		USA,
		AUST,
		DOMI
    }
    public enum Language
    {
        /// <summary>
        /// Numbering starts at 1, so default(Language), which is 0, is not a named member.
        /// </summary>
        KOR = 1,
        ENG = 2,
        JPN = 3,
        CHN = 4
    }
    public enum Gallery
    {
        Amazing,
        Nice,
        Good
    }
    public enum NiceShot
    {
        NiceOn,
        NiceShot,
        NicePutting,
        NiceAproach,
        GoodShot
    }


    public enum GameMode
    {
        NONE = 0,
        ROUNDING = 1,       // 라운딩
        DRIVINGRANGE = 2,   // 드라이빙 레인지
        GreenAttackRange = 3,
        CourseTeeShot = 4,
        Putting = 5,
        Pro = 6,
		FieldTraining = 7,  // 필드 훈련

        /// <summary>
        /// Mode values jump to 500 here; members after LongDrive (513) are numbered implicitly, so
        /// PVG is 514 and Dolls is 539, and inserting a member in that run shifts every later
        /// value.
        /// </summary>
        Putting_Near = 500,	//방향성
        Putting_Stroke = 501,

        Approach_Near = 510,
        Approach_Stroke = 511,

        NearPin = 512,
        LongDrive = 513,
        PVG,
        PRACTICE_A,
        PRACTICE_B,
        Common,
        MODE2,
        MODE3,
        MODE4,
        MODE6,
        MODE8,
        Training,
        Discipline_Ranking,
        Contest,
        MULTI,
        PRACTICE,
        Accuracy,
        VIRTUAL_GOLF,
        Game_Practice,
        Game_VR,
        Replay,
        RecordPlay,
        SwingAnalyze,
        MinigolfSubmode,
        GameSpeedPutt,
        GameSpeedPuttVs,
        PlayGround,
        Dolls,
    }
    public enum GolfType
    {
        DailyPar3Golf,
    }
    public enum MainSearchType
    {
        All,
        Country
    }
    /// <summary>
    /// Maps option index 0–3 to ids 2000–2003; looking up any other key with the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<int, int> levelTextDic = new Dictionary<int, int>
    {
        { 0 ,2000 },
        { 1 ,2001 },
        { 2 ,2002 },
        { 3, 2003 }
    };
	/// <summary>
	/// Keyed by the RuleType value, so Stroke (0) maps to 2010 and Match (1) to 2011 even though
	/// Match is written first.
	/// </summary>
	public static readonly Dictionary<int,int> teePosTextDic = new Dictionary<int, int>
	{
		{(int)RuleType.Match, 2011},{(int)RuleType.Stroke,2010},{(int)RuleType.FourBall,2012},{(int)RuleType.FourSome,2013}
	};
	/// <summary>
	/// Keys run in steps of 10 from 0 to 50; an in-between value such as 15 is not a key.
	/// </summary>
	public static readonly Dictionary<int, int> teeHeightTextDic = new Dictionary<int, int>
	{
		{0, 2020},{10, 2021},{20, 2022},{30, 2023},{40, 2024}, {50, 2025}
	};

	
	/// <summary>
	/// Paired with mulliganValueDic: index i has the id 2033 − i and the value 3 − i, so the id is
	/// always 2030 plus the mulligan count (index 1 → value 2 → id 2032).
	/// </summary>
	public static readonly Dictionary<int,int> mulliganTextDic = new Dictionary<int, int>
	{
		{0, 2033},{1,2032},{2,2031},{3,2030}
	};

	
	/// <summary>
	/// Indexes 0–6 map to ids 2040–2046, one for each entry of concedeValueDic.
	/// </summary>
	public static readonly Dictionary<int, int> concedeTextDic = new Dictionary<int, int>
	{
		{0, 2040},{1,2041},{2,2042},{3,2043},{4,2044},{5,2045},{6,2046}
	};

    public static readonly Dictionary<int, int> puttingLvTextDic = new Dictionary<int, int>
	{
		{0, 2047},{1,2048},{2,2049},{3,2050}
	};

	/// <summary>
	/// Turns a mulligan option index into a count, descending from 3 at index 0 to 0 at index 3.
	/// </summary>
	public static readonly Dictionary<int, int> mulliganValueDic = new Dictionary<int, int>
	{
		{0, 3},{1,2},{2,1},{3,0}
    };

	/// <summary>
	/// Each index i maps to 0.5 × i, for example index 3 → 1.5 and index 6 → 3.
	/// </summary>
	public static readonly Dictionary<int, float> concedeValueDic = new Dictionary<int, float>
	{
		{0, 0},{1,0.5f},{2,1f},{3,1.5f},{4,2f},{5,2.5f}, { 6,3}
    };

    /// <summary>
    /// Keyed by the MainSearchType value: All (0) → 1120 and Country (1) → 1121.
    /// </summary>
    public static readonly Dictionary<int, int> mainSearchDic = new Dictionary<int, int>
	{
		{(int)MainSearchType.All, 1120 }, { (int)MainSearchType.Country, 1121 }
	};

    /// <summary>
    /// Key 0 (All) holds null, so callers must check for null before reading its sub-options; key 1
    /// holds two entries whose ids run in reverse, 0 → 1131 and 1 → 1130.
    /// </summary>
    public static readonly Dictionary<int, Dictionary<int, int>> subSearchDic = new Dictionary<int, Dictionary<int, int>>
	{
		{0, null }, { 1, new Dictionary<int, int>
			{
				{0, 1131},{1, 1130}
			}
		}
    };

    /// <summary>
    /// Mutable global shot and control state with no locking or ownership; the three controls start
    /// at 0.5, and the bf/af groups each hold speed, elevation, azimuth, back spin and side spin.
    /// </summary>
    public static bool bTestMode = false;
    public static float sideControl = 0.5f;
    public static float heightControl = 0.5f;
    public static float powerControl = 0.5f;
    public static float remainDistance = 0.0f;
    public static float bfSpeed;
    public static float bfElevationDeg;
    public static float bfAzimuthDeg;
    public static float bfBackSpin;
	public static float bfSideSpin;
    public static float afSpeed;
    public static float afElevationDeg;
    public static float afAzimuthDeg;
    public static float afBackSpin;
	public static float afSideSpin;
    public static float rate;
    public static float cbr;
    public static float cbf;

    /// <summary>
    /// Same pairs as mulliganValueDic, index 0 → 3 down to index 3 → 0.
    /// </summary>
    public static readonly Dictionary<int, int> mulliganTextDic_2 = new Dictionary<int, int> {
        { 0, 3 },
        { 1, 2 },
        { 2, 1 },
        { 3, 0 }
    };

    public static readonly float ShotForce = 100.0f;
    public static readonly int maxLongDriveShotCount = 5;

    /// <summary>
    /// Point values in descending order: 10, 5, 2 and 1.
    /// </summary>
    public static readonly int mulScoreHoleIn = 10;
    public static readonly int mulScoreIn5m = 5;
    public static readonly int mulScorein10m = 2;
    public static readonly int mulScorein15m = 1;




    /// <summary>
    /// String keys; any code that stores or reads with them must use the same text, so changing a
    /// value breaks the link to anything written under the old text.
    /// </summary>
    public static readonly string lastSavedDailyDateKey = "DailyDateKey";
    public static readonly string lastSavedDailyCountKey = "DailyCountKey";
    public static readonly string lastSavedDailyGameDataKey = "DailyGameDataKey";

    public static bool bIsAnalyerVCOn = true;
    public static bool bIsPromode = false;
    public static float fPromodeAddY = 1.3f;


    public enum ClubType
    {
        /// <summary>
        /// Coarse club groups numbered 0–4; GetClubTypeFromZentetix collapses the detailed sensor
        /// codes into these.
        /// </summary>
        Driver = 0,
        Wood,
        Iron,
        Wedge,
        Putter,
    }
   

    public enum ScoreType // 스코어 타입
    {
        /// <summary>
        /// Numbered from 0 in order, so Par is 4 and DoublePar is 9; Ace comes last at 10 rather
        /// than beside HoleInOne.
        /// </summary>
        HoleInOne = 0,   // 홀인원
        Albatross,      // 알바트로스
        Eagle,          // 이글
        Birdie,         // 버디
        Par,            // 파
        Bogey,          // 보기
        DoubleBogey,    // 더블보기
        TrippleBogey,   // 트리플보기
        Quadruple,		//쿼드러플
        DoublePar,		//더블파
        Ace,
    }

    public enum PuttingSpeed
    {
        Slow,
        Normal,
        Fast,
        VeryFast
    }

	public enum BackgroundMusic
	{
		Type1,
		Type2,
		Type3,
		Type4,
		Type5,
		Type6
	}
		
    public enum PlayerState {
        TeeShot,
        SecondShot,
        HoleEnd,
        Normal,
    }

    public enum SoundEffect
    {
        /// <summary>
        /// Numbered from 0 in order, so HOLECUP is 17; inserting a member shifts every later value.
        /// </summary>
        PLAYERREADY=0,
        DRIVER,
        IRON,
        PUTTING,
        SAND,
        BALLROCK,
        BALLFWAY1,
        BALLFWAY2,
        BALLFWAY3,
        BALLGREEN1,
        BALLGREEN2,
        BALLRUF1,
        BALLRUF2,
        BALLRUF3,
        BALLSAND1,
        BALLSAND2,
        BALLSAND3,
        HOLECUP,
        WATER,
        BALLBRUSH,
        BALLLEAF,
        MISS1,
        MISS2,
        Click,
        SWING_FULL,
        SWING_LONG,
        SWING_SHORT,
        BOUND_GRASS_HARD,
        BOUND_GRASS_MID,
        BOUND_GRASS_SOFT,
        BOUND_PUTTER_HARD,
        BOUND_PUTTER_SOFT,
        BOUND_SOIL_HARD,
        BOUND_SOIL_MID,
        BOUND_SOIL_SOFT,
        BOUND_TREE,
        BOUND_WALL_HARD,
        BOUND_WALL_MID,
        BOUND_WALL_SOFT,
        BOUND_WOOD,
        Cheer,
        Cheer_Byebye,
    }

    public enum CCType
    {
        Forest,
        River,
        Hilly,
        Mountain,
        Coast,
        City,
        /// <summary>
        /// DrivingRange is set explicitly to 7, so 6 is unnamed, and a cast from 6 yields a value
        /// with no name.
        /// </summary>
        DrivingRange = 7
    }

    public enum CAMERA_MODE
    {
        /// <summary>
        /// The default value 0 is CAMERA_MODE_ERROR.
        /// </summary>
        CAMERA_MODE_ERROR,
        CAMERA_MODE_FRONT,
        CAMERA_MODE_NORMAL,
        None,
        NoDelay,
    }

   

    /// <summary>
    /// Player numbers are 1-based; player 1 and any number outside 1–6 (including 0) get the same
    /// grey, 178,178,178.
    /// </summary>
    public static Color GetPlayerBallColor(int nPlayerNum)
    {
        switch (nPlayerNum)
        {
            case 1:
                return Define.GetColor(178, 178, 178);
            case 2:
                return Define.GetColor(116, 188, 74);
            case 3:
                return Define.GetColor(212, 51, 33);
            case 4:
                return Define.GetColor(180, 141, 26);
            case 5:
                return Define.GetColor(63, 58, 225);
            case 6:
                return Define.GetColor(166, 37, 199);
        }

        return Define.GetColor(178, 178, 178);
    }

    /// <summary>
    /// Same 1-based scheme as the ball colours; numbers outside 1–6 fall back to player 1's cyan,
    /// 0,191,213.
    /// </summary>
    public static Color GetPlayerUIColor(int nPlayerNum)
    {
        switch (nPlayerNum)
        {
            case 1:
                return Define.GetColor(0, 191, 213);
            case 2:
                return Define.GetColor(0, 163, 4);
            case 3:
                return Define.GetColor(243, 66, 45);
            case 4:
                return Define.GetColor(255, 180, 0);
            case 5:
                return Define.GetColor(89, 84, 245);
            case 6:
                return Define.GetColor(197, 12, 245);
        }

        return Define.GetColor(0, 191, 213);
    }

    /// <summary>
    /// Channels are scaled by 1/255, so 255 gives 1.0 and 116 gives about 0.455; this overload
    /// leaves alpha at 1 through Unity's three-argument Color constructor. Values outside 0–255 are
    /// not clamped.
    /// </summary>
    public static Color GetColor(int r, int g, int b)
    {
        return new Color(r * inv255, g * inv255, b * inv255);
    }

    public static Color GetColor(int r, int g, int b, int a)
    {
        return new Color(r * inv255, g * inv255, b * inv255, a * inv255);
    }

    /// <summary>
    /// Explicit codes leave gaps: 10–12 and 29 are unnamed. X follows Putter, so it is 31, and each
    /// later member counts up from there. Display names rely on the last character of names such as
    /// Wood3.
    /// </summary>
    public enum ClubTypeZentetix
    {
        Error = 0,
        Driver = 1,
        Wood2 = 2,
        Wood3 = 3,
        Wood4 = 4,
        Wood5 = 5,
        Wood6 = 6,
        Wood7 = 7,
        Wood8 = 8,
        Wood9 = 9,
        Iron3 = 13,
        Iron4 = 14,
        Iron5 = 15,
        Iron6 = 16,
        Iron7 = 17,
        Iron8 = 18,
        Iron9 = 19,
        PW = 20,
        GW = 21,
        SW = 22,
        LW = 23,
        Util2 = 24,
        Util3 = 25,
        Util4 = 26,
        Util5 = 27,
        Util7 = 28,
        Putter = 30,
        X,
        CLUB_IRON_2,
        I_2,
        CLUB_UT_L,
        CLUB_UT_L2,
        CLUB_WEDGE_56b,
        W_15,
        W_17,
        W_19,
        _1U,
        CW,
        DW,
        EW,
        FW,
        DOVER,
        GREENDRIVER,
        Iron,
        D,
        D3,
        D4,
        D5,
        D7,
        D9,
        D11,
        D13,
        D15,
        Fe1,
        Fe2,
        Fe3,
        Fe4,
        Fe5,
        Fe6,
        Fe7,
        W2,
        P,
    }

    /// <summary>
    /// Collapses a detailed club code into a group. Woods go to Driver and utilities to Wood, while
    /// irons, wedges and putter keep their own group. Any other value, including Error, Wood6 and
    /// every code from 31 upward, is logged and treated as Driver.
    /// </summary>
    public static ClubType GetClubTypeFromZentetix(ClubTypeZentetix type)
    {
        switch (type)
        {
            case ClubTypeZentetix.Driver:
            case ClubTypeZentetix.Wood2:
            case ClubTypeZentetix.Wood3:
            case ClubTypeZentetix.Wood4:
            case ClubTypeZentetix.Wood5:
            case ClubTypeZentetix.Wood7:
            case ClubTypeZentetix.Wood8:
            case ClubTypeZentetix.Wood9:
                return ClubType.Driver;

            case ClubTypeZentetix.Iron3:
            case ClubTypeZentetix.Iron4:
            case ClubTypeZentetix.Iron5:
            case ClubTypeZentetix.Iron6:
            case ClubTypeZentetix.Iron7:
            case ClubTypeZentetix.Iron8:
            case ClubTypeZentetix.Iron9:
                return ClubType.Iron;

            case ClubTypeZentetix.Util2:
            case ClubTypeZentetix.Util3:
            case ClubTypeZentetix.Util4:
            case ClubTypeZentetix.Util5:
            case ClubTypeZentetix.Util7:
                return ClubType.Wood;

            case ClubTypeZentetix.PW:
            case ClubTypeZentetix.GW:
            case ClubTypeZentetix.SW:
            case ClubTypeZentetix.LW:
                return ClubType.Wedge;

            case ClubTypeZentetix.Putter:
                return ClubType.Putter;
        }

        Debug.LogError("Error...  GetClubTypeFromZentetix() : " + type);
        return ClubType.Driver;
    }

    /// <summary>
    /// Matching is exact and case-sensitive. Only the putter accepts two spellings, "PUTTER" and
    /// "Putter". Any other text, including "W2", "W8" or an empty string, is logged and returns
    /// Error (0); passing that on to GetClubTypeFromZentetix logs again and yields Driver.
    /// </summary>
    public static ClubTypeZentetix GetClubTypeFromString(string str)
    {
        switch (str)
        {
            case "Driver": return ClubTypeZentetix.Driver;
            case "W3": return ClubTypeZentetix.Wood3;
            case "W4": return ClubTypeZentetix.Wood4;
            case "W5": return ClubTypeZentetix.Wood5;
            case "W6": return ClubTypeZentetix.Wood6;
            case "W7": return ClubTypeZentetix.Wood7;
            case "U2": return ClubTypeZentetix.Util2;
            case "U3": return ClubTypeZentetix.Util3;
            case "U4": return ClubTypeZentetix.Util4;
            case "U5": return ClubTypeZentetix.Util5;
            case "U7": return ClubTypeZentetix.Util7;
            case "I3": return ClubTypeZentetix.Iron3;
            case "I4": return ClubTypeZentetix.Iron4;
            case "I5": return ClubTypeZentetix.Iron5;
            case "I6": return ClubTypeZentetix.Iron6;
            case "I7": return ClubTypeZentetix.Iron7;
            case "I8": return ClubTypeZentetix.Iron8;
            case "I9": return ClubTypeZentetix.Iron9;
            case "PW": return ClubTypeZentetix.PW;
            case "GW": return ClubTypeZentetix.GW;
            case "SW": return ClubTypeZentetix.SW;
            case "LW": return ClubTypeZentetix.LW;
            case "PUTTER": return ClubTypeZentetix.Putter;
            case "Putter": return ClubTypeZentetix.Putter;
        }

        Debug.LogError("Error.... GetClubTypeFromString()..." + str);
        return ClubTypeZentetix.Error;
    }

    /// <summary>
    /// Builds a name in the system language. Numbered clubs take the last character of their enum
    /// name, so Iron7 becomes "アイアン7" on a Japanese system. Wedges keep their two-letter codes in
    /// every language, and any club not listed returns an empty string.
    /// </summary>
    public static string GetClubDisplayNameKor(ClubTypeZentetix clubType)
    {
        string str = string.Empty;

        switch (clubType)
        {
            case ClubTypeZentetix.Driver:
				if (Application.systemLanguage == SystemLanguage.Korean)
					str = "드라이버";
				else if(Application.systemLanguage == SystemLanguage.Japanese)
					str = "ドライバー";
				else
					str = "Driver";
                break;

            case ClubTypeZentetix.Wood2:
            case ClubTypeZentetix.Wood3:
            case ClubTypeZentetix.Wood4:
            case ClubTypeZentetix.Wood5:
            case ClubTypeZentetix.Wood6:
            case ClubTypeZentetix.Wood7:
                str = clubType.ToString();
				// The number is the last character of the enum name, for example '5' from "Wood5";
				// this works only while the names end in a single digit.
				char wood = str[str.Length - 1];
				if (Application.systemLanguage == SystemLanguage.Korean)
					str = "우드" + wood;
				else if (Application.systemLanguage == SystemLanguage.Japanese)
					str = "ウッド" + wood;
				else
					str = "Wood" + wood;
				break;

            case ClubTypeZentetix.Util2:
            case ClubTypeZentetix.Util3:
            case ClubTypeZentetix.Util4:
            case ClubTypeZentetix.Util5:
            case ClubTypeZentetix.Util7:
                str = clubType.ToString();
				char util = str[str.Length-1];
				if (Application.systemLanguage == SystemLanguage.Korean)
					str = "유틸" + util;
				else if (Application.systemLanguage == SystemLanguage.Japanese)
					str = "ユーティリティ" + util;
				else
					str = "Utility" + util;
				break;

            case ClubTypeZentetix.Iron3:
            case ClubTypeZentetix.Iron4:
            case ClubTypeZentetix.Iron5:
            case ClubTypeZentetix.Iron6:
            case ClubTypeZentetix.Iron7:
            case ClubTypeZentetix.Iron8:
            case ClubTypeZentetix.Iron9:
                str = clubType.ToString();
				char iron = str[str.Length - 1];
				if (Application.systemLanguage == SystemLanguage.Korean)
					str = "아이언" + iron;
				else if (Application.systemLanguage == SystemLanguage.Japanese)
					str = "アイアン" + iron;
				else
					str = "Iron" + iron;

				break;

            case ClubTypeZentetix.PW:
                str = "PW";
                break;

            case ClubTypeZentetix.GW:
                str = "GW";
                break;

            case ClubTypeZentetix.SW:
                str = "SW";
                break;

            case ClubTypeZentetix.LW:
                str = "LW";
                break;

            case ClubTypeZentetix.Putter:
				if (Application.systemLanguage == SystemLanguage.Korean)
					str = "퍼터";
				else if (Application.systemLanguage == SystemLanguage.Japanese)
					str = "パター";
				else
					str = "Putter";
				break;
        }

        return str;
    }

    /// <summary>
    /// Produces short codes, for example Wood3 → "W3" and Iron8 → "I8". These are the same strings
    /// GetClubTypeFromString accepts, so every listed club except Wood2 converts back to itself.
    /// Unlisted clubs return an empty string.
    /// </summary>
    public static string GetClubDisplayName(ClubTypeZentetix clubType)
    {
        string str = string.Empty;

        switch (clubType)
        {
            case ClubTypeZentetix.Driver:
                str = "Driver";
                break;

            case ClubTypeZentetix.Wood2:
            case ClubTypeZentetix.Wood3:
            case ClubTypeZentetix.Wood4:
            case ClubTypeZentetix.Wood5:
            case ClubTypeZentetix.Wood6:
            case ClubTypeZentetix.Wood7:
                str = clubType.ToString();
                char wood = str[str.Length-1];
                str = "W" + wood;
                break;

            case ClubTypeZentetix.Util2:
            case ClubTypeZentetix.Util3:
            case ClubTypeZentetix.Util4:
            case ClubTypeZentetix.Util5:
            case ClubTypeZentetix.Util7:
                str = clubType.ToString();
                char util = str[str.Length-1];
                str = "U" + util;
                break;

            case ClubTypeZentetix.Iron3:
            case ClubTypeZentetix.Iron4:
            case ClubTypeZentetix.Iron5:
            case ClubTypeZentetix.Iron6:
            case ClubTypeZentetix.Iron7:
            case ClubTypeZentetix.Iron8:
            case ClubTypeZentetix.Iron9:
                str = clubType.ToString();
                char iron = str[str.Length-1];
                str = "I" + iron;    
                break;

            case ClubTypeZentetix.PW:
                str = "PW";
                break;

            case ClubTypeZentetix.GW:
                str = "GW";
                break;

            case ClubTypeZentetix.SW:
                str = "SW";
                break;

            case ClubTypeZentetix.LW:
                str = "LW";
                break;

            case ClubTypeZentetix.Putter:
                str = "Putter";
                break;
        }

        return str;
    }

    /// <summary>
    /// Each band has an inclusive upper limit and is 10 units wide. For example, 80 gives LW and
    /// 125 gives Iron8. Zero or negative input gives LW, and anything over 190 gives Wood3, so
    /// Driver and the utilities are never suggested.
    /// </summary>
    public static ClubTypeZentetix GetClubByDistance(float distance)
    {
        ClubTypeZentetix type;

        if (distance <= 80.0f)
        {
            type = ClubTypeZentetix.LW;
        }
        else if (distance <= 90.0f)
        {
            type = ClubTypeZentetix.SW;
        }
        else if (distance <= 100.0f)
        {
            type = ClubTypeZentetix.GW;
        }
        else if (distance <= 110.0f)
        {
            type = ClubTypeZentetix.PW;
        }
        else if (distance <= 120.0f)
        {
            type = ClubTypeZentetix.Iron9;
        }
        else if (distance <= 130.0f)
        {
            type = ClubTypeZentetix.Iron8;
        }
        else if (distance <= 140.0f)
        {
            type = ClubTypeZentetix.Iron7;
        }
        else if (distance <= 150.0f)
        {
            type = ClubTypeZentetix.Iron6;
        }
        else if (distance <= 160.0f)
        {
            type = ClubTypeZentetix.Iron5;
        }
        else if (distance <= 170.0f)
        {
            type = ClubTypeZentetix.Iron4;
        }
        else if (distance <= 180.0f)
        {
            type = ClubTypeZentetix.Iron3;
        }
        else if (distance <= 190.0f)
        {
            type = ClubTypeZentetix.Wood5;
        }
        else
        {
            type = ClubTypeZentetix.Wood3;
        }

        return type;
    }

    public enum SENSOR_TYPE
    {
        /// <summary>
        /// Numbering starts at 1, so default(SENSOR_TYPE) is not a named member.
        /// </summary>
        SENSOR_DEFAULT = 1,
        SENSOR_ZENTETIX,
        SENSOR_GOLPARK,
        SENSOR_SELLAFEN,
        SENSOR_PIO,
        SENSOR_REO,
        HIKVISION,
        HMD,
        HWKIOSK,
        HWKIOSK_EST,
        SELLAFEN_SIDE,
    }

    public enum RuleType
    {
        /// <summary>
        /// Values 0–3 serve as keys in teePosTextDic.
        /// </summary>
        Stroke,
        Match,
        FourBall,
        FourSome
    }
    public enum TeeType
    {
        WHITE=0,
        RED,
        BLUE,
        BLACK,
        GREEN,
        Iron,
        Gold,
        Champ,
        BACK,
        PEG,
    }

    public enum PlayStyle
    {
        Individual,
        TeamMatch,
        SingleGameNoSubMoney,
    }

    public enum PlayerLevel
    {
        Beginner,
        Amateur,
        Pro,
        Tourpro
    }

    public enum WindType
    {
        None,       //바람 없음
        Weak,       //약
        Normal,     //보통
        Strong      //강
    }




    public enum GroundAttributes
    {
        green,
        teeground,
        fairway,
        fairway_drivingrange,
        lightrough,
        heavyrough,
        apron,
        bunker,
        common,
        waterhazard,
        concrete,       //포장된 곳은 이쪽.
        holecup,
        outofbound,
        treetrunk,
        treebrush,
        perfect_elasticity,     //완전 반사 처리.
        inelastic,              //비탄성 충돌
        dirtroad,           //비포장
        road,               //포장된
        outofbound_safe,
        Hazard,
        Building,
        NONE,
        PuttingGreen,
        BRIDGE,
        PENALTYAREA,
        OUTLINE,
        SCREENOUTLINE,
        TeeHead,
        BackGround,
        DIRECT,
        ROUGH_A,
        ROUGH_B,
        ROUGH_C,
        ROUGH_D,
        OBSTACLE,
        LAKE,
        SAND_POT,
        BUNKER_TEE,
        Grass1,
        Grass2,
        Grass3,
        WaterHazard_Front,
        WaterHazard_Side,
        NoMove,
        Multi,
        // Each bottom bar's own name for a lie it shows as "other": not the rough, concrete or tree the ball reports.
        LowRough,
        Flatby,
        TRAPPED_TREE,
    }



    public enum EffectType
    {
        HitBunker,
        HitFairway,
        HitRough,
        HitWater,
        ShotBunker,
        ShotFairway,
        ShotRough,
        ShotTee,
        Fx_Bunker,
        Fx_Drive_Grass,
        Fx_Grass,
        Fx_Soil,
        Fx_Soil_Hit,
        Fx_Stonewall,
        Fx_Water,
        Fx_Wire_Hit,
    }


    /// <summary>
    /// Names only nine attributes. Every other value, such as concrete, fairway_drivingrange or
    /// NONE, reads as "HAZARD".
    /// </summary>
    public static string GetAttributeName(GroundAttributes attr)
    {
        switch (attr)
        {
            case GroundAttributes.green: return "GREEN";
            case GroundAttributes.teeground: return "TEE GROUND";
            case GroundAttributes.fairway: return "FAIRWAY";
            case GroundAttributes.lightrough: return "LIGHT ROUGH";
            case GroundAttributes.heavyrough: return "HEAVY ROUGH";
            case GroundAttributes.apron: return "APRON";
            case GroundAttributes.bunker: return "BUNKER";
            case GroundAttributes.waterhazard: return "WATER HAZARD";
            case GroundAttributes.outofbound: return "OB";

            default: return "HAZARD";
        }
    }

    /// <summary>
    /// Putter gets 0 and Driver 2700. Wood2–3 get 3600 and Wood4–5 get 4300. All other codes,
    /// including Wood6, irons, wedges and Error, fall to the default of 4800, so the −999 start
    /// value is always replaced.
    /// </summary>
    public static int GetFixedBackSpin(Define.ClubTypeZentetix clubType)
    {
        int value = -999;

        switch (clubType)
        {
            case Define.ClubTypeZentetix.Putter: value = 0; break;
            case Define.ClubTypeZentetix.Driver: value = 2700; break;
            case Define.ClubTypeZentetix.Wood2:
            case Define.ClubTypeZentetix.Wood3: value = 3600; break;
            case Define.ClubTypeZentetix.Wood4:
            case Define.ClubTypeZentetix.Wood5: value = 4300; break;
            default: value = 4800; break;
        }

        return value;
    }
}
