/*
 * Stand-in for WiUPnP.dll, the UPnP control point that finds the cameras and talks to them. No camera exists
 * on this machine, so this library also plays the cameras. They come from the setting SYRIREN_CAMERAS (an
 * environment variable holding the list itself or the path of a file holding it): one camera per line or
 * ';'-separated entry, "MAC,Name,Firmware,ProductId,PTZ[,IP[,PowerlineMAC[,Password]]]", e.g.
 * "00-12-AB-00-10-01,Porch,2.8,2,1,127.0.0.11,00-12-AB-10-10-01". IP defaults to 127.0.0.(11+n), the powerline MAC
 * to none ("NOT_POWERSUPPLY"), the password to the factory default. A search announces every camera the control
 * point does not hold (AddSink); authentication is the cameras' side of the project's UPnP/Authentication
 * (ServerAuthentication: MD5 password hash, 4-byte challenges, at most 10 outstanding); settings travel in the
 * packed strCamCtrl block (72 bytes, bin-hex). Firmware upload (CamFwUpdate.c), the bandwidth test and the
 * powerline key switch (CamMaintenance.c) reach the cameras through the sim_* functions. Build: see SyriRen/SyriRen.csproj.
 * Strings go out as BSTRs in Mono's Unix layout (4-byte byte-length prefix, UTF-16).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <ctype.h>
#include <pthread.h>
#include <time.h>
#include <unistd.h>
#include <arpa/inet.h>
#include <sys/socket.h>
#include <openssl/md5.h>

typedef void (*add_sink_cb)(const char *, const char *, const char *, const char *);
typedef void (*udn_cb)(const char *);
typedef void (*debug_cb)(const char *, int);
typedef void (*reset_cb)(int);
typedef void (*notify_cb)(const char *, const char *, const char *);
typedef void (*dupip_cb)(const char *, const char *, const char *);

#pragma pack(push, 1)
typedef struct {
    uint16_t size, product, fw_major, fw_minor, fw_date;
    uint8_t stby, auto_brightness;
    uint16_t quality, contrast, brightness, sharpness;
    uint8_t gamma, bitrate_type;
    uint16_t bitrate, framerate_x10, offset_h, offset_v, res_h, res_v, sensor_h, sensor_v, motdet_thresh;
    uint8_t motdet_enabled, motdet_active;
    uint16_t quantizer, rc_buff_delay, frame_distance, scene_change, num_bframes;
    uint8_t huff, loop_filter, qpel, interlace, set_date_time, unused1;
    uint16_t camera_date;
    uint32_t camera_time;
    uint8_t flip, mirror, motion_led, version, day_night, ip_flags, spare2, spare3;
} camctrl_t;
#pragma pack(pop)

#define MAX_CAMS 64
#define MAX_CHALLENGES 10
#define CLIENT_DECLINE_CHALLENGE 0x78B
#define CLIENT_INVALID_ARG ((int)0x80070057)

typedef struct {
    char mac[13], udn[64], name[64], ip[32], config_ip[32], plmac[32], md_rects[512];
    int ptz, known, ignored, authenticated, fw_armed, leds, header_version, pan, tilt, width, height;
    int bw_port, bw_listener, bw_stop;
    long fw_sum;
    unsigned char pwhash[16], challenges[MAX_CHALLENGES][4], nek[8], nek_pending[8];
    int nchallenges, nek_pending_set;
    camctrl_t cc;
} cam_t;

static cam_t cams[MAX_CAMS];
static int ncams, loaded, running, accept_new = 1;
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static add_sink_cb add_sink;
static udn_cb remove_sink, boot_device;
static debug_cb debug_info;
static reset_cb reset_intellon;
static notify_cb notify;
static dupip_cb duplicate_ip;

static void debug(const char *fmt, const char *arg)
{
    char line[256];
    snprintf(line, sizeof line, fmt, arg);
    if (debug_info) debug_info(line, 0);
}

static uint16_t *bstr(const char *s)
{
    size_t n = s ? strlen(s) : 0;
    uint32_t *p = malloc(4 + (n + 1) * 2);
    uint16_t *w = (uint16_t *)(p + 1);
    *p = (uint32_t)(n * 2);
    for (size_t i = 0; i < n; i++) w[i] = (unsigned char)s[i];
    w[n] = 0;
    return w;
}

static const char b64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

static void b64_encode(const unsigned char *in, int len, char *out)
{
    int o = 0;
    for (int i = 0; i < len; i += 3) {
        unsigned v = in[i] << 16 | (i + 1 < len ? in[i + 1] << 8 : 0) | (i + 2 < len ? in[i + 2] : 0);
        out[o++] = b64[v >> 18 & 63];
        out[o++] = b64[v >> 12 & 63];
        out[o++] = i + 1 < len ? b64[v >> 6 & 63] : '=';
        out[o++] = i + 2 < len ? b64[v & 63] : '=';
    }
    out[o] = 0;
}

/* returns the decoded length, -1 when the text is not base64 */
static int b64_decode(const char *in, unsigned char *out, int max)
{
    int len = (int)strlen(in), o = 0, pad = 0;
    if (len == 0 || len % 4) return -1;
    for (int i = 0; i < len; i += 4) {
        unsigned v = 0;
        for (int j = 0; j < 4; j++) {
            const char *p = strchr(b64, in[i + j]);
            if (in[i + j] == '=' && i + 4 == len && j >= 2) { pad++; v <<= 6; continue; }
            if (!p || !in[i + j] || pad) return -1;
            v = v << 6 | (unsigned)(p - b64);
        }
        for (int j = 0; j < 3 - (i + 4 == len ? pad : 0); j++) {
            if (o >= max) return -1;
            out[o++] = v >> (16 - 8 * j) & 255;
        }
    }
    return o;
}

