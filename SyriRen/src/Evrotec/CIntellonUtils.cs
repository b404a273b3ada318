/*
 * Drives the powerline (HomePlug) side of the program. It starts the native powerline API on a
 * background worker, tracks the local USB or Ethernet powerline adapter, and runs the DHCP server
 * on the USB adapter's address. It also changes the powerline network key on the cameras and the
 * local adapter, and gives the USB adapter static addresses when its current ones are wrong. All
 * of the class's own state is static and shared between the UI thread, the init worker,
 * thread-pool delegates and network-change callbacks, with only one lock. A typical path is
 * NetworkAddressChanged, then SetupDhcpServer, then a camera boot-out, then the completion
 * handler, then InitIntellonApi, whose worker fills the device counts and adapter table that later
 * calls read.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management; // For ManagementClass and ManagementObject
using Microsoft.Win32;
using System.Net.NetworkInformation;
using SyriRen.Logging;
using SyriRen.PerformAdminAction;

using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Static-only helper: the private constructor prevents instances, and the static constructor
    /// builds the default key before any member is used.
    /// </summary>
    public class CIntellonUtils
    {
        // The following DllImport statement is required to support static
        // callback functions for unmanged code.  While setting the this.Assembly
        // variable is now done within this class, and should no longer be necessary,
        // the DllImport statement is still required to use static callback functions.
        [DllImport("CamMaintenance.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetCamMaintenanceInfoCallback(CamMaintenanceInfo x);
        /// <summary>
        /// Registers the native callback that FirmwareLogInfoCallback receives; the delegate handed
        /// over must stay referenced for as long as native code may call it, which
        /// m_FirmwareLogInfo provides.
        /// </summary>
        [DllImport("CamMaintenance.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetFirmwareLogInfoCallback(FirmwareLogInfo x);

        /// <summary>
        /// Hands both managed callbacks to the native library and subscribes to the two
        /// network-change notifications. Each call registers fresh delegates, but
        /// m_bNetworkEventsRegistered keeps the network handlers from being added twice.
        /// </summary>
        public static void CamMaintenanceInit()
        {
            // Each delegate is stored in a static field before being passed, so the garbage
            // collector cannot reclaim it while native code holds its pointer.
            m_CamMaintenanceInfo = new CamMaintenanceInfo(CamMaintenanceInfoCallback);
            SetCamMaintenanceInfoCallback(m_CamMaintenanceInfo);
            m_FirmwareLogInfo = new FirmwareLogInfo (FirmwareLogInfoCallback);
            SetFirmwareLogInfoCallback (m_FirmwareLogInfo);

            // Guarding the subscriptions matters because duplicate handlers would run the whole
            // adapter-change sequence more than once per address change.
            if (!m_bNetworkEventsRegistered)
            {
                m_bNetworkEventsRegistered = true;
                NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
                NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
            }
        }

        /// <summary>
        /// Undoes only the network subscriptions; the native callbacks stay registered. Removal
        /// with new delegate instances works because delegates to the same static method compare
        /// equal.
        /// </summary>
        public static void CamMaintenanceUninitialize()
        {
            if (m_bNetworkEventsRegistered)
            {
                m_bNetworkEventsRegistered = false;
                NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
                NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
            }
        }

        /// <summary>
        /// Forwards native maintenance text to the event log; bAbnormal goes straight through as
        /// MsgToEventLog's second argument, which the rest of this class sets for error messages.
        /// </summary>
        public static void CamMaintenanceInfoCallback(string DebugInfo, bool bAbnormal)
        {
            G.MsgToEventLog(DebugInfo, bAbnormal);
        }

        /// <summary>
        /// Callback from core DLL firmware log.  The parameter DebugInfo contains a
        /// string in the following format:
        /// 
        ///     \t/s2/m2/Ed479ff4b /H2 \t2012/7/11 14:03:29, SYSTEM_REBOOTED, 192.168.45.106
        /// </summary>
        /// <param name="DebugInfo"></param>
        public static void FirmwareLogInfoCallback(string DebugInfo, LogLevel logLevel)
        {
            // Null text from native code is dropped without any log entry.
            if (DebugInfo == null)
                return;

            // Parse out date and meaning
            string DateInfo = "", MeaningInfo = "", IpAddress;
            string EventErrorDesc = DebugInfo;

            // Only texts of 14 characters or more are parsed; shorter ones are logged exactly as
            // they arrived. The first 13 characters are taken as the date part and everything
            // after them as the meaning.
            if (DebugInfo.Length >= 14)
            {
                DateInfo = DebugInfo.Substring (0, 13);
                MeaningInfo = DebugInfo.Substring (13);

                // The address starts two characters past the last comma, skipping the comma and
                // one space: a text ending ", SYSTEM_REBOOTED, X" yields X. A text with no comma
                // gives index -1, so the text from its second character on is used.
                int i = DebugInfo.LastIndexOf (',');
                IpAddress = DebugInfo.Substring (i + 2);

                if (IpAddress != null)
                {
                    // Looks the address up among known cameras; an unknown address leaves the
                    // original text to be logged.
                    CCamera Camera = G.CameraMgr.IpAddress2Camera (IpAddress);

                    if (Camera != null)
                    {
                        // Rewrites the entry as camera number, date part, meaning and the camera's
                        // s8Index after /H, so firmware events can be tied to a camera in the log.
                        EventErrorDesc = string.Format (CultureInfo.InvariantCulture,
                            "Cam {0}, {1} {2}, /H{3}",
                            Camera.s8CameraNumber, DateInfo, MeaningInfo, Camera.s8Index);
                    }
                }
            }

            // Written at the level the native side supplied, whether or not the camera lookup
            // succeeded.
            G.EvrotecEventLog.Write (logLevel, EventErrorDesc);
        }

        #region Fields

        /// <summary>
        /// Kept in static fields so the delegates handed to native code stay reachable for the life
        /// of the process; without them the collector could free a callback still in native use.
        /// </summary>
        private static CamMaintenanceInfo m_CamMaintenanceInfo;
        private static FirmwareLogInfo m_FirmwareLogInfo;

        /// <summary>
        /// Set once an init attempt has finished, even one that found no device, and cleared when
        /// the API is closed or the worker exits; it does not by itself mean the API works.
        /// </summary>
        private static bool m_bIntellonInitDone = false;
        /// <summary>
        /// True only while the native API is initialised with at least one device;
        /// InitIntellonApi_Wait polls it and GetHomePlugNic's fallback depends on it.
        /// </summary>
        private static bool m_bIntellonApiReady = false;
        /// <summary>
        /// True when exactly one USB powerline device was found, false for a third-party Ethernet
        /// device; it selects the password path in SetPowerlinePassword_NewThread and the NEK read
        /// mode.
        /// </summary>
        private static bool m_bWiUsbIntellonDevice = false;
        /// <summary>
        /// Device counts from the last native init; IntellonApi_Close sets all three back to zero.
        /// </summary>
        private static int m_totalIntellonDeviceNum = 0;
        private static int m_usbIntellonDeviceNum = 0;
        private static int m_ethIntellonDeviceNum = 0;

        /// <summary>
        /// Key derived once from the fixed default password in the static constructor; new keys are
        /// compared with it, and it is the temporary key during a default-password device search.
        /// </summary>
        static private byte[] m_u8EncryptedKey_Default = null;
        /// <summary>
        /// Key read back from a third-party (non-USB) device so EndDefaultPasswordDeviceSearch can
        /// restore it; null when it could not be read.
        /// </summary>
        private static byte[] m_u8EncryptedKey_3rd = null;

        /// <summary>
        /// Address prefix the DHCP server hands out under, filled by DhcpGetNetInfo; the USB
        /// adapter's first address must start with it and random candidate addresses are built on
        /// it.
        /// </summary>
        private static string m_strDhcpPreIP = null;
        /// <summary>
        /// USB adapter addresses, masks and MAC as last reported by DhcpGetNetInfo, which writes
        /// them through out parameters directly into these fields.
        /// </summary>
        private static string m_strUsbIP172 = null;
        private static string m_strUsbIP169 = null;
        private static string m_strUsbMask172 = null;
        private static string m_strUsbMask169 = null;
        private static string m_strUsbMac = null;
        /// <summary>
        /// Number of addresses reported on the USB adapter; more than two makes the static setup
        /// enable DHCP first so the extras are cleared.
        /// </summary>
        private static int m_UsbIPNum = 0;
        private static int m_UsbNum = 0;

        /// <summary>
        /// The local adapter's address details, taken from the USB values or, for an Ethernet
        /// device, from GetThirdNetInfo.
        /// </summary>
        private static string m_strLocalAdapterIpAddress = null;
        private static string m_strLocalAdapterMacAddress = null;
        private static string m_strLocalAdapterSubnetMask = null;
        /// <summary>
        /// Adapter count and per-adapter MAC pairs, filled by GetIntellonLocalAdaptersInfo and
        /// searched by GetMatchingAdapter.
        /// </summary>
        private static Byte m_u8NumIntellonAdapters = 0;
        private static IntellonAdapterInfo[] m_IntellonAdapterInfoArray = null;

        /// <summary>
        /// Makes the USB init failure dialog appear at most once per process; nothing in this class
        /// resets it.
        /// </summary>
        private static bool m_bUsbInitFailureMessageHasBeenDisplayed = false;
        private static bool m_bLocalAdapterSetupVerified = false;

        /// <summary>
        /// The init worker: non-null from InitIntellonApi until the worker ends, which blocks a
        /// second start. The worker clears it itself unless the app is terminating.
        /// </summary>
        private static Thread m_WorkerThread_IntellonApiInit = null;
        public static event EventHandler IntellonApiInitCompleteEvent;

        private static bool m_bNetworkEventsRegistered = false;
        /// <summary>
        /// Powerline NIC seen at the last address-change event or init; compared by Id to tell a
        /// new adapter from an unchanged one.
        /// </summary>
        private static NetworkInterface m_HomePlugNic = null;

        /// <summary>
        /// Stop request for the worker loop; IntellonApi_Close sets it together with
        /// ApiThreadShutdown so the worker both leaves its loop and wakes from its wait.
        /// </summary>
        private static bool m_IntellonApiThread_Stop = false;
        /// <summary>
        /// Manual-reset event: once set it stays signalled, so the worker resets it at start and
        /// after an internal close, otherwise every later wait would return at once.
        /// </summary>
        private static ManualResetEvent ApiThreadShutdown = new ManualResetEvent(false);
        /// <summary>
        /// Makes the Turbo firmware check run once per process.
        /// </summary>
        private static bool bTurboFirmwareCheckDone = false;

        #endregion

        /// <summary>
        /// Runs before any static member is used, so the default key is ready for every comparison;
        /// if encryption fails, GenerateIntellonNEK logs, shows a message box and leaves the array
        /// as allocated.
        /// </summary>
        static CIntellonUtils()
        {
            m_u8EncryptedKey_Default = new byte[8];
            GenerateIntellonNEK("DEFAULT_POWERLINE_PASSWORD", ref m_u8EncryptedKey_Default);
        }

        private CIntellonUtils()
        {
        }

        /// <summary>
        /// Returns the discovered adapter state to its start values after an adapter is removed or
        /// replaced. It leaves alone the worker thread, m_HomePlugNic, both stored keys, the
        /// adapter info array and the shown-message flag; callers pair it with IntellonApi_Close.
        /// </summary>
        private static void InitializeParameters()
        {
            m_bIntellonInitDone = false;
            m_bIntellonApiReady = false;
            m_bWiUsbIntellonDevice = false;
            m_totalIntellonDeviceNum = 0;
            m_usbIntellonDeviceNum = 0;
            m_ethIntellonDeviceNum = 0;
            m_strDhcpPreIP = null;
            m_strUsbIP172 = null;
            m_strUsbIP169 = null;
            m_strUsbMask172 = null;
            m_strUsbMask169 = null;
            m_strUsbMac = null;
            m_UsbIPNum = 0;
            m_UsbNum = 0;
            m_strLocalAdapterIpAddress = null;
            m_strLocalAdapterMacAddress = null;
            m_strLocalAdapterSubnetMask = null;
            m_u8NumIntellonAdapters = 0;
            m_bLocalAdapterSetupVerified = false;
        }

        #region Properties

        /// <summary>
        /// The public setter lets other code mark the API ready or not; InitIntellonApi_Wait and
        /// GetHomePlugNic rely on this flag without asking the native side.
        /// </summary>
        public static bool bIntellonApiReady
        {
            get { return m_bIntellonApiReady; }
            set { m_bIntellonApiReady = value; }
        }

        /// <summary>
        /// True after any finished attempt, so it answers "has init run" rather than "did init
        /// succeed".
        /// </summary>
        public static bool bIntellonInitDone
        {
            get { return m_bIntellonInitDone; }
        }

        /// <summary>
        /// These setters write the same fields that DhcpGetNetInfo fills through out parameters, so
        /// a value set here is replaced by the next SetupDhcpServer call or verification refetch.
        /// </summary>
        public static string strDhcpPreIP
        {
            get { return m_strDhcpPreIP; }
            set { m_strDhcpPreIP = value; }
        }

        public static string strUsbIP172
        {
            get { return m_strUsbIP172; }
            set { m_strUsbIP172 = value; }
        }

        public static string strUsbIP169
        {
            get { return m_strUsbIP169; }
            set { m_strUsbIP169 = value; }
        }

        public static string strUsbMask172
        {
            get { return m_strUsbMask172; }
            set { m_strUsbMask172 = value; }
        }

        public static string strUsbMask169
        {
            get { return m_strUsbMask169; }
            set { m_strUsbMask169 = value; }
        }

        public static string strUsbMac
        {
            get { return m_strUsbMac; }
            set { m_strUsbMac = value; }
        }

        public static int UsbIPNum
        {
            get { return m_UsbIPNum; }
            set { m_UsbIPNum = value; }
        }

        public static int UsbNum
        {
            get { return m_UsbNum; }
            set { m_UsbNum = value; }
        }

        /// <summary>
        /// Written only by the init worker and cleared by IntellonApi_Close.
        /// </summary>
        public static bool bWiUsbIntellonDevice
        {
            get { return m_bWiUsbIntellonDevice; }
        }

        public static int TotalIntellonDeviceNum
        {
            get { return m_totalIntellonDeviceNum; }
        }

        public static int UsbIntellonDeviceNum
        {
            get { return m_usbIntellonDeviceNum; }
        }

        public static int EthIntellonDeviceNum
        {
            get { return m_ethIntellonDeviceNum; }
        }

        static bool m_bResetIntellonFlag = false;
        public static bool bResetIntellonFlag
        {
            get { return m_bResetIntellonFlag; }
            set { m_bResetIntellonFlag = value; }
        }

        #endregion

        #region Intellon API Routines

        /// <summary>
        /// Closes the native API only if it was opened, then asks a running worker to stop by
        /// setting the stop flag and signalling its wait event. It clears the ready and done flags
        /// and device counts, but not the USB address fields, which InitializeParameters handles,
        /// nor m_WorkerThread_IntellonApiInit, which the worker clears when it ends.
        /// </summary>
        public static void IntellonApi_Close()
        {
            if (m_bIntellonApiReady)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Closing Intellon API"), false);
                SyriRen.Evrotec.Interop.CCamMaint.IntellonApi_Close();
            }

            // The worker is not joined: it sees the request only when its current wait or native
            // call returns, and until it ends InitIntellonApi will not start another.
            if (m_WorkerThread_IntellonApiInit != null)
            {
                m_IntellonApiThread_Stop = true;
                ApiThreadShutdown.Set();
            }

            m_bIntellonInitDone = false;
            m_bIntellonApiReady = false;
            m_bWiUsbIntellonDevice = false;
            m_totalIntellonDeviceNum = 0;
            m_usbIntellonDeviceNum = 0;
            m_ethIntellonDeviceNum = 0;
        }

        /// <summary>
        /// Shows the USB failure dialog at most once. The early returns for the first-run wizard
        /// and the non-HomePlug connection type don't set the flag, so a later call can still show
        /// it.
        /// </summary>
        public static void DisplayUsbInitFailureMessage()
        {
            if (m_bUsbInitFailureMessageHasBeenDisplayed == true)
                return;

            if (G.MainForm.bFirstRunWizardActive == true)
                return;

            if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
                return;

            // Flag set before the modal box opens, so a second call made while the box is up
            // returns at once.
            m_bUsbInitFailureMessageHasBeenDisplayed = true;

            G.MainForm.ShowModalMessageBox(Resources.Intellon_UsbInitFailure_Msg, Resources.Intellon_UsbInitFailure_Title,
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Blocking wait for the API: true at once if ready, false at once for non-HomePlug;
        /// otherwise it starts the worker if none exists and polls every 100 ms for up to 25
        /// seconds. Example: the worker becomes ready after 3.2 seconds, so about 33 polls pass; if
        /// it is not ready by the deadline it logs, may show the failure dialog, and returns false.
        /// </summary>
        public static bool InitIntellonApi_Wait()
        {
            if (bIntellonApiReady)
                return true;

            if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
                return false;

            if (m_WorkerThread_IntellonApiInit == null)
            {
                InitIntellonApi();
            }

            long TimeNow, TimeEnd;
            // Deadline in DateTime ticks: 25 times the ticks-per-second constant ahead of now.
            TimeEnd = DateTime.Now.Ticks + (25 * C.s64_100NS_Per_Second);
            do
            {
                // Sleeps before the first check, so even an API that becomes ready at once costs
                // at least 100 ms here.
                System.Threading.Thread.Sleep(100);
                TimeNow = DateTime.Now.Ticks;
            } while ((bIntellonApiReady == false) && (TimeNow < TimeEnd));

            // Re-checked because the loop also ends when the deadline passes.
            if (!bIntellonApiReady)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "InitIntellonApi_Wait(), Unable to initialize the powerline network."), true);
                DisplayUsbInitFailureMessage();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the init worker at most once at a time. For the non-HomePlug setting it starts
        /// nothing, but it fires IntellonApiInitCompleteEvent synchronously and marks init done, so
        /// listeners waiting for completion are released.
        /// </summary>
        public static void InitIntellonApi()
        {
            if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Ignoring InitIntellonApi() because of user's Network Connection Type setting"), false);

                if (IntellonApiInitCompleteEvent != null)
                    IntellonApiInitCompleteEvent(null, EventArgs.Empty);

                m_bIntellonInitDone = true;
                return;
            }

            // A worker already exists, running or not yet cleared, so this call does nothing;
            // IntellonApi_Close only asks it to stop.
            if (m_WorkerThread_IntellonApiInit != null)
                return;

            // Cleared before the start so a stop request left by an earlier close doesn't end the
            // new worker's loop immediately.
            m_IntellonApiThread_Stop = false;
            m_WorkerThread_IntellonApiInit = new Thread(IntellonApi_Init_NewThread);
            m_WorkerThread_IntellonApiInit.Name =
                String.Format(CultureInfo.InvariantCulture, "InitIntellonApiThread");
            m_WorkerThread_IntellonApiInit.Priority = ThreadPriority.BelowNormal;
            // Background thread, so it does not keep the process alive at exit.
            m_WorkerThread_IntellonApiInit.IsBackground = true;

            // Started under G.Lock_ThreadCreation, serialising this start with other code that
            // holds the same lock.
            lock (G.Lock_ThreadCreation)
            {
                m_WorkerThread_IntellonApiInit.Start();
            }
        }
        #endregion DHCP Server

        #region HomePlug Event routines

        /// <summary>
        /// Availability changes are subscribed but do nothing; all handling happens on address
        /// changes.
        /// </summary>
        private static void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
        }

        public static event EventHandler OnDhcpServerSetupSuccess;
        /// <summary>
        /// Refreshes the USB net info from the native DHCP code. When both the USB MAC and first
        /// USB address are known, it copies them into the local adapter fields, starts the DHCP
        /// server on that address and raises OnDhcpServerSetupSuccess asynchronously. It returns
        /// quietly while the app terminates, and is run on adapter arrival, after a failed address
        /// search and after new static addresses are set.
        /// </summary>
        public static void SetupDhcpServer()
        {
            if (G.bAppTerminating == true)
                return;

            bool bOk;
            // The out arguments target the static fields directly, so every other caller sees the
            // new values as soon as this call returns.
            bOk = CCamMaint.DhcpGetNetInfo(out CIntellonUtils.m_strDhcpPreIP, out CIntellonUtils.m_strUsbMac,
                out CIntellonUtils.m_strUsbIP172, out CIntellonUtils.m_strUsbIP169,
                out CIntellonUtils.m_strUsbMask172, out CIntellonUtils.m_strUsbMask169,
                out CIntellonUtils.m_UsbIPNum, out CIntellonUtils.m_UsbNum);

            if (bOk == false)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "DHCP server not started, failure in DhcpGetNetInfo"), true);
                return;
            }

            // Both values are needed: the MAC names the adapter and the first address is where the
            // server listens. The MAC test comes first, so when both are missing the MAC message
            // is the one logged.
            if ((CIntellonUtils.m_strUsbMac != null) && (CIntellonUtils.m_strUsbIP172) != null)
            {
                m_strLocalAdapterIpAddress = m_strUsbIP172;
                m_strLocalAdapterMacAddress = m_strUsbMac;
                m_strLocalAdapterSubnetMask = m_strUsbMask172;

                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "DHCP Server starting on IP {0} ",
                    strUsbIP172), false);
                SyriRen.Evrotec.Interop.CCamMaint.DhcpServerStart(strUsbIP172);

                // Raised on another thread through EventHelper, with G.EvrotecEventLog passed in,
                // so handlers must not assume the caller's thread.
                EventHelper.FireEventAsync<EventHandler, EventArgs>
                    (OnDhcpServerSetupSuccess, null, EventArgs.Empty, G.EvrotecEventLog);
            }
            // Diagnose the reason for the error
            else if (strUsbMac == null)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "DHCP server not started, null USB MAC address, USB IP172 {0}",
                    strUsbIP172), true);
                return;
            }
            else if (strUsbIP172 == null)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "DHCP server not started, USB MAC {0}, null USB IP172",
                    strUsbMac), true);
                return;
            }
            else
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "DHCP server not started, both USB MAC and USB IP172 null"), true);
                return;
            }
        }

        public static event HomePlugNicEventHandler OnHomePlugNicEvent;
        /// <summary>
        /// Runs on a system notification thread whenever any local address changes. It classifies
        /// the change by comparing the current powerline NIC with m_HomePlugNic: a new or different
        /// adapter, an unplugged adapter, or no change. The first two rebuild the setup and boot
        /// out every camera so discovery starts fresh; no change just tells UPnP to refresh its
        /// address list and rescan.
        /// </summary>
        public static void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            // GetHomePlugNic's fallback needs the API ready, so while the API is down only a USB
            // adapter found through the registry counts here.
            NetworkInterface homePlugNic = GetHomePlugNic();

            if (homePlugNic != null)
            {
                // Compared by Id, so swapping one powerline adapter for another counts as a new
                // adapter even without an unplug event in between.
                if (m_HomePlugNic == null
                    || (m_HomePlugNic.Id != homePlugNic.Id))
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "HomePlug adapter plug-in event"), false);
                    // A previous adapter was known, so its API session and discovered addresses
                    // are torn down before the new adapter is set up.
                    if (m_HomePlugNic != null)
                    {
                        IntellonApi_Close();
                        InitializeParameters();
                    }

                    // Deferring new setup in Vista or Windows 7 was meant to avoid a race condition
                    // between when this callback occurs and when Network Connections control panel applet
                    // reports it.  However, this delay may not be needed since we now explicitly set
                    // the DHCP pre-IP address.
                    
                    m_HomePlugNic = homePlugNic;
                    // Because the Network Connections control panel applet in Vista and Windows 7
                    // takes seconds to update after the notification that a Homeplug NIC arrived,
                    // wait a bit
                    if (SyriRen.Interop.UAC.IsVistaOrLater)
                        Thread.Sleep(5000);
                    else
                        Thread.Sleep(1000);
                    // The sleep above blocks this notification thread for 5 or 1 seconds before
                    // the DHCP query, giving the OS time to report the new adapter's addresses.
                    SetupDhcpServer();

                    // After setting up the DHCP address pool to match the new
                    // adapter, let UPnP discover all the cameras again
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Booting out all cameras, on network adapter change (USB plugged-in)"), false);
                    // Subscribed before the boot-out so the completion can't be missed; the
                    // handler removes itself, so it runs once per boot-out. Discovery stays
                    // inhibited until that handler calls RemoveRef, which keeps the AddRef and
                    // RemoveRef counts balanced.
                    G.CameraMgr.BootOutAllCamerasComplete += CameraMgr_BootOutAllCamerasComplete_NetworkAddressChanged;
                    G.CameraMgr.InhibitCameraDiscovery_AddRef();
                    G.CameraMgr.UPnP_BootOutAllCameras();
                }
                else
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "UPnP: Updating IP address list on network adapter change (SyriRen USB present, status not changed)"), false);
                    // Same adapter as before: no re-init, UPnP just picks up the new address list
                    // and rescans with the fixed arguments.
                    SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPNetworkChanged();
                    SyriRen.Evrotec.Interop.WiUPnPInterface.WiRescan(4, 4000, 4000);
                }
            }
            else
            {
                if (m_HomePlugNic != null)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "HomePlug adapter un-plug event"), true);
                    // Cleared first so the completion handler sees no adapter and takes its
                    // stop-DHCP, Lost branch.
                    m_HomePlugNic = null;

                    // Shut down Intellon USB candidate API, to cause further searches not
                    // to use this USB device
                    IntellonApi_Close();
                    InitializeParameters();
                    
                    // After removing the USB powerline adapter, let UPnP discover all the cameras again
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Booting out all cameras, on network adapter change (USB unplugged)"), false);
                    // Same subscribe, inhibit and boot-out sequence as on arrival; the completion
                    // handler decides what to do from m_HomePlugNic.
                    G.CameraMgr.BootOutAllCamerasComplete += CameraMgr_BootOutAllCamerasComplete_NetworkAddressChanged;
                    G.CameraMgr.InhibitCameraDiscovery_AddRef();
                    G.CameraMgr.UPnP_BootOutAllCameras();
                }
                else
                {
                    // No adapter before and none now: only refresh UPnP's address list and rescan.
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "UPnP: Updating IP address list on network adapter change (SyriRen USB not present, status not changed)"), false);
                    SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPNetworkChanged();
                    SyriRen.Evrotec.Interop.WiUPnPInterface.WiRescan(4, 4000, 4000);
                }
            }
        }


        /// <summary>
        /// Runs when the camera boot-out started by an adapter arrival or removal finishes. It
        /// unsubscribes itself first, then either starts the API and raises Found, or stops the
        /// DHCP server and raises Lost. In both cases it restarts the UPnP control point, lifts the
        /// discovery inhibit taken before the boot-out and rescans.
        /// </summary>
        public static void CameraMgr_BootOutAllCamerasComplete_NetworkAddressChanged
            (object sender, EventArgs e)
        {
            // We only want to set up UPnP Control Point when the core DLL XML parser
            // is not active.  Remove the callback event here so that it won't occur again.
            G.CameraMgr.BootOutAllCamerasComplete -= CameraMgr_BootOutAllCamerasComplete_NetworkAddressChanged;

            // m_HomePlugNic was set or cleared by the address-change handler, so it tells which of
            // the two events led here.
            if (m_HomePlugNic != null)
            {
                // In response to a USB HomePlug device being attached, start the Intellon API.

                InitIntellonApi();

                // Raised after InitIntellonApi has only started the worker, so listeners may hear
                // Found before the API is ready.
                EventHelper.FireEventAsync<HomePlugNicEventHandler, HomePlugNicEventArgs>
                    (OnHomePlugNicEvent, null, new HomePlugNicEventArgs(HomePlugNicEventArgs.EventTypes.Found),
                    G.EvrotecEventLog);
            }
            else
            {
                SyriRen.Evrotec.Interop.CCamMaint.DhcpServerStop();

                EventHelper.FireEventAsync<HomePlugNicEventHandler, HomePlugNicEventArgs>
                    (OnHomePlugNicEvent, null, new HomePlugNicEventArgs(HomePlugNicEventArgs.EventTypes.Lost),
                    G.EvrotecEventLog);

            }

            // After BootOutAllCameras() is done, restart UPnP discovery.  The
            // BootOutAllCameras function might be called to initiate this chain
            // of events right before the core DLL is exiting, so UPnP may no longer
            // be running, and may inadvertently be shutdown again by the Shutdown
            // chain of events.
            SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPShutdown();
            // Shutdown followed by startup, both unconditional, so the control point ends up
            // running on the current addresses whether or not it was running before.
            SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPStartUp();

            // Some USB HomePlug devices don't get reported as a network interface.
            // Network connect sometimes only shows a "VPN Connection" too.  For
            // these USB HomePlug devices, a WiRescan() right after we detect a
            // NetworkAddressChange event, assumedly means these cameras detected
            // via UPnP only count as HomePlug cameras.
            G.CameraMgr.InhibitCameraDiscovery_RemoveRef();
            // The inhibit is lifted before the rescan, matching the AddRef taken before the
            // boot-out.
            SyriRen.Evrotec.Interop.WiUPnPInterface.WiRescan(4, 4000, 4000);
        }
        #endregion HomePlug Event routines

        #region Stable 2.1 Turbo Adapter Routines

        /// <summary>
        /// Checks once per process, after init has completed, whether the local adapter reports
        /// itself as a Turbo device with firmware older than 1.8, and if so tells the user in a
        /// modal box and logs it. The done flag is set before the query, so a failing native call
        /// or an exception is never retried.
        /// </summary>
        public static void CheckForTurboAdapterFirmwareVersion()
        {
            if (m_bIntellonInitDone == false)
                return;

            if (bTurboFirmwareCheckDone == true)
                return;
            bTurboFirmwareCheckDone = true;

            string FwVer = String.Empty, DpVer = String.Empty;
            byte[] MAC = new byte[6];
            byte[] PLMAC = new byte[6];

            IntPtr PMAC = IntPtr.Zero;
            IntPtr PPLMAC = IntPtr.Zero;

            // Native code writes two 6-byte MAC buffers; finally frees them whether the query
            // succeeds or throws.
            try
            {
                PMAC = System.Runtime.InteropServices.Marshal.AllocHGlobal
                        (6 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));
                PPLMAC = System.Runtime.InteropServices.Marshal.AllocHGlobal
                        (6 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));

                SyriRen.Evrotec.Interop.CCamMaint.GetActivateDeviceInfo (PMAC, PPLMAC, out DpVer, out FwVer);
                System.Runtime.InteropServices.Marshal.Copy(PMAC, MAC, 0, 6);
                System.Runtime.InteropServices.Marshal.Copy(PPLMAC, PLMAC, 0, 6);
            }
            finally
            {
                if (PPLMAC != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(PPLMAC);
                    PPLMAC = IntPtr.Zero;
                }
                if (PMAC != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(PMAC);
                    PMAC = IntPtr.Zero;
                }
            }

            // Case-insensitive match on the device type text the adapter reports; any other type
            // skips the version check.
            if (String.Compare(DpVer, "Turbo", true, CultureInfo.InvariantCulture) == 0)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Using HomePlug Turbo adapter, firmware version {0}", FwVer), false);

                // Only versions starting with a digit and containing a dot are parsed, and only a
                // version with exactly one dot is compared; one like 1.8.2 passes without comment.
                if (Char.IsDigit(FwVer[0]) && FwVer.Contains("."))
                {
                    string[] FwVerParts = FwVer.Split('.');
                    bool bOld = false;
                    if (FwVerParts.GetLength (0) == 2)
                    {
                        Byte Major, Minor;
                        // Convert.ToByte throws for a part that isn't a whole number from 0 to
                        // 255; this method catches no such exception.
                        Major = System.Convert.ToByte((FwVerParts[0]), CultureInfo.InvariantCulture);
                        Minor = System.Convert.ToByte((FwVerParts[1]), CultureInfo.InvariantCulture);

                        // Old means major 0, or major 1 with minor below 8. Examples: 1.7 is old;
                        // 1.8 and 1.10 are not, since the parts compare as numbers; 0.9 is old;
                        // 2.0 is not.
                        if (Major < 1)
                            bOld = true;    // Major = 0
                        else if ((Major == 1) && (Minor < 8))
                            bOld = true;    // Major = 1, Minor < 8

                        if (bOld)
                        {
                            String Message = String.Empty;
                            Message += String.Format(CultureInfo.CurrentCulture,
                                Resources.Intellon_OldTurbo_Msg, FwVer) +
                                System.Environment.NewLine + System.Environment.NewLine;

                            G.MainForm.ShowModalMessageBox(Message,
                                Resources.Intellon_OldTurbo_Title, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);

                            G.MsgToEventLog(
                                String.Format(CultureInfo.InvariantCulture,
                                "Incompatible Turbo firmware version of {0}.{1}", Major, Minor),
                                true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegate used to run LocalAdapter_AssignIpAddress on the thread pool through
        /// BeginInvoke.
        /// </summary>
        private delegate void LA_AIPA(string strNicMac, int IPNum);
        /// <summary>
        /// Init worker: tries the native init up to twice, one second apart, while the app runs and
        /// no stop was asked. On success it records device counts and adapter info, reads the
        /// third-party key when no USB device is present, raises IntellonApiInitCompleteEvent and
        /// then idles in 10-second waits until closed or terminating, since TryCount grows only on
        /// failures. On exit it clears the ready and done flags and, unless terminating, raises the
        /// completion event with null arguments and clears the thread field.
        /// </summary>
        private static void IntellonApi_Init_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            // Waking on either the app terminating event or ApiThreadShutdown lets shutdown and
            // IntellonApi_Close cut any wait short.
            WaitHandle[] WaitHandles = new WaitHandle[]
                    { G.EvrotecTerminatingEvent, ApiThreadShutdown};
            // Reset so a signal left by a previous worker's close doesn't end this worker's first
            // wait at once.
            ApiThreadShutdown.Reset();

            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "Intellon init starting..."), false);

            uint TryCount;
            uint MaxTryCount;

            TryCount = 0;
            MaxTryCount = 2;
            // Example: no device on either try gives TryCount 1 after the first, a one-second
            // wait, TryCount 2 after the second, another wait, and the loop ends about two seconds
            // in.
            while ((TryCount < MaxTryCount) && (G.bAppTerminating == false) && (m_IntellonApiThread_Stop == false))
            {
                // Setup Intellon API in event mode.  Windows 7, which did not verifying the new IP address
                // after dropping down to a 192.168.200.200 address if the old address had not expired, appeared
                // to benefit from a wait between the reset and when verifying the near address.

                if (m_bIntellonApiReady == false)
                {
                    if (TryCount > 0)
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Retrying Intellon init, try # {0}", (TryCount + 1)), true);

                    // Returns the total device count and fills the USB and Ethernet counts; zero
                    // means no powerline device answered.
                    m_totalIntellonDeviceNum =
                        SyriRen.Evrotec.Interop.CCamMaint.IntellonApi_Init(out m_usbIntellonDeviceNum, out m_ethIntellonDeviceNum);

                    // Because the old Metallic Speedy used to have a bug causing it to hang
                    // under some circumstances, and because only one USB powerline adapter can
                    // function at one time, it is best for Command Center to exit if the user
                    // plugs in a new USB powerline adapter (which will start another
                    // copy of Command Center.
                    if (m_totalIntellonDeviceNum > 0)
                    {
                        // No USB device: the device is a third-party Ethernet adapter, whose
                        // address details come from GetThirdNetInfo and go into the local adapter
                        // properties.
                        if (m_usbIntellonDeviceNum == 0)
                        {
                            m_bWiUsbIntellonDevice = false;

                            string strPlMac = null;
                            string strPlIpAddr = null;
                            string strPlIpMask = null;
                            SyriRen.Evrotec.Interop.CCamMaint.GetThirdNetInfo(out strPlMac, out strPlIpAddr, out strPlIpMask);

                            // Display non-USB Ethernet adapter information to the
                            // event log
                            strLocalAdapterIpAddress = strPlIpAddr;
                            strLocalAdapterMacAddress = strPlMac;
                            strLocalAdapterSubnetMask = strPlIpMask;
                        }
                        else if (m_usbIntellonDeviceNum == 1)
                        {
                            // Exactly one USB adapter: DHCP setup is left to the address-change
                            // completion path.
                            m_bWiUsbIntellonDevice = true;

                            // NOTE: Calling SetupDhcpServer here would be
                            // redundant - it is called from our
                            // CameraMgr_BootOutAllCamerasComplete_NetworkAddressChanged
                            // callback.
                        }
                        else
                        {
                            // Two or more USB adapters: the count is logged, shown in a stop
                            // dialog, and the main form is asked to shut down.
                            string Msg;

                            Msg = String.Format(CultureInfo.InvariantCulture,
                                "Command Center detected {0} SyriRen USB powerline adapters, and must exit.",
                                m_usbIntellonDeviceNum);
                            G.MsgToEventLog(Msg, true);

                            Msg = String.Format(CultureInfo.CurrentCulture,
                                Resources.Intellon_MoreThanOneUsbError_Msg, m_usbIntellonDeviceNum);
                            G.MainForm.ShowModalMessageBox(Msg,
                                Resources.Intellon_MoreThanOneUsbError_Title,
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);

                            G.MainForm.ShutDown(true);
                        }

                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Intellon init successful"), false);

                        // Ready and done are set before the adapter query and NEK read below,
                        // because GetCurrentNEK calls InitIntellonApi_Wait, which would otherwise
                        // poll on this same thread for its full timeout.
                        m_bIntellonApiReady = true;
                        m_bIntellonInitDone = true;

                        // Fills the MAC table read by GetMatchingAdapter and by GetHomePlugNic's
                        // fallback search, which runs on the next line.
                        GetIntellonLocalAdaptersInfo();
                        m_HomePlugNic = GetHomePlugNic();

                        if (m_usbIntellonDeviceNum == 0)
                        {
                            m_u8EncryptedKey_3rd = new byte[8];
                            m_bIntellonApiReady = true;
                            // For a third-party device bWiUsbIntellonDevice is false here, so the
                            // NEK is read in that mode; on failure the saved key becomes null
                            // until the Begin search mode reads it again.
                            if (GetCurrentNEK(bWiUsbIntellonDevice, ref m_u8EncryptedKey_3rd) == false)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Can't read 3rd party HomePlug NEK. Can't set the powerline password on third party device"), true);
                                m_u8EncryptedKey_3rd = null;
                            }
                        }

                        // Raised synchronously on this worker thread, so its handlers finish
                        // before the worker starts waiting.
                        if (IntellonApiInitCompleteEvent != null)
                        {
                            EventArgs e = new EventArgs();
                            IntellonApiInitCompleteEvent(null, e);
                        }
                    }
                    else    // No devices found
                    {
                        // Failure: count the try, close the API, which also flags this worker to
                        // stop, then undo that stop flag and event so the loop can make its second
                        // attempt.
                        TryCount++;
                        IntellonApi_Close();
                        // Keep this thread's retry loop running after closing the API
                        m_IntellonApiThread_Stop = false;
                        ApiThreadShutdown.Reset();
                    }
                }

                // Done is set after every pass, success or not, so bIntellonInitDone shows that an
                // attempt finished.
                m_bIntellonInitDone = true;
                // Ready: idle in 10-second waits. Not ready: a one-second pause before the next
                // try. Either wait ends early on termination or a close.
                if (m_bIntellonApiReady)
                    WaitHandle.WaitAny(WaitHandles, 10000, false);  // Exit if ApiThreadShutdown "wakes", or after timeout
                else
                    WaitHandle.WaitAny(WaitHandles, 1000, false);   // Exit if ApiThreadShutdown "wakes", or after timeout
            }

            if (m_bIntellonApiReady)
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Terminating Intellon API thread"), false);
            else
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Terminating Intellon API init attempts"), false);

            // Reset so a worker started by a later InitIntellonApi doesn't see this close signal.
            ApiThreadShutdown.Reset();

            m_bIntellonApiReady = false;
            m_bIntellonInitDone = false;

            // If thread is ending due to Intellon API failure, tell listeners
            // that we are done waiting for Intellon's API.  We don't want to
            // cause listeners to wait for something that isn't going to occur.
            if (G.bAppTerminating == false)
            {
                // Raised with a null sender and null EventArgs, unlike the success call, so
                // handlers must not dereference e.
                if (IntellonApiInitCompleteEvent != null)
                {
                    IntellonApiInitCompleteEvent( null, null);
                }
                // Cleared only when the app is not terminating; at termination the field keeps the
                // finished thread and InitIntellonApi will not start another.
                m_WorkerThread_IntellonApiInit = null;
            }
        }

        /// <summary>
        /// Finds the local powerline NIC. First it reads each interface's Connection key in the
        /// registry and takes the first whose PnpInstanceID starts with the fixed USB device
        /// prefix, ignoring case. If none matches and the connection type allows powerline, it asks
        /// the powerline API for an adapter and matches that adapter's NIC MAC against the
        /// interfaces' physical addresses. Returns null when neither search finds one.
        /// </summary>
        public static NetworkInterface GetHomePlugNic()
        {
            NetworkInterface homePlugNic = null;

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface ni in nics)
            {
                if (ni != null)
                {
                    string nicId = ni.Id;
                    RegistryKey rk = Registry.LocalMachine;
                    // Fixed network class path plus the interface Id plus Connection; the doubled
                    // braces in the format string come out as single braces.
                    string s = String.Format(CultureInfo.InvariantCulture,
                        @"SYSTEM\CurrentControlSet\Control\Network\{{4D36E972-E325-11CE-BFC1-08002BE10318}}\"
                        );
                    s = s + nicId + String.Format(CultureInfo.InvariantCulture,
                        @"\Connection");
                    if (rk != null)
                    {
                        try
                        {
                            RegistryKey rk1 = rk.OpenSubKey(s);
                            if (rk1 != null)
                            {
                                string PnpInstanceID = (string)rk1.GetValue("PnpInstanceID");
                                if ((PnpInstanceID != null)
                                    && (PnpInstanceID.StartsWith(@"USB\VID_09E1&PID_5121", true, CultureInfo.InvariantCulture)))
                                {
                                    homePlugNic = ni;
                                    break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed registry read for one interface is logged and the search
                            // moves on to the next interface.
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Unexpected exception in IntellonUtils.GetHomePlugNic looking at NIC with ID {0}: {1}",
                                nicId, ex), true);
                        }
                    }
                }
            }

            if ((homePlugNic == null)
                && (G.MainForm.NetworkConnectionType != CMainForm.NetworkConnectionTypes.NonHomePlug))
            {
                // If the Intellon USB device isn't found via NIC enumeration, it might be a
                // an Intellon Ethernet device.  If its connected via an Ethernet-to-USB adapter,
                // let the CCamera class know via a call to FindPlMac.
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "GetHomePlugNic:  No HomePlug USB device found, searching Intellon API for HomePlug Ethernet device"), false);
                // The fallback needs the API ready; during start-up or after a close it logs and
                // returns null.
                if (bIntellonApiReady)
                {
                    // All filters off: the first non-null table entry, but only once
                    // m_strDhcpPreIP is known; before that GetMatchingAdapter returns null.
                    IntellonAdapterInfo AdapterInfo = GetMatchingAdapter(false, false, false, false);
                    if (AdapterInfo == null)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "GetHomePlugNic:GetMatchingAdapter found no HomePlug adapters"), true);
                        return null;
                    }

                    // Colons removed because PhysicalAddress.ToString() writes the hex digits
                    // without separators; the match is then an exact string comparison.
                    string Nic = AdapterInfo.strNicMac.Replace(":", "");
                    foreach (NetworkInterface ni in nics)
                    {
                        PhysicalAddress pa = ni.GetPhysicalAddress();
                        if (pa.ToString() == Nic)
                        {
                            homePlugNic = ni;
                            break;
                        }
                    }

                    if (homePlugNic == null)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "GetHomePlugNic:  Intellon API ready, but no HomePlug NIC found."), true);
                    }
                    else
                    {
                        // Can't do FormDebugLog here since it will interfere with
                        // deadlock avoidance; debug info goes to the event log instead
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Found HomePlug device, NIC MAC {0}, PL MAC {1}",
                            AdapterInfo.strNicMac, AdapterInfo.strPlMac), false);
                    }
                }
                else
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "GetHomePlugNic:  none found because bIntellonApiReady was false."), true);
                }
            }
            return homePlugNic;
        }


        /// <summary>
        /// Tells OnHomePlugNicEvent listeners whether the powerline adapter was found or lost.
        /// </summary>
        public class HomePlugNicEventArgs : EventArgs
        {
            public enum EventTypes { Lost, Found };

            private EventTypes m_EventType;

            public HomePlugNicEventArgs(EventTypes type)
            {
                m_EventType = type;
            }
            public EventTypes EventType
            {
                get { return m_EventType; }
            }
        }

        public delegate void HomePlugNicEventHandler(object sender, HomePlugNicEventArgs e);

        #endregion

        #region Set powerline password support routines

        /// <summary>
        /// Delegate used to run SetPowerlinePassword_NewThread on the thread pool.
        /// </summary>
        private delegate void SPP(string strPlainTextPwd, byte[] u8EncryptedKey, SetPasswordModes setPasswordMode);
        /// <summary>
        /// Return codes of CEncrypt.EncryptPassword; any value other than Success, listed here or
        /// not, takes the error branch below.
        /// </summary>
        private enum EncryptPasswordReturnValue { Success = 1, PasswordTooShort = -1, PasswordTooLong = -2, InvalidCharacterInPassword = -3 };

        /// <summary>
        /// Turns a plain-text password into the 8-byte network key through native CEncrypt. The
        /// caller supplies the array, which must hold at least 8 bytes, and it is written only on
        /// success. An error code is logged and shown in a message box naming the allowed length
        /// range; an exception is only logged. The native buffer is freed in every case.
        /// </summary>
        static public void GenerateIntellonNEK (string strPlain, ref byte[] u8Binary)
        {
            IntPtr pWordBuf = IntPtr.Zero;
            try
            {
                pWordBuf = System.Runtime.InteropServices.Marshal.AllocHGlobal
                        (8 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));
                EncryptPasswordReturnValue ret = (EncryptPasswordReturnValue)
                    CEncrypt.EncryptPassword (strPlain, pWordBuf);

                if (ret == EncryptPasswordReturnValue.Success)
                {
                    System.Runtime.InteropServices.Marshal.Copy(pWordBuf, u8Binary, 0, 8);
                }
                else
                {
                    // Error in password encryption
                    G.EvrotecEventLog.Write (SyriRen.Logging.LogLevel.E,
                        String.Format (CultureInfo.InvariantCulture,
                            "{0}, CEncrypt.EncryptPassword returned {1}",
                            System.Reflection.MethodInfo.GetCurrentMethod ().Name, ret));
                    MessageBox.Show (String.Format(CultureInfo.CurrentCulture,
                        Resources.InvalidPassword_Suggest, C.s16PwdLen_Min, C.s16PwdLen_Max),
                        Resources.InvalidPassword_Title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            catch (Exception e)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Password:GenerateIntellonNEK, error doing Intellon NEK encryption, {0}",
                    e.Message), true);
            }
            finally
            {
                if (pWordBuf != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pWordBuf);
                    pWordBuf = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Byte-by-byte key comparison: two nulls are equal; one null or different lengths are not;
        /// the loop stops at the first differing byte. Example: keys that differ only in byte 3
        /// compare bytes 0 to 3 and return false.
        /// </summary>
        static public bool CompareNEKs (byte[] left, byte[] right)
        {
            if (left == null && right == null)
                return true;
            if (left == null || right == null || left.Length != right.Length)
                return false;

            int i = left.Length;
            bool f = true;
            for (int j=0; f && j < i; ++j)
            {
                f = (left[j] == right[j]);
            }
            return f;
        }


        /// <summary>
        /// Starts a powerline password change and returns at once. The key is derived on the
        /// calling thread and compared with the default key only to choose the log line and whether
        /// to show the progress box, which is skipped when bSilent or for the default key. The work
        /// runs on a pool thread in SetPowerlinePassword_NewThread, which reports through
        /// G.Password's changed event.
        /// </summary>
        static public void SetPowerlinePassword(string strPlainTextPwd, SetPasswordModes setPasswordMode, bool bSilent)
        {
            byte[] u8EncryptedKey = new byte[8];
            GenerateIntellonNEK(strPlainTextPwd, ref u8EncryptedKey);

            if (CompareNEKs(u8EncryptedKey, m_u8EncryptedKey_Default))
            {
                // This solves a problem where the camera would wind up staying in a state where it had
                // set the new NEK to the default key, but its setting the powerline password to it's
                // own MAC address, so that switching back to DEFAULT PASSWORD (MAC) wouldn't work.
                // The camera would appear to have the right values on the extension page, but couldn't
                // see anything on the powerline.

                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,               
                    "Powerline password changing to default"), false);
            }
            else
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Powerline password changing to user's password"), false);

                // The title is set even in silent mode; only setting the text and showing the box
                // are skipped.
                G.ModelessMsgBox.SetTitle(Resources.Intellon_SetPassword_Title);

                if (bSilent == false)
                { 
                    string MsgText = Resources.Intellon_SetPassword_Msg;
                    G.ModelessMsgBox.SetText(MsgText, false);
                    G.ModelessMsgBox.HideAfterDelay(5000);
                    G.ModelessMsgBox.ProgressBar_Hide();
                    G.ModelessMsgBox.ShowMe();
                }
            }

            // Asynchronous delegate call; the outcome reaches listeners through the
            // password-changed event, not through this caller.
            SPP process = new SPP(SetPowerlinePassword_NewThread);
            (process).BeginInvoke(strPlainTextPwd, u8EncryptedKey, setPasswordMode, null, null);
        }

        /// <summary>
        /// Password change worker. Order: stop recordings, choose the key, disable live view, write
        /// the key to the cameras and the local adapter, then restore live view, discovery and
        /// recording and fire the status. A third-party adapter supports only the two
        /// default-password search modes, swapping in the default key and later its saved key. An
        /// exception anywhere reports Failed, reverts the password and asks for a restart.
        /// </summary>
        static private void SetPowerlinePassword_NewThread(string strPlainTextPwd, byte[] u8EncryptedKey, SetPasswordModes setPasswordMode)
        {
            SyriRenCultureManager.SetThreadCulture();

            // Non-HomePlug setups report Cancelled without touching any device.
            if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
            {
                // Cancel password change event
                G.Password.FirePasswordChangedEventAsync(CPassword.PasswordChangedEventArgs.Status.Cancelled);
                return;
            }

            try
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Powerline password change worker thread beginning ..."), false);
                // May block this pool thread for up to the wait's timeout; if the API never
                // becomes ready the change fails before any camera is touched.
                if (InitIntellonApi_Wait() == false)
                {
                    G.Password.FirePasswordChangedEventAsync(CPassword.PasswordChangedEventArgs.Status.Failed);
                    return;
                }

                // Recording stays inhibited for the whole change; every path below except the
                // exception handler clears this again.
                G.CameraMgr.bInhibitNewRecordings = true;
                // A failure to stop recordings is only logged; the change goes on.
                if (!G.CameraMgr.RecordStop_AllCameras(false))
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Unable to stop all cameras recording before changing password."), true);
                }

                byte[] u8EncryptedKey_ToUse = u8EncryptedKey;

                // Third-party adapter: its own key is saved before the search and restored after
                // it, with the default key used in between.
                if (bWiUsbIntellonDevice == false)
                {
                    if (setPasswordMode == SetPasswordModes.BeginDefaultPasswordDeviceSearch)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Temporarily setting third party HomePlug device to default SyriRen password."), false);

                        if (null == m_u8EncryptedKey_3rd)
                        {
                            m_u8EncryptedKey_3rd = new byte[8];
                        }
                        // The read mode follows bWiUsbIntellonDevice, which is false in this
                        // branch.
                        if (GetCurrentNEK(bWiUsbIntellonDevice, ref m_u8EncryptedKey_3rd) == false)
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Can't read 3rd party HomePlug NEK. Can't set the powerline password on third party device"), true);
                            m_u8EncryptedKey_3rd = null;
                        }
                        // Even when the third-party key couldn't be read, the default key is still
                        // applied, and a later End mode then fails because no key is saved.
                        u8EncryptedKey_ToUse = m_u8EncryptedKey_Default;                        
                    }
                    else if (setPasswordMode == SetPasswordModes.EndDefaultPasswordDeviceSearch)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Restoring third party HomePlug device password."), false);

                        if (null == m_u8EncryptedKey_3rd)
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "SetPowerlinePassword_NewThread unexpected error.  The NEK for the non-SyriRen device has not been retrieved."), false);
                            G.Password.FirePasswordChangedEventAsync(CPassword.PasswordChangedEventArgs.Status.Failed);
                            G.CameraMgr.bInhibitNewRecordings = false;
                            return;
                        }
                        u8EncryptedKey_ToUse = m_u8EncryptedKey_3rd;                        
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "SetPowerlinePassword_NewThread doesn't support the password mode {0}",
                            setPasswordMode), true);
                        G.Password.FirePasswordChangedEventAsync (CPassword.PasswordChangedEventArgs.Status.Failed);
                        G.CameraMgr.bInhibitNewRecordings = false;
                        return;
                    }
                }

                // (2011-06-16) OK to disable Live248 here as of rely on UPnP
                // disappear event to make sure when a camera disappears, all camera
                // are valid (host process waits for a full wiremove & reinvite
                // process to be completed).  Alternatively, could use Live248 disappear
                // events here.
                G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(true);

                // Although we want to force cameras out of SaveSession when setting new
                // passwords, we don't want to do this because it might add more SaveSession
                // commands to the camera control queue, and confuse synchronization.
                G.Password.bAddSinkDisable = true;

                // Stays false until the local adapter accepts the key; the status starts as
                // Failed, so a path that sets no status reports Failed.
                bool bLocalDeviceSettingOk = false;
                CPassword.PasswordChangedEventArgs.Status PasswordChangeStatus =
                    CPassword.PasswordChangedEventArgs.Status.Failed;

                // Begin mode: cameras get the software password and are booted out, then only the
                // local adapter gets the key; the camera-side key preparation is skipped.
                if (setPasswordMode == SetPasswordModes.BeginDefaultPasswordDeviceSearch)
                {
                    // Early mode, launched prior to starting a third party device search
                    G.Password.SetSoftwarePasswordOnAllCameras (strPlainTextPwd, setPasswordMode);

                    // Discovery should not occur while switching between
                    // SyriRen password and third party powerline device password.
                    // Make sure the parameters are set back to their original state
                    // before finishing here.
                    G.CameraMgr.UPnP_BootOutAllCameras();

                    IntPtr pWordBuf = System.IntPtr.Zero;
                    try
                    {
                        pWordBuf = System.Runtime.InteropServices.Marshal.AllocHGlobal
                                (8 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));
                        // Key copied into unmanaged memory for the native call; finally frees the
                        // buffer.
                        System.Runtime.InteropServices.Marshal.Copy(u8EncryptedKey_ToUse, 0, pWordBuf, 8);

                        // Up to five tries with growing pauses of 0, 100, 200, 300 and 400 ms, so
                        // about one second at most; the pause also follows the last failed try.
                        for (int iAttempt=0; iAttempt < 5; iAttempt++)
                        {
                            bLocalDeviceSettingOk = SyriRen.Evrotec.Interop.CCamMaint.SetIntellonPassword_LocalDevice(pWordBuf);
                            
                            if (bLocalDeviceSettingOk == true)
                                break;

                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Error setting password in the HomePlug device at no.{0} try", iAttempt), true);
                            Thread.Sleep(100 * iAttempt);
                        }
                    }
                    finally
                    {
                        if (pWordBuf != System.IntPtr.Zero)
                        {
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(pWordBuf);
                            pWordBuf = System.IntPtr.Zero;
                        }
                    }

                    // Local adapter refused the key: the user is warned and the status is
                    // PartialSuccess, since the cameras were already switched.
                    if (bLocalDeviceSettingOk == false)
                    {
                        string Msg = Resources.Intellon_SetPasswordError_Msg;
                        G.MainForm.ShowModalMessageBox(Msg,
                            Resources.Intellon_SetPasswordError_Title,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        G.MsgToEventLog(Msg, true);
                        PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.PartialSuccess;
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "HomePlug device password change successful"), false);
                        PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.Success;
                    }
                }
                else
                {
                    // Normal operation, setting a new password after Command Center is up and running

                    // First, configure all the SyriRen cameras to accept this new key
                    bool paccck = PrepareAllCamerasToSwitchToNewPassword (u8EncryptedKey_ToUse);

                    // If all the SyriRen cameras successfully accept the new password, tell
                    // the software what it needs to know about the new password, and then
                    // tell all the cameras to switch to the new password
                    
                    // (Bugfix for 1.9.3.6 installation/upgrade problem.  Run the continuation case even 
                    // in the error case for full forced upgrade.)
                    if ((paccck == true) || (setPasswordMode == SetPasswordModes.EndDefaultPasswordDeviceSearch))
                    {
                        // Discovery should not occur while switching between
                        // SyriRen password and third party powerline device password.
                        // Make sure the parameters are set back to their original state
                        // before finishing here.
                        G.Password.SetSoftwarePasswordOnAllCameras (strPlainTextPwd, setPasswordMode);

                        // Once all SyriRen cameras are reconfigured to the new password,
                        // tell the cameras to apply the new parameters
                        G.CameraMgr.UPnP_BootOutAllCameras();

                        // Sent only after the cameras hold the new key and were booted out; in End
                        // mode the sequence goes on even if this send or the preparation failed.
                        bool Ccsp = CCamMaint.SendPasswordChangeCmdToCameras();
                        // (Bugfix for 1.9.3.6 installation/upgrade problem.  Run the continuation case even 
                        // in the error case for full forced upgrade.)
                        if ((Ccsp == true) || (setPasswordMode == SetPasswordModes.EndDefaultPasswordDeviceSearch))
                        {
                            IntPtr pWordBuf = System.IntPtr.Zero;
                            try
                            {
                                pWordBuf = System.Runtime.InteropServices.Marshal.AllocHGlobal
                                        (8 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));
                                System.Runtime.InteropServices.Marshal.Copy(u8EncryptedKey_ToUse, 0, pWordBuf, 8);

                                // Same five-try write to the local adapter as in Begin mode.
                                for (int iAttempt=0; iAttempt < 5; iAttempt++)
                                {
                                    bLocalDeviceSettingOk = SyriRen.Evrotec.Interop.CCamMaint.SetIntellonPassword_LocalDevice(pWordBuf);
                                    
                                    if (bLocalDeviceSettingOk == true)
                                        break;

                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Error setting password in the HomePlug device at no.{0} try", iAttempt), true);
                                    Thread.Sleep(100 * iAttempt);
                                }
                            }
                            finally
                            {
                                if (pWordBuf != System.IntPtr.Zero)
                                {
                                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pWordBuf);
                                    pWordBuf = System.IntPtr.Zero;
                                }
                            }

                            // Provide extended error information when at least one
                            // camera didn't accept the password change
                            if (paccck == false)
                            {
                                // Warnings are checked in a fixed order: preparation failure, then
                                // send failure, then local adapter failure, so only one is shown
                                // even if several apply. The two camera-side failures can reach
                                // this point only in End mode.
                                string Msg = Resources.Intellon_PasswordChangeWarning_Msg;
                                G.MainForm.ShowModalMessageBox(Msg,
                                    Resources.Intellon_PasswordChangeWarning_Title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Msg = String.Format(CultureInfo.InvariantCulture, "A network problem prevented one or more of your cameras from changing its password correctly.  You may need to reset your missing cameras (using a paper clip), and then use the Advanced - Find My Cameras option to find your cameras.");
                                G.MsgToEventLog(String.Format (CultureInfo.InvariantCulture,
                                    "Camera didn't accept password change.  ") + Msg, true);
                                // PartialSuccess marks a change that went through with at least
                                // one device left behind.
                                PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.PartialSuccess;
                            }

                            // Provide extended error information when the password
                            // change command couldn't be sent to the cameras
                            else if (Ccsp == false)
                            {
                                string Msg = Resources.Intellon_PasswordChangeWarning_Msg;
                                G.MainForm.ShowModalMessageBox(Msg,
                                    Resources.Intellon_PasswordChangeWarning_Title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Msg = String.Format(CultureInfo.InvariantCulture, "A network problem prevented one or more of your cameras from changing its password correctly.  You may need to reset your missing cameras (using a paper clip), and then use the Advanced - Find My Cameras option to find your cameras.");
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "UDP broadcast message failure.  ") + Msg, true);
                                PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.PartialSuccess;
                            }

                            else if (bLocalDeviceSettingOk == false)
                            {
                                string Msg = Resources.Intellon_SetLocalPasswordError_Msg;
                                G.MainForm.ShowModalMessageBox(Msg,
                                    Resources.Intellon_SetLocalPasswordError_Title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Msg = String.Format(CultureInfo.InvariantCulture, "Error setting password in the local HomePlug adapter.  You may need to reset your missing cameras (using a paper clip), and then use the Advanced - Find My Cameras option to find your cameras.");
                                G.MsgToEventLog(Msg, true);
                                PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.PartialSuccess;
                            }

                            else
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "HomePlug device password change successful"), false);
                                PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.Success;
                            }
                        }
                        else
                        {
                            // Couldn't even get the cameras to accept the password UDP
                            // command (command sent to the local HomePlug adapter), so no
                            // point in continuing to try

                            string Msg = "Failure sending UDP password change command to cameras in normal password changing.";
                            G.MsgToEventLog(Msg, true);

                            // Just change the password back to what was stored before
                            Msg = SyriRen.Evrotec.Properties.Resources.Intellon_SetPasswordFailureReason_UdpErrorInSetPassword;
                            // Send failed outside End mode: the stored password reverts and the
                            // progress box hides, yet the status is PartialSuccess rather than
                            // Failed.
                            G.Password.RevertToPreviousPassword(Msg);
                            G.ModelessMsgBox.HideMe();
                            PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.PartialSuccess;
                        }
                    }
                    else
                    {
                        // At least one camera failed to accept the new encryption key, so
                        // the entire process has failed and these cameras will no longer
                        // be able to communicate with Command Center

                        // Just change the password back to what was stored before
                        string Msg = "At least one camera didn't accept the new password in normal password changing.";
                        G.MsgToEventLog(Msg, true);
                        Msg = SyriRen.Evrotec.Properties.Resources.Intellon_SetPasswordFailureReason_AtLeaseOneCamFailureInSetPassword;
                        // Preparation failed outside End mode: nothing else was sent, the password
                        // reverts and the status is Failed.
                        G.Password.RevertToPreviousPassword(Msg);
                        PasswordChangeStatus = CPassword.PasswordChangedEventArgs.Status.Failed;
                    }
                }

                // Clean-up shared by all non-exception paths: clear UPnP's blacklist, re-enable
                // live view, allow sinks, rescan and allow recording, then report the status.
                SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPRemoveAllBlackListDevice();

                G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);

                // Restore pre-password setting change parameters
                G.Password.bAddSinkDisable = false;
                // If the camera being deleted is the last one connected to this host,
                // the host address doesn't end up back in Thru.aIpwAddresses, and
                // the camera never gets re-added, so call this here to let UPnP
                // reset the list of IP addresses the next time CCamera.IssueCmd is
                // called.
                
                // FOR SOME REASON, THIS CAUSES A PROBLEM DURING FIRST RUN WIZARD
                // RESTARTS OF EVROTEC, WHERE THE CAMERA ISN'T SUCCESSFULLY ADDED
                // AFTER SWITCHING FROM THE DEFAULT PASSWORD TO A USER DEFINED PASSWORD
                if (!G.MainForm.bFirstRunWizardActive)
                {
                    // Skipped while the first-run wizard is active; otherwise the rescan refreshes
                    // UPnP's address list.
                    SyriRen.Evrotec.Interop.WiUPnPInterface.WiRescan(4, 1000, 4000);
                }
                G.CameraMgr.bInhibitNewRecordings = false;

                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Powerline password change complete"), false);
                G.Password.FirePasswordChangedEventAsync(PasswordChangeStatus);
            }
            catch (Exception e)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Exception in SetPowerlinePassword_NewThread, {0}", e), true);
                // Failed is fired first, then the password reverts, the box hides and a non-forced
                // restart is requested.
                G.Password.FirePasswordChangedEventAsync(CPassword.PasswordChangedEventArgs.Status.Failed);
                string strReason = String.Format (CultureInfo.CurrentCulture,
                            Resources.Intellon_SetPasswordFailureReason_ExceptionInSetPassword, e);
                G.Password.RevertToPreviousPassword(strReason);
                G.ModelessMsgBox.HideMe();

                bool bForceRestart = false;

                G.MainForm.RestartEvrotec(
                    String.Format(CultureInfo.InvariantCulture,
                        "Password changed by user (exception occurred)"),
                        bForceRestart);
            }
        }

        // This function could be used to restart a camera from an error state if
        // its communication was interrupted (by loss of power to the original
        // HomePlug adapter, for instance)
        static bool SetIntellonPassword (string UDN, byte[] u8EncryptedKey)
        {
            // Sends the key to one camera, found by UDN, as a hex string with the BYHEX parameter
            // and the fixed name text; the UPnP call's result is returned as is.
            string valueStr = G.ConvertToBinHex(u8EncryptedKey);
            string nameStr = String.Format(CultureInfo.InvariantCulture,
                "DontCare");

            return (SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPSetIntellonParam(UDN,
                IntellonParam.INTELLON_SET_NEK_PASSWORD_BYHEX, valueStr, nameStr));
        }
        #endregion

        #region Powerline Password support routines

        /// <summary>
        /// Values go to native code as shorts in declaration order from 0, so inserting or
        /// reordering members changes what the camera receives.
        /// </summary>
        public enum IntellonParam : short
        {
            INTELLON_RESET,
            INTELLON_SET_NEK_PASSWORD_BYCHAR,
            INTELLON_SET_NEK_PASSWORD_BYHEX,
            INTELLON_SET_NEK_PASSWORD_BYRAW,
            INTELLON_READEEPROM,
            INTELLON_READRAM,
            INTELLON_INITIALIZATION,
            INTELLON_SET_MACADDRESS,
        }

        /// <summary>
        /// Sends the new key to every known camera that has a UDN and a powerline MAC, in index
        /// order. Cameras without a powerline MAC are logged as accepting without being sent
        /// anything. It stops at the first refusal, leaving later cameras on the old key, and
        /// returns false; with no cameras it returns true.
        /// </summary>
        static private bool PrepareAllCamerasToSwitchToNewPassword(byte[] u8EncryptedKey)
        {
            bool bAllCamerasAcceptTheNewPassword = true;

            // First, configure all the SyriRen cameras to accept this new key
            for (sbyte s8Cam = 0; s8Cam < C.s8MaxSyriRenCams; s8Cam++)
            {
                CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Cam);
                if (Camera != null)
                {
                    if (Camera.DeviceUDN != null)
                    {
                        // Short-circuit: SetIntellonPassword runs only when bHasPlMac is true.
                        if((Camera.bHasPlMac == true) && (SetIntellonPassword(Camera.DeviceUDN, u8EncryptedKey) == false))
                        {
                            bAllCamerasAcceptTheNewPassword = false;
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Cam {0} did not accept password change command, /H{1}", Camera.s8CameraNumber, Camera.s8Index), true);
                            break;
                        }
                        else
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Cam {0} accepted password change command, /H{1}", Camera.s8CameraNumber, Camera.s8Index), false);
                        }
                    }
                }
            }

            return bAllCamerasAcceptTheNewPassword;
        }

        ///////////////////////////////////////////////////////////////////////////
        // GetCurrentNEK
        // If successful in reading the current powerline password (NEK), the
        // return value is true.  If not, the return value is false.
        static public bool GetCurrentNEK(bool bCheckRam, ref byte[] u8CurrentNEK)
        {
            // Reads the adapter's current network key into the caller's 8-byte array and returns
            // true, or returns false and leaves the array unchanged. It may block for up to the
            // API wait's timeout. bCheckRam is passed through; the callers in this class pass
            // bWiUsbIntellonDevice.
            if (G.MainForm.NetworkConnectionType == CMainForm.NetworkConnectionTypes.NonHomePlug)
            {
                return false;
            }

            if (InitIntellonApi_Wait() == false)
            {
                return false;
            }

            IntPtr pWordBuf = IntPtr.Zero;
            try
            {
                pWordBuf = System.Runtime.InteropServices.Marshal.AllocHGlobal
                        (8 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));
                // Copied only on success, so a failed read never overwrites what the caller
                // already holds.
                bool bTempReturnValue = CCamMaint.GetCurrentNEK(bCheckRam, pWordBuf);
                if (bTempReturnValue == true)
                {
                    System.Runtime.InteropServices.Marshal.Copy(pWordBuf, u8CurrentNEK, 0, 8);
                    return (bTempReturnValue);
                }
                else
                {
                    return (bTempReturnValue);
                }
            }
            finally
            {
                if (pWordBuf != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pWordBuf);
                    pWordBuf = IntPtr.Zero;
                }
            }
        }

        #endregion Powerline Password support routines

        #region Local USB adapter embedded web server IP address functions

        /// <summary>
        /// Fills m_IntellonAdapterInfoArray with each local adapter's NIC and powerline MAC;
        /// returns false when the native count is zero or any adapter's MACs can't be read. The
        /// array is reused when the count is unchanged, and entries that fail keep their earlier
        /// value, which may be null. Example: two adapters where the second fails leaves entry 0
        /// refreshed, entry 1 as before, and returns false.
        /// </summary>
        private static bool GetIntellonLocalAdaptersInfo()
        {
            // This routine requests the Intellon API to find out information about the
            // Intellon adapters installed locally (on this PC) and store the finding
            // in the m_IntellonAdapterInfoArray array.

            bool bOK = true;

            // Cast to Byte and kept as GetMatchingAdapter's loop bound as well.
            m_u8NumIntellonAdapters = (Byte)
                SyriRen.Evrotec.Interop.CCamMaint.GetNumPlcDevices();
            if (m_u8NumIntellonAdapters == 0)
                return false;

            if (m_IntellonAdapterInfoArray == null || m_IntellonAdapterInfoArray.Length != m_u8NumIntellonAdapters)
            {
                m_IntellonAdapterInfoArray = new IntellonAdapterInfo[m_u8NumIntellonAdapters];
            }

            byte[] MAC = new byte[6];
            byte[] PLMAC = new byte[6];

            IntPtr PMAC = IntPtr.Zero;
            IntPtr PPLMAC = IntPtr.Zero;

            try
            {
                PMAC = System.Runtime.InteropServices.Marshal.AllocHGlobal
                        (6 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));
                PPLMAC = System.Runtime.InteropServices.Marshal.AllocHGlobal
                        (6 * System.Runtime.InteropServices.Marshal.SizeOf((Byte)0));

                for (Byte Adapter = 0; Adapter < m_u8NumIntellonAdapters; Adapter++)
                {
                    if (CCamMaint.GetMacAddresses(Adapter, PMAC, PPLMAC) == true)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(PMAC, MAC, 0, 6);
                        System.Runtime.InteropServices.Marshal.Copy(PPLMAC, PLMAC, 0, 6);

                        // A fresh object per success, so fields other than the two MACs and the
                        // USB flag start at their defaults.
                        m_IntellonAdapterInfoArray[Adapter] = new IntellonAdapterInfo();
                        m_IntellonAdapterInfoArray[Adapter].strNicMac = G.BinArray2String(MAC, 6);
                        m_IntellonAdapterInfoArray[Adapter].strPlMac = G.BinArray2String(PLMAC, 6);

                        // If the MACs match, this is likely to be a USB device rather
                        // than an Ethernet adapter, because the Intellon API tries to
                        // set its PLMAC to the same value as the pluggable block module's MAC
                        // when a USB adapter setup is detected
                        if (m_IntellonAdapterInfoArray[Adapter].strNicMac == m_IntellonAdapterInfoArray[Adapter].strPlMac)
                            m_IntellonAdapterInfoArray[Adapter].bIsIntellonUsb = true;
                    }
                    else
                    {
                        bOK = false;
                    }
                }
                return bOK;
            }
            finally
            {
                if (PMAC != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(PMAC);
                    PMAC = IntPtr.Zero;
                }
                if (PPLMAC != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(PPLMAC);
                    PPLMAC = IntPtr.Zero;
                }
            }
        }

        public static string strLocalAdapterIpAddress
        {
            get { return m_strLocalAdapterIpAddress; }
            set { m_strLocalAdapterIpAddress = value; }
        }
        public static string strLocalAdapterMacAddress
        {
            get { return m_strLocalAdapterMacAddress; }
            set { m_strLocalAdapterMacAddress = value; }
        }
        public static string strLocalAdapterSubnetMask
        {
            get { return m_strLocalAdapterSubnetMask; }
            set { m_strLocalAdapterSubnetMask = value; }
        }

        /// <summary>
        /// Per-adapter record. GetIntellonLocalAdaptersInfo sets only the two MACs and
        /// bIsIntellonUsb; the other fields start null or false, which GetMatchingAdapter's
        /// address, subnet and DHCP filters then see.
        /// </summary>
        public class IntellonAdapterInfo
        {
            public bool bIsIntellonUsb;
            public bool bDHCPEnabled;
            public string strNicMac;
            public string strPlMac;
            public string strIpAddress;
            public string strIpSubnet;
            public string strDescription;
            public ManagementObject mo;

            public IntellonAdapterInfo()
            {
                bIsIntellonUsb = false;
                bDHCPEnabled = false;
                strNicMac = null;
                strPlMac = null;
                strIpAddress = null;
                strIpSubnet = null;
                strDescription = null;
                mo = null;
            }
        }

        /// <summary>
        /// Returns the first non-null table entry that passes every requested filter, or null.
        /// Filters run only when m_strDhcpPreIP is known; while it is null no entry is returned.
        /// Address: a known address must start with the pre-IP, and entries without one pass.
        /// Subnet: must equal the fixed mask. USB: bIsIntellonUsb must be set. DHCP: when
        /// requested, entries with DHCP enabled are skipped.
        /// </summary>
        public static IntellonAdapterInfo GetMatchingAdapter(bool bCareAboutIpAddress,
            bool bCareAboutIpSubnet, bool bCareAboutIsIntellonUsb, bool bCareAboutDHCPEnabled)
        {
            // Retrieve a matching Intellon adapter from the array, or represent that
            // one couldn't be found by returning null.
            if ((m_u8NumIntellonAdapters <= 0) && bIntellonApiReady)
                m_u8NumIntellonAdapters = (Byte)SyriRen.Evrotec.Interop.CCamMaint.GetNumPlcDevices();

            for (int iAdapter = 0; iAdapter < m_u8NumIntellonAdapters; iAdapter++)
            {
                if (m_IntellonAdapterInfoArray.GetLength (0) == 0)
                    break;

                IntellonAdapterInfo temp = m_IntellonAdapterInfoArray[iAdapter];
                if (temp != null)
                {
                    if (m_strDhcpPreIP != null)
                    {
                        if (bCareAboutIpAddress)
                        {
                            if (temp.strIpAddress != null)
                            {
                                if (!temp.strIpAddress.StartsWith(m_strDhcpPreIP))
                                    continue;
                            }
                        }
                        if (bCareAboutIpSubnet)
                        {
                            if (temp.strIpSubnet != "255.255.0.0")
                                continue;
                        }
                        if (bCareAboutIsIntellonUsb)
                        {
                            if (!temp.bIsIntellonUsb)
                                continue;
                        }

                        if (bCareAboutDHCPEnabled)
                        {
                            if (temp.bDHCPEnabled)
                                continue;
                        }

                        return temp;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Outcome of a USB adapter check or setup, delivered through
        /// OnIntellonAdapterSetupComplete.
        /// </summary>
        public class IntellonAdapterSetupCompleteEventArgs : EventArgs
        {
            public enum Results
            {
                UnknownError,
                InvalidArgument,
                DhcpPreIpFailure,
                UsbMacAddressFailure,
                AdapterConfigOk,
                NewAdapterConfig_EnableStaticFailed,
                NewAdapterConfig_InvalidNumberOfIpAddressesArgument,
                NewAdapterConfig_UnableToFindAvailableIpAddress,
                NewAdapterConfig_AdapterConfigSuccess
            };

            private Results m_Result;

            public IntellonAdapterSetupCompleteEventArgs(Results e)
            {
                m_Result = e;
            }

            public Results Result
            {
                get { return m_Result; }
            }
        }

        public delegate void IntellonAdapterSetupCompleteEventHandler(object sender, IntellonAdapterSetupCompleteEventArgs e);
        public static event IntellonAdapterSetupCompleteEventHandler OnIntellonAdapterSetupComplete;

        /// <summary>
        /// Serialises VerifyIntellonAdapterSetup so only one caller at a time can test and set
        /// bAssigningUSBAdapterParameters.
        /// </summary>
        private static object m_lock_VerifyIntellonAdapterSetup = new object();
        /// <summary>
        /// True from the moment an address assignment is queued until LocalAdapter_AssignIpAddress
        /// finishes on any path; while true, verification calls return true without checking.
        /// </summary>
        public static bool bAssigningUSBAdapterParameters = false;

        /// <summary>
        /// Checks that the USB adapter carries IPNum (1 or 2) addresses of the right kind and, if
        /// not and bDoSetupIfNeeded, queues LocalAdapter_AssignIpAddress on the thread pool.
        /// Returns true when the setup is good or an assignment is already running, false
        /// otherwise. Every outcome but those two and the needs-setup case fires
        /// OnIntellonAdapterSetupComplete; a queued assignment fires it later.
        /// </summary>
        public static bool VerifyIntellonAdapterSetup(int IPNum, bool bDoSetupIfNeeded)
        {
            string Msg;


            lock (m_lock_VerifyIntellonAdapterSetup)
            {
                if (bAssigningUSBAdapterParameters)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "VerifyIntellonAdapterSetup is running, skipped this call"), false);
                    // Returns true without firing any event; a caller waiting for the completion
                    // event depends on the running assignment to fire it.
                    return true;
                }
                if ((IPNum != 1) && (IPNum != 2))
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Set Wrong IP number on Syriren USB, setup skipped"), true);
                    EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                        (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs
                        (IntellonAdapterSetupCompleteEventArgs.Results.InvalidArgument), G.EvrotecEventLog);
                    return false;
                }

                if (m_strDhcpPreIP == null)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Can't get DHCP Pre IP, setup skipped"), true);
                    EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                        (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs(
                        IntellonAdapterSetupCompleteEventArgs.Results.DhcpPreIpFailure), G.EvrotecEventLog);
                    return false;
                }

                // MAC missing: the net info is fetched once more, which also overwrites the pre-IP
                // and address fields.
                if (m_strUsbMac == null)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "m_strUsbMac is null in VerifyIntellonAdapter, try to get it again by DhcpGetNetInfo"), true);
                    SyriRen.Evrotec.Interop.CCamMaint.DhcpGetNetInfo(out m_strDhcpPreIP, out m_strUsbMac, out m_strUsbIP172, out m_strUsbIP169,
                                out m_strUsbMask172, out m_strUsbMask169, out m_UsbIPNum, out m_UsbNum);

                }
                if (m_strUsbMac == null)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Can't get SyriRen USB Mac address, setup skipped"), true);
                    EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                        (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs(
                        IntellonAdapterSetupCompleteEventArgs.Results.UsbMacAddressFailure), G.EvrotecEventLog);
                    return false;
                }

                // A good setup sets m_bLocalAdapterSetupVerified and fires AdapterConfigOk.
                if (WiUsbSetupIsGood(IPNum) == true)
                {
                    if (IPNum == 2)
                    {
                        Msg = String.Format(CultureInfo.InvariantCulture,
                            "SyriRen powerline adapter set up good, NIC MAC={0}, IP1={1}, IP2={2}",
                            m_strUsbMac, m_strUsbIP172, m_strUsbIP169);
                        G.MsgToEventLog(Msg, false);
                    }
                    else if (IPNum == 1)
                    {
                        Msg = String.Format(CultureInfo.InvariantCulture,
                            "SyriRen powerline adapter set up good, NIC MAC={0}, IP1={1}",
                            m_strUsbMac, m_strUsbIP172);
                        G.MsgToEventLog(Msg, false);
                    }

                    m_bLocalAdapterSetupVerified = true;
                    EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                        (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs(
                        IntellonAdapterSetupCompleteEventArgs.Results.AdapterConfigOk), G.EvrotecEventLog);
                    return true;
                }
                else
                {
                    Msg = String.Format(CultureInfo.InvariantCulture,
                        "Adapter needs reconfiguration, MAC={0}, IP169={1}, MASK169={2}, IP172={3}, MASK172={4}",
                        m_strUsbMac != null ? m_strUsbMac : "null",
                        m_strUsbIP169 != null ? m_strUsbIP169 : "null",
                        m_strUsbMask169 != null ? m_strUsbMask169 : "null",
                        m_strUsbIP172 != null ? m_strUsbIP172 : "null",
                        m_strUsbMask172 != null ? m_strUsbMask172 : "null");
                    G.MsgToEventLog(Msg, true);

                    // The flag is set inside the lock before queuing, so a concurrent call sees it
                    // and skips; the queued assignment clears it.
                    if (bDoSetupIfNeeded && !bAssigningUSBAdapterParameters)
                    {
                        bAssigningUSBAdapterParameters = true;
                        LA_AIPA assignIP = new LA_AIPA(LocalAdapter_AssignIpAddress);
                        (assignIP).BeginInvoke(m_strUsbMac, IPNum, null, null);
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Checks the current USB addresses without touching the adapter. For 2, both addresses
        /// must exist, the first starting with m_strDhcpPreIP and the second with the fixed second
        /// prefix, ignoring case. For 1, the first address must start with the pre-IP. Any other
        /// count is bad. Example: with pre-IP P, a first address P.4.20 passes.
        /// </summary>
        private static bool WiUsbSetupIsGood(int IPNum)
        {
            if (IPNum == 2)
            {
                if ((m_strUsbIP172 == null) || (m_strUsbIP169 == null))
                {
                    return false;
                }
                else
                {
                    if (m_strUsbIP172.StartsWith(m_strDhcpPreIP, true, CultureInfo.InvariantCulture)
                        && m_strUsbIP169.StartsWith("169.254", true, CultureInfo.InvariantCulture))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if (IPNum == 1)
            {
                if (m_strUsbIP172 == null)
                {
                    return false;
                }
                else
                {
                    if (m_strUsbIP172.StartsWith(m_strDhcpPreIP))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Pool-thread worker that gives the USB adapter new static addresses. It asks
        /// GetDesiredAdapterParameters for free addresses and the adapter's WMI object; if the
        /// process isn't elevated it runs the admin agent, otherwise it calls WMI EnableDHCP and
        /// EnableStatic itself. Every exit clears bAssigningUSBAdapterParameters and fires
        /// OnIntellonAdapterSetupComplete with the result.
        /// </summary>
        private static void LocalAdapter_AssignIpAddress(string strNicMac, int IPNum)
        {
            SyriRenCultureManager.SetThreadCulture();
            try
            {
                // Same range check as the verifier; the busy flag is cleared before returning.
                if ((IPNum != 1) && (IPNum != 2))
                {
                    EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                        (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs
                        (IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_InvalidNumberOfIpAddressesArgument),
                        G.EvrotecEventLog);

                    bAssigningUSBAdapterParameters = false;
                    return;
                }

                ManagementObject mgtObj;
                uint AdapterIndex;
                bool bEnableDHCPFirst;
                string strIP169;
                string strIP172;
                // Starts as UnknownError; an admin exit code without its own case keeps that
                // value.
                CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results calmcer =
                    CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.UnknownError;

                // On false, the DHCP server may have been stopped during the search, which is why
                // the else branch calls SetupDhcpServer.
                if (GetDesiredAdapterParameters(2, out mgtObj, out AdapterIndex, out bEnableDHCPFirst, out strIP169, out strIP172))
                {
                    if (SyriRen.Interop.UAC.IsElevated() == false)
                    {
                        //
                        // Ask for administrative privileges using the Registry Editor approach
                        // and RegParseCommand calls
                        //
                        PerformAdminAction.ExitCodes a = new PerformAdminAction.ExitCodes();
                        // The agent is launched again only after a permission error when the user
                        // answers Yes; each launch shows the admin explanation box first.
                        bool bRetryAdmin = true;
                        while (bRetryAdmin)
                        {
                            bRetryAdmin = false;

                            a = GetAdminToSetUsbProperties(AdapterIndex, bEnableDHCPFirst, strIP169, strIP172);
                            switch (a)
                            {
                                case PerformAdminAction.ExitCodes.Success:
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Set static IP address by admin agent succeeded"), false);
                                    calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_AdapterConfigSuccess;
                                    break;
                                case PerformAdminAction.ExitCodes.EnforceStaticAdapter_FailedToEnableDhcp:
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Set static IP address by admin failed trying to set DHCP first"), true);
                                    calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.UnknownError;
                                    break;
                                case PerformAdminAction.ExitCodes.EnforceStaticAdapter_FailedToFindAdapter:
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Set static IP address by admin failed -- didn't find requested adapter index {0}", AdapterIndex), true);
                                    calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.UnknownError;
                                    break;
                                case PerformAdminAction.ExitCodes.EnforceStaticAdapter_FailedToEnableStatic:
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Set static IP address by admin failed"), true);
                                    calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_EnableStaticFailed;
                                    break;
                                case PerformAdminAction.ExitCodes.UnhandledException:
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Set static IP address by admin failed in UnhandledException"), true);
                                    calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.UnknownError;
                                    break;
                                // Permission denied: the user can choose to try elevation again.
                                case PerformAdminAction.ExitCodes.RegParseCommand_ErrorInMain: // Permission denied
                                    {
                                        DialogResult DlgRes = G.MainForm.ShowModalMessageBox(Resources.Intellon_NeedAdmin_Msg,
                                            Resources.Intellon_NeedAdmin_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                                        calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.UnknownError;

                                        if (DlgRes == DialogResult.Yes)
                                            bRetryAdmin = true;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        //
                        // Already an administrator, no need to go through the Registry Editor method
                        //
                        // Checking DHCP state helps assure that no manual settings were previously 
                        // not properly overwritten
                        ManagementBaseObject mbo = null;
                        ManagementBaseObject mboRes = null;
                        // More than two addresses on the adapter: switch to DHCP first so
                        // EnableStatic replaces the whole list; the return code is only logged.
                        if (bEnableDHCPFirst)
                        {
                            mbo = mgtObj.GetMethodParameters("EnableDHCP");
                            mboRes = mgtObj.InvokeMethod("EnableDHCP", mbo, null);
                            uint returnvalue = (uint)(mboRes["returnValue"]);
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "The SyriRen USB has more than two IP addresses, set DHCP on it first,  returned {0}", returnvalue), true);
                        }

                        mbo = mgtObj.GetMethodParameters("EnableStatic");

                        // Two addresses: first then second, each with the same fixed mask; one
                        // address: only the first.
                        if (IPNum == 2)
                        {
                            mbo["IPAddress"] = new String[2] { strIP172, strIP169 };
                            mbo["SubnetMask"] = new String[2] { "255.255.0.0", "255.255.0.0" };
                        }
                        else
                        {
                            mbo["IPAddress"] = new String[1] { strIP172 };
                            mbo["SubnetMask"] = new String[1] { "255.255.0.0" };

                        }

                        mboRes = mgtObj.InvokeMethod("EnableStatic", mbo, null);
                        uint EnableStaticReturnValue = (uint)(mboRes["returnValue"]);

                        // 0 and 1 both count as success; any other code gives
                        // NewAdapterConfig_EnableStaticFailed.
                        if ((EnableStaticReturnValue == 0) || (EnableStaticReturnValue == 1))
                        {
                            if (IPNum == 2)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "EnableStatic for adapter {0}, {1} returned {2}", strIP172, strIP169, EnableStaticReturnValue), false);
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Assigned static addresses {0} and {1} to SyriRen USB", strIP172, strIP169), false);
                            }
                            else
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "EnableStatic for adapter {0} returned {1}", strIP172, EnableStaticReturnValue), false);
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Assigned static address {0} to SyriRen USB", strIP172), false);
                            }

                            calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_AdapterConfigSuccess;
                        }
                        else
                        {
                            if (IPNum == 2)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Error, EnableStatic for adapter {0}, {1} returned {2}",
                                    strIP172, strIP169, EnableStaticReturnValue), true);
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Attempted to assign static addresses {0} and {1} to SyriRen USB", strIP172, strIP169), false);
                            }
                            else
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Error, EnableStatic for adapter {0} returned {1}",
                                    strIP172, EnableStaticReturnValue), true);
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Attempted to assign static address {0} to SyriRen USB", strIP172), false);
                            }

                            calmcer = CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_EnableStaticFailed;
                        }
                    }

                    // Runs after both the admin and direct paths, whatever the result: it renews
                    // DHCP, restarts the DHCP server and boots out all cameras.
                    FinalizeAfterSettingUsbAddress();

                    EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                        (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs(calmcer), G.EvrotecEventLog);

                    bAssigningUSBAdapterParameters = false;
                    return;
                }
                else
                {
                    string Alert;
                    Alert = String.Format(CultureInfo.InvariantCulture, "Unable to find an available IP address for the local powerline adaptor.");
                    G.MsgToEventLog(Alert, true);
                    // No free address found: restart the DHCP server stopped during the search,
                    // tell the user in the info panel and fire UnableToFindAvailableIpAddress.
                    SetupDhcpServer();
                    if (G.MainForm != null)
                    {
                        G.MainForm.TextToInfoPanel(Resources.Intellon_UnableToConfigureNetwork, true, 20);
                    }
                    EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                        (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs(
                        IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_UnableToFindAvailableIpAddress), G.EvrotecEventLog);

                    bAssigningUSBAdapterParameters = false;
                    return;
                }
            }
            catch (Exception e)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Reconfigure network adapter, unexpected exception in LocalAdapter_AssignIpAddress.  {0}", e), true);
                // The exception path clears the busy flag before firing UnknownError.
                bAssigningUSBAdapterParameters = false;
                EventHelper.FireEventAsync<IntellonAdapterSetupCompleteEventHandler, IntellonAdapterSetupCompleteEventArgs>
                    (OnIntellonAdapterSetupComplete, null, new IntellonAdapterSetupCompleteEventArgs(
                    IntellonAdapterSetupCompleteEventArgs.Results.UnknownError), G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Picks free addresses for the USB adapter and finds its WMI configuration object. It
        /// needs the USB MAC and pre-IP, stops the DHCP server, clears its leases, unassigns and
        /// forgets every camera and waits for them to shut down, then tries up to 20 random
        /// candidates per address, taking the first with no ARP reply. It then looks up the adapter
        /// through WMI, first by MAC and adapter name, then by PnP device prefix. Outputs are
        /// filled only on a true return.
        /// </summary>
        public static bool GetDesiredAdapterParameters(int IPNum, out ManagementObject mgtObj, out uint AdapterIndex, out bool bEnableDHCPFirst, out string strIP169, out string strIP172)
        {
            AdapterIndex = 0;
            // Set before any check, so even a false return reports whether extra addresses exist:
            // 3 addresses on the adapter give true, 2 give false.
            bEnableDHCPFirst = (m_UsbIPNum > 2);   // If extra address are left on the adapter, turn DHCP on first then add the two we want.
            strIP169 = String.Empty;
            strIP172 = String.Empty;
            mgtObj = null;

            string bakStrIP172 = null;
            string bakStrIP169 = null;

            if (string.IsNullOrEmpty(m_strUsbMac))
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "GetDesiredAdapterParameters returned because m_strUsbMac is empty"), true);
                return false;
            }

            if (string.IsNullOrEmpty(m_strDhcpPreIP))
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "GetDesiredAdapterParameters returned because m_strDhcpPreIP is empty"), true);
                return false;
            }

            string strUsbMac = m_strUsbMac;

            // Dashes become colons to match the MAC format WMI reports in MACAddress.
            strUsbMac = strUsbMac.Replace('-', ':');    // Get Format from Dhcp into suitable format

            // The DHCP server stays stopped when this method returns; callers restart it through
            // SetupDhcpServer.
            SyriRen.Evrotec.Interop.CCamMaint.DhcpServerStop();
            // Clear the database so that we don't get false responses because a camera or WiServer powered off without a clean termination
            SyriRen.Evrotec.Interop.CCamMaint.DhcpClearLeaseDb();

            // Three passes over all slots, each finished before the next starts: unassign every
            // UPnP-detected camera, clear every camera's detected state, then wait for each camera
            // to shut down, all before any address is probed.
            for (sbyte s8Cam = 0; s8Cam < C.s8MaxSyriRenCams; s8Cam++)
            {
                CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Cam);
                if (Camera != null)
                {
                    if (Camera.bIsDetected_UPnP == true)
                    {
                        // Unassign the IP address (give it 0.0.0.0) so that other computers won't have to wait
                        // for the camera's IP address to time out before accepting a new UDP command (for instance,
                        // setting a new SyriRen powerline password).  (Bugfix, 2011-06-14)
                        SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPSetIpAddress(Camera.DeviceUDN, "0.0.0.0");
                    }
                }
            }

            for (sbyte s8Cam = 0; s8Cam < C.s8MaxSyriRenCams; s8Cam++)
            {
                CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Cam);
                if (Camera != null)
                {
                    // This is so that when we start looking for devices again, they
                    // don't appear to be the same as old ones (3420 cameras use the
                    // same MAC address prefix, so they'll look the same if this isn't
                    // cleared).  Having to wait for a higher level message to come
                    // along to do this is sufficient even if the camera just rebooted,
                    // since a reboot message won't affect whether the camera is detected
                    // or not -- the camera already thinks it is connected to the right
                    // host, and getting a reboot message doesn't mean the camera is
                    // no longer connected.

                    Camera.UPnPDetected_Clear();
                }
            }

            // Ensure cameras really did shut down before we look for a valid IP address for the local adapter
            for (sbyte s8Cam = 0; s8Cam < C.s8MaxSyriRenCams; s8Cam++)
            {
                CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Cam);
                if (Camera != null)
                {
                    Camera.WaitForCameraShutdown();
                }
            }

            string NewIpAddress = "NotFoundYet";
            string strMacAddress;
            int MaxTry = 20;
            bool bAddressFree = false;
            // Each try builds a random candidate and sends ARP; DhcpSendArp returning false (no
            // owner answered) marks it free and ends the search. Example: the first candidate
            // answers, the second doesn't, so the second becomes the first address; if all 20
            // answer, none is chosen and the method returns false.
            for (int Try = 0; Try < MaxTry; Try++)
            {
                NewIpAddress = GetRandomIpAddress(m_strDhcpPreIP);
                if (NewIpAddress.Length > 0)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Testing for availability of address {0} for local adapter {1}...", NewIpAddress, strUsbMac), false);
                    bool ArpOK = SyriRen.Evrotec.Interop.CCamMaint.DhcpSendArp(NewIpAddress, out strMacAddress);
                    if (ArpOK == false)
                    {
                        bAddressFree = true;
                        break;
                    }
                }
            }
            if (bAddressFree && (NewIpAddress.Length > 0))
            {
                bakStrIP172 = NewIpAddress;
            }

            // Second address only for IPNum 2, searched the same way under the fixed second
            // prefix.
            if (IPNum == 2)
            {
                NewIpAddress = "NotFoundYet";
                bAddressFree = false;
                for (int Try = 0; Try < MaxTry; Try++)
                {
                    NewIpAddress = GetRandomIpAddress("169.254");
                    if (NewIpAddress.Length > 0)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Testing for availability of address {0} for local adapter {1}...", NewIpAddress, strUsbMac), false);
                        bool ArpOK = SyriRen.Evrotec.Interop.CCamMaint.DhcpSendArp(NewIpAddress, out strMacAddress);
                        if (ArpOK == false)
                        {
                            bAddressFree = true;
                            break;
                        }
                    }
                }
                if (bAddressFree && (NewIpAddress.Length > 0))
                {
                    bakStrIP169 = NewIpAddress;
                }
            }


            // Continue only when every requested address was found.
            if ( ((IPNum == 2) && ((bakStrIP172 != null) && (bakStrIP169 != null))) || ((IPNum == 1) && (bakStrIP172 != null)) )
            {

                ManagementClass mc = null;
                ManagementObjectCollection moc = null;

                string strCurrentMac = null;
                string ThisPnPDeviceID = null;
                uint CurrentIndex = 0;
                string CurrentSettingID = null;
                string UsbAdapterName;

                try
                {
                    // Win32_NetworkAdapterConfiguration instances are fetched once and reused by
                    // the backup search below.
                    mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                    moc = mc.GetInstances();

                    // This routine used to look for the MAC address of the Intellon NIC using WMI
                    // Win32_NetworkAdapterConfiguration to look at the PNPDeviceID property to see
                    // if it starts with USB\VID_09E1&PID_5121, which is the PNP ID for the
                    // USB powerline adapter.  The new routine looks up the GUID name, and matches
                    // it with Win32_NetworkAdapterConfiguration to find the mgtObj object.  The
                    // old way is also tested as a backup method.

                    if (SyriRen.Evrotec.Interop.CCamMaint.GetUSBAdapterName(out UsbAdapterName) == true)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Found USB {0} in GetUSBAdapterName", UsbAdapterName), false);
                        try
                        {
                            foreach (ManagementObject temp in moc)
                            {
                                strCurrentMac = (string)(temp.GetPropertyValue("MACAddress"));
                                CurrentIndex = (uint)(temp.GetPropertyValue("Index"));
                                CurrentSettingID = (string)(temp.GetPropertyValue("SettingID"));
                                if ((strCurrentMac != null) && (CurrentSettingID != null))
                                {
                                    // Primary match: MAC and SettingID must both equal the USB
                                    // values, ignoring case; the first match fills the outputs and
                                    // returns true.
                                    if ((string.Compare(strCurrentMac,
                                            strUsbMac, true, CultureInfo.InvariantCulture) == 0)
                                        && (string.Compare(CurrentSettingID,
                                            UsbAdapterName, true, CultureInfo.InvariantCulture) == 0))
                                    {
                                        mgtObj = temp;
                                        AdapterIndex = CurrentIndex;
                                        if (IPNum == 2)
                                        {
                                            strIP169 = bakStrIP169;
                                            strIP172 = bakStrIP172;
                                        }
                                        else
                                            strIP172 = bakStrIP172;

                                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                            "Found USB {0}, index {1}, MAC {2}", CurrentSettingID,
                                            CurrentIndex, strCurrentMac), false);
                                        return true;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception while walking the configurations is logged and falls
                            // through to the backup method, as does finding no match.
                            G.MsgToEventLog(
                                String.Format(CultureInfo.InvariantCulture,
                                "GetDesiredAdapterParameters, unexpected exception in foreach loop A, {0}, {1}",
                                e.GetType().FullName, e.Message), true);
                        }
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Didn't find an Intellon USB in GetUSBAdapterName foreach loop A"
                            ), true);
                    }
                }
                catch (Exception e)
                {
                    G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture,
                            "GetDesiredAdapterParameters, unexpected exception A, {0}, {1}",
                            e.GetType().FullName, e.Message), true);
                }


                //
                // Backup method
                //

                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Using old WMI method as backup method to find USB adapter"
                    ), true);

                bool bFoundIntellonUsb = false;
                ManagementClass mc2 = null;
                ManagementObjectCollection moc2 = null;
                uint IpUsbIndex = 0;

                try
                {

                    // Backup: find the adapter in Win32_NetworkAdapter by the fixed PnP device
                    // prefix, then the configuration object with the same Index.
                    mc2 = new ManagementClass("Win32_NetworkAdapter");
                    moc2 = mc2.GetInstances();

                    try
                    {
                        foreach (ManagementObject temp in moc2)
                        {
                            ThisPnPDeviceID = (string)(temp.GetPropertyValue("PNPDeviceID"));
                            if (ThisPnPDeviceID != null)
                            {
                                if (ThisPnPDeviceID.StartsWith(@"USB\VID_09E1&PID_5121", true, CultureInfo.InvariantCulture))
                                {
                                    bFoundIntellonUsb = true;
                                    IpUsbIndex = (uint)(temp.GetPropertyValue("Index"));
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Win32_NetworkAdapter found SyriRen USB, PNPID {0}, index {1}", ThisPnPDeviceID, IpUsbIndex), false);
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture,
                            "GetDesiredAdapterParameters, unexpected exception in foreach loop B, {0}, {1}",
                            e.GetType().FullName, e.Message), true);
                        // A failure in the backup enumeration ends the search with false.
                        return (false);
                    }
                }
                catch (Exception e)
                {
                    G.MsgToEventLog(
                        String.Format(CultureInfo.InvariantCulture,
                        "GetDesiredAdapterParameters, unexpected exception B, {0}, {1}",
                        e.GetType().FullName, e.Message), true);
                    return (false);
                }

                if (bFoundIntellonUsb == true)
                {
                    // Find the Win32_NetworkAdapterConfiguration object that goes with the
                    // IPNetIndex value retrieved from Win32_NetworkAdapter, which is
                    // what the wizard needs to reconfigure the adapter (enable DHCPStatic)
                    ManagementObject temp;
                    temp = null;

                    try
                    {
                        foreach (ManagementObject l_manObj in moc)
                        {
                            temp = l_manObj;

                            CurrentIndex = (uint)(temp.GetPropertyValue("Index"));
                            // Index ties Win32_NetworkAdapter to
                            // Win32_NetworkAdapterConfiguration; the MAC must still match the USB
                            // MAC or the method returns false.
                            if (CurrentIndex == IpUsbIndex)
                            {
                                strCurrentMac = (string)(temp.GetPropertyValue("MACAddress"));
                                if (strCurrentMac == null)
                                {
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Win32_NetworkAdapterConfiguration couldn't get MAC address for SyriRen USB, PNPID {0}, index {1}",
                                        ThisPnPDeviceID, CurrentIndex), true);

                                    return false;
                                }
                                else if (string.Compare(strCurrentMac, strUsbMac, true, CultureInfo.InvariantCulture) != 0)
                                {
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Win32_NetworkAdapterConfiguration MAC address {0} didn't match the SyriRen USB MAC address {1}, PNPID {2}, index {3}",
                                        strCurrentMac, strUsbMac, ThisPnPDeviceID, CurrentIndex), true);

                                    return false;
                                }
                                else
                                {
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Win32_NetworkAdapterConfiguration found right SyriRen USB, MAC address {0}, PNPID {1}, index {2}, OK to reconfigure IP settings",
                                        strCurrentMac, ThisPnPDeviceID, CurrentIndex), false);

                                    // IPEnabled must be true for the object to be returned; false
                                    // keeps searching, and the method ends with false.
                                    bool bAdapterDhcpEnabled = (bool)(temp["IPEnabled"]);
                      
                                    // If the specified adapter is really enabled (for DHCP or
                                    // Static IP address support), continue
                                    if (bAdapterDhcpEnabled)
                                    {
                                        mgtObj = temp;
                                        AdapterIndex = CurrentIndex;
                                        if (IPNum == 2)
                                        {
                                            strIP169 = bakStrIP169;
                                            strIP172 = bakStrIP172;
                                        }
                                        else
                                            strIP172 = bakStrIP172;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture,
                            "GetDesiredAdapterParameters, unexpected exception in foreach loop C, {0}, {1}",
                            e.GetType().FullName, e.Message), true);
                    }

                }
                else
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Win32_NetworkAdapter didn't find Intellon USB"), true);
                    return (false);
                }
            }
            return false;
        }

        /// <summary>
        /// Finishing step after the adapter got new addresses: clears the info panel and modeless
        /// dialog, renews DHCP on the USB adapter, marks setup verified, waits 5 or 1 seconds for
        /// the addresses to take effect, and restarts the DHCP server with fresh values. It then
        /// boots out all cameras with discovery inhibited until
        /// CameraMgr_BootOutAllCamerasComplete_SetUSBAddress runs, blocking its thread for the wait
        /// and the DHCP query.
        /// </summary>
        public static void FinalizeAfterSettingUsbAddress()
        {
            // Remove any on-screen messages related to switching the USB adaptor
            // into an enabled state.
            if (G.MainForm != null)
            {
                G.MainForm.TextToInfoPanel(String.Empty, true, 1);
                G.MainForm.HideModelessDialog();
            }

            SyriRen.Evrotec.Interop.CCamMaint.DhcpRenewUsb();
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "Configuring SyriRen USB adapter settings complete"), false);
            // Set before the wait, so checks made meanwhile already see the setup as verified.
            m_bLocalAdapterSetupVerified = true;

            // After a Vista or Windows 7 network adapter change event, need to allow the new
            // IP addresses to properly take effect.  Without this delay, sending ARP / UDP
            // commands appears to sometimes use the 192.168.0.200 address from the USB HomePlug
            // device before its IP is updated, instead of the right ones.
            // Because the Network Connections control panel applet in Vista and Windows 7
            // takes seconds to update after the notification that a Homeplug NIC arrived,
            // wait a bit
            if (SyriRen.Interop.UAC.IsVistaOrLater)
                Thread.Sleep(5000);
            else
                Thread.Sleep(1000);
            // Changing the DHCP boot server address happens in two phases:  This
            // same call as when setting up the DHCP server at first run
            SetupDhcpServer();
            
            // Copied after SetupDhcpServer, which refreshed the first USB address from the
            // adapter.
            m_strLocalAdapterIpAddress = m_strUsbIP172;

            // After setting the USB address to the new static value, let UPnP discover
            // all the cameras again by rebooting them.
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "Booting out all cameras, after setting USB address"), false);
            // Subscribed before the boot-out so the completion isn't missed; the handler removes
            // itself and lifts the inhibit taken on the next line.
            G.CameraMgr.BootOutAllCamerasComplete += CameraMgr_BootOutAllCamerasComplete_SetUSBAddress;
            G.CameraMgr.InhibitCameraDiscovery_AddRef();
            G.CameraMgr.UPnP_BootOutAllCameras();
        }

        /// <summary>
        /// Where the core DLL XML parser isn't necessarily shutting down after
        /// this second boot out all cameras call, restart the UPnP Control
        /// Point to accept future camera responses and announcements over the
        /// new USB adapter settings.
        /// </summary>
        public static void CameraMgr_BootOutAllCamerasComplete_SetUSBAddress
            (object sender, EventArgs e)
        {
            // We only want to set up UPnP Control Point when the core DLL XML parser
            // is not active.  Remove the callback event here so that it won't occur again.
            G.CameraMgr.BootOutAllCamerasComplete -= CameraMgr_BootOutAllCamerasComplete_SetUSBAddress;

            // Shutdown then startup restarts the control point on the new addresses.
            SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPShutdown();
            SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPStartUp();
            // Balances the AddRef taken in FinalizeAfterSettingUsbAddress; discovery stays
            // inhibited until this point.
            G.CameraMgr.InhibitCameraDiscovery_RemoveRef();
            // Some USB HomePlug devices don't get reported as a network interface.
            // Network connect sometimes only shows a "VPN Connection" too.  For
            // these USB HomePlug devices, a WiRescan() right after we detect a
            // NetworkAddressChange event, assumedly means these cameras detected
            // via UPnP only count as HomePlug cameras.
            SyriRen.Evrotec.Interop.WiUPnPInterface.WiRescan(4, 4000, 4000);
        }

        /// <summary>
        /// Used in normal Command Center operation when the USB powerline adapter
        /// is present, but disabled.
        /// </summary>
        public static PerformAdminAction.ExitCodes GetAdminToEnableUSB(bool bEnableUSB)
        {
            // Shows the admin explanation (general text, USB-enable bullet, closing text) in a
            // modal box, then runs the admin agent and returns its exit code.
            string strTitle = Resources.AdministratorPrivilegesRequired;
            string strMessage = Resources.AdminPrivilegesRequired_GeneralMsg_1;
            strMessage += System.Environment.NewLine +
                Resources.AdminBullets_UsbEnable +
                System.Environment.NewLine + System.Environment.NewLine;
            strMessage += Resources.AdminPrivilegesRequired_GeneralMsg_2;
            G.MainForm.ShowModalMessageBox(strMessage, strTitle, MessageBoxButtons.OK);

            string parameters;
            // The action name and flag joined by $ and wrapped in quotes: SetEnableUsbState with
            // true gives "SetEnableUsbState$True", quote marks included.
            parameters = String.Format
                (CultureInfo.InvariantCulture, "\"{0}${1}\"", PerformAdminAction.AdminActions.SetEnableUsbState, bEnableUSB);
            return G.PerformAdminAction(parameters, 180000);
        }

        //
        // Attempt to elevate permissions to set the static adapter IP settings.
        //
        private static PerformAdminAction.ExitCodes GetAdminToSetUsbProperties
            (uint index, bool bEnableDHCPFirst, string strIP169, string strIP172)
        {
            // Same explanation box as for enabling USB, with the address bullet instead.
            string strTitle = Resources.AdministratorPrivilegesRequired;
            string strMessage = Resources.AdminPrivilegesRequired_GeneralMsg_1;
            strMessage += System.Environment.NewLine +
                Resources.AdminBullets_UsbIpAddress +
                System.Environment.NewLine + System.Environment.NewLine;
            strMessage += Resources.AdminPrivilegesRequired_GeneralMsg_2;
            G.MainForm.ShowModalMessageBox(strMessage, strTitle, MessageBoxButtons.OK);

            string parameters;
            // Fields in order: action, adapter index, DHCP-first flag, second address, first
            // address. Example: index 12, true, A and B give "SetAdapterIpSettings$12$True$A$B",
            // quote marks included; the agent must split them in the same order.
            parameters = String.Format
                (CultureInfo.InvariantCulture, "\"{0}${1}${2}${3}${4}\"", PerformAdminAction.AdminActions.SetAdapterIpSettings, index, bEnableDHCPFirst, strIP169, strIP172);
            return G.PerformAdminAction(parameters, 180000);
        }

        /// <summary>
        /// Set true by a good verification or after new addresses were applied;
        /// InitializeParameters clears it.
        /// </summary>
        public static bool bLocalAdapterSetupVerified
        {
            get { return m_bLocalAdapterSetupVerified; }
        }

        // This routine is a support routine for GetDesiredAdapterParameters,
        // which is used by LocalAdapter_AssignIpAddress, which is used
        // by VerifyIntellonAdapterSetup.
        private static string GetRandomIpAddress(string PreIP)
        {
            // Seeded from the Stopwatch timestamp, with a new generator each call; Next(255)
            // yields 0 to 254, so each of the two appended parts lies in that range. Example:
            // prefix A.B with draws 7 and 200 gives A.B.7.200.
            Random RandomNum = new Random((int)Stopwatch.GetTimestamp());
            int ThirdOctet = RandomNum.Next(255);
            int FourthOctet = RandomNum.Next(255);

            return (String.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", PreIP, ThirdOctet, FourthOctet));
        }

        #endregion Local USB adapter embedded web server IP address functions
    }
}
