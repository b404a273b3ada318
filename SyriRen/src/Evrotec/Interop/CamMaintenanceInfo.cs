/*
 * Callback from CamMaintenance.dll: a line for the event log.
 */
namespace SyriRen.Evrotec.Interop
{
    public delegate void CamMaintenanceInfo(string DebugInfo, bool bAbnormal);
}
