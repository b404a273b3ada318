namespace SyriRen.Evrotec
{
    /// <summary>
    /// Result of a camera's motion detection threshold command (WiUPnPCPSetMotionDetectionThreshold's
    /// UPnPResult). 0 is a command still in progress: no new one is sent meanwhile.
    /// </summary>
    public enum MotDet_CmdStatus : short
    {
        MotDet_CmdStatus_Busy = 0,
        MotDet_CmdStatus_Success = 1,
        MotDet_CmdStatus_Error = 2,
        MotDet_CmdStatus_Idle = 3,
    }
}
