/*
 * Declares the setup wizard form's fields: the wizard and its pages, each page's controls, and the
 * state of the disk usage, remote viewing and camera search steps, including the timers, step
 * records and counters that the camera search page drives. The page handlers here belong to the
 * multiple HomePlug devices and power bridge failure pages. On show they preselect their
 * test-again option; on close they restore the default cursor and route through GetNextPage or
 * GetBackPage, keeping the wizard's own target when those return null. The USB password mismatch
 * page's Back close works the same way.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security.Principal;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Collections.Generic;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using Gui.Wizard;
using SyriRen.Logging;
using SyriRen.Evrotec.RemoteServices;

namespace SyriRen.Evrotec.SetupWizard
{
    public partial class CSetupWizardForm : Form
    {
        private const string strGraphic_RightArrow = "4";
        private const string strGraphic_CheckMark = "a";
        private const string strGraphic_BoldX = "r";
        private const string strGraphic_Space = " ";

        private System.Timers.Timer WaitResetMismatchPasswordTimer;

        #region Wizard Component
        /// <summary>
        /// The camera search page reads m_MyWizard.Page as the current page to stay on, and sets
        /// the text and focus of m_MyWizard.btnNext.
        /// </summary>
        private Wizard m_MyWizard = null;
        #endregion

        #region Pages (Wizard)
        // Main Pages
        private InfoContainer m_infoContainer_Welcome;
        private InfoContainer m_infoContainer_Finish;

        private WizardPage m_wpWelcome;
        private WizardPage m_wpSetupEvrotecVideoStorage;
        private WizardPage m_wpSetupRemoteViewing;

        private WizardPage m_wpRVCreateNewAccount_P1;
        private WizardPage m_wpRVUseExistingAccount;
        private WizardPage m_wpFindMyCameras_GetConfig;

        private WizardPage m_wpFinish;

        // Slave Pages used to support Main Pages
        private WizardPage m_wpRVCreateNewAccount_P2;

        private WizardPage m_wpFindMyCameras_PlugInCamerasReminder;
        private WizardPage m_wpFindMyCameras_PlugInUSBReminder;
        private WizardPage m_wpFindMyCameras_Troubleshooting_1;
        private WizardPage m_wpFindMyCameras_FirewallFailure;
        private WizardPage m_wpFindMyCameras_USBFailure;
        private WizardPage m_wpFindMyCameras_ComputerSetup;
        private WizardPage m_wpFindMyCameras_SearchForCameras;
        private WizardPage m_wpNameMyCameras;
        private WizardPage m_wpFindMyCameras_Support;
        private WizardPage m_wpFirstPageToShow;
        #endregion




        private Header m_hdrSetupVideoStorage;
        private Header m_hdrSetupRemoteViewing;
        private Header m_hdrFindMyCameras_GetNumCams;
        private TextBox m_TextBox_FreeSpace;
        private TextBox m_TextBox_DriveSize;
        private Button m_Button_Browse;
        private Button m_Button_RestoreRecommendedSettings;
        private TextBox m_TextBox_DvssAllocation;
        private Label m_Label_VideoPath;
        private TextBox m_TextBox_VideoPath;
        private Label m_Label_DvssAllocation;
        private Label m_Label_FreeSpace;
        private Label m_Label_DriveSize;
        private System.ComponentModel.IContainer components;
        private TrackBar m_TrackBar_MaxSpaceAdjust;
        private SyriRen.Controls.PieChart.PieChartControl m_MyPieChart;
        private Label m_Label_AdjustDiskAlloc;
        private Label m_Label_VideoSetupWarning;
        private DriveInfo m_diChosenDrive = null;
        private TextBox m_TextBox_ExistingEvrotecVideo;
        private Label m_Label_ExistingEvrotecVideo;
        private ToolTip m_ToolTip_Normal;
        private RadioButton m_RadioButton_RVSetupNewAccount;
        private RadioButton m_RadioButton_RVUseExistingAccount;
        private RadioButton m_RadioButton_RVSetupLater;
        private Header m_hdrRVUseExistingAccount;
        private Header m_hdrRVCreateNewAccount;
        private TextBox m_TextBox_RV_ExistingAcct_Password;
        private Label m_Label_RV_ExistingAcct_Password;
        private TextBox m_TextBox_RV_ExistingAcct_EmailAddress;
        private Label m_Label_RV_ExistingAcct_EmailAddress;
        private TextBox m_TextBox_RV_ExistingAcct_SiteName;
        private Label m_Label_RV_ExistingAcct_SiteLocation;
        private string m_strChosenPath = null;
        private TextBox m_TextBox_LastError;
        private CheckBox m_CheckBox_RVExistingAccount_EnableRV;
        private TextBox m_TextBox_RV_NewAcct_LastName;
        private TextBox m_TextBox_RV_NewAcct_FirstName;
        private TextBox m_TextBox_RV_NewAcct_SiteName;
        private CheckBox m_CheckBox_RV_NewAcct_CanContact;
        private ImageList m_ImageList;
        private InfoPage infoPage_Finish;
        private Label m_Label_HowManyCameras;
        private NumericUpDown m_NumericUpDown_HowManyCameras;
        private PictureBox m_PictureBox_Icon_Cam;
        private GroupBox m_GroupBox_ConnectionType;
        /// <summary>
        /// SetDiscoveryTimeForNewStep reads these: SyriRenUSB and OtherHomePlug each pick their own
        /// default-password duration, and any other choice gets the PoE duration.
        /// </summary>
        private RadioButton m_RadioButton_Connection_OtherLAN;
        private RadioButton m_RadioButton_Connection_OtherHomePlug;
        private RadioButton m_RadioButton_Connection_SyriRenUSB;
        private Label m_Label_HowAreYouConnected;
        private GroupBox m_GroupBox_HowManyCameras;
        private PictureBox m_PictureBox_Cam1;
        private Header m_hdr_NameMyCameras;
        private TextBox m_TextBox_CameraName_1;
        private TextBox m_TextBox_CameraName_6;
        private TextBox m_TextBox_CameraName_5;
        private TextBox m_TextBox_CameraName_4;
        private TextBox m_TextBox_CameraName_3;
        private TextBox m_TextBox_CameraName_2;
        private PictureBox m_PictureBox_Cam6;
        private PictureBox m_PictureBox_Cam5;
        private PictureBox m_PictureBox_Cam4;
        private PictureBox m_PictureBox_Cam3;
        private PictureBox m_PictureBox_Cam2;
        private Header m_hdr_FindMyCameras_ComputerSetup;
        private WizardPage m_wpFindMyCameras_Troubleshooting_2;
        private Header m_hdrRv_NewAcct_P1;
        private Header m_hdrPlugInUSB;
        private Header m_hdrPlugInCameras;
        private Header m_hdr_FindMyCameras_SearchForCameras;
        private Header m_hdr_FindMyCameras_USBFailure;
        private Header m_hdr_FindMyCameras_FirewallFailure;
        private Header m_hdr_FindMyCameras_Troubleshooting_1;
        private Header m_hdr_FindMyCameras_Troubleshooting_2;
        private Header m_hdr_FindMyCameras_Support;
        private Label m_Label_RVInitialPage_Remember;
        private TextBox m_TextBox_RV_NewAcct_SecretAnswer;
        private TextBox m_TextBox_RV_NewAcct_SecretQuestion;
        private TextBox m_TextBox_RV_NewAcct_ConfirmPassword;
        private TextBox m_TextBox_RV_NewAcct_EnterPassword;
        private TextBox m_TextBox_RV_NewAcct_ConfirmEmailAddress;
        private TextBox m_TextBox_RV_NewAcct_EmailAddress;
        private Label m_Label_RVNewAccount_Information;
        private Label m_Label_RVNewAccount_LastName;
        private Label m_Label_RVNewAccount_FirstName;
        private Label m_Label_RVNewAccount_LocationName;
        private Label m_Label_RVNewAccount_Information_2;
        private Label m_Label_RV_NewAcct_Answer;
        private Label m_Label_RV_NewAcct_SecretQuestion;
        private Label m_Label_RV_NewAcct_ConfirmPassword;
        private Label m_Label_RV_NewAcct_Password;
        private Label m_Label_RV_NewAcct_ConfirmEmail;
        private Label m_Label_RV_NewAcct_Email;
        private Label m_Label_RV_ExistingAcct_Instructions;
        private GroupBox m_GroupBox_UseExistingAccount_AccountInfo;
        private LinkLabel m_LinkLabel_ForgotPassword;
        private GroupBox m_GroupBox_UseExistingAccount_LocationSettings;
        /// <summary>
        /// Also carries the per-slot status tips of the camera search icons, set on each
        /// UpdateCameraIcons_ThreadSafe call.
        /// </summary>
        private ToolTip m_ToolTip_Problem;
        private Label m_Label_PlugInCameras_Instructions;
        private Label m_Label_PlugInUsbAdapter_Instructions;
        /// <summary>
        /// These six labels and the six icon boxes below form the camera slots of the search page;
        /// UpdateCameraIcons_ThreadSafe takes them in order Cam1 to Cam6 and numbers the labels 1
        /// to 6.
        /// </summary>
        private Label m_Label_Icon_Cam6;
        private Label m_Label_Icon_Cam5;
        private Label m_Label_Icon_Cam4;
        private PictureBox m_PictureBox_Icon_Cam6;
        private PictureBox m_PictureBox_Icon_Cam5;
        private PictureBox m_PictureBox_Icon_Cam4;
        private Label m_Label_Icon_Cam3;
        private Label m_Label_Icon_Cam2;
        private Label m_Label_Icon_Cam1;
        private PictureBox m_PictureBox_Icon_Cam3;
        private PictureBox m_PictureBox_Icon_Cam2;
        private PictureBox m_PictureBox_Icon_Cam1;
        private Label m_Label_ComputerSetup_Info;
        private Label m_Label_ComputerSetup_ClickNext;
        private Label m_Label_PlugInCameras_ClickNext;
        private Label m_Label_ComputerSetup_CheckOtherFirewalls;
        private Label m_Label_ComputerSetup_ConfigureUsb_Status;
        private Label m_Label_ComputerSetup_ConfigureWindowsFirewall;
        private Label m_Label_ComputerSetup_ConfigureUsb;
        private GroupBox m_GroupBox_ComputerSetup_Details;
        private Label m_Label_ComputerSetup_Details;
        private Label m_Label_ComputerSetup_CheckOtherFirewalls_Status;
        private Label m_Label_ComputerSetup_ConfigureWindowsFirewall_Status;
        private PictureBox m_PictureBox_ComputerSetup_Animation;
        private PictureBox m_PictureBox_PlugInCameras;
        /// <summary>
        /// Shows the discovery step as a number out of three, set by the sequencer as each step
        /// starts.
        /// </summary>
        private Label m_Label_SearchForCameras_SearchingforCameras;
        private PictureBox m_PictureBox_SearchForCameras_Animation;
        /// <summary>
        /// During a discovery step, Maximum is the step length in seconds and Value the elapsed
        /// seconds; it is filled to Maximum when all steps are done.
        /// </summary>
        private ProgressBar m_ProgressBar_SearchingForCameras;
        private GroupBox m_GroupBox_SearchForCameras_Details;
        /// <summary>
        /// Written only through FindCameras_SearchForCameras_UpdateDetailsText_ThreadSafe, which
        /// moves the write to the UI thread.
        /// </summary>
        private Label m_Label_SearchForCameras_Details;
        /// <summary>
        /// Holds the detected-versus-expected tally text formatted by UpdateCameraIcons_ThreadSafe.
        /// </summary>
        private Label m_Label_FindMyCameras_SearchForCameras_CameraTally;
        private RadioButton m_RadioButton_USBFailure_TestAgain;
        private Label m_Label_UsbFailure_Instructions_2;
        private Label m_Label_UsbFailure_Instructions_1;
        private Label m_Label_UsbFailure_Instructions_Top;
        private RadioButton m_RadioButton_USBFailure_NeverMind;
        private RadioButton m_RadioButton_FirewallFailure_NeverMind;
        private RadioButton m_RadioButton_FirewallFailure_TryAgain;
        private Label m_Label_FirewallFailure_Instructions_A;
        private Label m_Label_FirewallFailure_BlockedTraffic;
        private Label m_Label_FindMyCameras_Troubleshooting1_Instructions;
        private Label m_Label_FindMyCameras_Troubleshooting1_Step2;
        private RadioButton m_RadioButton_CameraTroubleshooting1_NeverMind;
        private RadioButton m_RadioButton_CameraTroubleshooting1_SearchAgain;
        private RadioButton m_RadioButton_CameraTroubleshooting2_NeverMind;
        private RadioButton m_RadioButton_CameraTroubleshooting2_SearchAgain;
        private Label m_Label_FindMyCameras_Troubleshooting2_Step4;
        private Label m_Label_FindMyCameras_Troubleshooting2_Step3;
        private Label m_Label_FindMyCameras_Troubleshooting2_Instructions;
        private Label m_Label_FindMyCameras_UnableToFind_Instructions;
        private Label m_Label_FindMyCameras_UnableToFind_SupportOptions;
        private Label m_Label_FindMyCameras_UnableToFind_1;
        private LinkLabel m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1;
        private Label m_Label_FindMyCameras_UnableToFind_2;
        private Label m_Label_FindMyCameras_UnableToFind_3;
        private bool m_bKillEvrotecOnExit = false;
        private Label m_Label_More;
        private Label m_Label_Less;
        private PictureBox m_PictureBox_PlugInUsb;
        private Label m_Label_UsbError_Index2;
        private Label m_Label_Number_FindMyCameras_Troubleshooting1_Step2;
        private Label m_Label_Number_FindMyCameras_Troubleshooting1_Step1;
        private Label m_Label_FindMyCameras_Troubleshooting1_Step1;
        private Label m_Label_Number_FindMyCameras_Troubleshooting2_Step4;
        private Label m_Label_Number_FindMyCameras_Troubleshooting2_Step3;
        private Label m_Label_Number_FindMyCameras_Troubleshooting2_Step2;
        private Label m_Label_Number_FindMyCameras_Troubleshooting2_Step1;
        private Label m_Label_FindMyCameras_Troubleshooting2_Step2;
        private Label m_Label_FindMyCameras_Troubleshooting2_Step1;
        private Label m_Label_Check_2;
        private Label m_Label_Check_1;
        private LinkLabel m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2;
        private LinkLabel m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3;
        private long m_s64DiskQuotaFromRestore = -1;
        private bool m_bDiskPathInfoHasBeenSaved = false;
        private bool m_bWindowsFirewallTestComplete;
        private bool m_bWindowsFirewallTestPassed;
        private bool m_bNonWindowsFirewallTestComplete;
        private Label m_Welcome_Bullet5;
        private Label m_Welcome_Bullet4;
        private Label m_Welcome_Bullet3;
        private Label m_Welcome_Bullet2;
        private Label m_Welcome_Bullet1;
        private Label m_Label_ComputerSetup_Conflicting169AdapterCheck_Status;
        private Label m_Label_ComputerSetup_Conflicting169Adapter;
        private WizardPage m_wpConflictingAdapter;
        private LinkLabel m_LinkLabel_ConflictingAdapter_Instructions;
        private Header m_hdr_FindMyCameras_ConflictingAdapter;
        private RadioButton m_RadioButton_ConflictingAdapters_IgnoreProblem;
        private RadioButton m_RadioButton_ConflictingAdapters_TestAgain;

        private WizardPage m_wpUsbPasswordMismatch;
        private Header m_Header_PowerlineAdapterMismatch;
        private Label m_Label_PasswordMismatchInstructions1;
        private Label m_Label_PasswordMismatchInstructions2;
        private TextBox m_TextBox_NewUsbPasswordConfirm;
        private TextBox m_TextBox_NewUsbPassword;
        private Label m_Label_NewPasswordConfirm;
        private Label m_Label_NewPassword;
        private Label m_label_WaitingForUsbPlugin;

        private WizardPage m_wpFindMyCameras_PowerBridgeFailure;
        private Label m_Label_PowerBridgeError_Index2;
        private Label m_Label_PowerBridgeError_Index1;
        private Header m_hdr_FindMyCameras_PowerBridgeFailure;
        private Label m_Label_PowerFailure_Instructions_Top;
        private RadioButton m_RadioButton_PowerBridgeFailure_NeverMind;
        private Label m_Label_PowerFailure_Instructions_1;
        private RadioButton m_RadioButton_PowerBridgeFailure_TestAgain;
        private Label m_Label_PowerFailure_Instructions_2;
        private Label m_Label_WelcomeRemind;
        private Label m_Label_WelcomeNext;
        private TableLayoutPanel m_TableLayoutPanel_Welcome;
        private Label m_Label_Welcome_SetDiskUsage;
        private Label m_Label_Welcome_TestConfig;
        private Label m_Label_Welcome_CreateAccount;
        private Label m_Label_Welcome_ConnectCam;
        private Label m_Label_Welcome_NameCam;
        private TableLayoutPanel m_TableLayoutPanel_VideoStorage1;
        private TableLayoutPanel m_TableLayoutPanel_VideoStorage2;
        private Label m_Label_RVInitialPage_Instructions;
        private TableLayoutPanel m_TableLayoutPanel_ComputerSetup;
        private Label m_Label_UsbError_Index1;
        private TableLayoutPanel m_TableLayoutPanel_USBError;
        private TableLayoutPanel m_TableLayoutPanel_PowerBridgeError;
        private Label m_Label_FirewallFailure_Instructions_B;
        private TableLayoutPanel m_TableLayoutPanel_FirewallDetected;
        private LinkLabel m_LinkLabel_FirewallFailure_BadGuys;
        private TableLayoutPanel m_TableLayoutPanel_Troubleshoot;
        private TableLayoutPanel m_TableLayoutPanel_Troubleshoot2;
        private TableLayoutPanel m_TableLayoutPanel_PasswordMismatch;
        private Label m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember;
        private TableLayoutPanel m_TableLayoutPanel_UnableFind;
        private LinkLabel m_LinkLabel_FirewallFailure_Instructions;
        private CheckBox m_Checkbox_AgreeToPrivacyPolicy;
        private LinkLabel m_LinkLabel_AgreeToPrivacyPolicy;
        private TableLayoutPanel m_TableLayoutPanel_VideoStorage3;
        private TableLayoutPanel m_TableLayoutPanel_VideoStorage5;
        private TableLayoutPanel m_TableLayoutPanel_VideoStorage4;
        private Label m_Label_WelcomeRemind2;
        private RichTextBox m_RichTextBox_FinishPageInfo;
        private CheckBox m_CheckBox_RV_NewAcct_EnableRV;
        private Panel m_Panel_Pie;
        private bool m_bNonWindowsFirewallTestPassed;


        private WizardPage m_wpFindMyCameras_MultipleHomePlugDevices;
        private Header m_hdr_FindMyCameras_MultipleHomePlugDevices;
        private RadioButton m_RadioButton_MultipleHomePlugDevices_NeverMind;
        private RadioButton m_RadioButton_MultipleHomePlugDevices_TestAgain;
        private TableLayoutPanel m_TableLayoutPanel_MultipleHomePlugDevices;
        private Label m_Label_MultipleHomePlugDevices_Instructions_2;
        private Label m_Label_MultipleHomePlugDevices_Instructions_1;
        private Label m_Label_MultipleHomePlugDevices_Index2;
        private Label m_Label_MultipleHomePlugDevices_Index1;
        private Label m_Label_MultipleHomePlugDevices_Instructions_Top_3;
        private Label m_Label_MultipleHomePlugDevices_Instructions_Top_2;
        private Label m_Label_MultipleHomePlugDevices_Index3;
        private Label m_Label_MultipleHomePlugDevices_Instructions_3;


        public event EventHandler OnForceRVAccountPageShow;

        private bool m_bProblemTooltip_FirstTimeOnPage = false;


        #region Video Path Choices
        private bool m_bWindowsFirewallTest_ValidationAfterOpeningFirewall;

        private long m_s64ExistingEvrotecFiles_Bytes;
        private long m_s64ExistingNonEvrotecFiles_Bytes;
        private long m_s64TotalEvrotecAlloc_Bytes;
        private long m_s64FreeSpace_Bytes;
        private long m_s64SliderMax_Bytes;
        private long m_s64SliderMin_Bytes;
        private long m_s64SliderStep_Bytes;

        private bool m_bUserAdvancedBeyondDiskUsagePage;
        private bool m_bDiskSpaceValuesValid;
        #endregion
        



        #region Camera Search Support
        private int m_s32ComputerSetup_NumTests;
        private TestInfo_ComputerSetup[] m_TestInfo_ComputerSetup;
        private System.Timers.Timer m_Timer_FindCameras_TimeoutTimer;

        /// <summary>
        /// Starts the search page's steps: each Elapsed moves to the next step once the current one
        /// is Passed or NotApplicable; it is started on page entry and stopped by
        /// FindCameras_SearchForCameras_CleanUpForPageExit.
        /// </summary>
        private System.Timers.Timer m_Timer_FindCameras_TestSequencer;
        /// <summary>
        /// Shared by the discovery steps, one tick handler at a time: each handler detaches itself
        /// when its step ends, and a handler that sees another step current returns without
        /// counting.
        /// </summary>
        private System.Timers.Timer m_Timer_FindCameras_OneSecTick;

        private System.Timers.Timer m_Timer_DetectNicPlugIn;
        private CFirewallTest m_fwt = null;
        private bool m_bSkipConflictingAdaptersTest = false;

        private UsbFailureReasons m_UsbFailureReason;

        private int m_s32CurrentTest_ComputerSetup;
        private bool m_bUsbSetupFailure_FirstWarningIssued = false;

        private System.Timers.Timer m_Timer_FirewallTest;
        private int m_s32FirewallTest_TimeoutCounter = 0;

        /// <summary>
        /// Set to 4 by wpFindMyCameras_SearchForCameras_Init, three discovery steps plus the
        /// all-complete entry; the step label shows 3 as the total, and
        /// FindCameras_SearchForCameras_UpdateTestState ignores indexes at 4 or above.
        /// </summary>
        private int m_s32SearchForCameras_NumTests;
        /// <summary>
        /// One record per step, indexed by SearchForCamerasTests values; step three is skipped when
        /// step two's record is NotApplicable.
        /// </summary>
        private TestInfo_SearchForCameras[] m_TestInfo_SearchForCameras;

        /// <summary>
        /// Length of the running discovery step in seconds, taken from a DiscoveryStepDurations
        /// value; it is both the progress bar's Maximum and the base of the elapsed-time figure.
        /// </summary>
        private int m_s32DiscoveryStepDuration_Sec;
        /// <summary>
        /// Drops by one on each read of bTimerTestComplete and stops at zero, where the step ends;
        /// a 40-second step has 25 left after 15 ticks.
        /// </summary>
        private int m_s32DiscoveryStepTimeRemaining_Sec;

        /// <summary>
        /// Starts at None from wpFindMyCameras_SearchForCameras_Init and advances only when a
        /// search ends with cameras still missing: None or FirstPass to Troubleshooting_1, then
        /// Troubleshooting_2, then Support.
        /// </summary>
        private CameraDiscoveryPhase m_CameraDiscoveryPhase;

        /// <summary>
        /// False only while step two has the default password in effect; both Close handlers of the
        /// search page keep the wizard on that page while it is false, and
        /// FindCameras_SearchForCameras_PrepareForPageExit sets it back to true.
        /// </summary>
        private bool m_bPasswordCorrectForPageExit = false;
        /// <summary>
        /// Reset to Test_NotStartedYet on each page entry and pre-incremented by the sequencer;
        /// tick handlers compare against it to drop ticks meant for other steps.
        /// </summary>
        private int m_s32CurrentTest_CameraDiscovery;
        /// <summary>
        /// Read and updated under a lock on this dictionary by the discovery event handler and the
        /// icon update; cleared on page entry and at the start of step two.
        /// </summary>
        private Dictionary<string, CCamera> m_CamerasFound = new Dictionary<string, CCamera>();
        /// <summary>
        /// Rescan count passed to WiRescan: 4 in the None and FirstPass phases, 6 later, chosen on
        /// each page entry.
        /// </summary>
        private int m_numRescans = 0;
        /// <summary>
        /// Reset to false on page entry; afterwards it holds the last bAllExpectedCamerasFound
        /// value read by bTimerTestComplete.
        /// </summary>
        private bool m_bFoundAllCams = false;
        /// <summary>
        /// The bAllowAllDevicesWithDefaultPassword setter calls AllowAllDefaultPasswordDevices only
        /// when a new value differs from this flag; step two sets the flag to true itself after
        /// starting the default-password search.
        /// </summary>
        private bool m_bAllowAllDefaultPasswordDevicesFlagSet = false;

        private Image m_NoCameraThumbnail = null;
        /// <summary>
        /// Volatile, as are the two flags below, so a write on one thread is seen by reads on
        /// another without a lock; plain bool reads and writes are atomic.
        /// </summary>
        private volatile bool m_bExitThumbnailThread = false;
        private volatile bool m_bRescanForActiveCameras = false;
        private volatile bool m_bThreadIsAlive = false;

        #endregion


        private System.Timers.Timer m_Timer_WaitingForSomething;

        private int m_ProgressDotCount = 0;
        private bool m_bHomePlugNicCableDetected;
        private bool m_bHomePlugNicNetworkStatusOk;
        private bool m_bEventsSubscribed = false;
        private int m_MaxWaitCount;
        private int m_WaitCount;

        private bool m_bRVUseExistingAccount_EntriesValidated;
        private bool m_bUserAdvancedBeyondRVSetupPages;
        private System.Timers.Timer m_Timer_WaitingForFwTestComplete;
        private System.Timers.Timer m_Timer_WaitingForRvServicesResult;
        private int m_WaitingForFwTestCompleteCounter;
        private bool m_bRVCreateNewAccount_Validated;

        private SyriRen.Evrotec.RemoteServices.RemoteAdapterWS m_RemoteAdaptorWS = null;
        private int m_RetryCount;

        Delegate_BoolFunction CreateAccountEventCallback_AuthTicket;
        Delegate_BoolFunction CreateAccountEventCallback_AcctAvailability;
        Delegate_BoolFunction CreateAccountEventCallback_AcctCreation;
        Delegate_BoolFunction CreateAccountEventCallback_AcctValidity;



        #region Multiple Homeplug Devices Page
        /// <summary>
        /// After restoring the default cursor, sends the wizard to GetNextPage's result; when that
        /// is null, e.Page keeps the page the wizard chose.
        /// </summary>
        void m_wpFindMyCameras_MultipleHomePlugDevices_CloseFromNext(object sender, PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);

            WizardPage WpNext = GetNextPage();
            if (WpNext != null)
            {
                e.Page = WpNext;
            }
        }

        /// <summary>
        /// Back counterpart of the handler above, routing through GetBackPage the same way.
        /// </summary>
        void m_wpFindMyCameras_MultipleHomePlugDevices_CloseFromBack(object sender, PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);

            WizardPage WpBack = GetBackPage();
            if (WpBack != null)
            {
                e.Page = WpBack;
            }
        }

        /// <summary>
        /// Showing from Back runs the same setup as from Next.
        /// </summary>
        void m_wpFindMyCameras_MultipleHomePlugDevices_ShowFromBack(object sender, EventArgs e)
        {
            m_wpFindMyCameras_MultipleHomePlugDevices_ShowFromNext(sender, e);
        }

        void m_wpFindMyCameras_MultipleHomePlugDevices_ShowFromNext(object sender, EventArgs e)
        {
            // Back is enabled only if GetBackPage has a page to go to.
            EnableBackButton_ThreadSafe(GetBackPage() != null);
            // The test-again choice is preselected on every show, so a never-mind choice from an
            // earlier visit is not kept.
            m_RadioButton_MultipleHomePlugDevices_TestAgain.Checked = true;
        }
        #endregion


        #region Power Bridge Failure Page
        /// <summary>
        /// Same routing as the multiple HomePlug devices page: default cursor, then GetNextPage,
        /// keeping the wizard's own next page on null.
        /// </summary>
        void m_wpFindMyCameras_PowerBridgeFailure_CloseFromNext(object sender, PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);

            WizardPage WpNext = GetNextPage();
            if (WpNext != null)
            {
                e.Page = WpNext;
            }
        }

        /// <summary>
        /// Back routing through GetBackPage, keeping the wizard's own previous page when it returns
        /// null.
        /// </summary>
        void m_wpFindMyCameras_PowerBridgeFailure_CloseFromBack(object sender, PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);

            WizardPage WpBack = GetBackPage();
            if (WpBack != null)
            {
                e.Page = WpBack;
            }
        }

        /// <summary>
        /// Showing from Back runs the same setup as from Next.
        /// </summary>
        void m_wpFindMyCameras_PowerBridgeFailure_ShowFromBack(object sender, EventArgs e)
        {
            m_wpFindMyCameras_PowerBridgeFailure_ShowFromNext(sender, e);
        }

        void m_wpFindMyCameras_PowerBridgeFailure_ShowFromNext(object sender, EventArgs e)
        {
            // Back is enabled only when there is a page to go back to, and test-again is
            // preselected on every show.
            EnableBackButton_ThreadSafe(GetBackPage() != null);
            m_RadioButton_PowerBridgeFailure_TestAgain.Checked = true;
        }
        #endregion

        #region Usb Password Mismatch page.
        /// <summary>
        /// Restores the default cursor, then routes Back through GetBackPage, keeping the wizard's
        /// own previous page when it returns null.
        /// </summary>
        private void m_wpUsbPasswordMismatch_CloseFromBack(object sender, PageEventArgs e)
        {
            ChangeCursor_ThreadSafe(Cursors.Default);

            WizardPage WpBack = GetBackPage();
            if (WpBack != null)
            {
                e.Page = WpBack;
            }
        }

        #endregion



    }
}
