/*
 * Plain stand-in for the tracker vendor's APIInterface2.dll (the second tracker SDK that
 * APIInterfaceWrapper wraps), NOT the real SDK: no tracker is driven. It exports every function
 * APIExternFunction imports (Cdecl; a C# bool is a 4-byte int, strings are char*), keeps the state
 * the calls set and answers the getters from it. Angles are in degrees, distances in mm.
 * Tasks end at once and report a TASK_RESULT through the Connect callback; a realtime stream
 * calls the realtime callback from its own thread with a REALTIME_INFO_PRO record.
 */
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define HOME_DIST 150.0
#define D2R (M_PI / 180.0)

/* error codes of the SDK (APITrackerWrapper.APIGeneric) */
enum { OK = 0, E_NODEVICE = 1, E_PARAM = 20, E_NOTTRACKING = 30, E_NOIPSTS = 250,
       E_ALREADY = 353, E_NOABORT = 361, E_NOCOLLECTION = 476 };
/* APIDEVICE_TASK, OPERATION_MODE and TCK_CAPTUREMODE values used here */
enum { T_IDLE = 0, T_HOME = 3, T_JOGBY = 4, T_JOGTO = 5, T_POINTTO = 6, T_TGSEARCH = 9,
       T_ACCSEARCH = 10, T_VL = 11, T_REMOTEHOME = 14, T_BKOP = 15, T_BKCHK = 16,
       T_IDLEMODE = 18, T_POSMODE = 19, T_TRACKMODE = 20, T_PWRON = 22, T_PWROFF = 23,
       T_INDEX = 24, T_STSJOGBY = 26, T_STSJOGTO = 27, T_ISSCAN = 31, T_IPSCAN = 32 };
enum { OP_IDLE = 0, OP_POSITION = 1, OP_TRACK = 2 };
enum { CAP_IDLE = 0, CAP_FIFO = 1, CAP_SIGMA = 8, CAP_DYNDIST = 9, CAP_DYNTIME = 10,
       CAP_RATEFILTER = 14 };

typedef void (*callback_t)(void *p1, void *p2);
typedef struct { double x, y; } DV2;
typedef struct { double x, y, z; } DV3;
typedef struct { double x, y, z, w; } DV4;
typedef struct { double x, y, z, a, b, c; uint32_t TCKTS, IPTS; } DV8;
typedef struct { float x, y, z; } FV3;
typedef struct { float x, y, z, w; } FV4;
typedef struct { double Azimuth, Elevation, Distance; } POLAR_REF;
typedef struct { int JogMode; float Azimuth, Elevation; int InPosition; } TARGET_JOG;
typedef struct { uint8_t JogMode, InPosition; float Azimuth, Elevation; uint8_t ApplyOffset, UseCompensated; } TARGET_EXTENDED;
typedef struct { uint32_t dwSize; int iTaskID; int bSuccess; int iErrorCode, iResult1, iResult2; FV3 fv3; } TASK_RESULT;
typedef struct { uint32_t Captured_Points, Retrieved_Points; } FIFO_INFO;
typedef struct { float x, y, z, confidence; } Pt3D;
#define ISCAN_MAX_POINTS_PER_LINE 3000
typedef struct { uint32_t nPoints; Pt3D points[ISCAN_MAX_POINTS_PER_LINE]; } ScanLine;
typedef struct { uint32_t Captured_Points, Mask, Time_Stamp; DV3 Position; DV2 Angles; } GDATCAP_TYPE;

