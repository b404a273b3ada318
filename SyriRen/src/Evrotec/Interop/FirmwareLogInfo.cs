/*
 * Callback from CamMaintenance.dll: a camera firmware log line and its level.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void FirmwareLogInfo(string DebugInfo, SyriRen.Logging.LogLevel logLevel);
}
