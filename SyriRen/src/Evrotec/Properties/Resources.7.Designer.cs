namespace SyriRen.Evrotec.Properties {
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted {0} of {1} files ({2}% complete).
        /// </summary>
        internal static string VideoFileOperationDialog_0of1Deleted2PctComplete_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_0of1Deleted2PctComplete_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processed {0} of {1} files for camera {2}: ({3} files total, {4}% complete).
        /// </summary>
        internal static string VideoFileOperationDialog_0of1FilesForCamera234FilesTotalProcessed_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_0of1FilesForCamera234FilesTotalProcessed_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processed {0} of {1} files ({2}% complete).
        /// </summary>
        internal static string VideoFileOperationDialog_0of1FilesProcessed_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_0of1FilesProcessed_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred attempting to delete old video files.
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToDeleteOldVideoFiles {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToDeleteOldVideoFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred attempting to load the segment index file &quot;{0}&quot;..
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToLoadTheSegmentIndexFile0_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToLoadTheSegmentIndexFile0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred attempting to load the video segment list..
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToLoadTheVideoSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToLoadTheVideoSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred attempting to rebuild the video segment list..
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRebuildTheVideoSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRebuildTheVideoSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred attempting to restore the segment index file &quot;{0}&quot;..
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRestoreTheSegmentIndexFile0_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRestoreTheSegmentIndexFile0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred attempting to restore the video segment list..
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRestoreTheVideoSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToRestoreTheVideoSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred attempting to save the segment index file..
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToSaveTheSegmentIndexFile {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredAttemptingToSaveTheSegmentIndexFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred while attempting to resolve filename conflicts..
        /// </summary>
        internal static string VideoFileOperationDialog_AnUnexpectedErrorOccurredWhileAttemptingToResolveFilenameConflicts {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_AnUnexpectedErrorOccurredWhileAttemptingToResolveFilenameConflicts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beginning camera segment list rebuild for 1 camera....
        /// </summary>
        internal static string VideoFileOperationDialog_BeginningCameraSegmentListRebuild {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_BeginningCameraSegmentListRebuild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beginning segment index file processing..
        /// </summary>
        internal static string VideoFileOperationDialog_BeginningIndexFileProcessing {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_BeginningIndexFileProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beginning segment index file restore..
        /// </summary>
        internal static string VideoFileOperationDialog_BeginningSegmentIndexFileRestore {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_BeginningSegmentIndexFileRestore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beginning segment index file write..
        /// </summary>
        internal static string VideoFileOperationDialog_BeginningSegmentIndexFileSave {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_BeginningSegmentIndexFileSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera {0} of {1}.
        /// </summary>
        internal static string VideoFileOperationDialog_CameraProgress {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_CameraProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking File {0} of {1} ({2} Conflicts Resolved).
        /// </summary>
        internal static string VideoFileOperationDialog_CheckingFile_0_of_1_2_ConflictsResolved_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_CheckingFile_0_of_1_2_ConflictsResolved_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted {0} dated {1:D}, {1:t}.
        /// </summary>
        internal static string VideoFileOperationDialog_Deleted0Dated1D1T_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_Deleted0Dated1D1T_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discovered {0} files to process for 1 cameras..
        /// </summary>
        internal static string VideoFileOperationDialog_Discovered0FilesToProcessFor1Cameras_Format {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_Discovered0FilesToProcessFor1Cameras_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error deleting files.
        /// </summary>
        internal static string VideoFileOperationDialog_ErrorDeletingFiles {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_ErrorDeletingFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading segment list.
        /// </summary>
        internal static string VideoFileOperationDialog_ErrorLoadingSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_ErrorLoadingSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error rebuilding segment list.
        /// </summary>
        internal static string VideoFileOperationDialog_ErrorRebuildingSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_ErrorRebuildingSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error restoring segment list.
        /// </summary>
        internal static string VideoFileOperationDialog_ErrorRestoringSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_ErrorRestoringSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error saving or loading segment list.
        /// </summary>
        internal static string VideoFileOperationDialog_ErrorSavingOrLoadingSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_ErrorSavingOrLoadingSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error saving or restoring segment list.
        /// </summary>
        internal static string VideoFileOperationDialog_ErrorSavingOrRestoringSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_ErrorSavingOrRestoringSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error saving segment list.
        /// </summary>
        internal static string VideoFileOperationDialog_ErrorSavingSegmentList {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_ErrorSavingSegmentList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished rebuilding segment lists for current cameras..
        /// </summary>
        internal static string VideoFileOperationDialog_FinishedRebuildingSegmentListsForCurrentCameras {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_FinishedRebuildingSegmentListsForCurrentCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished rewriting index files..
        /// </summary>
        internal static string VideoFileOperationDialog_FinishedRewritingIndexFiles {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_FinishedRewritingIndexFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished saving index files for current cameras..
        /// </summary>
        internal static string VideoFileOperationDialog_FinishedSavingIndexFilesForCurrentCameras {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_FinishedSavingIndexFilesForCurrentCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to delete files..
        /// </summary>
        internal static string VideoFileOperationDialog_PreparingToDeleteFiles {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_PreparingToDeleteFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to load 1 index files..
        /// </summary>
        internal static string VideoFileOperationDialog_PreparingToLoadIndexFiles {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_PreparingToLoadIndexFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to process 1 index files..
        /// </summary>
        internal static string VideoFileOperationDialog_PreparingToProcessIndexFile {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_PreparingToProcessIndexFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to rebuild segment chain..
        /// </summary>
        internal static string VideoFileOperationDialog_PreparingToRebuildSegmentChain {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_PreparingToRebuildSegmentChain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to restore 1 index file..
        /// </summary>
        internal static string VideoFileOperationDialog_PreparingToRestoreIndexFile {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_PreparingToRestoreIndexFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to restore 1 index files..
        /// </summary>
        internal static string VideoFileOperationDialog_PreparingToRestoreIndexFiles {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_PreparingToRestoreIndexFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rebuilt video for day {0} of {1}/{2}, segment list with {3} segments..
        /// </summary>
        internal static string VideoFileOperationDialog_RebuiltVideoForDay {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_RebuiltVideoForDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rewriting index files.
        /// </summary>
        internal static string VideoFileOperationDialog_RewritingIndexFiles {
            get {
                return ResourceManager.GetString("VideoFileOperationDialog_RewritingIndexFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video file operations completed.
        /// </summary>
        internal static string VideoFileOperationsCompleted {
            get {
                return ResourceManager.GetString("VideoFileOperationsCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}, {1:g}.
        /// </summary>
        internal static string VideoSegment_CameraNameAndStartTime {
            get {
                return ResourceManager.GetString("VideoSegment_CameraNameAndStartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} frames per second.
        /// </summary>
        internal static string VideoSegment_FrameRate_0_FramesPerSecond {
            get {
                return ResourceManager.GetString("VideoSegment_FrameRate_0_FramesPerSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} x {1}.
        /// </summary>
        internal static string VideoSegment_Resolution {
            get {
                return ResourceManager.GetString("VideoSegment_Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (not set).
        /// </summary>
        internal static string VideoSegmentPropertiesForm_PropertyNotSet {
            get {
                return ResourceManager.GetString("VideoSegmentPropertiesForm_PropertyNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to Save.
        /// </summary>
        internal static string VideoSegmentPropertiesForm_SaveError_Title {
            get {
                return ResourceManager.GetString("VideoSegmentPropertiesForm_SaveError_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected failure: {0}.
        /// </summary>
        internal static string VideoSegmentPropertiesForm_SaveError_Unexpected {
            get {
                return ResourceManager.GetString("VideoSegmentPropertiesForm_SaveError_Unexpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conversion complete, but writing to file failed.
        /// </summary>
        internal static string VideoSegmentPropertiesForm_SaveError_WriteToFile {
            get {
                return ResourceManager.GetString("VideoSegmentPropertiesForm_SaveError_WriteToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The backend server did not return a valid response..
        /// </summary>
        internal static string VideoUpload_EmptyResponseFromServer {
            get {
                return ResourceManager.GetString("VideoUpload_EmptyResponseFromServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The backend server did not return a valid response..
        /// </summary>
        internal static string VideoUpload_UnexpectedResponseFromServer {
            get {
                return ResourceManager.GetString("VideoUpload_UnexpectedResponseFromServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user credentials submitted for the user are invalid..
        /// </summary>
        internal static string VideoUploadResult_ErrorAuthentication_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorAuthentication_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The backend database could not persist the video clip upload data..
        /// </summary>
        internal static string VideoUploadResult_ErrorDBFailure_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorDBFailure_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The requested clip does not exist in the backend and could not be uploaded..
        /// </summary>
        internal static string VideoUploadResult_ErrorDuplicateClip_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorDuplicateClip_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The backend server was unable to process the video clip file..
        /// </summary>
        internal static string VideoUploadResult_ErrorFileIO_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorFileIO_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected failure has occurred..
        /// </summary>
        internal static string VideoUploadResult_ErrorGeneral_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorGeneral_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The request doesn&apos;t have the correct format..
        /// </summary>
        internal static string VideoUploadResult_ErrorMissingFileComponent_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorMissingFileComponent_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The storage device does not have enough space for the file..
        /// </summary>
        internal static string VideoUploadResult_ErrorNoAvailableSpace_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorNoAvailableSpace_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user quota limit is exceeded..
        /// </summary>
        internal static string VideoUploadResult_ErrorQuotaExceeded_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_ErrorQuotaExceeded_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server has indicated that the upload of the file has been successfully completed..
        /// </summary>
        internal static string VideoUploadResult_Success_Description {
            get {
                return ResourceManager.GetString("VideoUploadResult_Success_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to cancel?  Your changes will not be saved..
        /// </summary>
        internal static string WantToCancelChanges {
            get {
                return ResourceManager.GetString("WantToCancelChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t ask again.
        /// </summary>
        internal static string EvrotecUpdateNotifyForm_NextDisplayTime_NotAgain {
            get {
                return ResourceManager.GetString("EvrotecUpdateNotifyForm_NextDisplayTime_NotAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remind me next month.
        /// </summary>
        internal static string EvrotecUpdateNotifyForm_NextDisplayTime_OneMonth {
            get {
                return ResourceManager.GetString("EvrotecUpdateNotifyForm_NextDisplayTime_OneMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remind me next week.
        /// </summary>
        internal static string EvrotecUpdateNotifyForm_NextDisplayTime_OneWeek {
            get {
                return ResourceManager.GetString("EvrotecUpdateNotifyForm_NextDisplayTime_OneWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remind me tomorrow.
        /// </summary>
        internal static string EvrotecUpdateNotifyForm_NextDisplayTime_Tomorrow {
            get {
                return ResourceManager.GetString("EvrotecUpdateNotifyForm_NextDisplayTime_Tomorrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remind me in two weeks.
        /// </summary>
        internal static string EvrotecUpdateNotifyForm_NextDisplayTime_TwoWeeks {
            get {
                return ResourceManager.GetString("EvrotecUpdateNotifyForm_NextDisplayTime_TwoWeeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no new updates for SyriRen Evrotec, please try again later.
        /// </summary>
        internal static string EvrotecUpdates_NoUpdatesAvailable_Message {
            get {
                return ResourceManager.GetString("EvrotecUpdates_NoUpdatesAvailable_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Evrotec Updates.
        /// </summary>
        internal static string EvrotecUpdates_NoUpdatesAvailable_Title {
            get {
                return ResourceManager.GetString("EvrotecUpdates_NoUpdatesAvailable_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SyriRen.
        /// </summary>
        internal static string SyriRen {
            get {
                return ResourceManager.GetString("SyriRen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SyriRen Command Center.
        /// </summary>
        internal static string SyriRenCommandCenter {
            get {
                return ResourceManager.GetString("SyriRenCommandCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SyriRen failed to configure the firewall. Communication with the backend server may be impacted. A system reboot may resolve the problem..
        /// </summary>
        internal static string SyriRenFirewallWarning {
            get {
                return ResourceManager.GetString("SyriRenFirewallWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change my account parameters.
        /// </summary>
        internal static string SyriRenOnlineChangeAccountParametersLinkText {
            get {
                return ResourceManager.GetString("SyriRenOnlineChangeAccountParametersLinkText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I want to sign up for SyriRen&lt;sup&gt;SM&lt;/sup&gt; Online.
        /// </summary>
        internal static string SyriRenOnlineCreateAccountText {
            get {
                return ResourceManager.GetString("SyriRenOnlineCreateAccountText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SyriRen Setup Wizard.
        /// </summary>
        internal static string SyrirenSetupWizard {
            get {
                return ResourceManager.GetString("SyrirenSetupWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This camera has an active full image Motion Zone.  Deleting this zone will put the camera back in full image motion detection mode.  Are you sure you wish to proceed?.
        /// </summary>
        internal static string Window_CameraHasFullImageZone_DeleteZone_Message {
            get {
                return ResourceManager.GetString("Window_CameraHasFullImageZone_DeleteZone_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live.
        /// </summary>
        internal static string Window_CameraMode_Live {
            get {
                return ResourceManager.GetString("Window_CameraMode_Live", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live/Rec.
        /// </summary>
        internal static string Window_CameraMode_LiveRec {
            get {
                return ResourceManager.GetString("Window_CameraMode_LiveRec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Playback.
        /// </summary>
        internal static string Window_CameraMode_Playback {
            get {
                return ResourceManager.GetString("Window_CameraMode_Playback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}. {1}.
        /// </summary>
        internal static string Window_CamNumAndName_C01_Format {
            get {
                return ResourceManager.GetString("Window_CamNumAndName_C01_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currently, the maximum number of Motion Zones allowed is {0}.  You can define a maximum of {0} Motion Zones. .
        /// </summary>
        internal static string Window_CurrentlyTheMaximumNumberOfMotionZonesAllowedIs_0 {
            get {
                return ResourceManager.GetString("Window_CurrentlyTheMaximumNumberOfMotionZonesAllowedIs_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Motion Zones.
        /// </summary>
        internal static string Window_MaximumMotionZones {
            get {
                return ResourceManager.GetString("Window_MaximumMotionZones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggles Full Mode; Hold down the SHIFT key or right-click to display the context menu.
        /// </summary>
        internal static string Window_Tooltip_ToggleFullView {
            get {
                return ResourceManager.GetString("Window_Tooltip_ToggleFullView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; &amp;Back.
        /// </summary>
        internal static string WizardBack {
            get {
                return ResourceManager.GetString("WizardBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Finish.
        /// </summary>
        internal static string WizardFinish {
            get {
                return ResourceManager.GetString("WizardFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap WizardLeft {
            get {
                object obj = ResourceManager.GetObject("WizardLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Next &gt;.
        /// </summary>
        internal static string WizardNext {
            get {
                return ResourceManager.GetString("WizardNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to continue?.
        /// </summary>
        internal static string WouldYouLikeToContinue {
            get {
                return ResourceManager.GetString("WouldYouLikeToContinue", resourceCulture);
            }
        }
    }
}
