namespace SyriRen.Evrotec.Properties {
    using System;
    
    
    internal partial class Resources {
        
        /// <summary>
        ///   Unable to create directory for debug log, No data will be written to debug log..
        /// </summary>
        internal static string Global_UnableToCreateDebugLog {
            get {
                return ResourceManager.GetString("Global_UnableToCreateDebugLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unable to Create Debug Log.
        /// </summary>
        internal static string Global_UnableToCreateDebugLogCaption {
            get {
                return ResourceManager.GetString("Global_UnableToCreateDebugLogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error accessing or registering with system eventlog, No data will be written to eventlog..
        /// </summary>
        internal static string Global_UnableToCreateEventLog {
            get {
                return ResourceManager.GetString("Global_UnableToCreateEventLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unable to Create Event Log.
        /// </summary>
        internal static string Global_UnableToCreateEventLogCaption {
            get {
                return ResourceManager.GetString("Global_UnableToCreateEventLogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Look up a localized string similar to WiCC exited immediately at runtime. Particularly likely cause is permission to create or write stderr.log in running directory is inaccessible or corrupted.
        ///
        ///Please try starting all Evrotec components..
        /// </summary>
        internal static string Global_UnexpectedStartupError_Description {
            get {
                return ResourceManager.GetString("Global_UnexpectedStartupError_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   WiCC - Version {0} - Release Date {1}.
        /// </summary>
        internal static string Global_WiCCVersionInformation {
            get {
                return ResourceManager.GetString("Global_WiCCVersionInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Go to Live View:{0}.
        /// </summary>
        internal static string GoToLiveView {
            get {
                return ResourceManager.GetString("GoToLiveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Go to Playback:{0}.
        /// </summary>
        internal static string GoToPlayback {
            get {
                return ResourceManager.GetString("GoToPlayback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HomePlug 1.0.
        /// </summary>
        internal static string HomePlugDeviceType_HomePlug_1_Description {
            get {
                return ResourceManager.GetString("HomePlugDeviceType_HomePlug_1_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HomePlug Turbo.
        /// </summary>
        internal static string HomePlugDeviceType_Turbo_Description {
            get {
                return ResourceManager.GetString("HomePlugDeviceType_Turbo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unidentified HomePlug modem type.
        /// </summary>
        internal static string HomePlugDeviceType_unknown_Description {
            get {
                return ResourceManager.GetString("HomePlugDeviceType_unknown_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;automatic day/night mode&gt;.
        /// </summary>
        internal static string Illumination_Auto_Description {
            get {
                return ResourceManager.GetString("Illumination_Auto_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;force day mode&gt;.
        /// </summary>
        internal static string Illumination_ForceDayMode_Description {
            get {
                return ResourceManager.GetString("Illumination_ForceDayMode_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &lt;force night mode&gt;.
        /// </summary>
        internal static string Illumination_ForceNightMode_Description {
            get {
                return ResourceManager.GetString("Illumination_ForceNightMode_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Initialization is not completed. Please wait a few moments and try again..
        /// </summary>
        internal static string InitializationIsNotCompleted {
            get {
                return ResourceManager.GetString("InitializationIsNotCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Initialize UI.
        /// </summary>
        internal static string InitWindowManager {
            get {
                return ResourceManager.GetString("InitWindowManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   You have multiple Intellon USB modems connected to this computer. Please remove one and select the remaining modem via the Setup menu..
        /// </summary>
        internal static string Intellon_MoreThanOneUsbError_Msg {
            get {
                return ResourceManager.GetString("Intellon_MoreThanOneUsbError_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Multiple Devices Are Attached.
        /// </summary>
        internal static string Intellon_MoreThanOneUsbError_Title {
            get {
                return ResourceManager.GetString("Intellon_MoreThanOneUsbError_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   You don&apos;t have the right kind of user account needed to set up your network.  Please ask your administrator to run SyriRen setup to repair this error..
        /// </summary>
        internal static string Intellon_NeedAdmin_Msg {
            get {
                return ResourceManager.GetString("Intellon_NeedAdmin_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Network Setup Needs Administrator Rights.
        /// </summary>
        internal static string Intellon_NeedAdmin_Title {
            get {
                return ResourceManager.GetString("Intellon_NeedAdmin_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   We may have detected an old Turbo modem before SyriRen could determine what it is. Please ignore this warning and continue..
        /// </summary>
        internal static string Intellon_OldTurbo_Msg {
            get {
                return ResourceManager.GetString("Intellon_OldTurbo_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Possible Setup Difficulty.
        /// </summary>
        internal static string Intellon_OldTurbo_Title {
            get {
                return ResourceManager.GetString("Intellon_OldTurbo_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} will not be able to join your network until their network password matches the network password of your other cameras and computers. 
        ///
        ///Please remember your new network password or write it down in a safe place. 
        ///
        ///To use your new network password you will need to  restart your SyriRen application and log in with the new password..
        /// </summary>
        internal static string Intellon_PasswordChangeWarning_Msg {
            get {
                return ResourceManager.GetString("Intellon_PasswordChangeWarning_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   New Network Password.
        /// </summary>
        internal static string Intellon_PasswordChangeWarning_Title {
            get {
                return ResourceManager.GetString("Intellon_PasswordChangeWarning_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Your network password was changed but your local password could not be set because SyriRen is running under lower access permissions requiring a restart of SyriRen.
        ///
        ///We will not change the password on camera {0} because you may loose communication with it..
        /// </summary>
        internal static string Intellon_SetLocalPasswordError_Msg {
            get {
                return ResourceManager.GetString("Intellon_SetLocalPasswordError_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Network Password Changed.
        /// </summary>
        internal static string Intellon_SetLocalPasswordError_Title {
            get {
                return ResourceManager.GetString("Intellon_SetLocalPasswordError_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Network password set succesfully..
        /// </summary>
        internal static string Intellon_SetPassword_Msg {
            get {
                return ResourceManager.GetString("Intellon_SetPassword_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Success.
        /// </summary>
        internal static string Intellon_SetPassword_Title {
            get {
                return ResourceManager.GetString("Intellon_SetPassword_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unable to set new network password. Reason: {0}.
        /// </summary>
        internal static string Intellon_SetPasswordError_Msg {
            get {
                return ResourceManager.GetString("Intellon_SetPasswordError_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unable to Set Password.
        /// </summary>
        internal static string Intellon_SetPasswordError_Title {
            get {
                return ResourceManager.GetString("Intellon_SetPasswordError_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   setting the password on at least one camera failed..
        /// </summary>
        internal static string Intellon_SetPasswordFailureReason_AtLeaseOneCamFailureInSetPassword {
            get {
                return ResourceManager.GetString("Intellon_SetPasswordFailureReason_AtLeaseOneCamFailureInSetPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   an exception occurred setting the password.
        ///Please call tech support with the following error information[ExceptionInSetPassword] {0}.
        /// </summary>
        internal static string Intellon_SetPasswordFailureReason_ExceptionInSetPassword {
            get {
                return ResourceManager.GetString("Intellon_SetPasswordFailureReason_ExceptionInSetPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   unable to initiate connection with SyriRen computers.
        ///Communications with desktop software is distributed over multiple ports; test failed on one or more.
        ///Please check that your syriren computers are online and configured correctly and then please click setup, select tech support tab and call our tech support team for more assistance..
        /// </summary>
        internal static string Intellon_SetPasswordFailureReason_UdpErrorInSetPassword {
            get {
                return ResourceManager.GetString("Intellon_SetPasswordFailureReason_UdpErrorInSetPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unable to Configure Network.
        /// </summary>
        internal static string Intellon_UnableToConfigureNetwork {
            get {
                return ResourceManager.GetString("Intellon_UnableToConfigureNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen was unable to create the communications software to talk to your Intellon USB networking device..
        /// </summary>
        internal static string Intellon_UsbInitFailure_Msg {
            get {
                return ResourceManager.GetString("Intellon_UsbInitFailure_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   USB device creation failure.
        /// </summary>
        internal static string Intellon_UsbInitFailure_Title {
            get {
                return ResourceManager.GetString("Intellon_UsbInitFailure_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid Entry.
        /// </summary>
        internal static string InvalidEntry {
            get {
                return ResourceManager.GetString("InvalidEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Please check to make sure the password you entered is correct..
        /// </summary>
        internal static string InvalidPassword_Suggest {
            get {
                return ResourceManager.GetString("InvalidPassword_Suggest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid Password.
        /// </summary>
        internal static string InvalidPassword_Title {
            get {
                return ResourceManager.GetString("InvalidPassword_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid value.
        /// </summary>
        internal static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   kb/s.
        /// </summary>
        internal static string KilobitsPerSecond_Abbrev {
            get {
                return ResourceManager.GetString("KilobitsPerSecond_Abbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Learn more about SyriRen Platinum for the entire SyriRen system preconfigured with Wi-Fi®.
        /// </summary>
        internal static string LearnMoreAboutPlatinum {
            get {
                return ResourceManager.GetString("LearnMoreAboutPlatinum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   False.
        /// </summary>
        internal static string LocalizedFalse {
            get {
                return ResourceManager.GetString("LocalizedFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   True.
        /// </summary>
        internal static string LocalizedTrue {
            get {
                return ResourceManager.GetString("LocalizedTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Cloud:
        ///  Connecting...
        ///
        ///Internet:
        ///  Connection Attempt In Progress......
        ///.
        /// </summary>
        internal static string LoginStatus_AttemptingConnection_Description {
            get {
                return ResourceManager.GetString("LoginStatus_AttemptingConnection_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Connecting 
        ///({0} of 3).
        /// </summary>
        internal static string LoginStatus_AttemptingConnection_ShortDescription {
            get {
                return ResourceManager.GetString("LoginStatus_AttemptingConnection_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Cloud:
        ///  Connected 
        ///({0}).
        ///
        ///Internet:
        ///  Connected 
        ///({1})
        ///.
        /// </summary>
        internal static string LoginStatus_Connected_Description {
            get {
                return ResourceManager.GetString("LoginStatus_Connected_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Connected 
        ///({0}).
        /// </summary>
        internal static string LoginStatus_Connected_ShortDescription {
            get {
                return ResourceManager.GetString("LoginStatus_Connected_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Cloud:
        ///  Offline 
        ///({0}).
        ///
        ///Internet:
        ///  Connection Attempt Error 
        ///({1})
        ///.
        /// </summary>
        internal static string LoginStatus_Disconnected_Description {
            get {
                return ResourceManager.GetString("LoginStatus_Disconnected_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Not Connected 
        ///({0}).
        /// </summary>
        internal static string LoginStatus_Disconnected_ShortDescription {
            get {
                return ResourceManager.GetString("LoginStatus_Disconnected_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Cloud:
        ///  Disconnecting...
        ///
        ///Internet:
        ///  Shutting Down Connection....
        ///.
        /// </summary>
        internal static string LoginStatus_Disconnecting_Description {
            get {
                return ResourceManager.GetString("LoginStatus_Disconnecting_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Disconnecting.....
        /// </summary>
        internal static string LoginStatus_Disconnecting_ShortDescription {
            get {
                return ResourceManager.GetString("LoginStatus_Disconnecting_ShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   camera {0}.
        /// </summary>
        internal static string LongCameraNameFromCameraNumber {
            get {
                return ResourceManager.GetString("LongCameraNameFromCameraNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Authentication failure. Please check the username and password..
        /// </summary>
        internal static string Mail_AuthenticationFailure_CheckUsernameAndPassword {
            get {
                return ResourceManager.GetString("Mail_AuthenticationFailure_CheckUsernameAndPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Congratulations! Your email account information is setup properly..
        /// </summary>
        internal static string Mail_CongratulationsYourEmailAccountInformationIsSetUpProperly {
            get {
                return ResourceManager.GetString("Mail_CongratulationsYourEmailAccountInformationIsSetUpProperly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   This feature requires a paid SyriRen subscription. Please visit {0} for pricing options and features..
        /// </summary>
        internal static string Mail_EmailCouldNotBeSent_PaidSubscriptionRequired_Format {
            get {
                return ResourceManager.GetString("Mail_EmailCouldNotBeSent_PaidSubscriptionRequired_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Please check your email account configuration..
        /// </summary>
        internal static string Mail_EmailCouldNotBeSent_PleaseCheck {
            get {
                return ResourceManager.GetString("Mail_EmailCouldNotBeSent_PleaseCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Email has not been setup. Please enter your email account information using the email settings menu..
        /// </summary>
        internal static string Mail_EmailHasNotBeenSetUpPleaseEnterYourEmailAccountInformation {
            get {
                return ResourceManager.GetString("Mail_EmailHasNotBeenSetUpPleaseEnterYourEmailAccountInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Email is setup properly..
        /// </summary>
        internal static string Mail_EmailIsSetUpProperly {
            get {
                return ResourceManager.GetString("Mail_EmailIsSetUpProperly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ensure that any worm detection, anti-virus and other possible filtering software is set to allow email from this computer. 
        ///
        ///Check that the SMTP server configuration is correct. Contact the ISP that provided this email address for the correct SMTP server name and SMTP port number..
        /// </summary>
        internal static string Mail_EnsureThatWormDetectionAntiVirusAndOtherPossibleFilteringSoftwareIsSetToAllowEmail {
            get {
                return ResourceManager.GetString("Mail_EnsureThatWormDetectionAntiVirusAndOtherPossibleFilteringSoftwareIsSetToAllowEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error: {0}.
        /// </summary>
        internal static string Mail_Error_Format {
            get {
                return ResourceManager.GetString("Mail_Error_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error sending email.
        ///
        ///.
        /// </summary>
        internal static string Mail_ErrorSendingEmail {
            get {
                return ResourceManager.GetString("Mail_ErrorSendingEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error sending email.
        /// </summary>
        internal static string Mail_ErrorSendingEmail_ShortMsg {
            get {
                return ResourceManager.GetString("Mail_ErrorSendingEmail_ShortMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Future email messages will not be sent until the issue is resolved..
        /// </summary>
        internal static string Mail_FutureEmailMessagesWillNotBeSentUntilTheIssueIsResolved {
            get {
                return ResourceManager.GetString("Mail_FutureEmailMessagesWillNotBeSentUntilTheIssueIsResolved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Something is blocking email messages being sent from this computer..
        /// </summary>
        internal static string Mail_SomethingIsBlockingEmailMessagesBeingSentFromThisComputer {
            get {
                return ResourceManager.GetString("Mail_SomethingIsBlockingEmailMessagesBeingSentFromThisComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   A successful test message from your SyriRen&amp;#174; system..
        /// </summary>
        internal static string Mail_SuccessfulTestMessageFromSyriRenCommandCenter {
            get {
                return ResourceManager.GetString("Mail_SuccessfulTestMessageFromSyriRenCommandCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The connection to the SMTP host, {0}, was interrupted..
        /// </summary>
        internal static string Mail_TheConnectionToTheServer0WasInterrupted_Format {
            get {
                return ResourceManager.GetString("Mail_TheConnectionToTheServer0WasInterrupted_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The server did not accept the connection attempt to send the message..
        /// </summary>
        internal static string Mail_TheServerDidNotAcceptTheConnectionAttemptToSendTheMessage {
            get {
                return ResourceManager.GetString("Mail_TheServerDidNotAcceptTheConnectionAttemptToSendTheMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The server did not accept your username and/or password..
        /// </summary>
        internal static string Mail_TheServerDidNotAcceptYourUsernameAndPassword {
            get {
                return ResourceManager.GetString("Mail_TheServerDidNotAcceptYourUsernameAndPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unable to connect to {0}. Please check your email configuration..
        /// </summary>
        internal static string Mail_UnableToConnectTo0_Format {
            get {
                return ResourceManager.GetString("Mail_UnableToConnectTo0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unable to locate outgoing mail server..
        /// </summary>
        internal static string Mail_UnableToLocateOutgoingMailServer {
            get {
                return ResourceManager.GetString("Mail_UnableToLocateOutgoingMailServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Motion Detected:.
        /// </summary>
        internal static string Mail_SyriRenMotionDetected {
            get {
                return ResourceManager.GetString("Mail_SyriRenMotionDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alerts armed via &quot;{0}&quot; event..
        /// </summary>
        internal static string MainForm_Alerts_AlertsArmedViaEvent0_Format {
            get {
                return ResourceManager.GetString("MainForm_Alerts_AlertsArmedViaEvent0_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alerts armed via schedule..
        /// </summary>
        internal static string MainForm_Alerts_AlertsArmedViaScheduler {
            get {
                return ResourceManager.GetString("MainForm_Alerts_AlertsArmedViaScheduler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alerts have been manually armed..
        /// </summary>
        internal static string MainForm_Alerts_AlertsManuallyArmed {
            get {
                return ResourceManager.GetString("MainForm_Alerts_AlertsManuallyArmed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alerts are not currently active..
        /// </summary>
        internal static string MainForm_Alerts_AlertsNotArmed {
            get {
                return ResourceManager.GetString("MainForm_Alerts_AlertsNotArmed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Arm Event &quot;{0}&quot; Early....
        /// </summary>
        internal static string MainForm_Alerts_ArmEventEarly_Format {
            get {
                return ResourceManager.GetString("MainForm_Alerts_ArmEventEarly_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Arm Manual Alerts Now....
        /// </summary>
        internal static string MainForm_Alerts_ArmManualAlertsNow {
            get {
                return ResourceManager.GetString("MainForm_Alerts_ArmManualAlertsNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Disarm Active Event.
        /// </summary>
        internal static string MainForm_Alerts_DisarmActiveEvent {
            get {
                return ResourceManager.GetString("MainForm_Alerts_DisarmActiveEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Disarm Event &quot;{0}&quot; Early.
        /// </summary>
        internal static string MainForm_Alerts_DisarmEventEarly_Format {
            get {
                return ResourceManager.GetString("MainForm_Alerts_DisarmEventEarly_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Disarm Manual Alerts.
        /// </summary>
        internal static string MainForm_Alerts_DisarmManualAlerts {
            get {
                return ResourceManager.GetString("MainForm_Alerts_DisarmManualAlerts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   An early event arming countdown has been started..
        /// </summary>
        internal static string MainForm_Alerts_EarlyEventArmingCountdownActive {
            get {
                return ResourceManager.GetString("MainForm_Alerts_EarlyEventArmingCountdownActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Event &quot;{0}&quot; is already active..
        /// </summary>
        internal static string MainForm_Alerts_Event0AlreadyArmed_Format {
            get {
                return ResourceManager.GetString("MainForm_Alerts_Event0AlreadyArmed_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   A manual arming countdown has been started..
        /// </summary>
        internal static string MainForm_Alerts_ManualArmingCountdownActive {
            get {
                return ResourceManager.GetString("MainForm_Alerts_ManualArmingCountdownActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   There are no active alerts to disarm..
        /// </summary>
        internal static string MainForm_Alerts_NoActiveAlertsToDisarm {
            get {
                return ResourceManager.GetString("MainForm_Alerts_NoActiveAlertsToDisarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No alerts will be sent..
        /// </summary>
        internal static string MainForm_Alerts_NoAlertsWillBeSent {
            get {
                return ResourceManager.GetString("MainForm_Alerts_NoAlertsWillBeSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   There are currently no scheduled alert events..
        /// </summary>
        internal static string MainForm_Alerts_NoScheduledAlertEvents {
            get {
                return ResourceManager.GetString("MainForm_Alerts_NoScheduledAlertEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Qualifying alerts will be sent..
        /// </summary>
        internal static string MainForm_Alerts_QualifyingAlertsWillBeSent {
            get {
                return ResourceManager.GetString("MainForm_Alerts_QualifyingAlertsWillBeSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stop All ACTIVE Alert Events.
        /// </summary>
        internal static string MainForm_Alerts_StopAllActiveAlertEvents {
            get {
                return ResourceManager.GetString("MainForm_Alerts_StopAllActiveAlertEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stop Early Event Arming Countdown.
        /// </summary>
        internal static string MainForm_Alerts_StopEarlyEventArmingCountdown {
            get {
                return ResourceManager.GetString("MainForm_Alerts_StopEarlyEventArmingCountdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stop Manual Arming Countdown.
        /// </summary>
        internal static string MainForm_Alerts_StopManualArmingCountdown {
            get {
                return ResourceManager.GetString("MainForm_Alerts_StopManualArmingCountdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen is Exiting. Please Wait...
        /// </summary>
        internal static string MainForm_ApplicationExitingPleaseWait {
            get {
                return ResourceManager.GetString("MainForm_ApplicationExitingPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///    {0} {1}&lt;br&gt;&lt;b&gt;Select Date&lt;/b&gt;&lt;br&gt;Bold Dates Have Video.
        /// </summary>
        internal static string MainForm_CalendarTooltip_SelectDateBoldDatesHaveVideo {
            get {
                return ResourceManager.GetString("MainForm_CalendarTooltip_SelectDateBoldDatesHaveVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Camera {0} has been disabled for live view.
        ///Click to re-enable live view for this camera..
        /// </summary>
        internal static string MainForm_CamEnabledButtonTooltip_Camera0HasBeenDisabledForLiveView_Format {
            get {
                return ResourceManager.GetString("MainForm_CamEnabledButtonTooltip_Camera0HasBeenDisabledForLiveView_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///    No camera detected on this port. &lt;br&gt;&lt;b&gt;Video Off&lt;/b&gt;&lt;br&gt;Click on to turn on..
        /// </summary>
        internal static string MainForm_CamEnabledButtonTooltip_OffCameraNotDetected {
            get {
                return ResourceManager.GetString("MainForm_CamEnabledButtonTooltip_OffCameraNotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///    &lt;b&gt;Video Off&lt;/b&gt;&lt;br&gt;Click on to turn on..
        /// </summary>
        internal static string MainForm_CamEnabledButtonTooltip_OffClickToTurnOn {
            get {
                return ResourceManager.GetString("MainForm_CamEnabledButtonTooltip_OffClickToTurnOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///    No camera detected on this port. &lt;br&gt;&lt;b&gt;Video On&lt;/b&gt;&lt;br&gt;Click To Turn Off..
        /// </summary>
        internal static string MainForm_CamEnabledButtonTooltip_OnCameraNotDetected {
            get {
                return ResourceManager.GetString("MainForm_CamEnabledButtonTooltip_OnCameraNotDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///    &lt;b&gt;Video On&lt;/b&gt;&lt;br&gt;Click To Turn Off..
        /// </summary>
        internal static string MainForm_CamEnabledButtonTooltip_OnClickToTurnOff {
            get {
                return ResourceManager.GetString("MainForm_CamEnabledButtonTooltip_OnClickToTurnOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Check For Newer Version of SyriRen Command Center....
        /// </summary>
        internal static string MainForm_CheckForNewerVersionOfCommandCenter {
            get {
                return ResourceManager.GetString("MainForm_CheckForNewerVersionOfCommandCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} {1}&lt;br&gt;&lt;b&gt;Current Time&lt;/b&gt;&lt;br&gt;CTRL + Left click to sync all cameras..
        /// </summary>
        internal static string MainForm_DateTimePanelTooltip_CurrentTime {
            get {
                return ResourceManager.GetString("MainForm_DateTimePanelTooltip_CurrentTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   One or more of your cameras requested a new IP address before the update was completed.
        ///Physically wait or press the RESET button on your camera to request an IP address again.
        ///You will then be able to log back in..
        /// </summary>
        internal static string MainForm_DHCPWarningAfterFirmwareUpdateMessage {
            get {
                return ResourceManager.GetString("MainForm_DHCPWarningAfterFirmwareUpdateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Changing to {0} camera by {1} full-screen display.
        ///.
        /// </summary>
        internal static string MainForm_DisplayFormat_ChangeTo1CameraFormat {
            get {
                return ResourceManager.GetString("MainForm_DisplayFormat_ChangeTo1CameraFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Changing to {0} camera by {1} half-screen view format..
        /// </summary>
        internal static string MainForm_DisplayFormat_ChangeTo4CameraFormat {
            get {
                return ResourceManager.GetString("MainForm_DisplayFormat_ChangeTo4CameraFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Changing to {0} camera by {1} view format..
        /// </summary>
        internal static string MainForm_DisplayFormat_ChangeTo6CameraFormat {
            get {
                return ResourceManager.GetString("MainForm_DisplayFormat_ChangeTo6CameraFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Using {0} camera by {1} full-screen display format..
        /// </summary>
        internal static string MainForm_DisplayFormat_Using1CameraFormat {
            get {
                return ResourceManager.GetString("MainForm_DisplayFormat_Using1CameraFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Using {0} camera by {1} half-screen view format.
        ///.
        /// </summary>
        internal static string MainForm_DisplayFormat_Using4CameraFormat {
            get {
                return ResourceManager.GetString("MainForm_DisplayFormat_Using4CameraFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Using {0} camera by {1} half-screen view format.
        ///.
        /// </summary>
        internal static string MainForm_DisplayFormat_Using6CameraFormat {
            get {
                return ResourceManager.GetString("MainForm_DisplayFormat_Using6CameraFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Do You Want To Exit The SyriRen Production Test Program?.
        /// </summary>
        internal static string MainForm_DoYouWantToExitTheSyriRenProductionTestProgram {
            get {
                return ResourceManager.GetString("MainForm_DoYouWantToExitTheSyriRenProductionTestProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Command Center Help....
        /// </summary>
        internal static string MainForm_InfoButtonContextMenuItem_CommandCenterHelp {
            get {
                return ResourceManager.GetString("MainForm_InfoButtonContextMenuItem_CommandCenterHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Show SyriRen Tips Of The Day....
        /// </summary>
        internal static string MainForm_InfoButtonContextMenuItem_ShowTipsOfTheDay {
            get {
                return ResourceManager.GetString("MainForm_InfoButtonContextMenuItem_ShowTipsOfTheDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Web Portal.
        /// </summary>
        internal static string MainForm_InfoButtonContextMenuItem_SyriRenWebSupport {
            get {
                return ResourceManager.GetString("MainForm_InfoButtonContextMenuItem_SyriRenWebSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Go To Live View.
        /// </summary>
        internal static string MainForm_LiveSearchButtonTooltip_EnterLiveViewMode {
            get {
                return ResourceManager.GetString("MainForm_LiveSearchButtonTooltip_EnterLiveViewMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Go To Recorded Video Mode.
        /// </summary>
        internal static string MainForm_LiveSearchButtonTooltip_EnterPlaybackMode {
            get {
                return ResourceManager.GetString("MainForm_LiveSearchButtonTooltip_EnterPlaybackMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Command Center - Checking for a newer version......
        /// </summary>
        internal static string MainForm_NeedToCheckForUpdates {
            get {
                return ResourceManager.GetString("MainForm_NeedToCheckForUpdates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No Camera..
        /// </summary>
        internal static string MainForm_NoCamera {
            get {
                return ResourceManager.GetString("MainForm_NoCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Not Recording.
        /// </summary>
        internal static string MainForm_NotRecording {
            get {
                return ResourceManager.GetString("MainForm_NotRecording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4-Camera Half-Screen View Due To Default Renderer = System Dependent; Preferred Renderer =.
        /// </summary>
        internal static string MainForm_PlaybackOverloadRendererActionTypes {
            get {
                return ResourceManager.GetString("MainForm_PlaybackOverloadRendererActionTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///    {0}&lt;br&gt;&lt;b&gt;Playback Speed&lt;/b&gt;&lt;br&gt;This computer supports up to {1} speed..
        /// </summary>
        internal static string MainForm_PlaybackSpeedTooltip_High_Format {
            get {
                return ResourceManager.GetString("MainForm_PlaybackSpeedTooltip_High_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///    &lt;b&gt;Playback Speed&lt;/b&gt;&lt;br&gt;This computer will fall behind at high speed. Motion search is recommended..
        /// </summary>
        internal static string MainForm_PlaybackSpeedTooltip_Low_Format {
            get {
                return ResourceManager.GetString("MainForm_PlaybackSpeedTooltip_Low_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Daytime.
        /// </summary>
        internal static string MainForm_PlaybackTimeDaytime {
            get {
                return ResourceManager.GetString("MainForm_PlaybackTimeDaytime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Nighttime.
        /// </summary>
        internal static string MainForm_PlaybackTimeNighttime {
            get {
                return ResourceManager.GetString("MainForm_PlaybackTimeNighttime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ; Operating System = (Full screen or Half screen)).
        /// </summary>
        internal static string MainForm_PreferredRendererTypes {
            get {
                return ResourceManager.GetString("MainForm_PreferredRendererTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Prod Test BUILD.
        /// </summary>
        internal static string MainForm_ProdTestMode {
            get {
                return ResourceManager.GetString("MainForm_ProdTestMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   QA BUILD.
        /// </summary>
        internal static string MainForm_QAMode {
            get {
                return ResourceManager.GetString("MainForm_QAMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recording.
        /// </summary>
        internal static string MainForm_Recording {
            get {
                return ResourceManager.GetString("MainForm_Recording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   All camera clocks resynchronized..
        /// </summary>
        internal static string MainForm_ResynchronizedAllCameraClocks {
            get {
                return ResourceManager.GetString("MainForm_ResynchronizedAllCameraClocks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Close Setup.
        /// </summary>
        internal static string MainForm_SetupButtonTooltip_CloseSetup {
            get {
                return ResourceManager.GetString("MainForm_SetupButtonTooltip_CloseSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Open Setup.
        /// </summary>
        internal static string MainForm_SetupButtonTooltip_OpenSetup {
            get {
                return ResourceManager.GetString("MainForm_SetupButtonTooltip_OpenSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stopping Any Current Recording..
        /// </summary>
        internal static string MainForm_StoppingAnyCurrentRecording {
            get {
                return ResourceManager.GetString("MainForm_StoppingAnyCurrentRecording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pause Playback.
        /// </summary>
        internal static string MainForm_Tooltip_Pause {
            get {
                return ResourceManager.GetString("MainForm_Tooltip_Pause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Play Playback.
        /// </summary>
        internal static string MainForm_Tooltip_Play {
            get {
                return ResourceManager.GetString("MainForm_Tooltip_Play", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Verifying And Saving Recorded Segments.
        /// </summary>
        internal static string MainForm_VerifyingSavingRecordedSegments {
            get {
                return ResourceManager.GetString("MainForm_VerifyingSavingRecordedSegments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Active.
        /// </summary>
        internal static string MainForm_VideoActive {
            get {
                return ResourceManager.GetString("MainForm_VideoActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inactive.
        /// </summary>
        internal static string MainForm_VideoInactive {
            get {
                return ResourceManager.GetString("MainForm_VideoInactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Camera Test Program.
        /// </summary>
        internal static string MainForm_SyriRenCameraTest {
            get {
                return ResourceManager.GetString("MainForm_SyriRenCameraTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Command Center can not be shown again until your resolution is increased..
        /// </summary>
        internal static string MainForm_SyriRenCommandCenterCanNotBeShownAgainUntilYourResolutionIsIncreased {
            get {
                return ResourceManager.GetString("MainForm_SyriRenCommandCenterCanNotBeShownAgainUntilYourResolutionIsIncreased", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Production Test Program.
        /// </summary>
        internal static string MainForm_SyriRenProductionTestProgram {
            get {
                return ResourceManager.GetString("MainForm_SyriRenProductionTestProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Your Playback Speed setting has been reduced to match your computer&apos;s processing speed.
        ///This change will be reverted if your computer can process video faster than the reduced setting.
        ///
        ///.
        /// </summary>
        internal static string MainForm_YourPlaybackSpeedSettingHasBeenReducedToMatchYourComputerSProcessingSpeed {
            get {
                return ResourceManager.GetString("MainForm_YourPlaybackSpeedSettingHasBeenReducedToMatchYourComputerSProcessingSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Another copy of Evrotec(the syriren application) is already running.
        ///However it is running in another non-interactive user session..
        /// </summary>
        internal static string MainStartup_AnotherInstanceRunningInOtherSession_Message {
            get {
                return ResourceManager.GetString("MainStartup_AnotherInstanceRunningInOtherSession_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Multiple user sessions are running in parallel.
        ///To avoid an error on system start, please do not leave an SyriRen user logged in when switching to start another..
        /// </summary>
        internal static string MainStartup_AnotherInstanceRunningInOtherSession_Title {
            get {
                return ResourceManager.GetString("MainStartup_AnotherInstanceRunningInOtherSession_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Restart due to caught exception:
        ///This exception will be logged if user has chosen to enable debug logging..
        /// </summary>
        internal static string MainStartup_ErrorCausingRestart_Message {
            get {
                return ResourceManager.GetString("MainStartup_ErrorCausingRestart_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Startup failed exception!.
        /// </summary>
        internal static string MainStartup_ErrorCausingRestart_Title {
            get {
                return ResourceManager.GetString("MainStartup_ErrorCausingRestart_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Command Center requires a minimum overall screen resolution/size of 1280x800 resolution..
        /// </summary>
        internal static string MainStartup_ScreenResolutionWarning_MultipleDisplays_Message {
            get {
                return ResourceManager.GetString("MainStartup_ScreenResolutionWarning_MultipleDisplays_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Command Center requires a minimum screen resolution of 1014x672 (with the minimized video window within WCC set to the maximum default size of 800x600). Unexpected behavior including errors, could occur running WCC at a display  resolution less than this..
        /// </summary>
        internal static string MainStartup_ScreenResolutionWarning_MultipleDisplaysSingleWarning_Message {
            get {
                return ResourceManager.GetString("MainStartup_ScreenResolutionWarning_MultipleDisplaysSingleWarning_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen Command Center requires a minimum screen resolution of 1014x672 (with the minimized video window within WCC set to the maximum default size of 800x600). Unexpected behavior including errors, could occur running WCC at a display  resolution less than this..
        /// </summary>
        internal static string MainStartup_ScreenResolutionWarning_OneDisplay_Message {
            get {
                return ResourceManager.GetString("MainStartup_ScreenResolutionWarning_OneDisplay_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} on {1} display #{2}.
        /// </summary>
        internal static string MainStartup_ScreenResolutionWarning_ResolutionSeparator {
            get {
                return ResourceManager.GetString("MainStartup_ScreenResolutionWarning_ResolutionSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} on single display.
        /// </summary>
        internal static string MainStartup_ScreenResolutionWarning_SingleDisplayResolution {
            get {
                return ResourceManager.GetString("MainStartup_ScreenResolutionWarning_SingleDisplayResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Insufficient Video Resolution Warning.
        /// </summary>
        internal static string MainStartup_ScreenResolutionWarning_Title {
            get {
                return ResourceManager.GetString("MainStartup_ScreenResolutionWarning_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Startup Exception.
        /// </summary>
        internal static string MainStartup_StartupException_Title {
            get {
                return ResourceManager.GetString("MainStartup_StartupException_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Account Not Supported.
        /// </summary>
        internal static string MainStartup_UnsupportedAccountType_Title {
            get {
                return ResourceManager.GetString("MainStartup_UnsupportedAccountType_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SyriRen can not be run as a Guest user..
        /// </summary>
        internal static string MainStartup_UnsupportedGuestAccount {
            get {
                return ResourceManager.GetString("MainStartup_UnsupportedGuestAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;SyriRen Command Center&apos; is not supported on your operating system as of version {0}..
        /// </summary>
        internal static string MainStartup_UnsupportedOperatingSystem_Message {
            get {
                return ResourceManager.GetString("MainStartup_UnsupportedOperatingSystem_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   OS Not Supported.
        /// </summary>
        internal static string MainStartup_UnsupportedOperatingSystem_Title {
            get {
                return ResourceManager.GetString("MainStartup_UnsupportedOperatingSystem_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Windows XP Service Pack 2 or greater is required to run WiCC..
        /// </summary>
        internal static string MainStartup_UnsupportedOperatingSystem_XPWithoutSP2 {
            get {
                return ResourceManager.GetString("MainStartup_UnsupportedOperatingSystem_XPWithoutSP2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &apos;SyriRen Command Center&apos; does not have a compatible processor..
        /// </summary>
        internal static string MainStartup_UnsupportedPlatform_Message {
            get {
                return ResourceManager.GetString("MainStartup_UnsupportedPlatform_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Platform Not Supported.
        /// </summary>
        internal static string MainStartup_UnsupportedPlatform_Title {
            get {
                return ResourceManager.GetString("MainStartup_UnsupportedPlatform_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Email setup is incomplete. Please enter your email account information using the email settings menu..
        /// </summary>
        internal static string Menu_EMailSetupIncomplete_Msg {
            get {
                return ResourceManager.GetString("Menu_EMailSetupIncomplete_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Incomplete Email Settings.
        /// </summary>
        internal static string Menu_EMailSetupIncomplete_Title {
            get {
                return ResourceManager.GetString("Menu_EMailSetupIncomplete_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   This feature has not been implemented yet..
        /// </summary>
        internal static string Menu_NotImplemented {
            get {
                return ResourceManager.GetString("Menu_NotImplemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Open Copy As ASF View.
        /// </summary>
        internal static string Menu_OpenWithASFView {
            get {
                return ResourceManager.GetString("Menu_OpenWithASFView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Play With Windows Media Player.
        /// </summary>
        internal static string Menu_PlayUsingWmPlayer {
            get {
                return ResourceManager.GetString("Menu_PlayUsingWmPlayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Move Camera To Lower ID....
        /// </summary>
        internal static string Menu_RightCilck_CameraImage_ChangeCameraOrder {
            get {
                return ResourceManager.GetString("Menu_RightCilck_CameraImage_ChangeCameraOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Video Settings....
        /// </summary>
        internal static string Menu_RightClick_CameraImage_CameraSettings {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_CameraSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CheckOnline Storage.
        /// </summary>
        internal static string Menu_RightClick_CameraImage_CheckOnlineStorage {
            get {
                return ResourceManager.GetString("Menu_RightClick_CameraImage_CheckOnlineStorage", resourceCulture);
            }
        }
    }
}
