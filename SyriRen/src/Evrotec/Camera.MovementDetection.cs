/*
 * Motion-detection support for a camera: it decides whether a newly cut video segment should
 * trigger an alert, and sends a text message, a JPEG frame or the video itself. It also reads and
 * pushes the camera's motion-detection enable flag over UPnP and hit-tests points against the
 * motion rectangles. A two-stage event reports minimum motion for recording, attaching a 128x96
 * thumbnail of the current key frame. SaveState writes the camera's persisted settings as
 * colon-separated lines. The alert path shares m_dtLastEmailNotification and NegativeMotionState
 * across calls, so each accepted alert changes the outcome of the next one.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using System.Timers;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;

using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.Scheduler;

namespace SyriRen.Evrotec
{
    public partial class CCamera
    {

        #region  Motion recording object members

        /// <summary>
        /// This function is called by the video segment manager when a new
        /// segment file has been cut
        /// 
        /// based on the current Scheduler State, we need to perform either an
        /// alert action, or do nothing.
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="strSegmentFileName"></param>
        /// <param name="s64FileCreationTime"></param>
        /// <param name="amountOfMotion"></param>
        private void MD_DispatchActionForNewMotionEvent(VideoSegment segment, string strSegmentFileName, long s64FileCreationTime,
                                                                                             TimeSpan amountOfMotion)
        {
            // Just Return if we don't care about alerts (ie: all checkboxes unchecked).

            if (!bAlertsAreArmed)
                return;
            
            // Manual thresholds are the defaults; they are replaced below only when the scheduler
            // supplies per-camera settings.
            TimeSpan minMotion = this.MinMotionForEmail_Manual; // reset after various cases
            TimeSpan maxFreq = this.MaxFrequencyForEmail_Manual; // reset after various cases

            // The action is chosen the same way as the thresholds, so action, minimum motion and
            // frequency always come from one source together.
            AlertActions alertAction = m_AlertAction_Manual;


            // Scheduled per-camera alert settings take precedence over the manual ones.
            PerCameraAlertSettings pcsait = PerCameraAlertSettingsFromScheduler_AlertsEvents;

            // A null result means no scheduled item applies, and the manual values stay in force.
            if (pcsait != null)
            {
                alertAction = pcsait.AlertAction;
                minMotion = pcsait.MinMotion;
                maxFreq = pcsait.MaxFreq;
            }


            //
            // Here is where we do all the filtering of whether we actually look into the type of action
            // to take when motion is detected.  In other words, if not enough motion accumulated, or
            // not enough time has lapsed, then we will abort the rest
            // of this method completely.
            //
            if (amountOfMotion < minMotion)
            {
                // Example: minMotion of 2 s and 1.5 s of accumulated motion rejects the segment
                // here, before any negative-motion state is touched.
                G.MsgToEventLog( String.Format(CultureInfo.InvariantCulture, "Cam {0}, file {1}, rejected for email alert, motion accumulation is only {2} ({3} frames), threshold is {4} seconds, /H{5}", m_s8CameraNumber, strSegmentFileName, amountOfMotion, m_u16NumFramesThisRecordEvent, minMotion.TotalSeconds, s8Index) );

                return;
            }

            // DateTime.Now is local wall-clock time, so a clock change can make this interval
            // shorter or negative.
            TimeSpan howRecent = System.DateTime.Now.Subtract(m_dtLastEmailNotification);
            // The frequency throttle applies only while NegativeMotionState is Inactive; in any
            // negative-motion state a segment passes this check no matter how recent the last
            // alert was.
            if (howRecent < maxFreq && this.NegativeMotionState == _NegativeMotionState.Inactive )
            {
                G.MsgToEventLog( String.Format(CultureInfo.InvariantCulture,  "Cam {0}, file {1}, rejected for email alert, only {2} seconds have elapsed since last email, threshold is {3} seconds ({4} minutes), /H{5}", m_s8CameraNumber, strSegmentFileName, howRecent.TotalSeconds, maxFreq.TotalSeconds, maxFreq.TotalMinutes, s8Index) );

                return;
            }

            // Motion arrived while a negative motion alert was armed, so it is now satisfied.
            if (this.NegativeMotionState == _NegativeMotionState.Armed_NotSatisfied)
            {
                // This transition happens before the two scheduler checks below, so the first
                // motion after arming is judged as Satisfied by them.
                this.NegativeMotionState = _NegativeMotionState.Satisfied;
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, negative motion alert satisfied, /H{1}", 
                     m_s8CameraNumber, m_s8CamIndex));
            }

            // In the don't-send-first-alert mode, the motion that just satisfied the negative
            // alert, and any later motion while still Satisfied, produces no alert.
            if ( ( m_SchedulerState_Alerts == _SchedulerState_Alerts.AlertsArmed_NoMotion_DontSendFirstAlert ) &&
                 ( this.NegativeMotionState == _NegativeMotionState.Satisfied ) )
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, "Cam {0}, file {1}, rejected for email alert, user doesn't want alerts during negative motion schedule item, /H{2}",
                        m_s8CameraNumber, strSegmentFileName, s8Index));
                return;
            }

            // Once the single permitted alert has moved the state to Satisfied_FirstAlertSent,
            // further segments in this mode stop here.
            if ( this.m_SchedulerState_Alerts == _SchedulerState_Alerts.AlertsArmed_NoMotion_SendFirstAlert &&
                 ( this.NegativeMotionState == _NegativeMotionState.Satisfied_FirstAlertSent ) )
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture,"Cam {0}, file {1}, rejected for email alert, first alert during negative motion schedule item already sent, /H{2}",
                                m_s8CameraNumber, strSegmentFileName, s8Index));
                return;
            }

            // Allow one and only one alert 
            if ( m_SchedulerState_Alerts == _SchedulerState_Alerts.AlertsArmed_NoMotion_SendFirstAlert )
            {
                // Reached only when the state is not yet Satisfied_FirstAlertSent, so exactly one
                // segment per satisfied period gets through in this mode.
                G.MsgToEventLog( String.Format(CultureInfo.InvariantCulture,"Cam {0}, file {1}, being sent as first alert during negative motion schedule, /H{2}",
                    m_s8CameraNumber, strSegmentFileName, s8Index));
                this.NegativeMotionState = _NegativeMotionState.Satisfied_FirstAlertSent;
            }

            // The throttle timestamp is taken before the action runs; it is written again after
            // the switch.
            m_dtLastEmailNotification = System.DateTime.Now;
            
            // The segment is flagged as alert-triggering even when the chosen action is DoNothing.
            m_videoSegments.SetVideoSegmentTriggeredEmailAlert(segment, true);
            // From here on strSegmentFileName holds the full path, which the frame and video
            // actions need; the log lines above used the caller's name.
            strSegmentFileName = m_videoSegments.FullFilePathFromVideoSegment(segment);

            // The creation time arrives as a Windows file time, and FromFileTime turns it into
            // local time for the message text.
            var videoSegmentCreationTime = DateTime.FromFileTime(s64FileCreationTime);

            // unique video id
            string strVideoId = m_videoSegments.VideoIdFromVideoSegment(segment);

            //
            // This is where we decide what to do
            //
            switch (alertAction)
            {
                // Builds a short subject/line pair and a longer body with the detection date, time
                // and remote-viewing link, then queues it for the alert recipients.
                case AlertActions.SendTextMsg:

                    string strSubject = Properties.Resources.Mail_SyriRenMotionDetected;
                    string strLine1 = string.Format(CultureInfo.CurrentCulture, Properties.Resources.Camera_MotionDetectedMessage_EmailSubject, 
                                                                    this.EmailSubject_CameraAndSiteName, videoSegmentCreationTime.ToShortTimeString());

                    StringBuilder strBuilderBody = new StringBuilder();
                    strBuilderBody.AppendFormat(Properties.Resources.Camera_SyriRenCommandCenterHasDetectedMotionOnCamera0_Format, this.EmailSubject_CameraAndSiteName);
                    strBuilderBody.Append ( Environment.NewLine );
                    strBuilderBody.Append(Properties.Resources.Camera_DateTime + videoSegmentCreationTime.ToLongDateString());
                    strBuilderBody.AppendFormat( CultureInfo.InvariantCulture, " " );
                    strBuilderBody.Append ( videoSegmentCreationTime.ToLongTimeString() );
                    strBuilderBody.Append ( Environment.NewLine );
                    AppendRemoteViewingLoginLinkToEmail(strBuilderBody, strVideoId);

                    string strLine2 = String.Format(CultureInfo.CurrentCulture, Properties.Resources.Camera_MotionDetectedMessage_EmailBody,
                                                    this.EmailSubject_CameraAndSiteName,
                                                    videoSegmentCreationTime.ToShortTimeString());

                    var info = new SyriRenMailMessageInfo(strLine1, strSubject, strBuilderBody.ToString(), 
                                                         strLine2, null, null, CMail.RecipientsType.AlertsRecipients, false);
                    // Any exception while queuing is treated as a mail configuration problem and
                    // the user is prompted; the method still goes on to update the timestamp.
                    try
                    {
                        G.Mail.QueueUpMessageToSend(info);
                    }
                    catch (Exception)
                    {
                        G.Mail.PromptUserToFixEmailSetupProblems();
                    }

                    break;

                // Grabs a frame a short delay into the segment, saves it as a JPEG and mails it.
                case AlertActions.SendVideoFrame:

                    // The delay defaults to 1500 ms when no main form exists; otherwise the form's
                    // configured delay in milliseconds is used.
                    long s64SecondsInHundredNs = C.s64_100NS_Per_Millisecond;
                    long s64SecondsTilEmailVideoFrame = 1500;
                    if (G.MainForm != null)
                        s64SecondsTilEmailVideoFrame = G.MainForm.s32EmailVideoFrameDelay_Msec;
                    // The millisecond delay is scaled by C.s64_100NS_Per_Millisecond to give the
                    // offset into the file handed to CreateJpegFromFile.
                    long s64NsToWaitBeforeGrabbingVideoFrame = s64SecondsTilEmailVideoFrame * s64SecondsInHundredNs;

                    uint u32JpegQualityToUse = SaveImage.LastEmailImageJpegQuality;

                    string strJpegFullPath = CreateJpegFromFile(strSegmentFileName, s64FileCreationTime, 
                                                                s64NsToWaitBeforeGrabbingVideoFrame, u32JpegQualityToUse);

                    // EmailFrame reports success as a bool; a failure is only logged, with the
                    // error flag set, and is not retried.
                    if (EmailFrame(strVideoId, EmailReason.MotionEvent, strJpegFullPath, videoSegmentCreationTime, null, CMail.RecipientsType.AlertsRecipients))
                    {
                        G.MsgToEventLog( String.Format(CultureInfo.InvariantCulture, "Cam {0}, sending video frame via email succeeded, /H{1}", m_s8CameraNumber, m_s8CamIndex));
                    }
                    else
                    {
                        G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture,"Cam {0}, sending video frame via email failed, /H{1}.", m_s8CameraNumber, m_s8CamIndex), true);
                    }

                    break;

                // Segments over either the duration or the size limit are sent as a trimmed
                // excerpt bounded by those same limits; otherwise the whole file is attached.
                case AlertActions.SendVideoSegment:

                        // Either limit alone is enough, so a short segment that is too large still
                        // takes the excerpt path.
                        if (segment.Duration100ns > C.s64_Email_MaxClipDuration_100NSec ||
                            segment.FileSizeBytes > C.s64_Email_MaxClipSize_Bytes )
                        {
                            EmailVideoSegmentExcerpt(strVideoId,
                                                     EmailReason.MotionEvent,
                                                     strSegmentFileName,
                                                     videoSegmentCreationTime,
                                                     C.s64_Email_MaxClipDuration_100NSec,
                                                     C.s64_Email_MaxClipSize_Bytes, null, CMail.RecipientsType.AlertsRecipients);
                        }
                        else
                        {
                            
                            EmailVideoSegment(strVideoId, EmailReason.MotionEvent, strSegmentFileName, videoSegmentCreationTime, null, CMail.RecipientsType.AlertsRecipients, false);
                        }                    
                    break;

                // DoNothing still counts as an alert for throttling, because the timestamp and
                // segment flag were already set above.
                case AlertActions.DoNothing:
                    break;
            }

            // This value should indicate that we have since completed
            // one of these actions - so its value is set at the tail
            // end of this function.
            m_dtLastEmailNotification = System.DateTime.Now;
        }

        /// <summary>
        /// Mirrors the camera's motion-detection flag held in m_strCamCtrl; the setter also pushes
        /// a change to the device.
        /// </summary>
        public bool MD_bEnabledInCamera
        {
            get
            {
                // Any nonzero byte reads as enabled.
                if (m_strCamCtrl.bMotDetEnabled == 0)
                {
                    return false;
                }
                return true;
            }

            set
            {
                // Cameras not detected via UPnP ignore the assignment entirely, leaving local
                // state and the device unchanged.
                if (bIsDetected_UPnP == false)
                {
                     return;
                }

                // Assigning the current value is a no-op, so no event fires and no UPnP call is
                // made.
                if ( value == this.MD_bEnabledInCamera )
                { // The guy calling us has the same value
                    return;
                }

                if ( value == true )
                {
                    m_strCamCtrl.bMotDetEnabled = 1;
                }
                else
                {
                    m_strCamCtrl.bMotDetEnabled = 0;
                }

                // The change event fires before the device is updated, so listeners can see the
                // new value even if the UPnP call below is skipped.
                EventHelper.FireEventAsync<CameraMDEnabledChangedEvent, CCamera.CameraEventArgs>(OnCameraMDEnabledChanged, this, null, G.EvrotecEventLog);

                // With no DeviceUDN the local flag has already changed, but the camera itself is
                // not told; the mismatch is only logged.
                if (this.DeviceUDN == null)
                {
                    G.MsgToEventLog( String.Format( CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in MD_bEnabledInCamera:Set, /H{1}", m_s8CameraNumber, m_s8CamIndex ), true );
                    return;
                }

                // Sends the 0/1 byte just stored, not the bool, to the device.
                WiUPnPInterface.WiUPnPCPSetMotionDetectionEnabled(this.DeviceUDN,
                                                           m_strCamCtrl.bMotDetEnabled);
            }
        }

        /// <summary>
        /// True while the motion-recording timer is running.
        /// </summary>
        public bool MD_bMotionRecordingEventActive
        {
            get
            {
                return m_Timer_MotionRecording.Enabled;
            }
        }

        public bool MD_bCameraReportingMotion
        {
            get
            {
                return m_bCameraReportingMotion;
            }
        }

        /// <summary>
        /// Returns the camera's motion threshold, or 0 when the camera was not found through UPnP,
        /// so 0 can also mean undetected.
        /// </summary>
        public ushort u16MotionDetSens
        {
            get
            {
                if ( bIsDetected_UPnP == false )
                {
                    return 0;
                }

                return m_strCamCtrl.u16MotDetThresh;
            }
        }

        //  ======================================================
        //
        //  Motion Detection API support on some of the elements of MDRects
        //
        //
        public sbyte MD_IsInsideRect(Point p)
        {
            // Scans rects in storage order and returns the id of the first one containing p, so
            // overlapping rects resolve to the lower index.
            for (sbyte i = 0; i < m_s8NumMotDetRects; i++)
            {
                try
                {
                    // An exception on one entry is logged and the scan moves on to the next rect
                    // instead of failing the whole lookup.
                    MDRect theRectAsManagedType = m_MotDetRects[i];

                    // Don't include any negative rects
                    if ( theRectAsManagedType.s16RectId < 0 )
                        continue;

                    // Width is X2 - X1 and Rectangle.Contains treats the right and bottom edges as
                    // outside, so for X1 = 10 and X2 = 20, x = 20 does not hit.
                    Rectangle theRectAsNetType = new Rectangle(theRectAsManagedType.s16X1, theRectAsManagedType.s16Y1,
                                                            theRectAsManagedType.s16X2 - theRectAsManagedType.s16X1,
                                                            theRectAsManagedType.s16Y2 - theRectAsManagedType.s16Y1);

                    if (theRectAsNetType.Contains(p))
                    {
                        return (sbyte)m_MotDetRects[i].s16RectId;
                    }
                }
                catch (Exception exE)
                {
                    String strErrMsg = String.Format(CultureInfo.InvariantCulture,"Exception in {0}, {1}", MethodBase.GetCurrentMethod().Name, exE);
                    G.MsgToEventLog(strErrMsg, true);

                }
            }

            // Means no rect contains this point p
            return -1;

        }


        /// <summary>
        /// Replaces every motion rect with one covering the full 640x480 VGA frame and returns
        /// MD_AddRect's result.
        /// </summary>
        public bool MD_SetFullScreenRect()
        {
            MD_ClearAllRects();

            // A default of a rect the whole cam res is set
            Rectangle r = 
                new Rectangle(0, 
                              0, 
                              C.Res_VGA_640_480.Width,
                              C.Res_VGA_640_480.Height);

            // A 100 ms pause separates the clear from the add.
            System.Threading.Thread.Sleep(100);

            return MD_AddRect(r, -1, true, true);
        }


        /// <summary>
        /// Finds a rect that spans at least the VGA frame, and returns its id or -1.
        /// </summary>
        public sbyte MD_GetFullScreenRectId()
        {
            for (sbyte i = 0; i < m_s8NumMotDetRects; i++)
            {
                try
                {
                    MDRect theRectAsManagedType = m_MotDetRects[i];

                    // Here the size counts both edges, so X1 = 0 and X2 = 639 gives 640 and
                    // matches the full-width test, unlike the exclusive width used in
                    // MD_IsInsideRect.
                    if ((theRectAsManagedType.s16X2 - theRectAsManagedType.s16X1 + 1 >= C.Res_VGA_640_480.Width) &&
                        (theRectAsManagedType.s16Y2 - theRectAsManagedType.s16Y1 + 1 >= C.Res_VGA_640_480.Height))
                    {
                        return (sbyte)m_MotDetRects[i].s16RectId;
                    }
                }
                catch (Exception exE)
                {
                    String strErrMsg = String.Format(CultureInfo.InvariantCulture,"Error in {0}, {1}", MethodBase.GetCurrentMethod().Name,  exE);
                    G.MsgToEventLog(strErrMsg, true);

                    // Unlike MD_IsInsideRect, an exception stops the scan and returns -1 at once.
                    return -1;
                }
            }

            return -1;
        }
        #endregion

        /// <summary>
        /// Plain stored value with no validation; any TimeSpan, including zero or negative, is
        /// accepted.
        /// </summary>
        public TimeSpan MinMotionForMotionDetectedEvent
        {
            get { return m_minMotionForMotionDetectedEvent; }
            set { m_minMotionForMotionDetectedEvent = value; }
        }

        /// <summary>
        /// First stage of the minimum-motion event: it packs the counts with no image and
        /// dispatches the callback below through EventHelper.FireEventAsync, so the frame grab is
        /// not done by the caller.
        /// </summary>
        private void FireOnCameraMinimumMotionDetectedForRecording ( Int32 accumulatedMotionFramesSoFar, 
                                                                     TimeSpan accumulatedMotionSoFar,
                                                                     DateTime timeOfMinimumMotion)
        {
            // Nothing is fired once shutdown has begun.
            if (G.bAppTerminating == false)
            {
                MotionDetectedEventArgs args = new MotionDetectedEventArgs ( accumulatedMotionFramesSoFar,
                                                                         accumulatedMotionSoFar,
                                                                         timeOfMinimumMotion,
                                                                         null );

                EventHelper.FireEventAsync(
                    new EventHandler<MotionDetectedEventArgs>(FireOnCameraMinimumMotionDetectedForRecordingCallback),
                    this, args, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Lazily created delegate required by GetThumbnailImage; it is cached so one instance is
        /// reused across events.
        /// </summary>
        private Image.GetThumbnailImageAbort m_ThumbnailImageAbort;
        /// <summary>
        /// Returning false tells GDI+ never to abort thumbnail creation.
        /// </summary>
        private bool ThumbnailImageCallback() { return false; }

        /// <summary>
        /// Second stage: grabs the current key frame, shrinks it to a thumbnail and re-fires the
        /// public event with that image, or with a null image if no frame was available.
        /// </summary>
        private void FireOnCameraMinimumMotionDetectedForRecordingCallback(
                                                                        object sender,
                                                                        MotionDetectedEventArgs eventArgs )
        {
            if (G.bAppTerminating == false)
            {
                Image img = null;
                
                // Returns a GDI bitmap handle or IntPtr.Zero; this method owns the handle and must
                // release it.
                IntPtr HBitmap = CDxCam.GetCurrentKeyFrameImageFromBaseGraph(s8Index);
                if (HBitmap != IntPtr.Zero)
                {
                    Bitmap image = Image.FromHbitmap(HBitmap);
                    if (image != null)
                    {

                        Bitmap bitmap = image;
                        // Fixed 128x96 keeps the VGA 4:3 aspect ratio.
                        int thumbWidth = 128;   // img size
                        int thumbHeight = 96;   // img size
                        if (m_ThumbnailImageAbort == null)
                            m_ThumbnailImageAbort =
                                new Image.GetThumbnailImageAbort(ThumbnailImageCallback);
                        // The thumbnail is copied into a new Bitmap so that the thumbnail itself
                        // can be disposed by the using block while the copy goes out with the
                        // event.
                        using (Image thumb = bitmap.GetThumbnailImage(thumbWidth, thumbHeight,
                                                                    m_ThumbnailImageAbort,
                                                                    System.IntPtr.Zero))
                            img = new Bitmap(thumb);
                        // Image.FromHbitmap makes its own copy, so both the managed bitmap and the
                        // original handle are freed separately.
                        image.Dispose();
                    }

                    // DeleteObject releases the GDI handle; skipping it would leak one GDI object
                    // per event.
                    SyriRen.Interop.Gdi32.DeleteObject(HBitmap);
                    HBitmap = IntPtr.Zero;
                }

                // Counts and time are carried over unchanged from the first stage; only the image
                // is added.
                MotionDetectedEventArgs args = new MotionDetectedEventArgs(eventArgs.AccumulatedMotionFramesSoFar,
                                                                           eventArgs.AccumulatedMotionSoFar,
                                                                           eventArgs.TimeOfMinimumMotion, 
                                                                           img);

                EventHelper.FireEventAsync(OnCameraMinimumMotionDetectedForRecording, this, args, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Writes one line per setting in the form object:cameraIndex:subObject:value, all with
        /// invariant culture, and ends the block with a single "/" line.
        /// </summary>
        public void SaveState ( StreamWriter sw )
        {
            // Enum values format as their names and bools as True/False, so a reader has to parse
            // those text forms.
            String str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.CameraNumber, m_s8CameraNumber);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.MacAddress, m_strMacAddress_Camera);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.AssignedName, m_strAssignedName);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.DevicePassword, m_strDevicePassword);
            sw.WriteLine(str);

            // The color is stored as its signed ARGB integer so it can be rebuilt with
            // Color.FromArgb.
            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.OverlayTextColor, m_OverlayTextColor.ToArgb());
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.OverlayTextAlign, m_OverlayTextAlign);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.Enabled_Live, m_bEnabled_Live_User);
            sw.WriteLine(str);

            // Obsoleted Legacy object, retain a state-write entry for it in PERS storage though
            // so we don't hose up state during the process of the transition 
            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.Unused_1, false);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.MotDetEventAction, m_AlertAction_Manual);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.EmailActionsEnabled, m_bEmailNotificationsEnabled);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj,
                m_s8CamIndex, PersSubObj.MinMotionForEmail, m_u16MinMotionForEmail_Manual);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj,
                m_s8CamIndex, PersSubObj.MaxFrequencyForEmail, m_u16MaxFrequencyForEmail_Manual);
            sw.WriteLine(str);

            // Persists the flag read from m_strCamCtrl, which is the local copy and not a value
            // queried from the camera.
            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", 
                m_PersObj, m_s8CamIndex, PersSubObj.MotionDetectionEnabled, this.MD_bEnabledInCamera);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj,
                m_s8CamIndex, PersSubObj.MotionDetectionDisplayRects, m_bMotDet_DisplayRectsUponMotion);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj,
                m_s8CamIndex, PersSubObj.IpAddress, m_strIPAddress);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj,
                m_s8CamIndex, PersSubObj.MostRecentVGABitRate, m_u16MostRecentVGABitRate);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj,
                m_s8CamIndex, PersSubObj.MostRecentQVGABitRate, m_u16MostRecentQVGABitRate);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj,
                m_s8CamIndex, PersSubObj.DeletionTimeStamp, m_s64DeletionTimeStamp);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
m_PersObj, m_s8CamIndex, PersSubObj.CameraRegisteredWithBackend, m_bRegisteredWithBackend);
            sw.WriteLine(str);

            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
m_PersObj, m_s8CamIndex, PersSubObj.CameraType, DeviceType);
            sw.WriteLine(str);


            // The count written is the list size, including any null entries.
            str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                            m_PersObj, m_s8CamIndex, PersSubObj.PtzPresetCount, m_ptzPresets.Count);
            sw.WriteLine(str);

            int i = 0;

            // Preset lines leave out the object and camera prefix; i counts only non-null presets,
            // so written indices run 0, 1, 2... with no gaps.
            foreach (var ptzPreset in m_ptzPresets)
            {
                if (ptzPreset != null)
                {
                    str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersSubObj.PtzPreset, i, "Name", ptzPreset.Name);
                    sw.WriteLine(str);

                    // RectangleConverter's invariant string gives a culture-independent "x, y, w,
                    // h" form that the same converter can parse back.
                    var rectConv = new RectangleConverter();
                    str = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", PersSubObj.PtzPreset, i, "Position",
                        rectConv.ConvertToInvariantString(ptzPreset.PtzPosition));
                    sw.WriteLine(str);

                    ++i;
                }
            }

            // A lone "/" marks the end of this camera's block in the stream.
            sw.WriteLine(String.Format(CultureInfo.InvariantCulture, "/"));

        }
    }
}
