/*
 * Result codes for reading and changing camera settings, for the video search steps and for
 * reading and setting alerts mode. Each enum numbers its members from zero in declaration order,
 * and members set equal to an earlier one are aliases sharing its value, so either name compares
 * equal.
 */
using System;

namespace SyriRen.Evrotec.XMPP
{
    #region Camera Settings Enum
    /// <summary>
    /// Result enum for reading camera settings
    /// </summary>
    public enum CameraGetSettingsResult
    {
        /// <summary>
        /// Success is 0, so a default-initialized result reads as success.
        /// </summary>
        Success,
        CameraUnexpectedError,
        CameraWithMacAddressNotFound,
        CameraNotDetected,
        /// <summary>
        /// Ok is 0, so these four aliases add no new values.
        /// </summary>
        Ok = Success,
        UnexpectedError = CameraUnexpectedError,
        CameraNotFound = CameraWithMacAddressNotFound,
        CameraNotReady = CameraNotDetected
    }

    /// <summary>
    /// Result enum for changing camera settings
    /// </summary>
    public enum CameraSetSettingsResult
    {
        Success,
        CameraUnexpectedError,
        CameraWithMacAddressNotFound,
        CameraNotDetected,
        /// <summary>
        /// Unlike the get enum, this one has no UnexpectedError alias.
        /// </summary>
        Ok = Success,
        CameraNotFound = CameraWithMacAddressNotFound,
        CameraNotReady = CameraNotDetected
    }
    #endregion

    #region Video Search Enum
    /// <summary>
    /// Request enum for VideoSearchPacket
    /// </summary>
    public enum VideoSearchCamerasResult
    {
        Success,
        UnexpectedError,
        CameraWithMacAddressNotFound,
        NoSearchableCamerasFound,
        /// <summary>
        /// NotFoundError is 3 and RequestedCameraNotFoundError is 2.
        /// </summary>
        NotFoundError = NoSearchableCamerasFound,
        RequestedCameraNotFoundError = CameraWithMacAddressNotFound
    }
    /// <summary>
    /// Request enum for VidoeSearchpacket
    /// </summary>
    public enum VideoSearchFieldsResult
    {
        Success,
        UnexpectedError
    }
    /// <summary>
    /// Request enum for VideoSearchpacket
    /// </summary>
    public enum VideoSearchQueryResult
    {
        Success,
        UnexpectedError,
        CameraWithMacAddressNotFound,
        BadQuery,
        NoSearchableCamerasProvidedError = CameraWithMacAddressNotFound
    }



    #endregion

    #region AlertsMode enum
    public enum AlertsModeGetResult
    {
        Success,
        UnexpectedError
    }
    public enum AlertsModeSetResult
    {
        Success,
        NullOrEmptyArgumentException,
        InvalidModeException,
        UnexpectedError,
        /// <summary>
        /// NullOrEmptyArg is 1 and InputArgInvalid is 2.
        /// </summary>
        NullOrEmptyArg = NullOrEmptyArgumentException,
        InputArgInvalid = InvalidModeException
    }
    #endregion
}
