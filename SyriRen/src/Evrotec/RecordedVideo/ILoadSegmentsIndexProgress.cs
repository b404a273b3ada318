/*
 * Load progress in two levels, whole load and per camera; the begin and count calls pass a cancel
 * flag by reference for the implementer to set.
 */
namespace SyriRen.Evrotec.RecordedVideo
{
  /// <summary>Progress of loading the segments index files.</summary>
  public interface ILoadSegmentsIndexProgress
  {
    void OnBeginLoad(ref bool cancel);
    void OnDiscoveredSegmentsIndexesToLoad(int activeCameraCount, int inactiveCameraCount, ref bool cancel);
    void OnEndLoad();
    void OnBeginCameraSegmentsIndexLoad(CCamera camera, ref bool cancel);
    void OnEndCameraSegmentsIndexLoad(CCamera camera);
  }
}
