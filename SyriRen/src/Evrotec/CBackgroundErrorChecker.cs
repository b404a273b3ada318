/*
 * Runs a fixed sequence of startup checks one at a time, each tracked by a CTestState whose
 * started, completed and result flags are the only link between Timer_Update and the work.
 * Timer_Update is called repeatedly: it starts the first incomplete check, usually on a new thread
 * or through an asynchronous call whose handler sets the flags later, and returns until that check
 * completes. After the last check it raises OnTestsComplete. The first call also starts a static
 * thread that looks for undetected cameras, sends UPnP rescans, and disables and re-enables the
 * USB adapter after long spells with no USB camera.
 */
namespace SyriRen.Evrotec
{
    using Logging;
    using PerformAdminAction;
    using RecordedVideo;
    using RemoteViewing;
    using Utilities;
    using SyriRen.Interop;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Management;
    using System.Net.NetworkInformation;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using System.Xml;

    public class CBackgroundErrorChecker
    {
        /// <summary>
        /// Static, so only one discovery monitor thread is started per process even if several
        /// checkers are created. It is set just before that thread starts and is not cleared.
        /// </summary>
        private static bool m_CameraDiscoveryMonitorThreadStart = false;
        /// <summary>
        /// Each worker enters its own lock with Monitor.TryEnter. A second run of the same check
        /// while one is in progress returns at once, without waiting and without touching the test
        /// state.
        /// </summary>
        private object m_lockCheckIntellonConnection_NewThread = new object();
        private object m_lockCheckMultipleNicConflicts_NewThread = new object();
        private object m_lockCheckSoftwareUpdates_NewThread = new object();
        private object m_lockCheckDisabledCamerasForHeartbeat_Async = new object();
        private object m_lockCheckConvertOldVideoFiles_NewThread = new object();

        /// <summary>
        /// Local time whose formatted text is compared in the time-zone check. The first check
        /// replaces it with the value from the settings file, and a successful rebuild replaces it
        /// with the current time.
        /// </summary>
        private System.DateTime m_dateTimeForTimeZoneCheck = System.DateTime.Now;
        private static Thread m_WorkerThread_CameraDiscoveryMonitor = null;
        /// <summary>
        /// Next due time for a periodic M-SEARCH. Only the discovery monitor thread reads and
        /// writes it, and that thread first sets it to 30 seconds after it starts.
        /// </summary>
        private static DateTime m_dtNextMSearchTime;
        /// <summary>
        /// True between disabling the USB adapter and re-enabling it on the next expired check,
        /// which makes CheckForUsbDeath alternate between the two actions.
        /// </summary>
        private static bool m_bEnableUsbAdapterNextTime = false;
        /// <summary>
        /// Deadline for the no-USB-camera countdown, in DateTime ticks; 0 means no countdown is
        /// running.
        /// </summary>
        private static long m_s64NoCamerasTimeout = 0;
        /// <summary>
        /// Counts re-enables since a USB camera was last seen. It chooses between the 10-minute and
        /// the one-day countdown.
        /// </summary>
        private static int m_s32NumUsbResets = 0;
        /// <summary>
        /// Supplies the delays, in seconds, between M-SEARCH commands. Reset restarts its sequence
        /// when a periodic run starts or ends and after a USB re-enable.
        /// </summary>
        private static RandomizedRetryInterval m_MSearchRandomizedRetryInterval = new RandomizedRetryInterval(9u, 1800u, 1.5, 0.05, 6u);
        /// <summary>
        /// The graphics adapter list comes from an embedded resource, a local cache file in the
        /// per-application settings folder and a remote copy. The prefix and URI below bind the g:
        /// prefix used in the XPath queries.
        /// </summary>
        private const string _graphicsAdaptersConfigResourceName = "SyriRen.Evrotec.Configuration.GraphicsAdapters.xml";
        private const string _graphicsAdaptersConfigRemoteUrl = "http://www.syriren.example/configs/GraphicsAdapters.xml";
        private const string _graphicsAdaptersConfigLocalName = "GraphicsAdapters.xml";
        private const string _graphicsAdaptersConfigSelectionNamespacePrefix = "g";
        private const string _graphicsAdaptersConfigSelectionNamespaceUri = "urn:syriren-com:configuration:graphics-adapters";
        /// <summary>
        /// Static, so the configuration is built and loaded once per process and shared by every
        /// checker.
        /// </summary>
        private static XmlConfigurationFile m_graphicsAdaptersConfig = null;

        public event EventHandler OnTestsComplete;

        public bool bManualInstructionsDisplayed;
        /// <summary>
        /// Created only when the password check is inconclusive; non-null means a 15-second timeout
        /// is pending.
        /// </summary>
        private System.Timers.Timer m_Timer_PasswordMatchTimeout;

        private CTestState m_Test_FirstRunWizard;
        private CTestState m_Test_AdminTasksRequired;
        private CTestState m_Test_IntellonApi;
        private CTestState m_Test_UsbDataConnection;
        private CTestState m_Test_PasswordMatch;
        private CTestState m_Test_NicAddressSetup;
        private CTestState m_Test_MultipleNic;
        private CTestState m_Test_Firewall;
        private CTestState m_Test_SoftwareUpdate;
        private CTestState m_Test_VideoDriverRev;
        private CTestState m_Test_ConvertOldVideoFiles;
        private CTestState m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild;
        /// <summary>
        /// When true, Timer_Update runs no checks at all.
        /// </summary>
        private bool m_bProdTestVersion;
        /// <summary>
        /// Becomes true after the last check, together with the OnTestsComplete raise. The Intellon
        /// API handler clears it so that Timer_Update runs the USB checks and raises the event
        /// again.
        /// </summary>
        private bool m_bOneTimeTestsComplete;

        public CBackgroundErrorChecker()
        {
            this.m_bProdTestVersion = false;
            this.m_bOneTimeTestsComplete = false;
            this.m_Test_IntellonApi = new CTestState("Intellon API");
            this.m_Test_AdminTasksRequired = new CTestState("Admin Tasks Required");
            this.m_Test_FirstRunWizard = new CTestState("First Run Wizard");
            this.m_Test_UsbDataConnection = new CTestState("USB Data Connection");
            this.m_Test_PasswordMatch = new CTestState("USB Password Match");
            this.m_Test_NicAddressSetup = new CTestState("USB NIC Address Setup");
            this.m_Test_MultipleNic = new CTestState("Multiple 169 NIC");
            this.m_Test_Firewall = new CTestState("Firewall");
            this.m_Test_SoftwareUpdate = new CTestState("Software Update");
            this.m_Test_VideoDriverRev = new CTestState("Video Driver Rev");
            this.m_Test_ConvertOldVideoFiles = new CTestState("Rebuild Old Orphan Clips");
            this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild = new CTestState("Check For Time Zone Change Requiring Video File Rebuild");
            // This handler is what completes the Intellon API check, which Timer_Update waits on
            // before any later check. Subscribing here, before the first Timer_Update call starts
            // the init, means its completion cannot be missed.
            CIntellonUtils.IntellonApiInitCompleteEvent += new EventHandler(this.CIntellonUtils_IntellonApiInitCompleteEvent);
            // Loading here makes the config object exist before the video driver thread reads it;
            // that thread treats a null config as no known-bad drivers.
            LoadGraphicsAdaptersConfig();
        }
        private void LoadGraphicsAdaptersConfig()
        {
            if (m_graphicsAdaptersConfig == null)
            {
                Dictionary<string, string> myNamespaces = new Dictionary<string, string>();
                myNamespaces.Add(_graphicsAdaptersConfigSelectionNamespacePrefix, _graphicsAdaptersConfigSelectionNamespaceUri);

                string localConfigCachePath = System.IO.Path.Combine(G.GetSettingsPerApplicationFolder(), _graphicsAdaptersConfigLocalName);
                m_graphicsAdaptersConfig = new XmlConfigurationFile(
                    myNamespaces,
                    _graphicsAdaptersConfigResourceName,
                    localConfigCachePath,
                    _graphicsAdaptersConfigRemoteUrl);

                m_graphicsAdaptersConfig.Load();
            }
        }
        public CTestState Test_IntellonApi
        {
            get
            {
                return this.m_Test_IntellonApi;
            }
        }

        public CTestState Test_AdminTasksRequired
        {
            get
            {
                return this.m_Test_AdminTasksRequired;
            }
        }

        public CTestState Test_UsbDataConnection
        {
            get
            {
                return this.m_Test_UsbDataConnection;
            }
        }

        public CTestState Test_PasswordMatch
        {
            get
            {
                return this.m_Test_PasswordMatch;
            }
        }

        public CTestState Test_NicAddressSetup
        {
            get
            {
                return this.m_Test_NicAddressSetup;
            }
        }

        public CTestState Test_MultipleNic
        {
            get
            {
                return this.m_Test_MultipleNic;
            }
        }

        public CTestState Test_Firewall
        {
            get
            {
                return this.m_Test_Firewall;
            }
        }

        public CTestState Test_SoftwareUpdate
        {
            get
            {
                return this.m_Test_SoftwareUpdate;
            }
        }

        public CTestState Test_VideoDriverRev
        {
            get
            {
                return this.m_Test_VideoDriverRev;
            }
        }

        public CTestState Test_ConvertOldVideoFiles
        {
            get
            {
                return this.m_Test_ConvertOldVideoFiles;
            }
        }

        public CTestState Test_CheckForTimeZoneChangeRequiringVideoFileRebuild
        {
            get
            {
                return this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild;
            }
        }

