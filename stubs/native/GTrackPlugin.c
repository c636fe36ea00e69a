/* Stand-in for GTrackPlugin.dll, the G-Trak sensor SDK: sensor start/stop and the ball-flight segment. */
#include "flight.h"

typedef struct { float x, y, z, time; } PointInSpaceType; /* packed: four floats, 16 bytes */

#define GTRACK_MAX_POINTS 2010 /* G_Trak's numPointsToRequest, the buffer size it works with */

int InitSensor(void) { return 1; }

void StopSensor(void) {}

/* Ball speed m/s, spins rpm (side > 0 curves right), azimuth (side angle, > 0 right) and incline
 * (launch angle) in degrees. Points are in G_Trak's axes, metres: x off line, y height, z down range.
 * A positive TrajCount on entry is taken as the array's capacity (never more than 2010). */
void GetFlightSegment(float ballspeed, float sideSpin, float backSpin, float azimuth, float incline,
                      int *TrajCount, float *carry, PointInSpaceType *outputArray)
{
    static flight_point pts[GTRACK_MAX_POINTS];
    flight_result r;
    int max = *TrajCount > 0 && *TrajCount < GTRACK_MAX_POINTS ? *TrajCount : GTRACK_MAX_POINTS;
    if (max < 2) { *TrajCount = 0; *carry = 0; return; }
    flight_compute(ballspeed, incline, azimuth, backSpin, sideSpin, max, pts, &r);
    for (int i = 0; i < r.count; i++)
        outputArray[i] = (PointInSpaceType){(float)pts[i].z, (float)pts[i].y, (float)pts[i].x, (float)pts[i].t};
    *TrajCount = r.count;
    *carry = (float)r.carry;
}
