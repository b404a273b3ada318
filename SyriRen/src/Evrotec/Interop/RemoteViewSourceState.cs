/*
 * Remote viewing source modes, numbered from 1, with no member at 0.
 */
namespace SyriRen.Evrotec.Interop
{
    public enum RemoteViewSourceState
    {
        HollywoodSquares = 1,
        SingleCamera     = 2,
        CycleCameras     = 3,
    }
}
