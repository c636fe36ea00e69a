/*
 * Keeps one `GameInfo` object alive across scene loads and holds the game's settings and session
 * state in static properties. `Awake` lets the first instance claim `Instance` and destroys any
 * later copy. The first instance then resets every setting to its default and creates an empty
 * player list and a new session. Most settings pair a label-to-number dictionary with a `_Value`
 * property that holds the chosen number. Because the settings are static they can be read without
 * the instance, but they hold their defaults only after the first `Awake` has run.
 */
using System.Collections.Generic;
using UnityEngine;


public class GameInfo : MonoBehaviour
{
    /// <summary>
    /// A plain holder that pairs a name with a hole count through public fields.
    /// </summary>
    public class CCData
    {
        public string ccName;
        public int holeCount;

        public CCData( string ccName, int holeCount )
        {
            this.ccName = ccName;
            this.holeCount = holeCount;
        }
    }

    /// <summary>
    /// Members count up from `NONE` = 0 to `OB` = 13, and `FindFieldType` accepts exactly these
    /// numbers, so adding a member widens the accepted codes.
    /// </summary>
    public enum FieldType
    {
        NONE = 0,
        APRON,
        GREEN,
        FAIRWAY,
        TEE_GROUND,
        ROUGH,
        ROAD,
        GREEN_BUNKER,
        FAIRWAY_BUNKER,
        BUNKER,
        WATER,
        BUILDING,
        BRIDGE,
        OB,
    }

    /// <summary>
    /// Assigned only by the first instance to wake; later duplicates leave it unchanged.
    /// </summary>
    public static GameInfo Instance { get; private set; }
    /// <summary>
    /// Not touched by `Awake`, so it starts at 0 and keeps whatever value it is given across
    /// scenes.
    /// </summary>
    public static int GameMode { get; set; }

    /// <summary>
    /// Game 싱글톤 생성 후 Init 데이터
    /// </summary>
    void Awake()
    {
        // Duplicates destroy themselves and return before the Config calls below.
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Every setting here is static and gets set to its default on the singleton's Awake.
        ConfigConcedeDistance();
        ConfigGreenHardnes();
        ConfigHoleEndCondifion();
        ConfigMulligan();
        ConfigPuttingDifficultlyValue();
        ConfigStartHole();
        ConfigTotalGameHole();
        ConfigGameSettingFilterOption();

        // `ListPlayer` belongs to the instance, so other code reaches it through `Instance`;
        // destroyed duplicates return early and never get a list.
        ListPlayer = new List<BasePlayer>();
        
        CurrSession = new SessionModel();
        CurrChampionshipId = "";
    }

    #region 환경설정 Filter
    public static Dictionary<string, int> FilterOption { get; set; }
    public static int FilterOption_Value { get; set; }
    private static void ConfigGameSettingFilterOption()
    {
        // Each `Config` method builds a fresh dictionary, so running it again discards earlier
        // contents; `Dictionary.Add` throws on a repeated key, so labels must stay unique.
        FilterOption = new Dictionary<string, int>();
        FilterOption.Add("Popularity", 1);
        FilterOption.Add("Difficulty", 2);
        FilterOption.Add("New Arrival", 3);

        // The default filter is Popularity, value 1.
        FilterOption_Value = FilterOption["Popularity"];
    }
    #endregion

    #region 환경설정 Fast, Medium, Easy
    public static Dictionary<string, int> PuttingDifficultly { get; set; }
    public static int PuttingDifficultly_Value { get; set; }
    private static void ConfigPuttingDifficultlyValue()
    {
        PuttingDifficultly = new Dictionary<string, int>();
        // Numbers rise with difficulty, from `Easy` at 0 to `Fast` at 2, in the reverse of
        // insertion order.
        PuttingDifficultly.Add("Fast", 2);
        PuttingDifficultly.Add("Medium", 1);
        PuttingDifficultly.Add("Easy", 0);

        // The default putting difficulty is Easy, value 0.
        PuttingDifficultly_Value = PuttingDifficultly["Easy"];
    }
    #endregion

    #region 환경설정 Hard, Normal, Soft
    public static Dictionary<string, int> GreenHardnes { get; set; }
    public static int GreenHardnes_Value { get; set; }
    private static void ConfigGreenHardnes()
    {
        GreenHardnes = new Dictionary<string, int>();
        GreenHardnes.Add("Hard", 2);
        GreenHardnes.Add("Normal", 1);
        GreenHardnes.Add("Soft", 0);

        // The default green hardness is `Normal`, value 1.
        GreenHardnes_Value = GreenHardnes["Normal"];
    }
    #endregion

    #region 환경설정 Hole End Condition
    public static Dictionary<string, int> HoleEndCondition { get; set; }
    public static int HoleEndCondition_Value { get; set; }
    private static void ConfigHoleEndCondifion()
    {
        HoleEndCondition = new Dictionary<string, int>();
        HoleEndCondition.Add("Cup in", 0);
        HoleEndCondition.Add("Double par", 1);
        HoleEndCondition.Add("Bogey", 2);
        HoleEndCondition.Add("Double Bogey", 3);

        // The default hole end condition is Cup in, value 0.
        HoleEndCondition_Value = HoleEndCondition["Cup in"];
    }
    #endregion

    #region 환경설정 ConcedeDistance

    public static float ConcedeDistance_Value { get; set; }
    private static void ConfigConcedeDistance()
    {
        // A concede distance of 0 is the default.
        ConcedeDistance_Value = 0.0f;
    }
    #endregion

    #region 환경설정 Mulligan
    public static int Mulligan_Value { get; set; }
    private static void ConfigMulligan()
    {
        // The mulligan setting has no option dictionary; it starts at 1 and accepts any integer.
        Mulligan_Value = 1;
    }
    #endregion

    #region 환경설정 Start hole
    public static int StartHole_Value { get; set; }
    private static void ConfigStartHole()
    {
        // Play starts at hole 1 by default; nothing here checks it against `TotalGameHole_Value`.
        StartHole_Value = 1;
    }
    #endregion

    #region 환경설정 Total game hole
    public static Dictionary<string, int> TotalGameHoleCondition { get; set; }
    public static int TotalGameHole_Value { get; set; }
    private static void ConfigTotalGameHole()
    {
        TotalGameHoleCondition = new Dictionary<string, int>();
        TotalGameHoleCondition.Add("6 Hole", 6);
        TotalGameHoleCondition.Add("9 Hole", 9);
        TotalGameHoleCondition.Add("18 Hole", 18);

        // A full round of 18 holes is the default.
        TotalGameHole_Value = TotalGameHoleCondition["18 Hole"];
    }

    #endregion

    #region Field Type
    /// <summary>
    /// For example, 2 returns `GREEN`, and both 14 and -1 return `OB` because they are not defined
    /// members.
    /// </summary>
    public static GameInfo.FieldType FindFieldType( int nFieldType )
    {
        // Defined field codes map to their type; any other value maps to OB.
        if( System.Enum.IsDefined( typeof(GameInfo.FieldType), nFieldType ) )
        {
            return (GameInfo.FieldType)nFieldType;
        }

        return GameInfo.FieldType.OB;
    }
    #endregion

    public static SessionModel CurrSession { get; set; }
    public static string CurrChampionshipId { get; set; }
    /// <summary>
    /// `CurrCourseId` and `UserToken` are not reset in `Awake`, so they stay null until assigned.
    /// </summary>
    public static string CurrCourseId { get; set; }
    public static string UserToken { get; set; }

    public List<BasePlayer> ListPlayer;
}
