/*
 * Simulates the flight of a spinning ball through air and then estimates how far it rolls after
 * landing. The ball is treated as a point mass that is stepped forward in fixed time increments,
 * with drag and lift coefficients taken from per-spin-rate polynomials in air-relative speed, and
 * the roll is a linear formula. A caller sets the launch and air conditions through the setters,
 * calls GetTrajectory, and then reads the stored time and x/y/z samples and the summary results
 * through the getters. All of these share the instance fields, so every result belongs to the most
 * recent GetTrajectory call. Axes are x sideways, y forward along a zero launch direction and z
 * up, and wind acts only along y.
 */
using System;

/*
 * The code gives motion of rigid ball in free flight. Magnus effect is included.
 * Back spin, side spin and launch direction are supported.
 * The optimized coefficients do not hold for a spin rate greater than 13750 rpm or smaller than 500 rpm.
 * Cl and Cd between tabulated spin rates are linearly interpolated.
 * Run is calculated with a linear model.
 */

namespace BTM.NET
{ 
    // WARNING! THE ORIGINAL LIBRARY IS NOT THREAD-SAFE!
    public class ELSAVEL
    {
        #region Defines
        /// <summary>
        /// Returned unchanged by Version(); nothing in the calculation reads it.
        /// </summary>
        private const string ELSAVEL_VERSION = "V2025-07-18A .NET Standard 2.1";
        /// <summary>
        /// The time step sets both the accuracy of the integration and, together with
        /// ELSAVEL_NUM_POINTS, the longest flight that can be recorded.
        /// </summary>
        private const double ELSAVEL_DELTA_T = 0.01;
        /// <summary>
        /// Sample slots per flight: indices 0 to 1599 hold times 0.00 to 15.99 s, so a ball still
        /// above ground after 16 s of simulated flight makes GetTrajectory return -4.
        /// </summary>
        private const int ELSAVEL_NUM_POINTS = 1600;
        /// <summary>
        /// Converts the degree inputs for launch angle and direction before their sines and cosines
        /// are taken.
        /// </summary>
        private const double DEG_TO_RAD = (2.0 * Math.PI / 360.0);
        /// <summary>
        /// Converts the landing angle back to degrees for GetLandingAngle.
        /// </summary>
        private const double RAD_TO_DEG = (360.0 / (2.0 * Math.PI));
        #endregion

        #region Members
        private double m_BallSpeed;			///< BallSpeed [m/s]
        private double m_LaunchAngle;		///< LaunchAngle [degree]
        private double m_LaunchDirection;	///< LaunchDirection [degree]
        private double m_BackSpin;			///< BackSpin [rpm]
        private double m_SideSpin;			///< SideSpin [rpm]
        private double m_Temperature;		///< Temperature [degree]
        private double m_AirPressure;		///< AirPressure [hPa]
        /// <summary>
        /// GetTrajectory subtracts this value from the y velocity only, so it models wind along the
        /// forward axis: a positive value is air moving toward +y, which lowers the air-relative
        /// speed of a ball flying toward +y.
        /// </summary>
        private double m_WindSpeed;			///< WindSpeed [m/s]

        /// <summary>
        /// Parallel sample arrays that are allocated once in the constructor and reused on every
        /// run; index i holds the state at time i * ELSAVEL_DELTA_T, and slots after the landing
        /// sample stay zero.
        /// </summary>
        private readonly double[] m_T;		///< time [s]
        private readonly double[] m_X;		///< x-position [m]
        private readonly double[] m_Y;		///< y-position [m]
        private readonly double[] m_Z;		///< z-position [m]

        /// <summary>
        /// Left at 0.0 when a run fails or never lands, and GetNumberOfPoints relies on that zero
        /// to report that no samples are valid.
        /// </summary>
        private double m_FlightTime;		///< FlightTime [s]
        private double m_CarryDistance;     ///< CarryDistance [m]
        private double m_CarrySide;         ///< CarrySide [m]
        private double m_ApexHeight;		///< ApexHeight [m]
        private double m_ApexDistance;		///< ApexDistance [m]
        private double m_LandingSpeed;		///< LandingSpeed [m/s]
        private double m_LandingAngle;		///< LandingAngle [degree]
        private double m_RunDistance;		///< RunDistance [m]
        private double m_TotalDistance;     ///< TotalDistance [m]
        private double m_TotalSide;			///< TotalSide [m]
        /// <summary>
        /// Combined magnitude of back and side spin, rounded and clamped only in a local copy, so
        /// this keeps the unclamped value (for example 15000 rpm stays 15000 even though 13750 is
        /// used for the coefficients).
        /// </summary>
        private double m_SpinRate;			///< SpinRate [rpm]
        #endregion

        /// <summary>
        /// Static, so the build string can be read without creating an instance.
        /// </summary>
        public static string Version()
        {
            return ELSAVEL_VERSION;
        }

        /// <summary>
        /// Clears every sample slot and every result but leaves the inputs alone; GetTrajectory
        /// calls it first so that stale samples from an earlier, longer flight cannot survive past
        /// the new landing point and confuse GetNumberOfPoints.
        /// </summary>
        private void InitializeOutputs()
        {
            for (int i = 0; i < ELSAVEL_NUM_POINTS; i++)
            {
                m_T[i] = 0.0;
                m_X[i] = 0.0;
                m_Y[i] = 0.0;
                m_Z[i] = 0.0;
            }

            m_FlightTime = 0.0;
            m_CarryDistance = 0.0;
            m_CarrySide = 0.0;
            m_ApexHeight = 0.0;
            m_ApexDistance = 0.0;
            m_LandingSpeed = 0.0;
            m_LandingAngle = 0.0;
            m_RunDistance = 0.0;
            m_TotalDistance = 0.0;
            m_TotalSide = 0.0;
            m_SpinRate = 0.0;
        }

        /// <summary>
        /// Resets the inputs to zero speed, angles and spin, with 25 degrees and 1013.25 hPa for
        /// the air, and then clears the outputs. With these defaults GetTrajectory returns -1 until
        /// speed, launch angle and back spin are set above zero.
        /// </summary>
        public void Initialize()
        {
            m_BallSpeed = 0.0;
            m_LaunchAngle = 0.0;
            m_LaunchDirection = 0.0;
            m_BackSpin = 0.0;
            m_SideSpin = 0.0;
            m_Temperature = 25.0;
            m_AirPressure = 1013.25;
            m_WindSpeed = 0.0;

            InitializeOutputs();
        }

        /// <summary>
        /// Allocates the four sample arrays to their fixed length before Initialize writes into
        /// them; the arrays are readonly, so later runs overwrite them in place.
        /// </summary>
        public ELSAVEL()
        {
            m_T = new double[ELSAVEL_NUM_POINTS];
            m_X = new double[ELSAVEL_NUM_POINTS];
            m_Y = new double[ELSAVEL_NUM_POINTS];
            m_Z = new double[ELSAVEL_NUM_POINTS];

            Initialize();
        }

        
        /// <summary>
        /// Setters store values without checking them; GetTrajectory rejects non-positive speed,
        /// launch angle and back spin, while side spin and launch direction may have either sign.
        /// </summary>
        public void SetBallSpeed(double value)
        {
            m_BallSpeed = value;
        }

