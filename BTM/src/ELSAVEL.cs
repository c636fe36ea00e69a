/*
 * Simulates the flight of a spinning ball by stepping its position and velocity in 1 ms steps
 * under drag, lift, wind and gravity, then reports the sampled path and its landing figures. A
 * caller sets launch, spin and air conditions through the setters and then calls GetTrajectory.
 * GetTrajectory clears the outputs, integrates until the height drops below zero, and fills the
 * four parallel point arrays and the summary fields. It returns a point count, or a negative
 * status when it cannot finish. Drag and lift coefficients come from per-spin polynomials in air
 * speed, interpolated linearly between 250 rpm table entries, and the getters read whatever the
 * last run left behind.
 */
using System;

namespace BTM {

public class ELSAVEL {

 //
 // Version
 //
 private const string ELSAVEL_VERSION  = "V2023-04-28B";

 //
 // Number of allocated trajectory output points.
 //
 private const int ELSAVEL_NUM_POINTS = 16000;

 //
 // Default carry correction factor.
 //
 private const double ELSAVEL_CARRY_FACTOR = 1.02;

 //
 // Input variables for launch conditions.
 //
 private double mBallSpeed;
 /// <summary>
 /// Angles are kept in degrees and converted to radians only inside GetTrajectory; a launch angle
 /// of exactly 0 makes GetTrajectory return -1.
 /// </summary>
 private double mLaunchAngle;
 private double mLaunchDirection;
 private double mBackSpin;
 private double mSideSpin;
 private double mTemperature;
 private double mAirPressure;
 private double mWindSpeed;

 //
 // Output variables for trajectory points.
 //
 private readonly double[] mT;  // [sec]
 /// <summary>
 /// X is the sideways axis (it gets the sine of the launch direction), Y the forward axis and Z the
 /// height. After a landing, the stored X and Y values are multiplied by the carry factor.
 /// </summary>
 private readonly double[] mX;  // [m]
 private readonly double[] mY;  // [m]
 private readonly double[] mZ;  // [m]

 //
 // Output variables for key parameters
 //
 private double mFlightTime;     // [sec]
 /// <summary>
 /// These are written only when a landing is detected, so after any other outcome they keep the
 /// zeros set by InitializeOutputs.
 /// </summary>
 private double mCarryLength;    // [m]
 private double mCarrySide;      // [m]
 private double mApexHeight;     // [m]
 private double mApexDistance;   // [m]
 private double mLandingSpeed;   // [m/sec]
 private double mLandingAngle;   // [deg]
 private double mRunLength;      // [m]
 private double mTotalDistance;  // [m]

 //
 // Carry correction factor.
 //
 private double mCarryFactor;

 //
 // Return the version string.
 //
 public static string Version(
 ) {
  return ELSAVEL_VERSION;
 }

 //
 // Initialize output variables except for launch conditions.
 //
 private void InitializeOutputs(
 ) {
  //
  // Initialize trajectory points.
  //
  for (int i = 0; i < ELSAVEL_NUM_POINTS; i++) {
   // Every slot is cleared, not just the ones used last time, because GetNumberOfPoints finds the
   // end of the path at the first zero time after index 0, and a leftover time would lengthen the
   // count.
   this.mT[i] = 0.0;
   this.mX[i] = 0.0;
   this.mY[i] = 0.0;
   this.mZ[i] = 0.0;
  }

  //
  // Initialize key parameters.
  //
  this.mFlightTime = 0.0;
  // A run that returns -2, -3 or -4 leaves all of these at zero. A -1 return happens before this
  // method is called, so it keeps the previous results.
  this.mCarryLength = 0.0;
  this.mCarrySide = 0.0;
  this.mApexHeight = 0.0;
  this.mApexDistance = 0.0;
  this.mLandingSpeed = 0.0;
  this.mLandingAngle = 0.0;
  this.mRunLength = 0.0;
  this.mTotalDistance = 0.0;
}

 //
 // Initialize all parameters.
 //
 public void Initialize(
 ) {
  //
  // Initialize launch conditions.
  //
  this.mBallSpeed = 0.0;      // [m/sec]
  this.mLaunchAngle = 0.0;    // [deg]
  this.mLaunchDirection = 0.0;  // [deg]
  // Backspin is reset to 0, which makes GetTrajectory return -1 until SetBackSpin stores a value,
  // and SetBackSpin never stores less than 500.
  this.mBackSpin = 0.0;       // [rpm]
  this.mSideSpin = 0.0;       // [rpm]
  // These defaults feed the air density formula in GetTrajectory. The carry factor is not reset
  // here, so a value from SetCarryFactor survives Initialize.
  this.mTemperature = 20.0;   // [deg]
  this.mAirPressure = 1013.25;// [hPa]
  this.mWindSpeed = 0.0;      // [m/sec]
  //
  // Initialize other outputss.
  //
  this.InitializeOutputs();
 }

