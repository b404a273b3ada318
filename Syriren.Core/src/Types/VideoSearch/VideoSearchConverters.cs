/*
 * Converts video search values to and from XML Schema text. For its own work, the abstract base
 * accepts only strings as input and as output. A string is trimmed and passed to FromXml. A
 * non-null value asked for as a string goes to ToXml. Anything else falls back to TypeConverter.
 * Each subclass supplies the pair for one type, using XmlConvert or Base64.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// Base of the converters between search values and their XSD lexical forms.
    /// </summary>
    public abstract class VideoSearchXmlConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            // Trimming lets values with surrounding whitespace from XML text parse. Non-string
            // input goes to the base, which throws for types it cannot convert.
            return text != null ? FromXml(text.Trim()) : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null value or a non-string target takes the base path.
            return destinationType == typeof(string) && value != null ? ToXml(value) : base.ConvertTo(context, culture, value, destinationType);
        }

        protected abstract object FromXml(string text);
        protected abstract string ToXml(object value);
    }

    /// <summary>xs:dateTime</summary>
    public class VideoSearchDateTimeConverter : VideoSearchXmlConverter
    {
        protected override object FromXml(string text)
        {
            // RoundtripKind keeps the UTC, local or unspecified kind of the parsed time, so
            // writing it back gives the same form.
            return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
        }

        protected override string ToXml(object value)
        {
            return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
        }
    }

    /// <summary>xs:duration (e.g. PT1M30S)</summary>
    public class VideoSearchDurationConverter : VideoSearchXmlConverter
    {
        protected override object FromXml(string text)
        {
            return XmlConvert.ToTimeSpan(text);
        }

        protected override string ToXml(object value)
        {
            return XmlConvert.ToString((TimeSpan)value);
        }
    }

    /// <summary>xs:boolean, written as 1 or 0 like the result items.</summary>
    public class VideoSearchBoolConverter : VideoSearchXmlConverter
    {
        protected override object FromXml(string text)
        {
            // XmlConvert accepts true, false, 1 and 0, so both written forms read back.
            return XmlConvert.ToBoolean(text);
        }

        protected override string ToXml(object value)
        {
            return (bool)value ? "1" : "0";
        }
    }

    /// <summary>xs:base64Binary</summary>
    public class VideoSearchBase64Converter : VideoSearchXmlConverter
    {
        protected override object FromXml(string text)
        {
            // Invalid Base64 text throws FormatException.
            return Convert.FromBase64String(text);
        }

        protected override string ToXml(object value)
        {
            return Convert.ToBase64String((byte[])value);
        }
    }
}
