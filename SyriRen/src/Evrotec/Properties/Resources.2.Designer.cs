namespace SyriRen.Evrotec.Properties {
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CameraNetworkInfoForm_UsingPrivatePassword {
            get {
                return ResourceManager.GetString("CameraNetworkInfoForm_UsingPrivatePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CameraNetworkInfoForm_WaitingForCameraStatistics {
            get {
                return ResourceManager.GetString("CameraNetworkInfoForm_WaitingForCameraStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CameraWizardTopIcon {
            get {
                object obj = ResourceManager.GetObject("CameraWizardTopIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_CIF_352x288_Description {
            get {
                return ResourceManager.GetString("CamRes_CIF_352x288_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_CIF_352x288_ShortDescription {
            get {
                return ResourceManager.GetString("CamRes_CIF_352x288_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_Other_Description {
            get {
                return ResourceManager.GetString("CamRes_Other_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_Other_ShortDescription {
            get {
                return ResourceManager.GetString("CamRes_Other_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_QCIF_176x144_Description {
            get {
                return ResourceManager.GetString("CamRes_QCIF_176x144_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_QCIF_176x144_ShortDescription {
            get {
                return ResourceManager.GetString("CamRes_QCIF_176x144_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_QSIF_160x120_Description {
            get {
                return ResourceManager.GetString("CamRes_QSIF_160x120_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_QSIF_160x120_ShortDescription {
            get {
                return ResourceManager.GetString("CamRes_QSIF_160x120_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_QVGA_320x240_Description {
            get {
                return ResourceManager.GetString("CamRes_QVGA_320x240_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_QVGA_320x240_ShortDescription {
            get {
                return ResourceManager.GetString("CamRes_QVGA_320x240_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_VGA_640x480_Description {
            get {
                return ResourceManager.GetString("CamRes_VGA_640x480_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CamRes_VGA_640x480_ShortDescription {
            get {
                return ResourceManager.GetString("CamRes_VGA_640x480_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CancelChanges {
            get {
                return ResourceManager.GetString("CancelChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CancelFindCamerasWizard {
            get {
                return ResourceManager.GetString("CancelFindCamerasWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CancelRemoteViewingWizard {
            get {
                return ResourceManager.GetString("CancelRemoteViewingWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CancelSetupWizard {
            get {
                return ResourceManager.GetString("CancelSetupWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CancelSetupWizardExit {
            get {
                return ResourceManager.GetString("CancelSetupWizardExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CannotHideCommandCenter {
            get {
                return ResourceManager.GetString("CannotHideCommandCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ChangeCameraNumberForm_PleaseEnterTheNewNumberYouWantToAssignToCamera01_Format {
            get {
                return ResourceManager.GetString("ChangeCameraNumberForm_PleaseEnterTheNewNumberYouWantToAssignToCamera01_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ChangeCameraNumberForm_TheOrderInWhichYourCameraImagesAreDisplayedIsDeterminedByTheCameraNumberAssignedToEachCameraYouCanChangeTheCameraNumberHere {
            get {
                return ResourceManager.GetString("ChangeCameraNumberForm_TheOrderInWhichYourCameraImagesAreDisplayedIsDeterminedByTheCa" +
                        "meraNumberAssignedToEachCameraYouCanChangeTheCameraNumberHere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CommandCenterCaption {
            get {
                return ResourceManager.GetString("CommandCenterCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CommandCenterExitWarningTitle {
            get {
                return ResourceManager.GetString("CommandCenterExitWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon CommandCenterIcon {
            get {
                object obj = ResourceManager.GetObject("CommandCenterIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CommandCenterWillContinueInBackground {
            get {
                return ResourceManager.GetString("CommandCenterWillContinueInBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ConnectionMode_Direct_Description {
            get {
                return ResourceManager.GetString("ConnectionMode_Direct_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ConnectionMode_Direct_ShortDescription {
            get {
                return ResourceManager.GetString("ConnectionMode_Direct_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ConnectionMode_Relay_Description {
            get {
                return ResourceManager.GetString("ConnectionMode_Relay_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ConnectionMode_Relay_ShortDescription {
            get {
                return ResourceManager.GetString("ConnectionMode_Relay_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Converter_FinishedMigrating {
            get {
                return ResourceManager.GetString("Converter_FinishedMigrating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Converter_MigratingActiveCameras {
            get {
                return ResourceManager.GetString("Converter_MigratingActiveCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Converter_MigratingInactiveCameras {
            get {
                return ResourceManager.GetString("Converter_MigratingInactiveCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Converter_MigratingPreparing {
            get {
                return ResourceManager.GetString("Converter_MigratingPreparing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Converter_ProcessingVideoFiles {
            get {
                return ResourceManager.GetString("Converter_ProcessingVideoFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string CreateEventLog {
            get {
                return ResourceManager.GetString("CreateEventLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiagnosticsSummary_UPnPRouter_InternalIpAddress {
            get {
                return ResourceManager.GetString("DiagnosticsSummary_UPnPRouter_InternalIpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DisableCamerasForm_Cam01_Format {
            get {
                return ResourceManager.GetString("DisableCamerasForm_Cam01_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Activate {
            get {
                return ResourceManager.GetString("DiskUsageForm_Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_ActivateToolTip {
            get {
                return ResourceManager.GetString("DiskUsageForm_ActivateToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_ActiveCameras {
            get {
                return ResourceManager.GetString("DiskUsageForm_ActiveCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_ALargeNumberOfYourOldestVideoFilesMustBeDeleted {
            get {
                return ResourceManager.GetString("DiskUsageForm_ALargeNumberOfYourOldestVideoFilesMustBeDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_AmountToDelete_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_AmountToDelete_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_CamerasOverlapUnableToMerge {
            get {
                return ResourceManager.GetString("DiskUsageForm_CamerasOverlapUnableToMerge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_CurrentUsage_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_CurrentUsage_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Delete {
            get {
                return ResourceManager.GetString("DiskUsageForm_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Delete_All {
            get {
                return ResourceManager.GetString("DiskUsageForm_Delete_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Delete_All_ToolTip {
            get {
                return ResourceManager.GetString("DiskUsageForm_Delete_All_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Delete_OnlyUnprotected {
            get {
                return ResourceManager.GetString("DiskUsageForm_Delete_OnlyUnprotected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Delete_OnlyUnprotected_ToolTip {
            get {
                return ResourceManager.GetString("DiskUsageForm_Delete_OnlyUnprotected_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_DeleteToolTip {
            get {
                return ResourceManager.GetString("DiskUsageForm_DeleteToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_DeletingOldestVideoFilesToMeetYourNewQuota {
            get {
                return ResourceManager.GetString("DiskUsageForm_DeletingOldestVideoFilesToMeetYourNewQuota", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_DiskQuota_MinAllowed {
            get {
                return ResourceManager.GetString("DiskUsageForm_DiskQuota_MinAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_DiskUsage {
            get {
                return ResourceManager.GetString("DiskUsageForm_DiskUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_DoYouWantCommandCenterToImmediatelyDeleteYourOldestVideoFiles {
            get {
                return ResourceManager.GetString("DiskUsageForm_DoYouWantCommandCenterToImmediatelyDeleteYourOldestVideoFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_InactiveCameras {
            get {
                return ResourceManager.GetString("DiskUsageForm_InactiveCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_InsufficientFreeSpaceOnDrive0_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_InsufficientFreeSpaceOnDrive0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_InvalidVideoPath {
            get {
                return ResourceManager.GetString("DiskUsageForm_InvalidVideoPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Merge {
            get {
                return ResourceManager.GetString("DiskUsageForm_Merge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_MergeToolTip {
            get {
                return ResourceManager.GetString("DiskUsageForm_MergeToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_MoveExistingFilesQuestion {
            get {
                return ResourceManager.GetString("DiskUsageForm_MoveExistingFilesQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_NewQuota_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_NewQuota_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_NotEnoughFreeSpaceOnNewDriveToMoveFiles {
            get {
                return ResourceManager.GetString("DiskUsageForm_NotEnoughFreeSpaceOnNewDriveToMoveFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_NoVideoSegments {
            get {
                return ResourceManager.GetString("DiskUsageForm_NoVideoSegments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_OfferToSetQuotaToMaxValue {
            get {
                return ResourceManager.GetString("DiskUsageForm_OfferToSetQuotaToMaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_OfferToSetQuotaToMinValue {
            get {
                return ResourceManager.GetString("DiskUsageForm_OfferToSetQuotaToMinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_OperationCancelled {
            get {
                return ResourceManager.GetString("DiskUsageForm_OperationCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_PctOfTotalDiskSpace_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_PctOfTotalDiskSpace_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_PercentOfMax_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_PercentOfMax_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_PleaseSelectAnotherDriveWithMoreFreeSpace_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_PleaseSelectAnotherDriveWithMoreFreeSpace_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Rebuild {
            get {
                return ResourceManager.GetString("DiskUsageForm_Rebuild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Rebuild_ToolTip {
            get {
                return ResourceManager.GetString("DiskUsageForm_Rebuild_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_RebuildingVideoLists {
            get {
                return ResourceManager.GetString("DiskUsageForm_RebuildingVideoLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_TheValueYouEnteredForTheDiskQuotaWasNotValid {
            get {
                return ResourceManager.GetString("DiskUsageForm_TheValueYouEnteredForTheDiskQuotaWasNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_TheValueYouEnteredIsNotValidPleaseEnterAValidValue {
            get {
                return ResourceManager.GetString("DiskUsageForm_TheValueYouEnteredIsNotValidPleaseEnterAValidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Totals {
            get {
                return ResourceManager.GetString("DiskUsageForm_Totals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_Unknown {
            get {
                return ResourceManager.GetString("DiskUsageForm_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_ValueMB_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_ValueMB_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_XofYMBFreeSpace_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_XofYMBFreeSpace_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_YouHaveCancelledMovingYourVideoFilesBeforeTheOperationWasCompleted {
            get {
                return ResourceManager.GetString("DiskUsageForm_YouHaveCancelledMovingYourVideoFilesBeforeTheOperationWasCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DiskUsageForm_YourSyriRenVideoPathOf0CouldNotBeFound_Format {
            get {
                return ResourceManager.GetString("DiskUsageForm_YourSyriRenVideoPathOf0CouldNotBeFound_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DoNotShowAgainDialog_AutoCloseIn0Sec {
            get {
                return ResourceManager.GetString("DoNotShowAgainDialog_AutoCloseIn0Sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DxCamIntfc_SampleGrabberCantConnectToVMR {
            get {
                return ResourceManager.GetString("DxCamIntfc_SampleGrabberCantConnectToVMR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DxCamIntfc_SampleGrabberCantConnectToVMRDescription {
            get {
                return ResourceManager.GetString("DxCamIntfc_SampleGrabberCantConnectToVMRDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DxCamIntfc_SetNumberOfStreamsFailure {
            get {
                return ResourceManager.GetString("DxCamIntfc_SetNumberOfStreamsFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DxCamIntfc_SetNumberOfStreamsFailureDescription {
            get {
                return ResourceManager.GetString("DxCamIntfc_SetNumberOfStreamsFailureDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DxCamIntfc_WarnUserAboutCreateVMRFailed {
            get {
                return ResourceManager.GetString("DxCamIntfc_WarnUserAboutCreateVMRFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string DxCamIntfc_WarnUserAboutCreateVMRFailedDescription {
            get {
                return ResourceManager.GetString("DxCamIntfc_WarnUserAboutCreateVMRFailedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfiguration_AddressIsAlreadyEntered {
            get {
                return ResourceManager.GetString("EmailConfiguration_AddressIsAlreadyEntered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_ButtonText_Sending {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_ButtonText_Sending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_EMailServerRequiresPaidSubscription {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_EMailServerRequiresPaidSubscription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_ErrorAddingEmailRecipient0 {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_ErrorAddingEmailRecipient0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_InvalidEmailRecipient {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_InvalidEmailRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_MessageSuccessfullySent {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_MessageSuccessfullySent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_MissingOrInvalidEntry {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_MissingOrInvalidEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_OneOrMoreEmailRecipientAddressesInvalid {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_OneOrMoreEmailRecipientAddressesInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_PayServiceWarning {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_PayServiceWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_PleaseAddAtLeastOneEMailRecipient {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_PleaseAddAtLeastOneEMailRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_PleaseCheckThisItemAndRetry {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_PleaseCheckThisItemAndRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_PleaseEnterThePasswordForYourEMailAccount {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_PleaseEnterThePasswordForYourEMailAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_PleaseEnterTheUsernameForYourEMailServer {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_PleaseEnterTheUsernameForYourEMailServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_PleaseEnterYourOutgoingEMailServer {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_PleaseEnterYourOutgoingEMailServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EmailConfigurationForm_SentTestMessageToServer {
            get {
                return ResourceManager.GetString("EmailConfigurationForm_SentTestMessageToServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EnterPasswordToExitCommandCenter {
            get {
                return ResourceManager.GetString("EnterPasswordToExitCommandCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string EventArmEarlyCountdown {
            get {
                return ResourceManager.GetString("EventArmEarlyCountdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ExitWarning_RecordingWillStop {
            get {
                return ResourceManager.GetString("ExitWarning_RecordingWillStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap FindCamera {
            get {
                object obj = ResourceManager.GetObject("FindCamera", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap FindComp {
            get {
                object obj = ResourceManager.GetObject("FindComp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FindMyCamerasWizard {
            get {
                return ResourceManager.GetString("FindMyCamerasWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_Dhcp67Blocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_Dhcp67Blocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_Dhcp68Blocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_Dhcp68Blocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_DhcpBlocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_DhcpBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_ListHeading1 {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_ListHeading1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_ListHeading2 {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_ListHeading2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_ListHeading3 {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_ListHeading3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_Msg {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_Msg_PhraseForLink {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_Msg_PhraseForLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_TcpBlocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_TcpBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_TypesBlocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_TypesBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_UdpbBlocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_UdpbBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_UdppBlocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_UdppBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_UPnPBlocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_UPnPBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirewallTest_DisplayResult_XMPPBlocked {
            get {
                return ResourceManager.GetString("FirewallTest_DisplayResult_XMPPBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_All_Msg {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_All_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_DowngradeSelected {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_DowngradeSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_MissSelection_Msg {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_MissSelection_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_MissSelection_Title {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_MissSelection_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_NotSelectedForUpdate {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_NotSelectedForUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_PleaseWaitText {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_PleaseWaitText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_ReloadSelected {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_ReloadSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_Status_CameraNotDetected {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_Status_CameraNotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateForm_UpdatedSelected {
            get {
                return ResourceManager.GetString("FirmwareUpdateForm_UpdatedSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateIsCompleted {
            get {
                return ResourceManager.GetString("FirmwareUpdateIsCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_BadFirmwareFile {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_BadFirmwareFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_ChecksumError {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_ChecksumError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_ChecksumOK {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_ChecksumOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_DataXferError {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_DataXferError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_FlashWriteError {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_FlashWriteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_IPAddressError {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_IPAddressError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_OutOfCameraRAM {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_OutOfCameraRAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_Programming {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_Programming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_TransferComplete {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_TransferComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_Transferring {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_Transferring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_UnexpectedValue {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_UnexpectedValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_UpdateComplete {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_UpdateComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_UpdateCompleteTO {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_UpdateCompleteTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_UpdateEnableError {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_UpdateEnableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateManager_Status_UPnPError {
            get {
                return ResourceManager.GetString("FirmwareUpdateManager_Status_UPnPError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateNotify_Msg {
            get {
                return ResourceManager.GetString("FirmwareUpdateNotify_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string FirmwareUpdateNotify_Title {
            get {
                return ResourceManager.GetString("FirmwareUpdateNotify_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GenericWizardTop {
            get {
                object obj = ResourceManager.GetObject("GenericWizardTop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_ErrorAttemptingToDeleteFile {
            get {
                return ResourceManager.GetString("Global_ErrorAttemptingToDeleteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_ErrorAttemptingToDeleteFileBlankOrInvalidCharacters {
            get {
                return ResourceManager.GetString("Global_ErrorAttemptingToDeleteFileBlankOrInvalidCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_ErrorAttemptingToDeleteFileDirectoryNotFound {
            get {
                return ResourceManager.GetString("Global_ErrorAttemptingToDeleteFileDirectoryNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_ErrorAttemptingToDeleteFileInsufficientPermission {
            get {
                return ResourceManager.GetString("Global_ErrorAttemptingToDeleteFileInsufficientPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_ErrorAttemptingToDeleteFileInUse {
            get {
                return ResourceManager.GetString("Global_ErrorAttemptingToDeleteFileInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_ErrorAttemptingToDeleteFileNameTooLong {
            get {
                return ResourceManager.GetString("Global_ErrorAttemptingToDeleteFileNameTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_ErrorAttemptingToDeleteFileZeroLength {
            get {
                return ResourceManager.GetString("Global_ErrorAttemptingToDeleteFileZeroLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Global_FileDeleteError {
            get {
                return ResourceManager.GetString("Global_FileDeleteError", resourceCulture);
            }
        }
    }
}
