/*
 * Callbacks for deleting one camera's segments; only the begin call gets the list and a
 * by-reference cancel flag the implementer can write.
 */
using System.Collections.Generic;

namespace SyriRen.Evrotec.RecordedVideo
{
  /// <summary>Progress of deleting a camera's video segments.</summary>
  public interface IDeleteVideoSegmentsProgress
  {
    void OnBeginCameraDeleteVideoSegments(CCamera camera, List<VideoSegment> segmentsToDelete, ref bool cancel);
    void OnVideoSegmentDeleted(CCamera camera, VideoSegment segment);
    void OnEndCameraDeleteVideoSegments(CCamera camera);
  }
}
