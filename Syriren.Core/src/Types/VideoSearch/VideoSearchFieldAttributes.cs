using System;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>Display label of a FieldName.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VideoSearchFieldLabelAttribute : Attribute
    {
        public VideoSearchFieldLabelAttribute(string fieldLabel)
        {
            FieldLabel = fieldLabel;
        }

        public string FieldLabel { get; private set; }
    }

    /// <summary>Value type (FieldType) of a FieldName.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VideoSearchFieldTypeEnumAttribute : Attribute
    {
        public VideoSearchFieldTypeEnumAttribute(FieldType fieldTypeEnum)
        {
            FieldTypeEnum = fieldTypeEnum;
        }

        public FieldType FieldTypeEnum { get; private set; }
    }

    /// <summary>Name of a FieldType in the "type" attribute of a field element.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class XmlTypeForFieldTypeAttribute : Attribute
    {
        public XmlTypeForFieldTypeAttribute(string xmlTypeForFieldType)
        {
            XmlTypeForFieldType = xmlTypeForFieldType;
        }

        public string XmlTypeForFieldType { get; private set; }
    }
}
