using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using G = Define.GroundAttributes;
using S = Define.ScoreType;

// The course round's rules (RoundingManager and the Stroke rules it plays by).
[Collection("Engine")]
public class RoundRulesTests
{
    // The round manager with its protected rules reachable.
    private class Rules : RoundingManager
    {
        public S ScoreTerm(int shots, int par) { return GetScoreTerm(shots, par); }
        public int Overshot(G ground, int shots) { CheckOvershot(ground, ref shots); return shots; }
        public int HoleEnd(G ground, int shots) { CheckHoleEnd(ref shots, ground); return shots; }
        public int Decide(int hole) { return DecidePlayer(hole); }
        public void Drop(Vector3 ball, List<Vector3> path) { lastShotTraj = path; SetLastBallPosition(ball); }
    }

    // A round manager in a started game (the driving range's map: fairway all over, hole 1's cup at z 250, par 4),
    // loaded as the scene loader loads it.
    private static void InRound(System.Action<Rules, PlayerInfo> test, int players = 1)
    {
        GameModeTests.InGameFolder(game =>
        {
            GameModeTests.StartDrivingRange(game, players);
            var rules = new GameObject("Round").AddComponent<Rules>();
            rules.LoadedAllScenes();
            test(rules, PlayerInfo.Instance);
        });
    }

    // CheckHoleEnd, par 4 (double par 8): ground, the ball's distance to the cup (the remaining distance, in metres; shown and judged in yards),
    // the shots with this one and the concede -> the shots recorded and whether the hole ends.
    // From PLAYING (OB: from TEEOFF, which an unfinished OB hole keeps).
    [Fact]
    public void TheHoleEndsOnTheGreenNearTheCupAtDoubleParOrInsideTheConcede()
    {
        var table = new (G ground, float dist, int shots, float concede, int recorded, bool ends)[]
        {
            (G.green, 3f, 3, 1.5f, 4, true),     // on the green within 5: one more stroke
            (G.green, 4f, 7, 1.5f, 8, true),
            (G.fairway, 4f, 3, 1.5f, 4, true),   // off the green within 5: one more
            (G.fairway, 15f, 3, 1.5f, 5, true),  // within 20: two more
            (G.fairway, 15f, 7, 1.5f, 9, true),  //   (not capped off the green)
            (G.fairway, 30f, 3, 1.5f, 3, false), // farther: play on
            (G.green, 30f, 3, 1.5f, 3, false),   //   on the green with fairway between it and the cup too
            (G.fairway, 30f, 6, 1.5f, 6, false),
            (G.fairway, 30f, 7, 1.5f, 8, true),  // one short of double par: double par
            (G.fairway, 30f, 3, 40f, 4, true),   // inside the concede: one more
            (G.outofbound, 30f, 4, 1.5f, 4, false),
        };
        InRound((rules, players) =>
        {
            foreach (var row in table)
            {
                var start = row.ground == G.outofbound ? Define.PlayerState.TeeShot : Define.PlayerState.SecondShot;
                players.SetState(1, start);
                players.SetConcede(1, row.concede);
                players.SetRemainDistance(1, row.dist);
                Ball.Instance.Position = new Vector3(0f, 0f, 250f - row.dist);
                Assert.Equal((row.ground, row.dist, row.shots, row.recorded), (row.ground, row.dist, row.shots, rules.HoleEnd(row.ground, row.shots)));
                Assert.Equal((row.ground, row.dist, row.shots, row.ends ? Define.PlayerState.HoleEnd : start == Define.PlayerState.TeeShot ? start : Define.PlayerState.SecondShot),
                    (row.ground, row.dist, row.shots, players.GetState(1)));
            }
        });
    }

    [Theory]
    [InlineData(1, 5, S.HoleInOne)]
    [InlineData(1, 3, S.HoleInOne)]
    [InlineData(2, 5, S.Albatross)]
    [InlineData(3, 5, S.Eagle)]
    [InlineData(2, 3, S.Birdie)]
    [InlineData(4, 4, S.Par)]
    [InlineData(5, 4, S.Bogey)]
    [InlineData(6, 4, S.DoubleBogey)]
    [InlineData(7, 4, S.TrippleBogey)]
    [InlineData(9, 5, S.Quadruple)]
    [InlineData(8, 4, S.DoublePar)]
    [InlineData(6, 3, S.DoublePar)]
    public void TheScoreIsNamedAgainstPar(int shots, int par, S expected)
    {
        using (new GameHost(withServer: false))
            Assert.Equal(expected, new GameObject("Round").AddComponent<Rules>().ScoreTerm(shots, par));
    }

