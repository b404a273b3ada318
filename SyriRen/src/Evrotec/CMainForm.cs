/*
 * Partial definition of the application's main window: a Windows Forms form that also implements
 * IMessageFilter, so once registered with Application.AddMessageFilter it can inspect window
 * messages before they are dispatched. This part declares the form's state (designer-created
 * controls, state flags, three kinds of timers, cached button bitmaps, clock-drawing geometry and
 * the Win32 message and flag constants), plus its Dispose override. Dispose releases the designer
 * component container and the base form's resources, then kills the current process, so disposing
 * the form ends the application outright.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Diagnostics;
using System.Timers;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Win32;
using NetFwTypeLib;

using SyriRen.Evrotec.PanTiltZoom;
using SyriRen.Evrotec.Scheduler;


namespace SyriRen.Evrotec
{
    /// <summary>
    /// Main application window.
    /// </summary>
    public partial class CMainForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
    {
        const int _dividerBelowAlertsModeButtonBottom = 302;

        #region Members

        /// <summary>
        /// Container for designer-created components; Dispose releases everything in it, but only
        /// on the explicit disposing path.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ModeChangeEvent_Phase1 go;
        private ModeChangeEvent_Phase2 gp;
        private Thread m_WatchdogThread;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread by default, not the UI
        /// thread, so handlers for these timers that touch controls must marshal onto the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer m_Timer_Update;
        private System.Timers.Timer m_Timer_Watchdog;
        /// <summary>
        /// Both are bytes and so hold 0–255, which covers any minute value of 0–59; a per-minute
        /// tick count past 255 would wrap to 0.
        /// </summary>
        private byte m_u8TicksThisMinute;
        private byte m_u8PreviousTimerMinute;
        private bool m_bShowSystemShutdownWarning;
        private bool m_bShowUserExitWarning;
        private bool m_bShowCloseWarning;
        private bool m_bShowStandbyPowerWarning;
        private bool m_bShowDiagnosticsTestWarning;
        private DvssModes m_DvssMode;
        private bool m_bRestoreCompleted;
        private String m_strInfoPanelText;
        private DateTime m_dtTimeForStatusMsgClear;
        private Point m_TimeLineLocation;
        private bool m_bAnalogClock_ForceUpdate;

        private CDateSelector m_MonthCalendar;
        private System.Windows.Forms.Label m_Button_Setup;
        private System.Windows.Forms.Label m_Button_LiveSearch;
        private System.Windows.Forms.Panel m_Button_LayoutSelect_1;
        private System.Windows.Forms.Panel m_Button_LayoutSelect_4;
        private System.Windows.Forms.Panel m_Button_LayoutSelect_6;
        private System.Windows.Forms.Panel m_Button_InfoButton;
        private System.Windows.Forms.Panel m_Button_FullScreen;
        private System.Windows.Forms.Panel m_Button_Close;
        private System.Windows.Forms.Panel m_Button_CamDetected_1;
        private System.Windows.Forms.Panel m_Button_CamDetected_2;
        private System.Windows.Forms.Panel m_Button_CamDetected_3;
        private System.Windows.Forms.Panel m_Button_CamDetected_4;
        private System.Windows.Forms.Panel m_Button_CamDetected_5;
        private System.Windows.Forms.Panel m_Button_CamDetected_6;
        private System.Windows.Forms.Panel m_Button_StreamingLed_1;
        private System.Windows.Forms.Panel m_Button_StreamingLed_2;
        private System.Windows.Forms.Panel m_Button_StreamingLed_3;
        private System.Windows.Forms.Panel m_Button_StreamingLed_4;
        private System.Windows.Forms.Panel m_Button_StreamingLed_5;
        private System.Windows.Forms.Panel m_Button_StreamingLed_6;
        private System.Windows.Forms.Panel m_Button_RecordingLed_6;
        private System.Windows.Forms.Panel m_Button_RecordingLed_5;
        private System.Windows.Forms.Panel m_Button_RecordingLed_4;
        private System.Windows.Forms.Panel m_Button_RecordingLed_3;
        private System.Windows.Forms.Panel m_Button_RecordingLed_2;
        private System.Windows.Forms.Panel m_Button_RecordingLed_1;
        private System.Windows.Forms.Panel m_Button_CamEnabled_1;
        private System.Windows.Forms.Panel m_Button_CamEnabled_2;
        private System.Windows.Forms.Panel m_Button_CamEnabled_3;
        private System.Windows.Forms.Panel m_Button_CamEnabled_6;
        private System.Windows.Forms.Panel m_Button_CamEnabled_5;
        private System.Windows.Forms.Panel m_Button_CamEnabled_4;
        private System.Windows.Forms.Panel m_Panel_JogBackground;
        private System.Windows.Forms.Panel m_Button_Jog_NextSeg;
        private System.Windows.Forms.Panel m_Button_Jog_FrameLeft;
        private System.Windows.Forms.Panel m_Button_Jog_FrameRight;
        private System.Windows.Forms.Panel m_Button_Jog_Wheel;
        private System.Windows.Forms.Panel m_Button_Jog_PlayFwd;
        private System.Windows.Forms.Panel m_Button_Jog_PrevSeg;
        //Analog Clock Widget
        private System.Windows.Forms.Panel m_Panel_AnalogClock;
        private System.Windows.Forms.Panel m_Panel_DateTime;
        private Font m_Font_DateTimePanel;
        private Brush m_Brush_PanelText;
        private System.Windows.Forms.Panel m_Button_Collapse;
        private bool m_bInitComplete;
        private System.Windows.Forms.Label m_Label_PlaybackSpeed;
        private bool m_bAppIsMinimized;
        private bool m_bKeepHidden;
        private bool m_bRestartRequest;
        private bool m_bRestartInProgress;
        private bool m_bCameraMaintenanceMode;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private bool m_bStartUpHidden;              //Whether the Evrotec is starting hidden
        private bool m_bStartUpFullscreen;          //Whether the full screen should be turned on when Evrotec starts up
        private bool m_bFirstRunWizardActive;
        private Panel m_Button_RestoreEvrotecGui;
        private System.Windows.Forms.Label m_Button_SyriRen;

        private bool m_bVMR_OK;

        private ToolTip m_Tooltip_CamEnabledButton_Normal;
        private ToolTip m_Tooltip_CamEnabledButton_CtrlKey;
        private HelpProvider m_helpProvider;
        private System.Windows.Forms.Panel m_Panel_Info;
        /// <summary>
        /// Signed int in milliseconds; a zero or negative value is not rejected here.
        /// </summary>
        private int m_s32EmailVideoFrameDelay_Msec;
        private string m_preferredRenderer;
        private CTipOfTheDayForm m_TipOfTheDayForm;
        private CMainSkinPanel m_Panel_MainSkin;
        private System.Windows.Forms.ContextMenu m_rcHelpMenu;

        private NetworkConnectionTypes m_NetworkConnectionType;        
        private Network_Password_Configs m_Network_Password_Config;

        private ToolTip m_Tooltip_CamEnabledButton_Disabled;

        private bool m_bFirstRunWizardComplete;

        /// <summary>
        /// Public and writable from outside the form, and limited to 0–65535 by its UInt16 type.
        /// </summary>
        public UInt16 m_RecordingQueueDepth;

        private bool m_bNonWindowsFirewallTestActive;

        private System.Windows.Forms.Panel m_Panel_ProductionTestControls;
        private System.Windows.Forms.Button m_Button_PTC_ProgramMode;
        private System.Windows.Forms.Label m_Label_PTC_Title;
        private System.Windows.Forms.ProgressBar m_ProgressBar_PTC;
        private System.Windows.Forms.Label m_Label_PTC_CurrentOperation;
        private ToolTip m_Tooltip_Balloon;

        private PbRenderOverloadAction m_PbRenderOverloadAction;

        private System.Windows.Forms.ToolStrip m_ToolStrip_Alerts;
        private System.Windows.Forms.ToolStripDropDownButton m_ToolStripButton_AlertStatus;
        private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_DisarmNow;
        private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_ArmNextEvent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_ViewSchedule;

        private bool m_bAttemptingUserRequestedShow;

        /// <summary>
        /// Signed byte, so a count held here must stay within -128 to 127; going past either end
        /// wraps around in unchecked arithmetic.
        /// </summary>
        private sbyte m_s8TimerHoldoffCount;

        private NTPTimeChecker m_NTPTimeChecker;
        private NTPTimeChecker.PcTimeCheckInfo m_NTPTimeCheckInfo;

        private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_ManualArmAlerts;

        private DateTime m_dtTimeOfLastPcTimeCheck;

        private TimeSpan m_AlertArmExitDelay;
        private DateTime m_dtCountdownArmTime;
        private bool m_bCountdownToManualAlertArmingActive;
        private bool m_bCountdownToEarlyEventFiringActive;

        private PtzControls PanTiltZoomControls;
        private CScheduleEvent m_EventToArmAfterCountdown;

        private System.Windows.Forms.Panel VideoWindowContainer;

        private bool m_bBandwidthTestActive;

        /// <summary>
        /// Culture-specific date and time formatting data used when turning dates into text.
        /// </summary>
        private System.Globalization.DateTimeFormatInfo m_DateTimeFormatInfo;

        private DateTime m_dtAutoRestartTime;
        private bool m_bAutoRestartEnabled;
        /// <summary>
        /// System.Threading.Timer invokes its callback on a thread-pool thread, and it can be
        /// garbage-collected if nothing references it, so keeping it in this field keeps it
        /// running.
        /// </summary>
        private System.Threading.Timer m_timer_AutoRestart;

        private long m_CalendarMinDate;
        private long m_CalendarMaxDate;

        private Form m_FormForHelp;

        #region Member variables for the EZ clock

        /// <summary>
        /// Unsigned 16-bit radius, 0–65535, while the hand radii below are floats so hand end
        /// points can be computed from fractional values.
        /// </summary>
        private ushort m_u16Radius_Ticks;

        private float m_fRadius_MinuteHand;
        private float m_fRadius_HourHand;

        /// <summary>
        /// The same centre kept both as integer Point and floating PointF, for drawing calls that
        /// take either coordinate type.
        /// </summary>
        private Point m_ptCenter;
        private PointF m_ptfCenter;

        private float m_fPiOver180;

        /// <summary>
        /// A GDI+ Pen wraps an unmanaged resource and needs Dispose to free it.
        /// </summary>
        private Pen m_PenForHands;

        #endregion


        // Button Bitmaps

        private Bitmap m_Bitmap_LiveSearch_On;
        private Bitmap m_Bitmap_LiveSearch_MouseOver;
        private Bitmap m_Bitmap_LiveSearch_MouseDown;

        private Bitmap m_Bitmap_SyriRen_On;
        private Bitmap m_Bitmap_SyriRen_MouseOver;
        private Bitmap m_Bitmap_SyriRen_MouseDown;

        private Bitmap m_Bitmap_Setup_On;
        private Bitmap m_Bitmap_Setup_MouseOver;
        private Bitmap m_Bitmap_Setup_MouseDown;


        /// <summary>
        /// Together with m_CamButtonDown and m_bCamButton_MouseDown_Left this records which camera
        /// button took the last mouse-down, the control and whether the left button was used, so
        /// later mouse events can refer back to it.
        /// </summary>
        private int m_s32CamButtonDown_CamNum;
        private bool m_bCamButton_MouseDown_Left;
        private Panel m_CamButtonDown;
        private ContextMenu m_PopUpMenu;

        /// <summary>
        /// Windows Forms drag-and-drop usually starts only once the pointer leaves a small
        /// rectangle around the mouse-down point, sized from SystemInformation.DragSize; this field
        /// holds such a rectangle.
        /// </summary>
        private Rectangle m_DragBoxFromMouseDown;

        /// <summary>
        /// Each camera 1–6 has its own bitmap per state (not detected, detected with alerts
        /// disabled, detected with alerts enabled), so a button's state change swaps in the
        /// matching image.
        /// </summary>
        private Bitmap m_Bitmap_NotDet_C1;
        private Bitmap m_Bitmap_NotDet_C2;
        private Bitmap m_Bitmap_NotDet_C3;
        private Bitmap m_Bitmap_NotDet_C4;
        private Bitmap m_Bitmap_NotDet_C5;
        private Bitmap m_Bitmap_NotDet_C6;

        private Bitmap m_Bitmap_Det_AlertsDisabled_C1;
        private Bitmap m_Bitmap_Det_AlertsDisabled_C2;
        private Bitmap m_Bitmap_Det_AlertsDisabled_C3;
        private Bitmap m_Bitmap_Det_AlertsDisabled_C4;
        private Bitmap m_Bitmap_Det_AlertsDisabled_C5;
        private Bitmap m_Bitmap_Det_AlertsDisabled_C6;

        private Bitmap m_Bitmap_Det_AlertsEnabled_C1;
        private Bitmap m_Bitmap_Det_AlertsEnabled_C2;
        private Bitmap m_Bitmap_Det_AlertsEnabled_C3;
        private Bitmap m_Bitmap_Det_AlertsEnabled_C4;
        private Bitmap m_Bitmap_Det_AlertsEnabled_C5;
        private Bitmap m_Bitmap_Det_AlertsEnabled_C6;

        private Bitmap m_Bitmap_LED_Green_Off;
        private Bitmap m_Bitmap_LED_Green_On;
        private Bitmap m_Bitmap_LED_Red_Off;
        private Bitmap m_Bitmap_LED_Red_On;

        private Bitmap m_Bitmap_CamEnabled_Off;
        private Bitmap m_Bitmap_CamEnabled_On_Active;
        private Bitmap m_Bitmap_CamEnabled_On_Inactive;
        private Bitmap m_Bitmap_CamEnabled_None;

        private Point m_PointZero;

        /// <summary>
        /// Per-camera on/off flags for the streaming and recording LEDs; the arrays are not created
        /// here, so indexing them before allocation throws a NullReferenceException.
        /// </summary>
        private bool[] m_bStreamingLedOn;
        private bool[] m_bRecordingLedOn;

        private bool m_bMouseOverButton_LayoutSelect1;
        private bool m_bMouseOverButton_LayoutSelect4;
        private bool m_bMouseOverButton_LayoutSelect6;

        private Bitmap m_Bitmap_LayoutSelect_1_Inactive;
        private Bitmap m_Bitmap_LayoutSelect_1_Active;
        private Bitmap m_Bitmap_LayoutSelect_4_Inactive;
        private Bitmap m_Bitmap_LayoutSelect_4_Active;
        private Bitmap m_Bitmap_LayoutSelect_6_Inactive;
        private Bitmap m_Bitmap_LayoutSelect_6_Active;

        private Bitmap m_Bitmap_Button_Info_Normal;
        private Bitmap m_Bitmap_Button_Collapse_Normal;
        private Bitmap m_Bitmap_Button_FullScreen_Normal;
        private Bitmap m_Bitmap_Button_Close_Normal;

        private DateTime m_dtMonthYearForBoldedDates;

        /// <summary>
        /// Win32 message identifiers checked against Message.Msg.
        /// </summary>
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_NCLBUTTONDBLCLK = 0xa3;
        private const int WM_SYSCOMMAND = 0x112;

        /// <summary>
        /// Standard result codes for WM_NCHITTEST: HTCLIENT means the point is in the client area
        /// and HTCAPTION means it is on the title bar.
        /// </summary>
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;

        private DayOrNight m_DayOrNight_Old;


        #region Jog Control Dials

        private PlaybackControlStates m_PlaybackControlsState;

        private PointF m_JogWheelCenter;

        private bool m_bMouseDownOnButton_PrevSeg;
        private bool m_bMouseDownOnButton_FrameLeft;
        private bool m_bMouseDownOnButton_RightPlay;
        private bool m_bMouseDownOnButton_FrameRight;
        private bool m_bMouseDownOnButton_NextSeg;
        private bool m_bMouseDownOnButton_ShuttleWheel;


        private bool m_bBumpJogWheelTimerActive;

        private double m_ffRate;
        private SByte m_s8AngleBin;

        /// <summary>
        /// Degrees per radian, 180 divided by pi, so multiplying a radian angle by it gives
        /// degrees; for example an Atan2 result of pi/2 (about 1.5708) becomes 1.5708 × 57.2958 ≈
        /// 90.
        /// </summary>
        private const double R2D = 57.29577951308232;

        /// <summary>
        /// Unlike the System.Timers timers above, System.Windows.Forms.Timer raises Tick on the UI
        /// thread through the message loop, so its handlers may touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer_BumpFrame;

        private System.Windows.Forms.Timer m_Timer_BumpJogWheel;

        private double m_ffStep;

        #endregion


        private System.Timers.Timer m_Timer_PlaybackSpeedAutoAdjustHoldoff;

        #endregion Members

        private PersObj m_PersObj;

        /// <summary>
        /// Win32 keyboard and mouse message identifiers, the kind an IMessageFilter compares
        /// against Message.Msg before a message reaches its control.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_LBUTTONUP = 0x202;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_APPCOMMAND = 0x0319;
        private const int WM_INITMENUPOPUP = 0x0117;
        /// <summary>
        /// Flags for the Win32 menu functions: MF_BYCOMMAND and MF_BYPOSITION choose how an item is
        /// identified, and MF_ENABLED, MF_GRAYED and MF_DISABLED set its state; BYCOMMAND and
        /// ENABLED are both zero, so they are the defaults when no flag is given.
        /// </summary>
        private const int MF_BYCOMMAND = 0x000;
        private const int MF_BYPOSITION = 0x400;
        private const int MF_ENABLED = 0x000;
        private const int MF_GRAYED = 0x001;
        private const int MF_DISABLED = 0x002;
        /// <summary>
        /// Flag carried in the lParam of WM_QUERYENDSESSION and WM_ENDSESSION, set when the session
        /// ends because of a logoff rather than a shutdown; it is declared uint because 0x80000000
        /// is larger than int.MaxValue.
        /// </summary>
        protected const uint ENDSESSION_LOGOFF = 0x80000000;
        protected const int WM_QUERYENDSESSION = 0x0011;
        protected const int WM_ENDSESSION = 0x0016;

        byte m_u8InstanceNum;

        private string m_settingsFileLastSaveTimeString;
        private string m_settingsFileLastSaveTimeStringOriginal;

        private string m_settingsFileTimeZoneName;
        private string m_settingsFileTimeZoneNameOriginal;
        /// <summary>
        /// Public and mutable, so code outside the form can replace or change this list.
        /// </summary>
        public  List<CScheduleEvent> TempEventsForRestoreState;

        private Int32 m_s32TipOfTheDay_NextTipToShow;
        private TipOfTheDayMode m_TipOfTheDay_Mode;

        private bool m_bHideModelessDialog;

        /// <summary>
        /// The override first runs the standard form disposal and then terminates the whole
        /// process.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the explicit Dispose path; on the finalizer
            // path (disposing false) they may already be finalized and must not be touched.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base form releases its window handle and child controls before the process is
            // killed.
            base.Dispose(disposing);

            // This runs for both disposing true and false, so even disposal reached through
            // finalization kills the process.
            Process process = Process.GetCurrentProcess();
            if (process != null)
            {
                // Process.Kill ends the process at once without normal shutdown, so code after the
                // call that led here, further finally blocks and remaining finalizers do not run,
                // and data not yet written to disk is lost.
                process.Kill();
            }
        }
    }
}
