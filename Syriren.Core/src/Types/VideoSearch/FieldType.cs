/*
 * Lists the kinds of field a video search can hold, and tags each kind with three facts in
 * attributes: the field class that represents it, the TypeConverter for its value (where one is
 * given), and the type name it uses in XML. The explicit numbers fix each member's integer value,
 * so reordering or inserting members does not change the value of existing ones.
 */
namespace Syriren.Core.Types.VideoSearch
{
    using System;
    using System.ComponentModel;

    public enum FieldType
    {
        /// <summary>
        /// This is the only member mapped to the base VideoSearchField rather than a data field
        /// class, and it has no TypeConverter.
        /// </summary>
        [VideoSearchFieldClass(typeof(VideoSearchField))]
        [XmlTypeForFieldType("nameOnly")]
        FieldNameOnly = 0,
        [TypeConverter(typeof(StringConverter))]
        [VideoSearchFieldClass(typeof(VideoSearchDataField))]
        [XmlTypeForFieldType("string")]
        StringType = 1,
        /// <summary>
        /// Date, duration and numeric kinds use VideoSearchDataRangeField over the nullable form of
        /// their value type. String, boolean, base64 and list kinds use the plain
        /// VideoSearchDataField instead.
        /// </summary>
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<DateTime?>))]
        [TypeConverter(typeof(VideoSearchDateTimeConverter))]
        [XmlTypeForFieldType("dateTime")]
        DateTimeType = 2,
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<TimeSpan?>))]
        [TypeConverter(typeof(VideoSearchDurationConverter))]
        [XmlTypeForFieldType("duration")]
        DurationType = 3,
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<int?>))]
        [TypeConverter(typeof(Int32Converter))]
        [XmlTypeForFieldType("int")]
        IntType = 4,
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<uint?>))]
        [TypeConverter(typeof(UInt32Converter))]
        [XmlTypeForFieldType("unsignedInt")]
        UIntType = 5,
        /// <summary>
        /// The attributes here are in a different order than on other members, but C# attributes
        /// carry no meaning from their order.
        /// </summary>
        [TypeConverter(typeof(Int64Converter))]
        [XmlTypeForFieldType("long")]
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<long?>))]
        LongType = 6,
        [TypeConverter(typeof(UInt64Converter))]
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<ulong?>))]
        [XmlTypeForFieldType("unsignedLong")]
        ULongType = 7,
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<float?>))]
        [TypeConverter(typeof(SingleConverter))]
        [XmlTypeForFieldType("float")]
        FloatType = 8,
        [VideoSearchFieldClass(typeof(VideoSearchDataRangeField<double?>))]
        [TypeConverter(typeof(DoubleConverter))]
        [XmlTypeForFieldType("double")]
        DoubleType = 9,
        [VideoSearchFieldClass(typeof(VideoSearchDataField))]
        [TypeConverter(typeof(VideoSearchBoolConverter))]
        [XmlTypeForFieldType("boolean")]
        BooleanType = 10,
        [VideoSearchFieldClass(typeof(VideoSearchDataField))]
        [TypeConverter(typeof(VideoSearchBase64Converter))]
        [XmlTypeForFieldType("base64Binary")]
        Base64BinaryType = 11,
        /// <summary>
        /// Like FieldNameOnly, this member has no TypeConverter. Its XML name "list-multi" is not
        /// an XML Schema built-in type, unlike the names given for the scalar kinds.
        /// </summary>
        [VideoSearchFieldClass(typeof(VideoSearchDataField))]
        [XmlTypeForFieldType("list-multi")]
        ListMultiType = 12
    }
}
