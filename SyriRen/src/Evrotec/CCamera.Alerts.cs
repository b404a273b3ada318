/*
 * Decides whether a camera's motion alerts are armed, builds and queues alert emails, and reacts
 * to socket failures and firmware-update progress. Scheduler callbacks enter through
 * HandleSchedulerEvent. Alerts events recompute the per-camera alert scheduler state from the
 * first entry of the scheduler's active-event list, and if that state changes,
 * UpdateAlertsAreArmedStatus combines it with camera, motion-detection, email and user-mode checks
 * into one AlertsArmed value, which is published through a change event. EmailFrame and
 * EmailVideoSegment compose subject and body text from resources, append remote-viewing links, and
 * hand the message to the mail queue; EmailVideoSegmentExcerpt first cuts a clip and then calls
 * EmailVideoSegment. HandleUnrecoverableSocketError pings the camera, may reset its firmware, and
 * starts a UPnP rescan.
 */
using System;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.IO;
using SyriRen.Logging;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Scheduler;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec
{
	public partial class CCamera
	{
        /// <summary>
        /// Gatekeeper for turning email alerts on. It returns true when the flag already equals
        /// value or has been changed. It returns false when enabling is refused, either because
        /// email setup fails validation or because the manual alert action is DoNothing. In each
        /// refused case it first offers a Yes/No box that can open the setup controls on the Alerts
        /// tab. Turning alerts off is never blocked.
        /// </summary>
        public bool SetEmailNotificationsEnabledWithValidation(bool value)
        {
            // When no change is requested there is nothing to validate, and control falls through
            // to return true.
            if (m_bEmailNotificationsEnabled != value)
            {
                // Only enabling is checked; passing false goes straight to the assignment below.
                if (value != false)
                {
                    // Check if the email setup is complete.
                    if (G.Mail.ValidateEmailValues(G.Mail.EmailDestinations_AlertsList, true) !=
                        CMail.EmailSetupResult.NoErrors)
                    {
                        // The email setup isn't complete.  Display a message, and give the user the opportunity to 
                        // correct the problem.

                        string strMsgBoxAndTitleText = Resources.Camera_YouMustSetupYourEmailAccountBeforeEnablingAlerts;
                        // A blank line separates the two resource sentences; the title is a
                        // separate resource.
                        strMsgBoxAndTitleText += Environment.NewLine + Environment.NewLine;
                        strMsgBoxAndTitleText += Resources.Camera_WouldYouLikeToEnterThisInformationNow;

                        DialogResult theResult = G.MainForm.ShowModalMessageBox(strMsgBoxAndTitleText, Resources.Camera_Email_SetupIncomplete, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

                        // Yes only opens the setup UI so the user can fix the problem; the request
                        // still fails, and the flag stays off until a later call passes both
                        // checks.
                        if (theResult == DialogResult.Yes)
                        {
                            // Open the setup controls, and show the Alerts tab.
                            G.SetupControls.ShowFormRequest();
                            G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts);
                        }

                        return false;
                    }

                    // Check if the AlertAction_Manual has been set.  Tell the user to select one.
                    if(AlertAction_Manual == CCamera.AlertActions.DoNothing)
                    {
                        string strMsgBoxAndTitleText = Resources.Camera_YouHaveNotSetAnAlertAction;
                        strMsgBoxAndTitleText += Environment.NewLine + Environment.NewLine;
                        strMsgBoxAndTitleText += Resources.Camera_WouldYouLikeToSelectOneNow;

                        DialogResult theResult = G.MainForm.ShowModalMessageBox(strMsgBoxAndTitleText, Resources.Camera_AlertActionNotSet, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (theResult == DialogResult.Yes)
                        {
                            // Unlike the email-setup case above, this branch points the setup
                            // controls at this camera before showing them.
                            G.SetupControls.SelectedCamera = this;
                            G.SetupControls.ShowFormRequest();
                            G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts);
                            // Both answers return false, so the flag is left unchanged here.
                            return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // Reached only after both checks pass, or when disabling; the assignment goes
                // through the property setter rather than the field.
                this.bEmailNotificationsEnabled = value;
            }

            return true;
        }

        /// <summary>
        /// Raw flag with no validation; the setup and alert-action checks run only in
        /// SetEmailNotificationsEnabledWithValidation.
        /// </summary>
        public bool bEmailNotificationsEnabled
        {
            get
            {
                return m_bEmailNotificationsEnabled;
            }
            set
            {
                m_bEmailNotificationsEnabled = value;
            }
        }




        /// <summary>
        /// Manual-mode email threshold, stored as a whole number of seconds in 16 bits, so 0 to
        /// 65535 seconds.
        /// </summary>
        public ushort u16MinMotionForEmail_Manual 
        {
            get
            {
                return m_u16MinMotionForEmail_Manual;
            }
            set
            {
                m_u16MinMotionForEmail_Manual = value;
            }
        }
        public TimeSpan MinMotionForEmail_Manual
        {
            get
            {
                // Reads the stored count as seconds, for example 90 becomes 00:01:30.
                return new TimeSpan(0,0,(int)m_u16MinMotionForEmail_Manual);
            }
            set
            {
                // The cast drops the fraction, so 90.9 seconds is stored as 90; spans outside 0 to
                // 65535 seconds do not fit the field.
                u16MinMotionForEmail_Manual = (ushort)value.TotalSeconds;
            }
        }

        /// <summary>
        /// Second manual-mode email setting, also stored as seconds in a ushort, with the same
        /// range as the threshold above.
        /// </summary>
        public ushort u16MaxFrequencyForEmail_Manual 
        {
            get
            {
                return m_u16MaxFrequencyForEmail_Manual;
            }
            set
            {
                m_u16MaxFrequencyForEmail_Manual = value;
            }
        }
        public TimeSpan MaxFrequencyForEmail_Manual
        {
            get
            {
                // Same conversion as MinMotionForEmail_Manual: the stored count 300 reads back as
                // 00:05:00.
                return new TimeSpan(0,0,(int)m_u16MaxFrequencyForEmail_Manual);
            }
            set
            {
                // Fractions of a second are truncated by the cast, as in the setter above.
                u16MaxFrequencyForEmail_Manual = (ushort)value.TotalSeconds;
            }
        }


		#region Scheduler Events Affect Recording/Alerts

		// Returns True if a new state is set.

		public bool UpdateSchedulerState_Alerts()
		{
			// The default is not armed. An empty list, a null first entry, missing per-camera
			// settings, or an alert action of DoNothing all leave this value in place.
			_SchedulerState_Alerts NewSchedulerState_Alerts = _SchedulerState_Alerts.NoActiveAlertsArmed;

			// Only index 0 is consulted. Because the list order is not fixed, when several alert
			// events overlap, the one that decides the state is whichever entry sits first.
			if(G.Scheduler.ActiveEvents_Alerts.Count > 0)
			{
				// Reminder: The order of all event	is random in this list.
                var curEvent = G.Scheduler.ActiveEvents_Alerts[0];

			    if (curEvent != null)
			    {
			        // The settings may be null when the event has none for this camera; both cases
			        // below treat null the same as DoNothing.
			        var alertsSettings = curEvent.GetPerCamAlertSettingsForCam(this);

			        switch (curEvent.ScheduleEventType)
			        {
			            case CScheduleEvent.ScheduleEvents.ArmAlerts:

                            if (alertsSettings != null && alertsSettings.AlertAction != CCamera.AlertActions.DoNothing)
                            {
                                NewSchedulerState_Alerts = _SchedulerState_Alerts.AlertsArmed_Normal;
                            }

                            break;

                        case CScheduleEvent.ScheduleEvents.ReportNoMotion:

                            if (alertsSettings != null && alertsSettings.AlertAction != CCamera.AlertActions.DoNothing)
                            {
                                // The event's first-motion flag picks the variant.
                                // UpdateAlertsAreArmedStatus later maps SendFirstAlert to
                                // ArmedByNoMotionEvent1st and DontSendFirstAlert to
                                // ArmedByNoMotionEvent.
                                if (curEvent.bSendAlertOnFirstMotion == true)
                                {
                                    NewSchedulerState_Alerts = _SchedulerState_Alerts.AlertsArmed_NoMotion_SendFirstAlert;
                                }
                                else
                                {
                                    NewSchedulerState_Alerts = _SchedulerState_Alerts.AlertsArmed_NoMotion_DontSendFirstAlert;
                                }
                            }

			                break;

                        // Any other event type is logged as an error and leaves the state at
                        // NoActiveAlertsArmed.
                        default:

                            // These events aren't possible in the Alerts event list.
                            G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "Cam {0}, non-alerts event in ActiveEvents_Alerts list, event {1}", m_s8CameraNumber, curEvent.strEventName), true);
                            break;
			        }
			    }
			}


			// The state is logged and stored only when it changes. A true return tells
			// HandleSchedulerEvent to recompute the armed status.
			if(m_SchedulerState_Alerts != NewSchedulerState_Alerts)
			{
				G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, change from {1} to {2}, /H{3}",
                        m_s8CameraNumber, m_SchedulerState_Alerts, NewSchedulerState_Alerts, m_s8CamIndex), false);
				m_SchedulerState_Alerts = NewSchedulerState_Alerts;
				return true;
			}

			return false;
		}

		public bool UpdateSchedulerState_Recording()
		{
			// Recording counterpart to the method above. The state is NothingSpecified unless the
			// first active recording event has per-camera settings for this camera with the
			// checkbox checked. In that case ForceContinuousRecording gives ForceOn and
			// TurnRecordingAndAlertsOff gives ForceOff.
			_SchedulerState_Recording NewSchedulerState_Recording = _SchedulerState_Recording.NothingSpecified;

			if(G.Scheduler.ActiveEvents_Recording.Count > 0)
			{
				// Reminder: The order of all event	is random in this list.
				var curEvent = G.Scheduler.ActiveEvents_Recording[0];
				if (curEvent != null)
				{
			        var alertsSettings = curEvent.GetPerCamAlertSettingsForCam(this);

			        // Unlike alerts, a recording event is gated by the per-camera checkbox rather
			        // than by the alert action.
			        if (alertsSettings != null && alertsSettings.bCheckboxChecked)
			        {
			            switch (curEvent.ScheduleEventType)
			            {
			                case CScheduleEvent.ScheduleEvents.ForceContinuousRecording:
			                    NewSchedulerState_Recording = _SchedulerState_Recording.ForceOn;
			                    break;
			                case CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff:
			                    NewSchedulerState_Recording = _SchedulerState_Recording.ForceOff;
			                    break;
			                default:
			                    // These events aren't possible in the Recording event list.
			                    G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture,
			                        "Cam {0}, non-recording event in ActiveEvents_Recording list, event {1}",
			                        m_s8CameraNumber, curEvent.strEventName), true);
			                    break;
			            }
			        }
				}
			}

			// The change is logged and stored only when the state differs, and the method returns
			// true only then.
			if(m_SchedulerState_Recording != NewSchedulerState_Recording)
			{
				G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, change from {1} to {2}, /H{3}",
                        m_s8CameraNumber, m_SchedulerState_Recording, NewSchedulerState_Recording, m_s8CamIndex), false);
				m_SchedulerState_Recording = NewSchedulerState_Recording;
				return true;
			}

			return false;
		}


		/// <summary>
		/// Scheduler callback. Alerts events update NoMotion tracking and then the alert scheduler
		/// state; every other event is routed to UpdateRecordState.
		/// </summary>
		public void HandleSchedulerEvent(CScheduler.SchedulerEventArgs e)
		{
			if(e.Event.bIsAlertsEvent == true)
			{
			    // NoMotion checkboxes are per-camera.  Need to handle per-camera in a NoMotion situation.

			    if (e.Event.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion)
                {
			        // ReportNoMotion applies per camera, so only cameras the event covers change
			        // their negative-motion state. EventBegin arms it as not yet satisfied, and
			        // EventEnd calls NegativeMotionAlert_ItemEnd.
			        if(e.Event.AffectsCamera(this))
			        {
                        if(e.Type == CScheduler.SchedulerEventArgs.EventType.EventBegin)
                        {
                            NegativeMotionState = _NegativeMotionState.Armed_NotSatisfied;
                        }
                        else if(e.Type == CScheduler.SchedulerEventArgs.EventType.EventEnd)
                        {
                            NegativeMotionAlert_ItemEnd();
                        }
                    }
                }

				// The alert state is recomputed for every alerts event, even one that does not
				// cover this camera, because it comes from the shared active list. The armed
				// status is refreshed only if that state actually changed.
				if(true == UpdateSchedulerState_Alerts())
				{
					UpdateAlertsAreArmedStatus();
				}
			}
			else
			{
			    UpdateRecordState();
			}
		}
		#endregion


		#region "Alerts Are Armed" Status

		/// <summary>
		/// Setting a different value stores it and raises OnAlertsAreArmedStatusChanged
		/// asynchronously. Setting the same value does nothing, so repeated recomputations raise no
		/// duplicate events.
		/// </summary>
		public AlertsArmed AlertsArmedStatus
		{
			get
			{
				return m_AlertsArmedStatus;
			}
			set
			{
                if(m_AlertsArmedStatus != value)
                {
                    m_AlertsArmedStatus = value;
                    EventHelper.FireEventAsync(OnAlertsAreArmedStatusChanged, this, EventArgs.Empty, G.EvrotecEventLog);
                }
			}
		}

        public bool bAlertsAreArmed
        {
		    get
            {
                // AlertsArmed is tested as bit flags, and any bit shared with Armed_AnyReason
                // counts as armed.
                return (((m_AlertsArmedStatus & AlertsArmed.Armed_AnyReason) != 0) ? true : false);
            }
        }
 
        /// <summary>
        /// Works in two passes. The first pass checks blocking conditions in priority order: camera
        /// disabled, motion detection off in the camera, alerts manually disabled by the user,
        /// email setup invalid, and an alert action of DoNothing; the first one that applies wins.
        /// If none applies, the second pass takes the arming reason from the user mode or the alert
        /// scheduler state.
        /// </summary>
        public void UpdateAlertsAreArmedStatus()
        {
            AlertsArmed FinalAlertsArmedStatus = AlertsArmed.NotSet;

            // Earlier checks take precedence. For example, a camera that is both disabled and has
            // incomplete email setup reports CameraDisabled.
            if(false == bEnabled_Live)
            {
                FinalAlertsArmedStatus = AlertsArmed.CameraDisabled;
            }
            else if(false == MD_bEnabledInCamera)
            {
                FinalAlertsArmedStatus = AlertsArmed.MotDetDisabled;
            }
            else if(G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyDisabled)
            {
				FinalAlertsArmedStatus = AlertsArmed.AlertsManuallyDisabled;
			}
			else if (G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true) != CMail.EmailSetupResult.NoErrors)
			{
				FinalAlertsArmedStatus = AlertsArmed.EmailSetupNotComplete;
			}
			else if(G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed)
			{
				// Under manual arming only the manual alert action is checked; the scheduler's
				// per-camera settings are not consulted.
				if (m_AlertAction_Manual == CCamera.AlertActions.DoNothing)
				{
				    FinalAlertsArmedStatus = AlertsArmed.AlertActionIsDoNothing;
				}
			}
            else
            {
                // In every other mode the scheduler's per-camera settings decide. Null settings do
                // not block here, and the second pass then decides.
                var perCamAlertsSettings = PerCameraAlertSettingsFromScheduler_AlertsEvents;
                if(perCamAlertsSettings != null && perCamAlertsSettings.AlertAction == AlertActions.DoNothing)
				{
				    FinalAlertsArmedStatus = AlertsArmed.AlertActionIsDoNothing;
				}
            }

        	// NotSet means the first pass found no blocking reason.
        	if(FinalAlertsArmedStatus != AlertsArmed.NotSet)
			{
			    AlertsArmedStatus = FinalAlertsArmedStatus; // Always call this variable's 'set' property instead of member var.
				return;
			}

			// Now check mode and status.
			if(G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed)
			{
				// Manual arming outranks every scheduler state.
				FinalAlertsArmedStatus = AlertsArmed.ArmedManually;
			}
			else if(m_SchedulerState_Alerts == _SchedulerState_Alerts.AlertsArmed_Normal)
			{
				FinalAlertsArmedStatus = AlertsArmed.ArmedBySchedulerEvent;
			}
			else if(m_SchedulerState_Alerts == _SchedulerState_Alerts.AlertsArmed_NoMotion_DontSendFirstAlert)
			{
				FinalAlertsArmedStatus = AlertsArmed.ArmedByNoMotionEvent;
			}
			else if(m_SchedulerState_Alerts == _SchedulerState_Alerts.AlertsArmed_NoMotion_SendFirstAlert)
			{
				FinalAlertsArmedStatus = AlertsArmed.ArmedByNoMotionEvent1st;
			}
			else
			{
				// Covers NoActiveAlertsArmed and any other scheduler state value.
				FinalAlertsArmedStatus = AlertsArmed.NotArmed_NoActiveEvent;
			}

            AlertsArmedStatus = FinalAlertsArmedStatus; // Always call this variable's 'set' property instead of member var.
		}
		#endregion


		#region EMAIL Status

        /// <summary>
        /// Appends the remote-viewing section to an email body. When remote viewing is enabled and
        /// both the user name and the site name are non-empty, it adds a live-view URL. If a
        /// videoId is also given, it adds a playback URL for platinum accounts or a subscription
        /// link for everyone else. Otherwise it adds a sign-up link. Every path ends with one
        /// newline.
        /// </summary>
        public void AppendRemoteViewingLoginLinkToEmail(StringBuilder emailBody, string videoId)
        {
            if(G.RemoteViewing.Enabled && null != G.RemoteViewing.UserName && 0 < G.RemoteViewing.UserName.Length
                && null != G.RemoteViewing.SiteName && 0 < G.RemoteViewing.SiteName.Length)
            {
                string siteGuid = G.GetSiteGuid();
                emailBody.Append(Environment.NewLine + Environment.NewLine);

                emailBody.AppendLine(Resources.Camera_Email_RemotelyViewYourLiveVideoViaTheInternetItsFree);
                // The URL from UrlManager is used as a format string. Its placeholders receive the
                // URL-encoded site GUID and the camera MAC address, and no line break follows it.
                emailBody.AppendFormat(UrlManager.GetUrl(UrlManager.UrlName.SyriRenOnlineLiveCameraView), 
                    HttpUtility.UrlEncode(siteGuid), HttpUtility.UrlEncode(strMacAddress_Camera));

                // A null or empty videoId skips the playback section entirely.
                if(false == string.IsNullOrEmpty(videoId))
                {
                    if(G.RemoteViewing.IsPlatinum)
                    {
                        emailBody.Append(Environment.NewLine + Environment.NewLine);

                        emailBody.AppendLine(Resources.Camera_Email_RemotelyPlaybackThisVideoSegmentYouHaveSyriRenPlatinum);
                        emailBody.AppendFormat(UrlManager.GetUrl(UrlManager.UrlName.SyriRenOnlineRecordedVideoView), 
                            HttpUtility.UrlEncode(siteGuid), HttpUtility.UrlEncode(videoId));
                    }
                    else
                    {
                        emailBody.Append(Environment.NewLine + Environment.NewLine);

                        // Standard Video

                        emailBody.AppendLine(Resources.Camera_Email_SignupForSyriRenPlatinumToRemotelyPlaybackThisVideoFile);
                        emailBody.AppendLine(UrlManager.GetUrl(UrlManager.UrlName.SyriRenPlatinumSubscribe));
                    }
                }
            }
            else
            {
                // Reached when remote viewing is disabled or when either the user name or the site
                // name is null or empty.
                emailBody.Append(Environment.NewLine + Environment.NewLine);

                // Non-Video Email, User Not Registered
				        
                emailBody.AppendLine(Resources.Camera_Email_SignupToRemotelyViewYourLiveVideoViaTheInternetItsFree);
                emailBody.AppendLine(UrlManager.GetUrl(UrlManager.UrlName.SyriRenOnlineRegister));
            }
        
            emailBody.Append(Environment.NewLine);
        }

        /// <summary>
        /// Builds the camera name plus " - " and the site name when a site name is set. For
        /// example, camera "Garage" with site "Cabin" gives "Garage - Cabin"; with no site name the
        /// result is just "Garage".
        /// </summary>
        public string EmailSubject_CameraAndSiteName
        {
            get
            {
                string siteAddendum = string.Empty;
                if(false == string.IsNullOrEmpty(G.RemoteViewing.SiteName))
                {
                    siteAddendum = string.Format(System.Globalization.CultureInfo.CurrentCulture, " - {0}", G.RemoteViewing.SiteName);
                }

                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}{1}", strCamNameNotNullOrEmpty, siteAddendum);
            }
        }

		/// <summary>
		/// Builds an email with a JPEG frame attached and queues it. An optional pre-comment goes
		/// first, above a dashed separator. The subject and opening line depend on Reason, followed
		/// by the frame date and time, a note about the viewer, and the remote-viewing links. If
		/// queuing throws, it prompts the user to fix the email setup and returns false; true means
		/// only that QueueUpMessageToSend returned without throwing.
		/// </summary>
		public bool EmailFrame(string videoId, EmailReason Reason, string strJpegFileName, DateTime dtFrameTime, string strPreComment, CMail.RecipientsType RecipientsListToUse)
		{
			string strEmailSubject = string.Empty;
            string strMessageBoxTitle = Resources.Mail_SyriRenMotionDetected;

		    var bodyRichText = new StringBuilder();

			// A null or empty pre-comment adds nothing, and the body then starts with the reason
			// text.
			if(null != strPreComment && 0 < strPreComment.Length)
			{
                bodyRichText.Append(strPreComment);
                bodyRichText.Append(Environment.NewLine + Environment.NewLine);
                bodyRichText.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "-------------------------------------");
                bodyRichText.Append(Environment.NewLine + Environment.NewLine);
		    }

			// Any Reason other than MotionEvent or UserRequest leaves the subject empty and adds
			// no opening line.
			if(Reason == EmailReason.MotionEvent)
			{
                strEmailSubject = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_MotionDetectedMessage_EmailSubject,
					EmailSubject_CameraAndSiteName, dtFrameTime.ToShortTimeString());
				bodyRichText.AppendFormat(Resources.Camera_SyriRenCommandCenterHasDetectedMotionOnCamera0_Format, EmailSubject_CameraAndSiteName);
                bodyRichText.Append(Environment.NewLine);
			}
			else if(Reason ==  EmailReason.UserRequest)
			{
			    strEmailSubject = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_EmailFrame_VideoStillFrame_Format,
			        EmailSubject_CameraAndSiteName, dtFrameTime.ToShortTimeString());
				bodyRichText.AppendFormat(Resources.Camera_Email_TheAttachedVideoFrameWasManuallySentFromSyriRenCommandCenter0, EmailSubject_CameraAndSiteName);
			}

            // The body uses the long date and long time in the current culture, while the subject
            // uses the short time only.
            bodyRichText.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_Email_VideoFrameDateTime_Format, dtFrameTime.ToLongDateString(), dtFrameTime.ToLongTimeString());
            bodyRichText.Append(Environment.NewLine + Environment.NewLine);

			bodyRichText.AppendLine(Resources.Camera_Email_TheVideoFrameIsAJpegFileAndCanBeViewedWithMostPopularImageViewers);

            AppendRemoteViewingLoginLinkToEmail(bodyRichText, videoId);

            // The plain-text alternative uses the motion-detected template for every Reason.
            string plainTextMsg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_MotionDetectedMessage_EmailBody, EmailSubject_CameraAndSiteName, dtFrameTime.ToShortTimeString());
            
            // The final true sits in the slot that EmailVideoSegment fills with its
            // DeleteAttachmentWhenDone flag, so the frame file is always flagged that way.
            SyriRenMailMessageInfo messageInfo = new SyriRenMailMessageInfo(strEmailSubject, strMessageBoxTitle,
                                                                bodyRichText.ToString(), plainTextMsg, strJpegFileName,
                                                                "image/jpeg", RecipientsListToUse, true);

			try
			{
				// Exceptions from queuing are caught here, so callers see only the boolean result.
				G.Mail.QueueUpMessageToSend(messageInfo);
			}
			catch(Exception)
			{
                G.Mail.PromptUserToFixEmailSetupProblems();
                return false;
            }

			return true;
		}

		/// <summary>
		/// Cuts a clip from a recorded file into the camera's video directory and emails it. The
		/// output name comes from a resource format using the sanitized camera name and the start
		/// time, with ".wmv" added. The clip is limited by a maximum duration in 100-ns units and a
		/// maximum size in bytes. Outcomes are only logged; nothing is returned to the caller.
		/// </summary>
		public void EmailVideoSegmentExcerpt(string videoId, EmailReason reason, string strFileName, DateTime dtSegmentStartTime, long s64MaxDur_100NSec, long s64MaxSize_Bytes, string strPreComment, CMail.RecipientsType WhichRecipients)
		{
            string strTruncatedVideoFileName = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_FileName_ClipFromVideo, FileSystemHelpers.SanitizeStringForUseInFileName(strCamNameNotNullOrEmpty), dtSegmentStartTime);

			// C API folder must already exist

            string PersistentVideoSubFolder = G.VideoFileManager.EnsureCameraVideoDirectory(this);
		    // A null or empty folder path ends the method silently, with no clip made and nothing
		    // logged.
		    if (false == string.IsNullOrEmpty(PersistentVideoSubFolder))
		    {

			    // C API folder must already exist.
                string full_path = Path.Combine(PersistentVideoSubFolder, strTruncatedVideoFileName + ".wmv");

                long s64_StartTime_100NSec = C.s64_Email_ClipStartTime_100NSec;

                // Durations are in 100-ns ticks, so 10 seconds is 100,000,000. A TruncateVideo
                // result of zero or more counts as success; a negative result is logged and no
                // email is sent.
                if(Interop.CDxCam.TruncateVideo(strFileName, full_path, s64_StartTime_100NSec, s64MaxDur_100NSec, s64MaxSize_Bytes) >= 0)
                {
                    // Passes true so the truncated copy is flagged for deletion after sending; the
                    // source file named by strFileName is not touched here.
                    if(true == this.EmailVideoSegment(videoId, reason, full_path, dtSegmentStartTime, strPreComment, WhichRecipients, true))
                    {
                        G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, sending video segment {1} via email succeeded, /H{2}", m_s8CameraNumber, full_path, m_s8CamIndex), false);
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, sending video segment {1} via email failed, /H{2}.", m_s8CameraNumber, full_path, m_s8CamIndex), true);
                    }
                }
                else
                {
                    G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, TruncateVideo function failed, Input File {1}, Truncated File {2}, /H{3}", m_s8CameraNumber, strFileName, full_path, m_s8CamIndex), false);
                }
            }
		}


		/// <summary>
		/// Same layout as EmailFrame, but it attaches a WMV segment and passes the caller's
		/// deletion flag through. The "first portion is attached" line appears only for
		/// MotionEvent. The UserRequest opening line ends with a newline, while the MotionEvent
		/// opening does not.
		/// </summary>
		public bool EmailVideoSegment(string videoId, EmailReason Reason, string strSegmentFileName, DateTime dtSegmentStartTime, string strPreComment, CMail.RecipientsType RecipientsListToUse, bool DeleteAttachmentWhenDone)
		{
			string strEmailSubject = string.Empty;
            string strMessageBoxTitle = Resources.Mail_SyriRenMotionDetected;

		    var bodyRichText = new StringBuilder();

            if(null != strPreComment && 0 < strPreComment.Length)
            {
                bodyRichText.Append(strPreComment);
                bodyRichText.Append(Environment.NewLine + Environment.NewLine);
                bodyRichText.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "-------------------------------------");
                bodyRichText.Append(Environment.NewLine + Environment.NewLine);
            }

            if(Reason == EmailReason.MotionEvent)
            {
                strEmailSubject = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_MotionDetectedMessage_EmailSubject,
                    EmailSubject_CameraAndSiteName, dtSegmentStartTime.ToShortTimeString());
                bodyRichText.AppendFormat(Resources.Camera_SyriRenCommandCenterHasDetectedMotionOnCamera0_Format, EmailSubject_CameraAndSiteName);
            }
            else if(Reason ==  EmailReason.UserRequest)
            {
                strEmailSubject = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_Email_VideoSegmentSent_Format,
			        EmailSubject_CameraAndSiteName, dtSegmentStartTime.ToShortTimeString());
                bodyRichText.AppendFormat(Resources.Camera_Email_TheAttachedVideoSegmentWasManuallySentFromSyriRenCommandCenter0, EmailSubject_CameraAndSiteName);
                
                bodyRichText.Append(Environment.NewLine);
            }
            
            bodyRichText.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_Email_VideoSegmentDateTime01_Format, dtSegmentStartTime.ToLongDateString(), dtSegmentStartTime.ToLongTimeString());
            bodyRichText.Append(Environment.NewLine + Environment.NewLine);
            
            if(Reason == EmailReason.MotionEvent) // Say this only if the email contains an attachment.
            {
                bodyRichText.AppendLine(Resources.Camera_Email_TheFirstPortionOfThisVideoSegmentIsAttachedToThisEmailMessage);
            }

            bodyRichText.AppendLine(Resources.Camera_Email_TheVideoSegmentIsAWindowsMedia9FileAndCanBeViewedWithWindowsMediaPlayer9OrGreater);

            AppendRemoteViewingLoginLinkToEmail(bodyRichText, videoId);

            string plainTextMsg = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Camera_MotionDetectedMessage_EmailBody, EmailSubject_CameraAndSiteName, dtSegmentStartTime.ToShortTimeString());
            
            // This media type describes the attachment to the mail layer, alongside the file path.
            string strAttachmentMediaType = "video/x-ms-wmv";
            SyriRenMailMessageInfo messageInfo = new SyriRenMailMessageInfo(strEmailSubject, strMessageBoxTitle, bodyRichText.ToString(), 
                                                             plainTextMsg, strSegmentFileName, strAttachmentMediaType,
                                                             RecipientsListToUse, DeleteAttachmentWhenDone);

			try
			{
				// As in EmailFrame, a throw here leads to the setup prompt and a false return.
				G.Mail.QueueUpMessageToSend(messageInfo);
			}
			catch(Exception)
			{
                G.Mail.PromptUserToFixEmailSetupProblems();
                return false;
            }

			return true;
		}
		#endregion
		
        /// <summary>
        /// Logs the failure, then pings the camera once. A camera that answers gets a firmware
        /// reset command; one that does not is only logged. In both cases the UPnP detection is
        /// cleared and a rescan is started afterward.
        /// </summary>
        public void HandleUnrecoverableSocketError()
        {
            G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, unrecoverable socket problem, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);

            if(true == bCanPingCamera)
            {
                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, responded to ping, issuing firmware reset command, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
                IssueFirmwareResetToCamera();
            }
            else
            {
                G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cam {0}, no response from ping attempt, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
            }

            UPnPDetected_Clear();
            SyriRen.Evrotec.Interop.WiUPnPInterface.WiRescan(4, 1000, 4000);
        }


        /// <summary>
        /// Sends a single ping to strIPAddress with a 1000 ms timeout and returns true only when
        /// the reply status is Success. Any exception, such as a null or invalid address, is logged
        /// and reported as false, so callers never see a throw.
        /// </summary>
        public bool bCanPingCamera
        {
            get
            {
                try
                {
                    // The using block disposes the Ping on every return path, including the early
                    // false.
                    using(System.Net.NetworkInformation.Ping s = new System.Net.NetworkInformation.Ping())
                    {

                    const int timeout = 1000; // msec

                    System.Net.NetworkInformation.PingReply r = s.Send(strIPAddress, timeout);
                    if(r.Status != System.Net.NetworkInformation.IPStatus.Success)
                    {
                        return false;
                    }

                    return true;
                    }
                }
                catch(Exception e)
                {
                    G.MsgToEventLog(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Cam {0}, unexpected exception in bCanPingCamera when pinging camera IP address {1}, /H{2}\r\n{3}",
                        m_s8CameraNumber, strIPAddress, m_s8CamIndex, e), true);
                }

                return false;
            }
        }
		
		/// <summary>
		/// Write-only progress setter for a firmware update, and only a changed value has any
		/// effect. During data transfer, each change restarts the existing transfer timeout, so
		/// that timeout measures time since the last progress. During flashing, reaching 99 percent
		/// or more creates a one-shot 40-second timer on first need and starts it.
		/// </summary>
		public float FwUploadTaskPctComplete
		{
		    set
            {
                if(m_FwUpdateTask_PercentComplete != value)
                {
                    m_FwUpdateTask_PercentComplete = value;

                    if(m_FirwmareUpdateCurrentState == SyriRen.Evrotec.Interop.FirmwareUpdateResult.RESULT_DATA_TRANSFER_IN_PROGRESS)
                    {
                        if(null != m_Timer_FwUpdate_DataXferTimeout)
                        {
                            // Stopping before Start resets the countdown, so the timeout counts
                            // from this progress update. A null timer is skipped.
                            m_Timer_FwUpdate_DataXferTimeout.Stop();
                            m_Timer_FwUpdate_DataXferTimeout.Start(); // Automatically restarts it.
                        }
                    }

                    if(m_FirwmareUpdateCurrentState == SyriRen.Evrotec.Interop.FirmwareUpdateResult.RESULT_FLASH_IN_PROGRESS)
                    {
                        // For example, 98.5 does nothing here, while 99.0 or 100.0 starts the
                        // flash-write timeout.
                        if(value >= 99.0f)
                        {
                            if(m_Timer_FwUpdate_FlashWriteTimeout == null)
                            {
                                m_Timer_FwUpdate_FlashWriteTimeout = new System.Timers.Timer();
                                // With AutoReset off, Elapsed fires once per Start rather than
                                // repeatedly.
                                m_Timer_FwUpdate_FlashWriteTimeout.AutoReset = false;
                                m_Timer_FwUpdate_FlashWriteTimeout.Interval = 40000.0; // System.Timers.Timer uses the Interval property to know how long to wait between Elapsed events.
                                m_Timer_FwUpdate_FlashWriteTimeout.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_FwUpdate_FlashWriteTimeout_Elapsed);
                            }

                            // The timer was created just above if it was missing, so this start
                            // always runs once the value reaches 99.
                            if(m_Timer_FwUpdate_FlashWriteTimeout != null)
                            {
                                m_Timer_FwUpdate_FlashWriteTimeout.Start(); // Automatically restarts it.
                            }
                        }
                    }
                }
            }
		}
	}
}
