/*
 * Callback signature for camera events. Param2 comes before Param1, and callers fill parameters by
 * position, so this order must be kept.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void CB_EventNotify_ToCSharp(sbyte    s8CamIndex,
                                                DxCamEvents DxCamEvent,
                                                uint        Param2,
                                                uint        Param1);
}
