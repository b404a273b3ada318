/*
 * Holds a camera and a recorded video segment together; both are fixed at construction and exposed
 * only through read-only properties.
 */

namespace SyriRen.Evrotec.RecordedVideo
{
    public class VideoSegmentWithCamera
    {
        private CCamera m_camera;
        private VideoSegment m_segment;

        public VideoSegmentWithCamera(CCamera camera, VideoSegment segment)
        {
            m_camera = camera;
            m_segment = segment;
        }

        public CCamera Camera
        {
            get { return m_camera; }
        }

        public VideoSegment Segment
        {
            get { return m_segment; }
        }
    }
}
