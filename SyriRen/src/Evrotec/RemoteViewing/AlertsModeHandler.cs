/*
 * Translates remote requests into changes of the system's alerting mode. Get reads the scheduler
 * drop-down entries from the main form and reports each entry's text and action name, taking the
 * first entry as the active mode. Set parses an action name into a RemoteAction, clears any
 * pending arming countdown, then arms manually, fires the next arm event early, or disarms through
 * the scheduler and main form. After any parsed action it refreshes the scheduler status shown in
 * the GUI.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using SyriRen.Evrotec.XMPP;

namespace SyriRen.Evrotec.RemoteViewing
{
    public class AlertsModeHandler
    {
        /// <summary>
        /// Both arguments must be non-null on entry, even though ActiveAlertsMode is overwritten.
        /// Entries are appended without clearing, so reusing one list adds the modes a second time.
        /// </summary>
        public static AlertsModeGetResult Get(ref List<KeyValuePair<string, string>> ValidAlertsModes,
            ref string ActiveAlertsMode)
        {
            if ((ValidAlertsModes == null) || (ActiveAlertsMode == null))
            {
                G.EvrotecEventLog.Write(Logging.LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture,
                        "AlertsModeHandler.Get: null argument passed in.  Returning UnexpectedError."));
                return AlertsModeGetResult.UnexpectedError;
            }

            List<Evrotec.CMainForm.DropDownMenuItemInfo> menuItemInfoSet = G.MainForm.GetSchedulerDropDownInfo_Remote();
            // Assumes the drop-down info holds at least one item.
            ActiveAlertsMode = menuItemInfoSet[0].Action.ToString(); // per the function spec, currently-selected item is first in the list.
            foreach (var item in menuItemInfoSet)
            {
                ValidAlertsModes.Add(new KeyValuePair<string, string>(item.Text, item.Action.ToString()));
            }

            G.EvrotecEventLog.Write(Logging.LogLevel.Loud,
                string.Format(CultureInfo.InvariantCulture, "AlertsModeHandler.Get: Got alert settings."));
            return AlertsModeGetResult.Success;
        }

        public static AlertsModeSetResult Set(string NewActiveAlertsMode)
        {
            Scheduler.CScheduleEvent InstantArmEvent;

            if (string.IsNullOrEmpty(NewActiveAlertsMode))
            {
                G.EvrotecEventLog.Write(Logging.LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "AlertsModeHandler.Set: Null or empty argument error"));
                return AlertsModeSetResult.NullOrEmptyArg;
            }

            CMainForm.RemoteAction newAlertSetting;
            try
            {
                // Name matching is case-sensitive, so "Arm_Manual" parses but "arm_manual" throws
                // ArgumentException, which is caught below.
                newAlertSetting = (CMainForm.RemoteAction) Enum.Parse(typeof (CMainForm.RemoteAction), NewActiveAlertsMode);
            }
            catch (ArgumentException)
            {
                G.EvrotecEventLog.Write(Logging.LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "{0} System.ArgumentException, argument was {1}",
                        MethodBase.GetCurrentMethod().Name, NewActiveAlertsMode));
                return AlertsModeSetResult.InputArgInvalid;
            }
            if (!Enum.IsDefined(typeof (CMainForm.RemoteAction), newAlertSetting))
            {
                G.EvrotecEventLog.Write(Logging.LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "{0} undefined RemoteAction, argument was {1}",
                        MethodBase.GetCurrentMethod().Name, NewActiveAlertsMode));
                return AlertsModeSetResult.InputArgInvalid;
            }


            G.MainForm.ClearEventArmingCountdownFlags();                                    // clear out any arming notice that's about to happen
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}, received RemoteAction {1}",
                MethodBase.GetCurrentMethod().Name, newAlertSetting), false);

            switch (newAlertSetting)
            {
                case CMainForm.RemoteAction.Arm_Manual:
                    // Ends any scheduled event that is running before the mode becomes
                    // ManuallyArmed, so the new arming is not mixed with it, and then checks
                    // whether an event should fire now.
                    G.Scheduler.TerminateSchedulerEvent(null);
                    G.Scheduler.UserAssignedAlertsMode = Evrotec.Scheduler.UserAssignedAlertsMode.ManuallyArmed;
                    G.Scheduler.ProcessEventsForCurrentTime();                              // does any armed event get fired for the current time?
                    break;
                case CMainForm.RemoteAction.ArmNextEventEarly:
                    // Only events of the ArmOrNoMotionAlert kind are eligible. The mode is set
                    // back to UsingSchedule before the event fires.
                    InstantArmEvent = G.Scheduler.GetNextEvent(Scheduler.CScheduleEvent.ScheduleEvents.ArmOrNoMotionAlert);
                    if (InstantArmEvent != null && G.Scheduler != null)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Event armed early by remote user"),false);
                        G.Scheduler.UserAssignedAlertsMode = SyriRen.Evrotec.Scheduler.UserAssignedAlertsMode.UsingSchedule;
                        G.Scheduler.FireSchedulerEvent(InstantArmEvent);
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Remote user attempted early event arm, but no event found"), true);
                    }
                    break;
                case CMainForm.RemoteAction.Disarm_Manual:
                // Both disarm requests take the same path through DisarmAlerts.
                case CMainForm.RemoteAction.DisarmActiveEvent:
                    G.MainForm.DisarmAlerts();
                    break;
                case CMainForm.RemoteAction.DoNothing:                                      // no-op
                    break;
            }

            // This runs for every parsed action, DoNothing included. Success is returned even when
            // no early event was found, and that case is only written to the event log.
            G.MainForm.UpdateSchedulerGuiStatus();

            return AlertsModeSetResult.Success;
        }
    }
}