/* APIInterfaceWrapper.REALTIME_INFO_PRO, field for field */
typedef struct {
    uint8_t Warm_Up_Time, Laser_Path_Error, Laser_Dist_Error, External_Switch, Filtering_Switch,
            TrueIFM, bWeather, bFrontSight;
    int Operation_Mode;
    uint32_t Time_Stamp;
    float Laser_Intensity, Laser_Distance, Laser_Distance_Filter, AZ, EL, AZ_Filter, EL_Filter,
          Air_Temperature, Air_Pressure, Air_Humidity, Body_Temperature;
    uint32_t ADM_Frequency;
    float X, Y, Z, X_Filter, Y_Filter, Z_Filter, Target_Velocity, Photo_X, Photo_Y, MatTemp[3],
          fUncalibratedDistance, Level_X, Level_Y;
    uint8_t LevelX_OverLimit, LevelY_OverLimit;
    float ADM_Intensity, ADM_Temp1, ADM_Temp2, ADM_Tube_Intensity, ADM_Tube_Temp, ADM_Distance;
    int admstate;
    uint8_t AdmIntensityLow, AdmNoReading, AdmHWFail, AdmReferenceWarning, TGLevelX_OverLimit,
            TGLevelY_OverLimit;
    int16_t Status;
    float TgTilt_X, TgTilt_Y, TgPos_AZ, TgPos_EL, NormalVec_I, NormalVec_J, NormalVec_K, dpitch,
          dyaw, droll, HzAngle, VtAngle, tgAirTemp;
    DV3 Probe_Attitude;
    DV4 PhotoReading;
    DV3 ProbeTip_Position;
    FV3 IP_RTTip, ResetPosition;
    int32_t ProbeTS, wCmd, status_ind;
    float fEncRoll, fEncYaw, fCentroidX, fCentroidY;
    uint32_t sTriggerIP, sTriggerT3;
    uint8_t bProbeTrigger, b_ValidTip, bIsLaserLockonIP;
    uint16_t usCamFrameCounter;
    uint8_t camStatus, auxStatus, pwrStatus, pciStatus, encStatus, probeTip;
} REALTIME_INFO_PRO;

static struct {
    int connected, power, mode, task, lastRet, ttl, adm_autoset, vl_done, vl_enabled, bk_done, bk_checked;
    int acc_found, scanning, lines_left, camera_on, ivision_mode, ivision_open, capture_mode, part, step;
    int rate_period, dyn_period, sigma_avg, streaming;
    uint32_t density, led, captured, retrieved, triggers, fw_major, fw_minor;
    double az, el, dist, sts_az, sts_el, probing_dist, vl_fixed[3];
    float pressure, temperature, humidity, adm_offset, dyn_dist;
    FV3 reset;
    char ip[64], dll_dir[256];
    callback_t task_cb, rt_cb;
    void *task_param, *rt_param;
    pthread_t streamer;
} s; /* the session: Connect starts it afresh */
static time_t since;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

#define CONNECTED() do { if (!s.connected) return E_NODEVICE; } while (0)
#define TRACKING() do { CONNECTED(); if (s.mode != OP_TRACK) return E_NOTTRACKING; } while (0)

static DV3 position(void)
{
    DV3 p = { s.dist * cos(s.el * D2R) * cos(s.az * D2R), s.dist * cos(s.el * D2R) * sin(s.az * D2R),
              s.dist * sin(s.el * D2R) };
    return p;
}

static void move_to(double x, double y, double z)
{
    s.dist = sqrt(x * x + y * y + z * z);
    s.az = atan2(y, x) / D2R;
    s.el = s.dist > 0 ? asin(z / s.dist) / D2R : 0;
}

/* a task ends at once; the Connect callback hears its TASK_RESULT */
static int task_done(int task, int ret)
{
    s.task = task;
    s.lastRet = ret;
    if (s.task_cb) {
        DV3 p = position();
        TASK_RESULT r = { sizeof(TASK_RESULT), task, ret == OK, ret, 0, 0, { p.x, p.y, p.z } };
        s.task_cb(&r, s.task_param);
    }
    return ret;
}