static int hex_decode(const char *in, unsigned char *out, int max)
{
    int n = 0;
    for (; in[0] && in[1] && n < max; in += 2) {
        unsigned v;
        if (sscanf(in, "%2x", &v) != 1) return -1;
        out[n++] = (unsigned char)v;
    }
    return n;
}

/* the HomePlug 1.0 factory network key: the key of the password "HomePlug" (PBKDF1-MD5, as in Encrypt.c) */
void sim_default_network_key(unsigned char *key)
{
    static const unsigned char salt[8] = { 0x08, 0x85, 0x6D, 0xAF, 0x7C, 0xF5, 0x81, 0x85 };
    unsigned char buf[16], d[16];
    memcpy(buf, "HomePlug", 8);
    memcpy(buf + 8, salt, 8);
    MD5(buf, 16, d);
    for (int i = 1; i < 1000; i++) MD5(d, 16, d);
    memcpy(key, d, 8);
}

static void set_password(cam_t *c, const char *password)
{
    MD5((const unsigned char *)password, strlen(password), c->pwhash);
}

/* ---- the cameras' settings ---- */

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    for (char *e = s + strlen(s); e > s && isspace((unsigned char)e[-1]); ) *--e = 0;
    return s;
}

static void add_camera(char *entry)
{
    char *f[8] = {0}, *save = NULL;
    int n = 0;
    for (char *t = strtok_r(entry, ",", &save); t && n < 8; t = strtok_r(NULL, ",", &save)) f[n++] = trim(t);
    if (n < 5 || ncams >= MAX_CAMS) return;
    cam_t *c = &cams[ncams];
    memset(c, 0, sizeof *c);
    int m = 0;
    for (char *p = f[0]; *p && m < 12; p++)
        if (isxdigit((unsigned char)*p)) c->mac[m++] = (char)toupper((unsigned char)*p);
    if (m != 12) return;
    snprintf(c->udn, sizeof c->udn, "uuid:SyriRenCam-1_0-%s", c->mac);
    snprintf(c->name, sizeof c->name, "%s", f[1]);
    int major = 0, minor = 0;
    sscanf(f[2], "%d.%d", &major, &minor);
    c->ptz = atoi(f[4]) != 0;
    if (n > 5 && *f[5]) snprintf(c->config_ip, sizeof c->config_ip, "%s", f[5]);
    else snprintf(c->config_ip, sizeof c->config_ip, "127.0.0.%d", 11 + ncams);
    strcpy(c->ip, c->config_ip);
    snprintf(c->plmac, sizeof c->plmac, "%s", n > 6 && *f[6] ? f[6] : "NOT_POWERSUPPLY");
    set_password(c, n > 7 && *f[7] ? f[7] : "SelneVik");
    strcpy(c->md_rects, "0000");
    sim_default_network_key(c->nek);
    c->leds = 1;
    c->bw_listener = -1;
    camctrl_t *k = &c->cc;
    k->size = sizeof(camctrl_t);
    k->product = (uint16_t)atoi(f[3]);
    k->fw_major = (uint16_t)major;
    k->fw_minor = (uint16_t)minor;
    k->auto_brightness = 1;
    k->quality = 2;
    k->contrast = k->brightness = k->sharpness = 128;
    k->bitrate_type = 1;
    /* settings the program offers: VGA at 400 kb/s, 5 frames a second (the video engine stand-in's own rate) */
    k->bitrate = 400;
    k->framerate_x10 = 50;
    k->res_h = 640;
    k->res_v = 480;
    k->sensor_h = c->ptz ? 1280 : 640;
    k->sensor_v = c->ptz ? 960 : 480;
    k->motdet_thresh = 0x40;
    k->motdet_enabled = 1;
    k->version = 2;
    k->day_night = (k->product == 5 || k->product == 6) ? 2 : 0;
    c->width = k->sensor_h;
    c->height = k->sensor_v;
    ncams++;
}

