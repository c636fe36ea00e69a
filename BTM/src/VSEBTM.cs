/*
 * Wraps a single ELSAVEL object. GetTrajectory feeds it five launch values, runs its trajectory
 * computation, copies every 20th point into fixed 800-slot arrays, and returns the carry length.
 * The landing, distance and run getters then read the results of the latest run.
 */
namespace BTM
{
    public class VSEBTM
    {
        private const int VSEBTM_SAMPLING_STEP = 20;
        private const int VSEBTM_NUM_POINTS = 800;

        /// <summary>
        /// Instance creates this lazily on first use, but the public constructor still allows other
        /// instances.
        /// </summary>
        public static VSEBTM instance;

        public static VSEBTM Instance()
        {
            if (instance == null)
            {
                instance = new VSEBTM();
            }
            return instance;
        }
        private readonly ELSAVEL btm = new ELSAVEL();
        public double[] trajX;
        public double[] trajY;
        public double[] trajZ;
        public int trajN;
        public int numPoints;

        public VSEBTM()
        {
            trajX = new double[VSEBTM_NUM_POINTS];
            trajY = new double[VSEBTM_NUM_POINTS];
            trajZ = new double[VSEBTM_NUM_POINTS];
            trajN = 0;
            btm.Initialize();
        }

        public static string Version() { return ELSAVEL.Version(); }

        public double GetTrajectory(double ballSpeed, double launchAngle, double launchDirection, double backSpin, double sideSpin)
        {
            for (int i = 0; i < VSEBTM_NUM_POINTS; i++)
            {
                trajX[i] = 0;
                trajY[i] = 0;
                trajZ[i] = 0;
            }
            trajN = 0;

            btm.Initialize();
            btm.SetBallSpeed(ballSpeed);
            btm.SetLaunchAngle(launchAngle);
            btm.SetLaunchDirection(launchDirection);
            btm.SetBackSpin(backSpin);
            btm.SetSideSpin(sideSpin);
            numPoints = btm.GetTrajectory();

            // If there are fewer than 20 points, the method returns 0 with trajN at 0 and the
            // arrays left zeroed.
            if (numPoints < VSEBTM_SAMPLING_STEP)
            {
                return 0;
            }

            // Slot i reads point i*20, so slot 1 holds point 20 and slot 799 holds point 15980.
            // The loop stops at the first all-zero point after slot 0, and trajN counts the slots
            // kept.
            for (int i = 0; i < VSEBTM_NUM_POINTS; i++)
            {
                trajX[i] = btm.GetX(i * VSEBTM_SAMPLING_STEP);
                // The source Z value goes into trajY and the source Y value into trajZ, so the two
                // axes are swapped.
                trajY[i] = btm.GetZ(i * VSEBTM_SAMPLING_STEP);
                trajZ[i] = btm.GetY(i * VSEBTM_SAMPLING_STEP);

                if (i > 0 && trajX[i] == 0 && trajY[i] == 0 && trajZ[i] == 0)
                {
                    break;
                }
                trajN++;
            }

            return btm.GetCarryLength();
        }

        public double GetLandingSpeed() { return btm.GetLandingSpeed(); }

        public double GetLandingAngle() { return btm.GetLandingAngle(); }

        public double GetTotalDistance() { return btm.GetTotalDistance(); }

        public double GetRunLength() { return btm.GetRunLength(); }

        public void SetCarryFactor(double value) { btm.SetCarryFactor(value); }
    }
}
