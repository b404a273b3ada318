/*
 * Detects software that may block the application's network traffic. It loads a list of known
 * firewall processes and layered service provider modules from an XML file, runs a set of
 * connectivity probes on background threads, and reads the Windows firewall policy through the
 * NetFwTypeLib COM interfaces. RunNonWindowsFirewallTests clears the shared TestResults and calls
 * LoadFirewallData, which also scans the running processes. It then starts one thread per probe
 * and arms two one-shot timers. Each probe thread and the 200 ms timer call
 * NonWindowsFwTests_CheckForComplete, which runs on the main form's thread and raises
 * OnNonWindowsFirewallTestEvent at most once per run; the 10 s timer raises it instead if the
 * probes have not all finished. RunWindowsFirewallTest reports the Windows firewall state through
 * its own event, two further methods change that firewall's settings, and
 * CheckWebForRevisedFirewallData replaces the local data file when the web copy has a higher
 * revision.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using System.Runtime.InteropServices;
using SyriRen.Interop;
using SyriRen.Evrotec.Interop;

using NetFwTypeLib;


namespace SyriRen.Evrotec
{
    /// <summary>
    /// Class to test if firewall is blocking XMPP communications.
    /// </summary>
    ///
    public class CFirewallTest
    {
        //
        // Web based firewall software db file
        //
        public static string s_strFirewallDataUrl =
            string.Format(CultureInfo.InvariantCulture,
                "http://www.firewall-data.example/configs/FirewallData.xml");
        /// <summary>
        /// Bare file name of the firewall data file. CheckWebForRevisedFirewallData and
        /// LoadFirewallData both combine it with the per-application settings folder, and
        /// LoadFirewallData also appends it to the embedded resource name, so the downloaded copy
        /// and the embedded copy share one name.
        /// </summary>
        private static string s_strFirewallDataFileName =
            string.Format(CultureInfo.InvariantCulture,
                "FirewallData.xml");

        #region FWT_private_instance_vars

        // HRESULT returned when the firewall service is not available
        private const int EPT_S_NOT_REGISTERED = unchecked((int)0x800706D9);

        /// <summary>
        /// One completion flag per probe. Each probe thread sets its own flag only after writing
        /// its result into m_Results, and the completion check, bMandatoryTestsDone and the timeout
        /// handler read the flags. RunNonWindowsFirewallTests resets a flag only when it is about
        /// to start that probe; the two DHCP flags are instead set true when those probes are
        /// skipped.
        /// </summary>
        private bool m_bTestComplete_Xmpp;
        private bool m_bTestComplete_Tcp;
        private bool m_bTestComplete_UPnP;
        private bool m_bTestComplete_UdpBroadcast;
        private bool m_bTestComplete_UdpPointToPoint;
        private bool m_bTestComplete_DhcpPort67;
        private bool m_bTestComplete_DhcpPort68;
        private bool m_bTestComplete_BadLayeredServiceProviders;
        /// <summary>
        /// Both timers are one-shot (AutoReset false) and raise Elapsed on the main form's thread
        /// through SynchronizingObject. Their Elapsed handlers are attached at the end of each
        /// RunNonWindowsFirewallTests and detached when a result is issued or the timeout fires.
        /// </summary>
        private System.Timers.Timer m_FwtTimeoutTimer;
        private System.Timers.Timer m_FwtCheckForStreamingTimer;

        /// <summary>
        /// Becomes true only in the two completion branches of NonWindowsFwTests_CheckForComplete,
        /// so the timeout handler reads false unless one of those branches already ran.
        /// </summary>
        private bool m_bNonWindowsTestsPassed;
        /// <summary>
        /// Caps how many distinct blocker names DisplayFirewallTestResultsForm turns into clickable
        /// links; it also sizes the LinkArea and BlockerInfo arrays there.
        /// </summary>
        private int m_s32MaxFirewalls;
        /// <summary>
        /// Set when the streaming shortcut in NonWindowsFwTests_CheckForComplete issues a result,
        /// so that shortcut runs at most once per run; it is cleared at the start of each run.
        /// </summary>
        private bool m_bStreamingDetected;
        /// <summary>
        /// Guards the result event. Every path that raises OnNonWindowsFirewallTestEvent checks and
        /// sets this flag first, so the completion check, the streaming shortcut and the timeout
        /// together raise the event at most once per run.
        /// </summary>
        private bool m_bNonWindowsTestResultIssued;
        /// <summary>
        /// Single TestResults instance created in the constructor and reused across runs.
        /// FwTestResults and both event args hand out this same object, so a subscriber holding it
        /// sees later runs' changes.
        /// </summary>
        private TestResults m_Results;
        /// <summary>
        /// Every Firewall and LSP entry parsed from the chosen language section of the data file.
        /// It is cleared and refilled by each run before the process scan and the LSP probe walk
        /// it.
        /// </summary>
        private List<BlockerInfo> m_BlockersToCheckFor;
        private List<BlockerInfo> m_BlockersFound;

        /// <summary>
        /// When set, each of these overrides the matching probe or detection result to a failure or
        /// a detection, whatever the real check returned. The probe threads,
        /// ScanForDetectedBlockers and the LSP thread read them.
        /// </summary>
        private bool m_bForceFail_XMPP;
        private bool m_bForceFail_TCP;
        private bool m_bForceFail_UPnP;
        private bool m_bForceFail_UdpBroadcast;
        private bool m_bForceFail_UdpPointToPoint;
        private bool m_bForceFail_DhcpPort67;
        private bool m_bForceFail_DhcpPort68;
        private bool m_bForceServiceDetected_CCAPP;
        private bool m_bForceServiceDetected_BLACKD;
        private bool m_bForceLspDetected_mclsp;
        private bool m_bForceLspDetected_gdlsphlr;

        #endregion

        #region Public Stuff
        /// <summary>
        /// One entry of the blocker list. BlockerReference is the process name to match for a
        /// Firewall entry, the module file name to look up for a LayeredServiceProvider entry, and
        /// empty for the entry ScanForDetectedBlockers adds when the Windows firewall is enabled.
        /// BlockerProgramName is the text listed and linked in the results dialog.
        /// </summary>
        public class BlockerInfo
        {
            public BlockerTypes BlockerType;
            public string BlockerReference;
            public string BlockerProgramName;
            public CMainForm.HelpIds BlockerHelpId;
        }

        /// <summary>
        /// Sets up state only. The timers stay disabled, with no Elapsed handler, until
        /// RunNonWindowsFirewallTests attaches one and starts them; the timeout timer then fires
        /// once 10000 ms after start, and the streaming check timer fires 200 ms after each time it
        /// is enabled.
        /// </summary>
        public CFirewallTest()
        {
            m_s32MaxFirewalls = 10;
            m_Results = new TestResults();

            m_FwtTimeoutTimer = new System.Timers.Timer();
            // SynchronizingObject makes Elapsed run on the main form's thread, the same thread the
            // marshalled completion check uses, so the timer handlers and that check never run at
            // the same time.
            m_FwtTimeoutTimer.SynchronizingObject = G.MainForm;
            m_FwtTimeoutTimer.Interval = 10000.0;
            m_FwtTimeoutTimer.Enabled = false;
            m_FwtTimeoutTimer.AutoReset = false;

            m_FwtCheckForStreamingTimer = new System.Timers.Timer();
            m_FwtCheckForStreamingTimer.SynchronizingObject = G.MainForm;
            m_FwtCheckForStreamingTimer.Interval = 200.0;
            m_FwtCheckForStreamingTimer.Enabled = false;
            m_FwtCheckForStreamingTimer.AutoReset = false;

            m_bStreamingDetected = false;

            m_BlockersToCheckFor = new List<BlockerInfo>();
            m_BlockersFound = new List<BlockerInfo>();
        }

        /// <summary>
        /// Finalizer: clears the main form's active-test flag and detaches both timer handlers, so
        /// a collected test object does not leave the form marked as testing.
        /// </summary>
        ~CFirewallTest()
        {
            G.MainForm.bNonWindowsFirewallTestActive = false;
            m_FwtCheckForStreamingTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtCheckForStreamingTimer_Elapsed);
            m_FwtTimeoutTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtTimeoutTimer_Elapsed);
        }


        /// <summary>
        /// Returns the live shared TestResults, not a snapshot; its fields keep changing while
        /// probe threads run.
        /// </summary>
        public TestResults FwTestResults
        {
            get { return m_Results; }
        }

        public enum BlockerTypes
        {
            Firewall,
            LayeredServiceProvider
        }

        /// <summary>
        /// Carries the pass or fail outcome of a probe run together with the shared TestResults
        /// object.
        /// </summary>
        public class NonWindowsFirewallTestEventArgs : EventArgs
        {
            public enum EventTypes
            {
                Success,
                Failed
            }

            private EventTypes m_EventType;
            private TestResults m_TestResults;
            public EventTypes EventType { get { return m_EventType; } }
            public TestResults TestResult { get { return m_TestResults; } }

            public NonWindowsFirewallTestEventArgs(EventTypes type, TestResults result)
            {
                m_EventType = type;
                m_TestResults = result;
            }
        }
        // Delegate declaration.
        public delegate void NonWindowsFirewallTestEventHandler(object sender, NonWindowsFirewallTestEventArgs e);

        // Event declaration.
        public event NonWindowsFirewallTestEventHandler OnNonWindowsFirewallTestEvent;


        /// <summary>
        /// Carries the single state that RunWindowsFirewallTest found for the Windows firewall.
        /// </summary>
        public class WindowsFirewallTestEventArgs : EventArgs
        {
            public enum EventTypes
            {
                NotPresent,
                ServiceNotRunning,
                FirewallNotEnabled,
                ExceptionsNotAllowed,
                ExceptionsAllowed_EvrotecNotAuthorized,
                ExceptionsAllowed_EvrotecAuthorized,
                ExceptionOccurred
            }

            private EventTypes m_EventType;
            public EventTypes EventType { get { return m_EventType; } }

            public WindowsFirewallTestEventArgs(EventTypes type)
            {
                m_EventType = type;
            }
        }
        // Delegate declaration.
        public delegate void WindowsFirewallTestEventHandler(object sender, WindowsFirewallTestEventArgs e);

        // Event declaration.
        public event WindowsFirewallTestEventHandler OnWindowsFirewallTestEvent;

        /// <summary>
        /// Outcome of one run, held in public fields: one flag per probe, the
        /// Windows-firewall-detected flag and the list of blockers found. The probe threads, the
        /// process scan and the LSP thread write it; the completion check and the results dialog
        /// read it.
        /// </summary>
        public class TestResults
        {
            public bool m_bFirewallBlockingXmpp;
            public bool m_bFirewallBlockingTcp;
            public bool m_bFirewellBlockingUPnP;
            public bool m_bFirewallBlockingUdpBroadcast;
            public bool m_bFirewallBlockingUdpPointToPoint;
            public bool m_bFirewallBlockingDhcpPort67;
            public bool m_bFirewallBlockingDhcpPort68;
            public bool m_bFilterDetectedBadLayeredServiceProviders;
            public bool m_bFirewallDetected_Windows;
            
            public List<BlockerInfo> m_BlockerInfo;
            
            public TestResults()
            {
                m_bFirewallBlockingXmpp = false;
                m_bFirewallBlockingTcp = false;
                m_bFirewellBlockingUPnP = false;
                m_bFirewallBlockingUdpBroadcast = false;
                m_bFirewallBlockingUdpPointToPoint = false;
                m_bFilterDetectedBadLayeredServiceProviders = false;

                //
                // important to instantiate an object here, since when constructing,
                // the calling code always creates an instance prior to the
                // add from the firewall test, which means we couldn't
                // construct the test 'info' object within the constructor
                // of the test.
                //
                m_BlockerInfo = new List<BlockerInfo>();
            }

            /// <summary>
            /// Counts the set flags among the Windows-firewall flag and the seven probe flags. The
            /// LSP flag is not counted here; LSP findings are counted per entry by
            /// FilterFailureTestCount. Example: Windows firewall detected and XMPP blocked, with
            /// everything else clear, gives 2.
            /// </summary>
            public int FirewallTestFailureCount
            {
                get
                {
                    int cnt = 0;
                    if (m_bFirewallDetected_Windows) cnt++;
                    if (m_bFirewallBlockingXmpp) cnt++;
                    if (m_bFirewallBlockingTcp) cnt++;
                    if (m_bFirewellBlockingUPnP) cnt++;
                    if (m_bFirewallBlockingUdpBroadcast) cnt++;
                    if (m_bFirewallBlockingUdpPointToPoint) cnt++;
                    if (m_bFirewallBlockingDhcpPort67) cnt++;
                    if (m_bFirewallBlockingDhcpPort68) cnt++;
                    return cnt;
                }
            }

            /// <summary>
            /// Counts the LayeredServiceProvider entries in m_BlockerInfo, duplicates included;
            /// Firewall entries, including the Windows one, are not counted. Example: one Windows
            /// entry, one process-matched firewall and two LSP entries give 2.
            /// </summary>
            public int FilterFailureTestCount
            {
                get
                {
                    int cnt = 0;
                    foreach (BlockerInfo bi in m_BlockerInfo)
                    {
                        if (BlockerTypes.LayeredServiceProvider == bi.BlockerType)
                        {
                            cnt++;
                        }
                    }
                    return cnt;
                }
            }
        }

        /// <summary>
        /// Compares the revision attribute of the local data file with that of the web copy and
        /// downloads the web copy when its revision is higher. A missing or unreadable local file
        /// leaves the local revision at 0, so any positive web revision is downloaded, and an
        /// unreachable URL ends the method after logging. Example: local 12 and web 14 back up the
        /// local file, delete it and download over it; web 12, or a web value that cannot be parsed
        /// (left at 0), only logs. The method is static and touches no test state.
        /// </summary>
        public static void CheckWebForRevisedFirewallData()
        {
            SyriRenCultureManager.SetThreadCulture();

            String strLocalRevision = null;
            String strWebRevision = null;

            int intLocalRevision = 0;
            int intWebRevision = 0;

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;

            NameTable nt = new NameTable();

            // One settings object serves both readers. CloseInput makes Close on the local reader
            // also close the file stream it was created over.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.NameTable = nt;
            settings.ConformanceLevel = ConformanceLevel.Auto;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            settings.CloseInput = true;

            XmlReader localReader;

            string strSettingsPerApplicationFolder = G.GetSettingsPerApplicationFolder();
            string strEvrotecBootstrapFilePathName = Path.Combine(
                strSettingsPerApplicationFolder,
                s_strFirewallDataFileName);
            Stream localStream;

            if (File.Exists(strEvrotecBootstrapFilePathName))
            {
                try
                {
                    localStream = File.OpenRead(strEvrotecBootstrapFilePathName);
                    localReader = XmlReader.Create(localStream, settings);
                    if (localReader != null)
                    {
                        // returns NULL if error occurred
                        strLocalRevision = GetFirewallFileRevision(localReader);
                        // GetFirewallFileRevision returns null when the root has no revision
                        // attribute and string.Empty after an error. Only null is skipped here; an
                        // empty string makes Convert.ToInt32 throw, which the catch logs while the
                        // revision stays 0.
                        if (null != strLocalRevision)
                        {
                            try
                            {
                                intLocalRevision = Convert.ToInt32(strLocalRevision,
                                    CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                    "Error getting revision level of local firewall file"), true);
                            }
                        }
                        localReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Exception in {0}, {1}", MethodInfo.GetCurrentMethod().Name, ex.Message), true);
                }
            }

            try
            {
                // XmlReader.Create with a URL string fetches the document itself. Any failure here
                // is logged and ends the method with no file changed.
                localReader = XmlReader.Create(s_strFirewallDataUrl, settings);
            }
            catch (Exception)
            {
                 G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "No firewall data update check performed, file {0} not found on SyriRen web site.",
                        s_strFirewallDataUrl),
                        true);
                 return;
            }

            if (localReader != null)
            {
                // returns NULL if error occurs
                strWebRevision = GetFirewallFileRevision(localReader);
                if (null != strWebRevision)
                {
                    try
                    {
                        intWebRevision = Convert.ToInt32(strWebRevision,
                            CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Error getting revision level of web firewall file"), true);
                    }
                }
            }

            // Strictly greater: an equal revision, or a web value that could not be read (left at
            // 0), never triggers a download.
            if (intWebRevision > intLocalRevision)
            {
                WebClient localClient = new WebClient();
                if (localClient != null)
                {
                    try
                    {
                        if (File.Exists(strEvrotecBootstrapFilePathName))
                        {
                            // The current file is copied to the same name with "_old" appended,
                            // overwriting any earlier backup, and then deleted before DownloadFile
                            // writes the new copy under the original name.
                            File.Copy(strEvrotecBootstrapFilePathName,
                                strEvrotecBootstrapFilePathName +
                                    string.Format(CultureInfo.InvariantCulture, "_old"), true);
                            File.Delete(strEvrotecBootstrapFilePathName);
                        }

                        localClient.DownloadFile(s_strFirewallDataUrl, strEvrotecBootstrapFilePathName);
                        // Both revisions are logged, for example "ver 14 replacing ver 12".
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Downloaded new firewall data file ver {0} replacing ver {1}",
                            intWebRevision, intLocalRevision), false);

                    }
                    catch (Exception ex)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Error in {0}, {1}", MethodInfo.GetCurrentMethod().Name, ex.Message), true);
                    }
                }
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Local firewall data revision {0} same as SyriRen web revision, not updated.",
                    intLocalRevision), false);
            }
        }

        /// <summary>
        /// Builds m_BlockersToCheckFor from the data file and then calls ScanForDetectedBlockers,
        /// so the process scan always uses the freshly loaded list. The file in the settings folder
        /// is preferred; the embedded resource is used when that file is absent or cannot be
        /// opened. The section is picked by the current UI culture with fallbacks, and each child
        /// element of it is parsed into a BlockerInfo. A load failure or missing section leaves the
        /// list unchanged and skips the scan, but the summary log line is always written. The
        /// method only appends, so the caller clears the lists beforehand.
        /// </summary>
        public void LoadFirewallData()
        {
            Stream localStream = null;
            String strFileType = string.Empty;
            // "?" stays in the summary log line when the file could not be loaded or had no usable
            // section, marking the revision or language as unknown.
            String strXmlDataRevisionLevel = "?";
            String strLanguageSection = "?";

            string strSettingsPerApplicationFolder = G.GetSettingsPerApplicationFolder();
            string strEvrotecBootstrapFilePathName = Path.Combine(
                strSettingsPerApplicationFolder,
                s_strFirewallDataFileName);
            bool bLocalFileFound = false;

            //
            // first, check for file in settings folder - was there as a result of
            // download of file from the web site, so is (hopefully) newer than
            // the one embedded in the evrotec distribution
            //
            if (File.Exists(strEvrotecBootstrapFilePathName))
            {
                try
                {
                    localStream = File.OpenRead(strEvrotecBootstrapFilePathName);
                    strFileType = "local " + s_strFirewallDataFileName +
                         " file (in application settings folder)";
                    // bLocalFileFound becomes true only after OpenRead succeeds, so an exception
                    // there falls through to the embedded resource below.
                    bLocalFileFound = true;
                }
                catch (System.Exception ex)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Exception in {0}, {1}",
                        MethodInfo.GetCurrentMethod().Name, ex.Message), true);
                }
            }

            //
            // if not found in settings folder, try the embedded resource
            //
            if (false == bLocalFileFound)
            {
                string strResourceName =
                    string.Format(CultureInfo.InvariantCulture,
                    "SyriRen.Evrotec.Configuration." +
                    s_strFirewallDataFileName);
                // The resource name is the fixed namespace prefix plus the shared file name;
                // whatever stream this returns goes straight to doc.Load below.
                localStream = ResourceLoader.Current.TryLoadLocalizedStreamResource(
                    strResourceName, false);
                strFileType = "embedded " + s_strFirewallDataFileName + " file";
            }

            XmlDocument doc = new XmlDocument();
            // With XmlResolver null, Load does not fetch any external DTD or entity the file
            // refers to.
            doc.XmlResolver = null;
            try
            {
                doc.Load(localStream);
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Exception attempting to load Firewall doc, {0}", ex.Message), true);
                // Setting doc to null skips all parsing below; the blocker list stays as the
                // caller left it, and the log line still reports the file type.
                doc = null;
            }

            if (doc != null)
            {
                // The root is taken to be the second top-level node, the one after the first child
                // (such as the XML declaration). It must carry a revision attribute and hold the
                // Culture elements.
                XmlNode node = doc.FirstChild;
                if (node != null)
                {
                    node = node.NextSibling;

                    if (node != null)
                    {
                        strXmlDataRevisionLevel = node.Attributes.GetNamedItem("revision").Value;

                        //
                        // node points to list of 'Culture' tags
                        // find the one that has the right language
                        //
                        XmlNodeList headChildList = node.SelectNodes("child::*");
                        XmlElement culture = null;
                        // The section is chosen in this order: an exact match on the UI culture
                        // name, an exact match on its parent's name, the first section whose
                        // xml:lang starts with the two-letter language code, and finally an exact
                        // "en-US". Example: UI culture "de-AT" with sections "en-US" and "de-DE"
                        // finds no "de-AT" and no "de", and then the prefix "de" matches "de-DE".
                        CultureInfo languageByOSUI = CultureInfo.CurrentUICulture;

                        culture = GetLanguageSection(headChildList, languageByOSUI.Name, true);
                        // For a neutral culture such as "de", the parent is the invariant culture,
                        // whose name is empty; the IsNullOrEmpty test skips the second lookup in
                        // that case.
                        if ((null == culture) && (null != languageByOSUI.Parent) &&
                            (!string.IsNullOrEmpty(languageByOSUI.Parent.Name)))
                        {
                            culture = GetLanguageSection(headChildList, languageByOSUI.Parent.Name, true);
                        }

                        if (null == culture)
                        {
                            culture = GetLanguageSection(headChildList, languageByOSUI.TwoLetterISOLanguageName, false);
                        }

                        if (null == culture)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Firewall data xml file doesn't support language '{0}' - using US English instead",
                                languageByOSUI.Name), true);
                            culture = GetLanguageSection(headChildList, "en-US", true);
                        }

                        if (culture != null)
                        {
                            XmlNodeList cultureChildList = culture.SelectNodes("child::*");
                            // SelectNodes("child::*") yields only elements. Each becomes at most
                            // one entry, because ParseBlockerData ignores element names other than
                            // Firewall and LSP.
                            foreach (XmlNode cultureChild in cultureChildList)
                            {
                                ParseBlockerData(cultureChild);
                            }
                            // This is the xml:lang of the section actually used, which after
                            // fallback may differ from the UI culture; it goes only into the log
                            // line.
                            strLanguageSection = culture.GetAttribute("xml:lang");

                            // The process scan runs only after a section was parsed, because it
                            // matches running processes against m_BlockersToCheckFor.
                            ScanForDetectedBlockers();
                        }
                        else
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Unable to find firewall xml data section for either {0} or US English",
                                languageByOSUI.Name), true);
                        }
                    }
                }
            }

            //
            // write out file type, revision, etc, to event log
            //
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                "Using {0}, revision {1}, language {2}, items in list {3}",
                    strFileType, strXmlDataRevisionLevel,
                strLanguageSection,
                m_BlockersToCheckFor.Count), false);
        }

        /// <summary>
        /// Returns the first element in list whose xml:lang equals languageString, or, when
        /// bNeedExactMatch is false, starts with it; returns null when none matches. Document order
        /// decides between several matches: with "en-GB" listed before "en-US", a prefix search for
        /// "en" returns "en-GB".
        /// </summary>
        private XmlElement GetLanguageSection(XmlNodeList list, string languageString,
            bool bNeedExactMatch)
        {
            foreach (XmlElement culture in list)
            {
                if (bNeedExactMatch)
                {
                    if (culture.GetAttribute("xml:lang") ==
                        languageString)
                    {
                        return culture;
                    }
                }
                else
                {
                    if (culture.GetAttribute("xml:lang").StartsWith(languageString))
                    {
                        return culture;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts one run of the connectivity probes; the result arrives later through
        /// OnNonWindowsFirewallTestEvent on the main form's thread. Without a subscriber it only
        /// detaches the timeout handler. Before any thread starts, it clears the found lists,
        /// reloads the data and the process scan, resets the issued and passed flags, and marks the
        /// form as testing. The LSP and XMPP probes always run, the DHCP probes run only for one
        /// connection type, and the TCP, UDP and UPnP probes run only when G.CameraMgr reports no
        /// active streaming.
        /// </summary>
        public void RunNonWindowsFirewallTests()
        {
            if (null == OnNonWindowsFirewallTestEvent)
            {
                m_FwtTimeoutTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtTimeoutTimer_Elapsed);
                return;
            }

            // The found lists must be emptied before LoadFirewallData, because its
            // ScanForDetectedBlockers appends to m_Results.m_BlockerInfo; entries left over would
            // show blockers from an earlier run a second time.
            m_BlockersFound.Clear();
            m_Results.m_BlockerInfo.Clear();
            m_BlockersToCheckFor.Clear();
            LoadFirewallData();

            m_bNonWindowsTestResultIssued = false;

            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                "Starting PC firewall tests..."), false);

            G.MainForm.bNonWindowsFirewallTestActive = true;
            m_bNonWindowsTestsPassed = false;

            m_bStreamingDetected = false;

            CCamMaint.GetFwTestLocalIP();

            m_bTestComplete_BadLayeredServiceProviders = false;
            Thread FwtThread4 = new Thread(FwTest_BadLayeredServiceProviders_NewThread);
            FwtThread4.Name = string.Format(CultureInfo.InvariantCulture, "FwTest_BadLayeredServiceProviders_NewThread");
            FwtThread4.IsBackground = true;

            m_bTestComplete_Xmpp = false;
            Thread FwtThread = new Thread(FwTest_Xmpp_NewThread);
            FwtThread.Name = string.Format(CultureInfo.InvariantCulture, "FwTest_Xmpp_NewThread");
            FwtThread.IsBackground = true;

            Thread FwtThread2 = null;
            Thread FwtThread3 = null;

            // The DHCP probes run only when NetworkConnectionType equals
            // CMainForm.NetworkConnectionTypes.SyriRenUSB. Otherwise their flags are preset to
            // complete and not blocking, so bMandatoryTestsDone and the full completion check can
            // still become true.
            if (CMainForm.NetworkConnectionTypes.SyriRenUSB == G.MainForm.NetworkConnectionType)
            {
                m_bTestComplete_DhcpPort67 = false;
                FwtThread2 = new Thread(FwTest_DhcpPort67_NewThread);
                FwtThread2.Name = "FwTest_DhcpPort67_NewThread";
                FwtThread2.IsBackground = true;

                m_bTestComplete_DhcpPort68 = false;
                FwtThread3 = new Thread(FwTest_DhcpPort68_NewThread);
                FwtThread3.Name = "FwTest_DhcpPort68_NewThread";
                FwtThread3.IsBackground = true;
            }
            else
            {
                //
                // if the network connection is not ethernet, then skip the DHCP
                // tests and claim they pass
                //
                m_bTestComplete_DhcpPort67 = true;
                m_bTestComplete_DhcpPort68 = true;
                m_Results.m_bFirewallBlockingDhcpPort67 = false;
                m_Results.m_bFirewallBlockingDhcpPort68 = false;
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall tests, skipping DHCP tests (ports 67, 68) because network connection method is {0}.",
                    G.MainForm.NetworkConnectionType), false);

            }

            // Every thread is started only after its complete flag was reset above, so a fast
            // thread's true flag is never overwritten by a later reset.
            lock (G.Lock_ThreadCreation)
            {
                FwtThread4.Start();
                FwtThread.Start();
                if (FwtThread2 != null) FwtThread2.Start();
                if (FwtThread3 != null) FwtThread3.Start();
            }

            // When streaming is active, the four remaining probes are not started, and their
            // complete flags and results are left as they were. NonWindowsFwTests_CheckForComplete
            // handles this case through its streaming branch once the mandatory probes are done.
            if (G.CameraMgr.GetAnyStreamingActive())
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall tests, some tests skipped due to active streaming (still checking for content filters & DHCP ports)."), false);
            }
            else
            {
                m_bTestComplete_Tcp = false;
                Thread FwtThread5 = new Thread(FwTest_Tcp_NewThread);
                FwtThread5.Name = string.Format(CultureInfo.InvariantCulture, "FwTest_Tcp_NewThread");
                FwtThread5.IsBackground = true;

                m_bTestComplete_UdpBroadcast = false;
                Thread FwtThread4b = new Thread(FwTest_UdpBroadcast_NewThread);
                FwtThread4b.Name = string.Format(CultureInfo.InvariantCulture, "FwTest_UdpBroadcast_NewThread");
                FwtThread4b.IsBackground = true;

                m_bTestComplete_UdpPointToPoint = false;
                Thread FwtThread5b = new Thread(FwTest_UdpPointToPoint_NewThread);
                FwtThread5b.Name = string.Format(CultureInfo.InvariantCulture, "FwTest_UdpPointToPoint_NewThread");
                FwtThread5b.IsBackground = true;

                m_bTestComplete_UPnP = false;
                Thread FwtThread6 = new Thread(FwTest_UPnP_NewThread);
                FwtThread6.Name = string.Format(CultureInfo.InvariantCulture, "FwTest_UPnP_NewThread");
                FwtThread6.IsBackground = true;

                lock (G.Lock_ThreadCreation)
                {
                    FwtThread5.Start();
                    FwtThread4b.Start();
                    FwtThread5b.Start();
                    FwtThread6.Start();
                }
            }

            // The handlers are attached once per run and detached by whichever of the completion
            // check and the timeout issues the result, keeping one subscription per run. The 10 s
            // timeout starts counting only here, after all probe threads have started.
            m_FwtTimeoutTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_FwtTimeoutTimer_Elapsed);
            m_FwtTimeoutTimer.Start();
            m_FwtCheckForStreamingTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_FwtCheckForStreamingTimer_Elapsed);
            m_FwtCheckForStreamingTimer.Start();
        }


        /// <summary>
        /// Decides whether the run is over and, if so, raises the result event at most once. It is
        /// called from each probe thread and from the 200 ms timer. A call made off the main form's
        /// thread is re-posted with BeginInvoke and returns at once, so the body below runs only on
        /// that thread and no probe thread waits for it. The streaming timer is disabled on entry
        /// and re-enabled at the end only while the run is still open.
        /// </summary>
        void NonWindowsFwTests_CheckForComplete()
        {
            // each test thread checks at its end: the check runs on the main form's thread, as the timers' checks do
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new MethodInvoker(NonWindowsFwTests_CheckForComplete));
                return;
            }

            m_FwtCheckForStreamingTimer.Enabled = false;

            // Once a result was issued, by this method or by the timeout, late calls from slower
            // threads or queued invocations return here with the streaming timer left disabled.
            if (m_bNonWindowsTestResultIssued) return;

            //
            // to reduce delay on finally detecting that camera was streaming,
            // check for that situation as soon as possible & return a failure,
            // skipping other tests we'd otherwise have to wait for, provided
            // the DHCP, XMPP & BLC tests have already finished
            //

            if (G.CameraMgr.GetAnyStreamingActive() && bMandatoryTestsDone
                && (false == m_bStreamingDetected))
            {
                // Streaming shortcut: passing is judged only on the XMPP flag, both DHCP flags and
                // the LSP flag, and the TCP, UDP and UPnP results are not consulted. Example: XMPP
                // clear, both DHCP probes skipped and no LSP found gives Success, logged together
                // with the note that the other tests were skipped.
                m_FwtCheckForStreamingTimer.Elapsed -=
                    new System.Timers.ElapsedEventHandler(m_FwtCheckForStreamingTimer_Elapsed);
                m_FwtTimeoutTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtTimeoutTimer_Elapsed);

                m_bStreamingDetected = true;
                m_FwtTimeoutTimer.Enabled = false;

                m_bNonWindowsTestsPassed = true;
                if (m_Results.m_bFirewallBlockingXmpp) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewallBlockingDhcpPort67) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewallBlockingDhcpPort68) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFilterDetectedBadLayeredServiceProviders) m_bNonWindowsTestsPassed = false;

                if (!m_bNonWindowsTestResultIssued)
                {
                    m_bNonWindowsTestResultIssued = true;
                    if (!m_bNonWindowsTestsPassed)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Firewall tests complete, camera streaming, but either a DHCP blocker or a XMPP blocker or a known-bad layered service provider was found."), true);
                        if (OnNonWindowsFirewallTestEvent != null)
                        {
                            OnNonWindowsFirewallTestEvent(this,
                                new NonWindowsFirewallTestEventArgs(
                                    NonWindowsFirewallTestEventArgs.EventTypes.Failed, m_Results));
                        }
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Firewall tests complete, no DHCP blockers or a XMPP blocker or known-bad layered service providers found."), false);
                         G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Other PC Firewall tests skipped due to active streaming."), false);
                        if (OnNonWindowsFirewallTestEvent != null)
                        {
                            OnNonWindowsFirewallTestEvent(this,
                                new NonWindowsFirewallTestEventArgs(
                                    NonWindowsFirewallTestEventArgs.EventTypes.Success, m_Results));
                        }
                    }
                }

                // set to false ASAP, since if user continues to stream, this firewall test shoudn't stay active manay
                G.MainForm.bNonWindowsFirewallTestActive = false;


                return;
            }

            //
            // normal check - have all the tests been completed?
            //
            if (m_bTestComplete_UdpBroadcast && m_bTestComplete_UdpPointToPoint && m_bTestComplete_UPnP &&
                m_bTestComplete_Xmpp && m_bTestComplete_Tcp && m_bTestComplete_DhcpPort67 &&
                m_bTestComplete_DhcpPort68 && m_bTestComplete_BadLayeredServiceProviders)
            {
                // All eight complete flags are set, either by a finished probe or by a DHCP skip.
                // Success needs every blocking flag to be clear, including TCP, both UDP flags and
                // UPnP; for example, m_bFirewallBlockingDhcpPort68 alone being set gives Failed.
                m_FwtCheckForStreamingTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtCheckForStreamingTimer_Elapsed);
                m_FwtTimeoutTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtTimeoutTimer_Elapsed);

                m_bNonWindowsTestsPassed = true;
                if (m_Results.m_bFirewallBlockingXmpp) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewallBlockingTcp) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewallBlockingUdpBroadcast) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewallBlockingUdpPointToPoint) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewellBlockingUPnP) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewallBlockingDhcpPort67) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFirewallBlockingDhcpPort68) m_bNonWindowsTestsPassed = false;
                if (m_Results.m_bFilterDetectedBadLayeredServiceProviders) m_bNonWindowsTestsPassed = false;

                m_FwtTimeoutTimer.Enabled = false;

                if (!m_bNonWindowsTestResultIssued)
                {
                    m_bNonWindowsTestResultIssued = true;
                    if (m_bNonWindowsTestsPassed)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Firewall tests complete, all tests passed"), false);
                        if (OnNonWindowsFirewallTestEvent != null)
                        {
                            OnNonWindowsFirewallTestEvent(this,
                                new NonWindowsFirewallTestEventArgs(
                                    NonWindowsFirewallTestEventArgs.EventTypes.Success, m_Results));
                        }
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Firewall tests complete, one or more tests failed"), true);
                        if (OnNonWindowsFirewallTestEvent != null)
                        {
                            OnNonWindowsFirewallTestEvent(this,
                                new NonWindowsFirewallTestEventArgs(
                                    NonWindowsFirewallTestEventArgs.EventTypes.Failed, m_Results));
                        }
                    }
                }
                // Clearing the form's active flag also stops m_FwtCheckForStreamingTimer_Elapsed
                // from re-arming its timer.
                G.MainForm.bNonWindowsFirewallTestActive = false;
                return;
            }

            // The run is still open, so the 200 ms check is re-armed; completion is then noticed
            // even if no further probe thread calls in, for example when streaming begins after
            // the mandatory probes have finished.
            m_FwtCheckForStreamingTimer.Enabled = true;
        }

        /// <summary>
        /// True once the four probes that always decide the result have finished: the LSP probe,
        /// the XMPP probe and both DHCP probes, whose flags are preset true when they are skipped.
        /// The streaming shortcut waits for these.
        /// </summary>
        bool bMandatoryTestsDone
        {
            get
            {
                return
                    m_bTestComplete_BadLayeredServiceProviders &&
                    m_bTestComplete_Xmpp &&
                    m_bTestComplete_DhcpPort67 &&
                    m_bTestComplete_DhcpPort68;
            }
        }

        /// <summary>
        /// The mandatory set plus TCP, both UDP probes and UPnP; these are the same eight flags
        /// that the full completion test in NonWindowsFwTests_CheckForComplete checks one by one.
        /// </summary>
        bool bAllTestsDone
        {
            get
            {
                return
                    bMandatoryTestsDone &&
                    m_bTestComplete_Tcp &&
                    m_bTestComplete_UdpBroadcast &&
                    m_bTestComplete_UdpPointToPoint &&
                    m_bTestComplete_UPnP;
            }
        }

        /// <summary>
        /// Runs once, 10 s after the run started, unless a result detached it first. It logs each
        /// probe still unfinished and then raises Failed unless m_bNonWindowsTestsPassed is true.
        /// That flag is set only by completion branches that also issue the result, so a timeout
        /// that arrives first reports Failed with whatever partial results m_Results holds. It also
        /// clears the form's active flag, which stops the streaming timer from re-arming.
        /// </summary>
        void m_FwtTimeoutTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_FwtCheckForStreamingTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtCheckForStreamingTimer_Elapsed);
            m_FwtTimeoutTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_FwtTimeoutTimer_Elapsed);

            if (false == m_bTestComplete_UdpBroadcast)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (UDP broadcast)"), true);
            }
            if (false == m_bTestComplete_UdpPointToPoint)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (UDP P2P)"), true);
            }
            if (false == m_bTestComplete_UPnP)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (UPnP)"), true);
            }
            if (false == m_bTestComplete_Xmpp)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (TCP)"), true);
            }
            if (false == m_bTestComplete_Tcp)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (TCP)"), true);
            }
            if (false == m_bTestComplete_DhcpPort67)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (DHCP 67)"), true);
            }
            if (false == m_bTestComplete_DhcpPort68)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (DHCP 68)"), true);
            }
            if (false == m_bTestComplete_BadLayeredServiceProviders)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall test timed out (Bad LSP)"), true);
            }

            if (false == m_bNonWindowsTestsPassed)
            {
                if (!m_bNonWindowsTestResultIssued)
                {
                    m_bNonWindowsTestResultIssued = true;
                    if (OnNonWindowsFirewallTestEvent != null)
                    {
                        OnNonWindowsFirewallTestEvent(this,
                            new NonWindowsFirewallTestEventArgs(
                                NonWindowsFirewallTestEventArgs.EventTypes.Failed, m_Results));
                    }
                }
            }
            else
            {
                if (!m_bNonWindowsTestResultIssued)
                {
                    m_bNonWindowsTestResultIssued = true;
                    if (OnNonWindowsFirewallTestEvent != null)
                    {
                        OnNonWindowsFirewallTestEvent(this,
                            new NonWindowsFirewallTestEventArgs(
                                NonWindowsFirewallTestEventArgs.EventTypes.Success, m_Results));
                    }
                }
            }
            G.MainForm.bNonWindowsFirewallTestActive = false;
        }

        /// <summary>
        /// Each tick runs the completion check directly, since SynchronizingObject already placed
        /// this handler on the main form's thread. The timer is re-armed here for as long as the
        /// form still marks the test as active.
        /// </summary>
        void m_FwtCheckForStreamingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            NonWindowsFwTests_CheckForComplete();
            if (G.MainForm.bNonWindowsFirewallTestActive)
            {
                m_FwtCheckForStreamingTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the modal results dialog when there is at least one firewall failure or one LSP
        /// entry, and otherwise returns. It does nothing while the first-run wizard is active;
        /// called from another thread, it re-invokes itself synchronously on the main form's
        /// thread. It logs a one-line list of all blockers, builds the dialog text with up to
        /// m_s32MaxFirewalls distinct blocker names as links, lists the blocked traffic types, and
        /// links the more-info phrase when the text contains it.
        /// </summary>
        public void DisplayFirewallTestResultsForm()
        {
            if (G.MainForm.bFirstRunWizardActive) return;

            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.Invoke(new MethodInvoker(DisplayFirewallTestResultsForm));
                return;
            }

            if (m_Results.FirewallTestFailureCount >= 1 || m_Results.FilterFailureTestCount >= 1)
            {
                String strListHeading;
                // Heading choice: firewall failures and LSP entries both present give heading 1,
                // only firewall failures give heading 2, and only LSP entries give heading 3.
                if (m_Results.FirewallTestFailureCount > 0 &&
                    m_Results.FilterFailureTestCount > 0)
                {
                    strListHeading = Properties.Resources.FirewallTest_DisplayResult_ListHeading1;
                }
                else if (m_Results.FirewallTestFailureCount > 0)
                {
                    strListHeading = Properties.Resources.FirewallTest_DisplayResult_ListHeading2;
                }
                else
                {
                    strListHeading = Properties.Resources.FirewallTest_DisplayResult_ListHeading3;
                }

                String strMessage =
                    strListHeading;

                // The log text lists every entry, duplicates included, as "Name (reference),", and
                // TrimEnd then strips the trailing comma. Example: entries A with reference a.exe
                // and B with an empty reference give the heading followed by "A (a.exe),B ()".
                foreach (BlockerInfo blocker in m_Results.m_BlockerInfo)
                {
                    if (blocker != null)
                    {
                        strMessage += string.Format(CultureInfo.InvariantCulture,
                            "{0} ({1}),", blocker.BlockerProgramName, blocker.BlockerReference);
                    }
                }

                strMessage = strMessage.TrimEnd(new char[2] { ',', ' ' });
                G.MsgToEventLog(strMessage, true);

                strMessage =
                    Properties.Resources.FirewallTest_DisplayResult_Msg
                    + Environment.NewLine + Environment.NewLine;
                strMessage += strListHeading + Environment.NewLine;

                List<String> AlreadyUsedList = new List<String>();

                // LinkArray and infoArray are filled at the same index, so link i always belongs
                // to blocker i.
                LinkArea[] LinkArray = new LinkArea[m_s32MaxFirewalls];
                BlockerInfo[] infoArray = new BlockerInfo[m_s32MaxFirewalls];
                int cntLinks = 0;

                //
                // loop thru the list of blockers found, and make link area
                // objects to allow clicking on these entries
                //
                foreach (BlockerInfo blocker in m_Results.m_BlockerInfo)
                {
                    // Names are deduplicated, so a program matched by several processes or entries
                    // appears once; names beyond the first m_s32MaxFirewalls distinct ones are
                    // left out of the dialog text entirely.
                    if (false == AlreadyUsedList.Contains(blocker.BlockerProgramName))
                    {
                        if (cntLinks < m_s32MaxFirewalls)
                        {
                            AlreadyUsedList.Add(blocker.BlockerProgramName);

                            // The link starts at the current text length, which is exactly where
                            // the name is appended next. Example: with 40 characters so far and
                            // the name "Alpha", the link is (40, 5), and the text grows by "Alpha,
                            // " to 47 characters, where the next link starts. The later TrimEnd
                            // removes only characters after the last name, so earlier offsets stay
                            // valid.
                            LinkArray[cntLinks] = new LinkArea(strMessage.Length,
                                blocker.BlockerProgramName.Length);
                            infoArray[cntLinks] = blocker;
                            cntLinks++;

                            strMessage += blocker.BlockerProgramName +
                                string.Format(CultureInfo.CurrentCulture, ", ");
                        }
                    }
                }

                // Strips the ", " after the last name; the newline characters are not in the trim
                // set, so nothing before the list is touched.
                strMessage = strMessage.TrimEnd(new char[2] { ',', ' ' });
                strMessage += Environment.NewLine + Environment.NewLine;

                if (m_Results.FirewallTestFailureCount > 0)
                {
                    strMessage += Properties.Resources.FirewallTest_DisplayResult_TypesBlocked + Environment.NewLine;
                    if (m_Results.m_bFirewallBlockingXmpp)
                    {
                        strMessage += Properties.Resources.FirewallTest_DisplayResult_XMPPBlocked;
                    }
                    if (m_Results.m_bFirewallBlockingTcp)
                    {
                        strMessage += Properties.Resources.FirewallTest_DisplayResult_TcpBlocked;
                    }
                    if (m_Results.m_bFirewallBlockingUdpBroadcast)
                    {
                        strMessage += Properties.Resources.FirewallTest_DisplayResult_UdpbBlocked;
                    }
                    if (m_Results.m_bFirewallBlockingUdpPointToPoint)
                    {
                        strMessage += Properties.Resources.FirewallTest_DisplayResult_UdppBlocked;
                    }
                    if (m_Results.m_bFirewellBlockingUPnP)
                    {
                        strMessage += Properties.Resources.FirewallTest_DisplayResult_UPnPBlocked;
                    }
                    // When both DHCP ports are blocked, one combined line is added; otherwise each
                    // blocked port gets its own line.
                    if (m_Results.m_bFirewallBlockingDhcpPort67 &&
                        m_Results.m_bFirewallBlockingDhcpPort68)
                    {
                        strMessage += Properties.Resources.FirewallTest_DisplayResult_DhcpBlocked;
                    }
                    else
                    {
                        if (m_Results.m_bFirewallBlockingDhcpPort67)
                        {
                            strMessage += Properties.Resources.FirewallTest_DisplayResult_Dhcp67Blocked;
                        }

                        if (m_Results.m_bFirewallBlockingDhcpPort68)
                        {
                            strMessage += Properties.Resources.FirewallTest_DisplayResult_Dhcp68Blocked;
                        }
                    }

                    // Removes any trailing commas and spaces that the last appended resource
                    // string ends with.
                    strMessage = strMessage.TrimEnd(new char[2] { ',', ' ' });
                }

                CFirewallErrorForm FwtErrForm = new CFirewallErrorForm();

                FwtErrForm.SetMessage(strMessage);

                //
                // at this point, the links in strMessage are:
                //  - the detected blockers (firewalls and bad layered
                //    service providers), each tied to its blocker info item
                //
                //  - the 'more info' link phrase
                //
                for (int ndx = 0; ndx < cntLinks; ndx++)
                {
                    FwtErrForm.SetLink(LinkArray[ndx], infoArray[ndx]);
                }

                String phraseForLink = Properties.Resources.FirewallTest_DisplayResult_Msg_PhraseForLink;
                // The phrase is searched for in the final text, so its link lands wherever the
                // resource text placed it; when the phrase is not found, no link is added.
                int s32Index = strMessage.IndexOf(phraseForLink, 0);

                if (s32Index >= 0)
                {
                    FwtErrForm.SetLink(s32Index,
                        phraseForLink.Length,
                        phraseForLink);
                }

                // ShowDialog blocks until the user closes the dialog; the main form's watchdog is
                // disabled for that time and re-enabled afterwards.
                G.MainForm.Enable_Timer_Watchdog(false);

                // When the video window area is not visible, the main form is shown before the
                // dialog opens with that form as its owner.
                if (!G.WindowMgr.IsVideoWindowAreaVisible)
                {
                    G.MainForm.UserRequestedShow();
                }

                FwtErrForm.ShowDialog(G.MainForm);
                G.MainForm.Enable_Timer_Watchdog(true);
            }
            else
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// Probe thread pattern shared by all seven connectivity probes. It sets the thread
        /// culture, stores the CCamMaint probe's result as the blocking flag, applies the force
        /// flag, sets the complete flag, logs a block, and then calls the completion check. The
        /// result is written before the complete flag, so a check that sees the flag also sees the
        /// final result.
        /// </summary>
        void FwTest_Xmpp_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            m_Results.m_bFirewallBlockingXmpp = CCamMaint.FwXmppTest();
            if (m_bForceFail_XMPP) m_Results.m_bFirewallBlockingXmpp = true;
            m_bTestComplete_Xmpp = true;
            if (m_Results.m_bFirewallBlockingXmpp)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall blocking XMPP traffic"), true);
            }
            NonWindowsFwTests_CheckForComplete();
        }

        /// <summary>
        /// Same pattern for the TCP probe, which is started only when no streaming was active when
        /// the run began.
        /// </summary>
        void FwTest_Tcp_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            m_Results.m_bFirewallBlockingTcp = CCamMaint.FwTcpTest();
            if (m_bForceFail_TCP) m_Results.m_bFirewallBlockingTcp = true;
            m_bTestComplete_Tcp = true;
            if (m_Results.m_bFirewallBlockingTcp)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall blocking TCP traffic"), true);
            }
            NonWindowsFwTests_CheckForComplete();
        }

        /// <summary>
        /// Same pattern for the UDP broadcast probe, which is started only when no streaming was
        /// active when the run began.
        /// </summary>
        void FwTest_UdpBroadcast_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            m_Results.m_bFirewallBlockingUdpBroadcast = CCamMaint.FwUdpBTest();
            if (m_bForceFail_UdpBroadcast) m_Results.m_bFirewallBlockingUdpBroadcast = true;
            m_bTestComplete_UdpBroadcast = true;
            if (m_Results.m_bFirewallBlockingUdpBroadcast)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall blocking UDP broadcast traffic"), true);
            }
            NonWindowsFwTests_CheckForComplete();
        }

        /// <summary>
        /// Same pattern for the UDP point-to-point probe, which is started only when no streaming
        /// was active when the run began.
        /// </summary>
        void FwTest_UdpPointToPoint_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            m_Results.m_bFirewallBlockingUdpPointToPoint = CCamMaint.FwUdpPTest();
            if (m_bForceFail_UdpPointToPoint) m_Results.m_bFirewallBlockingUdpPointToPoint = true;
            m_bTestComplete_UdpPointToPoint = true;
            if (m_Results.m_bFirewallBlockingUdpPointToPoint)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall blocking UDP pt-to-pt traffic"), true);
            }
            NonWindowsFwTests_CheckForComplete();
        }

        /// <summary>
        /// Same pattern for the UPnP probe, which is started only when no streaming was active when
        /// the run began.
        /// </summary>
        void FwTest_UPnP_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            m_Results.m_bFirewellBlockingUPnP = CCamMaint.FwUpnpTest();
            if (m_bForceFail_UPnP) m_Results.m_bFirewellBlockingUPnP = true;
            m_bTestComplete_UPnP = true;
            if (m_Results.m_bFirewellBlockingUPnP)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall blocking UPnP traffic"), true);
            }
            NonWindowsFwTests_CheckForComplete();
        }

        /// <summary>
        /// Same pattern for DHCP port 67. This probe is started only for the SyriRenUSB connection
        /// type; otherwise its flags were preset as complete and not blocking.
        /// </summary>
        void FwTest_DhcpPort67_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            m_Results.m_bFirewallBlockingDhcpPort67 = CCamMaint.FwDhcp67Test();
            if (m_bForceFail_DhcpPort67) m_Results.m_bFirewallBlockingDhcpPort67 = true;
            m_bTestComplete_DhcpPort67 = true;
            if (m_Results.m_bFirewallBlockingDhcpPort67)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall blocking DHCP Port 67"), true);
            }
            NonWindowsFwTests_CheckForComplete();
        }

        /// <summary>
        /// Same pattern for DHCP port 68, with the same connection-type condition as the port 67
        /// probe.
        /// </summary>
        void FwTest_DhcpPort68_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            m_Results.m_bFirewallBlockingDhcpPort68 = CCamMaint.FwDhcp68Test();
            if (m_bForceFail_DhcpPort68) m_Results.m_bFirewallBlockingDhcpPort68 = true;
            m_bTestComplete_DhcpPort68 = true;
            if (m_Results.m_bFirewallBlockingDhcpPort68)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Firewall blocking DHCP Port 68"), true);
            }
            NonWindowsFwTests_CheckForComplete();
        }

        /// <summary>
        /// Checks each LSP entry by asking GetModuleHandle whether a module with that file name is
        /// loaded into this process. A non-zero handle counts as a detection: the entry is added to
        /// m_Results.m_BlockerInfo and the LSP flag is set. The probe always runs and starts after
        /// a one-second delay; it resets the flag first, so only this run's findings set it.
        /// </summary>
        private void FwTest_BadLayeredServiceProviders_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            // put in delay, so that Win32_SystemDriver waitforcompletion doesn't return too soon,
            // in case windows witchcraft stasrts earlier drivers late
            Thread.Sleep(1000);

            m_Results.m_bFilterDetectedBadLayeredServiceProviders = false;
            IntPtr hModule;

            foreach (BlockerInfo bi in m_BlockersToCheckFor)
            {
                if (BlockerTypes.LayeredServiceProvider == bi.BlockerType)
                {
                    hModule = SyriRen.Interop.Kernel32.GetModuleHandle(bi.BlockerReference);

                    // The force flags substitute the non-zero handle 1 for references that start
                    // with the given name, ignoring case; the second flag is consulted only when
                    // the first is off.
                    if (m_bForceLspDetected_mclsp)
                    {
                        if (bi.BlockerReference.StartsWith("mclsp", true, CultureInfo.InvariantCulture))
                        {
                            hModule = new IntPtr(1);
                        }
                    }
                    else if ( m_bForceLspDetected_gdlsphlr )
                    {
                        if (bi.BlockerReference.StartsWith("gdlsphlr", true, CultureInfo.InvariantCulture))
                        {
                            hModule = new IntPtr(1);
                        }
                    }

                    if (IntPtr.Zero != hModule)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Detected {0} layered service provider ({1}) loaded into process space.",
                                bi.BlockerProgramName, bi.BlockerReference), true);
                        // The same BlockerInfo object held in m_BlockersToCheckFor is added to the
                        // results list.
                        m_Results.m_BlockerInfo.Add(bi);
                        m_Results.m_bFilterDetectedBadLayeredServiceProviders = true;

                    }
                }
            }

            // Set only after the loop, so the mandatory check waits for every LSP lookup to
            // finish.
            m_bTestComplete_BadLayeredServiceProviders = true;
            NonWindowsFwTests_CheckForComplete();
        }
        #region Windows_Firewall_Stuff

        /// <summary>
        /// Checks the current profile of the Windows firewall and reports one state through
        /// OnWindowsFirewallTestEvent. It returns true for NotPresent, ServiceNotRunning and
        /// FirewallNotEnabled, and when both the application and the UPnP service are authorized.
        /// It returns false when exceptions are disallowed, when authorization is incomplete, when
        /// any other exception occurs, or when no one subscribes. The checks run in order: OS
        /// support, manager creation, firewall enabled, exceptions allowed, then the authorized
        /// lists.
        /// </summary>
        public bool RunWindowsFirewallTest()
        {
            if (null == OnWindowsFirewallTestEvent) return false;

            INetFwMgr fwMgr;
            INetFwPolicy MyPolicy;
            INetFwProfile fwProfile;
            bool bEvrotecFoundInAuthorizedList;
            bool bEvrotecUPnPFoundInAuthorizedList;
            INetFwAuthorizedApplications authorizedAppList;
            INetFwServices authorizedServicesList;
            String curr_exec_name;

            try
            {
                if (false == IsWindowsFirewallSupported)
                {
                    if (OnWindowsFirewallTestEvent != null)
                    {
                        OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                            WindowsFirewallTestEventArgs.EventTypes.NotPresent));
                    }
                    return true;
                }

                fwMgr = GetWindowsFwMgr();
                // GetWindowsFwMgr returns null when creating the COM object failed; that case is
                // also reported as NotPresent.
                if (null == fwMgr)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Windows firewall not present"), false);
                    if (OnWindowsFirewallTestEvent != null)
                    {
                        OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                            WindowsFirewallTestEventArgs.EventTypes.NotPresent));
                    }
                    return true;
                }

                MyPolicy = fwMgr.LocalPolicy;
                fwProfile = MyPolicy.CurrentProfile;

                if (false == fwProfile.FirewallEnabled)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Windows firewall present, but turned off"), false);
                    if (OnWindowsFirewallTestEvent != null)
                    {
                        OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                            WindowsFirewallTestEventArgs.EventTypes.FirewallNotEnabled));
                    }
                    return true;
                }
                else
                {
                    // With exceptions disallowed, the authorized lists are not inspected and the
                    // method returns false; AllowExceptionsInWindowsFirewall is the method that
                    // clears this setting.
                    if (fwProfile.ExceptionsNotAllowed)
                    {
                        if (OnWindowsFirewallTestEvent != null)
                        {
                            OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                                WindowsFirewallTestEventArgs.EventTypes.ExceptionsNotAllowed));
                        }
                        return false;
                    }
                }
                
                bEvrotecFoundInAuthorizedList = false;
                bEvrotecUPnPFoundInAuthorizedList = false;
                authorizedAppList = fwProfile.AuthorizedApplications;
                authorizedServicesList = fwProfile.Services;
                curr_exec_name = Application.ExecutablePath;
                // An application entry counts only when its path equals
                // Application.ExecutablePath, compared without regard to case, and the entry is
                // enabled.
                foreach (INetFwAuthorizedApplication app in authorizedAppList)
                {
                    if (0 == string.Compare(app.ProcessImageFileName, curr_exec_name,
                        true, CultureInfo.InvariantCulture) && app.Enabled == true)
                    {
                        bEvrotecFoundInAuthorizedList = true;
                        break;
                    }
                }

                // if CCMD or Syriren Evrotec was not found in the authorized list, and this is Vista or later,
                // check to see if rules exist for either name - since ProcessImageFileName is blank in rules added to authorize list
                if (false == bEvrotecFoundInAuthorizedList)
                {
                    if (UAC.IsVistaOrLater)
                    {
                        INetFwPolicy2 fwPolicy = null;
                        try
                        {
                            // Rules are looked up by name in the INetFwPolicy2 rule collection.
                            // Item throws when no rule has that name, and the empty catches treat
                            // that as not found. Either of the two names passes if its rule is
                            // enabled; the first name is the one AuthorizeEvrotecInWindowsFirewall
                            // gives its entry.
                            Type policyType = Type.GetTypeFromProgID(string.Format(CultureInfo.InvariantCulture, "HNetCfg.FwPolicy2"));
                            fwPolicy = (INetFwPolicy2)Activator.CreateInstance(policyType);
                        }
                        catch (System.Exception ex)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "RunWindowsFirewallTest, exception creating INetFwPolicy2, {0}, {1}", ex.GetType().FullName, ex.Message), true);
                        }

                        if (null != fwPolicy )
                        {
                            try
                            {
                                INetFwRule rule = fwPolicy.Rules.Item(string.Format(CultureInfo.InvariantCulture, "SyriRen Command Center"));
                                if (rule.Enabled)
                                {
                                    bEvrotecFoundInAuthorizedList = true;
                                }
                            }
                            catch (System.Exception)
                            {
                            }

                            if (false == bEvrotecFoundInAuthorizedList)
                            {
                                try
                                {
                                    INetFwRule rule = fwPolicy.Rules.Item(string.Format(CultureInfo.InvariantCulture, "Evrotec"));
                                    if (rule.Enabled)
                                    {
                                        bEvrotecFoundInAuthorizedList = true;
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                        }
                    }
                }

                


                // Separately, the profile's services must contain an enabled UPnP entry; both
                // conditions are needed for the authorized result.
                foreach (INetFwService serv in authorizedServicesList)
                {
                    if (serv.Type == NET_FW_SERVICE_TYPE_.NET_FW_SERVICE_UPNP &&
                        serv.Enabled)
                    {
                        bEvrotecUPnPFoundInAuthorizedList = true;
                        break;
                    }
                }

                if (bEvrotecFoundInAuthorizedList && bEvrotecUPnPFoundInAuthorizedList)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Windows firewall, Evrotec is on authorized list"), false);
                    if (OnWindowsFirewallTestEvent != null)
                    {
                        OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                            WindowsFirewallTestEventArgs.EventTypes.ExceptionsAllowed_EvrotecAuthorized));
                    }
                    return true;
                }
                else
                {
                    // Logged as an error stating which list is missing; with only UPnP absent, it
                    // reads "... is on authorized list, UPnP Framework is not on authorized list".
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Windows firewall, Evrotec is {0} authorized list, UPnP Framework is {1} authorized list",
                            bEvrotecFoundInAuthorizedList ? "on" : "not on",
                            bEvrotecUPnPFoundInAuthorizedList ? "on" : "not on"), true);

                    if (OnWindowsFirewallTestEvent != null)
                    {
                        OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                            WindowsFirewallTestEventArgs.EventTypes.ExceptionsAllowed_EvrotecNotAuthorized));
                    }
                    return false;
                }
            }
            catch (COMException ex)
            {
                // This HRESULT maps to ServiceNotRunning and returns true. Any other COM error is
                // logged with ErrorCode as eight hex digits, reports ExceptionOccurred and falls
                // through to return false.
                if (ex.ErrorCode == EPT_S_NOT_REGISTERED)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "RunWindowsFirewallTest: firewall service is not running"), false);
                    if (OnWindowsFirewallTestEvent != null)
                    {
                        OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                            WindowsFirewallTestEventArgs.EventTypes.ServiceNotRunning));
                    }
                    return true;
                }
                else
                {
                    String strErrText = string.Format(CultureInfo.InvariantCulture,
                        "Evrotec exception checking windows firewall: HRESULT: 0x{0:x8}\r\n  {1}",
                        ex.ErrorCode, ex);
                    G.MsgToEventLog(strErrText, true);
                    if (OnWindowsFirewallTestEvent != null)
                    {
                        OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                            WindowsFirewallTestEventArgs.EventTypes.ExceptionOccurred));
                    }
                }
            }
            catch (Exception ex)
            {
                String strErrText = string.Format(CultureInfo.InvariantCulture,
                    "Evrotec exception checking windows firewall:\r\n  {0}", ex);
                G.MsgToEventLog(strErrText, true);
                if (OnWindowsFirewallTestEvent != null)
                {
                    OnWindowsFirewallTestEvent(this, new WindowsFirewallTestEventArgs(
                        WindowsFirewallTestEventArgs.EventTypes.ExceptionOccurred));
                }
            }
            return false;
        }

        /// <summary>
        /// Adds an enabled authorized-application entry for the running executable, open to all
        /// remote addresses, to the current profile, and then enables the profile's UPnP service
        /// entry; these are the two items RunWindowsFirewallTest requires. Every error is logged
        /// and none is rethrown. A ProgID that is not registered makes GetTypeFromProgID return
        /// null, and CreateInstance then throws into the general catch.
        /// </summary>
        public void AuthorizeEvrotecInWindowsFirewall()
        {
            try
            {
                // Create an instance of the firewall object
                Type Mytype = Type.GetTypeFromProgID(string.Format(CultureInfo.InvariantCulture,
                    "HNetCfg.FwAuthorizedApplication"), false);
                INetFwAuthorizedApplication AuthApp =
                    (INetFwAuthorizedApplication)Activator.CreateInstance(Mytype);

                // Create an authorized application so evrotec can receive the pings
                // from the camera
                AuthApp.Enabled = true;
                AuthApp.RemoteAddresses = string.Format(CultureInfo.InvariantCulture, "*");
                // The same name is the first rule name that RunWindowsFirewallTest looks up on
                // Vista or later.
                AuthApp.Name = string.Format(CultureInfo.InvariantCulture, "SyriRen Command Center");
                AuthApp.ProcessImageFileName = Application.ExecutablePath;

                INetFwMgr ourFwMgr = GetWindowsFwMgr();
                INetFwProfile ourFwProfile = null;

                if (null != ourFwMgr)
                {
                    INetFwPolicy ourPolicy = ourFwMgr.LocalPolicy;
                    if (null != ourPolicy)
                    {
                        ourFwProfile = ourPolicy.CurrentProfile;
                        if (null != ourFwProfile)
                        {
                            // RunWindowsFirewallTest later finds this entry by its
                            // ProcessImageFileName.
                            ourFwProfile.AuthorizedApplications.Add(AuthApp);
                        }
                        else
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Null CurrentProfile in AuthorizeEvrotecInWindowsFirewall"), true);
                        }

                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Null MyPolicy in AuthorizeEvrotecInWindowsFirewall"), true);
                    }
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Null fwMgr in AuthorizeEvrotecInWindowsFirewall"), true);
                }

                // allow devices to access us.
                if (null != ourFwProfile)
                {
                    INetFwService ourServices =
                        ourFwProfile.Services.Item(NET_FW_SERVICE_TYPE_.NET_FW_SERVICE_UPNP);
                    if (null != ourServices)
                    {
                        ourServices.Enabled = true;
                    }
                }
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode == EPT_S_NOT_REGISTERED)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "AuthorizeEvrotecInWindowsFirewall: Windows firewall service is disabled"), false);
                }
                else
                {
                    String strErrText = string.Format(CultureInfo.InvariantCulture,
                        "AuthorizeEvrotecInWindowsFirewall: COM exception: HRESULT: 0x{0:x8}\r\n  {1}",
                        ex.ErrorCode, ex);
                    G.MsgToEventLog(strErrText, true);
                }
            }
            catch (Exception ex)
            {
                String strErrText = string.Format(CultureInfo.InvariantCulture,
                    "AuthorizeEvrotecInWindowsFirewall: unexpected exception:\r\n  {0}", ex);
                G.MsgToEventLog(strErrText, true);
            }
        }

        /// <summary>
        /// Clears ExceptionsNotAllowed on the current profile, which is the setting behind the
        /// ExceptionsNotAllowed result of RunWindowsFirewallTest. A null manager, policy or profile
        /// and any exception are only logged.
        /// </summary>
        public void AllowExceptionsInWindowsFirewall()
        {
            try
            {
                INetFwMgr ourFwMgr = GetWindowsFwMgr();

                if (null != ourFwMgr)
                {
                    INetFwPolicy ourPolicy = ourFwMgr.LocalPolicy;
                    if (null != ourPolicy)
                    {
                        INetFwProfile ourFwProfile = ourPolicy.CurrentProfile;
                        if (null != ourFwProfile)
                        {
                            ourFwProfile.ExceptionsNotAllowed = false;
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Changing Windows firewall to allow exceptions, per user request."), false);
                        }
                        else
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Null CurrentProfile in AllowExceptionsInWindowsFirewall"), true);
                        }

                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Null MyPolicy in AllowExceptionsInWindowsFirewall"), true);
                    }
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Null fwMgr in AllowExceptionsInWindowsFirewall"), true);
                }
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode == EPT_S_NOT_REGISTERED)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "AllowExceptionsInWindowsFirewall: Windows firewall service is disabled"), false);
                }
                else
                {
                    String strErrText = string.Format(CultureInfo.InvariantCulture,
                        "AllowExceptionsInWindowsFirewall: COM exception: HRESULT: 0x{0:x8}\r\n  {1}",
                        ex.ErrorCode, ex);
                    G.MsgToEventLog(strErrText, true);
                }
            }
            catch (Exception ex)
            {
                String strErrText = string.Format(CultureInfo.InvariantCulture,
                    "AllowExceptionsInWindowsFirewall: unexpected exception:\r\n  {0}", ex);
                G.MsgToEventLog(strErrText, true);
            }
        }

        /// <summary>
        /// Returns a new firewall manager COM object, or null on an unsupported OS or when creation
        /// fails; callers treat null as no firewall present.
        /// </summary>
        private INetFwMgr GetWindowsFwMgr()
        {
            INetFwMgr fwMgr = null;
            if (IsWindowsFirewallSupported)
            {
                try
                {
                    Type Mytype = Type.GetTypeFromProgID(string.Format(CultureInfo.InvariantCulture,
                        "HNetCfg.FwMgr"), false);
                    fwMgr = (INetFwMgr)Activator.CreateInstance(Mytype);
                }
                catch (Exception)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Exception instantiating WindowsFirewallManager"), true);
                }
            }
            return fwMgr;
        }

        /// <summary>
        /// True only on Win32NT with a version from 5.1.2600.131072 up to but not including 5.2, or
        /// with 5.2.3790.65536 and above. Version compares component by component: 5.1.2600.0 gives
        /// false, 5.2.3790.0 gives false, and 6.1.7601.0 gives true because its major 6 exceeds 5.
        /// </summary>
        private static bool IsWindowsFirewallSupported
        {
            get
            {
                Version ver = Environment.OSVersion.Version;
                if (PlatformID.Win32NT == Environment.OSVersion.Platform)
                {
                    if ((ver >= new Version(5, 1, 2600, 131072)) && (ver < new Version(5, 2)))
                    {
                        return true;
                    }
                    else if (ver >= new Version(5, 2, 3790, 65536))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion


        #region Firewall_Blocker_Detection

        /// <summary>
        /// Adds entries to m_Results.m_BlockerInfo. First comes a "Windows" Firewall entry when the
        /// current Windows firewall profile is enabled, which also sets
        /// m_bFirewallDetected_Windows. Then comes one entry per data-file Firewall entry whose
        /// reference matches a running process name. LoadFirewallData calls this after parsing, so
        /// the list is loaded first. COM errors are logged; other exceptions are logged with their
        /// whole inner-exception chain, but only when the event log is open.
        /// </summary>
        public void ScanForDetectedBlockers()
        {
            if (IsWindowsFirewallSupported)
            {
                INetFwMgr fwMgr = GetWindowsFwMgr();
                try
                {
                    if (null != fwMgr)
                    {
                        INetFwPolicy MyPolicy = fwMgr.LocalPolicy;
                        INetFwProfile fwProfile = MyPolicy.CurrentProfile;

                        if (fwProfile.FirewallEnabled)
                        {
                            m_Results.m_bFirewallDetected_Windows = true;
                            BlockerInfo bi = new BlockerInfo();
                            bi.BlockerProgramName = string.Format(CultureInfo.InvariantCulture,
                                "Windows");
                            // The reference is empty, so the results log line shows this entry as
                            // "Windows ()".
                            bi.BlockerReference = string.Empty;
                            bi.BlockerType = BlockerTypes.Firewall;
                            bi.BlockerHelpId = CMainForm.HelpIds.HID_Firewall_Windows;
                            m_Results.m_BlockerInfo.Add(bi);
                        }
                    }
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode == EPT_S_NOT_REGISTERED)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "ScanForDetectedBlockers: Windows firewall service is disabled"), false);
                    }
                    else
                    {
                        String strErrText = string.Format(CultureInfo.InvariantCulture,
                            "ScanForDetectedBlockers: COM exception: HRESULT: 0x{0:x8}\r\n  {1}",
                            ex.ErrorCode, ex);
                        G.MsgToEventLog(strErrText, true);
                    }
                }
                catch (Exception ex)
                {
                    if (G.EvrotecEventLog.IsOpen)
                    {
                        String strErrText = string.Format(CultureInfo.InvariantCulture,
                            "ScanForDetectedBlockers, unexpected exception:\r\n\r\n");
                        // Walks the InnerException chain and appends each message and stack trace,
                        // so the innermost cause is logged as well.
                        while (null != ex)
                        {
                            strErrText += string.Format(CultureInfo.InvariantCulture,
                                "  Error:  {0} \r\n  Stack Trace:  {1}\r\n\r\n", ex.Message, ex.StackTrace);
                            ex = ex.InnerException;
                        }
                        G.MsgToEventLog(strErrText, true);
                    }
                }
            }

            // Each process name is compared with every Firewall entry. Two processes with the same
            // name add the same entry twice; the dialog shows it once because it deduplicates
            // names.
            Process[] ProcessArray = Process.GetProcesses();
            foreach (Process proc in ProcessArray)
            {
                // under Mono the name is read when asked for, and a process that has ended since has none
                try { CheckProcessAgainstFirewallList(proc.ProcessName); }
                catch (InvalidOperationException) { }
            }

            // forced failure tests
            if (m_bForceServiceDetected_BLACKD)
            {
                CheckProcessAgainstFirewallList("BLACKD");
            }
            if (m_bForceServiceDetected_CCAPP)
            {
                CheckProcessAgainstFirewallList("CCAPP");
            }
        }

        /// <summary>
        /// Appends every Firewall entry whose reference equals strProcName, ignoring case; LSP
        /// entries are skipped. Process names carry no ".exe" suffix, so references must be written
        /// without it to match.
        /// </summary>
        private void CheckProcessAgainstFirewallList(string strProcName)
        {
            foreach (BlockerInfo bi in m_BlockersToCheckFor)
            {
                if (BlockerTypes.Firewall == bi.BlockerType)
                {
                    if (0 == string.Compare(bi.BlockerReference,
                        strProcName, true, CultureInfo.InvariantCulture))
                    {
                        m_Results.m_BlockerInfo.Add(bi);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the revision attribute of the document's root element, which MoveToContent reaches
        /// by skipping the declaration, comments and whitespace. Returns string.Empty for a null
        /// reader or after an exception, and null when the root has no revision attribute; callers
        /// parse the value with Convert.ToInt32.
        /// </summary>
        static private String GetFirewallFileRevision(XmlReader reader)
        {
            if (null == reader)
            {
                return string.Empty;
            }

            String strVal = string.Empty;
            try
            {
                // move to Firewall_Data doc
                reader.MoveToContent();
                strVal = reader.GetAttribute("revision");
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "{0}, {1}", MethodInfo.GetCurrentMethod().Name, ex), true);
            }
            return strVal;
        }

        /// <summary>
        /// Turns one child element of a Culture section into a BlockerInfo and appends it to
        /// m_BlockersToCheckFor. The element name, compared without regard to case, picks the kind:
        /// Firewall stores ServiceName as the reference, LSP stores FileName, and any other name is
        /// dropped. A HelpId that is missing, empty or not a CMainForm.HelpIds name falls back to
        /// HID_Firewall_Basics, because Enum.Parse throws on it.
        /// </summary>
        private void ParseBlockerData(XmlNode node)
        {
            // if we get here, we're nodes of type "Firewall" or "LSP"

            if (node.NodeType == XmlNodeType.Element)
            {
                BlockerInfo bi = new BlockerInfo();
                if (bi != null)
                {
                    string strHelp = string.Empty;
                    XmlNode nnHelpId = node.Attributes.GetNamedItem("HelpId");
                    if (nnHelpId != null)
                    {
                        strHelp = nnHelpId.Value;
                    }
                    try
                    {
                        // Enum.Parse is case-sensitive here and also accepts numeric strings, so a
                        // digit string maps to the HelpIds value with that number.
                        bi.BlockerHelpId = (CMainForm.HelpIds)Enum.Parse(typeof(CMainForm.HelpIds), strHelp);
                    }
                    catch
                    {
                        bi.BlockerHelpId = CMainForm.HelpIds.HID_Firewall_Basics;
                    }
                    if (string.Compare(node.LocalName, "Firewall", true, CultureInfo.InvariantCulture) == 0)
                    {
                        String strServiceName = node.Attributes.GetNamedItem("ServiceName").Value;
                        String strProgramName = node.Attributes.GetNamedItem("ProgramName").Value;
                        bi.BlockerType = BlockerTypes.Firewall;
                        bi.BlockerReference = strServiceName;
                        bi.BlockerProgramName = strProgramName;
                        m_BlockersToCheckFor.Add(bi);
                    }
                    else if (string.Compare(node.LocalName, "LSP", true, CultureInfo.InvariantCulture) == 0)
                    {
                        String strFileName = node.Attributes.GetNamedItem("FileName").Value;
                        String strProgramName = node.Attributes.GetNamedItem("ProgramName").Value;
                        bi.BlockerType = BlockerTypes.LayeredServiceProvider;
                        bi.BlockerReference = strFileName;
                        bi.BlockerProgramName = strProgramName;
                        m_BlockersToCheckFor.Add(bi);
                    }
                }
            }
        }

        /// <summary>
        /// Reader-based parser for the same kind of data. It finds the Culture element, in the
        /// namespace added below, whose Language attribute equals strLanguage_Target. It then
        /// appends each following Firewall or LSP element in that namespace to m_BlockersToCheckFor
        /// and returns how many it added. It stops at the first other element and always closes the
        /// reader. Unlike LoadFirewallData, it matches a Language attribute, not xml:lang.
        /// </summary>
        private int ReadFirewallData(XmlReader reader, String strLanguage_Target)
        {
            int cnt = 0;
            try
            {
                if (reader != null)
                {
                    // Adding the names to the reader's own NameTable returns the atomized
                    // instances the reader uses, so LocalName and NamespaceURI can be compared by
                    // reference below.
                    string culture = reader.NameTable.Add("urn:syriren-com:BlockerData");
                    string culture_Target = reader.NameTable.Add("Culture");
                    string fw_FirewallName = reader.NameTable.Add("Firewall");
                    string fw_LspName = reader.NameTable.Add("LSP");

                    // Parse the file. 
                    // Read all Firewall & LSP nodes for specified culture with their attributes
                    // Culture tag is in alternating languages
                    reader.MoveToContent();
                    reader.ReadToDescendant(culture_Target, culture);
                    String strLanguageTag;
                    bool bHaveMore = false;
                    bool bFound = false;

                    // Walks the sibling Culture elements until one's Language attribute matches.
                    // When ReadToNextSibling returns false, the search ends with bFound false,
                    // which is logged as a missing section.
                    do
                    {
                        strLanguageTag = reader.GetAttribute("Language");
                        bFound = (strLanguageTag == strLanguage_Target);
                        if (!bFound)
                        {
                            bHaveMore = reader.ReadToNextSibling(culture_Target, culture);
                        }
                    }
                    while (!bFound && (bHaveMore != false));

                    if (bFound)
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Read visits every node after the Culture start tag, including end
                            // tags and text, but only elements are examined. The first element
                            // that is not a Firewall or LSP in the namespace, such as the next
                            // Culture element, ends the loop.
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    BlockerInfo bi = new BlockerInfo();
                                    // GetAttribute returns null when HelpId is absent, and
                                    // Enum.Parse throws on null, so such entries get
                                    // HID_Firewall_Basics.
                                    string strHelp = reader.GetAttribute("HelpId");
                                    try
                                    {
                                        bi.BlockerHelpId = (CMainForm.HelpIds)Enum.Parse(typeof(CMainForm.HelpIds), strHelp);
                                    }
                                    catch
                                    {
                                        bi.BlockerHelpId = CMainForm.HelpIds.HID_Firewall_Basics;
                                    }

                                    if ((object)reader.LocalName == (object)fw_FirewallName &&
                                        (object)reader.NamespaceURI == (object)culture)
                                    {
                                        String strServiceName = reader.GetAttribute("ServiceName");
                                        String strProgramName = reader.GetAttribute("ProgramName");
                                        bi.BlockerType = BlockerTypes.Firewall;
                                        bi.BlockerReference = strServiceName;
                                        bi.BlockerProgramName = strProgramName;
                                        m_BlockersToCheckFor.Add(bi);
                                        cnt++;
                                    }
                                    else if ((object)reader.LocalName == (object)fw_LspName &&
                                        (object)reader.NamespaceURI == (object)culture)
                                    {
                                        String strFileName = reader.GetAttribute("FileName");
                                        String strProgramName = reader.GetAttribute("ProgramName");
                                        bi.BlockerType = BlockerTypes.LayeredServiceProvider;
                                        bi.BlockerReference = strFileName;
                                        bi.BlockerProgramName = strProgramName;
                                        m_BlockersToCheckFor.Add(bi);
                                        cnt++;
                                    }
                                    else
                                    {
                                        // we're past the Firewall data tags for this language
                                        break;
                                    }
                                }
                            }

                        }
                        else
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "{0}, node was not an element, file processing terminated",
                                MethodInfo.GetCurrentMethod().Name), true);
                        }
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "{0}, language section {1} not found",
                            MethodInfo.GetCurrentMethod().Name, strLanguage_Target), true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Exception in ReadFirewallDataXmlFile, {0}",
                    ex.Message), true);
            }
            finally
            {
                // Closing in finally leaves the caller's reader closed after this call, whatever
                // the outcome.
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return cnt;
        }
        #endregion

        
       
    }
}
