/*
 * Holds the application's process-wide objects as static fields, constructs all of them in one
 * fixed order the first time GetInstance is called, and ends the process with an error box if any
 * constructor throws. It also prepares logging. InitializeEventLog checks write access to the
 * shared settings folder and, if needed, runs PerformAdminAction.exe elevated to grant it. It then
 * moves data files from the legacy folder and opens the named event log. Around these sit
 * registry, settings-folder and site-identifier helpers, a retrying file delete, and conversion
 * and formatting helpers for hex, colors, days of the week, durations and word-wrapped text.
 */
namespace SyriRen.Evrotec
{
    #region using directives

    using Microsoft.Win32;
    using SyriRen.PerformAdminAction;
    using SyriRen.Logging;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.AccessControl;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Web.Security;
    using System.Windows.Forms;
    using SyriRen.Interop;
    using SyriRen.LUKSDK.DeviceStack;
    using SyriRen.UPnP.Authentication;
    using SyriRen.Evrotec.Interop;
    using SyriRen.Evrotec.RecordedVideo;
    using SyriRen.Evrotec.RemoteViewing;
    using SyriRen.Evrotec.Scheduler;
    using SyriRen.Evrotec.Utilities;

    #endregion

    public class G
    {
        /// <summary>
        /// Guards InitializeSyriRenLogging and UninitializeSyriRenLogging so
        /// Logs.InitializeApplicationLogs runs at most once until logging is uninitialized again;
        /// read and written only under m_logInitLock.
        /// </summary>
        private static bool m_SyriRenLoggingInitialized = false;
        private static object m_logInitLock = new object();

        #region  Constants

        /// <summary>
        /// s32InitProgress is declared beside this total as the running counter.
        /// </summary>
        public const int s32InitTotalProgress = 18; //must match number of init items

        #endregion

        #region Variables

        /// <summary>
        /// Manual-reset, so once set it stays signaled and every thread that polls bAppTerminating
        /// sees true, not just the first one.
        /// </summary>
        public static ManualResetEvent EvrotecTerminatingEvent = new ManualResetEvent(false);

        /// <summary>
        /// Volatile so a flag written on one thread is seen at once by other threads that poll it,
        /// without taking a lock.
        /// </summary>
        public static volatile bool bAppInitializing = false;
        public static volatile bool bAppInitialized = false;

        /// <summary>
        /// Polls the terminating event without blocking: WaitOne with a zero timeout returns true
        /// only if the event is already set.
        /// </summary>
        public static bool bAppTerminating
        {
            get
            {
                return EvrotecTerminatingEvent.WaitOne(0, false);
            }
        }

        public static int s32InitProgress = 0;

        public static long s64MostRecentTimeUpdate = 0;

        /// <summary>
        /// Null until EvrotecEventLog_Initialize opens it and again after UninitializeEventLog;
        /// MsgToEventLog drops messages while it is null.
        /// </summary>
        public static ILog EvrotecEventLog = null;
        /// <summary>
        /// Opened in append mode by EvrotecDebugLog_Initialize; MsgToDebugLog writes nothing while
        /// it is null.
        /// </summary>
        public static StreamWriter EvrotecDebugLog = null;

        public static SplashScreenProxy EvrotecSplashScreen = null;
        public static CModelessMsgBox ModelessMsgBox = null;
        public static CInitStart InitStart = null;
        public static CSystemEventsHandler SystemEventsHandler = null;
        public static CInitTicksTimer InitTicksTimer = null;

        public static IPAddress m_IPInterfaceToHost = null;

        public static CDxCam DxCam = null;
        public static ClientAuthentication UPnPCameraClientAuthentication = null;
        public static ServerAuthentication UPnPLUKSDKServerAuthentication = null;
        public static CPassword Password = null;
        public static CMainForm MainForm = null;
        public static CBackgroundErrorChecker BkgdErrorChecker = null;
        public static CMessageBox_EmailError MBox_EmailError = null;
        public static CCameraMgr CameraMgr = null;
        public static RemoteViewingManager RemoteViewing = null;

        public static CSystemTray SystemTray = null;
        public static LUKSDKDevice LUKSDKDeviceInstance = null;

        public static CWindowMgr WindowMgr = null;
        public static CSetupControls SetupControls = null;
        public static CDiskUsageForm DiskUsageForm = null;
        public static VideoFileManager VideoFileManager = null;
        public static CTimeLine TimeLine = null;
        public static CMail Mail = null;

        public static long s64InitialTicks = 0;
        public static bool bWantSplashScreen = true;

        public static CFirmwareUpdateDLL FwUpdateDll = null;
        public static CFirmwareUpdateCheck FirmwareUpdateCheck = null;

        public static CScheduler Scheduler = null;

        public static CInitComplete InitComplete = null;

        public static FirmwareUpdateTortureTest futt = null;
        public static CVideoFileFormatConverter VideoFileFormatConverter = null;
        public static VideoFileOperationDialog VideoFileOperation = null;
        public static CVideoConvertProgressForm VideoConvertProgressForm = null;

        /// <summary>
        /// Cache for GetSiteGuid; once non-null, the registry is no longer read.
        /// </summary>
        private static string s_siteGuid = null;

        public static bool bIntellonStatsRunning = false;
        public static bool bCameraDiscoveryTortureTest = false;
        public static int s32TortureTestInterval = 60000;
        public static bool bFirmwareUpdateTortureTest = false;
        public static bool bStartedAtLogon = false;
        public static string FirmwareUpdateTortureTest_FwVersion = "";

        public static bool bNeedWorkOnOldFiles = false;
        public static bool bConvertingAllCameras = false;
        public static bool bConvertingActiveCameras = false;
        public static bool bNeedWaitRefreshOldIndexFile = false;
        /// <summary>
        /// Auto-reset: each Set releases a single waiting thread and the handle returns to
        /// unsignaled by itself.
        /// </summary>
        public static EventWaitHandle WaitRefreshOldIndexFileHandle = new AutoResetEvent(false);
        public static object VideoConvertProgressFormLock = new object();

        public static object Lock_ThreadCreation = new object();

        #endregion

        /// <summary>
        /// Returns the site identifier in "D" form (32 hex digits in hyphen-separated groups),
        /// trying in turn the cached value, the "Site GUID" value under the application key, the
        /// legacy InstanceGuid value, and finally a newly generated Guid stored in the registry.
        /// Relies on GetApplicationLocalMachineRegistryKey returning an open key.
        /// </summary>
        public static string GetSiteGuid()
        {
            if (s_siteGuid == null)
            {
                using (RegistryKey applicationRegistryKey = G.GetApplicationLocalMachineRegistryKey(RegistryRights.QueryValues))
                {
                    s_siteGuid = (string)applicationRegistryKey.GetValue("Site GUID");
                }

                // if we didn't have the guid in the registry, check the legacy store and copy it to the registry
                if (string.IsNullOrEmpty(s_siteGuid))
                {
                    // Only the value is taken here; nothing in this method writes the legacy value
                    // back into the application key.
                    s_siteGuid = GetOldInstanceGuid();
                }

                if (string.IsNullOrEmpty(s_siteGuid))
                {
                    // Generate a new site identifier
                    using (RegistryKey applicationRegistryKey = G.GetApplicationLocalMachineRegistryKey(RegistryRights.QueryValues | RegistryRights.SetValue))
                    {
                        // A Guid object is not a string or integer type, so RegistryKey.SetValue
                        // stores its ToString text as a string value, which is why it can be read
                        // back and cast to string.
                        applicationRegistryKey.SetValue("Site GUID", System.Guid.NewGuid());
                        s_siteGuid = (string)applicationRegistryKey.GetValue("Site GUID");
                    }
                }

                if (!string.IsNullOrEmpty(s_siteGuid))
                {
                    // Normalizes any accepted Guid spelling (braces, no hyphens, upper case) to
                    // one form; text that isn't a Guid makes the Guid constructor throw
                    // FormatException.
                    s_siteGuid = new Guid(s_siteGuid).ToString("D");
                }
            }

            return s_siteGuid;
        }

