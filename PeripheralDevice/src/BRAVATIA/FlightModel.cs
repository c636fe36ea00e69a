using BTM.NET;

namespace BRAVATIA
{
    /// <summary>
    /// G_Trak's flight model in the sensor's units: speed in mph in, the path out in feet, one point
    /// every 0.1 s. It runs the shot through ELSAVEL and keeps every tenth point.
    /// </summary>
    public class FlightModel
    {
        private const int SAMPLING_STEP = 10;
        private const double FEET_PER_METRE = 1 / 0.3048;

        public static FlightModel instance = new FlightModel();

        private readonly ELSAVEL btm = new ELSAVEL();
        public int TrajDt;
        public double[] TrajOffLine = new double[0];
        public double[] TrajHeight = new double[0];
        public double[] TrajDownRange = new double[0];

        /// <summary>
        /// With verbose set, the carry and point count are logged.
        /// </summary>
        public void Flight(float speedMph, float launchDeg, float backSpin, float sideSpin, float horizDeg, bool verbose)
        {
            btm.Initialize();
            btm.SetBallSpeed(speedMph / 2.23694);
            btm.SetLaunchAngle(launchDeg);
            btm.SetLaunchDirection(horizDeg);
            btm.SetBackSpin(backSpin);
            btm.SetSideSpin(sideSpin);
            int points = btm.GetTrajectory();

            TrajDt = points > 0 ? (points + SAMPLING_STEP - 1) / SAMPLING_STEP : 0;
            TrajOffLine = new double[TrajDt];
            TrajHeight = new double[TrajDt];
            TrajDownRange = new double[TrajDt];
            for (int i = 0; i < TrajDt; i++)
            {
                TrajOffLine[i] = btm.GetX(i * SAMPLING_STEP) * FEET_PER_METRE;
                TrajHeight[i] = btm.GetZ(i * SAMPLING_STEP) * FEET_PER_METRE;
                TrajDownRange[i] = btm.GetY(i * SAMPLING_STEP) * FEET_PER_METRE;
            }
            if (verbose)
                UnityEngine.Debug.Log("FlightModel carry " + GetCarry() + " m, " + TrajDt + " points");
        }

        /// <summary>
        /// The carry of the last flight in metres, 0 when the engine refused it.
        /// </summary>
        public double GetCarry()
        {
            return btm.GetCarryDistance();
        }
    }
}
