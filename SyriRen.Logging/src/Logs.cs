/*
 * Keeps a static registry from configured log names to writers. InitializeApplicationLogs reads
 * the SyriRen.Logging.LogSettings section from the executable's configuration, or from an
 * alternate path if it is absent, builds one writer for each child element present in each item
 * plus any custom types, and registers either that single writer or the NamedLogSet holding
 * several. OpenNamedLog returns the registered writer, opening it on demand, and
 * UninitializeApplicationLogs closes them all and sets the registry to null, after which
 * OpenNamedLog throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Configuration;
using System.Diagnostics;

namespace SyriRen.Logging
{
    /// <summary>
    /// Provides static methods and properties to access (and work with) the logs available to the current application.  All logs
    /// defined within the standard named 'log' config file section SyriRen.Logging.LogSettings will be made available to the
    /// applicaiton.
    /// </summary>
    public class Logs
    {
        /// <summary>
        /// Keys compare case-sensitively; a name registered twice makes Add throw, which ends
        /// initialization after the earlier items are registered.
        /// </summary>
        private static Dictionary<string, ILog> m_logs;

        /// <summary>
        /// Private constructor to discourage construction of a logs object
        /// </summary>
        private Logs()
        {
        }

        static Logs()
        {
            m_logs = new Dictionary<string, ILog>();
        }

        /// <summary>
        /// Returns an ILog interface for the configured log with the matching name.  Note: the log returned will be opened.
        /// </summary>
        public static ILog OpenNamedLog(string logName)
        {
            // m_logs is null only after UninitializeApplicationLogs.
            if (m_logs == null)
            {
                throw new NullReferenceException(string.Format(CultureInfo.InvariantCulture,
                    "Unexpected {0} call after UninitializeApplicationLogs", MethodInfo.GetCurrentMethod().Name));
            }

            // Every caller receives the same instance, so a log opened here is shared across the
            // application.
            if (m_logs.ContainsKey(logName))
            {
                ILog log = m_logs[logName];
                if (!log.IsOpen)
                    log.Open();
                return log;
            }

            Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                "{0}: The named log '{1}' is not configured in the application configuration file.",
                MethodInfo.GetCurrentMethod().Name, logName));
            // Unknown names get a fresh, unregistered DebuggerLog with no name, no category
            // filter, no timestamps and level Info, so messages still reach an attached debugger.
            return new DebuggerLog();
        }

        /// <summary>
        /// Initializes the applications logs from the application configuration file.  The locationDictionary parameter supplies
        /// the directories that replace the $(variablename) conventions in the configured log paths
        /// </summary>
        public static void InitializeApplicationLogs(LogLocationDictionary locationDictionary)
        {
            try
            {
                // ConfigurationUserLevel.None opens the application's own configuration file, not
                // a per-user one.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                if (config == null)
                {
                    Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                                                        "{0}: ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None returned a null Configuration object!"
                                                        , MethodInfo.GetCurrentMethod().Name));
                }                
                else
                {
                    try
                    {
                        // The diagnostic listing of keys and sections has its own catch, so a
                        // failure while listing does not stop initialization.
                        Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                                                            "{0}: Local user config path: {1}\n",
                                                            MethodInfo.GetCurrentMethod().Name, config.FilePath));
                        foreach (string a in config.AppSettings.Settings.AllKeys)
                            Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                                                                "{0}, AppSettings Key: {1}\n",
                                                                MethodInfo.GetCurrentMethod().Name, a));


                        for (int i = 0; i < config.Sections.Count; i++)
                        {
                            ConfigurationSection section = config.Sections[i];
                            if (section != null)
                                Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                                                                    "{0}, Section {1}, name: {2}\n",
                                                                    MethodInfo.GetCurrentMethod().Name, i,
                                                                    section.SectionInformation.Name));
                        }
                    }
                    catch(Exception eTemp)
                    {
                        Debugger.Log(1, null, eTemp.ToString());
                    }
                    // The section is looked up by this exact name; when it is missing or of
                    // another type, the as cast yields null and the alternate configuration is
                    // tried.
                    LogSettings settings = config.Sections["SyriRen.Logging.LogSettings"] as LogSettings;

                    if (settings == null)
                    {
                        // The ApplicationDirectory entry must be in the dictionary;
                        // LogLocationDictionary does not add it, and a missing key throws
                        // KeyNotFoundException into the outer catch.
                        settings = AlternateAppConfigOpen(locationDictionary["ApplicationDirectory"]);
                    }
                    if (settings == null)
                    {
                        Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                                                            "{0}: config.Sections[\"SyriRen.Logging.LogSettings\"] as LogSettings returned a null LogSettings object!"
                                , MethodInfo.GetCurrentMethod().Name));
                    }
                    else
                    {
                        // An empty section only produces a debugger message, and no logs are
                        // registered.
                        if (settings.Logs.Count == 0)
                        {
                            Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                                                                "{0}: settings.Logs.Count == 0!",
                                                                MethodInfo.GetCurrentMethod().Name));
                        }

                        foreach (LogSettingsItem eachLog in settings.Logs)
                        {
                            string logName = eachLog.Name;
                            NamedLogSet entry = new NamedLogSet(eachLog);
                            // Each item gets its own category dictionary, shared by all its
                            // writers; a category name listed twice makes Add throw.
                            Dictionary<string, bool> logCategories = new Dictionary<string, bool>();

                            foreach (LogCategory category in eachLog.Categories)
                            {
                                logCategories.Add(category.Name, category.Enabled);
                            }

                            // Absent child elements still come back as default element objects, so
                            // presence is tested through ElementInformation rather than against
                            // null.
                            if (eachLog.FileLog.ElementInformation.IsPresent)
                            {
                                // The path variables are resolved before FileLog copies FullPath
                                // in its constructor.
                                eachLog.FileLog.CalculateFullPath(locationDictionary);

                                ILog fileLog = new FileLog(logName, eachLog.FileLog, logCategories);
                                entry.AddLog(fileLog);
                            }

                            if (eachLog.DebuggerLog.ElementInformation.IsPresent)
                            {
                                ILog debuggerLog = new DebuggerLog(logName, eachLog.DebuggerLog, logCategories);
                                entry.AddLog(debuggerLog);
                            }

                            if (eachLog.ConsoleLog.ElementInformation.IsPresent)
                            {
                                ILog consoleLog = new ConsoleLog(logName, eachLog.ConsoleLog, logCategories);
                                entry.AddLog(consoleLog);
                            }

                            if (eachLog.SystemEventLog.ElementInformation.IsPresent)
                            {
                                ILog sysEventLog = new SystemEventLog(logName, eachLog.SystemEventLog, logCategories);
                                entry.AddLog(sysEventLog);
                            }

                            if (eachLog.CustomLogs.ElementInformation.IsPresent)
                            {
                                foreach (CustomLogSettingsItem customLogger in eachLog.CustomLogs)
                                {
                                    try
                                    {
                                        // The whole name is passed to Type.GetType, so
                                        // "My.Ns.Sink, MyAssembly" is loaded from MyAssembly; a
                                        // name without an assembly part is searched for only in
                                        // the executing assembly and mscorlib.
                                        string[] typeParts = customLogger.Type.Split(',');
                                        if (typeParts.Length >= 1)
                                        {
                                            Type logType = Type.GetType(customLogger.Type.Trim());
                                            // The type needs a public constructor taking one
                                            // InitializeData argument; an unknown type, a failing
                                            // constructor or any other exception is logged to the
                                            // debugger and the entry is skipped, and an object
                                            // that is not an ILog is dropped without notice.
                                            ILog customLog = Activator.CreateInstance(logType, customLogger.InitializeData) as ILog;
                                            if (customLog != null)
                                                entry.AddLog(customLog);
                                        }
                                    }
                                    catch (Exception eTemp)
                                    {
                                        Debugger.Log(1, null, eTemp.ToString());
                                    }
                                }
                            }

                            // A single writer is registered directly, so callers get it without
                            // the NamedLogSet wrapper; with zero or several writers the set itself
                            // is registered.
                            if (entry.LogCount == 1)
                            {
                                m_logs.Add(entry.Name, entry.RemoveLogAt(0));
                            }
                            else
                            {
                                m_logs.Add(entry.Name, (ILog)entry);
                            }
                        }
                    }
                }
            }
            catch (Exception eTemp)
            {
                Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture,
                                                    "{0}.{1}: {2}",
                                                    MethodInfo.GetCurrentMethod().DeclaringType.FullName,
                                                    MethodInfo.GetCurrentMethod().Name,
                                                    eTemp));
                // After logging, the exception is thrown again to the caller; logs registered
                // before the failure stay in the registry.
                throw eTemp;
            }
        }

        private static LogSettings AlternateAppConfigOpen(string exePath)
        {
            LogSettings settings = null;
            try
            {
                // The default domain's friendly name is the executable file name, so C:\App and
                // tool.exe give C:\App\tool.exe, and OpenExeConfiguration then reads
                // tool.exe.config beside it.
                string fullPath = System.IO.Path.Combine(exePath, AppDomain.CurrentDomain.FriendlyName);
                Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture, "{0}, attempting to open {1}\n",
                                                    MethodInfo.GetCurrentMethod().Name, fullPath));
                Configuration config = ConfigurationManager.OpenExeConfiguration(fullPath);

                if (config != null)
                {
                    settings = config.Sections["SyriRen.Logging.LogSettings"] as LogSettings;
                }
            }
            catch (Exception eTemp)
            {
                Debugger.Log(1, null, string.Format(CultureInfo.InvariantCulture, "{0}: {1}\n",
                                                    MethodInfo.GetCurrentMethod().Name, eTemp));
                // Any failure yields null, which the caller reports through the debugger.
                settings = null;
            }

            return settings;
        }

        /// <summary>
        /// Closes the named logs.  This is generally called to properly release the logs as the application exits
        /// </summary>
        public static void UninitializeApplicationLogs()
        {
            if (m_logs != null)
            {
                foreach (KeyValuePair<string, ILog> eachLog in m_logs)
                {
                    // Only open logs are closed; for a DebuggerLog, IsOpen follows whether a
                    // debugger is logging.
                    if (eachLog.Value.IsOpen)
                    {
                        eachLog.Value.Close();
                    }
                }
                m_logs.Clear();
                // Setting the registry to null makes later OpenNamedLog calls throw instead of
                // returning closed logs.
                m_logs = null;
            }
        }
    }
}