static void fill_rt(REALTIME_INFO_PRO *rt)
{
    DV3 p = position();
    memset(rt, 0, sizeof *rt);
    rt->Operation_Mode = s.mode;
    rt->Time_Stamp = (uint32_t)((time(NULL) - since) * 1000);
    rt->Laser_Intensity = s.mode == OP_TRACK ? 1.0f : 0.0f;
    rt->Laser_Distance = rt->Laser_Distance_Filter = rt->ADM_Distance = (float)s.dist;
    rt->AZ = rt->AZ_Filter = (float)s.az;
    rt->EL = rt->EL_Filter = (float)s.el;
    rt->Air_Temperature = s.temperature;
    rt->Air_Pressure = s.pressure;
    rt->Air_Humidity = s.humidity;
    rt->X = rt->X_Filter = (float)p.x;
    rt->Y = rt->Y_Filter = (float)p.y;
    rt->Z = rt->Z_Filter = (float)p.z;
    rt->ResetPosition = s.reset;
    rt->pwrStatus = (uint8_t)s.power;
    rt->camStatus = (uint8_t)s.camera_on;
}

static void *stream(void *unused)
{
    REALTIME_INFO_PRO rt;
    for (;;) {
        pthread_mutex_lock(&lock);
        int on = s.streaming;
        callback_t cb = s.rt_cb;
        void *param = s.rt_param;
        fill_rt(&rt);
        pthread_mutex_unlock(&lock);
        if (!on) return NULL;
        if (cb) cb(&rt, param);
        usleep(20000);
    }
}

static int stop_stream(void)
{
    pthread_mutex_lock(&lock);
    int was = s.streaming;
    s.streaming = 0;
    pthread_mutex_unlock(&lock);
    if (was) pthread_join(s.streamer, NULL);
    return OK;
}

static void put(char *dst, const char *text) { if (dst) strcpy(dst, text); }

/* ---- object and session ---- */
/* the SDK object: the stand-in keeps only its start time, and has nothing to free */
EXPORT void LoadObject(void) { if (!since) since = time(NULL); }
EXPORT void ReleaseObject(void) { }
EXPORT void SetDIDllDirectory(const char *path) { put(s.dll_dir, path ? path : ""); }

EXPORT int Connect(const char *sPath, int nDev, callback_t cb, void *param, const char *ip)
{
    if (s.connected) return E_ALREADY;
    memset(&s, 0, sizeof s);
    snprintf(s.ip, sizeof s.ip, "%s", ip ? ip : "");
    s.connected = 1;
    s.power = 1;
    s.mode = OP_IDLE;
    s.dist = HOME_DIST;
    s.pressure = 1013.25f;
    s.temperature = 20.0f;
    s.humidity = 50.0f;
    s.fw_major = 4;
    s.fw_minor = 24;
    s.task_cb = cb;
    s.task_param = param;
    return OK;
}

EXPORT int DisConnect(void)
{
    CONNECTED();
    stop_stream();
    s.connected = 0;
    s.task_cb = s.rt_cb = NULL;
    return OK;
}

EXPORT int IsConnected(void) { return s.connected; }
EXPORT int autoDetect(double dTime, callback_t cb, void *p)
{
    TASK_RESULT r = { sizeof(TASK_RESULT), 1, 1, OK, 1, 0, { 0, 0, 0 } };
    if (cb) cb(&r, p);
    return OK;
}

/* ---- identity ---- */
EXPORT int getDIVersion(char *v) { put(v, "4.24.12.0"); return OK; }
EXPORT int getDIReleaseDate(char *d) { put(d, "2024-12-01"); return OK; }
EXPORT int getDeviceString(char *d) { CONNECTED(); put(d, "STANDIN-T3"); return OK; }
EXPORT int getFirmwareVersion(uint32_t *maj, uint32_t *min) { CONNECTED(); *maj = s.fw_major; *min = s.fw_minor; return OK; }
EXPORT int getFirmwareVersion2(char *v) { CONNECTED(); sprintf(v, "%u.%u", s.fw_major, s.fw_minor); return OK; }
EXPORT int getModel(int *m) { CONNECTED(); *m = s.acc_found ? 330 : 320; return OK; }
EXPORT int getTrackerType(char *t, int *type) { CONNECTED(); put(t, "T3"); *type = 20; return OK; }
EXPORT int getTrackerID(int *id) { CONNECTED(); *id = 20241; return OK; }
EXPORT int getLicenseOwner(char *o) { CONNECTED(); put(o, "stand-in"); return OK; }
EXPORT int getSystemUptime(int *u) { CONNECTED(); *u = (int)(time(NULL) - since); return OK; }
EXPORT int getTrackerIP(uint8_t *ip)
{
    CONNECTED();
    if (sscanf(s.ip, "%hhu.%hhu.%hhu.%hhu", &ip[0], &ip[1], &ip[2], &ip[3]) != 4) memset(ip, 0, 4);
    return OK;
}

