/*
 * A plain stand-in for the laser-tracker SDK DLLs, not the real thing and no tracker behind it:
 * built as API_SDK/APITrackerInterface.dll and, with -DOTII, as API_OTII_SDK/APITrackerOTIIInterface.dll
 * (see stub.mk). It exports every function APITrackerWrapper imports (Cdecl, a C# bool parameter
 * is a 4-byte int, strings are char*), keeps the state the calls set, answers the getters from it,
 * fills REALTIME_INFO records in the layout the C# declares (APIGeneric, or APIOTIIGeneric with OTII)
 * with a target that, while the tracker is in track mode, moves 0.5 mm along Y per record (Home brings
 * it back to Y = 1000 mm), and runs tasks (Home, switches, jogs, searches)
 * on a thread for about 50 ms, then calls the connect callback with a TASK_RESULT.
 * The tracker answers at the address in APITRACKER_STANDIN_IP, or at any address when it is unset.
 */
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/time.h>
#include <unistd.h>

typedef unsigned char U1;
typedef void (*CALLBACK)(void *p1, void *p2);
typedef struct { double x, y; } DV2;
typedef struct { double x, y, z; } DV3;
typedef struct { double x, y, z, w; } DV4;
typedef struct { float x, y, z; } FV3;

typedef struct {
    U1 Warm_Up_Time, Laser_Path_Error, Laser_Dist_Error, External_Switch, Filtering_Switch, TrueIFM, bWeather, bFrontSight;
    int Operation_Mode;
    unsigned Time_Stamp;
    float Laser_Intensity, Laser_Distance, Laser_Distance_Filter, AZ, EL, AZ_Filter, EL_Filter;
    float Air_Temperature, Air_Pressure, Air_Humidity;
#ifndef OTII
    float Body_Temperature;
    unsigned ADM_Frequency;
#endif
    float X, Y, Z, X_Filter, Y_Filter, Z_Filter, Target_Velocity, Photo_X, Photo_Y;
#ifdef OTII
    float MatTemp[4];
#else
    float MatTemp[3];
#endif
    float fUncalibratedDistance, Level_X, Level_Y;
    U1 LevelX_OverLimit, LevelY_OverLimit;
    float ADM[6];                       /* ADM_Intensity .. ADM_Distance */
    int admstate;
    U1 AdmFlags[6];                     /* AdmIntensityLow .. TGLevelY_OverLimit */
    short Status;
    float Tg[13];                       /* TgTilt_X .. tgAirTemp */
    DV3 Probe_Attitude;
    DV4 PhotoReading;
    DV3 ProbeTip_Position;
    FV3 IP_RTTip, ResetPosition;
    int64_t ProbeTS;
    int wCmd, status_ind;
    float fEnc[4];                      /* fEncRoll .. fCentroidY */
    short sTriggerIP, sTriggerT3;
    U1 bProbeTrigger, b_ValidTip, bIsLaserLockonIP;
    unsigned short usCamFrameCounter;
    unsigned char camStatus, auxStatus, pwrStatus, pciStatus, encStatus;
#ifdef OTII
    U1 bOpticalRefSwitchOn;
    float fOptical[4];
    unsigned ADM_Frequency;
    float fOpticalRefTrendCoef0, fOpticalRefTrendCoef1;
    unsigned short usBatteryStatus, usSignalStrength;
#endif
    unsigned char probeTip;
} REALTIME_INFO;

typedef struct { unsigned dwSize; int iTaskID; int bSuccess; int iErrorCode; int iResult1, iResult2; FV3 fv3; } TASK_RESULT;
typedef struct { U1 JogMode, InPosition; float Azimuth, Elevation; U1 ApplyOffset, UseCompensated; } TARGET_EXTENDED;
typedef struct { U1 JogMode; float Azimuth, Elevation; U1 InPosition; } TARGET_JOG;
/* The leading part of TCKDIAGDATA, up to its embedded TCKESSENTIALDATA, which is left alone. */
typedef struct { unsigned char reticle[8]; float ELDiff, AZDiff; int AQB[2]; float AQBOff[2], PE[2]; float AzSpeed, ElSpeed;
                 int Laser_Path_Error; float EnvData[4]; float ivision_x, ivision_y, ivision_int; } TCKDIAGDATA_HEAD;

enum { OK = 0, NODEVICE = 1, NOTIMPLEMENTED = 6, OTHERTASK_ONGOING = 359, NOPROCEDURE_ABORT = 361, MEASURE_NOT_FINISHED = 834 };
enum { T_CONNECT = 1, T_HOME = 3, T_JOGBY = 4, T_JOGTO = 5, T_TARGET_SEARCH = 9, T_ACC_SEARCH = 10, T_VIRTUAL_LEVEL = 11,
       T_BKSIGHT_OPERATION = 15, T_BKSIGHT_CHECKING = 16, T_SWITCH_IDLE = 18, T_SWITCH_POSITION = 19, T_SWITCH_TRACK = 20,
       T_POWER_ENABLE = 22, T_POWER_DISABLE = 23 };
