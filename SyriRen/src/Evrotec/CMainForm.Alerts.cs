/*
 * Builds the alert arming menus for the main form, handles the arm and disarm menu clicks, and
 * keeps the alert status toolbar in step with the scheduler and cameras. Two countdown flags and a
 * countdown arm time are shared: the arm click handlers set them, DisarmAlerts and
 * ClearEventArmingCountdownFlags clear them, and the two menu builders and
 * UpdateSchedulerGuiStatus read them. Handlers that may run off the UI thread re-post themselves
 * with BeginInvoke before touching controls. Arm and disarm clicks ask for the private password
 * first when arm and disarm are protected. The rest holds the PTC progress panel helpers, help IDs
 * and marshaling delegates.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Management;
using NetFwTypeLib;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SyriRen.Logging;
using SyriRen.Evrotec.Scheduler;

namespace SyriRen.Evrotec
{
    public partial class CMainForm : System.Windows.Forms.Form, IMessageFilter
    {
        /// <summary>
        /// Delegate type for a callback that takes a single bool argument.
        /// </summary>
        private delegate void BoolParameterDelegate(bool b);

        //*************************************************************************
        //      AppCommand Section Start (How to capture multimedia keys.)
        //*************************************************************************
        #region AppCommand Enumerations

        private enum AppCommand_Command
        {
            /// <summary>
            /// Values mirror the Win32 APPCOMMAND_* command codes carried in the high word of a
            /// WM_APPCOMMAND lParam.
            /// </summary>
            APPCOMMAND_BROWSER_BACKWARD = 1,
            APPCOMMAND_BROWSER_FORWARD = 2,
            APPCOMMAND_BROWSER_REFRESH = 3,
            APPCOMMAND_BROWSER_STOP = 4,
            APPCOMMAND_BROWSER_SEARCH = 5,
            APPCOMMAND_BROWSER_FAVORITES = 6,
            APPCOMMAND_BROWSER_HOME = 7,
            APPCOMMAND_VOLUME_MUTE = 8,
            APPCOMMAND_VOLUME_DOWN = 9,
            APPCOMMAND_VOLUME_UP = 10,
            APPCOMMAND_MEDIA_NEXTTRACK = 11,
            APPCOMMAND_MEDIA_PREVIOUSTRACK = 12,
            APPCOMMAND_MEDIA_STOP = 13,
            APPCOMMAND_MEDIA_PLAY_PAUSE = 14,
            APPCOMMAND_LAUNCH_MAIL = 15,
            /// <summary>
            /// Codes 16 through 26 have no member here, so such commands match no named value.
            /// </summary>
            APPCOMMAND_HELP = 27,
            APPCOMMAND_FIND = 28,
            APPCOMMAND_NEW = 29,
            APPCOMMAND_OPEN = 30,
            APPCOMMAND_CLOSE = 31,
            APPCOMMAND_SAVE = 32,
            APPCOMMAND_PRINT = 33,
            APPCOMMAND_UNDO = 34,
            APPCOMMAND_REDO = 35,
            APPCOMMAND_COPY = 36,
            APPCOMMAND_CUT = 37,
            APPCOMMAND_PASTE = 38,
            APPCOMMAND_REPLY_TO_MAIL = 39,
            APPCOMMAND_FORWARD_MAIL = 40,
            APPCOMMAND_SEND_MAIL = 41,
            APPCOMMAND_SPELL_CHECK = 42,
            APPCOMMAND_DICTATE_OR_COMMAND_CONTROL_TOGGLE = 43,
            APPCOMMAND_MIC_ON_OFF_TOGGLE = 44,
            APPCOMMAND_CORRECTION_LIST = 45,
            APPCOMMAND_MEDIA_PLAY = 46,
            APPCOMMAND_MEDIA_PAUSE = 47,
            APPCOMMAND_MEDIA_RECORD = 48,
            APPCOMMAND_MEDIA_FAST_FORWARD = 49,
            APPCOMMAND_MEDIA_REWIND = 50,
            APPCOMMAND_MEDIA_CHANNEL_UP = 51,
            APPCOMMAND_MEDIA_CHANNEL_DOWN = 52,
        }

        /// <summary>
        /// Device bits that share the high word of the lParam with the command code;
        /// FAPPCOMMAND_MASK isolates them. For example, a high word of 0x800E masks to 0x8000
        /// (mouse), and the remaining bits give command 14 (MEDIA_PLAY_PAUSE).
        /// </summary>
        private enum AppCommand_Device : uint
        {
            FAPPCOMMAND_KEY = 0,
            FAPPCOMMAND_MOUSE = 0x8000,
            FAPPCOMMAND_OEM = 0x1000,
            FAPPCOMMAND_MASK = 0xF000,
        }

        /// <summary>
        /// Win32 key-state bit for the Ctrl key, as found in the low word of a WM_APPCOMMAND
        /// lParam.
        /// </summary>
        [Flags]
        private enum AppCommand_Keys
        {
            MK_CONTROL = 0x8,
        }
        #endregion AppCommand Enumerations

        #region Overrides
        /// <summary>
        /// Values run 0 to 5 in declaration order: three inactive states, then the matching three
        /// active states. Each active state therefore equals its inactive counterpart plus 3, and
        /// reordering members changes those numbers.
        /// </summary>
        public enum ButtonStates : int
        {
            BS_Inactive_NoMouseOver,
            BS_Inactive_MouseOver,
            BS_Inactive_MouseDown,  ///Must do here, since we don't get the subsequent MouseUp event.

            BS_Active_NoMouseOver,
            BS_Active_MouseOver,
            BS_Active_MouseDown,    ///Must do here, since we don't get the subsequent MouseUp event.
        }

        /// <summary>
        /// Plain data for one drop-down entry. Enabled starts false, Tag carries the CScheduleEvent
        /// that a click should act on (or null), and Action is filled only by the remote builder.
        /// </summary>
        public class DropDownMenuItemInfo
        {
            public bool Enabled = new bool();
            public string Text;
            public object Tag;
            public RemoteAction Action;
        }

        /// <summary>
        /// Returns exactly three entries (manual arm, arm next event early, disarm) when a
        /// scheduler exists, and an empty list otherwise. The first and third entries test the
        /// manual countdown before the early-event countdown, while the second tests them in the
        /// other order. Entries shown during any countdown are disabled except the disarm entry,
        /// which offers to stop that countdown.
        /// </summary>
        public List<DropDownMenuItemInfo> GetSchedulerDropDownInfo_Local()
        {
            List<DropDownMenuItemInfo> list = new List<DropDownMenuItemInfo>();

            if (G.Scheduler != null)
            {
                // Next scheduled event that arms alerts or watches for no motion; null when
                // nothing is scheduled.
                CScheduleEvent SchedulerArmEvent = G.Scheduler.GetNextEvent(CScheduleEvent.ScheduleEvents.ArmOrNoMotionAlert);
                List<CScheduleEvent> ActiveEvents = G.Scheduler.ActiveEvents_Alerts;

                DropDownMenuItemInfo tsmi = new DropDownMenuItemInfo();
                tsmi.Tag = null;
                // While a manual countdown runs, arming again is blocked and the entry only
                // reports the countdown.
                if (m_bCountdownToManualAlertArmingActive)
                {
                    tsmi.Enabled = false;
                    tsmi.Text = Properties.Resources.MainForm_Alerts_ManualArmingCountdownActive;
                }
                else if (m_bCountdownToEarlyEventFiringActive)
                {
                    tsmi.Enabled = false;
                    tsmi.Text = Properties.Resources.MainForm_Alerts_EarlyEventArmingCountdownActive;
                }
                else if (G.Scheduler.UserAssignedAlertsMode != UserAssignedAlertsMode.ManuallyArmed)
                {
                    tsmi.Enabled = true;
                    tsmi.Text = Properties.Resources.MainForm_Alerts_ArmManualAlertsNow;
                }
                else
                {
                    tsmi.Enabled = false;
                    tsmi.Text = Properties.Resources.MainForm_Alerts_AlertsManuallyArmed;
                }

                list.Add(tsmi);

                // Create the "Arm Next Event" menu
                DropDownMenuItemInfo tsmiArmNextEvent = new DropDownMenuItemInfo();

                // Later if the mode switches/reverts, don't re-enable the button because we won't be able re-disable it.
                if (m_bCountdownToEarlyEventFiringActive)
                {
                    tsmiArmNextEvent.Enabled = false;
                    tsmiArmNextEvent.Text = Properties.Resources.MainForm_Alerts_EarlyEventArmingCountdownActive;
                }
                else if (m_bCountdownToManualAlertArmingActive)
                {
                    tsmiArmNextEvent.Enabled = false;
                    tsmiArmNextEvent.Text = Properties.Resources.MainForm_Alerts_ManualArmingCountdownActive;
                }
                else
                {
                    // Only the enabled branch below sets Tag, so the ArmNextEvent click handler
                    // receives an event only when early arming is actually possible.
                    if (SchedulerArmEvent != null)
                    {
                        // Any active alert event blocks early arming of the next one; the text
                        // still names the upcoming event.
                        if (ActiveEvents.Count > 0)
                        {
                            tsmiArmNextEvent.Enabled = false;

                            tsmiArmNextEvent.Text = string.Format(CultureInfo.CurrentCulture,
                                                        Properties.Resources.MainForm_Alerts_Event0AlreadyArmed_Format,
                                                        SchedulerArmEvent.strEventName);
                        }
                        else
                        {
                            tsmiArmNextEvent.Enabled = true;
                            tsmiArmNextEvent.Text = string.Format(CultureInfo.CurrentCulture,
                                                        Properties.Resources.MainForm_Alerts_ArmEventEarly_Format,
                                                        SchedulerArmEvent.strEventName);
                            tsmiArmNextEvent.Tag = SchedulerArmEvent;
                        }
                    }
                    else
                    {
                        // No upcoming arm or no-motion event exists, so the entry stays disabled.
                        tsmiArmNextEvent.Enabled = false;
                        tsmiArmNextEvent.Text = Properties.Resources.MainForm_Alerts_NoScheduledAlertEvents;
                    }
                }

                list.Add(tsmiArmNextEvent);

                //*****************************************************

                // Create the "Disarm" Menu
                DropDownMenuItemInfo tsmiDisarmAlerts = new DropDownMenuItemInfo();

                // Defaults used when no branch below applies: disabled, with the no-active-alerts
                // text.
                string txt = Properties.Resources.MainForm_Alerts_NoActiveAlertsToDisarm;
                bool enabled = false;

                // Disarm entries that stop a countdown or manual mode carry a null Tag;
                // DisarmAlerts works out what to stop from the form state.
                if (m_bCountdownToManualAlertArmingActive)
                {
                    enabled = true;
                    txt = Properties.Resources.MainForm_Alerts_StopManualArmingCountdown;
                    tsmiDisarmAlerts.Tag = null;
                }
                else if (m_bCountdownToEarlyEventFiringActive)
                {
                    enabled = true;
                    txt = Properties.Resources.MainForm_Alerts_StopEarlyEventArmingCountdown;
                    tsmiDisarmAlerts.Tag = null;
                }
                else if (G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed)
                {
                    enabled = true;
                    txt = Properties.Resources.MainForm_Alerts_DisarmManualAlerts;
                    tsmiDisarmAlerts.Tag = null;
                }
                else if (ActiveEvents != null)
                {
                    // A single active event is offered for early disarming only if it is an
                    // ArmAlerts or ReportNoMotion event. Any other event type leaves the disabled
                    // default.
                    if (ActiveEvents.Count == 1)
                    {
                        CScheduleEvent ActiveEvent = ActiveEvents[0];
                        if ((ActiveEvent.ScheduleEventType == CScheduleEvent.ScheduleEvents.ArmAlerts)
                                || (ActiveEvent.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion))
                        {
                            enabled = true;

                            txt = string.Format(CultureInfo.CurrentCulture,
                                                Properties.Resources.MainForm_Alerts_DisarmEventEarly_Format,
                                                ActiveEvent.strEventName);

                            tsmiDisarmAlerts.Tag = ActiveEvent;
                        }
                    }
                    else if (ActiveEvents.Count > 1)
                    {
                        enabled = true;
                        txt = Properties.Resources.MainForm_Alerts_StopAllActiveAlertEvents;
                        tsmiDisarmAlerts.Tag = null;
                    }
                }
                tsmiDisarmAlerts.Enabled = enabled;
                tsmiDisarmAlerts.Text = txt;
                list.Add(tsmiDisarmAlerts);
            }

            return list;
        }

        /// <summary>
        /// Builds up to three entries for remote use: a status line (Action DoNothing), then two
        /// action entries. Any entry whose Text was never set is dropped at the end. For example,
        /// when alerts are manually armed and no event is scheduled, the list holds the status line
        /// plus one entry, whose Action is Disarm_Manual. The countdown flags are not consulted
        /// here.
        /// </summary>
        public List<DropDownMenuItemInfo> GetSchedulerDropDownInfo_Remote()
        {
            List<DropDownMenuItemInfo> list = new List<DropDownMenuItemInfo>();

            if (G.Scheduler != null)
            {
                CScheduleEvent SchedulerArmEvent = G.Scheduler.GetNextEvent(CScheduleEvent.ScheduleEvents.ArmOrNoMotionAlert);
                List<CScheduleEvent> ActiveEvents = G.Scheduler.ActiveEvents_Alerts;

                DropDownMenuItemInfo ddmiStatus = new DropDownMenuItemInfo();
                DropDownMenuItemInfo ddmiDoArmNow = new DropDownMenuItemInfo();
                DropDownMenuItemInfo ddmiDoDisarmNow = new DropDownMenuItemInfo();

                ddmiStatus.Action = RemoteAction.DoNothing;

                // Manual mode wins over any active scheduled event when choosing the status text.
                if (G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed)
                {
                    ddmiStatus.Text = Properties.Resources.MainForm_Alerts_AlertsManuallyArmed;

                    // With a scheduled event pending, the arm slot offers early arming of it and
                    // the disarm slot offers manual disarm.
                    if (SchedulerArmEvent != null)
                    {
                        ddmiDoArmNow.Text = string.Format(CultureInfo.CurrentCulture,
                                                    Properties.Resources.MainForm_Alerts_ArmEventEarly_Format,
                                                    SchedulerArmEvent.strEventName);
                        ddmiDoArmNow.Action = RemoteAction.ArmNextEventEarly;

                        ddmiDoDisarmNow.Text = Properties.Resources.MainForm_Alerts_DisarmManualAlerts;
                        ddmiDoDisarmNow.Action = RemoteAction.Disarm_Manual;
                    }
                    else
                    {
                        // With nothing scheduled, the arm slot is reused for Disarm_Manual. The
                        // disarm slot keeps no text and is dropped below.
                        ddmiDoArmNow.Text = Properties.Resources.MainForm_Alerts_DisarmManualAlerts;
                        ddmiDoArmNow.Action = RemoteAction.Disarm_Manual;
                    }
                }
                else if (G.Scheduler.ActiveEvents_Alerts.Count > 0)
                {
                    // Only the first active event is reported, even when several are active.
                    CScheduleEvent ActiveEvent = G.Scheduler.ActiveEvents_Alerts[0];
                    if (ActiveEvent != null)
                    {
                        // The arm slot switches to manual arming, and the disarm slot ends the
                        // active event early.
                        ddmiStatus.Text = string.Format(CultureInfo.CurrentCulture,
                                                Properties.Resources.MainForm_Alerts_AlertsArmedViaEvent0_Format,
                                                ActiveEvent.strEventName);

                        ddmiDoArmNow.Text = Properties.Resources.MainForm_Alerts_ArmManualAlertsNow;
                        ddmiDoArmNow.Action = RemoteAction.Arm_Manual;

                        ddmiDoDisarmNow.Text = string.Format(CultureInfo.CurrentCulture,
                                                Properties.Resources.MainForm_Alerts_DisarmEventEarly_Format,
                                                ActiveEvent.strEventName);
                        ddmiDoDisarmNow.Action = RemoteAction.DisarmActiveEvent;
                    }
                    else
                    {
                        ddmiStatus.Text = Properties.Resources.MainForm_Alerts_AlertsArmedViaScheduler;

                        ddmiDoArmNow.Text = Properties.Resources.MainForm_Alerts_ArmManualAlertsNow;
                        ddmiDoArmNow.Action = RemoteAction.Arm_Manual;

                        ddmiDoDisarmNow.Text = Properties.Resources.MainForm_Alerts_DisarmActiveEvent;
                        ddmiDoDisarmNow.Action = RemoteAction.DisarmActiveEvent;
                    }
                }
                else
                {
                    // Not armed: manual arming is always offered in the arm slot.
                    ddmiStatus.Text = Properties.Resources.MainForm_Alerts_AlertsNotArmed;

                    ddmiDoArmNow.Text = Properties.Resources.MainForm_Alerts_ArmManualAlertsNow;
                    ddmiDoArmNow.Action = RemoteAction.Arm_Manual;

                    // The disarm slot is reused to offer early arming when an event is scheduled.
                    // Otherwise it stays empty and is dropped, leaving two entries.
                    if (SchedulerArmEvent != null)
                    {
                        ddmiDoDisarmNow.Text = string.Format(CultureInfo.CurrentCulture,
                                                    Properties.Resources.MainForm_Alerts_ArmEventEarly_Format,
                                                    SchedulerArmEvent.strEventName);
                        ddmiDoDisarmNow.Action = RemoteAction.ArmNextEventEarly;
                    }
                }

                // Entries whose Text is still null or empty are omitted, so the list can hold one,
                // two or three items.
                if (ddmiStatus.Text != null && ddmiStatus.Text != "")
                {
                    list.Add(ddmiStatus);
                }

                if (ddmiDoArmNow.Text != null && ddmiDoArmNow.Text != "")
                {
                    list.Add(ddmiDoArmNow);
                }

                if (ddmiDoDisarmNow.Text != null && ddmiDoDisarmNow.Text != "")
                {
                    list.Add(ddmiDoDisarmNow);
                }
            }

            return list;
        }
        #endregion Overrides

        /// <summary>
        /// Starts a manual arming countdown. Any authentication result other than CorrectPwd,
        /// including cancelling the dialog, ends the click with no change. Any dialog result except
        /// Cancel starts the countdown with the delay the dialog exposes.
        /// </summary>
        public void m_ToolStripMenuItem_ManualArmAlerts_Click(object sender, EventArgs e)
        {
            // If using a private password
            if (G.Password.bUsingPrivatePassword && G.Password.AccessControlObject.ProtectArmDisarm)
            {
                // Authenticate the password, allow 'em to cancel out of the authentication dialog
                CPassword.PwdAuthenticateResult rc = G.Password.AuthenticatePassword(Properties.Resources.PasswordAuthenticationReason_ArmAlerts, true);

                if (rc != CPassword.PwdAuthenticateResult.CorrectPwd)
                {
                    return;
                }
            }

            using (ManualAlertPropertiesForm map = new ManualAlertPropertiesForm())
            {
                DialogResult dr = map.ShowDialog(this);
                if (dr != DialogResult.Cancel)
                {
                    ArmManualAlertsCountdown(map.ArmingDelay);
                }
            }
        }

        /// <summary>
        /// Sets the arm time to now plus the delay, e.g. a 30-second delay gives an arm time 30 s
        /// ahead and a log line saying 30 seconds. It sets the manual flag and clears the
        /// early-event flag, so the two countdowns never run together from here. The mode is set to
        /// UsingSchedule, not ManuallyArmed, and the active scheduler event is terminated with a
        /// null argument. The log uses invariant culture so its format does not depend on the
        /// user's locale.
        /// </summary>
        public void ArmManualAlertsCountdown(TimeSpan tsDelay)
        {
            m_dtCountdownArmTime = DateTime.Now + tsDelay;
            m_bCountdownToManualAlertArmingActive = true;
            m_bCountdownToEarlyEventFiringActive = false;
            G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule;
            G.Scheduler.TerminateSchedulerEvent(null);
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "User manually armed alerts, delay of {0} seconds", tsDelay.TotalSeconds), false);
        }

        /// <summary>
        /// Arms the event held in the menu item's Tag early, after m_AlertArmExitDelay. The
        /// platinum check runs before the password prompt, so non-platinum users see only the
        /// notice. A null Tag leaves the countdown untouched, but still stores null in
        /// m_EventToArmAfterCountdown.
        /// </summary>
        public void m_ToolStripMenuItem_ArmNextEvent_Click(object sender, EventArgs e)
        {
            // If not platinum, show warning
            if (!G.RemoteViewing.IsPlatinum)
            {
                using (PlatinumNoticeForm pnf = new PlatinumNoticeForm(this, PlatinumNoticeForm.PlatinumFeatures.ScheduledAlerts))
                {
                    pnf.ShowDialog();
                }
                return;
            }

            // If using a password
            if (G.Password.bUsingPrivatePassword && G.Password.AccessControlObject.ProtectArmDisarm)
            {
                // Authenticate the password, allow 'em to cancel out of the authentication dialog
                CPassword.PwdAuthenticateResult rc = G.Password.AuthenticatePassword(Properties.Resources.PasswordAuthenticationReason_ArmTheAlertEvent, true);

                if (rc != CPassword.PwdAuthenticateResult.CorrectPwd)
                {
                    return;
                }
            }

            object tag = null;
            // Both menu kinds are handled, so the same handler serves ToolStrip menus and classic
            // MenuItem context menus.
            if (sender is ToolStripMenuItem)
            {
                tag = ((ToolStripMenuItem)sender).Tag;
            }
            else if (sender is MenuItem)
            {
                tag = ((MenuItem)sender).Tag;
            }

            // Direct cast: a Tag that is not a CScheduleEvent throws InvalidCastException here.
            // The local builder stores an event only in its enabled early-arm entry.
            m_EventToArmAfterCountdown = (CScheduleEvent)tag;
            if (m_EventToArmAfterCountdown != null)
            {
                using (EventArmEarlyProperties eatw = new EventArmEarlyProperties(m_EventToArmAfterCountdown))
                {
                    DialogResult dr = eatw.ShowDialog(this);
                    if (dr != DialogResult.Cancel)
                    {
                        // The delay comes from the m_AlertArmExitDelay field; the dialog's only
                        // effect is whether it was cancelled. Setting the early flag clears the
                        // manual one, mirroring ArmManualAlertsCountdown.
                        m_dtCountdownArmTime = DateTime.Now + m_AlertArmExitDelay;
                        m_bCountdownToEarlyEventFiringActive = true;
                        m_bCountdownToManualAlertArmingActive = false;
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "User selected early arming of event {0}, delay of {1} seconds", m_EventToArmAfterCountdown.strEventName, m_AlertArmExitDelay.TotalSeconds), false);
                        G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule;
                    }
                }
            }
        }

        /// <summary>
        /// Same password gate as arming, using the disarm reason text. It is logged before
        /// DisarmAlerts runs, so the log records the request even if nothing turns out to be armed.
        /// </summary>
        public void m_ToolStripMenuItem_DisarmNow_Click(object sender, EventArgs e)
        {
            // If using a private password
            if (G.Password.bUsingPrivatePassword && G.Password.AccessControlObject.ProtectArmDisarm)
            {
                // Authenticate the password, allow 'em to cancel out of the authentication dialog
                CPassword.PwdAuthenticateResult rc = G.Password.AuthenticatePassword(Properties.Resources.PasswordAuthenticationReason_DisarmTheAlertEvent, true);

                if (rc != CPassword.PwdAuthenticateResult.CorrectPwd)
                {
                    return;
                }
            }

            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "User selected Disarm Now action"), false);
            DisarmAlerts();
        }

        /// <summary>
        /// Undoes one arming state per call, checked in a fixed order: manual mode, then the manual
        /// countdown, then the early-event countdown, then active scheduled events. Each case
        /// returns before the later ones, so a second call may be needed to reach an active event.
        /// It does nothing when the scheduler is null or nothing applies.
        /// </summary>
        public void DisarmAlerts()
        {
            if (G.Scheduler != null)
            {
                if (G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed)
                {
                    // Just clear the manual alert mode, which might prevent some alerts from being sent
                    // if it happened to be recording an event when they clicked
                    m_bCountdownToManualAlertArmingActive = false;
                    // Only the mode is reset; no scheduler event is terminated in this case.
                    G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule;
                    UpdateSchedulerGuiStatus();
                    return;
                }

                if (m_bCountdownToManualAlertArmingActive)
                {
                    m_bCountdownToManualAlertArmingActive = false;
                    // After a countdown is cancelled, the scheduler re-evaluates the current time,
                    // so any event that is due now takes effect again.
                    G.Scheduler.ProcessEventsForCurrentTime();
                    UpdateSchedulerGuiStatus();
                    return;
                }

                if (m_bCountdownToEarlyEventFiringActive)
                {
                    m_bCountdownToEarlyEventFiringActive = false;

                    G.Scheduler.ProcessEventsForCurrentTime();
                    UpdateSchedulerGuiStatus();
                    return;
                }

                // Ends all active alert events with one TerminateSchedulerEvent(null) call,
                // whatever their number.
                if (G.Scheduler.ActiveEvents_Alerts.Count > 0)
                {
                    // A camera's no-motion state is reset only when exactly one event is active;
                    // with several active events this stays null and no camera state is touched.
                    CScheduleEvent seForNM = null;
                    List<CScheduleEvent> listACEvents = G.Scheduler.ActiveEvents_Alerts;
                    if (listACEvents != null)
                    {
                        if (listACEvents.Count == 1)
                        {
                            seForNM = listACEvents[0];
                        }
                        else if (listACEvents.Count > 1)
                        {
                            seForNM = null;
                        }
                    }

                    if (seForNM != null)
                    {
                        // If it's an event where we're monitoring for the absence of motion
                        if (seForNM.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion)
                        {
                            // Then clear that state.
                            Dictionary<CCamera, PerCameraAlertSettings> pcas = seForNM.PerCamAlertSettingsCollection;
                            // Every camera listed in the event's per-camera settings gets its
                            // no-motion state set back to Inactive before the event is terminated.
                            foreach (PerCameraAlertSettings curcas in pcas.Values)
                            {
                                curcas.Camera.NegativeMotionState = CCamera._NegativeMotionState.Inactive;
                            }
                        }
                    }

                    G.Scheduler.TerminateSchedulerEvent(null);
                    UpdateSchedulerGuiStatus();
                }
            }
        }

        /// <summary>
        /// Opens the schedule editor; nothing happens if no scheduler exists.
        /// </summary>
        private void m_ToolStripMenuItem_ViewSchedule_Click(object sender, EventArgs e)
        {
            if (G.Scheduler != null)
            {
                G.Scheduler.EditSchedule();
            }
        }

        /// <summary>
        /// Routes the mode change through the armed-status handler, which only refreshes the
        /// scheduler GUI.
        /// </summary>
        private void Scheduler_UserAssignedAlertsModeChanged(object sender, EventArgs e)
        {
            // Note: even though this says camera, it actually doesn't use the sender parameter, so its all ok.
            CameraMgr_OnAnyCameraAlertsArmedStatusChanged(null, null);
        }

        /// <summary>
        /// Email validity can change how the detected buttons and tooltips look, so all of them are
        /// redrawn.
        /// </summary>
        private void Mail_OnEmailValidationStateChanged(object sender, EventArgs e)
        {
            UpdateAllDetectedButtonsAndTooltips();
        }

        private void CameraMgr_OnAnyCameraAlertActionChanged(object sender, EventArgs e)
        {
            // The cast runs before the thread check, so a sender that is not a CCamera throws on
            // the raising thread. A null sender passes and is skipped below.
            CCamera Cam = (CCamera)sender;

            if (this.InvokeRequired)
            {
                // Re-posts itself to the UI thread with the same arguments and returns at once;
                // the update happens asynchronously.
                EventHandler del = new EventHandler(CameraMgr_OnAnyCameraAlertActionChanged);
                BeginInvoke(del, sender, e);
                return;
            }

            if (Cam != null)
            {
                sbyte cam = Cam.s8CameraNumber;
                UpdateDetectedButtonAndTooltips(Cam, cam);
            }
        }

        private void CameraMgr_OnAnyCameraAlertsArmedStatusChanged(object sender, EventArgs e)
        {
            // Note: even though this says camera, it actually doesn't use the sender parameter, so its all ok.
            this.UpdateSchedulerGuiStatus();
        }

        /// <summary>
        /// Every scheduler event triggers a full status refresh.
        /// </summary>
        private void Scheduler_OnSchedulerEvent(object sender, CScheduler.SchedulerEventArgs e)
        {
            this.UpdateSchedulerGuiStatus();
        }

        /// <summary>
        /// Redraws the alert status button and tooltip from the cameras' armed state. Called off
        /// the UI thread, it queues itself with BeginInvoke and returns at once. It does nothing
        /// while the scheduler reports a pending mode change, or when the lock is not obtained
        /// within 3000 ms.
        /// </summary>
        public void UpdateSchedulerGuiStatus()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(this.UpdateSchedulerGuiStatus));
            }
            else
            {
                if (G.Scheduler.bAlertsModeChangePending)
                {
                    return;
                }

                /// Acquire the lock to the events list.
                /// If it can't be acquired within 3 seconds, skip this update.
                if (Monitor.TryEnter(m_Lock_UpdateSchedulerGui, 3000) == true)
                {
                    try
                    {
                        /// We now need to check ALL cameras, even if some don't have alerts armed
                        bool bAlertsArmed = false;
                        // Scans camera indices 0 to C.s8MaxSyriRenCams - 1 and stops at the first
                        // armed camera; empty slots return null and are skipped.
                        for (sbyte SCam = 0; SCam < C.s8MaxSyriRenCams; SCam++)
                        {
                            CCamera acCam = G.CameraMgr.CameraIndex2Camera(SCam);
                            if (acCam != null)
                            {// If the camera is alert armed...
                                if (acCam.bAlertsAreArmed)
                                {// Then break out of the loop
                                    bAlertsArmed = true;
                                    break;
                                }
                            }
                        }

                        // While either countdown runs, the button is left as it is, so the
                        // countdown state set elsewhere is not overwritten.
                        if (m_bCountdownToManualAlertArmingActive == false && m_bCountdownToEarlyEventFiringActive == false)
                        {
                            if (bAlertsArmed == true)
                            {
                                m_ToolStripButton_AlertStatus.Image = (Image)MyBitmaps.AlertsMode_Armed_32;
                                if (G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed)
                                {
                                    m_ToolStripButton_AlertStatus.Text = Properties.Resources.MainForm_Alerts_AlertsManuallyArmed;
                                }
                                else
                                {
                                    m_ToolStripButton_AlertStatus.Text = Properties.Resources.MainForm_Alerts_AlertsArmedViaScheduler;
                                }
                                m_ToolTip.SetToolTip(m_ToolStrip_Alerts, Properties.Resources.MainForm_Alerts_QualifyingAlertsWillBeSent);
                            }
                            else
                            {
                                m_ToolStripButton_AlertStatus.Image = (Image)MyBitmaps.AlertsMode_Disarmed_32;
                                m_ToolStripButton_AlertStatus.Text = Properties.Resources.MainForm_Alerts_AlertsNotArmed;
                                m_ToolTip.SetToolTip(m_ToolStrip_Alerts, Properties.Resources.MainForm_Alerts_NoAlertsWillBeSent);

                                // No camera is armed, yet the mode says manually armed, so the
                                // mode is put back to UsingSchedule to match the cameras.
                                if ((G.Scheduler != null) && (G.Scheduler.UserAssignedAlertsMode == UserAssignedAlertsMode.ManuallyArmed))
                                {
                                    m_bCountdownToManualAlertArmingActive = false;
                                    G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule;
                                }
                            }
                        }

                        // Runs on every successful lock, countdown or not.
                        UpdateAllDetectedButtonsAndTooltips();
                    }
                    catch (Exception X)
                    {
                        // Exceptions are logged with the declaring type and method name and then
                        // swallowed, so a failed refresh does not reach the event source.
                        string strMsg = String.Format(CultureInfo.InvariantCulture,
                                    "Unexpected exception in {0}.{1}:\r\n{2}",
                                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                                    X);
                        G.EvrotecEventLog.Write(LogLevel.Information, strMsg);
                    }
                    finally
                    {
                        // Released in finally, so an exception cannot leave the lock held and
                        // block later refreshes.
                        Monitor.Exit(m_Lock_UpdateSchedulerGui);
                    }
                }
            }
        }

        /// <summary>
        /// Clears both countdown flags and moves the arm time to now, so no countdown remains
        /// pending.
        /// </summary>
        public void ClearEventArmingCountdownFlags()
        {
            m_bCountdownToManualAlertArmingActive = false;
            m_bCountdownToEarlyEventFiringActive = false;
            m_dtCountdownArmTime = DateTime.Now;
        }

        #region PTC Section
        /// <summary>
        /// Sets the PTC operation label from any thread. Off the UI thread, it re-posts itself
        /// through Delegate_String. The label is written and force-repainted with Refresh only when
        /// the text actually changes, which avoids a redundant repaint on repeated identical
        /// updates.
        /// </summary>
        public void PTC_UpdateCurrentOperationText_ThreadSafe(string txt)
        {
            if (this.InvokeRequired)
            {
                Delegate_String del = new Delegate_String(PTC_UpdateCurrentOperationText_ThreadSafe);
                BeginInvoke(del, txt);
                return;
            }

            if (m_Label_PTC_CurrentOperation.Text != txt)
            {
                m_Label_PTC_CurrentOperation.Text = txt;
                m_Label_PTC_CurrentOperation.Refresh();
            }
        }

        private void m_Button_ProgramMode_Click(object sender, EventArgs e)
        {
        }

        private void m_Button_ProgramMode_Update()
        {
        }

        /// <summary>
        /// The PTC control's progress bar.
        /// </summary>
        public ProgressBar PTC_ProgressBar
        {
            // Returns the live control itself, so callers change the real bar.
            get
            {
                return m_ProgressBar_PTC;
            }
        }

        /// <summary>
        /// The PTC control's header text.
        /// </summary>
        public string PTC_TitleText
        {
            // Write-only, and the label is set with no marshaling, so callers must already be on
            // the UI thread.
            set
            {
                m_Label_PTC_Title.Text = value;
            }
        }

        /// <summary>
        /// Resets the PTC panel: hides the progress bar, restores the default title and passes
        /// empty text to TextToInfoPanel. It marshals to the UI thread like PTC_Show.
        /// </summary>
        public void PTC_InitForNewCamera()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(this.PTC_InitForNewCamera));
            }

            else
            {
                m_ProgressBar_PTC.Hide();
                m_Label_PTC_Title.Text = Properties.Resources.MainForm_SyriRenCameraTest;
                TextToInfoPanel(string.Empty, true, 1);
            }
        }

        /// <summary>
        /// Counterpart to PTC_InitForNewCamera: makes the progress bar visible again from any
        /// thread.
        /// </summary>
        public void PTC_Show()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(this.PTC_Show));
            }

            else
            {
                m_ProgressBar_PTC.Show();
            }
        }
        #endregion PTC Section

        /// <summary>
        /// Undefined is -1, outside the valid 0 to 2 range, so it cannot be confused with a real
        /// connection type.
        /// </summary>
        public enum NetworkConnectionTypes
        {
            Undefined = -1,
            SyriRenUSB = 0,
            OtherHomePlug = 1,
            NonHomePlug = 2
        }

        /// <summary>
        /// Declaration order does not follow the numbers: HID_TabPage_Advanced is 1000 although it
        /// is listed last among its group, and HID_Firewall_McAfeePrivacyService is 1523 inside the
        /// 2000-range firewall group. No two members share a value.
        /// </summary>
        public enum HelpIds
        {
            HID_Undefined = 0,
            HID_MainHelp = 1,

            HID_LiveMode = 1002,
            HID_SearchMode = 1006,
            HID_TabPage_Camera = 1004,
            HID_TabPage_Recording = 1005,
            HID_TabPage_Alerts = 1001,
            HID_TabPage_Online = 1003,
            HID_TabPage_Advanced = 1000,
            HID_CameraInfo = 1007,
            HID_DiskUsage = 1008,
            HID_PowerlineNetworkInfo = 1009,
            HID_RecordingSchedule = 1010,
            HID_FindNewCameras = 1011,
            HID_PasswordChange = 1012,
            HID_UpdateFirmware = 1013,

            HID_Firewall_Basics = 2001,
            HID_Firewall_Windows = 2002,
            HID_Firewall_Norton = 2003,
            HID_Firewall_McAfee = 2004,
            HID_Firewall_ZoneAlarm = 2005,
            HID_Firewall_BlackICE = 2006,
            HID_Firewall_WindowsOneCare = 2007,
            HID_Firewall_McAfeePrivacyService = 1523,
            HID_Firewall_McAfeeSecurityCenter = 2009,

            HID_ManagingMotionDetectionZones = 1501,
            HID_LiveVideoContextMenus = 1503,
            HID_QuickCameraOnAndOff = 1504,
            HID_DeletingACamera = 1505,
            HID_CreatingANewRecordingSchedule = 1506,
            HID_ProtectARecordedVideoSegment = 1507,
            HID_PrintingARecordedVideo = 1508,
            HID_PrintOrSaveARecordedVideo = 1509,
            HID_EmailRecordedVideo = 1510,
            HID_RemoteViewingOverview = 1511,
            HID_ChangeCameraNumber = 1512,
            HID_SettingMotionDetectionSensitivity = 1513,
            HID_CreatingCellPhoneAlerts = 1514,
            HID_RediscoveringCameras = 1515,
            HID_CheckForUpdates = 1516,
            HID_ChangingAutoRestartTime = 1517,
            HID_ViewingVideoUsingCycle = 1518,
            HID_DirectVsRelayMode = 1519,
            HID_ChangingCameraOrder = 1520,
            HID_ViewingVideoForAllCameras = 1521,
            HID_SendEmailDialog = 1522,

            HID_PlatinumFeaturesEnableDisable = 2101,
            HID_ScheduledAlerts = 2102,
            HID_DitigalPTZ = 2103,
            HID_NoMotionAlerts = 2104,
            HID_DesktopPopupAlerts = 2105,
            HID_OnlineVideoStorage = 2106,
            HID_PasswordLockWiCC = 2107,
            HID_ManualAlertProperties = 2108,
            HID_ArmEventEarlyProperties = 2109,
            HID_ScheduleEventProperties = 2110,
            HID_EmailSetup = 2111,
            HID_CameraAlertOptions = 2112,
            HID_UploadAndProtectVideos = 2113,
            HID_RemotelyViewRecordedVideo = 2114,

            //Misc
            HID_AdapterConflictingIpAddress = 5678
        }

        /// <summary>
        /// The two phase delegates have identical signatures but are distinct types, so a handler
        /// for one phase cannot be assigned where the other is expected.
        /// </summary>
        public delegate void ModeChangeEvent_Phase1(DvssModes m);
        public delegate void ModeChangeEvent_Phase2(DvssModes m);

        /// <summary>
        /// Delegate shapes used with BeginInvoke to carry arguments to the UI thread;
        /// Delegate_String is the one PTC_UpdateCurrentOperationText_ThreadSafe uses.
        /// </summary>
        private delegate void Delegate_Control_String(Control c, string s);
        private delegate void Delegate_String(string s);
        private delegate void Delegate_ComputeBoldedDates_UpdateGui(List<DateTime> d);
        private delegate void Delegate_DateTime(DateTime dt);
        private delegate void Delegate_Bool(bool b2);

        /// <summary>
        /// Public variant with the text, clear flag and seconds-to-live argument names; Delegate3
        /// below is a private type with the same parameter types.
        /// </summary>
        public delegate void Delegate_String_Bool_SByte(string text, bool bClear, sbyte s8SecondsToLive);
        private delegate void Delegate3(string text, bool bClear, sbyte s8TimeToLive);
        private delegate void DateTimeParameterDelegate(DateTime dt);

        /// <summary>
        /// Undefined is 0, so default(DayOrNight) and an unassigned field read as Undefined.
        /// </summary>
        private enum DayOrNight : int
        {
            Undefined = 0,
            Is_Daylight = 1,
            Is_NightTime = 2,
        }

        /// <summary>
        /// Only the first member is numbered; the rest follow implicitly as 1 to 8, with Cancel =
        /// 8. Inserting or reordering members shifts every later value.
        /// </summary>
        private enum CamButtonMenuItem : int
        {
            CameraProperties = 0,
            RecordedVideo,
            RecordingSchedule,
            VideoConnectionStats,
            RecordingStats,
            PlaybackStats,

            ChangeCameraDescription,
            ChangeCameraNumber,

            Cancel
        }
    }
}
