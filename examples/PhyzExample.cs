using System;
using JallaRen;

namespace Examples
{
    /// <summary>
    /// JallaRen.Phyz: the air's density and viscosity, the wind at a height, one Runge-Kutta
    /// step of a golf ball with back spin at the origin, then its bounce on flat ground there. Vectors are in
    /// the caller's axes (y up, z downrange).
    /// </summary>
    public static class PhyzExample
    {
        public static void Run(string[] a)
        {
            var phyz = new Phyz();
            phyz.air_init(double.Parse(a[0]), double.Parse(a[1]), double.Parse(a[2]));
            Console.WriteLine("density " + phyz.Density + " kg/m3, kinematic viscosity " + phyz.Viscosity + " m2/s");

            phyz.wind_init(new vector3(double.Parse(a[3]), 0, double.Parse(a[4])));
            Console.WriteLine("wind at " + a[5] + " m " + Text(phyz.Convert(phyz.get_wind(double.Parse(a[5])))));

            // A golf ball: radius 21.35 mm, mass 45.93 g.
            phyz.ball_prop(0.02135f, 0.04593f, 1);
            phyz.ball_init(new vector3(0, 0, 0), new vector3(double.Parse(a[6]), double.Parse(a[7]), double.Parse(a[8])), new vector3(double.Parse(a[9]), 0, 0));
            Console.WriteLine("spin " + Text(phyz.Convert(phyz.Omega)) + ", Reynolds number " + phyz.reynolds_number());
            Console.WriteLine("step of 0.01 s: moved " + Text(phyz.RungeKutta(0.01, 1, 1)) + ", velocity " + Text(phyz.Convert(phyz.Velocity)));

            phyz.collisionPoint(new vector3(0, 0, 0), new vector3(0, 1, 0), new vector3(0, 0, 0), 0.01, double.Parse(a[10]), double.Parse(a[11]));
            Console.WriteLine("bounce: velocity " + Text(phyz.Convert(phyz.Velocity)) + ", spin " + Text(phyz.Convert(phyz.Omega)));
        }

        private static string Text(vector3 v)
        {
            return "(" + v.x.ToString("0.#####") + ", " + v.y.ToString("0.#####") + ", " + v.z.ToString("0.#####") + ")";
        }
    }
}