static void load_cameras(void)
{
    if (loaded) return;
    loaded = 1;
    const char *v = getenv("SYRIREN_CAMERAS");
    if (!v || !*v) return;
    char *text = NULL;
    FILE *fp = fopen(v, "r");
    if (fp) {
        fseek(fp, 0, SEEK_END);
        long len = ftell(fp);
        rewind(fp);
        text = calloc(1, (size_t)len + 1);
        if (fread(text, 1, (size_t)len, fp) != (size_t)len) text[0] = 0;
        fclose(fp);
    } else {
        text = strdup(v);
    }
    char *save = NULL;
    for (char *e = strtok_r(text, ";\n", &save); e; e = strtok_r(NULL, ";\n", &save)) {
        e = trim(e);
        if (*e && *e != '#') add_camera(e);
    }
    free(text);
}

/* a camera the control point holds (found and not removed) */
static cam_t *held(const char *udn)
{
    for (int i = 0; udn && i < ncams; i++)
        if (cams[i].known && strcmp(cams[i].udn, udn) == 0) return &cams[i];
    return NULL;
}

/* a camera that takes commands: held, and authenticated unless its firmware predates authentication (1.55) */
static cam_t *ready(const char *udn)
{
    cam_t *c = held(udn);
    if (c && (c->authenticated || c->cc.fw_major < 1 || (c->cc.fw_major == 1 && c->cc.fw_minor < 55))) return c;
    return NULL;
}

/* ---- authentication: the device side of ServerAuthentication / OutstandingChallenges ---- */

static int find_challenge(cam_t *c, const unsigned char *ch)
{
    for (int i = 0; i < c->nchallenges; i++)
        if (memcmp(c->challenges[i], ch, 4) == 0) return i;
    return -1;
}

static void revoke_challenge(cam_t *c, int i)
{
    memmove(c->challenges[i], c->challenges[i + 1], (size_t)(c->nchallenges - i - 1) * 4);
    c->nchallenges--;
}

static void generate_challenge(cam_t *c, char *out)
{
    unsigned char ch[4];
    FILE *r = fopen("/dev/urandom", "rb");
    if (!r || fread(ch, 1, 4, r) != 4) { unsigned v = (unsigned)rand(); memcpy(ch, &v, 4); }
    if (r) fclose(r);
    uint32_t v;
    memcpy(&v, ch, 4);
    if (v == 0) v = 1;
    else if (v == 0xFFFFFFFFu) v = 0xFFFFFFFEu;
    memcpy(ch, &v, 4);
    if (find_challenge(c, ch) < 0) {
        if (c->nchallenges == MAX_CHALLENGES) revoke_challenge(c, 0);
        memcpy(c->challenges[c->nchallenges++], ch, 4);
    }
    b64_encode(ch, 4, out);
}

/* AuthenticationAlgorithms.GenerateAuthenticationCode */
static void auth_code(const unsigned char *hash, const unsigned char *ch, int chlen, unsigned char *out)
{
    unsigned char step1[16], step2[16];
    for (int i = 0; i < 16; i++) step1[i] = hash[i] ^ ch[i % chlen];
    MD5(step1, 16, step2);
    int ci = 0, s = 0, s2 = 1;
    for (int i = 0; i < chlen * 3; i++) {
        if (i % 3 == 1) out[i] = ch[ci++] ^ out[i - 1];
        else { out[i] = step2[s] ^ step2[(s + s2) % 16]; s += 2; }
        if (s >= 16) { s = 0; s2++; }
    }
}

