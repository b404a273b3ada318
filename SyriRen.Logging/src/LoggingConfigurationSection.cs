/*
 * Declares two read-only configuration elements whose values come from XML attributes: one for the
 * operating-system event log output and one for console output. Each getter reads the loaded
 * attribute through the base indexer and falls back to the declared default when the attribute is
 * absent.
 */
using System.ComponentModel;
using System.Configuration;

namespace SyriRen.Logging
{
    #region SystemEventLog
    public class SystemEventLogSettingsItem : ConfigurationElement
    {
        /// <summary>
        /// String attributes go through a converter that removes surrounding whitespace before the
        /// value is returned.
        /// </summary>
        [ConfigurationProperty("logName", DefaultValue = "Application", IsKey = false, IsRequired = false),
        TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string LogName
        {
            get { return (string)base["logName"]; }
        }

        [ConfigurationProperty("machineName", DefaultValue = ".", IsKey = false, IsRequired = false),
        TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string MachineName
        {
            get { return (string)base["machineName"]; }
        }

        [ConfigurationProperty("source", DefaultValue = "", IsKey = false, IsRequired = false),
        TypeConverter(typeof (WhiteSpaceTrimStringConverter))]
        public string Source
        {
            get { return (string)base["source"]; }
        }

        /// <summary>
        /// Event log output defaults to Error, while console output below defaults to Info.
        /// </summary>
        [ConfigurationProperty("logLevel", DefaultValue = LogLevel.Error, IsKey = false, IsRequired = false)]
        public LogLevel LogLevel
        {
            get { return (LogLevel)base["logLevel"]; }
        }
    }
    #endregion
    public class ConsoleLogSettingsItem : ConfigurationElement
    {
        [ConfigurationProperty("useTimeStamp", DefaultValue = "true", IsKey = false, IsRequired = false)]
        public bool UseTimeStamp
        {
            get { return (bool)base["useTimeStamp"]; }
        }

        [ConfigurationProperty("logLevel", DefaultValue = LogLevel.Info, IsKey = false, IsRequired = false)]
        public LogLevel LogLevel
        {
            get { return (LogLevel)base["logLevel"]; }
        }
    }
}
