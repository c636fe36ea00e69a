using UnityEngine;
using Xunit;
using G = Define.GroundAttributes;
using S = Define.ScoreType;

// Issue 6, job 9: the course round's rules (RoundingManager and the Stroke rules it plays by).
[Collection("Engine")]
public class RoundRulesTests
{
    // The round manager with its protected rules reachable.
    private class Rules : RoundingManager
    {
        public S ScoreTerm(int shots, int par) { return GetScoreTerm(shots, par); }
        public int Overshot(G ground, int shots) { CheckOvershot(ground, ref shots); return shots; }
    }

    [Theory]
    [InlineData(1, 5, S.HOLEINONE)]
    [InlineData(1, 3, S.HOLEINONE)]
    [InlineData(2, 5, S.ALBATROSS)]
    [InlineData(3, 5, S.EAGLE)]
    [InlineData(2, 3, S.BIRDIE)]
    [InlineData(4, 4, S.PAR)]
    [InlineData(5, 4, S.BOGEY)]
    [InlineData(6, 4, S.DOUBLEBOGEY)]
    [InlineData(7, 4, S.TRIPLEBOGEY)]
    [InlineData(9, 5, S.QUADRUPLEBOGEY)]
    [InlineData(8, 4, S.OOPS)]
    [InlineData(6, 3, S.OOPS)]
    public void TheScoreIsNamedAgainstPar(int shots, int par, S expected)
    {
        using (new GameHost(withServer: false))
            Assert.Equal(expected, new GameObject("Round").AddComponent<Rules>().ScoreTerm(shots, par));
    }

    [Theory]
    [InlineData(G.WATER, 4)]
    [InlineData(G.OB, 4)]
    [InlineData(G.BUNKER, 3)]
    [InlineData(G.FAIRWAY, 3)]
    [InlineData(G.GREEN, 3)]
    public void WaterAndObCostAPenaltyStroke(G ground, int expected)
    {
        using (new GameHost(withServer: false))
            Assert.Equal(expected, new GameObject("Round").AddComponent<Rules>().Overshot(ground, 3));
    }
}
