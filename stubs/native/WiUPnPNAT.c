/*
 * Stand-in for WiUPnPNAT.dll (UPnP NAT control point) and for the two router calls of CamMaintenance.dll
 * (OpenPortByMSUPnPNAT, DeletePortByMSUPnPNAT). No router exists on this machine, so this library is the
 * router too: the environment setting WIUPNPNAT_ROUTER="Manufacturer|ModelName|ModelNumber|FriendlyName|Major.Minor|RouterIP|ExternalIP"
 * describes the internet gateway device that a search finds (unset: none is found). Its port mapping table is
 * kept here with the rules of a UPnP WANIPConnection (conflict 718, no such entry 714, invalid index 713).
 * Strings go out as BSTRs in Mono's Unix layout (4-byte byte-length prefix, UTF-16).
 * Build: gcc -shared -fPIC -pthread -o libWiUPnPNAT.so WiUPnPNAT.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <pthread.h>
#include <unistd.h>
#include <arpa/inet.h>
#include <sys/socket.h>

typedef void (*str_cb)(const char *);
typedef void (*debug_cb)(const char *, int);
typedef void (*count_cb)(unsigned short);

static str_cb add_sink, remove_sink, conn_types, conn_status, external_ip_cb;
static debug_cb debug_info;
static count_cb mapping_count_cb;
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static int running, found;
static char test_server[256];

static struct { char udn[96], host[64], internal_ip[64], external_ip[64], manufacturer[128], model[128], number[64], name[128]; int major, minor; } router;

#define MAX_MAPPINGS 64
static struct mapping { char remote_host[64], protocol[8], client[64], description[128]; unsigned short ext_port, int_port; int enabled; unsigned int lease; } table[MAX_MAPPINGS];
static int count;

void SetUPnPNATAddSinkCallback(str_cb f) { add_sink = f; }
void SetUPnPNATRemoveSinkCallback(str_cb f) { remove_sink = f; }
void SetUPnPNATDebugInfoCallback(debug_cb f) { debug_info = f; }
void SetUPnPNATConnectionTypesEvent(str_cb f) { conn_types = f; }
void SetUPnPNATConnectionStatusEvent(str_cb f) { conn_status = f; }
void SetUPnPNATPortMappingNumberEvent(count_cb f) { mapping_count_cb = f; }
void SetUPnPNATExternalIPAddressEvent(str_cb f) { external_ip_cb = f; }
void SetTestInternetServer(const char *s) { snprintf(test_server, sizeof test_server, "%s", s ? s : ""); }

static uint16_t *bstr(const char *s)
{
    size_t n = strlen(s), i;
    uint32_t *p = malloc(4 + (n + 1) * 2);
    uint16_t *w = (uint16_t *)(p + 1);
    *p = (uint32_t)(n * 2);
    for (i = 0; i <= n; i++) w[i] = (unsigned char)s[i];
    return w;
}

static void field(char **cur, char *dst, size_t len)
{
    char *bar = strchr(*cur, '|');
    size_t n = bar ? (size_t)(bar - *cur) : strlen(*cur);
    snprintf(dst, len, "%.*s", (int)n, *cur);
    *cur += n + (bar ? 1 : 0);
}

/* The local address that reaches the router, as the operating system routes it. */
static void host_interface(const char *router_ip, char *dst, size_t len)
{
    struct sockaddr_in to = { .sin_family = AF_INET, .sin_port = htons(1900) }, me;
    socklen_t sl = sizeof me;
    int s = socket(AF_INET, SOCK_DGRAM, 0);
    snprintf(dst, len, "0.0.0.0");
    if (s < 0) return;
    if (inet_pton(AF_INET, router_ip, &to.sin_addr) == 1 && connect(s, (struct sockaddr *)&to, sizeof to) == 0
        && getsockname(s, (struct sockaddr *)&me, &sl) == 0)
        inet_ntop(AF_INET, &me.sin_addr, dst, (socklen_t)len);
    close(s);
}

void WiUPnPNATInit(void)
{
    char version[32], *cur = getenv("WIUPNPNAT_ROUTER");
    pthread_mutex_lock(&mtx);
    memset(&router, 0, sizeof router);
    found = 0;
    if (cur && *cur) {
        field(&cur, router.manufacturer, sizeof router.manufacturer);
        field(&cur, router.model, sizeof router.model);
        field(&cur, router.number, sizeof router.number);
        field(&cur, router.name, sizeof router.name);
        field(&cur, version, sizeof version);
        field(&cur, router.internal_ip, sizeof router.internal_ip);
        field(&cur, router.external_ip, sizeof router.external_ip);
        sscanf(version, "%d.%d", &router.major, &router.minor);
        snprintf(router.udn, sizeof router.udn, "uuid:InternetGatewayDevice-%s", router.internal_ip);
        host_interface(router.internal_ip, router.host, sizeof router.host);
    }
    pthread_mutex_unlock(&mtx);
}

void WiUPnPNATUnInit(void) { running = 0; found = 0; }

/* Searching finds the configured router at once and announces it. */
void WiUPnPNATStart(void)
{
    running = 1;
    if (router.udn[0] && !found) {
        found = 1;
        if (debug_info) debug_info("WiUPnPNAT: internet gateway device found", 0);
        if (add_sink) add_sink(router.udn);
    }
}

void WiUPnPNATStop(void)
{
    running = 0;
    if (found) {
        found = 0;
        if (remove_sink) remove_sink(router.udn);
    }
}

int WiUPnPNATIsRunning(void) { return running; }

