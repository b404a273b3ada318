namespace SyriRen.Evrotec
{
    /// <summary>A camera's standby mode (strCamCtrl.bStbyMode: 0 normal, 1 low power).</summary>
    public enum UPnP_CamStandby : byte
    {
        StandbyMode_Off = 0,
        StandbyMode_On = 1,
    }
}
