namespace SyriRen.Evrotec.Properties {
    internal partial class Resources {
        
        internal static string SetupControls_SyriRenCommandCenterSetup {
            get {
                return ResourceManager.GetString("SetupControls_SyriRenCommandCenterSetup", resourceCulture);
            }
        }
        
        internal static string SetupControls_SyriRenMotionDetection {
            get {
                return ResourceManager.GetString("SetupControls_SyriRenMotionDetection", resourceCulture);
            }
        }
        
        internal static string SetupControls_WordShownToDesignateTextPositionInImage {
            get {
                return ResourceManager.GetString("SetupControls_WordShownToDesignateTextPositionInImage", resourceCulture);
            }
        }
        
        internal static string SetupControls_WouldYouLikeToApplyACustomUpdateAnyway {
            get {
                return ResourceManager.GetString("SetupControls_WouldYouLikeToApplyACustomUpdateAnyway", resourceCulture);
            }
        }
        
        internal static string SetupControls_YouReRunningLowOnAvailableStorageSpace {
            get {
                return ResourceManager.GetString("SetupControls_YouReRunningLowOnAvailableStorageSpace", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_AddEmailRecipient {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_AddEmailRecipient", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_EditEmailRecipient {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_EditEmailRecipient", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_EmailAddress {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_EmailAddress", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_EnterFull10DigitCellPhoneNumber {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_EnterFull10DigitCellPhoneNumber", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_InvalidCellPhoneAddress {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_InvalidCellPhoneAddress", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_InvalidEmailAddress {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_InvalidEmailAddress", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_LinkLabel_LinkPhrase_HelpMe {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_LinkLabel_LinkPhrase_HelpMe", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_LinkLabelText_HelpMeSetUpCellPhoneRecipients {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_LinkLabelText_HelpMeSetUpCellPhoneRecipients", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_PleaseEnterAValidEmailAddress {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_PleaseEnterAValidEmailAddress", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_PleaseEnterProvidersDomainName {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_PleaseEnterProvidersDomainName", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_ProviderDomainNameNotValid {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_ProviderDomainNameNotValid", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_Tooltip_EnterDomainName {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_Tooltip_EnterDomainName", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_Tooltip_EnterThe3DigitAreaCode {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_Tooltip_EnterThe3DigitAreaCode", resourceCulture);
            }
        }
        
        internal static string SetupEmailAddressForm_Tooltip_EnterThe7DigitCellPhoneNumber {
            get {
                return ResourceManager.GetString("SetupEmailAddressForm_Tooltip_EnterThe7DigitCellPhoneNumber", resourceCulture);
            }
        }
        
        internal static string SetupLanguageChoiceForm_ErrorMessage {
            get {
                return ResourceManager.GetString("SetupLanguageChoiceForm_ErrorMessage", resourceCulture);
            }
        }
        
        internal static string ShortCameraNameFromCameraNumber {
            get {
                return ResourceManager.GetString("ShortCameraNameFromCameraNumber", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_CheckingVideoFileSystem {
            get {
                return ResourceManager.GetString("SplashScreenMsg_CheckingVideoFileSystem", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitAuxSetup {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitAuxSetup", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitCameraMgr {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitCameraMgr", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitDone {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitDone", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitDxCam {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitDxCam", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitEMail {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitEMail", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitEventHandlers {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitEventHandlers", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitFirmwareUpdate {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitFirmwareUpdate", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitMainForm {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitMainForm", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitPassword {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitPassword", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitSetup {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitSetup", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitSystemTray {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitSystemTray", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitTimeline {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitTimeline", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitTimer {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitTimer", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_InitUPnP {
            get {
                return ResourceManager.GetString("SplashScreenMsg_InitUPnP", resourceCulture);
            }
        }
        
        internal static string SplashScreenMsg_ReadingVideoSegmentList {
            get {
                return ResourceManager.GetString("SplashScreenMsg_ReadingVideoSegmentList", resourceCulture);
            }
        }
        
        internal static string SplashScreenVersionString {
            get {
                return ResourceManager.GetString("SplashScreenVersionString", resourceCulture);
            }
        }
        
        internal static string StandbyModeWarningText_Vista {
            get {
                return ResourceManager.GetString("StandbyModeWarningText_Vista", resourceCulture);
            }
        }
        
        internal static string StandbyModeWarningText_XP {
            get {
                return ResourceManager.GetString("StandbyModeWarningText_XP", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorConnectivityTestInProgress_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorConnectivityTestInProgress_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorInvalidMACAddressRequested_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorInvalidMACAddressRequested_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorInWindowsMediaFormat_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorInWindowsMediaFormat_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorNotCurrentlySupported_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorNotCurrentlySupported_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorNSNoConnection_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorNSNoConnection_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorSettingListeningPort_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorSettingListeningPort_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorSettingPPProperties_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorSettingPPProperties_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorStartingWriter_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorStartingWriter_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorUnknown_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorUnknown_Description", resourceCulture);
            }
        }
        
        internal static string StateCodes_ErrorWritingSample_Description {
            get {
                return ResourceManager.GetString("StateCodes_ErrorWritingSample_Description", resourceCulture);
            }
        }
        
        internal static string StreamType_NoStream_Description {
            get {
                return ResourceManager.GetString("StreamType_NoStream_Description", resourceCulture);
            }
        }
        
        internal static string StreamType_PullStream_Description {
            get {
                return ResourceManager.GetString("StreamType_PullStream_Description", resourceCulture);
            }
        }
        
        internal static string StreamType_PushStream_Description {
            get {
                return ResourceManager.GetString("StreamType_PushStream_Description", resourceCulture);
            }
        }
        
        internal static string SystemEventsHandler_DisplayChange_ResolutionWarning_Message {
            get {
                return ResourceManager.GetString("SystemEventsHandler_DisplayChange_ResolutionWarning_Message", resourceCulture);
            }
        }
        
        internal static string SystemEventsHandler_DisplayChange_ResolutionWarning_Title {
            get {
                return ResourceManager.GetString("SystemEventsHandler_DisplayChange_ResolutionWarning_Title", resourceCulture);
            }
        }
        
        internal static string SystemEventsHandler_QueryEndSession_LogoffWarning_Message {
            get {
                return ResourceManager.GetString("SystemEventsHandler_QueryEndSession_LogoffWarning_Message", resourceCulture);
            }
        }
        
        internal static string SystemEventsHandler_QueryEndSession_LogoffWarning_Title {
            get {
                return ResourceManager.GetString("SystemEventsHandler_QueryEndSession_LogoffWarning_Title", resourceCulture);
            }
        }
        
        internal static string SystemEventsHandler_QueryEndSession_ShutdownWarning_Message {
            get {
                return ResourceManager.GetString("SystemEventsHandler_QueryEndSession_ShutdownWarning_Message", resourceCulture);
            }
        }
        
        internal static string SystemEventsHandler_QueryEndSession_ShutdownWarning_Title {
            get {
                return ResourceManager.GetString("SystemEventsHandler_QueryEndSession_ShutdownWarning_Title", resourceCulture);
            }
        }
        
        internal static string SystemEventsHandler_StandbyModeWarning_Message {
            get {
                return ResourceManager.GetString("SystemEventsHandler_StandbyModeWarning_Message", resourceCulture);
            }
        }
        
        internal static string SystemTray_CameraVideoActive {
            get {
                return ResourceManager.GetString("SystemTray_CameraVideoActive", resourceCulture);
            }
        }
        
        internal static string SystemTray_MenuItem_DisableAllNotificationWindows {
            get {
                return ResourceManager.GetString("SystemTray_MenuItem_DisableAllNotificationWindows", resourceCulture);
            }
        }
        
        internal static string SystemTray_MenuItem_Exit {
            get {
                return ResourceManager.GetString("SystemTray_MenuItem_Exit", resourceCulture);
            }
        }
        
        internal static string SystemTray_MenuItem_HideCommandCenter {
            get {
                return ResourceManager.GetString("SystemTray_MenuItem_HideCommandCenter", resourceCulture);
            }
        }
        
        internal static string SystemTray_MenuItem_MuteAllSounds {
            get {
                return ResourceManager.GetString("SystemTray_MenuItem_MuteAllSounds", resourceCulture);
            }
        }
        
        internal static string SystemTray_MenuItem_ShowCommandCenter {
            get {
                return ResourceManager.GetString("SystemTray_MenuItem_ShowCommandCenter", resourceCulture);
            }
        }
        
        internal static string SystemTray_NoCameraVideoActive {
            get {
                return ResourceManager.GetString("SystemTray_NoCameraVideoActive", resourceCulture);
            }
        }
        
        internal static string SystemTray_RemoteClientViewingVideo {
            get {
                return ResourceManager.GetString("SystemTray_RemoteClientViewingVideo", resourceCulture);
            }
        }
        
        internal static string SystemTray_RemoteViewingOff {
            get {
                return ResourceManager.GetString("SystemTray_RemoteViewingOff", resourceCulture);
            }
        }
        
        internal static string SystemTray_RemoteViewingOn_NoClients {
            get {
                return ResourceManager.GetString("SystemTray_RemoteViewingOn_NoClients", resourceCulture);
            }
        }
        
        internal static string SystemTray_Tooltip_SyriRenVideoSecuritySystem {
            get {
                return ResourceManager.GetString("SystemTray_Tooltip_SyriRenVideoSecuritySystem", resourceCulture);
            }
        }
        
        internal static string SystemTray_VideoRecordingActive {
            get {
                return ResourceManager.GetString("SystemTray_VideoRecordingActive", resourceCulture);
            }
        }
        
        internal static string SystemTray_YourComputerIsOverloaded_DoubleClickForMoreInfo {
            get {
                return ResourceManager.GetString("SystemTray_YourComputerIsOverloaded_DoubleClickForMoreInfo", resourceCulture);
            }
        }
        
        internal static string TimeLine__Tooltip_SelectTime0_Format {
            get {
                return ResourceManager.GetString("TimeLine__Tooltip_SelectTime0_Format", resourceCulture);
            }
        }
        
        internal static string TimeLine_HoverTooltipForSegment_Dir0File1Length2_Format {
            get {
                return ResourceManager.GetString("TimeLine_HoverTooltipForSegment_Dir0File1Length2_Format", resourceCulture);
            }
        }
        
        internal static string TimeLine_SegmentListProblemTitle_SegmentListsFileProblems {
            get {
                return ResourceManager.GetString("TimeLine_SegmentListProblemTitle_SegmentListsFileProblems", resourceCulture);
            }
        }
        
        internal static string TimeLine_SelectTime0_SecondsPerDivision_Format {
            get {
                return ResourceManager.GetString("TimeLine_SelectTime0_SecondsPerDivision_Format", resourceCulture);
            }
        }
        
        internal static string TimeLine_TimeScale0_Format {
            get {
                return ResourceManager.GetString("TimeLine_TimeScale0_Format", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_BlueBall_TimeScale0_Format {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_BlueBall_TimeScale0_Format", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_ClickForHelp {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_ClickForHelp", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_DisabledButProblemsExist {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_DisabledButProblemsExist", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_DisablePlayback {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_DisablePlayback", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_EnabledButProblemsExist {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_EnabledButProblemsExist", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_EnablePlayback {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_EnablePlayback", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_TimePerDivision_0_HoursPerDivision {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_TimePerDivision_0_HoursPerDivision", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_TimePerDivision_0_MinutesPerDivision {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_TimePerDivision_0_MinutesPerDivision", resourceCulture);
            }
        }
        
        internal static string TimeLine_Tooltip_TimePerDivision_0_SecondsPerDivison {
            get {
                return ResourceManager.GetString("TimeLine_Tooltip_TimePerDivision_0_SecondsPerDivison", resourceCulture);
            }
        }
        
        internal static string TipOfTheDayForm_ClickHereToLearnMore {
            get {
                return ResourceManager.GetString("TipOfTheDayForm_ClickHereToLearnMore", resourceCulture);
            }
        }
        
        internal static string TipOfTheDayForm_NextTip {
            get {
                return ResourceManager.GetString("TipOfTheDayForm_NextTip", resourceCulture);
            }
        }
        
        internal static string TipOfTheDayForm_PrevTip {
            get {
                return ResourceManager.GetString("TipOfTheDayForm_PrevTip", resourceCulture);
            }
        }
        
        internal static string TipOfTheDayForm_ViewHelpSystemNow {
            get {
                return ResourceManager.GetString("TipOfTheDayForm_ViewHelpSystemNow", resourceCulture);
            }
        }
        
        internal static string ToolTipTitle_CameraEnabledButtonDisabled {
            get {
                return ResourceManager.GetString("ToolTipTitle_CameraEnabledButtonDisabled", resourceCulture);
            }
        }
        
        internal static string ToolTipTitle_PlaybackSpeedReduced {
            get {
                return ResourceManager.GetString("ToolTipTitle_PlaybackSpeedReduced", resourceCulture);
            }
        }
        
        internal static string UnexpectedStartupError_PleaseContactTechnicalSupport {
            get {
                return ResourceManager.GetString("UnexpectedStartupError_PleaseContactTechnicalSupport", resourceCulture);
            }
        }
        
        internal static string UnknownCameraName {
            get {
                return ResourceManager.GetString("UnknownCameraName", resourceCulture);
            }
        }
        
        internal static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Upload {
            get {
                object obj = ResourceManager.GetObject("Upload", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UploadVideoFile_302Redirect {
            get {
                return ResourceManager.GetString("UploadVideoFile_302Redirect", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_ExtractingMetadata {
            get {
                return ResourceManager.GetString("UploadVideoFile_ExtractingMetadata", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_LoggingInToServer {
            get {
                return ResourceManager.GetString("UploadVideoFile_LoggingInToServer", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_LoginFailed {
            get {
                return ResourceManager.GetString("UploadVideoFile_LoginFailed", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_LoginFailed2 {
            get {
                return ResourceManager.GetString("UploadVideoFile_LoginFailed2", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_PreparingToUpload {
            get {
                return ResourceManager.GetString("UploadVideoFile_PreparingToUpload", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_ProgressString {
            get {
                return ResourceManager.GetString("UploadVideoFile_ProgressString", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_ReceivedResponseFromServer {
            get {
                return ResourceManager.GetString("UploadVideoFile_ReceivedResponseFromServer", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_UploadingVideoAndThumb {
            get {
                return ResourceManager.GetString("UploadVideoFile_UploadingVideoAndThumb", resourceCulture);
            }
        }
        
        internal static string UploadVideoFile_WaitingForResponse {
            get {
                return ResourceManager.GetString("UploadVideoFile_WaitingForResponse", resourceCulture);
            }
        }
        
        internal static string UPnP_DuplicateIPAddressError_Msg {
            get {
                return ResourceManager.GetString("UPnP_DuplicateIPAddressError_Msg", resourceCulture);
            }
        }
        
        internal static string UPnP_DuplicateIPAddressError_Title {
            get {
                return ResourceManager.GetString("UPnP_DuplicateIPAddressError_Title", resourceCulture);
            }
        }
        
        internal static string UPnP_FoundCam {
            get {
                return ResourceManager.GetString("UPnP_FoundCam", resourceCulture);
            }
        }
        
        internal static string UPnP_TooManyCameras_Msg {
            get {
                return ResourceManager.GetString("UPnP_TooManyCameras_Msg", resourceCulture);
            }
        }
        
        internal static string UPnP_TooManyCameras_Title {
            get {
                return ResourceManager.GetString("UPnP_TooManyCameras_Title", resourceCulture);
            }
        }
        
        internal static string UrlManager_LaunchUrlInWebBrowser_Error_Message {
            get {
                return ResourceManager.GetString("UrlManager_LaunchUrlInWebBrowser_Error_Message", resourceCulture);
            }
        }
        
        internal static string UrlManager_LaunchUrlInWebBrowser_Error_Title {
            get {
                return ResourceManager.GetString("UrlManager_LaunchUrlInWebBrowser_Error_Title", resourceCulture);
            }
        }
        
        internal static string Used {
            get {
                return ResourceManager.GetString("Used", resourceCulture);
            }
        }
        
        internal static string UserAssignedAlertsMode_ManuallyArmed_Description {
            get {
                return ResourceManager.GetString("UserAssignedAlertsMode_ManuallyArmed_Description", resourceCulture);
            }
        }
        
        internal static string UserAssignedAlertsMode_ManuallyDisabled_Description {
            get {
                return ResourceManager.GetString("UserAssignedAlertsMode_ManuallyDisabled_Description", resourceCulture);
            }
        }
        
        internal static string UserAssignedAlertsMode_UsingSchedule_Description {
            get {
                return ResourceManager.GetString("UserAssignedAlertsMode_UsingSchedule_Description", resourceCulture);
            }
        }
        
        internal static string VeryShortCameraNameFromCameraNumber {
            get {
                return ResourceManager.GetString("VeryShortCameraNameFromCameraNumber", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_0_IsNotAValidDirectoryToStoreVideoFiles_Format {
            get {
                return ResourceManager.GetString("VideoFileManager_0_IsNotAValidDirectoryToStoreVideoFiles_Format", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_Cam01SegmentsSaved_Format {
            get {
                return ResourceManager.GetString("VideoFileManager_Cam01SegmentsSaved_Format", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_CDRomDrivesNotSupported {
            get {
                return ResourceManager.GetString("VideoFileManager_CDRomDrivesNotSupported", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_ChangeLocationOfVideoFiles {
            get {
                return ResourceManager.GetString("VideoFileManager_ChangeLocationOfVideoFiles", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_CheckYourEntryForErrorsAndTryAgain {
            get {
                return ResourceManager.GetString("VideoFileManager_CheckYourEntryForErrorsAndTryAgain", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_ConfirmCreateDirectory {
            get {
                return ResourceManager.GetString("VideoFileManager_ConfirmCreateDirectory", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_CreateDirectory {
            get {
                return ResourceManager.GetString("VideoFileManager_CreateDirectory", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_CurrentlyCommandCenterDoesNotSupportUNCPathsForTheVideoDirectory {
            get {
                return ResourceManager.GetString("VideoFileManager_CurrentlyCommandCenterDoesNotSupportUNCPathsForTheVideoDirectory" +
                        "", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_DefaultVideoFolderName {
            get {
                return ResourceManager.GetString("VideoFileManager_DefaultVideoFolderName", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_DeleteTheSelectedVideoFile {
            get {
                return ResourceManager.GetString("VideoFileManager_DeleteTheSelectedVideoFile", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_DeleteThisFile {
            get {
                return ResourceManager.GetString("VideoFileManager_DeleteThisFile", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_DeleteVideoFiles {
            get {
                return ResourceManager.GetString("VideoFileManager_DeleteVideoFiles", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_Deleting {
            get {
                return ResourceManager.GetString("VideoFileManager_Deleting", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_DriveNotFound {
            get {
                return ResourceManager.GetString("VideoFileManager_DriveNotFound", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_ErrorCreatingDirectory {
            get {
                return ResourceManager.GetString("VideoFileManager_ErrorCreatingDirectory", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_ErrorMovingOneOrMoreVideoFilesOrDirectories {
            get {
                return ResourceManager.GetString("VideoFileManager_ErrorMovingOneOrMoreVideoFilesOrDirectories", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_FailedToMoveVideoDirectory {
            get {
                return ResourceManager.GetString("VideoFileManager_FailedToMoveVideoDirectory", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_FileIsReadOnly_MustMakeItWriteable {
            get {
                return ResourceManager.GetString("VideoFileManager_FileIsReadOnly_MustMakeItWriteable", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_IsDirectorySupportedForVideoDirectory_AbsolutePathRequired {
            get {
                return ResourceManager.GetString("VideoFileManager_IsDirectorySupportedForVideoDirectory_AbsolutePathRequired", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_IsNotAValidEntry_Format {
            get {
                return ResourceManager.GetString("VideoFileManager_IsNotAValidEntry_Format", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_LowDiskSpaceWarning {
            get {
                return ResourceManager.GetString("VideoFileManager_LowDiskSpaceWarning", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_MoveExistingVideoFiles {
            get {
                return ResourceManager.GetString("VideoFileManager_MoveExistingVideoFiles", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_MovingVideoDirectory {
            get {
                return ResourceManager.GetString("VideoFileManager_MovingVideoDirectory", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_MustUnprotectSegmentBeforeItCanBeDeleted {
            get {
                return ResourceManager.GetString("VideoFileManager_MustUnprotectSegmentBeforeItCanBeDeleted", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_NetworkedDrivesNotSupported {
            get {
                return ResourceManager.GetString("VideoFileManager_NetworkedDrivesNotSupported", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_OKToDelete {
            get {
                return ResourceManager.GetString("VideoFileManager_OKToDelete", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_OKToDeleteExcessVideoFiles {
            get {
                return ResourceManager.GetString("VideoFileManager_OKToDeleteExcessVideoFiles", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_PleaseEnterADirectoryToStoreVideoSegments {
            get {
                return ResourceManager.GetString("VideoFileManager_PleaseEnterADirectoryToStoreVideoSegments", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_RAMDrivesNotSupported {
            get {
                return ResourceManager.GetString("VideoFileManager_RAMDrivesNotSupported", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_RebuildingSegmentList {
            get {
                return ResourceManager.GetString("VideoFileManager_RebuildingSegmentList", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_RemovableDrivesNotSupported {
            get {
                return ResourceManager.GetString("VideoFileManager_RemovableDrivesNotSupported", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_TheDirectory0CouldNotBeCreated_Format {
            get {
                return ResourceManager.GetString("VideoFileManager_TheDirectory0CouldNotBeCreated_Format", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_ThePathIsTooLong_PleaseTryAgainWithAShorterPath {
            get {
                return ResourceManager.GetString("VideoFileManager_ThePathIsTooLong_PleaseTryAgainWithAShorterPath", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_TimeZoneChangedRequiringRebuild_Message {
            get {
                return ResourceManager.GetString("VideoFileManager_TimeZoneChangedRequiringRebuild_Message", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_TimeZoneChangedRequiringRebuild_Title {
            get {
                return ResourceManager.GetString("VideoFileManager_TimeZoneChangedRequiringRebuild_Title", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_TimeZoneChangedRequiringRebuildCancel_Message {
            get {
                return ResourceManager.GetString("VideoFileManager_TimeZoneChangedRequiringRebuildCancel_Message", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_UnableToAddCamera {
            get {
                return ResourceManager.GetString("VideoFileManager_UnableToAddCamera", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_UnknownDriveTypeNotSupported {
            get {
                return ResourceManager.GetString("VideoFileManager_UnknownDriveTypeNotSupported", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_VideoDriveRunningLowOnFreeDiskSpace {
            get {
                return ResourceManager.GetString("VideoFileManager_VideoDriveRunningLowOnFreeDiskSpace", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_VideoFilesExceedQuota {
            get {
                return ResourceManager.GetString("VideoFileManager_VideoFilesExceedQuota", resourceCulture);
            }
        }
        
        internal static string VideoFileManager_YourAccountDoesNotHaveTheRequiredPermissionToCreateOrAccessTheDirectory {
            get {
                return ResourceManager.GetString("VideoFileManager_YourAccountDoesNotHaveTheRequiredPermissionToCreateOrAccessTheDirectory" +
                        "", resourceCulture);
            }
        }
    }
}
