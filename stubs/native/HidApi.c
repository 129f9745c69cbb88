/*
 * HidApi.c - stand-in for HidApi.dll, the I0R700 meter's USB HID library
 * (and for kernel32.dll's CloseHandle, which the program only calls on
 * HidApi handles; App.config maps kernel32.dll to this library).
 *
 * This is a SIMULATION, not a driver: no USB device is touched.  It plays
 * ONE I0R700 meter (VID 0x11BD, PID 0x0627), which is connected while the
 * environment variable I0R700_MEMORY names a readable file of exactly
 * 786,432 bytes (the meter's memory, 3,072 pages of 256 bytes).
 *
 *   openHidApi   scan: 0 or 1 record laid out as DeviceScanner.deviceInfoUnmanage
 *   sendData     0x01 queue the memory as 12,288 reports of 65 bytes
 *                0x03 yy mm dd hh mi ss  set the clock, reply 0x06 ACK / 0x15 NACK
 *                0x02 / 0x12  end the transfer, drop what is still queued
 *   getDmmData   next queued report (0), else ~100 ms then WAIT_TIMEOUT (0x102);
 *                closed or unknown handle: ERROR_DEVICE_NOT_CONNECTED (0x48F);
 *                the buffer it hands out is the library's, valid until the next call
 *   CloseHandle  closes the meter's handle (1), anything else fails (0)
 *
 * Build: gcc -shared -fPIC -O2 -o libHidApi.so HidApi.c -lpthread
 */
#define _POSIX_C_SOURCE 200809L
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define MEMORY_SIZE   786432
#define REPORT_LEN    65            /* report id + 64 payload bytes */
#define PAYLOAD_LEN   64
#define METER_VID     0x11BD
#define METER_PID     0x0627
#define TABLE_LEN     9             /* SizeConst of the C# tables */
#define WAIT_TIMEOUT  0x102
#define ERROR_DEVICE_NOT_CONNECTED 0x48F
#define ERROR_INVALID_PARAMETER    87
#define METER_HANDLE  ((void *)(intptr_t)0x11BD0627)
#define METER_SERIAL  ((int64_t)0x0627A0001234LL)
#define METER_PATH    "\\\\?\\hid#vid_11bd&pid_0627#7&2f1c3a5d&0&0000" \
                      "#{4d1e55b2-f16f-11cf-88cb-001111000030}"

/* DeviceScanner.deviceInfoUnmanage: IntPtr; byte[256]; Int64 -> 0, 8, 264; 272 */
typedef struct {
    void *handle;
    unsigned char devicePathname[256];
    int64_t serialNumber;
} DeviceRecord;
typedef char record_layout_check[(sizeof(void *) != 8 ||
    (offsetof(DeviceRecord, devicePathname) == 8 &&
     offsetof(DeviceRecord, serialNumber) == 264 &&
     sizeof(DeviceRecord) == 272)) ? 1 : -1];

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static DeviceRecord record;          /* library-owned list handed to openHidApi */
static int is_open;                  /* meter handle open */
static unsigned char reply[REPORT_LEN];
static int reply_pending;            /* one date reply queued */
static unsigned char *memory;        /* memory being transferred, NULL when none */
static size_t memory_offset;         /* next byte of memory to send */
static unsigned char received[REPORT_LEN]; /* library-owned buffer handed out by getDmmData */

static void drop_queue_locked(void)
{
    reply_pending = 0;
    free(memory);
    memory = NULL;
    memory_offset = 0;
}

/* The meter file, or NULL when the meter is not connected. */
static const char *meter_file(void)
{
    const char *path = getenv("I0R700_MEMORY");
    struct stat st;
    FILE *f;
    if (path == NULL || *path == '\0' || stat(path, &st) != 0 ||
        !S_ISREG(st.st_mode) || st.st_size != MEMORY_SIZE)
        return NULL;
    if ((f = fopen(path, "rb")) == NULL)
        return NULL;
    fclose(f);
    return path;
}

static unsigned char *read_memory(void)
{
    const char *path = meter_file();
    unsigned char *buf;
    FILE *f;
    if (path == NULL || (f = fopen(path, "rb")) == NULL)
        return NULL;
    buf = malloc(MEMORY_SIZE);
    if (buf != NULL && fread(buf, 1, MEMORY_SIZE, f) != MEMORY_SIZE) {
        free(buf);
        buf = NULL;
    }
    fclose(f);
    return buf;
}

static int valid_date(int y, int mo, int d, int h, int mi, int s)
{
    static const int days[12] = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
    int leap = (y % 4 == 0 && y % 100 != 0) || y % 400 == 0;
    if (mo < 1 || mo > 12 || d < 1)
        return 0;
    if (d > days[mo - 1] + (mo == 2 && leap))
        return 0;
    return h < 24 && mi < 60 && s < 60;
}

