/*
 * Exposes one named log definition from the configuration section: a required key name and
 * optional child elements for categories, file, debugger, console, system-event and custom logs.
 * Logs.InitializeApplicationLogs reads each item, turns Categories into a name-to-enabled
 * dictionary and builds one writer for each child element whose ElementInformation.IsPresent is
 * true.
 */
using System.Configuration;
using System.ComponentModel;

namespace SyriRen.Logging
{
    /// <summary>
    /// Log settings
    /// </summary>
    public class LogSettingsItem : ConfigurationElement
    {
	    /// <summary>
	    /// IsKey makes the name the item's identity in its collection, and
	    /// Logs.InitializeApplicationLogs passes this value as the name of every writer it builds
	    /// for the item.
	    /// </summary>
	    [ConfigurationProperty("name", DefaultValue="", IsKey=true, IsRequired=true)]
        [TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string Name
        {
            get { return (string)this["name"]; }
        }

	    [ConfigurationProperty("Categories", IsRequired=false)]
        public LogCategories Categories
        {
            get { return this["Categories"] as LogCategories; }
        }

        [ConfigurationProperty("FileLog", IsRequired = false)]
        public FileLogSettingsItem FileLog
        {
            get { return this["FileLog"] as FileLogSettingsItem; }
        }

        [ConfigurationProperty("DebuggerLog", DefaultValue = null, IsRequired = false)]
        public DebuggerLogSettingsItem DebuggerLog
        {
            get { return this["DebuggerLog"] as DebuggerLogSettingsItem; }
        }

        [ConfigurationProperty("ConsoleLog", IsRequired = false)]
        public ConsoleLogSettingsItem ConsoleLog
        {
            get { return this["ConsoleLog"] as ConsoleLogSettingsItem; }
        }

        [ConfigurationProperty("SystemEventLog", IsRequired = false)]
        public SystemEventLogSettingsItem SystemEventLog
        {
            get { return this["SystemEventLog"] as SystemEventLogSettingsItem; }
        }

        [ConfigurationProperty("CustomLogs", IsRequired = false)]
        public CustomLogSettingsItems CustomLogs
        {
            get { return this["CustomLogs"] as CustomLogSettingsItems; }
        }
    }
}