        public void SetLaunchAngle(double value)
        {
            m_LaunchAngle = value;
        }

        public void SetLaunchDirection(double value)
        {
            m_LaunchDirection = value;
        }

        public void SetBackSpin(double value)
        {
            m_BackSpin = value;
        }

        public void SetSideSpin(double value)
        {
            m_SideSpin = value;
        }

        public void SetTemperature(double value)
        {
            m_Temperature = value;
        }

        public void SetAirPressure(double value)
        {
            m_AirPressure = value;
        }

        public void SetWindSpeed(double value)
        {
            m_WindSpeed = value;
        }

        /// <summary>
        /// An index outside 0 to 1599 yields 0.0 instead of throwing, and indices past the landing
        /// sample also read 0.0 because InitializeOutputs cleared them.
        /// </summary>
        public double GetT(int index)
        {
            if (index >= 0 && index < ELSAVEL_NUM_POINTS)
                return m_T[index];
            else
                return 0.0;
        }

        public double GetX(int index)
        {
            if (index >= 0 && index < ELSAVEL_NUM_POINTS)
                return m_X[index];
            else
                return 0.0;
        }

        public double GetY(int index)
        {
            if (index >= 0 && index < ELSAVEL_NUM_POINTS)
                return m_Y[index];
            else
                return 0.0;
        }

        public double GetZ(int index)
        {
            if (index >= 0 && index < ELSAVEL_NUM_POINTS)
                return m_Z[index];
            else
                return 0.0;
        }

        /// <summary>
        /// Counts valid samples by finding the first slot after index 0 whose time is still zero;
        /// index 0 is skipped because its time is 0.0 by construction. After a run that lands at
        /// loop index i, slot i+1 is the first zero, so this returns i+1, the same value
        /// GetTrajectory returned.
        /// </summary>
        public int GetNumberOfPoints()
        {
            // A zero flight time means the last run failed or never landed, so any partly filled
            // arrays are reported as having no points.
            if (m_FlightTime == 0.0)
            {
                return 0;
            }

            for (int i = 1; i < ELSAVEL_NUM_POINTS; i++)
            {
                if (m_T[i] == 0.0)
                {
                    return i;
                }
            }

            // Reached only when every slot holds a non-zero time, that is when landing happened on
            // the last possible step.
            return ELSAVEL_NUM_POINTS;
        }

        public double GetFlightTime()
        {
            return m_FlightTime;
        }

        public double GetCarryDistance()
        {
            return m_CarryDistance;
        }

        public double GetCarrySide()
        {
            return m_CarrySide;
        }

        public double GetApexHeight()
        {
            return m_ApexHeight;
        }

        public double GetApexDistance()
        {
            return m_ApexDistance;
        }

        public double GetLandingSpeed()
        {
            return m_LandingSpeed;
        }

        public double GetLandingAngle()
        {
            return m_LandingAngle;
        }

        public double GetRunDistance()
        {
            return m_RunDistance;
        }

        public double GetTotalDistance()
        {
            return m_TotalDistance;
        }

        public double GetTotalSide()
        {
            return m_TotalSide;
        }

        public double GetSpinRate()
        {
            return m_SpinRate;
        }

