/*
 * Notices from a camera's segments index to the manager: single and batch forms of add and remove,
 * one call per flag or duration change on a segment, and a clearing notice. The last member runs
 * the other way, asking for the index to be rebuilt from files within an inclusive start-time
 * range, with progress reporting and an int result.
 */
using System;
using System.Collections.Generic;

namespace SyriRen.Evrotec.RecordedVideo
{
  /// <summary>What a camera's segments index tells the video file manager about its changes.</summary>
  public interface IVideoFileManagerCallback
  {
    void OnVideoSegmentAdded(CCamera camera, VideoSegment segment);
    void OnVideoSegmentsAdded(CCamera camera, List<VideoSegment> segments);
    void OnVideoSegmentRemoved(CCamera camera, VideoSegment segment);
    void OnVideoSegmentsRemoved(CCamera camera, List<VideoSegment> segments);
    void OnVideoSegmentHasThumbnailChanged(CCamera camera, VideoSegment segment);
    void OnVideoSegmentIsProtectedChanged(CCamera camera, VideoSegment segment);
    void OnVideoSegmentTriggeredEmailAlertChanged(CCamera camera, VideoSegment segment);
    void OnVideoSegmentIsUploadedOnlineChanged(CCamera camera, VideoSegment segment);
    /// <summary>
    /// The segment already holds its new duration; the previous one comes separately, in 100 ns
    /// units as the name says.
    /// </summary>
    void OnVideoSegmentDurationChanged(CCamera camera, VideoSegment segment, long oldDuration100ns);
    void OnClearing(CCamera camera);
    /// <summary>
    /// The only member returning a value; it takes its own progress interface for the rebuild.
    /// </summary>
    int RebuildSegmentsIndexFromFiles(CCamera camera, DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive, IRebuildVideoSegmentsIndexProgress progressCallback);
  }
}