/* ---- motion and tasks ---- */
EXPORT int Home(int x) { CONNECTED(); s.az = s.el = 0; s.dist = HOME_DIST; return task_done(T_HOME, OK); }
EXPORT int getHomePosition(POLAR_REF *pr, int nIdx)
{
    CONNECTED();
    if (nIdx != 0) return E_PARAM;
    pr->Azimuth = pr->Elevation = 0;
    pr->Distance = HOME_DIST;
    return OK;
}
EXPORT int RemoteHome(FV3 *r) { CONNECTED(); s.reset = *r; move_to(r->x, r->y, r->z); return task_done(T_REMOTEHOME, OK); }
EXPORT int JogBy(TARGET_JOG *j) { CONNECTED(); s.az += j->Azimuth; s.el += j->Elevation; j->InPosition = 1; return task_done(T_JOGBY, OK); }
EXPORT int JogTo(TARGET_EXTENDED *t) { CONNECTED(); s.az = t->Azimuth; s.el = t->Elevation; t->InPosition = 1; return task_done(T_JOGTO, OK); }
EXPORT int StsJogBy(TARGET_JOG *j) { CONNECTED(); s.sts_az += j->Azimuth; s.sts_el += j->Elevation; j->InPosition = 1; return task_done(T_STSJOGBY, OK); }
EXPORT int StsJogTo(TARGET_EXTENDED *t) { CONNECTED(); s.sts_az = t->Azimuth; s.sts_el = t->Elevation; t->InPosition = 1; return task_done(T_STSJOGTO, OK); }
EXPORT int PointTo(FV3 *t) { CONNECTED(); move_to(t->x, t->y, t->z); return task_done(T_POINTTO, OK); }
EXPORT int PointTo2(DV3 *t) { CONNECTED(); move_to(t->x, t->y, t->z); return task_done(T_POINTTO, OK); }
EXPORT int SwitchToIdle(void) { CONNECTED(); s.mode = OP_IDLE; return task_done(T_IDLEMODE, OK); }
EXPORT int SwitchToPosition(void) { CONNECTED(); s.mode = OP_POSITION; return task_done(T_POSMODE, OK); }
EXPORT int SwitchToTrack(void) { CONNECTED(); s.mode = OP_TRACK; return task_done(T_TRACKMODE, OK); }
EXPORT int PowerEnable(void) { CONNECTED(); s.power = 1; return task_done(T_PWRON, OK); }
EXPORT int PowerDisable(void) { CONNECTED(); s.power = 0; s.mode = OP_IDLE; return task_done(T_PWROFF, OK); }
EXPORT int IndexSearch(void) { CONNECTED(); return task_done(T_INDEX, OK); }
EXPORT int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut)
{
    CONNECTED();
    if (fEstDis <= 0 || fEstRadius <= 0) return task_done(T_TGSEARCH, E_PARAM);
    s.dist = fEstDis;
    s.mode = OP_TRACK;
    return task_done(T_TGSEARCH, OK);
}
EXPORT int CameraSearch(float timeout) { CONNECTED(); s.mode = OP_TRACK; return task_done(T_TGSEARCH, OK); }
EXPORT int AbortTask(void) { CONNECTED(); return E_NOABORT; } /* tasks end at once: nothing to abort */
EXPORT int getCurrentTask(void) { return T_IDLE; }
EXPORT int getTaskStatus(int *cur, int *total) { CONNECTED(); *cur = *total = 1; return OK; }
EXPORT int IsTaskSuccessful(int *ret, int *abort) { *ret = s.lastRet; *abort = 0; return s.lastRet == OK; }

