/*
 * A range field whose bounds are typed as T and read or written as text through a converter. The
 * field's FieldType picks that converter through VideoSearchEnumHelpers. Otherwise it falls back
 * to the default converter for T, or for T's underlying type when T is nullable.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Syriren.Core.Interfaces.VideoSearch;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// A search field with an inclusive range; the bounds are read and written with the converter
    /// of the field's FieldType.
    /// </summary>
    public class VideoSearchDataRangeField<T> : VideoSearchDataField, IVideoSearchDataRangeField
    {
        public T MinInclusive { get; set; }
        public T MaxInclusive { get; set; }

        public string MinInclusiveToString()
        {
            return ToXml(MinInclusive);
        }

        public string MaxInclusiveToString()
        {
            return ToXml(MaxInclusive);
        }

        public void SetMinInclusiveFromString(string value)
        {
            MinInclusive = FromXml(value);
        }

        public void SetMaxInclusiveFromString(string value)
        {
            MaxInclusive = FromXml(value);
        }

        private static Type ValueType
        {
            // For int? this gives int, so the converter and the type check see the plain type.
            get { return Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T); }
        }

        private TypeConverter Converter
        {
            get { return VideoSearchEnumHelpers.CreateTypeConverterForFieldType(Type) ?? TypeDescriptor.GetConverter(ValueType); }
        }

        private string ToXml(T value)
        {
            // An unset nullable bound is written as null rather than as text.
            if (value == null)
                return null;
            return Converter.ConvertToInvariantString(value);
        }

        private T FromXml(string text)
        {
            if (string.IsNullOrEmpty(text))
                return default(T);
            object value = Converter.ConvertFromInvariantString(text);
            // A converted value of another type, e.g. a long for an int bound, is changed to
            // ValueType with the invariant culture before the cast.
            if (value != null && !ValueType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, ValueType, CultureInfo.InvariantCulture);
            return (T)value;
        }
    }
}