        /// <summary>
        /// Reads InstanceGuid from the legacy key under HKLM; returns null when that key is absent,
        /// and a non-string value there makes the cast throw.
        /// </summary>
        private static string GetOldInstanceGuid()
        {
            using (RegistryKey oldRegistryKey = Registry.LocalMachine.OpenSubKey(
                @"SOFTWARE\SyriRen\SelneVik", RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
            {
                if (oldRegistryKey != null)
                {
                    return (string)oldRegistryKey.GetValue("InstanceGuid");
                }
            }

            return null;
        }

        #region Instance management

        /// <summary>
        /// The single G object; only GetInstance assigns it.
        /// </summary>
        private static G GInstance = null;

        /// <summary>
        /// The first call runs the private constructor, which fills every static component field,
        /// and sets bAppInitialized only after it returns. A failing constructor kills the process,
        /// so the method doesn't return in that case. Later calls return the cached instance.
        /// </summary>
        public static G GetInstance()
        {
            if (GInstance == null)
            {
                GInstance = new G();
                bAppInitialized = true;
            }

            return GInstance;
        }

        /// <summary>
        /// Builds the global components one after another in the order listed; a component
        /// constructed later may find the earlier ones already assigned, so reordering these lines
        /// can change what each constructor sees.
        /// </summary>
        private G()
        {
            try
            {
                // Initialize our URL manager.
                UrlManager.Initialize();

                EvrotecSplashScreen = new SplashScreenProxy();
                ModelessMsgBox = new CModelessMsgBox();
                InitStart = new CInitStart();
                SystemTray = new CSystemTray();
                SystemEventsHandler = new CSystemEventsHandler();
                InitTicksTimer = new CInitTicksTimer();
                DxCam = new CDxCam();
                UPnPCameraClientAuthentication = new ClientAuthentication();
                UPnPLUKSDKServerAuthentication = new ServerAuthentication();
                MainForm = new CMainForm();
                Password = new CPassword();
                BkgdErrorChecker = new CBackgroundErrorChecker();
                MBox_EmailError = new CMessageBox_EmailError();
                WindowMgr = new CWindowMgr();
                CameraMgr = new CCameraMgr();
                RemoteViewing = new RemoteViewingManager();
                LUKSDKDeviceInstance = new LUKSDKDevice();
                // VideoFileManager and CVideoFileFormatConverter come from shared accessors
                // instead of new.
                VideoFileManager = VideoFileManager.Default;
                Mail = new CMail();
                SetupControls = new CSetupControls();
                DiskUsageForm = new CDiskUsageForm();
                TimeLine = new CTimeLine();
                FwUpdateDll = new CFirmwareUpdateDLL();
                FirmwareUpdateCheck = new CFirmwareUpdateCheck();
                Scheduler = new CScheduler(true);
                VideoFileFormatConverter = CVideoFileFormatConverter.GetInstance();
                VideoConvertProgressForm = new CVideoConvertProgressForm();
                InitComplete = new CInitComplete();
            }
            catch (EvrotecStartupException e)
            {
                #region logging exception
                // The failure is written only when the event log exists and is open; the logs are
                // then closed so buffered text is written out before the process is killed below.
                try
                {
                    // Only log the exception if it's safe
                    if (EvrotecEventLog != null && EvrotecEventLog.IsOpen)
                    {
                        EvrotecEventLog.Write(
                            LogLevel.Error,
                            string.Format(CultureInfo.InvariantCulture,
                                          "Unexpected error during startup: {0}",
                                          e));
                        UninitializeEventLog();
                        UninitializeSyriRenLogging();
                    }
                }
                catch (System.Exception)
                {
                    // Ignore failures to output logging information
                }
                #endregion logging exception

                // For this startup exception type the box shows only e.Message; the general catch
                // below passes the whole exception, so its box includes the type and stack trace.
                MessageBox.Show(
                        null,
                        String.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.UnexpectedStartupError_PleaseContactTechnicalSupport,
                        e.Message),
                        Properties.Resources.Global_UnexpectedStartupError_Description,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                // The tray object is disposed before the kill because the process ends without
                // normal shutdown.
                if (SystemTray != null)
                {
                    SystemTray.Dispose();
                }

                // Kill ends the process at once, so nothing after the constructor, including the
                // bAppInitialized assignment in GetInstance, runs.
                Process.GetCurrentProcess().Kill();
            }
            catch (System.Exception ex)
            {
                #region logging exception
                try
                {
                    // Only log the exception if it's safe
                    if (EvrotecEventLog != null && EvrotecEventLog.IsOpen)
                    {
                        EvrotecEventLog.Write(
                            LogLevel.Error,
                            string.Format(CultureInfo.InvariantCulture,
                                          "Unexpected error during startup: {0}",
                                          ex));
                        UninitializeEventLog();
                        UninitializeSyriRenLogging();
                    }
                }
                catch (System.Exception)
                {
                    // Ignore failures to output logging information
                }
                #endregion logging exception

                MessageBox.Show(
                        null,
                        String.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.UnexpectedStartupError_PleaseContactTechnicalSupport,
                        ex),
                        Properties.Resources.Global_UnexpectedStartupError_Description,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                if (SystemTray != null)
                {
                    SystemTray.Dispose();
                }

                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Runs only while EvrotecEventLog is null, so repeated calls are harmless.
        /// EvrotecEventLog_Initialize opens the log or kills the process, then three info lines are
        /// written: version, folder-permission result, and OS and elevation state.
        /// </summary>
        public static void InitializeEventLog()
        {
            if (EvrotecEventLog == null)
            {
                string strPermissionFeedback = EvrotecEventLog_Initialize();

                Version version = GetEvrotecVersion();
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture,
                        "SyriRen Command Center Version {0}.{1} (build {2})",
                        version.Major,
                        version.Minor,
                        version.Build),
                    false);
                G.MsgToEventLog(strPermissionFeedback, false);

                // Vista is tested first, so any Vista-or-later system reports "Vista". Example
                // output: "O/S is Vista, running without elevated privileges".
                string strVista = "O/S is ";
                if (UAC.IsVistaOrLater)
                {
                    strVista += "Vista";
                }
                else if (UAC.IsXpOrLater)
                {
                    strVista += "XP or later";
                }
                else
                {
                    strVista += "below XP";
                }
                if (UAC.IsElevated())
                {
                    strVista += ", running with elevated privileges";
                }
                else
                {
                    strVista += ", running without elevated privileges";
                }
                G.MsgToEventLog(strVista, false);
            }
        }

        /// <summary>
        /// Closes the log and clears the field, so later MsgToEventLog calls are dropped and
        /// InitializeEventLog can open it again.
        /// </summary>
        public static void UninitializeEventLog()
        {
            if (EvrotecEventLog != null)
            {
                EvrotecEventLog.Close();
                EvrotecEventLog = null;
            }
        }

        /// <summary>
        /// Registers two named locations with the logging library, "ApplicationData" as the shared
        /// settings folder and "ApplicationDirectory" as the executable's folder, then initializes
        /// the application logs once.
        /// </summary>
        public static void InitializeSyriRenLogging()
        {
            lock (m_logInitLock)
            {
                if (!m_SyriRenLoggingInitialized)
                {
                    LogLocationDictionary logLocations = new LogLocationDictionary();
                    logLocations.Add("ApplicationData", GetSettingsPerApplicationFolder());
                    logLocations.Add("ApplicationDirectory", Path.GetDirectoryName(Application.ExecutablePath));

                    Logs.InitializeApplicationLogs(logLocations);
                }
                m_SyriRenLoggingInitialized = true;
            }
        }

        /// <summary>
        /// Counterpart of InitializeSyriRenLogging; clearing the flag lets a later initialize call
        /// run the setup again.
        /// </summary>
        public static void UninitializeSyriRenLogging()
        {
            lock (m_logInitLock)
            {
                if (m_SyriRenLoggingInitialized)
                {
                    Logs.UninitializeApplicationLogs();
                    m_SyriRenLoggingInitialized = false;
                }
            }
        }

        /// <summary>
        /// Opens "SyriRen Debug Log.txt" in the shared settings folder for appending and writes a
        /// blank line and a session marker. If the file can't be opened, it shows a warning,
        /// disposes the tray and kills the process.
        /// </summary>
        public static void EvrotecDebugLog_Initialize()
        {
            try
            {
                string strDebugLog = Path.Combine(GetSettingsPerApplicationFolder(), "SyriRen Debug Log.txt");
                EvrotecDebugLog = new StreamWriter(strDebugLog, true);
                EvrotecDebugLog.WriteLine("");
                EvrotecDebugLog.WriteLine("New Session Start");
            }
            catch (System.Exception e)
            {
                MessageBox.Show(
                        null,
                        String.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.Global_UnableToCreateDebugLog,
                        e.Message),
                    Properties.Resources.Global_UnableToCreateDebugLogCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                SystemTray.Dispose();
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Checks or obtains write access to the shared settings folder, migrates legacy data
        /// files, then opens the named event log into EvrotecEventLog. Returns a line describing
        /// how folder access was settled, which InitializeEventLog writes once the log is open.
        /// Both a refused elevation and a failed log open end the process.
        /// </summary>
        private static string EvrotecEventLog_Initialize()
        {
            string strPermissionFeedback = "";

            // An elevated process is taken to have access without testing; only a non-elevated
            // process creates a probe file.
            if (UAC.IsElevated())
            {
                strPermissionFeedback = "App folder access OK due to user's elevated privileges";
            }
            else
            {
                string strPath = G.GetSettingsPerApplicationFolder();
                bool bSuccess = G.TestFolderWritePermissions(strPath);
                if (bSuccess)
                {
                    strPermissionFeedback = "App folder write access verified by creating temp file";
                }
                else
                {
                    // let's ask for admin credentials to do the target action
                    string strTitle = Properties.Resources.AdministratorPrivilegesRequired;

                    string strMessage = Properties.Resources.AdminPrivilegesRequired_GeneralMsg_1;

                    strMessage = strMessage
                        + "\r\n"
                        + Properties.Resources.AdminBullets_AppDataFolder
                        + "\n\n";

                    strMessage += Properties.Resources.AdminPrivilegesRequired_GeneralMsg_2;

                    // Explains why the admin prompt is coming before PerformAdminAction triggers
                    // the elevation dialog.
                    MessageBox.Show(strMessage, strTitle, MessageBoxButtons.OK);

                    // The argument is the action and the folder path joined by '$' and wrapped in
                    // double quotes, so a path with spaces stays one argument.
                    string strCmdlineCreateFolderAccess =
                        string.Format(CultureInfo.InvariantCulture,
                                      "\"{0}${1}\"",
                                      AdminActions.CreateFolderAccess,
                                      strPath);

                    // Waits up to 10,000 ms; a timeout, a cancelled prompt or a start failure all
                    // come back as ExitCodes.Failure.
                    PerformAdminAction.ExitCodes exitCode = G.PerformAdminAction(strCmdlineCreateFolderAccess, 10000);

                    if (exitCode != ExitCodes.Success)
                    {
                        MessageBox.Show(Properties.Resources.AdminCredentialsFailed_MustExit);
                        Process.GetCurrentProcess().Kill();
                    }

                    strPermissionFeedback = String.Format(
                            CultureInfo.InvariantCulture,
                            "Set full access permission for Everyone group to folder \"{0}\"",
                            strPath);
                }
            }

            // Runs before the log is opened so an existing event log file from the legacy folder
            // is already in place for OpenNamedLog.
            MigrateOldApplicationDataFiles();

            try
            {
                // On success this assigns the field that InitializeEventLog tested for null; on
                // failure the process is killed below.
                EvrotecEventLog = Logs.OpenNamedLog("SyriRen Event Log");
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                        null,
                        String.Format(CultureInfo.CurrentCulture,
                            Properties.Resources.Global_UnableToCreateEventLog,
                            ex.Message),
                        Properties.Resources.Global_UnableToCreateEventLogCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                bool b1 = UAC.IsElevated();
                bool b2 = UAC.CanElevate();
                UAC.GetElevationType();

                if (SystemTray != null)
                {
                    SystemTray.Dispose();
                }

                Process.GetCurrentProcess().Kill();
            }

            return strPermissionFeedback;
        }

        /// <summary>
        /// Probes write access by deleting any leftover probe file, then creating
        /// "SyriRenTestFile_DeleteMe", writing a line, closing it and deleting it. Any exception
        /// along the way makes it return false; true means every step succeeded.
        /// </summary>
        public static bool TestFolderWritePermissions(String strPath)
        {
            bool bSuccess = false;

            try
            {
                string strTempFilePath = Path.Combine(strPath, "SyriRenTestFile_DeleteMe");

                if (File.Exists(strTempFilePath))
                {
                    File.Delete(strTempFilePath);
                }

                StreamWriter writer = File.CreateText(strTempFilePath);
                writer.WriteLine("Test");
                writer.Close();

                if (File.Exists(strTempFilePath))
                {
                    File.Delete(strTempFilePath);
                }

                bSuccess = true;
            }
            catch
            {
                //do nothing
            }

            return bSuccess;
        }

        /// <summary>
        /// Starts PerformAdminAction.exe from the folder of the executing assembly with the given
        /// arguments and waits up to MaxWaitMsec for it. Its exit code is cast to ExitCodes; any
        /// exception becomes ExitCodes.Failure.
        /// </summary>
        public static PerformAdminAction.ExitCodes PerformAdminAction(string arguments, int MaxWaitMsec)
        {
            Assembly a = Assembly.GetExecutingAssembly();
            String strDirectoryOfExecutable = Path.GetDirectoryName(a.Location);
            String strFilePath = Path.Combine(strDirectoryOfExecutable, "PerformAdminAction.exe");

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = strFilePath;
            startInfo.Arguments = arguments;

            //UseShellExecute must be false if we're already admin, in order to get the exit code asynchronously;
            // otherwise, we need UseShellExecute to be true in order to get the drop-down in the UAC dialog box.
            if (!SyriRen.Interop.UAC.IsElevated())
            {
                // The "runas" verb needs shell execute and makes Windows show the elevation
                // prompt; refusing the prompt throws, which the catch below turns into Failure.
                startInfo.UseShellExecute = true;
                startInfo.Verb = "runas";
            }
            else
            {
                startInfo.UseShellExecute = false;
            }

            // Reads MainForm.Handle, so MainForm must already be constructed when this is called.
            startInfo.ErrorDialogParentHandle = G.MainForm.Handle;

            ExitCodes exitCode;
            try
            {
                using (Process process = Process.Start(startInfo))
                {
                    // If the process hasn't exited when the wait times out, reading ExitCode
                    // throws InvalidOperationException, which is reported as Failure.
                    process.WaitForExit(MaxWaitMsec);
                    exitCode = (ExitCodes)process.ExitCode;
                }
            }
            catch (System.Exception)
            {
                exitCode = ExitCodes.Failure;
            }

            return exitCode;
        }

        /// <summary>
        /// Copies each of six data files from the legacy folder under CommonApplicationData into
        /// the current settings folder, but only when the file isn't there yet. Where two legacy
        /// names are listed, the first is preferred and the second is tried only if the first is
        /// absent.
        /// </summary>
        private static void MigrateOldApplicationDataFiles()
        {
            string oldDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"SyriRen\SelneVik");
            string newDataFolder = GetSettingsPerApplicationFolder();

            // The persistence file keeps the name in CPers.strPersistenceFilename but may come
            // from either of two legacy ini names.
            string destFile = Path.Combine(newDataFolder, CPers.strPersistenceFilename);
            if (!File.Exists(destFile))
            {
                MigrateOldApplicationDataFile(destFile,
                    Path.Combine(oldDataFolder, @"SyriRen.ini"),
                    Path.Combine(oldDataFolder, @"Evrotec.ini"));
            }

            destFile = Path.Combine(newDataFolder, @"FRW.ini");
            if (!File.Exists(destFile))
            {
                MigrateOldApplicationDataFile(destFile,
                    Path.Combine(oldDataFolder, @"FRW.ini"));
            }

            destFile = Path.Combine(newDataFolder, @"SyriRen Event Log.txt");
            if (!File.Exists(destFile))
            {
                MigrateOldApplicationDataFile(destFile,
                    Path.Combine(oldDataFolder, @"SyriRen Event Log.txt"),
                    Path.Combine(oldDataFolder, @"Evrotec Event Log.txt"));
            }

            destFile = Path.Combine(newDataFolder, @"SyriRen Event Log 2.txt");
            if (!File.Exists(destFile))
            {
                MigrateOldApplicationDataFile(destFile,
                    Path.Combine(oldDataFolder, @"SyriRen Event Log 2.txt"),
                    Path.Combine(oldDataFolder, @"Evrotec Event Log 2.txt"));
            }

            destFile = Path.Combine(newDataFolder, @"SyriRen Schedule.wccs");
            if (!File.Exists(destFile))
            {
                MigrateOldApplicationDataFile(destFile,
                    Path.Combine(oldDataFolder, @"SyriRen Schedule.wccs"),
                    Path.Combine(oldDataFolder, @"EvrotecSchedule.wxml"));
            }

            destFile = Path.Combine(newDataFolder, @"CustomConfig.xml");
            if (!File.Exists(destFile))
            {
                MigrateOldApplicationDataFile(destFile,
                    Path.Combine(oldDataFolder, @"CustomConfig.xml"));
            }
        }

        /// <summary>
        /// Copies the first existing file in filenamesOld to filenameNew. It then keeps a backup of
        /// that source in filenameNew's folder under a free ".old" name and deletes the source.
        /// Errors are swallowed.
        /// </summary>
        private static void MigrateOldApplicationDataFile(string filenameNew, params string[] filenamesOld)
        {
            if (!File.Exists(filenameNew) && (filenamesOld != null))
            {
                bool copiedFile = false;
                // Stops after the first successful copy; if copying one candidate throws,
                // copiedFile stays false and the next candidate is tried.
                for (int i = 0, iMax = filenamesOld.Length; i < iMax && !copiedFile; i++)
                {
                    string oldFilename = filenamesOld[i];
                    if (File.Exists(oldFilename))
                    {
                        try
                        {
                            // File.Copy without overwrite throws if filenameNew already exists,
                            // leaving the target untouched.
                            File.Copy(oldFilename, filenameNew);
                            copiedFile = true;

                            // The backup goes into the new folder under the old file's base name,
                            // not next to the old file.
                            string dir = Path.GetDirectoryName(filenameNew);
                            string basename = Path.GetFileNameWithoutExtension(oldFilename);
                            string suffix = Path.GetExtension(oldFilename);

                            basename = Path.Combine(dir, basename);

                            // Finds the first free backup name. Example: old "Evrotec.ini" into
                            // folder D gives "D\Evrotec.old.ini", or "D\Evrotec.old2.ini" if that
                            // exists, then ".old3", and so on.
                            int count = 1;
                            bool found = false;
                            string oldFilenameOld = null;
                            while (!found)
                            {
                                if (count == 1)
                                {
                                    oldFilenameOld = String.Format(CultureInfo.InvariantCulture,
                                        "{0}.old{1}",
                                        basename,
                                        suffix);
                                }
                                else
                                {
                                    oldFilenameOld = String.Format(CultureInfo.InvariantCulture,
                                        "{0}.old{1}{2}",
                                        basename,
                                        count,
                                        suffix);
                                }
                                if (File.Exists(oldFilenameOld))
                                {
                                    count++;
                                }
                                else
                                {
                                    found = true;
                                }
                            }
                            // The source is deleted only after its backup copy succeeds; if either
                            // step throws, copiedFile is already true, so no other candidate is
                            // tried.
                            File.Copy(oldFilename, oldFilenameOld);
                            File.Delete(oldFilename);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared for all users (CommonApplicationData); the folder is created on first use if
        /// possible.
        /// </summary>
        public static string GetSettingsPerApplicationFolder()
        {
            return GetSettingsFolder(Environment.SpecialFolder.CommonApplicationData);
        }

        public static string GetSettingsPerUserRoamingFolder()
        {
            return GetSettingsFolder(Environment.SpecialFolder.ApplicationData);
        }

        public static string GetSettingsPerUserNonRoamingFolder()
        {
            return GetSettingsFolder(Environment.SpecialFolder.LocalApplicationData);
        }

        /// <summary>
        /// Only builds the path "support" under the shared settings folder; the directory is not
        /// created here.
        /// </summary>
        public static string GetMiniDumpDirectory()
        {
            String strMiniDumpDirectory = Path.Combine(G.GetSettingsPerApplicationFolder(), "support");
            return strMiniDumpDirectory;
        }

        public static string GetMiniDumpDirectorySent()
        {
            String strMiniDumpDirectorySent = Path.Combine(G.GetMiniDumpDirectory(), "sent");
            return strMiniDumpDirectorySent;
        }

        /// <summary>True on the thread that owns the PTZ controls: the main window's UI thread.</summary>
        public static bool IsInPtzControlsOptionsThread()
        {
            // Before MainForm exists every thread counts as the right one.
            return MainForm == null || !MainForm.InvokeRequired;
        }

        /// <summary>
        /// Builds special folder, then company name, then product name, and tries to create it.
        /// Every creation error is swallowed, so the path is returned even when the directory does
        /// not exist; callers that write there can still fail.
        /// </summary>
        private static string GetSettingsFolder(Environment.SpecialFolder specialFolder)
        {
            String strParentFolder = Path.Combine(Application.CompanyName,
                                                   Application.ProductName);

            String strTargetFolder = Path.Combine(Environment.GetFolderPath(specialFolder), strParentFolder);

            if (!Directory.Exists(strTargetFolder))
            {
                try
                {
                    Directory.CreateDirectory(strTargetFolder);
                }
                catch (UnauthorizedAccessException) //user does not have permission to perform this action
                {
                }
                catch (PathTooLongException) //specified path exceeds system-defined max length
                {
                }
                catch (DirectoryNotFoundException) //specified path is invalid (on unmapped drive)
                {
                }
                catch (IOException) //IO issue occurred while creating directory
                {
                }
                catch (System.Exception) //general system exception
                {
                }

                if (Directory.Exists(strTargetFolder))
                {
                    //OK
                }
            }

            return (strTargetFolder);
        }

        /// <summary>
        /// Returns a fixed English label for schedule day values, including the grouped values such
        /// as WeekDays as "Mon-Fri". Any value not listed (for example NoDay) gives "undefined".
        /// </summary>
        public static String GetDayText(Evrotec_DayOfWeek day)
        {
            String msg = "undefined";

            switch (day)
            {
                case Evrotec_DayOfWeek.Monday:
                    msg = "Monday";
                    break;

                case Evrotec_DayOfWeek.Tuesday:
                    msg = "Tuesday";
                    break;

                case Evrotec_DayOfWeek.Wednesday:
                    msg = "Wednesday";
                    break;

                case Evrotec_DayOfWeek.Thursday:
                    msg = "Thursday";
                    break;

                case Evrotec_DayOfWeek.Friday:
                    msg = "Friday";
                    break;

                case Evrotec_DayOfWeek.Saturday:
                    msg = "Saturday";
                    break;

                case Evrotec_DayOfWeek.Sunday:
                    msg = "Sunday";
                    break;

                case Evrotec_DayOfWeek.EveryDay:
                    msg = "Every Day";
                    break;

                case Evrotec_DayOfWeek.WeekDays:
                    msg = "Mon-Fri";
                    break;

                case Evrotec_DayOfWeek.WeekEndDays:
                    msg = "Sat-Sun";
                    break;
            }

            return msg;
        }

        /// <summary>
        /// Maps System.DayOfWeek to the application's enum by name, not by numeric value, since the
        /// two enums need not share numbering. Values outside the seven days give NoDay.
        /// </summary>
        public static Evrotec_DayOfWeek SystemDayOfWeek_2_EvrotecDayOfWeek(DayOfWeek System_DayOfWeek)
        {
            Evrotec_DayOfWeek theDayOfwWeek = Evrotec_DayOfWeek.NoDay;

            switch (System_DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    theDayOfwWeek = Evrotec_DayOfWeek.Sunday;
                    break;

                case DayOfWeek.Monday:
                    theDayOfwWeek = Evrotec_DayOfWeek.Monday;
                    break;

                case DayOfWeek.Tuesday:
                    theDayOfwWeek = Evrotec_DayOfWeek.Tuesday;
                    break;

                case DayOfWeek.Wednesday:
                    theDayOfwWeek = Evrotec_DayOfWeek.Wednesday;
                    break;

                case DayOfWeek.Thursday:
                    theDayOfwWeek = Evrotec_DayOfWeek.Thursday;
                    break;

                case DayOfWeek.Friday:
                    theDayOfwWeek = Evrotec_DayOfWeek.Friday;
                    break;

                case DayOfWeek.Saturday:
                    theDayOfwWeek = Evrotec_DayOfWeek.Saturday;
                    break;
            }

            return theDayOfwWeek;
        }

        #endregion Instance management

        /// <summary>
        /// Returns elapsed time in 100-ns ticks since s64InitialTicks, or 0 while s64InitialTicks
        /// is still 0. Example: one second after the start value was recorded it returns
        /// 10,000,000.
        /// </summary>
        public static long GetTicksSinceStart()
        {
            if (G.s64InitialTicks == 0)
            {
                return 0;
            }

            // Uses local DateTime.Now, so a system clock change shifts the result by the same
            // amount.
            long now64 = System.DateTime.Now.Ticks;
            long diff64 = now64 - G.s64InitialTicks;
            return (diff64);
        }

        /// <summary>
        /// isAbnormal selects Error level, otherwise Info; nothing is written while the event log
        /// is closed.
        /// </summary>
        public static void MsgToEventLog(string message, bool isAbnormal = false)
        {
            if (EvrotecEventLog != null)
            {
                if (isAbnormal)
                {
                    EvrotecEventLog.Write(LogLevel.Error, message);
                }
                else
                {
                    EvrotecEventLog.Write(LogLevel.Info, message);
                }
            }
        }

        /// <summary>
        /// Writes "date time, message" with the current culture's short date and long time.
        /// </summary>
        public static void MsgToDebugLog(string message)
        {
            if (EvrotecDebugLog != null)
            {
                DateTime now = DateTime.Now;
                EvrotecDebugLog.WriteLine(
                        String.Format(CultureInfo.InvariantCulture,
                                     "{0} {1}, {2}",
                                     now.ToShortDateString(),
                                     now.ToLongTimeString(),
                                     message));
                // Flushed after every line so entries reach the file even if the process is killed
                // without closing the writer.
                EvrotecDebugLog.Flush();
            }
        }

        /// <summary>
        /// Checks only layout: 17 characters with '-' at positions 2, 5, 8, 11 and 14, so
        /// "00-1A-2B-3C-4D-5E" passes. The other characters are not examined, and colon-separated
        /// text fails.
        /// </summary>
        public static bool IsValidMA(String strMacAddress)
        {
            bool bValid = false;

            //6 groups of 2 hex characters = 12
            //5 dividers = 5
            //exact MA string length = 17
            if (strMacAddress != null
                && strMacAddress.Length == 17
                && strMacAddress[2] == '-'
                && strMacAddress[5] == '-'
                && strMacAddress[8] == '-'
                && strMacAddress[11] == '-'
                && strMacAddress[14] == '-')
            {
                // Reached only when every length and separator test above held; a null string
                // stops at the first test.
                bValid = true;
            }

            return bValid;
        }

        /// <summary>
        /// Any text IPAddress.Parse accepts counts as valid, including IPv6 and short forms such as
        /// "1"; null throws ArgumentNullException, which the catch turns into false.
        /// </summary>
        public static bool IsValidIP(String strIpAddress)
        {
            // use framework to validate string format
            try
            {
                System.Net.IPAddress.Parse(strIpAddress);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #region toolkit

        /// <summary>Converts an array of bytes to a string of hex digits. This is rather slow, but works well for debugging.</summary>
        /// <param name="buffer">An array of bytes to convert to a string of hex digits</param>
        /// <returns>A string of hex digits</returns>
        public static string ConvertToBinHex(byte[] buffer)
        {
            // Null and empty arrays throw ArgumentException with parameter name "buffer".
            if (buffer == null || buffer.Length < 1)
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.InvariantCulture,
                        "ConvertToBinHex requires a non-empty buffer",
                        new object[] { }),
                    String.Format(CultureInfo.InvariantCulture,
                        "buffer",
                        new object[] { }));
            }

            // Two characters per byte. Example: { 0x0A, 0xFF } becomes "0AFF".
            StringBuilder theString = new StringBuilder(buffer.Length * 2);

            foreach (byte b in buffer)
            {
                // use the format specifier "X2" to get two uppercase hex digits for any given byte value.
                theString.AppendFormat("{0:X2}", b);
            }

            return theString.ToString();
        }

        /// <summary>
        /// Removes every whitespace character, including interior ones. Example: " E4 CA\tB2 "
        /// becomes "E4CAB2". A null argument throws on the Length read.
        /// </summary>
        public static string TrimAllWhitespace(string OriginalString)
        {
            StringBuilder trimmedString = new StringBuilder(OriginalString.Length);
            char c;
            for (int i = 0; i < OriginalString.Length; i++)
            {
                c = OriginalString[i];

                if (!Char.IsWhiteSpace(c))
                {
                    trimmedString.Append(c);
                }
            }
            return trimmedString.ToString();
        }

        /// <summary>
        /// Converts a string of hex digits into a byte array and
        /// then converts the given type using method
        /// "RawDataToObject" and returns it
        /// </summary>
        /// <param name="hexString">Hex string to convert</param>
        /// <param name="typeToConvertTo">Type to convert to</param>
        public static object ConvertFromBinHex(string hexString, Type typeToConvertTo)
        {
            // Converts the text to bytes with the overload below, then hands the bytes and target
            // type to InteropHelpers.RawDataToObject together with the event log.
            byte[] convertedData = ConvertFromBinHex(hexString);

            return SyriRen.Evrotec.Utilities.InteropHelpers.RawDataToObject(EvrotecEventLog,
                                                                        ref convertedData,
                                                                        typeToConvertTo);
        }

        /// <summary>Converts a string of hex digits (ex. E4 CA B2) to an array of bytes. This is rather slow, but works well for debugging.</summary>
        /// <param name="hexString">String of hex digits</param>
        /// <returns>An array of bytes representation of the string of hex digits</returns>
        public static byte[] ConvertFromBinHex(string hexString)
        {
            // make extra double-sure that hexString doesn't begin or end with extra whitespace characters
            string stringToConvert = TrimAllWhitespace(hexString);

            // Whitespace-only input is caught here because it trims to an empty string.
            if (String.IsNullOrEmpty(stringToConvert))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture,
                                      "hexString was either null, empty, or contained only whitespace characters.",
                                      new object[] { }));
            }

            // Each byte needs exactly two digits, so an odd count can't be split. Example: "ABC"
            // throws here.
            if (stringToConvert.Length % 2 != 0)
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.InvariantCulture,
                        "hexString must have an even number of characters!",
                        new object[] { }));
            }

            byte[] returnBuffer = new byte[stringToConvert.Length / 2];
            for (int ss = 0; ss < stringToConvert.Length; ss += 2)
            {
                // Parses one pair per byte. Example: "E4CAB2" gives { 0xE4, 0xCA, 0xB2 }. A
                // non-hex pair such as "G1" makes byte.Parse throw FormatException.
                returnBuffer[ss / 2] = byte.Parse(stringToConvert.Substring(ss, 2),
                                                  NumberStyles.HexNumber,
                                                  CultureInfo.InvariantCulture);
            }

            return returnBuffer;
        }

        /// <summary>Converts an object into an array of bytes, and then into a string of hex digits.</summary>
        /// <param name="obj">object to convert</param>
        /// <returns>A string of hex digits</returns>
        public static string ConvertToBinHex(object obj)
        {
            // Marshal.SizeOf needs a structure or formatted class; other objects throw before any
            // memory is allocated.
            byte[] buffer = new byte[Marshal.SizeOf(obj)];
            IntPtr globalBuffer = IntPtr.Zero;

            try
            {
                globalBuffer = Marshal.AllocHGlobal(buffer.Length);
                // Copies the object's marshaled layout into unmanaged memory. false is passed
                // because the block is freshly allocated and holds no earlier structure to
                // release.
                Marshal.StructureToPtr(obj, globalBuffer, false);
                Marshal.Copy(globalBuffer, buffer, 0, buffer.Length);

                return G.ConvertToBinHex(buffer);
            }
            finally
            {
                // Runs even when the copy or hex conversion throws, so the unmanaged block is
                // always released once allocated.
                if (globalBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(globalBuffer);
                    globalBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Returns the version of the executing assembly as recorded in its assembly name.
        /// </summary>
        public static Version GetEvrotecVersion()
        {
            Assembly thisAssem = Assembly.GetExecutingAssembly();
            AssemblyName thisAssemName = thisAssem.GetName();

            Version ver = thisAssemName.Version;

            return ver;
        }

        /// <summary>
        /// Fills the localized version format with Major, Minor and Build; Revision is not passed.
        /// </summary>
        public static String GetEvrotecVersionInfo()
        {
            Version version = GetEvrotecVersion();

            return String.Format(CultureInfo.CurrentCulture,
                Properties.Resources.Global_WiCCVersionInformation,
                version.Major,
                version.Minor,
                version.Build);
        }

        /// <summary>
        /// Opens HKLM\SOFTWARE\SyriRen\Command Center with the given rights and creates the key
        /// first if it is missing. Returns null if the key still can't be opened. Callers own the
        /// returned key and should dispose it.
        /// </summary>
        public static RegistryKey GetApplicationLocalMachineRegistryKey(RegistryRights registryRights)
        {
            RegistryKeyPermissionCheck registryKeyPermissionCheck = RegistryKeyPermissionCheck.ReadSubTree;
            // Requesting any of these rights switches to a read-write open. Example: QueryValues
            // alone stays ReadSubTree, while QueryValues | SetValue becomes ReadWriteSubTree.
            if ((registryRights &
                (RegistryRights.SetValue |
                RegistryRights.CreateSubKey |
                RegistryRights.CreateLink |
                RegistryRights.Delete |
                RegistryRights.ReadPermissions |
                RegistryRights.ChangePermissions |
                RegistryRights.TakeOwnership)) != 0)
            {
                registryKeyPermissionCheck = RegistryKeyPermissionCheck.ReadWriteSubTree;
            }

            RegistryKey applicationRegistryKey = Registry.LocalMachine.OpenSubKey(
                @"SOFTWARE\SyriRen\Command Center", registryKeyPermissionCheck, registryRights);

            if (applicationRegistryKey == null)
            {
                // A missing key is created and then reopened, so the returned key carries the
                // requested rights and not those of the create call.
                if (CreateApplicationLocalMachineRegistryKey())
                {
                    applicationRegistryKey = Registry.LocalMachine.OpenSubKey(
                            @"SOFTWARE\SyriRen\Command Center", registryKeyPermissionCheck, registryRights);
                }
            }

            return applicationRegistryKey;
        }

        static bool CreateApplicationLocalMachineRegistryKey()
        {
            // CreateSubKey opens the key if it already exists. Without write access to HKLM it
            // throws instead of returning null.
            using (RegistryKey applicationKey = Registry.LocalMachine.CreateSubKey(
                @"SOFTWARE\SyriRen\Command Center", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (applicationKey != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Convert a byte array of a specified length into a comma separated
        /// list in a string.
        /// </summary>
        /// <param name="BinArray">Byte array</param>
        /// <param name="len">Length of array</param>
        /// <returns>Comma separated string</returns>
        public static string BinArray2String(byte[] BinArray, byte len)
        {
            // Formats the first len bytes as two uppercase hex digits joined by colons. Example: {
            // 0x01, 0xAB, 0x3C } with len 3 gives "01:AB:3C"; len 0 gives "".
            string strRet = "";
            // len is a byte, so at most 255 bytes are formatted, and len larger than the array
            // throws IndexOutOfRangeException.
            for (byte i = 0; i < len; i++)
            {
                strRet += String.Format(CultureInfo.InvariantCulture,
                                                    "{0:X2}",
                                                    BinArray[i]);

                // len - 1 is computed as int, so the colon goes between bytes only and never after
                // the last one.
                if (i < len - 1)
                {
                    strRet += ":";
                }
            }

            return strRet;
        }

        // A little smarter than C# FileSystemInfo.Delete method. This one tries to delete the file,
        // and if that fails for some reason, it checks if the file is read-only. If so, it removes the
        // read-only attribute and tries to delete the file again. Without all the checking, the FileSystemInfo
        // didn't get around the read-only attribute which resulted in failures.
        public static bool DeleteFile(String fullFilePathToDelete, bool displayErrorMessage)
        {
            // A retry count of 0 means exactly one attempt.
            return DeleteFile(fullFilePathToDelete, displayErrorMessage, 0);
        }

        /// <summary>
        /// Set while the delete-failure box is open, so a delete that fails meanwhile (for example
        /// from code run while the box pumps messages) doesn't stack a second box.
        /// </summary>
        static bool s_deleteFailureMessageActive = false;

        // NOTE: When attempting to delete an existing file (on an external network-connected
        // usb drive) that the Commmand Center either just deleted or created some small amount of
        // time before, we often caught an UnauthorizedAccessException. That is unfortunately 
        // consistant with MSDN documentation that specifically notes the thrown exception during
        // the array of scenarios documented in System.IO.File.Delete.  When this occurs, we retry
        // the deletion, causing it to fail as well, but then on the 3rd attempt, it still fails,
        // but then on the 4th it succeds.  Apparently it takes at least 3 retries with external
        // USB drives.
        public static bool DeleteFile(String fullFilePathToDelete, bool displayErrorMessage, int retryCount)
        {
            // Makes up to retryCount + 1 attempts, one right after another. Each failure writes an
            // error to the event log, and only the last attempt may show a message box. Returns
            // true as soon as the file is gone, including when it never existed.
            for (int attempt = 0; attempt <= retryCount; ++attempt)
            {
                string strErr = null;
                try
                {
                    FileInfo fileInfo = new FileInfo(fullFilePathToDelete);
                    if (fileInfo.Exists)
                    {
                        //see if its read-only and un-set that attribute if so
                        if (fileInfo.IsReadOnly)
                        {
                            // Clears the read-only attribute first because deleting a read-only
                            // file throws UnauthorizedAccessException.
                            fileInfo.IsReadOnly = false;
                        }

                        //...and delete
                        fileInfo.Delete();
                    }
                    // A missing file also counts as deleted, so callers can't tell the two cases
                    // apart.
                    return true; //file deleted
                }
                catch (UnauthorizedAccessException) //user does not have permission to delete or file is in use
                {
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, UnauthorizedAccessException",
                            fullFilePathToDelete,
                            attempt + 1));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFileInsufficientPermission,
                        fullFilePathToDelete);
                }
                catch (ArgumentNullException) //file name is zero length or all white space
                {
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, ArgumentNullException",
                            fullFilePathToDelete,
                            attempt + 1));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFileZeroLength,
                        fullFilePathToDelete);
                }
                catch (ArgumentException e) //file contains white space or contains invalid chars
                {
                    // This catch follows ArgumentNullException because that type derives from
                    // ArgumentException and C# requires the narrower catch first.
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, ArgumentException: {2}",
                            fullFilePathToDelete,
                            attempt + 1,
                            e.Message));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFileBlankOrInvalidCharacters,
                        fullFilePathToDelete);
                }
                catch (PathTooLongException) //file with full path exceeds length defined in system
                {
                    // PathTooLongException and DirectoryNotFoundException derive from IOException,
                    // so they must be caught before the IOException clause below.
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, PathTooLongException",
                            fullFilePathToDelete,
                            attempt + 1));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFileNameTooLong,
                        fullFilePathToDelete);
                }
                catch (DirectoryNotFoundException) //folder containing file does not exist
                {
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, DirectoryNotFoundException",
                            fullFilePathToDelete,
                            attempt + 1));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFileDirectoryNotFound,
                        fullFilePathToDelete);
                }
                catch (IOException e) //IO Exception occurred
                {
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, IOException: {2}",
                            fullFilePathToDelete,
                            attempt + 1,
                            e.Message));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFileInUse,
                        fullFilePathToDelete);
                }
                catch (NotSupportedException) //file name contains colon (:)
                {
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, NotSupportedException",
                            fullFilePathToDelete,
                            attempt + 1));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFile,
                        fullFilePathToDelete);
                }
                catch (Exception e)
                {
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed deleting file '{0}' on attempt {1}, {2}: {3}",
                            fullFilePathToDelete,
                            attempt + 1,
                            e.GetType().Name,
                            e.Message));
                    strErr = String.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.Global_ErrorAttemptingToDeleteFile,
                        fullFilePathToDelete);
                }

                // The message is built on every failed attempt, but shown only after the final one
                // and only if no other delete-failure box is open.
                if ((attempt == retryCount) && !s_deleteFailureMessageActive)
                {
                    if (displayErrorMessage)
                    {
                        // The flag stays set while the modal box is up; the main form's
                        // ShowModalMessageBox returns only after the user closes it.
                        s_deleteFailureMessageActive = true;
                        G.MainForm.ShowModalMessageBox(strErr,
                            Properties.Resources.Global_FileDeleteError,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        s_deleteFailureMessageActive = false;
                    }
                }
            }
            // Reached only after every attempt has thrown.
            return false; //failure!
        }

        public static int ConvertArgbToRgb(int argb)
        {
            // Drops the alpha byte. Example: 0xFF112233 gives 0x112233.
            return argb & 0x00FFFFFF;
        }

        public static int ConvertColorToRgb(Color colorToConvert)
        {
            return ConvertArgbToRgb(colorToConvert.ToArgb());
        }

        public static int ConvertArgbToBgr(int argb)
        {
            // Swaps the red and blue bytes and drops alpha. Example: ARGB 0xFF112233 gives BGR
            // 0x332211.
            return ((argb & 0x00FF0000) >> 16) | (argb & 0x0000FF00) | ((argb & 0xFF) << 16);
        }

        public static int ConvertColorToBgr(Color colorToConvert)
        {
            return ConvertArgbToBgr(colorToConvert.ToArgb());
        }

        public static int ConvertBgrToArgb(int bgr)
        {
            // Inverse of ConvertArgbToBgr with alpha forced to opaque. Example: 0x332211 gives
            // 0xFF112233. unchecked allows the uint constant to be cast to a negative int.
            return unchecked((int)0xFF000000 | ((bgr & 0xFF) << 16) | (bgr & 0x0000FF00) | ((bgr & 0x00FF0000) >> 16));
        }

        public static Color ConvertBgrToColor(int bgr)
        {
            return Color.FromArgb(ConvertBgrToArgb(bgr));
        }

        public static void BeepMorseNumber(int s32Tone, int s32Number)
        {
        }

        public static void OutputStackTrace(bool bWantCallsWithoutLineNumbers)
        {
            // true asks for file and line information, which is only present when debug symbols
            // are available.
            StackTrace st = new StackTrace(true);

            // Frame 0 is this method itself, so the trace starts at its caller.
            for (int s32Frame = 1; s32Frame < st.FrameCount; ++s32Frame)
            {
                StackFrame sf = st.GetFrame(s32Frame);
                int s32LineNumber = sf.GetFileLineNumber();

                string strFileName = Path.GetFileName(sf.GetFileName());

                // Frames without a line number (no symbols, framework code) are skipped unless the
                // caller asks for them.
                if (s32LineNumber != 0 || bWantCallsWithoutLineNumbers)
                {
                    MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture,
                                         " Stack: {0}:{1}, Line {2}",
                                         strFileName,
                                         sf.GetMethod(),
                                         s32LineNumber),
                            false);
                }
            }
        }

        /// <summary>
        /// Builds a rounded rectangle from four quarter arcs of diameter 2 × radius, clockwise from
        /// the top-left corner. The path joins consecutive arcs with straight edges and the final
        /// line closes the left side. Example: 100 × 50 with radius 10 puts the arc boxes at (0,0),
        /// (80,0), (80,30) and (0,30). Width and height should each be at least twice the radius.
        /// </summary>
        public static GraphicsPath GetGraphicsPathForRoundedRegion(int s32Width, int s32Height, int s32Radius)
        {
            GraphicsPath Path = new GraphicsPath();
            int r = s32Radius;
            int d = 2 * r;

            Path.AddArc(0, 0, d, d, 180, 90);
            Path.AddArc(s32Width - d, 0, d, d, 270, 90);
            Path.AddArc(s32Width - d, s32Height - d, d, d, 0, 90);
            Path.AddArc(0, s32Height - d, d, d, 90, 90);
            Path.AddLine(0, (s32Height - r), 0, r);

            return Path;
        }

        /// <summary>
        /// Breaks s into lines no wider than maxWidth by inserting '\n' between words, measuring
        /// with the given font. A graphics object from MainForm does the measuring, so MainForm
        /// must exist.
        /// </summary>
        public static String WrapStringToWidth(String s, double maxWidth, Font font)
        {
            StringBuilder retVal = new StringBuilder();
            StringBuilder partialLine = new StringBuilder();
            // This graphics object is released on every path below, in the finally block or in the
            // else-if branch.
            Graphics graphics = MainForm.CreateGraphics();

            if (graphics != null && s.Length > 0)
            {
                double partialWidth = 0;
                int pos = 0;

                try
                {
                    String partialStrToAdd;
                    do
                    {
                        // Takes the next word with its trailing separators; each piece is measured
                        // whole.
                        partialStrToAdd = GetNextWord(s, ref pos);
                        double partialStringWidth = graphics.MeasureString(partialStrToAdd, font).Width;

                        // A piece that contains a newline ends the current line as it stands and
                        // resets the running width.
                        if (partialStrToAdd.IndexOf('\n') >= 0)
                        {
                            partialLine.Append(partialStrToAdd);
                            retVal.Append(partialLine.ToString());
                            partialLine.Length = 0;
                            partialWidth = 0;
                        }
                        else if ((partialWidth + partialStringWidth) < maxWidth)
                        {
                            // The piece still fits, so it joins the current line and its width is
                            // added.
                            partialLine.Append(partialStrToAdd);
                            partialWidth += partialStringWidth;
                        }
                        else
                        {
                            //add a LF before the extended space if not already there
                            if (partialLine[partialLine.Length - 1] != '\n')
                            {
                                partialLine.Append("\n");
                            }

                            // The filled line goes out and the piece that didn't fit starts the
                            // next line with only its own width.
                            retVal.Append(partialLine.ToString());

                            partialLine.Length = 0;
                            partialLine.Append(partialStrToAdd);
                            partialWidth = partialStringWidth;
                        }
                    } while (partialStrToAdd != null && partialWidth < maxWidth && pos < s.Length);

                    // The loop ends at the end of the text or when one piece alone is at least
                    // maxWidth. The current line is kept, and any remaining text is appended
                    // unwrapped.
                    retVal.Append(partialLine.ToString());
                    if (pos < s.Length)
                    {
                        retVal.Append(s.Substring(pos));
                    }
                }
                catch (Exception e)
                {
                    // Any exception ends wrapping and the result becomes s unchanged. This
                    // includes indexing the still-empty partialLine when the very first word is
                    // already as wide as maxWidth.
                    G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture,
                                         "WrapStringForWidth exception:\n {0}",
                                         e),
                            true);
                    retVal.Length = 0;
                    retVal.Append(s);
                }
                finally
                {
                    graphics.Dispose();
                }
            }
            else if (graphics != null)
            {
                graphics.Dispose();
            }

            return retVal.ToString();
        }

        /// <summary>
        /// Separators for GetNextWord, filled on its first call.
        /// </summary>
        static List<char> m_WordEndChars = new List<char>();

        /// <summary>
        /// Returns the text from pos to the end of the next word plus every separator (space,
        /// comma, newline, period) directly after it, and advances pos past it. Example: "Hello,
        /// world." from 0 gives "Hello, " with pos 7, then "world." with pos 13, then null.
        /// </summary>
        static String GetNextWord(String s, ref int pos)
        {
            if (pos >= s.Length)
            {
                return null;
            }

            int retStart = pos;

            if (m_WordEndChars.Count == 0)
            {
                m_WordEndChars.Add(' ');
                m_WordEndChars.Add(',');
                m_WordEndChars.Add('\n');
                m_WordEndChars.Add('.');
            }

            // Scans by index instead of building substrings, so only the returned piece is
            // allocated.
            int fwdPos = pos;

            //find end of current word. not copying the real strings to reduce temp objects on the heap
            while (fwdPos < s.Length)
            {
                if (m_WordEndChars.Contains(s[fwdPos]))
                {
                    break;
                }

                ++fwdPos;
            }

            //now include any CR, space or period chars following the word
            while (fwdPos < s.Length)
            {
                if (m_WordEndChars.Contains(s[fwdPos]))
                {
                    ++fwdPos;
                }
                else
                {
                    break;
                }
            }

            // A pos that already sits on separators yields just that run of separators, so the
            // caller still moves forward.
            String retVal = s.Substring(retStart, fwdPos - retStart);
            pos = retStart + retVal.Length;

            return retVal;
        }

        /// <summary>
        /// Formats a duration as d:hh:mm:ss, h:mm:ss, m:ss or seconds, using the largest unit
        /// present, and appends tenths of a second when ts is below the threshold. Examples with a
        /// 10 s threshold: 3.45 s gives "3" plus separator plus "4"; 1 h 2 min 3 s gives "1:02:03";
        /// 75 s gives "1:15".
        /// </summary>
        public static String GetFormattedTimeSpanDuration(TimeSpan ts, TimeSpan ts_IncludeFractionalSecondsUnderThisValue)
        {
            StringBuilder sb = new StringBuilder();

            // A new DateTimeFormatInfo is culture-independent (invariant), so the separator is ":"
            // whatever the user's settings.
            DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
            if (dtfi == null)
            {
                return String.Empty;
            }

            string strTimeSeparator = dtfi.TimeSeparator;

            // The threshold is compared before the sign is removed, so a negative duration is
            // always below a positive threshold and gets tenths. Example: -5 s with a 1 s
            // threshold gives "-5.0".
            bool bWantFractionalSeconds = false;
            if (ts < ts_IncludeFractionalSecondsUnderThisValue)
            {
                bWantFractionalSeconds = true;
            }

            if (ts.TotalSeconds < 0)
            {
                sb.Append("-");
                // Duration removes the sign; the '-' is already written, so the parts below are
                // all non-negative.
                ts = ts.Duration();
            }

            // The leading unit is not zero-padded and the following ones are padded to two digits.
            // Example: 1 day 2 h 3 min 4 s gives "1:02:03:04".
            if (ts.TotalDays >= 1.0)
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, "{1}{0}{2:D2}{0}{3:D2}{0}{4:D2}", strTimeSeparator, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
            }
            else if (ts.TotalHours >= 1.0)
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, "{1}{0}{2:D2}{0}{3:D2}", strTimeSeparator, ts.Hours, ts.Minutes, ts.Seconds);
            }
            else if (ts.TotalMinutes >= 1.0)
            {
                sb.AppendFormat(CultureInfo.CurrentCulture, "{1}{0}{2:D2}", strTimeSeparator, ts.Minutes, ts.Seconds);
            }
            else if (ts.TotalSeconds >= 10.0)
            {
                // From 10 to 59 seconds two digits are shown, for example "42".
                sb.AppendFormat(CultureInfo.CurrentCulture, "{0:D2}", ts.Seconds);
            }
            else
            {
                // Under ten seconds a single digit is shown, so 0.4 s gives "0" before any tenths.
                sb.AppendFormat(CultureInfo.CurrentCulture, "{0:D1}", ts.Seconds);
            }

            if (bWantFractionalSeconds)
            {
                // Integer division truncates. Example: 450 ms gives 4 tenths, not 5.
                int s32TenthsSeconds = ts.Milliseconds / 100;

                // The decimal separator comes from the application's format culture, unlike the
                // time separator above.
                sb.AppendFormat(CultureInfo.CurrentCulture, "{0}{1}", SyriRenCultureManager.FormatCulture.NumberFormat.NumberDecimalSeparator, s32TenthsSeconds);
            }

            return sb.ToString();
        }

        #endregion toolkit

    }
}
