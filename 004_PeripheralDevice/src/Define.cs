using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared constants, enums and lookup helpers for the simulator; all members are static and the
/// class holds no per-instance state.
/// </summary>
public class Define
{
    public static readonly string KEYPAD_GRID_FUNC = "KEYPAD_GRID";
    public static readonly string DoTesterMode = "DoTesterMode";
    public static readonly string ON_ENTER_HOLECUP_TRIGGER = "ON_ENTER_HOLECUP_TRIGGER";
    public static readonly string ON_LEAVE_HOLECUP_TRIGGER = "ON_LEAVE_HOLECUP_TRIGGER";
    
    public const float TopViewShowTime = 10.0f;
    public const int StrokeShotMaxCount = 5;
    public const int NearShotMaxCount = 2;

    /// <summary>
    /// Multiplying by this turns a 0-255 channel value into Unity's 0-1 colour range, e.g. 128 *
    /// inv255 ≈ 0.502.
    /// </summary>
    static readonly float inv255 = 1.0f / 255.0f;
    public static readonly int maxPlayerCount = 6;
    public static float nowSlopeOfIP; // loft angle of the current shot, set by Stroke
    public static int ScreenRenderTextureWidth = 1536;
	public static int ScreenRenderTextureHeight = 768;
	public static TextureFormat ScreenTextureFormat = TextureFormat.ARGB32;
	public static RenderTextureFormat ScreenRenderTextureFormat = RenderTextureFormat.ARGB32;
    
