/*
 * Bridges a native UPnP control-point library to the managed camera model. It declares the
 * library's exported functions, registers managed callbacks for add, remove, boot, notify,
 * duplicate-IP, reset and debug events, and keeps a 64-slot table of discovered devices keyed by
 * UDN. Init must run first: it builds the callback delegates and hands them to the library before
 * WiUPnPCPInit, and WiUPnPCPStartUp and WiUPnPCPShutdown then start and stop discovery unless the
 * application is terminating. The add callback fills slots and hands each new device to a
 * WiUPnPMain worker thread, while the remove and boot callbacks free slots. WiRescan merges rescan
 * requests into lock-guarded shared parameters and wakes a single background thread, which paces
 * re-search calls with an event and timed waits.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Management;
using NetFwTypeLib;
using SyriRen.Logging;

namespace SyriRen.Evrotec.Interop
{
    /// <summary>
    /// Every member is static, so the device table, the callback delegates and the rescan state are
    /// shared by the whole process.
    /// </summary>
    class WiUPnPInterface
    {
        /// <summary>
        /// Matches ShowDuplicateIP's parameters, so that method can queue itself onto the UI thread
        /// through BeginInvoke.
        /// </summary>
        private delegate void Delegate_ShowDuplicateIP(string ExistCamMac, string NewCamMac, string IP);

        /// <summary>
        /// Table of discovered devices. A slot counts as free when its DeviceUDN is null, and UDNs
        /// are found by a linear scan of all slots. MAX_SYRIREN_DEVICE_NUM is a compile-time
        /// constant, so using it here before its declaration is fine.
        /// </summary>
        public static WiDevice[] WiDeviceArray = new WiDevice[MAX_SYRIREN_DEVICE_NUM];
        /// <summary>
        /// Bounds every loop over WiDeviceArray. A device that arrives while all 64 slots are taken
        /// finds no free slot in WiAddSinkCallback and is not recorded.
        /// </summary>
        public const int MAX_SYRIREN_DEVICE_NUM = 64;

        private static object m_Lock_UPnPDeviceArray = new object();

        //--------------------------------  UPnP Control Point -------------------------------
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetAddSinkCallback(WiAddSink x);

        /// <summary>
        /// Each Set...Callback import gives the native library a function pointer for a managed
        /// delegate. The delegates passed in are held in the static m_ fields, so they stay
        /// reachable while the library can still call them.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetRemoveSinkCallback(WiRemoveSink x);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetBootDeviceCallback(WiBootDevice x);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetWiUPnPDebugInfoCallback(WiUPnPDebugInfo x);

        /// <summary>
        /// This is the only import here without ExactSpelling. With the default Ansi character set,
        /// the runtime may also probe for an A-suffixed entry name if it cannot find the exact one.
        /// </summary>
        [DllImport("WiUPnP.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetWiResetIntellonCallback(WiResetIntellon x);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetWiUPnPNotifyCallback(WiUPnPNotify x);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetWiUPnPDuplicateIPCallback(WiUPnPDuplicateIP x);

        /// <summary>
        /// Init calls this only after all seven callbacks are registered. Every import here uses
        /// the Cdecl convention, so the caller cleans the stack, and the native exports must match
        /// it.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPInit();

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPUnInit();

        /// <summary>
        /// Reached through WiUPnPCPStartUp, which skips the call once G.bAppTerminating is set.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPStart();

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPStop();

        /// <summary>
        /// The bool argument uses default marshaling, which passes it to native code as a 4-byte
        /// Win32 BOOL.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPAcceptNewDevices(bool bAccept);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPNetworkChanged();

        /// <summary>
        /// WiRescan_NewThread calls this each time a pass of the current rescan series decides to
        /// send a search.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPReSearchDevice();

        /// <summary>
        /// UDN and IP strings are marshaled with LPStr, so native code receives them as
        /// null-terminated ANSI character buffers.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPRemoveDevice([MarshalAs(UnmanagedType.LPStr)] string UDN);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPRemoveDeviceByIP([MarshalAs(UnmanagedType.LPStr)] string IP);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPIgnoreDevice([MarshalAs(UnmanagedType.LPStr)] string UDN);

        /// <summary>
        /// A bool return, here and on the Get/Set imports below, is read as a 4-byte BOOL, and any
        /// nonzero value becomes true.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPIsRunning();

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPRemoveAllBlackListDevice();

        /// <summary>
        /// Takes exactly six UDNs. ReconcileDiscoveredCamerasWithUPnPList fills unused positions
        /// with empty strings, so none of the six arguments it passes is null.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPKeepLiveCameras([MarshalAs(UnmanagedType.LPStr)] string UDN_Device0, 
                                                          [MarshalAs(UnmanagedType.LPStr)] string UDN_Device1,
                                                          [MarshalAs(UnmanagedType.LPStr)] string UDN_Device2,
                                                          [MarshalAs(UnmanagedType.LPStr)] string UDN_Device3,
                                                          [MarshalAs(UnmanagedType.LPStr)] string UDN_Device4,
                                                          [MarshalAs(UnmanagedType.LPStr)] string UDN_Device5);

        /// <summary>
        /// With ExactSpelling, the library must export this entry point under exactly this name,
        /// which lacks the Wi prefix used by its neighbours.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UPnPCPRemoveAllAuthenticateDevice();

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void WiUPnPCPRemoveAllDevice();

        /// <summary>
        /// Getter pattern for the per-camera imports that follow. The camera is chosen by UDN, the
        /// value comes back through an out parameter, and the bool return carries the native call's
        /// result.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetDayNightMode([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 DayNightMode);

        /// <summary>
        /// Setter counterpart of the getter pattern: the new value is passed by value after the
        /// UDN.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetDayNightMode([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 DayNightMode);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetBackLightEnable([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 BackLightEnable);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetBackLightEnable([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 BackLightEnable);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetIrLedsEnable([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 IrLedsEnable);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetIrLedsEnable([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 IrLedsEnable);

        /// <summary>
        /// Returns four zoom bounds in one call: width and height for both the zoomed-out and the
        /// zoomed-in limits.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetPtzZoomRange([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 WidthZoomOutMax, out Int32 HeightZoomOutMax,
                                                          out Int32 WidthZoomInMax, out Int32 HeightZoomInMax);

        /// <summary>
        /// Sets pan, tilt, zoom and height together. Transition is passed through as a fifth Int32
        /// and is not interpreted here.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetPtzPosition([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 Pan, Int32 Tilt, Int32 Zoom, Int32 Height, Int32 Transition);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetPtzPosition([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 Pan, out Int32 Tilt, out Int32 Zoom, out Int32 Height);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetZoom([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 Zoom);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetZoom([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 Zoom);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetTilt([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 Tilt);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetTilt([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 Tilt);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetPan([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 Pan);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetPan([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 Pan);

        /// <summary>
        /// BStr out strings are allocated by native code as a BSTR. The marshaler copies each one
        /// into a managed string and frees the BSTR. ClientStatus comes back alongside it as an
        /// Int32.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetChallenge([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string Authenticate, out Int32 ClientStatus);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetKeyFrameDistance([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 KeyFrameDistance);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetKeyFrameDistance([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 KeyFrameDistance);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetLedsEnable([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 LedsEnable);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetLedsEnable([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 LedsEnable);

        /// <summary>
        /// Authenticate goes in as an ANSI string, and ClientStatus comes back as an out Int32 in
        /// addition to the bool result.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetClientEnable([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.LPStr)] string Authenticate, out Int32 ClientStatus);

        /// <summary>
        /// Takes the authentication string and the new password as ANSI strings, and reports
        /// ClientStatus through an out Int32.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetCamPassword([MarshalAs(UnmanagedType.LPStr)]string UDN, [MarshalAs(UnmanagedType.LPStr)] string Authenticate,
                                                         [MarshalAs(UnmanagedType.LPStr)] string CamPassword, out Int32 ClientStatus);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetCamPassword([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string CamPassword);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetIpAddress([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.LPStr)] string IPAddress);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetIpAddress([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string IPAddress);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMacAddress([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string MacAddress);

        /// <summary>
        /// Major and minor firmware revisions are read with two separate calls, each returning an
        /// Int16.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetFirmwareRevMajor([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 RevMajor);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetFirmwareRevMinor([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 RevMinor);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetCamCtrl([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string CamCtrl);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetPSMacAddress([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string PSMacAddress);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetPSDEK([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string DEK);


        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetCamCtrl([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.LPStr)] string CamCtrl);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetBWTest([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 BWTest);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetFWUpdate([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 FileNet);

        /// <summary>
        /// IntellonParam is a CIntellonUtils enum passed by value as its underlying integer. It is
        /// followed by two ANSI strings.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetIntellonParam([MarshalAs(UnmanagedType.LPStr)] string UDN, CIntellonUtils.IntellonParam ITaskNumber, 
                                                         [MarshalAs(UnmanagedType.LPStr)] string IPassword, [MarshalAs(UnmanagedType.LPStr)] string IMacAddress);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMoDetLed([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 MoDetLed);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetImageMirror([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 ImageMirror);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetImageFlip([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 ImageFlip);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetHeaderVersion([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 HeaderVersion);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetHeaderVersion([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 HeaderVersion);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetImageFlip([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 ImageFlip);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetImageMirror([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 ImageMirror);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetMoDetLed([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 MoDetLed);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetCameraStandbyModeEnabled([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 CameraStandbyModeEnabled);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPClearAllMotionDetectionRects([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 ClearAllRects);

        /// <summary>
        /// The rectangle data goes out as one ANSI string; this import does no encoding of its own.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSendMotDetRectsHexData([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.LPStr)] string SendRects);

        /// <summary>
        /// Rectangle data comes back as a BStr string and is not parsed here.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMDRects([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string GetRects);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMDRect([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string GetRect);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetMotionDetectionEnabled([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 MotionDetectionEnabled);

        /// <summary>
        /// Takes the threshold and a status word as inputs, and returns a separate UPnPResult out
        /// value besides the bool.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetMotionDetectionThreshold([MarshalAs(UnmanagedType.LPStr)] string UDN, Int16 MotionDetectionThreshold, Int16 UPnPStatus,
                                                                         out Int16 UPnPResult);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMotionDetectionEnabled([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 MotionDetectionEnabled);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMotionDetectionThreshold([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 MotionDetectionThreshold,
                                                                         out Int16 UPnPResult);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetBitRate([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 BitRate);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetBitRate([MarshalAs(UnmanagedType.LPStr)] string UDN, Int16 BitRate);

        /// <summary>
        /// The bit-rate type travels as a single byte, unlike the Int16 bit rate used by the
        /// imports just above.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetBitRateType([MarshalAs(UnmanagedType.LPStr)] string UDN, out byte BitRate);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetBitRateType([MarshalAs(UnmanagedType.LPStr)] string UDN, byte BitRate);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetImageResH([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 ImageResH);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetImageResH([MarshalAs(UnmanagedType.LPStr)] string UDN, Int16 ImageResH);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetImageResV([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 ImageResV);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetImageResV([MarshalAs(UnmanagedType.LPStr)] string UDN, Int16 ImageResV);

        /// <summary>
        /// The frame-rate value is an Int16 named X10; the import passes it unchanged and applies
        /// no scaling.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetFrameRateX10([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 FrameRateX10);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetFrameRateX10([MarshalAs(UnmanagedType.LPStr)] string UDN, Int16 FrameRateX10);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetImageOffsetH([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 ImageOffsetH);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetImageOffsetH([MarshalAs(UnmanagedType.LPStr)] string UDN, Int16 ImageOffsetH);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetImageOffsetV([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 ImageOffsetV);

        /// <summary>
        /// With ExactSpelling, this binds only to an export named exactly
        /// WiUPnPCPSetGetImageOffsetV.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetGetImageOffsetV([MarshalAs(UnmanagedType.LPStr)] string UDN, Int16 ImageOffsetV);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPResetUPnPSocket([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 UPnPSocketRestart);

        /// <summary>
        /// Despite the Send prefix, both levels are out parameters, so native code writes them
        /// rather than reading them.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSendBrightnessLevel([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 BrightnessLevel);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSendContrastLevel([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 ContrastLevel);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetProductId([MarshalAs(UnmanagedType.LPStr)] string UDN, [MarshalAs(UnmanagedType.BStr)] out string ProductId);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetSensorSizeH([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 SensorSizeH);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetSensorSizeV([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 SensorSizeV);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetNumberOfUsers([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int16 NumberOfUsers);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetQueLength([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 QueLength);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetHWVersion([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 HWVersion);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPCurrentFRate([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 CurrentFRate);

        /// <summary>
        /// Returns fifteen Int32 values. The first eleven are the settings that
        /// WiUPnPCPSetLoadMgmtValues takes. The last four (current bit rate, active flag, queue
        /// length, collision rate) have no setter here.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetLoadMgmtValues([MarshalAs(UnmanagedType.LPStr)] string UDN, out Int32 LoadMgmtEnable, out Int32 KeyFrameMgmtEnable,
                                                              out Int32 LoadSampleTime, out Int32 LoadQueThresholdMin, out Int32 LoadQueThresholdMax,
                                                              out Int32 LoadColThresholdMin, out Int32 LoadColThresholdMax, out Int32 LoadBRateMinimum,
                                                              out Int32 LoadBRateMaximum, out Int32 LoadBRateStepDown, out Int32 LoadBRateStepUp,
                                                              out Int32 CurrentBRate, out Int32 LoadMgmtActive, out Int32 QueLength, out Int32 CollisionRate);

        /// <summary>
        /// Takes the eleven configurable load-management values, in the same order as the getter's
        /// first eleven outputs.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetLoadMgmtValues([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 LoadMgmtEnable, Int32 KeyFrameMgmtEnable, Int32 LoadSampleTime, Int32 LoadQueThresholdMin, Int32 LoadQueThresholdMax,
                                                              Int32 LoadColThresholdMin, Int32 LoadColThresholdMax, Int32 LoadBRateMinimum, Int32 LoadBRateMaximum, Int32 LoadBRateStepDown, Int32 LoadBRateStepUp);

        /// <summary>
        /// Register access by address: the address goes in by value and the data comes back out.
        /// The Set variant writes data to the same register space.
        /// </summary>
        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMicronCore_Reg([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 MicronCore_Address, out Int32 MicronCore_Data);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetMicronCore_Reg([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 MicronCore_Address, Int32 MicronCore_Data);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPGetMicronIFP_Reg([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 MicronIFP_Address, out Int32 MicronIFP_Data);

        [DllImport("WiUPnP.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WiUPnPCPSetMicronIFP_Reg([MarshalAs(UnmanagedType.LPStr)] string UDN, Int32 MicronIFP_Address, Int32 MicronIFP_Data);         
        
        /// <summary>
        /// Delegates for the seven callbacks, created in Init. Static fields keep them rooted, so
        /// the garbage collector cannot reclaim one while native code still holds its pointer.
        /// </summary>
        private static WiAddSink m_WiAddSink;
        private static WiRemoveSink m_WiRemoveSink;
        private static WiBootDevice m_WiBootDevice;
        private static WiUPnPDebugInfo m_WiUPnPDebugInfo;
        private static WiUPnPNotify m_WiUPnPNotify;
        private static WiUPnPDuplicateIP m_WiUPnPDuplicateIP;
        private static WiResetIntellon m_WiResetIntellon;

        /// <summary>
        /// The single rescan thread. Only a WiRescan call that finds this null creates one, and no
        /// code here sets it back to null.
        /// </summary>
        private static System.Threading.Thread
            s_RescanThread = null;

        /// <summary>
        /// Searches still to send in the current series. WiRescan_NewThread decrements it on every
        /// pass except a pre-wait pass, so it drops to -1 when such a pass starts at zero. The
        /// sbyte type caps a request at 127.
        /// </summary>
        private static sbyte
            s_s8NumRescans = 0;

        /// <summary>
        /// Delay before the first search of a series, and the gap between later searches, both in
        /// milliseconds.
        /// </summary>
        private static int
            s_s32PreWait_MSec,
            s_s32Interval_MSec;

        /// <summary>
        /// Guards s_s8NumRescans, s_s32PreWait_MSec and s_s32Interval_MSec. WiRescan writes these
        /// fields, and the rescan thread reads and decrements them.
        /// </summary>
        private static object
            s_Lock_RescanParameters = new object();

        /// <summary>
        /// Manual-reset event that starts unsignaled. WiRescan sets it to wake the rescan thread,
        /// and the thread must Reset it after waking, or WaitAny would keep returning at once.
        /// </summary>
        private static System.Threading.ManualResetEvent
            s_WiRescanThread_NewDataAvailable = new System.Threading.ManualResetEvent(false);

        //-------------------------------  UPnP Callback Routines ------------------------------

        public static void Init()
        {
            // Splash progress is shown only when a splash screen is wanted. s32InitProgress is
            // post-incremented, so the next init step reports the following value.
            if (G.bWantSplashScreen)
            {
                G.EvrotecSplashScreen.ChangeProgressText(SyriRen.Evrotec.Properties.Resources.SplashScreenMsg_InitUPnP);
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
            }

            // Each managed handler is wrapped in its callback delegate type and stored in a static
            // field before registration, so the pointer handed to the library belongs to a rooted
            // delegate.
            m_WiAddSink = new WiAddSink(WiAddSinkCallback);
            m_WiRemoveSink = new WiRemoveSink(WiRemoveSinkCallback);
            m_WiBootDevice = new WiBootDevice(WiBootDeviceCallback);
            m_WiUPnPDebugInfo = new WiUPnPDebugInfo(WiUPnPDebugInfoCallback);
            m_WiUPnPNotify = new WiUPnPNotify(WiUPnPNotifyCallback);
            m_WiUPnPDuplicateIP = new WiUPnPDuplicateIP(WiUPnPDuplicateIPCallback);
            m_WiResetIntellon = new WiResetIntellon(WiResetIntellonCallback);
            // All callbacks are registered before WiUPnPCPInit, so a handler exists for any event
            // the library raises once it is initialised.
            SetAddSinkCallback(m_WiAddSink);
            SetRemoveSinkCallback(m_WiRemoveSink);
            SetBootDeviceCallback(m_WiBootDevice);
            SetWiUPnPDebugInfoCallback(m_WiUPnPDebugInfo);
            SetWiUPnPNotifyCallback(m_WiUPnPNotify);
            SetWiUPnPDuplicateIPCallback(m_WiUPnPDuplicateIP);
            SetWiResetIntellonCallback(m_WiResetIntellon);

            WiUPnPCPInit();
        }

        /// <summary>
        /// Starts discovery unless G.bAppTerminating is set. Both outcomes are logged, and the
        /// skipped case is logged with the flag set to true.
        /// </summary>
        public static void WiUPnPCPStartUp()
        {
            if (G.bAppTerminating == false)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "WiUPnPCPStart called"));
                WiUPnPCPStart();
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "WiUPnPCPStart not called because WiCC terminating"), true);
            }
        }

        /// <summary>
        /// Stops discovery unless the application is terminating. Only the skipped case is logged.
        /// </summary>
        public static void WiUPnPCPShutdown()
        {
            if (G.bAppTerminating == false)
            {
                WiUPnPCPStop();
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "WiUPnPCPStop not called because WiCC terminating"), true);
            }
        }

        /// <summary>
        /// Native add callback. It records a newly discovered device in the first free slot and
        /// starts a WiUPnPMain worker thread for it. Logging comes before the termination check, so
        /// every add is logged even when the device is then ignored.
        /// </summary>
        public static void WiAddSinkCallback(string DeviceUDN, string DeviceFriendlyName, string DeviceIP, string DeviceType)
        {
            int s32Index = 0;

            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                          "WiAddSink: ++++++++++++Add Camera, {0}, IP {1}",
                                          DeviceUDN, DeviceIP),
                            false);

            if (G.bAppTerminating)
            {
                return;
            }

            // A UDN already in the table ends the call, so repeated announcements never take a
            // second slot. A null DeviceUDN matches the first free slot here and also returns, so
            // a null UDN is never stored.
            for (s32Index = 0; s32Index < MAX_SYRIREN_DEVICE_NUM; s32Index++)
            {
                if (WiDeviceArray[s32Index].DeviceUDN == DeviceUDN)
                {
                    return;
                }
            }


            // The first slot whose DeviceUDN is null is taken. If all 64 slots are taken, the loop
            // ends without storing the device, starting a thread or logging anything further.
            for (s32Index = 0; s32Index < MAX_SYRIREN_DEVICE_NUM; s32Index++)
            {
                if (WiDeviceArray[s32Index].DeviceUDN == null)
                {
                    WiDeviceArray[s32Index].DeviceUDN = DeviceUDN;
                    WiDeviceArray[s32Index].DeviceFriendlyName = DeviceFriendlyName;
                    WiDeviceArray[s32Index].DeviceIP = DeviceIP;
                    WiDeviceArray[s32Index].DeviceType = DeviceType;

                    //C# Thread
                    WiUPnPMain pThread = new WiUPnPMain();
                    // The worker gets its own references to the four strings, so clearing the slot
                    // later does not change the values the thread holds.
                    pThread.DeviceUDN = WiDeviceArray[s32Index].DeviceUDN;
                    pThread.DeviceFriendlyName = WiDeviceArray[s32Index].DeviceFriendlyName;
                    pThread.DeviceIP = WiDeviceArray[s32Index].DeviceIP;
                    pThread.DeviceType = WiDeviceArray[s32Index].DeviceType;

                    // AddSink runs on a new thread, so the native callback returns as soon as the
                    // thread is started instead of waiting for AddSink to finish.
                    Thread pCsharpThread = new Thread(pThread.AddSink);

                    // The thread is started while holding G.Lock_ThreadCreation, the same lock
                    // WiRescan takes around its own thread start.
                    lock (G.Lock_ThreadCreation)
                    {
                        pCsharpThread.Start();
                    }
                    // Stopping here stores the device in exactly one slot.
                    break;
                }
            }
        }


        /// <summary>
        /// Native remove callback. It frees the device's slot and logs whether the table held that
        /// UDN; the not-found case is logged with the flag set to true.
        /// </summary>
        public static void WiRemoveSinkCallback(string DeviceUDN)
        {
            bool bSucceeded = WiClearDeviceInUPnPPool(DeviceUDN);

            if (!bSucceeded)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                              "WiRemoveSink: ---------------------Request failed, device {0} not found in array",
                                              DeviceUDN),
                                true);
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                              "WiRemoveSink: ---------------------Remove Camera {0} succeeded",
                                              DeviceUDN),
                                false);
            }
        }

        /// <summary>
        /// Clears the first slot whose DeviceUDN equals the given UDN, setting all four strings to
        /// null so WiAddSinkCallback sees the slot as free. Returns true only if such a slot
        /// existed. Passing null matches the first slot that is already free and still returns
        /// true.
        /// </summary>
        public static bool WiClearDeviceInUPnPPool(string DeviceUDN)
        {
            bool bDeviceRemoved = false;

            for (Int32 u32Index = 0; u32Index < MAX_SYRIREN_DEVICE_NUM; u32Index++)
            {
                if (WiDeviceArray[u32Index].DeviceUDN == DeviceUDN)
                {
                    bDeviceRemoved = true;

                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                  "WiClearDeviceInUPnPPool: ---------------------Clear Camera in C# UPnP pool, UDN {0}, IP {1}",
                                                  DeviceUDN, WiDeviceArray[u32Index].DeviceIP),
                                    false);

                    WiDeviceArray[u32Index].DeviceUDN = null;
                    WiDeviceArray[u32Index].DeviceFriendlyName = null;
                    WiDeviceArray[u32Index].DeviceIP = null;
                    WiDeviceArray[u32Index].DeviceType = null;

                    // Stopping at the first match is enough because WiAddSinkCallback refuses a
                    // UDN that is already present.
                    break;
                }
            }

            return (bDeviceRemoved);
        }

        /// <summary>
        /// Native boot callback. It detaches the UDN from the camera object that holds it and frees
        /// the UDN's table slot, logging which of the two were found.
        /// </summary>
        public static void WiBootDeviceCallback(string DeviceUDN)
        {
            bool
                bDeviceRemoved = false,
                bCameraFound = false;

            // Scans camera indices 0 to C.s8MaxSyriRenCams - 1. An index for which
            // CameraIndex2Camera returns null is skipped.
            for (sbyte s8CamIndex = 0; s8CamIndex < C.s8MaxSyriRenCams; s8CamIndex++)
            {
                CCamera pCamera = G.CameraMgr.CameraIndex2Camera(s8CamIndex);
                if (pCamera != null && pCamera.DeviceUDN == DeviceUDN)
                {
                    bCameraFound = true;
                    // Frees the table slot for this UDN. A false result changes only the log
                    // message; the camera is detached either way.
                    bDeviceRemoved = WiClearDeviceInUPnPPool(DeviceUDN);

                    if (bDeviceRemoved)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                      "WiBootDevice: ---------------------Boot Camera, {0}",
                                                      DeviceUDN),
                                        false);
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                      "WiBootDevice: ---------------------Boot Camera, {0}, device was not found in array",
                                                      DeviceUDN),
                                        true);
                    }

                    // With both the camera's UDN and the table slot cleared, a later add callback
                    // for this UDN finds no entry and stores the device afresh.
                    pCamera.DeviceUDN = null;

                    // We can't prevent some other view from poking the camera while we're booting, but we can tell this view's
                    // PTZ controls no to poke it when we finish booting... that's what UPnPDetected_Clear is for!
                    pCamera.UPnPDetected_Clear();
                    // Only the first camera holding the UDN is handled.
                    break;
                }
            }

            // No camera held the UDN. The table slot is still freed so the device can be re-added,
            // and the log records that no camera object was found.
            if (!bCameraFound)
            {
                if (!bDeviceRemoved)
                {
                    bDeviceRemoved = WiClearDeviceInUPnPPool(DeviceUDN);
                }

                if (bDeviceRemoved)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                  "WiBootDevice: ---------------------Boot Camera, {0}, no camera object was found",
                                                  DeviceUDN),
                                    false);
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                  "WiBootDevice: ---------------------Boot Camera, {0}, no camera object was found, device was not found in array",
                                                  DeviceUDN),
                                    true);
                }
            }
        }

        /// <summary>
        /// Forwards the library's debug text to the event log. The "{0}" format leaves the text
        /// unchanged, and bAbnormal is passed as the log flag.
        /// </summary>
        public static void WiUPnPDebugInfoCallback(string DebugInfo, bool bAbnormal)
        {
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                          "{0}", DebugInfo),
                            bAbnormal);
        }

        /// <summary>
        /// Only stores the flag in CIntellonUtils.bResetIntellonFlag; no other action is taken
        /// here.
        /// </summary>
        public static void WiResetIntellonCallback(bool bResetFlag)
        {
            CIntellonUtils.bResetIntellonFlag = bResetFlag;
        }

        /// <summary>
        /// Native notify callback. It checks that the MAC is 12 characters long, rewrites it in
        /// dashed pairs, and passes it with Location and UDN to the camera manager.
        /// </summary>
        public static void WiUPnPNotifyCallback(string CamMac, string Location, string UDN)
        {
            // Null and wrong-length MACs are logged at LogLevel.Minimal and dropped without
            // reaching the camera manager.
            if (CamMac == null)
            {
                string message = String.Format(CultureInfo.InvariantCulture,
                                               "WiUPnPNotifyCallback received null MAC address");
                G.EvrotecEventLog.Write(LogLevel.Minimal, message);
                return;
            }

            // Only the length is checked here; the characters themselves are copied as they
            // arrive.
            if (CamMac.Length != 12)
            {
                // Invalid MAC address
                string message = String.Format(CultureInfo.InvariantCulture,
                                               "WiUPnPNotifyCallback received improper MAC address of {0}", CamMac);
                G.EvrotecEventLog.Write(LogLevel.Minimal, message);
                return;
            }

            // Add dashes to the MAC address, since WiFi cameras will send no dashes
            string NewCamMac = String.Format(CultureInfo.InvariantCulture,
                "{0}{1}-{2}{3}-{4}{5}-{6}{7}-{8}{9}-{10}{11}",
                CamMac[0], CamMac[1], CamMac[2], CamMac[3],
                CamMac[4], CamMac[5], CamMac[6], CamMac[7],
                CamMac[8], CamMac[9], CamMac[10], CamMac[11]);

            // Example: "0123456789AB" becomes "01-23-45-67-89-AB", and that dashed form is what
            // UPnPNotifyReceived receives.
            G.CameraMgr.UPnPNotifyReceived(NewCamMac, Location, UDN);
        }

        /// <summary>
        /// Shows the duplicate-IP error box on the UI thread. Called from another thread, it
        /// re-queues itself with BeginInvoke, which returns at once, so the caller does not wait
        /// for the user to close the box.
        /// </summary>
        private static void ShowDuplicateIP(string ExistCamMac, string NewCamMac, string IP)
        {
            //Make sure we do this on the UI thread
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new Delegate_ShowDuplicateIP(ShowDuplicateIP), new object[] { ExistCamMac, NewCamMac, IP });
            }
            else
            {
                // The message resource is formatted with the current culture and four values: the
                // existing MAC, the new MAC, the IP, and the knowledge-base URL from UrlManager.
                string text = string.Format(CultureInfo.CurrentCulture,
                                            SyriRen.Evrotec.Properties.Resources.UPnP_DuplicateIPAddressError_Msg,
                                            ExistCamMac, NewCamMac, IP, UrlManager.GetUrl(UrlManager.UrlName.KnowledgeBase));
                G.MainForm.ShowModalMessageBox(text, SyriRen.Evrotec.Properties.Resources.UPnP_DuplicateIPAddressError_Title,
                                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Native duplicate-IP callback. All work goes through ShowDuplicateIP, so the dialog is
        /// raised on the UI thread.
        /// </summary>
        public static void WiUPnPDuplicateIPCallback(string ExistCamMac, string NewCamMac, string IP)
        {
            ShowDuplicateIP(ExistCamMac, NewCamMac, IP);
        }

        /// <summary>
        /// Requests a series of s8NumRescans searches: the first after s32PreWait_MSec, the rest
        /// s32Interval_MSec apart. It merges the request with any series already pending and starts
        /// the rescan thread on first use. Calls made while the application terminates are ignored.
        /// </summary>
        public static void WiRescan(sbyte s8NumRescans, Int32 s32PreWait_MSec, Int32 s32Interval_MSec)
        {
            if (G.bAppTerminating)
            {
                return;
            }

            bool bNewDataAvailable = false;
            lock (s_Lock_RescanParameters)
            {
                // No series is pending, so all three parameters come from this call. A counter
                // left at -1 is not zero, so calls after a zero-count request take the merge
                // branch below.
                if (s_s8NumRescans == 0)
                {
                    bNewDataAvailable = true;
                    //First rescan in the series takes the prewait value given
                    s_s32PreWait_MSec = s32PreWait_MSec;
                    s_s8NumRescans = s8NumRescans;
                    s_s32Interval_MSec = s32Interval_MSec;
                }
                else
                {
                    // A series is pending. Its count can only grow, its interval can only shrink,
                    // and its pre-wait is never replaced. Example: with 2 searches left at 5000
                    // ms, WiRescan(5, 0, 1000) leaves 5 searches at 1000 ms and keeps the earlier
                    // pre-wait.
                    if (s8NumRescans > s_s8NumRescans)
                    {
                        //This caller has a request for more rescans, so extend this series
                        bNewDataAvailable = true;
                        s_s8NumRescans = s8NumRescans;
                    }

                    // A shorter interval is taken only when this call itself asks for more than
                    // one search.
                    if (s32Interval_MSec < s_s32Interval_MSec && s8NumRescans > 1)
                    {
                        //This caller has a request for shorter rescan interval, so change this series
                        //Note - 
                        //Rescan intervals values are ignored on first rescan in the series - that's the
                        //whole point of pre-wait
                        bNewDataAvailable = true;
                        s_s32Interval_MSec = s32Interval_MSec;
                    }
                }
            }

            //Tell the thread it has new stuff
            if (bNewDataAvailable)
            {
                // Setting the event wakes the thread's WaitAny with index 1, which restarts the
                // series from its first pass using the merged values.
                s_WiRescanThread_NewDataAvailable.Set();
            }

            //Spin up the UPnP rescan thread if it isn't alive
            if (s_RescanThread == null)
            {
                try
                {
                    // The Set above is undone before the first start. A new thread begins at its
                    // first pass anyway, so it reads the parameters just stored without needing
                    // the event.
                    s_WiRescanThread_NewDataAvailable.Reset();

                    s_RescanThread =
                    new Thread(WiRescan_NewThread);

                    if (s_RescanThread != null)
                    {
                        s_RescanThread.Name = string.Format(CultureInfo.InvariantCulture,
                                                      "WiRescan_NewThread");
                        lock (G.Lock_ThreadCreation)
                        {
                            s_RescanThread.Start();
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure to create or start the thread is logged with the flag set to true
                    // and is not rethrown.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                  "Exception starting thread in WiRescan, {0}", e.Message),
                                    true);
                }
            }
        }

        /// <summary>
        /// Rescan worker. Each pass picks its wait time under the parameter lock, may send one
        /// search, and then waits for termination, new parameters or the timeout. Trace for
        /// WiRescan(3, 2000, 5000): pass 1 waits 2000 ms with no search; pass 2 decrements to 2,
        /// searches and waits 5000 ms; pass 3 decrements to 1, searches and waits 5000 ms; pass 4
        /// decrements to 0, searches and waits with no timeout.
        /// </summary>
        private static void WiRescan_NewThread()
        {
            // The thread culture is set before any logging on this thread.
            SyriRenCultureManager.SetThreadCulture();
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                          "WiRescan_NewThread started."));

            //This array has elements being waited on...
            WaitHandle[] WaitArray = new WaitHandle[]
                {
                    G.EvrotecTerminatingEvent, // array 1st item is the terminating event
                    s_WiRescanThread_NewDataAvailable, //    2nd item is notification that new data is available for use                   
                };


            // bFirstTimeHere marks the start of a series: at thread start, and again after each
            // wake-up caused by new data.
            bool
                bFirstTimeHere = true,
                bKeepGoing = true;

            while (bKeepGoing)
            {
                // A wait time of -1 means WaitAny waits with no timeout.
                int
                    s32ThisWaitTime_MSec = -1;

                //Condition this pass...
                bool
                    bSkipPrewait = false,
                    bSendSearch = false;


                // The wait time and the decrement are computed under the lock, so WiRescan's merge
                // cannot interleave with them.
                lock (s_Lock_RescanParameters)
                {
                    if (bFirstTimeHere == true)
                    {
                        bFirstTimeHere = false;

                        // A positive pre-wait makes the first pass a wait only: with bSkipPrewait
                        // true, nothing is decremented and no search is sent. The pre-wait field
                        // keeps its last stored value, so every wake-up from new data repeats that
                        // pre-wait while it is positive.
                        if (s_s32PreWait_MSec > 0)
                        {
                            bSkipPrewait = true;
                            s32ThisWaitTime_MSec = s_s32PreWait_MSec;
                        }
                        else
                        {
                            // With no pre-wait, the first search goes out on this pass. The wait
                            // after it is the interval if more searches remain; otherwise it has
                            // no timeout.
                            if (s_s8NumRescans > 1)
                            {
                                s32ThisWaitTime_MSec = s_s32Interval_MSec;
                            }
                        }
                    }
                    else
                    {
                        // On later passes the interval is used while more than one search remains.
                        // The final search is followed by a wait with no timeout.
                        if (s_s8NumRescans > 1)
                        {
                            s32ThisWaitTime_MSec = s_s32Interval_MSec;
                        }
                        else
                        {
                            //For last one in the series, use the WaitHandle.WaitAny defaults
                            s32ThisWaitTime_MSec = -1;
                        }
                    }

                    // Every pass except a pre-wait pass uses up one search, even when the search
                    // is suppressed because all expected cameras are found or a firmware update is
                    // in progress. The series therefore still runs its course. A count already at
                    // zero drops to -1, and nothing is sent.
                    if (bSkipPrewait == false)
                    {
                        if (--s_s8NumRescans >= 0)
                        {
                            if (G.CameraMgr.bAllExpectedCamerasFound == false && CFirmwareUpdateCheck.bUpdateInProgress == false)
                            {
                                bSendSearch = true;
                            }
                        }
                    }
                }

                if (bSendSearch)
                {
                    // The count has already been decremented, so it now gives the number of
                    // searches left after this one.
                    if (s_s8NumRescans > 0)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                      "Sending UPnP M_SEARCH command, wait time {0} msec, {1} more to come",
                                                      s32ThisWaitTime_MSec, s_s8NumRescans));
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                                      "Sending UPnP M_SEARCH command, end of current series"));
                    }
                    WiUPnPCPReSearchDevice();
                }

                // When both handles are signalled, WaitAny reports the lowest index, so
                // termination takes precedence over new data. Any other result, including
                // WaitTimeout, simply starts the next pass.
                switch (WaitHandle.WaitAny(WaitArray, s32ThisWaitTime_MSec, false))
                {
                    case 0:
                        // The terminating event ends the loop.
                        bKeepGoing = false;
                        break;

                    case 1:
                        {
                            // The manual-reset event must be cleared here, or the next WaitAny
                            // would return 1 immediately. Setting bFirstTimeHere restarts the
                            // series with the merged parameters.
                            s_WiRescanThread_NewDataAvailable.Reset();
                            bFirstTimeHere = true;
                            break;
                        }

                    //Wait time timed-out, send the next one..
                    case WaitHandle.WaitTimeout: default: { break; }
                }
            }

            // The new-data event is closed once the loop ends on termination.
            s_WiRescanThread_NewDataAvailable.Close();
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                          "WiRescan_NewThread exited."));
        }

        /// <summary>
        /// Collects the UDNs of cameras whose UPnPState is DetectedAndReady or DetectedButDisabled,
        /// in camera-index order, and passes the first six to WiUPnPCPKeepLiveCameras. Cameras with
        /// a null or empty UDN are left out.
        /// </summary>
        public static void ReconcileDiscoveredCamerasWithUPnPList()
        {
            // We need to find up to six UDNs to sent to the camera so that it will
            // keep its subscription to the UPnP event channel integrity monitor.  So
            // build a list of UDNs from currently-known cameras that we know
            // are ready for subscription.
            List<string> knownUDNs = new List<string>();
            for (sbyte s8CamIndex = 0; s8CamIndex < C.s8MaxSyriRenCams; s8CamIndex++)
            {
                CCamera pCamera = G.CameraMgr.CameraIndex2Camera(s8CamIndex);
                if (pCamera != null)
                {
                    if (pCamera.UPnPState == CCamera._UPnPState.DetectedAndReady ||
                        pCamera.UPnPState == CCamera._UPnPState.DetectedButDisabled)
                    {
                        // We should ideally sort the list by age and take the
                        // youngest ones - the older ones need refreshing soon anyway.

                        // This will just take the first six in order of the camera
                        // selection list, since most of the time that camera we're
                        // actually subscribed to (which might be an older one we've already
                        // sent a UDN for) is gonna be #1 anyway - this will be close enough
                        // for now.

                        if (!string.IsNullOrEmpty(pCamera.DeviceUDN))
                            knownUDNs.Add(pCamera.DeviceUDN);
                    }
                }
            }
            // Unused positions stay empty strings rather than null. Example: three qualifying
            // cameras fill UDN0 to UDN2 from the list and leave UDN3 to UDN5 empty; a seventh or
            // later camera is not sent.
            string UDN0 = string.Empty;
            string UDN1 = string.Empty;
            string UDN2 = string.Empty;
            string UDN3 = string.Empty;
            string UDN4 = string.Empty;
            string UDN5 = string.Empty;
            if (knownUDNs.Count > 0)
                UDN0 = knownUDNs[0];
            if (knownUDNs.Count > 1)
                UDN1 = knownUDNs[1];
            if (knownUDNs.Count > 2)
                UDN2 = knownUDNs[2];
            if (knownUDNs.Count > 3)
                UDN3 = knownUDNs[3];
            if (knownUDNs.Count > 4)
                UDN4 = knownUDNs[4];
            if (knownUDNs.Count > 5)
                UDN5 = knownUDNs[5];

            // The call is made even when no camera qualifies, in which case all six arguments are
            // empty.
            WiUPnPCPKeepLiveCameras(UDN0, UDN1, UDN2, UDN3, UDN4, UDN5);
        }
        //-------------------------------  UPnP Callback Routines ------------------------------
    }
}
