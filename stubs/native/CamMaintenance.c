/*
 * Stand-in for CamMaintenance.dll: the local HomePlug (Intellon) adapter, the USB adapter's DHCP server, the
 * firewall probes, the bandwidth test and network facts. A local HomePlug adapter exists only when the setting
 * SYRIREN_PLC_ADAPTER names it ("NicMAC,PowerlineMAC", an Ethernet bridge; "NicMAC,PowerlineMAC,usb", a USB
 * adapter, plugged in and enabled, on the cameras' network: see DhcpGetNetInfo); it is looked for again at each IntellonApi_Init
 * (plugged in or out) and holds a network key, the HomePlug factory key until one is set (kept for the process's
 * life); a USB adapter is enabled until ManageNetApapter disables it. The firewall
 * probes really send TCP / UDP / broadcast / multicast / DHCP-port traffic over this machine's loopback (XMPP:
 * a TCP connection to the test server's port 5222) and return true when it is blocked. The bandwidth test reads
 * from the camera's test stream (WiUPnP.c) and measures it. Network facts come from getifaddrs and /proc/net/arp.
 * Strings go out as BSTRs in Mono's Unix layout (4-byte byte-length prefix, UTF-16).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>
#include <ctype.h>
#include <errno.h>
#include <unistd.h>
#include <netdb.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <arpa/inet.h>
#include <sys/socket.h>
#include <sys/time.h>

typedef void (*info_cb)(const char *, int);
typedef void (*fwlog_cb)(const char *, int);

int sim_bwtest_port(const char *ip);
int sim_apply_network_key(void);
void sim_default_network_key(unsigned char *key);

static info_cb info;
static fwlog_cb fw_log;
static char test_server[256];
static int dhcp_running, adapter_read, has_adapter, adapter_usb, key_set, usb_disabled;
static unsigned char nic_mac[6], pl_mac[6], local_key[8];

static uint16_t *bstr(const char *s)
{
    if (!s) return NULL;
    size_t n = strlen(s);
    uint32_t *p = malloc(4 + (n + 1) * 2);
    uint16_t *w = (uint16_t *)(p + 1);
    *p = (uint32_t)(n * 2);
    for (size_t i = 0; i < n; i++) w[i] = (unsigned char)s[i];
    w[n] = 0;
    return w;
}

static void log_info(const char *text, int abnormal) { if (info) info(text, abnormal); }

static int parse_mac(const char *s, unsigned char *mac)
{
    int n = 0;
    for (; *s && n < 12; s++) {
        if (!isxdigit((unsigned char)*s)) continue;
        int v = isdigit((unsigned char)*s) ? *s - '0' : toupper((unsigned char)*s) - 'A' + 10;
        mac[n / 2] = (unsigned char)(n % 2 ? mac[n / 2] << 4 | v : v);
        n++;
    }
    return n == 12;
}

static int adapter(void)
{
    if (!adapter_read) {
        const char *v = getenv("SYRIREN_PLC_ADAPTER");
        const char *comma = v ? strchr(v, ',') : NULL;
        adapter_read = 1;
        has_adapter = comma && parse_mac(v, nic_mac) && parse_mac(comma + 1, pl_mac);
        adapter_usb = has_adapter && strchr(comma + 1, ',') && strcasecmp(strchr(comma + 1, ',') + 1, "usb") == 0;
        if (!key_set) sim_default_network_key(local_key);
        key_set = 1;
    }
    return has_adapter;
}

void SetCamMaintenanceInfoCallback(info_cb x) { info = x; }
void SetFirmwareLogInfoCallback(fwlog_cb x) { fw_log = x; }
void CamMaintenanceLocksInit(void) {}
void CamMaintenanceLocksClear(void) {}
int WinSockInit(void) { return 1; }
void WinSockClose(void) {}

int StartFirmwareLog(const char *mac, const char *ip)
{
    char line[128];
    snprintf(line, sizeof line, "Firmware log started for %s at %s", mac ? mac : "", ip ? ip : "");
    log_info(line, 0);
    return 1;
}

int StopFirmwareLog(const char *mac, const char *ip) { (void)mac; (void)ip; return 1; }

/* ---- the local HomePlug adapter ---- */