    [Theory]
    [InlineData(G.waterhazard, 4)]
    [InlineData(G.outofbound, 4)]
    [InlineData(G.bunker, 3)]
    [InlineData(G.fairway, 3)]
    [InlineData(G.green, 3)]
    public void WaterAndObCostAPenaltyStroke(G ground, int expected)
    {
        using (new GameHost(withServer: false))
            Assert.Equal(expected, new GameObject("Round").AddComponent<Rules>().Overshot(ground, 3));
    }

    // DecidePlayer, three players on the fairway: their distances to the cup, who has finished the hole (E) or is
    // paused (P), their shots, the hole -> who plays next (-1: all finished, the hole changes).
    // Scores: hole 1 3/4/4, hole 2 5/4/4; a tie goes to the better score on the holes before, then the lower number.
    [Fact]
    public void TheFarthestPlayerStillPlayingGoesNext()
    {
        var table = new (int[] dist, string state, int[] shots, int hole, int next)[]
        {
            (new[] { 100, 150, 50 }, "---", new[] { 2, 2, 2 }, 1, 2),
            (new[] { 100, 150, 50 }, "-E-", new[] { 2, 2, 2 }, 1, 1),
            (new[] { 100, 150, 10 }, "EP-", new[] { 2, 2, 2 }, 1, 3),
            (new[] { 100, 150, 10 }, "-P-", new[] { 2, 2, 2 }, 1, 1),
            (new[] { 100, 150, 10 }, "EEE", new[] { 2, 2, 2 }, 1, -1),
            (new[] { 150, 150, 50 }, "---", new[] { 3, 2, 2 }, 1, 2),  // same distance: fewer shots
            (new[] { 150, 150, 50 }, "---", new[] { 2, 3, 2 }, 1, 1),
            (new[] { 150, 150, 50 }, "---", new[] { 2, 2, 2 }, 3, 2),  // same shots: hole 2's better score
            (new[] { 150, 150, 50 }, "---", new[] { 2, 2, 2 }, 2, 1),  //   hole 1's
            (new[] { 50, 150, 150 }, "---", new[] { 2, 2, 2 }, 3, 2),  //   all equal: the lower number
        };
        InRound((rules, players) =>
        {
            int[][] scores = { new[] { 3, 5 }, new[] { 4, 4 }, new[] { 4, 4 } };
            foreach (var row in table)
            {
                for (int p = 1; p <= 3; p++)
                {
                    players.SetScore(p, 1, scores[p - 1][0]);
                    players.SetScore(p, 2, scores[p - 1][1]);
                    players.SetBallPosition(p, new Vector3(0f, 0f, 250f - row.dist[p - 1]));
                    players.SetState(p, row.state[p - 1] == 'E' ? Define.PlayerState.HoleEnd : Define.PlayerState.SecondShot);
                    players.SetPause(p, row.state[p - 1] == 'P');
                    players.SetTheNumberOfShot(p, row.shots[p - 1]);
                }
                Assert.Equal((row.dist[0], row.state, row.hole, row.next), (row.dist[0], row.state, row.hole, rules.Decide(row.hole)));
            }
        }, players: 3);
    }

