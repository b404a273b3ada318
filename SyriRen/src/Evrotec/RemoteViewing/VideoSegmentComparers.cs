/*
 * Sorts video search results for any of several fields. An abstract generic base takes one value
 * from each VideoSegmentWithCamera, compares the two values with Comparer<T>.Default and negates
 * the result for descending order. Each small subclass only chooses the value: a segment field or
 * the camera's assigned name. MultiLevelVideoSegmentComparer chains such comparers in the key
 * order of a SortedList, so later levels only break ties left by earlier ones.
 */
using System;
using System.Collections.Generic;
using Syriren.Core.Types.VideoSearch;
using SyriRen.Evrotec.RecordedVideo;

namespace SyriRen.Evrotec.RemoteViewing
{
    /// <summary>
    /// Orders video search results by one field of the segment, in the requested direction (ascending when none).
    /// </summary>
    abstract class VideoSegmentComparer<T> : IComparer<VideoSegmentWithCamera>
    {
        private readonly bool m_descending;

        protected VideoSegmentComparer(FieldSortDirection? direction)
        {
            // A null direction or Ascending both give ascending order; only Descending reverses.
            m_descending = direction == FieldSortDirection.Descending;
        }

        protected abstract T Value(VideoSegmentWithCamera s);

        public int Compare(VideoSegmentWithCamera x, VideoSegmentWithCamera y)
        {
            // Default ordering applies: earlier times and smaller numbers come first, false comes
            // before true, and strings use the current culture with null first.
            int result = Comparer<T>.Default.Compare(Value(x), Value(y));
            // Negating reverses the order: start times 10:00 versus 09:00 compare positive, and
            // descending makes the result negative, so 10:00 sorts first.
            return m_descending ? -result : result;
        }
    }

    class VideoSegmentComparer_StartTime : VideoSegmentComparer<DateTime>
    {
        public VideoSegmentComparer_StartTime(FieldSortDirection? direction) : base(direction) { }
        protected override DateTime Value(VideoSegmentWithCamera s) { return s.Segment.StartTime; }
    }

    class VideoSegmentComparer_Duration : VideoSegmentComparer<TimeSpan>
    {
        public VideoSegmentComparer_Duration(FieldSortDirection? direction) : base(direction) { }
        protected override TimeSpan Value(VideoSegmentWithCamera s) { return s.Segment.Duration; }
    }

    class VideoSegmentComparer_AmountOfMotion : VideoSegmentComparer<TimeSpan>
    {
        public VideoSegmentComparer_AmountOfMotion(FieldSortDirection? direction) : base(direction) { }
        protected override TimeSpan Value(VideoSegmentWithCamera s) { return s.Segment.AmountOfMotion; }
    }

    class VideoSegmentComparer_AmountOfMotionRatio : VideoSegmentComparer<float>
    {
        public VideoSegmentComparer_AmountOfMotionRatio(FieldSortDirection? direction) : base(direction) { }
        protected override float Value(VideoSegmentWithCamera s) { return s.Segment.AmountOfMotionRatio; }
    }

    class VideoSegmentComparer_FileSize : VideoSegmentComparer<long>
    {
        public VideoSegmentComparer_FileSize(FieldSortDirection? direction) : base(direction) { }
        protected override long Value(VideoSegmentWithCamera s) { return s.Segment.FileSizeBytes; }
    }

    class VideoSegmentComparer_BytesPerSecond : VideoSegmentComparer<float>
    {
        public VideoSegmentComparer_BytesPerSecond(FieldSortDirection? direction) : base(direction) { }
        protected override float Value(VideoSegmentWithCamera s) { return s.Segment.BytesPerSecond; }
    }

    class VideoSegmentComparer_Protected : VideoSegmentComparer<bool>
    {
        public VideoSegmentComparer_Protected(FieldSortDirection? direction) : base(direction) { }
        /// <summary>
        /// Ascending puts unprotected segments (false) before protected ones.
        /// </summary>
        protected override bool Value(VideoSegmentWithCamera s) { return s.Segment.IsProtected; }
    }

    class VideoSegmentComparer_TriggeredAlert : VideoSegmentComparer<bool>
    {
        public VideoSegmentComparer_TriggeredAlert(FieldSortDirection? direction) : base(direction) { }
        protected override bool Value(VideoSegmentWithCamera s) { return s.Segment.TriggeredEmailAlert; }
    }

    class VideoSegmentComparer_CameraName : VideoSegmentComparer<string>
    {
        public VideoSegmentComparer_CameraName(FieldSortDirection? direction) : base(direction) { }
        /// <summary>
        /// A camera with a null name sorts before all named cameras in ascending order.
        /// </summary>
        protected override string Value(VideoSegmentWithCamera s) { return s.Camera.strAssignedName; }
    }

    /// <summary>
    /// Orders by the first sort level, then by each following level where the earlier ones are equal.
    /// </summary>
    class MultiLevelVideoSegmentComparer : IComparer<VideoSegmentWithCamera>
    {
        /// <summary>
        /// Lower keys are compared first; SortedList allows each key only once, so each level needs
        /// its own key.
        /// </summary>
        private readonly SortedList<int, IComparer<VideoSegmentWithCamera>> m_levels;

        public MultiLevelVideoSegmentComparer(SortedList<int, IComparer<VideoSegmentWithCamera>> levels)
        {
            // Only the reference is kept, so levels added to the list later also take part in
            // later comparisons.
            m_levels = levels;
        }

        public int Compare(VideoSegmentWithCamera x, VideoSegmentWithCamera y)
        {
            // With levels {0: camera name ascending, 1: start time descending}, two segments from
            // the same camera are ordered by the later start first.
            foreach (IComparer<VideoSegmentWithCamera> level in m_levels.Values)
            {
                int result = level.Compare(x, y);
                if (result != 0)
                {
                    return result;
                }
            }
            // Equal on every level, or no levels at all, counts as equal.
            return 0;
        }
    }
}
