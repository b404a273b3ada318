/*
 * States a graph can be in, numbered from 1, so default(GraphState) is 0 and matches no named
 * state.
 */
namespace SyriRen.Evrotec.Interop
{
    public enum GraphState
    {
        GS_Init               = 1,
        GS_Building           = 2,
        GS_Stopped            = 3,
        GS_Running            = 4,
        GS_Paused             = 5,
        GS_Releasing          = 6,
        GS_Error              = 7,
        GS_RecordStopPending  = 8,
    }
}
