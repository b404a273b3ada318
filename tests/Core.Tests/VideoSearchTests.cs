/*
 * Builds video search criteria as typed fields and sets range bounds from their XML text. It then
 * reads the bounds back as typed values and as text. A second test creates fields from FieldName
 * values and checks their types, names, labels and XML types. It also checks the converters that
 * turn boolean and base64 values into text and back.
 */
using System;
using Syriren.Core.Interfaces.VideoSearch;
using Syriren.Core.Types.VideoSearch;
using Xunit;

namespace Core.Tests
{
    public class VideoSearchTests
    {
        [Fact]
        public void CriteriaFieldsReadAndWriteTheirXmlForms()
        {
            // As the query packet reads criteria: a field per "type" attribute, bounds from their text.
            VideoSearchFieldCollection<VideoSearchDataField> criteria = new VideoSearchFieldCollection<VideoSearchDataField>();
            // The XML type name picks the field's value type; 'dateTime' gives a DateTime range
            // field.
            VideoSearchDataField start = criteria.AddNew("dateTime");
            // Name is set after creation, and the FieldName lookups below find fields by it.
            start.Name = "StartTime";
            IVideoSearchDataRangeField startRange = (IVideoSearchDataRangeField)start;
            // An ISO 8601 time ending in Z, kept as UTC.
            startRange.SetMinInclusiveFromString("2008-05-01T10:00:00Z");
            // Duration fields take XML durations: PT1M30S is 1 minute 30 seconds, that is 90
            // seconds.
            VideoSearchDataField duration = criteria.AddNew("duration");
            duration.Name = "Duration";
            ((IVideoSearchDataRangeField)duration).SetMaxInclusiveFromString("PT1M30S");
            VideoSearchDataField size = criteria.AddNew("long");
            size.Name = "FileSize";
            ((IVideoSearchDataRangeField)size).SetMinInclusiveFromString("1234");
            VideoSearchDataField ratio = criteria.AddNew("float");
            ratio.Name = "AmountOfMotionRatio";
            ((IVideoSearchDataRangeField)ratio).SetMaxInclusiveFromString("0.25");

            DateTime? min = (criteria[FieldName.StartTime] as VideoSearchDataRangeField<DateTime?>).MinInclusive;
            Assert.Equal(new DateTime(2008, 5, 1, 10, 0, 0, DateTimeKind.Utc), min);
            Assert.Equal(DateTimeKind.Utc, min.Value.Kind);
            // The text written back matches the text read in.
            Assert.Equal("2008-05-01T10:00:00Z", startRange.MinInclusiveToString());
            // A bound never set gives null rather than text.
            Assert.Null(startRange.MaxInclusiveToString());
            Assert.Equal(TimeSpan.FromSeconds(90), (criteria[FieldName.Duration] as VideoSearchDataRangeField<TimeSpan?>).MaxInclusive);
            Assert.Equal("PT1M30S", ((IVideoSearchDataRangeField)duration).MaxInclusiveToString());
            Assert.Equal(1234L, (criteria[FieldName.FileSize] as VideoSearchDataRangeField<long?>).MinInclusive);
            Assert.Equal(0.25f, (criteria[FieldName.AmountOfMotionRatio] as VideoSearchDataRangeField<float?>).MaxInclusive);
            // No Protected field was added, so the lookup gives null.
            Assert.Null(criteria[FieldName.Protected]);
        }

        [Fact]
        public void FieldNamesGiveTheirTypedFieldsAndXmlTypes()
        {
            VideoSearchFieldCollection<VideoSearchDataField> fields = new VideoSearchFieldCollection<VideoSearchDataField>();
            // Created from a FieldName, the field gets its value type, Name and display Label from
            // that name.
            VideoSearchDataField startTime = fields.AddNew(FieldName.StartTime);
            Assert.IsType<VideoSearchDataRangeField<DateTime?>>(startTime);
            Assert.Equal("StartTime", startTime.Name);
            Assert.Equal("Start Time", startTime.Label);
            Assert.Equal("dateTime", VideoSearchEnumHelpers.GetXmlTypeForFieldType(startTime.Type));
            // Protected gets a plain field, not a range field, and so does a name-only field.
            Assert.IsType<VideoSearchDataField>(fields.AddNew(FieldName.Protected));
            Assert.IsType<VideoSearchDataField>(fields.AddNewNameOnlyField(FieldName.Thumbnail));
            // Lookup returns the same instance that AddNew created.
            Assert.Same(startTime, fields[FieldName.StartTime]);

            var boolConverter = VideoSearchEnumHelpers.CreateTypeConverterForFieldType(FieldType.BooleanType);
            // The boolean converter reads '1' as true and writes false as '0'.
            Assert.Equal(true, boolConverter.ConvertFromInvariantString("1"));
            Assert.Equal("0", boolConverter.ConvertToInvariantString(false));
            var base64Converter = VideoSearchEnumHelpers.CreateTypeConverterForFieldType(FieldType.Base64BinaryType);
            // Base64 groups bits by six: bytes 1, 2, 3 are 000000 010000 001000 000011, which are
            // the letters A, Q, I, D.
            Assert.Equal("AQID", base64Converter.ConvertToInvariantString(new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, base64Converter.ConvertFromInvariantString("AQID"));
        }
    }
}
