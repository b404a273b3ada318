/*
 * The FileLog child of a log item: the file path (may hold $(name) variables from the
 * LogLocationDictionary), the size limit, timestamps and the minimum level.
 */
using System.ComponentModel;
using System.Configuration;

namespace SyriRen.Logging
{
    public class FileLogSettingsItem : ConfigurationElement
    {
        private string m_fullPath;

        [ConfigurationProperty("path", DefaultValue = "", IsKey = false, IsRequired = true)]
        [TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string Path
        {
            get { return (string)base["path"]; }
        }

        [ConfigurationProperty("maxSize", DefaultValue = int.MaxValue, IsKey = false, IsRequired = false)]
        public int MaxSize
        {
            get { return (int)base["maxSize"]; }
        }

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

        /// <summary>
        /// The configured path with its $(name) variables replaced; set by CalculateFullPath.
        /// </summary>
        public string FullPath
        {
            get { return m_fullPath ?? Path; }
        }

        public void CalculateFullPath(LogLocationDictionary locationDictionary)
        {
            string path = Path;
            foreach (var entry in locationDictionary)
                path = path.Replace("$(" + entry.Key + ")", entry.Value);
            m_fullPath = System.IO.Path.GetFullPath(path.Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }
    }
}