/* ServerAuthentication.ValidateAuthenticationCode: 0, CLIENT_DECLINE_CHALLENGE or CLIENT_INVALID_ARG */
static int validate(cam_t *c, const char *code)
{
    unsigned char in[192], ch[64], calc[192];
    if (!code || !*code) return CLIENT_INVALID_ARG;
    int len = b64_decode(code, in, sizeof in);
    if (len <= 0 || len % 3) return CLIENT_DECLINE_CHALLENGE;
    int chlen = len / 3;
    for (int i = 0; i < chlen; i++) ch[i] = in[3 * i + 1] ^ in[3 * i];
    int idx = chlen == 4 ? find_challenge(c, ch) : -1;
    if (idx < 0) return CLIENT_DECLINE_CHALLENGE;
    auth_code(c->pwhash, ch, chlen, calc);
    if (memcmp(in, calc, (size_t)len) != 0) return CLIENT_DECLINE_CHALLENGE;
    revoke_challenge(c, idx);
    return 0;
}

/* ---- control point ---- */

void SetAddSinkCallback(add_sink_cb x) { add_sink = x; }
void SetRemoveSinkCallback(udn_cb x) { remove_sink = x; }
void SetBootDeviceCallback(udn_cb x) { boot_device = x; }
void SetWiUPnPDebugInfoCallback(debug_cb x) { debug_info = x; }
void SetWiResetIntellonCallback(reset_cb x) { reset_intellon = x; }
void SetWiUPnPNotifyCallback(notify_cb x) { notify = x; }
void SetWiUPnPDuplicateIPCallback(dupip_cb x) { duplicate_ip = x; }

void WiUPnPCPInit(void)
{
    pthread_mutex_lock(&mtx);
    load_cameras();
    pthread_mutex_unlock(&mtx);
    debug("WiUPnP: control point initialized, %s camera(s) on the network", ncams ? "simulated" : "no");
}

/* forget every held camera, telling the program through RemoveSink */
static void drop_all(void)
{
    char udns[MAX_CAMS][64];
    int n = 0;
    pthread_mutex_lock(&mtx);
    for (int i = 0; i < ncams; i++)
        if (cams[i].known) {
            cams[i].known = cams[i].authenticated = 0;
            strcpy(udns[n++], cams[i].udn);
        }
    pthread_mutex_unlock(&mtx);
    for (int i = 0; i < n; i++) if (remove_sink) remove_sink(udns[i]);
}

static void *search_thread(void *arg)
{
    (void)arg;
    usleep(100000);
    for (int i = 0; i < ncams; i++) {
        char udn[64], name[64], ip[32], mac[13], location[96];
        int announce = 0, dup = -1;
        pthread_mutex_lock(&mtx);
        cam_t *c = &cams[i];
        if (!running) { pthread_mutex_unlock(&mtx); break; }
        if (!c->known && !c->ignored && accept_new) {
            c->known = 1;
            c->authenticated = 0;
            announce = 1;
            for (int j = 0; j < ncams; j++)
                if (j != i && cams[j].known && strcmp(cams[j].ip, c->ip) == 0) dup = j;
        }
        strcpy(udn, c->udn); strcpy(name, c->name); strcpy(ip, c->ip); strcpy(mac, c->mac);
        snprintf(location, sizeof location, "http://%s:49152/description.xml", c->ip);
        char other[13] = "";
        if (dup >= 0) strcpy(other, cams[dup].mac);
        pthread_mutex_unlock(&mtx);
        if (notify) notify(mac, location, udn);
        if (dup >= 0 && duplicate_ip) duplicate_ip(other, mac, ip);
        if (announce && add_sink) add_sink(udn, name, ip, "urn:schemas-upnp-org:device:SyriRenCam:1");
    }
    return NULL;
}

void WiUPnPCPReSearchDevice(void)
{
    pthread_t t;
    if (!running) return;
    if (pthread_create(&t, NULL, search_thread, NULL) == 0) pthread_detach(t);
}

void WiUPnPCPStart(void) { running = 1; WiUPnPCPReSearchDevice(); }
void WiUPnPCPStop(void) { running = 0; drop_all(); }
void WiUPnPCPUnInit(void) { running = 0; }
void WiUPnPCPAcceptNewDevices(int bAccept) { accept_new = bAccept; }
void WiUPnPCPNetworkChanged(void) { debug("WiUPnP: network changed%s", ""); }
void WiUPnPCPKeepLiveCameras(const char *a, const char *b, const char *c, const char *d, const char *e, const char *f)
{
    (void)a; (void)b; (void)c; (void)d; (void)e; (void)f;
}

