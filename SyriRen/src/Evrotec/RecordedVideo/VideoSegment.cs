/*
 * Models one recorded video clip as a start FILETIME, a duration and an amount of motion in 100 ns
 * units, a file size and a packed flag word. It moves that data between three forms: an XML index
 * element (CreateFromXmlReader through ReadFromXml, and WriteToXml), a space-separated file name
 * (built by FileName, parsed back by CreateFromFileInfo through the TryParse helpers), and typed
 * properties. The flag word holds four boolean bits, a four-bit segment type in bits 4 to 7, and a
 * display bit that PersistedFlags strips, so neither the XML nor the file name keeps that bit.
 * Times, ratios and rates are computed from the stored fields on every read.
 */
using System.IO;

namespace SyriRen.Evrotec.RecordedVideo
{
    using System;
    using System.Xml;
    using System.Globalization;

    public class VideoSegment {
        /// <summary>
        /// Packed bits laid out by VideoSegmentFlags; the segment type sits in the 0xF0 nibble and
        /// is decoded through SegmentType.
        /// </summary>
        private VideoSegmentFlags m_flags;
        /// <summary>
        /// FILETIME ticks, converted to a local DateTime by StartTime; it is -1 only when the
        /// private constructor ran and no start attribute was read.
        /// </summary>
        private long m_startFileTime;
        private long m_duration100ns; // video duration, in 100-nanosecond increments (10,000 ticks)
        /// <summary>
        /// Motion time within the segment, in the same 100 ns unit as the duration, which lets
        /// AmountOfMotionRatio divide them directly.
        /// </summary>
        private long m_amountOfMotion100ns;
        /// <summary>
        /// Zero unless set, read from XML, or taken from an existing file in CreateFromFileInfo.
        /// </summary>
        private long m_fileSizeBytes;

        /// <summary>
        /// Used only by CreateFromXmlReader, so any attribute missing from the XML keeps these
        /// defaults; m_flags stays 0, which reads as VideoSegmentType.Unknown with every boolean
        /// flag false.
        /// </summary>
        private VideoSegment() {
            m_startFileTime = -1;
            m_duration100ns = 0;
            m_amountOfMotion100ns = 0;
            m_fileSizeBytes = 0;
        }

        /// <summary>
        /// Leaves duration, motion, size and flags at zero, so SegmentType is Unknown and
        /// FileExtension yields wmv until the caller sets more.
        /// </summary>
        public VideoSegment(long startFileTime) {
            StartFileTime = startFileTime;
        }

        public VideoSegment(long startFileTime, long durationIn100ns, long amountOfMotionIn100ns, long fileSizeInBytes, 
                            bool isProtected, bool hasThumbnail, bool triggeredEmailAlert, bool isUploadedOnline, VideoSegmentType segmentType) {
            m_startFileTime = startFileTime;
            m_duration100ns = durationIn100ns;
            m_amountOfMotion100ns = amountOfMotionIn100ns;
            m_fileSizeBytes = fileSizeInBytes;
            // Boolean flags are set one bit at a time on top of m_flags, which is still zero here;
            // SegmentType then packs the type into bits 4 to 7, e.g. H264InMP4 (2) becomes 2 << 4
            // = 0x20.
            IsProtected = isProtected;
            HasThumbnail = hasThumbnail;
            TriggeredEmailAlert = triggeredEmailAlert;
            IsUploadedOnline = isUploadedOnline;
            SegmentType = segmentType;
        }

        public VideoSegment Clone() {
            // Every field is a long or an enum, so the shallow copy shares no state with the
            // original.
            return (VideoSegment)MemberwiseClone();
        }

        public static VideoSegment CreateFromXmlReader(XmlReader reader) {
            // ReadFromXml reads only attributes of the element the reader is already on and does
            // not move the reader, so the caller positions it and advances past the element.
            VideoSegment newSegment = new VideoSegment();
            newSegment.ReadFromXml(reader);
            return newSegment;
        }

