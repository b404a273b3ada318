/*
 * Event data for a batch of VideoSegment objects, in plain and cancelable forms that share the
 * same copy-on-construct list handling.
 */
namespace SyriRen.Evrotec.RecordedVideo {
    using System;
    using System.Collections.Generic;

    public class VideoSegmentsEventArgs : EventArgs {
        private List<VideoSegment> m_segments;

        public VideoSegmentsEventArgs(IEnumerable<VideoSegment> segments) {
            // Copies the sequence into a new list, so later changes to the caller's collection
            // don't show here; a null sequence makes the List constructor throw, and the segments
            // themselves are shared, not cloned.
            m_segments = new List<VideoSegment>(segments);
        }

        /// <summary>
        /// Returns the list itself, so a handler can add or remove entries that the raiser will
        /// then see.
        /// </summary>
        public List<VideoSegment> Segments {
            get { return m_segments; }
        }
    }

    public class VideoSegmentsCancelEventArgs : System.ComponentModel.CancelEventArgs {
        private List<VideoSegment> m_segments;
        public VideoSegmentsCancelEventArgs(IEnumerable<VideoSegment> segments) {
            m_segments = new List<VideoSegment>(segments);
        }

        public List<VideoSegment> Segments {
            get { return m_segments; }
        }

    }
}