int IntellonApi_Init(int32_t *usb, int32_t *eth)
{
    adapter_read = 0;
    *usb = adapter() && adapter_usb;
    *eth = adapter() && !adapter_usb;
    return *usb + *eth;
}

void IntellonApi_Close(void) {}
int GetNumPlcDevices(void) { return adapter(); }
void GetPlcDeviceNum(int32_t *usb, int32_t *bridge) { *usb = adapter() && adapter_usb; *bridge = adapter() && !adapter_usb; }
void SetActivateLocalByNo(int n) { (void)n; }
void SetActivateLocalByType(int t) { (void)t; }
int IsActiveLocalDeviceTurbo(void) { return 0; }
int GetActivateTurboVersion(uint16_t **version) { *version = NULL; return 0; }
int GetWiUsbMacAddress(unsigned char *mac) { (void)mac; return 0; }
int IsIntellonUSB(const char *name) { (void)name; return 0; }
int GetUSBAdapterName(uint16_t **name) { *name = NULL; return 0; }
int GetMultiAdaptersWarningMsg(uint16_t **msg) { *msg = NULL; return 0; }
void ReleaseDeviceInfo(void) {}
int ManageNetApapter(int32_t index, int enable)
{
    if (!(adapter() && adapter_usb) || index != 0) return 0;
    usb_disabled = !enable;
    return 1;
}

static const char *mac_text(const unsigned char *mac)
{
    static char text[18];
    snprintf(text, sizeof text, "%02X-%02X-%02X-%02X-%02X-%02X", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]);
    return text;
}

/* the USB adapter, when there is one, is plugged in (adapter index 0), enabled unless ManageNetApapter disabled it */
int GetWiUsbInfo(uint16_t **mac, int32_t *enabled, int32_t *connected, int32_t *num_enabled, int32_t *index)
{
    int usb = adapter() && adapter_usb;
    *mac = bstr(usb ? mac_text(nic_mac) : NULL);
    *connected = usb;
    *enabled = *num_enabled = usb && !usb_disabled;
    *index = usb ? 0 : -1;
    return usb;
}

int GetMacAddresses(int n, unsigned char *nic, unsigned char *pl)
{
    if (!adapter() || n != 0) return 0;
    memcpy(nic, nic_mac, 6);
    memcpy(pl, pl_mac, 6);
    return 1;
}

int GetActivateDeviceInfo(unsigned char *nic, unsigned char *local, uint16_t **type, uint16_t **version)
{
    int ok = adapter();
    memcpy(nic, ok ? nic_mac : (unsigned char *)"\0\0\0\0\0", 6);
    memcpy(local, ok ? pl_mac : (unsigned char *)"\0\0\0\0\0", 6);
    *type = bstr(ok ? "HomePlug 1.0" : NULL);
    *version = bstr(ok ? "1.0" : NULL);
    return ok;
}

int SetIntellonPassword_LocalDevice(const unsigned char *key)
{
    if (!adapter()) return 0;
    memcpy(local_key, key, 8);
    return 1;
}

void ResetIntellon_LocalDevice(void)
{
    if (adapter()) sim_default_network_key(local_key);
}

int GetCurrentNEK(int ram, unsigned char *key)
{
    (void)ram;
    if (!adapter()) return 0;
    memcpy(key, local_key, 8);
    return 1;
}

/* the "switch to the new key" broadcast to the cameras that were given one */
int SendPasswordChangeCmdToCameras(void)
{
    char line[64];
    snprintf(line, sizeof line, "Password change command taken by %d camera(s)", sim_apply_network_key());
    log_info(line, 0);
    return 1;
}

/* powerline statistics of the local adapter's network: not available here; the device lists are empty ("X" ends them) */
int GetNetworkStats(void) { return 0; }

void GetNextDeviceStats(uint16_t **mac, double *rate, int want_quality, int32_t *quality)
{
    (void)want_quality;
    *mac = bstr("X");
    *rate = 0;
    *quality = 0;
}

void GetNextDeviceDetailStats(uint16_t **mac, double *rate, int32_t *type, uint16_t **version, int32_t *quality)
{
    *mac = bstr("X");
    *version = NULL;
    *rate = 0;
    *type = -1;
    *quality = 0;
}

int GetRemoteDeviceInfo(const char *mac, int32_t *type, uint16_t **version)
{
    (void)mac;
    *type = -1;
    *version = NULL;
    return 0;
}

