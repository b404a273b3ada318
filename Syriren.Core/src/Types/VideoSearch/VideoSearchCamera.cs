/*
 * Extends a camera registration with video counts and a list of result items. The collection's
 * AddNew creates one camera for a MAC, appends it, and returns it.
 */
using System.Collections.Generic;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// A searchable camera with its video counts and the latest videos asked for.
    /// </summary>
    public class VideoSearchCamera : RegisterCamera
    {
        /// <summary>
        /// It is readonly and created with the camera, so RequestedVideos is never null; callers
        /// fill it in place.
        /// </summary>
        private readonly VideoSearchResultItemCollection _requestedVideos = new VideoSearchResultItemCollection();

        public VideoSearchResultItemCollection RequestedVideos
        {
            get { return _requestedVideos; }
        }

        public long VideoCount { get; set; }
        public long VideoBytesTotal { get; set; }
        public long VideoBytesProtected { get; set; }
    }

    public class VideoSearchCameraCollection : List<VideoSearchCamera>
    {
        public VideoSearchCamera AddNew(MacAddress mac)
        {
            VideoSearchCamera camera = new VideoSearchCamera();
            camera.Mac = mac;
            Add(camera);
            return camera;
        }
    }
}