enum { CAPTURE_IDLE = 0, CAPTURE_STATIC_SIGMA = 8, CAPTURE_TEMPORAL_RATEFILTER = 14 };

static const struct { int code; const char *text; } messages[] = {
    { OK, "Returned when the function succeeds. " },
    { NODEVICE, "Returned when there is no laser tracker connected or detected by the software. " },
    { NOTIMPLEMENTED, "Returned when the function is being called that is not supported by the laser tracker. " },
    { OTHERTASK_ONGOING, "Returned when another task is ongoing. " },
    { NOPROCEDURE_ABORT, "Returned when there is no procedure running to abort. " },
    { MEASURE_NOT_FINISHED, "Error received when the current measurement is not finished. " },
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int connected, mode, power = 1, frontSight = 1, leveled, bkChecked, captureMode, cameraMode, aborting;
static int task, taskCur, taskTotal = 5, streaming, sigmaOn;
static float pressure = 760, temperature = 20, humidity = 50, az, el;
static int autoEnv = 1;
static unsigned tick, travel, camFrames;
static uint64_t sigmaEnd;
static CALLBACK taskCallback, rtCallback;
static void *taskParam, *streamParam;
static pthread_t taskThread, streamThread;

static uint64_t now_ms(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    return (uint64_t)tv.tv_sec * 1000 + tv.tv_usec / 1000;
}

static void report(int id, int success, int error)
{
    TASK_RESULT r = { sizeof(TASK_RESULT), id, success, error, 0, 0, { 0, 0, 0 } };
    if (taskCallback) taskCallback(&r, taskParam);
}

/* One record from the state; in track mode each record moves the target 0.5 mm along Y. */
static void fill(REALTIME_INFO *rt)
{
    pthread_mutex_lock(&lock);
    unsigned t = tick++;
    float y = 1000.0f + 0.5f * (mode == 2 ? travel++ : travel);
    memset(rt, 0, sizeof *rt);
    rt->Warm_Up_Time = 1;
    rt->bWeather = (U1)autoEnv;
    rt->bFrontSight = (U1)frontSight;
    rt->Operation_Mode = mode;
    rt->Time_Stamp = t;
    rt->X = rt->X_Filter = 10.0f;
    rt->Y = rt->Y_Filter = y;
    rt->Z = rt->Z_Filter = 20.0f;
    rt->Laser_Distance = rt->Laser_Distance_Filter = rt->ADM[5] = sqrtf(rt->X * rt->X + rt->Y * rt->Y + rt->Z * rt->Z);
    rt->Laser_Intensity = 0.8f;
    rt->AZ = rt->AZ_Filter = az;
    rt->EL = rt->EL_Filter = el;
    rt->Air_Temperature = temperature;
    rt->Air_Pressure = pressure;
    rt->Air_Humidity = humidity;
    rt->Target_Velocity = 0.5f;
    for (size_t i = 0; i < sizeof rt->MatTemp / sizeof rt->MatTemp[0]; i++) rt->MatTemp[i] = 25.0f;
    rt->Level_X = rt->Level_Y = leveled ? 0.0f : 0.01f;
    rt->usCamFrameCounter = (unsigned short)camFrames;
    rt->pwrStatus = (unsigned char)power;
    pthread_mutex_unlock(&lock);
}

static void *run_task(void *arg)
{
    int id = (int)(intptr_t)arg, aborted = 0;
    for (int i = 0; i < taskTotal && !aborted; i++) {
        usleep(10000);
        pthread_mutex_lock(&lock);
        taskCur = i + 1;
        aborted = aborting;
        pthread_mutex_unlock(&lock);
    }
    pthread_mutex_lock(&lock);
    if (!aborted) {
        switch (id) {
        case T_HOME: mode = 2; travel = 0; az = el = 0; break;
        case T_SWITCH_IDLE: mode = 0; break;
        case T_SWITCH_POSITION: mode = 1; break;
        case T_SWITCH_TRACK: case T_TARGET_SEARCH: case T_ACC_SEARCH: mode = 2; break;
        case T_VIRTUAL_LEVEL: leveled = 1; break;
        case T_BKSIGHT_OPERATION: frontSight = !frontSight; break;
        case T_BKSIGHT_CHECKING: bkChecked = 1; break;
        case T_POWER_ENABLE: power = 1; break;
        case T_POWER_DISABLE: power = 0; break;
        }
    }
    task = 0;
    aborting = 0;
    pthread_mutex_unlock(&lock);
    report(id, !aborted, aborted ? NOPROCEDURE_ABORT : OK);
    return NULL;
}

static int start_task(int id)
{
    pthread_mutex_lock(&lock);
    int rc = !connected ? NODEVICE : task ? OTHERTASK_ONGOING : OK;
    if (rc == OK) {
        task = id;
        taskCur = 0;
        pthread_create(&taskThread, NULL, run_task, (void *)(intptr_t)id);
        pthread_detach(taskThread);
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

static int when_connected(void) { return connected ? OK : NODEVICE; }

static void copy(char *dst, const char *src) { if (dst) strcpy(dst, src); }

static void *stream(void *arg)
{
    REALTIME_INFO rt;
    while (streaming) {
        fill(&rt);
        if (rtCallback) rtCallback(&rt, streamParam);
        usleep(10000);
    }
    return NULL;
}

void LoadObject(void) {}
void ReleaseObject(void) {}

int Connect(const char *sPath, int nDev, CALLBACK del, void *param, const char *ip)
{
    const char *at = getenv("APITRACKER_STANDIN_IP");
    int answers = ip && *ip && (!at || !*at || strcmp(at, ip) == 0);
    taskCallback = del;
    taskParam = param;
    connected = answers;
    report(T_CONNECT, answers, answers ? OK : NODEVICE);
    return answers ? OK : NODEVICE;
}

int IsConnected(void) { return connected; }

int StopStreaming(void)
{
    if (streaming) {
        streaming = 0;
        pthread_join(streamThread, NULL);
    }
    return OK;
}

int DisConnect(void)
{
    StopStreaming();
    connected = 0;
    return OK;
}

int getAPIErrorMessage(char *str, int errorCode)
{
    for (size_t i = 0; i < sizeof messages / sizeof messages[0]; i++)
        if (messages[i].code == errorCode) { copy(str, messages[i].text); return 1; }
    return 0;
}

void DisplayAPIErrorMessage(int errorCode)
{
    char text[256] = "Unknown error. ";
    getAPIErrorMessage(text, errorCode);
    fprintf(stderr, "tracker SDK stand-in: %d: %s\n", errorCode, text);
}

int Home(int x) { return start_task(T_HOME); }
int SwitchToIdle(void) { return start_task(T_SWITCH_IDLE); }
int SwitchToPosition(void) { return start_task(T_SWITCH_POSITION); }
int SwitchToTrack(void) { return start_task(T_SWITCH_TRACK); }
int TargetSearch(float fEstDis, float fEstRadius, float fTimeOut) { return start_task(T_TARGET_SEARCH); }
int AccSearch(void) { return start_task(T_ACC_SEARCH); }
int VirtualLevel(void) { return start_task(T_VIRTUAL_LEVEL); }
int BKSightOperation(void) { return start_task(T_BKSIGHT_OPERATION); }
int BKSightChecking(void) { return start_task(T_BKSIGHT_CHECKING); }
int powerEnable(void) { return start_task(T_POWER_ENABLE); }
int powerDisable(void) { return start_task(T_POWER_DISABLE); }

int JogTo(TARGET_EXTENDED *t)
{
    int rc = start_task(T_JOGTO);
    if (rc == OK) { az = t->Azimuth; el = t->Elevation; t->InPosition = 1; }
    return rc;
}

int JogBy(TARGET_JOG *t)
{
    int rc = start_task(T_JOGBY);
    if (rc == OK) { az += t->Azimuth; el += t->Elevation; t->InPosition = 1; }
    return rc;
}

int AbortTask(void)
{
    pthread_mutex_lock(&lock);
    int rc = task ? OK : NOPROCEDURE_ABORT;
    if (task) aborting = 1;
    pthread_mutex_unlock(&lock);
    return rc;
}

int getTaskStatus(int *nCur, int *nTotal)
{
    *nCur = task ? taskCur : taskTotal;
    *nTotal = taskTotal;
    return when_connected();
}

int getCurrentTask(void) { return task; }

int getRTData(REALTIME_INFO *rt)
{
    if (!connected) return NODEVICE;
    fill(rt);
    return OK;
}

int SetRealTimeDataCallback(CALLBACK cb) { rtCallback = cb; return OK; }

int StartStreaming(void *p)
{
    if (!connected) return NODEVICE;
    if (!streaming) {
        streamParam = p;
        streaming = 1;
        pthread_create(&streamThread, NULL, stream, NULL);
    }
    return OK;
}

int getRTDiagData(TCKDIAGDATA_HEAD *d)
{
    if (!connected) return NODEVICE;
    memset(d, 0, sizeof *d);
    d->EnvData[0] = temperature;
    d->EnvData[1] = pressure;
    d->EnvData[2] = humidity;
    return OK;
}

int setEnvironment(float airPressure, float airTemperature, float humidity_, int userSensorReading, uint64_t updataRate)
{
    if (!connected) return NODEVICE;
    pressure = airPressure;
    temperature = airTemperature;
    humidity = humidity_;
    autoEnv = userSensorReading;
    return OK;
}

int ADMAutoSet(int *flag) { *flag = connected; return when_connected(); }
int ADMReset(void) { return when_connected(); }
int isADMAvailable(int *b) { *b = 1; return when_connected(); }
int isIFMAvailable(int *b) { *b = 1; return when_connected(); }
int isLevelSensorAvailable(int *b) { *b = 1; return when_connected(); }

int getBKCheckingResult(DV4 *dv4, DV2 *dv2, int *chkPass)
{
    if (!connected) return NODEVICE;
    if (!bkChecked) { *chkPass = 0; return MEASURE_NOT_FINISHED; }
    dv4->x = dv4->y = dv4->z = dv4->w = 0;
    dv2->x = dv2->y = 0;
    *chkPass = 1;
    return OK;
}

int startSigmaMeasure(uint64_t avgTime, void *hDone, int sigma)
{
    if (!connected) return NODEVICE;
    sigmaOn = 1;
    sigmaEnd = now_ms() + avgTime;
    captureMode = CAPTURE_STATIC_SIGMA;
    return OK;
}

void stopMeasure(void)
{
    if (sigmaOn) sigmaEnd = now_ms();
    captureMode = CAPTURE_IDLE;
}

int getSigmaMeasurement(DV3 *result, int *bDone, int *bValid, double *average, double *max, double *rms)
{
    REALTIME_INFO rt;
    if (!connected) return NODEVICE;
    *bDone = sigmaOn && now_ms() >= sigmaEnd;
    *bValid = *bDone;
    if (!*bDone) return MEASURE_NOT_FINISHED;
    fill(&rt);
    result->x = rt.X;
    result->y = rt.Y;
    result->z = rt.Z;
    *average = rt.Z;
    *max = *rms = 0;
    return OK;
}

int startRateFilterMeasure(int iPeirod, int bWarning)
{
    if (!connected) return NODEVICE;
    captureMode = CAPTURE_TEMPORAL_RATEFILTER;
    return OK;
}

int getDataCaptureMode(int *m) { *m = captureMode; return when_connected(); }
int EnableCameraMode(int flag) { cameraMode = flag ? 1 : 0; return when_connected(); }
int getIVisionMode(int *m) { *m = cameraMode; return when_connected(); }
int StartCamera(int numberOfTimes) { if (connected) camFrames += numberOfTimes; return when_connected(); }
int OpenIVisionDlg(void *p) { return when_connected(); }
int closeIVisionDlg(void *p) { return when_connected(); }
int TrackerCommandTrigger(void) { return when_connected(); }

int getFirmwareStringVersion(char *s) { copy(s, "1.0 (stand-in)"); return when_connected(); }
int getFirmwareUintVersion(unsigned *maj, unsigned *min) { *maj = 1; *min = 0; return when_connected(); }
int getDIVersion(char *s) { copy(s, "1.0 (stand-in)"); return OK; }
int getDIReleaseDate(char *s) { copy(s, "2026-01-01"); return OK; }
int getTrackerID(int *id) { *id = 1; return when_connected(); }
#ifdef OTII
int getTrackerType(char *s, int *type) { copy(s, "OTII tracker (stand-in)"); *type = 60; return when_connected(); }
#else
int getTrackerType(char *s, int *type) { copy(s, "Tracker (stand-in)"); *type = 50; return when_connected(); }
#endif
int getAccType(char *s) { copy(s, "SMR"); return when_connected(); }
int getAccID(int *id) { *id = 0; return when_connected(); }
int getDeviceString(char *s) { copy(s, "Laser tracker SDK stand-in"); return when_connected(); }
int getLicenseOwner(char *s) { copy(s, "stand-in"); return OK; }

/* Imported by the wrappers but called by none of their public members. */
int AccInspect(void) { return NOTIMPLEMENTED; }
int AccMeasure(int avg_time, int bWarning) { return NOTIMPLEMENTED; }
int AccScan(int avg_time, int bWarning) { return NOTIMPLEMENTED; }
int applyVirtualLevel(int bEnableVL, int bAbsoluteMode, double *fixedRxyz) { return NOTIMPLEMENTED; }
int autoDetect(double dTime, CALLBACK del, void *p) { return NOTIMPLEMENTED; }
