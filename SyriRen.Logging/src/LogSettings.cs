/*
 * The SyriRen.Logging.LogSettings configuration section: a collection of named log items
 * (<Logs><Log name="..."> ... </Log></Logs>) read by Logs.InitializeApplicationLogs.
 */
using System.Configuration;

namespace SyriRen.Logging
{
    /// <summary>
    /// Root configuration section holding the named log items.
    /// </summary>
    public class LogSettings : ConfigurationSection
    {
        [ConfigurationProperty("Logs", IsRequired = false)]
        public LogSettingsItems Logs
        {
            // The as cast gives null if the property holds anything other than LogSettingsItems.
            get { return this["Logs"] as LogSettingsItems; }
        }
    }

    /// <summary>
    /// Each child element becomes a LogSettingsItem.
    /// </summary>
    [ConfigurationCollection(typeof(LogSettingsItem))]
    public class LogSettingsItems : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new LogSettingsItem();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Log items are keyed by their Name.
            return ((LogSettingsItem)element).Name;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            // BasicMap, so Log elements sit directly under Logs with no add, remove or clear tags.
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "Log"; }
        }
    }
}