    // SetLastBallPosition: the shot flew straight from the tee (z 0) to z 200, 50 short of the cup, and stopped in a
    // patch (z 189.5 to 210.5) of this ground -> where the next shot is played from. Water, bunker and a green cut
    // off from the cup by other ground are dropped back along the path, farther from the cup, 4 from the water's
    // edge or the ball; fairway and cart path are played as they lie; OB, and a path with no spot on it (from z 195),
    // go back to the shot's start (z 5).
    [Fact]
    public void TheBallIsDroppedBackAlongItsPathOrPlayedAsItLies()
    {
        var table = new (string patch, int pathFrom, float expectedZ)[]
        {
            (null, 0, 200f),
            ("OB", 0, 5f),  // at x 80, outside the hole's area
            ("ROD_path", 0, 200f),
            ("HZD_pond", 0, 186f),
            ("BNK_sand", 0, 189f),
            ("GRN_green", 0, 189f),
            ("BNK_sand", 195, 5f),
        };
        InRound((rules, players) =>
        {
            players.SetStartShotPosition(1, new Vector3(0f, 0f, 5f));
            // The hole's area (as a course map has it: an "Inbound" layer object named for the hole, under the ground).
            var area = new GameObject("Inbound_1") { layer = LayerMask.NameToLayer("Inbound") };
            area.transform.position = new Vector3(0f, -1f, 125f);
            area.AddComponent<BoxCollider>().size = new Vector3(100f, 0.2f, 300f);
            foreach (var row in table)
            {
                GameObject patch = null;
                if (row.patch != null && row.patch != "OB")
                {
                    patch = new GameObject(row.patch);
                    patch.transform.position = new Vector3(0f, 0f, 200f);
                    patch.AddComponent<BoxCollider>().size = new Vector3(20f, 0.2f, 21f);
                }
                rules.Drop(new Vector3(row.patch == "OB" ? 80f : 0f, 0f, 200f), Enumerable.Range(row.pathFrom, 201 - row.pathFrom).Select(z => new Vector3(0f, 0f, z)).ToList());
                Assert.Equal((row.patch, row.pathFrom, row.expectedZ), (row.patch, row.pathFrom, players.GetBallPosition(1).z));
                Assert.Equal(250f - row.expectedZ, players.GetRemainDistance(1), 3);
                if (patch != null) Object.DestroyImmediate(patch);
            }
        });
    }

    // The round as the course screen starts it: two holes of Wingedfoot for two players, the first player first, the
    // minimap showing the hole. Each hole is played from its tees with short device shots (a few metres): the player
    // farther from the cup plays, a player's hole ends one shot before double par (scored double par), the hole's scores
    // are saved to the players' file, the round goes on to hole 2 and ends after it.
    [Fact]
    public void TheRoundIsPlayedHoleByHoleToItsEnd()
    {
        GameModeTests.InGameFolder(game =>
        {
            Stroke round = GameModeTests.StartMode(game, NewUIModeSelect.MODE.Course, data => data.SelectModeCourseAll(0, 2), "READYTOSHOT", 2);
            Assert.IsType<RoundingManager>(round);
            Assert.Equal("Wingedfoot", RoundInfo.Instance.CCName);
            Assert.Equal(new[] { 1, 2 }, RoundInfo.Instance.HoleInfo);
            Assert.Equal(1, RoundInfo.Instance.NowPlayer);
            StandIn.Frame();
            Assert.True(GUIManager.Instance.IsShow<UI_Minimap>());
            foreach (int hole in new[] { 1, 2 })
            {
                Assert.Equal(hole, RoundInfo.Instance.CurrentHole);
                Vector3 cup = GameObject.Find("marks/hole_" + hole + "/hole_cup").transform.position;
                for (int p = 1; p <= 2; p++)
                {
                    Vector3 tee = GameObject.Find("marks/hole_" + hole + "/" + PlayerInfo.Instance.GetTeeType(p).ToString().ToLower()).transform.position;
                    Assert.Equal(tee.z, PlayerInfo.Instance.GetBallPosition(p).z, 2);
                    Assert.Equal(Vector3.Distance(tee, cup), PlayerInfo.Instance.GetRemainDistance(p), 0);
                }
                int par = CCInfo.Instance.holeData[hole].Par;
                var shots = new int[3];
                while (RoundInfo.Instance.CurrentHole == hole && round._CurrentState != "ENDING")
                {
                    int player = RoundInfo.Instance.NowPlayer, other = 3 - player;
                    if (PlayerInfo.Instance.GetState(other) != Define.PlayerState.HoleEnd && shots[other] > 0)
                        Assert.True(PlayerInfo.Instance.GetRemainDistance(player) >= PlayerInfo.Instance.GetRemainDistance(other));
                    GameModeTests.PlayShot(round, 8, 10);
                    shots[player]++;
                }
                Assert.Equal(new[] { 0, par * 2 - 1, par * 2 - 1 }, shots);
                var saved = new System.Xml.XmlDocument();
                saved.Load(Application.dataPath + "/../XML/PlayerInfo.xml");
                foreach (int p in new[] { 1, 2 })
                    Assert.Equal((par * 2).ToString(), saved.SelectSingleNode("PlayerInfos/Player" + p + "/Score").InnerText.Split(',')[hole - 1]);
            }
            Assert.Equal("ENDING", round._CurrentState);
        });
    }
}
