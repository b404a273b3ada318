/*
 * Defines a schedule event: an Appointment that also carries an action type, an all-cameras flag,
 * a first-motion flag and a dictionary of per-camera alert settings keyed by camera. Copies go
 * through the two copy constructors, Clone or CopyOccurrence, and each builds fresh
 * PerCameraAlertSettings objects instead of sharing them. Queries such as AffectsCamera,
 * ShouldBeActive, OvelapsWithEvent and IsEquivalentTo read the recurrence mask, the start and end
 * times and the per-camera entries. XML SaveTo writes the event's own elements in a fixed order
 * before the base data, and LoadFrom must read them back in that same order.
 * EnsureAllCameraObjectsCovered adds default entries for any camera the dictionary lacks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using MindFusion.Scheduling;
using Syriren.Core.Attributes;
using System.Globalization;
using System.Xml;

namespace SyriRen.Evrotec.Scheduler {
    /// <summary>
    /// Appointment subclass. Which cameras an event touches is decided per camera by the entries in
    /// m_PerCameraAlertSettingsCollection, unless m_bAffectsAllCameras is set.
    /// </summary>
    public class CScheduleEvent : Appointment {

        #region enums--------------

        /// <summary>
        /// Each real event type is a single bit, so the macro members below can be built as unions.
        /// The bIsRecordingEvent and bIsAlertsEvent properties compare by equality against the
        /// single values.
        /// </summary>
        public enum ScheduleEvents {

            [Description("ScheduleEvents_Description_ArmAlerts", "Arm Alerts")]
            ArmAlerts = (1 << 0),
            [Description("ScheduleEvents_Description_ReportNoMotion", "Report No Motion")]
            ReportNoMotion = (1 << 1),
            [Description("ScheduleEvents_Description_ForceContinuousRecording", "Force Continuous Recording")]
            ForceContinuousRecording = (1 << 2),
            [Description("ScheduleEvents_Description_TurnRecordingAndAlertsOff", "Turn Recording & Alerts Off")]
            TurnRecordingAndAlertsOff = (1 << 3),

            /// <summary>
            /// As an int, -1 has every bit set, so a bitwise AND with any flag value is nonzero.
            /// </summary>
            NotDefined = -1,
            
            //Macro definitions for the above types
            ArmOrNoMotionAlert = (ArmAlerts | ReportNoMotion),
            RecordingAlert = (ForceContinuousRecording | TurnRecordingAndAlertsOff),
        }

        /// <summary>
        /// Returned by EnsureAllCameraObjectsCovered. Once Error has been set it is not replaced by
        /// CameraAdded.
        /// </summary>
        public enum EnsureCamerasCoveredResult {
            Error = -1,
            AlreadyCoveredOK = 0,
            CameraAdded = 1,
        }

        public enum _ConflictTestResult {
            NoConflict = 0,
            Conflict = 1,
        }
        #endregion

        #region private data

        /// <summary>
        /// Selects which per-camera field counts in AffectsCamera and FormatCamerasAffectedList:
        /// AlertAction for the alert types, the checkbox for the recording types.
        /// </summary>
        private ScheduleEvents m_ScheduleEventType;
        /// <summary>
        /// Keyed by camera object. Copy paths key each new entry by the copy's Camera property.
        /// Lookups use whatever equality CCamera defines.
        /// </summary>
        private Dictionary<CCamera, PerCameraAlertSettings> m_PerCameraAlertSettingsCollection;

        /// <summary>
        /// When true, AffectsCamera returns true without a lookup, the tooltip shows the
        /// all-cameras text, and IsEquivalentTo skips comparing the dictionaries.
        /// </summary>
        private bool m_bAffectsAllCameras;
        /// <summary>
        /// Only stored, copied and serialized in this class; nothing here reads it to make a
        /// decision.
        /// </summary>
        private bool m_bSendAlertOnFirstMotion;
        #endregion

        #region constructors

        /// <summary>
        /// Takes the event type from G.Scheduler.GetDefaultEventType. Clone starts from this
        /// constructor and then overwrites every field.
        /// </summary>
        public CScheduleEvent() {
            
            m_ScheduleEventType = G.Scheduler.GetDefaultEventType;
            m_bAffectsAllCameras = false;
            m_bSendAlertOnFirstMotion = false;

            // Recurrence may be null on a new appointment, so the all-days mask is set only when a
            // recurrence exists.
            if (Recurrence != null) {
                Recurrence.DaysOfWeek = DaysOfWeek.AllDays;
            }
            // Allocated here so that the query and copy methods can use the dictionary without
            // null checks.
            m_PerCameraAlertSettingsCollection = new Dictionary<CCamera, PerCameraAlertSettings>();
        }

        /// <summary>
        /// Builds an event from a plain Appointment. Only base properties are copied. The event
        /// type and both flags keep their field defaults, and the per-camera dictionary starts
        /// empty.
        /// </summary>
        public CScheduleEvent(Appointment ExistingAppt) {

            if (ExistingAppt == null) {
                return;
            }

            if (ExistingAppt == null) {
                return;
            }

            //Copy all base class properties (Class Appointment)
            DescriptionText = string.Copy(ExistingAppt.DescriptionText);
            // The DateTime(long) constructor copies the tick count only, so the copy's Kind is
            // Unspecified.
            StartTime = new DateTime(ExistingAppt.StartTime.Ticks);
            EndTime = new DateTime(ExistingAppt.EndTime.Ticks);
            HeaderText = string.Copy(ExistingAppt.HeaderText);
            // Cloning the styles means that later edits to this event's style do not change the
            // source appointment. ImageIndex is then copied again onto the clone.
            Style = ExistingAppt.Style.Clone() as Style;
            SelectedStyle = ExistingAppt.SelectedStyle.Clone() as Style;
            AllDayEvent = ExistingAppt.AllDayEvent;
            Style.ImageIndex = ExistingAppt.Style.ImageIndex;
            Location = ExistingAppt.Location;
            Locked = ExistingAppt.Locked;
            Priority = ExistingAppt.Priority;
            Tag = ExistingAppt.Tag;
            Task = ExistingAppt.Task;
            Visible = ExistingAppt.Visible;

            // Resources and contacts are added as the same object references, not copies, so both
            // appointments point at the same Resource and Contact instances.
            foreach (Resource res in ExistingAppt.Resources) {
                Resources.Add(res);
            }

            foreach (Contact cont in ExistingAppt.Contacts) {
                Contacts.Add(cont);
            }

            //Copy all CScheduleEvent properties
            if (ExistingAppt.Recurrence != null) {
                // The recurrence is cloned, so changing the days of the copy leaves the source's
                // mask untouched.
                var recurrence = ExistingAppt.Recurrence.Clone() as Recurrence;
                Recurrence = recurrence;
            }

            if (ExistingAppt.Reminder != null) {
                var reminder = ExistingAppt.Reminder.Clone() as Reminder;
                Reminder = reminder;
            }


            //This collection should always be allocated in the constructor
            m_PerCameraAlertSettingsCollection = new Dictionary<CCamera, PerCameraAlertSettings>();
        }

        /// <summary>
        /// Copy constructor for an existing event class.
        /// Note that this does not copy the camera collection but allocates a new one
        /// since there are two different types of cameras collections within ScheduleEvent: 
        ///      (1) a legacy list of affected cameras -- no longer in use and so not copied
        ///      (2) the current list of per camera alert settings
        /// </summary>
        /// <param name="ExistingEvent"></param>
        public CScheduleEvent(CScheduleEvent ExistingEvent) {

            // Unlike the Appointment overload, this one also copies the event type, both flags and
            // the per-camera settings.
            if (ExistingEvent == null) {
                return;
            }

            if (ExistingEvent == null) {
                return;
            }

            //Copy all base class properties (Class Appointment)
            DescriptionText = string.Copy(ExistingEvent.DescriptionText);
            StartTime = new DateTime(ExistingEvent.StartTime.Ticks);
            EndTime = new DateTime(ExistingEvent.EndTime.Ticks);
            HeaderText = string.Copy(ExistingEvent.HeaderText);
            Style = ExistingEvent.Style.Clone() as Style;
            SelectedStyle = ExistingEvent.SelectedStyle.Clone() as Style;
            AllDayEvent = ExistingEvent.AllDayEvent;
            Style.ImageIndex = ExistingEvent.Style.ImageIndex;
            Location = ExistingEvent.Location;
            Locked = ExistingEvent.Locked;
            Priority = ExistingEvent.Priority;
            Tag = ExistingEvent.Tag;
            Task = ExistingEvent.Task;
            Visible = ExistingEvent.Visible;

            foreach (Resource res in ExistingEvent.Resources) {
                Resources.Add(res);
            }

            foreach (Contact cont in ExistingEvent.Contacts) {
                Contacts.Add(cont);
            }

            //Copy all CScheduleEvent properties
            if (ExistingEvent.Recurrence != null) {
                var recurrence = ExistingEvent.Recurrence.Clone() as Recurrence;
                Recurrence = recurrence;
            }

            if (ExistingEvent.Reminder != null) {
                var reminder = ExistingEvent.Reminder.Clone() as Reminder;
                Reminder = reminder;
            }

            m_ScheduleEventType = ExistingEvent.m_ScheduleEventType;

            //Setup the affected cameras collection:
            if (m_PerCameraAlertSettingsCollection == null) {
                // In a constructor the field starts out null, so this branch allocates the
                // dictionary before the copy loop fills it.
                m_PerCameraAlertSettingsCollection = new Dictionary<CCamera, PerCameraAlertSettings>();
            }


            // Each non-null settings object is duplicated through the PerCameraAlertSettings copy
            // constructor. The duplicate is keyed by its own Camera property rather than the
            // source key, so later edits to one event's settings do not reach the other.
            foreach (PerCameraAlertSettings pcasExisting in ExistingEvent.PerCamAlertSettingsCollection.Values) {
                if (pcasExisting != null) {
                    var pcasNew = new PerCameraAlertSettings(pcasExisting);
                    m_PerCameraAlertSettingsCollection.Add(pcasNew.Camera, pcasNew);
                }
            }

            // These setters only assign the fields, so this is equivalent to copying the fields
            // directly.
            this.bAffectsAllCameras = ExistingEvent.m_bAffectsAllCameras;
            this.bSendAlertOnFirstMotion = ExistingEvent.m_bSendAlertOnFirstMotion;
        }


        /// <summary>
        /// Builds the copy through the default constructor, which sets the default type and an
        /// all-days recurrence if one exists, and then overwrites those. The copy gets its own
        /// styles, recurrence and per-camera settings objects. Resources, contacts, Tag and Task
        /// stay shared references.
        /// </summary>
        public override object Clone() {

            CScheduleEvent NewEvent = new CScheduleEvent();

            //Copy all base class properties (Class Appointment)
            NewEvent.DescriptionText = string.Copy(DescriptionText);
            NewEvent.StartTime = new DateTime(StartTime.Ticks);
            NewEvent.EndTime = new DateTime(EndTime.Ticks);
            NewEvent.HeaderText = string.Copy(HeaderText);
            // The style is cloned before ImageIndex is copied, so the index assignment lands on
            // the new object.
            NewEvent.Style = Style.Clone() as Style;
            NewEvent.SelectedStyle = SelectedStyle.Clone() as Style;
            NewEvent.Style.ImageIndex = Style.ImageIndex;
            NewEvent.AllDayEvent = AllDayEvent;
            NewEvent.Location = Location;
            NewEvent.Locked = Locked;
            NewEvent.Priority = Priority;
            // This assigns the source's Reminder reference. When Reminder is non-null, the block
            // at the end replaces it with a clone.
            NewEvent.Reminder = Reminder;
            NewEvent.Tag = Tag;
            NewEvent.Task = Task;
            NewEvent.Visible = Visible;

            foreach (Resource res in Resources) {
                NewEvent.Resources.Add(res);
            }

            foreach (Contact cont in Contacts) {
                NewEvent.Contacts.Add(cont);
            }

            //Copy all CScheduleEvent properties
            // Copy event type
            NewEvent.m_ScheduleEventType = this.m_ScheduleEventType;

            // Copy the PerCameraAlertSettings from the old event to the new one:
            foreach (PerCameraAlertSettings pcas in this.PerCamAlertSettingsCollection.Values) {

                // Null entries are skipped. Each copy is added to the empty dictionary that the
                // default constructor created.
                if (pcas != null) {
                    PerCameraAlertSettings newPcas = new PerCameraAlertSettings(pcas);
                    NewEvent.PerCamAlertSettingsCollection.Add(newPcas.Camera, newPcas);
                }
            }

            NewEvent.bAffectsAllCameras = this.m_bAffectsAllCameras;
            NewEvent.bSendAlertOnFirstMotion = this.m_bSendAlertOnFirstMotion;

            // When the source has no recurrence, the copy keeps whatever recurrence the default
            // constructor left in place.
            if (Recurrence != null) {
                var recurrence = Recurrence.Clone() as Recurrence;
                NewEvent.Recurrence = recurrence;
            }

            if (Reminder != null) {
                var reminder = Reminder.Clone() as Reminder;
                NewEvent.Reminder = reminder;
            }

            return NewEvent;
        }
        #endregion

        #region public properties
        /// <summary>
        /// Alias for Subject. The log messages in this class identify the event by this name.
        /// </summary>
        public string strEventName {
            get { return this.Subject; }
            set { this.Subject = value; }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy. Adding or removing entries through it changes
        /// this event directly.
        /// </summary>
        public Dictionary<CCamera, PerCameraAlertSettings> PerCamAlertSettingsCollection {
            get { return m_PerCameraAlertSettingsCollection; }
        }

        /// <summary>
        /// Find the corresponding PerCameraAlertSettings object in this
        /// event for the given camera.
        /// If no corresponding PCAS object exists, return null.
        /// </summary>
        public PerCameraAlertSettings GetPerCamAlertSettingsForCam(CCamera camera) {
            // TryGetValue leaves the out value null when the key is missing, which gives the
            // documented null result. A null camera makes Dictionary throw ArgumentNullException.
            PerCameraAlertSettings ExistingPcas;
            m_PerCameraAlertSettingsCollection.TryGetValue(camera, out ExistingPcas);
            return ExistingPcas;
        }

        /// <summary>
        /// Plain flag with no side effects. Turning it on does not remove the per-camera entries.
        /// </summary>
        public bool bAffectsAllCameras {
            get { return m_bAffectsAllCameras; }

            set {
                m_bAffectsAllCameras = value;
            }
        }

        /// <summary>
        /// True only for the two single recording values. For example, RecordingAlert (12) gives
        /// false.
        /// </summary>
        public bool bIsRecordingEvent {
            get {
                return ( m_ScheduleEventType == ScheduleEvents.ForceContinuousRecording ||
                      m_ScheduleEventType == ScheduleEvents.TurnRecordingAndAlertsOff );
            }
        }

        /// <summary>
        /// True only for ArmAlerts or ReportNoMotion. NotDefined and the macro values give false.
        /// </summary>
        public bool bIsAlertsEvent {
            get {
                return ( m_ScheduleEventType == ScheduleEvents.ArmAlerts ||
                         m_ScheduleEventType == ScheduleEvents.ReportNoMotion );
            }
        }

        /// <summary>
        /// Coverage of all cameras comes from one default settings entry per camera, not from
        /// m_bAffectsAllCameras. Camera numbers run from 1 up to and including C.s8MaxSyriRenCams.
        /// Numbers whose lookup returns null are skipped.
        /// </summary>
        public void SetDefaultPropertiesForNewEvent() {

            //For new schedule events we default to "applies to all cameras" checked
            for (sbyte camNumber = 1; camNumber <= C.s8MaxSyriRenCams; camNumber++) {
                var camera = G.CameraMgr.CameraNumber2Camera(camNumber);

                if (camera != null) {
                    // Add throws when the camera is already a key. The catch turns that into a
                    // skip, so calling this twice keeps the first entries.
                    try {
                        PerCameraAlertSettings newPcas = new PerCameraAlertSettings(camera);
                        m_PerCameraAlertSettingsCollection.Add(camera, newPcas);
                    }
                    catch {
                        //OK if we get an exception, we just don't set that camera in the list
                        continue;
                    }
                }
            }
        }

        public bool bSendAlertOnFirstMotion {
            get { return m_bSendAlertOnFirstMotion; }
            set { m_bSendAlertOnFirstMotion = value; }
        }


        /// <summary>
        /// Builds tooltip text: the cameras resource prefix followed by either the all-cameras text
        /// or a comma list of qualifying camera numbers in ascending order, independent of
        /// dictionary order.
        /// </summary>
        public string FormatCamerasAffectedList() {

            // With no camera manager the method returns the fixed text "test mode" and never
            // touches the dictionary.
            if (G.CameraMgr == null) {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "test mode");
            }

            StringBuilder Affects = new StringBuilder();
            Affects.Append(SchedulerResources.Event_TooltipList_Cameras);


            if (m_bAffectsAllCameras) {
                Affects.Append(SchedulerResources.Event_TooltipList_All);
            }
            else {
                // Numbers run from 1 to C.s8MaxSyriRenCams inclusive, the same numbering
                // SetDefaultPropertiesForNewEvent uses.
                for (sbyte camNum = 1; camNum <= C.s8MaxSyriRenCams; camNum++) {
                    var camera = G.CameraMgr.CameraNumber2Camera(camNum);
                    PerCameraAlertSettings pcas;

                    if (camera != null &&
                        m_PerCameraAlertSettingsCollection.TryGetValue(camera, out pcas)) {

                        // Alert types list a camera unless its AlertAction is DoNothing. Any other
                        // type, including NotDefined, falls through to the checkbox test.
                        if (ScheduleEventType == ScheduleEvents.ArmAlerts ||
                            ScheduleEventType == ScheduleEvents.ReportNoMotion) {

                            if (pcas.AlertAction != CCamera.AlertActions.DoNothing) {
                                Affects.AppendFormat(camNum.ToString(CultureInfo.CurrentCulture));
                                Affects.Append(",");
                            }
                        }
                        else if (pcas.bCheckboxChecked) {
                            Affects.AppendFormat(camNum.ToString(CultureInfo.CurrentCulture));
                            Affects.Append(",");
                        }
                    }
                }
            }

            // Each number is followed by a comma, so the trailing one is trimmed. For example,
            // cameras 1 and 3 produce prefix + "1,3,", which becomes prefix + "1,3". If no camera
            // qualifies, only the prefix remains.
            return Affects.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Needs a non-null Recurrence, because bEventHasMultipleRecurrenceDays reads its mask.
        /// </summary>
        public string FormatDaysActiveList() {

            StringBuilder DaysActive = new StringBuilder();

            // A single-day or empty mask shows the start resource followed by StartTime's
            // DayOfWeek enum name, for example "Monday", rather than a culture-specific name.
            if (!bEventHasMultipleRecurrenceDays) {
                DaysActive.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, SchedulerResources.Event_Tooltip_Starts + StartTime.DayOfWeek.ToString());
            }
            else {

                //Schedule occurs on more than one day per week
                if (this.Recurrence.DaysOfWeek == (DaysOfWeek.AllDays)) {

                    // The all-days text is used only when the mask equals AllDays exactly. Six
                    // days still go through the list below.
                    DaysActive.Append(SchedulerResources.Event_Tooltip_Start_AllDays);
                }
                else {
                    DaysActive.Append(SchedulerResources.Event_Tooltip_Days);
                    // Day abbreviations come from SyriRenCultureManager.FormatCulture, whose
                    // ShortestDayNames array starts with Sunday at index 0.
                    DateTimeFormatInfo dtfi = SyriRenCultureManager.FormatCulture.DateTimeFormat;

                    // Days are appended in Sunday-to-Saturday order whatever the culture's first
                    // day. For example, Monday|Wednesday|Saturday gives "Mo,We,Sa" in an English
                    // culture.
                    if ((this.Recurrence.DaysOfWeek & DaysOfWeek.Sunday) != 0) {
                        DaysActive.Append(dtfi.ShortestDayNames[0]);  //Sunday
                        DaysActive.Append(",");
                    }

                    if ((this.Recurrence.DaysOfWeek & DaysOfWeek.Monday) != 0) {
                        DaysActive.Append(dtfi.ShortestDayNames[1]); //Monday
                        DaysActive.Append(",");
                    }

                    if ((this.Recurrence.DaysOfWeek & DaysOfWeek.Tuesday) != 0) {
                        DaysActive.Append(dtfi.ShortestDayNames[2]);  //Tue
                        DaysActive.Append(",");
                    }

                    if ((this.Recurrence.DaysOfWeek & DaysOfWeek.Wednesday) != 0) {
                        DaysActive.Append(dtfi.ShortestDayNames[3]);  //Wed
                        DaysActive.Append(",");
                    }

                    if ((this.Recurrence.DaysOfWeek & DaysOfWeek.Thursday) != 0) {
                        DaysActive.Append(dtfi.ShortestDayNames[4]);  //Thurs
                        DaysActive.Append(",");
                    }

                    if ((this.Recurrence.DaysOfWeek & DaysOfWeek.Friday) != 0) {
                        DaysActive.Append(dtfi.ShortestDayNames[5]);  //Fri
                        DaysActive.Append(",");
                    }

                    if ((this.Recurrence.DaysOfWeek & DaysOfWeek.Saturday) != 0) {
                        DaysActive.Append(dtfi.ShortestDayNames[6]);  //Sat
                                                                      //No comma after the last entry
                    }
                }
            }

            // Removes the comma left after the last day when Saturday is not in the mask.
            return DaysActive.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Return true if the input camera is in the list
        /// of affected cameras in this event
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public bool AffectsCamera(CCamera camera) {

            // The all-cameras flag wins before any lookup, so a camera with no entry still counts.
            if (m_bAffectsAllCameras) {
                return true;
            }

            PerCameraAlertSettings pcas;
            // A camera with no entry leaves pcas null and the method falls through to false.
            m_PerCameraAlertSettingsCollection.TryGetValue(camera, out pcas);

            if (pcas != null) {
                // For the alert types, any AlertAction other than DoNothing means the camera is
                // affected.
                if (ScheduleEventType == ScheduleEvents.ArmAlerts ||
                    ScheduleEventType == ScheduleEvents.ReportNoMotion) {

                    if (pcas.AlertAction != CCamera.AlertActions.DoNothing) {
                        return true;
                    }
                }
                else if (ScheduleEventType == ScheduleEvents.ForceContinuousRecording ||
                         ScheduleEventType == ScheduleEvents.TurnRecordingAndAlertsOff) {

                    // For the recording types the checkbox decides. NotDefined and the macro
                    // values reach neither branch and return false.
                    if (pcas.bCheckboxChecked) {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region public properties - not accessed outside CScheduleEvent class
        /// <summary>
        /// The setter assigns any value without checking it, including macro values that the type
        /// tests above treat as neither alerts nor recording.
        /// </summary>
        public ScheduleEvents ScheduleEventType {
            get { return m_ScheduleEventType; }
            set {
                m_ScheduleEventType = value;}
        }
        #endregion

        #region public methods

        /// <summary>
        /// Return true if, given a time, the event is scheduled
        /// to be active.
        /// Only times-of-day are compared.
        /// 
        /// This function needs to ignore seconds in comparing "time" vs event's start and end.
        /// 
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public bool ShouldBeActive(DateTime time, DaysOfWeek dowToday) {

            // Single-day branch: the recurrence mask holds at most one day, so StartTime..EndTime
            // describes one weekly block, and the given time is moved into that same week before a
            // direct range check.
            if (!bEventHasMultipleRecurrenceDays) {

                //Alert Schedule Caching: Optimization -- no day many - restrict events to one day per week
                //Compare in the week of StartTime, the block's one day of the week (the form may set one apart from StartTime's) taken as StartTime's day
                DayOfWeek day = StartTime.DayOfWeek;
                // Finds the DayOfWeek whose converted mask equals the recurrence mask. If none
                // matches, for example with an empty mask, StartTime's own day is used.
                for (DayOfWeek d = DayOfWeek.Sunday; d <= DayOfWeek.Saturday; d++) {
                    if (Recurrence.DaysOfWeek == G.Scheduler.DayOfWeek2MindFusionDaysOfWeek(d)) {
                        day = d;
                    }
                }
                // Maps time onto StartTime's week by treating day as StartTime's date. Example:
                // block Monday 22:00 to Tuesday 02:00 with day Monday. A Tuesday 01:00 gives
                // (2-1+7)%7 = 1, which is StartTime's date + 1 day + 01:00, within range, so true.
                // A Sunday gives offset 6 and falls after EndTime.
                time = StartTime.Date.AddDays(((int)time.DayOfWeek - (int)day + 7) % 7) + time.TimeOfDay;

                // Both ends are inclusive, so a time exactly equal to EndTime still counts as
                // active.
                if (time >= StartTime && time <= EndTime) {
                    return true;
                }
            }
            else {
                //Multi day of week event

                
                var today = new DateTime(time.Year, time.Month, time.Day, 0, 0, 0);
                
                // end is the last tick of time's day.
                DateTime end = today.AddDays(1).AddTicks(-1);
                // Starting the window a day early picks up an occurrence that began the previous
                // evening and runs past midnight into time's day.
                DateTime start = today.AddDays(-1);

                ItemCollection Collection = this.Recurrence.GenerateItems(start, end);  //End time is exclusive

                foreach (Item occurrence in Collection) {
                    // Inclusive at both ends, as in the single-day branch.
                    if (time >= occurrence.StartTime && time <= occurrence.EndTime) {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Returns true only when the events share a camera and some occurrences of the two events
        /// overlap in time within the current week. The camera test runs first and returns early.
        /// </summary>
        public bool OvelapsWithEvent(CScheduleEvent OtherEvent) {

            bool DoesUseAnyCameras = false;

            //First test whether they use any common cameras.

            if (this.bAffectsAllCameras || OtherEvent.bAffectsAllCameras) {

                // If either event covers all cameras, they share cameras whatever their
                // dictionaries hold.
                DoesUseAnyCameras = true;
            }
            else {
                var OtherPerCamAlertSettingsCollection = OtherEvent.PerCamAlertSettingsCollection;
                PerCameraAlertSettings TempPcas;

                // Sharing means the same camera key is present in both dictionaries. AlertAction
                // and checkbox values are not consulted here. An empty dictionary on this event
                // means no shared camera.
                foreach (var myPcas in this.m_PerCameraAlertSettingsCollection.Values) {

                    if (OtherPerCamAlertSettingsCollection.TryGetValue(myPcas.Camera, out TempPcas)) {
                        DoesUseAnyCameras = true;
                        break;
                    }
                }
            }

            if (!DoesUseAnyCameras) {
                return false;
            }

            // Only the date of today is kept, so the window starts at midnight.
            var today = DateTime.Now;
            var AnyDay = new DateTime(today.Year, today.Month, today.Day);

            //go back to the first day of this week per the culture:
            while (AnyDay.DayOfWeek != SyriRenCultureManager.FormatCulture.DateTimeFormat.FirstDayOfWeek) {
                // Steps back to the culture's first day of the week. For example, a Wednesday with
                // Sunday as first day takes three steps.
                AnyDay = AnyDay.AddDays(-1);
            }

            //Establish a one week period in which to gather lists of events:
            ItemCollection myEvents = this.Recurrence.GenerateItems(AnyDay, AnyDay.AddDays(7));
            // Both recurrences are expanded over the same seven-day window, so their occurrences
            // can be compared directly.
            ItemCollection OtherEvents = OtherEvent.Recurrence.GenerateItems(AnyDay, AnyDay.AddDays(7));           

            // Compares every pair. The three tests cover any overlap of positive length. Touching
            // intervals do not count: if one ends at 10:00 and the other starts at 10:00, each
            // strict bound fails.
            foreach (Item apptMe in myEvents) {
                foreach (Item apptOther in OtherEvents) {

                    // This event starts inside the other occurrence, which also covers this event
                    // lying entirely inside it.
                    if (apptMe.StartTime >= apptOther.StartTime &&
                        apptMe.StartTime < apptOther.EndTime) {

                        return true;
                    }

                    // This event ends inside the other occurrence.
                    if (apptMe.EndTime > apptOther.StartTime &&
                        apptMe.EndTime <= apptOther.EndTime) {

                        return true;
                    }

                    // The other occurrence starts inside this event, which covers the other lying
                    // entirely inside this one.
                    if (apptOther.StartTime >= apptMe.StartTime &&
                        apptOther.StartTime < apptMe.EndTime) {

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the recurrence mask, the hour and minute of start and end, the type and the
        /// all-cameras flag. Dates and seconds are ignored, so 22:00:30 and 22:00:00 on different
        /// dates match. Per-camera settings are compared only when the flag is false.
        /// </summary>
        public bool IsEquivalentTo(CScheduleEvent OtherEvent) {

            //Seconds are ignored:
            if (this.Recurrence.DaysOfWeek != OtherEvent.Recurrence.DaysOfWeek) {
                return false;
            }

            if (this.StartTime.Hour != OtherEvent.StartTime.Hour) {
                return false;
            }

            if (this.StartTime.Minute != OtherEvent.StartTime.Minute) {
                return false;
            }

            if (this.EndTime.Hour != OtherEvent.EndTime.Hour) {
                return false;
            }

            if (this.EndTime.Minute != OtherEvent.EndTime.Minute) {
                return false;
            }

            if (ScheduleEventType != OtherEvent.ScheduleEventType) {
                return false;
            }

            if (m_bAffectsAllCameras != OtherEvent.m_bAffectsAllCameras) {
                return false;
            }

            if (!m_bAffectsAllCameras) {
                // When the flag is false, two events that both have empty dictionaries are not
                // equivalent, because PerCameraSettingsListIsEquivalent returns false on an empty
                // list.
                if (!PerCameraSettingsListIsEquivalent(OtherEvent.PerCamAlertSettingsCollection)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// False for a mask of exactly one day or none. Any combination of two or more days is
        /// true; for example, Monday|Friday and AllDays both give true.
        /// </summary>
        public bool bEventHasMultipleRecurrenceDays {
            get {
                DaysOfWeek DOW = this.Recurrence.DaysOfWeek;

                if (DOW == DaysOfWeek.Monday) {
                    return false;
                }

                if (DOW == DaysOfWeek.Tuesday) {
                    return false;
                }

                if (DOW == DaysOfWeek.Wednesday) {
                    return false;
                }

                if (DOW == DaysOfWeek.Thursday) {
                    return false;
                }

                if (DOW == DaysOfWeek.Friday) {
                    return false;
                }

                if (DOW == DaysOfWeek.Saturday) {
                    return false;
                }

                if (DOW == DaysOfWeek.Sunday) {
                    return false;
                }

                if (DOW == DaysOfWeek.None) {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region PM4CE methods
        /// <summary>
        /// Return true for a single instance of a schedule event that spans
        /// two calendar days.
        /// For example, schedule Sunday 11PM - 2AM.  
        /// This instance spans Sunday 11PM to Midnight and Monday
        /// from Midnight to 2AM.
        /// </summary>
        /// <returns></returns>
        public bool bSingleInstanceSpansDays {
            // True when start and end fall on different weekdays and both partial-day minute
            // counts are positive. Example: Sunday 23:00 to Monday 02:00 gives 60 and 120, so
            // true. Sunday 22:00 to Monday 00:00 has 0 end minutes, so false.
            get {
                DateTime StartDateMidnight = (new DateTime(this.StartTime.Year, this.StartTime.Month, this.StartTime.Day, 0, 0, 0)).AddDays(1);
                TimeSpan StartDiffSinceMidnight = StartDateMidnight - this.StartTime;


                DateTime EndDateMidnight = new DateTime(this.EndTime.Year, this.EndTime.Month, this.EndTime.Day, 0, 0, 0);
                TimeSpan EndDiffSinceMidnight = this.EndTime - EndDateMidnight;

                return ((this.StartTime.DayOfWeek != this.EndTime.DayOfWeek) &&
                        MinutesInStartDay > 0.0 &&
                        MinutesInEndDay > 0.0);
            }
        }


        /// <summary>
        /// Given the current event start time, return the number
        /// of minutes in the current day.
        /// 
        /// For example, if the start time is 11:30 pm, return 30.
        /// If the start time is 11:59:00 PM, return 1.
        /// </summary>
        /// <returns></returns>
        public double MinutesInStartDay {
            // Counts from StartTime to the following midnight, so the result is above 0 and at
            // most 1440. A start exactly at midnight gives 1440, and 23:30 gives 30.
            get {
                DateTime StartDateMidnight = (new DateTime(this.StartTime.Year, this.StartTime.Month, this.StartTime.Day, 0, 0, 0)).AddDays(1);
                return ( (StartDateMidnight - this.StartTime).TotalMinutes );
            }
        }

        /// <summary>
        /// Minutes from midnight of EndTime's date to EndTime, from 0 up to just under 1440. For
        /// example, 02:00 gives 120 and an end exactly at midnight gives 0.
        /// </summary>
        public double MinutesInEndDay {
            get {
                DateTime EndDateMidnight = new DateTime(this.EndTime.Year, this.EndTime.Month, this.EndTime.Day, 0, 0, 0);
                return ( (this.EndTime - EndDateMidnight).TotalMinutes );
            }
        }

        #endregion PM4CE_Methods

        #region private methods

        /// <summary>
        /// Return true if the input camera settings list
        /// has the exact same set of PerCamAlertSettings as this
        /// event.
        /// </summary>
        /// <param name="OtherList"></param>
        /// <returns></returns>
        public bool PerCameraSettingsListIsEquivalent(
                Dictionary<CCamera, PerCameraAlertSettings> OtherList) {

            // A null dictionary on either side means not equivalent.
            if (OtherList == null ||
               PerCamAlertSettingsCollection == null) {
                return false;
            }

            Int32 myNumPcas = PerCamAlertSettingsCollection.Count;
            Int32 OtherNumPcas = OtherList.Count;

            // An empty dictionary on either side also means not equivalent, even when both are
            // empty.
            if (myNumPcas == 0 ||
                OtherNumPcas == 0) {
                return false;
            }

            // With equal counts and every key of this dictionary found in the other, the two key
            // sets are identical, so the loop below does not need a reverse pass.
            if (myNumPcas != OtherNumPcas) {
                return false;
            }
            
            //This won't pass unless the size of this list matches the other one:
            foreach (PerCameraAlertSettings myPcas in m_PerCameraAlertSettingsCollection.Values) {

                PerCameraAlertSettings TempPcas;
                // Each matching pair must pass HasSameValues. A single missing camera or differing
                // entry returns false at once.
                if (OtherList.TryGetValue(myPcas.Camera, out TempPcas)) {

                    //Found a common PCAS camera
                    //Test equivalence -- do they have the same AlertAction?
                    if (!myPcas.HasSameValues(TempPcas)) {
                        return false;
                    }
                    else {
                        //They are equivalent
                        continue;
                    }

                }

                //Didn't find a common camera - abort
                return false;
            }

            return true;
         }
        #endregion

        #region serialization

        /// <summary>
        /// Save current event to an input stream - used for
        /// schedule files
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        public override void SaveTo(BinaryWriter writer, SerializationContext context) {
            //This should never be called - instead it is XML - based serialization

            //Serialize the base class instance
            base.SaveTo(writer, context);
        }


        /// <summary>
        /// Only the base Appointment data goes through the binary overloads. The event type, the
        /// flags and the per-camera settings are written only by the XML overloads.
        /// </summary>
        public override void LoadFrom(BinaryReader reader, SerializationContext context) {
            //This should never be called - instead it is XML - based serialization
            //Load the base class instance
            base.LoadFrom(reader, context);
        }


        /// <summary>
        /// Writes EventVersion, ScheduleEventType, AffectsAllCameras, SendAlertOnFirstMotion and
        /// NumCameras, then the CameraSpecificSettings blocks, then the base data. LoadFrom reads
        /// strictly in this order, so renaming or reordering an element breaks reading.
        /// </summary>
        public override void SaveTo(XmlWriter writer, SerializationContext context) {

            // The version string has the form "Ver x.y". LoadFrom strips the four-character prefix
            // and parses the rest as a Version to choose which elements to expect.
            writer.WriteElementString("EventVersion", "Ver 2.1");
            writer.WriteElementString("ScheduleEventType", m_ScheduleEventType.ToString());
            // bool.ToString writes "True" or "False". LoadFrom compares these without regard to
            // case.
            writer.WriteElementString("AffectsAllCameras", m_bAffectsAllCameras.ToString());
            writer.WriteElementString("SendAlertOnFirstMotion", m_bSendAlertOnFirstMotion.ToString());
            writer.WriteElementString("NumCameras", (m_PerCameraAlertSettingsCollection.Count).ToString(CultureInfo.InvariantCulture));

            foreach (PerCameraAlertSettings pcas in this.PerCamAlertSettingsCollection.Values) {

                if (pcas != null) {
                    writer.WriteStartElement("CameraSpecificSettings");
                    // Cameras are stored by MAC string, not by object. On load, MacAddress2Camera
                    // maps each one back to a camera object.
                    writer.WriteElementString("CamMac", pcas.Camera.strMacAddress_Camera);
                    writer.WriteElementString("AlertAction", pcas.AlertAction.ToString());
                    // The "f0" format writes whole seconds, rounding any fraction; for example,
                    // 90.6 seconds is stored as "91". MaxFreq is stored the same way in whole
                    // minutes.
                    writer.WriteElementString("MinMotion", string.Format(CultureInfo.InvariantCulture, "{0:f0}", pcas.MinMotion.TotalSeconds));
                    writer.WriteElementString("MaxFreq", string.Format(CultureInfo.InvariantCulture, "{0:f0}", pcas.MaxFreq.TotalMinutes));
                    writer.WriteElementString("CheckboxChecked", pcas.bCheckboxChecked.ToString());
                    writer.WriteEndElement();
                }
            }

            //Serialize the base class instance
            base.SaveTo(writer, context);
        }

        /// <summary>
        /// Reads the elements SaveTo writes, in the same order, and then loads the base data. Any
        /// exception inside the try abandons the remaining event-specific elements but keeps what
        /// was already read. base.LoadFrom still runs afterwards from wherever the reader stopped.
        /// </summary>
        public override void LoadFrom(XmlReader reader, SerializationContext context) {

            try {

                // In the 1.0 format the first element is the event type itself. Later formats
                // start with a "Ver x.y" string.
                string VersionString = reader.ReadElementString();
                Version SchedEventVersion = new Version("1.0");

                // Without the prefix, the version stays 1.0 and the text is parsed as the type
                // name, ignoring case.
                if (!VersionString.StartsWith("Ver ")) {

                    //NOP - this is V1.0 of the file format which didn't include a "Ver x.y" presence:

                    m_ScheduleEventType = (ScheduleEvents)Enum.Parse(typeof(ScheduleEvents), VersionString, true);

                }
                else {

                    // Example: "Ver 2.1" becomes "2.1" after Substring(4), which parses to Version
                    // 2.1.
                    VersionString = VersionString.Substring(4);
                    SchedEventVersion = new Version(VersionString);
                    string EventTypeString = reader.ReadElementString("ScheduleEventType");

                    m_ScheduleEventType = (ScheduleEvents)Enum.Parse(typeof(ScheduleEvents), EventTypeString, true);

                }


                string bAffectsAllCamerasString =
                                reader.ReadElementString("AffectsAllCameras");

                // Any text other than "true" in any case, including a missing value, leaves the
                // flag false.
                bAffectsAllCameras = (string.Compare(bAffectsAllCamerasString, "true", true, System.Globalization.CultureInfo.InvariantCulture) == 0);

                string bSendAlertOnFirstMotionString =
                                reader.ReadElementString("SendAlertOnFirstMotion");
                bSendAlertOnFirstMotion = (string.Compare(bSendAlertOnFirstMotionString, "true", true, System.Globalization.CultureInfo.InvariantCulture) == 0);


                //Read in all cameras and populate the per-camera alert settings
                if (SchedEventVersion.CompareTo(new Version(2, 0)) >= 0) {

                    string NumCamerasString = reader.ReadElementString("NumCameras");
                    int NumCameras = Convert.ToInt32(NumCamerasString, CultureInfo.InvariantCulture);

                    for (int i = 0; i < NumCameras; i++) {
                        reader.ReadStartElement("CameraSpecificSettings");

                        string CamMacString = reader.ReadElementString("CamMac");
                        string AlertActionString = reader.ReadElementString("AlertAction");
                        string MinMotionSecondsString = reader.ReadElementString("MinMotion");
                        string MaxFreqMinutesString = reader.ReadElementString("MaxFreq");
                        // Files older than 2.1 have no checkbox element, so it defaults to "True".
                        string bCheckboxCheckedString = "True";  //for SyriRen Monitoring when we don't have that property
                        if (SchedEventVersion.CompareTo(new Version(2, 1)) >= 0) {
                            bCheckboxCheckedString = reader.ReadElementString("CheckboxChecked");
                        }

                        // The end element is read before the camera lookup, so the reader stays
                        // aligned even when the camera is skipped.
                        reader.ReadEndElement();

                        // A MAC with no current camera drops that block's settings; the block has
                        // already been consumed.
                        var camera = G.CameraMgr.MacAddress2Camera(CamMacString);

                        if (camera != null) {
                            //Only add the camera if it's in the normal cameras list

                            CCamera.AlertActions AlertAction =
                                            (CCamera.AlertActions)Enum.Parse(typeof(CCamera.AlertActions), AlertActionString);

                            int MinMotionSeconds = Convert.ToInt32(MinMotionSecondsString, CultureInfo.InvariantCulture);
                            TimeSpan MinMotionTimeSpan = TimeSpan.FromSeconds(MinMotionSeconds);

                            int MaxFreqMinutes = Convert.ToInt32(MaxFreqMinutesString, CultureInfo.InvariantCulture);
                            TimeSpan MaxFreqTimeSpan = TimeSpan.FromMinutes(MaxFreqMinutes);

                            bool bCheckboxChecked =
                                        (Convert.ToBoolean(bCheckboxCheckedString, CultureInfo.InvariantCulture));

                            PerCameraAlertSettings pcas = new PerCameraAlertSettings(
                                                                        camera, this, AlertAction,
                                                                        MinMotionTimeSpan, MaxFreqTimeSpan, bCheckboxChecked);

                            // Add throws if the same camera appears twice in the file. The outer
                            // catch then stops reading any later blocks.
                            m_PerCameraAlertSettingsCollection.Add(camera, pcas);
                        }
                    }
                }
                else {

                    //Obsolete way of reading in a list of cameras 
                    string AffectedCamerasString = reader.ReadElementString("AffectedCameras");
                    // 1.x files keep only camera identities, so each match gets settings from the
                    // camera-only PerCameraAlertSettings constructor.
                    string[] CamMacs = AffectedCamerasString.Split(new char[] { '/' });

                    foreach (var mac in CamMacs) {

                        if (mac != null) {

                            CCamera camera = G.CameraMgr.MacAddress2Camera(mac);

                            //It's OK that the saved cameras won't match the current ones --
                            //don't put them in the list:
                            if (camera != null) {
                                // Only MACs that map to a current camera are added. Unknown ones
                                // are ignored.
                                PerCameraAlertSettings pcas = new PerCameraAlertSettings(camera);
                                m_PerCameraAlertSettingsCollection.Add(camera, pcas);
                            }
                        }

                    }  //end foreach splitted string in CamMacs
                }
            }
            catch {
                //Protect against deserialization errors
            }

            //Load the base class instance
            base.LoadFrom(reader, context);
        }

        #endregion
        #region hide this to prevent its use
        /// <summary>
        /// Copies the event type, the flags and fresh settings copies from master, then lets the
        /// base copy the Appointment data. master must be a CScheduleEvent; otherwise the cast
        /// yields null and the next line throws.
        /// </summary>
        protected override void CopyOccurrence(Item master) {

            //Note: This never gets called in the context of copying all events and saving them in an event list -
            //the internal algorithm of the MindFusion scheduler class doesn't do that.
            CScheduleEvent EventMaster = master as CScheduleEvent;
            this.m_ScheduleEventType = EventMaster.m_ScheduleEventType;
            this.m_bAffectsAllCameras = EventMaster.m_bAffectsAllCameras;
            this.m_bSendAlertOnFirstMotion = EventMaster.m_bSendAlertOnFirstMotion;

            foreach (PerCameraAlertSettings pcas in EventMaster.PerCamAlertSettingsCollection.Values) {

                if (pcas != null) {
                    PerCameraAlertSettings newPcas = new PerCameraAlertSettings(pcas);
                    // Add throws if this event already holds an entry for the same camera.
                    m_PerCameraAlertSettingsCollection.Add(pcas.Camera, newPcas);
                }
            }

            base.CopyOccurrence(master);

        } //end CopyOccurrence
        #endregion

        #region schedule cache update

        /// <summary>
        /// Walks camera indices from 0 to C.s8MaxSyriRenCams inclusive through CameraIndex2Camera,
        /// which is index-based unlike the number-based loops above. Each camera without an entry
        /// is logged and given default settings.
        /// </summary>
        public EnsureCamerasCoveredResult EnsureAllCameraObjectsCovered() {

            var Result = EnsureCamerasCoveredResult.AlreadyCoveredOK;

            for (sbyte camNum = 0; camNum <= C.s8MaxSyriRenCams; camNum++) {

                CCamera camera = G.CameraMgr.CameraIndex2Camera(camNum);
                PerCameraAlertSettings TempPcas;

                // Cameras that already have an entry keep their settings untouched.
                if (camera != null &&
                    !this.m_PerCameraAlertSettingsCollection.TryGetValue(camera, out TempPcas)) {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Event {0}, adding camera {1} to PCAS list", strEventName, camera.s8CameraNumber), false);

                    if (!AddDefaultPcasForCamera(camera)) {
                        // A failure sets Error. Because the else-if below upgrades only from
                        // AlreadyCoveredOK, later successes do not clear it. For example, an add
                        // at index 2 followed by a failure at index 4 gives Error, and so does the
                        // reverse order.
                        Result = EnsureCamerasCoveredResult.Error;
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Event {0}, error adding camera {1} to PCAS list", strEventName, camera.s8CameraNumber), true);
                    }
                    else if (Result == EnsureCamerasCoveredResult.AlreadyCoveredOK) {
                        // CameraAdded is reported only when at least one camera was added and no
                        // add failed.
                        Result = EnsureCamerasCoveredResult.CameraAdded;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Default settings are SendVideoFrame with the camera's manual MinMotion and MaxFrequency
        /// values and the checkbox unchecked. Any exception in the try, including a duplicate key
        /// from Add, yields false and an error log entry.
        /// </summary>
        public bool AddDefaultPcasForCamera(CCamera camera) {

            var retVal = false;
            try {
                PerCameraAlertSettings TempPcas =
                    new PerCameraAlertSettings(camera, this, CCamera.AlertActions.SendVideoFrame, camera.MinMotionForEmail_Manual,
                                                         camera.MaxFrequencyForEmail_Manual, false);

                // Adds through the public property, which returns the same dictionary as the
                // field.
                this.PerCamAlertSettingsCollection.Add(camera, TempPcas);

                retVal = true;
            }
            catch {
                retVal = false;
            }

            if (!retVal) {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Failed to add Cam {0} to PCAS list for event {1}", camera.s8CameraNumber, strEventName), true);
            }

            return retVal;
        }

        /// <summary>
        /// Rounds EndTime up to the next whole minute when its seconds are nonzero. For example,
        /// 10:59:30 gets 60 - 30 = 30 seconds added and becomes 11:00:00. Milliseconds are not
        /// examined, so 10:59:30.5 becomes 11:00:00.5.
        /// </summary>
        public DateTime EndTime_ForDisplay {
            get {
                // With zero seconds EndTime is returned unchanged, even if it has a fractional
                // second.
                if (this.EndTime.Second == 0) {
                    //No adjustment needed
                    return this.EndTime;
                }
                else {
                    //The interval and shift must span to the next interval border.  Calculate how much is needed:
                    int SecondsToNextDesiredInterval = 60 - EndTime.Second;
                    return this.EndTime.AddSeconds(SecondsToNextDesiredInterval);
                }
            }
        }
        #endregion
    }
}
