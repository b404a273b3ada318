/*
 * Lists every event the program can raise an alert for. Each member is tagged with a key and a
 * default display text for showing it to the user. Only MotionDetected also carries
 * AlertTypeIsPerCamera, which sets it apart from the rest.
 */
using Syriren.Core;
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.Alerts
{
    /// <summary>
    /// Members have no explicit values, so they number from 0 in declaration order. Inserting or
    /// reordering a member changes the value of every member after it; for example, adding one
    /// before SchedulerEventBegin moves it from 11 to 12.
    /// </summary>
    public enum AlertType
    {
        [AlertTypeIsPerCamera]
        [EnumDisplayValue("AlertType_MotionDetected_DisplayValue", "Motion Detected")]
        MotionDetected,

        [EnumDisplayValue("AlertType_NewCameraDiscovered_DisplayValue", "New Camera Discovered")]
        NewCameraDiscovered,

        [EnumDisplayValue("AlertType_ExistingCameraDiscovered_DisplayValue", "Existing Camera Discovered")]
        ExistingCameraDiscovered,

        /// <summary>
        /// This member has the same default text as ExistingCameraDiscovered but its own key and
        /// value, so the two look alike to the user but stay distinct in code.
        /// </summary>
        [EnumDisplayValue("AlertType_ExistingCameraDiscoveredAfterMissing_DisplayValue", "Existing Camera Discovered")]
        ExistingCameraDiscoveredAfterMissing,

        [EnumDisplayValue("AlertType_ExistingCameraNotDetected_DisplayValue", "Existing Camera Not Detected")]
        ExistingCameraNotDetected,

        [EnumDisplayValue("AlertType_LiveRemoteViewingStarted_DisplayValue", "Live Remote Viewing Started")]
        LiveRemoteViewingStarted,

        [EnumDisplayValue("AlertType_LiveRemoteViewingStopped_DisplayValue", "Live Remote Viewing Stopped")]
        LiveRemoteViewingStopped,

        [EnumDisplayValue("AlertType_RecordedRemoteViewingStarted_DisplayValue", "Recorded Remote Viewing Started")]
        RecordedRemoteViewingStarted,

        [EnumDisplayValue("AlertType_RecordedRemoteViewingStopped_DisplayValue", "Recorded Remote Viewing Stopped")]
        RecordedRemoteViewingStopped,

        [EnumDisplayValue("AlertType_RemoteViewingUnexpectedDisconnection_DisplayValue", "Remote Viewing Connection Broken")]
        RemoteViewingUnexpectedDisconnection,

        [EnumDisplayValue("AlertType_RemoteViewingReconnectionAfterDisconnection_DisplayValue", "Remote Viewing Reconnection")]
        RemoteViewingReconnectionAfterDisconnection,

        [EnumDisplayValue("AlertType_SchedulerEventBegin_DisplayValue", "Schedule Item Beginning")]
        SchedulerEventBegin,

        [EnumDisplayValue("AlertType_SchedulerEventEnd_DisplayValue", "Schedule Item Ending")]
        SchedulerEventEnd,

        [EnumDisplayValue("AlertType_RegisteredProductsChanged_DisplayValue", "Registered Products Changed")]
        RegisteredProductsChanged,

        [EnumDisplayValue("AlertType_CameraSettingsChangedRemotely_DisplayValue", "Camera Settings Changed Remotely")]
        CameraSettingsChangedRemotely,

        [EnumDisplayValue("AlertType_OnlineStoredVideoDeletedRemotely_DisplayValue", "Online Stored Video Deleted")]
        OnlineStoredVideoDeletedRemotely,

        [EnumDisplayValue("AlertType_OverloadStateEnter_DisplayValue", "Entered Overload State")]
        OverloadStateEnter,

        [EnumDisplayValue("AlertType_OverloadStateExit_DisplayValue", "Overload State Resolved")]
        OverloadStateExit,

        /// <summary>
        /// This is the last member, with value 18. The trailing comma lets a new member be added
        /// here without renumbering any member above it.
        /// </summary>
        [EnumDisplayValue("AlertType_HitLocalQuotaSinceChange_DisplayValue", "Hit Local Quota (since change)")]
        HitLocalQuotaSinceChange,
    }
}
