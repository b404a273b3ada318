/*
 * Event data for one VideoSegment: the plain class also carries the CCamera passed in, while the
 * cancelable class holds only the segment and adds Cancel from CancelEventArgs. References are
 * stored as given, so handlers get the same segment object the raiser holds, not a copy.
 */
using System;

namespace SyriRen.Evrotec.RecordedVideo {
    public class VideoSegmentEventArgs : EventArgs {
        private VideoSegment m_segment;
        private CCamera m_camera;

        public VideoSegmentEventArgs(VideoSegment segment, CCamera camera) {
            m_camera = camera;
            m_segment = segment;
        }

        public VideoSegment Segment {
            get { return m_segment; }
        }

        public CCamera Camera {
            get { return m_camera; }
        }
    }

    public class VideoSegmentCancelEventArgs : System.ComponentModel.CancelEventArgs {
        private VideoSegment m_segment;
        public VideoSegmentCancelEventArgs(VideoSegment segment) {
            m_segment = segment;
        }

        public VideoSegment Segment {
            get { return m_segment; }
        }
    }
}