        /// <summary>
        /// Integrates the flight and fills the samples and results. It returns the number of stored
        /// samples on landing, -1 for non-positive speed, launch angle or back spin, -2 when a drag
        /// or lift coefficient comes out as exactly zero, -3 when the air-relative speed or the
        /// horizontal ground speed reaches zero, and -4 when the ball has not come down within 1600
        /// steps. Results other than the spin rate stay zero on every negative return.
        /// </summary>
        public int GetTrajectory()
        {
            // Outputs are cleared before validation, so even a rejected call wipes the previous
            // run's results.
            InitializeOutputs();

            // Back spin must be positive, which also makes m_SpinRate positive and keeps the
            // division by it for the side spin angle defined.
            if (m_BallSpeed <= 0.0 || m_LaunchAngle <= 0.0 || m_BackSpin <= 0.0)
            {
                return -1;
            }

            // SpinRate [rpm] is calculated from BackSpin and SideSpin
            m_SpinRate = Math.Sqrt((m_BackSpin * m_BackSpin) + (m_SideSpin * m_SideSpin));

            // Math.Round rounds midpoints to the even integer, so 3100.5 becomes 3100. The clamp
            // keeps the key inside the tabulated range: 300 rpm becomes 500 and 15000 rpm becomes
            // 13750.
            int spin = (int)Math.Round(m_SpinRate);
            if (spin < 500)
            {
                spin = 500;
            }
            else if (spin > 13750)
            {
                spin = 13750;
            }

            // Duration of one step; it is also the spacing of the stored time samples.
            double deltaT = ELSAVEL_DELTA_T;	// delta T [s]

            // Negative scale factor for the aerodynamic accelerations, proportional to air
            // pressure over absolute temperature. With the defaults of 1013.25 hPa and 25 degrees
            // it is about -0.01736, and because it is negative the drag terms point against the
            // velocity.
            double Con = -(m_AirPressure / (2.82242 * (273.15 + m_Temperature))) * 0.0013267 / 0.092;

            // Angles are converted once here; the launch angle and direction only set the starting
            // velocity, and inside the loop the directions are recomputed from the current
            // velocity.
            double beta = m_LaunchAngle * DEG_TO_RAD;
            double theta = m_LaunchDirection * DEG_TO_RAD;

            // GetSpin1 is non-zero only when the key sits exactly on a table entry; otherwise
            // GetSpin2 and GetSpin3 bracket it and Alpha is the fraction of the way between them.
            // The clamp above guarantees that both bracketing keys exist in GetCD and GetCL.
            int GetSpin1 = 0, GetSpin2 = 0, GetSpin3 = 0;
            double Alpha = 0.0;

            // Table entries are 250 rpm apart. For example, back 3000 and side 800 give a spin
            // rate of about 3104.83, a key of 3105 and a remainder of 105, so the coefficients are
            // blended from 3000 and 3250 with Alpha 0.42.
            int remainder = spin % 250;

            if (remainder == 0) // No linear interpolation
            {
                // Because the clamped key is at least 500, GetSpin1 set here is never zero, so the
                // test in the loop correctly selects the exact-row path.
                GetSpin1 = spin;
            }
            else
            {
                GetSpin2 = spin - remainder;
                GetSpin3 = GetSpin2 + 250;
                Alpha = remainder / 250.0;
            }

            // The angle passed to the trigonometric functions is the side-to-total spin ratio
            // itself, in radians, so it lies between -1 and 1. With zero side spin, cosGamma is 1
            // and sinGamma is 0, and all lift stays in the vertical plane through y. With side 800
            // and total 3104.83 the angle is about -0.258, giving a sine near -0.255.
            double cosGamma = Math.Cos(-m_SideSpin / m_SpinRate);
            double sinGamma = Math.Sin(-m_SideSpin / m_SpinRate);

            double cosBeta = Math.Cos(beta);
            double sinBeta = Math.Sin(beta);
            double cosTheta = Math.Cos(theta);
            double sinTheta = Math.Sin(theta);

            // initialize position
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;

            // initialize local variable
            double vx = m_BallSpeed * cosBeta * sinTheta;
            // Together with vx above, this splits the launch speed into components: the launch
            // angle tilts the velocity up from horizontal, and the direction turns the horizontal
            // part from +y toward +x. A direction of 0 gives vx = 0, so the ball starts in the y-z
            // plane.
            double vy = m_BallSpeed * cosBeta * cosTheta;
            double vz = m_BallSpeed * sinBeta;

            // Apex tracking starts at ground level; only a stored height strictly above zero
            // replaces it, so a flight that never rises leaves the apex at the origin.
            double ApexX = 0.0, ApexY = 0.0;
            double ApexZ = 0.0;

            // Each pass stores the current sample, evaluates the forces from the current state and
            // advances one step. Index i therefore holds the state at time i * deltaT before that
            // step is applied.
            for (int i = 0; i < ELSAVEL_NUM_POINTS; i++)
            {
                // The previous state is copied because x, y, z and the velocities are overwritten
                // during the step, while the landing test, the apex and the carry results still
                // need the values from before it.
                double tempx = x;  // previous x-position
                double tempy = y;  // previous y-position
                double tempz = z;  // previous z-position

                double tempvx = vx; // previous x-velocity
                double tempvy = vy; // previous y-velocity
                double tempvz = vz; // previous z-velocity

                // Samples are written before the landing test, so the last stored point is the
                // final one still above ground and the sample below ground is never recorded.
                m_T[i] = i * deltaT;	// store time
                m_X[i] = tempx;			// store x-posiuion
                m_Y[i] = tempy;			// store y-posiuion
                m_Z[i] = tempz;			// store z-posiuion

                // velocity
                double Vsquare = (tempvx * tempvx) + (tempvy - m_WindSpeed) * (tempvy - m_WindSpeed) + (tempvz * tempvz); // V^2
                // Air-relative speed: wind affects only the y component, and this speed drives
                // both the coefficient polynomials and the size of the forces. The powers of it
                // are built once and passed down so that the up to four coefficient calls in each
                // step share them.
                double v1 = Math.Sqrt(Vsquare); // v1
                double v3 = Vsquare * v1;	// v3
                double v4 = Vsquare * Vsquare;	// v4
                double v5 = v4 * v1;	// v5
                double v6 = v4 * Vsquare; // v6

                double Cd;
                double Cl;
                // The exact-row path evaluates one polynomial each for drag and lift; the other
                // path evaluates both bracketing rows and blends them linearly, so the
                // coefficients change smoothly between table entries.
                if (GetSpin1 != 0) // Get Cd and Cl from function
                {
                    Cd = GetCD(v1, Vsquare, v3, v4, v5, v6, spin);
                    Cl = GetCL(v1, Vsquare, v3, v4, v5, v6, spin);
                }
                else // Get Cd and Cl from linear interpolation
                {
                    double Cd1 = GetCD(v1, Vsquare, v3, v4, v5, v6, GetSpin2);
                    double Cd2 = GetCD(v1, Vsquare, v3, v4, v5, v6, GetSpin3);
                    double Cl1 = GetCL(v1, Vsquare, v3, v4, v5, v6, GetSpin2);
                    double Cl2 = GetCL(v1, Vsquare, v3, v4, v5, v6, GetSpin3);
                    // Linear blend: with Alpha 0.42 the result is 58 percent of the lower row plus
                    // 42 percent of the upper row.
                    Cd = Cd1 + Alpha * (Cd2 - Cd1);
                    Cl = Cl1 + Alpha * (Cl2 - Cl1);
                }

                // A zero coefficient comes from the default branch of GetCD or GetCL for an
                // untabulated key, or from a polynomial that evaluates to exactly zero; either way
                // the run stops with -2.
                if (Cd == 0.0 || Cl == 0.0)
                {
                    return -2;
                }

                // Horizontal ground speed, not air-relative, since it feeds the heading angles
                // below; it is zero only for purely vertical motion, which would make those angles
                // undefined.
                double v2 = Math.Sqrt((tempvx * tempvx) + (tempvy * tempvy));
                if (v1 == 0.0 || v2 == 0.0)
                {
                    return -3;
                }

                // Direction cosines of the current motion are rebuilt each step. Multiplied out,
                // cosBeta*sinTheta is vx/v1, cosBeta*cosTheta is vy/v1 and sinBeta is vz/v1, so
                // the expression cosBeta*cosTheta - m_WindSpeed/v1 used below equals (vy -
                // wind)/v1, the y part of the air-relative direction.
                cosBeta = v2 / v1;
                sinBeta = tempvz / v1;
                cosTheta = tempvy / v2;
                sinTheta = tempvx / v2;

                // The drag terms reduce to Con*v1*Cd times each relative velocity component,
                // pointing against the motion through the air. Lift is Con*Vsquare*Cl times a
                // direction at right angles to that motion, which gamma tilts sideways. For
                // forward flight with positive side spin, gamma and its sine are negative, so the
                // lift part of Ax becomes positive and pushes the ball toward +x.
                double Ax = Con * Vsquare * ((Cd * cosBeta * sinTheta) + Cl * (cosBeta * cosTheta - m_WindSpeed / v1) * sinGamma);
                double Ay = Con * Vsquare * (Cd * (cosBeta * cosTheta - m_WindSpeed / v1) - Cl * (cosBeta * sinTheta * sinGamma - sinBeta * cosGamma));
                // With gamma at zero, the lift part here is -Con*Vsquare*Cl*(vy - wind)/v1, which
                // is upward for a ball moving toward +y with positive Cl; the fixed 9.8 m/s^2 of
                // gravity is then subtracted.
                double Az = Con * Vsquare * ((Cd * sinBeta) - (Cl * (cosBeta * cosTheta - m_WindSpeed / v1) * cosGamma)) - 9.8;

                // Position advances with the constant-acceleration formula, using the acceleration
                // evaluated at the start of the step; for example an upward speed of 20 m/s with
                // Az of -10 m/s^2 moves z by 0.2 - 0.0005 = 0.1995 m.
                x = tempx + tempvx * deltaT + 0.5 * Ax * deltaT * deltaT;
                y = tempy + tempvy * deltaT + 0.5 * Ay * deltaT * deltaT;
                z = tempz + tempvz * deltaT + 0.5 * Az * deltaT * deltaT;

                // Velocity advances by a plain forward step with the same start-of-step
                // acceleration.
                vx = tempvx + Ax * deltaT;
                vy = tempvy + Ay * deltaT;
                vz = tempvz + Az * deltaT;

                // Check whether the apex has been updated or not
                if (tempz > ApexZ)
                {
                    // The apex uses stored, pre-step positions, so it matches a recorded sample
                    // rather than a point between samples.
                    ApexX = tempx; // ar
                    ApexY = tempy; // br
                    ApexZ = tempz; // zr
                }

                // Check whether the ball has reached the ground or not
                if (tempz > 0.0 && z < 0.0)
                {
                    // The landing test needs the previous height above zero; at i = 0 that height
                    // is 0.0, so the launch point never counts as a landing. The flight time and
                    // carry come from the last stored sample above ground, up to one step before
                    // the actual crossing.
                    m_FlightTime = m_T[i];
                    // Carry and apex distance are measured straight from the origin in the x-y
                    // plane, so a sideways drift adds to them rather than being dropped.
                    m_CarryDistance = Math.Sqrt(tempx * tempx + tempy * tempy); // result
                    // Sideways offset at landing; its sign follows x, so positive values lie
                    // toward +x.
                    m_CarrySide = tempx;
                    m_ApexHeight = ApexZ;
                    m_ApexDistance = Math.Sqrt(ApexX * ApexX + ApexY * ApexY);
                    // Landing speed uses the velocity after the step that went below ground, which
                    // is one step later than the position used for the carry, and it is a ground
                    // speed with no wind subtracted.
                    m_LandingSpeed = Math.Sqrt(vx * vx + vy * vy + vz * vz);

                    // The absolute value makes the landing angle positive below the horizontal, so
                    // the sine below gives the magnitude of the downward speed.
                    double LandingAngle = Math.Abs(Math.Atan(vz / (Math.Sqrt(vx * vx + vy * vy))));
                    m_LandingAngle = LandingAngle * RAD_TO_DEG;

                    // These recover the horizontal and vertical speed magnitudes at landing for
                    // the run formula.
                    double vxl = m_LandingSpeed * Math.Cos(LandingAngle);	// speed landing flat
                    double vzl = m_LandingSpeed * Math.Sin(LandingAngle);	// speed landing vertical

                    // Linear roll model: horizontal speed adds roll and vertical speed reduces it.
                    // For vxl = 20 and vzl = 15, the roll is 44.405 - 11.968 - 15.191, about 17.25
                    // m.
                    m_RunDistance = (2.2202696 * vxl) - (0.79786972 * vzl) - 15.190521615241739;

                    // Steep or slow landings can make the linear model negative, for example vxl =
                    // 10 and vzl = 20 give about -8.95. In that case the roll falls back to a
                    // tenth of the horizontal speed, here 1.0 m, so it stays non-negative.
                    if (m_RunDistance < 0.0)
                    {
                        m_RunDistance = vxl * 0.1;
                    }

                    m_TotalDistance = m_CarryDistance + m_RunDistance;
                    // The sideways offset is scaled along the line from the origin to the landing
                    // point: a carry of 200 m with a side of 10 m and a roll of 20 m gives a total
                    // side of 220 * 10 / 200 = 11 m. The guard avoids dividing by a zero carry.
                    m_TotalSide = (m_CarryDistance > 0.0) ? (m_TotalDistance * m_CarrySide) / m_CarryDistance : 0.0;

                    // Count of stored samples, indices 0 through i, which is the same value
                    // GetNumberOfPoints will report afterwards.
                    return i + 1;
                }
            }

            // All 1600 samples are filled but m_FlightTime is still zero, so GetNumberOfPoints
            // will report 0 for this run.
            return -4; // OutOfRange
        }

