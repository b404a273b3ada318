/*
 * Stand-in for CamFwUpdate.dll, the camera firmware loader. DoFirmwareUpload sends the image named
 * "<device type>_v<major>.<minor>.bin" to the camera at the given address (the simulated cameras of WiUPnP.c,
 * reached through its sim_* functions) and reports each stage through the callback, as
 * CFirmwareUpdateDLL.CB_FirmwareUpdateResult expects: bytes sent, transfer OK, the camera's checksum against
 * the file's, bytes flashed, flash successful; RESULT_FILE_ERROR, RESULT_IP_ERROR or RESULT_ARM_FOR_UPDATE_ERROR
 * on failure. The call returns when the update is over. Strings arrive as UTF-16 (LPWStr).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <unistd.h>

enum { FLASH_SUCCESSFUL = 0, DATA_TRANSFER_OK = 1, ONCHIP_CHECKSUM_OK = 3, ONCHIP_CHECKSUM_ERROR = 4, FILE_ERROR = 6,
       IP_ERROR = 7, DATA_TRANSFER_IN_PROGRESS = 8, FLASH_IN_PROGRESS = 9, ARM_FOR_UPDATE_ERROR = 11 };

typedef void (*result_cb)(const uint16_t *ip, int result, int param);
static result_cb callback;

long sim_fw_receive(const char *ip, int product, const unsigned char *data, long len, int first);
int sim_fw_commit(const char *ip, int major, int minor);

void SetCallbackFunction(result_cb x) { callback = x; }

static void narrow(const uint16_t *w, char *out, size_t max)
{
    size_t o = 0;
    for (; w && *w && o + 4 < max; w++) {
        unsigned c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = (char)(0xC0 | c >> 6); out[o++] = (char)(0x80 | (c & 63)); }
        else if (c < 0x10000) { out[o++] = (char)(0xE0 | c >> 12); out[o++] = (char)(0x80 | (c >> 6 & 63)); out[o++] = (char)(0x80 | (c & 63)); }
        else { out[o++] = (char)(0xF0 | c >> 18); out[o++] = (char)(0x80 | (c >> 12 & 63)); out[o++] = (char)(0x80 | (c >> 6 & 63)); out[o++] = (char)(0x80 | (c & 63)); }
    }
    out[o] = 0;
}

/* FirmwareDeviceTypeUtil: device type token -> product id */
static int product_of(const char *path, int *major, int *minor)
{
    static const char *types[] = { "FRM-CLC-110i", "FRM-CLC-110e", "FRM-CLC-110c", "FRM-CLC-110p", "FRM-CLC-510e", "FRM-CLC-910e" };
    const char *name = strrchr(path, '/');
    name = name ? name + 1 : path;
    const char *v = strstr(name, "_v");
    if (!v && !(v = strstr(name, "_V"))) return 0;
    if (sscanf(v + 2, "%d.%d", major, minor) != 2) return 0;
    for (int i = 0; i < 6; i++)
        if ((size_t)(v - name) == strlen(types[i]) && strncasecmp(name, types[i], strlen(types[i])) == 0) return i + 1;
    return 0;
}

void DoFirmwareUpload(const uint16_t *ip16, const uint16_t *file16)
{
    char ip[64], path[4096];
    int major = 0, minor = 0, product, result = FLASH_SUCCESSFUL;
    narrow(ip16, ip, sizeof ip);
    narrow(file16, path, sizeof path);
    for (char *p = path; *p; p++) if (*p == '\\') *p = '/';
    FILE *f = fopen(path, "rb");
    unsigned char *data = NULL;
    long len = 0, sum = 0, cam_sum = 0;
    if (f && fseek(f, 0, SEEK_END) == 0 && (len = ftell(f)) > 0) {
        rewind(f);
        data = malloc((size_t)len);
        if (fread(data, 1, (size_t)len, f) != (size_t)len) len = 0;
    }
    if (f) fclose(f);
    product = product_of(path, &major, &minor);
    if (!data || len <= 0 || !product) result = FILE_ERROR;
    for (long sent = 0; result == FLASH_SUCCESSFUL && sent < len; ) {
        long n = len - sent < 16384 ? len - sent : 16384;
        cam_sum = sim_fw_receive(ip, product, data + sent, n, sent == 0);
        if (cam_sum < 0) result = cam_sum == -1 ? IP_ERROR : cam_sum == -2 ? ARM_FOR_UPDATE_ERROR : FILE_ERROR;
        else {
            for (long i = sent; i < sent + n; i++) sum = (sum + data[i]) & 0x7FFFFFFF;
            sent += n;
            if (callback) callback(ip16, DATA_TRANSFER_IN_PROGRESS, (int)sent);
            usleep(2000);
        }
    }
    if (result == FLASH_SUCCESSFUL) {
        if (callback) callback(ip16, DATA_TRANSFER_OK, (int)len);
        if (cam_sum != sum) result = ONCHIP_CHECKSUM_ERROR;
    }
    if (result == FLASH_SUCCESSFUL) {
        if (callback) callback(ip16, ONCHIP_CHECKSUM_OK, 0);
        for (long flashed = 0; flashed < len; ) {
            flashed += len - flashed < 65536 ? len - flashed : 65536;
            if (callback) callback(ip16, FLASH_IN_PROGRESS, (int)flashed);
            usleep(5000);
        }
        sim_fw_commit(ip, major, minor);
    }
    free(data);
    if (callback) callback(ip16, result, 0);
}
