/*
 * Stand-in for LUKSDKUPnPDeviceStack.dll, through which the program publishes itself as a UPnP device for SDK
 * clients (LUKSDKDevice). No SDK client exists on this machine: the stack keeps the callbacks, the device UDN,
 * whether it is published and the latest state document the program gave it, and answers no requests.
 */
#include <stdlib.h>
#include <string.h>

static void *callbacks[6];
static char *udn, *state;
static int published;

static void keep(char **slot, const char *text)
{
    free(*slot);
    *slot = text ? strdup(text) : NULL;
}

void SetAuthenticateCallback(void *x) { callbacks[0] = x; }
void SetRequestVideoCallback(void *x) { callbacks[1] = x; }
void SetDebugMessageCallback(void *x) { callbacks[2] = x; }
void SetChallengeCallback(void *x) { callbacks[3] = x; }
void SetSendCameraInfoCallback(void *x) { callbacks[4] = x; }
void SetAuthenticateIPAddressCallback(void *x) { callbacks[5] = x; }
void SetLUKSDKDeviceUDN(const char *x) { keep(&udn, x); }
void StartLUKSDKDeviceStack(const char *xml) { keep(&state, xml); published = 1; }
void StopLUKSDKDeviceStack(void) { published = 0; }
void UpdateLUKSDKState(const char *xml) { if (published) keep(&state, xml); }