        /// <summary>
        /// Create VideoSegment from a File Info object
        /// Processes the file name for extracting out the Video Segment information
        /// </summary>
        /// <param name="file">File Info object</param>
        /// <param name="dayLocalTime">The category that this video segment file existed in - expressed in local time for this recorder</param>
        /// <returns>Video Segment object created after processing the file information</returns>
        public static VideoSegment CreateFromFileInfo(System.IO.FileInfo file, DateTime dayLocalTime)
        {
            // A null file, a name not in the WVS form, or any token that fails to parse all lead
            // to the null return at the end.
            if (file != null)
            {
                    string extension = file.Extension;
                    string name = Path.GetFileNameWithoutExtension(file.Name);

                    // Example: a name built by FileName such as "WVS S143005.1234567+0100 D60000
                    // A1500 F33 E.mp4" loses its extension and splits into six tokens: WVS, the S
                    // start, D duration, A motion, F flags and the trailing E.
                    string[] segmentParts = name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // Only tokens 0 to 4 are examined; a sixth token must exist but its content is
                    // ignored, and the extension plays no part, so the segment type comes only
                    // from the F token.
                    if (segmentParts != null && segmentParts.Length >= 6 && segmentParts[0] == "WVS")
                    {
                        DateTime recordedStartTime = DateTime.FromFileTime(0);
                        long durationMs = 0;
                        long amountOfMotionMs = 0;
                        uint persistedFlags = 0;

                        // Each parse runs only if all earlier ones succeeded, so the first failure
                        // skips the rest and the method falls through to return null.
                        bool parsedAllParts = true;

                        if (parsedAllParts)
                        {
                            // Be conservative in detecting bad filenames, or we might wrongly
                            // delete valid recordings during our cleanup.
                            parsedAllParts = TryParseStartTimeFromFileNamePart(segmentParts[1],
                                dayLocalTime, out recordedStartTime);
                        }
                        if (parsedAllParts)
                        {
                            parsedAllParts = TryParseDurationFromFileNamePart(segmentParts[2],
                                out durationMs);
                        }
                        if (parsedAllParts)
                        {
                            parsedAllParts = TryParseAmountOfMotionFromFileNamePart(segmentParts[3],
                                out amountOfMotionMs);
                        }
                        if (parsedAllParts)
                        {
                            parsedAllParts = TryParseFlagsFromFileNamePart(segmentParts[4], 
                                out persistedFlags);
                        }

                        if (parsedAllParts)
                        {
                            // With the example name, D60000 and A1500 become 600,000,000 and
                            // 15,000,000 units of 100 ns, and F33 is 0x21, i.e. HasThumbnail plus
                            // type 2 (H264InMP4).
                            VideoSegment newSegment = new VideoSegment(recordedStartTime.ToFileTime());
                            newSegment.m_duration100ns = durationMs * 10000L;
                            newSegment.m_amountOfMotion100ns = amountOfMotionMs * 10000L;
                            newSegment.m_flags = (VideoSegmentFlags)persistedFlags;

                            // When the file does not exist the size stays 0 while every other
                            // field still comes from the name.
                            if (file.Exists)
                            {
                                newSegment.m_fileSizeBytes = file.Length;
                            }
                            return newSegment;
                        }
                    }
                }
            return null;
        }

        // D-22022 - file name parsing for new file naming convention
        private static bool TryParseStartTimeFromFileNamePart(string startTimePart, DateTime dayLocalTime, 
            out DateTime startTime)
        {
            // Failure paths leave this placeholder value, which the caller does not use because
            // false is returned.
            startTime = DateTime.FromFileTime(0);
            // Tokens shorter than 12 characters are rejected before parsing; the token holds only
            // time of day and offset, so the calendar date is taken entirely from dayLocalTime,
            // formatted with the invariant culture.
            if (startTimePart != null && startTimePart.Length >= 12 && startTimePart[0] == 'S') //HHmmss.fff + 'S'
            {
                // Construct a DateTime from component strings in the file name
                string startTimeString = String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd} {1}", 
                    dayLocalTime, startTimePart.Substring(1));

