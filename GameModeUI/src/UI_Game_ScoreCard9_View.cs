/// <summary>
/// 9-hole scorecard view that uses UI_Game_ScoreCard unchanged under its own type.
/// </summary>
public class UI_Game_ScoreCard9_View : UI_Game_ScoreCard { }