void WiUPnPCPRemoveDevice(const char *udn)
{
    int found = 0;
    pthread_mutex_lock(&mtx);
    cam_t *c = held(udn);
    if (c) { c->known = c->authenticated = 0; found = 1; }
    pthread_mutex_unlock(&mtx);
    if (found && remove_sink) remove_sink(udn);
}

void WiUPnPCPIgnoreDevice(const char *udn)
{
    pthread_mutex_lock(&mtx);
    for (int i = 0; udn && i < ncams; i++)
        if (strcmp(cams[i].udn, udn) == 0) cams[i].ignored = 1, cams[i].known = cams[i].authenticated = 0;
    pthread_mutex_unlock(&mtx);
}

void WiUPnPCPRemoveAllBlackListDevice(void)
{
    pthread_mutex_lock(&mtx);
    for (int i = 0; i < ncams; i++) cams[i].ignored = 0;
    pthread_mutex_unlock(&mtx);
}

int WiUPnPCPGetChallenge(const char *udn, uint16_t **challenge, int *status)
{
    char text[16];
    pthread_mutex_lock(&mtx);
    cam_t *c = held(udn);
    if (c) generate_challenge(c, text);
    pthread_mutex_unlock(&mtx);
    *challenge = c ? bstr(text) : NULL;
    if (!c) return 0;
    *status = 0;
    return 1;
}

int WiUPnPCPSetClientEnable(const char *udn, const char *code, int *status)
{
    pthread_mutex_lock(&mtx);
    cam_t *c = held(udn);
    if (c) {
        *status = validate(c, code);
        c->authenticated = *status == 0;
    }
    pthread_mutex_unlock(&mtx);
    return c != NULL;
}

/* ServerAuthentication.SetPassword: the new hash arrives XORed with the current one, reversed */
int WiUPnPCPSetCamPassword(const char *udn, const char *code, const char *transit, int *status)
{
    unsigned char t[32];
    pthread_mutex_lock(&mtx);
    cam_t *c = held(udn);
    if (c) {
        *status = validate(c, code);
        if (*status == 0) {
            if (!transit || b64_decode(transit, t, sizeof t) != 16) *status = CLIENT_INVALID_ARG;
            else {
                unsigned char h[16];
                for (int i = 0; i < 16; i++) h[15 - i] = c->pwhash[i] ^ t[i];
                memcpy(c->pwhash, h, 16);
            }
        }
    }
    pthread_mutex_unlock(&mtx);
    return c != NULL;
}

#define GETTER(fn, type, expr) \
    int fn(const char *udn, type *out) { pthread_mutex_lock(&mtx); cam_t *c = ready(udn); if (c) *out = (type)(expr); \
                                         pthread_mutex_unlock(&mtx); return c != NULL; }
#define SETTER(fn, type, stmt) \
    int fn(const char *udn, type v) { pthread_mutex_lock(&mtx); cam_t *c = ready(udn); if (c) { stmt; } \
                                      pthread_mutex_unlock(&mtx); return c != NULL; }

int WiUPnPCPGetFirmwareRevMajor(const char *udn, int16_t *v)
{
    pthread_mutex_lock(&mtx);
    cam_t *c = held(udn);
    if (c) *v = (int16_t)c->cc.fw_major;
    pthread_mutex_unlock(&mtx);
    return c != NULL;
}

int WiUPnPCPGetFirmwareRevMinor(const char *udn, int16_t *v)
{
    pthread_mutex_lock(&mtx);
    cam_t *c = held(udn);
    if (c) *v = (int16_t)c->cc.fw_minor;
    pthread_mutex_unlock(&mtx);
    return c != NULL;
}