int openHidApi(int *vid, int *pid, unsigned char *serialFormats, void **list)
{
    int match = (vid == NULL || pid == NULL), i, count = 0;
    const char *file = meter_file();
    (void)serialFormats;
    for (i = 0; !match && i < TABLE_LEN; i++)
        match = vid[i] == METER_VID && pid[i] == METER_PID;

    pthread_mutex_lock(&lock);
    if (file == NULL) {                      /* unplugged: the handle goes dead */
        is_open = 0;
        drop_queue_locked();
    } else if (match) {
        is_open = 1;                         /* (re)opened, same handle value */
        record.handle = METER_HANDLE;
        memset(record.devicePathname, 0, sizeof record.devicePathname);
        memcpy(record.devicePathname, METER_PATH, sizeof METER_PATH - 1);
        record.serialNumber = METER_SERIAL;
        count = 1;
    }
    pthread_mutex_unlock(&lock);
    if (list != NULL)
        *list = count ? (void *)&record : NULL;
    return count;
}

int getDmmData(void *handle, int length, unsigned char **buffer)
{
    size_t len = length > 0 ? (size_t)length : 0;
    size_t n = len < REPORT_LEN ? len : REPORT_LEN;
    unsigned char *buf = received;
    if (buffer == NULL || len > sizeof received)
        return ERROR_INVALID_PARAMETER;

    pthread_mutex_lock(&lock);
    memset(buf, 0, sizeof received);
    *buffer = buf;
    if (handle != METER_HANDLE || !is_open) {
        pthread_mutex_unlock(&lock);
        return ERROR_DEVICE_NOT_CONNECTED;
    }
    if (reply_pending) {
        if (buf != NULL)
            memcpy(buf, reply, n);
        reply_pending = 0;
        pthread_mutex_unlock(&lock);
        return 0;
    }
    if (memory != NULL) {
        unsigned char report[REPORT_LEN];
        report[0] = 0;                       /* report id */
        memcpy(report + 1, memory + memory_offset, PAYLOAD_LEN);
        memory_offset += PAYLOAD_LEN;
        if (memory_offset >= MEMORY_SIZE)
            drop_queue_locked();             /* whole memory sent */
        if (buf != NULL)
            memcpy(buf, report, n);
        pthread_mutex_unlock(&lock);
        return 0;
    }
    pthread_mutex_unlock(&lock);
    {
        struct timespec ts = { 0, 100 * 1000 * 1000 };
        nanosleep(&ts, NULL);
    }
    return WAIT_TIMEOUT;
}

int sendData(void *handle, int length, unsigned char *data)
{
    unsigned char *mem = NULL;
    int ok = 0, y = 0, mo = 0, d = 0, h = 0, mi = 0, s = 0;
    if (data == NULL || length < 1)
        return ERROR_INVALID_PARAMETER;
    if (data[0] == 0x01)                     /* read the file outside the lock */
        mem = read_memory();
    if (data[0] == 0x03 && length >= 7) {
        y = 2000 + data[1]; mo = data[2]; d = data[3];
        h = data[4]; mi = data[5]; s = data[6];
        ok = valid_date(y, mo, d, h, mi, s);
    }

    pthread_mutex_lock(&lock);
    if (handle != METER_HANDLE || !is_open) {
        pthread_mutex_unlock(&lock);
        free(mem);
        return ERROR_DEVICE_NOT_CONNECTED;
    }
    switch (data[0]) {
    case 0x01:                               /* transfer request */
        drop_queue_locked();
        memory = mem;
        mem = NULL;
        if (memory == NULL)
            fprintf(stderr, "HidApi stand-in: cannot read I0R700_MEMORY, nothing sent\n");
        break;
    case 0x02:                               /* received OK */
    case 0x12:                               /* received NG */
        drop_queue_locked();
        break;
    case 0x03:                               /* set clock */
        memset(reply, 0, sizeof reply);
        reply[1] = ok ? 0x06 : 0x15;
        reply_pending = 1;
        if (ok)
            fprintf(stderr, "HidApi stand-in: meter clock set to "
                    "%04d-%02d-%02d %02d:%02d:%02d\n", y, mo, d, h, mi, s);
        else
            fprintf(stderr, "HidApi stand-in: meter clock not set, invalid date "
                    "%04d-%02d-%02d %02d:%02d:%02d (NACK)\n", y, mo, d, h, mi, s);
        break;
    default:                                 /* unknown command: ignored */
        break;
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

/* kernel32.dll CloseHandle (Windows BOOL): only the meter's handle is known. */
int CloseHandle(void *handle)
{
    int was_open;
    if (handle != METER_HANDLE)
        return 0;
    pthread_mutex_lock(&lock);
    was_open = is_open;
    is_open = 0;
    drop_queue_locked();
    pthread_mutex_unlock(&lock);
    return was_open;
}
