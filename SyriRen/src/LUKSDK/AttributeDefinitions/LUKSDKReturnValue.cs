/*
 * Maps the integer results of native calls to named members, each carrying a Description attribute
 * with user-facing text. Zero is success, and each failure is a distinct negative number from -1
 * to -11.
 */
using System.ComponentModel;

namespace SyriRen.LUKSDK.AttributeDefinitions
{
    /// <summary>
    /// The LUKSDK returns an integer return value to a method call.  These values are defined below.
    /// </summary>
    public enum LUKSDKReturnValue
    {
        /// <summary>
        /// The Description text can be read through reflection to show a message for a returned
        /// code.
        /// </summary>
        [Description("The method returned successfully")]
        AllGood = 0,

        /// <summary>
        /// Catch-all when no more specific negative code applies.
        /// </summary>
        [Description("A general failure occured.  The specific cause is unknown.  Please contact Calbelia for further troubleshooting.")]
        GeneralFailure = -1,

        [Description("The specified protocol was invalid.")]
        InvalidProtocol = -2,

        [Description("The specified port was invalid.")]
        InvalidPort = -3,

        [Description("The specified MAC Address is invalid.")]
        InvalidCameraMacAddress = -4,

        [Description("The specified camera is not available for streaming.")]
        CameraNotAvailable = -5,

        /// <summary>
        /// The description states the rule: RTP port bases must be even.
        /// </summary>
        [Description("The specified port is not divisible by 2.  RTP streams must use an even portbase.")]
        RTPPortNotDivisibleByTwo = -6,

        [Description("The specified IP address was invalid.")]
        InvalidIPAddress = -7,

        [Description("The LUKSDK device is unavailable.")]
        UPnPDeviceUnavailable = -8,

        [Description("This request was made by an unauthenticated client.  Clients must first authenticate to interface with SelneVik.")]
        UnauthenticatedClient = -9,

        [Description("The maximum number of supported clients has been reached.")]
        MaximumClientsConnected = -10,

        /// <summary>
        /// Casting an integer outside -11..0 to this enum yields an unnamed value.
        /// </summary>
        [Description("The supplied authentication is invalid.")]
        AuthenticationFailed = -11
    }
}