        /// <summary>
        /// Moves the check sequence forward by at most one step per call. The order is Intellon
        /// API, admin tasks, first-run wizard, USB data connection, password match, NIC address
        /// setup, multiple NIC, firewall, video driver, software update, old video conversion (only
        /// when old files need work) and the time-zone rebuild check. For a typical check, the
        /// first call sets bTestStarted and starts the work, later calls return while
        /// bTestCompleted is false, and the call after completion falls through to the next check.
        /// </summary>
        public void Timer_Update()
        {
            if (!this.m_bProdTestVersion)
            {
                if (!this.m_bOneTimeTestsComplete)
                {
                    // Starts the camera discovery monitor on the first call, before any check. It
                    // is a background thread, so it does not keep the process alive, and it runs
                    // until the termination event is set.
                    if (!CBackgroundErrorChecker.m_CameraDiscoveryMonitorThreadStart)
                    {
                        CBackgroundErrorChecker.m_CameraDiscoveryMonitorThreadStart = true;
                        CBackgroundErrorChecker.m_WorkerThread_CameraDiscoveryMonitor = new Thread(CameraDiscoveryMonitor_NewThread);
                        CBackgroundErrorChecker.m_WorkerThread_CameraDiscoveryMonitor.Name = string.Format(CultureInfo.InvariantCulture, "CameraDiscoveryMonitorThread");
                        CBackgroundErrorChecker.m_WorkerThread_CameraDiscoveryMonitor.Priority = ThreadPriority.Normal;
                        CBackgroundErrorChecker.m_WorkerThread_CameraDiscoveryMonitor.IsBackground = true;
                        lock (G.Lock_ThreadCreation)
                        {
                            CBackgroundErrorChecker.m_WorkerThread_CameraDiscoveryMonitor.Start();
                        }
                    }

                    // This check returns while it is incomplete, even on the call that starts it;
                    // only CIntellonUtils_IntellonApiInitCompleteEvent completes it.
                    if (!this.m_Test_IntellonApi.bTestCompleted)
                    {
                        if (!this.m_Test_IntellonApi.bTestStarted)
                        {
                            this.m_Test_IntellonApi.bTestStarted = true;

                            // Initialize the Intellon UTK Wrappers
                            CIntellonUtils.InitIntellonApi();
                        }
                        // return here to wait for the test to complete then go onto the next test
                        return;
                    }

                    if (!this.m_Test_AdminTasksRequired.bTestCompleted)
                    {
                        if (!this.m_Test_AdminTasksRequired.bTestStarted)
                        {
                            this.m_Test_AdminTasksRequired.bTestStarted = true;

                            // No admin tasks are needed when already running elevated.
                            if (UAC.IsElevated())
                            {
                                m_Test_AdminTasksRequired.bTestResult = true;
                                m_Test_AdminTasksRequired.bTestCompleted = true;
                            }
                            else
                            {
                                // When not elevated, the work runs on a thread because it may show
                                // message boxes and wait on an elevated helper. When elevated, the
                                // check passes in the same call and execution falls through to the
                                // next check.
                                Thread WorkerThread_DoAdminTasks = new Thread(CheckForAdminTasksRequired_NewThread);
                                WorkerThread_DoAdminTasks.IsBackground = true;
                                WorkerThread_DoAdminTasks.Name = string.Format(CultureInfo.InvariantCulture, "CheckForAdminTasksRequired_NewThread");
                                lock (G.Lock_ThreadCreation)
                                {
                                    WorkerThread_DoAdminTasks.Start();
                                }
                            }
                        }

                        // return here to wait for the test to complete then go onto the next test
                        if (!this.m_Test_AdminTasksRequired.bTestCompleted)
                        {
                            return;
                        }
                    }

                    // Once the wizard has been completed, this block is skipped entirely and its
                    // CTestState is never touched. Otherwise the thread moves onto the UI thread,
                    // and Timer_Update keeps returning until the wizard closes.
                    if (!G.MainForm.bFirstRunWizardComplete)
                    {
                        if (!this.m_Test_FirstRunWizard.bTestStarted)
                        {
                            this.m_Test_FirstRunWizard.bTestStarted = true;

                            Thread thread = new Thread(DoFirstRunWizard_NewThread);
                            thread.IsBackground = true;
                            thread.Name = string.Format(CultureInfo.InvariantCulture, "DoFirstRunWizard_NewThread");
                            lock (G.Lock_ThreadCreation)
                            {
                                thread.Start();
                            }
                            return;
                        }
                        // return here to wait for the test to complete then go onto the next test
                        else if (!this.m_Test_FirstRunWizard.bTestCompleted)
                        {
                            return;
                        }
                    }

                    // Stop verifying USB-only problems if using more than one WiUSB device.
                    if (CIntellonUtils.UsbIntellonDeviceNum > 1)
                    {
                        // With more than one such device, the four USB-only checks are marked
                        // passed without running. Checks that had already completed keep their
                        // results.
                        foreach (CTestState test in new CTestState[] { this.m_Test_UsbDataConnection, this.m_Test_PasswordMatch, this.m_Test_NicAddressSetup, this.m_Test_MultipleNic })
                        {
                            if (!test.bTestCompleted)
                            {
                                test.bTestResult = true;
                                test.bTestCompleted = true;
                            }
                        }
                    }

                    if (!this.m_Test_UsbDataConnection.bTestCompleted)
                    {
                        if (!this.m_Test_UsbDataConnection.bTestStarted)
                        {
                            this.m_Test_UsbDataConnection.bTestStarted = true;
                            // If the API init failed, the USB data check fails at once and the
                            // sequence moves on in the same call; the checks below are still
                            // evaluated.
                            if (m_Test_IntellonApi.bTestResult)
                            {
                                Thread thread = new Thread(CheckIntellonConnection_NewThread);
                                thread.IsBackground = true;
                                thread.Name = string.Format(CultureInfo.InvariantCulture, "CheckIntellonConnection_NewThread");
                                lock (G.Lock_ThreadCreation)
                                {
                                    thread.Start();
                                }
                                return;
                            }
                            else
                            {
                                this.m_Test_UsbDataConnection.bTestResult = false;
                                this.m_Test_UsbDataConnection.bTestCompleted = true;

                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        else
                        {
                            return;
                        }
                    }

                    if (!this.m_Test_PasswordMatch.bTestCompleted)
                    {
                        if (!this.m_Test_PasswordMatch.bTestStarted)
                        {
                            this.m_Test_PasswordMatch.bTestStarted = true;
                            // Only the device type decides whether this runs. Without that device
                            // the check passes with a log line, and the NIC setup and multiple NIC
                            // checks below do the same.
                            if (CIntellonUtils.bWiUsbIntellonDevice)
                            {
                                Thread thread = new Thread(CheckForPasswordMatch);
                                thread.IsBackground = true;
                                thread.Name = string.Format(CultureInfo.InvariantCulture, "CheckForPasswordMatch");
                                lock (G.Lock_ThreadCreation)
                                {
                                    thread.Start();
                                }
                                return;
                            }
                            else
                            {
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, CheckForPasswordMatch test skipped (not using SyriRen device)"), false);
                                this.m_Test_PasswordMatch.bTestCompleted = true;
                                this.m_Test_PasswordMatch.bTestResult = true;
                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        else
                        {
                            return;
                        }
                    }

                    if (!this.m_Test_NicAddressSetup.bTestCompleted)
                    {
                        if (!this.m_Test_NicAddressSetup.bTestStarted)
                        {
                            this.m_Test_NicAddressSetup.bTestStarted = true;
                            if (CIntellonUtils.bWiUsbIntellonDevice)
                            {
                                // Subscribing before VerifyIntellonAdapterSetup means a completion
                                // raised during that call is still handled. The handler removes
                                // itself and completes this check.
                                CIntellonUtils.OnIntellonAdapterSetupComplete += new CIntellonUtils.IntellonAdapterSetupCompleteEventHandler(this.CIntellonUtils_OnIntellonAdapterSetupComplete);

                                CIntellonUtils.VerifyIntellonAdapterSetup(2, true);
                                return;
                            }
                            else
                            {
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, verify Intellon Adapter Setup test skipped (not using SyriRen device)"), false);
                                this.m_Test_NicAddressSetup.bTestCompleted = true;
                                this.m_Test_NicAddressSetup.bTestResult = true;
                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        else
                        {
                            return;
                        }
                    }

                    if (!this.m_Test_MultipleNic.bTestCompleted)
                    {
                        if (!this.m_Test_MultipleNic.bTestStarted)
                        {
                            this.m_Test_MultipleNic.bTestStarted = true;
                            if (CIntellonUtils.bWiUsbIntellonDevice)
                            {
                                Thread thread = new Thread(CheckMultipleNicConflicts_NewThread);
                                thread.IsBackground = true;
                                thread.Name = string.Format(CultureInfo.InvariantCulture, "CheckMultipleNicConflicts_NewThread");
                                lock (G.Lock_ThreadCreation)
                                {
                                    thread.Start();
                                }
                                return;
                            }
                            else
                            {
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, Check duplicate NIC IP test skipped (not using SyriRen device)"), false);
                                this.m_Test_MultipleNic.bTestCompleted = true;
                                this.m_Test_MultipleNic.bTestResult = true;
                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        else
                        {
                            return;
                        }
                    }

                    if (!this.m_Test_Firewall.bTestCompleted)
                    {
                        if (!this.m_Test_Firewall.bTestStarted)
                        {
                            this.m_Test_Firewall.bTestStarted = true;
                            CFirewallTest fwt = new CFirewallTest();
                            if (fwt != null)
                            {
                                // The result arrives through fwt_OnNonWindowsFirewallTestEvent,
                                // which sets the result and completes the check.
                                this.SubscribeToFirewallEvents(fwt, string.Format(CultureInfo.InvariantCulture, "Background Error Checker"));
                                fwt.RunNonWindowsFirewallTests();
                                return;
                            }
                            else
                            {
                                this.m_Test_Firewall.bTestCompleted = true;
                                this.m_Test_Firewall.bTestResult = false;
                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        else
                        {
                            return;
                        }
                    }

                    // From here on, each block returns even on the call that starts its thread, so
                    // every later check takes at least one more call to Timer_Update.
                    if (!this.m_Test_VideoDriverRev.bTestCompleted)
                    {
                        if (!this.m_Test_VideoDriverRev.bTestStarted)
                        {
                            this.m_Test_VideoDriverRev.bTestStarted = true;
                            Thread thread = new Thread(CheckForKnownBadVideoDrivers_NewThread);
                            thread.IsBackground = true;
                            thread.Name = string.Format(CultureInfo.InvariantCulture, "CheckForKnownBadVideoDrivers_NewThread");
                            lock (G.Lock_ThreadCreation)
                            {
                                thread.Start();
                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        return;
                    }

                    if (!this.m_Test_SoftwareUpdate.bTestCompleted)
                    {
                        if (!this.m_Test_SoftwareUpdate.bTestStarted)
                        {
                            this.m_Test_SoftwareUpdate.bTestStarted = true;
                            Thread thread = new Thread(CheckSoftwareUpdates_NewThread);
                            thread.IsBackground = true;
                            thread.Name = string.Format(CultureInfo.InvariantCulture, "CheckSoftwareUpdates_NewThread");
                            lock (G.Lock_ThreadCreation)
                            {
                                thread.Start();
                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        return;
                    }

                    // When G.bNeedWorkOnOldFiles is false, this check is skipped without touching
                    // its CTestState. The conversion thread clears that flag before it completes
                    // the check.
                    if (G.bNeedWorkOnOldFiles && !this.m_Test_ConvertOldVideoFiles.bTestCompleted)
                    {
                        if (!this.m_Test_ConvertOldVideoFiles.bTestStarted)
                        {
                            this.m_Test_ConvertOldVideoFiles.bTestStarted = true;
                            Thread thread = new Thread(ConvertOldVideoFiles_NewThread);
                            thread.Name = string.Format(CultureInfo.InvariantCulture, "ConvertOldVideoFiles_NewThread");
                            lock (G.Lock_ThreadCreation)
                            {
                                thread.Start();
                            }
                        }
                        // return here to wait for the test to complete then go onto the next test
                        return;
                    }

                    if (!this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestCompleted)
                    {
                        if (!this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestStarted)
                        {
                            this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestStarted = true;
                            // This call only starts a thread. Completion is set by that thread, or
                            // by the rebuild warning it shows.
                            this.CheckForTimeZoneChangeRequiringVideoFileRebuild();
                        }

                        return;
                    }
                }

                // Reached only when every check above is complete. The event is raised once, with
                // null event args, on the thread that called Timer_Update.
                if (!this.m_bOneTimeTestsComplete)
                {
                    this.m_bOneTimeTestsComplete = true;
                    if (OnTestsComplete != null)
                    {
                        OnTestsComplete(this, null);
                    }
                }
            }
        }

        public event EventHandler OnCheckForAdminTasksRequiredComplete;

        /// <summary>
        /// Runs on its own thread. It works out which actions need administrator rights, tells the
        /// user, and runs them through G.PerformAdminAction with a '$'-separated argument string.
        /// On failure it shows manual instructions or shuts the program down. Every path completes
        /// the check and raises OnCheckForAdminTasksRequiredComplete asynchronously.
        /// </summary>
        public void CheckForAdminTasksRequired_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            // Without a USB MAC or a valid video root nothing is checked. The completion event is
            // raised first and the check then fails.
            if (CIntellonUtils.strUsbMac == null || String.IsNullOrEmpty(CIntellonUtils.strUsbMac) || !G.VideoFileManager.IsRootVideoDirectoryValid)
            {
                EventHelper.FireEventAsync(OnCheckForAdminTasksRequiredComplete, this, EventArgs.Empty, G.EvrotecEventLog);

                m_Test_AdminTasksRequired.bTestResult = false;
                m_Test_AdminTasksRequired.bTestCompleted = true;
                return;
            }

            string strAppFolder = G.GetSettingsPerApplicationFolder();
            string strVideoFolder = G.VideoFileManager.RootVideoDirectory;

            // Check which actions, if any, need admin privilege to perform.

            AdminActions ActionsNeeded = this.GetAdminActionsNeeded(strAppFolder, strVideoFolder);

            string args = string.Empty;
            string bulletList = string.Empty;

            if (ActionsNeeded != AdminActions.None)
            {
                // This can remove IpAddressSetup from ActionsNeeded, so a set that held only that
                // flag becomes None and passes below.
                this.PrepareArgumentsAndBulletList(ref ActionsNeeded, strAppFolder, strVideoFolder, ref args, ref bulletList);
            }

            // Exit the thread if no actions are needed.
            if (ActionsNeeded == AdminActions.None)
            {
                m_Test_AdminTasksRequired.bTestResult = true;
                m_Test_AdminTasksRequired.bTestCompleted = true;

                EventHelper.FireEventAsync(OnCheckForAdminTasksRequiredComplete, this, EventArgs.Empty, G.EvrotecEventLog);
                return;
            }

            // Check if the IP address setup is needed.  If so, set a flag to finalize it after changes are made
            bool fIntellonAdapterSettingsCheckNeeded = false;
            // Recorded before the helper runs, because FinalizeAfterSettingUsbAddress has to run
            // afterwards whether or not the helper succeeded.
            if ((ActionsNeeded & AdminActions.IpAddressSetup) != 0)
            {
                fIntellonAdapterSettingsCheckNeeded = true;
            }

            // Let user know we are requesting admin priv
            String MsgToUser_Title = Properties.Resources.AdministratorPrivilegesRequired;

            StringBuilder sb = new StringBuilder();
            sb.Append(Properties.Resources.AdminPrivilegesRequired_GeneralMsg_1);
            sb.Append(Environment.NewLine + bulletList + Environment.NewLine + Environment.NewLine);
            sb.Append(Properties.Resources.AdminPrivilegesRequired_GeneralMsg_2);
            G.MainForm.ShowModalMessageBox(sb.ToString(), MsgToUser_Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            ExitCodes ExitCode = G.PerformAdminAction(args, 180000);
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, Admin Action arguments {0}, exit code 0x{1:x8}", args, (int)ExitCode), false);

            bool fQuitEvrotecAfterMessage = false;
            if (ExitCode != ExitCodes.Success)
            {
                sb.Length = 0;   // clear the string builder

                // A cancel forces an exit only when a folder permission was needed: the message
                // says the program must exit, and ShutDown(true) follows it. Otherwise the user is
                // told the program can continue, with firewall and IP instructions for whichever
                // of those were requested.
                if (ExitCode == ExitCodes.UserCanceled)
                {
                    if ((ActionsNeeded & AdminActions.AppDataFolderPermission) != 0 ||
                        (ActionsNeeded & AdminActions.AppVideoFolderPermission) != 0)
                    {
                        fQuitEvrotecAfterMessage = true;
                        sb.Append(Properties.Resources.BEC_AdminCredentialsNotProvided_MustExit);
                    }
                    else
                    {
                        sb.Append(Properties.Resources.BEC_AdminCredentialsNotProvided_CanContinue);
                        sb.Append(Environment.NewLine + Environment.NewLine);
                        if ((ActionsNeeded & AdminActions.WindowsFirewallUnblock) != 0)
                        {
                            sb.Append(this.GetManualInstructions_Firewall());
                        }
                        if ((ActionsNeeded & AdminActions.IpAddressSetup) != 0)
                        {
                            sb.Append(this.GetManualInstructions_IpConfig() + Environment.NewLine);
                        }
                    }
                }
                else
                {
                    // Other exit codes are read as bit groups: any bit in 0x0F00 adds the IP
                    // instructions, any bit in 0x00F0 the folder instructions, and 0x4000 the
                    // firewall instructions. An exit code of 0x4010 gives folder and firewall
                    // text, and a code with none of these bits gives an empty message under the
                    // title.
                    if (((int)ExitCode & 0x0F00) != 0)
                    {
                        sb.Append(this.GetManualInstructions_IpConfig() + Environment.NewLine);
                    }
                    if (((int)ExitCode & 0x00F0) != 0)
                    {
                        sb.Append(this.GetManualInstructions_FolderPermission(strAppFolder, strVideoFolder) + Environment.NewLine);
                    }
                    if (((int)ExitCode & 0x4000) != 0)
                    {
                        sb.Append(this.GetManualInstructions_Firewall() + Environment.NewLine);
                    }
                }

                // One message covers every failure, and the same title is used whether the user
                // cancelled or the helper failed.
                G.MainForm.ShowModalMessageBox(sb.ToString(), Properties.Resources.BEC_UnableToCompleteAdministratorActions,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                if (fQuitEvrotecAfterMessage)
                {
                    G.MainForm.ShutDown(true);
                }

                // The check is marked failed here, but the IP finalize step and the final block
                // below still run, and the final block sets the same failed result again.
                m_Test_AdminTasksRequired.bTestResult = false;
                m_Test_AdminTasksRequired.bTestCompleted = true;

                //NOTE:  we still need to finish off the UsbAddress part before exiting
            }

            if (fIntellonAdapterSettingsCheckNeeded)
            {
                CIntellonUtils.FinalizeAfterSettingUsbAddress();
            }

            // Exit the thread.
            m_Test_AdminTasksRequired.bTestResult = (ExitCode == ExitCodes.Success);
            // Only ExitCodes.Success passes. This final completion runs on every path that reached
            // the helper, including one already marked failed above.
            m_Test_AdminTasksRequired.bTestCompleted = true;
            EventHelper.FireEventAsync(OnCheckForAdminTasksRequiredComplete, this, EventArgs.Empty, G.EvrotecEventLog);
        }

        void fwt_OnWindowsFirewallTestEvent(object sender, CFirewallTest.WindowsFirewallTestEventArgs e)
        {

        }



        /// <summary>
        /// Builds the set of admin actions from four independent tests. For example, an unwritable
        /// app folder and a failed firewall test give 0x01 | 0x04 = 0x05. The user is not prompted
        /// here.
        /// </summary>
        private AdminActions GetAdminActionsNeeded(string strAppFolder, string strVideoFolder)
        {
            AdminActions ActionsNeeded = AdminActions.None;

            // Check admin privilege for test 1 (Folder Permission for appdata) but don't prompt the user yet.
            bool fFolderPermissionPass = G.TestFolderWritePermissions(strAppFolder);
            if (!fFolderPermissionPass)
            {
                ActionsNeeded |= AdminActions.AppDataFolderPermission;
            }

            // A null or missing video folder adds no flag; only an existing folder that fails the
            // permission test does.
            if (strVideoFolder != null && Directory.Exists(strVideoFolder))
            {
                // Check admin privilege for the video folder but don't prompt the user yet.
                if (!VideoFileManager.TestRootVideoDirectoryPermissions(strVideoFolder))
                {
                    ActionsNeeded |= AdminActions.AppVideoFolderPermission;
                }
            }

            CFirewallTest fwt = new CFirewallTest();
            if (fwt != null)
            {
                // Subscribe to event.
                fwt.OnWindowsFirewallTestEvent += new CFirewallTest.WindowsFirewallTestEventHandler(fwt_OnWindowsFirewallTestEvent);

                // Attempt to add our process to the windows firewall exclusion list.
                bool fResult = fwt.RunWindowsFirewallTest();

                // Unsubscribe from event.
                fwt.OnWindowsFirewallTestEvent -= new CFirewallTest.WindowsFirewallTestEventHandler(fwt_OnWindowsFirewallTestEvent);

                if (!fResult)
                {
                    ActionsNeeded |= AdminActions.WindowsFirewallUnblock;
                }
            }

            // Check local adapter IP configuration, except during the first run wizard.
            if (G.MainForm.NetworkConnectionType != CMainForm.NetworkConnectionTypes.NonHomePlug &&
                G.MainForm.NetworkConnectionType != CMainForm.NetworkConnectionTypes.OtherHomePlug &&
                !CIntellonUtils.VerifyIntellonAdapterSetup(2, false) &&
                !G.MainForm.bFirstRunWizardActive)
            {
                // IP setup is requested only for connection types other than NonHomePlug and
                // OtherHomePlug, and only when the adapter check fails. Because of the && order,
                // VerifyIntellonAdapterSetup runs whenever the connection type qualifies, even
                // while the first-run wizard is active, since the wizard test comes last.
                ActionsNeeded |= AdminActions.IpAddressSetup;
            }

            return ActionsNeeded;
        }




        /// <summary>
        /// One pass's reasons for an M-SEARCH. MSearchWanted_PeriodCheck is 0x08 | 0x02 | 0x01 =
        /// 0x0B, and MSearchWanted_AnyReason adds 0x10 to make 0x1B. UsbResetJustExecuted (0x04) is
        /// in neither mask, so a pass that re-enables the adapter sends no M-SEARCH.
        /// </summary>
        [Flags()]
        private enum MSearchFlags
        {
            None = 0x00,
            PingResponseReceived = 0x01,
            NumExpectedCamerasNotDetected = 0x02,
            UsbResetJustExecuted = 0x04,
            PeriodicMSearchCheckThisTime = 0x08,
            RecentUPnPNotifyReceived = 0x10,
            MSearchWanted_PeriodCheck = PeriodicMSearchCheckThisTime | NumExpectedCamerasNotDetected | PingResponseReceived,
            MSearchWanted_AnyReason = MSearchWanted_PeriodCheck | RecentUPnPNotifyReceived,
        }

        /// <summary>
        /// Only EnableJustPerformed changes what the discovery monitor does; the other values are
        /// returned but not acted on.
        /// </summary>
        private enum UsbDeathCheckResults
        {
            NoProblem = 0,
            NotUsingSyriRenUsb,
            StartingCountdown,
            DisableJustPerformed,
            EnableJustPerformed,
        }


        /// <summary>
        /// Single-bit values, combined with | and tested with &amp;. These are the checker's own
        /// flags; the argument string names actions from PerformAdminAction.AdminActions instead.
        /// </summary>
        public enum AdminActions
        {
            None = 0x00,
            AppDataFolderPermission = 0x01,   // 1
            AppVideoFolderPermission = 0x02,   // 2
            WindowsFirewallUnblock = 0x04,   // 4
            IpAddressSetup = 0x08,   // 8
        }



        /// <summary>
        /// For each flag, appends the helper action name and its parameters, each followed by '$',
        /// and adds a bullet line for the user. For the app data folder alone, Arguments becomes
        /// TakeOwnership$&lt;folder&gt;$, then loses the trailing '$' and is wrapped in double
        /// quotes. Both strings are appended to, so callers pass them in empty.
        /// </summary>
        private void PrepareArgumentsAndBulletList(ref AdminActions ActionsNeeded, string strAppFolder, string strVideoFolder,
            ref string Arguments, ref string bulletList)
        {
            if ((ActionsNeeded & AdminActions.AppDataFolderPermission) != 0)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, Requesting admin privilege for app data folder {0}", strAppFolder), false);
                Arguments += string.Format(CultureInfo.InvariantCulture, "{0}${1}$", PerformAdminAction.AdminActions.TakeOwnership, strAppFolder);
                bulletList += System.Environment.NewLine + Properties.Resources.AdminBullets_AppDataFolder;
            }

            if ((ActionsNeeded & AdminActions.AppVideoFolderPermission) != 0)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, Requesting admin privilege for video folder {0}", strVideoFolder), false);
                Arguments += string.Format(CultureInfo.InvariantCulture, "{0}${1}$", PerformAdminAction.AdminActions.TakeOwnership, strVideoFolder);
                bulletList += System.Environment.NewLine + Properties.Resources.AdminBullets_VideoFolder;
            }

            if ((ActionsNeeded & AdminActions.WindowsFirewallUnblock) != 0)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, Requesting admin privilege for Windows Firewall"), false);
                string exclusionName = String.Format(CultureInfo.InvariantCulture, "SyriRen Command Center");
                string exePath = Application.ExecutablePath;

                Arguments += string.Format(CultureInfo.InvariantCulture, "{0}${1}${2}$", PerformAdminAction.AdminActions.FirewallUnblock, exclusionName, exePath);
                bulletList += Environment.NewLine + Properties.Resources.AdminBullets_WindowsFirewall;
            }

            if ((ActionsNeeded & AdminActions.IpAddressSetup) != 0)
            {
                ManagementObject configRef;
                uint adapterRef;
                bool useDhcpRef;
                string maskRef, ipRef;

                // If the desired adapter parameters cannot be read, the IP flag is cleared through
                // the ref parameter, so the caller neither requests that action nor finalizes it
                // afterwards.
                if (CIntellonUtils.GetDesiredAdapterParameters(2, out configRef, out adapterRef, out useDhcpRef, out maskRef, out ipRef))
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, Requesting admin privilege for IP address setup, index {0}, IP {1}", adapterRef, ipRef), false);
                    // The IP arguments are the adapter index, the DHCP flag, the mask and the
                    // address, in that order.
                    Arguments += string.Format(CultureInfo.InvariantCulture, "{0}${1}${2}${3}${4}$", PerformAdminAction.AdminActions.IpAddressSetup, adapterRef, useDhcpRef, maskRef, ipRef);
                    bulletList += Environment.NewLine + Properties.Resources.AdminBullets_UsbIpAddress;
                }
                else
                {
                    ActionsNeeded &= ~AdminActions.IpAddressSetup;  // removes the flag
                }
            }

            // Clean up the arguments string.
            Arguments = Arguments.TrimEnd('$');
            // Each bullet starts with a line break, so the leading break is trimmed to keep the
            // list from starting with a blank line.
            bulletList = bulletList.TrimStart('\r', '\n');

            Arguments = string.Format(CultureInfo.InvariantCulture, "\"{0}\"", Arguments);
        }




        /// <summary>
        /// Assembles the IP setup text according to OS and rights. On Vista or later it uses the
        /// Vista lines, adding Vista_2 or Vista_3 (chosen by CanElevate) only for a user who is not
        /// elevated. Before Vista it adds the non-admin line only when not elevated, then XP_2. The
        /// common lines follow, and the whole text goes to G.WrapStringToWidth with width 450 and
        /// an 11-pixel Tahoma font.
        /// </summary>
        public string GetManualInstructions_IpConfig()
        {
            StringBuilder instructions = new StringBuilder();

            instructions.Append(Properties.Resources.BEC_IpSetupInstructions_Heading);
            instructions.Append(Environment.NewLine + Environment.NewLine);    // Blank line.
            instructions.Append(Properties.Resources.BEC_IpSetupInstructions_1);
            instructions.Append(Environment.NewLine + Environment.NewLine);    // Blank line.

            // Add lines applicable to the running OS and user.
            if (UAC.IsVistaOrLater)
            {
                instructions.Append(Properties.Resources.BEC_IpSetupInstructions_Vista_1 + Environment.NewLine);
                if (!UAC.IsElevated())
                {
                    if (UAC.CanElevate())
                    {
                        instructions.Append(Properties.Resources.BEC_IpSetupInstructions_Vista_2 + Environment.NewLine);
                    }
                    else
                    {
                        instructions.Append(Properties.Resources.BEC_IpSetupInstructions_Vista_3 + Environment.NewLine);
                    }
                }
                instructions.Append(Properties.Resources.BEC_IpSetupInstructions_Vista_4 + Environment.NewLine);
            }
            else
            {
                if (!UAC.IsElevated())
                {
                    instructions.Append(Properties.Resources.BEC_IpSetupInstructions_XP_NonAdmin_1 + Environment.NewLine);
                    instructions.Append(Environment.NewLine);    // Blank line.
                }
                instructions.Append(Properties.Resources.BEC_IpSetupInstructions_XP_2 + Environment.NewLine);
            }

            // Add lines applicable to all users and OSes.
            instructions.Append(Properties.Resources.BEC_IpSetupInstructions_Common_After_1 + Environment.NewLine);
            instructions.Append(Environment.NewLine);    // Blank line.
            instructions.Append(Properties.Resources.BEC_IpSetupInstructions_Common_After_2 + Environment.NewLine);

            // Wrap the string, and return it.
            string wrappedInstructions = G.WrapStringToWidth(instructions.ToString(), 450, new Font("Tahoma", 11, GraphicsUnit.Pixel));
            return wrappedInstructions;
        }

        public string GetManualInstructions_Firewall()
        {
            StringBuilder instructions = new StringBuilder();

            instructions.Append(Properties.Resources.BEC_WindowsFirewall_ManualInstructions);
            instructions.Append(Environment.NewLine + Environment.NewLine);    // Blank line.

            return instructions.ToString();
        }

        /// <summary>
        /// Lists both folders, each indented by two spaces, regardless of which of them failed the
        /// permission test.
        /// </summary>
        public string GetManualInstructions_FolderPermission(string strAppFolder, string strVideoFolder)
        {
            StringBuilder instructions = new StringBuilder();

            instructions.Append(Properties.Resources.BEC_FolderPermission_ManualInstructions);
            instructions.Append(Environment.NewLine);
            instructions.AppendFormat(CultureInfo.CurrentCulture, "  {0}", strAppFolder);
            instructions.Append(Environment.NewLine);
            instructions.AppendFormat(CultureInfo.CurrentCulture, "  {0}", strVideoFolder);
            instructions.Append(Environment.NewLine);

            return instructions.ToString();
        }




        /// <summary>
        /// Holds one check's progress. The flags are volatile because worker threads write them
        /// while Timer_Update reads them on its own thread. The setters log and raise their events
        /// synchronously on the setting thread. Set bTestResult before bTestCompleted: the
        /// completed setter logs the result it reads at that moment, and Timer_Update may move on
        /// as soon as completion is true.
        /// </summary>
        public class CTestState
        {
            protected volatile bool m_bTestStarted;
            protected volatile bool m_bTestResult;
            protected volatile bool m_bTestCompleted;
            protected string m_strTestName;

            public CTestState(string TestName)
            {
                this.m_strTestName = TestName;
            }

            public bool bTestStarted
            {
                get { return m_bTestStarted; }
                set
                {
                    m_bTestStarted = value;
                    // Logs "starting" on every set, including the reset to false in the Intellon
                    // API handler.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, starting {0} test", this.m_strTestName), false);

                    if (TestStartedChanged != null)
                    {
                        TestStartedChanged(this, EventArgs.Empty);
                    }
                }
            }

            public bool bTestResult
            {
                get { return m_bTestResult; }
                set
                {
                    m_bTestResult = value;

                    if (TestResultChanged != null)
                    {
                        TestResultChanged(this, EventArgs.Empty);
                    }
                }
            }

            public bool bTestCompleted
            {
                get { return m_bTestCompleted; }
                set
                {
                    m_bTestCompleted = value;
                    string PassOrFailed;
                    if (this.m_bTestResult) { PassOrFailed = "Passed"; } else { PassOrFailed = "FAILED"; }
                    // The second argument is true exactly when the result is false, the same value
                    // that selects the word FAILED.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, completed {0} test, result: {1}", this.m_strTestName, PassOrFailed), !this.m_bTestResult);

                    if (TestCompletedChanged != null)
                    {
                        TestCompletedChanged(this, EventArgs.Empty);
                    }
                }
            }

            public event EventHandler TestStartedChanged;

            public event EventHandler TestResultChanged;

            public event EventHandler TestCompletedChanged;
        }


        /// <summary>
        /// Finds cameras that UPnP has seen but that are not enabled live, and waits up to five
        /// seconds for them to recover. It then calls each remaining camera over UPnP and counts
        /// consecutive failures in s32DisabledCamFailedResponseCount. A new call while a run is in
        /// progress returns at once.
        /// </summary>
        private void CheckDisabledCamerasForHeartbeat_Async()
        {
            if (!Monitor.TryEnter(m_lockCheckDisabledCamerasForHeartbeat_Async))
                return;

            try
            {
                try
                {
                    // this code will be checking for NON respoding cameras that UPnP cant see!
                    List<CCamera> disabledCamsForUPnP = new List<CCamera>();
                    // Scans indexes 0 to s8MaxSyriRenCams − 1, which is 0 to 5 with the value in
                    // C. A camera that is not a candidate has its failure count reset to 0.
                    for (sbyte t_j = 0; t_j < C.s8MaxSyriRenCams; t_j++)
                    {
                        CCamera camera = G.CameraMgr.CameraIndex2Camera(t_j);
                        if (camera != null)
                        {
                            if (CheckDisabledCameraForHeartbeat_IsCandidate(camera))
                            {
                                // add to heart beat check candidates
                                disabledCamsForUPnP.Add(camera);
                            }
                            else
                            {
                                // reset the failure count in the event that it has been disabled manually outside of the zero
                                camera.s32DisabledCamFailedResponseCount = 0;
                            }
                        }
                    }

                    // Only bother performing any checks if there are entires in our list to check
                    if (disabledCamsForUPnP.Count > 0)
                    {
                        // before doing anything recheck to see if camera has since been re-detected, or EXTIRPATED, or RENEWED
                        int number_of_rechecks = 5;
                        // Up to five passes, one second apart. Each pass drops cameras that are no
                        // longer candidates, and the loop ends early once the list is empty.
                        // Iterating backward keeps RemoveAt from skipping entries.
                        for (int t_i = 0; t_i < number_of_rechecks && disabledCamsForUPnP.Count > 0; t_i++)
                        {
                            // wait a bit inbetween rechecking for a reply
                            Thread.Sleep(1000);

                            for (int x = disabledCamsForUPnP.Count - 1; x >= 0; x--)
                            {
                                CCamera camera = disabledCamsForUPnP[x];
                                if (!CheckDisabledCameraForHeartbeat_IsCandidate(camera))
                                {
                                    // pop item & continue removing from candidates list
                                    disabledCamsForUPnP.RemoveAt(x);
                                    camera.s32DisabledCamFailedResponseCount = 0;
                                }
                            }
                        }

                        // if there are still disabled cams in our list now make sure this is not an acceptable situation
                        // for these cams i.e they respond to a upnp call
                        if (disabledCamsForUPnP.Count > 0)
                        {
                            for (int i = disabledCamsForUPnP.Count - 1; i >= 0; i--)
                            {
                                CCamera camera = disabledCamsForUPnP[i];
                                disabledCamsForUPnP.RemoveAt(i);    // pop item & continue removing from candidates list

                                // A failed call adds one to the count and a good reply resets it
                                // to 0; either way the list ends up empty.
                                if (!CheckDisabledCameraForHeartbeat_RespondsToUPnPCall(camera))
                                {
                                    camera.s32DisabledCamFailedResponseCount++;
                                }
                                else    // received ok for UPnP so dont continue
                                {
                                    camera.s32DisabledCamFailedResponseCount = 0;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Unexpected exception in CheckDisabledCamerasForHeartbeat_Async: {0}", ex), true);
                }
            }
            finally
            {
                // Released in finally, so an exception logged above cannot leave the lock held and
                // make later runs return at once.
                Monitor.Exit(m_lockCheckDisabledCamerasForHeartbeat_Async);
            }
        }
        /// <summary>
        /// Every condition must hold: not enabled live, detected by UPnP, not streaming, with a
        /// device UDN, and none of the password sink disable, firmware update, update form or
        /// discovery inhibit states in effect. A null camera is never a candidate.
        /// </summary>
        private bool CheckDisabledCameraForHeartbeat_IsCandidate(CCamera aCamera)
        {
            bool result = false;

            if (aCamera != null)
                if (!aCamera.bEnabled_Live &&
                    aCamera.bIsDetected_UPnP &&
                    aCamera.bStreamingActive == false &&                // Error checker causes Firmware state machine to fall out of sync
                    aCamera.DeviceUDN != null &&                        // leave created but undetected cams alone
                    G.Password.bAddSinkDisable == false &&              // CSS windows push messages (that allow this scenario) are inhibited
                    CFirmwareUpdateCheck.bUpdateInProgress == false &&  // no cams should be in the failed state during firmware update
                    CFirmwareUpdateCheck.bUpdateFormActive == false &&  // no cams should be in the failed state during firmware update
                    G.CameraMgr.bInhibitCameraDiscovery == false)       // any cameras deleted during player init will cause thier camera commands to fail
                    result = true;

            return result;
        }
        /// <summary>
        /// Reports failure when the firmware revision call fails, or when it returns a negative
        /// major revision.
        /// </summary>
        private bool CheckDisabledCameraForHeartbeat_RespondsToUPnPCall(CCamera aCamera)
        {
            bool result = true;

            // We have found a control point candidate for a camera that is being ignored, initiate a standard UPnP call to the camera
            // Use synchronous UPnP method that does not SendSubscribe to ensure the expected return result
            short major = -1;
            if (!SyriRen.Evrotec.Interop.WiUPnPInterface.WiUPnPCPGetFirmwareRevMajor(aCamera.DeviceUDN, out major))
            {
                result = false;
            }
            else
            {
                // even if upnp task fails we can still gather the correct major rev
                if (major < 0)
                {
                    result = false;
                }
            }

            return result;
        }


        /// <summary>
        /// Loops about every 10 seconds until the termination event is set. A pass does nothing
        /// while the first-run wizard is active or while discovery is blocked, and it ends any
        /// periodic run once all expected cameras are found. Otherwise it runs the USB check and,
        /// when due, decides whether to send an M-SEARCH: when fewer addresses are known than
        /// cameras are missing, when a missing address answers a ping, or when an undetected camera
        /// recently sent a UPnP notify.
        /// </summary>
        private static void CameraDiscoveryMonitor_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            MSearchFlags MSearchState;
            bool MSearchPeriodicCheckInProgress = false;
            bool AppTerminatingEventSet = false;
            string strPingIP = null;

            m_dtNextMSearchTime = DateTime.Now.AddSeconds(30);

            while (!AppTerminatingEventSet)
            {
                // Sleep up to 10 seconds or until the termination event is set.
                AppTerminatingEventSet = G.EvrotecTerminatingEvent.WaitOne(10000, false);

                MSearchState = MSearchFlags.None;

                // Don't do anything while the setup wizard is active.
                if (G.MainForm.bFirstRunWizardActive) continue;

                // If all expected cameras are detected then cancel any currently running search.
                if (G.CameraMgr.bAllExpectedCamerasFound)
                {
                    // Finding all expected cameras ends any periodic run and restarts the interval
                    // sequence; the USB check is skipped on such passes.
                    if (MSearchPeriodicCheckInProgress)
                    {
                        MSearchPeriodicCheckInProgress = false;
                        m_MSearchRandomizedRetryInterval.Reset();
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Camera Discovery Monitor, terminating periodic M_SEARCH commands"), false);
                    }
                    continue;
                }

                // These states skip the pass without ending a periodic run, so the interval
                // sequence carries on where it was when discovery resumes.
                if (AppTerminatingEventSet || G.bAppInitializing || G.Password.bAddSinkDisable ||
                    CFirmwareUpdateCheck.bUpdateInProgress || G.CameraMgr.bInhibitCameraDiscovery)
                    continue;

                // If a USB reset is needed then do it, and reset the search interval.
                if (CheckForUsbDeath() == UsbDeathCheckResults.EnableJustPerformed)
                {
                    MSearchState |= MSearchFlags.UsbResetJustExecuted;
                    m_MSearchRandomizedRetryInterval.Reset();
                }

                strPingIP = String.Empty;

                // Check whether an M-SEARCH is needed.
                if (MSearchState == MSearchFlags.None && m_bEnableUsbAdapterNextTime == false &&
                    DateTime.Now >= m_dtNextMSearchTime)
                {
                    // Reached only when no USB re-enable happened this pass, none is pending and
                    // the due time has passed. When the time is not due, nothing is sent, because
                    // the state stays None.
                    MSearchState |= MSearchFlags.PeriodicMSearchCheckThisTime;

                    int s32ExpectedMinusDetected = G.CameraMgr.u8NumCamerasExpected - G.CameraMgr.u8NumCameras_Detected;
                    int s32NumAddr2Check;
                    Array MissingIPAddresses = GetMissingIpAddresses(out s32NumAddr2Check);

                    // Example: 3 cameras expected and 1 detected leave 2 missing; with only 1
                    // valid address known, this flag is set and no pings are sent. When enough
                    // addresses are known, each one is pinged for up to 2000 ms and the first
                    // reply ends the loop.
                    if (s32NumAddr2Check < s32ExpectedMinusDetected)
                    {
                        MSearchState |= MSearchFlags.NumExpectedCamerasNotDetected;
                    }
                    else
                    {
                        for (sbyte t_i = 0; t_i < s32NumAddr2Check; t_i++)
                        {
                            strPingIP = (string)MissingIPAddresses.GetValue(t_i);

                            if (strPingIP != null)
                            {
                                try
                                {
                                    using (Ping pingSender = new Ping())
                                    {
                                        PingReply pingReply = pingSender.Send(strPingIP, 2000);
                                        if (pingReply.Status == IPStatus.Success)
                                        {
                                            MSearchState |= MSearchFlags.PingResponseReceived;
                                            break;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A ping that throws is logged, and the loop goes on to the
                                    // next address.
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Camera Discovery Monitor, unexpected exception in CameraDiscoveryMonitor_NewThread when pinging camera IP address {0}: {1}",
                                        strPingIP, ex), true);
                                }
                            }
                        }

                        // If appropriate, check if a recent UPnP Notify has been received from an undetected camera.
                        if ((MSearchState & MSearchFlags.MSearchWanted_AnyReason) == 0 &&
                            G.CameraMgr.SomeUndetectedCameraHasRecentlySentUPnPNotify())
                        {
                            // Asked only when neither a shortfall nor a ping reply has already
                            // asked for an M-SEARCH.
                            MSearchState |= MSearchFlags.RecentUPnPNotifyReceived;
                        }
                    }
                }

                // If an M-SEARCH is wanted, send it now.
                if ((MSearchState & MSearchFlags.MSearchWanted_AnyReason) != 0)
                {
                    // Update status flags.
                    if ((MSearchState & MSearchFlags.PeriodicMSearchCheckThisTime) != 0 &&
                        (MSearchState & MSearchFlags.MSearchWanted_PeriodCheck) != 0 &&
                        MSearchPeriodicCheckInProgress == false)
                    {
                        // A periodic run is marked as started only when the reason came from this
                        // pass's periodic check and no run is active. The interval sequence
                        // restarts from its beginning.
                        MSearchPeriodicCheckInProgress = true;
                        m_MSearchRandomizedRetryInterval.Reset();

                        string Msg = string.Format(CultureInfo.InvariantCulture, "Camera Discovery Monitor, beginning periodic M_SEARCH commands ");
                        if ((MSearchState & MSearchFlags.PingResponseReceived) != 0)
                        {
                            Msg += string.Format(CultureInfo.InvariantCulture, "because IP {0} responded to ping.", strPingIP);
                        }
                        else if ((MSearchState & MSearchFlags.RecentUPnPNotifyReceived) != 0)
                        {
                            Msg += string.Format(CultureInfo.InvariantCulture, "because recent UPnP Notify received from {0}.", strPingIP);
                        }
                        else
                        {
                            Msg += string.Format(CultureInfo.InvariantCulture, "(no Ping or recent Notify received).");
                        }

                        G.MsgToEventLog(Msg, false);
                    }

                    // Update the next time to check for lost cameras.
                    m_dtNextMSearchTime = DateTime.Now.AddSeconds(m_MSearchRandomizedRetryInterval.GetNextInterval());

                    // The due time was just pushed out using GetNextInterval. It moves only when
                    // an M-SEARCH is sent, so a due pass that finds no reason leaves it unchanged
                    // and the checks repeat on the next pass, about 10 seconds later.
                    SyriRen.Evrotec.Interop.WiUPnPInterface.WiRescan(1, 100, 0);
                }
            }
        }
        /// <summary>
        /// Advances a countdown once per discovery pass. Any detected USB camera clears all of its
        /// state. With no USB camera, more than 0 cameras expected, no active wizard and a SyriRen
        /// USB connection, the first call sets a deadline. The first call after the deadline
        /// disables the adapter, and the call after that re-enables it, counts the reset and clears
        /// the deadline, so the next call starts a new countdown. When those conditions do not
        /// hold, it does nothing and keeps its state.
        /// </summary>
        private static UsbDeathCheckResults CheckForUsbDeath()
        {
            UsbDeathCheckResults result = UsbDeathCheckResults.NoProblem;

            // At least one USB camera has been detected since we last checked, so everything is fine.
            if (G.CameraMgr.u8NumUsbCameras_Detected > 0)
            {
                m_bEnableUsbAdapterNextTime = false;
                m_s64NoCamerasTimeout = 0;
                m_s32NumUsbResets = 0;
                return UsbDeathCheckResults.NoProblem;
            }

            //
            // If we get here, no USB cameras are detected.
            //

            // Don't mess with the USB adapter when using the setup wizard, or when not using LAN.
            if (G.CameraMgr.u8NumCamerasExpected <= 0 || G.MainForm.bFirstRunWizardActive ||
                G.MainForm.NetworkConnectionType != CMainForm.NetworkConnectionTypes.SyriRenUSB)
            {
                return result;
            }

            // Start the timer if it is not already running.
            if (m_s64NoCamerasTimeout == 0)
            {
                string strMessage = String.Format(CultureInfo.InvariantCulture, "Camera Discovery Monitor, no USB cameras detected, starting countdown timer for ");
                // Reset counts 0 to 3 give 10-minute countdowns and higher counts give one day, so
                // four 10-minute cycles run before the daily ones. Ten minutes is 10 × 600,000,000
                // = 6,000,000,000 ticks added to the current DateTime ticks.
                if (m_s32NumUsbResets <= 3)
                {
                    strMessage += String.Format(CultureInfo.InvariantCulture, "10 minutes from now");
                    m_s64NoCamerasTimeout = DateTime.Now.Ticks + (10 * C.s64_100NS_Per_Minute);
                }
                else
                {
                    strMessage += String.Format(CultureInfo.InvariantCulture, "one day from now");
                    m_s64NoCamerasTimeout = DateTime.Now.Ticks + C.s64_100NS_Per_Day;
                }
                G.MsgToEventLog(strMessage, false);
                result = UsbDeathCheckResults.StartingCountdown;
            }
            else if (DateTime.Now.Ticks >= m_s64NoCamerasTimeout)
            {
                string pszAdapterName = null;
                bool fDeviceIsUsb = false;
                bool fDeviceIsCarrierSenseUsb = false;
                int uiIndex = 0;
                int s32Index = -1;

                // Time is up, so do what is needed to try to restart the USB.

                if (!m_bEnableUsbAdapterNextTime)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Camera Discovery Monitor, no USB cameras detected for a long time.  Disabling USB adapter so we can re-enable it."), true);

                    // Only the exact, case-sensitive value true shows the recovery message, and it
                    // is shown on its own thread.
                    string enable_dialog = Environment.GetEnvironmentVariable(String.Format(CultureInfo.InvariantCulture, "EVROTEC_SHOW_USB_RECOVERY_MESSAGE"));
                    if (enable_dialog != null && enable_dialog == "true")
                    {
                        Thread thread = new Thread(ShowUsbRecoveryDialog);
                        thread.IsBackground = true;
                        thread.Name = string.Format(CultureInfo.InvariantCulture, "ShowUsbRecoveryDialog");
                        lock (G.Lock_ThreadCreation)
                        {
                            thread.Start();
                        }
                    }

                    m_bEnableUsbAdapterNextTime = true;
                    // Before Vista, GetWiUsbInfo supplies the adapter index and ManageNetApapter
                    // toggles the adapter; on Vista and later EnableUSB_Vista_UsingWMI is used.
                    // Both paths act only when elevated. Otherwise only the flag and the log
                    // change, and the result still reports the disable.
                    if (!UAC.IsVistaOrLater)
                    {
                        // Before Vista the adapter can be disabled directly, but only with admin privilege.
                        if (UAC.IsElevated())
                        {
                            bool disablewinxp_res = SyriRen.Evrotec.Interop.CCamMaint.GetWiUsbInfo(
                                out pszAdapterName, out fDeviceIsUsb, out fDeviceIsCarrierSenseUsb, out uiIndex, out s32Index);
                            if (disablewinxp_res == false)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "BEC, GetWiUsbInfo call for disable adapter failed"), true);
                            }
                            else
                            {
                                if (s32Index < 0)
                                {
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "BEC, ManageNetApapter didn't get right adapter index for disable adapter"), true);
                                }
                                else
                                {
                                    // Disable the Wi-USB adapter.
                                    bool disablewinxp_res2 = SyriRen.Evrotec.Interop.CCamMaint.ManageNetApapter(s32Index, false);
                                    if (disablewinxp_res2 == false)
                                    {
                                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                            "BEC, ManageNetApapter call for disable adapter failed"), true);
                                    }
                                }

                                // Free any device info used in the previous two calls.
                                SyriRen.Evrotec.Interop.CCamMaint.ReleaseDeviceInfo();
                            }
                        }
                    }
                    else
                    {
                        // On Vista and later use WMI, which requires admin privilege.
                        if (UAC.IsElevated())
                            SyriRen.Evrotec.Interop.CCamMaint.EnableUSB_Vista_UsingWMI(false);
                    }

                    result = UsbDeathCheckResults.DisableJustPerformed;
                }
                else    // re-enable USB adapter
                {
                    m_bEnableUsbAdapterNextTime = false;

                    // The pre-increment logs the new count, so the first re-enable reads attempt
                    // #1.
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Camera Discovery Monitor, re-enabling USB adapter (attempt #{0})", ++m_s32NumUsbResets), false);

                    if (!UAC.IsVistaOrLater)
                    {
                        // Before Vista the adapter can be enabled directly, but only with admin privilege.
                        if (UAC.IsElevated())
                        {
                            bool enablewinxp_res = SyriRen.Evrotec.Interop.CCamMaint.GetWiUsbInfo(
                                out pszAdapterName, out fDeviceIsUsb, out fDeviceIsCarrierSenseUsb, out uiIndex, out s32Index);
                            if (enablewinxp_res == false)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "BEC, GetWiUsbInfo call for re-enable adapter failed"), true);
                            }
                            else
                            {
                                if (s32Index < 0)
                                {
                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "BEC, ManageNetApapter didn't get right adapter index for re-enable adapter"), true);
                                }
                                else
                                {
                                    // Re-enable the Wi-USB adapter.
                                    bool enablewinxp_res2 = SyriRen.Evrotec.Interop.CCamMaint.ManageNetApapter(s32Index, true);
                                    if (enablewinxp_res2 == false)
                                    {
                                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                            "BEC, ManageNetAdapter call for re-enable adapter failed"), true);
                                    }
                                }

                                // Free any device info used in the previous two calls.
                                SyriRen.Evrotec.Interop.CCamMaint.ReleaseDeviceInfo();
                            }
                        }
                    }
                    else // Vista
                    {
                        // On Vista and later use WMI, which requires admin privilege.
                        if (UAC.IsElevated())
                            SyriRen.Evrotec.Interop.CCamMaint.EnableUSB_Vista_UsingWMI(true);
                    }

                    // Clearing the deadline means the next pass that still finds no USB camera
                    // starts a new countdown, with a length based on the updated count.
                    m_s64NoCamerasTimeout = 0;  // reset countdown
                    result = UsbDeathCheckResults.EnableJustPerformed;
                }
            }

            return result;
        }

