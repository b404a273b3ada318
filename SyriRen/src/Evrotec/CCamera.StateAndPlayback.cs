/*
 * Restores a camera's saved settings from a line-oriented stream and drives the camera's
 * recorded-video playback. RestoreState reads one value per line through
 * CPers.GetParamsFromNextLine, and CPers.CompareFileVersionToVersion decides which lines the file
 * holds. It ends by resolving camera-number collisions and folding legacy time-span schedules into
 * the shared G.MainForm.TempEventsForRestoreState list. The playback members share m_PbSegment and
 * m_PB_State: Playback_SetTime picks the segment for a timeline time, Playback_EofEvent moves on
 * when a segment ends, and setting PB_State to State_NoFile tears down the playback graph. In the
 * callers shown here, m_Lock_PbState is taken while m_PlaybackSegmentLock is already held.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Scheduler;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.PanTiltZoom;
using System.Drawing;

using MindFusion.Scheduling;

namespace SyriRen.Evrotec
{
    public partial class CCamera
    {
        #region [Int Conv] Conversion Routines from String Loads
        /// <summary>
        /// Reads the camera's settings in a fixed line order, so each GetParamsFromNextLine call
        /// consumes exactly one line. The reads must match the order of lines in the file: adding,
        /// removing or reordering one shifts every later value. A missing line leaves its field
        /// unchanged, and most parse failures are swallowed so the field keeps its earlier or
        /// default value. Version checks gate lines by file version, not by version order, which is
        /// why the 2.0.17 check comes before the 2.0.15 one.
        /// </summary>
        public void RestoreState(StreamReader sr)
        {
            string key; string item; string param; string value;

            // Defaults to camera number 1 when the line is missing or is not a valid signed byte;
            // the value is held in a local and applied near the end, right before the collision
            // check.
            sbyte s8Saveds8CameraNumber = 1;
            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    s8Saveds8CameraNumber = System.Convert.ToSByte(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.Exception)
                {
                }
            }
            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                // Normalized to upper case with the invariant culture, so the stored address has
                // one casing whatever the file held.
                this.strMacAddress_Camera = value.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                m_strAssignedName = value;
            }

            // Check for old style ASS_NAME with a non-blank 32 bit IP address in the middle
            if ((CPers.CompareFileVersionToVersion(1, 0, 5) < 0) && CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value) && (value.Length > 0))
            {
                // Files older than 1.0.5 carry one extra line here, and a non-empty value is
                // appended after a space: for example, name "Lobby" and value "2" give "Lobby 2".
                // An empty value is still consumed but adds nothing.
                m_strAssignedName += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}", value);
            }

            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                m_strDevicePassword = value;
            }


            // Stays 0 on a missing or bad line; Color.FromArgb(0) then gives fully transparent
            // black, because the int packs alpha in its top byte.
            int s32Color = 0;
            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    s32Color = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.Exception)
                {
                }
            }
            OverlayTextColor = Color.FromArgb(s32Color);

            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    // Enum.Parse here is case-sensitive and throws on an unknown name, and then
                    // alignment falls back to TopLeft; a missing line leaves the earlier alignment
                    // in place.
                    OverlayTextAlign = (TextAlign)System.Enum.Parse(typeof(TextAlign), value);
                }
                catch
                {
                    OverlayTextAlign = TextAlign.TopLeft;
                }
            }
           
            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    bEnabled_Live = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.Exception)
                {
                }
            }
            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                bEnabled_Playback = true;
            }


            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    // An unknown action name falls back to SendTextMsg; a missing line leaves the
                    // earlier action.
                    m_AlertAction_Manual = (AlertActions)System.Enum.Parse(typeof(AlertActions), value);
                }
                catch
                {
                    m_AlertAction_Manual = AlertActions.SendTextMsg;
                }

            }
            if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    m_bEmailNotificationsEnabled = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (System.Exception)
                {
                }
            }

            // this step added in v1.7 (2)
            if ((CPers.CompareFileVersionToVersion(1, 0, 6) >= 0) && CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    // Convert.ToUInt16 throws for negative values or values above 65535, which
                    // lands in the catch and gives 1. Parsed values are capped at 99, so "150"
                    // becomes 99 and "-5" becomes 1.
                    m_u16MinMotionForEmail_Manual = System.Convert.ToUInt16(value, System.Globalization.CultureInfo.InvariantCulture);
                    if (m_u16MinMotionForEmail_Manual < 0)
                        m_u16MinMotionForEmail_Manual = 0;
                    if (m_u16MinMotionForEmail_Manual > 99)
                        m_u16MinMotionForEmail_Manual = 99;
                }
                catch (System.Exception)
                {
                    m_u16MinMotionForEmail_Manual = 1;
                    // go with the default (1)
                }
            }

            // this step added in v2.10
            if ((CPers.CompareFileVersionToVersion(2, 0, 10) >= 0) && CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
            {
                try
                {
                    // Capped at 99 * 60 = 5940, so "7000" becomes 5940; an unparseable or
                    // out-of-range value falls back to 300.
                    m_u16MaxFrequencyForEmail_Manual = System.Convert.ToUInt16(value, System.Globalization.CultureInfo.InvariantCulture);
                    if (m_u16MaxFrequencyForEmail_Manual > 99 * 60)
                        m_u16MaxFrequencyForEmail_Manual = 99 * 60;
                    if (m_u16MaxFrequencyForEmail_Manual < 0)
                        m_u16MaxFrequencyForEmail_Manual = 0;
                }
                catch (System.Exception)
                {
                    m_u16MaxFrequencyForEmail_Manual = 300;
                    // go with the default (300)
                }
            }
            // Only files of exactly version 2.0.20 carry these two suspend-time lines. They are
            // read so that the reads after them stay aligned, and TryParse leaves a zero TimeSpan
            // on bad text.
            if (CPers.CompareFileVersionToVersion(2, 0, 20) == 0)
            {
                TimeSpan tsMaxSuspendTime_Appl;
                TimeSpan tsMaxSuspendTime_System;
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    TimeSpan.TryParse(value, out tsMaxSuspendTime_Appl);
                }
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    TimeSpan.TryParse(value, out tsMaxSuspendTime_System);
                }
            }


            // Files from 1.0.7 on hold two motion-detection lines; for older files, motion
            // detection is switched on and rectangles are shown upon motion.
            if (CPers.CompareFileVersionToVersion(1, 0, 7) >= 0)
            {
                // V 1.7 and beyond - Load Motion detection settings 

                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        if (System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture) == true)
                        {
                            strCamCtrl.bMotDetEnabled = 1;
                        }
                        else
                        {
                            strCamCtrl.bMotDetEnabled = 0;
                        }
                    }
                    catch (System.Exception)
                    {
                        strCamCtrl.bMotDetEnabled = 1;
                    }

                    strCamCtrl.bMotDetEnabled = 1;
                }
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        m_bMotDet_DisplayRectsUponMotion = System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            else
            {
                // Goes In v1.6 and previously
                strCamCtrl.bMotDetEnabled = 1;
                m_bMotDet_DisplayRectsUponMotion = true;
            }

            // The IP address line exists from 1.0.8 on and is stored exactly as read.
            if (CPers.CompareFileVersionToVersion(1, 0, 8) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    m_strIPAddress = value;
                }
            }

            // Files from 1.0.9 on hold the last VGA and QVGA bit rates, one line each; a value
            // that is not a valid UInt16 keeps the field's earlier value.
            if (CPers.CompareFileVersionToVersion(1, 0, 9) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        m_u16MostRecentVGABitRate = System.Convert.ToUInt16(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {
                        // go with the default (nothing at all specified)
                    }
                }
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        m_u16MostRecentQVGABitRate = System.Convert.ToUInt16(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {
                        // go with the default (nothing at all specified)
                    }
                }
            }

            if (CPers.CompareFileVersionToVersion(1, 0, 10) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        // Read as a signed 64-bit number because its sign matters below, where a
                        // negative stamp triggers AssignDefaultUserInfo.
                        m_s64DeletionTimeStamp = System.Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {
                        // go with the default (nothing at all specified)
                    }
                }
            }
            // Checked before the 2.0.15 product line because this discarded line comes first in
            // the file; its content is read and ignored.
            if (CPers.CompareFileVersionToVersion(2, 0, 17) >= 0)
            {
                // Disregard : this used to contains the status of an ignored field once
                CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value);
            }
            if (CPers.CompareFileVersionToVersion(2, 0, 15) >= 0)
            {
                // Our SyriRenCamsDotNet product ID, e.g. a camera SKU number
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        string strMigrateProductID = value;
                        // Files before 2.0.34 used an older name prefix, which is rewritten so the
                        // value parses against the current FirmwareDeviceType names, with case
                        // ignored. A parse failure leaves u16ProductID unchanged.
                        if (CPers.CompareFileVersionToVersion(2, 0, 34) < 0)
                            strMigrateProductID = strMigrateProductID.Replace(string.Format(CultureInfo.InvariantCulture, "Luk"), string.Format(CultureInfo.InvariantCulture, "SyriRen"));

                        FirmwareDeviceType FwType = (FirmwareDeviceType)Enum.Parse(typeof(FirmwareDeviceType), strMigrateProductID, true);
                        // The parsed enum member is stored as its numeric value in the ushort
                        // product ID.
                        m_strCamCtrl.u16ProductID = (ushort)FwType;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            if (CPers.CompareFileVersionToVersion(2, 0, 26) >= 0)
            {
                // A missing or bad count leaves zero, so the loop below reads no preset lines.
                int count = 0;
                // PTZ Presets
                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        count = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {

                    }
                }

                for (int i = 0; i < count; i++)
                {
                    // Each preset takes two lines, a name and then a rectangle, and is addressed
                    // by its index i.
                    PtzPreset preset = GetPtzPreset(i, true);
                    if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                    {
                        preset.Name = value;
                    }
                    if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                    {
                        RectangleConverter converter = new RectangleConverter();
                        // RectangleConverter with the invariant culture reads text such as "10,
                        // 20, 30, 40" as x, y, width and height.
                        preset.PtzPosition = (Rectangle)converter.ConvertFromInvariantString(value);
                    }
                }
            }

            // Applied through the property only now, after every per-camera line of this block has
            // been read.
            s8CameraNumber = s8Saveds8CameraNumber;

            // Make sure there isn't a stored CameraNumber collision. If there is one,
            // assign a new number (known to not be used)
            if (G.CameraMgr.CameraNumber2Camera(this.m_s8CameraNumber) != null)
            {
                // When the lookup finds a camera for the restored number, this camera takes the
                // number that GetNextAvailableCameraNumber returns instead.
                s8CameraNumber = G.CameraMgr.GetNextAvailableCameraNumber();
            }
            //
            // see if we need to restore an existing removable deletion timestamp, or assign a new one
            //

            if (s64DeletionTimeStamp < 0)
            {
                // A negative deletion timestamp leads to AssignDefaultUserInfo; a zero or positive
                // one is kept as read.
                AssignDefaultUserInfo();
            }

            // Files up to and including 2.0.17 store the legacy time-span schedule: a count line,
            // then that many descriptors. Each descriptor is read by
            // CRecordModeDescriptor.RestoreState from the same stream and turned into a
            // CScheduleEvent.
            if (CPers.CompareFileVersionToVersion(2, 0, 17) <= 0)
            {
                int NumTimeSpanSchedulerModes = 0;

                if (CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value))
                {
                    try
                    {
                        NumTimeSpanSchedulerModes = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {

                    }
                }

                // Counts down, so a count that is zero, negative or unparsed reads no descriptors.
                while (NumTimeSpanSchedulerModes > 0)
                {
                    CRecordModeDescriptor rmd = new CRecordModeDescriptor();
                    rmd.RestoreState(sr);
                    //
                    // Convert Old Time span menu items to new schedule events
                    CScheduleEvent schedEvents = new CScheduleEvent();
                    // Start and end take today's date with the stored hour and minute: 08:30 to
                    // 17:00 becomes today at 08:30:00 and 17:00:00. The stored values must fit
                    // DateTime's hour and minute ranges.
                    DateTime baseDate = DateTime.Now;
                    DateTime startDataTime = new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, rmd.hmStartTime.u8Hour, rmd.hmStartTime.u8Minute, 0);
                    DateTime endDataTime = new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, rmd.hmStopTime.u8Hour, rmd.hmStopTime.u8Minute, 0);

                    // Only Off and Continuous set an event type; any other old mode leaves
                    // ScheduleEventType at the value a new CScheduleEvent starts with.
                    switch (rmd.SchedulerMode)
                    {
                        case OldSchedulerMode.Off:
                            schedEvents.ScheduleEventType = CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff;
                            break;
                        case OldSchedulerMode.Continuous:
                            schedEvents.ScheduleEventType = CScheduleEvent.ScheduleEvents.ForceContinuousRecording;
                            break;
                    }
                    schedEvents.StartTime = startDataTime;
                    schedEvents.EndTime = endDataTime;
                    MindFusion.Scheduling.DaysOfWeek newDOW = default(MindFusion.Scheduling.DaysOfWeek);
                    // Single days map one to one, and WeekDays and WeekEndDays use CScheduler's
                    // combined day sets. An unmatched value leaves newDOW at its default.
                    switch (rmd.DayOfWeek)
                    {
                        case Evrotec_DayOfWeek.Monday:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.Monday;
                            break;
                        case Evrotec_DayOfWeek.Tuesday:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.Tuesday;
                            break;
                        case Evrotec_DayOfWeek.Wednesday:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.Wednesday;
                            break;
                        case Evrotec_DayOfWeek.Thursday:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.Thursday;
                            break;
                        case Evrotec_DayOfWeek.Friday:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.Friday;
                            break;
                        case Evrotec_DayOfWeek.Saturday:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.Saturday;
                            break;
                        case Evrotec_DayOfWeek.Sunday:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.Sunday;
                            break;
                        case Evrotec_DayOfWeek.EveryDay:
                            newDOW = MindFusion.Scheduling.DaysOfWeek.EveryDay;
                            break;
                        case Evrotec_DayOfWeek.WeekDays:
                            newDOW = CScheduler.dowWeekdays;
                            break;
                        case Evrotec_DayOfWeek.WeekEndDays:
                            newDOW = CScheduler.dowWeekends;
                            break;
                    }

                    // Events are shared across cameras. When an entry in TempEventsForRestoreState
                    // has the same type, days, start and end, this camera's checked settings are
                    // added to it instead of creating a duplicate, and every matching entry gets
                    // them.
                    bool bAlreadyExists = false;
                    foreach (CScheduleEvent oldEvent in G.MainForm.TempEventsForRestoreState)
                    {
                        if ((oldEvent != null) &&
                            (oldEvent.ScheduleEventType == schedEvents.ScheduleEventType) &&
                            (oldEvent.Recurrence.DaysOfWeek == newDOW) &&
                            (oldEvent.StartTime == schedEvents.StartTime) &&
                            (oldEvent.EndTime == schedEvents.EndTime))
                        {
                            PerCameraAlertSettings pcs = new PerCameraAlertSettings(this);
                            pcs.bCheckboxChecked = true;
                            oldEvent.PerCamAlertSettingsCollection.Add(this, pcs);
                           
                            bAlreadyExists = true;
                        }
                    }
                    // Only an unmatched event is added to the shared list, carrying this camera's
                    // settings and a new recurrence over newDOW, so cameras restored later can
                    // join it.
                    if (bAlreadyExists == false)
                    {
                        PerCameraAlertSettings pcs = new PerCameraAlertSettings(this);
                        pcs.bCheckboxChecked = true;
                        schedEvents.PerCamAlertSettingsCollection.Add(this, pcs);
                        schedEvents.Recurrence = new MindFusion.Scheduling.Recurrence();
                        schedEvents.Recurrence.DaysOfWeek = newDOW;
                        G.MainForm.TempEventsForRestoreState.Add(schedEvents);
                    }
                    NumTimeSpanSchedulerModes--;
                }
            }

            // Files before 2.0.47 hold two more lines, an e-mail interval and event details. Both
            // are consumed and discarded, so the next read of sr starts after them.
            if (CPers.CompareFileVersionToVersion(2, 0, 47) < 0)
            {
                // Loading of EmailEvery.
                CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value);

                // Skip event details.
                CPers.GetParamsFromNextLine(sr, out key, out item, out param, out value);
            }
        }
        #endregion


        #region Playback
        public string strCurrentPBFileName
        {
            get { return m_strCurrentPBFileName; }
        }

        public bool bEnabledAndNotCorrupt_Playback
        {
            get { return m_bEnabled_Playback; }
        }

        /// <summary>
        /// The side effects run only when the value actually changes. Disabling logs the change,
        /// ends current playback through Playback_TerminateSegmentPlayback and clears the segment
        /// under m_PlaybackSegmentLock. A change in either direction subscribes a WindowChanged
        /// handler and raises OnCameraEnabledSearchChanged asynchronously.
        /// </summary>
        public bool bEnabled_Playback
        {
            get { return m_bEnabled_Playback; }

            set
            {
                if (m_bEnabled_Playback != value)
                {
                    m_bEnabled_Playback = value;
                    if (m_bEnabled_Playback == false)
                    {
                        G.MsgToEventLog(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Cam {0} disabled for playback", s8CameraNumber), false);

                        // Terminates while the segment is still assigned, so the termination log
                        // can name its start time before the segment is cleared.
                        Playback_TerminateSegmentPlayback();

                        lock (m_PlaybackSegmentLock)
                        {
                            PlaybackSegment = null;
                        }
                    }

                    // Each change adds one subscription, and each call of the handler removes one,
                    // so every change arms a resume attempt on a later window change.
                    WindowChanged += new EventHandler(CCamera_WindowChanged);
                    EventHelper.FireEventAsync<CameraEnabledSearchChangedEvent, CameraEventArgs>(OnCameraEnabledSearchChanged, this, null, G.EvrotecEventLog);
                }
            }
        }

        /// <summary>
        /// Runs on a WindowChanged that follows a playback-enable change, and resumes from the
        /// current playback time only if the camera is still enabled at that moment.
        /// </summary>
        void CCamera_WindowChanged(object sender, EventArgs e)
        {
            WindowChanged -= new EventHandler(CCamera_WindowChanged);

            if (m_bEnabled_Playback == true)
            {
                Playback_ResumeCurrentSegmentPlayback();
            }
        }

        /// <summary>
        /// Acts only on an actual change. Under m_Lock_PbState it logs transitions into
        /// State_PositionedAndReady with the segment's start time, or "Unknown" when there is no
        /// segment, then stores the state. Moving to State_NoFile also stops and reinitializes
        /// playback and aborts the graph-launch worker thread if there is one. Because
        /// Playback_StopAndInitDx can wait, the locks held by the caller stay held during that
        /// wait.
        /// </summary>
        public CCamera.PlaybackState PB_State
        {
            get { return m_PB_State; }
            set
            {
                if (m_PB_State != value)
                {
                    string SegmentStartTimeString = "Unknown";
                    lock (m_Lock_PbState)
                    {
                        if (m_PbSegment != null)
                        {
                            SegmentStartTimeString = m_PbSegment.StartTime.ToString("f", CultureInfo.InvariantCulture);
                        }
                        if (value == CCamera.PlaybackState.State_PositionedAndReady)
                        {
                            G.MsgToEventLog(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Cam {0}, PB State changed from {1} to {2}, StartTime {3}, /H{4}",
                                    s8CameraNumber,
                                    m_PB_State,
                                    value,
                                    SegmentStartTimeString,
                                    m_s8CamIndex
                                )
                                , false
                            );
                        }

                        m_PB_State = value;

                        if (m_PB_State == PlaybackState.State_NoFile)
                        {
                            Playback_StopAndInitDx();

                            if (m_Playback_LaunchGraph_WorkerThread != null)
                            {
                                m_Playback_LaunchGraph_WorkerThread.Abort();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes m_PbSegment without taking a lock. The setter's callers in
        /// Playback_SetTime, Playback_EofEvent and bEnabled_Playback already hold
        /// m_PlaybackSegmentLock.
        /// </summary>
        public SyriRen.Evrotec.RecordedVideo.VideoSegment PlaybackSegment
        {
            get
            {
                // access without acquiring m_PlaybackSegmentLock
                return m_PbSegment;
            }

            set
            {
                if (m_PbSegment != value)
                {
                    // already inside of lock m_PlaybackSegmentLock
                    m_PbSegment = value;
                }
            }
        }

        /// <summary>
        /// Sets State_NoFile first, which stops the graph through the PB_State setter, then logs
        /// which segment was cut off. The segment itself stays assigned; clearing or replacing it
        /// is up to the caller.
        /// </summary>
        public void Playback_TerminateSegmentPlayback()
        {
            lock (m_PlaybackSegmentLock)
            {
                PB_State = CCamera.PlaybackState.State_NoFile;

                if (PlaybackSegment != null)
                {
                    G.MsgToEventLog(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Cam {0}, terminating file {1:f}, /H{2}",
                            s8CameraNumber, PlaybackSegment.StartTime, m_s8CamIndex
                        ),
                        false
                    );
                }
            }
        }

        /// <summary>
        /// Re-applies CDxCam's current playback time to this camera. Playback_SetTime picks or
        /// keeps the segment and reports whether a graph is needed, and the build starts while
        /// m_PlaybackSegmentLock is still held, so no other call can swap the segment in between.
        /// </summary>
        public void Playback_ResumeCurrentSegmentPlayback()
        {
            lock (m_PlaybackSegmentLock)
            {
                long s64ResumePosition_100nsRecTime = CDxCam.GetCurrentPbTime();
                bool bNeedLaunch;
                bool bNeedsHighPriorityLaunch;
                Playback_SetTime(s64ResumePosition_100nsRecTime, out bNeedLaunch, out bNeedsHighPriorityLaunch);
                if (bNeedLaunch)
                {
                    Playback_LaunchGraphBuild(bNeedsHighPriorityLaunch);
                }
            }
        }
        #endregion
        #region Playback Display & EOF Event Handler
        /// <summary>
        /// Handles the end of a playback file. The argument carries the ended segment's start as a
        /// Windows file time, which DateTime.FromFileTime turns into local time for the lookup in
        /// VideoSegments. If that segment is still current, state and segment are cleared; then,
        /// when playback is enabled, the same or the following segment is queued, otherwise the
        /// camera's holdoff status is reset. A start time with no matching segment is only logged.
        /// </summary>
        public void Playback_EofEvent(Object o)
        {
            long s64SegmentStartTime_100nsRecTime = Convert.ToInt64(o, CultureInfo.InvariantCulture);
            DateTime dtSegmentTimeThatJustEnded = DateTime.FromFileTime(s64SegmentStartTime_100nsRecTime);

            VideoSegment SegmentThatJustEnded = null;
            if (VideoSegments != null)
            {
                SegmentThatJustEnded = VideoSegments.Find(dtSegmentTimeThatJustEnded);
                if (SegmentThatJustEnded != null)
                {
                    lock (m_PlaybackSegmentLock)
                    {
                        // Compared by reference, so a different segment that became current in the
                        // meantime is left untouched.
                        if (SegmentThatJustEnded == PlaybackSegment)
                        {
                            PB_State = PlaybackState.State_NoFile;
                            PlaybackSegment = null;
                        }
                    }

                    if (m_bEnabled_Playback)
                    {
                        VideoSegment SegmentWeWillPlay = null;
                        long dtNow_100nsRecTime = CDxCam.GetCurrentPbTime();

                        // If at least 100 ms of the segment that just ended remain, play it again; otherwise go to the segment right after it.
                        if (SegmentThatJustEnded.EndFileTime - dtNow_100nsRecTime >= 100 * C.s64_100NS_Per_Millisecond)
                        {
                            // Example: if the ended segment's end lies 2 s past the current
                            // playback time, 2 s is at least 100 ms and the same segment is queued
                            // again; with 50 ms left, the earliest segment after its EndTime is
                            // chosen instead.
                            SegmentWeWillPlay = SegmentThatJustEnded;
                        }
                        else
                        {
                            SegmentWeWillPlay = VideoSegments.FindEarliestAfter(SegmentThatJustEnded.EndTime);
                        }


                        // A null SegmentWeWillPlay is passed on too; Playback_QueueUpNextSegment
                        // then resets the holdoff and returns false, which takes the "no next
                        // segment found" branch.
                        bool SegmentFoundAndStarted = Playback_QueueUpNextSegment(SegmentWeWillPlay);
                        if (SegmentFoundAndStarted)
                        {
                            G.MsgToEventLog(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Cam {0}, playback EOF event for file {1}, preparing next file ({2}) for playback, /H{3}",
                                     s8CameraNumber,
                                     SegmentThatJustEnded.FileName,
                                     (SegmentWeWillPlay == null) ? "no next segment" : SegmentWeWillPlay.FileName,
                                     m_s8CamIndex),
                                false);
                        }
                        else
                        {
                            G.MsgToEventLog(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Cam {0}, playback EOF event for file {1}, no next segment found, /H{2}",
                                     s8CameraNumber,
                                     SegmentThatJustEnded.FileName,
                                     m_s8CamIndex),
                                false);
                        }

                    }
                    else
                    {
                        G.MsgToEventLog(
                            string.Format(
                            CultureInfo.InvariantCulture,
                            "Cam {0}, playback EOF event for file {1}, camera no longer enabled for playback, /H{2}",
                            s8CameraNumber,
                            SegmentThatJustEnded.FileName,
                            m_s8CamIndex),
                            false);

                        // The same holdoff reset, with all three flags false, that
                        // Playback_QueueUpNextSegment uses when nothing is queued.
                        CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
                    }
                }
                else
                {
                    G.MsgToEventLog(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Cam {0}, SegmentThatJustEnded = null for segment time {1}, /H{2}",
                            s8CameraNumber, s64SegmentStartTime_100nsRecTime, m_s8CamIndex),
                        true);
                }
            }
        }

        /// <summary>
        /// Makes nextSegment current and starts a graph build only if the current playback time has
        /// not passed the segment's end. The build is high priority when that time already falls
        /// inside the segment; a time before its start gives a normal-priority build ahead of it.
        /// In every case the window state is refreshed and the camera manager checks for auto-skip,
        /// and the return value says whether a segment was queued.
        /// </summary>
        private bool Playback_QueueUpNextSegment(VideoSegment nextSegment)
        {
            bool bResume_NextSegmentFound = false;
            if (nextSegment != null)
            {
                long dtNow = CDxCam.GetCurrentPbTime();
                if (dtNow <= nextSegment.EndFileTime)
                {
                    PlaybackSegment = nextSegment;
                    bResume_NextSegmentFound = true;
                    Playback_LaunchGraphBuild(PlaybackSegment.ContainsTime(dtNow));
                }
            }
            if (!bResume_NextSegmentFound)
            {
                CDxCam.SetHoldoffStatusForCamera(m_s8CamIndex, false, false, false);
            }

            if (MyWindow != null)
            {
                MyWindow.UpdateWindowState();
            }
            G.CameraMgr.Playback_CheckForAutoSkip();

            return bResume_NextSegmentFound;
        }

        /// <summary>
        /// Classifies a playback time against the current segment; with no segment, both flags stay
        /// false. A time inside the segment counts as playing, and so does a time less than
        /// C.s64_100NS_Per_Second before its StartFileTime. Any other time, after the end or
        /// further before the start, marks the segment as on deck.
        /// </summary>
        public void Playback_GetFileStatus(long s64PbTime, out bool bIsPlaying, out bool bHasOnDeckFile)
        {
            bIsPlaying = false;
            bHasOnDeckFile = false;

            lock (m_PlaybackSegmentLock)
            {
                if (m_PbSegment == null)
                {
                    return;
                }

                if (m_PbSegment.ContainsTime(s64PbTime))
                {
                    bIsPlaying = true;
                }
                else if (s64PbTime < m_PbSegment.StartFileTime && (m_PbSegment.StartFileTime - s64PbTime) < C.s64_100NS_Per_Second)
                {
                    bIsPlaying = true;
                }
                else
                {
                    bHasOnDeckFile = true;
                }
            }
        }
        /// <summary>
        /// Sometimes we want to set the overlay information after the camera is playing back
        /// something. In those cases, Playback_StartEvent() is not called.
        /// </summary>
        public void Playback_StartPlaybackEventFromDxCam()
        {
            // Refreshes the overlay text and the window state only when a window is attached; with
            // no window there is nothing to update.
            if (MyWindow != null)
            {
                MyWindow.UpdateOverlayInfo(true);
                MyWindow.UpdateWindowState();
            }
        }

        /// <summary>
        /// Releases and reinitializes playback, then polls every 50 ms until
        /// m_bWaitingForReleaseAndInitComplete_Playback goes false. The deadline is five times
        /// C.s64_100NS_Per_Second added to DateTime.Ticks. On timeout the flag is cleared here and
        /// the timeout is logged, so the caller is blocked at most until that deadline plus one
        /// sleep.
        /// </summary>
        public void Playback_StopAndInitDx()
        {
            DateTime dtStartTime = DateTime.Now;
            long s64StopHaltInitNanoSec = dtStartTime.Ticks + 5 * C.s64_100NS_Per_Second;
            string strStatus;

            ReleaseAndInit_PB();
            while (m_bWaitingForReleaseAndInitComplete_Playback && DateTime.Now.Ticks < s64StopHaltInitNanoSec)
            {
                Thread.Sleep(50);
            }

            if (m_bWaitingForReleaseAndInitComplete_Playback)
            {
                m_bWaitingForReleaseAndInitComplete_Playback = false;
                strStatus = string.Format(
                    CultureInfo.InvariantCulture,
                    "Cam {0}, timeout waiting for GS_Init in Playback_StopAndInit, /H{1}",
                    s8CameraNumber, m_s8CamIndex);
                G.MsgToEventLog(strStatus, true);
            }
        }

        /// <summary>
        /// Turns an absolute playback time into an offset from the segment's StartFileTime and
        /// passes it to CDxCam: absolute 12,000 with start 10,000 seeks to 2,000. With no segment
        /// nothing is sent, and true is returned either way.
        /// </summary>
        private bool Playback_SetRelativeFilePosition(long s64NewTime_Abs)
        {
            long s64NewTime_Rel;

            lock (m_PlaybackSegmentLock)
            {
                if (m_PbSegment != null)
                {
                    s64NewTime_Rel = s64NewTime_Abs - m_PbSegment.StartFileTime;
                    CDxCam.SetPlaybackFilePosition(m_s8CamIndex, s64NewTime_Rel);
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses what this camera plays at s64PbTime and reports whether a graph build is needed;
        /// with no window it returns with both flags false. If the current segment covers the time,
        /// it only seeks, and it returns unless the state is State_NoFile. Otherwise it takes the
        /// earliest segment on or after that time. An already current segment in an active state is
        /// kept; any other segment ends current playback, becomes current and asks for a launch,
        /// which is high priority when the timeline cursor lies inside it.
        /// </summary>
        public void Playback_SetTime(long s64PbTime, out bool bNeedGraphLaunch, out bool bNeedsHighPriorityLaunch)
        {
            bNeedGraphLaunch = false;
            bNeedsHighPriorityLaunch = false;

            if (MyWindow == null)
            {
                // may happen if this is called before MainForm has been set in the timeline control.
                // There's nothing to do
                return;
            }
            lock (m_PlaybackSegmentLock)    // Serializing: When we release lock, its' time to launch graph if needed
            {
                if (m_PbSegment != null && m_PbSegment.ContainsTime(s64PbTime))
                {
                    // case where we're currently playing the file we're assigned
                    //
                    lock (m_Lock_PbState)
                    {
                        // Seeks only when the graph is positioned and ready; in any other state
                        // the position is not changed here.
                        if (PB_State == PlaybackState.State_PositionedAndReady)
                        {
                            Playback_SetRelativeFilePosition(s64PbTime);
                        }

                        if (MyWindow != null && MyWindow.MyWindowState.MyWhatToShow != CImageWindow.WhatToShow.WTS_Video)
                        {
                            MyWindow.UpdateWindowState();
                        }

                        // A covering segment in State_NoFile falls through to the search below so
                        // that a graph can be launched for it again.
                        if (PB_State != PlaybackState.State_NoFile)
                        {
                            return;
                        }
                    }
                }

                // here if the camera does not currently have our time selected
                // we have to decide whether to search for a new file

                DateTime dtNow = DateTime.FromFileTime(s64PbTime);

                // Searches forward, so a time that falls between recordings selects a later
                // segment, never an earlier one.
                VideoSegment newSegment = VideoSegments.FindEarliestOnOrAfter(dtNow);        // Go fwd

                lock (m_Lock_PbState)
                {
                    if (newSegment == m_PbSegment)
                    {
                        // seachresults from timeline= current, take no action
                        if (PB_State != PlaybackState.State_NoFile)
                        {
                            if (MyWindow != null && MyWindow.MyWindowState.MyWhatToShow == CImageWindow.WhatToShow.WTS_Video)
                            {
                                MyWindow.UpdateWindowState();
                            }
                            return;
                        }
                    }
                }

                // Terminates only when the segment actually changes, so re-selecting the same
                // segment in State_NoFile skips the termination step and its log.
                if (this.PlaybackSegment != newSegment)
                {
                    Playback_TerminateSegmentPlayback();
                }
                PlaybackSegment = newSegment;
                if (MyWindow != null && MyWindow.MyWindowState.MyWhatToShow == CImageWindow.WhatToShow.WTS_Video)
                {
                    MyWindow.UpdateWindowState();
                }

                // A null result leaves both out flags false, so the caller launches nothing.
                if (PlaybackSegment == null)
                    return;

                bNeedGraphLaunch = true;

                // The priority depends on G.TimeLine.s64CursorTime, not on s64PbTime, so the
                // launch is urgent only when the timeline cursor itself falls inside the chosen
                // segment.
                if (PlaybackSegment.ContainsTime(G.TimeLine.s64CursorTime))
                {
                    bNeedsHighPriorityLaunch = true;
                }
            }
        }
        #endregion
    }

}
