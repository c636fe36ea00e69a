/*
 * Picks one of four example runners by the first argument and hands it the arguments after that
 * one; a missing or unknown name prints all four usage lines and returns 1, and a runner that
 * returns normally gives 0.
 */
using System;
using System.Linq;

namespace Examples
{
    /// <summary>
    /// Runs the example named by the first argument with the arguments that follow it:
    /// phyz, trajectory, elremex or peripheral.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments, Skip gives an empty array and the switch sees the empty string,
            // so control falls through to the usage lines.
            string[] rest = args.Skip(1).ToArray();
            switch (args.Length > 0 ? args[0] : "")
            {
                case "phyz": PhyzExample.Run(rest); return 0;
                case "trajectory": TrajectoryExample.Run(rest); return 0;
                case "elremex": ElremexExample.Run(rest); return 0;
                case "peripheral": PeripheralExample.Run(rest); return 0;
            }
            Console.WriteLine("Examples.exe phyz <temperature C> <humidity 0-1> <altitude m> <wind x> <wind z> <height m> <vx> <vy> <vz> <back spin rpm> <friction> <restitution>");
            Console.WriteLine("Examples.exe trajectory <ball speed m/s> <launch angle> <direction> <back spin rpm> <side spin rpm>");
            Console.WriteLine("Examples.exe elremex <port> <tee height>");
            Console.WriteLine("Examples.exe peripheral <model> <port> <value>");
            return 1;
        }
    }
}