    /// <summary>
    /// Indexed by result rank: first place gets 5, second 3, third 1, the rest 0. Six entries match
    /// maxPlayerCount.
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
        CN_KOR = KOR,
        JAPAN,
        CN_JPN = JAPAN,
		USA,
		CN_USA = USA,
		AUST,
		CN_AUS = AUST,
		DOMI,
		CN_DOM = DOMI,
    }
    public enum Language
    {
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
        ON = NiceOn,
        NiceShot,
        NICE_SHOT_YES = NiceShot,
        Nice = NiceShot,
        NicePutting,
        Putting = NicePutting,
        NiceAproach,
        Aproach = NiceAproach,
        GoodShot,
        Shot = GoodShot,
    }


    /// <summary>
    /// Values 500 and up are practice sub-modes kept apart from the main modes; code that stores or
    /// compares these numbers depends on them staying fixed.
    /// </summary>
    public enum GameMode
    {
        NONE = 0,
        ROUNDING = 1,       // 라운딩
        ROUND = ROUNDING,
        Course = ROUNDING,
        REAL_GOLF = ROUNDING,
        Game_Real = ROUNDING,
        StrokePlay = ROUNDING,
        BASIC = ROUNDING,
        DRIVINGRANGE = 2,   // 드라이빙 레인지
        DrivingRange = DRIVINGRANGE,
        DRIVING_RANGE = DRIVINGRANGE,
        RANGE = DRIVINGRANGE,
        GreenAttackRange = 3,
        GREEN_ATTACK = GreenAttackRange,
        CourseTeeShot = 4,
        COURSE = CourseTeeShot,
        TEE = CourseTeeShot,
        Putting = 5,
        Pro = 6,
		FieldTraining = 7,  // 필드 훈련
		FIELD_TRAINING = FieldTraining,

        Putting_Near = 500,	//방향성
        PuttingNear = Putting_Near,
        Putting_Stroke = 501,
        PuttingStroke = Putting_Stroke,

        Approach_Near = 510,
        ApproachNear = Approach_Near,
        Approach_Stroke = 511,
        ApproachStroke = Approach_Stroke,

        NearPin = 512,
        Game_NearPin = NearPin,
        LongDrive = 513,
        Game_LongDrive = LongDrive,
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
    /// Maps a setting index to a text-table id; the UI looks up the localized label by that id.
    /// </summary>
    public static readonly Dictionary<int, int> levelTextDic = new Dictionary<int, int>
    {
        { 0 ,2000 },
        { 1 ,2001 },
        { 2 ,2002 },
        { 3, 2003 }
    };
	/// <summary>
	/// Keyed by the RuleType number, so reordering RuleType changes which label each rule gets.
	/// </summary>
	public static readonly Dictionary<int,int> teePosTextDic = new Dictionary<int, int>
	{
		{(int)RuleType.Match, 2011},{(int)RuleType.Stroke,2010},{(int)RuleType.FourBall,2012},{(int)RuleType.FourSome,2013}
	};
	/// <summary>
	/// Keys are tee heights in steps of 10, not indexes 0-5; a lookup with an in-between height
	/// finds no entry.
	/// </summary>
	public static readonly Dictionary<int, int> teeHeightTextDic = new Dictionary<int, int>
	{
		{0, 2020},{10, 2021},{20, 2022},{30, 2023},{40, 2024}, {50, 2025}
	};

	
	/// <summary>
	/// Text ids run downward as the index rises, matching mulliganValueDic where index 0 means 3
	/// mulligans and index 3 means none.
	/// </summary>
	public static readonly Dictionary<int,int> mulliganTextDic = new Dictionary<int, int>
	{
		{0, 2033},{1,2032},{2,2031},{3,2030}
	};

	
	public static readonly Dictionary<int, int> concedeTextDic = new Dictionary<int, int>
	{
		{0, 2040},{1,2041},{2,2042},{3,2043},{4,2044},{5,2045},{6,2046}
	};

    public static readonly Dictionary<int, int> puttingLvTextDic = new Dictionary<int, int>
	{
		{0, 2047},{1,2048},{2,2049},{3,2050}
	};

	/// <summary>
	/// Index to mulligan count: 0 gives 3, 3 gives 0. It must keep the same keys as
	/// mulliganTextDic.
	/// </summary>
	public static readonly Dictionary<int, int> mulliganValueDic = new Dictionary<int, int>
	{
		{0, 3},{1,2},{2,1},{3,0}
    };

	/// <summary>
	/// Index to concede distance in half steps: index 4 gives 2.0. The keys match concedeTextDic.
	/// </summary>
	public static readonly Dictionary<int, float> concedeValueDic = new Dictionary<int, float>
	{
		{0, 0},{1,0.5f},{2,1f},{3,1.5f},{4,2f},{5,2.5f}, { 6,3}
    };

    public static readonly Dictionary<int, int> mainSearchDic = new Dictionary<int, int>
	{
		{(int)MainSearchType.All, 1120 }, { (int)MainSearchType.Country, 1121 }
	};

    /// <summary>
    /// Key 0 (All) maps to null because there is no sub-search; callers must check for null before
    /// reading the inner table.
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
    /// Mutable global state shared across scenes; the bf/af pairs hold before- and after-adjustment
    /// shot values.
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

    public static readonly Dictionary<int, int> mulliganTextDic_2 = new Dictionary<int, int> {
        { 0, 3 },
        { 1, 2 },
        { 2, 1 },
        { 3, 0 }
    };

    public static readonly float ShotForce = 100.0f;
    public static readonly int maxLongDriveShotCount = 5;

    /// <summary>
    /// Score multipliers by how close the ball finishes: a hole-in counts 10, within 5 m 5, within
    /// 10 m 2, within 15 m 1.
    /// </summary>
    public static readonly int mulScoreHoleIn = 10;
    public static readonly int mulScoreIn5m = 5;
    public static readonly int mulScorein10m = 2;
    public static readonly int mulScorein15m = 1;




    public static readonly string lastSavedDailyDateKey = "DailyDateKey";
    public static readonly string lastSavedDailyCountKey = "DailyCountKey";
    public static readonly string lastSavedDailyGameDataKey = "DailyGameDataKey";

    public static bool bIsAnalyerVCOn = true;
    public static bool bIsPromode = false;
    public static float fPromodeAddY = 1.3f;


    public enum ClubType
    {
        Driver = 0,
        Wood,
        Iron,
        Wedge,
        Putter,
    }
   

    public enum ScoreType // 스코어 타입
    {
        HoleInOne = 0,   // 홀인원
        HOLEINONE = HoleInOne,
        Albatross,      // 알바트로스
        ALBATROSS = Albatross,
        Eagle,          // 이글
        EAGLE = Eagle,
        Birdie,         // 버디
        BIRDIE = Birdie,
        Par,            // 파
        PAR = Par,
        Bogey,          // 보기
        BOGEY = Bogey,
        DoubleBogey,    // 더블보기
        DOUBLEBOGEY = DoubleBogey,
        TrippleBogey,   // 트리플보기
        TRIPLEBOGEY = TrippleBogey,
        Quadruple,		//쿼드러플
        QUADRUPLEBOGEY = Quadruple,
        DoublePar,		//더블파
        OOPS = DoublePar,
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
		Adventure = Type1,
		Type2,
		Ktties = Type2,
		Type3,
		Thoughts = Type3,
		Type4,
		Palace = Type4,
		Type5,
		Type6
	}
		
    public enum PlayerState {
        TeeShot,
        TEEOFF = TeeShot,
        READY = TeeShot,
        Ready = TeeShot,
        READY_TO_SHOT = TeeShot,
        ReadyToShot = TeeShot,
        Shot = TeeShot,
        SHOT = TeeShot,
        SecondShot,
        PLAYING = SecondShot,
        HoleEnd,
        GOAL = HoleEnd,
        HOLEEND = GOAL,
        HOLE_OUT = GOAL,
        INHOLE = GOAL,
        End = GOAL,
        Complete = GOAL,
        ALLDONE = GOAL,
        SCORE_MAIN = GOAL,
        GameEndWait = GOAL,
        Normal,
    }

    public enum SoundEffect
    {
        PLAYERREADY=0,
        Etc_Player_Ready = PLAYERREADY,
        DRIVER,
        Shot_Driver = DRIVER,
        IRON,
        Shot_Iron = IRON,
        PUTTING,
        SWING_PUTTER = PUTTING,
        Shot_Putting = PUTTING,
        SAND,
        Shot_Sand = SAND,
        BALLROCK,
        Ground_Soft = BALLROCK,
        BALLFWAY1,
        Ground_FWay1 = BALLFWAY1,
        BALLFWAY2,
        Ground_FWay2 = BALLFWAY2,
        BALLFWAY3,
        Ground_FWay3 = BALLFWAY3,
        BALLGREEN1,
        Ground_Green1 = BALLGREEN1,
        BALLGREEN2,
        Ground_Green2 = BALLGREEN2,
        BALLRUF1,
        Ground_Rough1 = BALLRUF1,
        BALLRUF2,
        Ground_Rough2 = BALLRUF2,
        BALLRUF3,
        Ground_Rough3 = BALLRUF3,
        BALLSAND1,
        Ground_Sand1 = BALLSAND1,
        BALLSAND2,
        Ground_Sand2 = BALLSAND2,
        BALLSAND3,
        Ground_Sand3 = BALLSAND3,
        HOLECUP,
        HOLEIN = HOLECUP,
        Ground_Flag = HOLECUP,
        WATER,
        BOUND_WATER = WATER,
        Ground_Water = WATER,
        BALLBRUSH,
        Ground_Light_Rough = BALLBRUSH,
        BALLLEAF,
        Ground_No_Object = BALLLEAF,
        MISS1,
        Etc_Miss1 = MISS1,
        MISS2,
        Etc_Miss2 = MISS2,
        Click,
        Ui_Click = Click,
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
        ct_forest = Forest,
        River,
        ct_river = River,
        Hilly,
        ct_hilly = Hilly,
        Mountain,
        ct_mountain = Mountain,
        Coast,
        ct_coastal = Coast,
        City,
        ct_urban = City,
        DrivingRange = 7,
        ct_practice = DrivingRange,
    }

    public enum CAMERA_MODE
    {
        CAMERA_MODE_ERROR,
        CAMERA_MODE_FRONT,
        CAMERA_MODE_NORMAL,
        None,
        NoDelay,
    }

   

    /// <summary>
    /// Player numbers start at 1. Any number outside 1-6, including 0, falls back to player 1's
    /// colour.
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
    /// Same 1-based numbering and fallback as GetPlayerBallColor, with a separate palette for the
    /// UI.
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

    public static Color GetColor(int r, int g, int b)
    {
        return new Color(r * inv255, g * inv255, b * inv255);
    }

    public static Color GetColor(int r, int g, int b, int a)
    {
        return new Color(r * inv255, g * inv255, b * inv255, a * inv255);
    }

    /// <summary>
    /// Numbers are not contiguous: 10-12 and 29 are unused, and Util7 is 28, not 29. Keep the
    /// values fixed, since the sensor side maps to these numbers.
    /// </summary>
    public enum ClubTypeZentetix
    {
        Error = 0,
        Driver = 1,
        LD = Driver,
        CLUB_WOOD_1 = Driver,
        DRIVER = Driver,
        D_Driver = Driver,
        W1 = Driver,
        DR = Driver,
        W1_pro = Driver,
        Wood2 = 2,
        CLUB_WOOD_2 = Wood2,
        _2W = Wood2,
        Wood3 = 3,
        CLUB_WOOD_3 = Wood3,
        _3W = Wood3,
        W_3 = Wood3,
        W3 = Wood3,
        WD3 = Wood3,
        Wood4 = 4,
        CLUB_WOOD_4 = Wood4,
        _4W = Wood4,
        W_4 = Wood4,
        W4 = Wood4,
        Wood5 = 5,
        CLUB_WOOD_5 = Wood5,
        _5W = Wood5,
        W_5 = Wood5,
        W5 = Wood5,
        Wood6 = 6,
        _6W = Wood6,
        W6 = Wood6,
        Wood7 = 7,
        CLUB_WOOD_7 = Wood7,
        _7W = Wood7,
        W_7 = Wood7,
        W7 = Wood7,
        Wood8 = 8,
        Wood9 = 9,
        CLUB_WOOD_9 = Wood9,
        W_9 = Wood9,
        Iron3 = 13,
        CLUB_IRON_3 = Iron3,
        _3I = Iron3,
        I_3 = Iron3,
        I3 = Iron3,
        Iron4 = 14,
        CLUB_IRON_4 = Iron4,
        _4I = Iron4,
        I_4 = Iron4,
        I4 = Iron4,
        IR4 = Iron4,
        Iron5 = 15,
        CLUB_IRON_5 = Iron5,
        _5I = Iron5,
        I_5 = Iron5,
        I5 = Iron5,
        IR5 = Iron5,
        Iron6 = 16,
        CLUB_IRON_6 = Iron6,
        _6I = Iron6,
        I_6 = Iron6,
        I6 = Iron6,
        IR6 = Iron6,
        Iron7 = 17,
        CLUB_IRON_7 = Iron7,
        _7I = Iron7,
        I_7 = Iron7,
        I7 = Iron7,
        IR7 = Iron7,
        IRON7 = Iron7,
        IRON_7 = Iron7,
        I_7Iron = Iron7,
        Iron8 = 18,
        _8I = Iron8,
        I_8 = Iron8,
        I8 = Iron8,
        IR8 = Iron8,
        Iron9 = 19,
        CLUB_IRON_9 = Iron9,
        _9I = Iron9,
        I9 = Iron9,
        IR9 = Iron9,
        PW = 20,
        GW = 21,
        CLUB_WEDGE_52 = GW,
        AW = GW,
        SW = 22,
        CLUB_WEDGE_56 = SW,
        WEDGE = SW,
        LW = 23,
        CLUB_WEDGE_LOB = LW,
        Util2 = 24,
        _2U = Util2,
        U2 = Util2,
        Util3 = 25,
        _3U = Util3,
        U3 = Util3,
        UT3 = Util3,
        Util4 = 26,
        _4U = Util4,
        U4 = Util4,
        UT4 = Util4,
        Util5 = 27,
        _5U = Util5,
        U5 = Util5,
        Util7 = 28,
        U7 = Util7,
        Putter = 30,
        CLUB_PUTTER = Putter,
        PAT = Putter,
        PUTTER = Putter,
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
    /// Folds detailed clubs into the five broad kinds. Utilities become Wood, and fairway woods
    /// count as Driver. Wood6 and Error are not listed, so they reach the log and the Driver
    /// fallback.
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
    /// Matching is case-sensitive; only the putter accepts both spellings. W2, W8, W9 and Util6
    /// have no code, and anything unknown gives Error.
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
    /// Chooses the language from the OS setting, not from the Language enum. Anything other than
    /// Korean or Japanese falls back to English, and a club not listed returns an empty string.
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
                // The club number is the last character of the enum name, e.g. Wood3 gives '3'.
                // This only works while each number stays a single digit at the end of the name.
                str = clubType.ToString();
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
    /// Short codes in the same format GetClubTypeFromString reads, e.g. Iron7 gives "I7". Wood8 and
    /// Wood9 return an empty string here.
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
    /// Suggests a club from carry distance in metres. Each band's upper edge is inclusive, e.g. 80
    /// gives LW and 80.1 gives SW, and anything above 190 gives Wood3. Negative or zero distances
    /// give LW.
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
        Stroke,
        Match,
        FourBall,
        FourSome
    }
    public enum TeeType
    {
        WHITE=0,
        White = WHITE,
        RED,
        Red = RED,
        BLUE,
        Blue = BLUE,
        BLACK,
        Black = BLACK,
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
        NONE = None,
        Weak,       //약
        WEAK = Weak,
        Normal,     //보통
        NORMAL = Normal,
        Strong,      //강
        STRONG = Strong,
    }




    public enum GroundAttributes
    {
        green,
        Green = green,
        GREEN = green,
        GRN = green,
        Grass = GRN,
        teeground,
        Tee = teeground,
        TBA = Tee,
        TEE_GROUND = Tee,
        TeeGround = Tee,
        fairway,
        FWay = fairway,
        FAIRWAY = fairway,
        Fairway = fairway,
        FAIR_WAY = Fairway,
        FWY = Fairway,
        fairway_drivingrange,
        lightrough,
        LightRough = lightrough,
        LIGHT_ROUGH = LightRough,
        heavyrough,
        Rough = heavyrough,
        RGH = Rough,
        ROUGH = Rough,
        HEAVY_ROUGH = Rough,
        HeavyRough = Rough,
        apron,
        FRG = apron,
        DeepByRough = apron,
        CONNECTION = apron,
        Apron = apron,
        bunker,
        Sand = bunker,
        BNK = Sand,
        SAND = Sand,
        SandBunker = Sand,
        BUNKER = Sand,
        Bunker = Sand,
        common,
        Elsewhere = common,
        ETC = common,
        waterhazard,
        Water = waterhazard,
        RIVER = Water,
        WaterHazard = Water,
        WATER = Water,
        concrete,       //포장된 곳은 이쪽.
        Rock = concrete,
        STONEWALL = Rock,
        CONCRETE = Rock,
        holecup,
        Hole = holecup,
        outofbound,
        OB = outofbound,
        treetrunk,
        Tree = treetrunk,
        TREE = Tree,
        treebrush,
        perfect_elasticity,     //완전 반사 처리.
        inelastic,              //비탄성 충돌
        dirtroad,           //비포장
        road,               //포장된
        CARTPATH = road,
        outofbound_safe,
        BOUNDARY = outofbound_safe,
        Hazard,
        HAZARD = Hazard,
        Building,
        NONE,
        DEFAULT = NONE,
        HighByRough = NONE,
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
        Bounding_Bunker = HitBunker,
        HitFairway,
        Bounding_Fairway = HitFairway,
        HitRough,
        Bounding_Rough = HitRough,
        HitWater,
        Shot_Water = HitWater,
        ShotBunker,
        Shot_Bunker = ShotBunker,
        ShotFairway,
        Shot_Ordinary = ShotFairway,
        ShotRough,
        Shot_RoughShallow = ShotRough,
        ShotTee,
        Bounding_Tee = ShotTee,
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
    /// Only the main surface kinds get their own label; every other attribute, including
    /// fairway_drivingrange and concrete, shows as "HAZARD".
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
    /// Back spin per club; anything not listed, such as irons and wedges, gets 4800. The -999 start
    /// value is always overwritten, since default covers every case.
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
