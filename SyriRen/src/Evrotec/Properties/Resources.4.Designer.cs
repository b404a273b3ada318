namespace SyriRen.Evrotec.Properties {
    internal partial class Resources {
        internal static string Menu_RightClick_CameraImage_DeleteVideoSegment {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_DeleteVideoSegment", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_EmailSetup {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_EmailSetup", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_MotionDetectionSetup {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_MotionDetectionSetup", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_PrintCurrentFrame {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_PrintCurrentFrame", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_Properties {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_Properties", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_ProtectAndUploadVideoSegment {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_ProtectAndUploadVideoSegment", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_ProtectVideoSegment {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_ProtectVideoSegment", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_RemoveCamera {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_RemoveCamera", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_SaveCurrentFrame {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_SaveCurrentFrame", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_SaveCurrentSegment {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_SaveCurrentSegment", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_SendEmail {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_SendEmail", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_UnprotectVideoSegment {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_UnprotectVideoSegment", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraImage_ViewRecordingSchedule {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_ViewRecordingSchedule", resourceCulture);
            }
        }

        internal static string Menu_RightClick_CameraStatusIndicator_ChangeAlertSettings {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraStatusIndicator_ChangeAlertSettings", resourceCulture);
            }
        }

        internal static string Menu_RightClick_ConfirmRemoveCamera {
            get {
                return ResourceManager.GetString("Menu_RightClick_ConfirmRemoveCamera", resourceCulture);
            }
        }

        internal static string Menu_RightClick_ConfirmRemoveCameras {
            get {
                return ResourceManager.GetString("Menu_RightClick_ConfirmRemoveCameras", resourceCulture);
            }
        }

        internal static string Menu_RightClick_RemoveCamera_Tooltip {
            get {
                return ResourceManager.GetString("Menu_RightClick_RemoveCamera_Tooltip", resourceCulture);
            }
        }

        internal static string Menu_RightClick_UploadVideoSegment {
            get {
                return ResourceManager.GetString("Menu_RightClick_UploadVideoSegment", resourceCulture);
            }
        }

        internal static string Menu_SyriRenOnlineSetup {
            get {
                return ResourceManager.GetString("Menu_SyriRenOnlineSetup", resourceCulture);
            }
        }

        internal static string min {
            get {
                return ResourceManager.GetString("min", resourceCulture);
            }
        }

        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        internal static string NoRemoteDesktopSupport {
            get {
                return ResourceManager.GetString("NoRemoteDesktopSupport", resourceCulture);
            }
        }

        internal static string NTPTimeChecker_NotCalibrated {
            get {
                return ResourceManager.GetString("NTPTimeChecker_NotCalibrated", resourceCulture);
            }
        }

        internal static string NTPTimeChecker_TimeServerUsed {
            get {
                return ResourceManager.GetString("NTPTimeChecker_TimeServerUsed", resourceCulture);
            }
        }

        internal static string OtherFilesFolder {
            get {
                return ResourceManager.GetString("OtherFilesFolder", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_ClickableLink_0_ChangeCameraResolution {
            get {
                return ResourceManager.GetString("OverloadManagementForm_ClickableLink_0_ChangeCameraResolution", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_ClickableLink_1_UseBackgroundMode {
            get {
                return ResourceManager.GetString("OverloadManagementForm_ClickableLink_1_UseBackgroundMode", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_ClickableLink_2_ReduceTheFrameRate {
            get {
                return ResourceManager.GetString("OverloadManagementForm_ClickableLink_2_ReduceTheFrameRate", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_ClickableLink_3_ChangeViewLayout {
            get {
                return ResourceManager.GetString("OverloadManagementForm_ClickableLink_3_ChangeViewLayout", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_ClickableLink_4_Disable {
            get {
                return ResourceManager.GetString("OverloadManagementForm_ClickableLink_4_Disable", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_ClickableLink_5_Ignore {
            get {
                return ResourceManager.GetString("OverloadManagementForm_ClickableLink_5_Ignore", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_ExplanationAndInstructionsMessage {
            get {
                return ResourceManager.GetString("OverloadManagementForm_ExplanationAndInstructionsMessage", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_0_ChangeCameraResolutionFromVGAToQVGA {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_0_ChangeCameraResolutionFromVGAToQVGA", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_1_UseBackgroundModeForCommandCenter {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_1_UseBackgroundModeForCommandCenter", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_2_ReduceTheFrameRateTo10FPS {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_2_ReduceTheFrameRateTo10FPS", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_2_ReduceTheFrameRateTo5FPS {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_2_ReduceTheFrameRateTo5FPS", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_3_ChangeViewLayoutTo1CameraView {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_3_ChangeViewLayoutTo1CameraView", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_3_ChangeViewLayoutTo4CameraView {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_3_ChangeViewLayoutTo4CameraView", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_4_DisableOneOrMoreCameras {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_4_DisableOneOrMoreCameras", resourceCulture);
            }
        }

        internal static string OverloadManagementForm_LinkLabelText_5_IgnoreThisMessageNoChanges {
            get {
                return ResourceManager.GetString("OverloadManagementForm_LinkLabelText_5_IgnoreThisMessageNoChanges", resourceCulture);
            }
        }

        internal static string Password_AuthTextEntryDlg_CancelBtn {
            get {
                return ResourceManager.GetString("Password_AuthTextEntryDlg_CancelBtn", resourceCulture);
            }
        }

        internal static string Password_AuthTextEntryDlg_Msg {
            get {
                return ResourceManager.GetString("Password_AuthTextEntryDlg_Msg", resourceCulture);
            }
        }

        internal static string Password_AuthTextEntryDlg_OkBtn {
            get {
                return ResourceManager.GetString("Password_AuthTextEntryDlg_OkBtn", resourceCulture);
            }
        }

        internal static string Password_AuthTextEntryDlg_Title {
            get {
                return ResourceManager.GetString("Password_AuthTextEntryDlg_Title", resourceCulture);
            }
        }

        internal static string Password_RevertPrevPassword_Msg {
            get {
                return ResourceManager.GetString("Password_RevertPrevPassword_Msg", resourceCulture);
            }
        }

        internal static string Password_RevertPrevPassword_Title {
            get {
                return ResourceManager.GetString("Password_RevertPrevPassword_Title", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ArmAlerts {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ArmAlerts", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ArmTheAlertEvent {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ArmTheAlertEvent", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_BeginSoftwareUpdate {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_BeginSoftwareUpdate", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ChangeAccessControlOptions {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ChangeAccessControlOptions", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ChangeAlertSettings {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ChangeAlertSettings", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ControlDigitalPanTiltZoomFeatures {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ControlDigitalPanTiltZoomFeatures", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_DeleteTheSelectedVideoFiles {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_DeleteTheSelectedVideoFiles", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_DisarmTheAlertEvent {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_DisarmTheAlertEvent", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_EditEmailSettings {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_EditEmailSettings", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_EnterPlaybackMode {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_EnterPlaybackMode", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ExitCommandCenter {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ExitCommandCenter", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_RemoveCamera {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_RemoveCamera", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ShowCommandCenter {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ShowCommandCenter", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ShowTheDiskUsageForm {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ShowTheDiskUsageForm", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ShowTheSetupForm {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ShowTheSetupForm", resourceCulture);
            }
        }

        internal static string PasswordAuthenticationReason_ViewTheCommandCenterSchedule {
            get {
                return ResourceManager.GetString("PasswordAuthenticationReason_ViewTheCommandCenterSchedule", resourceCulture);
            }
        }

        internal static string PasswordChangeIsCompleted {
            get {
                return ResourceManager.GetString("PasswordChangeIsCompleted", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_CheckAllow_Msg1_NoCamerasDetected {
            get {
                return ResourceManager.GetString("PasswordEntryForm_CheckAllow_Msg1_NoCamerasDetected", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_CheckAllow_Msg2_NotAllCamerasDetected {
            get {
                return ResourceManager.GetString("PasswordEntryForm_CheckAllow_Msg2_NotAllCamerasDetected", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_CheckAllow_Msg3_UsingHomePlug {
            get {
                return ResourceManager.GetString("PasswordEntryForm_CheckAllow_Msg3_UsingHomePlug", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_CheckAllow_Msg4_NotUsingHomePlug {
            get {
                return ResourceManager.GetString("PasswordEntryForm_CheckAllow_Msg4_NotUsingHomePlug", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_CheckAllow_Msg5_Recommend {
            get {
                return ResourceManager.GetString("PasswordEntryForm_CheckAllow_Msg5_Recommend", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_CheckAllow_Msg6_WantToContinue {
            get {
                return ResourceManager.GetString("PasswordEntryForm_CheckAllow_Msg6_WantToContinue", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_CheckAllow_Title {
            get {
                return ResourceManager.GetString("PasswordEntryForm_CheckAllow_Title", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_DeviceNotReady_Msg {
            get {
                return ResourceManager.GetString("PasswordEntryForm_DeviceNotReady_Msg", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_DeviceNotReady_Title {
            get {
                return ResourceManager.GetString("PasswordEntryForm_DeviceNotReady_Title", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_InvalidPassword_Msg {
            get {
                return ResourceManager.GetString("PasswordEntryForm_InvalidPassword_Msg", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_MissingPassword_ConfirmNew {
            get {
                return ResourceManager.GetString("PasswordEntryForm_MissingPassword_ConfirmNew", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_MissingPassword_Msg {
            get {
                return ResourceManager.GetString("PasswordEntryForm_MissingPassword_Msg", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_MissingPassword_Title {
            get {
                return ResourceManager.GetString("PasswordEntryForm_MissingPassword_Title", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_NotMatch_Msg {
            get {
                return ResourceManager.GetString("PasswordEntryForm_NotMatch_Msg", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_NotMatch_Title {
            get {
                return ResourceManager.GetString("PasswordEntryForm_NotMatch_Title", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_Reset_Msg1 {
            get {
                return ResourceManager.GetString("PasswordEntryForm_Reset_Msg1", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_Reset_Msg2 {
            get {
                return ResourceManager.GetString("PasswordEntryForm_Reset_Msg2", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_Reset_Title {
            get {
                return ResourceManager.GetString("PasswordEntryForm_Reset_Title", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_UsingDefaultPassword {
            get {
                return ResourceManager.GetString("PasswordEntryForm_UsingDefaultPassword", resourceCulture);
            }
        }

        internal static string PasswordEntryForm_UsingPrivatePassword {
            get {
                return ResourceManager.GetString("PasswordEntryForm_UsingPrivatePassword", resourceCulture);
            }
        }

        internal static string PieChartTooltip_LabelAndSize {
            get {
                return ResourceManager.GetString("PieChartTooltip_LabelAndSize", resourceCulture);
            }
        }

        internal static string Platinum_IsASyriRenPlatinumFeature {
            get {
                return ResourceManager.GetString("Platinum_IsASyriRenPlatinumFeature", resourceCulture);
            }
        }

        internal static string PlatinumFeatureDescription_AccessControl {
            get {
                return ResourceManager.GetString("PlatinumFeatureDescription_AccessControl", resourceCulture);
            }
        }

        internal static System.Drawing.Icon PlatinumIcon_Hot {
            get {
                object obj = ResourceManager.GetObject("PlatinumIcon_Hot", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon PlatinumIcon_Normal {
            get {
                object obj = ResourceManager.GetObject("PlatinumIcon_Normal", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string PlatinumNoticeForm_LinkLabel_FirstPart_LearnMoreAbout {
            get {
                return ResourceManager.GetString("PlatinumNoticeForm_LinkLabel_FirstPart_LearnMoreAbout", resourceCulture);
            }
        }

        internal static string PlatinumNoticeForm_LinkLabel_Subject_DesktopNotifications {
            get {
                return ResourceManager.GetString("PlatinumNoticeForm_LinkLabel_Subject_DesktopNotifications", resourceCulture);
            }
        }

        internal static string PlatinumNoticeForm_LinkLabel_Subject_DigitalPTZ {
            get {
                return ResourceManager.GetString("PlatinumNoticeForm_LinkLabel_Subject_DigitalPTZ", resourceCulture);
            }
        }

        internal static string PlatinumNoticeForm_LinkLabel_Subject_PasswordLockingCommandCenter {
            get {
                return ResourceManager.GetString("PlatinumNoticeForm_LinkLabel_Subject_PasswordLockingCommandCenter", resourceCulture);
            }
        }

        internal static string PlatinumNoticeForm_LinkLabel_Subject_ScheduledAlerts {
            get {
                return ResourceManager.GetString("PlatinumNoticeForm_LinkLabel_Subject_ScheduledAlerts", resourceCulture);
            }
        }

        internal static string PlatinumNoticeForm_LinkLabel_Subject_UploadingVideo {
            get {
                return ResourceManager.GetString("PlatinumNoticeForm_LinkLabel_Subject_UploadingVideo", resourceCulture);
            }
        }

        internal static string PleaseTryAgainAfter {
            get {
                return ResourceManager.GetString("PleaseTryAgainAfter", resourceCulture);
            }
        }

        internal static string PleaseTryLater {
            get {
                return ResourceManager.GetString("PleaseTryLater", resourceCulture);
            }
        }

        internal static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap PlugInCameras {
            get {
                object obj = ResourceManager.GetObject("PlugInCameras", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PlugInUsb {
            get {
                object obj = ResourceManager.GetObject("PlugInUsb", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PowerlinePerformance_Description_0_Offline {
            get {
                return ResourceManager.GetString("PowerlinePerformance_Description_0_Offline", resourceCulture);
            }
        }

        internal static string PowerlinePerformance_Description_1_Bad {
            get {
                return ResourceManager.GetString("PowerlinePerformance_Description_1_Bad", resourceCulture);
            }
        }

        internal static string PowerlinePerformance_Description_2_Poor {
            get {
                return ResourceManager.GetString("PowerlinePerformance_Description_2_Poor", resourceCulture);
            }
        }

        internal static string PowerlinePerformance_Description_3_Good {
            get {
                return ResourceManager.GetString("PowerlinePerformance_Description_3_Good", resourceCulture);
            }
        }

        internal static string PowerlinePerformance_Description_4_Excellent {
            get {
                return ResourceManager.GetString("PowerlinePerformance_Description_4_Excellent", resourceCulture);
            }
        }

        internal static string PowerlinePerformance_Description_Error {
            get {
                return ResourceManager.GetString("PowerlinePerformance_Description_Error", resourceCulture);
            }
        }

        internal static string ProductionTestControls_Cam0 {
            get {
                return ResourceManager.GetString("ProductionTestControls_Cam0", resourceCulture);
            }
        }

        internal static string ProductionTestControls_Camera0_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_Camera0_Format", resourceCulture);
            }
        }

        internal static string ProductionTestControls_CollectingCameraStatistics {
            get {
                return ResourceManager.GetString("ProductionTestControls_CollectingCameraStatistics", resourceCulture);
            }
        }

        internal static string ProductionTestControls_Count0Bytes1Frames2_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_Count0Bytes1Frames2_Format", resourceCulture);
            }
        }

        internal static string ProductionTestControls_Count0Time1F1SecBytes23F1KbpsFrames45F1Fps6StatsNG_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_Count0Time1F1SecBytes23F1KbpsFrames45F1Fps6StatsNG_Format", resourceCulture);
            }
        }

        internal static string ProductionTestControls_Count0Time1F1SecBytes23F1KbpsFrames45F1Fps6StatsOK_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_Count0Time1F1SecBytes23F1KbpsFrames45F1Fps6StatsOK_Format", resourceCulture);
            }
        }

        internal static string ProductionTestControls_Expected0_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_Expected0_Format", resourceCulture);
            }
        }

        internal static string ProductionTestControls_FWVERSIONSDIFFERENT {
            get {
                return ResourceManager.GetString("ProductionTestControls_FWVERSIONSDIFFERENT", resourceCulture);
            }
        }

        internal static string ProductionTestControls_MACADDRESSESDIFFERENT {
            get {
                return ResourceManager.GetString("ProductionTestControls_MACADDRESSESDIFFERENT", resourceCulture);
            }
        }

        internal static string ProductionTestControls_NoCamera {
            get {
                return ResourceManager.GetString("ProductionTestControls_NoCamera", resourceCulture);
            }
        }

        internal static string ProductionTestControls_PL0_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_PL0_Format", resourceCulture);
            }
        }

        internal static string ProductionTestControls_ProgrammingMACAddress {
            get {
                return ResourceManager.GetString("ProductionTestControls_ProgrammingMACAddress", resourceCulture);
            }
        }

        internal static string ProductionTestControls_Scan0_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_Scan0_Format", resourceCulture);
            }
        }

        internal static string ProductionTestControls_TestComplete {
            get {
                return ResourceManager.GetString("ProductionTestControls_TestComplete", resourceCulture);
            }
        }

        internal static string ProductionTestControls_WaitingForMACAddressScan {
            get {
                return ResourceManager.GetString("ProductionTestControls_WaitingForMACAddressScan", resourceCulture);
            }
        }

        internal static string ProductionTestControls_WaitingForNewCamera {
            get {
                return ResourceManager.GetString("ProductionTestControls_WaitingForNewCamera", resourceCulture);
            }
        }

        internal static string ProductionTestControls_WaitingForOperatorResultScan {
            get {
                return ResourceManager.GetString("ProductionTestControls_WaitingForOperatorResultScan", resourceCulture);
            }
        }

        internal static string ProductionTestControls_SyriRenCameraTestMAC0_Format {
            get {
                return ResourceManager.GetString("ProductionTestControls_SyriRenCameraTestMAC0_Format", resourceCulture);
            }
        }

        internal static string ProductLimitType_ConnectionAlerts_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_ConnectionAlerts_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_DigitalPanTiltZoom_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_DigitalPanTiltZoom_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_LocalDesktopNotifications_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_LocalDesktopNotifications_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_LocalPasswordSystemLock_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_LocalPasswordSystemLock_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_NoMotionDetectedEmailAlerts_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_NoMotionDetectedEmailAlerts_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_RemoteLiveViewing_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_RemoteLiveViewing_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_RemotePlayback_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_RemotePlayback_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_RemoteSearch_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_RemoteSearch_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_ScheduledEmailAlerts_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_ScheduledEmailAlerts_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_SimultaneousViewers_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_SimultaneousViewers_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_Site_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_Site_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_Storage_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_Storage_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_Term_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_Term_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_Time_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_Time_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_User_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_User_Description", resourceCulture);
            }
        }

        internal static string ProductLimitType_View_Description {
            get {
                return ResourceManager.GetString("ProductLimitType_View_Description", resourceCulture);
            }
        }

        internal static string PromptForNewOnlineCredentialsForm_EnterValidPassword {
            get {
                return ResourceManager.GetString("PromptForNewOnlineCredentialsForm_EnterValidPassword", resourceCulture);
            }
        }

        internal static string PromptForNewOnlineCredentialsForm_EnterValidUserName {
            get {
                return ResourceManager.GetString("PromptForNewOnlineCredentialsForm_EnterValidUserName", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_0of1_Pct_Format {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_0of1_Pct_Format", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_ActionToTake {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_ActionToTake", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_Cam01_CamNumAndName_Format {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_Cam01_CamNumAndName_Format", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_CameraStatusMessage_0_Segments_1_Problems {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_CameraStatusMessage_0_Segments_1_Problems", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_CameraStatusMessage_SegmentsAllOK {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_CameraStatusMessage_SegmentsAllOK", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_CancelSegmentFileRepairs {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_CancelSegmentFileRepairs", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_ClickToChange {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_ClickToChange", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_Discovered0FilesToProcessFor1Cameras_Format {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_Discovered0FilesToProcessFor1Cameras_Format", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_DoRecommendedActions {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_DoRecommendedActions", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_DoYouWishToCancel {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_DoYouWishToCancel", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_FinishedRebuildingSegmentListsForCurrentCameras {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_FinishedRebuildingSegmentListsForCurrentCameras", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_IfYouCancelThisDialogWarning {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_IfYouCancelThisDialogWarning", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_NotDefined {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_NotDefined", resourceCulture);
            }
        }

        internal static string RebuildSegmentListsForm_PerformActions {
            get {
                return ResourceManager.GetString("RebuildSegmentListsForm_PerformActions", resourceCulture);
            }
        }
    }
}
