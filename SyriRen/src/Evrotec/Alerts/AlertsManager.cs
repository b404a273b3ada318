/*
 * Turns camera, remote-viewing and scheduler events into user alerts: a stacked desktop
 * notification window, a sound, and an optional external program launch, each gated by a global
 * switch and by per-alert-type settings. Initialize subscribes the static handlers, which classify
 * each event, pick the matching AlertTypeSettings from the site table or from the per-camera table
 * keyed by MAC address, and call the shared display, sound and run helpers. Camera disappearance
 * goes through a one-shot timer and two candidate lists, so only cameras gone longer than ten
 * seconds raise an alert, and their return raises a matching one. Settings persist through
 * SaveState and RestoreState as positional colon-separated lines, so both must change together.
 * All state is static and is touched from event, timer and per-window threads, with some of it
 * guarded by separate locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MindFusion.Scheduling;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.Scheduler;
using Syriren.Core.Attributes;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;
using SyriRen.Evrotec.XMPP;

namespace SyriRen.Evrotec.Alerts
{
    /// <summary>
    ///     Primary class controlling the strategy for how to display alerts, including
    ///     dialog windows, sound bites, launching external applications, and anything else
    ///     deemed useful.
    /// </summary>
    /// <remarks>
    ///     The alert manager represents many features outside the sphere of VMS. Initially, this
    ///     class was largely added to facilitate user feedback regarding SyriRen Online, but that
    ///     coverage has expanded to include events occurring locally.
    /// </remarks>
    public class AlertsManager
    {
        #region Fields

        /// <summary>
        /// Minus one millisecond is the value System.Threading.Timer.Change takes as "never": as
        /// the period it keeps the missing-camera timer one-shot, and as the due time it stops the
        /// timer.
        /// </summary>
        private static readonly TimeSpan _infiniteTimeSpan = new TimeSpan(0, 0, 0, 0, -1);
        /// <summary>
        /// How long a camera must stay out of DetectedAndReady before the not-detected alert fires;
        /// it is also the default wait handed to FindNextTimeOutForExistingCameraGoneMissingCheck.
        /// </summary>
        private static readonly TimeSpan _cameraMissingAlertThreshold = new TimeSpan(0, 0, 10);
        /// <summary>
        /// Floor for the computed timer wait, so a candidate that is already due is checked again
        /// one second later instead of with a zero or negative due time.
        /// </summary>
        private static readonly TimeSpan _minimumNextExistingCameraGoneMissingCheck = new TimeSpan(0, 0, 1);
        /// <summary>
        /// Set at the end of Initialize and cleared by Uninitialize; it only stops Initialize from
        /// subscribing the handlers twice.
        /// </summary>
        private static bool m_initialized = false;
        /// <summary>
        /// MACs of camera objects created since startup that have not yet reached DetectedAndReady.
        /// The first ready discovery of such a MAC is reported as a new camera and removes it;
        /// later discoveries count as existing cameras.
        /// </summary>
        private static StringCollection m_newCameras = new StringCollection();
        /// <summary>
        /// MACs that entered NotDetected and are waiting for the timer to decide whether they
        /// stayed away past the threshold. Guarded by m_camerasGoneMissingLock.
        /// </summary>
        private static StringCollection m_camerasGoneMissingAlertCandidates = new StringCollection();
        /// <summary>
        /// MACs the timer callback has already judged missing; when one comes back ready it is
        /// removed and the after-missing alert fires. Guarded by m_camerasGoneMissingLock.
        /// </summary>
        private static StringCollection m_camerasGoneMissingThatNeedAlert = new StringCollection();
        /// <summary>
        /// Last LastDiscoveryStateChangeTime seen per MAC. A discovery event whose camera still
        /// carries the stored time is treated as a repeat and ignored. The table is locked on
        /// itself.
        /// </summary>
        private static Dictionary<string, DateTime> m_camerasLastDiscoveryStateChange =
            new Dictionary<string, DateTime>();

        /// <summary>
        /// Lock object for both missing-camera lists and for re-arming the timer, so the list
        /// contents and the timer schedule change together.
        /// </summary>
        private static object m_camerasGoneMissingLock = new object();
        /// <summary>
        /// One-shot timer that drives CheckForExistingCameraGoneMissingCallback. Initialize creates
        /// it idle, and it only runs after a Change call made when a camera goes missing.
        /// </summary>
        private static System.Threading.Timer m_camerasGoneMissingTimer = null;
        /// <summary>
        /// Stored user choices behind the three global switches. The public getters combine each
        /// with IsDesktopAlertsEnabled, so these fields alone do not decide whether output is
        /// suppressed.
        /// </summary>
        private static bool m_disableAllNotificationWindows = false;
        private static bool m_muteAllSounds = false;
        private static bool m_disableAllApplicationAlerts = false;
        /// <summary>
        /// Set when a disconnection alert fires and cleared when the matching reconnection alert
        /// fires, so each reconnection alert follows an earlier disconnection alert.
        /// </summary>
        private static bool m_alertOnRemoteViewingReconnection = false;
        /// <summary>
        /// False until the first registered-products change after a login has been seen; that first
        /// change is swallowed and only later ones raise an alert.
        /// </summary>
        private static bool m_receivedFirstRegisteredProductsAfterLogin = false;
        /// <summary>
        /// Set when a successful response arrives while still in the pre-login state, so the
        /// reconnection check is repeated once the login status reaches Connected_LoggedIn.
        /// </summary>
        private static bool m_triggerRemoteViewingReconnectionAlertOnLoginStatusConnected = false;
        /// <summary>
        /// Start of the ten-second quiet period during which the new-camera, connection, scheduler
        /// and registered-products alerts return early. Left at MinValue it suppresses nothing,
        /// since Now minus MinValue is far above ten seconds.
        /// </summary>
        private static DateTime m_initializedTime = DateTime.MinValue;
        /// <summary>
        /// Site-wide settings per alert type, filled with defaults by the static constructor.
        /// Triggers index this table directly, so every type they use needs an entry here.
        /// </summary>
        private static Dictionary<AlertType, AlertTypeSettings> m_siteAlertSettings =
            new Dictionary<AlertType, AlertTypeSettings>();

        /// <summary>
        /// Per-camera settings keyed by MAC address. EnsureCameraAlertSettingsInitialized creates
        /// each inner table with only MotionDetected; a restored file can add more types.
        /// </summary>
        private static Dictionary<string, Dictionary<AlertType, AlertTypeSettings>> m_cameraAlertSettings =
            new Dictionary<string, Dictionary<AlertType, AlertTypeSettings>>();

        /// <summary>
        /// Parameters of the notification windows currently open, locked on itself. The last entry
        /// is the window a new notification stacks on top of, and each entry is removed when its
        /// window closes.
        /// </summary>
        private static List<NotificationWindowParameters> m_currentNotificationWindows =
            new List<NotificationWindowParameters>();

        /// <summary>
        /// Lowest vertical offset above the working-area bottom that is known to be free for the
        /// next window. It is raised as windows are placed and lowered when a window below it
        /// closes.
        /// </summary>
        private static int m_lowestAvailableNotificationWindowOffset = 0;

        /// <summary>
        /// Raised with a null sender when a property setter actually changes the matching stored
        /// flag; RestoreState writes the fields directly and raises nothing.
        /// </summary>
        public static event EventHandler DisableAllNotificationWindowsChanged;
        public static event EventHandler MuteAllSoundsChanged;
        public static event EventHandler DisableAllApplicationAlertsChanged;

        /// <summary>
        /// Time of the last protected-status notification, and the minimum gap between two of them;
        /// both are shared by all cameras.
        /// </summary>
        private static DateTime m_lastNotifyWindow = DateTime.MinValue;
        private static TimeSpan m_maxNotifyFrequency = new TimeSpan(0, 0, 5);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds the default site settings before any other member runs, so the MotionDetected
        /// entry that new per-camera settings are cloned from always exists.
        /// </summary>
        static AlertsManager()
        {
            IntializeDefaultSiteAlertSettings();
        }

        #endregion Constructors

        #region Methods and Properties

        /// <summary>
        /// Subscribes to the remote-viewing, camera-manager and scheduler events and creates the
        /// missing-camera timer. The Timer constructor that takes only a callback leaves the due
        /// time and period infinite, so nothing runs until a camera goes missing. G.RemoteViewing,
        /// G.CameraMgr and G.Scheduler must already exist here, since they are used without null
        /// checks.
        /// </summary>
        public static void Initialize()
        {
            // A repeated call returns here while m_initialized is still set, so no handler is
            // attached twice.
            if (m_initialized) return;

            m_camerasGoneMissingTimer = new System.Threading.Timer(new TimerCallback(CheckForExistingCameraGoneMissingCallback));

            G.RemoteViewing.OnRVLoginStatusChanged +=
                new EventHandler(RemoteViewing_LoginStatusChanged);
            G.RemoteViewing.OnRVStreamingStatusChanged +=
                new EventHandler<StreamingStatusEventArgs>(RemoteViewing_OnRVStreamingStatusChanged);
            G.RemoteViewing.OnRVLastResultTypeChanged +=
                new EventHandler(RemoteViewing_OnRVLastResultTypeChanged);
            G.RemoteViewing.OnRVRegisteredProductsChanged +=
                new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);

            // Camera handlers are attached before settings are completed, so camera objects
            // created from now on are recorded by CameraMgr_OnCameraObjectCreated; the call below
            // covers cameras that existed earlier.
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged +=
                new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            G.CameraMgr.OnAnyCameraMinimumMotionDetectedForRecording +=
                new EventHandler<CCamera.MotionDetectedEventArgs>(
                    CameraMgr_OnAnyCameraMinimumMotionDetectedForRecording);
            G.CameraMgr.OnAnySegmentProtectedStatusChanged +=
                new CCameraMgr.AnySegmentProtectedStatusChangedEvent(CameraMgr_OnAnySegmentProtectedStatusChanged);
            G.CameraMgr.OnSustainedLiveVideoOverloadChanged +=
                new CCameraMgr.SustainedLiveVideoOverloadEvent(CameraMgr_OnSustainedLiveVideoOverloadChanged);
            G.CameraMgr.OnCameraObjectCreated +=
                new CCameraMgr.CameraObjectCreatedEvent(CameraMgr_OnCameraObjectCreated);
            G.CameraMgr.OnCameraObjectDestroyed +=
                new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);

            G.Scheduler.OnSchedulerEvent += Scheduler_OnSchedulerEvent;

            // Cameras made and found before these handlers were registered get their settings here
            EnsureCameraAlertSettingsForAllCameras();
            // Recording the time here starts the ten-second quiet period that suppresses startup
            // alerts; RestoreState restarts it.
            m_initializedTime = DateTime.Now;
            m_initialized = true;
        }

        /// <summary>
        /// Stops the timer and detaches every handler Initialize attached. Removing a handler with
        /// a new delegate works because delegates compare equal when their target and method match.
        /// The camera lists, the settings and m_initializedTime are left as they are, so a later
        /// Initialize resumes with that state.
        /// </summary>
        public static void Uninitialize()
        {
            m_initialized = false;

            // Disposing and nulling the timer makes the discovery handler and the timer callback
            // skip their Change calls, since both test it for null.
            if (m_camerasGoneMissingTimer != null)
            {
                m_camerasGoneMissingTimer.Dispose();
                m_camerasGoneMissingTimer = null;
            }

            if (G.RemoteViewing != null)
            {
                G.RemoteViewing.OnRVLoginStatusChanged -=
                    new EventHandler(RemoteViewing_LoginStatusChanged);
                G.RemoteViewing.OnRVStreamingStatusChanged -=
                    new EventHandler<StreamingStatusEventArgs>(RemoteViewing_OnRVStreamingStatusChanged);
                G.RemoteViewing.OnRVLastResultTypeChanged -=
                    new EventHandler(RemoteViewing_OnRVLastResultTypeChanged);
                G.RemoteViewing.OnRVRegisteredProductsChanged -=
                    new EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
            }

            if (G.CameraMgr != null)
            {
                G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -=
                    new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
                G.CameraMgr.OnAnyCameraMinimumMotionDetectedForRecording -=
                    new EventHandler<CCamera.MotionDetectedEventArgs>(
                        CameraMgr_OnAnyCameraMinimumMotionDetectedForRecording);
                G.CameraMgr.OnAnySegmentProtectedStatusChanged -=
                    new CCameraMgr.AnySegmentProtectedStatusChangedEvent(
                        CameraMgr_OnAnySegmentProtectedStatusChanged);
                G.CameraMgr.OnSustainedLiveVideoOverloadChanged -=
                    new CCameraMgr.SustainedLiveVideoOverloadEvent(CameraMgr_OnSustainedLiveVideoOverloadChanged);
                G.CameraMgr.OnCameraObjectCreated -=
                    new CCameraMgr.CameraObjectCreatedEvent(CameraMgr_OnCameraObjectCreated);
                G.CameraMgr.OnCameraObjectDestroyed -=
                    new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);
            }

            if (G.Scheduler != null)
            {
                G.Scheduler.OnSchedulerEvent -= Scheduler_OnSchedulerEvent;
            }
        }

        /// <summary>
        /// Returns the live dictionary itself, so callers that change it change what the triggers
        /// use and what SaveState writes.
        /// </summary>
        public static Dictionary<AlertType, AlertTypeSettings> SiteAlertSettings
        {
            get { return m_siteAlertSettings; }
        }

        /// <summary>
        /// The same live dictionary the triggers read; the outer key is the camera MAC address and
        /// the inner one the alert type.
        /// </summary>
        public static Dictionary<string, Dictionary<AlertType, AlertTypeSettings>> CameraAlertSettings
        {
            get { return m_cameraAlertSettings; }
        }

        /// <summary>
        /// Property for globally disabling alert windows
        /// </summary>
        public static bool DisableAllNotificationWindows
        {
            // Reports disabled whenever desktop alerts are not enabled, whatever the stored flag
            // says.
            get
            {
                return
                    !IsDesktopAlertsEnabled
                    || m_disableAllNotificationWindows;
            }
            // Only a real change to the stored flag does anything. Turning windows back on (false)
            // without desktop alerts enabled throws UnauthorizedAccessException, while turning
            // them off is always accepted. Example: the stored flag is false and the entitlement
            // is missing; the getter reads true, but setting false matches the stored value, so
            // there is no exception and no event.
            set
            {
                if (value != m_disableAllNotificationWindows)
                {
                    if (value == false && !IsDesktopAlertsEnabled)
                    {
                        throw new UnauthorizedAccessException("A SyriRen Platinum subscription is required for this feature.");
                    }

                    m_disableAllNotificationWindows = value;
                    // The switch is static, so the event is raised through Utilities.EventHelper
                    // with a null sender.
                    Utilities.EventHelper.FireEventAsync<EventHandler, EventArgs>(DisableAllNotificationWindowsChanged, 
                                                                        null, 
                                                                        EventArgs.Empty, 
                                                                        G.EvrotecEventLog);
                }
            }
        }

        /// <summary>
        /// Property for globally disabling alert sound bites
        /// </summary>
        public static bool MuteAllSounds
        {
            // Same rule as the window switch: sounds read as muted whenever desktop alerts are not
            // enabled.
            get
            {
                return
                    !IsDesktopAlertsEnabled
                    || m_muteAllSounds;
            }
            // Same rule as the window switch: nothing happens unless the stored flag changes,
            // unmuting without the entitlement throws, and MuteAllSoundsChanged is raised on a
            // real change.
            set
            {
                if (value != m_muteAllSounds)
                {
                    if (value == false && !IsDesktopAlertsEnabled)
                    {
                        throw new UnauthorizedAccessException("A SyriRen Platinum subscription is required for this feature.");
                    }

                    m_muteAllSounds = value;
                    Utilities.EventHelper.FireEventAsync<EventHandler, EventArgs>(MuteAllSoundsChanged, 
                                                                        null, 
                                                                        EventArgs.Empty, 
                                                                        G.EvrotecEventLog);
                }
            }
        }

        /// <summary>
        /// Property for globally disabling launching applications
        /// </summary>
        public static bool DisableAllApplicationAlerts
        {
            // Same rule again: application launches read as disabled whenever desktop alerts are
            // not enabled.
            get
            {
                return
                    !IsDesktopAlertsEnabled
                    || m_disableAllApplicationAlerts;
            }
            // Re-enabling launches without the entitlement throws; a real change raises
            // DisableAllApplicationAlertsChanged.
            set
            {
                if (value != m_disableAllApplicationAlerts)
                {
                    if (value == false && !IsDesktopAlertsEnabled)
                    {
                        throw new UnauthorizedAccessException("A SyriRen Platinum subscription is required for this feature.");
                    }

                    m_disableAllApplicationAlerts = value;
                    Utilities.EventHelper.FireEventAsync<EventHandler, EventArgs>(DisableAllApplicationAlertsChanged, 
                                                                        null, 
                                                                        EventArgs.Empty, 
                                                                        G.EvrotecEventLog);
                }
            }
        }

        /// <summary>
        /// True only when G.RemoteViewing exists and reports the flag read here. Otherwise all
        /// three global switches read as disabled and none of them can be turned back on.
        /// </summary>
        public static bool IsDesktopAlertsEnabled
        {
            get
            {
                return G.RemoteViewing != null && G.RemoteViewing.IsPlatinum;
            }
        }

        /// <summary>
        /// Sums the notification flags of several alert types into one tri-state check box value:
        /// all on gives Checked, all off gives Unchecked, a mix gives Indeterminate. A null table,
        /// a null array or an empty array counts nothing and gives Unchecked. Each listed type must
        /// have an entry, since the dictionary indexer throws on a missing key. Example: the three
        /// discovery types with two of them enabled give countEnabled 2 and countUnenabled 1, so
        /// the result is Indeterminate.
        /// </summary>
        private static CheckState AreNotificationsEnabled(Dictionary<AlertType, AlertTypeSettings> settings, AlertType[] alertTypes)
        {
            int countEnabled = 0;
            int countUnenabled = 0;

            if (settings != null && alertTypes != null)
            {
                foreach (AlertType alertType in alertTypes)
                {
                    if (settings[alertType].EnableNotificationAlert)
                    {
                        ++countEnabled;
                    }
                    else
                    {
                        ++countUnenabled;
                    }
                }
            }

            if (countEnabled != 0 && countUnenabled != 0)
            {
                return CheckState.Indeterminate;
            }
            else if (countEnabled != 0)
            {
                return CheckState.Checked;
            }

            return CheckState.Unchecked;
        }

        /// <summary>
        /// Sets the notification flag on each listed type and leaves the sound and application
        /// flags alone. Null arguments make it do nothing, and a type missing from the table
        /// throws.
        /// </summary>
        private static void EnableNotifications(bool enable, Dictionary<AlertType, AlertTypeSettings> settings, AlertType[] alertTypes) 
        {
            if (settings != null && alertTypes != null)
            {
                foreach (AlertType alertType in alertTypes)
                {
                    settings[alertType].EnableNotificationAlert = enable;
                }
            }
        }

        /// <summary>
        /// Per-camera state of the MotionDetected notification. Settings are created first if
        /// missing, so a known MAC always gets a real answer, and the ContainsKey check only
        /// matters if creation did not add it.
        /// </summary>
        public static CheckState IsMotionDetectedNotificationEnabled(string macAddress)
        {
            EnsureCameraAlertSettingsInitialized(macAddress);

            if (m_cameraAlertSettings.ContainsKey(macAddress))
            {
                return AreNotificationsEnabled(m_cameraAlertSettings[macAddress], new AlertType[]
                        { AlertType.MotionDetected });
            }

            return CheckState.Unchecked;
        }

        /// <summary>
        /// Changes only this camera's MotionDetected copy; the site-wide MotionDetected entry and
        /// the other cameras keep their values.
        /// </summary>
        public static void EnableMotionDetectedNotification(string macAddress, bool enable)
        {
            EnsureCameraAlertSettingsInitialized(macAddress);

            if (m_cameraAlertSettings.ContainsKey(macAddress))
            {
                EnableNotifications(enable, m_cameraAlertSettings[macAddress], new AlertType[]
                        { AlertType.MotionDetected });
            }
        }

        /// <summary>
        /// Site-level group for camera discovery. ExistingCameraDiscovered is not part of the
        /// group, so its all-off defaults are not changed by this switch. The same three types must
        /// stay listed in EnableCameraDiscoveryNotification for the check box read here to match
        /// what is written there.
        /// </summary>
        public static CheckState IsCameraDiscoveryNotificationEnabled()
        {
            return AreNotificationsEnabled(m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.NewCameraDiscovered, 
                        AlertType.ExistingCameraNotDetected, 
                        AlertType.ExistingCameraDiscoveredAfterMissing });
        }

        public static void EnableCameraDiscoveryNotification(bool enable)
        {
            EnableNotifications(enable, m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.NewCameraDiscovered, 
                        AlertType.ExistingCameraNotDetected, 
                        AlertType.ExistingCameraDiscoveredAfterMissing });
        }

        /// <summary>
        /// Begin and end scheduler alerts are read and switched together as one group.
        /// </summary>
        public static CheckState IsScheduleItemNotificationEnabled()
        {
            return AreNotificationsEnabled(m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.SchedulerEventBegin, 
                        AlertType.SchedulerEventEnd });
        }

        public static void EnableScheduleItemNotification(bool enable)
        {
            EnableNotifications(enable, m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.SchedulerEventBegin, 
                        AlertType.SchedulerEventEnd });
        }

        /// <summary>
        /// Groups the live and recorded start and stop alerts under one check box; the list must
        /// match EnableRemoteViewingNotification.
        /// </summary>
        public static CheckState IsRemoteViewingNotificationEnabled()
        {
            return AreNotificationsEnabled(m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.LiveRemoteViewingStarted, 
                        AlertType.LiveRemoteViewingStopped, 
                        AlertType.RecordedRemoteViewingStarted, 
                        AlertType.RecordedRemoteViewingStopped });
        }

        public static void EnableRemoteViewingNotification(bool enable)
        {
            EnableNotifications(enable, m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.LiveRemoteViewingStarted, 
                        AlertType.LiveRemoteViewingStopped, 
                        AlertType.RecordedRemoteViewingStarted, 
                        AlertType.RecordedRemoteViewingStopped });
        }

        /// <summary>
        /// Groups the remaining remote alert types; the list must match
        /// EnableOtherRemoteNotifications so both sides cover the same types.
        /// </summary>
        public static CheckState IsOtherRemoteNotificationsEnabled()
        {
            return AreNotificationsEnabled(m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.CameraSettingsChangedRemotely, 
                        AlertType.OnlineStoredVideoDeletedRemotely,
                        AlertType.RegisteredProductsChanged, 
                        AlertType.RemoteViewingUnexpectedDisconnection, 
                        AlertType.RemoteViewingReconnectionAfterDisconnection });
        }

        public static void EnableOtherRemoteNotifications(bool enable)
        {
            EnableNotifications(enable, m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.CameraSettingsChangedRemotely, 
                        AlertType.OnlineStoredVideoDeletedRemotely,
                        AlertType.RegisteredProductsChanged, 
                        AlertType.RemoteViewingUnexpectedDisconnection, 
                        AlertType.RemoteViewingReconnectionAfterDisconnection });
        }

        /// <summary>
        /// Groups the local quota and overload alerts, which are site-wide only; the list must
        /// match EnableOtherLocalNotifications.
        /// </summary>
        public static CheckState IsOtherLocalNotificationsEnabled()
        {
            return AreNotificationsEnabled(m_siteAlertSettings, new AlertType[]
                    { 
                        AlertType.HitLocalQuotaSinceChange,
                        AlertType.OverloadStateEnter,
                        AlertType.OverloadStateExit});
        }

        public static void EnableOtherLocalNotifications(bool enable)
        {
            EnableNotifications(enable, m_siteAlertSettings, new AlertType[] 
                    { 
                        AlertType.HitLocalQuotaSinceChange,
                        AlertType.OverloadStateEnter,
                        AlertType.OverloadStateExit});
        }

        /// <summary>
        /// Reads the settings back in the order SaveState writes them. Each value comes from the
        /// next line through CPers.GetParamsFromNextLine and arrives in sS. Files older than format
        /// 2.0.20 skip the whole block and keep the defaults. Most conversions are wrapped, so a
        /// value that fails to parse leaves the current one in place. The layout is positional, so
        /// adding, removing or reordering a field needs the same change here, in SaveState and in
        /// the version checks.
        /// </summary>
        public static void RestoreState(StreamReader sr)
        {
            if (CPers.CompareFileVersionToVersion(2, 0, 20) >= 0)
            {
                string paramLbl, paramCmd, itemParam, sS;
                // Restore m_disableAllNotificationWindows
                if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                {
                    try
                    {
                        m_disableAllNotificationWindows = Convert.ToBoolean(sS, CultureInfo.InvariantCulture);
                    }
                    catch (Exception) { }
                }

                // Restore m_muteAllSounds
                if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                {
                    try
                    {
                        m_muteAllSounds = Convert.ToBoolean(sS, CultureInfo.InvariantCulture);
                    }
                    catch (Exception) { }
                }

                // Restore m_disableAllApplicationAlerts
                if (CPers.CompareFileVersionToVersion(2, 0, 29) >= 0)
                {
                    // The application-alert switch is only present from format 2.0.29, so older
                    // files go straight from the sound flag to the site count.
                    if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                    {
                        try
                        {
                            m_disableAllApplicationAlerts = Convert.ToBoolean(sS, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }
                    }
                }

                // Files from 2.0.20 up to but not including 2.0.22 always come back with windows
                // and sounds enabled, whatever they stored.
                if (CPers.CompareFileVersionToVersion(2, 0, 22) < 0)
                {
                    m_disableAllNotificationWindows= false;
                    m_muteAllSounds = false;
                }

                // Restore m_siteAlertSettings
                {
                    // Count of site entries. If its line is missing or does not parse, the count
                    // stays 0 and no site entries are read.
                    int count = 0;
                    if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                    {
                        try
                        {
                            count = Convert.ToInt32(sS, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }
                    }

                    RestoreState_AlertSettings(sr, m_siteAlertSettings, count);
                }
            
                // Restore m_cameraAlertSettings
                {
                    int count = 0;
                    if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                    {
                        count = Convert.ToInt32(sS, CultureInfo.InvariantCulture);
                    }

                    // Each camera record is its MAC line, then that camera's entry count, then the
                    // entries. The camera's table is created from site defaults before the entries
                    // are applied, so types absent from the file keep their defaults.
                    for (int i = 0; i < count; ++i)
                    {
                        string macAddress = string.Empty;
                        if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                        {
                            macAddress = sS;
                        }

                        // Creates the camera's table if needed, so the indexer on the next line
                        // finds it.
                        EnsureCameraAlertSettingsInitialized(macAddress);
                        Dictionary<AlertType, AlertTypeSettings> alertSettings = m_cameraAlertSettings[macAddress];

                        int alertSettingsCount = 0;
                        if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                        {
                            try
                            {
                                alertSettingsCount = Convert.ToInt32(sS, CultureInfo.InvariantCulture);
                            }
                            catch (Exception) { }
                        }

                        RestoreState_AlertSettings(sr, alertSettings, alertSettingsCount);
                    }
                }
            }

            // Perform some sanity verification
            EnsureCameraAlertSettingsForAllCameras();

            // Reset the initialized time after restoring alerts
            m_initializedTime = DateTime.Now;
        }

        /// <summary>
        /// Reads count entries into alertSettings, updating existing AlertTypeSettings objects in
        /// place and adding new ones for types not yet present. Each entry holds the type, the
        /// notification, sound and run-app flags and the sound id, then, depending on the file
        /// version, the application path and arguments and a list of extended parameters.
        /// </summary>
        private static void RestoreState_AlertSettings(StreamReader sr, Dictionary<AlertType, AlertTypeSettings> alertSettings, int count)
        {
            string paramLbl, paramCmd, itemParam, sS;
            for (int i = 0; i < count; ++i)
            {
                // Falls back to MotionDetected when the type line is missing or does not parse, so
                // the values of such an entry are applied to the MotionDetected settings.
                AlertType alertType = AlertType.MotionDetected;
                if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                {
                    try
                    {
                        alertType = (AlertType) Enum.Parse(typeof (AlertType), sS);
                    }
                    catch (Exception) { }
                }

                AlertTypeSettings settings;
                if (alertSettings.ContainsKey(alertType))
                {
                    settings = alertSettings[alertType];
                }
                else
                {
                    settings = new AlertTypeSettings();
                    alertSettings[alertType] = settings;
                }

                if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                {
                    try
                    {
                        settings.EnableNotificationAlert = Convert.ToBoolean(sS, CultureInfo.InvariantCulture);
                    }
                    catch (Exception) { }
                }

                // The sound flag is held until the sound has been chosen and is assigned only
                // then, so whatever the Sound assignment does, the stored flag is the one that
                // remains.
                bool soundWasEnabled = true;
                if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                {
                    try
                    {
                        soundWasEnabled = Convert.ToBoolean(sS, CultureInfo.InvariantCulture);
                    }
                    catch (Exception) { }
                }

                if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                {
                    settings.EnableRunAppAlert = Convert.ToBoolean(sS, CultureInfo.InvariantCulture);
                }

                string alertSoundId = null;
                if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                {
                    alertSoundId = sS;
                }

                // Choosing the sound: before 2.0.23 no id was stored, so the site sound for the
                // type is used, which is a no-op when restoring the site table itself. From 2.0.23
                // a known id wins; an unknown or empty id makes a per-camera entry take the site
                // sound, while a site entry keeps its default sound.
                if (CPers.CompareFileVersionToVersion(2, 0, 23) < 0)
                {
                    if (m_siteAlertSettings.ContainsKey(alertType))
                    {
                        // Prior to version 2.0.23, Alert Sounds were not persisted, so copy from Site Settings
                        settings.Sound = m_siteAlertSettings[alertType].Sound;
                    }
                }
                else if (AlertSounds.AvailableAlertSounds.ContainsKey(alertSoundId))
                {
                    // After version 2.0.23, Alert Sounds were persisted, so restore them
                    settings.Sound = AlertSounds.AvailableAlertSounds[alertSoundId];
                }
                else if (alertSettings != m_siteAlertSettings && m_siteAlertSettings.ContainsKey(alertType))
                {
                    // If the sound was not persisted and not Site Settings, then copy from Site Settings
                    settings.Sound = m_siteAlertSettings[alertType].Sound;
                }

                settings.EnableSoundAlert = soundWasEnabled;

                // Application path and arguments were added in 2.0.28; entries from older files
                // keep the values they already had.
                if (CPers.CompareFileVersionToVersion(2, 0, 28) >= 0)
                {
                    if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                    {
                        settings.ApplicationPath = sS;
                    }

                    if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                    {
                        settings.ApplicationArguments = sS;
                    }
                }

                // Extended parameters exist from 2.0.21. Each line carries the parameter name in
                // its third field, read as itemParam, and the value text in sS. A name that does
                // not parse, or a null result from the helper, skips that line without touching
                // the others.
                if (CPers.CompareFileVersionToVersion(2, 0, 21) >= 0)
                {
                    int extendedSettingsCount = 0;
                    if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                    {
                        try
                        {
                            extendedSettingsCount = Convert.ToInt32(sS, CultureInfo.InvariantCulture);
                        }
                        catch (Exception) { }
                    }

                    for (int j = 0; j < extendedSettingsCount; ++j)
                    {
                        if (CPers.GetParamsFromNextLine(sr, out paramLbl, out paramCmd, out itemParam, out sS))
                        {
                            try
                            {
                                AlertTypeExtendedParameterName paramName = (AlertTypeExtendedParameterName) Enum.Parse(typeof (AlertTypeExtendedParameterName), itemParam);
                                AlertTypeExtendedParameterValue paramValue = AlertTypeAttributeHelpers.CreateAlertTypeExtendedParameterValueClass(paramName, sS);
                            
                                if (paramValue != null)
                                {
                                    settings.ExtendedParameters[paramName] = paramValue;
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the global switches, then the site table, then each camera table. Every line uses
        /// the colon-separated label:index:name:value form with invariant culture, so booleans and
        /// numbers read back on any locale. The stored fields are written, not the property values,
        /// so the user's own choices survive a period when desktop alerts are not enabled.
        /// </summary>
        public static void SaveState(StreamWriter sw)
        {
            // Save out m_disableAllNotificationWindows
            sw.WriteLine(string.Format(
                CultureInfo.InvariantCulture,
                "{0}:{1}:{2}:{3}",
                PersObj.AlertsManager,
                1,
                "DisableAllNotifications",
                m_disableAllNotificationWindows));

            // Save out m_muteAllSounds
            sw.WriteLine(string.Format(
                CultureInfo.InvariantCulture,
                "{0}:{1}:{2}:{3}",
                PersObj.AlertsManager,
                1,
                "MuteAllSounds",
                m_muteAllSounds));

            // Save out m_disableAllApplicationAlerts
            sw.WriteLine(string.Format(
                CultureInfo.InvariantCulture,
                "{0}:{1}:{2}:{3}",
                PersObj.AlertsManager,
                1,
                "DisableAllApplicationAlerts",
                m_disableAllApplicationAlerts));

            // Save out m_siteAlertSettings
            SaveState_AlertSettings(sw, 1, m_siteAlertSettings, "SiteAlertSetting");
            // A lone slash line closes the site section.
            sw.WriteLine("/");

            // Save out m_cameraAlertSettings
            {
                // Save out Count
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    PersObj.AlertsManager,
                    1,
                    "CameraAlertSettingsCount",
                    m_cameraAlertSettings.Count));

                // Save out cameraAlertSettings
                int cameraSettingsCount = 0;
                // The running index written in each MAC line and passed as item only numbers the
                // records; the MAC itself keys the restored table.
                foreach (string mac in m_cameraAlertSettings.Keys)
                {
                    Dictionary<AlertType, AlertTypeSettings> cameraAlertSettings = m_cameraAlertSettings[mac];

                    // Save out mac
                    sw.WriteLine(string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}:{1}:{2}:{3}",
                        PersObj.AlertsManager,
                        cameraSettingsCount,
                        "CameraAlertSettingsMac",
                        mac));

                    // Save out alertSettings for that camera
                    SaveState_AlertSettings(sw, cameraSettingsCount, cameraAlertSettings, "CameraAlertSettingForMac");

                    ++cameraSettingsCount;
                }

                sw.WriteLine("/");
            }
        }

        /// <summary>
        /// Writes a count line, then for each alert type its name, three flags, the sound id (empty
        /// when there is no sound), the application path and arguments, and the extended-parameter
        /// count and lines. RestoreState_AlertSettings reads the same fields in the same order,
        /// apart from its version checks.
        /// </summary>
        private static void SaveState_AlertSettings(StreamWriter sw, int item, Dictionary<AlertType, AlertTypeSettings> alertSettings, string alertSettingsClassification)
        {
            // Save out Count
            sw.WriteLine(string.Format(
                CultureInfo.InvariantCulture,
                "{0}:{1}:{2}:{3}",
                PersObj.AlertsManager,
                item,
                alertSettingsClassification + "Count",
                alertSettings.Count));

            // Save out SiteAlertSetting
            int alertSettingsCount = 0;
            foreach (AlertType alertType in alertSettings.Keys)
            {
                AlertTypeSettings settings = alertSettings[alertType];

                // Save out AlertType
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    alertSettingsClassification,
                    alertSettingsCount,
                    "AlertType",
                    alertType));

                // Save out EnableNotificationAlert
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    alertSettingsClassification,
                    alertSettingsCount,
                    "EnableNotificationAlert",
                    settings.EnableNotificationAlert));

                // Save out EnableSoundAlert
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    alertSettingsClassification,
                    alertSettingsCount,
                    "EnableSoundAlert",
                    settings.EnableSoundAlert));

                // Save out EnableRunAppAlert
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    alertSettingsClassification,
                    alertSettingsCount,
                    "EnableRunAppAlert",
                    settings.EnableRunAppAlert));

                // Save out Sound ID
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    alertSettingsClassification,
                    alertSettingsCount,
                    "Sound",
                    settings.Sound != null ? settings.Sound.Id : string.Empty));

                // Save out ApplicationPath
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    alertSettingsClassification,
                    alertSettingsCount,
                    "ApplicationPath",
                    settings.ApplicationPath));

                // Save out ApplicationArguments
                sw.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}:{1}:{2}:{3}",
                    alertSettingsClassification,
                    alertSettingsCount,
                    "ApplicationArguments",
                    settings.ApplicationArguments));

                // Save out ExtendedParameterCount
                if (!settings.HasExtendedParameters)
                {
                    // Without extended parameters, a literal 0 count is written and no parameter
                    // lines follow.
                    sw.WriteLine(string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}:{1}:{2}:{3}",
                        alertSettingsClassification,
                        alertSettingsCount,
                        "ExtendedParameterCount",
                        "0"));
                }
                else
                {
                    sw.WriteLine(string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}:{1}:{2}:{3}",
                        alertSettingsClassification,
                        alertSettingsCount,
                        "ExtendedParameterCount",
                        settings.ExtendedParameters.Count));

                    // Save out ExtendedParameters
                    foreach (AlertTypeExtendedParameterName paramName in settings.ExtendedParameters.Keys)
                    {
                        // The parameter name goes in the third field and its text from
                        // GetValueAsString in the fourth, matching what RestoreState_AlertSettings
                        // reads back.
                        sw.WriteLine(string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}:{1}:{2}:{3}",
                            alertSettingsClassification,
                            alertSettingsCount,
                            paramName,    
                            settings.ExtendedParameters[paramName].GetValueAsString()));
                    }
                }

                ++alertSettingsCount;
            }
        }

        /// <summary>
        /// Builds the site defaults for every alert type the triggers look up. Camera-related types
        /// get only a sound, because their triggers choose a background from the camera's device
        /// type. The remote, scheduler and local types also get a background, since their triggers
        /// read settings.NotificationBackground.
        /// </summary>
        private static void IntializeDefaultSiteAlertSettings()
        {
            AlertTypeSettings settings;

            settings = new AlertTypeSettings();
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.MotionDetected];
            // Default condition when to create alerts for MotionDetected events is at least 1 second of data exceeding the threshold
            // every 2 minutes
            settings.ExtendedParameters[AlertTypeExtendedParameterName.MinimumMotion] = new AlertTypeTimeSpanParameterValue(new TimeSpan(0, 0, 1));
            // With these defaults, motion alerts need at least one second of accumulated motion
            // and are spaced at least two minutes apart per camera.
            settings.ExtendedParameters[AlertTypeExtendedParameterName.MaximumFrequency] = new AlertTypeTimeSpanParameterValue(new TimeSpan(0, 2, 0));
            m_siteAlertSettings[AlertType.MotionDetected] = settings;

            settings = new AlertTypeSettings();
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.CameraFound];
            m_siteAlertSettings[AlertType.NewCameraDiscovered] = settings;

            // This event is just for log files for now
            settings = new AlertTypeSettings(false, false, false);
            // The sound flag is also cleared explicitly here, so by default this type only yields
            // the log line its trigger writes.
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.CameraFound];
            settings.EnableSoundAlert = false;
            m_siteAlertSettings[AlertType.ExistingCameraDiscovered] = settings;

            settings = new AlertTypeSettings();
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.Reconnect];
            m_siteAlertSettings[AlertType.ExistingCameraDiscoveredAfterMissing] = settings;

            settings = new AlertTypeSettings();
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.CameraNotDetected];
            m_siteAlertSettings[AlertType.ExistingCameraNotDetected] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.RemoteConnection];
            m_siteAlertSettings[AlertType.LiveRemoteViewingStarted] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.RemoteDisconnection];
            m_siteAlertSettings[AlertType.LiveRemoteViewingStopped] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.RemoteConnection];
            m_siteAlertSettings[AlertType.RecordedRemoteViewingStarted] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.RemoteDisconnection];
            m_siteAlertSettings[AlertType.RecordedRemoteViewingStopped] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.Problem];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.Problem];
            m_siteAlertSettings[AlertType.RemoteViewingUnexpectedDisconnection] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.Reconnect];
            m_siteAlertSettings[AlertType.RemoteViewingReconnectionAfterDisconnection] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.ScheduleItemNotification];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.SchedulerEventBegin];
            m_siteAlertSettings[AlertType.SchedulerEventBegin] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.ScheduleItemNotification];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.SchedulerEventEnd];
            m_siteAlertSettings[AlertType.SchedulerEventEnd] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.CashRegister];
            m_siteAlertSettings[AlertType.RegisteredProductsChanged] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.RemoteConnection];
            m_siteAlertSettings[AlertType.CameraSettingsChangedRemotely] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.Alert];
            m_siteAlertSettings[AlertType.OnlineStoredVideoDeletedRemotely] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecProblem];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.Problem];
            m_siteAlertSettings[AlertType.OverloadStateEnter] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.Reconnect];
            m_siteAlertSettings[AlertType.OverloadStateExit] = settings;

            settings = new AlertTypeSettings();
            settings.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecProblem];
            settings.Sound = AlertSounds.AvailableAlertSounds[BuiltInAlertSoundId.Problem];
            m_siteAlertSettings[AlertType.HitLocalQuotaSinceChange] = settings;
        }

        /// <summary>
        /// Keeps the two login flags in step: any state other than Connected_LoggedIn re-arms the
        /// first-products filter, and reaching Connected_LoggedIn completes a reconnection check
        /// deferred from the pre-login state.
        /// </summary>
        private static void RemoteViewing_LoginStatusChanged(object sender, EventArgs e)
        {
            // Reset the registered products received flag whenever login ends
            if (G.RemoteViewing.LoginStatus != LoginStatus.Connected_LoggedIn)
            {
                m_receivedFirstRegisteredProductsAfterLogin = false;
            }

            // When the login status has been changed to Connected_LoggedIn, trigger the remote viewing
            // reconnection alert if appropriate.
            if (G.RemoteViewing.LoginStatus == LoginStatus.Connected_LoggedIn && m_triggerRemoteViewingReconnectionAlertOnLoginStatusConnected)
            {
                TriggerAlertsForSyriRenOnlineConnectionStatusChanged(G.RemoteViewing.LastResponseType);
            }
        }

        /// <summary>
        /// Recorded streams go to the recorded trigger; every other stream format is treated as
        /// live.
        /// </summary>
        private static void RemoteViewing_OnRVStreamingStatusChanged(object sender, StreamingStatusEventArgs e)
        {
            if (e.FormatOfStream == StreamFunctionType.Recorded)
            {
                TriggerAlertsForRecordedRemoteViewingChanged(e.TypeOfStream);
            }
            else
            {
                TriggerAlertsForLiveRemoteViewingChanged(e.TypeOfStream);
            }
        }

        /// <summary>
        /// Every change of the last response type is passed to the connection-status trigger, which
        /// chooses between the disconnection alert, a deferred check and the reconnection alert.
        /// </summary>
        private static void RemoteViewing_OnRVLastResultTypeChanged(object sender, EventArgs e)
        {
            TriggerAlertsForSyriRenOnlineConnectionStatusChanged(G.RemoteViewing.LastResponseType);
        }

        /// <summary>
        /// Skips the first products change after each login and alerts on later ones; the
        /// login-status handler resets the flag.
        /// </summary>
        private static void RemoteViewing_OnRVRegisteredProductsChanged(object sender, EventArgs e)
        {
            // The first time RVRegisteredProducts is changed after login is often a fresh data retrieval
            // from the cloud after login from device (expires password, device not recognized), and so
            // has unlimited storage. After token is used to recover login, the second transmission is
            // the real registered product information, so any update to this after that should message
            // the user about their updated account storage usage.
            if (m_receivedFirstRegisteredProductsAfterLogin)
            {
                TriggerAlertsForRegisteredProductsChanged(G.RemoteViewing.RegisteredProducts);
            }
            else
            {
                m_receivedFirstRegisteredProductsAfterLogin = true;
            }
        }

        /// <summary>
        /// Sorts a camera's discovery change into new, existing and back-after-missing, and
        /// schedules the missing check. Only events where the camera's LastDiscoveryStateChangeTime
        /// differs from the one last recorded for its MAC are acted on, so repeated events for one
        /// change produce one result. The alerts fire at the end, outside every lock.
        /// </summary>
        private static void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            CCamera camera = sender as CCamera;
            // Events whose sender is not a CCamera are ignored.
            if (camera != null)
            {
                bool discoveryStateChanged = false;
                bool foundNewCamera = false;
                bool foundExistingCamera = false;
                bool foundCameraMissingForSomeTime = false;

                // This is a single string, so no matter the size, there should never be any direct change
                // after acquiring the lock, so we shouldn't need to enter a critical section for this as well.
                string cameraMacAddress = camera.strMacAddress_Camera;

                // The compare-and-store runs under the table's own lock, so two events for the
                // same change cannot both count as a change.
                lock (m_camerasLastDiscoveryStateChange)
                {
                    DateTime lastDiscoveryStateChangeTime = camera.LastDiscoveryStateChangeTime;

                    if (m_camerasLastDiscoveryStateChange.ContainsKey(cameraMacAddress))
                    {
                        DateTime lastDiscoveryStateChange = m_camerasLastDiscoveryStateChange[cameraMacAddress];
                        if (lastDiscoveryStateChange != lastDiscoveryStateChangeTime)
                        {
                            m_camerasLastDiscoveryStateChange[cameraMacAddress] = lastDiscoveryStateChangeTime;
                            discoveryStateChanged = true;
                        }
                        else
                        {
                            discoveryStateChanged = false;
                        }
                    }
                    else
                    {
                        // The first event for a MAC always counts as a change, because there is
                        // nothing to compare it with.
                        m_camerasLastDiscoveryStateChange.Add(cameraMacAddress, lastDiscoveryStateChangeTime);
                        discoveryStateChanged = true;
                    }
                }

                if (discoveryStateChanged)
                {
                    // DetectedButDisabled is reported as an existing camera without touching the
                    // new or missing lists.
                    if (camera.UPnPState == CCamera._UPnPState.DetectedButDisabled)
                    {
                        foundExistingCamera = true;
                    }
                    else if (camera.UPnPState == CCamera._UPnPState.DetectedAndReady)
                    {
                        // Settings are created before any alert for the camera, which also pushes
                        // the motion threshold to the camera.
                        EnsureCameraAlertSettingsInitialized(cameraMacAddress);

                        // Check to see if the camera's mac address is in the "new cameras" list. This list keeps track of cameras
                        // that are detected during and shortly after startup.
                        if (m_newCameras.Contains(cameraMacAddress))
                        {
                            // The test is repeated under the lock because the first one ran
                            // without it and another thread may have removed the MAC in between;
                            // in that case the camera counts as existing.
                            lock (m_newCameras)
                            {
                                if (m_newCameras.Contains(cameraMacAddress))
                                {
                                    foundNewCamera = true;

                                    // This is intended to only fire the event for new cameras that existed shortly after startup one time.
                                    // From here on if the camera is truly new it will never be added back to m_newCameras.
                                    m_newCameras.Remove(cameraMacAddress);
                                }
                                else
                                {
                                    foundExistingCamera = true;
                                }
                            }
                        }
                        else
                        {
                            foundExistingCamera = true;
                        }

                        // Example: a camera leaves at T and returns ready at T+4 s; it is still a
                        // candidate, so it is dropped and no alert fires. If it returns at T+30 s,
                        // after the timer has moved it to the need-alert list, it is removed from
                        // there and the after-missing alert fires.
                        if (m_camerasGoneMissingAlertCandidates.Contains(cameraMacAddress) ||
                            m_camerasGoneMissingThatNeedAlert.Contains(cameraMacAddress))
                        {
                            lock (m_camerasGoneMissingLock)
                            {
                                // This list indicates all cameras that went missing and still considered missing, but for a
                                // time threshold that hasn't elapsed yet. Since the camera has returned there is no need to
                                // check again for this one.
                                if (m_camerasGoneMissingAlertCandidates.Contains(cameraMacAddress))
                                {
                                    m_camerasGoneMissingAlertCandidates.Remove(cameraMacAddress);
                                }

                                // This list indicates cameras that went missing for a time threshold that has elapsed since the
                                // the time of the event. Upon return of the camera, cameras in this list will fire the
                                // ExistingCameraDiscoveredAfterMissing alert.
                                if (m_camerasGoneMissingThatNeedAlert.Contains(cameraMacAddress))
                                {
                                    foundCameraMissingForSomeTime = true;
                                    m_camerasGoneMissingThatNeedAlert.Remove(cameraMacAddress);
                                }
                            }
                        }
                    }
                    else if (camera.UPnPState == CCamera._UPnPState.NotDetected)
                    {
                        // We need to be careful about making the wrong assumption here, that is: something
                        // changed the Camera object fromthe DetectedButDisabled state to the Disabled state,
                        // but we are unsure as to why. The only problem we know of is when we try to set artificial
                        // states on the Camera object for firmware updates we don't have the programming in
                        // place to take this object into the DetectedAndReady state flow, rather it always
                        // expects to start with a network enable/disable initiation, and then go off to the
                        // three distinct flows:
                        //     Disable->Reset->Erased->Standby
                        //     Enable->Standby
                        // What needs to be handled here is if one of these "forced disabled state" paths is
                        // taken and this Disabled state is transient, do not put it in the missing cameras
                        // lists, because it will be harder to recognize that the camera is back online for
                        // purposes of the m_camerasGoneMissingAlertCandidates code here in this class.
                        //
                        // This is **not** an issue for the m_camerasGoneMissingThatNeedAlert list as those
                        // items can only be added by the Check...Callback() method.
                        //
                        lock (m_camerasGoneMissingLock)
                        {
                            // Nothing is queued while G.Password.bAddSinkDisable or
                            // CFirmwareUpdateCheck.bUpdateInProgress is set; these are the
                            // transient states described above.
                            if (!G.Password.bAddSinkDisable &&
                                !CFirmwareUpdateCheck.bUpdateInProgress)
                            {
                                if (m_camerasGoneMissingTimer != null)
                                {
                                    // The timer is re-armed before the MAC is added. The computed
                                    // wait therefore covers the existing candidates plus the
                                    // default ten seconds, which is when this camera, changed just
                                    // now, becomes due. The helper takes m_camerasGoneMissingLock
                                    // again; Monitor locks are reentrant, so the second acquire
                                    // nests on the same thread.
                                    m_camerasGoneMissingTimer.Change(
                                        FindNextTimeOutForExistingCameraGoneMissingCheck(_cameraMissingAlertThreshold),
                                        _infiniteTimeSpan);
                                }

                                // At this point, we know the camera no longer exists and it is a candidate for giving
                                // an alert when the timer set above expires. Add its MAC Address to the candidates
                                // list.
                                m_camerasGoneMissingAlertCandidates.Add(cameraMacAddress);
                            }
                        }
                    }
                }

                // More than one of these can fire for one event; for example, the new-camera and
                // after-missing alerts can both fire for a camera object recreated with a known
                // MAC.
                if (foundNewCamera)
                {
                    TriggerAlertsForNewCameraDiscovered(camera);
                }

                if (foundExistingCamera)
                {
                    TriggerAlertsForExistingCameraDiscovered(camera);
                }

                if (foundCameraMissingForSomeTime)
                {
                    TriggerAlertsForExistingCameraDiscoveredAfterMissing(camera);
                }
            }
        }

        /// <summary>
        /// Returns how long to wait until the earliest candidate reaches its change time plus
        /// defaultTimeOut. The wait is never longer than defaultTimeOut from now and never shorter
        /// than one second. Example with 10 s: a camera that changed 7 s ago is due in 3 s, which
        /// beats the 10 s default; one that changed 15 s ago is overdue, is clamped to now, gives
        /// zero and is raised to 1 s.
        /// </summary>
        private static TimeSpan FindNextTimeOutForExistingCameraGoneMissingCheck(TimeSpan defaultTimeOut)
        {
            TimeSpan timeSpanUntilNextCameraMissingCheck;

            lock (m_camerasGoneMissingLock)
            {
                DateTime timeNow = DateTime.Now;
                DateTime soonestUntilNextCameraMissingCheck = timeNow.Add(defaultTimeOut);
                foreach (string cameraMacAddress in m_camerasGoneMissingAlertCandidates)
                {
                    // Candidates whose camera object no longer exists are skipped here; the
                    // callback drops them later.
                    CCamera camera = G.CameraMgr.MacAddress2Camera(cameraMacAddress);
                    if (camera == null) continue;

                    DateTime checkDate = camera.LastDiscoveryStateChangeTime.Add(defaultTimeOut);

                    if (checkDate < soonestUntilNextCameraMissingCheck)
                    {
                        if (checkDate < timeNow)
                        {
                            checkDate = timeNow;
                        }

                        soonestUntilNextCameraMissingCheck = checkDate;
                    }
                }

                TimeSpan calculateNextTimeOut = soonestUntilNextCameraMissingCheck - timeNow;
                if (calculateNextTimeOut < _minimumNextExistingCameraGoneMissingCheck)
                {
                    calculateNextTimeOut = _minimumNextExistingCameraGoneMissingCheck;
                }

                timeSpanUntilNextCameraMissingCheck = calculateNextTimeOut;
            }

            return timeSpanUntilNextCameraMissingCheck;
        }

        /// <summary>
        /// Runs on a thread-pool thread when the timer fires. Under the lock each candidate is
        /// sorted: a camera no longer known, or back in DetectedAndReady, is dropped, and one still
        /// away longer than the threshold moves to the need-alert list. The timer is then re-armed
        /// for the remaining candidates or stopped when none remain. The alerts fire afterwards,
        /// outside the lock, so trigger work does not hold up the discovery handler.
        /// </summary>
        private static void CheckForExistingCameraGoneMissingCallback(object state)
        {
            // Timer callbacks run on pool threads, so the culture is set before any resource text
            // or date is formatted here.
            SyriRenCultureManager.SetThreadCulture();

            // Changes are collected first and applied after the loop, because a StringCollection
            // cannot be modified while it is being enumerated.
            StringCollection removeFromAlertCandidates = new StringCollection();
            StringCollection needsMissingAlertCollection = new StringCollection();
            lock (m_camerasGoneMissingLock)
            {
                foreach (string cameraMacAddress in m_camerasGoneMissingAlertCandidates)
                {
                    CCamera camera = G.CameraMgr.MacAddress2Camera(cameraMacAddress);
                    if (camera != null)
                    {
                        if (camera.UPnPState == CCamera._UPnPState.DetectedAndReady)
                        {
                            removeFromAlertCandidates.Add(cameraMacAddress);
                        }
                        else
                        {
                            // The missing time is measured from the camera's own last state
                            // change, not from when the MAC joined the list.
                            TimeSpan durationCameraIsMissing = DateTime.Now - camera.LastDiscoveryStateChangeTime;
                            // The comparison is strict, so a camera checked exactly at the
                            // threshold stays a candidate; the re-armed wait then comes out at the
                            // one-second floor and the camera is checked again.
                            if (durationCameraIsMissing > _cameraMissingAlertThreshold)
                            {
                                removeFromAlertCandidates.Add(cameraMacAddress);
                                needsMissingAlertCollection.Add(cameraMacAddress);
                            }
                        }
                    }
                    else
                    {
                        removeFromAlertCandidates.Add(cameraMacAddress);
                    }
                }

                foreach (string cameraMacAddress in removeFromAlertCandidates)
                {
                    m_camerasGoneMissingAlertCandidates.Remove(cameraMacAddress);
                }

                foreach (string cameraMacAddress in needsMissingAlertCollection)
                {
                    m_camerasGoneMissingThatNeedAlert.Add(cameraMacAddress);
                }

                if (m_camerasGoneMissingTimer != null)
                {
                    // Re-armed only while candidates remain; otherwise both due time and period
                    // are set to never, and the timer stays stopped until the next NotDetected
                    // event.
                    if (m_camerasGoneMissingAlertCandidates.Count > 0)
                    {
                        m_camerasGoneMissingTimer.Change(
                            FindNextTimeOutForExistingCameraGoneMissingCheck(_cameraMissingAlertThreshold),
                            _infiniteTimeSpan);
                    }
                    else
                    {
                        m_camerasGoneMissingTimer.Change(
                            _infiniteTimeSpan,
                            _infiniteTimeSpan);
                    }
                }
            }

            foreach (string cameraMacAddress in needsMissingAlertCollection)
            {
                // The camera is looked up again outside the lock and may be gone by now; the
                // trigger returns early on null.
                CCamera camera = G.CameraMgr.MacAddress2Camera(cameraMacAddress);
                TriggerAlertsForExistingCameraNotDetected(camera);
            }
        }

        /// <summary>
        /// Forwards motion events from any camera; TriggerAlertsForMotionDetected applies the
        /// thresholds and the throttling.
        /// </summary>
        private static void CameraMgr_OnAnyCameraMinimumMotionDetectedForRecording(object sender, CCamera.MotionDetectedEventArgs e)
        {
            CCamera camera = sender as CCamera;
            if (camera != null)
            {
                TriggerAlertsForMotionDetected(
                    camera,
                    e.AccumulatedMotionFramesSoFar,
                    e.AccumulatedMotionSoFar,
                    e.TimeOfMinimumMotion,
                    e.ThumbnailImage);
            }
        }

        /// <summary>
        /// Shows one protected or unprotected notice, at most one every five seconds across all
        /// cameras. The timestamp moves even when DisableAllNotificationWindows then suppresses the
        /// window. The time shown is when the event is handled, not the segment's own time. A fresh
        /// AlertTypeSettings is passed, so no stored per-type settings or LastAlertTime are
        /// involved, and no sound or application is run.
        /// </summary>
        private static void CameraMgr_OnAnySegmentProtectedStatusChanged(object sender, RecordedVideo.VideoSegmentEventArgs e)
        {
            // Set minimum period for user notifications to avoid cascading events
            if (DateTime.Now - m_lastNotifyWindow > m_maxNotifyFrequency)
            {
                m_lastNotifyWindow = DateTime.Now;

                ResourceLoader.Current.TryLoadLocalizedIconResource("SyriRen.Evrotec.Icons.CommandCenterIcon.ico", new Size(32, 32));
                NotificationWindowParameters parameters = new NotificationWindowParameters();

                parameters.NotificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.Outdoor];
                parameters.Headline = AlertsResources.AlertsManager_Notification_VideoProtected_Headline;
                parameters.SubHeadline = e.Camera.strCamNameNotNullOrEmpty;

                DateTime time = DateTime.Now; 
                
                if (e.Segment.IsProtected)
                {
                    parameters.Details = string.Format(CultureInfo.CurrentCulture, AlertsResources.AlertsManager_Notification_VideoProtected_Details_Protected, time);
                }
                else
                {
                    parameters.Details = string.Format(CultureInfo.CurrentCulture, AlertsResources.AlertsManager_Notification_VideoProtected_Details_Unprotected, time);
                }

                DisplayNotificationWindow(new AlertTypeSettings(), parameters);
            }
        }

        private static void CameraMgr_OnSustainedLiveVideoOverloadChanged(object sender, CCameraMgr.CameraMgrEventArgs e)
        {
        }

        /// <summary>
        /// Records every camera object whose address G.IsValidMA accepts as new, so its first ready
        /// discovery can raise the new-camera alert. Settings are created first, so later motion
        /// events find them.
        /// </summary>
        private static void CameraMgr_OnCameraObjectCreated(object sender, CCameraMgr.CameraMgrEventArgs e)
        {
            bool macAddrIsValidAndUnique = G.IsValidMA(e.Camera.strMacAddress_Camera);
            if (macAddrIsValidAndUnique)
            {
                string cameraMacAddress = e.Camera.strMacAddress_Camera;

                // Always make sure alert settings for cameras exist prior to
                // allowing any alerts for them.
                EnsureCameraAlertSettingsInitialized(cameraMacAddress);

                if (!m_newCameras.Contains(cameraMacAddress))
                {
                    lock (m_newCameras)
                    {
                        // Repeated under the lock because the outer test ran without it, which
                        // keeps a MAC from being added twice.
                        if (!m_newCameras.Contains(cameraMacAddress))
                        {
                            m_newCameras.Add(cameraMacAddress);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops a destroyed camera from the waiting candidates. The need-alert list and the
        /// last-change table keep their entries, so a camera recreated with the same MAC can still
        /// raise the after-missing alert.
        /// </summary>
        private static void CameraMgr_OnCameraObjectDestroyed(object sender, CCameraMgr.CameraMgrEventArgs e)
        {
            string cameraMacAddress = e.Camera.strMacAddress_Camera;

            if (m_camerasGoneMissingAlertCandidates.Contains(cameraMacAddress))
            {
                lock (m_camerasGoneMissingLock)
                {
                    m_camerasGoneMissingAlertCandidates.Remove(cameraMacAddress);
                }
            }
        }

        /// <summary>
        /// Passes the scheduler's event type and item straight to the scheduler trigger.
        /// </summary>
        private static void Scheduler_OnSchedulerEvent(object sender, CScheduler.SchedulerEventArgs e)
        {
            TriggerAlertsForSchedulerEvent(e.Type, e.Event);
        }

        /// <summary>
        /// Walks camera numbers from 1 up to and including C.s8MaxSyriRenCams, skipping empty
        /// numbers, so every existing camera has settings. It runs after subscribing in Initialize
        /// and after RestoreState.
        /// </summary>
        private static void EnsureCameraAlertSettingsForAllCameras()
        {
            for (sbyte i = 1; i <= C.s8MaxSyriRenCams; ++i)
            {
                CCamera camera = G.CameraMgr.CameraNumber2Camera(i);
                if (camera != null)
                {
                    EnsureCameraAlertSettingsInitialized(camera.strMacAddress_Camera);
                }
            }
        }

        /// <summary>
        /// Creates a camera's table when missing, seeding MotionDetected from the site entry
        /// through Clone. It then pushes that entry's MinimumMotion, or one second when absent,
        /// into the camera's MinMotionForMotionDetectedEvent. The push runs on every call where the
        /// camera object is found, not only on creation, so calling this again after changing the
        /// setting updates the camera. An existing table for the MAC is never replaced.
        /// </summary>
        private static void EnsureCameraAlertSettingsInitialized(string macAddress)
        {
            lock (m_cameraAlertSettings)
            {
                if (!m_cameraAlertSettings.ContainsKey(macAddress))
                {
                    Dictionary<AlertType, AlertTypeSettings> cameraSettings =
                        new Dictionary<AlertType, AlertTypeSettings>();

                    // Motion Detected is the only per-camera setting currently
                    cameraSettings[AlertType.MotionDetected] = m_siteAlertSettings[AlertType.MotionDetected].Clone();

                    m_cameraAlertSettings.Add(macAddress, cameraSettings);
                }
            }
            
            if (m_cameraAlertSettings.ContainsKey(macAddress))
            {
                // Synchronize the minimum triggering motion level between the camera and the alert settings
                // the first time we hear about this camera.
                CCamera camera = G.CameraMgr.MacAddress2Camera(macAddress);
                if (camera != null)
                {
                    TimeSpan motionDetectedMinimumMotion = m_cameraAlertSettings[camera.strMacAddress_Camera][AlertType.MotionDetected]
                        .GetExtendedParameterValue<TimeSpan>(AlertTypeExtendedParameterName.MinimumMotion, new TimeSpan(0, 0, 1));
                    if (motionDetectedMinimumMotion != camera.MinMotionForMotionDetectedEvent)
                    {
                        camera.MinMotionForMotionDetectedEvent = motionDetectedMinimumMotion;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a camera's table; the next EnsureCameraAlertSettingsInitialized call rebuilds it
        /// from the site defaults.
        /// </summary>
        public static void DeleteCameraAlertSettings(string macAddress)
        {
            if (m_cameraAlertSettings.ContainsKey(macAddress))
            {
                lock (m_cameraAlertSettings)
                {
                    if (m_cameraAlertSettings.ContainsKey(macAddress))
                    {
                        m_cameraAlertSettings.Remove(macAddress);
                    }
                }
            }
        }

        /// <summary>
        /// Outdoor and day-night models get the outdoor motion background, the spy model its own,
        /// and standard, golden and any other device type the indoor one.
        /// </summary>
        private static NotificationWindowBackground FindMotionDetectedBackgroundForCamera(CCamera camera)
        {
            NotificationWindowBackground background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.IndoorMotionDetected];

            switch (camera.DeviceType)
            {
                case FirmwareDeviceType.SyriRenOutdoorCamera:
                case FirmwareDeviceType.SyriRenDayNightCamera:
                case FirmwareDeviceType.SyriRenDayNightPoECamera:
                    background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.OutdoorMotionDetected];
                    break;
                case FirmwareDeviceType.SyriRenSpyCamera:
                    background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.SpyMotionDetected];
                    break;
                case FirmwareDeviceType.SyriRenStandardCamera:
                case FirmwareDeviceType.SyriRenGoldenCamera:
                default:
                    background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.IndoorMotionDetected];
                    break;
            }

            return background;
        }

        /// <summary>
        /// Same device-type mapping as the motion version, but it picks the plain backgrounds used
        /// by the discovery alerts.
        /// </summary>
        private static NotificationWindowBackground FindGeneralBackgroundForCamera(CCamera camera)
        {
            NotificationWindowBackground background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.Indoor];

            switch (camera.DeviceType)
            {
                case FirmwareDeviceType.SyriRenOutdoorCamera:
                case FirmwareDeviceType.SyriRenDayNightCamera:
                case FirmwareDeviceType.SyriRenDayNightPoECamera:
                    background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.Outdoor];
                    break;
                case FirmwareDeviceType.SyriRenSpyCamera:
                    background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.Spy];
                    break;
                case FirmwareDeviceType.SyriRenStandardCamera:
                case FirmwareDeviceType.SyriRenGoldenCamera:
                default:
                    background = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.Indoor];
                    break;
            }

            return background;
        }

        /// <summary>
        /// Applies two per-camera gates before alerting: the accumulated motion must reach
        /// MinimumMotion (one second by default), and MaximumFrequency (no limit when absent) must
        /// have passed since this camera's last alert. Example with the defaults: 0.8 s of motion
        /// returns early; 1.5 s of motion 90 s after the last alert is inside the two-minute window
        /// and returns; the same motion 130 s after it alerts. Exceptions are logged instead of
        /// reaching the code that raised the camera event.
        /// </summary>
        private static void TriggerAlertsForMotionDetected(CCamera camera, int accumulatedMotionFramesSoFar, TimeSpan accumulatedMotionSoFar, DateTime timeOfMinimumMotion, Image thumbnailImage)
        {
            try
            {
                if (camera == null) return;

                // Settings are normally created along with the camera object; this covers a motion
                // event for a MAC that has none yet.
                if (!m_cameraAlertSettings.ContainsKey(camera.strMacAddress_Camera))
                {
                    EnsureCameraAlertSettingsInitialized(camera.strMacAddress_Camera);

                    if (!m_cameraAlertSettings.ContainsKey(camera.strMacAddress_Camera))
                    {
                        return;
                    }
                }

                // MotionDetected can be indexed directly because every per-camera table is seeded
                // with it before anything else is added.
                AlertTypeSettings settings = m_cameraAlertSettings[camera.strMacAddress_Camera][AlertType.MotionDetected];
                TimeSpan motionDetectedMinimumMotion = settings
                    .GetExtendedParameterValue<TimeSpan>(AlertTypeExtendedParameterName.MinimumMotion, new TimeSpan(0, 0, 1));
                if (accumulatedMotionSoFar < motionDetectedMinimumMotion) return;

                DateTime lastMotionDetectedAlertTime = settings.LastAlertTime;
                TimeSpan motionAlertFrequency = settings
                    .GetExtendedParameterValue<TimeSpan>(AlertTypeExtendedParameterName.MaximumFrequency, TimeSpan.Zero);
                // LastAlertTime moves whenever a window opens, a sound plays or an application
                // starts, so any of the three restarts the frequency window.
                if (motionAlertFrequency > DateTime.Now - lastMotionDetectedAlertTime) return;

                // The global switch and the type flag are tested here to avoid building
                // parameters; DisplayNotificationWindow tests them again.
                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    NotificationWindowParameters parameters = new NotificationWindowParameters();
                    parameters.NotificationBackground = FindMotionDetectedBackgroundForCamera(camera);
                    parameters.ThumbnailImage = thumbnailImage;
                    parameters.Headline = AlertsResources.AlertsManager_Notification_MotionDetected_Headline;
                    parameters.SubHeadline = camera.strCamNameNotNullOrEmpty;
                    parameters.Details = string.Format(CultureInfo.CurrentCulture, AlertsResources.AlertsManager_Notification_MotionDetected_Details, timeOfMinimumMotion);
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);

                    DisplayNotificationWindow(settings, parameters);
                }

                // Sound and application run whether or not a window was shown; each has its own
                // switches.
                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.MotionDetected, camera);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Suppressed for ten seconds after Initialize or RestoreState, so cameras already on the
        /// network at startup do not each announce themselves as new. Details pass firmware
        /// version, MAC and IP address in that order to the resource format string.
        /// </summary>
        private static void TriggerAlertsForNewCameraDiscovered(CCamera camera)
        {
            try
            {
                TimeSpan timeOutStartupAlerts = new TimeSpan(0, 0, 10);
                // Example: a camera ready 4 s after Initialize has already been removed from
                // m_newCameras by the discovery handler, so it shows nothing now and is never
                // announced as new later either.
                if (DateTime.Now - m_initializedTime < timeOutStartupAlerts)
                {
                    return;
                }

                AlertTypeSettings settings = m_siteAlertSettings[AlertType.NewCameraDiscovered];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    ResourceLoader.Current.TryLoadLocalizedIconResource("SyriRen.Evrotec.Icons.CommandCenterIcon.ico", new Size(32, 32));
                    NotificationWindowParameters parameters = new NotificationWindowParameters();

                    parameters.NotificationBackground = FindGeneralBackgroundForCamera(camera);
                    parameters.Headline = AlertsResources.AlertsManager_Notification_NewCameraDiscovered_Headline;
                    parameters.SubHeadline = camera.DeviceFriendlyName;
                    parameters.Details = string.Format(CultureInfo.CurrentCulture, AlertsResources.AlertsManager_Notification_NewCameraDiscovered_Details,
                        camera.strFirmwareVersion,
                        camera.strMacAddress_Camera,
                        camera.strIPAddress);
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.NewCameraDiscovered, camera);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Writes an information log line on every call, then runs the ExistingCameraDiscovered
        /// outputs, which are all off by default, so normally only the log line results.
        /// </summary>
        private static void TriggerAlertsForExistingCameraDiscovered(CCamera camera)
        {
            if (camera == null) return;
            G.EvrotecEventLog.Write(
                LogLevel.Information,
                string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Camera {0} ({1}) has been found. Triggering 'Existing Camera Discovered' desktop alert. /H{2}"
                , camera.s8CameraNumber
                , camera.strCamNameNotNullOrEmpty
                , camera.s8Index));

            try
            {
                AlertTypeSettings settings = m_siteAlertSettings[AlertType.ExistingCameraDiscovered];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    ResourceLoader.Current.TryLoadLocalizedIconResource("SyriRen.Evrotec.Icons.CommandCenterIcon.ico", new Size(32, 32));
                    NotificationWindowParameters parameters = new NotificationWindowParameters();

                    parameters.NotificationBackground = FindGeneralBackgroundForCamera(camera);
                    parameters.Headline = AlertsResources.AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Headline;
                    parameters.SubHeadline = camera.strCamNameNotNullOrEmpty;
                    parameters.Details = AlertsResources.AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Details;
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.ExistingCameraDiscovered, camera);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Logs the return and then raises the after-missing alerts; it is reached only for cameras
        /// the timer moved to the need-alert list.
        /// </summary>
        private static void TriggerAlertsForExistingCameraDiscoveredAfterMissing(CCamera camera)
        {
            if (camera == null) return;
            G.EvrotecEventLog.Write(
                LogLevel.Information,
                string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Camera {0} ({1}) has been found after being missing for a while. Triggering 'Existing Camera Discovered after missing' desktop alert. /H{2}"
                , camera.s8CameraNumber
                , camera.strCamNameNotNullOrEmpty
                , camera.s8Index));

            try
            {
                AlertTypeSettings settings = m_siteAlertSettings[AlertType.ExistingCameraDiscoveredAfterMissing];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    ResourceLoader.Current.TryLoadLocalizedIconResource("SyriRen.Evrotec.Icons.CommandCenterIcon.ico", new Size(32, 32));
                    NotificationWindowParameters parameters = new NotificationWindowParameters();

                    parameters.NotificationBackground = FindGeneralBackgroundForCamera(camera);
                    parameters.Headline = AlertsResources.AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Headline;
                    parameters.SubHeadline = camera.strCamNameNotNullOrEmpty;
                    parameters.Details = AlertsResources.AlertsManager_Notification_ExistingCameraDiscoveredAfterMissing_Details;
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.ExistingCameraDiscoveredAfterMissing, camera);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Called from the timer callback once a camera has stayed away past the threshold; the log
        /// line includes the time of its last state change.
        /// </summary>
        private static void TriggerAlertsForExistingCameraNotDetected(CCamera camera)
        {
            if (camera == null) return;
            G.EvrotecEventLog.Write(
                LogLevel.Information,
                string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Camera {0} ({1}) has been gone since {2}. Triggering 'Camera Not Detected' desktop alert. /H{3}"
                , camera.s8CameraNumber
                , camera.strCamNameNotNullOrEmpty
                , camera.LastDiscoveryStateChangeTime
                , camera.s8Index));

            try
            {
                AlertTypeSettings settings = m_siteAlertSettings[AlertType.ExistingCameraNotDetected];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    ResourceLoader.Current.TryLoadLocalizedIconResource("SyriRen.Evrotec.Icons.CommandCenterIcon.ico", new Size(32, 32));
                    NotificationWindowParameters parameters = new NotificationWindowParameters();

                    parameters.NotificationBackground = FindGeneralBackgroundForCamera(camera);
                    parameters.Headline = AlertsResources.AlertsManager_Notification_ExistingCameraNotDetected_Headline;
                    parameters.SubHeadline = camera.strCamNameNotNullOrEmpty;
                    parameters.Details = AlertsResources.AlertsManager_Notification_ExistingCameraNotDetected_Details;
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.ExistingCameraNotDetected, camera);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Maps the stream type to started or stopped. Direct and relay starts differ only in the
        /// subheadline, and StreamStop or any unknown type counts as stopped. Clicking the window
        /// opens the setup form on its online tab.
        /// </summary>
        private static void TriggerAlertsForLiveRemoteViewingChanged(StreamType streamingStatus)
        {
            try
            {
                AlertType alertType;
                string description;
                string details; 

                switch (streamingStatus)
                {
                    case StreamType.StreamStartDirect:
                        alertType = AlertType.LiveRemoteViewingStarted;
                        description = AlertsResources.AlertsManager_Notification_RemoteViewing_SubHeadline_StartDirect;
                        details = AlertsResources.AlertsManager_Notification_LiveRemoteViewing_Details_Started;
                        break;
                    case StreamType.StreamStartRelay:
                        alertType = AlertType.LiveRemoteViewingStarted;
                        description = AlertsResources.AlertsManager_Notification_RemoteViewing_SubHeadline_StartRelay;
                        details = AlertsResources.AlertsManager_Notification_LiveRemoteViewing_Details_Started;
                        break;
                    case StreamType.StreamStop:
                    default:
                        alertType = AlertType.LiveRemoteViewingStopped;
                        description = AlertsResources.AlertsManager_Notification_RemoteViewing_SubHeadline_Stopped;
                        details = AlertsResources.AlertsManager_Notification_LiveRemoteViewing_Details_Stopped;
                        break;
                }

                AlertTypeSettings settings = m_siteAlertSettings[alertType];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    NotificationWindowParameters parameters = new NotificationWindowParameters();
                    parameters.NotificationBackground = settings.NotificationBackground;
                    parameters.Headline = AlertsResources.AlertsManager_Notification_LiveRemoteViewing_Headline;
                    parameters.SubHeadline = description;
                    parameters.Details = details;
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, alertType);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Same mapping as the live version, with the recorded alert types and texts.
        /// </summary>
        private static void TriggerAlertsForRecordedRemoteViewingChanged(StreamType streamingStatus)
        {
            try
            {
                AlertType alertType;
                string description;
                string details;

                switch (streamingStatus)
                {
                    case StreamType.StreamStartDirect:
                        alertType = AlertType.RecordedRemoteViewingStarted;
                        description = AlertsResources.AlertsManager_Notification_RemoteViewing_SubHeadline_StartDirect;
                        details = AlertsResources.AlertsManager_Notification_RecordedRemoteViewing_Details_Started;
                        break;
                    case StreamType.StreamStartRelay:
                        alertType = AlertType.RecordedRemoteViewingStarted;
                        description = AlertsResources.AlertsManager_Notification_RemoteViewing_SubHeadline_StartRelay;
                        details = AlertsResources.AlertsManager_Notification_RecordedRemoteViewing_Details_Started;
                        break;
                    case StreamType.StreamStop:
                    default:
                        alertType = AlertType.RecordedRemoteViewingStopped;
                        description = AlertsResources.AlertsManager_Notification_RemoteViewing_SubHeadline_Stopped;
                        details = AlertsResources.AlertsManager_Notification_RecordedRemoteViewing_Details_Stopped;
                        break;
                }

                AlertTypeSettings settings = m_siteAlertSettings[alertType];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    NotificationWindowParameters parameters = new NotificationWindowParameters();
                    parameters.NotificationBackground = settings.NotificationBackground;
                    parameters.Headline = AlertsResources.AlertsManager_Notification_RecordedRemoteViewing_Headline;
                    parameters.SubHeadline = description;
                    parameters.Details = details;
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, alertType);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Keeps a small state machine over response types and login states. A successful response
        /// in pre-login defers the decision to the login handler; a successful response when logged
        /// in raises the reconnection alert only after a disconnection alert; any other combination
        /// raises a disconnection alert and arms the reconnection alert. Example: an error gives a
        /// disconnection alert; a later success in pre-login sets the pending flag; the login
        /// reaching Connected_LoggedIn calls back here, and the reconnection alert fires once.
        /// </summary>
        private static void TriggerAlertsForSyriRenOnlineConnectionStatusChanged(ResponseType connectionResponse)
        {
            try
            {
                m_triggerRemoteViewingReconnectionAlertOnLoginStatusConnected = false;

                TimeSpan timeOutStartupAlerts = new TimeSpan(0, 0, 10);
                // The quiet period is tested after the pending flag is cleared, so a pre-login
                // success during startup never leads to a deferred alert.
                if (DateTime.Now - m_initializedTime < timeOutStartupAlerts)
                {
                    return;
                }

                if (connectionResponse == ResponseType.NoError &&
                    G.RemoteViewing.LoginStatus == LoginStatus.Connected_PreLogin)
                {
                    m_triggerRemoteViewingReconnectionAlertOnLoginStatusConnected = true;
                }
                else if (connectionResponse == ResponseType.NoError &&
                         G.RemoteViewing.LoginStatus == LoginStatus.Connected_LoggedIn)
                {
                    if (m_alertOnRemoteViewingReconnection)
                    {
                        m_alertOnRemoteViewingReconnection = false;

                        AlertTypeSettings reconnectSettings = m_siteAlertSettings[AlertType.RemoteViewingReconnectionAfterDisconnection];

                        if (!DisableAllNotificationWindows && reconnectSettings.EnableNotificationAlert)
                        {
                            NotificationWindowParameters reconnectParameters = new NotificationWindowParameters();
                            reconnectParameters.NotificationBackground = reconnectSettings.NotificationBackground;
                            reconnectParameters.Headline = AlertsResources.AlertsManager_Notification_SyriRenOnline_Headline;
                            reconnectParameters.SubHeadline = AlertsResources.AlertsManager_Notification_RemoteViewingReconnectionAfterDisconnection_SubHeadline;
                            reconnectParameters.Details = AlertsResources.AlertsManager_Notification_RemoteViewingReconnectionAfterDisconnection_Details;
                            reconnectParameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);
                            reconnectParameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);

                            DisplayNotificationWindow(reconnectSettings, reconnectParameters);
                        }

                        PlaySoundAlert(reconnectSettings);
                        RunAppAlert(reconnectSettings, AlertType.RemoteViewingReconnectionAfterDisconnection);
                    }
                }
                else
                {
                    AlertTypeSettings disconnectSettings = m_siteAlertSettings[AlertType.RemoteViewingUnexpectedDisconnection];

                    if (!DisableAllNotificationWindows && disconnectSettings.EnableNotificationAlert)
                    {
                        NotificationWindowParameters disconnectParameters = new NotificationWindowParameters();
                        disconnectParameters.NotificationBackground = disconnectSettings.NotificationBackground;
                        disconnectParameters.Headline = AlertsResources.AlertsManager_Notification_SyriRenOnline_Headline;
                        disconnectParameters.SubHeadline = AlertsResources.AlertsManager_Notification_RemoteViewingUnexpectedDisconnection_SubHeadline;
                        // Details use the resource short description of the response type, so the
                        // user sees which result caused the disconnection.
                        disconnectParameters.Details = EnumAttributeHelper.GetShortDescription(connectionResponse, Evrotec.Properties.Resources.ResourceManager);
                        disconnectParameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);
                        disconnectParameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);

                        DisplayNotificationWindow(disconnectSettings, disconnectParameters);
                    }

                    PlaySoundAlert(disconnectSettings);
                    RunAppAlert(disconnectSettings, AlertType.RemoteViewingUnexpectedDisconnection);

                    // Armed even when all outputs are switched off, so the next successful login
                    // still produces the paired reconnection alert.
                    m_alertOnRemoteViewingReconnection = true;
                }
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// EventEnd maps to the end alert and every other event type to the begin alert. Suppressed
        /// during the startup quiet period.
        /// </summary>
        private static void TriggerAlertsForSchedulerEvent(CScheduler.SchedulerEventArgs.EventType eventType, CScheduleEvent scheduleItem)
        {
            try
            {
                TimeSpan timeOutStartupAlerts = new TimeSpan(0, 0, 10);
                if (DateTime.Now - m_initializedTime < timeOutStartupAlerts)
                {
                    return;
                }

                AlertType alertType;
                string eventTypeDescription;

                switch (eventType)
                {
                    case CScheduler.SchedulerEventArgs.EventType.EventEnd:
                        alertType = AlertType.SchedulerEventEnd;
                        eventTypeDescription = AlertsResources.AlertsManager_Notification_SchedulerEventEnd_Headline;
                        break;
                    case CScheduler.SchedulerEventArgs.EventType.EventBegin:
                    default:
                        alertType = AlertType.SchedulerEventBegin;
                        eventTypeDescription = AlertsResources.AlertsManager_Notification_SchedulerEventBegin_Headline;
                        break;
                }

                AlertTypeSettings settings = m_siteAlertSettings[alertType];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    NotificationWindowParameters parameters = new NotificationWindowParameters();
                    parameters.NotificationBackground = settings.NotificationBackground;
                    parameters.Headline = eventTypeDescription;
                    parameters.SubHeadline = scheduleItem.strEventName;

                    // Events whose start and end fall on different weekdays use the multiple-days
                    // template; for example, 22:00 one evening to 02:00 the next morning. Both
                    // templates take the same five arguments: the event type description, the
                    // start, the display end time, the cameras and the active days.
                    if (scheduleItem.StartTime.DayOfWeek != scheduleItem.EndTime.DayOfWeek)
                    {
                        parameters.Details = string.Format(CultureInfo.CurrentCulture, AlertsResources.AlertsManager_Notification_SchedulerEvent_Details_SpansMultipleDays,
                            EnumAttributeHelper.GetDescription(scheduleItem.ScheduleEventType, Evrotec.Properties.Resources.ResourceManager),
                            scheduleItem.StartTime,
                            scheduleItem.EndTime_ForDisplay,
                            scheduleItem.FormatCamerasAffectedList(),
                            scheduleItem.FormatDaysActiveList());
                    }
                    else
                    {
                        parameters.Details = string.Format(CultureInfo.CurrentCulture, AlertsResources.AlertsManager_Notification_SchedulerEvent_Details_Repeats,
                            EnumAttributeHelper.GetDescription(scheduleItem.ScheduleEventType, Evrotec.Properties.Resources.ResourceManager),
                            scheduleItem.StartTime,
                            scheduleItem.EndTime_ForDisplay,
                            scheduleItem.FormatCamerasAffectedList(),
                            scheduleItem.FormatDaysActiveList());
                    }

                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowScheduler);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowScheduler);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, alertType);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Suppressed during the startup quiet period and throttled to one alert every five seconds
        /// through LastAlertTime. The account totals are fetched from G.RemoteViewing only when a
        /// window is to be shown.
        /// </summary>
        private static void TriggerAlertsForRegisteredProductsChanged(ProductCollection<RegisteredProduct> registeredProducts)
        {
            try
            {
                TimeSpan timeOutStartupAlerts = new TimeSpan(0, 0, 10);
                if (DateTime.Now - m_initializedTime < timeOutStartupAlerts)
                {
                    return;
                }

                AlertTypeSettings settings = m_siteAlertSettings[AlertType.RegisteredProductsChanged];

                DateTime lastRegisteredProductsChangedAlertTime = settings.LastAlertTime;
                TimeSpan registeredProductsChangedAlertFrequency = new TimeSpan(0, 0, 5);
                // Example: an alert 3 s ago leaves 5 s greater than 3 s, so this returns; 6 s
                // after the last alert it goes on.
                if (registeredProductsChangedAlertFrequency > DateTime.Now - lastRegisteredProductsChangedAlertTime) return;

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    int countDevices = 0;
                    Int64 totalBytes = 0;
                    G.RemoteViewing.ExtractRegisteredProductInfo(out countDevices, out totalBytes);

                    NotificationWindowParameters parameters = new NotificationWindowParameters();
                    parameters.NotificationBackground = settings.NotificationBackground;
                    parameters.Headline = AlertsResources.AlertsManager_Notification_RegisteredProductsChanged_Headline;
                    parameters.SubHeadline = string.Empty;

                    // A device count or a stored byte count selects the storage template, with the
                    // bytes formatted by the Windows StrFormatByteSize call; when both are zero,
                    // the no-storage text is used.
                    if (countDevices > 0 || totalBytes > 0)
                    {
                        parameters.Details = string.Format(CultureInfo.CurrentCulture,
                            AlertsResources.AlertsManager_Notification_RegisteredProductsChanged_Details_HaveStorage,
                            countDevices, SyriRen.Interop.Shlwapi.StrFormatByteSize(totalBytes));
                    }
                    else
                    {
                        parameters.Details = AlertsResources.AlertsManager_Notification_RegisteredProductsChanged_Details_NoStorage;
                    }

                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.RegisteredProductsChanged);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        private static void TriggerAlertsForCameraSettingsChangedRemotely(CCamera camera)
        {
            try
            {
                AlertTypeSettings settings = m_siteAlertSettings[AlertType.CameraSettingsChangedRemotely];

                if (!DisableAllNotificationWindows && settings.EnableNotificationAlert)
                {
                    NotificationWindowParameters parameters = new NotificationWindowParameters();
                    parameters.NotificationBackground = settings.NotificationBackground;
                    parameters.Headline = AlertsResources.AlertsManager_Notification_CameraSettingsChangedRemotely_Headline;
                    parameters.SubHeadline = string.Empty;
                    parameters.Details = AlertsResources.AlertsManager_Notification_CameraSettingsChangedRemotely_Details;
                    parameters.ClickImageCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);
                    parameters.ClickWindowCallback = new EventHandler(OnClickNotificationWindow_ShowLiveView);

                    DisplayNotificationWindow(settings, parameters);
                }

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.CameraSettingsChangedRemotely, camera);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        private static void TriggerAlertsForOnlineStoredVideoDeletedRemotely()
        {
            try
            {
                AlertTypeSettings settings = m_siteAlertSettings[AlertType.OnlineStoredVideoDeletedRemotely];

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.OnlineStoredVideoDeletedRemotely);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        private static void TriggerAlertsForOverloadConditionChanged()
        {
            try
            {
                AlertTypeSettings settings = m_siteAlertSettings[AlertType.OverloadStateEnter];

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.OverloadStateEnter);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        private static void TriggerAlertsForHittingLocalQuotaSinceChange()
        {
            try
            {
                AlertTypeSettings settings = m_siteAlertSettings[AlertType.HitLocalQuotaSinceChange];

                PlaySoundAlert(settings);
                RunAppAlert(settings, AlertType.HitLocalQuotaSinceChange);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }
        private static void TriggerAlertsForRecordingEnded(CCamera camera, SyriRen.Evrotec.RecordedVideo.VideoSegment segment)
        {

        }

        /// <summary>
        /// Brings the main form forward and switches it to live view. A call from any thread other
        /// than the form's own is re-posted with BeginInvoke, so the form is only touched on its
        /// thread and the calling thread does not wait.
        /// </summary>
        private static void OnClickNotificationWindow_ShowLiveView(object sender, EventArgs eventArgs)
        {
            if (G.MainForm.InvokeRequired)
            {
                // The handler is re-posted with its original sender and arguments; on the form's
                // thread InvokeRequired is false, so the second pass takes the else branch.
                G.MainForm.BeginInvoke(new EventHandler(OnClickNotificationWindow_ShowLiveView), new object[] { sender, eventArgs });
            }
            else
            {
                G.MainForm.UserRequestedShow();
                if (G.MainForm.DvssMode != DvssModes.LiveView)
                {
                    G.MainForm.DvssMode = DvssModes.LiveView;
                }
            }
        }

        private static void OnClickNotificationWindow_ShowSearchView(object sender, EventArgs eventArgs)
        {
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new EventHandler(OnClickNotificationWindow_ShowSearchView), new object[] { sender, eventArgs });
            }
            else
            {
                G.MainForm.UserRequestedShow();
                if (G.MainForm.DvssMode != DvssModes.Search)
                {
                    G.MainForm.DvssMode = DvssModes.Search;
                }
            }
        }

        /// <summary>
        /// Opens the schedule editor on the form's thread, and only when G.Scheduler exists and is
        /// not already visible.
        /// </summary>
        private static void OnClickNotificationWindow_ShowScheduler(object sender, EventArgs eventArgs)
        {
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new EventHandler(OnClickNotificationWindow_ShowScheduler), new object[] { sender, eventArgs });
            }
            else
            {
                if (G.Scheduler != null && !G.Scheduler.Visible)
                {
                    G.Scheduler.EditSchedule();
                }
            }
        }

        /// <summary>
        /// Shows the setup form and selects its online tab on the form's thread; both steps are
        /// skipped when G.SetupControls is null.
        /// </summary>
        private static void OnClickNotificationWindow_ShowSyriRenOnlineSetup(object sender, EventArgs eventArgs)
        {
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new EventHandler(OnClickNotificationWindow_ShowSyriRenOnlineSetup), new object[] { sender, eventArgs });
            }
            else
            {
                if (G.SetupControls != null)
                {
                    G.SetupControls.ShowFormRequest();
                    G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Online);
                }
            }
        }

        /// <summary>
        /// Body of each notification window thread: it reserves a screen position, runs the window
        /// until it closes, then frees the slot. If the closed window sat below the current lowest
        /// free offset, that offset drops to it so the next window reuses the gap. Errors are
        /// logged; the list lock is held only while the list and the offset change.
        /// </summary>
        private static void DisplayNotificationWindowCallback(object state)
        {
            SyriRenCultureManager.SetThreadCulture();

            try
            {
                NotificationWindowParameters parameters = state as NotificationWindowParameters;
                if (parameters != null)
                {
                    SetNotificationWindowOffsetFromBottom(parameters);

                    NotificationWindow window = new NotificationWindow(parameters);
                    // Application.Run blocks this thread until the window closes, so each window
                    // has its own message loop, separate from the main form's thread.
                    Application.Run(window);

                    lock (m_currentNotificationWindows)
                    {
                        // Removing the entry frees this window's place; here the free offset can
                        // only move down, never up.
                        m_currentNotificationWindows.Remove(parameters);

                        if (parameters.OffsetFromBottom < m_lowestAvailableNotificationWindowOffset)
                        {
                            m_lowestAvailableNotificationWindowOffset = parameters.OffsetFromBottom;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Places a new window above the bottom of the primary screen's working area and records
        /// it. With no open windows it goes to offset 0. If a closed window left a gap below the
        /// top of the stack, the new window fills that gap and is inserted in order. Otherwise it
        /// stacks one pixel above the last window, or starts a new stack at 0 when it would not fit
        /// below the top. The free offset always moves to just above the window placed.
        /// </summary>
        private static void SetNotificationWindowOffsetFromBottom(NotificationWindowParameters parameters)
        {
            int parameterHeight = parameters.NotificationBackground.BackgroundImageSize.Height;
            Rectangle primaryScreenWorkingArea = Screen.PrimaryScreen.WorkingArea;
            // Highest offset at which a window of this height still fits, using the working area's
            // bottom edge as the available height.
            int maximumPossibleOffset = primaryScreenWorkingArea.Bottom - parameterHeight;

            lock (m_currentNotificationWindows)
            {
                if (m_currentNotificationWindows.Count < 1)
                {
                    // Can't get much simpler, just assign it the bottom of the working area
                    parameters.OffsetFromBottom = 0;
                    // The next free offset sits one pixel above this window's top; for a height of
                    // 100 it becomes 101.
                    m_lowestAvailableNotificationWindowOffset = parameters.OffsetFromBottom + parameterHeight + 1;
                    m_currentNotificationWindows.Add(parameters);
                }
                else
                {
                    NotificationWindowParameters lastParametersInWindows = m_currentNotificationWindows[m_currentNotificationWindows.Count - 1];
                    int lastParametersOffset = lastParametersInWindows.OffsetFromBottom;
                    int lastParametersHeight = lastParametersInWindows.NotificationBackground.BackgroundImageSize.Height;

                    // Example: windows of height 100 sit at offsets 0, 101 and 202; the one at 101
                    // closes, so the lowest free offset becomes 101. The next window of height 100
                    // goes to 101, and the free offset becomes 202. In the scan, offset 0 sets the
                    // insert index to 0; offset 202 is not above 202, so the free offset moves
                    // past it to 303. The window is inserted at index 1, giving 0, 101, 202.
                    if (m_lowestAvailableNotificationWindowOffset < lastParametersOffset)
                    {
                    
                        // We have stack of notification windows that is not contiguous above the bottom of the working area

                        // First, consume the largest offset we know will accommodate this notification and scan the remaining list
                        // for where as we go we can determine the distance from the lowest window and the first gap large
                        // enough for this one.
                        parameters.OffsetFromBottom = m_lowestAvailableNotificationWindowOffset;
                        m_lowestAvailableNotificationWindowOffset = parameters.OffsetFromBottom + parameterHeight + 1;

                        int indexToInsertAt = -1;
                        for (int i = 0; i < m_currentNotificationWindows.Count; ++i)
                        {
                            NotificationWindowParameters currentParameters = m_currentNotificationWindows[i];
                            int currentOffset = currentParameters.OffsetFromBottom;
                            int currentHeight = currentParameters.NotificationBackground.BackgroundImageSize.Height;

                            // Windows at or below the new offset come before it in the list. A
                            // window starting above the free offset ends the scan, since a gap
                            // remains there. A window in between pushes the free offset past its
                            // top.
                            if (currentOffset <= parameters.OffsetFromBottom)
                            {
                                indexToInsertAt = i;
                            }
                            else if (currentOffset > m_lowestAvailableNotificationWindowOffset)
                            {
                                break;
                            }
                            else
                            {
                                m_lowestAvailableNotificationWindowOffset = currentOffset + currentHeight + 1;
                            }
                        }

                        m_currentNotificationWindows.Insert(indexToInsertAt + 1, parameters);
                    }
                    else if (lastParametersOffset + lastParametersHeight > maximumPossibleOffset)
                    {
                        // The last notification window appears at the bottom of the working area already...
                        // create a new stack at the bottom.

                        parameters.OffsetFromBottom = 0;
                        // Example: a working-area bottom of 1040 and a height of 100 give a
                        // maximum offset of 940. A last window at 850 with height 100 reaches 950,
                        // so the new window restarts at 0 and is appended, becoming the base the
                        // following windows stack on.
                        m_lowestAvailableNotificationWindowOffset = parameters.OffsetFromBottom + parameterHeight + 1;
                        m_currentNotificationWindows.Add(parameters);
                    }
                    else
                    {
                        // Just put the new notification window on top of the last one
                        parameters.OffsetFromBottom = lastParametersOffset + lastParametersHeight + 1;
                        // Example: a last window at 101 with height 100 puts this one at 202 and
                        // the next free offset at 202 plus this window's height plus 1.
                        m_lowestAvailableNotificationWindowOffset = parameters.OffsetFromBottom + parameterHeight + 1;
                        m_currentNotificationWindows.Add(parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a notification window on a new foreground thread, so an open window keeps the
        /// process running until it closes. Returns first when the application is terminating, when
        /// windows are globally disabled or when the type's notification flag is off. LastAlertTime
        /// is updated once the thread has been started, not when the window appears.
        /// </summary>
        private static void DisplayNotificationWindow(AlertTypeSettings alertTypeInfo, NotificationWindowParameters parameters)
        {
            if (G.bAppTerminating) return;
            if (DisableAllNotificationWindows) return;
            if (!alertTypeInfo.EnableNotificationAlert) return;

            Thread notificationWindowThread = new Thread(new ParameterizedThreadStart(DisplayNotificationWindowCallback));
            notificationWindowThread.IsBackground = false;
            notificationWindowThread.Name = "Notification Window Thread - " + parameters.Headline;

            // Starting the thread while holding G.Lock_ThreadCreation serializes this start with
            // any other code that takes that lock.
            lock (G.Lock_ThreadCreation)
            {
                notificationWindowThread.Start(parameters);
            }

            alertTypeInfo.LastAlertTime = DateTime.Now;
        }

        /// <summary>
        /// Plays the type's sound unless the application is terminating, sounds are muted or the
        /// type's sound flag is off. A null sound plays nothing and leaves LastAlertTime unchanged;
        /// playback errors are logged.
        /// </summary>
        private static void PlaySoundAlert(AlertTypeSettings alertTypeInfo)
        {
            if (G.bAppTerminating) return;
            if (MuteAllSounds) return;
            if (!alertTypeInfo.EnableSoundAlert) return;
            
            try
            {
                AlertSound sound = alertTypeInfo.Sound;
                if (sound != null)
                {
                    sound.PlayAsync();
                    alertTypeInfo.LastAlertTime = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(
                    LogLevel.Error,
                    string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                        MethodInfo.GetCurrentMethod().Name, e));
            }
        }

        /// <summary>
        /// Entry point for alerts without a camera. The variable table is filled only when the
        /// arguments contain a $( marker, so plain arguments skip gathering the application values.
        /// Each overload in the chain repeats the same guards, so any of them can be called
        /// directly.
        /// </summary>
        private static void RunAppAlert(AlertTypeSettings alertTypeInfo, AlertType alertType)
        {
            if (G.bAppTerminating) return;
            if (DisableAllApplicationAlerts) return;
            if (!alertTypeInfo.EnableRunAppAlert) return;

            Dictionary<string, string> argumentVariables = new Dictionary<string, string>();

            string appArguments = alertTypeInfo.ApplicationArguments;
            if (!string.IsNullOrEmpty(appArguments) &&
                appArguments.Contains("$("))
            {
                // Keys must stay distinct across AlertTypeName, the general set and the camera
                // set, since Dictionary.Add throws on a duplicate key.
                argumentVariables.Add("AlertTypeName", alertType.ToString());
                LoadAppAlertArgumentVariables_General(ref argumentVariables);
            }

            RunAppAlert(alertTypeInfo, argumentVariables);
        }

        /// <summary>
        /// Same as the overload without a camera, plus the camera variables. A null camera yields
        /// empty strings for all camera values rather than leaving them out, so $(CameraName) and
        /// the rest still expand.
        /// </summary>
        private static void RunAppAlert(AlertTypeSettings alertTypeInfo, AlertType alertType, CCamera camera)
        {
            if (G.bAppTerminating) return;
            if (DisableAllApplicationAlerts) return;
            if (!alertTypeInfo.EnableRunAppAlert) return;

            Dictionary<string, string> argumentVariables = new Dictionary<string, string>();

            string appArguments = alertTypeInfo.ApplicationArguments;
            if (!string.IsNullOrEmpty(appArguments) &&
                appArguments.Contains("$("))
            {
                argumentVariables.Add("AlertTypeName", alertType.ToString());
                LoadAppAlertArgumentVariables_General(ref argumentVariables);
                LoadAppAlertArgumentVariables_Camera(ref argumentVariables, camera);
            }

            RunAppAlert(alertTypeInfo, argumentVariables);
        }

        /// <summary>
        /// Adds the application folders and version, the remote account values, the root video
        /// directory, the camera counts and the current time. CurrentDateTime uses the XML local
        /// form, ISO 8601 with the local UTC offset, so scripts can parse it on any locale. Counts
        /// use invariant culture.
        /// </summary>
        private static void LoadAppAlertArgumentVariables_General(ref Dictionary<string, string> argumentVariables)
        {
            argumentVariables.Add("ApplicationDataDirectory",                G.GetSettingsPerApplicationFolder());
            argumentVariables.Add("ApplicationDirectory",                    Path.GetDirectoryName(Application.ExecutablePath));
            // ToString(3) keeps only the major, minor and build parts of the version.
            argumentVariables.Add("ApplicationVersion",                      G.GetEvrotecVersion().ToString(3));

            argumentVariables.Add("SyriRenOnlineEnabled",                     G.RemoteViewing.Enabled ? "true" : "false");
            argumentVariables.Add("SyriRenOnlineSiteName",                    G.RemoteViewing.SiteName);
            argumentVariables.Add("SyriRenOnlineSiteGuid",                    G.GetSiteGuid());
            argumentVariables.Add("SyriRenOnlineUserName",                    G.RemoteViewing.UserName);

            argumentVariables.Add("RootVideoDirectory",                      G.VideoFileManager.RootVideoDirectory);

            argumentVariables.Add("ActiveCameraObjectCount",                 G.CameraMgr.u8NumCameraObjects.ToString(CultureInfo.InvariantCulture));
            argumentVariables.Add("ActiveDiscoveredCameraCount",             G.CameraMgr.u8NumCameras_Detected.ToString(CultureInfo.InvariantCulture));

            argumentVariables.Add("CurrentDateTime",                         XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
        }

        /// <summary>
        /// Numbers use invariant culture, and Boolean values are written as lowercase true or
        /// false, so the text does not depend on the user's locale.
        /// </summary>
        private static void LoadAppAlertArgumentVariables_Camera(ref Dictionary<string, string> argumentVariables, CCamera camera)
        {
            argumentVariables.Add("CameraName",                              camera == null ? string.Empty : camera.strCamNameNotNullOrEmpty);
            argumentVariables.Add("CameraNumber",                            camera == null ? string.Empty : camera.s8CameraNumber.ToString(CultureInfo.InvariantCulture));
            argumentVariables.Add("CameraIndex",                             camera == null ? string.Empty : camera.s8Index.ToString(CultureInfo.InvariantCulture));

            argumentVariables.Add("CameraFirmwareVersion",                   camera == null ? string.Empty : camera.strFirmwareVersion);
            argumentVariables.Add("CameraProductId",                         camera == null ? string.Empty : camera.ProductId.ToString(CultureInfo.InvariantCulture));
            argumentVariables.Add("CameraDeviceType",                        camera == null ? string.Empty : camera.DeviceType.ToString());
            argumentVariables.Add("CameraDeviceFriendlyName",                camera == null ? string.Empty : camera.DeviceFriendlyName);
            argumentVariables.Add("CameraPowerlineMacAddress",               camera == null ? string.Empty : camera.strMacAddress_Intellon);
            argumentVariables.Add("CameraMacAddress",                        camera == null ? string.Empty : camera.strMacAddress_Camera);
            argumentVariables.Add("CameraIpAddress",                         camera == null ? string.Empty : camera.strIPAddress);

            argumentVariables.Add("CameraEnabled",                           camera == null ? string.Empty : camera.bEnabled_Live ? "true" : "false");
            argumentVariables.Add("CameraResolution",                        camera == null ? string.Empty : camera.CamResolution.ToString());
            // Integer division drops the fraction: a stored 75 becomes "7".
            argumentVariables.Add("CameraFrameRate",                         camera == null ? string.Empty : (camera.u16FrameRateX10 / 10).ToString(CultureInfo.InvariantCulture));

            argumentVariables.Add("CameraIsDetected",                        camera == null ? string.Empty : camera.bIsDetected_UPnP ? "true" : "false");
            argumentVariables.Add("CameraDiscoveryState",                    camera == null ? string.Empty : camera.UPnPState.ToString());
            argumentVariables.Add("CameraLastDiscoveryStateChangeTime",      camera == null ? string.Empty : XmlConvert.ToString(camera.LastDiscoveryStateChangeTime, XmlDateTimeSerializationMode.Local));
            // Written as (left,top)-(right,bottom), for example (0,0)-(640,480).
            argumentVariables.Add("CameraPtzPosition",                       camera == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, "({0},{1})-({2},{3})",
                                                                                                                           camera.PtzPosition.Left,
                                                                                                                           camera.PtzPosition.Top,
                                                                                                                           camera.PtzPosition.Right,
                                                                                                                           camera.PtzPosition.Bottom));
            argumentVariables.Add("CameraMotionRectangleCount",              camera == null ? string.Empty : camera.s8NumMotDetRects.ToString(CultureInfo.InvariantCulture));
            argumentVariables.Add("CameraMotionDetectionSensitivity",        camera == null ? string.Empty : camera.u16MotionDetSens.ToString(CultureInfo.InvariantCulture));

            argumentVariables.Add("CameraVideoSegmentsCount",                camera == null ? string.Empty : camera.VideoSegments.Count.ToString(CultureInfo.InvariantCulture));

        }

        /// <summary>
        /// Expands $(Name) variables in the stored arguments when a marker is present, then passes
        /// the path and the final arguments to the launching overload.
        /// </summary>
        private static void RunAppAlert(AlertTypeSettings alertTypeInfo, Dictionary<string, string> argumentVariables)
        {
            if (G.bAppTerminating) return;
            if (DisableAllApplicationAlerts) return;
            if (!alertTypeInfo.EnableRunAppAlert) return;

            string appArguments = alertTypeInfo.ApplicationArguments;
            if (!string.IsNullOrEmpty(appArguments) &&
                appArguments.Contains("$("))
            {
                appArguments = ExpandArgumentVariables(appArguments, argumentVariables);
            }

            RunAppAlert(alertTypeInfo, alertTypeInfo.ApplicationPath, appArguments);
        }

        /// <summary>
        /// Replaces each $(Name) whose name is in the table with its value, quoted and escaped by
        /// the Windows command-line rules. Everything else is copied unchanged, including unknown
        /// names and a $( with no closing parenthesis. It tracks whether the position is inside
        /// double quotes, because a value there must not get its own quotes. Example with
        /// CameraName "Front Door": /name $(CameraName) becomes /name "Front Door", while
        /// "$(CameraName).txt" becomes "Front Door.txt".
        /// </summary>
        private static string ExpandArgumentVariables(string appArguments, Dictionary<string, string> argumentVariables)
        {
            StringBuilder result = new StringBuilder();
            bool insideQuotes = false;
            int backslashes = 0;
            int i = 0;
            while (i < appArguments.Length)
            {
                char c = appArguments[i];
                if (c == '$' && i + 1 < appArguments.Length && appArguments[i + 1] == '(')
                {
                    int end = appArguments.IndexOf(')', i + 2);
                    string value;
                    // IndexOf returns -1 when no closing parenthesis follows, which end > 0
                    // rejects; the text between the parentheses must match a key exactly.
                    if (end > 0 && argumentVariables.TryGetValue(appArguments.Substring(i + 2, end - i - 2), out value))
                    {
                        // A quote right after the variable makes QuoteArgumentValue double the
                        // value's trailing backslashes, so they do not escape that quote.
                        bool followedByQuote = end + 1 < appArguments.Length && appArguments[end + 1] == '"';
                        result.Append(QuoteArgumentValue(value ?? string.Empty, insideQuotes, followedByQuote));
                        i = end + 1;
                        backslashes = 0;
                        continue;
                    }
                }

                // A quote preceded by an odd number of backslashes is escaped and does not open or
                // close a quoted section.
                if (c == '"' && backslashes % 2 == 0)
                {
                    insideQuotes = !insideQuotes;
                }

                backslashes = c == '\\' ? backslashes + 1 : 0;
                result.Append(c);
                ++i;
            }

            return result.ToString();
        }

        /// <summary>
        /// Escapes a value by the Windows argument rules: backslashes stay literal unless they come
        /// before a quote, where they are doubled and one more escapes the quote itself. Outside
        /// quotes, a value containing a space, tab or quote is wrapped in quotes. Trailing
        /// backslashes are doubled when a quote follows, whether added here or already in the
        /// arguments. Example: C:\My Dir\ outside quotes becomes "C:\My Dir\\", and say "hi"
        /// becomes "say \"hi\"".
        /// </summary>
        private static string QuoteArgumentValue(string value, bool insideQuotes, bool followedByQuote)
        {
            bool addQuotes = !insideQuotes && value.IndexOfAny(new char[] { ' ', '\t', '"' }) >= 0;
            StringBuilder quoted = new StringBuilder();
            if (addQuotes) quoted.Append('"');

            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    ++backslashes;
                    continue;
                }

                // Backslashes are held back until the next character shows whether they come
                // before a quote: n of them become 2n+1 before a quote and stay n otherwise.
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                quoted.Append(c);
            }

            // Trailing backslashes are doubled only when a quote follows them, either the closing
            // quote added here or one already in the arguments; otherwise they stay as they are.
            quoted.Append('\\', (addQuotes || followedByQuote) ? backslashes * 2 : backslashes);
            if (addQuotes) quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// Starts the configured program with the expanded arguments when the path names an
        /// existing file, using the program's own folder as the working directory. With
        /// UseShellExecute false the path must be something Process can start directly, and no
        /// console window is created. LastAlertTime moves only after a successful start, and
        /// failures are logged. Disposing the Process object only releases its handle; the started
        /// program keeps running.
        /// </summary>
        private static void RunAppAlert(AlertTypeSettings alertTypeInfo, string appPath, string appArguments)
        {
            if (G.bAppTerminating) return;
            if (DisableAllApplicationAlerts) return;
            if (!alertTypeInfo.EnableRunAppAlert) return;
            // A null or missing path ends the call quietly, so an enabled run-app alert without a
            // valid program does nothing.
            if (appPath == null || !File.Exists(appPath)) return;

            ProcessStartInfo processStartInfo = new ProcessStartInfo(appPath);

            processStartInfo.WorkingDirectory = Path.GetDirectoryName(appPath);
            if (!string.IsNullOrEmpty(appArguments))
            {
                processStartInfo.Arguments = appArguments;
            }
            processStartInfo.CreateNoWindow = true;
            processStartInfo.UseShellExecute = false;
            processStartInfo.ErrorDialog = false;

            using (Process actionProcess = new Process())
            {
                try
                {
                    actionProcess.StartInfo = processStartInfo;
                    actionProcess.Start();

                    alertTypeInfo.LastAlertTime = DateTime.Now;
                }
                catch (Exception e)
                {
                    G.EvrotecEventLog.Write(
                        LogLevel.Error,
                        string.Format(CultureInfo.InvariantCulture, "Alerts Manager: Unexpected error in {0}: {1}",
                            MethodInfo.GetCurrentMethod().Name, e));
                }
            }
        }

        #endregion Methods and Properties
    }
}