                // FFFFFFF accepts zero to seven fractional digits, covering the seven FileName
                // writes; NoCurrentDateDefault stops the parser from filling in today's date, and
                // a parsed offset makes the result convert to the machine's local time.
                return DateTime.TryParseExact(startTimeString, "yyyy-MM-dd HHmmss.FFFFFFFzzzz", CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeLocal | DateTimeStyles.NoCurrentDateDefault, out startTime);
            }
            return false;
        }

        private static bool TryParseDurationFromFileNamePart(string durationPart, out long durationMs)
        {
            durationMs = 0;
            // The token must be 'D' followed by at least one character; NumberStyles.Integer also
            // allows a leading sign, and values outside the long range fail rather than wrap.
            if (durationPart != null && durationPart.Length > 1 && durationPart[0] == 'D')
            {
                return long.TryParse(durationPart.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out durationMs);
            }
            return false;
        }

        private static bool TryParseAmountOfMotionFromFileNamePart(string amountOfMotionPart, out long amountOfMotionMs)
        {
            amountOfMotionMs = 0;
            // Same rules as the duration token with an 'A' prefix; the number is milliseconds of
            // motion.
            if (amountOfMotionPart != null && amountOfMotionPart.Length > 1 && amountOfMotionPart[0] == 'A')
            {
                return long.TryParse(amountOfMotionPart.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out amountOfMotionMs);
            }
            return false;
        }

        private static bool TryParseFlagsFromFileNamePart(string flagsPart, out uint flags)
        {
            flags = 0;
            // Parsed as uint, so a minus sign or a value above 4,294,967,295 rejects the whole
            // file name.
            if (flagsPart != null && flagsPart.Length > 1 && flagsPart[0] == 'F')
            {
                return uint.TryParse(flagsPart.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture,
                    out flags);
            }
            return false;
        }

        private void ReadFromXml(XmlReader reader) {
            // GetAttribute returns null for a missing attribute, which keeps the
            // private-constructor default; a present but malformed number makes XmlConvert throw
            // instead.
            string attrFlags = reader.GetAttribute("flags");
            string attrStart = reader.GetAttribute("start");
            string attrDuration = reader.GetAttribute("duration");
            string attrAmountOfMotion = reader.GetAttribute("amountOfMotion");
            string attrSize = reader.GetAttribute("size");

            if (attrFlags != null) {
                // The raw value is stored unchanged, so type bits and any bits not named in
                // VideoSegmentFlags are kept.
                m_flags = (VideoSegmentFlags)XmlConvert.ToUInt32(attrFlags);
            }
            if (attrStart != null) {
                m_startFileTime = XmlConvert.ToInt64(attrStart);
            }
            if (attrDuration != null) {
                m_duration100ns = XmlConvert.ToInt64(attrDuration);
            }
            if (attrAmountOfMotion != null) {
                m_amountOfMotion100ns = XmlConvert.ToInt64(attrAmountOfMotion);
            }
            if (attrSize != null) {
                m_fileSizeBytes = XmlConvert.ToInt64(attrSize);
            }
        }

        public void WriteToXml(XmlWriter writer) {
            // Writes one empty Segment element whose attribute names match those ReadFromXml looks
            // for, so the two round-trip except for the display bit that PersistedFlags drops.
            writer.WriteStartElement("Segment", "urn:syriren-com:evrotec:video:segment-index");

            uint persistedFlags = PersistedFlags;
            writer.WriteAttributeString("flags", XmlConvert.ToString(persistedFlags));
            writer.WriteAttributeString("start", XmlConvert.ToString(m_startFileTime));
            writer.WriteAttributeString("duration", XmlConvert.ToString(m_duration100ns));
            writer.WriteAttributeString("amountOfMotion", XmlConvert.ToString(m_amountOfMotion100ns));
            writer.WriteAttributeString("size", XmlConvert.ToString(m_fileSizeBytes));

            writer.WriteEndElement();
        }

        // new file naming convention string
        public string FileName
        {
            get
            {
                // Example: a local start of 14:30:05.1234567 at UTC+1 formats as
                // 143005.1234567+01:00; the colon is removed so the token reads
                // 143005.1234567+0100.
                string strStartTime = StartTime.ToString("HHmmss.fffffffzzzz", CultureInfo.InvariantCulture);
                strStartTime = strStartTime.Replace(":", "");
                // Duration and motion are written in whole milliseconds, so sub-millisecond parts
                // are lost when the name is parsed back; flags use PersistedFlags, and the E token
                // keeps the split count at six.
                return String.Format(CultureInfo.InvariantCulture, "WVS S{0} D{1} A{2} F{3} E.{4}",
                    strStartTime, DurationInMilliseconds, AmountOfMotionInMilliseconds, PersistedFlags, FileExtension);
            }
        }

        public string FileExtension
        {
            get
            {
                // Only H264InMP4 and QuickTime get their own extension; Unknown, WMV, MPEG4,
                // MPEG2, MJPEG and undefined type values all map to wmv.
                switch (SegmentType)
                {
                    case VideoSegmentType.H264InMP4:
                        return "mp4";
                    case VideoSegmentType.QuickTime:
                        return "mov";
                    default: //VideoSegmentType.WMV or unknown
                        return "wmv";
                }
            }
        }

        #region Flags

        /// <summary>
        /// Each boolean flag property sets or clears a single bit with |= or &amp;= ~, leaving the
        /// type nibble and the other flags unchanged.
        /// </summary>
        public bool HasThumbnail {
            get {
                return (m_flags & VideoSegmentFlags.HasThumbnail) == VideoSegmentFlags.HasThumbnail;
            }
            set {
                if (value) {
                    m_flags |= VideoSegmentFlags.HasThumbnail;
                } else {
                    m_flags &= ~VideoSegmentFlags.HasThumbnail;
                }
            }
        }


        public bool IsProtected {
            get {
                return (m_flags  & VideoSegmentFlags.Protected) == VideoSegmentFlags.Protected;
            }
            set {
                if (value) {
                    m_flags |= VideoSegmentFlags.Protected;
                } else {
                    m_flags &= ~VideoSegmentFlags.Protected;
                }
            }
        }

        public bool TriggeredEmailAlert {
            get {
                return (m_flags & VideoSegmentFlags.TriggeredEmailAlert) == VideoSegmentFlags.TriggeredEmailAlert;
            }
            set {
                if (value) {
                    m_flags |= VideoSegmentFlags.TriggeredEmailAlert;
                } else {
                    m_flags &= ~VideoSegmentFlags.TriggeredEmailAlert;
                }
            }
        }

        public bool IsUploadedOnline {
            get {
                return (m_flags & VideoSegmentFlags.UploadedOnline) == VideoSegmentFlags.UploadedOnline;
            }
            set {
                if (value) {
                    m_flags |= VideoSegmentFlags.UploadedOnline;
                } else {
                    m_flags &= ~VideoSegmentFlags.UploadedOnline;
                }
            }
        }

        /// <summary>
        /// Bits 0 to 3 are independent booleans, bits 4 to 7 hold a VideoSegmentType shifted left
        /// by TypeOffset, and TypeOffset is a shift count kept in the enum, not a flag bit.
        /// </summary>
        [Flags]
        private enum VideoSegmentFlags : uint {
            HasThumbnail            = 0x01,
            Protected               = 0x02,
            TriggeredEmailAlert     = 0x04,
            UploadedOnline          = 0x08,

            TypeMask                = 0xF0,
            TypeOffset              = 0x04,
            TypeUnknown             = 0x00,
            TypeWMV                 = 0x10,
            TypeH264InMP4           = 0x20,
            TypeMPEG4               = 0x30,
            TypeQuickTime           = 0x40,
            TypeMPEG2               = 0x50,
            TypeMJPEG               = 0x60,

            /// <summary>
            /// Equal to the mask PersistedFlags removes, so this bit lives only in memory.
            /// </summary>
            DisplayAltSegmentColor  = 0x00800000,
        }
        #endregion

        /// <summary>
        /// To support various video codecs, we record the video type
        /// within the flags, where the type is hard-coded into the
        /// recording subsystem's graph.
        /// </summary>
        public enum VideoSegmentType {
            Unknown = 0,
            WMV = 1,
            H264InMP4 = 2,
            MPEG4 = 3,
            QuickTime = 4,
            MPEG2 = 5,
            MJPEG = 6,
        }

        public VideoSegmentType SegmentType {
            get {
                // Example: flags 0x23 masks to 0x20 and shifts right by 4 to 2, i.e. H264InMP4;
                // nibble values 7 to 15 cast to undefined VideoSegmentType values.
                return (VideoSegmentType)(((uint)m_flags & (uint)VideoSegmentFlags.TypeMask) >> (int)VideoSegmentFlags.TypeOffset);
            }
            private set {
                // Clears the old type nibble, then shifts the new value into it; the & TypeMask
                // discards any bits of value above 15.
                m_flags = (m_flags & ~VideoSegmentFlags.TypeMask) | (VideoSegmentFlags)(((uint)value << (int)VideoSegmentFlags.TypeOffset) & (uint)VideoSegmentFlags.TypeMask);
            }
        }

        /// <summary>
        /// Indicates whether the timeline displays this segment using an alternate color,
        /// to make it stand out.  This enables us to distinguish the prior-day segment
        /// we inherited at the start of a 23- or 25-hour day from other segments occurring
        /// in the overlap at the beginning of the day.
        /// </summary>
        public bool DisplayAltSegmentColor {
            get
            {
                return (m_flags & VideoSegmentFlags.DisplayAltSegmentColor) == VideoSegmentFlags.DisplayAltSegmentColor;
            }
            set
            {
                if (value)
                {
                    m_flags |= VideoSegmentFlags.DisplayAltSegmentColor;
                }
                else
                {
                    m_flags &= ~VideoSegmentFlags.DisplayAltSegmentColor;
                }
            }
        }

        public bool ContainsTime(long fileTime) {
            // Half-open range [start, start + duration): the end tick itself is outside, and a
            // zero-length segment contains no time at all.
            if (fileTime < m_startFileTime) {
                return false;
            }
            if (fileTime >= EndFileTime) {
                return false;
            }
            return true;
        }

        #region Times

        // Start
        public long StartFileTime {
            get { return m_startFileTime; }
            set {
                m_startFileTime = value;
            }
        }

        public DateTime StartTime {
            // FromFileTime returns local time and ToFileTime converts back to UTC ticks, so a
            // DateTime with Kind Utc is taken as UTC.
            get { return DateTime.FromFileTime(m_startFileTime); }
            set {
                StartFileTime = value.ToFileTime();
            }
        }

        // End
        public long EndFileTime {
            get {
                // Both fields use 100 ns ticks and add directly; e.g. a duration of 600,000,000
                // ends 60 seconds after the start.
                return m_startFileTime + m_duration100ns;
            }
        }

        public DateTime EndTime {
            get {
                return DateTime.FromFileTime(EndFileTime);
            }
        }

        // Duration
        public long Duration100ns {
            get { return m_duration100ns; }
            set {
                m_duration100ns = value;
            }
        }

        public TimeSpan Duration {
            // TimeSpan ticks are also 100 ns, so the field maps across with no scaling.
            get { return new TimeSpan(m_duration100ns); }
            set {
                Duration100ns = value.Ticks;
            }
        }

        public int DurationInMilliseconds {
            get {
                // Integer division truncates, so any remainder below one millisecond is dropped;
                // FileName writes this value.
                return (int)(m_duration100ns / C.s64_100NS_Per_Millisecond);
            }
        }

        // Amount Of Motion

        public long AmountOfMotion100ns {
            get { return m_amountOfMotion100ns; }
            set {
                m_amountOfMotion100ns = value;
            }
        }

        public TimeSpan AmountOfMotion {
            get { return new TimeSpan(m_amountOfMotion100ns); }
            set {
                m_amountOfMotion100ns = value.Ticks;
            }
        }

        public int AmountOfMotionInMilliseconds {
            get {
                return (int)(m_amountOfMotion100ns / C.s64_100NS_Per_Millisecond);
            }
        }

        public float AmountOfMotionRatio {
            get {
                // Guards the division so a zero-length segment reports 0 instead of a float
                // infinity or NaN; e.g. 15,000,000 / 600,000,000 gives 0.025.
                if (m_duration100ns == 0) {
                    return 0.0f;
                }

                return (m_amountOfMotion100ns * 1.0f) / (m_duration100ns * 1.0f);
            }
        }

        #endregion

        #region File Size

        public long FileSizeBytes {
            get { return m_fileSizeBytes; }
            set {
                m_fileSizeBytes = value;
            }
        }

        /// <summary>
        /// Get the total file size in bytes, scaled to
        /// a per-second rate over the duration of the segment.
        /// </summary>
        public float BytesPerSecond {
            get {
                if (m_duration100ns == 0) {
                    return 0.0f;
                }
                // The * 1.0f converts the size to float first, so the scaling and the division by
                // the duration run in float rather than long.
                return (m_fileSizeBytes * 1.0f) * C.s64_100NS_Per_Second / m_duration100ns;
            }
        }

        #endregion

        public uint PersistedFlags
        {
            get 
            {
                // Only certain flags are persisted.  The others are temporary, and intended
                // to prompt some action on the part of the user or the system once when that
                // flag is set.
                const uint s_nonPersistedFlagMask = 0x00800000;
                // 0x00800000 is the DisplayAltSegmentColor bit, so FileName and WriteToXml never
                // persist it.
                return (uint)m_flags & ~s_nonPersistedFlagMask;
            }
        }

        public int CompareStart(VideoSegment otherSegment) {
            // Returns -1, 0 or 1 by start tick, so it fits a Comparison<VideoSegment>;
            // otherSegment must not be null.
            if (m_startFileTime < otherSegment.StartFileTime) {
                return -1;
            } else if (m_startFileTime > otherSegment.StartFileTime) {
                return 1;
            } else {
                return 0;
            }
        }
        public int CompareEnd(VideoSegment otherSegment) {
            // Orders by EndFileTime, so segments with equal starts but different durations compare
            // unequal here.
            if (EndFileTime < otherSegment.EndFileTime) {
                return -1;
            } else if (EndFileTime > otherSegment.EndFileTime) {
                return 1;
            } else {
                return 0;
            }
        }
        public static bool StrongCompare(VideoSegment a, VideoSegment b) {
            // Compares every field directly, the non-persisted display bit included, so a segment
            // reloaded from XML or a file name can differ from the one that was saved.
            if (ReferenceEquals(a, b) || (a == null && b == null)) {
                return true;
            }
            if (a == null || b == null) {
                return false;
            }
            return a.m_flags == b.m_flags &&
                   a.m_startFileTime == b.m_startFileTime &&
                   a.m_duration100ns == b.m_duration100ns &&
                   a.m_amountOfMotion100ns == b.m_amountOfMotion100ns &&
                   a.m_fileSizeBytes == b.m_fileSizeBytes;
        }
    }
}
