/*
 * Callback signature reporting a FirmwareUpdateResult together with an address string and a signed
 * 32-bit parameter.
 */
using System.Runtime.InteropServices;

namespace SyriRen.Evrotec.Interop
{
    public delegate void CB_FirmwareUpdateResult([MarshalAs(UnmanagedType.LPWStr)]string strIpAddress,
                                                 FirmwareUpdateResult Message,
                                                 int s32Param);
}
