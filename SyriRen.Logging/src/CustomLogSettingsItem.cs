/*
 * Reads one custom log output from configuration: a required name and type, optional setup data, a
 * timestamp flag and a minimum level. Each getter reads its attribute through the base indexer, so
 * it returns the parsed value or the declared default.
 */
using System;
using System.ComponentModel;
using System.Configuration;

namespace SyriRen.Logging
{
    public class CustomLogSettingsItem : ConfigurationElement
    {
        /// <summary>
        /// Leading and trailing spaces are trimmed on load, so " Sink " and "Sink" give the same
        /// name, which the collection uses as its key.
        /// </summary>
        [ConfigurationProperty("name", DefaultValue = "", IsKey = false, IsRequired = true)]
        [TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string Name
        {
            get { return (string)base["name"]; }

        }

        [ConfigurationProperty("type", DefaultValue = "", IsKey = false, IsRequired = true)]
        [TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string Type
        {
            get { return (string)base["type"]; }

        }

        [ConfigurationProperty("initializeData", DefaultValue = "", IsKey = false, IsRequired = false)]
        [TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string InitializeData
        {
            get { return (string)base["initializeData"]; }

        }
        [ConfigurationProperty("useTimeStamp", DefaultValue = "true", IsKey = false, IsRequired = false)]

        public bool UseTimeStamp
        {
            get { return (bool)base["useTimeStamp"]; }

        }

        /// <summary>
        /// An absent attribute yields Info, so Verbose output stays off unless set.
        /// </summary>
        [ConfigurationProperty("logLevel", DefaultValue = LogLevel.Info, IsKey = false, IsRequired = false)]
        public LogLevel LogLevel
        {
            get { return (LogLevel)base["logLevel"]; }
        }

    }    
}