/* ---- network facts ---- */

static int first_ipv4(char *ip, char *mask, char *mac)
{
    struct ifaddrs *list, *a;
    int found = 0;
    if (getifaddrs(&list) != 0) return 0;
    for (a = list; a && !found; a = a->ifa_next) {
        if (!a->ifa_addr || a->ifa_addr->sa_family != AF_INET || (a->ifa_flags & IFF_LOOPBACK)) continue;
        inet_ntop(AF_INET, &((struct sockaddr_in *)a->ifa_addr)->sin_addr, ip, 16);
        if (mask) inet_ntop(AF_INET, &((struct sockaddr_in *)a->ifa_netmask)->sin_addr, mask, 16);
        if (mac) {
            char path[128];
            snprintf(path, sizeof path, "/sys/class/net/%s/address", a->ifa_name);
            FILE *f = fopen(path, "r");
            mac[0] = 0;
            if (f) {
                if (fscanf(f, "%17s", mac) != 1) mac[0] = 0;
                fclose(f);
            }
            for (char *p = mac; *p; p++) *p = *p == ':' ? '-' : (char)toupper((unsigned char)*p);
        }
        found = 1;
    }
    freeifaddrs(list);
    return found;
}

int GetNetAdapter169Num(void)
{
    struct ifaddrs *list, *a;
    int n = 0;
    if (getifaddrs(&list) != 0) return 0;
    for (a = list; a; a = a->ifa_next)
        if (a->ifa_addr && a->ifa_addr->sa_family == AF_INET
            && (ntohl(((struct sockaddr_in *)a->ifa_addr)->sin_addr.s_addr) >> 16) == ((169u << 8) | 254u))
            n++;
    freeifaddrs(list);
    return n;
}

int GetThirdNetInfo(uint16_t **mac, uint16_t **ip, uint16_t **mask)
{
    char i[16], m[16], a[24];
    int ok = first_ipv4(i, m, a);
    *mac = bstr(ok ? a : NULL);
    *ip = bstr(ok ? i : NULL);
    *mask = bstr(ok ? m : NULL);
    return ok;
}

void SetTestInternetServer(const char *name) { snprintf(test_server, sizeof test_server, "%s", name ? name : ""); }

int GetLocalIPForInternet(uint16_t **ip)
{
    char text[16] = "";
    struct addrinfo hints = { .ai_family = AF_INET, .ai_socktype = SOCK_DGRAM }, *res = NULL;
    int ok = 0;
    if (*test_server && getaddrinfo(test_server, "5222", &hints, &res) == 0) {
        int s = socket(AF_INET, SOCK_DGRAM, 0);
        struct sockaddr_in local;
        socklen_t len = sizeof local;
        if (s >= 0 && connect(s, res->ai_addr, res->ai_addrlen) == 0 && getsockname(s, (struct sockaddr *)&local, &len) == 0)
            ok = inet_ntop(AF_INET, &local.sin_addr, text, sizeof text) != NULL;
        if (s >= 0) close(s);
        freeaddrinfo(res);
    }
    *ip = bstr(ok ? text : NULL);
    return ok;
}

int GetAdapterDiagInfo(const uint16_t *filename)
{
    char path[4096];
    size_t o = 0;
    for (; filename && *filename && o + 1 < sizeof path; filename++) path[o++] = *filename == '\\' ? '/' : (char)(*filename < 0x80 ? *filename : '_');
    path[o] = 0;
    FILE *f = fopen(path, "w");
    struct ifaddrs *list, *a;
    if (!f) return 0;
    fprintf(f, "HomePlug adapters: USB 0, Ethernet %d\n", adapter());
    if (getifaddrs(&list) == 0) {
        for (a = list; a; a = a->ifa_next)
            if (a->ifa_addr && a->ifa_addr->sa_family == AF_INET) {
                char ip[16];
                inet_ntop(AF_INET, &((struct sockaddr_in *)a->ifa_addr)->sin_addr, ip, sizeof ip);
                fprintf(f, "%s %s\n", a->ifa_name, ip);
            }
        freeifaddrs(list);
    }
    fclose(f);
    return 1;
}

/* ---- the DHCP server of the USB adapter ---- */