int WiUPnPNATGetSelectedRouter(uint16_t **udn, uint16_t **host, uint16_t **internal_ip, uint16_t **manufacturer,
                               uint16_t **model, uint16_t **number, uint16_t **name, int *major, int *minor)
{
    if (!found) {
        *udn = *host = *internal_ip = *manufacturer = *model = *number = *name = NULL;
        *major = *minor = 0;
        return 0;
    }
    *udn = bstr(router.udn); *host = bstr(router.host); *internal_ip = bstr(router.internal_ip);
    *manufacturer = bstr(router.manufacturer); *model = bstr(router.model); *number = bstr(router.number); *name = bstr(router.name);
    *major = router.major; *minor = router.minor;
    return 1;
}

static int known(const char *udn) { return found && udn && strcmp(udn, router.udn) == 0; }

int WiUPnPNATGetExternalIPAddress(const char *udn, uint16_t **ip)
{
    *ip = NULL;
    if (!known(udn)) return 501;
    *ip = bstr(router.external_ip);
    return 0;
}

static int find(const char *remote_host, unsigned short ext_port, const char *protocol)
{
    int i;
    for (i = 0; i < count; i++)
        if (table[i].ext_port == ext_port && strcasecmp(table[i].protocol, protocol) == 0
            && strcmp(table[i].remote_host, remote_host ? remote_host : "") == 0)
            return i;
    return -1;
}

static void count_changed(void) { if (mapping_count_cb) mapping_count_cb((unsigned short)count); }

int WiUPnPNATAddPortMapping(const char *udn, const char *remote_host, unsigned short ext_port, const char *protocol,
                            unsigned short int_port, const char *client, int enabled, const char *description, unsigned int lease)
{
    int i, added = 0;
    if (!known(udn)) return 501;
    if (ext_port == 0 || int_port == 0 || !client || !*client || !protocol || (strcasecmp(protocol, "TCP") && strcasecmp(protocol, "UDP")))
        return 402;
    pthread_mutex_lock(&mtx);
    i = find(remote_host, ext_port, protocol);
    if (i >= 0 && strcmp(table[i].client, client) != 0) { pthread_mutex_unlock(&mtx); return 718; }
    if (i < 0) {
        if (count == MAX_MAPPINGS) { pthread_mutex_unlock(&mtx); return 728; }
        i = count++;
        added = 1;
    }
    snprintf(table[i].remote_host, sizeof table[i].remote_host, "%s", remote_host ? remote_host : "");
    snprintf(table[i].protocol, sizeof table[i].protocol, "%s", protocol);
    snprintf(table[i].client, sizeof table[i].client, "%s", client);
    snprintf(table[i].description, sizeof table[i].description, "%s", description ? description : "");
    table[i].ext_port = ext_port; table[i].int_port = int_port; table[i].enabled = enabled; table[i].lease = lease;
    pthread_mutex_unlock(&mtx);
    if (added) count_changed();
    return 0;
}

int WiUPnPNATDeletePortMapping(const char *udn, const char *remote_host, unsigned short ext_port, const char *protocol)
{
    int i;
    if (!known(udn)) return 501;
    pthread_mutex_lock(&mtx);
    i = find(remote_host, ext_port, protocol ? protocol : "");
    if (i < 0) { pthread_mutex_unlock(&mtx); return 714; }
    table[i] = table[--count];
    pthread_mutex_unlock(&mtx);
    count_changed();
    return 0;
}

int WiUPnPNATGetGenericPortMappingEntry(const char *udn, unsigned short index, uint16_t **remote_host, unsigned short *ext_port,
                                        uint16_t **protocol, unsigned short *int_port, uint16_t **client, int *enabled,
                                        uint16_t **description, unsigned int *lease)
{
    int rc = 713;
    *remote_host = *protocol = *client = *description = NULL;
    *ext_port = *int_port = 0; *enabled = 0; *lease = 0;
    if (!known(udn)) return 501;
    pthread_mutex_lock(&mtx);
    if (index < count) {
        struct mapping *m = &table[index];
        *remote_host = bstr(m->remote_host); *protocol = bstr(m->protocol); *client = bstr(m->client); *description = bstr(m->description);
        *ext_port = m->ext_port; *int_port = m->int_port; *enabled = m->enabled; *lease = m->lease;
        rc = 0;
    }
    pthread_mutex_unlock(&mtx);
    return rc;
}

int WiUPnPNATGetSpecificPortMappingEntry(const char *udn, const char *remote_host, unsigned short ext_port, const char *protocol,
                                         unsigned short *int_port, uint16_t **client, int *enabled, uint16_t **description, unsigned int *lease)
{
    int i, rc = 714;
    *client = *description = NULL; *int_port = 0; *enabled = 0; *lease = 0;
    if (!known(udn)) return 501;
    pthread_mutex_lock(&mtx);
    i = find(remote_host, ext_port, protocol ? protocol : "");
    if (i >= 0) {
        *client = bstr(table[i].client); *description = bstr(table[i].description);
        *int_port = table[i].int_port; *enabled = table[i].enabled; *lease = table[i].lease;
        rc = 0;
    }
    pthread_mutex_unlock(&mtx);
    return rc;
}

/* CamMaintenance.dll's Windows-NAT route: the same router table; the description is the one CUPnP_NAT gives its mappings. */
int OpenPortByMSUPnPNAT(int port, const char *client)
{
    return WiUPnPNATAddPortMapping(router.udn, "", (unsigned short)port, "TCP", (unsigned short)port, client, 1, "SyriRen Remote Viewing", 0);
}

int DeletePortByMSUPnPNAT(int port)
{
    return WiUPnPNATDeletePortMapping(router.udn, "", (unsigned short)port, "TCP");
}
