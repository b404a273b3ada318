/*
 * Stream function kinds, numbered zero (SingleCamera) to four (Recorded).
 */
namespace Syriren.Core.Types.RemoteViewing
{
    public enum StreamFunctionType
    {
        SingleCamera = 0,
        SlideShow = 1,
        Multiview = 2,
        PlaybackMulti = 3,
        Recorded = 4
    }
}