        /// <summary>
        /// Returns the drag coefficient as a sixth-degree polynomial in the air-relative speed v1,
        /// using the coefficient row for one spin key. The second to sixth parameters must be the
        /// matching powers of v1: here v2 is the square, not the horizontal speed that
        /// GetTrajectory names v2.
        /// </summary>
        private static double GetCD(double v1, double v2, double v3, double v4, double v5, double v6, int spin)
        {
            double mCD; // Optimized Cd

            // Keys run from 500 to 13750 rpm in steps of 250; any other key, including an
            // unclamped or non-multiple value, falls to the default.
            switch (spin)
            {
                case 500:
                    mCD = 0.804285 - (0.0623645 * v1) + (2.52163e-3 * v2) - (5.31858e-5 * v3) + (6.28812e-7 * v4) - (3.97155e-9 * v5) + (1.04349e-11 * v6);
                    break;
                case 750:
                    mCD = 0.800285 - (0.0623645 * v1) + (2.52163e-3 * v2) - (5.31858e-5 * v3) + (6.28812e-7 * v4) - (3.97155e-9 * v5) + (1.04349e-11 * v6);
                    break;
                case 1000:
                    mCD = 0.783984 - (5.70641e-2 * v1) + (2.27902e-3 * v2) - (4.79969e-5 * v3) + (5.67668e-7 * v4) - (3.57777e-9 * v5) + (9.33951e-12 * v6); // CD for vz=0
                    break;
                case 1250:
                    mCD = 0.767686 - (5.17646e-2 * v1) + (2.03649e-3 * v2) - (4.28111e-5 * v3) + (5.06582e-7 * v4) - (3.18449e-9 * v5) + (8.24578e-12 * v6); // CD for vz=0
                    break;
                case 1500:
                    mCD = 0.741409 - (4.64678e-2 * v1) + (1.79410e-3 * v2) - (3.76287e-5 * v3) + (4.45542e-7 * v4) - (2.79152e-9 * v5) + (7.15285e-12 * v6); // CD for vz=0
                    break;
                case 1750:
                    mCD = 0.714144 - (4.11740e-2 * v1) + (1.55193e-3 * v2) - (3.24531e-5 * v3) + (3.84604e-7 * v4) - (2.39929e-9 * v5) + (6.06196e-12 * v6); // CD for vz=0
                    break;
                case 2000:
                    mCD = 0.686724 - (3.58586e-2 * v1) + (1.30857e-3 * v2) - (2.72439e-5 * v3) + (3.23165e-7 * v4) - (2.00328e-9 * v5) + (4.95979e-12 * v6); // CD for vz=0
                    break;
                case 2250:
                    mCD = 0.659392 - (3.05555e-2 * v1) + (1.06592e-3 * v2) - (2.20558e-5 * v3) + (2.62060e-7 * v4) - (1.60994e-9 * v5) + (3.86594e-12 * v6); // CD for vz=0
                    break;
                case 2500:
                    mCD = 0.631914 - (2.52326e-2 * v1) + (8.22209e-4 * v2) - (1.68395e-5 * v3) + (2.00551e-7 * v4) - (1.21366e-9 * v5) + (2.76362e-12 * v6); // CD for vz=0
                    break;
                case 2750:
                    mCD = 0.604656 - (1.99394e-2 * v1) + (5.80044e-4 * v2) - (1.16629e-5 * v3) + (1.39584e-7 * v4) - (8.21123e-10 * v5) + (1.67162e-12 * v6); // CD for vz=0
                    break;
                case 3000:
                    mCD = 0.577136 - (1.46099e-2 * v1) + (3.35949e-4 * v2) - (6.43572e-6 * v3) + (7.79201e-8 * v4) - (4.23735e-10 * v5) + (5.66163e-13 * v6); // CD for vz=0
                    break;
                case 3250:
                    mCD = 0.581602 - (1.43864e-2 * v1) + (3.20020e-4 * v2) - (5.92436e-6 * v3) + (7.04520e-8 * v4) - (3.74831e-10 * v5) + (4.55193e-13 * v6); // CD for vz=0
                    break;
                case 3500:
                    mCD = 0.585866 - (1.41351e-2 * v1) + (3.02624e-4 * v2) - (5.37454e-6 * v3) + (6.24537e-8 * v4) - (3.22251e-10 * v5) + (3.34138e-13 * v6); // CD for vz=0
                    break;
                case 3750:
                    mCD = 0.590290 - (1.39049e-2 * v1) + (2.86308e-4 * v2) - (4.85239e-6 * v3) + (5.48302e-8 * v4) - (2.72235e-10 * v5) + (2.20038e-13 * v6); // CD for vz=0
                    break;
                case 4000:
                    mCD = 0.594643 - (1.36664e-2 * v1) + (2.69603e-4 * v2) - (4.32092e-6 * v3) + (4.70839e-8 * v4) - (2.21373e-10 * v5) + (1.03568e-13 * v6); // CD for vz=0
                    break;
                case 4250:
                    mCD = 0.599022 - (1.34303e-2 * v1) + (2.53003e-4 * v2) - (3.79232e-6 * v3) + (3.93889e-8 * v4) - (1.71003e-10 * v5) - (1.10566e-14 * v6); // CD for vz=0
                    break;
                case 4500:
                    mCD = 0.603394 - (1.31947e-2 * v1) + (2.36469e-4 * v2) - (3.26544e-6 * v3) + (3.17053e-8 * v4) - (1.20565e-10 * v5) - (1.26398e-13 * v6); // CD for vz=0
                    break;
                case 4750:
                    mCD = 0.636413 - (1.55299e-2 * v1) + (3.60004e-4 * v2) - (7.09310e-6 * v3) + (9.71212e-8 * v4) - (6.99670e-10 * v5) + (1.95333e-12 * v6); // CD for vz=0
                    break;
                case 5000:
                    mCD = 0.669496 - (1.78723e-2 * v1) + (4.83820e-4 * v2) - (1.09258e-5 * v3) + (1.62580e-7 * v4) - (1.27892e-9 * v5) + (4.03310e-12 * v6); // CD for vz=0
                    break;
                case 5250:
                    mCD = 0.675790 - (1.78792e-2 * v1) + (4.84231e-4 * v2) - (1.09376e-5 * v3) + (1.62758e-7 * v4) - (1.28026e-9 * v5) + (4.03706e-12 * v6); // CD for vz=0
                    break;
                case 5500:
                    mCD = 0.682025 - (1.78769e-2 * v1) + (4.84088e-4 * v2) - (1.09334e-5 * v3) + (1.62692e-7 * v4) - (1.27975e-9 * v5) + (4.03554e-12 * v6); // CD for vz=0
                    break;
                case 5750:
                    mCD = 0.688273 - (1.78764e-2 * v1) + (4.84056e-4 * v2) - (1.09323e-5 * v3) + (1.62673e-7 * v4) - (1.27959e-9 * v5) + (4.03499e-12 * v6); // CD for vz=0
                    break;
                case 6000:
                    mCD = 0.694496 - (1.78723e-2 * v1) + (4.83820e-4 * v2) - (1.09258e-5 * v3) + (1.62580e-7 * v4) - (1.27892e-9 * v5) + (4.03310e-12 * v6); // CD for vz=0
                    break;
                case 6250:
                    mCD = 0.700272 - (1.78761e-2 * v1) + (4.84032e-4 * v2) - (1.09314e-5 * v3) + (1.62658e-7 * v4) - (1.27946e-9 * v5) + (4.03458e-12 * v6); // CD for vz=0
                    break;
                case 6500:
                    mCD = 0.706022 - (1.78761e-2 * v1) + (4.84032e-4 * v2) - (1.09314e-5 * v3) + (1.62658e-7 * v4) - (1.27946e-9 * v5) + (4.03458e-12 * v6); // CD for vz=0
                    break;
                case 6750:
                    mCD = 0.711802 - (1.78810e-2 * v1) + (4.84321e-4 * v2) - (1.09399e-5 * v3) + (1.62787e-7 * v4) - (1.28044e-9 * v5) + (4.03751e-12 * v6); // CD for vz=0
                    break;
                case 7000:
                    mCD = 0.717496 - (1.78723e-2 * v1) + (4.83820e-4 * v2) - (1.09258e-5 * v3) + (1.62580e-7 * v4) - (1.27892e-9 * v5) + (4.03310e-12 * v6); // CD for vz=0
                    break;
                case 7250:
                    mCD = 0.695509 - (1.55412e-2 * v1) + (3.60529e-4 * v2) - (7.10545e-6 * v3) + (9.72769e-8 * v4) - (7.00673e-10 * v5) + (1.95592e-12 * v6); // CD for vz=0
                    break;
                case 7500:
                    mCD = 0.673544 - (1.32138e-2 * v1) + (2.37411e-4 * v2) - (3.28866e-6 * v3) + (3.20088e-8 * v4) - (1.22574e-10 * v5) - (1.21112e-13 * v6); // CD for vz=0
                    break;
                case 7750:
                    mCD = 0.651374 - (1.08573e-2 * v1) + (1.12722e-4 * v2) + (5.70074e-7 * v3) - (3.38509e-8 * v4) + (4.59742e-10 * v5) - (2.21008e-12 * v6); // CD for vz=0
                    break;
                case 8000:
                    mCD = 0.629352 - (0.852307e-2 * v1) - (1.06786e-5 * v2) + (4.39219e-6 * v3) - (9.91653e-8 * v4) + (1.03799e-9 * v5) - (4.28710e-12 * v6); // CD for vz=0
                    break;
                case 8250:
                    mCD = 0.632646 - (0.852891e-2 * v1) - (1.03728e-5 * v2) + (4.38425e-6 * v3) - (9.90567e-8 * v4) + (1.03724e-9 * v5) - (4.28505e-12 * v6); // CD for vz=0
                    break;
                case 8500:
                    mCD = 0.635909 - (0.853094e-2 * v1) - (1.02499e-5 * v2) + (4.38057e-6 * v3) - (9.89993e-8 * v4) + (1.03679e-9 * v5) - (4.28367e-12 * v6); // CD for vz=0
                    break;
                case 8750:
                    mCD = 0.639159 - (0.853094e-2 * v1) - (1.02499e-5 * v2) + (4.38057e-6 * v3) - (9.89993e-8 * v4) + (1.03679e-9 * v5) - (4.28367e-12 * v6); // CD for vz=0
                    break;
                case 9000:
                    mCD = 0.642352 - (0.852307e-2 * v1) - (1.06786e-5 * v2) + (4.39219e-6 * v3) - (9.91653e-8 * v4) + (1.03799e-9 * v5) - (4.28710e-12 * v6); // CD for vz=0
                    break;
                case 9250:
                    mCD = 0.646154 - (0.853016e-2 * v1) - (1.03040e-5 * v2) + (4.38236e-6 * v3) - (9.90289e-8 * v4) + (1.03703e-9 * v5) - (4.28440e-12 * v6); // CD for vz=0
                    break;
                case 9500:
                    mCD = 0.649895 - (0.852889e-2 * v1) - (1.03671e-5 * v2) + (4.38383e-6 * v3) - (9.90461e-8 * v4) + (1.03713e-9 * v5) - (4.28461e-12 * v6); // CD for vz=0
                    break;
                case 9750:
                    mCD = 0.653632 - (0.852686e-2 * v1) - (1.04900e-5 * v2) + (4.38750e-6 * v3) - (9.91035e-8 * v4) + (1.03758e-9 * v5) - (4.28599e-12 * v6); // CD for vz=0
                    break;
                case 10000:
                    mCD = 0.657352 - (0.852307e-2 * v1) - (1.06786e-5 * v2) + (4.39219e-6 * v3) - (9.91653e-8 * v4) + (1.03799e-9 * v5) - (4.28710e-12 * v6); // CD for vz=0
                    break;
                case 10250:
                    mCD = 0.659882 - (0.852686e-2 * v1) - (1.04900e-5 * v2) + (4.38750e-6 * v3) - (9.91035e-8 * v4) + (1.03758e-9 * v5) -  (4.28599e-12 * v6); // CD for vz=0
                    break;
                case 10500:
                    mCD = 0.662382 - (0.852686e-2 * v1) - (1.04900e-5 * v2) + (4.38750e-6 * v3) - (9.91035e-8 * v4) + (1.03758e-9 * v5) - (4.28599e-12 * v6); // CD for vz=0
                    break;
                case 10750:
                    mCD = 0.664882 - (0.852686e-2 * v1) - (1.04900e-5 * v2) + (4.38750e-6 * v3) - (9.91035e-8 * v4) + (1.03758e-9 * v5) - (4.28599e-12 * v6); // CD for vz=0
                    break;
                case 11000:
                    mCD = 0.667352 - (0.852307e-2 * v1) - (1.06786e-5 * v2) + (4.39219e-6 * v3) - (9.91653e-8 * v4) + (1.03799e-9 * v5) - (4.28710e-12 * v6); // CD for vz=0
                    break;
                case 11250:
                    mCD = 0.672345 - (0.852103e-2 * v1) - (1.08349e-5 * v2) + (4.39731e-6 * v3) - (9.92479e-8 * v4) + (1.03864e-9 * v5) - (4.28905e-12 * v6); // CD for vz=0
                    break;
                case 11500:
                    mCD = 0.677355 - (0.852230e-2 * v1) - (1.07718e-5 * v2) + (4.39585e-6 * v3) - (9.92307e-8 * v4) + (1.03854e-9 * v5) - (4.28883e-12 * v6); // CD for vz=0
                    break;
                case 11750:
                    mCD = 0.682355 - (0.852230e-2 * v1) - (1.07718e-5 * v2) + (4.39585e-6 * v3) - (9.92307e-8 * v4) + (1.03854e-9 * v5) - (4.28883e-12 * v6); // CD for vz=0
                    break;
                case 12000:
                    mCD = 0.687352 - (0.852307e-2 * v1) - (1.06786e-5 * v2) + (4.39219e-6 * v3) - (9.91653e-8 * v4) + (1.03799e-9 * v5) - (4.28710e-12 * v6); // CD for vz=0
                    break;
                case 12250:
                    mCD = 0.708813 - (1.08663e-2 * v1) + (1.13225e-4 * v2) + (5.56328e-7 * v3) - (3.36543e-8 * v4) + (4.58339e-10 * v5) - (2.20615e-12 * v6); // CD for vz=0
                    break;
                case 12500:
                    mCD = 0.730247 - (1.32076e-2 * v1) + (2.37099e-4 * v2) - (3.28108e-6 * v3) + (3.19131e-8 * v4) - (1.21966e-10 * v5) - (1.22641e-13 * v6); // CD for vz=0
                    break;
                case 12750:
                    mCD = 0.751683 - (1.55485e-2 * v1) + (3.60923e-4 * v2) - (7.11565e-6 * v3) + (9.74145e-8 * v4) - (7.01591e-10 * v5) + (1.95833e-12 * v6); // CD for vz=0
                    break;
                case 13000:
                    mCD = 0.773038 - (1.78787e-2 * v1) + (4.84191e-4 * v2) - (1.09362e-5 * v3) + (1.62733e-7 * v4) - (1.28004e-9 * v5) + (4.03634e-12 * v6); // CD for vz=0
                    break;
                case 13250:
                    mCD = 0.776171 - (1.78812e-2 * v1) + (4.84411e-4 * v2) - (1.09442e-5 * v3) + (1.62870e-7 * v4) - (1.28115e-9 * v5) + (4.03972e-12 * v6); // CD for vz=0
                    break;
                case 13500:
                    mCD = 0.778303 - (1.78728e-2 * v1) + (4.83926e-4 * v2) - (1.09306e-5 * v3) + (1.62674e-7 * v4) - (1.27974e-9 * v5) + (4.03582e-12 * v6); // CD for vz=0
                    break;
                case 13750:
                    mCD = 0.780496 - (1.78723e-2 * v1) + (4.83820e-4 * v2) - (1.09258e-5 * v3) + (1.62580e-7 * v4) - (1.27892e-9 * v5) + (4.03310e-12 * v6); // CD for vz=0
                    break;
                // Zero marks an untabulated key, and GetTrajectory turns it into the -2 return.
                default:
                    mCD = 0.0;
                    break;
            }

            return mCD;
        }

