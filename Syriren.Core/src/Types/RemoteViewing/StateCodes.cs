namespace Syriren.Core.Types.RemoteViewing
{
    /// <summary>
    /// State of a video stream request; sent as its number. Failed_NoError is Success.
    /// </summary>
    public enum StateCodes
    {
        Success = 0,
        Failed_NoError = Success,
        Failed_GeneralEngineError = 1,
        Failed_ArgumentError = 2,
        Failed_ConnectivityTestInProgress = 3
    }
}