/* The USB adapter's network is the simulated cameras' one, this machine's loopback (127.0.x.x, the DHCP pool's
   prefix "127.0"): its address there is 127.0.0.1, its link-local one 169.254 and its MAC's last two bytes. */
int DhcpGetNetInfo(uint16_t **pre_ip, uint16_t **usb_mac, uint16_t **ip172, uint16_t **ip169, uint16_t **mask172,
                   uint16_t **mask169, int32_t *ip_num, int32_t *usb_num)
{
    int usb = adapter() && adapter_usb;
    char link_local[16];
    snprintf(link_local, sizeof link_local, "169.254.%d.%d", nic_mac[4], nic_mac[5]);
    *pre_ip = bstr(usb ? "127.0" : NULL);
    *usb_mac = bstr(usb ? mac_text(nic_mac) : NULL);
    *ip172 = bstr(usb ? "127.0.0.1" : NULL);
    *ip169 = bstr(usb ? link_local : NULL);
    *mask172 = bstr(usb ? "255.255.0.0" : NULL);
    *mask169 = bstr(usb ? "255.255.0.0" : NULL);
    *ip_num = usb ? 2 : 0;
    *usb_num = usb;
    return usb;
}

int DhcpGetManualIp(const char *mac, uint16_t **ip) { (void)mac; *ip = NULL; return 0; }
int DhcpGetIpFromLeaseTable(const char *mac, uint16_t **ip) { (void)mac; *ip = NULL; return 0; }
int IsDhcpServerStart(void) { return dhcp_running; }
void DhcpServerStart(const char *bind_ip) { (void)bind_ip; dhcp_running = 1; }
void DhcpServerStop(void) { dhcp_running = 0; }
void DhcpClearLeaseDb(void) {}
void DhcpRenewUsb(void) {}

/* who answers at ip: this machine's ARP cache */
int DhcpSendArp(const char *ip, uint16_t **mac)
{
    char line[256], addr[64], hw[64];
    int found = 0;
    FILE *f = fopen("/proc/net/arp", "r");
    *mac = NULL;
    if (!f || !ip) { if (f) fclose(f); return 0; }
    while (!found && fgets(line, sizeof line, f))
        if (sscanf(line, "%63s %*s %*s %63s", addr, hw) == 2 && strcmp(addr, ip) == 0 && strcmp(hw, "00:00:00:00:00:00")) {
            for (char *p = hw; *p; p++) *p = *p == ':' ? '-' : (char)toupper((unsigned char)*p);
            *mac = bstr(hw);
            found = 1;
        }
    fclose(f);
    return found;
}

/* ---- firewall probes: true when the traffic does not get through ---- */

void GetFwTestLocalIP(void) {}

static void timeout(int s)
{
    struct timeval tv = { 2, 0 };
    setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    setsockopt(s, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof tv);
}

static int tcp_blocked(void)
{
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_addr.s_addr = htonl(INADDR_LOOPBACK) };
    socklen_t len = sizeof a;
    int l = socket(AF_INET, SOCK_STREAM, 0), c = socket(AF_INET, SOCK_STREAM, 0), s = -1, ok = 0;
    char buf[4];
    if (l >= 0 && c >= 0 && bind(l, (struct sockaddr *)&a, sizeof a) == 0 && listen(l, 1) == 0
        && getsockname(l, (struct sockaddr *)&a, &len) == 0) {
        timeout(c);
        if (connect(c, (struct sockaddr *)&a, sizeof a) == 0 && send(c, "ping", 4, MSG_NOSIGNAL) == 4
            && (s = accept(l, NULL, NULL)) >= 0) {
            timeout(s);
            ok = recv(s, buf, 4, MSG_WAITALL) == 4;
        }
    }
    if (s >= 0) close(s);
    if (c >= 0) close(c);
    if (l >= 0) close(l);
    return !ok;
}

