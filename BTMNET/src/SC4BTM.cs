using System;

namespace BTM.NET
{
    /// <summary>
    /// The launch monitor's flight model: runs a shot through ELSAVEL with the air of the moment and
    /// keeps every second point, so the 800 points are 0.02 s apart.
    /// </summary>
    public class SC4BTM
    {
        private const int SC4BTM_SAMPLING_STEP = 2;
        private const int SC4BTM_NUM_POINTS = 800;

        public static SC4BTM instance;

        public static SC4BTM Instance()
        {
            if (instance == null)
            {
                instance = new SC4BTM();
            }
            return instance;
        }

        private readonly ELSAVEL btm = new ELSAVEL();
        public double[] trajX = new double[SC4BTM_NUM_POINTS];
        public double[] trajY = new double[SC4BTM_NUM_POINTS];
        public double[] trajZ = new double[SC4BTM_NUM_POINTS];
        public int trajN;

        private double backSpinUsed;
        private double sideSpinUsed;
        private int state;

        /// <summary>
        /// Returns the carry in metres, or 0 when the engine refused the shot. The club and the
        /// device's own carry and apex are not used: the flight comes from the launch values. With
        /// spin adjustment and a measured total spin rate, back and side spin are scaled to that rate.
        /// </summary>
        public double GetTrajectory(int clubId, float ballSpeed, float launchAngle, double launchDirection, double backSpin, double sideSpin,
            double temperature, double airPressure, double deviceCarry, double deviceApex, double sideFactor, bool spinAdjustment, double spinRate)
        {
            Array.Clear(trajX, 0, SC4BTM_NUM_POINTS);
            Array.Clear(trajY, 0, SC4BTM_NUM_POINTS);
            Array.Clear(trajZ, 0, SC4BTM_NUM_POINTS);
            trajN = 0;

            sideSpin *= sideFactor;
            double totalSpin = Math.Sqrt(backSpin * backSpin + sideSpin * sideSpin);
            if (spinAdjustment && spinRate > 0 && totalSpin > 0)
            {
                backSpin *= spinRate / totalSpin;
                sideSpin *= spinRate / totalSpin;
            }
            backSpinUsed = backSpin;
            sideSpinUsed = sideSpin;

            btm.Initialize();
            btm.SetBallSpeed(ballSpeed);
            btm.SetLaunchAngle(launchAngle);
            btm.SetLaunchDirection(launchDirection);
            btm.SetBackSpin(backSpin);
            btm.SetSideSpin(sideSpin);
            btm.SetTemperature(temperature);
            btm.SetAirPressure(airPressure);
            state = btm.GetTrajectory();
            if (state < SC4BTM_SAMPLING_STEP)
            {
                return 0;
            }

            // Engine Z (height) goes to trajY and engine Y (downrange) to trajZ.
            for (int i = 0; i < SC4BTM_NUM_POINTS && i * SC4BTM_SAMPLING_STEP < state; i++)
            {
                trajX[i] = btm.GetX(i * SC4BTM_SAMPLING_STEP);
                trajY[i] = btm.GetZ(i * SC4BTM_SAMPLING_STEP);
                trajZ[i] = btm.GetY(i * SC4BTM_SAMPLING_STEP);
                trajN++;
            }
            return btm.GetCarryDistance();
        }

        public double GetBackSpin() { return backSpinUsed; }

        public double GetSideSpin() { return sideSpinUsed; }

        /// <summary>
        /// The engine's answer to the last shot: its number of points, or its negative error code.
        /// </summary>
        public int GetState() { return state; }
    }
}
