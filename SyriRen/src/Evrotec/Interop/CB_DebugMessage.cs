/*
 * Callback signature for a debug message: the text arrives as a UTF-16 string pointer and the flag
 * as a one-byte boolean.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void CB_DebugMessage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string msg,
                                         [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] bool bIsAbnormal);
}
