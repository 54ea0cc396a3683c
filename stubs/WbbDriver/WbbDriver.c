/* Plain stand-in for the ballbar's native driver WbbDriver.dll (Bluetooth LE), not the real driver:
 * it exports the 14 Cdecl functions that WBBDriverWrapper.WbbDriver imports, keeps the adapter and
 * connection state, reports the few devices it holds to the scan callback, and streams records
 * computed from a ball it moves round a circle, on its own thread, until stopped or aborted.
 * Returns 0 for success and a negative error code for a mistake; BOOL results are 4-byte ints. */
#include <math.h>
#include <pthread.h>
#include <string.h>
#include <unistd.h>

typedef struct { unsigned char addr[6]; } bd_addr;
typedef struct { int BarNum; double BarLength[5]; } BLEWBBLENGTH;
typedef struct { unsigned int TimeStamp; double WbbPosition; unsigned short WbbState; } BLEWBBRTDATA;
typedef int (*GetBleDevCallBack)(const char *name, bd_addr address, int rssi);
typedef int (*GetBleWbbRtDataCallBack)(BLEWBBRTDATA data);

enum { WBB_OK = 0, WBB_NOT_OPEN = -1, WBB_NOT_FOUND = -2, WBB_NOT_CONNECTED = -3, WBB_BUSY = -4 };

static const struct { const char *name; bd_addr address; int rssi; } devices[] = {
    { "WBB-0001", { { 0x11, 0x22, 0x33, 0x44, 0x55, 0x01 } }, -48 },
    { "WBB-0002", { { 0x11, 0x22, 0x33, 0x44, 0x55, 0x02 } }, -63 },
    { "WBB-0003", { { 0x11, 0x22, 0x33, 0x44, 0x55, 0x03 } }, -77 },
};
#define DEVICE_COUNT ((int)(sizeof devices / sizeof devices[0]))

static int opened, found[DEVICE_COUNT], connected = -1, eepromRead;
static pthread_t streamThread;
static volatile int streaming;
static GetBleWbbRtDataCallBack rtDataCallBack;

int OpenBleDevice(void) { opened = 1; return WBB_OK; }

int StopBleDeviceDataTransmit(void)
{
    if (!streaming) return WBB_NOT_CONNECTED;
    streaming = 0;
    pthread_join(streamThread, NULL);
    return WBB_OK;
}

void AbortBleDeviceCmd(void) { StopBleDeviceDataTransmit(); }

int DisconnectBleDevice(int isWaitForComplete)
{
    if (connected < 0) return WBB_NOT_CONNECTED;
    StopBleDeviceDataTransmit();
    connected = -1;
    eepromRead = 0;
    return WBB_OK;
}

void CloseBleDevice(void)
{
    DisconnectBleDevice(1);
    memset(found, 0, sizeof found);
    opened = 0;
}

int IsBleDeviceConnected(void) { return connected >= 0; }

int ScanBleDevice(GetBleDevCallBack callBack)
{
    if (!opened) return WBB_NOT_OPEN;
    for (int i = 0; i < DEVICE_COUNT; i++) {
        found[i] = 1;
        callBack(devices[i].name, devices[i].address, devices[i].rssi);
    }
    return WBB_OK;
}

int ConnectBleDevice(bd_addr address, int isWaitForComplete)
{
    if (!opened) return WBB_NOT_OPEN;
    for (int i = 0; i < DEVICE_COUNT; i++)
        if (found[i] && memcmp(devices[i].address.addr, address.addr, 6) == 0) {
            connected = i;
            return WBB_OK;
        }
    return WBB_NOT_FOUND;
}

static int CopyId(char *buffer, const char *id)
{
    if (connected < 0) return WBB_NOT_CONNECTED;
    memcpy(buffer, id, 9); /* 8 characters and the terminator */
    return WBB_OK;
}

int GetBleDeviceSn(char *pBleDeviceSn) { return CopyId(pBleDeviceSn, "WB190042"); }

int GetBleDeviceFmVer(char *pBleDeviceFmVer) { return CopyId(pBleDeviceFmVer, "V2.01.07"); }

/* The bar lengths live in the device's EEPROM: they are known once it has been read. */
void GetBleDeviceEepromData(void) { eepromRead = connected >= 0; }

int GetBleWbbLength(BLEWBBLENGTH *length)
{
    if (!eepromRead) return 0;
    length->BarNum = 1;
    length->BarLength[0] = 100.0;
    return 1;
}

int GetBleWbbExtLength(BLEWBBLENGTH *length)
{
    if (!eepromRead) return 0;
    static const double bars[] = { 50.0, 150.0, 300.0 };
    length->BarNum = 3;
    memcpy(length->BarLength, bars, sizeof bars);
    return 1;
}

/* The ball moves round a 100 mm circle whose centre is 5 um off the pivot, one turn in 2 s;
 * each record is the pivot-to-ball distance every 10 ms. */
static void *Stream(void *unused)
{
    for (unsigned int t = 0; streaming; t += 10) {
        double angle = 2 * M_PI * t / 2000.0;
        double x = 100.0 * cos(angle) + 0.005, y = 100.0 * sin(angle);
        BLEWBBRTDATA data = { t, sqrt(x * x + y * y), 0 };
        rtDataCallBack(data);
        usleep(10000);
    }
    return NULL;
}

int StartBleDeviceDataTransmit(GetBleWbbRtDataCallBack callBack)
{
    if (connected < 0) return WBB_NOT_CONNECTED;
    if (streaming) return WBB_BUSY;
    rtDataCallBack = callBack;
    streaming = 1;
    pthread_create(&streamThread, NULL, Stream, NULL);
    return WBB_OK;
}
