/*
 * Rebuild progress at three levels: the whole rebuild, each camera with its inclusive start-time
 * window, and each day's file count.
 */
using System;

namespace SyriRen.Evrotec.RecordedVideo
{
  /// <summary>Progress of rebuilding segments indexes from the video files.</summary>
  public interface IRebuildVideoSegmentsIndexProgress
  {
    void OnBeginRebuild(ref bool cancel);
    void OnDiscoveredCamerasToRebuild(int activeCameraCount, int inactiveCameraCount, ref bool cancel);
    void OnEndRebuild();
    /// <summary>
    /// Like the begin and discovery calls, this passes cancel by reference, so the implementer can
    /// write a value back before the camera's work goes on.
    /// </summary>
    void OnBeginCameraRebuild(CCamera camera, DateTime startTimeMinInclusive, DateTime startTimeMaxInclusive, ref bool cancel);
    void OnCameraFilesForDayProcessed(CCamera camera, DateTime dayDate, int filesForDay);
    void OnEndCameraRebuild(CCamera camera);
  }
}