 //
 // Constructor of this class.
 //
 public ELSAVEL(
 ) {
  //
  // Allocate memory for trajectory points.
  //
  this.mT = new double[ELSAVEL_NUM_POINTS];
  // The four arrays are parallel: index i of each holds the same sample. They are allocated once
  // and reused, so each run overwrites the previous one in place.
  this.mX = new double[ELSAVEL_NUM_POINTS];
  this.mY = new double[ELSAVEL_NUM_POINTS];
  this.mZ = new double[ELSAVEL_NUM_POINTS];
  //
  // Initialize all parameters.
  //
  this.Initialize();
  //
  // Initialize the carry correction facitor.
  //
  this.mCarryFactor = ELSAVEL_CARRY_FACTOR;
 }
 //
 // Set ball speed.  Not checking the reasonableness.
 //
 public void SetBallSpeed(
  double value      // [m/sec]
 ) { this.mBallSpeed = value;
 }
 //
 // Set launch angle.  Not checking the reasonableness.
 //
 public void SetLaunchAngle(
  double value      // [deg]
 ) { this.mLaunchAngle = value;
 }
 //
 // Set launch direction.  Not checking the reasonableness.
 //
 public void SetLaunchDirection(
  double value      // [deg]
 ) { this.mLaunchDirection = value;
 }
 //
 // Set backspin spin.  Chacking bounds.
 //
 public void SetBackSpin(
  double value      // [rpm]
 ) {
  // The clamp keeps the rounded spin inside the 500 to 13750 rpm range that GetCD and GetCL have
  // cases for; for example, 200 is stored as 500 and 15000 as 13750.
  if (value < 500.0) {
   this.mBackSpin = 500;
  }
  else if (value > 13750.0) {
   this.mBackSpin = 13750;
  }
  else {
   this.mBackSpin = value;
  }
 }
 //
 // Set side spin.  Not checking the reasonableness.
 //
 public void SetSideSpin(
  double value      // [rpm]
 ) { this.mSideSpin = value;
 }
 //
 // Set temperature.  Not checking the reasonableness.
 //
 public void SetTemperature(
  double value      // [deg]
 ) { this.mTemperature = value;
 }
 //
 // Set air pressure.  Not checking the reasonableness.
 //
 public void SetAirPressure(
  double value      // [hPa]
 ) { this.mAirPressure = value;
 }
 //
 // Set wind speed.  Not checking the reasonableness.
 //
 public void SetWindSpeed(
  double value      // [m/sec]
 ) { this.mWindSpeed = value;
 }
 //
 // Set carry correction factor.
 //
 public void SetCarryFactor(
  double value      // [-]
 ) { this.mCarryFactor = value;
 }
 //
 // Get a specified trajectory elapsed time.
 //
 public double GetT(
  int index
 ) {
  // An index outside 0 to 15999 returns 0.0, which looks the same as a real zero, since sample 0
  // always has a time of 0.
  if (index >= 0 && index < ELSAVEL_NUM_POINTS) {
   return this.mT[index];
  }
  else {
   return 0.0;
  }
 }
 //
 // Get a specified trajectory X position.
 //
 public double GetX(
  int index
 ) {
  if (index >= 0 && index < ELSAVEL_NUM_POINTS) {
   return this.mX[index];
  }
  else {
   return 0.0;
  }
 }
 //
 // Same as GetX except Y.
 //
 public double GetY(
  int index
 ) {
  if (index >= 0 && index < ELSAVEL_NUM_POINTS) {
   return this.mY[index];
  }
  else {
   return 0.0;
  }
 }
 //
 // Same as GetX except Z.
 //
 public double GetZ(
  int index
 ) {
  if (index >= 0 && index < ELSAVEL_NUM_POINTS) {
   return this.mZ[index];
  }
  else {
   return 0.0;
  }
 }
 //
 // Return actual number of trajectory points.
 //
 public int GetNumberOfPoints(
 ) {
  // A zero flight time means the last run did not land, or never ran, so no points are reported
  // even if the arrays hold samples.
  if (this.mFlightTime == 0.0) {
   return 0;
  }
  // The scan starts at 1 because mT[0] is always 0. For a landing at i = 2499, slots 0 to 2499
  // hold times and mT[2500] was cleared, so the count is 2500, the same as GetTrajectory's return
  // value.
  for (int i = 1; i < ELSAVEL_NUM_POINTS; i++) {
   if (this.mT[i] == 0.0) {
    return i;
   }
  }
  return ELSAVEL_NUM_POINTS;
 }
 //
 // Return flight time.
 //
 public double GetFlightTime(
 ) {
  return this.mFlightTime;
 }
 //
 // Return carry length.
 //
 public double GetCarryLength(
 ) {
  // This is the carry after the carry factor is applied.
  return this.mCarryLength;
 }
 //
 // Return carry side.
 //
 public double GetCarrySide(
 ) {
  // This is the negated X of the last point above ground, taken before the carry factor is
  // applied, so it is not scaled.
  return this.mCarrySide;
 }
 //
 // Return apex height.
 //
 public double GetApexHeight(
 ) {
  return this.mApexHeight;
 }
 //
 // Return apex distance.
 //
 public double GetApexDistance(
 ) {
  // The apex distance is horizontal and taken from the unscaled X and Y of the highest stored
  // point.
  return this.mApexDistance;
 }
 //
 // Return landing speed.
 //
 public double GetLandingSpeed(
 ) {
  return this.mLandingSpeed;
 }
 //
 // Return landing angle.
 //
 public double GetLandingAngle(
 ) {
  return this.mLandingAngle;
 }
 //
 // Return run length.
 //
 public double GetRunLength(
 ) {
  // The run length comes from the landing velocity alone and is not scaled by the carry factor.
  return this.mRunLength;
 }
 //
 // Return total flight distance.
 //
 public double GetTotalDistance(
 ) {
  // The total is the scaled carry plus the unscaled run length.
  return this.mTotalDistance;
 }
 //
 // Calculate the trajectory points.
 //
 public int GetTrajectory(
 ) {
  //
  // Return immediately if essential conditions are not set.
  //
  if (this.mBallSpeed == 0.0 ||
      this.mLaunchAngle == 0.0 ||
      this.mBackSpin == 0.0) {
   // This return comes before InitializeOutputs, so the previous run's points and results stay
   // readable.
   return -1;
  }
  //
  // Initialize output variables.
  //
  this.InitializeOutputs();
  //
  // Use 1 msec for numerical integration.
  //
  double dt = 0.001;      // [sec]
  //
  // Calculate coefficient and values to be used this time.
  //
  double mol = this.mAirPressure / (2.82242*(273.15+this.mTemperature));
  // mol grows with pressure and falls with absolute temperature (Celsius plus 273.15). rho scales
  // mol by a fixed ratio, and kA negates it so that the drag terms below point against the
  // relative air velocity.
  double rho = mol * 0.0013267/0.092;
  double kA = -rho;
  //
  // Launch angle, azimuth.
  //
  double theta = this.mLaunchAngle*Math.PI/180.0;
  double psi = this.mLaunchDirection*Math.PI/180.0;
  double cosTheta = Math.Cos(theta);
  double sinTheta = Math.Sin(theta);
  double cosPsi = Math.Cos(psi);
  double sinPsi = Math.Sin(psi);
  //
  // Initialize position and velocity vectors.
  //
  double x = 0.0;
  double y = 0.0;
  double z = 0.0;
  // A direction of 0 sends the ball straight along +Y, and a positive direction turns it toward
  // +X; for example, 90 degrees puts all horizontal speed into vx.
  double vx = this.mBallSpeed * cosTheta * sinPsi;
  double vy = this.mBallSpeed * cosTheta * cosPsi;
  double vz = this.mBallSpeed * sinTheta;
  //
  // Initialize apex telemetry.
  //
  double xAtApex = 0.0;
  // The apex starts at ground level and only rises, so a path that never goes above 0 leaves it at
  // the origin.
  double yAtApex = 0.0;
  double zAtApex = 0.0;
  //
  // Backspin rate to be used this time.
  //
  int spin = (int)(this.mBackSpin+0.5);
  //
  // Looping to generate trajectory points.
  //
  for (int i = 0; i < ELSAVEL_NUM_POINTS; i++) {
   //
   // Save the current state.
   //
   double currentX = x;
   double currentY = y;
   double currentZ = z;
   double currentVx = vx;
   double currentVy = vy;
   double currentVz = vz;
   //
   // Calculate drag and lift coefficients.
   // Velocity components adjusted with wind before calculating CD and CL.
   //
   double v1 = currentVx;
   // Wind acts only along Y, as air moving toward +Y at mWindSpeed; for example, vy of 40 with
   // wind 5 gives a relative v2 of 35. All coefficients and forces use this relative speed.
   double v2 = currentVy - this.mWindSpeed;
   double v3 = currentVz;
   double vPow2 = v1*v1 + v2*v2 + v3*v3;
   double v = Math.Sqrt(vPow2);
   double vPow3 = vPow2 * v;
   // The speed powers are computed once per step and passed in, so up to four polynomial
   // evaluations share them.
   double vPow4 = vPow2 * vPow2;
   double vPow5 = vPow4 * v;
   double vPow6 = vPow4 * vPow2;
   double coeffD, coeffL;
   //
   // No interpolation when spin is a multiple of 250rpm.
   //
   if (spin%250 == 0) {
    // A spin that is an exact table entry uses that entry directly.
    coeffD = GetCD(v,vPow2,vPow3,vPow4,vPow5,vPow6,spin);
    coeffL = GetCL(v,vPow2,vPow3,vPow4,vPow5,vPow6,spin);
   }
   else {
    // For a backspin of 2600, small is 2500, large is 2750 and frac is 0.4, so each coefficient is
    // the 2500 value plus 40 percent of the gap to the 2750 value. The clamp keeps large at or
    // below 13750.
    int small = spin-spin%250;
    int large = small+250;
    double frac = (double)(spin-small)/250.0;
    double cds = GetCD(v,vPow2,vPow3,vPow4,vPow5,vPow6,small);
    double cdl = GetCD(v,vPow2,vPow3,vPow4,vPow5,vPow6,large);
    double cls = GetCL(v,vPow2,vPow3,vPow4,vPow5,vPow6,small);
    double cll = GetCL(v,vPow2,vPow3,vPow4,vPow5,vPow6,large);
    coeffD = cds + frac*(cdl-cds);
    coeffL = cls + frac*(cll-cls);
   }
   // The coefficient functions return exactly 0.0 for a spin they have no case for, and the run
   // stops here with -2 rather than flying without drag or lift.
   if (coeffD == 0.0 || coeffL == 0.0) {
    return -2;
   }
   //
   // Prepare for acceleration calculation.
   //
   double vrTan = Math.Sqrt(currentVx*currentVx + currentVy*currentVy);
   if (v == 0.0 || vrTan == 0.0) {
    return -3;
   }
   // cosDelta and sinDelta divide by the wind-adjusted speed v, while cosBeta and sinBeta divide
   // by the ball's own horizontal speed.
   double cosDelta = vrTan / v;
   double sinDelta = v3 / v;
   double cosBeta = currentVy / vrTan;
   double sinBeta = v1 / vrTan;
   // The side spin to backspin ratio is used directly as an angle in radians, with the unrounded
   // backspin; for example, 500 over 2500 gives phi = -0.2. Zero side spin makes sinPhi 0, which
   // removes the lift term from ax.
   double cosPhi = Math.Cos(-this.mSideSpin / this.mBackSpin);
   double sinPhi = Math.Sin(-this.mSideSpin / this.mBackSpin);
   //
   // Calculate aerodynamic acceleration.
   //
   double ax = kA * vPow2 * 
               (coeffD * cosDelta * sinBeta + 
                coeffL * (cosDelta*cosBeta - this.mWindSpeed/v) * sinPhi);
   // cosDelta*cosBeta equals vy/v, so subtracting mWindSpeed/v gives v2/v. The drag parts
   // therefore equal kA*CD*v times the relative velocity components v1, v2 and v3.
   double ay = kA * vPow2 * 
               (coeffD * (cosDelta*cosBeta - this.mWindSpeed/v) -
                coeffL * (cosDelta*sinBeta*sinPhi - sinDelta*cosPhi));
   // Gravity of 9.8 is subtracted only from the vertical acceleration, after the aerodynamic part.
   double az = kA * vPow2 * 
               (coeffD * sinDelta -
                coeffL * (cosDelta*cosBeta - this.mWindSpeed/v) * cosPhi) - 9.8;
   //
   // Numerical integration by Euler method.
   //
   vx = currentVx + ax * dt;
   // Velocity takes a plain Euler step with this step's acceleration.
   vy = currentVy + ay * dt;
   vz = currentVz + az * dt;
   // Position uses the start-of-step velocity plus half the acceleration times dt squared,
   // treating the acceleration as constant over the 1 ms step.
   x = currentX + currentVx * dt + 0.5 * ax * dt*dt;
   y = currentY + currentVy * dt + 0.5 * ay * dt*dt;
   z = currentZ + currentVz * dt + 0.5 * az * dt*dt;
   //
   // Save this point.
   //
   this.mT[i] = (double)i * dt;
   this.mX[i] = currentX;
   this.mY[i] = currentY;
   this.mZ[i] = currentZ;
   //
   // Check apex or not.
   //
   if (currentZ > zAtApex) {
    xAtApex = currentX;
    yAtApex = currentY;
    zAtApex = currentZ;
   }
   //
   // Check landing or not.  Break from the for loop when landed.
   //
   if (currentZ > 0.0 && z < 0.0) {
    // currentZ > 0 rules out the launch step, where the height is exactly 0. The landing is
    // detected when the next height goes negative, and the recorded point and flight time are the
    // last ones above ground.
    this.mFlightTime = this.mT[i];
    // The carry is the straight-line horizontal distance from the launch point to the last point
    // above ground.
    this.mCarryLength = Math.Sqrt(currentX*currentX + currentY*currentY);
    this.mCarrySide = -currentX;
    this.mApexHeight = zAtApex;
    this.mApexDistance = Math.Sqrt(xAtApex*xAtApex + yAtApex*yAtApex);
    // Landing speed and angle use the velocity after the step that crosses below ground.
    this.mLandingSpeed = Math.Sqrt(vx*vx + vy*vy + vz*vz);
    // The landing angle is the magnitude of the velocity's elevation below horizontal, converted
    // to degrees.
    double alpha = Math.Abs(Math.Atan(vz/Math.Sqrt(vx*vx+vy*vy)));
    this.mLandingAngle = alpha * 180.0 / Math.PI;
    double vh = this.mLandingSpeed * Math.Cos(alpha);
    double vd = this.mLandingSpeed * Math.Sin(alpha);
    // The run length is a linear formula in the horizontal (vh) and vertical (vd) landing speeds.
    // For example, vh = 10 and vd = 20 give about 22.20 - 15.96 - 15.19 = -8.95, so the fallback
    // 0.1 * 10 = 1.0 m is used instead.
    this.mRunLength = 2.22026960*vh - 0.79786972*vd - 15.190521615241739;
    if (this.mRunLength < 0.0) {
     this.mRunLength = 0.1 * vh;  // less that 0.1 sec roll.
    }
    this.mTotalDistance = this.mCarryLength + this.mRunLength;
    //
    // Adjust carry correction for carry distance and x position.
    //
    if (this.mCarryFactor != 1.0) {
     // When the carry factor is not exactly 1.0, X and Y of every stored point up to the landing
     // sample and the carry length are scaled by it, and the total is then recomputed. With 1.02,
     // a 200 m carry becomes 204 m.
     for (int j = 0; j <= i; j++) {
      this.mX[j] *= this.mCarryFactor;
      this.mY[j] *= this.mCarryFactor;
     }
     this.mCarryLength *= this.mCarryFactor;
     this.mTotalDistance = this.mCarryLength + this.mRunLength;
    }
    //
    // Return the number of trajectory points.
    //
    return i+1;
   }
  }
  // After 16000 steps, or 16 seconds, with no ground crossing, the run returns -4. The arrays then
  // hold all samples, but the flight time stays 0, so GetNumberOfPoints reports 0.
  return -4;
 }
 //
 // Private static member function to calculate CD.
 //
 private static double GetCD(
  double v1,
  double v2,
  double v3,
  double v4,
  double v5,
  double v6,
  int    spin
 ) {
  // v1 to v6 are successive powers of the relative speed, not velocity components. Each case is a
  // sixth-degree polynomial for one spin, in 250 rpm steps from 500 to 13750, and any other spin
  // leaves the result at 0.0.
  double CD = 0.0;
  switch (spin) {
   case 500:
    CD = 0.804285 - 0.0623645*v1 + 0.00252163*v2 - 5.31858e-05*v3 + 6.28812e-07*v4 - 3.97155e-09*v5 + 1.04349e-11*v6;
    break;
   case 750:
    CD = 0.800285 - 0.0623645*v1 + 0.00252163*v2 - 5.31858e-05*v3 + 6.28812e-07*v4 - 3.97155e-09*v5 + 1.04349e-11*v6;
    break;
   case 1000:
    CD = 0.783984 - 0.0570641*v1 + 0.00227902*v2 - 4.79969e-05*v3 + 5.67668e-07*v4 - 3.57777e-09*v5 + 9.33951e-12*v6;
    break;
   case 1250:
    CD = 0.767686 - 0.0517646*v1 + 0.00203649*v2 - 4.28111e-05*v3 + 5.06582e-07*v4 - 3.18449e-09*v5 + 8.24578e-12*v6;
    break;
   case 1500:
    CD = 0.741409 - 0.0464678*v1 + 0.0017941*v2 - 3.76287e-05*v3 + 4.45542e-07*v4 - 2.79152e-09*v5 + 7.15285e-12*v6;
    break;
   case 1750:
    CD = 0.714144 - 0.041174*v1 + 0.00155193*v2 - 3.24531e-05*v3 + 3.84604e-07*v4 - 2.39929e-09*v5 + 6.06196e-12*v6;
    break;
   case 2000:
    CD = 0.686724 - 0.0358586*v1 + 0.00130857*v2 - 2.72439e-05*v3 + 3.23165e-07*v4 - 2.00328e-09*v5 + 4.95979e-12*v6;
    break;
   case 2250:
    CD = 0.659392 - 0.0305555*v1 + 0.00106592*v2 - 2.20558e-05*v3 + 2.6206e-07*v4 - 1.60994e-09*v5 + 3.86594e-12*v6;
    break;
   case 2500:
    CD = 0.631914 - 0.0252326*v1 + 0.000822209*v2 - 1.68395e-05*v3 + 2.00551e-07*v4 - 1.21366e-09*v5 + 2.76362e-12*v6;
    break;
   case 2750:
    CD = 0.604656 - 0.0199394*v1 + 0.000580044*v2 - 1.16629e-05*v3 + 1.39584e-07*v4 - 8.21123e-10*v5 + 1.67162e-12*v6;
    break;
   case 3000:
    CD = 0.577136 - 0.0146099*v1 + 0.000335949*v2 - 6.43572e-06*v3 + 7.79201e-08*v4 - 4.23735e-10*v5 + 5.66163e-13*v6;
    break;
   case 3250:
    CD = 0.581602 - 0.0143864*v1 + 0.00032002*v2 - 5.92436e-06*v3 + 7.0452e-08*v4 - 3.74831e-10*v5 + 4.55193e-13*v6;
    break;
   case 3500:
    CD = 0.585866 - 0.0141351*v1 + 0.000302624*v2 - 5.37454e-06*v3 + 6.24537e-08*v4 - 3.22251e-10*v5 + 3.34138e-13*v6;
    break;
   case 3750:
    CD = 0.59029 - 0.0139049*v1 + 0.000286308*v2 - 4.85239e-06*v3 + 5.48302e-08*v4 - 2.72235e-10*v5 + 2.20038e-13*v6;
    break;
   case 4000:
    CD = 0.594643 - 0.0136664*v1 + 0.000269603*v2 - 4.32092e-06*v3 + 4.70839e-08*v4 - 2.21373e-10*v5 + 1.03568e-13*v6;
    break;
   case 4250:
    CD = 0.599022 - 0.0134303*v1 + 0.000253003*v2 - 3.79232e-06*v3 + 3.93889e-08*v4 - 1.71003e-10*v5 - 1.10566e-14*v6;
    break;
   case 4500:
    CD = 0.603394 - 0.0131947*v1 + 0.000236469*v2 - 3.26544e-06*v3 + 3.17053e-08*v4 - 1.20565e-10*v5 - 1.26398e-13*v6;
    break;
   case 4750:
    CD = 0.636413 - 0.0155299*v1 + 0.000360004*v2 - 7.0931e-06*v3 + 9.71212e-08*v4 - 6.9967e-10*v5 + 1.95333e-12*v6;
    break;
   case 5000:
    CD = 0.669496 - 0.0178723*v1 + 0.00048382*v2 - 1.09258e-05*v3 + 1.6258e-07*v4 - 1.27892e-09*v5 + 4.0331e-12*v6;
    break;
   case 5250:
    CD = 0.67579 - 0.0178792*v1 + 0.000484231*v2 - 1.09376e-05*v3 + 1.62758e-07*v4 - 1.28026e-09*v5 + 4.03706e-12*v6;
    break;
   case 5500:
    CD = 0.682025 - 0.0178769*v1 + 0.000484088*v2 - 1.09334e-05*v3 + 1.62692e-07*v4 - 1.27975e-09*v5 + 4.03554e-12*v6;
    break;
   case 5750:
    CD = 0.688273 - 0.0178764*v1 + 0.000484056*v2 - 1.09323e-05*v3 + 1.62673e-07*v4 - 1.27959e-09*v5 + 4.03499e-12*v6;
    break;
   case 6000:
    CD = 0.694496 - 0.0178723*v1 + 0.00048382*v2 - 1.09258e-05*v3 + 1.6258e-07*v4 - 1.27892e-09*v5 + 4.0331e-12*v6;
    break;
   case 6250:
    CD = 0.700272 - 0.0178761*v1 + 0.000484032*v2 - 1.09314e-05*v3 + 1.62658e-07*v4 - 1.27946e-09*v5 + 4.03458e-12*v6;
    break;
   case 6500:
    CD = 0.706022 - 0.0178761*v1 + 0.000484032*v2 - 1.09314e-05*v3 + 1.62658e-07*v4 - 1.27946e-09*v5 + 4.03458e-12*v6;
    break;
   case 6750:
    CD = 0.711802 - 0.017881*v1 + 0.000484321*v2 - 1.09399e-05*v3 + 1.62787e-07*v4 - 1.28044e-09*v5 + 4.03751e-12*v6;
    break;
   case 7000:
    CD = 0.717496 - 0.0178723*v1 + 0.00048382*v2 - 1.09258e-05*v3 + 1.6258e-07*v4 - 1.27892e-09*v5 + 4.0331e-12*v6;
    break;
   case 7250:
    CD = 0.695509 - 0.0155412*v1 + 0.000360529*v2 - 7.10545e-06*v3 + 9.72769e-08*v4 - 7.00673e-10*v5 + 1.95592e-12*v6;
    break;
   case 7500:
    CD = 0.673544 - 0.0132138*v1 + 0.000237411*v2 - 3.28866e-06*v3 + 3.20088e-08*v4 - 1.22574e-10*v5 - 1.21112e-13*v6;
    break;
   case 7750:
    CD = 0.651374 - 0.0108573*v1 + 0.000112722*v2 + 5.70074e-07*v3 - 3.38509e-08*v4 + 4.59742e-10*v5 - 2.21008e-12*v6;
    break;
   case 8000:
    CD = 0.629352 - 0.00852307*v1 - 1.06786e-05*v2 + 4.39219e-06*v3 - 9.91653e-08*v4 + 1.03799e-09*v5 - 4.2871e-12*v6;
    break;
   case 8250:
    CD = 0.632646 - 0.00852891*v1 - 1.03728e-05*v2 + 4.38425e-06*v3 - 9.90567e-08*v4 + 1.03724e-09*v5 - 4.28505e-12*v6;
    break;
   case 8500:
    CD = 0.635909 - 0.00853094*v1 - 1.02499e-05*v2 + 4.38057e-06*v3 - 9.89993e-08*v4 + 1.03679e-09*v5 - 4.28367e-12*v6;
    break;
   case 8750:
    CD = 0.639159 - 0.00853094*v1 - 1.02499e-05*v2 + 4.38057e-06*v3 - 9.89993e-08*v4 + 1.03679e-09*v5 - 4.28367e-12*v6;
    break;
   case 9000:
    CD = 0.642352 - 0.00852307*v1 - 1.06786e-05*v2 + 4.39219e-06*v3 - 9.91653e-08*v4 + 1.03799e-09*v5 - 4.2871e-12*v6;
    break;
   case 9250:
    CD = 0.646154 - 0.00853016*v1 - 1.0304e-05*v2 + 4.38236e-06*v3 - 9.90289e-08*v4 + 1.03703e-09*v5 - 4.2844e-12*v6;
    break;
   case 9500:
    CD = 0.649895 - 0.00852889*v1 - 1.03671e-05*v2 + 4.38383e-06*v3 - 9.90461e-08*v4 + 1.03713e-09*v5 - 4.28461e-12*v6;
    break;
   case 9750:
    CD = 0.653632 - 0.00852686*v1 - 1.049e-05*v2 + 4.3875e-06*v3 - 9.91035e-08*v4 + 1.03758e-09*v5 - 4.28599e-12*v6;
    break;
   case 10000:
    CD = 0.657352 - 0.00852307*v1 - 1.06786e-05*v2 + 4.39219e-06*v3 - 9.91653e-08*v4 + 1.03799e-09*v5 - 4.2871e-12*v6;
    break;
   case 10250:
    CD = 0.659882 - 0.00852686*v1 - 1.049e-05*v2 + 4.3875e-06*v3 - 9.91035e-08*v4 + 1.03758e-09*v5 - 4.28599e-12*v6;
    break;
   case 10500:
    CD = 0.662382 - 0.00852686*v1 - 1.049e-05*v2 + 4.3875e-06*v3 - 9.91035e-08*v4 + 1.03758e-09*v5 - 4.28599e-12*v6;
    break;
   case 10750:
    CD = 0.664882 - 0.00852686*v1 - 1.049e-05*v2 + 4.3875e-06*v3 - 9.91035e-08*v4 + 1.03758e-09*v5 - 4.28599e-12*v6;
    break;
   case 11000:
    CD = 0.667352 - 0.00852307*v1 - 1.06786e-05*v2 + 4.39219e-06*v3 - 9.91653e-08*v4 + 1.03799e-09*v5 - 4.2871e-12*v6;
    break;
   case 11250:
    CD = 0.672345 - 0.00852103*v1 - 1.08349e-05*v2 + 4.39731e-06*v3 - 9.92479e-08*v4 + 1.03864e-09*v5 - 4.28905e-12*v6;
    break;
   case 11500:
    CD = 0.677355 - 0.0085223*v1 - 1.07718e-05*v2 + 4.39585e-06*v3 - 9.92307e-08*v4 + 1.03854e-09*v5 - 4.28883e-12*v6;
    break;
   case 11750:
    CD = 0.682355 - 0.0085223*v1 - 1.07718e-05*v2 + 4.39585e-06*v3 - 9.92307e-08*v4 + 1.03854e-09*v5 - 4.28883e-12*v6;
    break;
   case 12000:
    CD = 0.687352 - 0.00852307*v1 - 1.06786e-05*v2 + 4.39219e-06*v3 - 9.91653e-08*v4 + 1.03799e-09*v5 - 4.2871e-12*v6;
    break;
   case 12250:
    CD = 0.708813 - 0.0108663*v1 + 0.000113225*v2 + 5.56328e-07*v3 - 3.36543e-08*v4 + 4.58339e-10*v5 - 2.20615e-12*v6;
    break;
   case 12500:
    CD = 0.730247 - 0.0132076*v1 + 0.000237099*v2 - 3.28108e-06*v3 + 3.19131e-08*v4 - 1.21966e-10*v5 - 1.22641e-13*v6;
    break;
   case 12750:
    CD = 0.751683 - 0.0155485*v1 + 0.000360923*v2 - 7.11565e-06*v3 + 9.74145e-08*v4 - 7.01591e-10*v5 + 1.95833e-12*v6;
    break;
   case 13000:
    CD = 0.773038 - 0.0178787*v1 + 0.000484191*v2 - 1.09362e-05*v3 + 1.62733e-07*v4 - 1.28004e-09*v5 + 4.03634e-12*v6;
    break;
   case 13250:
    CD = 0.776171 - 0.0178812*v1 + 0.000484411*v2 - 1.09442e-05*v3 + 1.6287e-07*v4 - 1.28115e-09*v5 + 4.03972e-12*v6;
    break;
   case 13500:
    CD = 0.778303 - 0.0178728*v1 + 0.000483926*v2 - 1.09306e-05*v3 + 1.62674e-07*v4 - 1.27974e-09*v5 + 4.03582e-12*v6;
    break;
   case 13750:
    CD = 0.780496 - 0.0178723*v1 + 0.00048382*v2 - 1.09258e-05*v3 + 1.6258e-07*v4 - 1.27892e-09*v5 + 4.0331e-12*v6;
    break;
  }
  return CD;
 }
 //
 // Private static member function to calculate CL.
 //
 private static double GetCL(
  double v1,
  double v2,
  double v3,
  double v4,
  double v5,
  double v6,
  int     spin
 ) {
  // This uses the same scheme as GetCD: one sixth-degree polynomial in speed per 250 rpm step from
  // 500 to 13750, with 0.0 for any other spin. Some low-spin entries begin from a negative
  // constant, so the polynomial's value sets the sign of the lift.
  double CL = 0.0;
  switch (spin) {
   case 500:
    CL = -0.154822 - 0.0140245*v1 + 0.00301665*v2 - 0.000126638*v3 + 2.266e-06*v4 - 1.86851e-08*v5 + 5.83844e-11*v6;
    break;
   case 750:
    CL = -0.150822 - 0.0140245*v1 + 0.00301665*v2 - 0.000126638*v3 + 2.266e-06*v4 - 1.86851e-08*v5 + 5.83844e-11*v6;
    break;
   case 1000:
    CL = -0.0840199 - 0.0130903*v1 + 0.00269051*v2 - 0.000112903*v3 + 2.02046e-06*v4 - 1.66615e-08*v5 + 5.20772e-11*v6;
    break;
   case 1250:
    CL = -0.01521464 - 0.0121566*v1 + 0.00236439*v2 - 9.91687e-05*v3 + 1.77493e-06*v4 - 1.4638e-08*v5 + 4.57703e-11*v6;
    break;
   case 1500:
    CL = 0.0535987 - 0.011225*v1 + 0.00203843*v2 - 8.54395e-05*v3 + 1.52948e-06*v4 - 1.26151e-08*v5 + 3.94651e-11*v6;
    break;
   case 1750:
    CL = 0.116377 - 0.0102875*v1 + 0.0017121*v2 - 7.16991e-05*v3 + 1.28385e-06*v4 - 1.05908e-08*v5 + 3.31558e-11*v6;
    break;
   case 2000:
    CL = 0.179264 - 0.00936465*v1 + 0.00138658*v2 - 5.79814e-05*v3 + 1.03856e-06*v4 - 8.56907e-09*v5 + 2.68546e-11*v6;
    break;
   case 2250:
    CL = 0.241996 - 0.00841981*v1 + 0.00105981*v2 - 4.42284e-05*v3 + 7.92732e-07*v4 - 6.54331e-09*v5 + 2.05411e-11*v6;
    break;
   case 2500:
    CL = 0.304749 - 0.00747834*v1 + 0.000733251*v2 - 3.04817e-05*v3 + 5.47008e-07*v4 - 4.51836e-09*v5 + 1.42301e-11*v6;
    break;
   case 2750:
    CL = 0.367526 - 0.00653979*v1 + 0.000406879*v2 - 1.67413e-05*v3 + 3.01394e-07*v4 - 2.49432e-09*v5 + 7.92207e-12*v6;
    break;
   case 3000:
    CL = 0.4303 - 0.00560158*v1 + 8.05219e-05*v2 - 3.00061e-06*v3 + 5.57649e-08*v4 - 4.70085e-10*v5 + 1.61326e-12*v6;
    break;
   case 3250:
    CL = 0.433383 - 0.00540762*v1 + 8.51563e-05*v2 - 3.31016e-06*v3 + 6.0718e-08*v4 - 4.97869e-10*v5 + 1.64195e-12*v6;
    break;
   case 3500:
    CL = 0.436671 - 0.00524399*v1 + 9.14933e-05*v2 - 3.66678e-06*v3 + 6.63572e-08*v4 - 5.30701e-10*v5 + 1.68537e-12*v6;
    break;
   case 3750:
    CL = 0.439774 - 0.00505329*v1 + 9.6331e-05*v2 - 3.98245e-06*v3 + 7.14045e-08*v4 - 5.59199e-10*v5 + 1.71616e-12*v6;
    break;
   case 4000:
    CL = 0.442902 - 0.00486613*v1 + 0.000101355*v2 - 4.30317e-06*v3 + 7.65279e-08*v4 - 5.88296e-10*v5 + 1.74886e-12*v6;
    break;
   case 4250:
    CL = 0.446157 - 0.00469729*v1 + 0.000107418*v2 - 4.65309e-06*v3 + 8.20806e-08*v4 - 6.2055e-10*v5 + 1.7907e-12*v6;
    break;
   case 4500:
    CL = 0.449305 - 0.00451328*v1 + 0.000112632*v2 - 4.97943e-06*v3 + 8.72895e-08*v4 - 6.50286e-10*v5 + 1.82525e-12*v6;
    break;
   case 4750:
    CL = 0.468931 - 0.0048215*v1 + 9.67031e-05*v2 - 4.2306e-06*v3 + 7.87939e-08*v4 - 6.48735e-10*v5 + 2.10142e-12*v6;
    break;
   case 5000:
    CL = 0.488425 - 0.00511167*v1 + 7.98252e-05*v2 - 3.45726e-06*v3 + 6.99643e-08*v4 - 6.44875e-10*v5 + 2.37119e-12*v6;
    break;
   case 5250:
    CL = 0.495927 - 0.00511214*v1 + 7.98614e-05*v2 - 3.45847e-06*v3 + 6.99842e-08*v4 - 6.45035e-10*v5 + 2.37169e-12*v6;
    break;
   case 5500:
    CL = 0.503412 - 0.00511002*v1 + 7.97472e-05*v2 - 3.45552e-06*v3 + 6.99448e-08*v4 - 6.44771e-10*v5 + 2.37099e-12*v6;
    break;
   case 5750:
    CL = 0.510888 - 0.00510664*v1 + 7.9574e-05*v2 - 3.45117e-06*v3 + 6.9887e-08*v4 - 6.44383e-10*v5 + 2.36995e-12*v6;
    break;
   case 6000:
    CL = 0.518425 - 0.00511167*v1 + 7.98252e-05*v2 - 3.45726e-06*v3 + 6.99643e-08*v4 - 6.44875e-10*v5 + 2.37119e-12*v6;
    break;
   case 6250:
    CL = 0.525155 - 0.00510921*v1 + 7.97245e-05*v2 - 3.45543e-06*v3 + 6.99493e-08*v4 - 6.44836e-10*v5 + 2.37125e-12*v6;
    break;
   case 6500:
    CL = 0.531905 - 0.00510921*v1 + 7.97245e-05*v2 - 3.45543e-06*v3 + 6.99493e-08*v4 - 6.44836e-10*v5 + 2.37125e-12*v6;
    break;
   case 6750:
    CL = 0.538653 - 0.00510876*v1 + 7.96882e-05*v2 - 3.45412e-06*v3 + 6.99265e-08*v4 - 6.44647e-10*v5 + 2.37065e-12*v6;
    break;
   case 7000:
    CL = 0.545425 - 0.00511167*v1 + 7.98252e-05*v2 - 3.45726e-06*v3 + 6.99643e-08*v4 - 6.44875e-10*v5 + 2.37119e-12*v6;
    break;
   case 7250:
    CL = 0.544578 - 0.00480758*v1 + 9.59787e-05*v2 - 4.21176e-06*v3 + 7.85303e-08*v4 - 6.46838e-10*v5 + 2.09591e-12*v6;
    break;
   case 7500:
    CL = 0.543714 - 0.00450004*v1 + 0.000111891*v2 - 4.95872e-06*v3 + 8.69802e-08*v4 - 6.47935e-10*v5 + 1.81814e-12*v6;
    break;
   case 7750:
    CL = 0.542964 - 0.00421025*v1 + 0.000128852*v2 - 5.73584e-06*v3 + 9.58824e-08*v4 - 6.52428e-10*v5 + 1.55042e-12*v6;
    break;
   case 8000:
    CL = 0.542118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 8250:
    CL = 0.545392 - 0.00390896*v1 + 0.000145121*v2 - 6.49286e-06*v3 + 1.04481e-07*v4 - 6.54638e-10*v5 + 1.27593e-12*v6;
    break;
   case 8500:
    CL = 0.548679 - 0.0039144*v1 + 0.000145421*v2 - 6.50102e-06*v3 + 1.04599e-07*v4 - 6.55492e-10*v5 + 1.27841e-12*v6;
    break;
   case 8750:
    CL = 0.551929 - 0.0039144*v1 + 0.000145421*v2 - 6.50102e-06*v3 + 1.04599e-07*v4 - 6.55492e-10*v5 + 1.27841e-12*v6;
    break;
   case 9000:
    CL = 0.555118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 9250:
    CL = 0.559402 - 0.00391117*v1 + 0.000145266*v2 - 6.49731e-06*v3 + 1.04552e-07*v4 - 6.55187e-10*v5 + 1.27762e-12*v6;
    break;
   case 9500:
    CL = 0.563697 - 0.00391692*v1 + 0.000145554*v2 - 6.50453e-06*v3 + 1.04648e-07*v4 - 6.55843e-10*v5 + 1.27939e-12*v6;
    break;
   case 9750:
    CL = 0.567899 - 0.00390971*v1 + 0.000145154*v2 - 6.49365e-06*v3 + 1.04493e-07*v4 - 6.54721e-10*v5 + 1.27619e-12*v6;
    break;
   case 10000:
    CL = 0.572118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 10250:
    CL = 0.574646 - 0.00390946*v1 + 0.000145151*v2 - 6.49394e-06*v3 + 1.04503e-07*v4 - 6.54847e-10*v5 + 1.27668e-12*v6;
    break;
   case 10500:
    CL = 0.577146 - 0.00390946*v1 + 0.000145151*v2 - 6.49394e-06*v3 + 1.04503e-07*v4 - 6.54847e-10*v5 + 1.27668e-12*v6;
    break;
   case 10750:
    CL = 0.579648 - 0.00391006*v1 + 0.000145202*v2 - 6.49577e-06*v3 + 1.04535e-07*v4 - 6.55105e-10*v5 + 1.2775e-12*v6;
    break;
   case 11000:
    CL = 0.582118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 11250:
    CL = 0.582118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 11500:
    CL = 0.582118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 11750:
    CL = 0.582118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 12000:
    CL = 0.582118 - 0.00390649*v1 + 0.000145041*v2 - 6.49224e-06*v3 + 1.04495e-07*v4 - 6.54894e-10*v5 + 1.2771e-12*v6;
    break;
   case 12250:
    CL = 0.588431 - 0.00420519*v1 + 0.00012857*v2 - 5.72855e-06*v3 + 9.57887e-08*v4 - 6.51851e-10*v5 + 1.54908e-12*v6;
    break;
   case 12500:
    CL = 0.594759 - 0.00450723*v1 + 0.000112329*v2 - 4.97178e-06*v3 + 8.71841e-08*v4 - 6.49526e-10*v5 + 1.82302e-12*v6;
    break;
   case 12750:
    CL = 0.601034 - 0.00480116*v1 + 9.56459e-05*v2 - 4.20349e-06*v3 + 7.84238e-08*v4 - 6.46156e-10*v5 + 2.09421e-12*v6;
    break;
   case 13000:
    CL = 0.607415 - 0.00511026*v1 + 7.97466e-05*v2 - 3.45501e-06*v3 + 6.99293e-08*v4 - 6.44597e-10*v5 + 2.37032e-12*v6;
    break;
   case 13250:
    CL = 0.600653 - 0.00510876*v1 + 7.96882e-05*v2 - 3.45412e-06*v3 + 6.99265e-08*v4 - 6.44647e-10*v5 + 2.37065e-12*v6;
    break;
   case 13500:
    CL = 0.600522 - 0.00510806*v1 + 7.96734e-05*v2 - 3.4545e-06*v3 + 6.99425e-08*v4 - 6.44828e-10*v5 + 2.37132e-12*v6;
    break;
   case 13750:
    CL = 0.600425 - 0.00511167*v1 + 7.98252e-05*v2 - 3.45726e-06*v3 + 6.99643e-08*v4 - 6.44875e-10*v5 + 2.37119e-12*v6;
    break;
  }
  return CL;
 }
}
}
