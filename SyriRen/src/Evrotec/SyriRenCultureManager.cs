/*
 * Tracks the application's UI culture and its number-and-date format culture in static fields, and
 * makes them the current thread's cultures. The static constructor copies both from the calling
 * thread. Initialize then replaces the UI culture with en-US or with the language stored in the
 * registry, and applies it through SetThreadCulture. Setting PendingUICulture asks
 * G.PerformAdminAction to switch languages, and the new value is stored only after a success code.
 * AvailableUICultures and FindHelpFileFullPath both look in the subfolders of the entry assembly's
 * folder to find which cultures have localized files.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using System.Xml.XPath;
using SyriRen.Logging;
using SyriRen.PerformAdminAction;
using Microsoft.Win32;



namespace SyriRen.Evrotec
{
    public class SyriRenCultureManager
    {
        #region Constants


        /// <summary>
        /// Opened under HKEY_LOCAL_MACHINE with read-only query rights; if the key is absent,
        /// Initialize keeps en-US.
        /// </summary>
        private const string _registryKeyPathActiveLanguage         = @"SOFTWARE\SyriRen\Command Center";
        /// <summary>
        /// This value may hold a DWORD LCID or a culture name such as "de-DE", and Initialize
        /// handles both.
        /// </summary>
        private const string _registryValueNameActiveLanguage       = "Active Language";
        /// <summary>
        /// Looked up as &lt;exe folder&gt;\&lt;culture name&gt;\CommandCenter.chm.
        /// </summary>
        private const string _helpFileName                          = "CommandCenter.chm";


        #endregion

        #region Private members


        private static CultureInfo          s_activeUICulture;
        /// <summary>
        /// Null means no language change has succeeded yet; the PendingUICulture getter then falls
        /// back to the active UI culture.
        /// </summary>
        private static CultureInfo          s_pendingUICulture;
        private static CultureInfo          s_activeFormatCulture;
        /// <summary>
        /// Stays null until AvailableUICultures is first read, and is then kept for the life of the
        /// process.
        /// </summary>
        private static List<CultureInfo>    s_availableUICultures;

        
        #endregion

        #region Constructor

        /// <summary>
        /// create a good default set of values
        /// </summary>
        static SyriRenCultureManager()
        {
            s_activeUICulture       = Thread.CurrentThread.CurrentUICulture;
            s_pendingUICulture      = null;
            s_activeFormatCulture   = Thread.CurrentThread.CurrentCulture;
            s_availableUICultures   = null;
        }


        #endregion

        #region Public operations


        /// <summary>
        /// Query the registry to determine what language was specified in the setup wizard
        /// </summary>
        public static void Initialize(bool cultureTest)
        {
            //
            // First, determine what the UI language should (default) to.
            //  This is based on the installer.
            //
            try
            {
                // Test mode forces both the UI and format cultures to sq-AL and skips the registry
                // entirely.
                if (cultureTest)
                {
                    // Do something that will exercise the localization code.
                    s_activeUICulture   = new System.Globalization.CultureInfo("sq-AL");
                    s_activeFormatCulture = s_activeUICulture;
                }
                else
                {
                    // This makes en-US the fallback when the registry key or value is missing; the
                    // format culture keeps the thread's original value.
                    if (s_activeUICulture.Name != "en-US")
                    {
                        s_activeUICulture = new CultureInfo("en-US");
                    }

                    // The subkey is disposed by the using block even if a read below throws.
                    using (RegistryKey cmdCntrSubKey = Registry.LocalMachine.OpenSubKey(_registryKeyPathActiveLanguage, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues))
                    {
                        if (cmdCntrSubKey != null)
                        {
                            // GetValueKind throws if the named value does not exist; the empty
                            // catch below then leaves the UI culture at en-US.
                            RegistryValueKind valueFormat = cmdCntrSubKey.GetValueKind(_registryValueNameActiveLanguage);

                            switch (valueFormat)
                            {
                                case RegistryValueKind.DWord:
                                {
                                    // A DWORD holds a locale ID, for example 1031 gives a
                                    // CultureInfo named "de-DE".
                                    int lcid = (int)cmdCntrSubKey.GetValue(_registryValueNameActiveLanguage);
                                    CultureInfo ci = new CultureInfo(lcid);

                                    if (ci.Name != s_activeUICulture.Name)
                                    {
                                        s_activeUICulture = ci;
                                    }
                                    break;
                                }

                                default:
                                {
                                    // Any value kind other than DWORD is read through ToString and
                                    // parsed as a culture name; an unknown name throws and is
                                    // swallowed.
                                    string activeLanguageStr = cmdCntrSubKey.GetValue(_registryValueNameActiveLanguage).ToString();
                                    CultureInfo ci = new CultureInfo(activeLanguageStr);

                                    if (ci.Name != s_activeUICulture.Name)
                                    {
                                        s_activeUICulture = ci;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            //
            // And set it
            //
            SetThreadCulture();
        }

        /// <summary>
        /// Each stored culture that is non-null has ClearCachedData called on it; the cached list
        /// itself is kept, not rebuilt.
        /// </summary>
        public static void ClearCachedData()
        {
            if (s_activeUICulture != null)
            {
                s_activeUICulture.ClearCachedData();
            }
            if (s_pendingUICulture != null)
            {
                s_pendingUICulture.ClearCachedData();
            }
            if (s_activeFormatCulture != null)
            {
                s_activeFormatCulture.ClearCachedData();
            }
            if (s_availableUICultures != null)
            {
                // Issues a full fence before the cached list is read, matching the barrier in
                // AvailableUICultures.
                Thread.MemoryBarrier();
                foreach(CultureInfo ci in s_availableUICultures)
                {
                    ci.ClearCachedData();
                }
            }
        }


        #endregion

        #region Public properties


        /// <summary>
        /// Get the active UI culture.
        /// </summary>
        public static CultureInfo UICulture
        {
            get { return s_activeUICulture; }
        }


        /// <summary>
        /// Get the pending UI culture which will override the current UI
        /// culture if it is set and different (null means the current culture
        /// value is good). This would only be set if we are changing languages
        /// and C.S_UserNeedRestartToRun is true.
        /// </summary>
        public static CultureInfo PendingUICulture
        {
            // Returns the culture chosen by the last successful set, or the active UI culture if
            // none has succeeded, so it is never null after initialization.
            get
            {
                return (s_pendingUICulture != null) ? s_pendingUICulture : UICulture;
            }
            set
            {
                // CultureInfo does not overload !=, so this compares references, and an equal but
                // separate instance still starts the admin action. Assigning null while a pending
                // culture exists reaches value.LCID and throws.
                if (s_pendingUICulture != value)
                {
                    // The result of 3 * 60 * C.s32_1MS_Per_Second is passed as the wait limit for
                    // the admin action.
                    int pamTimeoutMS = 3 * 60 * C.s32_1MS_Per_Second;
                    // Builds "<action>$<LCID>$<major.minor.build>" with the invariant culture, so
                    // the digits do not depend on the current format culture.
                    string pamArgs = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                   "{0}${1}${2}",
                                                   SyriRen.PerformAdminAction.AdminActions.ActivateLanguage,
                                                   value.LCID,
                                                   G.GetEvrotecVersion().ToString(3));
                    ExitCodes exitCode = G.PerformAdminAction(pamArgs, pamTimeoutMS);
                    LogLevel level = LogLevel.Error;
                    // Only these two exit codes are logged at Info level; every other code is
                    // logged as Error before the exception below is thrown.
                    if ((exitCode == ExitCodes.Ok) || (exitCode == ExitCodes.LanguageChanged))
                    {
                        // Ok happens when we try to set it to what it currently is; neither result is an error
                        level = LogLevel.Info;
                    }

                    G.EvrotecEventLog.Write( level, 
                                           String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                         "{0}.{1}: PerformAdminAction returned {2} when trying to change from {3} to {4}.", 
                                                         System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, 
                                                         System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                         exitCode,
                                                         ((s_pendingUICulture != null) ? s_pendingUICulture : s_activeUICulture), 
                                                         value) );
                    // Every code other than Ok and LanguageChanged throws here, so the assignment
                    // below is skipped and the previous pending culture stays in place.
                    switch (exitCode)
                    {
                        case ExitCodes.NotAdmin:
                            throw new System.OperationCanceledException();
                        case ExitCodes.UnableToExecute:
                            throw new ArgumentException(Evrotec.Properties.Resources.SetupLanguageChoiceForm_ErrorMessage, "culture");
                        case ExitCodes.ShellExecuteExFailure:
                            throw new UnauthorizedAccessException(Evrotec.Properties.Resources.SetupLanguageChoiceForm_ErrorMessage);
                        case ExitCodes.FailedToRunPAM:
                        default:
                            throw new Exception(Evrotec.Properties.Resources.SetupLanguageChoiceForm_ErrorMessage);
                        case ExitCodes.Ok:
                        case ExitCodes.LanguageChanged:
                            // not an error, this means we just didn't need to change language.
                            break;
                    }
                    
                    // The active UI culture is not changed here; only the pending value is
                    // recorded.
                    s_pendingUICulture = value;
                }
            }
        }


        /// <summary>
        /// Get the the format culture
        /// </summary>
        public static CultureInfo FormatCulture
        {
            get
            {
                return s_activeFormatCulture;
            }
        }


        /// <summary>
        /// Enumerate the available UI cultures
        /// </summary>
        public static List<CultureInfo> AvailableUICultures
        {
            get 
            {
                // Loads the list on first read and returns the same list instance on every later
                // read.
                if (s_availableUICultures == null)
                {
                    // Issues a full fence before the loaded list is stored in the shared field.
                    Thread.MemoryBarrier();
                    s_availableUICultures = LoadAvailableUICultures();
                }
                return s_availableUICultures;
            }
        }


        #endregion

        #region Helper functions


        /// <summary>
        /// All running threads need their culture set
        /// </summary>
        public static void SetThreadCulture()
        {
            // Assigns the cultures only to the thread that calls this method; other threads must
            // call it themselves.
            System.Threading.Thread.CurrentThread.CurrentUICulture = UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = FormatCulture;
        }

        /// <summary>
        /// Finds the help file based on culture, searching up the culture hierarchy.
        /// </summary>
        public static string FindHelpFileFullPath()
        {
            // Null is returned when no help file is found in any folder that is checked.
            string helpFileFullPath = null;
            Assembly ourAssembly = System.Reflection.Assembly.GetEntryAssembly();
            string ourExeFile = ourAssembly.Location;
            string ourTryPath = Path.GetDirectoryName(ourExeFile);
            CultureInfo ci = UICulture;
            // Walks from the UI culture up through its parents. For example, "fr-CA" tries the
            // "fr-CA" folder and then "fr", and stops once the parent is the invariant culture.
            while (   (helpFileFullPath == null)
                   && (ci != null))
            {
                string cultureDirectory = Path.Combine(ourTryPath, ci.Name);
                string fileName = Path.Combine(cultureDirectory, _helpFileName);
                if (File.Exists(fileName))
                {
                    helpFileFullPath = fileName;
                }
                else
                {
                    ci = ci.Parent;
                    if (ci == CultureInfo.InvariantCulture)
                    {
                        // we don't want invariant 
                        ci = null;
                    }
                }
            }
            // The en-US folder is the last place checked, whatever the UI culture.
            if (helpFileFullPath == null)
            {
                // if we haven't found it, try English
                string cultureDirectory = Path.Combine(ourTryPath, "en-US");
                string fileName = Path.Combine(cultureDirectory, _helpFileName);
                if (File.Exists(fileName))
                {
                    helpFileFullPath = fileName;
                }
            }
            return helpFileFullPath;
        }


        /// <summary>
        /// Find the list of UI cultures which are available on disk.
        /// </summary>
        private static List<CultureInfo> LoadAvailableUICultures()
        {
            // The result always begins with en-US, so even a failed scan returns a list with one
            // entry.
            List<CultureInfo> retVal = new List<CultureInfo>();
            //
            // Always add the US english language
            //
            if (UICulture.Name == "en-US")
            {
                // When the UI culture is en-US, that same instance is placed in the list instead
                // of a new one.
                retVal.Add(UICulture);
            }
            else
            {
                retVal.Add(new CultureInfo("en-US"));
            }

            try
            {
                Assembly ourAssembly = System.Reflection.Assembly.GetEntryAssembly();
                string ourExeFile = ourAssembly.Location;
                string ourTryPath = Path.GetDirectoryName(ourExeFile);
                // For an entry assembly at C:\App\App.exe the pattern is "App.resources.dll", the
                // satellite assembly name looked for in each culture folder.
                string resourceFileSpec = String.Format(System.Globalization.CultureInfo.InvariantCulture, 
                                                        "{0}.resources.dll", 
                                                        Path.GetFileNameWithoutExtension(ourExeFile));

                DirectoryInfo eFolderInfo = new DirectoryInfo(ourTryPath);

                //
                // For each directory below the base path
                // 
                DirectoryInfo[] eChildDirs = eFolderInfo.GetDirectories("*", SearchOption.TopDirectoryOnly);

                if (eChildDirs != null)
                {
                    foreach (DirectoryInfo eChildDir in eChildDirs)
                    {
                        string          cultureName = eChildDir.Name;
                        FileInfo[]      eChildFiles = eChildDir.GetFiles(resourceFileSpec, SearchOption.TopDirectoryOnly);

                        // if we found the resource file, this is a valid culture location
                        if (   (eChildFiles != null) 
                            && (eChildFiles.Length > 0))
                        {
                            try
                            {
                                // add the culture if it isn't already there
                                if (cultureName != "en-US")
                                {
                                    // A folder name that is not a valid culture makes this
                                    // constructor throw; the folder is logged and skipped, and the
                                    // scan goes on.
                                    retVal.Add(new CultureInfo(cultureName));
                                }
                            }
                            catch (Exception eTryCultName)
                            {
                                G.EvrotecEventLog.Write( LogLevel.Error, 
                                                       String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                                     "We found a directory named '{0}' with the file '{1}', but '{0}' doesn't seem to be a valid culture name:\r\n{2}", 
                                                                     cultureName, 
                                                                     resourceFileSpec, 
                                                                     eTryCultName) );
                            }
                        }
                    }

                    // Sorts by ordinal comparison of the culture names, so en-US may no longer be
                    // first; for example "de-DE" sorts ahead of it.
                    retVal.Sort( delegate(CultureInfo lhs, CultureInfo rhs) { return String.CompareOrdinal(lhs.Name, rhs.Name); } );
                }
            }
            catch (Exception e)
            {
                // An error during the scan is logged and is not rethrown, so the caller gets the
                // cultures added so far, unsorted if the sort was not reached.
                G.EvrotecEventLog.Write( LogLevel.Error, 
                                       String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                      "Unexpected exception in {0}.{1}:\r\n{2}", 
                                                      System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, 
                                                      System.Reflection.MethodBase.GetCurrentMethod().Name, 
                                                      e.ToString()) );
            }

            return retVal;
        }


        #endregion
    }
}
