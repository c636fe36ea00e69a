/* Stand-in for the sensor SDKs' ball-flight model: a point mass with gravity, quadratic drag and Magnus lift. */
#ifndef STANDIN_FLIGHT_H
#define STANDIN_FLIGHT_H
#include <math.h>

/* Frame: x downrange, y up, z to the right (right-handed); metres, seconds. */
typedef struct { double x, y, z, t; } flight_point;
typedef struct { double carry, apex, offline; int count; } flight_result;

#define FLIGHT_G 9.81
#define FLIGHT_RADIUS 0.02135                 /* ball radius, m */
#define FLIGHT_K (0.5 * 1.2 * M_PI * FLIGHT_RADIUS * FLIGHT_RADIUS / 0.04593) /* rho*A/(2m), 1/m */
#define FLIGHT_CD 0.22                /* drag coefficient without spin */

/* Flies a ball launched at speed (m/s), launch and side angle (deg, side > 0 = right) with back and
 * side spin (rpm, side > 0 curves right) until it comes down to y = 0, sampling every dt seconds into
 * out[0..max-1]; the last point is the landing point. Returns 0 if it did not land within max points. */
static int flight_fly(double speed, double launch, double side, double backspin, double sidespin,
                      double dt, int max, flight_point *out, flight_result *res)
{
    const double d2r = M_PI / 180.0, rpm = 2.0 * M_PI / 60.0;
    double x = 0, y = 0, z = 0, t = 0;
    double vx = speed * cos(launch * d2r) * cos(side * d2r);
    double vy = speed * sin(launch * d2r);
    double vz = speed * cos(launch * d2r) * sin(side * d2r);
    double wz = backspin * rpm, wy = -sidespin * rpm; /* spin vector (0, wy, wz), rad/s */
    double w = sqrt(wy * wy + wz * wz);
    int n = 0, sub = 20;
    res->apex = 0;
    out[n++] = (flight_point){0, 0, 0, 0};
    while (n < max) {
        double px = x, py = y, pz = z;
        for (int i = 0; i < sub; i++) {
            double h = dt / sub, v = sqrt(vx * vx + vy * vy + vz * vz);
            if (v < 1e-9) break;
            /* Lift and drag coefficients from the spin factor S = r*w/v; lift acts along w x v. */
            double sf = FLIGHT_RADIUS * w / v, cl = fmin(0.3, 1.4 * sf), cd = FLIGHT_CD + 0.15 * sf;
            double lift = w > 0 ? FLIGHT_K * cl * v / w : 0; /* times |v| |w x v|/(|w||v|) */
            double ax = -FLIGHT_K * cd * v * vx + lift * (wy * vz - wz * vy);
            double ay = -FLIGHT_G - FLIGHT_K * cd * v * vy + lift * (wz * vx);
            double az = -FLIGHT_K * cd * v * vz + lift * (-wy * vx);
            vx += ax * h; vy += ay * h; vz += az * h;
            x += vx * h; y += vy * h; z += vz * h;
        }
        t += dt;
        if (y > res->apex) res->apex = y;
        if (y <= 0) { /* landed: cut the step at y = 0 */
            double f = py > y ? py / (py - y) : 0;
            x = px + (x - px) * f; z = pz + (z - pz) * f;
            out[n++] = (flight_point){x, 0, z, t - dt + dt * f};
            res->carry = sqrt(x * x + z * z);
            res->offline = z;
            res->count = n;
            return 1;
        }
        out[n++] = (flight_point){x, y, z, t};
    }
    res->count = n;
    res->carry = sqrt(x * x + z * z);
    res->offline = z;
    return 0;
}

/* Samples the flight into at most max points, widening the step (from 10 ms) until it lands inside. */
static void flight_compute(double speed, double launch, double side, double backspin, double sidespin,
                           int max, flight_point *out, flight_result *res)
{
    double dt = 0.01;
    while (!flight_fly(speed, launch, side, backspin, sidespin, dt, max, out, res) && dt < 10)
        dt *= 2;
}
#endif