/* ---- realtime data ---- */
EXPORT int getRTData(REALTIME_INFO_PRO *rt) { CONNECTED(); pthread_mutex_lock(&lock); fill_rt(rt); pthread_mutex_unlock(&lock); return OK; }
EXPORT int SetRealTimeDataCallback(callback_t cb, void *p)
{
    CONNECTED();
    pthread_mutex_lock(&lock);
    s.rt_cb = cb;
    s.rt_param = p;
    pthread_mutex_unlock(&lock);
    return OK;
}
EXPORT int RemoveRealTimeCallback(void) { return SetRealTimeDataCallback(NULL, NULL); }
EXPORT int StartStreaming(void *hwnd)
{
    CONNECTED();
    if (s.streaming) return OK;
    s.streaming = 1;
    pthread_create(&s.streamer, NULL, stream, NULL);
    return OK;
}
EXPORT int StopStreaming(void) { return stop_stream(); }
EXPORT int getIPButtonStatus(void *rt, int *b1, int *b2, int *b3) { CONNECTED(); *b1 = *b2 = *b3 = 0; return OK; }
EXPORT int isBeamLockedOnAcc(void) { return s.connected && s.acc_found && s.mode == OP_TRACK; }
EXPORT int isBeamLockedonAcc(void *rt) { return isBeamLockedOnAcc(); }

/* ---- environment and levelling ---- */
EXPORT int setEnvironment(float p, float t, float h, int useSensor, uint32_t rate)
{
    CONNECTED();
    if (!useSensor) { s.pressure = p; s.temperature = t; s.humidity = h; }
    return OK;
}
EXPORT int ADMAutoSet(int flag) { CONNECTED(); s.adm_autoset = flag; return OK; }
EXPORT int getADMAutosetStatus(int *on) { CONNECTED(); *on = s.adm_autoset; return OK; }
EXPORT int ADMReset(void) { CONNECTED(); s.adm_offset = 0; return OK; }
EXPORT int setSMRADMOffset(float o) { CONNECTED(); s.adm_offset = o; return OK; }
EXPORT int getSMRADMOffset(float *o) { CONNECTED(); *o = s.adm_offset; return OK; }
EXPORT int isADMAvailable(int *a) { CONNECTED(); *a = 1; return OK; }
EXPORT int isIFMAvailable(int *a) { CONNECTED(); *a = 1; return OK; }
EXPORT int isHumiditySensorAvailable(int *a) { CONNECTED(); *a = 1; return OK; }
EXPORT int isLevelSensorAvailable(int *a) { CONNECTED(); *a = 1; return OK; }
EXPORT int VirtualLevel(int apply) { CONNECTED(); s.vl_done = 1; s.vl_enabled = apply; return task_done(T_VL, OK); }
EXPORT int applyVirtualLevel(int enable, int absolute, const double *fixed)
{
    CONNECTED();
    s.vl_enabled = enable;
    if (fixed) memcpy(s.vl_fixed, fixed, sizeof s.vl_fixed);
    return OK;
}
EXPORT int getVirtualLevelOffset(double *o) { CONNECTED(); memcpy(o, s.vl_fixed, 3 * sizeof(double)); return OK; }
static const double unit[9] = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
EXPORT int getT3VirtualLevelFrame(double *t3, double *calc, double *fixed)
{
    CONNECTED();
    memcpy(t3, unit, sizeof unit);
    memcpy(calc, unit, sizeof unit);
    memcpy(fixed, s.vl_fixed, 3 * sizeof(double));
    return OK;
}
EXPORT int getRotationMatrix(double *r) { CONNECTED(); memcpy(r, unit, sizeof unit); return OK; }
EXPORT int getSTSRotationMatrix(double *r) { return getRotationMatrix(r); }
EXPORT int getTransformMatrix(double *t, int mod, int scanner) { return getRotationMatrix(t); }
EXPORT int BKSightOperation(void) { CONNECTED(); s.bk_done = 1; return task_done(T_BKOP, OK); }
EXPORT int BKSightChecking(void) { CONNECTED(); s.bk_checked = s.bk_done; return task_done(T_BKCHK, s.bk_done ? OK : E_PARAM); }
EXPORT int getBKCheckingResult(DV4 *angles, DV2 *diff, int *pass)
{
    CONNECTED();
    DV4 a = { s.az, s.el, s.az + 180, 180 - s.el };
    *angles = a;
    diff->x = diff->y = 0;
    *pass = s.bk_checked;
    return OK;
}
EXPORT int displayAttitudes(void) { CONNECTED(); return OK; }

