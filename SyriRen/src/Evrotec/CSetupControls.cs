/*
 * Keeps the setup form in step with the rest of the program by subscribing its handlers to events
 * from remote viewing, the camera manager, mail, password control, the static alerts manager and
 * each camera. Non-camera subscriptions are made and removed as one matched pair of methods, and
 * per-camera subscriptions as another. Handlers update camera button tooltips whether or not the
 * form is shown, but they only rebuild buttons or tab pages while it is visible, or when the
 * change touches the tab page now open. When the selected camera is removed, the form picks a
 * nearby camera number or clears the selection, and it hides itself when password access to setup
 * expires.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Runtime.CompilerServices;

using ICSharpCode.SharpZipLib.Zip;
using Syriren.Core.Types;
using Timer = System.Timers.Timer;

using SyriRen.Controls;
using SyriRen.Controls.PieChart;
using SyriRen.Logging;
using SyriRen.Evrotec.Alerts;

using Syriren.Core;

using System.ComponentModel;


namespace SyriRen.Evrotec
{
	public partial class CSetupControls : System.Windows.Forms.Form
	{

		#region C++ DLL Calls

		/// <summary>
		/// Standard Win32 window message ids: the session-end query and notice sent at logoff or
		/// shutdown, and WM_NOTIFY, which carries control notifications such as tab changes.
		/// </summary>
		protected const int WM_QUERYENDSESSION = 0x0011;
		protected const int WM_ENDSESSION      = 0x0016;
		protected const int WM_NOTIFY          = 0x004E;

		/// <summary>
		/// High-bit flag in the lParam of the session-end messages that marks a user logoff rather
		/// than a system shutdown.
		/// </summary>
		protected const uint ENDSESSION_LOGOFF = 0x80000000;

		/// <summary>
		/// Tab control notification codes are negative numbers stored as uint, so the subtraction
		/// must wrap inside unchecked: 0U - 550U becomes 4294967296 - 550 = 4294966746.
		/// </summary>
		protected const uint TCN_FIRST         = unchecked((uint)(0U-550U));
		/// <summary>
		/// Same wrap as the line above: 0 - 552 becomes 4294966744, two below TCN_FIRST. In
		/// WM_NOTIFY this code arrives before the tab control changes its selection.
		/// </summary>
		protected const uint TCN_SELCHANGING   = unchecked((uint)(0U-552U));

		#endregion

		/// <summary>
		/// Compile-time constant, so every comparison against it uses this same literal; changing
		/// it changes every match at once.
		/// </summary>
		private const string _alertSoundChoiceBrowseId = "_Browse_";

		/// <summary>
		/// Explicit accessors store subscribers in the private delegate m_OnSelectedCameraChangedEvent instead of a field the
		/// compiler would generate, so raising the event means invoking m_OnSelectedCameraChangedEvent.
		/// </summary>
		public event EventHandler OnSelectedCameraChangedEvent
		{
			// Synchronized on an instance accessor takes a lock on this form object. Adds and
			// removes from different threads therefore run one at a time and cannot lose a
			// subscriber during the delegate combine.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_OnSelectedCameraChangedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_OnSelectedCameraChangedEvent -= value;
			}
		}

		private System.Windows.Forms.LinkLabel m_LinkLabel_RVStatus;
		private System.Windows.Forms.LinkLabel m_LinkLabel_RVStreamingStatus;
		private System.Windows.Forms.ToolTip m_Tooltip_Balloon;
		/// <summary>
		/// Backing delegate for OnSelectedCameraChangedEvent; it stays null while nobody has
		/// subscribed, so any invoke of it must check for null first.
		/// </summary>
		private EventHandler m_OnSelectedCameraChangedEvent;

		private System.Windows.Forms.Button SetupEmailButton;
		private System.Windows.Forms.CheckBox MotionDetectionNotificationWindowCheckBox;
		private System.Windows.Forms.Label NotificationsDescriptionLabel;
		private System.Windows.Forms.ComboBox MotionDetectionSoundToPlayComboBox;
		private System.Windows.Forms.CheckBox MotionDetectionPlaySoundCheckBox;
		private System.Windows.Forms.CheckBox MuteAllSoundsCheckBox;
		private System.Windows.Forms.Button MotionDetectionPlaySoundButton;
		private System.Windows.Forms.Label MotionDetectedNotificationLabel;
		private System.Windows.Forms.Label DesktopNotificationsOptionsLabel;
		private System.Windows.Forms.Label MaxFrequencyNotificationUnits;
		private System.Windows.Forms.NumericUpDown MaxFrequencyNotificationUpDown;
		private System.Windows.Forms.Label MaxFrequencyNotificationLabel;
		private System.Windows.Forms.Label MinimumMotionNotificationUnits;
		private System.Windows.Forms.NumericUpDown MinimumMotionNotificationUpDown;
		private System.Windows.Forms.Label MinimumMotionNotificationLabel;
		private System.Windows.Forms.CheckBox DisableAllNotificationWindowsCheckBox;
		private System.Windows.Forms.Label m_Label_IlluminationMode;
		private System.Windows.Forms.ComboBox m_ComboBox_IlluminationMode;
		private CCameraNetworkInfoForm m_CameraNetworkInfoForm;
		private System.Windows.Forms.Button m_Button_ShowManualAlertProperties;
		private System.Windows.Forms.Button m_Button_ShowAlertsSchedule;
		private System.Windows.Forms.Label m_Label_EmailAlertsDescription;
		private System.Windows.Forms.PictureBox m_Icon_Platinum_CameraDesktopNotifications;
		private System.Windows.Forms.Button DesktopNotificationsAdvancedButton;
		private System.Windows.Forms.Button SyriRenOnlineDisconnectButton;
		private System.Windows.Forms.Button SyriRenOnlineConnectButton;
		private System.Windows.Forms.Label SyriRenOnlineLocationLabel;
		private System.Windows.Forms.Label SyriRenOnlineUserNameLabel;
		private System.Windows.Forms.LinkLabel SyriRenOnlineLocationLinkLabel;
		private System.Windows.Forms.LinkLabel SyriRenOnlineUserNameLinkLabel;
		private System.Windows.Forms.Label SyriRenPlatinumDescriptionLabel;
		private System.Windows.Forms.LinkLabel SyriRenPlatinumStatusLinkLabel;
		private System.Windows.Forms.Label SyriRenPlatinumStatusLabel;
		private System.Windows.Forms.TextBox StorageSpaceAvailableTextBox;
		private System.Windows.Forms.Label StorageSpaceAvailableLabel;
		private System.Windows.Forms.TextBox StorageSpaceUsedTextBox;
		private System.Windows.Forms.Label StorageSpaceUsedLabel;
		private System.Windows.Forms.TextBox StorageSpaceTotalTextBox;
		private System.Windows.Forms.Label StorageSpaceTotalLabel;
		private SyriRen.Controls.PieChart.PieChartControl VideoStorageUsageChart;
		private System.Windows.Forms.Label SyriRenOnlineStorageLabel;
		private System.Windows.Forms.LinkLabel SyriRenOnlineStorageViewVideosLinkLabel;
		private System.Windows.Forms.PictureBox SyriRenOnlinePlatinumIcon;
		private System.Windows.Forms.Label OnlineConnectionStatusDescriptionLabel;
		private SyriRen.Controls.DividerLabel m_Divider_SyriRenOnlineConnection;
		private System.Windows.Forms.Label StorageSpaceUsedColorLabel;
		private System.Windows.Forms.Label StorageSpaceAvailableColorLabel;
		private System.Windows.Forms.Label OnlineStorageStatusLabel;
		private SyriRen.Controls.DividerLabel m_Divider_AllNotifications;
		private System.Windows.Forms.PictureBox m_Icon_Platinum_AllDesktopNotifications;
		private System.Windows.Forms.TableLayoutPanel NotificationMotionParametersTableLayout;
		private System.Windows.Forms.TableLayoutPanel NotificationMotionActionsTableLayout;
		private System.Windows.Forms.TableLayoutPanel SyriRenOnlineAccountTableLayout;
		private System.Windows.Forms.TableLayoutPanel SyriRenOnlineConnectTableLayout;
		private System.Windows.Forms.TableLayoutPanel SyriRenOnlineStatusTableLayout;
		private System.Windows.Forms.TableLayoutPanel SyriRenPlatinumStatusTableLayout;
		private System.Windows.Forms.TableLayoutPanel SyriRenOnlineStorageTableLayout;
		private System.Windows.Forms.TableLayoutPanel AdvancedSecurityTableLayout;
		private System.Windows.Forms.TableLayoutPanel AdvancedUpdateTableLayout;
		private System.Windows.Forms.TableLayoutPanel AdvancedFindCameraTableLayout;
		private System.Windows.Forms.TableLayoutPanel AdvancedAboutTableLayout;
		private System.Windows.Forms.TableLayoutPanel CameraAdvancedOptionsTableLayout;
		private System.Windows.Forms.TableLayoutPanel AdvancedCameraBoolOptionsTableLayout;
		private System.Windows.Forms.TableLayoutPanel CameraFlipMirrorTableLayout;
		private System.Windows.Forms.TableLayoutPanel CameraOverlayTextTableLayout;
		private System.Windows.Forms.TableLayoutPanel MotionZonesActionsTableLayout;
		private System.Windows.Forms.TableLayoutPanel RecordingOptionsTableLayout;
		private System.Windows.Forms.TableLayoutPanel EmailAndCellAlertsTableLayout;
		private System.Windows.Forms.Button SyriRenOnlineAdvancedButton;
		private System.Windows.Forms.Label m_Label_StartupOptions;
		private SyriRen.Controls.DividerLabel m_Divider_Advanced_StartupOptions;
		private System.Windows.Forms.TableLayoutPanel StartupOptionsTableLayout;
		private System.Windows.Forms.Button LanguageChoiceButton;
		private System.Windows.Forms.Button StartupOptionsButton;
		/// <summary>
		/// Designer container whose components are disposed together in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl m_TabControl;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.TabPage m_TabPage_Camera;
		private System.Windows.Forms.TabPage m_TabPage_Recording;
		private System.Windows.Forms.TabPage m_TabPage_Alerts;
		private System.Windows.Forms.TabPage m_TabPage_Online;
		private System.Windows.Forms.TabPage m_TabPage_Advanced;
		private System.Windows.Forms.Button m_Button_ScheduleRecordingTime;
		private System.Windows.Forms.Button m_Button_ViewDiskUsage;
		private CCameraButton m_Button_Camera1;
		private CCameraButton m_Button_Camera2;
		private CCameraButton m_Button_Camera3;
		private CCameraButton m_Button_Camera4;
		private CCameraButton m_Button_Camera5;
		private CCameraButton m_Button_Camera6;
		private System.Windows.Forms.Panel m_Panel_MotDetSlider;
		private System.Windows.Forms.Label m_Text_MotDetSens;
		/// <summary>
		/// A System.Timers.Timer raises Elapsed on a thread-pool thread unless a
		/// SynchronizingObject is set, so its handler cannot assume it runs on the UI thread.
		/// </summary>
		private System.Timers.Timer m_MotionLedTimer;
		private System.Windows.Forms.Panel m_Panel_BrightnessSlider;
		private System.Windows.Forms.Panel m_Panel_ContrastSlider;
		private System.Windows.Forms.Label m_Text_Brightness;
		private System.Windows.Forms.Label m_Text_Contrast;
		private System.Windows.Forms.Panel m_Panel_TextLocation;
		private System.Windows.Forms.Button m_Button_TextColor;
		private System.Windows.Forms.TextBox m_TextBox_CameraName;
		private System.Windows.Forms.Button m_Button_MotDet_ClearAllZones;
		private System.Windows.Forms.Button m_Button_MotDet_ClearSelectedZone;
		private System.Windows.Forms.Button m_Button_MotDet_EnableEntireImage;
		private System.Windows.Forms.TextBox m_TextBox_MotDetInstructions;
		private System.Windows.Forms.CheckBox m_CheckBox_MD_Enabled;
		private System.Windows.Forms.CheckBox m_CheckBox_EnableDisplay;
		private System.Windows.Forms.Button m_Button_RemoveAndRediscover;
		private System.Windows.Forms.Button m_Button_ChangePassword;
		private System.Windows.Forms.Label m_Label_SoftwareVersion;
		private System.Windows.Forms.Label m_Label_ContactInfo;
		private System.Windows.Forms.Label m_Label_Phone;
		private System.Windows.Forms.Button m_Button_TomsButton;
		private System.Windows.Forms.CheckBox m_CheckBox_AutoBrightness;
		/// <summary>
		/// Camera whose settings the tabs show. It can be null when no camera is left, and
		/// OnAnyCameraRemoved reassigns it when the camera it holds goes away.
		/// </summary>
		private CCamera m_SelectedCamera;
		/// <summary>
		/// Open tab page; camera event handlers compare against it to skip work for tabs that are
		/// not showing.
		/// </summary>
		private TabPageIndex m_CurrentTabPageIndex;
		private bool m_bMouseDownOnSlider;
		private System.Drawing.Bitmap m_imagePlatinum32x32Normal;
		private System.Drawing.Bitmap m_imagePlatinum32x32Hot;
		private int[] m_CustomColors;
		private System.Windows.Forms.CheckBox m_CheckBox_FlipImage;
		private System.Windows.Forms.CheckBox m_CheckBox_MirrorImage;
		private System.Windows.Forms.Label m_Label_Brightness;
		private System.Windows.Forms.Label m_Label_CameraName1;
		private System.Windows.Forms.Label m_Label_TextColor;
		private System.Windows.Forms.Label m_Label_TextPosition;
		private System.Windows.Forms.Label m_Label_Contrast;
		private System.Windows.Forms.Button m_Button_RemoveCamera;
		private System.Windows.Forms.Button m_Button_CameraInformation;
		private System.Windows.Forms.Label m_Label_OverlayText;
		private System.Windows.Forms.Panel m_Panel_LineUnderButtons;
		private System.Windows.Forms.Panel m_Panel_BrightnessSliderBackground;
		private System.Windows.Forms.Panel m_Panel_ContrastSliderBackground;
		private System.Windows.Forms.Button m_Button_ApplyCameraChanges;
		private System.Windows.Forms.ComboBox m_ComboBox_BitRate;
		private System.Windows.Forms.Label m_Label_BitRate;
		private System.Windows.Forms.ComboBox m_ComboBox_Resolution;
		private System.Windows.Forms.ComboBox m_ComboBox_FrameRate;
		private System.Windows.Forms.Label m_Label_FrameRate;
		private System.Windows.Forms.Label m_Label_Resolution;
		private SyriRen.Controls.DividerLabel m_Divider_AdditionalOptions;
		private SyriRen.Controls.DividerLabel m_Divider_AdvancedOptions;
		private SyriRen.Controls.DividerLabel m_Divider_CameraOptions;
		private SyriRen.Controls.DividerLabel m_Divider_MotionSensitivity;
		private SyriRen.Controls.DividerLabel m_Divider_MotDetZones;
		private System.Windows.Forms.Panel m_Panel_MotDetSliderBackground;
		private System.Windows.Forms.Label m_Label_MotDetSensitivityDescription;
		private System.Windows.Forms.Label m_Label_MotionZonesDescription;
		private SyriRen.Controls.DividerLabel m_Divider_Recording;
		private System.Windows.Forms.Label m_Label_RecordingDescription;
		private System.Windows.Forms.Label m_Label_Sensitivity;
		private System.Windows.Forms.Label m_Label_MotDetDescription;
		private SyriRen.Controls.DividerLabel m_Divider_EmailAlert;
		private SyriRen.Controls.DividerLabel m_Divider_CameraNotifications;
		private SyriRen.Controls.DividerLabel m_Divider_Advanced_Camera;
		private System.Windows.Forms.Button m_Button_FindMyCameras;
		private System.Windows.Forms.Button m_Button_CheckForUpdates;
		private System.Windows.Forms.Button m_Button_InstallFirmware;
		private SyriRen.Controls.DividerLabel m_Divider_Advanced_Security;
		private SyriRen.Controls.DividerLabel m_Divider_Advanced_Updates;
		private SyriRen.Controls.DividerLabel m_Divider_Advanced_About;
		private System.Windows.Forms.Label m_Label_Advanced_Camera;
		private System.Windows.Forms.Label m_Label_ChangePassword;
		private System.Windows.Forms.Label m_Label_SoftwareUpdates;
		private System.Windows.Forms.PictureBox m_Icon_CameraOptions;
		private System.Windows.Forms.CheckBox m_CheckBox_EnableMotionLED;
		private System.Windows.Forms.PictureBox m_Icon_MotionDetection;
		private System.Windows.Forms.PictureBox m_Icon_EmailAction;
		private System.Windows.Forms.PictureBox m_Icon_AdvancedCamera;
		private SyriRen.Controls.DividerLabel m_Divider_SyriRenOnline;
		private System.Windows.Forms.Label m_Label_RVAccountDescription;
		private System.Windows.Forms.LinkLabel m_LinkLabel_WebUrl;
		private System.Windows.Forms.LinkLabel m_LinkLabel_SupportUrl;
		private System.Windows.Forms.Button m_Button_Diagnostics;
		private System.Windows.Forms.Button m_Button_SystemInfo;
		private SyriRen.Controls.DividerLabel m_Divider_SyriRenPlatinum;
		private System.Windows.Forms.LinkLabel m_LinkLabel_SyriRenOnline;
		private System.Windows.Forms.Label m_Label_Description_ViewOnline;
		private System.Windows.Forms.Label OnlineStatusLabel;
		private System.Windows.Forms.Label OnlineRVStreamingStatusLabel;
		private System.Windows.Forms.CheckBox m_CheckBox_EnableStatusLEDs;
		private System.Windows.Forms.Label m_Label_WhyStatusLEDsDisabled;
		/// <summary>
		/// Its Elapsed handler is detached in UnRegisterForNonCameraEvents only when
		/// G.bCameraDiscoveryTortureTest is set.
		/// </summary>
		private System.Timers.Timer RediscoverTortureTestTimer;
		private DateTime m_dtTimeOfLastTortureTestRediscoverStart;
		private Dictionary<string, CamDiscData> m_CamDiscData;
		private byte m_u8InstanceNum;
		private PersObj m_PersObj;
		private CSliderControl m_Slider_Brightness;
		private CSliderControl m_Slider_Contrast;
		private System.Windows.Forms.ColorDialog m_ColorDialog;
		private System.Drawing.Bitmap m_Bitmap_CamAdjSlider_Gray;
		private System.Drawing.Bitmap m_Bitmap_CamAdjSlider_Blue;
		private ushort m_u16FrameRateX10_Wkg;
		private ushort m_u16BitRateKbps_Wkg;
		private ushort m_u16MostRecentVGABitRate_GUI;
		private ushort m_u16MostRecentQVGABitRate_GUI;
		private int m_s32SliderPos_CamTab_XMin;
		private int m_s32SliderPos_CamTab_XMax;
		private System.Drawing.Bitmap m_Bitmap_MotDetSliderBall_Gray;
		private System.Drawing.Bitmap m_Bitmap_MotDetSliderBall_Blue;
		private System.Drawing.Bitmap m_Bitmap_MotDetSliderBall_Green;
		private bool m_bMotionLedOn;
		private CSliderControl m_Slider_MotDetSens;
		private Dictionary<SyriRen.Evrotec.Alerts.AlertType, SyriRen.Evrotec.Alerts.AlertTypeSettings> m_perCameraAlertSettings;
		private SyriRen.Evrotec.Alerts.AlertTypeSettings m_perCameraMotionDetectedAlertSettings;
		private Syriren.Core.Types.StorageSpace m_storageSpace;
		private sbyte m_s8RediscoverTimerCount;
		private System.Timers.Timer m_Timer_RediscoverTimer;
		private bool m_bRemoveAndRediscoverInProgress;
		private object m_Lock_RemoveAndRediscover;
		private bool m_bWaitingForClearCameraObjects;

		#region Notification Registration

		/// <summary>
		/// Each service is null-checked, so a service that is null at this moment never gets these
		/// handlers unless this method runs again later. Delegate combining allows duplicates, so a
		/// second call without an unregister in between makes each handler run twice per event.
		/// Every += here has a matching -= in UnRegisterForNonCameraEvents; keep the two lists
		/// identical when adding an event.
		/// </summary>
		private void RegisterForNonCameraEvents()
		{
			if (G.RemoteViewing != null)
			{
				G.RemoteViewing.OnRVUsernameChanged       += RemoteViewing_OnRVUsernameChanged;
				G.RemoteViewing.OnRVSiteNameChanged       += RemoteViewing_OnRVSiteNameChanged;
				G.RemoteViewing.OnRVLoginStatusChanged    += RemoteViewing_OnRVLoginStatusChanged;
				G.RemoteViewing.OnRVCurrentConnectionModeChanged += RemoteViewing_OnRVCurrentConnectionModeChanged;
				G.RemoteViewing.OnRVStreamingStatusChanged += RemoteViewing_OnRemoteStreamingStatusChanged;
				G.RemoteViewing.OnRVRegisteredProductsChanged += RemoteViewing_OnRVRegisteredProductsChanged;
				G.RemoteViewing.OnRVStorageSpaceChanged += RemoteViewing_OnRVStorageSpaceChanged;
			}

			if (G.CameraMgr != null)
			{
				G.CameraMgr.OnAnyCameraNumberChanged             += OnAnyCameraNumberChanged;
				G.CameraMgr.OnAnyCameraDiscoveryStatusChanged    += OnAnyCameraDiscoveryStatusChanged;
				G.CameraMgr.OnCameraObjectCreated                += OnCameraObjectCreated;
				G.CameraMgr.OnAnyCameraRemoved                   += OnAnyCameraRemoved;
			}

			if (G.Mail != null)
			{
				G.Mail.OnEmailValidationStateChanged += Mail_OnEmailValidationStateChanged;
			}

			if (G.Password != null)
			{
				G.Password.PasswordAuthorizationExpired += PasswordAuthorizationExpired;
			}

			// AlertsManager events are static, so the handlers are attached with no null check. A
			// static event keeps this form reachable until the handlers are removed again.
			AlertsManager.DisableAllNotificationWindowsChanged += AlertsManager_DisableAllNoficationsChanged;
			AlertsManager.MuteAllSoundsChanged += AlertsManager_MuteAllSoundsChanged;
			AlertsManager.DisableAllApplicationAlertsChanged += AlertsManager_DisableAllApplicationAlertsChanged;
		}

		/// <summary>
		/// Hides only when setup options are password-protected and the form is on screen. Hide
		/// keeps the form object and its subscriptions alive, so showing it again needs no new
		/// registration. G.Password is not checked here because this handler is only attached when
		/// G.Password was non-null.
		/// </summary>
		private void PasswordAuthorizationExpired(object sender, EventArgs e)
		{
			if (G.Password.AccessControlObject.ProtectSetupOptions && this.Visible == true)
			{
                this.Hide();
			}
		}

		/// <summary>
		/// Mirror of RegisterForNonCameraEvents. Removing a handler that was never attached does
		/// nothing, so this is harmless when a service was null at registration time. If a service
		/// was set to null after registration, though, its handlers stay attached.
		/// </summary>
		private void UnRegisterForNonCameraEvents()
		{
			if (G.RemoteViewing != null)
			{
				G.RemoteViewing.OnRVUsernameChanged -= RemoteViewing_OnRVUsernameChanged;
				G.RemoteViewing.OnRVSiteNameChanged -= RemoteViewing_OnRVSiteNameChanged;
				G.RemoteViewing.OnRVLoginStatusChanged -= RemoteViewing_OnRVLoginStatusChanged;
				G.RemoteViewing.OnRVCurrentConnectionModeChanged -= RemoteViewing_OnRVCurrentConnectionModeChanged;
				G.RemoteViewing.OnRVStreamingStatusChanged -= RemoteViewing_OnRemoteStreamingStatusChanged;
				G.RemoteViewing.OnRVRegisteredProductsChanged -= RemoteViewing_OnRVRegisteredProductsChanged;
				G.RemoteViewing.OnRVStorageSpaceChanged -= RemoteViewing_OnRVStorageSpaceChanged;
			}

			if (G.CameraMgr != null)
			{
				G.CameraMgr.OnAnyCameraNumberChanged -= OnAnyCameraNumberChanged;
				G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= OnAnyCameraDiscoveryStatusChanged;
				G.CameraMgr.OnCameraObjectCreated -= OnCameraObjectCreated;
				G.CameraMgr.OnAnyCameraRemoved -= OnAnyCameraRemoved;
			}

			if (G.Mail != null)
			{
				G.Mail.OnEmailValidationStateChanged -= Mail_OnEmailValidationStateChanged;
			}

			if (G.Password != null)
			{
				G.Password.PasswordAuthorizationExpired -= PasswordAuthorizationExpired;
			}

			AlertsManager.DisableAllNotificationWindowsChanged -= AlertsManager_DisableAllNoficationsChanged;
			AlertsManager.MuteAllSoundsChanged -= AlertsManager_MuteAllSoundsChanged;
			AlertsManager.DisableAllApplicationAlertsChanged -= AlertsManager_DisableAllApplicationAlertsChanged;

			// The torture-test timer handler is removed only under the same flag that governs the
			// test, so turning the flag off between registration and this call leaves the handler
			// attached.
			if (G.bCameraDiscoveryTortureTest)
			{
				RediscoverTortureTestTimer.Elapsed -= RediscoverTortureTestTimer_Elapsed;
			}
		}

		/// <summary>
		/// Hooks one camera's motion-rectangle, selected-rectangle and name events; aCamera must be
		/// non-null, or the first += throws NullReferenceException. Calling it twice for one camera
		/// doubles every notification.
		/// </summary>
		private void RegisterForCameraEvents(CCamera aCamera)
		{
			aCamera.OnCameraMDRectsChanged +=new CCamera.CameraMDRectsChangedEvent(OnCameraMDRectsChanged);
			aCamera.OnCameraSelectedMDRectChanged +=new CCamera.CameraSelectedMDRectChangedEvent(OnCameraSelectedMDRectChanged);
			aCamera.OnCameraNameChanged += new CCamera.CameraNameChangedEvent(OnCameraNameChanged);
		}

		/// <summary>
		/// Removal works even though new delegate objects are created, because delegates compare
		/// equal when their target and method match those of the delegates added earlier.
		/// </summary>
		private void UnregisterForCameraEvents(CCamera aCamera)
		{
			aCamera.OnCameraMDRectsChanged -= new CCamera.CameraMDRectsChangedEvent(OnCameraMDRectsChanged);
			aCamera.OnCameraSelectedMDRectChanged -= new CCamera.CameraSelectedMDRectChangedEvent(OnCameraSelectedMDRectChanged);
			aCamera.OnCameraNameChanged -= new CCamera.CameraNameChangedEvent(OnCameraNameChanged);
		}

		/// <summary>
		/// Data for the selected camera on the Alerts tab is refreshed only when a camera is
		/// selected and that tab is open. The non-camera parts of the Alerts and Online tabs are
		/// refreshed every time.
		/// </summary>
		private void RemoteViewing_OnRVRegisteredProductsChanged(object sender, EventArgs e)
		{
			if (m_SelectedCamera != null && m_CurrentTabPageIndex == TabPageIndex.Alerts)
			{
				UpdateValues_SelectedCamera_TabPage_Alerts();
			}

			UpdateValues_NonCamera_TabPage_Alerts();
			UpdateValues_NonCamera_TabPage_Online();
		}

		/// <summary>
		/// The tooltip is updated even while the form is hidden, so it is current when the form is
		/// shown; rebuilding the button is left until the form is visible.
		/// </summary>
		private void OnCameraObjectCreated(object sender, CCameraMgr.CameraMgrEventArgs e)
		{
			CCamera aCamera = e.Camera;
			CamButton_UpdateToolTip(aCamera);

			if (this.Visible)
				CameraButton_Refresh(aCamera.s8CameraNumber);
		}

		/// <summary>
		/// Detaches per-camera handlers before any reselection, so the removed camera can no longer
		/// call back into the form. The final Repaint runs whether or not the form is visible.
		/// </summary>
		private void OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e)
		{
			CCamera aCamera = e.aCamera;

			if (aCamera != null)
				UnregisterForCameraEvents(aCamera);

			// This also holds when the event carries no camera and nothing is selected, since null
			// equals null, so reselection then runs as well.
			if (aCamera == m_SelectedCamera)
			{
				// Attempt to select the next available camera
				sbyte s8NextCameraNumber = e.OldCameraNumber;
				// Tries the removed camera's old number first, then the number one below it. For
				// example, if camera 3 is removed, number 3 is looked up, then number 2; if
				// neither exists, the selection becomes null. Removing camera 1 with no camera 1
				// left has no lower number to try.
				CCamera NextCamera  = G.CameraMgr.CameraNumber2Camera(s8NextCameraNumber);
				if (NextCamera == null && s8NextCameraNumber > 1)
				{
					NextCamera  = G.CameraMgr.CameraNumber2Camera((sbyte)(s8NextCameraNumber - 1));
				}
				// The field is cleared directly before the property assignment below, so the
				// setter runs with the field already null instead of still pointing at the removed
				// camera.
				if (NextCamera == null)
				{
					// nothing available
					m_SelectedCamera = null;
				}
				SelectedCamera = NextCamera;
			}
			Repaint();
		}

		/// <summary>
		/// A renumbering changes how camera numbers map to button and array positions, so the
		/// sender is selected again to rebind the tabs to its new position. The cast throws
		/// InvalidCastException if the sender is not a CCamera. This handler repaints even while
		/// the form is hidden.
		/// </summary>
		private void OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
		{
			// the camera number of one of the cameras has changed.  The mapping from camera numbers to array indices has changed in this case
			SelectedCamera	= (CCamera) sender;
			Repaint();
		}

		/// <summary>
		/// As with object creation, the tooltip is kept current at all times, but the repaint is
		/// done only when the form is visible.
		/// </summary>
		private void OnAnyCameraDiscoveryStatusChanged(Object sender, CCamera.CameraEventArgs e)
		{
			CCamera aCamera = (CCamera) sender;
			CamButton_UpdateToolTip(aCamera);

			if (this.Visible)
				Repaint();
		}

		/// <summary>
		/// The sender is cast to CCamera, so it must be the camera whose name changed; only that
		/// camera's button is rebuilt, and only while the form is visible.
		/// </summary>
		private void OnCameraNameChanged(object sender, CCamera.CameraEventArgs e)
		{
			// Refresh the camera button for this camera to get the latest camera name
			CCamera aCamera = (CCamera) sender;
			CamButton_UpdateToolTip(aCamera);

			if (this.Visible)
				CameraButton_Refresh(aCamera.s8CameraNumber);
		}

		/// <summary>
		/// Motion-detection rectangles appear only on the Recording tab, so changes are ignored
		/// while another tab is open or the form is hidden. The tab is then refreshed from the
		/// camera when the user switches to it.
		/// </summary>
		private void OnCameraMDRectsChanged(object sender, CCamera.CameraEventArgs e)
		{
			if (this.Visible && m_CurrentTabPageIndex == TabPageIndex.Recording)
			{
				CurrentTabPage_UpdateFromCameraAndRepaint();
			}
		}

		/// <summary>
		/// Same gating as OnCameraMDRectsChanged: the tab is redrawn only when the Recording tab is
		/// open on a visible form.
		/// </summary>
		private void OnCameraSelectedMDRectChanged(object sender, CCamera.CameraEventArgs e)
		{
			if (this.Visible && m_CurrentTabPageIndex == TabPageIndex.Recording)
			{
				CurrentTabPage_UpdateFromCameraAndRepaint();
			}
		}

		#endregion

		/// <summary>
		/// Managed components are disposed only when disposing is true, meaning Dispose was called
		/// directly rather than from a finalizer. base.Dispose then releases the window handle and
		/// the controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