/* a datagram from a sender to a receiver bound to recv_addr:port (port 0: any free one), sent to dest */
static int udp_blocked(uint32_t recv_addr, int port, uint32_t dest, int broadcast, int multicast)
{
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_addr.s_addr = htonl(recv_addr), .sin_port = htons((uint16_t)port) };
    socklen_t len = sizeof a;
    int r = socket(AF_INET, SOCK_DGRAM, 0), s = socket(AF_INET, SOCK_DGRAM, 0), ok = 0, one = 1;
    char buf[8];
    setsockopt(r, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
    if (r >= 0 && s >= 0 && bind(r, (struct sockaddr *)&a, sizeof a) == 0 && getsockname(r, (struct sockaddr *)&a, &len) == 0) {
        timeout(r);
        if (broadcast) setsockopt(s, SOL_SOCKET, SO_BROADCAST, &one, sizeof one);
        if (multicast) {
            struct ip_mreq m = { .imr_multiaddr.s_addr = htonl(dest), .imr_interface.s_addr = htonl(INADDR_LOOPBACK) };
            struct in_addr lo = { htonl(INADDR_LOOPBACK) };
            setsockopt(r, IPPROTO_IP, IP_ADD_MEMBERSHIP, &m, sizeof m);
            setsockopt(s, IPPROTO_IP, IP_MULTICAST_IF, &lo, sizeof lo);
            setsockopt(s, IPPROTO_IP, IP_MULTICAST_LOOP, &one, sizeof one);
        }
        a.sin_addr.s_addr = htonl(dest);
        ok = sendto(s, "probe", 5, 0, (struct sockaddr *)&a, sizeof a) == 5 && recv(r, buf, sizeof buf, 0) == 5;
    }
    if (r >= 0) close(r);
    if (s >= 0) close(s);
    return !ok;
}

int FwTcpTest(void) { return tcp_blocked(); }
int FwUdpPTest(void) { return udp_blocked(INADDR_LOOPBACK, 0, INADDR_LOOPBACK, 0, 0); }
int FwUdpBTest(void) { return udp_blocked(INADDR_ANY, 0, 0x7FFFFFFF, 1, 0); }
int FwUpnpTest(void) { return udp_blocked(INADDR_ANY, 0, 0xEFFFFFFA, 0, 1); }  /* SSDP group 239.255.255.250 */
int FwDhcp67Test(void) { return udp_blocked(INADDR_ANY, 67, INADDR_LOOPBACK, 0, 0); }
int FwDhcp68Test(void) { return udp_blocked(INADDR_ANY, 68, INADDR_LOOPBACK, 0, 0); }

int FwXmppTest(void)
{
    struct addrinfo hints = { .ai_family = AF_INET, .ai_socktype = SOCK_STREAM }, *res = NULL;
    int ok = 0;
    if (!*test_server) return tcp_blocked();
    if (getaddrinfo(test_server, "5222", &hints, &res) == 0) {
        int s = socket(AF_INET, SOCK_STREAM, 0);
        if (s >= 0) {
            timeout(s);
            ok = connect(s, res->ai_addr, res->ai_addrlen) == 0;
            close(s);
        }
        freeaddrinfo(res);
    }
    return !ok;
}

/* ---- bandwidth: read the camera's test stream for the given time ---- */

int BwTestBandwidth(const char *ip, uint32_t ms, int32_t *kbps)
{
    static char buf[65536];
    struct sockaddr_in a = { .sin_family = AF_INET, .sin_addr.s_addr = htonl(INADDR_LOOPBACK) };
    struct timeval start, now;
    long long bytes = 0, elapsed = 0;
    int port = sim_bwtest_port(ip), s;
    *kbps = 0;
    if (port <= 0 || ms == 0 || (s = socket(AF_INET, SOCK_STREAM, 0)) < 0) return 0;
    a.sin_port = htons((uint16_t)port);
    timeout(s);
    if (connect(s, (struct sockaddr *)&a, sizeof a) != 0) { close(s); return 0; }
    gettimeofday(&start, NULL);
    while (elapsed < ms) {
        ssize_t n = recv(s, buf, sizeof buf, 0);
        if (n < 0 && errno == EINTR) continue;  /* the runtime's signals interrupt a managed caller's wait */
        if (n <= 0) break;
        bytes += n;
        gettimeofday(&now, NULL);
        elapsed = (now.tv_sec - start.tv_sec) * 1000LL + (now.tv_usec - start.tv_usec) / 1000;
    }
    close(s);
    if (elapsed <= 0) return 0;
    long long rate = bytes * 8 / elapsed;
    *kbps = rate > 0x7FFFFFFF ? 0x7FFFFFFF : (int32_t)rate;
    return elapsed >= ms;
}
