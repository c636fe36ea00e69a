/// <summary>
/// 6-hole scorecard view that uses UI_Game_ScoreCard unchanged under its own type.
/// </summary>
public class UI_Game_ScoreCard6_View : UI_Game_ScoreCard
{
}
