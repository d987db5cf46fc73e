/*
 * Stand-in for Logitech's LCD library (lglcd) with its LCD Manager and two attached screens, a
 * monochrome G15 (160x43) and a colour G19 (320x240). It exports the calls SolvoMex.Net.Lglcd
 * makes, with lglcd.h's layouts. The LCD Manager runs while the folder named by LGLCD_SCREENS
 * exists; each screen shows what it was last sent as bw.pgm or qvga.ppm in that folder.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

typedef uint32_t DWORD;
typedef int32_t BOOL;
typedef DWORD (*lgLcdOnNotificationCB)(int connection, void *pContext, DWORD notificationCode,
                                       DWORD p1, DWORD p2, DWORD p3, DWORD p4);

typedef struct
{
    const uint16_t *appFriendlyName;
    BOOL isPersistent;
    BOOL isAutostartable;
    void *configCallback;
    void *configContext;
    DWORD dwAppletCapabilitiesSupported;
    DWORD dwReserved1;
    lgLcdOnNotificationCB notificationCallback;
    void *notifyContext;
    int connection;
} lgLcdConnectContextExW;

typedef struct
{
    int connection;
    int deviceType;
    void *softbuttonsChangedCallback;
    void *softbuttonsChangedContext;
    int device;
} lgLcdOpenByTypeContext;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_PARAMETER 87
#define ERROR_DEVICE_NOT_CONNECTED 1167
#define ERROR_ALREADY_INITIALIZED 1247
#define LGLCD_NOTIFICATION_CLOSE_CONNECTION 3

/* One applet at a time. A screen's device handle is its device type: 1 BW, 2 QVGA. */
static int initialized;
static int connection = -1;
static int next_connection = 1;
static lgLcdOnNotificationCB notification;
static void *notify_context;
static int open_screen[3];
static int foreground[3];

static int manager_running(void)
{
    struct stat st;
    const char *folder = getenv("LGLCD_SCREENS");
    return folder && stat(folder, &st) == 0 && S_ISDIR(st.st_mode);
}

/* Once the LCD Manager has gone, the next call tells the applet its connection is closed. */
static int connection_lost(void)
{
    int lost = connection;
    if (lost < 0 || manager_running())
        return 0;
    connection = -1;
    open_screen[1] = open_screen[2] = 0;
    notification(lost, notify_context, LGLCD_NOTIFICATION_CLOSE_CONNECTION, 0, 0, 0, 0);
    return 1;
}

static int screen_open(int device)
{
    return device >= 1 && device <= 2 && open_screen[device];
}

DWORD lgLcdInit(void)
{
    if (initialized)
        return ERROR_ALREADY_INITIALIZED;
    initialized = 1;
    return 0;
}

DWORD lgLcdDeInit(void)
{
    initialized = 0;
    return 0;
}

DWORD lgLcdConnectExW(lgLcdConnectContextExW *ctx)
{
    if (!manager_running())
        return ERROR_FILE_NOT_FOUND;
    connection = ctx->connection = next_connection++;
    notification = ctx->notificationCallback;
    notify_context = ctx->notifyContext;
    open_screen[1] = open_screen[2] = 0;
    return 0;
}

DWORD lgLcdDisconnect(int conn)
{
    if (conn < 0 || conn != connection)
        return ERROR_INVALID_PARAMETER;
    connection = -1;
    open_screen[1] = open_screen[2] = 0;
    return 0;
}

DWORD lgLcdOpenByType(lgLcdOpenByTypeContext *ctx)
{
    if (connection_lost())
        return ERROR_DEVICE_NOT_CONNECTED;
    if (ctx->connection < 0 || ctx->connection != connection || ctx->deviceType < 1 || ctx->deviceType > 2)
        return ERROR_INVALID_PARAMETER;
    open_screen[ctx->deviceType] = 1;
    foreground[ctx->deviceType] = 0;
    ctx->device = ctx->deviceType;
    return 0;
}

DWORD lgLcdClose(int device)
{
    if (!screen_open(device))
        return ERROR_INVALID_PARAMETER;
    open_screen[device] = 0;
    return 0;
}

DWORD lgLcdSetAsLCDForegroundApp(int device, int foregroundYesNoFlag)
{
    if (connection_lost())
        return ERROR_DEVICE_NOT_CONNECTED;
    if (!screen_open(device))
        return ERROR_INVALID_PARAMETER;
    foreground[device] = foregroundYesNoFlag != 0;
    return 0;
}

/* bitmap: the DWORD format, then the pixels (a byte a pixel, or BGRA). */
DWORD lgLcdUpdateBitmap(int device, const DWORD *bitmap, DWORD priority)
{
    if (connection_lost())
        return ERROR_DEVICE_NOT_CONNECTED;
    if (!screen_open(device) || *bitmap != (device == 1 ? 1u : 3u))
        return ERROR_INVALID_PARAMETER;

    const unsigned char *pixels = (const unsigned char *)(bitmap + 1);
    char path[4096];
    snprintf(path, sizeof path, "%s/%s", getenv("LGLCD_SCREENS"), device == 1 ? "bw.pgm" : "qvga.ppm");
    FILE *screen = fopen(path, "wb");
    if (!screen)
        return ERROR_DEVICE_NOT_CONNECTED;
    if (device == 1)
    {
        fprintf(screen, "P5\n# priority %u foreground %d\n160 43\n255\n", priority, foreground[1]);
        for (int i = 0; i < 160 * 43; i++)
            fputc(pixels[i] & 0x80 ? 0 : 255, screen);
    }
    else
    {
        fprintf(screen, "P6\n# priority %u foreground %d\n320 240\n255\n", priority, foreground[2]);
        for (int i = 0; i < 320 * 240; i++)
        {
            fputc(pixels[i * 4 + 2], screen);
            fputc(pixels[i * 4 + 1], screen);
            fputc(pixels[i * 4], screen);
        }
    }
    fclose(screen);
    return 0;
}
