/*
 * Reads metadata from attributes on enum members to map video-search field names to labels, field
 * types, XML type names, class types and type converters. Each forward lookup gets the FieldInfo
 * for the given enum value and reads its first matching attribute. When the attribute is absent it
 * falls back to a default: the member's own name, FieldType.FieldNameOnly or null.
 * VideoSearchFieldClassAttribute, declared here, carries the Type that
 * GetVideoSearchFieldClassType returns.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// Stores one Type, fixed at construction, which GetVideoSearchFieldClassType reads back for a
    /// FieldType member.
    /// </summary>
    public class VideoSearchFieldClassAttribute : Attribute
    {
        private Type _fieldClassAttribute;
        public Type FieldClassAttribute
        {
            get { return _fieldClassAttribute; }
        }

        public VideoSearchFieldClassAttribute(Type fieldClassAttribute)
        {
            _fieldClassAttribute = fieldClassAttribute;
        }
    }

    public class VideoSearchEnumHelpers
    {
        /// <summary>
        /// Any parse failure, including null or an unknown name, returns null instead of throwing.
        /// Enum.Parse also accepts a numeric string, so "3" gives (FieldName)3 whether or not a
        /// member has that value.
        /// </summary>
        public static FieldName? GetFieldNameFromName(string value)
        {
            try
            {
                return (FieldName)Enum.Parse(typeof(FieldName), value);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string GetFieldLabelFromFieldName(FieldName value)
        {
            Type type = value.GetType();
            FieldInfo fi = type.GetField(value.ToString());
            VideoSearchFieldLabelAttribute[] attrs =
                fi.GetCustomAttributes(typeof(VideoSearchFieldLabelAttribute),
                                       false) as VideoSearchFieldLabelAttribute[];
            // Only the first matching attribute is used; without one, the member name itself is
            // the label.
            if (attrs.Length > 0) return attrs[0].FieldLabel;
            return value.ToString();
        }

        public static FieldType GetFieldTypeFromFieldName(FieldName value)
        {
            Type type = value.GetType();
            FieldInfo fi = type.GetField(value.ToString());
            VideoSearchFieldTypeEnumAttribute[] attrs =
                fi.GetCustomAttributes(typeof(VideoSearchFieldTypeEnumAttribute),
                                       false) as VideoSearchFieldTypeEnumAttribute[];
            if (attrs.Length > 0) return attrs[0].FieldTypeEnum;
            return FieldType.FieldNameOnly;
        }

        public static string GetXmlTypeForFieldType(FieldType value)
        {
            Type type = value.GetType();
            FieldInfo fi = type.GetField(value.ToString());
            XmlTypeForFieldTypeAttribute[] attrs =
                fi.GetCustomAttributes(typeof(XmlTypeForFieldTypeAttribute),
                                       false) as XmlTypeForFieldTypeAttribute[];
            if (attrs.Length > 0) return attrs[0].XmlTypeForFieldType;
            return value.ToString();
        }

        public static FieldType GetFieldTypeFromXmlType(string value)
        {
            // Reverse lookup that scans the public fields of FieldType. It returns the first
            // member whose XmlTypeForFieldType text equals value exactly, with a case-sensitive
            // comparison. An unmatched or null value yields FieldNameOnly, the same default that
            // GetFieldTypeFromFieldName uses.
            FieldInfo[] fieldInfos = typeof(FieldType).GetFields();
            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                XmlTypeForFieldTypeAttribute[] attrs =
                    fieldInfo.GetCustomAttributes(typeof (XmlTypeForFieldTypeAttribute),
                                                  false) as XmlTypeForFieldTypeAttribute[];
                if (attrs.Length > 0 && attrs[0].XmlTypeForFieldType == value)
                {
                    try
                    {
                        return (FieldType) Enum.Parse(typeof (FieldType), fieldInfo.Name);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return FieldType.FieldNameOnly;
        }

        public static Type GetVideoSearchFieldClassType(FieldType value)
        {
            Type type = value.GetType();
            FieldInfo fi = type.GetField(value.ToString());
            VideoSearchFieldClassAttribute[] attrs =
                fi.GetCustomAttributes(typeof(VideoSearchFieldClassAttribute),
                                       false) as VideoSearchFieldClassAttribute[];
            // Returns null, not a default type, when the member has no class attribute.
            if (attrs.Length > 0) return attrs[0].FieldClassAttribute;
            return null;
        }

        public static TypeConverter CreateTypeConverterForFieldType(FieldType value)
        {
            TypeConverter converter = null;
            Type type = value.GetType();
            FieldInfo fi = type.GetField(value.ToString());
            TypeConverterAttribute[] attrs =
                fi.GetCustomAttributes(typeof(TypeConverterAttribute),false) as TypeConverterAttribute[];
            if(attrs != null && attrs.Length > 0)
            {
                // TypeConverterAttribute holds the converter only as a type name, which
                // Type.GetType resolves. If the name cannot be resolved, or the type is not a
                // TypeConverter, the result stays null. Each call creates a new converter
                // instance.
                Type classType = Type.GetType(attrs[0].ConverterTypeName);
                if(classType != null)
                {
                    converter = Activator.CreateInstance(classType) as TypeConverter;
                }
            }
            return converter;
        }
    }
}
