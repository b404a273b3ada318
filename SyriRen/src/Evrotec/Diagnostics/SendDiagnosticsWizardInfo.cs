/*
 * Holds the settings and file paths for a support-bundle wizard and tells listeners whenever one
 * of them changes. The constructor fills in default report paths under the folder from
 * G.GetSettingsPerApplicationFolder. It also scans the disk once for install logs and crash dumps,
 * and leaves those arrays null when a folder is missing or the scan throws. Every read-write
 * property copies or stores its field under m_lock, then passes its own event to
 * EventHelper.FireEventAsync with G.EvrotecEventLog outside the lock. Selection accepts MiniDumps
 * only if that scan found at least one dump file.
 */
using System;
using SyriRen.Evrotec.Utilities;
using System.IO;
using SyriRen.Evrotec.Interop;
using System.Globalization;

namespace SyriRen.Evrotec.Diagnostics
{
    public class SendDiagnosticsWizardInfo
    {
        /// <summary>
        /// Both enums give their numeric values explicitly, so casts to and from int keep the same
        /// meaning.
        /// </summary>
        public enum SendSelection : int
        {
            None = 0,
            Complete = 1,
            SummaryAndLogs = 2,
            MiniDumps = 3,
        }

        public enum SendMethod : int
        {
            None = 0,
            Email = 1,
            SupportSite = 2,
        }  
        //
        // These members are protected and can be used from inherited classes
        // however the calling thread is responsible for making sure they are 
        // are synchronized properly (inside lock)
        //
        protected object m_lock = new object();

        /// <summary>
        /// A new instance always starts with Complete sent by Email, because the constructor never
        /// changes these two fields.
        /// </summary>
        protected SendSelection m_sendSelection = SendSelection.Complete;

        protected SendMethod m_sendMethod = SendMethod.Email;
        
        /// <summary>
        /// DefaultFileLocation is recomputed on every read, so each Path.Combine in the constructor
        /// asks G.GetSettingsPerApplicationFolder again.
        /// </summary>
        public static string DefaultFileName { get { return "SyriRenSupportInfo.zip"; } }
        
        public static string DefaultFileLocation { get { return G.GetSettingsPerApplicationFolder(); } }

        public SendDiagnosticsWizardInfo()
        {
            // Every report path starts as a fixed file name in DefaultFileLocation, and callers
            // may replace any of them through the setters.
            m_zipFileName = Path.Combine(DefaultFileLocation, DefaultFileName);

            m_dxDiagReportFileName = Path.Combine(DefaultFileLocation, "DxDiagReport.xml");

            m_sysInfoReportFileName = Path.Combine(DefaultFileLocation, "SystemInfo.nfo");

            m_netStatReportFileName = Path.Combine(DefaultFileLocation, "netstat.txt");

            m_ipConfigReportFileName = Path.Combine(DefaultFileLocation, "ipconfig.txt");

            m_installedProgramsReportFileName = Path.Combine(DefaultFileLocation, "InstalledPrograms.xml");

            m_adaptorInfoReportFileName = Path.Combine(DefaultFileLocation, "AdaptorInfo.txt");

            m_networkRegistrySettingsFileName = Path.Combine(DefaultFileLocation, "NetworkRegistrySettings.xml");

            // Install logs come from an Install Logs subfolder of the same settings folder; if
            // that folder does not exist, m_InstallLogFiles stays null rather than an empty array.
            String logFilesFolderPath = Path.Combine(G.GetSettingsPerApplicationFolder(), "Install Logs");
            try
            {
                if (Directory.Exists(logFilesFolderPath) == true)
                {
                    // The mask matches every file, and Directory.GetFiles without a SearchOption
                    // lists only the top level, so files in subfolders are not collected.
                    String logFilesMask = string.Format(CultureInfo.InvariantCulture, "*");
                    m_InstallLogFiles = Directory.GetFiles(logFilesFolderPath, logFilesMask);
                }
            }
            catch (Exception e)
            {
                // Listing failures, such as an UnauthorizedAccessException, are logged and
                // swallowed, so construction still succeeds and leaves the array null.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                    "Exception in SendDiagnosticsWizardInfo querying install log files {0}", e), true);
            }

            // The dump folder and the file-name prefix both come from ReportCrash, so only dumps
            // named with that prefix are collected.
            string miniDumpFilesFolderPath = ReportCrash.GetMiniDumpDirectory();
            try
            {
                if (Directory.Exists(miniDumpFilesFolderPath) == true)
                {
                    // The mask is the prefix, an underscore, any text and .dmp; files in that
                    // folder with another prefix or extension are ignored.
                    String miniDumpFilesMask = string.Format(CultureInfo.InvariantCulture, "{0}_*.dmp", ReportCrash.GetMiniDumpFileNamePrefix());
                    m_miniDumpFiles = Directory.GetFiles(miniDumpFilesFolderPath, miniDumpFilesMask);
                }
            }
            catch (Exception e)
            {
                // As with install logs, an error here leaves m_miniDumpFiles null, and Selection
                // then refuses MiniDumps.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                    "Exception in SendDiagnosticsWizardInfo querying mini-dump files {0}", e), true);
            }
        }

