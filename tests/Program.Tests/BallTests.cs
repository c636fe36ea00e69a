using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The ball (004): a shot from the sensor, the hole cup, the green's slope grid, and the rolling friction table.
[Collection("Engine")]
public class BallTests
{
    // The terrain's height rises gx per metre along x and gz along z from its corner at (-160, 0, -20).
    private static float Height(float x, float z, float gx, float gz) { return gx * (x + 160f) + gz * (z + 20f); }

    // A round as Stroke sets it up: the program started, a terrain of one ground texture, the camera aiming
    // along +z, the sensor, and the ball from the bundles dropped on the ground at the origin.
    private static Ball Course(GameHost game, string ground, float gx = 0f, float gz = 0f)
    {
        game.Start();
        Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "1.ChooseMode", 900));
        var data = new TerrainData { heightmapResolution = 33, size = new Vector3(320f, 32f, 320f) };
        var heights = new float[33, 33];
        for (int z = 0; z < 33; z++)
            for (int x = 0; x < 33; x++)
                heights[z, x] = Height(x * 10f - 160f, z * 10f - 20f, gx, gz) / 32f;
        data.SetHeights(0, 0, heights);
        data.terrainLayers = new[] { new TerrainLayer { diffuseTexture = new Texture2D(1, 1) { name = ground } } };
        var terrain = new GameObject("Terrain");
        terrain.transform.position = new Vector3(-160f, 0f, -20f);
        terrain.AddComponent<Terrain>().terrainData = data;
        terrain.AddComponent<TerrainCollider>();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        HWSensor.StartSensor(Define.SENSOR_TYPE.SENSOR_DEFAULT);
        var ball = AssetBundleInfo.i.GetGameObject("Ball").GetComponent<Ball>();
        ball.DropTheBall(new Vector3(0f, 40f, 0f), true);
        return ball;
    }

    [Fact]
    public void ASensorShotFliesTheEnginesCarryThenBouncesRollsAndStops()
    {
        using (var game = new GameHost())
        {
            var ball = Course(game, "FWY_grass");
            HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Driver);
            Assert.True(HWSensor.Instance.OnShotDataAvailable(1, 70, 12, 0, 2700, 300, 25, 1013.25, 0, 0));
            float carry = ((HWDefault)HWSensor.Instance).GetCarryDistance();
            int points = HWSensor.Instance.trajCount;
            StandIn.RunFrames(100);
            // A shot while the ball flies is refused and leaves its flight alone.
            Assert.False(HWSensor.Instance.OnShotDataAvailable(1, 50, 20, 0, 4000, 0, 25, 1013.25, 0, 0));
            Assert.True(StandIn.RunUntil(() => ball.bBounded, 400));

            // One sensor point a 0.02 s step; the replay starts at point 1, so the ball lands up to two steps
            // of launch travel (2.8 m) short of the engine's carry.
            Assert.InRange(Time.time - ball.shotTime, (points - 3) * 0.02f, (points + 1) * 0.02f);
            Assert.InRange(ball.carryDistance, carry - 2.8f, carry);
            Assert.True(StandIn.RunUntil(() => !ball.IsMoving(), 1000));
            Assert.Equal(Define.GroundAttributes.fairway, ball.GroundAttributes);
            Assert.Equal(ball.BallRadius + 0.001f, ball.Position.y, 3);
            // Bounces and roll take it on, less far than the engine's own run (20.5 m) of this shot.
            Assert.InRange(ball.RollDistance, 0.01f, ball.TotalDistance - ball.carryDistance);
            Assert.InRange(ball.TotalDistance, carry, carry + 20f);
        }
    }

    [Fact]
    public void ASlowPuttOverTheCupIsHoledAndAFastOneRunsPast()
    {
        using (var game = new GameHost())
        {
            var ball = Course(game, "GRN_green");
            // The engine's capsule scaled to a 108 mm cup, 103 mm deep, its rim level with the green 3 m ahead.
            var cup = new GameObject("hole_cup") { layer = LayerMask.NameToLayer("Holecup") };
            cup.transform.localScale = Vector3.one * 0.108f;
            cup.transform.position = new Vector3(0f, -0.0486f, 3f);
            cup.AddComponent<CapsuleCollider>();
            cup.AddComponent<HolecupController>();
            GameObject holed = null;
            ball.SetHoleInCallback(g => holed = g);
            HWSensor.Instance.SetClubType(Define.ClubTypeZentetix.Putter);
            Assert.True(Ball.IsPuttingMode());

            Assert.True(HWSensor.Instance.OnShotDataAvailable(1, 2.15, 0, 0, 0, 0, 25, 1013.25, 0, 0));
            Assert.True(StandIn.RunUntil(() => holed != null, 300));
            Assert.Same(cup, holed);
            Assert.True(ball.IsHoleIn());
            Assert.InRange(ball.Position.y, -0.13f, -0.08f);
            // Holed by the cup's walls and floor, not by the 2 s stuck-ball rule.
            Assert.Empty(StandIn.AnalyticsEvents);

            holed = null;
            ball.DropTheBall(new Vector3(0f, 1f, 0f), true);
            Assert.True(HWSensor.Instance.OnShotDataAvailable(1, 4, 0, 0, 0, 0, 25, 1013.25, 0, 0));
            Assert.True(StandIn.RunUntil(ball.IsMoving, 5) && StandIn.RunUntil(() => !ball.IsMoving(), 600));
            Assert.Null(holed);
            Assert.False(ball.IsHoleIn());
            Assert.InRange(ball.Position.z, 6f, 20f);
            Assert.Equal(ball.BallRadius + 0.001f, ball.Position.y, 3);
        }
    }

    [Fact]
    public void TheGreenGridTakesItsPointsFromTheTerrainsHeights()
    {
        using (var game = new GameHost())
        {
            var ball = Course(game, "GRN_green", 0.03f, 0.02f);
            var grid = AssetBundleInfo.i.GetObjectComponent<GridController>("GreenGrid");
            var hole = new Vector3(0f, Height(0f, 4f, 0.03f, 0.02f), 4f);
            grid.Show(ball.Position, hole, hole, true);
            StandIn.Frame();

            // 4 m to the hole gives 5 + 6 rows past the first: 12 rows of 5 segments and 11 of 6 between the
            // rows, each drawn twice.
            Vector3[] drawn = StandIn.GLVertices;
            Assert.Equal(2 * 2 * (12 * 5 + 11 * 6), drawn.Length);
            // Every point but the first corner lies 15 mm over the terrain under it.
            foreach (Vector3 v in drawn.Take(drawn.Length / 2).Where(v => v != drawn[0]))
                Assert.Equal(Height(v.x, v.z, 0.03f, 0.02f) + 0.015f, v.y, 0.001);
            Assert.InRange(drawn.Max(v => v.y) - drawn.Min(v => v.y), 0.3f, 0.4f);
        }
    }

    [Fact]
    public void RollingFrictionBlendsBetweenTheTablesSpeedsAndKeepsTheLastRateAboveThem()
    {
        var material = new Foundation.PhysicalMaterial();
        float between = 1f, above = 1f;
        // rolling_const.xml: 1 m/s -> 1.2, 1.5 m/s -> 1.1, 10 m/s -> 0.8.
        material.Get_CF(1.25f, ref between);
        material.Get_CF(12f, ref above);
        Assert.Equal(1.15f, between, 4);
        Assert.Equal(0.8f, above, 4);
    }
}
