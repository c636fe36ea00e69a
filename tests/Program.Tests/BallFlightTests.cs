using System.Linq;
using Xunit;

// The two trajectory engines (002 and 009) and the samplers built on the older one (009, 005).
public class BallFlightTests
{
    [Fact]
    public void NetEngineGivesCarryApexRunAndPathForAShot()
    {
        var btm = new BTM.NET.ELSAVEL();
        btm.Initialize();
        btm.SetBallSpeed(70);
        btm.SetLaunchAngle(12);
        btm.SetLaunchDirection(0);
        btm.SetBackSpin(2700);
        btm.SetSideSpin(300);
        int points = btm.GetTrajectory();

        Assert.Equal(672, points);
        Assert.Equal(240.45, btm.GetCarryDistance(), 2);
        Assert.Equal(11.32, btm.GetCarrySide(), 2);
        Assert.Equal(28.04, btm.GetApexHeight(), 2);
        Assert.Equal(20.46, btm.GetRunDistance(), 2);
        Assert.Equal(btm.GetCarryDistance() + btm.GetRunDistance(), btm.GetTotalDistance(), 6);
        Assert.Equal(0.05, btm.GetT(5), 9);
        Assert.True(btm.GetZ(5) > 0 && btm.GetY(5) > btm.GetZ(5));
    }

    [Fact]
    public void NetEngineRejectsZeroSpeedAndTooLongAFlight()
    {
        var btm = new BTM.NET.ELSAVEL();
        btm.Initialize();
        btm.SetLaunchAngle(45);
        btm.SetBackSpin(13000);
        btm.SetBallSpeed(0);
        Assert.Equal(-1, btm.GetTrajectory());
        Assert.Equal(0, btm.GetNumberOfPoints());
        btm.SetBallSpeed(400);
        Assert.Equal(-4, btm.GetTrajectory());
    }

    [Fact]
    public void OlderEngineSampledEveryTwentiethPointByBothSamplers()
    {
        var vse = new BTM.VSEBTM();
        double carry = vse.GetTrajectory(70, 12, 0, 2700, 300);
        Assert.Equal(244.07, carry, 2);
        Assert.Equal(337, vse.trajN);
        Assert.Equal(263.91, vse.GetTotalDistance(), 2);

        // 005's BallTrajectory runs the same engine through BTModel, with the side angle last.
        var sampler = VCBallTrajectoryModel.BallTrajectory.Instance();
        sampler.GetTrajectory(70, 12, 2700, 300, 0);
        Assert.Equal(vse.trajN, sampler.trajN);
        Assert.Equal(vse.trajZ.Take(vse.trajN), sampler.trajZ.Take(sampler.trajN));
        // Downrange is trajZ and height trajY; the flight ends close to the carry.
        Assert.Equal(28.23, sampler.trajY.Max(), 2);
        Assert.InRange(sampler.trajZ[sampler.trajN - 1], 240, carry);

        // A shot the engine refuses leaves no points.
        sampler.GetTrajectory(0, 12, 2700, 0, 0);
        Assert.Equal(0, sampler.trajN);
    }
}
