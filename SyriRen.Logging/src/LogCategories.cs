/*
 * The Categories child of a log item: <Category name="XMPP" enabled="true"/> entries. FileLog and
 * DebuggerLog drop a message whose category is not listed as enabled.
 */
using System.ComponentModel;
using System.Configuration;

namespace SyriRen.Logging
{
    /// <summary>
    /// Tells the configuration system that LogCategory is the type of each child element.
    /// </summary>
    [ConfigurationCollection(typeof(LogCategory))]
    public class LogCategories : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            // Called for each Category element read from the configuration.
            return new LogCategory();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by their trimmed name.
            return ((LogCategory)element).Name;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            // BasicMap means Category elements appear directly, with no add, remove or clear tags.
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "Category"; }
        }
    }

    public class LogCategory : ConfigurationElement
    {
        [ConfigurationProperty("name", DefaultValue = "", IsKey = true, IsRequired = true)]
        [TypeConverter(typeof(WhiteSpaceTrimStringConverter))]
        public string Name
        {
            get { return (string)base["name"]; }
        }

        /// <summary>
        /// An entry without the enabled attribute counts as enabled.
        /// </summary>
        [ConfigurationProperty("enabled", DefaultValue = "true", IsKey = false, IsRequired = false)]
        public bool Enabled
        {
            get { return (bool)base["enabled"]; }
        }
    }
}
