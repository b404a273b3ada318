/*
 * Callback that maps a signed 8-bit camera index to a pointer-sized handle.
 */
using System;

namespace SyriRen.Evrotec.Interop
{
    public delegate IntPtr CB_GetTargetWindow(sbyte s8CamIndex);
}
