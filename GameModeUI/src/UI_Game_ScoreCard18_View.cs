/*
 * 18-hole scorecard view that uses UI_Game_ScoreCard unchanged under its own type.
 */
using UnityEngine;
using BRAVATIA.Event;

public class UI_Game_ScoreCard18_View : UI_Game_ScoreCard
{
}