GETTER(WiUPnPCPGetImageFlip, int32_t, c->cc.flip)
GETTER(WiUPnPCPGetImageMirror, int32_t, c->cc.mirror)
GETTER(WiUPnPCPGetMoDetLed, int32_t, c->cc.motion_led)
GETTER(WiUPnPCPGetLedsEnable, int32_t, c->leds)
GETTER(WiUPnPCPGetDayNightMode, int32_t, c->cc.day_night)
GETTER(WiUPnPCPGetQueLength, int32_t, 0)
SETTER(WiUPnPCPSetImageFlip, int32_t, c->cc.flip = (uint8_t)(v != 0))
SETTER(WiUPnPCPSetImageMirror, int32_t, c->cc.mirror = (uint8_t)(v != 0))
SETTER(WiUPnPCPSetMoDetLed, int32_t, c->cc.motion_led = (uint8_t)(v != 0))
SETTER(WiUPnPCPSetLedsEnable, int32_t, c->leds = v != 0)
SETTER(WiUPnPCPSetDayNightMode, int32_t, c->cc.day_night = (uint8_t)v)
SETTER(WiUPnPCPSetCameraStandbyModeEnabled, int32_t, c->cc.stby = (uint8_t)(v != 0))
SETTER(WiUPnPCPSetMotionDetectionEnabled, int32_t, c->cc.motdet_enabled = (uint8_t)(v != 0))
SETTER(WiUPnPCPSetHeaderVersion, int32_t, c->header_version = v)
SETTER(WiUPnPCPClearAllMotionDetectionRects, int32_t, if (v) strcpy(c->md_rects, "0000"))
SETTER(WiUPnPCPSendMotDetRectsHexData, const char *, snprintf(c->md_rects, sizeof c->md_rects, "%s", v ? v : "0000"))
SETTER(WiUPnPCPSetFWUpdate, int32_t, c->fw_armed = v != 0)

int WiUPnPCPGetLoadMgmtValues(const char *udn, int32_t *a, int32_t *b, int32_t *c_, int32_t *d, int32_t *e, int32_t *f,
                              int32_t *g, int32_t *h, int32_t *i, int32_t *j, int32_t *k, int32_t *bitrate, int32_t *active,
                              int32_t *que, int32_t *collisions)
{
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    if (c) {
        *a = *b = *c_ = *d = *e = *f = *g = *h = *i = *j = *k = *active = *que = *collisions = 0;
        *bitrate = c->cc.bitrate;
    }
    pthread_mutex_unlock(&mtx);
    return c != NULL;
}

int WiUPnPCPSetMotionDetectionThreshold(const char *udn, int16_t threshold, int16_t prev_status, int16_t *result)
{
    (void)prev_status;
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    if (c) c->cc.motdet_thresh = (uint16_t)threshold;
    *result = c ? 1 : 2; /* MotDet_CmdStatus_Success / _Error */
    pthread_mutex_unlock(&mtx);
    return c != NULL;
}

int WiUPnPCPGetMDRects(const char *udn, uint16_t **out)
{
    char rects[512];
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    if (c) strcpy(rects, c->md_rects);
    pthread_mutex_unlock(&mtx);
    *out = c ? bstr(rects) : NULL;
    return c != NULL;
}

int WiUPnPCPGetCamCtrl(const char *udn, uint16_t **out)
{
    char hex[sizeof(camctrl_t) * 2 + 1];
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    if (c) {
        const unsigned char *p = (const unsigned char *)&c->cc;
        for (size_t i = 0; i < sizeof(camctrl_t); i++) sprintf(hex + 2 * i, "%02X", p[i]);
        c->cc.motdet_active = 0;
    }
    pthread_mutex_unlock(&mtx);
    *out = c ? bstr(hex) : NULL;
    return c != NULL;
}

/* the block as the program packs it; identity, firmware and sensor fields are the camera's own */
int WiUPnPCPSetCamCtrl(const char *udn, const char *hex)
{
    camctrl_t in;
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    int ok = c && hex && hex_decode(hex, (unsigned char *)&in, sizeof in) == (int)sizeof in;
    if (ok) {
        camctrl_t *k = &c->cc;
        in.size = k->size; in.product = k->product; in.fw_major = k->fw_major; in.fw_minor = k->fw_minor;
        in.fw_date = k->fw_date; in.sensor_h = k->sensor_h; in.sensor_v = k->sensor_v; in.version = k->version;
        in.motdet_active = k->motdet_active;
        *k = in;
    }
    pthread_mutex_unlock(&mtx);
    return ok;
}

int WiUPnPCPGetIpAddress(const char *udn, uint16_t **out)
{
    char ip[48];
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    if (c) snprintf(ip, sizeof ip, "%s:22211", c->ip);
    pthread_mutex_unlock(&mtx);
    *out = c ? bstr(ip) : NULL;
    return c != NULL;
}