        /// <summary>
        /// Returns the lift coefficient with the same polynomial form, parameters and spin keys as
        /// GetCD, so both functions must keep the same set of cases for the interpolation in
        /// GetTrajectory to find both rows.
        /// </summary>
        private static double GetCL(double v1, double v2, double v3, double v4, double v5, double v6, int spin)
        {
            double mCL; // Optimized Cl

            switch (spin)
            {
                case 500:
                    mCL = -0.154822 - (0.140245e-1 * v1) + (0.301665e-2 * v2) - (0.126638e-3 * v3) + (0.226600e-5 * v4) - (0.186851e-7 * v5) + (0.583844e-10 * v6); // CL for vz=0
                    break;
                case 750:
                    mCL = -0.150822 - (0.140245e-1 * v1) + (0.301665e-2 * v2) - (0.126638e-3 * v3) + (0.226600e-5 * v4) - (0.186851e-7 * v5) + (0.583844e-10 * v6); // CL for vz=0
                    break;
                case 1000:
                    mCL = -0.0840199 - (0.130903e-1 * v1) + (0.269051e-2 * v2) - (0.112903e-3 * v3) + (0.202046e-5 * v4) - (0.166615e-7 * v5) + (0.520772e-10 * v6); // CL for vz=0
                    break;
                case 1250:
                    mCL = -0.01521464 - (0.121566e-1 * v1) + (0.236439e-2 * v2) - (0.991687e-4 * v3) + (0.177493e-5 * v4) - (0.146380e-7 * v5) + (0.457703e-10 * v6); // CL for vz=0
                    break;
                case 1500:
                    mCL = 0.0535987 - (0.112250e-1 * v1) + (0.203843e-2 * v2) - (0.0854395e-3 * v3) + (0.152948e-5 * v4) - (0.126151e-7 * v5) + (0.394651e-10 * v6); // CL for vz=0
                    break;
                case 1750:
                    mCL = 0.116377 - (0.102875e-1 * v1) + (0.171210e-2 * v2) - (0.0716991e-3 * v3) + (0.128385e-5 * v4) - (0.105908e-7 * v5) + (0.331558e-10 * v6); // CL for vz=0
                    break;
                case 2000:
                    mCL = 0.179264 - (0.936465e-2 * v1) + (0.138658e-2 * v2) - (0.0579814e-3 * v3) + (0.103856e-5 * v4) - (0.856907e-8 * v5) + (0.268546e-10 * v6); // CL for vz=0
                    break;
                case 2250:
                    mCL = 0.241996 - (0.841981e-2 * v1) + (0.105981e-2 * v2) - (0.0442284e-3 * v3) + (0.0792732e-5 * v4) - (0.654331e-8 * v5) + (0.205411e-10 * v6); // CL for vz=0
                    break;
                case 2500:
                    mCL = 0.304749 - (0.747834e-2 * v1) + (0.733251e-3 * v2) - (0.0304817e-3 * v3) + (0.0547008e-5 * v4) - (0.451836e-8 * v5) + (0.142301e-10 * v6); // CL for vz=0
                    break;
                case 2750:
                    mCL = 0.367526 - (0.653979e-2 * v1) + (0.406879e-3 * v2) - (0.0167413e-3 * v3) + (0.0301394e-5 * v4) - (0.249432e-8 * v5) + (0.0792207e-10 * v6); // CL for vz=0
                    break;
                case 3000:
                    mCL = 0.43030  - (0.560158e-2 * v1) + (0.0805219e-3 * v2) - (0.00300061e-3 * v3) + (0.00557649e-5 * v4) - (0.0470085e-8 * v5) + (0.0161326e-10 * v6); // CL for vz=0
                    break;
                case 3250:
                    mCL = 0.433383 - (0.540762e-2 * v1) + (0.0851563e-3 * v2) - (0.00331016e-3 * v3) + (0.0060718e-5 * v4) - (0.0497869e-8 * v5) + (0.0164195e-10 * v6); // CL for vz=0
                    break;
                case 3500:
                    mCL = 0.436671 - (0.524399e-2 * v1) + (0.0914933e-3 * v2) - (0.00366678e-3 * v3) + (0.00663572e-5 * v4) - (0.0530701e-8 * v5) + (0.0168537e-10 * v6); // CL for vz=0
                    break;
                case 3750:
                    mCL = 0.439774 - (0.505329e-2 * v1) + (0.0963310e-3 * v2) - (0.00398245e-3 * v3) + (0.00714045e-5 * v4) - (0.0559199e-8 * v5) + (0.0171616e-10 * v6); // CL for vz=0
                    break;
                case 4000:
                    mCL = 0.442902 - (0.486613e-2 * v1) + (0.101355e-3 * v2) - (0.00430317e-3 * v3) + (0.00765279e-5 * v4) - (0.0588296e-8 * v5) + (0.0174886e-10 * v6); // CL for vz=0
                    break;
                case 4250:
                    mCL = 0.446157 - (0.469729e-2 * v1) + (0.107418e-3 * v2) - (0.00465309e-3 * v3) + (0.00820806e-5 * v4) - (0.062055e-8 * v5) + (0.0179070e-10 * v6); // CL for vz=0
                    break;
                case 4500:
                    mCL = 0.449305 - (0.451328e-2 * v1) + (0.112632e-3 * v2) - (0.00497943e-3 * v3) + (0.00872895e-5 * v4) - (0.0650286e-8 * v5) + (0.0182525e-10 * v6); // CL for vz=0
                    break;
                case 4750:
                    mCL = 0.468931 - (0.482150e-2 * v1) + (0.0967031e-3 * v2) - (0.0042306e-3 * v3) + (0.00787939e-5 * v4) - (0.0648735e-8 * v5) + (0.0210142e-10 * v6); // CL for vz=0
                    break;
                case 5000:
                    mCL = 0.488425 - (0.511167e-2 * v1) + (0.0798252e-3 * v2) - (0.00345726e-3 * v3) + (0.00699643e-5 * v4) - (0.0644875e-8 * v5) + (0.0237119e-10 * v6); // CL for vz=0
                    break;
                case 5250:
                    mCL = 0.495927 - (0.511214e-2 * v1) + (0.0798614e-3 * v2) - (0.00345847e-3 * v3) + (0.00699842e-5 * v4) - (0.0645035e-8 * v5) + (0.0237169e-10 * v6); // CL for vz=0
                    break;
                case 5500:
                    mCL = 0.503412 - (0.511002e-2 * v1) + (0.0797472e-3 * v2) - (0.00345552e-3 * v3) + (0.00699448e-5 * v4) - (0.0644771e-8 * v5) + (0.0237099e-10 * v6); // CL for vz=0
                    break;
                case 5750:
                    mCL = 0.510888 - (0.510664e-2 * v1) + (0.0795740e-3 * v2) - (0.00345117e-3 * v3) + (0.00698870e-5 * v4) - (0.0644383e-8 * v5) + (0.0236995e-10 * v6); // CL for vz=0
                    break;
                case 6000:
                    mCL = 0.518425 - (0.511167e-2 * v1) + (0.0798252e-3 * v2) - (0.00345726e-3 * v3) + (0.00699643e-5 * v4) - (0.0644875e-8 * v5) + (0.0237119e-10 * v6); // CL for vz=0
                    break;
                case 6250:
                    mCL = 0.525155 - (0.510921e-2 * v1) + (0.0797245e-3 * v2) - (0.00345543e-3 * v3) + (0.00699493e-5 * v4) - (0.0644836e-8 * v5) + (0.0237125e-10 * v6); // CL for vz=0
                    break;
                case 6500:
                    mCL = 0.531905 - (0.510921e-2 * v1) + (0.0797245e-3 * v2) - (0.00345543e-3 * v3) + (0.00699493e-5 * v4) - (0.0644836e-8 * v5) + (0.0237125e-10 * v6); // CL for vz=0
                    break;
                case 6750:
                    mCL = 0.538653 - (0.510876e-2 * v1) + (0.0796882e-3 * v2) - (0.00345412e-3 * v3) + (0.00699265e-5 * v4) - (0.0644647e-8 * v5) + (0.0237065e-10 * v6); // CL for vz=0
                    break;
                case 7000:
                    mCL = 0.545425 - (0.511167e-2 * v1) + (0.0798252e-3 * v2) - (0.00345726e-3 * v3) + (0.00699643e-5 * v4) - (0.0644875e-8 * v5) + (0.0237119e-10 * v6); // CL for vz=0
                    break;
                case 7250:
                    mCL = 0.544578 - (0.480758e-2 * v1) + (0.0959787e-3 * v2) - (0.00421176e-3 * v3) + (0.00785303e-5 * v4) - (0.0646838e-8 * v5) + (0.0209591e-10 * v6); // CL for vz=0
                    break;
                case 7500:
                    mCL = 0.543714 - (0.450004e-2 * v1) + (0.111891e-3 * v2) - (0.00495872e-3 * v3) + (0.00869802e-5 * v4) - (0.0647935e-8 * v5) + (0.0181814e-10 * v6); // CL for vz=0
                    break;
                case 7750:
                    mCL = 0.542964 - (0.421025e-2 * v1) + (0.128852e-3 * v2) - (0.00573584e-3 * v3) + (0.00958824e-5 * v4) - (0.0652428e-8 * v5) + (0.0155042e-10 * v6); // CL for vz=0
                    break;
                case 8000:
                    mCL = 0.542118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 8250:
                    mCL = 0.545392 - (0.390896e-2 * v1) + (0.145121e-3 * v2) - (0.00649286e-3 * v3) + (0.01044810e-5 * v4) - (0.0654638e-8 * v5) + (0.0127593e-10 * v6); // CL for vz=0
                    break;
                case 8500:
                    mCL = 0.548679 - (0.391440e-2 * v1) + (0.145421e-3 * v2) - (0.00650102e-3 * v3) + (0.01045990e-5 * v4) - (0.0655492e-8 * v5) + (0.0127841e-10 * v6); // CL for vz=0
                    break;
                case 8750:
                    mCL = 0.551929 - (0.391440e-2 * v1) + (0.145421e-3 * v2) - (0.00650102e-3 * v3) + (0.01045990e-5 * v4) - (0.0655492e-8 * v5) + (0.0127841e-10 * v6); // CL for vz=0
                    break;
                case 9000:
                    mCL = 0.555118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 9250:
                    mCL = 0.559402 - (0.391117e-2 * v1) + (0.145266e-3 * v2) - (0.00649731e-3 * v3) + (0.01045520e-5 * v4) - (0.0655187e-8 * v5) + (0.0127762e-10 * v6); // CL for vz=0
                    break;
                case 9500:
                    mCL = 0.563697 - (0.391692e-2 * v1) + (0.145554e-3 * v2) - (0.00650453e-3 * v3) + (0.01046480e-5 * v4) - (0.0655843e-8 * v5) + (0.0127939e-10 * v6); // CL for vz=0
                    break;
                case 9750:
                    mCL = 0.567899 - (0.390971e-2 * v1) + (0.145154e-3 * v2) - (0.00649365e-3 * v3) + (0.01044930e-5 * v4) - (0.0654721e-8 * v5) + (0.0127619e-10 * v6); // CL for vz=0
                    break;
                case 10000:
                    mCL = 0.572118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 10250:
                    mCL = 0.574646 - (0.390946e-2 * v1) + (0.145151e-3 * v2) - (0.00649394e-3 * v3) + (0.01045030e-5 * v4) - (0.0654847e-8 * v5) + (0.0127668e-10 * v6); // CL for vz=0
                    break;
                case 10500:
                    mCL = 0.577146 - (0.390946e-2 * v1) + (0.145151e-3 * v2) - (0.00649394e-3 * v3) + (0.01045030e-5 * v4) - (0.0654847e-8 * v5) + (0.0127668e-10 * v6); // CL for vz=0
                    break;
                case 10750:
                    mCL = 0.579648 - (0.391006e-2 * v1) + (0.145202e-3 * v2) - (0.00649577e-3 * v3) + (0.01045350e-5 * v4) - (0.0655105e-8 * v5) + (0.0127750e-10 * v6); // CL for vz=0
                    break;
                case 11000:
                    mCL = 0.582118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 11250:
                    mCL = 0.582118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 11500:
                    mCL = 0.582118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 11750:
                    mCL = 0.582118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 12000:
                    mCL = 0.582118 - (0.390649e-2 * v1) + (0.145041e-3 * v2) - (0.00649224e-3 * v3) + (0.01044950e-5 * v4) - (0.0654894e-8 * v5) + (0.0127710e-10 * v6); // CL for vz=0
                    break;
                case 12250:
                    mCL = 0.588431 - (0.420519e-2 * v1) + (0.128570e-3 * v2) - (0.00572855e-3 * v3) + (0.00957887e-5 * v4) - (0.0651851e-8 * v5) + (0.0154908e-10 * v6); // CL for vz=0
                    break;
                case 12500:
                    mCL = 0.594759 - (0.450723e-2 * v1) + (0.112329e-3 * v2) - (0.00497178e-3 * v3) + (0.00871841e-5 * v4) - (0.0649526e-8 * v5) + (0.0182302e-10 * v6); // CL for vz=0
                    break;
                case 12750:
                    mCL = 0.601034 - (0.480116e-2 * v1) + (0.0956459e-3 * v2) - (0.00420349e-3 * v3) + (0.00784238e-5 * v4) - (0.0646156e-8 * v5) + (0.0209421e-10 * v6); // CL for vz=0
                    break;
                case 13000:
                    mCL = 0.607415 - (0.511026e-2 * v1) + (0.0797466e-3 * v2) - (0.00345501e-3 * v3) + (0.00699293e-5 * v4) - (0.0644597e-8 * v5) + (0.0237032e-10 * v6); // CL for vz=0
                    break;
                case 13250:
                    mCL = 0.600653 - (0.510876e-2 * v1) + (0.0796882e-3 * v2) - (0.00345412e-3 * v3) + (0.00699265e-5 * v4) - (0.0644647e-8 * v5) + (0.0237065e-10 * v6); // CL for vz=0
                    break;
                case 13500:
                    mCL = 0.600522 - (0.510806e-2 * v1) + (0.0796734e-3 * v2) - (0.0034545e-3 * v3) + (0.00699425e-5 * v4) - (0.0644828e-8 * v5) + (0.0237132e-10 * v6); // CL for vz=0
                    break;
                case 13750:
                    mCL = 0.600425 - (0.511167e-2 * v1) + (0.0798252e-3 * v2) - (0.00345726e-3 * v3) + (0.00699643e-5 * v4) - (0.0644875e-8 * v5) + (0.0237119e-10 * v6); // CL for vz=0
                    break;
                // As in GetCD, zero marks an untabulated key and makes GetTrajectory return -2.
                default:
                    mCL = 0.0;
                    break;
            }

            return mCL;
        }
    }
}