/* ---- measurements ---- */
static int measure(int mode) { TRACKING(); s.capture_mode = mode; return OK; }
EXPORT int startSigmaMeasure(uint32_t avg, void *hDone, int sigma, int warn) { s.sigma_avg = (int)avg; return measure(CAP_SIGMA); }
EXPORT int getSigmaMeasurement(DV3 *r, int *done, int *valid, double *avg, double *max, double *rms)
{
    CONNECTED();
    *done = *valid = s.capture_mode == CAP_SIGMA;
    *r = position();
    *avg = *max = *rms = 0;
    return *valid ? OK : E_NOCOLLECTION;
}
EXPORT int getSigmaMeasurement2(DV3 *r, int *done, int *valid, double *avg, double *max, double *rms, DV3 *sts, int *acc)
{
    DV3 rot = { s.sts_az, s.sts_el, 0 };
    *sts = rot;
    *acc = s.acc_found;
    return getSigmaMeasurement(r, done, valid, avg, max, rms);
}
EXPORT int startRateFilterMeasure(int period, int warn) { if (period <= 0) return E_PARAM; s.rate_period = period; return measure(CAP_RATEFILTER); }
EXPORT int startDynaDisMeasure(float dis, int warn) { if (dis <= 0) return E_PARAM; s.dyn_dist = dis; return measure(CAP_DYNDIST); }
EXPORT int startDynaTempMeasure(int period, int warn) { if (period <= 0) return E_PARAM; s.dyn_period = period; return measure(CAP_DYNTIME); }
EXPORT int setProbingDynamicDistance(double d) { CONNECTED(); s.probing_dist = d; return OK; }
EXPORT int stopMeasure(void) { CONNECTED(); s.capture_mode = CAP_IDLE; return OK; }
EXPORT int getDataCaptureMode(int *m) { CONNECTED(); *m = s.capture_mode; return OK; }
static int point(DV4 *d)
{
    DV3 p = position();
    DV4 v = { p.x, p.y, p.z, s.dist };
    *d = v;
    return s.connected && s.mode == OP_TRACK && s.capture_mode != CAP_IDLE;
}
EXPORT int getMeasurement(DV4 *d) { return point(d); }
EXPORT int getRateFilterMeasurement(DV4 *d) { return point(d) && s.capture_mode == CAP_RATEFILTER; }
EXPORT int TrackerCapturingOperation(int mode, GDATCAP_TYPE *buf, uint32_t mask, float minDist, float velBand,
                                     uint32_t nPoints, uint32_t avgN, int delay, void *hEvent)
{
    TRACKING();
    if (nPoints == 0) return E_PARAM;
    DV3 p = position();
    memset(buf, 0, sizeof *buf);
    buf->Captured_Points = nPoints;
    buf->Mask = mask;
    if (mask & 1) buf->Time_Stamp = (uint32_t)((time(NULL) - since) * 1000);
    if (mask & 2) buf->Position = p;
    if (mask & 4) { buf->Angles.x = s.az; buf->Angles.y = s.el; }
    s.capture_mode = mode;
    s.captured += nPoints;
    return OK;
}
EXPORT int TrackerFIFOinformation(FIFO_INFO *f) { CONNECTED(); f->Captured_Points = s.captured; f->Retrieved_Points = s.retrieved; return OK; }
EXPORT int TrackerCommandTrigger(void) { CONNECTED(); if (s.capture_mode == CAP_IDLE) return E_NOCOLLECTION; s.triggers++; s.captured++; return OK; }
EXPORT int startTTL(void) { CONNECTED(); s.ttl = 1; return OK; }
EXPORT int stopTTL(void) { CONNECTED(); s.ttl = 0; return OK; }
EXPORT int isTTLMode(void) { return s.ttl; }
EXPORT int setLEDState(uint32_t ls) { CONNECTED(); s.led = ls; return OK; }

