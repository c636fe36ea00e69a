/*
 * Checks that a round's and its players' state survives SaveToXML and a reload through
 * GameFiles.LoadRound, and how GetEvenScore writes a score against par. The first test changes the
 * loaded RoundInfo and PlayerInfo singletons, saves both, reads the raw player file, then reloads
 * and compares. The second builds a round without a server and steps GetEvenScore through a hole
 * change, a par-3 game and another mode.
 */
using System.Xml;
using UnityEngine;
using Xunit;

// Part 006's round and players (RoundInfo.xml, PlayerInfo.xml) with scores per hole, and the score
// shown against par.
[Collection("Engine")]
public class RoundTests
{
    [Fact]
    public void ARoundAndItsPlayersScoresAreSavedAndReadBack()
    {
        GameFiles.Use(root =>
        {
            VSE_Setting.i.vse_data.concede = 1.5f;
            GameFiles.LoadRound(2);
            RoundInfo round = RoundInfo.Instance;
            Assert.Equal("Wingedfoot", round.CCName);
            Assert.Equal(Define.GameMode.ROUNDING, round.GameMode);
            Assert.Equal(18, round.GameHoleCount);
            PlayerInfo players = PlayerInfo.Instance;
            Assert.Equal("Player 2", players.GetAlias(2));
            // The concede comes from the settings, not from the file.
            Assert.Equal(1.5f, players.GetConcede(1));

            round.CurrentHole = 12;
            // Dropping the first nine entries leaves holes 10 to 18, which the reload must give
            // back along with the current hole.
            round.HoleInfo.RemoveRange(0, 9);
            round.SaveToXML();
            players.SetScore(1, 10, 4);
            players.SetScore(1, 11, 6);
            players.SetAlias(2, "Lee");
            players.SetBallPosition(2, new Vector3(1.5f, 0f, -20.25f));
            players.SaveToXML();

            var xml = new XmlDocument();
            xml.Load(root + "/XML/PlayerInfo.xml");
            // Hole numbers are one-based: hole 10's 4 is the tenth of the 18 comma-separated
            // entries, and holes never scored stay 0.
            Assert.Equal("0,0,0,0,0,0,0,0,0,4,6,0,0,0,0,0,0,0", xml.SelectSingleNode("PlayerInfos/Player1/Score").InnerText);

            GameFiles.LoadRound(2);
            Assert.Equal(12, RoundInfo.Instance.CurrentHole);
            Assert.Equal(new[] { 10, 11, 12, 13, 14, 15, 16, 17, 18 }, RoundInfo.Instance.HoleInfo);
            players = PlayerInfo.Instance;
            Assert.Equal(6, players.GetScore(1, 11));
            // The total adds every saved hole score, here 4 + 6.
            Assert.Equal(10, players.GetTotalScore(1));
            Assert.Equal("Lee", players.GetAlias(2));
            // Unity's Vector3 == compares within a small tolerance, so float rounding through the
            // file does not fail the check.
            Assert.True(players.GetBallPosition(2) == new Vector3(1.5f, 0f, -20.25f));
        });
    }

    [Fact]
    public void TheScoreIsShownAgainstTheParOfTheHolesPlayed()
    {
        using (new GameHost(withServer: false))
        {
            CCInfo.Load("Wingedfoot");
            new RoundInfo();
            RoundInfo round = RoundInfo.Load();
            Assert.Equal("-", round.GetEvenScore(5));
            // At hole 1, which is par 4, 5 strokes show as +1 when the flag is set.
            Assert.Equal("+1", round.GetEvenScore(5, true));

            // Holes 1 to 3 are par 4, 4 and 3.
            round.CurrentHole = 4;
            // 11 strokes against 4 + 4 + 3 = 11 show as even, "0".
            Assert.Equal("0", round.GetEvenScore(11));
            Assert.Equal("-2", round.GetEvenScore(13, true));

            // A par-3 game counts only the par-3 holes.
            Singleton<GameSystem>.Instance.IsPar3Game = true;
            round.HoleInfo.RemoveRange(0, 2);
            // 5 strokes against the par-3 hole show as +2.
            Assert.Equal("+2", round.GetEvenScore(5));

            // Other modes show the strokes.
            round.GameMode = Define.GameMode.NearPin;
            Assert.Equal("5", round.GetEvenScore(5));
        }
    }
}
