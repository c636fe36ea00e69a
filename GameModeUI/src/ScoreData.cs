/// <summary>
/// Base for the game-mode score stores. Init creates the NearPin or LongDrive store as the shared
/// Instance, and IsBetterScore ranks one score against another by the sign of their difference and
/// compareType.
/// </summary>
public abstract class ScoreData
{
    public enum ScoreCompareType : int
    {
        Better,
        Worse,
        Same,
    }

    protected enum ScoreType : int
    {
        HigherIsBetter,
        LowerIsBetter,
    }

    public static ScoreData Instance
    {
        get;
        private set;
    }

    public static void Init(Define.GameMode mode)
    {
        switch (mode)
        {
            case Define.GameMode.NearPin:
                Instance = new NearPinScore();
                break;

            case Define.GameMode.LongDrive:
                Instance = new LongDriveScore();
                break;

            // Other modes leave Instance unchanged.
            default:
                return;
        }
    }

    protected ScoreType compareType;

    public ScoreCompareType IsBetterScore(double score, double compareScore)
    {
        double d = score - compareScore;

        // With score 250 and compareScore 230, d is 20, which gives Better under HigherIsBetter
        // and Worse under LowerIsBetter. Equal values, or a NaN, give Same.
        if (d > 0)
        {
            if (ScoreType.HigherIsBetter == compareType)
            {
                return ScoreCompareType.Better;
            }
            return ScoreCompareType.Worse;
        }
        else if (d < 0)
        {
            if (ScoreType.HigherIsBetter == compareType)
            {
                return ScoreCompareType.Worse;
            }
            return ScoreCompareType.Better;
        }
        return ScoreCompareType.Same;
    }

    public ScoreCompareType IsBetterScore(int score, int compareScore)
    {
        // The int and float overloads widen to double and share the same rule.
        return IsBetterScore((double)score, (double)compareScore);
    }

    public ScoreCompareType IsBetterScore(float score, float compareScore)
    {
        return IsBetterScore((double)score, (double)compareScore);
    }
}