/* ---- probe, STS and scanner ---- */
#define ACC() do { CONNECTED(); if (!s.acc_found) return E_NOIPSTS; } while (0)
EXPORT int AccSearch(void) { CONNECTED(); s.acc_found = 1; s.mode = OP_TRACK; return task_done(T_ACCSEARCH, OK); }
EXPORT int AccMeasure(int avg, int warn) { ACC(); s.capture_mode = CAP_SIGMA; return OK; }
EXPORT int AccInspect(void) { ACC(); return OK; }
EXPORT int TriggerProbe(void) { ACC(); s.triggers++; return OK; }
EXPORT int IsIprobe3(void) { return s.acc_found; }
EXPORT int getAccID(int *id) { ACC(); *id = 3; return OK; }
EXPORT int getAccSerialNumber(int *sn) { ACC(); *sn = 30001; return OK; }
EXPORT int getAccType(char *t) { ACC(); put(t, "iProbe3"); return OK; }
EXPORT int getActiveProbeStylus(FV4 *off, float *dia, char *id, int *vertical)
{
    ACC();
    FV4 o = { 0, 0, 100, 0 };
    *off = o;
    *dia = 3;
    put(id, "STYLUS-100");
    *vertical = 1;
    return OK;
}
EXPORT int getActiveProbeStylus2(FV4 *off, float *dia, char *id, int *vertical, uint32_t *tipPos) { *tipPos = 1; return getActiveProbeStylus(off, dia, id, vertical); }
static int tip(DV3 *v, DV3 *dev, int *bNew)
{
    ACC();
    DV3 p = position(), z = { 0, 0, 0 };
    p.z -= 100;
    *v = p;
    *dev = z;
    *bNew = 1;
    return OK;
}
EXPORT int getTipVector(DV3 *vec) { ACC(); DV3 v = { 0, 0, -1 }; *vec = v; return OK; }
EXPORT int getTipPos(DV3 *v, DV3 *dev, void *m, int *bNew) { return tip(v, dev, bNew); }
EXPORT int getTipVectorFrame(DV3 *v, DV3 *dev, void *m, int *bNew) { return tip(v, dev, bNew); }
EXPORT int getTipVectorFrame2(DV3 *v, DV3 *dev, DV3 *vec, void *m, int *bNew) { getTipVector(vec); return tip(v, dev, bNew); }
EXPORT int getAveragedTipPos(DV3 *v, DV3 *dev, void *m, int *bNew) { return tip(v, dev, bNew); }
EXPORT int getAveragedTipVectorFrame(DV3 *v, DV3 *dev, void *m, int *bNew) { return tip(v, dev, bNew); }
EXPORT int getAveragedTipVectorFrame2(DV3 *v, DV3 *dev, DV3 *vec, void *m, int *bNew) { getTipVector(vec); return tip(v, dev, bNew); }
EXPORT int getTipVectorFrameRT(void *m) { ACC(); return OK; }
EXPORT int GetSMRTransformationMatrix(void *m) { CONNECTED(); return OK; }
EXPORT int startSTSDynamicMeasurement(void) { ACC(); s.capture_mode = CAP_DYNTIME; return OK; }
EXPORT int getSTSDynamicMeasurement(DV8 *d)
{
    ACC();
    DV3 p = position();
    DV8 v = { p.x, p.y, p.z, s.sts_az, s.sts_el, 0, 0, 0 };
    *d = v;
    return OK;
}
EXPORT int Calibration(int rsCal, int group) { ACC(); return rsCal == 1 || rsCal == 2 ? OK : E_PARAM; }
EXPORT int setScanLineDensity(uint32_t n) { CONNECTED(); s.density = n; return OK; }
EXPORT uint32_t getScanLineDensity(void) { return s.density; }
static int scan(int task, callback_t cb, void *p)
{
    ACC();
    s.scanning = 1;
    s.lines_left = 3;
    if (cb) { TASK_RESULT r = { sizeof(TASK_RESULT), task, 1, OK, s.lines_left, 0, { 0, 0, 0 } }; cb(&r, p); }
    return OK;
}
EXPORT int AccScan(int avg, int warn, callback_t cb, void *p) { return scan(T_IPSCAN, cb, p); }
EXPORT int ISScan(int warn, callback_t cb, void *p) { return scan(T_ISSCAN, cb, p); }
EXPORT int StartScan(void) { return scan(T_ISSCAN, NULL, NULL) == OK; }
EXPORT int StopScan(void) { s.scanning = 0; return 1; }
EXPORT int isScanning(void) { return s.scanning; }
EXPORT int ScanReady(void) { return s.lines_left > 0; }
EXPORT int GetNumberOfLines(void) { return s.lines_left; }
EXPORT int getNextScanLine(ScanLine *line)
{
    if (s.lines_left <= 0) return 0;
    DV3 p = position();
    uint32_t n = s.density ? s.density : 10;
    if (n > ISCAN_MAX_POINTS_PER_LINE) n = ISCAN_MAX_POINTS_PER_LINE;
    memset(line, 0, sizeof *line);
    line->nPoints = n;
    for (uint32_t i = 0; i < n; i++) {
        Pt3D q = { (float)p.x + i, (float)p.y + s.lines_left, (float)p.z, 1.0f };
        line->points[i] = q;
    }
    if (--s.lines_left == 0) s.scanning = 0;
    return 1;
}
EXPORT int getVirtualScanLinePoints(void *p) { ACC(); return OK; }
EXPORT int ResetInspectionPath(void) { CONNECTED(); s.part = s.step = 0; return OK; }
EXPORT int SetInspectionPartID(int n, int reteach) { CONNECTED(); s.part = n; return OK; }
EXPORT int SetInspectionStepID(int n, int reteach) { CONNECTED(); if (!s.part) return E_PARAM; s.step = n; return OK; }

