namespace SyriRen.Evrotec.RecordedVideo
{
  /// <summary>Marks a camera's index of recorded video segments.</summary>
  public interface IVideoSegmentsIndex
  {
  }
}
