/*
 * Callback signature carrying a camera index, a file name marshaled as a UTF-16 string pointer,
 * and three signed 64-bit counts declared as long.
 */
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec.Interop
{
    public delegate void CB_FileRecordStopEvent(sbyte    s8CamIndex,
                                                [MarshalAs(UnmanagedType.LPWStr)] string strFileName,
                                                long s64EncodingTime,
                                                long s64FileDurationSec,
                                                long s64FileSizeBytes);
}
