/*
 * Lists the searchable video fields. Each member carries two attributes: a display label, and the
 * FieldType that decides how its value is typed. The field collection's AddNew(FieldName) sets a
 * field's Name to the member name and takes its type and label from VideoSearchEnumHelpers.
 */
namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// Names of the video search fields; a field's name on the wire is the member's name.
    /// </summary>
    public enum FieldName
    {
        /// <summary>
        /// Members have no explicit numbers, so they count from zero in declaration order.
        /// Inserting one shifts every later value.
        /// </summary>
        [VideoSearchFieldLabel("Id")]
        [VideoSearchFieldTypeEnum(FieldType.StringType)]
        Id,
        [VideoSearchFieldLabel("MAC Address")]
        [VideoSearchFieldTypeEnum(FieldType.StringType)]
        Mac,
        [VideoSearchFieldLabel("Camera")]
        [VideoSearchFieldTypeEnum(FieldType.StringType)]
        Camera,
        [VideoSearchFieldLabel("Camera Id")]
        [VideoSearchFieldTypeEnum(FieldType.StringType)]
        CameraId,
        /// <summary>
        /// Shares the label Camera with the Camera member, but it is a multi-select list type
        /// rather than a string.
        /// </summary>
        [VideoSearchFieldLabel("Camera")]
        [VideoSearchFieldTypeEnum(FieldType.ListMultiType)]
        CameraMacAddress,
        [VideoSearchFieldLabel("Camera Name")]
        [VideoSearchFieldTypeEnum(FieldType.StringType)]
        CameraName,
        [VideoSearchFieldLabel("Start Time")]
        [VideoSearchFieldTypeEnum(FieldType.DateTimeType)]
        StartTime,
        [VideoSearchFieldLabel("Duration")]
        [VideoSearchFieldTypeEnum(FieldType.DurationType)]
        Duration,
        /// <summary>
        /// Typed as a duration, like Duration, rather than as a number.
        /// </summary>
        [VideoSearchFieldLabel("Amount of Motion")]
        [VideoSearchFieldTypeEnum(FieldType.DurationType)]
        AmountOfMotion,
        [VideoSearchFieldLabel("Amount of Motion Ratio")]
        [VideoSearchFieldTypeEnum(FieldType.FloatType)]
        AmountOfMotionRatio,
        [VideoSearchFieldLabel("File Size")]
        [VideoSearchFieldTypeEnum(FieldType.LongType)]
        FileSize,
        [VideoSearchFieldLabel("Bytes per Second")]
        [VideoSearchFieldTypeEnum(FieldType.FloatType)]
        BytesPerSecond,
        [VideoSearchFieldLabel("Protected")]
        [VideoSearchFieldTypeEnum(FieldType.BooleanType)]
        Protected,
        [VideoSearchFieldLabel("Triggered Alert")]
        [VideoSearchFieldTypeEnum(FieldType.BooleanType)]
        TriggeredAlert,
        [VideoSearchFieldLabel("Description")]
        [VideoSearchFieldTypeEnum(FieldType.StringType)]
        Description,
        [VideoSearchFieldLabel("Thumbnail")]
        [VideoSearchFieldTypeEnum(FieldType.Base64BinaryType)]
        Thumbnail,
        /// <summary>
        /// The member is VideoTitle while its label is Title, so the field's Name is VideoTitle.
        /// </summary>
        [VideoSearchFieldLabel("Title")]
        [VideoSearchFieldTypeEnum(FieldType.StringType)]
        VideoTitle
    }
}
