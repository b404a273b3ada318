/*
 * Holds the list of custom log outputs, building a CustomLogSettingsItem for each CustomLog child
 * element and keying entries by their trimmed name. As a BasicMap, entries are added only through
 * CustomLog elements, without add, remove or clear markup.
 */
using System.Configuration;


namespace SyriRen.Logging
{
    [ConfigurationCollection(typeof(CustomLogSettingsItem))]
    public class CustomLogSettingsItems : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new CustomLogSettingsItem();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries with equal names collide on this key.
            return ((CustomLogSettingsItem)element).Name;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMap;
            }
        }

        protected override string ElementName
        {
            get
            {
                return "CustomLog";
            }
        }

        public new CustomLogSettingsItem this[int index]
        {
            get
            {
               // Positions follow document order; an out-of-range index is left to BaseGet.
               return (CustomLogSettingsItem)BaseGet(index);
            }
                      
        }

    }    
}
