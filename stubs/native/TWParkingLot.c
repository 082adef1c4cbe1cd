/*
 * Stand-in for TWParkingLot.dll, the SDK of the payment-code scanner with a screen, which can't be
 * had here. Built as libTWParkingLot.so (see build.sh).
 *
 * It keeps each device that IF_InitEnvironment is given (its ipInfo text and scan callback) and
 * answers for those devices only: a known device reports status 0 (communication normal), an
 * unknown one 1. A device has a serial number once the test gives it one through Stub_SetSerial(ip,
 * serial); IF_GetSerialNum hands it out when the size it is given (the buffer's room) holds it and
 * its terminator, else fails and sets size to the room needed. A scan is delivered by the test
 * through Stub_Scan(ip, laneId, qrCode), which builds the <ScanInfo> text the device sends and
 * passes it, with option 1, to every kept callback, as the SDK does. It keeps, per device, the last
 * text IF_StartScan shows (amount and plate) and the last voice and screen text of IF_SetMMI; the
 * test reads them through Stub_Kept(ip, what). The text IF_GetLastErrorDesc returns stays the
 * library's.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*scan_callback)(int option, char *code);

#define MAX_DEVICES 64
enum { KEPT_SCAN, KEPT_VOICE, KEPT_SHOW, KEPT_COUNT };
static struct { char *ipInfo; scan_callback func; char *kept[KEPT_COUNT]; char *serial; } devices[MAX_DEVICES];
static int ndevices;
static char last_error[128] = "";

static int find(const char *ipInfo)
{
    for (int i = 0; i < ndevices; i++)
        if (ipInfo && strcmp(devices[i].ipInfo, ipInfo) == 0) return i;
    snprintf(last_error, sizeof last_error, "device not initialised");
    return -1;
}

int IF_InitEnvironment(const char *ipInfo, scan_callback func)
{
    if (!ipInfo || !func) { snprintf(last_error, sizeof last_error, "bad parameter"); return 0; }
    int i = find(ipInfo);
    if (i < 0) {
        if (ndevices == MAX_DEVICES) { snprintf(last_error, sizeof last_error, "too many devices"); return 0; }
        i = ndevices++;
        devices[i].ipInfo = strdup(ipInfo);
    }
    devices[i].func = func;
    return 1;
}

int IF_Destroy(void)
{
    for (int i = 0; i < ndevices; i++) {
        free(devices[i].ipInfo);
        for (int k = 0; k < KEPT_COUNT; k++) { free(devices[i].kept[k]); devices[i].kept[k] = NULL; }
        free(devices[i].serial); devices[i].serial = NULL;
    }
    ndevices = 0;
    return 1;
}

static void keep(int i, int what, const char *text)
{
    free(devices[i].kept[what]);
    devices[i].kept[what] = strdup(text ? text : "");
}

/* the returned text stays the library's: the caller reads it and frees nothing */
const char *IF_GetLastErrorDesc(void) { return last_error; }

int IF_StartScan(const char *szParamContext, int iParamSize, int iFormatType, const char *ipInfo)
{
    int i = find(ipInfo);
    if (i < 0) return 0;
    keep(i, KEPT_SCAN, szParamContext);
    return 1;
}

int IF_StopScan(const char *ipInfo) { return find(ipInfo) >= 0; }

int IF_SetMMI(char *voiseText, int vtlen, char *showText, int stlen, const char *ipInfo)
{
    int i = find(ipInfo);
    if (i < 0) return 0;
    keep(i, KEPT_VOICE, voiseText);
    keep(i, KEPT_SHOW, showText);
    return 1;
}

int IF_GetComponentStatus(int *status, const char *ipInfo)
{
    *status = find(ipInfo) >= 0 ? 0 : 1;
    return 1;
}

int IF_GetSerialNum(char *czSerialNum, int *size, const char *ipInfo)
{
    int i = find(ipInfo), n = i >= 0 && devices[i].serial ? (int)strlen(devices[i].serial) : -1;
    if (n < 0) { *size = 0; if (i >= 0) snprintf(last_error, sizeof last_error, "no serial number"); return 0; }
    if (*size <= n) { *size = n + 1; snprintf(last_error, sizeof last_error, "buffer too small"); return 0; }
    memcpy(czSerialNum, devices[i].serial, n + 1);
    *size = n;
    return 1;
}

/* what: 0 the IF_StartScan text, 1 the voice, 2 the screen text of the device at ip; "" when none is
   kept. The caller's marshaller frees the returned text. */
char *Stub_Kept(const char *ip, int what)
{
    char key[64];
    snprintf(key, sizeof key, "<sIP>%s</sIP>", ip);
    for (int i = 0; i < ndevices; i++)
        if (strstr(devices[i].ipInfo, key) && what >= 0 && what < KEPT_COUNT && devices[i].kept[what])
            return strdup(devices[i].kept[what]);
    return strdup("");
}

/* the serial number the device at ip reports from now on; -1 when no such device is kept */
int Stub_SetSerial(const char *ip, const char *serial)
{
    char key[64];
    snprintf(key, sizeof key, "<sIP>%s</sIP>", ip);
    for (int i = 0; i < ndevices; i++)
        if (strstr(devices[i].ipInfo, key)) { free(devices[i].serial); devices[i].serial = strdup(serial); return 0; }
    return -1;
}

/* returns the number of callbacks the scan was passed to */
int Stub_Scan(const char *ip, const char *laneId, const char *qrCode)
{
    size_t n = strlen(ip) + strlen(laneId) + strlen(qrCode) + 100;
    char *text = malloc(n);
    snprintf(text, n, "<ScanInfo><sIP>%s</sIP><sLaneID>%s</sLaneID><sQRCode>%s</sQRCode></ScanInfo>", ip, laneId, qrCode);
    int count = ndevices;
    for (int i = 0; i < count; i++) devices[i].func(1, text);
    free(text);
    return count;
}
