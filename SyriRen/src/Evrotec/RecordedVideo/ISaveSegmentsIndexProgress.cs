/*
 * Save progress: camera and file counts come first, then per-camera calls whose end reports
 * segments saved against the total given at begin.
 */
namespace SyriRen.Evrotec.RecordedVideo
{
  /// <summary>Progress of saving the segments index files.</summary>
  public interface ISaveSegmentsIndexProgress
  {
    void OnBeginSave(ref bool cancel);
    void OnDiscoveredSegmentsIndexesToSave(int activeCameraCount, int inactiveCameraCount, long totalFileCount, ref bool cancel);
    void OnEndSave();
    void OnBeginCameraSegmentsIndexSave(CCamera camera, long totalSegmentCount, ref bool cancel);
    void OnEndCameraSegmentsIndexSave(CCamera camera, long segmentsSavedCount);
  }
}
