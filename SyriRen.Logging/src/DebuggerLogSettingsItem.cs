/*
 * Exposes the debugger output's two optional attributes: whether timestamps are used, defaulting
 * to true, and the minimum log level, defaulting to Info.
 */
using System.Configuration;

namespace SyriRen.Logging
{
    public class DebuggerLogSettingsItem : ConfigurationElement
    {
        [ConfigurationProperty("useTimeStamp", DefaultValue = "true", IsKey = false, IsRequired = false)]

        public bool UseTimeStamp
        {
            // The string default "true" is converted to bool when the property is defined, so the
            // cast holds when the attribute is absent.
            get { return (bool)base["useTimeStamp"]; }
            
        }

        [ConfigurationProperty("logLevel", DefaultValue = LogLevel.Info, IsKey = false, IsRequired = false)]
        public LogLevel LogLevel
        {
            get { return (LogLevel)base["logLevel"]; }
         }

    }    
}