/* a new address takes effect when the camera is next found; 0.0.0.0 returns it to its own (DHCP) address */
int WiUPnPCPSetIpAddress(const char *udn, const char *ip)
{
    struct in_addr a;
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    int ok = c && ip && inet_pton(AF_INET, ip, &a) == 1;
    if (ok) snprintf(c->ip, sizeof c->ip, "%s", a.s_addr == 0 ? c->config_ip : ip);
    pthread_mutex_unlock(&mtx);
    return ok;
}

int WiUPnPCPGetPSMacAddress(const char *udn, uint16_t **out)
{
    char mac[32];
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    if (c) strcpy(mac, c->plmac);
    pthread_mutex_unlock(&mtx);
    *out = c ? bstr(mac) : NULL;
    return c != NULL;
}

/* CIntellonUtils.IntellonParam: 0 reset, 2 new network key as bin-hex (taken on SendPasswordChangeCmdToCameras) */
int WiUPnPCPSetIntellonParam(const char *udn, int16_t task, const char *value, const char *name)
{
    (void)name;
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    int ok = c && strncmp(c->plmac, "00-12-AB", 8) == 0;
    if (ok && task == 2) {
        ok = value && strlen(value) == 16 && hex_decode(value, c->nek_pending, 8) == 8;
        c->nek_pending_set = ok;
    } else if (ok && task == 0) {
        sim_default_network_key(c->nek);
        c->nek_pending_set = 0;
    }
    pthread_mutex_unlock(&mtx);
    return ok;
}

int WiUPnPCPGetPtzZoomRange(const char *udn, int32_t *out_w, int32_t *out_h, int32_t *in_w, int32_t *in_h)
{
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    int ok = c && c->ptz;
    if (ok) { *out_w = c->cc.sensor_h; *out_h = c->cc.sensor_v; *in_w = c->cc.sensor_h / 4; *in_h = c->cc.sensor_v / 4; }
    pthread_mutex_unlock(&mtx);
    return ok;
}

int WiUPnPCPGetPtzPosition(const char *udn, int32_t *x, int32_t *y, int32_t *w, int32_t *h)
{
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    int ok = c && c->ptz;
    if (ok) { *x = c->pan; *y = c->tilt; *w = c->width; *h = c->height; }
    pthread_mutex_unlock(&mtx);
    return ok;
}

int WiUPnPCPSetPtzPosition(const char *udn, int32_t x, int32_t y, int32_t w, int32_t h, int32_t transition_ms)
{
    (void)transition_ms;
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    int ok = c && c->ptz && w >= c->cc.sensor_h / 4 && h >= c->cc.sensor_v / 4 && x >= 0 && y >= 0
             && x + w <= c->cc.sensor_h && y + h <= c->cc.sensor_v;
    if (ok) { c->pan = x; c->tilt = y; c->width = w; c->height = h; }
    pthread_mutex_unlock(&mtx);
    return ok;
}

/* the throughput of a camera's own link (a HomePlug powerline link), the rate of its test stream */
#define BW_LINK_KBPS 6000

/* bandwidth test mode: the camera streams to whoever connects to its test port until the mode ends */
static void *bw_sender(void *arg)
{
    cam_t *c = arg;
    static char block[8192];
    for (;;) {
        int s = accept(c->bw_listener, NULL, NULL);
        if (s < 0 || c->bw_stop) { if (s >= 0) close(s); break; }
        struct timespec t0, now;
        long long sent = 0, due_us, spent_us;
        clock_gettime(CLOCK_MONOTONIC, &t0);
        while (!c->bw_stop && send(s, block, sizeof block, MSG_NOSIGNAL) > 0) {
            /* kb/s are bits per ms: the link takes sent * 8 / BW_LINK_KBPS ms for what went out */
            sent += sizeof block;
            due_us = sent * 8 * 1000 / BW_LINK_KBPS;
            clock_gettime(CLOCK_MONOTONIC, &now);
            spent_us = (now.tv_sec - t0.tv_sec) * 1000000LL + (now.tv_nsec - t0.tv_nsec) / 1000;
            if (due_us > spent_us) usleep((useconds_t)(due_us - spent_us));
        }
        close(s);
    }
    return NULL;
}

