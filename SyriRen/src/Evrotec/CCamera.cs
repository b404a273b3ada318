/*
 * Holds the per-camera state of one camera: identity, motion-detection zones, playback, firmware
 * update, alert scheduling, statistics and the events it raises. The constructor sets defaults and
 * allocates the stats array, playback mutex, rate tracker, a one-shot inactivity timer and the
 * video segment index. Activate starts the video-events worker thread and then subscribes to form,
 * timer and camera-manager events. Deactivate undoes both, and a flag keeps each of them from
 * running twice in a row. The camera-number and window setters act only when the value changes;
 * they push the new value to CDxCam and then raise their change events asynchronously through
 * EventHelper.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.PanTiltZoom;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Utilities;

using CTimer   = System.Timers.Timer;
using TimerSpan = System.TimeSpan;

#endregion // Using Directives

namespace SyriRen.Evrotec
{
    public partial class CCamera
    {
        /// <summary>
        /// Indicates whether UdpPortMapping is in the fail state
        /// </summary>
        private const Int16 UPnP_Fail    = -1; // State_Fail

        /// <summary>
        /// Indicates whether UdpPortMapping has yet to be completed
        /// </summary>
        private const Int16 UPnP_Waiting =  0; // State_Waiting

        /// <summary>
        /// Indicates whether UdpPortMapping completed successfully.
        /// </summary>
        private const Int16 UPnP_Success =  1; // State_Success
        #region Set Motion Det Command

        /// <summary>
        /// Starts at -1, the same value as UPnP_Fail.
        /// </summary>
        private Int16        m_SetMotDetCmd_Result_Status = -1;

        #endregion Set Motion Det Command
        #region Camera Configuration

        private object              m_Lock_LiveRestart = new object();
        /// <summary>
        /// Starts at 1; its unit is not stated here.
        /// </summary>
        private UInt16              m_u16MinMotionForEmail_Manual = 1;        //v2.4.0
        /// <summary>
        /// Starts at 300; paired with m_dtLastEmailNotification, which records when the last email
        /// went out.
        /// </summary>
        private UInt16              m_u16MaxFrequencyForEmail_Manual = 300;   //v2.4.0
        /// <summary>
        /// DateTime.MinValue stands for no email notification sent yet during this run.
        /// </summary>
        private DateTime            m_dtLastEmailNotification = DateTime.MinValue;

        #endregion Camera Configuration

        #region camera Public events

        public event CameraDiscoveryStatusChangedEvent OnCameraDiscoveryStatusChanged;

        public event CameraStreamingStatusChangedEvent OnCameraStreamingStatusChanged;

        public event CameraRecordingStatusChangedEvent OnCameraRecordingStatusChanged;

        public event CameraNameChangedEvent OnCameraNameChanged;

        public event CameraNumberChangedEvent OnCameraNumberChanged;

        public event CameraMDRectsChangedEvent OnCameraMDRectsChanged;

        public event CameraSelectedMDRectChangedEvent OnCameraSelectedMDRectChanged;

        public event CameraOverlayTextAlignmentChangedEvent OnCameraOverlayTextAlignmentChanged;

        public event CameraOverlayTextColorChangedEvent OnCameraOverlayTextColorChanged;

        /// <summary>
        /// Raised asynchronously from the s8CameraNumber setter, only when the number changes and
        /// the camera is not deleted.
        /// </summary>
        public event CameraEnabledLiveChangedEvent OnCameraEnabledLiveChanged;

        public event CameraEnabledSearchChangedEvent OnCameraEnabledSearchChanged;

        public event CameraNewSegmentCreatedEvent OnCameraNewSegmentCreated;

        public event CameraMDEnabledChangedEvent OnCameraMDEnabledChanged;

        public event EventHandler<PtzPositionEventArgs> OnCameraPtzPositionChanged;

        public event EventHandler<MotionDetectedEventArgs> OnCameraMinimumMotionDetectedForRecording;

        public event CameraStatsUpdateEvent OnCameraStatsUpdate;

        /// <summary>
        /// Raised by ReceiveNewLiveVideoFramePtzPosition only when the reported rectangle differs
        /// from the previous one.
        /// </summary>
        public event CameraLiveVideoFramePtzPositionChanged OnCameraLiveVideoFramePtzPositionChanged;

        public event EventHandler OnAlertActionChanged;

        public event EventHandler OnAlertsAreArmedStatusChanged;

        public event EventHandler OnReleaseAndInitBaseComplete;
        public event EventHandler OnReleaseAndInitLiveComplete;

        /// <summary>
        /// Raised from the MyWindow setter after m_WindowHandle has been updated, so handlers see
        /// the new handle.
        /// </summary>
        public event EventHandler WindowChanged;
        #endregion // Public Events

        #region Firmware Update

        /// <summary>
        /// Default data port, 22211.
        /// </summary>
        private UInt32 m_u32DataPort = 22211u;
        private Boolean m_bEnableStatusLEDs = true;
        private object m_lockLiveGraph = new object();
        /// <summary>
        /// RESULT_NONE until a firmware update reports progress or an outcome.
        /// </summary>
        private FirmwareUpdateResult m_FirwmareUpdateCurrentState = FirmwareUpdateResult.RESULT_NONE;
        private int m_s32FirmwareBytesTransferred;
        private int m_s32FirmwareBytesFlashed;
        private bool m_bRestoreUserSettingsNextDiscovery;
        private SavedData m_SavedData;
        #region timers
        /// <summary>
        /// Created signalled, whereas the two pending-item events below start unsignalled.
        /// </summary>
        private ManualResetEvent m_stopVideoEventsWorkerThread = new ManualResetEvent(true);
        /// <summary>
        /// Unsignalled at start, meaning the motion-zone queue has nothing waiting for the worker
        /// thread.
        /// </summary>
        private ManualResetEvent m_motionZoneStatusChangeItemPending = new ManualResetEvent(false);
        private ManualResetEvent m_noParamVideoEventPending = new ManualResetEvent(false);
        /// <summary>
        /// Shared with the video-events worker thread; m_motionZoneStatusChangeItemPending signals
        /// that it holds items.
        /// </summary>
        private Queue<MotionDetectedZoneStatusChangeInfo> m_motionZoneStatusChangeQueue =
            new Queue<MotionDetectedZoneStatusChangeInfo>();
        /// <summary>
        /// Guards m_pendingNoParamVideoEvents, which is read and written from more than one thread.
        /// </summary>
        private object m_pendingNoParamVideoEventsLock = new object();
        private CTimer m_Timer_FwUpdate_DataXferTimeout;
        private CTimer m_Timer_FwUpdate_FlashWriteTimeout;
        private float m_FwUpdateTask_PercentComplete;
        private Version m_newFirmwareVersion;
        #endregion // timers

        #endregion // Firmware Update

        #region Members
        private bool            m_bEmailNotificationsEnabled;

        /// <summary>
        /// Started through StartVideoEventsWorkerThread when Activate runs, and stopped by
        /// Deactivate without waiting for it to exit.
        /// </summary>
        private Thread          m_videoEventsWorkerThread;

        private NoParamVideoEventPending
                                m_pendingNoParamVideoEvents;

        private string          m_DeviceUDN;
        private string          m_strMacAddress_Camera;
        private string          m_strMacAddress_Intellon;
        private string          m_strDEK_Intellon;
        private bool            m_bBurnPsMac;

        private Boolean         m_bCameraReportingMotion;
        /// <summary>
        /// -1 means no number assigned. The setter keeps assigned numbers within
        /// 1..C.s8MaxSyriRenCams, and bHasValidCameraNumber tests that same range.
        /// </summary>
        private sbyte           m_s8CameraNumber;
        private string          m_strAssignedName;
        private string          m_strDevicePassword;

        private bool            m_bCurrentRecordingIsDueToMotionEvent;

        /// <summary>
        /// Live video has two switches: this user choice and the temporary disable below. Both feed
        /// HandleChangeOfState_EnabledLive.
        /// </summary>
        private bool            m_bEnabled_Live_User;
        /// <summary>
        /// Changed only through bEnabledLive_TempDisable, which logs the change and re-evaluates
        /// the live state.
        /// </summary>
        private bool            m_bEnabled_Live_TempDisable;

        #region Motion Detection Zones

        private ushort          m_u16MotDet_ZoneBits_Prev;
        private ushort          m_u16NumFramesThisRecordEvent;
        private bool            m_triggeredMotionDetectionEventForRecording;
        /// <summary>
        /// Allocated slot count of m_MotDetRects, kept apart from m_s8NumMotDetRects, the number of
        /// zones in use.
        /// </summary>
        private sbyte           m_s8MotDetRects_ArraySize;
        private sbyte           m_s8MotDetRects_ArraySize_Default;
        private sbyte           m_s8NumMotDetRects;
        private sbyte           m_s8SelectedMotDetID;
        private MDRect[]        m_MotDetRects;

        private Color           m_OverlayTextColor;
        private TextAlign       m_OverlayTextAlign;
        /// <summary>
        /// Integer BGR forms of the zone colours, kept next to the Color forms below.
        /// </summary>
        private int             m_bgrMotDetRectColor_Normal;
        private int             m_bgrMotDetRectColor_Selected;
        private Color           m_MotDetRectColor_Normal;
        private Color           m_MotDetRectColor_Selected;

        private sbyte           m_s8MotDetArray_GrowBy;

        private ushort          m_u16ZoneRectsToDraw;
        private Boolean         m_bMotDet_DisplayRectsUponMotion;

        private _NegativeMotionState
                                m_NegMotState;
        private CTimer          m_Timer_MotionRecording;
        /// <summary>
        /// Defaults to one second.
        /// </summary>
        private TimeSpan        m_minMotionForMotionDetectedEvent = new TimeSpan(0, 0, 1);
        #endregion Motion Detection Zones

        private PersObj                         m_PersObj;
        private string                          m_strIPAddress;
        private UInt16                          m_u16MostRecentVGABitRate;
        private UInt16                          m_u16MostRecentQVGABitRate;
        private RecordedVideo.VideoSegment      m_PbSegment;
        private bool                            m_bRecordingActive;

        /// <summary>
        /// State_NoFile at construction; m_Mutex_PB_State and m_Lock_PbState are the locks for this
        /// field.
        /// </summary>
        private PlaybackState                   m_PB_State;
        private bool                            m_bEnabled_Playback;

        private  sbyte                          m_s8CamIndex;
        private Mutex                           m_Mutex_PB_State;
        private RecordedVideo.VideoSegmentsIndex
                                                m_videoSegments;
        private string                          m_strCurrentPBFileName;
        /// <summary>
        /// Null until a playback graph launch creates a thread.
        /// </summary>
        private Thread                          m_Playback_LaunchGraph_WorkerThread;
        private object                          m_Lock_PbState = new object();
        private object                          m_Lock_Playback_LaunchGraph = new object();
        private object                          m_PlaybackSegmentLock;
        private string                          m_lastPlaybackFileMissingFileName;

        private bool                            m_bFirmwareRevOK;

        /// <summary>
        /// Initialized from C.s8IdleDisplayKillTime.
        /// </summary>
        private sbyte                           m_s8WindowDisplayIdleSecs;

        private bool                            m_bGraphActive_Base;
        private bool                            m_bGraphActive_Record;
        private bool                            m_bRecordStartPending;
        private bool                            m_bRecordingWantedDueToMotionDetection;
        private bool                            m_bWLSF_DBPL_Active;
        /// <summary>
        /// Set to the construction time, so the first state change is measured from when the object
        /// was created.
        /// </summary>
        private DateTime m_lastDiscoveryStateChangeTime = DateTime.Now;

        private strCamCtrl                      m_strCamCtrl;
        /// <summary>
        /// Overlay text colour packed as a 0BGR integer, stored alongside the Color in
        /// m_OverlayTextColor.
        /// </summary>
        private int                             m_s32OverlayTextColor_0BGR;
        private CImageWindow                    m_MyWindow;
        private string                          m_strEvrotecVersion;
        private string                          m_strCameraModel;
        private string                          m_strDataRate;

        /// <summary>
        /// Bit-field masks for packed timestamps, set in the constructor.
        /// </summary>
        private UInt16                          m_u16YearMask;
        private UInt16                          m_u16MonthMask;
        private UInt16                          m_u16DayMask;
        private UInt32                          m_u32HourMask;
        private UInt32                          m_u32MinMask;
        private UInt32                          m_u32SecMask;
        private UInt32                          m_u32MSecMask;

        #endregion // Members

        #region Public Properties

        /// <summary>
        /// Write-only property. Setting it to its current value does nothing, so repeated calls
        /// produce no extra log lines and no extra live-state handling.
        /// </summary>
        public Boolean bEnabledLive_TempDisable
        {
            set
            {
                if (m_bEnabled_Live_TempDisable != value)
                {
                    if (value)
                    {
                        // The message carries both the user-facing camera number and the internal
                        // index after /H.
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, setting temporary disable, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, removing temporary disable, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
                    }
                    // The field is stored before HandleChangeOfState_EnabledLive runs, so that
                    // method reads the new value.
                    m_bEnabled_Live_TempDisable = value;
                    HandleChangeOfState_EnabledLive(); // ignore responses on enable/disable
                }
            }
        }

        /// <summary>
        /// Int64.MaxValue marks that no live-graph build deadline has been set yet.
        /// </summary>
        private Int64                           m_s64LiveGraphBuild_Timeout;

        private bool                            m_bEnableTimerActions;
        private UInt32                          m_u32FrameCount_Prev;
        #region Alert and Recording Schedule And Control

        private CCamera._SchedulerState_Alerts m_SchedulerState_Alerts;
        private CCamera._SchedulerState_Recording m_SchedulerState_Recording;
        private AlertsArmed               m_AlertsArmedStatus;
        private AlertActions              m_AlertAction_Manual;
        #endregion // Alert and Recording Schedule And Control

        /// <summary>
        /// Volatile so that writes from one thread are seen by others without a lock.
        /// </summary>
        private volatile bool                m_bWaitingForReleaseAndInitComplete_Base;
        private volatile bool                m_bWaitingForReleaseAndInitComplete_Live;
        private volatile bool                m_bWaitingForReleaseAndInitComplete_Playback;
        private IntPtr                       m_WindowHandle;

        private PlDeviceRates                m_PlRateTracker;
        private HomePlugDeviceType           m_HomePlugDeviceType;
        private Rectangle                    m_LastLiveVideoFramePtzPosition;

        /// <summary>
        /// -1 means not deleted; any other value makes bIsDeleted true.
        /// </summary>
        private Int64                        m_s64DeletionTimeStamp;

        private bool                         m_bStreamingActive;

        private byte                         m_u8FrameHeaderVersion;
        private string                       m_strActiveRecordingFileName;
        bool                                 m_bRegisteredWithBackend;
        private Int32                        m_s32FrameCountStuckCount;

        private Thread                       m_Thread_KeepAlive;
        private bool                         m_bIsOnUsbNic;

        private Int32                        m_s32StatsStrings_MaxLength;
        private bool                         m_bFirstTimeDiscovery;

        private bool                         m_bCameraActivated = false;

        /// <summary>
        /// Counts failed responses while the camera is disabled; compared against the limit of 2 on
        /// the next line.
        /// </summary>
        private Int32                        m_s32DisabledCamFailedResponseCount = 0;
        private const Int32                  m_s32MaxDisabledCamFailedResponseCount = 2;

        /// <summary>
        /// Created in the constructor as a one-shot 60-second timer. Its Elapsed handler is
        /// attached only in SubscribeForEvents.
        /// </summary>
        private CTimer                       m_Timer_CameraStreamingInactivity;

        #region Constructor

        bool m_bLiveRestartInProgress = false;
        /// <summary>
        /// Count of live restart attempts, starting at 0 together with m_bLiveRestartInProgress.
        /// </summary>
        private Int32 m_LiveRestartAttemptCount = 0;

        /// <summary>
        /// s8CamIdx is the internal index passed to every CDxCam call and shown after /H in log
        /// lines; the camera number starts unassigned at -1.
        /// </summary>
        public CCamera(sbyte s8CamIdx)
        {
            m_PersObj = PersObj.Camera;

            // Date layout: bits 15-9 year, 8-5 month, 4-0 day. Example: 0x5A4F AND 0x01E0 shifted
            // right 5 gives month 2; AND 0x001F gives day 15; AND 0xFE00 shifted right 9 gives 45.
            m_u16YearMask       = 0xFE00;
            m_u16MonthMask      = 0x01E0;
            m_u16DayMask        = 0x001F;
            // Time layout: bits 26-22 hour, 21-16 minute, 15-10 second, and bits 9-0 milliseconds,
            // which can hold 0..1023.
            m_u32HourMask       = 0x07C00000;
            m_u32MinMask        = 0x003F0000;
            m_u32SecMask        = 0x0000FC00;
            m_u32MSecMask       = 0x000003FF;

            // Format with no arguments returns the literal "None", which serves as the MAC text
            // until a real address is set.
            m_strMacAddress_Camera = string.Format(CultureInfo.InvariantCulture, "None");
            m_strMacAddress_Intellon = string.Empty;
            m_strDEK_Intellon = String.Empty;
            m_bBurnPsMac = false;
            // Unassigned. bHasValidCameraNumber returns false until the setter stores a number.
            m_s8CameraNumber = -1;
            m_strAssignedName = string.Empty;
            m_strDevicePassword = string.Empty;
            m_strDataRate = string.Empty;

            m_s8CamIndex = s8CamIdx;
            m_videoSegments = null;

            m_bCameraReportingMotion = false;
            m_bGraphActive_Base = false;
            m_bWLSF_DBPL_Active = false;
            m_bGraphActive_Record = false;
            m_s8WindowDisplayIdleSecs = C.s8IdleDisplayKillTime;
            // Assigned through the properties rather than the backing fields.
            OverlayTextColor = Color.Yellow;
            OverlayTextAlign = TextAlign.TopLeft;

            m_bEnabled_Playback = true;
            m_bEnabled_Live_User = true;
            m_bEnabled_Live_TempDisable = false;

            m_bFirmwareRevOK = false;

            #region Allocate members
            m_strCamCtrl = new strCamCtrl();
            m_MyWindow = null;
            // Ten slots for time-averaged stats. The array must exist before
            // ResetTimeAveragedStats runs on the next line.
            m_GraphStats = new Interop.WL_GRAPH_STATS[10]; // time-averaged stats
            ResetTimeAveragedStats();
            #endregion // Allocate members
            #region Playback members
            m_PB_State = PlaybackState.State_NoFile;
            m_PbSegment = null;
            m_PlaybackSegmentLock = new object();
            m_Playback_LaunchGraph_WorkerThread = null;
            #endregion // Playback members

            m_bStreamingActive = false;
            // Set through the bRecordingActive property, unlike the neighbouring flags, which are
            // written directly.
            bRecordingActive = false;
            m_bRecordStartPending = false;
            m_s64LiveGraphBuild_Timeout = Int64.MaxValue;
            m_bEnableTimerActions = true;
            m_u32FrameCount_Prev = 0;

            // Created without initial ownership.
            m_Mutex_PB_State = new Mutex();

            #region waiting for complete flags

            m_bWaitingForReleaseAndInitComplete_Base = false;
            m_bWaitingForReleaseAndInitComplete_Live = false;
            m_bWaitingForReleaseAndInitComplete_Playback = false;

            #endregion // waiting for complete flags

            #region Misc members

            // Sets up the motion-detection zone state.
            MD_Init();

            m_UPnPState = _UPnPState.NotDetected;
            m_WindowHandle = IntPtr.Zero;

            m_s64DeletionTimeStamp = -1;

            m_SchedulerState_Alerts = _SchedulerState_Alerts.NoActiveAlertsArmed;
            m_SchedulerState_Recording = _SchedulerState_Recording.NothingSpecified;
            m_AlertsArmedStatus = AlertsArmed.NotSet;

            IlluminationMode = CCamera.Illumination.NotDefined;

            // The tracker receives this camera and the value 60.
            m_PlRateTracker = new PlDeviceRates(this, 60);
            m_HomePlugDeviceType = HomePlugDeviceType.unknown;
            m_LastLiveVideoFramePtzPosition = new System.Drawing.Rectangle(0, 0, 0, 0);

            // Runs after the scheduler and armed fields above are set, so it reads their initial
            // values.
            UpdateAlertsAreArmedStatus();
            m_Timer_CameraStreamingInactivity = new CTimer();
            m_Timer_CameraStreamingInactivity.Interval = 60000;
            // AutoReset false makes the timer fire once, 60 s after each Start. Until
            // SubscribeForEvents attaches the handler, an elapse reaches no code.
            m_Timer_CameraStreamingInactivity.AutoReset = false;
            m_s32FrameCountStuckCount = 0;
            #endregion //Misc members
            m_bIsOnUsbNic = false;
            m_s32StatsStrings_MaxLength = 0;

            m_bFirstTimeDiscovery = false;
            // Created last, with this camera and G.VideoFileManager. It replaces the null assigned
            // earlier in the constructor.
            m_videoSegments = new RecordedVideo.VideoSegmentsIndex(this, G.VideoFileManager);
        }
        #endregion

        /// <summary>
        /// Attached in SubscribeForEvents. Any change to the panic record mode makes the camera
        /// recompute its recording state.
        /// </summary>
        private void CameraMgr_OnPanicRecordModeChange(object sender, EventArgs e)
        {
            UpdateRecordState();
        }

        #region Properties

        public PlDeviceRates PlRateTracker
        {
            get { return m_PlRateTracker; }
        }

        public HomePlugDeviceType PlDeviceType
        {
            get
            {
                return m_HomePlugDeviceType;
            }

            set
            {
                m_HomePlugDeviceType = value;
            }
        }
        #endregion // Properties

        #region Activation Control
        /// <summary>
        /// Running it a second time while already active does nothing. Because the flag guards it,
        /// event handlers are attached once per activation rather than stacking.
        /// </summary>
        public void Activate()
        {
            if (!m_bCameraActivated)
            {
                m_bCameraActivated = true;

                // The worker thread starts before the subscriptions, so events arriving right
                // after subscribing already have a thread to take them.
                StartVideoEventsWorkerThread();
                SubscribeForEvents();
            }
        }

        /// <summary>
        /// Clears the HomePlug device type, so a later activation starts it at unknown again.
        /// </summary>
        public void Deactivate()
        {
            if (m_bCameraActivated)
            {
                m_bCameraActivated = false;

                m_HomePlugDeviceType = HomePlugDeviceType.unknown;
                // Returns without waiting, so the worker thread may still be finishing when the
                // unsubscribe below runs.
                StopVideoEventsWorkerThread(/*waitUntilFinished*/false);
                UnsubscribeFromEvents();
            }
        }

        public bool bFirstTimeDiscovery
        {
            get { return m_bFirstTimeDiscovery; }
            set { m_bFirstTimeDiscovery = value; }
        }

        public bool bIsOnUsbNic
        {
            get { return m_bIsOnUsbNic; }
        }

        /// <summary>
        /// Each call adds another copy of each handler; Activate's flag is what limits this to one
        /// set per activation.
        /// </summary>
        public void SubscribeForEvents()
        {
            // With no main form, the DVSS mode subscription is skipped; UnsubscribeFromEvents
            // applies the same check.
            if (G.MainForm != null)
            {
                G.MainForm.OnDvssModeChanged_Phase2 += OnDvssModeChanged;
            }

            m_Timer_CameraStreamingInactivity.Elapsed += m_Timer_CameraStreamingInactivity_Elapsed;
            G.CameraMgr.OnPanicRecordModeChange += CameraMgr_OnPanicRecordModeChange;
        }

        public void UnsubscribeFromEvents()
        {
            if (G.MainForm != null)
            {
                G.MainForm.OnDvssModeChanged_Phase2 -= OnDvssModeChanged;
            }

            m_Timer_CameraStreamingInactivity.Elapsed -= m_Timer_CameraStreamingInactivity_Elapsed;
            G.CameraMgr.OnPanicRecordModeChange -= CameraMgr_OnPanicRecordModeChange;
        }
        #endregion

        #region MAC Address
        public string strMacAddress_Camera
        {
            get { return m_strMacAddress_Camera; }
            set
            {
                m_strMacAddress_Camera = value;
            }
        }//get & set MAC address of P4
        #endregion // MAC Address

        #region Video Segments

        public VideoSegmentsIndex VideoSegments
        {
            get { return m_videoSegments; }
        }

        #endregion // Video Segments

        public bool bRegisteredWithBackend
        {
            get { return m_bRegisteredWithBackend; }
            set { m_bRegisteredWithBackend = value; }
        }


        /// <summary>
        /// Setting the current value again changes nothing. On a deleted camera, any new value
        /// resets the number to -1 and raises no event.
        /// </summary>
        public sbyte s8CameraNumber
        {
            get{ return m_s8CameraNumber; }
            set
            {
                if ( m_s8CameraNumber != value )
                {
                    if ( !bIsDeleted)
                    {
                        // Logged before the assignment, so the message shows both the old and the
                        // new number.
                        G.MsgToEventLog(
                          String.Format(
                            CultureInfo.InvariantCulture
                          , "Changing camera \"{0}\", MAC {1}, IP {2} from Cam #{3} to Cam #{4}, /H{5}"
                          , strAssignedName, m_strMacAddress_Camera, m_strIPAddress, m_s8CameraNumber, value, m_s8CamIndex), false);
                        m_s8CameraNumber = value;

                        // Clamps the stored number. Example: 0 stores 1, and a value above
                        // C.s8MaxSyriRenCams stores that maximum.
                        if (m_s8CameraNumber < 1) { m_s8CameraNumber =  1; }
                        if (m_s8CameraNumber > C.s8MaxSyriRenCams) { m_s8CameraNumber = C.s8MaxSyriRenCams; }

                        // Receives the value passed to the setter, while the clamped result is
                        // kept in m_s8CameraNumber.
                        CDxCam.SetCameraNumber(m_s8CamIndex, value);
                        // Fired asynchronously with null args; handlers read the new number from
                        // the sender.
                        EventHelper.FireEventAsync<CameraNumberChangedEvent, CameraEventArgs>
                        (
                          OnCameraNumberChanged
                        , this
                        , null
                        , G.EvrotecEventLog);
                    }
                    else
                    {
                        m_s8CameraNumber = -1;
                    }
                }
            }
        }//get & set Camera Number (1 - 4)

        #region Motion Detection Zones

        /// <summary>
        /// Compares all four rectangle fields, and only a difference in at least one of them
        /// updates the stored position and raises the event.
        /// </summary>
        public void ReceiveNewLiveVideoFramePtzPosition(Rectangle newPos)
        {
            Rectangle oldPos = m_LastLiveVideoFramePtzPosition;
            if (newPos.X != oldPos.X ||
                newPos.Y != oldPos.Y ||
                newPos.Width != oldPos.Width ||
                newPos.Height != oldPos.Height)
            {
                // The args are built before the field is overwritten, so they carry the previous
                // rectangle as the old position.
                PtzPositionEventArgs args = new PtzPositionEventArgs(m_LastLiveVideoFramePtzPosition, newPos);

                m_LastLiveVideoFramePtzPosition = newPos;

                EventHelper.FireEventAsync<CameraLiveVideoFramePtzPositionChanged, PtzPositionEventArgs>
                (
                  OnCameraLiveVideoFramePtzPositionChanged
                , this
                , args
                , G.EvrotecEventLog);
            }
        }

        #endregion // Motion Detection Zones

        /// <summary>
        /// True once s64DeletionTimeStamp holds anything other than -1.
        /// </summary>
        public bool bIsDeleted
        {
            get { return (m_s64DeletionTimeStamp != -1); }
        }

        /// <summary>
        /// Does nothing when the same window is assigned again. Otherwise it detaches CDxCam from
        /// the old window, caches the new window's handle, and raises WindowChanged.
        /// </summary>
        public CImageWindow MyWindow
        {
            get
            {
                return m_MyWindow;
            }
            set
            {
                if (m_MyWindow != value)
                {
                    if (m_MyWindow != null)
                    {
                        // This is to clear the old window when assigning a new window.
                        // Without this the DVSS code does not get to clear the old window...
                        CDxCam.SetTargetWindow(m_s8CamIndex, IntPtr.Zero, false, G.MainForm.DvssMode, 22);
                    }

                    m_MyWindow = value;

                    if (m_MyWindow != null)
                    {
                        // Uses Handle_FromAnyThread because this setter is not necessarily called
                        // on the UI thread.
                        m_WindowHandle = m_MyWindow.Handle_FromAnyThread;
                        CDxCam.SetTargetWindow(m_s8CamIndex, m_WindowHandle, false, G.MainForm.DvssMode, 23);
                    }
                    else
                    {
                        // With no window, the cached handle goes back to zero, which
                        // GetTargetWindow also returns when no window is set.
                        m_WindowHandle = IntPtr.Zero;
                    }

                    EventHelper.FireEventAsync<EventHandler, EventArgs>
                    (
                      WindowChanged
                    , this
                    , EventArgs.Empty
                    , G.EvrotecEventLog
                    );
                }
            }
        }

        /// <summary>
        /// Returns zero when no window is assigned; otherwise it returns the handle cached by the
        /// MyWindow setter.
        /// </summary>
        public IntPtr GetTargetWindow()
        {
            if (m_MyWindow == null)
            {
                return IntPtr.Zero;
            }

            Size sizeofWindow = m_MyWindow.Size;

            // A narrow window is only logged. Example: width 80 writes the size and layout to the
            // event log, and the cached handle is still returned.
            if (sizeofWindow.Width < 100)
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, "Cam {0}, Camera:GetTargetWindow, size of H {1}, W {2} with Window {3}, Layout {4}"
                    , m_s8CameraNumber, m_MyWindow.Size.Height, m_MyWindow.Size.Width, m_MyWindow.s8WindowIndex, m_MyWindow.WindowLayout.ImageLayoutStyle), true);
            }
            return m_WindowHandle;
        }

        #region Deletion Support

        public long s64DeletionTimeStamp
        {
            get { return m_s64DeletionTimeStamp;}
            set { m_s64DeletionTimeStamp = value; }
        }

        #endregion // Deletion Support

        public bool bFirmwareRevOK
        {
            get { return m_bFirmwareRevOK; }
        }


        /// <summary>
        /// Valid means 1..C.s8MaxSyriRenCams. The -1 set at construction or on deletion gives
        /// false.
        /// </summary>
        public bool bHasValidCameraNumber
        {
            get
            {
                if (m_s8CameraNumber < 1) { return false; }
                if (m_s8CameraNumber > C.s8MaxSyriRenCams) { return false; }
                return true;
            }
        }
        public sbyte s8Index
        {
            get { return m_s8CamIndex; }
            set { m_s8CamIndex = value; }
        }

        #region Motion Detection Zones

        public bool bCurrentRecordingIsDueToMotionEvent
        {
            get { return m_bCurrentRecordingIsDueToMotionEvent; }
        }

        #endregion // Motion Detection Zones


        #endregion Public Properties

        /// <summary>
        /// Readonly lock object for a UPnP boolean property.
        /// </summary>
        private readonly object             m_lockUPnP_BoolProperty = new object();

        #region Stats
        /// <summary>
        /// Ten-entry array created in the constructor for time-averaged connection stats.
        /// </summary>
        private WL_GRAPH_STATS[]    m_GraphStats;
        private sbyte         m_s8ConnectionStats_MostRecentIndex;
        private sbyte         m_s8NumStatsInAverage;
        private CCameraNetworkInfoForm._StatsType   m_StatsType;
        bool                        m_bStatsBeingDisplayed;
        #endregion Stats

        #region Browser Manipulation
        /// <summary>
        /// Starts at the origin with VGA 640x480 size.
        /// </summary>
        Rectangle           m_ptzPosition = new Rectangle(Point.Empty, C.Res_VGA_640_480);

        Boolean             m_bWaiting_Live;
        Boolean             m_bWaiting_Base;
        #endregion Browser Manipulation
        #region Motion Detect
        /// <summary>
        /// Both zoom maxima default to VGA 640x480.
        /// </summary>
        private   Size m_ptzZoomOutMaxSize = C.Res_VGA_640_480;
        private   Size m_ptzZoomInMaxSize = C.Res_VGA_640_480;
        private   List<PtzPreset> m_ptzPresets = new List<PtzPreset>();
        private   Boolean         m_bRestarted;
        #endregion Motion Detect
        // For UPnP.
        #region UPnP Related
        private _UPnPState                  m_UPnPState;
        #endregion // UPnP Related
    }
}