        /// <summary>
        /// All properties share the single m_lock, so reads and writes of any of them are
        /// serialized against each other.
        /// </summary>
        public SendSelection Selection
        {
            get
            {
                SendSelection theResult;

                // The value is copied to a local inside the lock and returned after it, so the
                // lock is held only for the read.
                lock (m_lock)
                {
                    theResult = m_sendSelection;
                }

                return theResult;
            }

            set
            {
                lock (m_lock)
                {
                    // A request for MiniDumps is ignored when the scan found no dump file, and the
                    // previous selection is kept; every other value is stored as given, including
                    // None.
                    bool valueIsValid = true;

                    if (value == SendSelection.MiniDumps)
                    {    
                       if ((m_miniDumpFiles == null) || (m_miniDumpFiles.Length < 1))
                       {
                            valueIsValid = false; 
                       }
                    }

                    if (valueIsValid == true )
                    {
                         m_sendSelection = value;
                    }
                }

                // The event is raised outside the lock even when the value was refused, so
                // handlers should read Selection back instead of assuming the new value took
                // effect.
                EventHelper.FireEventAsync(SendSelectionChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        public event EventHandler SendSelectionChanged;

        public SendMethod Method
        {
            get
            {
                SendMethod theResult;

                lock (m_lock)
                {
                    theResult = m_sendMethod;
                }

                return theResult;
            }

            set
            {
                lock (m_lock)
                {
                    // Any SendMethod value is stored without checking, including None.
                    m_sendMethod = value;
                }

                EventHelper.FireEventAsync(SendMethodChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        public event EventHandler SendMethodChanged;

        protected string[] m_miniDumpFiles;
        protected string[] m_InstallLogFiles;
	    protected string m_zipFileName;
        protected long m_zipFileSize;
        /// <summary>
        /// This field is private, unlike its neighbours, so subclasses reach it only through
        /// ZipFileGeneratedSuccessfully and its event.
        /// </summary>
        private bool m_zipFileGeneratedSuccessfully;
        protected string m_dxDiagReportFileName;
        protected string m_sysInfoReportFileName;
        protected string m_netStatReportFileName;
        protected string m_ipConfigReportFileName;
        protected string m_networkRegistrySettingsFileName;
        protected string m_installedProgramsReportFileName;
        protected string m_adaptorInfoReportFileName;

        /// <summary>
        /// This getter takes no lock; within this class the array is assigned only in the
        /// constructor. Callers receive the array itself, so a change to an element is seen by
        /// every holder.
        /// </summary>
        public string[] InstallLogFiles
        {
            get
            {
                return m_InstallLogFiles;
            }
        }

        /// <summary>
        /// Returns null when no dump folder existed or listing failed, so check for null before
        /// reading Length.
        /// </summary>
        public string[] MiniDumpFiles
        {
            get
            {
                return m_miniDumpFiles;
            }
        }

        // Ideally the GUI layer should let the end user choose how many mini-dump files need to be included 
        // The constant below seems to be a reasonable choice at this time
        public int IncludeLatestMiniDumpFilesCount
        {
            // There is no setter and no backing field, so callers cannot change the count of 2.
            get
            {
                return (2);
            }
        }

        /// <summary>
        /// Starts as DefaultFileName inside DefaultFileLocation; the setter stores any string, null
        /// included, without validation.
        /// </summary>
        public string ZipFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_zipFileName;
                }

                return theResult;
            }

            set
            {
                lock (m_lock)
                {
                    m_zipFileName = value;
                }

                EventHelper.FireEventAsync(ZipFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        public event EventHandler ZipFileNameChanged;

        /// <summary>
        /// Stays zero until a caller sets it, because this class never measures the file itself.
        /// </summary>
        public long ZipFileSize
        {
            get
            {
                long theResult;

                lock (m_lock)
                {
                    theResult = m_zipFileSize;
                }

                return theResult;

            }

            set
            {
                lock (m_lock)
                {
                    m_zipFileSize = value;
                }

                EventHelper.FireEventAsync(ZipFileSizeChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when ZipFileSize has changed
        /// </summary>
        public event EventHandler ZipFileSizeChanged;

        /// <summary>
        /// Is true only after the zip file has been successfully created
        /// </summary>
        public bool ZipFileGeneratedSuccessfully
        {
            // Starts false and changes only through the setter; its change event is named
            // ZipFileCreatedSuccessfullyChanged, a different name from the property's.
            get
            {
                bool theResult;

                lock (m_lock)
                {
                    theResult = m_zipFileGeneratedSuccessfully;
                }

                return theResult;

            }
            set
            {
                lock (m_lock)
                {
                    m_zipFileGeneratedSuccessfully = value;
                }

                EventHelper.FireEventAsync(ZipFileCreatedSuccessfullyChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when ZipFileGeneratedSuccessfully has changed
        /// </summary>
        public event EventHandler ZipFileCreatedSuccessfullyChanged;

        /// <summary>
        /// The report file name properties from here on share one pattern: read and store under
        /// m_lock, then raise their own event with no check that the value differs, so setting the
        /// same path twice raises the event twice.
        /// </summary>
        public string AdaptorInfoReportFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_adaptorInfoReportFileName;
                }

                return theResult;          

            }
            set
            {
                lock (m_lock)
                {
                    m_adaptorInfoReportFileName = value;
                }

                EventHelper.FireEventAsync(AdaptorInfoReportFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when AdaptorInfoReportFileName has changed
        /// </summary>
        public event EventHandler AdaptorInfoReportFileNameChanged;

        public string InstalledProgramsReportFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_installedProgramsReportFileName;
                }

                return theResult;
            }
            set
            {
                lock (m_lock)
                {
                    m_installedProgramsReportFileName = value;
                }

                EventHelper.FireEventAsync(InstalledProgramsReportFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when InstalledProgramsReportFileName has changed
        /// </summary>
        public event EventHandler InstalledProgramsReportFileNameChanged;

        public string DxDiagReportFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_dxDiagReportFileName;
                }

                return theResult;
            }
            set
            {
                lock (m_lock)
                {
                    m_dxDiagReportFileName = value;
                }

                EventHelper.FireEventAsync(DxDiagReportFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when DxDiagReportFileName has changed
        /// </summary>
        public event EventHandler DxDiagReportFileNameChanged;

        public string SysInfoReportFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_sysInfoReportFileName;
                }

                return theResult;

            }
            set
            {
                lock (m_lock)
                {
                    m_sysInfoReportFileName = value;
                }

                EventHelper.FireEventAsync(SysInfoReportFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when SysInfoReportFileName has changed
        /// </summary>
        public event EventHandler SysInfoReportFileNameChanged;

        public string NetStatReportFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_netStatReportFileName;
                }

                return theResult;
            }
            set
            {
                lock (m_lock)
                {
                    m_netStatReportFileName = value;
                }

                EventHelper.FireEventAsync(NetStatReportFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when NetStatReportFileName has changed
        /// </summary>
        public event EventHandler NetStatReportFileNameChanged;

        public string NetworkRegistrySettingsFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_networkRegistrySettingsFileName;
                }

                return theResult;
            }
            set
            {
                lock (m_lock)
                {
                    m_networkRegistrySettingsFileName = value;
                }

                // Raises NetworkRegistrySettingsFileNameChanged, the event declared at the end of
                // the class.
                EventHelper.FireEventAsync(NetworkRegistrySettingsFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when IpConfigReportFileName has changed
        /// </summary>
        public event EventHandler IpConfigReportFileNameChanged;

        public string IpConfigReportFileName
        {
            get
            {
                string theResult;

                lock (m_lock)
                {
                    theResult = m_ipConfigReportFileName;
                }

                return theResult;
            }
            set
            {
                lock (m_lock)
                {
                    m_ipConfigReportFileName = value;
                }

                EventHelper.FireEventAsync(IpConfigReportFileNameChanged, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Occurs when NetworkRegistrySettingsFileName has changed
        /// </summary>
        public event EventHandler NetworkRegistrySettingsFileNameChanged;

       
    }
}