int WiUPnPCPSetBWTest(const char *udn, int32_t on)
{
    pthread_mutex_lock(&mtx);
    cam_t *c = ready(udn);
    int ok = c != NULL;
    if (c && on && c->bw_listener < 0) {
        struct sockaddr_in a = { .sin_family = AF_INET, .sin_addr.s_addr = htonl(INADDR_LOOPBACK) };
        socklen_t len = sizeof a;
        int s = socket(AF_INET, SOCK_STREAM, 0);
        pthread_t t;
        ok = s >= 0 && bind(s, (struct sockaddr *)&a, sizeof a) == 0 && listen(s, 4) == 0
             && getsockname(s, (struct sockaddr *)&a, &len) == 0;
        if (ok) {
            c->bw_listener = s;
            c->bw_port = ntohs(a.sin_port);
            c->bw_stop = 0;
            ok = pthread_create(&t, NULL, bw_sender, c) == 0;
            if (ok) pthread_detach(t);
        } else if (s >= 0) close(s);
    } else if (c && !on && c->bw_listener >= 0) {
        c->bw_stop = 1;
        shutdown(c->bw_listener, SHUT_RDWR);
        close(c->bw_listener);
        c->bw_listener = -1;
        c->bw_port = 0;
    }
    pthread_mutex_unlock(&mtx);
    return ok;
}

/* ---- the cameras' other network ports, for CamFwUpdate.c and CamMaintenance.c ---- */

static cam_t *by_ip(const char *ip)
{
    for (int i = 0; ip && i < ncams; i++)
        if (strcmp(cams[i].ip, ip) == 0) return &cams[i];
    return NULL;
}

/* the loopback port of the camera's bandwidth test sender, 0 when the camera is not in test mode */
int sim_bwtest_port(const char *ip)
{
    pthread_mutex_lock(&mtx);
    load_cameras();
    cam_t *c = by_ip(ip);
    int port = c ? c->bw_port : 0;
    pthread_mutex_unlock(&mtx);
    return port;
}

/* the firmware loader takes the image in parts (first: a new image starts): -1 no camera at ip, -2 not armed
 * for an update, -3 an image for another product; else the running checksum of what it holds */
long sim_fw_receive(const char *ip, int product, const unsigned char *data, long len, int first)
{
    long sum;
    pthread_mutex_lock(&mtx);
    load_cameras();
    cam_t *c = by_ip(ip);
    if (!c) sum = -1;
    else if (!c->fw_armed) sum = -2;
    else if (product != c->cc.product) sum = -3;
    else {
        if (first) c->fw_sum = 0;
        for (long i = 0; i < len; i++) c->fw_sum = (c->fw_sum + data[i]) & 0x7FFFFFFF;
        sum = c->fw_sum;
    }
    pthread_mutex_unlock(&mtx);
    return sum;
}

/* the new image is flashed: the camera restarts with it, back on the factory password, and leaves the network
 * until found again */
int sim_fw_commit(const char *ip, int major, int minor)
{
    char udn[64] = "";
    pthread_mutex_lock(&mtx);
    cam_t *c = by_ip(ip);
    if (c) {
        c->cc.fw_major = (uint16_t)major;
        c->cc.fw_minor = (uint16_t)minor;
        c->fw_armed = 0;
        set_password(c, "SelneVik");
        if (c->known) strcpy(udn, c->udn);
        c->known = c->authenticated = 0;
    }
    pthread_mutex_unlock(&mtx);
    if (*udn && remove_sink) remove_sink(udn);
    return c != NULL;
}

/* the powerline key switch broadcast: every camera given a new key takes it; returns how many did */
int sim_apply_network_key(void)
{
    int n = 0;
    pthread_mutex_lock(&mtx);
    for (int i = 0; i < ncams; i++)
        if (cams[i].nek_pending_set) {
            memcpy(cams[i].nek, cams[i].nek_pending, 8);
            cams[i].nek_pending_set = 0;
            n++;
        }
    pthread_mutex_unlock(&mtx);
    return n;
}

/* a camera's current powerline network key (bin-hex), for checks */
int sim_network_key(const char *mac, char *hex)
{
    int ok = 0;
    pthread_mutex_lock(&mtx);
    for (int i = 0; i < ncams; i++)
        if (strcasecmp(cams[i].plmac, mac) == 0 || strcasecmp(cams[i].mac, mac) == 0) {
            for (int j = 0; j < 8; j++) sprintf(hex + 2 * j, "%02X", cams[i].nek[j]);
            ok = 1;
        }
    pthread_mutex_unlock(&mtx);
    return ok;
}
