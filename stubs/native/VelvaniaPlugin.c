/* Stand-in for VelvaniaPlugin.dll, the Velvania (RIPE) launch-monitor SDK: a simulated box whose shots come from StandIn_VelvaniaShot. */
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "flight.h"

enum { EVT_BOX_CONNECTED = 26, EVT_BOX_DISCONNECTED = 27, EVT_DATA_TRIGGERDETECTED = 31, EVT_DATA_SPEEDREADY = 32,
       EVT_DATA_SPINREADY = 33, EVT_FW_UPGRADE_SUCCESS = 38, EVT_COMM_DISCOVER_UPDATE = 40, EVT_LAST = 47 };

typedef struct __attribute__((packed)) { void *handle; void *callback; int generateFlightData; } RIPEInitType;
typedef struct { double x, y, z, time; } RIPEPointInSpaceType;
typedef void (*velvania_callback)(int nDataType); /* 1 = speed data ready, 2 = spin and flight ready */

#define MAX_POINTS 1000 /* the caller's buffer holds 2010 and extends the path by up to 241 after landing */
#define GREEN_DECELERATION 0.55 /* m/s^2 of a rolling putt */

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialized, discovered, connected, armed, putting, right_handed = 1, ap_mode, upgrading, progress;
static char box_name[64], router_name[64];
static velvania_callback callback;
static int events[32], event_head, event_count, last_event = EVT_LAST;
static struct { float speed, launch, side, backspin, sidespin; } shot;
static flight_point points[MAX_POINTS];
static flight_result flight;

static void queue_event(int e)
{
    if (event_count == 32) { event_head = (event_head + 1) % 32; event_count--; }
    events[(event_head + event_count++) % 32] = e;
}

/* A BSTR as Mono expects it: malloc'd, a 4-byte byte length, UTF-16LE and a 0 terminator; the pointer
 * is past the length, and the marshaller frees it (free of pointer - 4). Input is UTF-8. */
static uint16_t *bstr(const char *s)
{
    size_t n = 0, len = strlen(s);
    uint32_t *block = malloc(4 + 4 * len + 2);
    uint16_t *w = (uint16_t *)(block + 1);
    for (const unsigned char *p = (const unsigned char *)s; *p;) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more ? 0x3F >> more : 0x7F;
        while (more-- && (*p & 0xC0) == 0x80) c = c << 6 | (*p++ & 0x3F);
        if (c >= 0x10000) { w[n++] = 0xD800 | (c - 0x10000) >> 10; c = 0xDC00 | (c & 0x3FF); }
        w[n++] = c;
    }
    w[n] = 0;
    *block = n * 2;
    return w;
}

static const char *devices(void)
{
    const char *d = getenv("STANDIN_VELVANIA_DEVICES");
    return d ? d : "";
}

int InitSensor(RIPEInitType init) { (void)init; pthread_mutex_lock(&lock); initialized = 1; pthread_mutex_unlock(&lock); return 1; }

int StopSensor(void)
{
    pthread_mutex_lock(&lock);
    if (connected) queue_event(EVT_BOX_DISCONNECTED);
    discovered = connected = armed = upgrading = 0;
    pthread_mutex_unlock(&lock);
    return 1;
}

/* Finds the boxes named in STANDIN_VELVANIA_DEVICES (comma-separated); none by default. */
int DiscoverList(void)
{
    pthread_mutex_lock(&lock);
    int found = initialized && *devices();
    if (found) { discovered = 1; queue_event(EVT_COMM_DISCOVER_UPDATE); }
    pthread_mutex_unlock(&lock);
    return found;
}

/* The next queued event, else the last one again (RIPE_EVT_LAST before any). */
int GetEventStatus(void)
{
    pthread_mutex_lock(&lock);
    if (event_count) { last_event = events[event_head]; event_head = (event_head + 1) % 32; event_count--; }
    int e = last_event;
    pthread_mutex_unlock(&lock);
    return e;
}

uint16_t *FindSensorList(void) { return bstr(discovered ? devices() : ""); }

/* Connects to the first discovered box, which comes up armed. */
int ConnectToSensor(void)
{
    pthread_mutex_lock(&lock);
    int ok = discovered && *devices();
    if (ok && !connected) { connected = armed = 1; queue_event(EVT_BOX_CONNECTED); }
    pthread_mutex_unlock(&lock);
    return ok;
}

void GetBallSpeedRelatedData(float *ballSpeed, float *launchAngle, float *sideAngle, int *startBallPos)
{
    pthread_mutex_lock(&lock);
    *ballSpeed = shot.speed; *launchAngle = shot.launch; *sideAngle = shot.side; *startBallPos = 0;
    pthread_mutex_unlock(&lock);
}

