using JallaRen;
using Xunit;

// Air, wind and ball-step physics of part 001, checked against numbers worked by hand.
public class PhyzTests
{
    [Fact]
    public void AirDensityAndViscosityFollowWalkerAndSutherland()
    {
        var phyz = new Phyz();
        phyz.air_init(20, 0, 0);
        // Dry air at 20 C and sea level: z = 0.999643, 3.48374 * 101325 / (z * 293.15) / 1000.
        Assert.Equal(1.20456, phyz.Density, 4);
        // Sutherland at 527.67 R gives 1.83694e-5 Pa s; divided by the density.
        Assert.Equal(1.52499e-5, phyz.Viscosity, 9);
        // Warm, humid air high up is thinner.
        phyz.air_init(30, 0.8, 1000);
        Assert.True(phyz.Density < 1.05);
    }

    [Fact]
    public void WindGrowsWithHeightByThePowerLawAndIsZeroWhenCalmOrBelowGround()
    {
        var phyz = new Phyz();
        phyz.wind_init(new vector3(3, 0, 4));
        // n = 0.37 - 0.0881 ln 5 = 0.22821; 5 * 2^n = 5.8569 along (4, 0, 3) / 5 in engine axes.
        vector3 wind = phyz.get_wind(20);
        Assert.Equal(5.8569, wind.length(), 3);
        Assert.Equal(0.8 * 5.8569, wind.x, 3);
        Assert.Equal(0.6 * 5.8569, wind.z, 3);
        Assert.Equal(5.0, phyz.get_wind(10).length(), 9);
        Assert.Equal(0.0, phyz.get_wind(-1).length());
        phyz.wind_init(new vector3(0, 0, 0));
        Assert.Equal(0.0, phyz.get_wind(20).length());
    }

    private static Phyz Ball(double vx, double vy, double vz, double spinX = 0, double spinZ = 3000)
    {
        var phyz = new Phyz();
        phyz.ball_prop(0.02135f, 0.04593f, 1);
        phyz.air_init(20, 0, 0);
        phyz.ball_init(new vector3(0, 0, 0), new vector3(vx, vy, vz), new vector3(spinX, 0, spinZ));
        return phyz;
    }

    [Fact]
    public void RungeKuttaStepIsExactlyBallisticWithoutAirAndSlowerWithIt()
    {
        var phyz = Ball(0, 10, 30);
        phyz.fc = 0;
        vector3 delta = phyz.RungeKutta(0.01, 1, 1);
        // v dt + g dt^2 / 2, returned in the caller's axis order.
        Assert.Equal(0.3, delta.z, 9);
        Assert.Equal(0.1 - 0.00049, delta.y, 9);
        Assert.Equal(0.0, delta.x, 9);
        Assert.Equal(10 - 0.098, phyz.Velocity.y, 9);
        Assert.Equal(30.0, phyz.Velocity.x, 9);

        var withAir = Ball(0, 10, 30);
        withAir.RungeKutta(0.01, 1, 1);
        Assert.True(withAir.Speed < phyz.Speed);
    }

    [Fact]
    public void ZeroSpinLaunchStepsWithoutNaNAndABallAtRestHasNoSpinRatio()
    {
        // No spin: no lift, so only gravity and drag act.
        var phyz = Ball(0, 10, 30, 0, 0);
        phyz.RungeKutta(0.01, 1, 1);
        Assert.False(double.IsNaN(phyz.Velocity.length()));
        Assert.True(phyz.Velocity.y < 10 && phyz.Velocity.x < 30);

        Assert.Equal(0.0, Ball(0, 0, 0).Spin());
    }

    [Fact]
    public void BounceMirrorsVelocityScaledByRestitutionOrStopsTheBall()
    {
        var phyz = Ball(0, 0, 1, 3000, 0);
        phyz.Velocity = new vector3(10, -5, 0);
        phyz.collisionPoint(new vector3(0, 0, 0), new vector3(0, 1, 0), new vector3(0, 0, 0), 0.01, 0, 0.5);
        Assert.Equal(5.0, phyz.Velocity.x, 9);
        Assert.Equal(2.5, phyz.Velocity.y, 9);

        // Gravity over the step cancels a rebound this weak.
        phyz.Velocity = new vector3(10, -0.05, 0);
        phyz.collisionPoint(new vector3(0, 0, 0), new vector3(0, 1, 0), new vector3(0, 0, 0), 0.01, 0, 0.5);
        Assert.Equal(0.0, phyz.Velocity.length());
    }
}
