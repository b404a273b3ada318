using Syriren.Core.Attributes;

namespace Syriren.Core.Types.RemoteViewing
{
    /// <summary>
    /// Result of a request to the online service; sent as its number in the XMPP packets.
    /// Success, Failed_NoError and NoError are the same value: the login reports Success and the
    /// callers test Failed_NoError or NoError.
    /// </summary>
    public enum ResponseType
    {
        [ShortDescription("ResponseType_ServiceResponseOK_ShortDescription", "Success")]
        Success = 0,
        [ShortDescription("ResponseType_ServiceResponseOK_ShortDescription", "Success")]
        Failed_NoError = Success,
        [ShortDescription("ResponseType_ServiceResponseOK_ShortDescription", "Success")]
        NoError = Success,
        [ShortDescription("ResponseType_UnknownError_ShortDescription", "Unknown Response")]
        Fail = 1,
        [ShortDescription("ResponseType_ServiceResponseDataError_ShortDescription", "Data Error")]
        Error = 2,
        [ShortDescription("ResponseType_ServiceResponseNotAuthorized_ShortDescription", "Not Authorized")]
        Deny = 3,
        [ShortDescription("ResponseType_ServiceResponseCommError_ShortDescription", "Communications Error")]
        Unavailable = 4,
        [ShortDescription("ResponseType_SeriveResponseUnknownSite_ShortDescription", "Unknown Site")]
        Failed_UnregisteredSite = 5,
        [ShortDescription("ResponseType_ServiceResponseNotImplemented_ShortDescription", "Not Implemented")]
        Failed_UnsupportedFirmwareVersion = 6,
        [ShortDescription("ResponseType_ServiceResponseCommError_ShortDescription", "Communications Error")]
        Unchecked_OnlineServicesUnavailable = 7
    }
}
