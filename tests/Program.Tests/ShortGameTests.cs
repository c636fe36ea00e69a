using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Part 006's short games and contests: each manager scores a stopped ball as Stroke does after it
// stops (shot counted, remaining distance set, hole-end rule, then the manager's stop step), and ranks the
// players into points from Define's score tables when the hole ends.
[Collection("Engine")]
public class ShortGameTests
{
    // The steps of Stroke's after-stop scoring the managers write, for a ball stopped remain metres
    // from the cup (holed or not).
    private static void Stop(Stroke manager, Ball ball, int player, float remain, bool holed = false)
    {
        Type stroke = typeof(Stroke);
        BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(Ball).GetField("bHoleIn", flags).SetValue(ball, holed);
        RoundInfo.Instance.NowPlayer = player;
        PlayerInfo.Instance.SetRemainDistance(player, remain);
        var args = new object[] { PlayerInfo.Instance.GetTheNumberOfShot(player) + 1, Define.GroundAttributes.green };
        stroke.GetMethod("CheckHoleEnd", flags).Invoke(manager, args);
        PlayerInfo.Instance.SetTheNumberOfShot(player, (int)args[0]);
        stroke.GetMethod("StopTheBall", flags).Invoke(manager, null);
    }

    private static void SetScores(Stroke manager)
    {
        typeof(Stroke).GetMethod("SetScores", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
    }

    private static int[] Scores(int players)
    {
        var scores = new int[players];
        for (int i = 0; i < players; i++)
            scores[i] = PlayerInfo.Instance.GetScore(i + 1, RoundInfo.Instance.CurrentHole);
        return scores;
    }

    // Ground of the attribute that name gives, its top at centre's height, over the hole's bounds; the ball's
    // rays hit every layer.
    private static void Lay(Ball ball, string name, Vector3 size, Vector3 centre)
    {
        var ground = new GameObject(name);
        ground.AddComponent<BoxCollider>().size = size;
        ground.transform.position = centre + new Vector3(0f, -0.5f, 0f);
        var inbound = new GameObject("Inbound_1") { layer = LayerMask.NameToLayer("Inbound") };
        inbound.AddComponent<BoxCollider>().size = size;
        inbound.transform.position = centre + new Vector3(0f, -5f, 0f);
        typeof(Ball).GetField("layerMask", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ball, (LayerMask)~0);
    }

    private static void Play(Action<Ball> test)
    {
        GameFiles.Use(root =>
        {
            using (new GameHost(withServer: false))
            {
                VSE_Setting.i.vse_data.concede = 1f;
                // The ball the managers ask whether it was holed and where it lies (its Awake needs the shipped data, not copied here).
                Ball ball = new GameObject("Ball").AddComponent<Ball>();
                typeof(Ball).GetProperty("Instance").SetValue(null, ball);
                try { test(ball); }
                finally { typeof(Ball).GetProperty("Instance").SetValue(null, null); }
            }
        });
    }

    [Theory]
    [InlineData(typeof(ApproachStrokeManager))]
    [InlineData(typeof(PuttingStrokeManager))]
    public void TheStrokeGamesEndAtTheCupTheConcedeOrFiveShotsAndPayTheFewestShots(Type type)
    {
        Play(ball =>
        {
            GameFiles.LoadRound(4);
            var manager = (Stroke)new GameObject("Manager").AddComponent(type);

            Stop(manager, ball, 1, 5f);
            Assert.Equal(Define.PlayerState.TeeShot, PlayerInfo.Instance.GetState(1));
            // Inside the concede the putt not taken is counted.
            Stop(manager, ball, 1, 0.8f);
            Assert.Equal(Define.PlayerState.HoleEnd, PlayerInfo.Instance.GetState(1));
            Assert.Equal(3, PlayerInfo.Instance.GetTheNumberOfShot(1));
            // Holed: no putt is added.
            Stop(manager, ball, 2, 0f, holed: true);
            Assert.Equal(1, PlayerInfo.Instance.GetTheNumberOfShot(2));
            // Right at the concede is conceded.
            Stop(manager, ball, 3, 4f);
            Stop(manager, ball, 3, 1f);
            Assert.Equal(3, PlayerInfo.Instance.GetTheNumberOfShot(3));
            for (int shot = 1; shot <= 5; shot++)
                Stop(manager, ball, 4, 4f);
            Assert.Equal(Define.PlayerState.HoleEnd, PlayerInfo.Instance.GetState(4));
            Assert.Equal(5, PlayerInfo.Instance.GetTheNumberOfShot(4));

            // Shots 3, 1, 3, 5: first 5 points, the tied second 3 each, and fourth (one behind three) 0.
            SetScores(manager);
            Assert.Equal(new[] { 3, 5, 3, 0 }, Scores(4));
        });
    }

    [Fact]
    public void APuttThatStopsOnTheGreenIsPlayedFromWhereItStopped()
    {
        Play(ball =>
        {
            GameFiles.LoadRound(1);
            var manager = new GameObject("Manager").AddComponent<PuttingStrokeManager>();
            Lay(ball, "GRN_1", new Vector3(40f, 1f, 40f), Vector3.zero);
            RoundInfo.Instance.NowPlayer = 1;
            var stop = new Vector3(2f, 0f, 5f);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The round and the putt's path, as the manager holds them once its scenes have loaded.
            typeof(Stroke).GetField("RoundInfo", flags).SetValue(manager, RoundInfo.Instance);
            typeof(Stroke).GetField("lastShotTraj", flags).SetValue(manager, new System.Collections.Generic.List<Vector3> { new Vector3(0f, 0f, -5f), stop });
            typeof(Stroke).GetMethod("SetLastBallPosition", flags).Invoke(manager, new object[] { stop });
            Assert.Equal(stop, PlayerInfo.Instance.GetBallPosition(1));
        });
    }

    [Theory]
    [InlineData(typeof(ApproachNearManager))]
    [InlineData(typeof(PuttingNearManager))]
    public void TheNearGamesKeepEachPlayersNearestOfTwoShotsAndPayTheNearest(Type type)
    {
        Play(ball =>
        {
            GameFiles.LoadRound(3);
            var manager = (Stroke)new GameObject("Manager").AddComponent(type);
            // Left from the hole before: the first shot records its distance whatever it is.
            PlayerInfo.Instance.SetNearestDistance(1, 0.5f);

            Stop(manager, ball, 1, 3f);
            Assert.Equal(Define.PlayerState.TeeShot, PlayerInfo.Instance.GetState(1));
            Assert.Equal(3f, PlayerInfo.Instance.GetNearestDistance(1));
            Stop(manager, ball, 1, 5f);
            Assert.Equal(Define.PlayerState.HoleEnd, PlayerInfo.Instance.GetState(1));
            Assert.Equal(3f, PlayerInfo.Instance.GetNearestDistance(1));
            Stop(manager, ball, 2, 4f);
            Stop(manager, ball, 2, 2f);
            Assert.Equal(2f, PlayerInfo.Instance.GetNearestDistance(2));
            Stop(manager, ball, 3, 2f);
            Stop(manager, ball, 3, 0f, holed: true);
            Assert.Equal(0f, PlayerInfo.Instance.GetNearestDistance(3));

            SetScores(manager);
            Assert.Equal(new[] { 1, 3, 5 }, Scores(3));
            // Ties share the better points.
            PlayerInfo.Instance.SetNearestDistance(2, 0f);
            SetScores(manager);
            Assert.Equal(new[] { 1, 5, 5 }, Scores(3));
        });
    }

    [Fact]
    public void TheNearestPinContestKeepsEachPlayersNearestInItsScorerAndPaysTheNearest()
    {
        Play(ball =>
        {
            GameFiles.LoadRound(3);
            ScoreData.Init(Define.GameMode.NearPin);
            var score = (NearPinScore)ScoreData.Instance;
            int hole = RoundInfo.Instance.GetCurrentHoleIdx();
            var manager = new GameObject("Manager").AddComponent<NearPinManager>();

            Stop(manager, ball, 1, 3f);
            Assert.Equal(Define.PlayerState.TeeShot, PlayerInfo.Instance.GetState(1));
            Stop(manager, ball, 1, 5f);
            Assert.Equal(Define.PlayerState.HoleEnd, PlayerInfo.Instance.GetState(1));
            Assert.Equal(3f, score.GetDistance(1, hole));
            Stop(manager, ball, 2, 4f);
            Stop(manager, ball, 2, 2f);
            Assert.Equal(2f, score.GetDistance(2, hole));
            Stop(manager, ball, 3, 2.5f);
            Stop(manager, ball, 3, 0f, holed: true);
            Assert.Equal(0f, score.GetDistance(3, hole));

            SetScores(manager);
            Assert.Equal(new[] { 1, 3, 5 }, Scores(3));
            Assert.Equal(3, score.GetBestPlayer(hole));
        });
    }

    [Fact]
    public void TheLongDriveContestKeepsEachDrivesDistanceAndEndsAPlayerAfterFiveDrives()
    {
        Play(ball =>
        {
            GameFiles.LoadRound(2);
            ScoreData.Init(Define.GameMode.LongDrive);
            var score = (LongDriveScore)ScoreData.Instance;
            var manager = new GameObject("Manager").AddComponent<LongDriveManager>();
            // The drive stops on the fairway, inside the hole's bounds.
            Lay(ball, "FWY_1", new Vector3(100f, 1f, 400f), new Vector3(0f, 0f, 200f));
            ball.transform.position = new Vector3(0f, 0f, 250f);

            ball.TotalDistance = 250f;
            Stop(manager, ball, 1, 0f);
            ball.TotalDistance = 270f;
            Stop(manager, ball, 1, 0f);
            Assert.Equal(250f, score.GetDistance(1, 1));
            Assert.Equal(270f, score.GetDistance(1, 2));
            Assert.Equal(Define.PlayerState.TeeShot, PlayerInfo.Instance.GetState(1));
            for (int drive = 3; drive <= 5; drive++)
                Stop(manager, ball, 1, 0f);
            Assert.Equal(Define.PlayerState.HoleEnd, PlayerInfo.Instance.GetState(1));
        });
    }
}
