/*
 * Runs a trajectory model from launch parameters and copies every twentieth model sample into
 * three shared fixed-size arrays, with trajN counting the filled points. One lazily created
 * instance owns the model and the arrays, so each GetTrajectory call overwrites the previous
 * result.
 */
using BTModel = BTM.ELSAVEL;

namespace VCBallTrajectoryModel
{
    public class BallTrajectory
    {
        private const int BTS_MAX_NUM_POINTS = 800;
        private const int SAMPLING_STEP  = 20;

        public static BallTrajectory instance;

        public static BallTrajectory Instance()
        {
            if (instance == null)
            {
                instance = new BallTrajectory();
            }

            return instance;
        }

        public double[] trajX;
        public double[] trajY;
        public double[] trajZ;
        public int trajN;

        private readonly BTModel model = new BTModel();

        private BallTrajectory()
        {
            trajX = new double[BTS_MAX_NUM_POINTS];
            trajY = new double[BTS_MAX_NUM_POINTS];
            trajZ = new double[BTS_MAX_NUM_POINTS];

            trajN = 0;

            model.Initialize();
        }

        public void GetTrajectory(double ballSpeed, double launchAngle, double backSpin, double sideSpin, double sideAngle)
        {
            // Clearing first keeps an earlier call's points out of the arrays when this call
            // returns early.
            for (var i = 0; i < BTS_MAX_NUM_POINTS; i++)
            {
                trajX[i] = 0;
                trajY[i] = 0;
                trajZ[i] = 0;
            }
            trajN = 0;

            model.Initialize();

            model.SetBallSpeed(ballSpeed);
            model.SetLaunchAngle(launchAngle);
            model.SetLaunchDirection(sideAngle);
            model.SetBackSpin(backSpin);
            model.SetSideSpin(sideSpin);

            // A model result below 20 leaves every array zeroed and trajN at 0.
            if (model.GetTrajectory() < 20) return;

            for (var i = 0; i < BTS_MAX_NUM_POINTS; i++)
            {
                // Point i reads model index i*20, reaching 15980 at i=799.
                trajX[i] = model.GetX(i * SAMPLING_STEP);
                // The model's Z fills trajY and its Y fills trajZ, swapping those two axes.
                trajY[i] = model.GetZ(i * SAMPLING_STEP);
                trajZ[i] = model.GetY(i * SAMPLING_STEP);
                // Only a later all-zero point stops the copy, since point 0 may sit at the origin;
                // if point 5 is all zero, trajN stays 5.
                if ((i > 0) && (trajX[i] == 0) && (trajY[i] == 0) && (trajZ[i] == 0)) break;
                trajN += 1;
            }
        }
    }

}
