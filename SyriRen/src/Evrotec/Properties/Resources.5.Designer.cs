namespace SyriRen.Evrotec.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Checking {0} of {1}....
        /// </summary>
        internal static string RebuildSegmentListsForm_Progress {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_Progress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Action.
        /// </summary>
        internal static string RebuildSegmentListsForm_RightClick_NoAction {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_RightClick_NoAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Action for all Filtered Items.
        /// </summary>
        internal static string RebuildSegmentListsForm_RightClick_NoActionAll {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_RightClick_NoActionAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rebuild.
        /// </summary>
        internal static string RebuildSegmentListsForm_RightClick_Rebuild {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_RightClick_Rebuild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rebuild all Filtered Items.
        /// </summary>
        internal static string RebuildSegmentListsForm_RightClick_RebuildAll {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_RightClick_RebuildAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair.
        /// </summary>
        internal static string RebuildSegmentListsForm_RightClick_Repair {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_RightClick_Repair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repair all Filtered Items.
        /// </summary>
        internal static string RebuildSegmentListsForm_RightClick_RepairAll {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_RightClick_RepairAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore all to Recommended Action.
        /// </summary>
        internal static string RebuildSegmentListsForm_RightClick_RestoreAllToRecommended {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_RightClick_RestoreAllToRecommended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ({0}/{1}) [{2}]  {3}.
        /// </summary>
        internal static string RebuildSegmentListsForm_VideoSegments {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_VideoSegments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will cause alert notifications to be received if the camera detects motion.
        /// </summary>
        internal static string RemoteAlertActions_Description_ManuallyArmAlerts {
            get {
                return ResourceManager.GetString("RemoteAlertActions_Description_ManuallyArmAlerts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will cause any alert notifications to end, but keep the camera in armed alert mode.
        /// </summary>
        internal static string RemoteAlertActions_Description_TerminateCurrentAlertEvent {
            get {
                return ResourceManager.GetString("RemoteAlertActions_Description_TerminateCurrentAlertEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} available.
        /// </summary>
        internal static string RemoteVideoStorageStatusForm_Status_LowSpaceAvailable {
            get {
                return ResourceManager.GetString("RemoteVideoStorageStatusForm_Status_LowSpaceAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Available.
        /// </summary>
        internal static string RemoteVideoStorageStatusForm_StorageSpace_Available {
            get {
                return ResourceManager.GetString("RemoteVideoStorageStatusForm_StorageSpace_Available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Available
        ///{1} total.
        /// </summary>
        internal static string RemoteVideoStorageStatusForm_StorageSpace_Tooltip_NameAndSize {
            get {
                return ResourceManager.GetString("RemoteVideoStorageStatusForm_StorageSpace_Tooltip_NameAndSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string RemoteVideoStorageStatusForm_StorageSpace_Unknown {
            get {
                return ResourceManager.GetString("RemoteVideoStorageStatusForm_StorageSpace_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating....
        /// </summary>
        internal static string RemoteVideoStorageStatusForm_StorageSpace_Updating {
            get {
                return ResourceManager.GetString("RemoteVideoStorageStatusForm_StorageSpace_Updating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Used.
        /// </summary>
        internal static string RemoteVideoStorageStatusForm_StorageSpace_Used {
            get {
                return ResourceManager.GetString("RemoteVideoStorageStatusForm_StorageSpace_Used", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploading {0}....
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Caption_UploadingFile {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Caption_UploadingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Complete!.
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadComplete {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Failed..
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadFailed {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Failed. The server returned an unknown response..
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadFailed_BadResponse {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadFailed_BadResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Failed. The server has no space to store the file..
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadFailed_NoSpace {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadFailed_NoSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Failed. You are not logged in..
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadFailed_NotLoggedIn {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadFailed_NotLoggedIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Failed. The server experienced an error trying to service this request..
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadFailed_ServerError {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadFailed_ServerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload may have failed, can't tell..
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadMayHaveFailed {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadMayHaveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uploading....
        /// </summary>
        internal static string RemoteVideoUploadProgressForm_Progress_UploadStart {
            get {
                return ResourceManager.GetString("RemoteVideoUploadProgressForm_Progress_UploadStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Rate {0}.
        ///
        ///{1}.
        /// </summary>
        internal static string RemoteViewing_CameraSettingsHandler_FPS {
            get {
                return ResourceManager.GetString("RemoteViewing_CameraSettingsHandler_FPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server didn&apos;t recognize the site information this software is connecting from..
        /// </summary>
        internal static string ResponseType_SeriveResponseUnknownSite_Description {
            get {
                return ResourceManager.GetString("ResponseType_SeriveResponseUnknownSite_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Site.
        /// </summary>
        internal static string ResponseType_SeriveResponseUnknownSite_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_SeriveResponseUnknownSite_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your account email address is not yet verified..
        /// </summary>
        internal static string ResponseType_ServiceResponseAccountNotVerified_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseAccountNotVerified_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Not Verified.
        /// </summary>
        internal static string ResponseType_ServiceResponseAccountNotVerified_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseAccountNotVerified_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server couldn&apos;t find your account with that email address and password..
        /// </summary>
        internal static string ResponseType_ServiceResponseAccountUnknown_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseAccountUnknown_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account Unknown.
        /// </summary>
        internal static string ResponseType_ServiceResponseAccountUnknown_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseAccountUnknown_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to That resource already exists, and duplicates are not allowed in this case..
        /// </summary>
        internal static string ResponseType_ServiceResponseAlreadyExists_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseAlreadyExists_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Already Exists.
        /// </summary>
        internal static string ResponseType_ServiceResponseAlreadyExists_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseAlreadyExists_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Camera Detective Service account doesn&apos;t have any serial numbers registered to it..
        /// </summary>
        internal static string ResponseType_ServiceResponseCameraNotRegistered_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseCameraNotRegistered_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Not Registered.
        /// </summary>
        internal static string ResponseType_ServiceResponseCameraNotRegistered_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseCameraNotRegistered_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server experienced an unknown communications failure..
        /// </summary>
        internal static string ResponseType_ServiceResponseCommError_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseCommError_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communications Error.
        /// </summary>
        internal static string ResponseType_ServiceResponseCommError_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseCommError_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The service couldn&apos;t find your camera account or it is not internet capable.
        /// </summary>
        internal static string ResponseType_ServiceResponseConnectTestFail_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseConnectTestFail_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Test Failed.
        /// </summary>
        internal static string ResponseType_ServiceResponseConnectTestFail_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseConnectTestFail_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server said the request had corrupt data..
        /// </summary>
        internal static string ResponseType_ServiceResponseDataError_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseDataError_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Error.
        /// </summary>
        internal static string ResponseType_ServiceResponseDataError_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseDataError_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server does not have sufficient space available for the response to the request..
        /// </summary>
        internal static string ResponseType_ServiceResponseDiskFull_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseDiskFull_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disk Full.
        /// </summary>
        internal static string ResponseType_ServiceResponseDiskFull_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseDiskFull_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your product subscription has expired..
        /// </summary>
        internal static string ResponseType_ServiceResponseExpired_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseExpired_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subscription Expired.
        /// </summary>
        internal static string ResponseType_ServiceResponseExpired_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseExpired_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to That serial number doesn&apos;t appear to be for a camera that&apos;s internet capable..
        /// </summary>
        internal static string ResponseType_ServiceResponseInvalidSerial_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseInvalidSerial_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Not Supported.
        /// </summary>
        internal static string ResponseType_ServiceResponseInvalidSerial_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseInvalidSerial_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your account upgrade does not allow that operation..
        /// </summary>
        internal static string ResponseType_ServiceResponseLimitReached_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseLimitReached_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Limit Reached.
        /// </summary>
        internal static string ResponseType_ServiceResponseLimitReached_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseLimitReached_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Camera Detective Service account doesn&apos;t have a valid product registered to it..
        /// </summary>
        internal static string ResponseType_ServiceResponseNoRegisteredProduct_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseNoRegisteredProduct_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Not Registered.
        /// </summary>
        internal static string ResponseType_ServiceResponseNoRegisteredProduct_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseNoRegisteredProduct_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error trying to validate your Camera Detective Service account and subscription plan..
        /// </summary>
        internal static string ResponseType_ServiceResponseNotAuthorized_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseNotAuthorized_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Authorized.
        /// </summary>
        internal static string ResponseType_ServiceResponseNotAuthorized_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseNotAuthorized_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The camera doesn&apos;t know how to perform that operation..
        /// </summary>
        internal static string ResponseType_ServiceResponseNotImplemented_Description {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseNotImplemented_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Implemented.
        /// </summary>
        internal static string ResponseType_ServiceResponseNotImplemented_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseNotImplemented_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        internal static string ResponseType_ServiceResponseOK_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_ServiceResponseOK_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server returned an unknown response..
        /// </summary>
        internal static string ResponseType_UnknownError_Description {
            get {
                return ResourceManager.GetString("ResponseType_UnknownError_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Response.
        /// </summary>
        internal static string ResponseType_UnknownError_ShortDescription {
            get {
                return ResourceManager.GetString("ResponseType_UnknownError_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End port number less than Start port number.
        /// </summary>
        internal static string RVAdv_EndLessThanStart {
            get {
                return ResourceManager.GetString("RVAdv_EndLessThanStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video port number must be in range {0} to {1}.
        /// </summary>
        internal static string RVAdv_VideoPort {
            get {
                return ResourceManager.GetString("RVAdv_VideoPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string RVAdv_VideoPortError {
            get {
                return ResourceManager.GetString("RVAdv_VideoPortError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid.
        /// </summary>
        internal static string RVAdv_VideoPortRange {
            get {
                return ResourceManager.GetString("RVAdv_VideoPortRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid start port number.
        /// </summary>
        internal static string RVAdv_VideoPortStart {
            get {
                return ResourceManager.GetString("RVAdv_VideoPortStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local IP for Internet.
        /// </summary>
        internal static string RVAdvanced_LocalIPForIntenet {
            get {
                return ResourceManager.GetString("RVAdvanced_LocalIPForIntenet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Internet Connection.
        /// </summary>
        internal static string RVAdvanced_NoInternet {
            get {
                return ResourceManager.GetString("RVAdvanced_NoInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A configuration or network error occurred..
        /// </summary>
        internal static string RVRouterTest_ConfigError {
            get {
                return ResourceManager.GetString("RVRouterTest_ConfigError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detected.
        /// </summary>
        internal static string RVRouterTest_Detected {
            get {
                return ResourceManager.GetString("RVRouterTest_Detected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        internal static string RVRouterTest_Failed {
            get {
                return ResourceManager.GetString("RVRouterTest_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapped External Port:.
        /// </summary>
        internal static string RVRouterTest_MappedPort {
            get {
                return ResourceManager.GetString("RVRouterTest_MappedPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No connection to the Internet..
        /// </summary>
        internal static string RVRouterTest_NoInternetConnection {
            get {
                return ResourceManager.GetString("RVRouterTest_NoInternetConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Detected.
        /// </summary>
        internal static string RVRouterTest_NotDetected {
            get {
                return ResourceManager.GetString("RVRouterTest_NotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No routers found on the local network..
        /// </summary>
        internal static string RVRouterTest_NotFound {
            get {
                return ResourceManager.GetString("RVRouterTest_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPnP Routers found on the local network, but none are used for connecting to the Internet..
        /// </summary>
        internal static string RVRouterTest_NotUsedForInternet {
            get {
                return ResourceManager.GetString("RVRouterTest_NotUsedForInternet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passed.
        /// </summary>
        internal static string RVRouterTest_Passed {
            get {
                return ResourceManager.GetString("RVRouterTest_Passed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detecting routing devices....
        /// </summary>
        internal static string RVRouterTest_RouterDetecting {
            get {
                return ResourceManager.GetString("RVRouterTest_RouterDetecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Router Information.
        /// </summary>
        internal static string RVRouterTest_RouterInformation {
            get {
                return ResourceManager.GetString("RVRouterTest_RouterInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Succeeded.
        /// </summary>
        internal static string RVRouterTest_Succeeded {
            get {
                return ResourceManager.GetString("RVRouterTest_Succeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Result:.
        /// </summary>
        internal static string RVRouterTest_TestResult {
            get {
                return ResourceManager.GetString("RVRouterTest_TestResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string RVRouterTest_Unknown {
            get {
                return ResourceManager.GetString("RVRouterTest_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to Determine the External IP Address.
        /// </summary>
        internal static string RVRouterTest_UnknownInformation {
            get {
                return ResourceManager.GetString("RVRouterTest_UnknownInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPnP Port Mapping:.
        /// </summary>
        internal static string RVRouterTest_UPnPPortMapping {
            get {
                return ResourceManager.GetString("RVRouterTest_UPnPPortMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPnP Router:.
        /// </summary>
        internal static string RVRouterTest_UPnPRouter {
            get {
                return ResourceManager.GetString("RVRouterTest_UPnPRouter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JPEG.
        /// </summary>
        internal static string SaveImage_FileType_JPEG {
            get {
                return ResourceManager.GetString("SaveImage_FileType_JPEG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PNG.
        /// </summary>
        internal static string SaveImage_FileType_PNG {
            get {
                return ResourceManager.GetString("SaveImage_FileType_PNG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TIFF.
        /// </summary>
        internal static string SaveImage_FileType_TIFF {
            get {
                return ResourceManager.GetString("SaveImage_FileType_TIFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Bitmap.
        /// </summary>
        internal static string SaveImage_FileType_WindowsBitmap {
            get {
                return ResourceManager.GetString("SaveImage_FileType_WindowsBitmap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could&apos;t find encoder named: {0}.
        /// </summary>
        internal static string SaveImage_FindEncoder_CouldntFindEncoder {
            get {
                return ResourceManager.GetString("SaveImage_FindEncoder_CouldntFindEncoder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [W1139.23] The specified buffer is not large enough to hold the filename..
        /// </summary>
        internal static string SaveImage_ShowDialog_BufferTooSmall {
            get {
                return ResourceManager.GetString("SaveImage_ShowDialog_BufferTooSmall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [W1139.8] Can&apos;t show FileOpenDialog..
        /// </summary>
        internal static string SaveImage_ShowDialog_CantShowFileOpenDialog {
            get {
                return ResourceManager.GetString("SaveImage_ShowDialog_CantShowFileOpenDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [W1139.28] An invalid filename was specified or filename exceeds buffer size..
        /// </summary>
        internal static string SaveImage_ShowDialog_InvalidFileName {
            get {
                return ResourceManager.GetString("SaveImage_ShowDialog_InvalidFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [W1139.63] Subclassing failure..
        /// </summary>
        internal static string SaveImage_ShowDialog_SubclassFailure {
            get {
                return ResourceManager.GetString("SaveImage_ShowDialog_SubclassFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} (all alerts)..
        /// </summary>
        internal static string ScheduleEvents_Description_ArmAlerts {
            get {
                return ResourceManager.GetString("ScheduleEvents_Description_ArmAlerts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force Continuous Recording On.
        /// </summary>
        internal static string ScheduleEvents_Description_ForceContinuousRecording {
            get {
                return ResourceManager.GetString("ScheduleEvents_Description_ForceContinuousRecording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report No Motion.
        /// </summary>
        internal static string ScheduleEvents_Description_ReportNoMotion {
            get {
                return ResourceManager.GetString("ScheduleEvents_Description_ReportNoMotion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn Off All Alerts &amp; Recording.
        /// </summary>
        internal static string ScheduleEvents_Description_TurnRecordingAndAlertsOff {
            get {
                return ResourceManager.GetString("ScheduleEvents_Description_TurnRecordingAndAlertsOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} seconds.
        /// </summary>
        internal static string SendVideoToRecipientForm_DurationValue {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_DurationValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} seconds, at least some of which may be in slow motion.
        /// </summary>
        internal static string SendVideoToRecipientForm_DurationValueLong {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_DurationValueLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} motion alert video from {1} at {2}.
        /// </summary>
        internal static string SendVideoToRecipientForm_EmailSubjectLine {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_EmailSubjectLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Error.
        /// </summary>
        internal static string SendVideoToRecipientForm_Error_Caption {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_Error_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An Error has Occurred. {0}.
        /// </summary>
        internal static string SendVideoToRecipientForm_ErrorSendingVideoFrame {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_ErrorSendingVideoFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Ready To Send.
        /// </summary>
        internal static string SendVideoToRecipientForm_ImageNotSent_Caption {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_ImageNotSent_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a valid email address..
        /// </summary>
        internal static string SendVideoToRecipientForm_InvalidEmailAddress {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_InvalidEmailAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Email Address.
        /// </summary>
        internal static string SendVideoToRecipientForm_InvalidEmailAddress_Caption {
            get {
                return ResourceManager.GetString("SendVideoToRecipientForm_InvalidEmailAddress_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 15 fps.
        /// </summary>
        internal static string SetupContols_FrameRate_15FPS {
            get {
                return ResourceManager.GetString("SetupContols_FrameRate_15FPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}-{1} dB.
        /// </summary>
        internal static string SetupControls_0Dash1_Format {
            get {
                return ResourceManager.GetString("SetupControls_0Dash1_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All {0} detected cameras are up to date..
        /// </summary>
        internal static string SetupControls_All0DetectedCamerasAreUpToDate {
            get {
                return ResourceManager.GetString("SetupControls_All0DetectedCamerasAreUpToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have made changes to settings for {0}. Please Apply or Discard changes before changing the selected tab..
        /// </summary>
        internal static string SetupControls_ApplyChangesBeforeChangingTheSelectedTab {
            get {
                return ResourceManager.GetString("SetupControls_ApplyChangesBeforeChangingTheSelectedTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have made changes to settings for {0}. Please Apply or Discard changes before closing setup..
        /// </summary>
        internal static string SetupControls_ApplyChangesBeforeClosingSetup {
            get {
                return ResourceManager.GetString("SetupControls_ApplyChangesBeforeClosingSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have made changes to settings for {0}. Please Apply or Discard changes before selecting a different camera..
        /// </summary>
        internal static string SetupControls_ApplyChangesBeforeSelectingADifferentCamera {
            get {
                return ResourceManager.GetString("SetupControls_ApplyChangesBeforeSelectingADifferentCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asking the remote server about your available storage space....
        /// </summary>
        internal static string SetupControls_AskingRemoteServerAboutYourAvailableStorageSpace {
            get {
                return ResourceManager.GetString("SetupControls_AskingRemoteServerAboutYourAvailableStorageSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...
        /// </summary>
        internal static string SetupControls_Browse {
            get {
                return ResourceManager.GetString("SetupControls_Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The one detected camera is up to date..
        /// </summary>
        internal static string SetupControls_CamerasUpToDate {
            get {
                return ResourceManager.GetString("SetupControls_CamerasUpToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All Motion Detection Zones.
        /// </summary>
        internal static string SetupControls_ClearAllZones {
            get {
                return ResourceManager.GetString("SetupControls_ClearAllZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All Motion Detection Zones ({0} Found).
        /// </summary>
        internal static string SetupControls_ClearAllZones0Found_Format {
            get {
                return ResourceManager.GetString("SetupControls_ClearAllZones0Found_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click To View or Edit Email Setup.
        /// </summary>
        internal static string SetupControls_ClickToViewOrEditEmailSetup {
            get {
                return ResourceManager.GetString("SetupControls_ClickToViewOrEditEmailSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command Center is Currently Streaming Video In Direct Mode. Click Here For More Information..
        /// </summary>
        internal static string SetupControls_CommandCenterIsCurrentlyStreamingVideoInDirectModeClickHereForMoreInformation {
            get {
                return ResourceManager.GetString("SetupControls_CommandCenterIsCurrentlyStreamingVideoInDirectModeClickHereForMoreInform" +
                        "ation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command Center is Currently Streaming Video In Relay Mode. Click Here For More Information..
        /// </summary>
        internal static string SetupControls_CommandCenterIsCurrentlyStreamingVideoInRelayModeClickHereForMoreInformation {
            get {
                return ResourceManager.GetString("SetupControls_CommandCenterIsCurrentlyStreamingVideoInRelayModeClickHereForMoreInformat" +
                        "ion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Command Center is Not Currently Streaming Video.
        /// </summary>
        internal static string SetupControls_CommandCenterIsNotCurrentlyStreamingVideoToAnyClients {
            get {
                return ResourceManager.GetString("SetupControls_CommandCenterIsNotCurrentlyStreamingVideoToAnyClients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All Motion Detection Zones..
        /// </summary>
        internal static string SetupControls_ConfirmClearAllTheMotionDetectionZones {
            get {
                return ResourceManager.GetString("SetupControls_ConfirmClearAllTheMotionDetectionZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Setup Not Complete. Click To Setup..
        /// </summary>
        internal static string SetupControls_EmailSetupNotCompleteClickToSetup {
            get {
                return ResourceManager.GetString("SetupControls_EmailSetupNotCompleteClickToSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Backlight.
        /// </summary>
        internal static string SetupControls_EnableBacklight {
            get {
                return ResourceManager.GetString("SetupControls_EnableBacklight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Motion LED.
        /// </summary>
        internal static string SetupControls_EnableMotionLED {
            get {
                return ResourceManager.GetString("SetupControls_EnableMotionLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Feature Requires Newer Firmware..
        /// </summary>
        internal static string SetupControls_FeatureRequiresNewerFirmware {
            get {
                return ResourceManager.GetString("SetupControls_FeatureRequiresNewerFirmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 frame every 10 seconds.
        /// </summary>
        internal static string SetupControls_Frame_Rate_10FPS {
            get {
                return ResourceManager.GetString("SetupControls_Frame_Rate_10FPS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5 fps.
        /// </summary>
        internal static string SetupControls_FrameRate_5FPS {
            get {
                return ResourceManager.GetString("SetupControls_FrameRate_5FPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Frequency.
        /// </summary>
        internal static string SetupControls_InvalidMaxFrequency {
            get {
                return ResourceManager.GetString("SetupControls_InvalidMaxFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Motion.
        /// </summary>
        internal static string SetupControls_InvalidMinimumMotion {
            get {
                return ResourceManager.GetString("SetupControls_InvalidMinimumMotion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number for the maximum number of notifications per hour is invalid. Please try again..
        /// </summary>
        internal static string SetupControls_MaxFrequencyValueInvalid_Message {
            get {
                return ResourceManager.GetString("SetupControls_MaxFrequencyValueInvalid_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number for Minimum Motion must be between 0 and 255 (inclusive)..
        /// </summary>
        internal static string SetupControls_MinMotionValueInvalid_Message {
            get {
                return ResourceManager.GetString("SetupControls_MinMotionValueInvalid_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Motion Detected on: {0}.
        /// </summary>
        internal static string SetupControls_MotionDetectedOnCamera0_Format {
            get {
                return ResourceManager.GetString("SetupControls_MotionDetectedOnCamera0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Cameras Detected.
        /// </summary>
        internal static string SetupControls_NoCamerasDetected {
            get {
                return ResourceManager.GetString("SetupControls_NoCamerasDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No cameras have yet been detected. Please try again when one or more cameras are detected..
        /// </summary>
        internal static string SetupControls_NoCamerasHaveYetBeenDetectedPleaseTryAgainWhenOneOrMoreCamerasAreDetected {
            get {
                return ResourceManager.GetString("SetupControls_NoCamerasHaveYetBeenDetectedPleaseTryAgainWhenOneOrMoreCamerasAreDetecte" +
                        "d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This camera is not ready to update the firmware..
        /// </summary>
        internal static string SetupControls_NotReadyToUpdateFirmware {
            get {
                return ResourceManager.GetString("SetupControls_NotReadyToUpdateFirmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Premium (Active).
        /// </summary>
        internal static string SetupControls_PlatinumStatus_Active {
            get {
                return ResourceManager.GetString("SetupControls_PlatinumStatus_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrade to Premium.
        /// </summary>
        internal static string SetupControls_PlatinumStatus_SubscribeNow {
            get {
                return ResourceManager.GetString("SetupControls_PlatinumStatus_SubscribeNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait a moment and try again..
        /// </summary>
        internal static string SetupControls_PleaseWaitAMomentAndTryAgain {
            get {
                return ResourceManager.GetString("SetupControls_PleaseWaitAMomentAndTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove All Cameras.
        /// </summary>
        internal static string SetupControls_RemoveAllCameras {
            get {
                return ResourceManager.GetString("SetupControls_RemoveAllCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing From Command Center may cause some music, schedule, zones and/or sound settings to be changed or lost. Accounts verified through iWatchDV are still accessible, but settings made through Command Center may be affected.
        ///
        ///We suggest you subscribe to Premium Camera Sharing so that your camera settings, music and alerts are preserved..
        /// </summary>
        internal static string SetupControls_RemoveAndRediscover_WarningMessage {
            get {
                return ResourceManager.GetString("SetupControls_RemoveAndRediscover_WarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Camera.
        /// </summary>
        internal static string SetupControls_RemoveCamera {
            get {
                return ResourceManager.GetString("SetupControls_RemoveCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Camera: {0}.
        /// </summary>
        internal static string SetupControls_RemoveCamera0_Format {
            get {
                return ResourceManager.GetString("SetupControls_RemoveCamera0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing All Cameras....
        /// </summary>
        internal static string SetupControls_RemovingAllCameras {
            get {
                return ResourceManager.GetString("SetupControls_RemovingAllCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scanning for Cameras....
        /// </summary>
        internal static string SetupControls_ScanningForCameras {
            get {
                return ResourceManager.GetString("SetupControls_ScanningForCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Custom Sound File.
        /// </summary>
        internal static string SetupControls_SelectCustomSoundFile {
            get {
                return ResourceManager.GetString("SetupControls_SelectCustomSoundFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sorry, Invalid IP Address of {0} for Camera: {1}.
        /// </summary>
        internal static string SetupControls_SorryInvalidIPAddressOf0ForCamera_Format {
            get {
                return ResourceManager.GetString("SetupControls_SorryInvalidIPAddressOf0ForCamera_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WAV Files (*.wav)|*.wav.
        /// </summary>
        internal static string SetupControls_SoundFilesFilter {
            get {
                return ResourceManager.GetString("SetupControls_SoundFilesFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support Link: {0}.
        /// </summary>
        internal static string SetupControls_SupportLinkPrefix0_Format {
            get {
                return ResourceManager.GetString("SetupControls_SupportLinkPrefix0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number for Minimum Motion is invalid. Please try again..
        /// </summary>
        internal static string SetupControls_TheNumberForTheMinimumMotionRequiredForAMotionDetectedNotificationIsInvalidPleaseTryAgain {
            get {
                return ResourceManager.GetString("SetupControls_TheNumberForTheMinimumMotionRequiredForAMotionDetectedNotificationIsInvalidP" +
                        "leaseTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The one detected camera is up to date..
        /// </summary>
        internal static string SetupControls_TheOneDetectedCameraIsUpToDate {
            get {
                return ResourceManager.GetString("SetupControls_TheOneDetectedCameraIsUpToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera {0}: Unused.
        /// </summary>
        internal static string SetupControls_Tooltip_Camera_0_Unused {
            get {
                return ResourceManager.GetString("SetupControls_Tooltip_Camera_0_Unused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currently Selected Camera: {0} (Detected).
        /// </summary>
        internal static string SetupControls_Tooltip_CurrentlySelected_Detected {
            get {
                return ResourceManager.GetString("SetupControls_Tooltip_CurrentlySelected_Detected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currently Selected Camera: {0} (Not Detected).
        /// </summary>
        internal static string SetupControls_Tooltip_CurrentlySelected_NotDetected {
            get {
                return ResourceManager.GetString("SetupControls_Tooltip_CurrentlySelected_NotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables backlight illumination for clock face.
        /// </summary>
        internal static string SetupControls_Tooltip_EnablesBacklightIlluminationForClockFace {
            get {
                return ResourceManager.GetString("SetupControls_Tooltip_EnablesBacklightIlluminationForClockFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enables front red LED on camera..
        /// </summary>
        internal static string SetupControls_Tooltip_EnablesFrontRedLEDOnCamera {
            get {
                return ResourceManager.GetString("SetupControls_Tooltip_EnablesFrontRedLEDOnCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Camera: {0} (Detected).
        /// </summary>
        internal static string SetupControls_Tooltip_SelectCamera_Detected {
            get {
                return ResourceManager.GetString("SetupControls_Tooltip_SelectCamera_Detected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Camera: {0} (Not Detected).
        /// </summary>
        internal static string SetupControls_Tooltip_SelectCamera_NotDetected {
            get {
                return ResourceManager.GetString("SetupControls_Tooltip_SelectCamera_NotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string SetupControls_Unknown {
            get {
                return ResourceManager.GetString("SetupControls_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support Link: {0}.
        /// </summary>
        internal static string SetupControls_WebLink_0 {
            get {
                return ResourceManager.GetString("SetupControls_WebLink_0", resourceCulture);
            }
        }
    }
}
