/* Stand-in for the SEM library: backspin estimation for shots whose measured spin is missing. */
#include <math.h>

/* Returns the measured spin when positive. Otherwise estimates it from the ball's tangential speed at
 * impact, taken as 0.45 * ball_speed * sin(launch_angle), over the ball radius (0.02135 m), in rpm:
 * spin = 0.45 * v * sin(launch) / r * 60 / (2 pi), clamped to 0..12000 (70 m/s at 11 deg gives ~2690). */
double SEMEstimateSpinRate(int club_id, double ball_speed, double club_speed, double launch_angle,
                           double launch_direction, double spin_rate_measured)
{
    (void)club_id; (void)club_speed; (void)launch_direction;
    if (spin_rate_measured > 0)
        return spin_rate_measured;
    double spin = 0.45 * ball_speed * sin(launch_angle * M_PI / 180.0) / 0.02135 * 60.0 / (2.0 * M_PI);
    return fmin(12000.0, fmax(0.0, spin));
}