        /// <summary>
        /// Re-posts itself to the UI thread with BeginInvoke, so the calling thread does not wait.
        /// {0:F} formats the current time with the invariant full date and time pattern.
        /// </summary>
        private static void ShowUsbRecoveryDialog()
        {
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new MethodInvoker(ShowUsbRecoveryDialog));
                return;
            }

            string MessageTitle = "USB Recovery Performed";

            string messageText =
                string.Format(CultureInfo.InvariantCulture, "Command Center executed a USB recovery at {0:F}", System.DateTime.Now);
            G.MainForm.ShowModalMessageBox(messageText, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        // This function builds an array of the IP addresses of current and removed cameras that are not currently detected.
        private static Array GetMissingIpAddresses(out int s32NumFound)
        {
            // Two slots per camera index, one for the active camera and one for the deleted one,
            // which makes 12 with the value in C. Entries fill from slot 0 and s32NumFound counts
            // them; the remaining slots stay null.
            Array MissingIPAddresses = Array.CreateInstance(typeof(string), 2 * C.s8MaxSyriRenCams);
            s32NumFound = 0;

            Evrotec.FirmwareDeviceType DeviceType = FirmwareDeviceType.UnknownDevice;

            for (sbyte t_i = 0; t_i < C.s8MaxSyriRenCams; t_i++)
            {
                // check the active cam at this index
                CCamera camera = G.CameraMgr.CameraIndex2Camera(t_i);
                if (camera != null)
                {
                    DeviceType = camera.DeviceType;
                }

                // Don't include golden cameras in any of the checks for cameras.
                if (camera != null && DeviceType != FirmwareDeviceType.SyriRenGoldenCamera)
                {
                    // An active camera counts as missing when its UPnP state is neither
                    // DetectedButDisabled nor DetectedAndReady and its address is valid. A deleted
                    // camera only needs a valid address. Cameras of the golden device type are
                    // left out in both cases.
                    if (camera.UPnPState != CCamera._UPnPState.DetectedButDisabled &&
                        camera.UPnPState != CCamera._UPnPState.DetectedAndReady &&
                        G.IsValidIP(camera.strIPAddress))
                    {
                        MissingIPAddresses.SetValue(camera.strIPAddress, s32NumFound++);
                    }
                }

                // check the removed cam at this index
                camera = G.CameraMgr.GetDeletedCameraObject(t_i);
                if (camera != null)
                {
                    DeviceType = camera.DeviceType;
                }

                // Don't include golden cameras in any of the checks for cameras.
                if (camera != null && DeviceType != FirmwareDeviceType.SyriRenGoldenCamera)
                {
                    if (G.IsValidIP(camera.strIPAddress))
                    {
                        MissingIPAddresses.SetValue(camera.strIPAddress, s32NumFound++);
                    }
                }
            }

            return MissingIPAddresses;
        }
        #region CheckForKnownBadVideoDrivers

        private delegate void ShowKnownBadVideoDriverWarning_Delegate(string graphicsAdapterDescription, Version driverVersion);
        private void CheckForKnownBadVideoDrivers_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            // Set variables for use in error logging.
            Interop.CDxCam.IGraphicsAdapterInformationItem driver = null;
            Version driverVersion = null;

            // Check config files for known-bad video drivers.
            if (m_graphicsAdaptersConfig != null)
            {
                try
                {
                    SyriRen.Evrotec.Interop.CDxCam.IGraphicsAdapterInformationList graphicsAdapters;
                    SyriRen.Evrotec.Interop.CDxCam.FindGraphicsAdaptersInformation(out graphicsAdapters);
                    if (graphicsAdapters != null)
                    {
                        int numAdapters = graphicsAdapters.Count;
                        for (int i = 0; i < numAdapters && driver == null; i++)
                        {
                            Interop.CDxCam.IGraphicsAdapterInformationItem graphicsAdapter = graphicsAdapters[i];
                            if (graphicsAdapter != null)
                            {
                                // Selects an entry whose driver attribute equals the adapter's
                                // driver, or whose deviceIdentifier equals the identifier
                                // formatted with B. Both values are inserted as text inside single
                                // quotes.
                                string xp = string.Format(CultureInfo.InvariantCulture,
                                    "/{0}:GraphicsAdapters/{0}:ProblemGraphicsAdapters/{0}:ProblemGraphicsAdapter[@driver='{1}' or @deviceIdentifier='{2:B}']",
                                    _graphicsAdaptersConfigSelectionNamespacePrefix,
                                    graphicsAdapter.Driver,
                                    graphicsAdapter.DeviceIdentifier);
                                System.Xml.XmlNode problemGraphicsAdapter = m_graphicsAdaptersConfig.SelectSingleNode(xp);
                                if (problemGraphicsAdapter != null)
                                {
                                    Version problemDriverVersion = Interop.CDxCam.VersionFromGRAPHICSADAPTERDRIVERVERSION(graphicsAdapter.DriverVersion);
                                    string nsPrefix = string.Format(CultureInfo.InvariantCulture, "{0}", _graphicsAdaptersConfigSelectionNamespacePrefix);
                                    XmlNodeList badVersionRanges = m_graphicsAdaptersConfig.SelectNodes(problemGraphicsAdapter, string.Format(CultureInfo.InvariantCulture, "{0}:BadDriverVersionRange", nsPrefix));
                                    if (badVersionRanges == null || badVersionRanges.Count < 1)
                                    {
                                        driver = graphicsAdapter;
                                        driverVersion = problemDriverVersion;
                                        // This break leaves the adapter loop. The break inside the
                                        // range loop leaves only that loop, and the outer loop
                                        // then stops on its driver == null condition.
                                        break;
                                    }
                                    else
                                    {
                                        foreach (XmlElement badVersionRange in badVersionRanges)
                                        {
                                            Version minInclusive = new Version(0, 0, 0, 0);
                                            Version maxInclusive = new Version(int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue);
                                            string minInclusiveString = badVersionRange.GetAttribute(string.Format(CultureInfo.InvariantCulture, "minInclusive"));
                                            string maxInclusiveString = badVersionRange.GetAttribute(string.Format(CultureInfo.InvariantCulture, "maxInclusive"));
                                            if (!string.IsNullOrEmpty(minInclusiveString))
                                            {
                                                minInclusive = new Version(minInclusiveString);
                                            }
                                            if (!string.IsNullOrEmpty(maxInclusiveString))
                                            {
                                                maxInclusive = new Version(maxInclusiveString);
                                            }

                                            if (
                                                (problemDriverVersion >= minInclusive) &&
                                                (problemDriverVersion <= maxInclusive)
                                                )
                                            {
                                                driver = graphicsAdapter;
                                                driverVersion = problemDriverVersion;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An exception ends the search, but the check still completes below; it passes
                    // unless an adapter had already been flagged.
                    G.EvrotecEventLog.Write(
                        string.Format(CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}.\r\n{2}",
                            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                            System.Reflection.MethodBase.GetCurrentMethod().Name,
                            exception));
                }
            }
            // Output error message (to log file and offer to display) and update status for Background Error Checker.
            {
                if ((driver != null) && (driverVersion != null))
                {
                    string logString = string.Format(CultureInfo.InvariantCulture, "BEC, known-bad video driver found:\r\nDriver:              {0}\r\nDescription:         {1}\r\nDevice Name:         {2}\r\nDriver Version:      {3}\r\nVendor Id:           {4}\r\nDevice Id:           {5}\r\nSub-System Id:       {6}\r\nRevision:            {7}\r\nDevice Identifier:   {8}\r\nWHQL Level:          {9}",
                                            driver.Driver,
                                            driver.Description,
                                            driver.DeviceName,
                                            driverVersion,
                                            driver.VendorId,
                                            driver.DeviceId,
                                            driver.SubSysId,
                                            driver.Revision,
                                            driver.DeviceIdentifier,
                                            driver.WHQLLevel
                                            );
                    G.EvrotecEventLog.Write(LogLevel.Error, logString);

                    // The warning is shown through Invoke, which waits. The check therefore
                    // completes only after the user closes the dialog, and Timer_Update stays on
                    // it until then.
                    ShowKnownBadVideoDriverWarning(driver.Description, driverVersion);

                    m_Test_VideoDriverRev.bTestResult = false;
                }
                else
                    m_Test_VideoDriverRev.bTestResult = true;

                m_Test_VideoDriverRev.bTestCompleted = true;
            }
        }
        private void ShowKnownBadVideoDriverWarning(string graphicsAdapterDescription, Version driverVersion)
        {

            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.Invoke(new ShowKnownBadVideoDriverWarning_Delegate(ShowKnownBadVideoDriverWarning),
                    new object[] { graphicsAdapterDescription, driverVersion });
                return;
            }

            using (VideoDriverWarningForm form = new VideoDriverWarningForm(graphicsAdapterDescription, driverVersion))
            {
                form.ShowDialog(G.MainForm);
            }
        }

        #endregion







        #region ConvertOldVideoFiles


        /// <summary>
        /// Runs the converter, then clears G.bNeedWorkOnOldFiles so Timer_Update stops entering
        /// this check, and drops the progress form reference if that form is not visible. The check
        /// always passes. A second run while one is active returns without completing anything.
        /// </summary>
        private void ConvertOldVideoFiles_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            if (Monitor.TryEnter(m_lockCheckConvertOldVideoFiles_NewThread))
            {
                G.VideoFileFormatConverter.ConvertOldVideoFiles();
                G.bNeedWorkOnOldFiles = false;

                // Close the VideoConvertForm it if it was opened.
                lock (G.VideoConvertProgressFormLock)
                {
                    if (G.VideoConvertProgressForm != null && !G.VideoConvertProgressForm.bFormVisible)
                    {
                        G.VideoConvertProgressForm = null;
                    }
                }

                m_Test_ConvertOldVideoFiles.bTestResult = true;
                m_Test_ConvertOldVideoFiles.bTestCompleted = true;
                Monitor.Exit(m_lockCheckConvertOldVideoFiles_NewThread);
            }
        }
        #endregion

        #region CheckForTimeZoneChangeRequiringVideoFileRebuild

        /// <summary>
        /// Set while a time-zone check or its rebuild prompt is running, so a second request
        /// returns at once. Every path that finishes the check clears it.
        /// </summary>
        private volatile bool m_checkingForTimeZoneChangeRequiringVideoFileRebuild = false;
        /// <summary>
        /// Null until the first check copies the saved values from the settings file. After a
        /// successful rebuild they hold the current time, its text and the current zone name.
        /// </summary>
        private string m_dateTimeForTimeZoneCheckString = null;
        private string m_lastTimeZoneNameForTimeZoneCheck = null;
        public void CheckForTimeZoneChangeRequiringVideoFileRebuild()
        {
            Thread thread = new Thread(CheckForTimeZoneChangeRequiringVideoFileRebuild_NewThread);
            thread.IsBackground = true;
            thread.Name = string.Format(CultureInfo.InvariantCulture, "CheckForTimeZoneChangeRequiringVideoFileRebuild_NewThread");
            lock (G.Lock_ThreadCreation)
            {
                thread.Start();
            }
        }
        private delegate void ShowTimeZoneChangeRequiringVideoFileRebuildWarning_Delegate(string timeZoneOriginal, string timeZoneCurrent);
        /// <summary>
        /// Treats the time zone as changed only when both tests differ: the saved time must now
        /// convert to a different string from the one saved, and the current zone name must differ
        /// from the saved name. Even then, the user is warned only if video files use disk space.
        /// Every other path passes and clears the running flag here, while the warning path leaves
        /// completion to the warning method.
        /// </summary>
        private void CheckForTimeZoneChangeRequiringVideoFileRebuild_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            if (this.m_checkingForTimeZoneChangeRequiringVideoFileRebuild)
            {
                // if we are already checking, then skip this request
                return;
            }

            // Make sure caller sees each write in its sequence.
            Thread.MemoryBarrier();
            this.m_checkingForTimeZoneChangeRequiringVideoFileRebuild = true;

            // On first use, take the values saved in the settings file.
            if (string.IsNullOrEmpty(m_dateTimeForTimeZoneCheckString))
            {
                m_dateTimeForTimeZoneCheck = G.MainForm.SettingsFileLastSaveTimeOriginal;
                m_dateTimeForTimeZoneCheckString = G.MainForm.SettingsFileLastSaveTimeStringOriginal;
                m_lastTimeZoneNameForTimeZoneCheck = G.MainForm.SettingsFileTimeZoneNameOriginal;
            }

            if (string.IsNullOrEmpty(m_dateTimeForTimeZoneCheckString) == false &&
                string.IsNullOrEmpty(m_lastTimeZoneNameForTimeZoneCheck) == false)
            {
                string currentDatetimeString = G.MainForm.ConvertSettingsFileSaveTimeToString(m_dateTimeForTimeZoneCheck);

                // only continue if the saved time now converts to a different string
                if (m_dateTimeForTimeZoneCheckString != currentDatetimeString)
                {
                    // The name follows daylight saving as of today, so a move between standard and
                    // daylight time also changes it. That alone counts only if the formatted time
                    // string has changed too.
                    string currentTimeZoneName = System.DateTime.Now.IsDaylightSavingTime() ? System.TimeZone.CurrentTimeZone.DaylightName : System.TimeZone.CurrentTimeZone.StandardName;
                    if (m_lastTimeZoneNameForTimeZoneCheck != currentTimeZoneName)
                    {
                        // only if the user has saved clips
                        if (G.VideoFileManager.TotalDiskSpaceUsed.UsedBytes > 0)
                        {
                            G.EvrotecEventLog.Write(
                                LogLevel.Error,
                                string.Format(CultureInfo.InvariantCulture, "{0}.{1} detected that the time zone has changed from '{2}' to '{3}'. Warning user, and requesting rebuild",
                                System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                                m_lastTimeZoneNameForTimeZoneCheck, currentTimeZoneName));

                            this.ShowTimeZoneChangeRequiringVideoFileRebuildWarning(m_lastTimeZoneNameForTimeZoneCheck, currentTimeZoneName);
                        }
                        else
                        {
                            m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestResult = true;
                            m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestCompleted = true;
                            m_checkingForTimeZoneChangeRequiringVideoFileRebuild = false;
                        }
                    }
                    else
                    {
                        m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestResult = true;
                        m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestCompleted = true;
                        m_checkingForTimeZoneChangeRequiringVideoFileRebuild = false;
                    }
                }
                else
                {
                    m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestResult = true;
                    m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestCompleted = true;
                    m_checkingForTimeZoneChangeRequiringVideoFileRebuild = false;
                }
            }
            else
            {
                m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestResult = true;
                m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestCompleted = true;
                m_checkingForTimeZoneChangeRequiringVideoFileRebuild = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread while the worker waits in Invoke. On OK it blocks new recordings,
        /// stops recording, playback and live cameras, runs the rebuild dialog and saves state. The
        /// finally block restores live cameras and recording, and refreshes timelines in search
        /// mode, whether or not the rebuild threw. The result is whether the rebuild succeeded; a
        /// cancel records failure after telling the user.
        /// </summary>
        private void ShowTimeZoneChangeRequiringVideoFileRebuildWarning(string timeZoneOriginal, string timeZoneCurrent)
        {
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.Invoke(new ShowTimeZoneChangeRequiringVideoFileRebuildWarning_Delegate(ShowTimeZoneChangeRequiringVideoFileRebuildWarning),
                    new object[] { timeZoneOriginal, timeZoneCurrent });

                return;
            }

            DialogResult result = G.MainForm.ShowModalMessageBox(
                string.Format(CultureInfo.CurrentCulture, Properties.Resources.VideoFileManager_TimeZoneChangedRequiringRebuild_Message, timeZoneOriginal, timeZoneCurrent),
                Properties.Resources.VideoFileManager_TimeZoneChangedRequiringRebuild_Title,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation);

            if (result == DialogResult.OK)
            {
                bool rebuildSucceeded = false;
                try
                {
                    // Need to set this so any cameras that are currently recording do not attempt
                    // to load the VideoFileManager during the rebuild.
                    G.CameraMgr.bInhibitNewRecordings = true;

                    // Need to stop any cameras that are recording before launching a rebuild operation
                    if (!G.CameraMgr.RecordStop_AllCameras(false))
                    {
                        G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Unable to stop all recording before rebuilding all camera video due to time zone change."));
                    }
                    // Need to stop playback on all cameras, since the user is doing a rebuild (this also releases the read/write access to the video files)
                    G.CameraMgr.Playback_StopAllCameras();

                    // Stop camera and microphone.
                    G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(true);

                    G.EvrotecEventLog.Write(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "{0}.{1} launching rebuild all due to time zone change from '{2}' to '{3}'.",
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                        timeZoneOriginal, timeZoneCurrent));

                    VideoFileOperationDialog.CreateAndShowDialog_RebuildAllCameraSegmentsIndex(G.MainForm, MyBitmaps.CommandCenterIcon, SyriRen.Evrotec.Properties.Resources.DiskUsageForm_RebuildingVideoLists);

                    G.MainForm.SaveState();

                    G.EvrotecEventLog.Write(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "{0}.{1} finished rebuild all due to time zone change from '{2}' to '{3}'.",
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                        timeZoneOriginal, timeZoneCurrent));
                    rebuildSucceeded = true;
                }
                catch (Exception exception)
                {
                    G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "{0}.{1} unexpected exception doing rebuild all due to time zone change from '{2}' to '{3}':\r\n{4}",
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                        timeZoneOriginal, timeZoneCurrent, exception));
                }
                finally
                {
                    G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);
                    G.CameraMgr.bInhibitNewRecordings = false;
                    if (G.MainForm.DvssMode == DvssModes.Search)
                    {
                        G.TimeLine.InvalidateTimelines();
                    }
                }

                // Save the new time zone info
                if (rebuildSucceeded)
                {
                    // Saving the current time, its text and the zone name makes later checks
                    // compare against the rebuilt state, so the same zone is not reported again.
                    string currentTimeZoneName = System.DateTime.Now.IsDaylightSavingTime() ? System.TimeZone.CurrentTimeZone.DaylightName : System.TimeZone.CurrentTimeZone.StandardName;

                    m_dateTimeForTimeZoneCheck = System.DateTime.Now;
                    m_dateTimeForTimeZoneCheckString = G.MainForm.ConvertSettingsFileSaveTimeToString(m_dateTimeForTimeZoneCheck);
                    m_lastTimeZoneNameForTimeZoneCheck = currentTimeZoneName;
                }

                this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestResult = rebuildSucceeded;
            }
            else
            {
                G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "{0}.{1} - user cancelled rebuild all needed due to time zone change from '{2}' to '{3}'.",
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                    timeZoneOriginal, timeZoneCurrent));

                G.MainForm.ShowModalMessageBox(
                    string.Format(CultureInfo.CurrentCulture, Properties.Resources.VideoFileManager_TimeZoneChangedRequiringRebuildCancel_Message, timeZoneOriginal),
                    Properties.Resources.VideoFileManager_TimeZoneChangedRequiringRebuild_Title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestResult = false;
            }
            // Completion is set and the running flag cleared on both the OK and the cancel path.
            this.m_Test_CheckForTimeZoneChangeRequiringVideoFileRebuild.bTestCompleted = true;
            this.m_checkingForTimeZoneChangeRequiringVideoFileRebuild = false;
        }
        #endregion

        /// <summary>
        /// Each subscription handles one event, because the handler removes itself on its first
        /// call.
        /// </summary>
        public void SubscribeToFirewallEvents(CFirewallTest fwt, string strCaller)
        {
            if (fwt != null)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, subscribing to firewall test events for {0}", strCaller), false);
                fwt.OnNonWindowsFirewallTestEvent += new CFirewallTest.NonWindowsFirewallTestEventHandler(fwt_OnNonWindowsFirewallTestEvent);
            }
        }

        /// <summary>
        /// Success passes the check. Failure fails it, and the results form is shown only when
        /// fewer cameras are detected than expected and none is streaming. The check completes in
        /// every case, which lets Timer_Update move on.
        /// </summary>
        private void fwt_OnNonWindowsFirewallTestEvent(object sender, CFirewallTest.NonWindowsFirewallTestEventArgs e)
        {
            CFirewallTest fwt = (CFirewallTest)sender;
            if (fwt != null)
            {
                fwt.OnNonWindowsFirewallTestEvent -= new CFirewallTest.NonWindowsFirewallTestEventHandler(fwt_OnNonWindowsFirewallTestEvent);

                if (e.EventType == CFirewallTest.NonWindowsFirewallTestEventArgs.EventTypes.Success)
                {
                    m_Test_Firewall.bTestResult = true;
                }
                else
                {
                    m_Test_Firewall.bTestResult = false;

                    // Only warn the user when cameras are missing and nothing is streaming.
                    if (G.CameraMgr.u8NumCameras_Detected < G.CameraMgr.u8NumCamerasExpected && !G.CameraMgr.GetAnyStreamingActive())
                    {
                        fwt.DisplayFirewallTestResultsForm();
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, firewall warning dialog skipped because all expected cameras are found"), false);
                    }
                }
            }
            else
            {
                m_Test_Firewall.bTestResult = false;
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, null fwt in fwt_OnNonWindowsFirewallTestEvent"), true);
            }

            m_Test_Firewall.bTestCompleted = true;
        }

        public bool bOneTimeTestsComplete
        {
            get
            {
                return this.m_bOneTimeTestsComplete;
            }
        }

        /// <summary>
        /// Sets the result before completion, as CTestState requires. Because Timer_Update waits
        /// for this handler before starting the USB data check, the reset branch applies only when
        /// the event is raised again after the USB checks have run. It clears the USB data,
        /// password and NIC setup checks and m_bOneTimeTestsComplete, so Timer_Update runs them
        /// again and raises OnTestsComplete a second time. The multiple NIC check keeps its result.
        /// </summary>
        private void CIntellonUtils_IntellonApiInitCompleteEvent(object sender, System.EventArgs e)
        {
            this.m_Test_IntellonApi.bTestResult = CIntellonUtils.bIntellonApiReady;
            this.m_Test_IntellonApi.bTestCompleted = true;

            if (CIntellonUtils.bIntellonApiReady == true)
            {
                // If these tests already ran before the Intellon API became ready, run them again.
                if (this.m_Test_UsbDataConnection.bTestCompleted)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, re-running tests related to Intellon API init completion"), false);

                    this.m_Test_UsbDataConnection.bTestStarted = false;
                    this.m_Test_UsbDataConnection.bTestCompleted = false;
                    this.m_Test_UsbDataConnection.bTestResult = false;

                    this.m_Test_PasswordMatch.bTestStarted = false;
                    this.m_Test_PasswordMatch.bTestCompleted = false;
                    this.m_Test_PasswordMatch.bTestResult = false;

                    this.m_Test_NicAddressSetup.bTestStarted = false;
                    this.m_Test_NicAddressSetup.bTestCompleted = false;
                    this.m_Test_NicAddressSetup.bTestResult = false;

                    this.m_bOneTimeTestsComplete = false;
                }

                // The following call checks whether the dongle firmware needs to be updated separately from the setup wizard.
                CIntellonUtils.CheckForTurboAdapterFirmwareVersion();
            }
        }

        /// <summary>
        /// Removes itself first, so each VerifyIntellonAdapterSetup call is handled once.
        /// AdapterConfigOk and NewAdapterConfig_AdapterConfigSuccess pass. Any other result fails,
        /// is logged with the elevation state, and shows the IP instructions unless the first-run
        /// wizard is active. Adapter details are logged before completion in every case.
        /// </summary>
        private void CIntellonUtils_OnIntellonAdapterSetupComplete(object sender, CIntellonUtils.IntellonAdapterSetupCompleteEventArgs e)
        {
            CIntellonUtils.OnIntellonAdapterSetupComplete -= new CIntellonUtils.IntellonAdapterSetupCompleteEventHandler(this.CIntellonUtils_OnIntellonAdapterSetupComplete);

            switch (e.Result)
            {
                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.AdapterConfigOk:
                    this.m_Test_NicAddressSetup.bTestResult = true;
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, NIC Addresses has already been setup ok"), false);
                    break;

                case CIntellonUtils.IntellonAdapterSetupCompleteEventArgs.Results.NewAdapterConfig_AdapterConfigSuccess:
                    this.m_Test_NicAddressSetup.bTestResult = true;
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, NIC Addresses successfully set"), false);
                    break;

                default:
                    {
                        this.m_Test_NicAddressSetup.bTestResult = false;

                        bool IsElevatedParam = UAC.IsElevated();
                        G.MsgToEventLog(String.Format(System.Globalization.CultureInfo.InvariantCulture,
                            "BEC, NIC address setup test failed, user is elevated: {0}, result: {1}", IsElevatedParam, e.Result), true);

                        // Don't notify the user via a message box if the first-run wizard is active, but
                        // log it for troubleshooting purposes.
                        if (!G.MainForm.bFirstRunWizardActive)
                        {
                            string sIpConfigInstructions = this.GetManualInstructions_IpConfig();
                            G.MainForm.ShowModalMessageBox(sIpConfigInstructions, Properties.Resources.BEC_ErrorSettingIpAddress);
                        }
                        break;
                    }
            }

            // Output adapter info to the event log.
            this.AdapterInfoToEventLog();

            this.m_Test_NicAddressSetup.bTestCompleted = true;
        }

        /// <summary>
        /// Writes one log line about the HomePlug adapter. With a NIC object it records whether it
        /// is a SyriRen USB device, its MAC, and every unicast address and mask; without one it
        /// records the MAC, addresses and masks held by CIntellonUtils. The trailing comma and
        /// space are trimmed. A missing MAC, no addresses or a null properties object sets the
        /// second argument to true.
        /// </summary>
        private void AdapterInfoToEventLog()
        {
            // Output adapter info to the event log.
            NetworkInterface HomePlugNic = CIntellonUtils.GetHomePlugNic();
            bool AbnormalAdapterFound = false;

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "BEC, Local Adapter Info: ");

            if (HomePlugNic != null)
            {
                if (CIntellonUtils.bWiUsbIntellonDevice)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "Using SyriRen USB, ");
                }
                else
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "Not SyriRen USB, ");
                }

                var TempPhysicalAddress = HomePlugNic.GetPhysicalAddress();
                if (TempPhysicalAddress != null)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "MAC {0}, ", TempPhysicalAddress);
                }
                else
                {
                    AbnormalAdapterFound = true;
                    sb.AppendFormat(CultureInfo.InvariantCulture, "MAC ??, ");
                }

                var TempIpInterfaceProperties = HomePlugNic.GetIPProperties();
                if (TempIpInterfaceProperties != null)
                {
                    if (TempIpInterfaceProperties.UnicastAddresses != null)
                    {
                        int k = 0;
                        if (TempIpInterfaceProperties.UnicastAddresses.Count < 1)
                        {
                            AbnormalAdapterFound = true;
                            sb.AppendFormat(CultureInfo.InvariantCulture, "No IP addresses found (normal after setting IP address)");
                        }
                        else
                        {
                            while (k < TempIpInterfaceProperties.UnicastAddresses.Count)
                            {
                                sb.AppendFormat(CultureInfo.InvariantCulture, "IP {0}, ", TempIpInterfaceProperties.UnicastAddresses[k].Address);
                                sb.AppendFormat(CultureInfo.InvariantCulture, "Mask {0}, ", TempIpInterfaceProperties.UnicastAddresses[k].IPv4Mask);
                                k++;
                            }
                        }
                    }
                    else
                    {
                        AbnormalAdapterFound = true;
                        sb.AppendFormat(CultureInfo.InvariantCulture, "null UnicastAddresses object in HomePlug.IPInterfaceProperties object.");
                    }
                }
                else
                {
                    AbnormalAdapterFound = true;
                    sb.AppendFormat(CultureInfo.InvariantCulture, "null IPInterfaceProperties object in HomePlugNic object.");
                }
            }
            else
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "MAC {0}, ", CIntellonUtils.strUsbMac);
                sb.AppendFormat(CultureInfo.InvariantCulture, "IP {0}, ", CIntellonUtils.strUsbIP172);
                sb.AppendFormat(CultureInfo.InvariantCulture, "Mask {0}, ", CIntellonUtils.strUsbMask172);
                sb.AppendFormat(CultureInfo.InvariantCulture, "IP {0}, ", CIntellonUtils.strUsbIP169);
                sb.AppendFormat(CultureInfo.InvariantCulture, "Mask {0}", CIntellonUtils.strUsbMask169);
                sb.AppendFormat(CultureInfo.InvariantCulture, " (data from SetupDhcpServer call)");
            }

            string TempString = sb.ToString().TrimEnd(',', ' ');
            G.MsgToEventLog(TempString, AbnormalAdapterFound);
        }


        /// <summary>
        /// Reads and writes only the password check's result; setting it does not complete the
        /// check.
        /// </summary>
        public bool bLocalAdapterPasswordMatch
        {
            get { return m_Test_PasswordMatch.bTestResult; }
            set { m_Test_PasswordMatch.bTestResult = value; }
        }

        /// <summary>
        /// Called on a worker thread, it runs itself again on the UI thread with Invoke, so the
        /// worker waits until the wizard closes. Cancel calls ShutDown(false); otherwise the tip of
        /// the day may be shown. Timer_Update reads only completion for this check, and the result
        /// flag is not set here.
        /// </summary>
        public void DoFirstRunWizard_NewThread()
        {
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.Invoke(new MethodInvoker(DoFirstRunWizard_NewThread));
                return;
            }

            G.bWantSplashScreen = false;
            G.EvrotecSplashScreen.Close();

            SyriRen.Evrotec.SetupWizard.CSetupWizardForm SetupWizardForm = new SyriRen.Evrotec.SetupWizard.CSetupWizardForm();
            DialogResult DlgResult = SetupWizardForm.ShowDialog(G.MainForm);
            if (DlgResult == DialogResult.Cancel)
            {
                G.MainForm.ShutDown(false);
            }

            // Trigger the Tip of the Day form to be displayed after the setup wizard completes, if it is enabled.
            if (G.MainForm.bShowTipOfTheDayAtStartup && !G.MainForm.bTipOfTheDayFormVisible)
            {
                G.MainForm.ShowTipOfTheDay(true, false, 100);
            }

            m_Test_FirstRunWizard.bTestCompleted = true;
        }

        /// <summary>
        /// Has three outcomes. A match stops any pending timeout and passes. A mismatch stops the
        /// timeout and posts the warning to the UI thread, which completes the check after the
        /// dialogs and leaves the result unchanged. Anything else starts a one-shot 15,000 ms timer
        /// if none is pending, and the check stays incomplete until that timer fails it.
        /// </summary>
        private void CheckForPasswordMatch()
        {
            SyriRenCultureManager.SetThreadCulture();
            CPassword.LocalAdapterPasswordMatchResult LocalAdapterPasswordMatchResult = G.Password.UserPasswordMatchesLocalAdapterPassword();

            if (LocalAdapterPasswordMatchResult == CPassword.LocalAdapterPasswordMatchResult.Match)
            {
                if (m_Timer_PasswordMatchTimeout != null)
                {
                    m_Timer_PasswordMatchTimeout.Elapsed -= new ElapsedEventHandler(this.m_Timer_PasswordMatchTimeout_Elapsed);
                    m_Timer_PasswordMatchTimeout.Stop();
                    m_Timer_PasswordMatchTimeout = null;
                }

                this.m_Test_PasswordMatch.bTestResult = true;
                this.m_Test_PasswordMatch.bTestCompleted = true;
            }
            else if (LocalAdapterPasswordMatchResult == CPassword.LocalAdapterPasswordMatchResult.Mismatch)
            {
                if (m_Timer_PasswordMatchTimeout != null)
                {
                    m_Timer_PasswordMatchTimeout.Elapsed -= new ElapsedEventHandler(this.m_Timer_PasswordMatchTimeout_Elapsed);
                    m_Timer_PasswordMatchTimeout.Stop();
                    m_Timer_PasswordMatchTimeout = null;
                }

                G.MainForm.BeginInvoke(new MethodInvoker(IssuePasswordMismatchWarning));
            }
            else
            {
                if (m_Timer_PasswordMatchTimeout == null)
                {
                    m_Timer_PasswordMatchTimeout = new System.Timers.Timer();
                    m_Timer_PasswordMatchTimeout.Interval = 15 * 1000;
                    m_Timer_PasswordMatchTimeout.AutoReset = false;
                    m_Timer_PasswordMatchTimeout.Elapsed += new ElapsedEventHandler(this.m_Timer_PasswordMatchTimeout_Elapsed);
                    m_Timer_PasswordMatchTimeout.Start();
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The result is set to false before completion, so the
        /// completion log reads FAILED.
        /// </summary>
        private void m_Timer_PasswordMatchTimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            SyriRenCultureManager.SetThreadCulture();
            m_Timer_PasswordMatchTimeout.Elapsed -= new ElapsedEventHandler(this.m_Timer_PasswordMatchTimeout_Elapsed);
            m_Timer_PasswordMatchTimeout = null;

            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, CheckForPasswordMatch test timed out with inconclusive result."), true);

            this.m_Test_PasswordMatch.bTestResult = false;
            this.m_Test_PasswordMatch.bTestCompleted = true;
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke. The password entry form is shown only if one
        /// is not already open, and the check completes after both dialogs close.
        /// </summary>
        private void IssuePasswordMismatchWarning()
        {
            G.MainForm.ShowModalMessageBox(
                Properties.Resources.BEC_PasswordMismatchWarning,
                Properties.Resources.BEC_PasswordMismatchTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);

            if (!G.Password.PasswordEntryFormAlreadyUp())
            {
                using (CPasswordEntryForm password = new CPasswordEntryForm())
                {
                    password.ShowDialog(G.MainForm);
                }
            }

            this.m_Test_PasswordMatch.bTestCompleted = true;
        }

        private void DoFirewallTests()
        {
        }

        /// <summary>
        /// Passes when the current NEK can be read into the 8-byte buffer; otherwise it logs the
        /// failure and fails.
        /// </summary>
        private void CheckIntellonConnection_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            if (Monitor.TryEnter(m_lockCheckIntellonConnection_NewThread))
            {
                byte[] NEK = new byte[8];
                bool fResult = CIntellonUtils.GetCurrentNEK(CIntellonUtils.bWiUsbIntellonDevice, ref NEK);
                if (!fResult)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, NEK read failed, device bad or not present"), true);
                }

                if (fResult == true)
                {
                    this.m_Test_UsbDataConnection.bTestResult = true;
                }
                else
                {
                    this.m_Test_UsbDataConnection.bTestResult = false;
                }

                this.m_Test_UsbDataConnection.bTestCompleted = true;
                Monitor.Exit(m_lockCheckIntellonConnection_NewThread);
            }
        }

        /// <summary>
        /// Fails when more than one adapter has a 169.254 address, for example a count of 2; a
        /// count of 0 or 1 passes.
        /// </summary>
        private void CheckMultipleNicConflicts_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            if (Monitor.TryEnter(m_lockCheckMultipleNicConflicts_NewThread))
            {
                // Get the number of NICs that have an IP address starting with 169.254.x.x
                int temp169Count = SyriRen.Evrotec.Interop.CCamMaint.GetNetAdapter169Num();
                if (temp169Count > 1)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "BEC, {0} NICs found with 169.254 IP prefix", temp169Count), true);
                    this.m_Test_MultipleNic.bTestResult = false;
                }
                else
                {
                    this.m_Test_MultipleNic.bTestResult = true;
                }

                this.m_Test_MultipleNic.bTestCompleted = true;
                Monitor.Exit(m_lockCheckMultipleNicConflicts_NewThread);
            }
        }

        /// <summary>
        /// If the critical update check returns true, the startup update runs; otherwise new,
        /// non-archived messages are shown. The check's result is that same value, so it reads
        /// passed when a critical update was found.
        /// </summary>
        private void CheckSoftwareUpdates_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            if (Monitor.TryEnter(m_lockCheckSoftwareUpdates_NewThread))
            {
                bool Action1 = EvrotecUpdates.CheckForCriticalSoftwareUpdates();
                if (Action1)
                {
                    EvrotecUpdates.UpdateSoftwareFromStartup();
                }
                else
                {
                    // Show user any new messages, but don't display any that were archived.
                    EvrotecUpdates.ShowNewMessages(false);
                }

                this.m_Test_SoftwareUpdate.bTestResult = Action1;
                this.m_Test_SoftwareUpdate.bTestCompleted = true;
                Monitor.Exit(m_lockCheckSoftwareUpdates_NewThread);
            }
        }
    }
}
