using Xunit;

// Part 006's contest scorers: the mode picks the near-pin or the long-drive scorer, which names the
// best player and ranks the players from their distances.
[Collection("Engine")]
public class ContestScoreTests
{
    [Fact]
    public void TheNearPinScorerRanksTheNearestFirst()
    {
        GameFiles.Use(root =>
        {
            GameFiles.LoadRound(3);
            ScoreData.Init(Define.GameMode.NearPin);
            var score = Assert.IsType<NearPinScore>(ScoreData.Instance);
            score.SetDistance(1, 0, 4.2f);
            score.SetDistance(2, 0, 2.5f);
            score.SetDistance(3, 0, 6f);
            score.SetDistance(1, 1, 1.5f);
            score.SetDistance(3, 1, 1.5f);

            Assert.Equal(2, score.GetBestPlayer(0));
            // A player with no distance yet (0) is not the nearest, and a tie goes to the first player.
            Assert.Equal(1, score.GetBestPlayer(1));
            Assert.Equal(1, score.GetBestPlayer());
            int hole = 0;
            float distance = 0;
            Assert.True(score.TryGetBestDistanceAndHoleIdx(3, ref hole, ref distance));
            Assert.Equal(1, hole);
            Assert.Equal(1.5f, distance);
            // Ties share a rank.
            Assert.Equal(1, score.GetRank(1));
            Assert.Equal(3, score.GetRank(2));
            Assert.Equal(1, score.GetRank(3));

            // Without a distance a player has no rank.
            GameFiles.LoadRound(4);
            Assert.Equal(-1, score.GetRank(4));

            // Other modes keep the scorer.
            ScoreData.Init(Define.GameMode.DRIVINGRANGE);
            Assert.Same(score, ScoreData.Instance);
        });
    }

    [Fact]
    public void TheLongDriveScorerRanksTheLongestFirst()
    {
        GameFiles.Use(root =>
        {
            GameFiles.LoadRound(3);
            ScoreData.Init(Define.GameMode.LongDrive);
            var score = Assert.IsType<LongDriveScore>(ScoreData.Instance);
            score.SetDistance(1, 1, 280f);
            score.SetDistance(1, 2, -1f);
            score.SetDistance(2, 1, 300f);
            score.SetDistance(3, 1, 250f);
            score.SetDistance(3, 2, 280f);

            Assert.Equal(2, score.GetBestPlayer(1));
            // Out of bounds (-1) loses to any drive, a shot not played counts as out of bounds, and a
            // tie goes to the first player.
            Assert.Equal(3, score.GetBestPlayer(2));
            Assert.Equal(1, score.GetBestPlayer(3));
            Assert.Equal(2, score.GetBestPlayer());
            Assert.Equal(280f, score.GetBestDistance(1));
            int shot = 0;
            float distance = 0;
            Assert.True(score.TryGetBestShot(3, ref shot, ref distance));
            Assert.Equal(2, shot);
            Assert.Equal(280f, distance);
            // Ties share a rank.
            Assert.Equal(2, score.GetRank(1));
            Assert.Equal(1, score.GetRank(2));
            Assert.Equal(2, score.GetRank(3));
            Assert.Equal(-1, score.GetBestDistance(4));
        });
    }
}