/* ---- camera, vision and dialogs (no window here) ---- */
EXPORT int EnableCameraMode(int flag) { CONNECTED(); s.camera_on = flag; return OK; }
EXPORT int EnableCameraMode2(int mode, FV4 criteria, int dataMode, void *hWnd, const char *teachPath)
{
    CONNECTED();
    s.camera_on = mode != 0;
    s.ivision_mode = mode;
    return OK;
}
EXPORT int getIVisionMode(int *m) { CONNECTED(); *m = s.ivision_mode; return OK; }
EXPORT int openIVisionDlg(void *p) { CONNECTED(); s.ivision_open = 1; return OK; }
EXPORT int closeIVisionDlg(void *p) { CONNECTED(); if (!s.ivision_open) return 833; s.ivision_open = 0; return OK; }
EXPORT int openCameraDlg(uint32_t id) { CONNECTED(); return OK; }
EXPORT int openAccOffsetDlg(void) { ACC(); return OK; }
EXPORT int openProbeWirelessStrengthDialog(void *p) { ACC(); return OK; }

/* ---- error texts ---- */
static const char *error_text(int code)
{
    switch (code) {
    case OK: return "Success.";
    case E_NODEVICE: return "No laser tracker connected.";
    case E_PARAM: return "Invalid parameters.";
    case E_NOTTRACKING: return "Tracker is not tracking the target.";
    case E_NOIPSTS: return "iProbe / STS is not connected.";
    case E_ALREADY: return "Already connected.";
    case E_NOABORT: return "No procedure running to abort.";
    case E_NOCOLLECTION: return "No data collection in process.";
    case 833: return "iVision dialog is not open.";
    default: return NULL;
    }
}
EXPORT int getAPIErrorMessage(char *str, int code)
{
    const char *t = error_text(code);
    put(str, t ? t : "Unknown error.");
    return t != NULL;
}
EXPORT void DisplayAPIErrorMessage(int code)
{
    const char *t = error_text(code);
    fprintf(stderr, "APIInterface2 stand-in: error %d: %s\n", code, t ? t : "Unknown error.");
}
