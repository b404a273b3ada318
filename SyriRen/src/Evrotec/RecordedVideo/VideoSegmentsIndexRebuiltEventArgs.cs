/*
 * Event data for rebuilding the segment index over a start-time window: the cancelable class
 * carries the window and lets a handler set Cancel, and the plain class adds how many segments
 * were rebuilt.
 */
using System;

namespace SyriRen.Evrotec.RecordedVideo {
    public class VideoSegmentsIndexRebuiltEventArgs : EventArgs {
        private int m_segmentsRebuiltCount; // if 0, index wasn't rebuilt
        /// <summary>
        /// These initializers are always overwritten by the only constructor, so their values never
        /// reach a reader.
        /// </summary>
        private DateTime m_startTimeMinInclusive = DateTime.MinValue;
        private DateTime m_startTimeMaxInclusive = DateTime.MaxValue;

        /// <summary>
        /// Both bounds are inclusive and are stored as given, with no check that the minimum is not
        /// after the maximum.
        /// </summary>
        public VideoSegmentsIndexRebuiltEventArgs(DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive, int segmentsRebuiltCount) {
            m_startTimeMinInclusive = startTimeMinInclusive;
            m_startTimeMaxInclusive = startTimeMaxInclusive;
            m_segmentsRebuiltCount = segmentsRebuiltCount;
        }

        public DateTime StartTimeMinInclusive {
            get { return m_startTimeMinInclusive; }
        }

        public DateTime StartTimeMaxInclusive {
            get { return m_startTimeMaxInclusive; }
        }

        public int SegmentsRebuiltCount {
            get { return m_segmentsRebuiltCount; }
        }
    }

    public class VideoSegmentsIndexRebuildingCancelEventArgs : System.ComponentModel.CancelEventArgs {
        private DateTime m_startTimeMinInclusive = DateTime.MinValue;
        private DateTime m_startTimeMaxInclusive = DateTime.MaxValue;

        /// <summary>
        /// Same inclusive window as the rebuilt event, with the Cancel flag inherited from
        /// CancelEventArgs.
        /// </summary>
        public VideoSegmentsIndexRebuildingCancelEventArgs(DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive) {
            m_startTimeMinInclusive = startTimeMinInclusive;
            m_startTimeMaxInclusive = startTimeMaxInclusive;
        }

        public DateTime StartTimeMinInclusive {
            get { return m_startTimeMinInclusive; }
        }

        public DateTime StartTimeMaxInclusive {
            get { return m_startTimeMaxInclusive; }
        }
    }
}
