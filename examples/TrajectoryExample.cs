/*
 * Parses a shot's speed, launch angle, direction and back and side spin, prints each point of the
 * trajectory kept by the BallTrajectory instance, then prints the carry, run, total and landing
 * speed and angle from a new VSEBTM for the same shot.
 */
using System;
using BTM;
using VCBallTrajectoryModel;

namespace Examples
{
    /// <summary>
    /// 005 (BallTrajectory) on 009's engine (BTM.ELSAVEL): a shot's trajectory sampled every 20th
    /// engine point, and 009's sampler VSEBTM for the carry, run and total.
    /// </summary>
    public static class TrajectoryExample
    {
        public static void Run(string[] a)
        {
            double speed = double.Parse(a[0]), angle = double.Parse(a[1]), direction = double.Parse(a[2]);
            double backSpin = double.Parse(a[3]), sideSpin = double.Parse(a[4]);

            var sampler = BallTrajectory.Instance();
            // The arguments go in the order speed, angle, back spin, side spin, direction, unlike
            // the VSEBTM call below, which takes the direction third.
            sampler.GetTrajectory(speed, angle, backSpin, sideSpin, direction);
            Console.WriteLine(sampler.trajN + " sampled points (x side, y height, z downrange, m):");
            for (int i = 0; i < sampler.trajN; i++)
                Console.WriteLine(i + " " + sampler.trajX[i].ToString("0.00") + " " + sampler.trajY[i].ToString("0.00") + " " + sampler.trajZ[i].ToString("0.00"));

            var vse = new VSEBTM();
            // The run, total and landing getters take no shot, so they report on the one the
            // GetTrajectory call has just run; the string is built left to right, so that call is
            // made before them.
            Console.WriteLine("carry " + vse.GetTrajectory(speed, angle, direction, backSpin, sideSpin).ToString("0.00") + " m, run " + vse.GetRunLength().ToString("0.00")
                + " m, total " + vse.GetTotalDistance().ToString("0.00") + " m, landing " + vse.GetLandingSpeed().ToString("0.00") + " m/s at " + vse.GetLandingAngle().ToString("0.00") + " deg");
        }
    }
}