void GetSpinRelatedData(float *backSpin, float *sideSpin, float *totalSpin, float *spinAxis)
{
    pthread_mutex_lock(&lock);
    *backSpin = shot.backspin; *sideSpin = shot.sidespin;
    *totalSpin = hypotf(shot.backspin, shot.sidespin);
    *spinAxis = atan2f(shot.sidespin, shot.backspin) * (float)(180.0 / M_PI);
    pthread_mutex_unlock(&lock);
}

/* Metres: x down range, y height, z to the right; the last point is where the ball comes to the ground. */
void GetFlightSegment(float *carry, float *maxHeight, float *offLine, RIPEPointInSpaceType *outputArray)
{
    pthread_mutex_lock(&lock);
    *carry = (float)flight.carry; *maxHeight = (float)flight.apex; *offLine = (float)flight.offline;
    for (int i = 0; i < flight.count; i++)
        outputArray[i] = (RIPEPointInSpaceType){points[i].x, points[i].y, points[i].z, points[i].t};
    pthread_mutex_unlock(&lock);
}

uint16_t *GetSerialNo(void) { return bstr("VLV-SIM-000001"); }
float GetFWVersion(void) { return 1.0f; }
void GetActiveBoxStatusData(int *wifi, float *battery) { *wifi = connected ? 100 : 0; *battery = 100.0f; }
void GetRollTilt(float *roll, float *tilt) { *roll = 0; *tilt = 0; }
int SwitchHandedness(int isRight) { right_handed = isRight; return connected; }
void SetPuttingMode(int isPutting) { putting = isPutting; }
void SetArm(void) { pthread_mutex_lock(&lock); armed = connected; pthread_mutex_unlock(&lock); }
int SetBoxName(const char *name) { strncpy(box_name, name ? name : "", sizeof box_name - 1); return connected; }
int SetRouterMode(const char *networkName, const char *pw, int securityType)
{
    (void)pw; (void)securityType;
    strncpy(router_name, networkName ? networkName : "", sizeof router_name - 1);
    return connected;
}
int ToggleAPMode(void) { if (connected) ap_mode = !ap_mode; return connected; }
int StartHardwareUpgrade(void) { if (connected) { upgrading = 1; progress = 0; } return connected; }

/* Each call advances a running upgrade by 10 %; at 100 % it is done and FW_UPGRADE_SUCCESS is queued. */
int GetUpgradeProgress(void)
{
    pthread_mutex_lock(&lock);
    if (upgrading && (progress += 10) >= 100) { upgrading = 0; queue_event(EVT_FW_UPGRADE_SUCCESS); }
    int p = progress;
    pthread_mutex_unlock(&lock);
    return p;
}

void SetVelvaniaCallback(velvania_callback cb) { pthread_mutex_lock(&lock); callback = cb; pthread_mutex_unlock(&lock); }

/* Test-only: the player hits a ball (m/s, degrees, rpm; side angle and side spin > 0 = right). The box
 * takes it only when connected and armed (returns 0 otherwise), disarms, queues TRIGGERDETECTED,
 * SPEEDREADY and SPINREADY, and calls the callback with 1 (speed data) then 2 (spin and flight). In
 * putting mode the segment is the roll on the green and the carry is the roll's length. */
int StandIn_VelvaniaShot(float ballSpeed, float launchAngle, float sideAngle, float backSpin, float sideSpin)
{
    pthread_mutex_lock(&lock);
    if (!connected || !armed) { pthread_mutex_unlock(&lock); return 0; }
    armed = 0;
    shot.speed = ballSpeed; shot.launch = launchAngle; shot.side = sideAngle;
    shot.backspin = backSpin; shot.sidespin = sideSpin;
    if (putting) {
        double v = fmax(0, ballSpeed), a = sideAngle * M_PI / 180, T = v / GREEN_DECELERATION;
        double dt = fmax(0.01, T / (MAX_POINTS - 1));
        int n = (int)(T / dt) + 1;
        for (int i = 0; i < n; i++) {
            double t = i < n - 1 ? i * dt : T, d = v * t - GREEN_DECELERATION * t * t / 2;
            points[i] = (flight_point){d * cos(a), 0, d * sin(a), t};
        }
        flight = (flight_result){v * T / 2, 0, v * T / 2 * sin(a), n};
    } else {
        flight_compute(ballSpeed, launchAngle, sideAngle, backSpin, sideSpin, MAX_POINTS, points, &flight);
    }
    queue_event(EVT_DATA_TRIGGERDETECTED);
    queue_event(EVT_DATA_SPEEDREADY);
    queue_event(EVT_DATA_SPINREADY);
    velvania_callback cb = callback;
    pthread_mutex_unlock(&lock);
    if (cb) { cb(1); cb(2); }
    return 1;
}
