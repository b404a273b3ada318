namespace SyriRen.Evrotec
{
	using System;
	public partial class CSetupControls : System.Windows.Forms.Form
	{
	    private void InitializeComponent()
	    {
	        this.components = new System.ComponentModel.Container();
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSetupControls));
	        this.m_TabControl = new System.Windows.Forms.TabControl();
	        this.m_TabPage_Camera = new System.Windows.Forms.TabPage();
	        this.m_Button_TomsButton = new System.Windows.Forms.Button();
	        this.m_Button_CameraInformation = new System.Windows.Forms.Button();
	        this.m_Button_RemoveCamera = new System.Windows.Forms.Button();
	        this.m_Divider_AdditionalOptions = new SyriRen.Controls.DividerLabel();
	        this.CameraAdvancedOptionsTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Button_ApplyCameraChanges = new System.Windows.Forms.Button();
	        this.AdvancedCameraBoolOptionsTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_CheckBox_EnableMotionLED = new System.Windows.Forms.CheckBox();
	        this.m_Label_WhyStatusLEDsDisabled = new System.Windows.Forms.Label();
	        this.m_CheckBox_EnableStatusLEDs = new System.Windows.Forms.CheckBox();
	        this.m_ComboBox_IlluminationMode = new System.Windows.Forms.ComboBox();
	        this.m_Label_IlluminationMode = new System.Windows.Forms.Label();
	        this.m_ComboBox_BitRate = new System.Windows.Forms.ComboBox();
	        this.m_Label_BitRate = new System.Windows.Forms.Label();
	        this.m_ComboBox_FrameRate = new System.Windows.Forms.ComboBox();
	        this.m_Label_FrameRate = new System.Windows.Forms.Label();
	        this.m_ComboBox_Resolution = new System.Windows.Forms.ComboBox();
	        this.m_Label_Resolution = new System.Windows.Forms.Label();
	        this.m_Divider_AdvancedOptions = new SyriRen.Controls.DividerLabel();
	        this.CameraFlipMirrorTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_CheckBox_MirrorImage = new System.Windows.Forms.CheckBox();
	        this.m_CheckBox_FlipImage = new System.Windows.Forms.CheckBox();
	        this.m_Text_Contrast = new System.Windows.Forms.Label();
	        this.m_Panel_ContrastSlider = new System.Windows.Forms.Panel();
	        this.m_Panel_ContrastSliderBackground = new System.Windows.Forms.Panel();
	        this.m_Label_Contrast = new System.Windows.Forms.Label();
	        this.m_Text_Brightness = new System.Windows.Forms.Label();
	        this.m_Panel_BrightnessSlider = new System.Windows.Forms.Panel();
	        this.m_Panel_BrightnessSliderBackground = new System.Windows.Forms.Panel();
	        this.m_Label_Brightness = new System.Windows.Forms.Label();
	        this.m_CheckBox_AutoBrightness = new System.Windows.Forms.CheckBox();
	        this.CameraOverlayTextTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Panel_TextLocation = new System.Windows.Forms.Panel();
	        this.m_Label_TextPosition = new System.Windows.Forms.Label();
	        this.m_Button_TextColor = new System.Windows.Forms.Button();
	        this.m_Label_TextColor = new System.Windows.Forms.Label();
	        this.m_Label_OverlayText = new System.Windows.Forms.Label();
	        this.m_TextBox_CameraName = new System.Windows.Forms.TextBox();
	        this.m_Label_CameraName1 = new System.Windows.Forms.Label();
	        this.m_Icon_CameraOptions = new System.Windows.Forms.PictureBox();
	        this.m_Divider_CameraOptions = new SyriRen.Controls.DividerLabel();
	        this.m_TabPage_Recording = new System.Windows.Forms.TabPage();
	        this.m_Label_MotDetDescription = new System.Windows.Forms.Label();
	        this.m_Label_MotionZonesDescription = new System.Windows.Forms.Label();
	        this.m_Label_RecordingDescription = new System.Windows.Forms.Label();
	        this.RecordingOptionsTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Button_ScheduleRecordingTime = new System.Windows.Forms.Button();
	        this.m_Button_ViewDiskUsage = new System.Windows.Forms.Button();
	        this.MotionZonesActionsTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Button_MotDet_ClearAllZones = new System.Windows.Forms.Button();
	        this.m_Button_MotDet_ClearSelectedZone = new System.Windows.Forms.Button();
	        this.m_Button_MotDet_EnableEntireImage = new System.Windows.Forms.Button();
	        this.m_CheckBox_MD_Enabled = new System.Windows.Forms.CheckBox();
	        this.m_TextBox_MotDetInstructions = new System.Windows.Forms.TextBox();
	        this.m_CheckBox_EnableDisplay = new System.Windows.Forms.CheckBox();
	        this.m_Label_MotDetSensitivityDescription = new System.Windows.Forms.Label();
	        this.m_Text_MotDetSens = new System.Windows.Forms.Label();
	        this.m_Panel_MotDetSlider = new System.Windows.Forms.Panel();
	        this.m_Panel_MotDetSliderBackground = new System.Windows.Forms.Panel();
	        this.m_Label_Sensitivity = new System.Windows.Forms.Label();
	        this.m_Icon_MotionDetection = new System.Windows.Forms.PictureBox();
	        this.m_Divider_Recording = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_MotDetZones = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_MotionSensitivity = new SyriRen.Controls.DividerLabel();
	        this.m_TabPage_Alerts = new System.Windows.Forms.TabPage();
	        this.DesktopNotificationsOptionsLabel = new System.Windows.Forms.Label();
	        this.NotificationsDescriptionLabel = new System.Windows.Forms.Label();
	        this.m_Label_EmailAlertsDescription = new System.Windows.Forms.Label();
	        this.EmailAndCellAlertsTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.SetupEmailButton = new System.Windows.Forms.Button();
	        this.m_Button_ShowAlertsSchedule = new System.Windows.Forms.Button();
	        this.m_Button_ShowManualAlertProperties = new System.Windows.Forms.Button();
	        this.DesktopNotificationsAdvancedButton = new System.Windows.Forms.Button();
	        this.MuteAllSoundsCheckBox = new System.Windows.Forms.CheckBox();
	        this.DisableAllNotificationWindowsCheckBox = new System.Windows.Forms.CheckBox();
	        this.m_Icon_Platinum_AllDesktopNotifications = new System.Windows.Forms.PictureBox();
	        this.NotificationMotionActionsTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.MotionDetectionPlaySoundButton = new System.Windows.Forms.Button();
	        this.MotionDetectionSoundToPlayComboBox = new System.Windows.Forms.ComboBox();
	        this.MotionDetectionPlaySoundCheckBox = new System.Windows.Forms.CheckBox();
	        this.MotionDetectionNotificationWindowCheckBox = new System.Windows.Forms.CheckBox();
	        this.NotificationMotionParametersTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.MaxFrequencyNotificationUnits = new System.Windows.Forms.Label();
	        this.MaxFrequencyNotificationUpDown = new System.Windows.Forms.NumericUpDown();
	        this.MaxFrequencyNotificationLabel = new System.Windows.Forms.Label();
	        this.MinimumMotionNotificationUnits = new System.Windows.Forms.Label();
	        this.MinimumMotionNotificationUpDown = new System.Windows.Forms.NumericUpDown();
	        this.MinimumMotionNotificationLabel = new System.Windows.Forms.Label();
	        this.MotionDetectedNotificationLabel = new System.Windows.Forms.Label();
	        this.m_Icon_Platinum_CameraDesktopNotifications = new System.Windows.Forms.PictureBox();
	        this.m_Icon_EmailAction = new System.Windows.Forms.PictureBox();
	        this.m_Divider_AllNotifications = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_CameraNotifications = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_EmailAlert = new SyriRen.Controls.DividerLabel();
	        this.m_TabPage_Online = new System.Windows.Forms.TabPage();
	        this.OnlineStorageStatusLabel = new System.Windows.Forms.Label();
	        this.SyriRenOnlineStorageViewVideosLinkLabel = new System.Windows.Forms.LinkLabel();
	        this.SyriRenOnlineStorageLabel = new System.Windows.Forms.Label();
	        this.SyriRenOnlineStorageTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.VideoStorageUsageChart = new SyriRen.Controls.PieChart.PieChartControl();
	        this.StorageSpaceAvailableTextBox = new System.Windows.Forms.TextBox();
	        this.StorageSpaceAvailableLabel = new System.Windows.Forms.Label();
	        this.StorageSpaceAvailableColorLabel = new System.Windows.Forms.Label();
	        this.StorageSpaceUsedTextBox = new System.Windows.Forms.TextBox();
	        this.StorageSpaceUsedLabel = new System.Windows.Forms.Label();
	        this.StorageSpaceUsedColorLabel = new System.Windows.Forms.Label();
	        this.StorageSpaceTotalTextBox = new System.Windows.Forms.TextBox();
	        this.StorageSpaceTotalLabel = new System.Windows.Forms.Label();
	        this.SyriRenPlatinumStatusTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.SyriRenPlatinumStatusLinkLabel = new System.Windows.Forms.LinkLabel();
	        this.SyriRenPlatinumStatusLabel = new System.Windows.Forms.Label();
	        this.SyriRenPlatinumDescriptionLabel = new System.Windows.Forms.Label();
	        this.SyriRenOnlinePlatinumIcon = new System.Windows.Forms.PictureBox();
	        this.m_LinkLabel_SyriRenOnline = new System.Windows.Forms.LinkLabel();
	        this.m_Label_Description_ViewOnline = new System.Windows.Forms.Label();
	        this.SyriRenOnlineStatusTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_LinkLabel_RVStreamingStatus = new System.Windows.Forms.LinkLabel();
	        this.OnlineRVStreamingStatusLabel = new System.Windows.Forms.Label();
	        this.m_LinkLabel_RVStatus = new System.Windows.Forms.LinkLabel();
	        this.OnlineStatusLabel = new System.Windows.Forms.Label();
	        this.OnlineConnectionStatusDescriptionLabel = new System.Windows.Forms.Label();
	        this.SyriRenOnlineConnectTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.SyriRenOnlineDisconnectButton = new System.Windows.Forms.Button();
	        this.SyriRenOnlineConnectButton = new System.Windows.Forms.Button();
	        this.SyriRenOnlineAdvancedButton = new System.Windows.Forms.Button();
	        this.SyriRenOnlineAccountTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.SyriRenOnlineLocationLinkLabel = new System.Windows.Forms.LinkLabel();
	        this.SyriRenOnlineLocationLabel = new System.Windows.Forms.Label();
	        this.SyriRenOnlineUserNameLinkLabel = new System.Windows.Forms.LinkLabel();
	        this.SyriRenOnlineUserNameLabel = new System.Windows.Forms.Label();
	        this.m_Label_RVAccountDescription = new System.Windows.Forms.Label();
	        this.m_Divider_SyriRenPlatinum = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_SyriRenOnlineConnection = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_SyriRenOnline = new SyriRen.Controls.DividerLabel();
	        this.m_TabPage_Advanced = new System.Windows.Forms.TabPage();
	        this.StartupOptionsTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.LanguageChoiceButton = new System.Windows.Forms.Button();
	        this.StartupOptionsButton = new System.Windows.Forms.Button();
	        this.m_Label_StartupOptions = new System.Windows.Forms.Label();
	        this.AdvancedAboutTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Button_Diagnostics = new System.Windows.Forms.Button();
	        this.m_Button_SystemInfo = new System.Windows.Forms.Button();
	        this.m_LinkLabel_SupportUrl = new System.Windows.Forms.LinkLabel();
	        this.m_LinkLabel_WebUrl = new System.Windows.Forms.LinkLabel();
	        this.m_Label_Phone = new System.Windows.Forms.Label();
	        this.m_Label_ContactInfo = new System.Windows.Forms.Label();
	        this.m_Label_SoftwareVersion = new System.Windows.Forms.Label();
	        this.AdvancedUpdateTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Button_InstallFirmware = new System.Windows.Forms.Button();
	        this.m_Button_CheckForUpdates = new System.Windows.Forms.Button();
	        this.m_Label_SoftwareUpdates = new System.Windows.Forms.Label();
	        this.AdvancedSecurityTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Button_ChangePassword = new System.Windows.Forms.Button();
	        this.m_Label_ChangePassword = new System.Windows.Forms.Label();
	        this.AdvancedFindCameraTableLayout = new System.Windows.Forms.TableLayoutPanel();
	        this.m_Button_RemoveAndRediscover = new System.Windows.Forms.Button();
	        this.m_Button_FindMyCameras = new System.Windows.Forms.Button();
	        this.m_Label_Advanced_Camera = new System.Windows.Forms.Label();
	        this.m_Icon_AdvancedCamera = new System.Windows.Forms.PictureBox();
	        this.m_Divider_Advanced_StartupOptions = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_Advanced_About = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_Advanced_Updates = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_Advanced_Security = new SyriRen.Controls.DividerLabel();
	        this.m_Divider_Advanced_Camera = new SyriRen.Controls.DividerLabel();
	        this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
	        this.m_Button_Camera1 = new CCameraButton();
	        this.m_Button_Camera2 = new CCameraButton();
	        this.m_Button_Camera3 = new CCameraButton();
	        this.m_Button_Camera4 = new CCameraButton();
	        this.m_Button_Camera5 = new CCameraButton();
	        this.m_Button_Camera6 = new CCameraButton();
	        this.m_Panel_LineUnderButtons = new System.Windows.Forms.Panel();
	        this.m_MotionLedTimer = new System.Timers.Timer();
	        this.m_Tooltip_Balloon = new System.Windows.Forms.ToolTip(this.components);
	        this.m_TabControl.SuspendLayout();
	        this.m_TabPage_Camera.SuspendLayout();
	        this.CameraAdvancedOptionsTableLayout.SuspendLayout();
	        this.AdvancedCameraBoolOptionsTableLayout.SuspendLayout();
	        this.CameraFlipMirrorTableLayout.SuspendLayout();
	        this.CameraOverlayTextTableLayout.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_CameraOptions)).BeginInit();
	        this.m_TabPage_Recording.SuspendLayout();
	        this.RecordingOptionsTableLayout.SuspendLayout();
	        this.MotionZonesActionsTableLayout.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_MotionDetection)).BeginInit();
	        this.m_TabPage_Alerts.SuspendLayout();
	        this.EmailAndCellAlertsTableLayout.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_Platinum_AllDesktopNotifications)).BeginInit();
	        this.NotificationMotionActionsTableLayout.SuspendLayout();
	        this.NotificationMotionParametersTableLayout.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.MaxFrequencyNotificationUpDown)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize)(this.MinimumMotionNotificationUpDown)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_Platinum_CameraDesktopNotifications)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_EmailAction)).BeginInit();
	        this.m_TabPage_Online.SuspendLayout();
	        this.SyriRenOnlineStorageTableLayout.SuspendLayout();
	        this.SyriRenPlatinumStatusTableLayout.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.SyriRenOnlinePlatinumIcon)).BeginInit();
	        this.SyriRenOnlineStatusTableLayout.SuspendLayout();
	        this.SyriRenOnlineConnectTableLayout.SuspendLayout();
	        this.SyriRenOnlineAccountTableLayout.SuspendLayout();
	        this.m_TabPage_Advanced.SuspendLayout();
	        this.StartupOptionsTableLayout.SuspendLayout();
	        this.AdvancedAboutTableLayout.SuspendLayout();
	        this.AdvancedUpdateTableLayout.SuspendLayout();
	        this.AdvancedSecurityTableLayout.SuspendLayout();
	        this.AdvancedFindCameraTableLayout.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_AdvancedCamera)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize)(this.m_MotionLedTimer)).BeginInit();
	        this.SuspendLayout();
	        // 
	        // m_TabControl
	        // 
	        this.m_TabControl.Controls.Add(this.m_TabPage_Camera);
	        this.m_TabControl.Controls.Add(this.m_TabPage_Recording);
	        this.m_TabControl.Controls.Add(this.m_TabPage_Alerts);
	        this.m_TabControl.Controls.Add(this.m_TabPage_Online);
	        this.m_TabControl.Controls.Add(this.m_TabPage_Advanced);
	        resources.ApplyResources(this.m_TabControl, "m_TabControl");
	        this.m_TabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
	        this.m_TabControl.Multiline = true;
	        this.m_TabControl.Name = "m_TabControl";
	        this.m_TabControl.SelectedIndex = 0;
	        this.m_TabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
	        this.m_ToolTip.SetToolTip(this.m_TabControl, resources.GetString("m_TabControl.ToolTip"));
	        this.m_TabControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.m_TabControl_DrawItem);
	        this.m_TabControl.SelectedIndexChanged += new System.EventHandler(this.m_TabControl_SelectedIndexChanged);
	        // 
	        // m_TabPage_Camera
	        // 
	        this.m_TabPage_Camera.BackColor = System.Drawing.Color.Gray;
	        resources.ApplyResources(this.m_TabPage_Camera, "m_TabPage_Camera");
	        this.m_TabPage_Camera.Controls.Add(this.m_Button_TomsButton);
	        this.m_TabPage_Camera.Controls.Add(this.m_Button_CameraInformation);
	        this.m_TabPage_Camera.Controls.Add(this.m_Button_RemoveCamera);
	        this.m_TabPage_Camera.Controls.Add(this.m_Divider_AdditionalOptions);
	        this.m_TabPage_Camera.Controls.Add(this.CameraAdvancedOptionsTableLayout);
	        this.m_TabPage_Camera.Controls.Add(this.m_Divider_AdvancedOptions);
	        this.m_TabPage_Camera.Controls.Add(this.CameraFlipMirrorTableLayout);
	        this.m_TabPage_Camera.Controls.Add(this.m_Text_Contrast);
	        this.m_TabPage_Camera.Controls.Add(this.m_Panel_ContrastSlider);
	        this.m_TabPage_Camera.Controls.Add(this.m_Panel_ContrastSliderBackground);
	        this.m_TabPage_Camera.Controls.Add(this.m_Label_Contrast);
	        this.m_TabPage_Camera.Controls.Add(this.m_Text_Brightness);
	        this.m_TabPage_Camera.Controls.Add(this.m_Panel_BrightnessSlider);
	        this.m_TabPage_Camera.Controls.Add(this.m_Panel_BrightnessSliderBackground);
	        this.m_TabPage_Camera.Controls.Add(this.m_Label_Brightness);
	        this.m_TabPage_Camera.Controls.Add(this.m_CheckBox_AutoBrightness);
	        this.m_TabPage_Camera.Controls.Add(this.CameraOverlayTextTableLayout);
	        this.m_TabPage_Camera.Controls.Add(this.m_Label_OverlayText);
	        this.m_TabPage_Camera.Controls.Add(this.m_TextBox_CameraName);
	        this.m_TabPage_Camera.Controls.Add(this.m_Label_CameraName1);
	        this.m_TabPage_Camera.Controls.Add(this.m_Icon_CameraOptions);
	        this.m_TabPage_Camera.Controls.Add(this.m_Divider_CameraOptions);
	        this.m_TabPage_Camera.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.m_TabPage_Camera.Name = "m_TabPage_Camera";
	        this.m_TabPage_Camera.UseVisualStyleBackColor = true;
	        this.m_TabPage_Camera.MouseEnter += new System.EventHandler(this.m_TabPage_Camera_MouseEnter);
	        // 
	        // m_Button_TomsButton
	        // 
	        resources.ApplyResources(this.m_Button_TomsButton, "m_Button_TomsButton");
	        this.m_Button_TomsButton.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_TomsButton.Name = "m_Button_TomsButton";
	        this.m_Button_TomsButton.UseVisualStyleBackColor = false;
	        this.m_Button_TomsButton.Click += new System.EventHandler(this.m_Button_TomsButton_Click);
	        // 
	        // m_Button_CameraInformation
	        // 
	        resources.ApplyResources(this.m_Button_CameraInformation, "m_Button_CameraInformation");
	        this.m_Button_CameraInformation.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_CameraInformation.Name = "m_Button_CameraInformation";
	        this.m_Button_CameraInformation.UseVisualStyleBackColor = false;
	        this.m_Button_CameraInformation.Click += new System.EventHandler(this.m_Button_CameraInformation_Click);
	        // 
	        // m_Button_RemoveCamera
	        // 
	        resources.ApplyResources(this.m_Button_RemoveCamera, "m_Button_RemoveCamera");
	        this.m_Button_RemoveCamera.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_RemoveCamera.Name = "m_Button_RemoveCamera";
	        this.m_Button_RemoveCamera.UseVisualStyleBackColor = false;
	        this.m_Button_RemoveCamera.Click += new System.EventHandler(this.m_Button_RemoveCamera_Click);
	        // 
	        // m_Divider_AdditionalOptions
	        // 
	        resources.ApplyResources(this.m_Divider_AdditionalOptions, "m_Divider_AdditionalOptions");
	        this.m_Divider_AdditionalOptions.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_AdditionalOptions.Name = "m_Divider_AdditionalOptions";
	        // 
	        // CameraAdvancedOptionsTableLayout
	        // 
	        resources.ApplyResources(this.CameraAdvancedOptionsTableLayout, "CameraAdvancedOptionsTableLayout");
	        this.CameraAdvancedOptionsTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_Button_ApplyCameraChanges, 2, 3);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.AdvancedCameraBoolOptionsTableLayout, 2, 0);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_ComboBox_IlluminationMode, 1, 3);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_Label_IlluminationMode, 0, 3);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_ComboBox_BitRate, 1, 2);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_Label_BitRate, 0, 2);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_ComboBox_FrameRate, 1, 1);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_Label_FrameRate, 0, 1);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_ComboBox_Resolution, 1, 0);
	        this.CameraAdvancedOptionsTableLayout.Controls.Add(this.m_Label_Resolution, 0, 0);
	        this.CameraAdvancedOptionsTableLayout.Name = "CameraAdvancedOptionsTableLayout";
	        // 
	        // m_Button_ApplyCameraChanges
	        // 
	        resources.ApplyResources(this.m_Button_ApplyCameraChanges, "m_Button_ApplyCameraChanges");
	        this.m_Button_ApplyCameraChanges.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_ApplyCameraChanges.Name = "m_Button_ApplyCameraChanges";
	        this.CameraAdvancedOptionsTableLayout.SetRowSpan(this.m_Button_ApplyCameraChanges, 2);
	        this.m_ToolTip.SetToolTip(this.m_Button_ApplyCameraChanges, resources.GetString("m_Button_ApplyCameraChanges.ToolTip"));
	        this.m_Button_ApplyCameraChanges.UseVisualStyleBackColor = false;
	        this.m_Button_ApplyCameraChanges.Click += new System.EventHandler(this.m_Button_ApplyCameraChanges_Click);
	        // 
	        // AdvancedCameraBoolOptionsTableLayout
	        // 
	        resources.ApplyResources(this.AdvancedCameraBoolOptionsTableLayout, "AdvancedCameraBoolOptionsTableLayout");
	        this.AdvancedCameraBoolOptionsTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedCameraBoolOptionsTableLayout.Controls.Add(this.m_CheckBox_EnableMotionLED, 0, 3);
	        this.AdvancedCameraBoolOptionsTableLayout.Controls.Add(this.m_Label_WhyStatusLEDsDisabled, 0, 2);
	        this.AdvancedCameraBoolOptionsTableLayout.Controls.Add(this.m_CheckBox_EnableStatusLEDs, 0, 1);
	        this.AdvancedCameraBoolOptionsTableLayout.Name = "AdvancedCameraBoolOptionsTableLayout";
	        this.CameraAdvancedOptionsTableLayout.SetRowSpan(this.AdvancedCameraBoolOptionsTableLayout, 3);
	        // 
	        // m_CheckBox_EnableMotionLED
	        // 
	        resources.ApplyResources(this.m_CheckBox_EnableMotionLED, "m_CheckBox_EnableMotionLED");
	        this.m_CheckBox_EnableMotionLED.BackColor = System.Drawing.Color.Transparent;
	        this.m_CheckBox_EnableMotionLED.Name = "m_CheckBox_EnableMotionLED";
	        this.m_CheckBox_EnableMotionLED.UseVisualStyleBackColor = false;
	        this.m_CheckBox_EnableMotionLED.CheckedChanged += new System.EventHandler(this.m_CheckBox_EnableMotionLED_CheckedChanged);
	        // 
	        // m_Label_WhyStatusLEDsDisabled
	        // 
	        resources.ApplyResources(this.m_Label_WhyStatusLEDsDisabled, "m_Label_WhyStatusLEDsDisabled");
	        this.m_Label_WhyStatusLEDsDisabled.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_WhyStatusLEDsDisabled.Name = "m_Label_WhyStatusLEDsDisabled";
	        this.m_ToolTip.SetToolTip(this.m_Label_WhyStatusLEDsDisabled, resources.GetString("m_Label_WhyStatusLEDsDisabled.ToolTip"));
	        // 
	        // m_CheckBox_EnableStatusLEDs
	        // 
	        resources.ApplyResources(this.m_CheckBox_EnableStatusLEDs, "m_CheckBox_EnableStatusLEDs");
	        this.m_CheckBox_EnableStatusLEDs.BackColor = System.Drawing.Color.Transparent;
	        this.m_CheckBox_EnableStatusLEDs.Name = "m_CheckBox_EnableStatusLEDs";
	        this.m_ToolTip.SetToolTip(this.m_CheckBox_EnableStatusLEDs, resources.GetString("m_CheckBox_EnableStatusLEDs.ToolTip"));
	        this.m_CheckBox_EnableStatusLEDs.UseVisualStyleBackColor = false;
	        this.m_CheckBox_EnableStatusLEDs.CheckedChanged += new System.EventHandler(this.m_CheckBox_EnableStatusLEDs_CheckedChanged);
	        // 
	        // m_ComboBox_IlluminationMode
	        // 
	        this.m_ComboBox_IlluminationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.m_ComboBox_IlluminationMode.FormattingEnabled = true;
	        resources.ApplyResources(this.m_ComboBox_IlluminationMode, "m_ComboBox_IlluminationMode");
	        this.m_ComboBox_IlluminationMode.Name = "m_ComboBox_IlluminationMode";
	        this.m_ToolTip.SetToolTip(this.m_ComboBox_IlluminationMode, resources.GetString("m_ComboBox_IlluminationMode.ToolTip"));
	        this.m_ComboBox_IlluminationMode.SelectionChangeCommitted += new System.EventHandler(this.m_ComboBox_IlluminationMode_SelectionChangeCommitted);
	        // 
	        // m_Label_IlluminationMode
	        // 
	        resources.ApplyResources(this.m_Label_IlluminationMode, "m_Label_IlluminationMode");
	        this.m_Label_IlluminationMode.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_IlluminationMode.Name = "m_Label_IlluminationMode";
	        // 
	        // m_ComboBox_BitRate
	        // 
	        this.m_ComboBox_BitRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        resources.ApplyResources(this.m_ComboBox_BitRate, "m_ComboBox_BitRate");
	        this.m_ComboBox_BitRate.Name = "m_ComboBox_BitRate";
	        this.m_ToolTip.SetToolTip(this.m_ComboBox_BitRate, resources.GetString("m_ComboBox_BitRate.ToolTip"));
	        this.m_ComboBox_BitRate.SelectionChangeCommitted += new System.EventHandler(this.m_ComboBox_BitRate_SelectionChangeCommitted);
	        // 
	        // m_Label_BitRate
	        // 
	        resources.ApplyResources(this.m_Label_BitRate, "m_Label_BitRate");
	        this.m_Label_BitRate.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_BitRate.Name = "m_Label_BitRate";
	        // 
	        // m_ComboBox_FrameRate
	        // 
	        this.m_ComboBox_FrameRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        resources.ApplyResources(this.m_ComboBox_FrameRate, "m_ComboBox_FrameRate");
	        this.m_ComboBox_FrameRate.Items.AddRange(new object[] {
	        resources.GetString("m_ComboBox_FrameRate.Items"),
	        resources.GetString("m_ComboBox_FrameRate.Items1"),
	        resources.GetString("m_ComboBox_FrameRate.Items2")});
	        this.m_ComboBox_FrameRate.Name = "m_ComboBox_FrameRate";
	        this.m_ComboBox_FrameRate.SelectionChangeCommitted += new System.EventHandler(this.m_ComboBox_FrameRate_SelectionChangeCommitted);
	        // 
	        // m_Label_FrameRate
	        // 
	        resources.ApplyResources(this.m_Label_FrameRate, "m_Label_FrameRate");
	        this.m_Label_FrameRate.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_FrameRate.Name = "m_Label_FrameRate";
	        // 
	        // m_ComboBox_Resolution
	        // 
	        this.m_ComboBox_Resolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.m_ComboBox_Resolution.Items.AddRange(new object[] {
	        resources.GetString("m_ComboBox_Resolution.Items"),
	        resources.GetString("m_ComboBox_Resolution.Items1")});
	        resources.ApplyResources(this.m_ComboBox_Resolution, "m_ComboBox_Resolution");
	        this.m_ComboBox_Resolution.Name = "m_ComboBox_Resolution";
	        this.m_ComboBox_Resolution.SelectionChangeCommitted += new System.EventHandler(this.m_ComboBox_Resolution_SelectionChangeCommitted);
	        // 
	        // m_Label_Resolution
	        // 
	        resources.ApplyResources(this.m_Label_Resolution, "m_Label_Resolution");
	        this.m_Label_Resolution.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_Resolution.Name = "m_Label_Resolution";
	        // 
	        // m_Divider_AdvancedOptions
	        // 
	        resources.ApplyResources(this.m_Divider_AdvancedOptions, "m_Divider_AdvancedOptions");
	        this.m_Divider_AdvancedOptions.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_AdvancedOptions.Name = "m_Divider_AdvancedOptions";
	        // 
	        // CameraFlipMirrorTableLayout
	        // 
	        resources.ApplyResources(this.CameraFlipMirrorTableLayout, "CameraFlipMirrorTableLayout");
	        this.CameraFlipMirrorTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.CameraFlipMirrorTableLayout.Controls.Add(this.m_CheckBox_MirrorImage, 1, 0);
	        this.CameraFlipMirrorTableLayout.Controls.Add(this.m_CheckBox_FlipImage, 0, 0);
	        this.CameraFlipMirrorTableLayout.Name = "CameraFlipMirrorTableLayout";
	        // 
	        // m_CheckBox_MirrorImage
	        // 
	        resources.ApplyResources(this.m_CheckBox_MirrorImage, "m_CheckBox_MirrorImage");
	        this.m_CheckBox_MirrorImage.BackColor = System.Drawing.Color.Transparent;
	        this.m_CheckBox_MirrorImage.Name = "m_CheckBox_MirrorImage";
	        this.m_CheckBox_MirrorImage.UseVisualStyleBackColor = false;
	        this.m_CheckBox_MirrorImage.CheckedChanged += new System.EventHandler(this.m_CheckBox_MirrorImage_CheckedChanged);
	        // 
	        // m_CheckBox_FlipImage
	        // 
	        resources.ApplyResources(this.m_CheckBox_FlipImage, "m_CheckBox_FlipImage");
	        this.m_CheckBox_FlipImage.BackColor = System.Drawing.Color.Transparent;
	        this.m_CheckBox_FlipImage.Name = "m_CheckBox_FlipImage";
	        this.m_CheckBox_FlipImage.UseVisualStyleBackColor = false;
	        this.m_CheckBox_FlipImage.CheckedChanged += new System.EventHandler(this.m_CheckBox_FlipImage_CheckedChanged);
	        // 
	        // m_Text_Contrast
	        // 
	        this.m_Text_Contrast.BackColor = System.Drawing.Color.Silver;
	        this.m_Text_Contrast.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	        resources.ApplyResources(this.m_Text_Contrast, "m_Text_Contrast");
	        this.m_Text_Contrast.Name = "m_Text_Contrast";
	        this.m_Text_Contrast.Tag = "1";
	        this.m_ToolTip.SetToolTip(this.m_Text_Contrast, resources.GetString("m_Text_Contrast.ToolTip"));
	        // 
	        // m_Panel_ContrastSlider
	        // 
	        resources.ApplyResources(this.m_Panel_ContrastSlider, "m_Panel_ContrastSlider");
	        this.m_Panel_ContrastSlider.Name = "m_Panel_ContrastSlider";
	        this.m_Panel_ContrastSlider.Tag = "1";
	        this.m_ToolTip.SetToolTip(this.m_Panel_ContrastSlider, resources.GetString("m_Panel_ContrastSlider.ToolTip"));
	        this.m_Panel_ContrastSlider.EnabledChanged += new System.EventHandler(this.m_Panel_ContrastSlider_EnabledChanged);
	        // 
	        // m_Panel_ContrastSliderBackground
	        // 
	        this.m_Panel_ContrastSliderBackground.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Panel_ContrastSliderBackground, "m_Panel_ContrastSliderBackground");
	        this.m_Panel_ContrastSliderBackground.Name = "m_Panel_ContrastSliderBackground";
	        this.m_Panel_ContrastSliderBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_SliderBackground_Paint);
	        // 
	        // m_Label_Contrast
	        // 
	        this.m_Label_Contrast.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Label_Contrast, "m_Label_Contrast");
	        this.m_Label_Contrast.Name = "m_Label_Contrast";
	        // 
	        // m_Text_Brightness
	        // 
	        this.m_Text_Brightness.BackColor = System.Drawing.Color.Silver;
	        this.m_Text_Brightness.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	        resources.ApplyResources(this.m_Text_Brightness, "m_Text_Brightness");
	        this.m_Text_Brightness.Name = "m_Text_Brightness";
	        this.m_Text_Brightness.Tag = "0";
	        this.m_ToolTip.SetToolTip(this.m_Text_Brightness, resources.GetString("m_Text_Brightness.ToolTip"));
	        // 
	        // m_Panel_BrightnessSlider
	        // 
	        resources.ApplyResources(this.m_Panel_BrightnessSlider, "m_Panel_BrightnessSlider");
	        this.m_Panel_BrightnessSlider.Name = "m_Panel_BrightnessSlider";
	        this.m_Panel_BrightnessSlider.Tag = "0";
	        this.m_ToolTip.SetToolTip(this.m_Panel_BrightnessSlider, resources.GetString("m_Panel_BrightnessSlider.ToolTip"));
	        this.m_Panel_BrightnessSlider.EnabledChanged += new System.EventHandler(this.m_Panel_BrightnessSlider_EnabledChanged);
	        // 
	        // m_Panel_BrightnessSliderBackground
	        // 
	        this.m_Panel_BrightnessSliderBackground.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Panel_BrightnessSliderBackground, "m_Panel_BrightnessSliderBackground");
	        this.m_Panel_BrightnessSliderBackground.Name = "m_Panel_BrightnessSliderBackground";
	        this.m_Panel_BrightnessSliderBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_SliderBackground_Paint);
	        // 
	        // m_Label_Brightness
	        // 
	        this.m_Label_Brightness.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Label_Brightness, "m_Label_Brightness");
	        this.m_Label_Brightness.Name = "m_Label_Brightness";
	        // 
	        // m_CheckBox_AutoBrightness
	        // 
	        resources.ApplyResources(this.m_CheckBox_AutoBrightness, "m_CheckBox_AutoBrightness");
	        this.m_CheckBox_AutoBrightness.BackColor = System.Drawing.Color.Transparent;
	        this.m_CheckBox_AutoBrightness.Name = "m_CheckBox_AutoBrightness";
	        this.m_CheckBox_AutoBrightness.UseVisualStyleBackColor = false;
	        this.m_CheckBox_AutoBrightness.CheckedChanged += new System.EventHandler(this.m_CheckBox_AutoBrightness_CheckedChanged);
	        this.m_CheckBox_AutoBrightness.EnabledChanged += new System.EventHandler(this.m_CheckBox_AutoBrightness_EnabledChanged);
	        // 
	        // CameraOverlayTextTableLayout
	        // 
	        resources.ApplyResources(this.CameraOverlayTextTableLayout, "CameraOverlayTextTableLayout");
	        this.CameraOverlayTextTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.CameraOverlayTextTableLayout.Controls.Add(this.m_Panel_TextLocation, 2, 1);
	        this.CameraOverlayTextTableLayout.Controls.Add(this.m_Label_TextPosition, 2, 0);
	        this.CameraOverlayTextTableLayout.Controls.Add(this.m_Button_TextColor, 0, 1);
	        this.CameraOverlayTextTableLayout.Controls.Add(this.m_Label_TextColor, 0, 0);
	        this.CameraOverlayTextTableLayout.Name = "CameraOverlayTextTableLayout";
	        // 
	        // m_Panel_TextLocation
	        // 
	        resources.ApplyResources(this.m_Panel_TextLocation, "m_Panel_TextLocation");
	        this.m_Panel_TextLocation.BackColor = System.Drawing.Color.Transparent;
	        this.m_Panel_TextLocation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	        this.m_Panel_TextLocation.Name = "m_Panel_TextLocation";
	        this.m_ToolTip.SetToolTip(this.m_Panel_TextLocation, resources.GetString("m_Panel_TextLocation.ToolTip"));
	        this.m_Panel_TextLocation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Panel_TextLocation_MouseDown);
	        this.m_Panel_TextLocation.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_TextLocation_Paint);
	        // 
	        // m_Label_TextPosition
	        // 
	        resources.ApplyResources(this.m_Label_TextPosition, "m_Label_TextPosition");
	        this.m_Label_TextPosition.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_TextPosition.Name = "m_Label_TextPosition";
	        // 
	        // m_Button_TextColor
	        // 
	        resources.ApplyResources(this.m_Button_TextColor, "m_Button_TextColor");
	        this.m_Button_TextColor.Name = "m_Button_TextColor";
	        this.m_ToolTip.SetToolTip(this.m_Button_TextColor, resources.GetString("m_Button_TextColor.ToolTip"));
	        this.m_Button_TextColor.Click += new System.EventHandler(this.m_Button_TextColor_Click);
	        // 
	        // m_Label_TextColor
	        // 
	        resources.ApplyResources(this.m_Label_TextColor, "m_Label_TextColor");
	        this.m_Label_TextColor.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_TextColor.Name = "m_Label_TextColor";
	        // 
	        // m_Label_OverlayText
	        // 
	        this.m_Label_OverlayText.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Label_OverlayText, "m_Label_OverlayText");
	        this.m_Label_OverlayText.Name = "m_Label_OverlayText";
	        // 
	        // m_TextBox_CameraName
	        // 
	        resources.ApplyResources(this.m_TextBox_CameraName, "m_TextBox_CameraName");
	        this.m_TextBox_CameraName.Name = "m_TextBox_CameraName";
	        this.m_TextBox_CameraName.TextChanged += new System.EventHandler(this.m_TextBox_CameraName_TextChanged);
	        this.m_TextBox_CameraName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_CameraName_KeyDown);
	        // 
	        // m_Label_CameraName1
	        // 
	        this.m_Label_CameraName1.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Label_CameraName1, "m_Label_CameraName1");
	        this.m_Label_CameraName1.Name = "m_Label_CameraName1";
	        // 
	        // m_Icon_CameraOptions
	        // 
	        this.m_Icon_CameraOptions.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Icon_CameraOptions, "m_Icon_CameraOptions");
	        this.m_Icon_CameraOptions.Name = "m_Icon_CameraOptions";
	        this.m_Icon_CameraOptions.TabStop = false;
	        // 
	        // m_Divider_CameraOptions
	        // 
	        resources.ApplyResources(this.m_Divider_CameraOptions, "m_Divider_CameraOptions");
	        this.m_Divider_CameraOptions.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_CameraOptions.Name = "m_Divider_CameraOptions";
	        // 
	        // m_TabPage_Recording
	        // 
	        this.m_TabPage_Recording.BackColor = System.Drawing.Color.Gray;
	        resources.ApplyResources(this.m_TabPage_Recording, "m_TabPage_Recording");
	        this.m_TabPage_Recording.Controls.Add(this.m_Label_MotDetDescription);
	        this.m_TabPage_Recording.Controls.Add(this.m_Label_MotionZonesDescription);
	        this.m_TabPage_Recording.Controls.Add(this.m_Label_RecordingDescription);
	        this.m_TabPage_Recording.Controls.Add(this.RecordingOptionsTableLayout);
	        this.m_TabPage_Recording.Controls.Add(this.MotionZonesActionsTableLayout);
	        this.m_TabPage_Recording.Controls.Add(this.m_CheckBox_MD_Enabled);
	        this.m_TabPage_Recording.Controls.Add(this.m_TextBox_MotDetInstructions);
	        this.m_TabPage_Recording.Controls.Add(this.m_CheckBox_EnableDisplay);
	        this.m_TabPage_Recording.Controls.Add(this.m_Label_MotDetSensitivityDescription);
	        this.m_TabPage_Recording.Controls.Add(this.m_Text_MotDetSens);
	        this.m_TabPage_Recording.Controls.Add(this.m_Panel_MotDetSlider);
	        this.m_TabPage_Recording.Controls.Add(this.m_Panel_MotDetSliderBackground);
	        this.m_TabPage_Recording.Controls.Add(this.m_Label_Sensitivity);
	        this.m_TabPage_Recording.Controls.Add(this.m_Icon_MotionDetection);
	        this.m_TabPage_Recording.Controls.Add(this.m_Divider_Recording);
	        this.m_TabPage_Recording.Controls.Add(this.m_Divider_MotDetZones);
	        this.m_TabPage_Recording.Controls.Add(this.m_Divider_MotionSensitivity);
	        this.m_TabPage_Recording.Name = "m_TabPage_Recording";
	        this.m_TabPage_Recording.UseVisualStyleBackColor = true;
	        // 
	        // m_Label_MotDetDescription
	        // 
	        resources.ApplyResources(this.m_Label_MotDetDescription, "m_Label_MotDetDescription");
	        this.m_Label_MotDetDescription.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_MotDetDescription.Name = "m_Label_MotDetDescription";
	        // 
	        // m_Label_MotionZonesDescription
	        // 
	        resources.ApplyResources(this.m_Label_MotionZonesDescription, "m_Label_MotionZonesDescription");
	        this.m_Label_MotionZonesDescription.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_MotionZonesDescription.Name = "m_Label_MotionZonesDescription";
	        // 
	        // m_Label_RecordingDescription
	        // 
	        this.m_Label_RecordingDescription.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Label_RecordingDescription, "m_Label_RecordingDescription");
	        this.m_Label_RecordingDescription.Name = "m_Label_RecordingDescription";
	        // 
	        // RecordingOptionsTableLayout
	        // 
	        this.RecordingOptionsTableLayout.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.RecordingOptionsTableLayout, "RecordingOptionsTableLayout");
	        this.RecordingOptionsTableLayout.Controls.Add(this.m_Button_ScheduleRecordingTime, 0, 0);
	        this.RecordingOptionsTableLayout.Controls.Add(this.m_Button_ViewDiskUsage, 0, 1);
	        this.RecordingOptionsTableLayout.Name = "RecordingOptionsTableLayout";
	        // 
	        // m_Button_ScheduleRecordingTime
	        // 
	        resources.ApplyResources(this.m_Button_ScheduleRecordingTime, "m_Button_ScheduleRecordingTime");
	        this.m_Button_ScheduleRecordingTime.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_ScheduleRecordingTime.MinimumSize = new System.Drawing.Size(200, 23);
	        this.m_Button_ScheduleRecordingTime.Name = "m_Button_ScheduleRecordingTime";
	        this.m_Button_ScheduleRecordingTime.UseVisualStyleBackColor = false;
	        this.m_Button_ScheduleRecordingTime.Click += new System.EventHandler(this.m_CheckButton_ScheduleRecordingTime_Click);
	        // 
	        // m_Button_ViewDiskUsage
	        // 
	        resources.ApplyResources(this.m_Button_ViewDiskUsage, "m_Button_ViewDiskUsage");
	        this.m_Button_ViewDiskUsage.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_ViewDiskUsage.MinimumSize = new System.Drawing.Size(200, 23);
	        this.m_Button_ViewDiskUsage.Name = "m_Button_ViewDiskUsage";
	        this.m_Button_ViewDiskUsage.UseVisualStyleBackColor = false;
	        this.m_Button_ViewDiskUsage.Click += new System.EventHandler(this.m_CheckButton_ViewDiskUsage_Click);
	        // 
	        // MotionZonesActionsTableLayout
	        // 
	        this.MotionZonesActionsTableLayout.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.MotionZonesActionsTableLayout, "MotionZonesActionsTableLayout");
	        this.MotionZonesActionsTableLayout.Controls.Add(this.m_Button_MotDet_ClearAllZones, 0, 0);
	        this.MotionZonesActionsTableLayout.Controls.Add(this.m_Button_MotDet_ClearSelectedZone, 0, 1);
	        this.MotionZonesActionsTableLayout.Controls.Add(this.m_Button_MotDet_EnableEntireImage, 0, 2);
	        this.MotionZonesActionsTableLayout.Name = "MotionZonesActionsTableLayout";
	        // 
	        // m_Button_MotDet_ClearAllZones
	        // 
	        resources.ApplyResources(this.m_Button_MotDet_ClearAllZones, "m_Button_MotDet_ClearAllZones");
	        this.m_Button_MotDet_ClearAllZones.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_MotDet_ClearAllZones.MinimumSize = new System.Drawing.Size(200, 23);
	        this.m_Button_MotDet_ClearAllZones.Name = "m_Button_MotDet_ClearAllZones";
	        this.m_Button_MotDet_ClearAllZones.UseVisualStyleBackColor = false;
	        this.m_Button_MotDet_ClearAllZones.Click += new System.EventHandler(this.m_Button_MotDet_ClearAllZones_Click);
	        // 
	        // m_Button_MotDet_ClearSelectedZone
	        // 
	        resources.ApplyResources(this.m_Button_MotDet_ClearSelectedZone, "m_Button_MotDet_ClearSelectedZone");
	        this.m_Button_MotDet_ClearSelectedZone.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_MotDet_ClearSelectedZone.MinimumSize = new System.Drawing.Size(200, 23);
	        this.m_Button_MotDet_ClearSelectedZone.Name = "m_Button_MotDet_ClearSelectedZone";
	        this.m_Button_MotDet_ClearSelectedZone.UseVisualStyleBackColor = false;
	        this.m_Button_MotDet_ClearSelectedZone.Click += new System.EventHandler(this.m_Button_MotDet_ClearSelectedZone_Click);
	        // 
	        // m_Button_MotDet_EnableEntireImage
	        // 
	        resources.ApplyResources(this.m_Button_MotDet_EnableEntireImage, "m_Button_MotDet_EnableEntireImage");
	        this.m_Button_MotDet_EnableEntireImage.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_MotDet_EnableEntireImage.MinimumSize = new System.Drawing.Size(200, 23);
	        this.m_Button_MotDet_EnableEntireImage.Name = "m_Button_MotDet_EnableEntireImage";
	        this.m_Button_MotDet_EnableEntireImage.UseVisualStyleBackColor = false;
	        this.m_Button_MotDet_EnableEntireImage.Click += new System.EventHandler(this.m_Button_MotDet_EnableEntireImage_Click);
	        // 
	        // m_CheckBox_MD_Enabled
	        // 
	        resources.ApplyResources(this.m_CheckBox_MD_Enabled, "m_CheckBox_MD_Enabled");
	        this.m_CheckBox_MD_Enabled.BackColor = System.Drawing.Color.Transparent;
	        this.m_CheckBox_MD_Enabled.Name = "m_CheckBox_MD_Enabled";
	        this.m_CheckBox_MD_Enabled.UseVisualStyleBackColor = false;
	        this.m_CheckBox_MD_Enabled.CheckedChanged += new System.EventHandler(this.m_CheckBox_MD_Enabled_CheckedChanged);
	        // 
	        // m_TextBox_MotDetInstructions
	        // 
	        this.m_TextBox_MotDetInstructions.BackColor = System.Drawing.Color.Silver;
	        resources.ApplyResources(this.m_TextBox_MotDetInstructions, "m_TextBox_MotDetInstructions");
	        this.m_TextBox_MotDetInstructions.Name = "m_TextBox_MotDetInstructions";
	        this.m_TextBox_MotDetInstructions.ReadOnly = true;
	        // 
	        // m_CheckBox_EnableDisplay
	        // 
	        resources.ApplyResources(this.m_CheckBox_EnableDisplay, "m_CheckBox_EnableDisplay");
	        this.m_CheckBox_EnableDisplay.BackColor = System.Drawing.Color.Transparent;
	        this.m_CheckBox_EnableDisplay.Name = "m_CheckBox_EnableDisplay";
	        this.m_ToolTip.SetToolTip(this.m_CheckBox_EnableDisplay, resources.GetString("m_CheckBox_EnableDisplay.ToolTip"));
	        this.m_CheckBox_EnableDisplay.UseVisualStyleBackColor = false;
	        this.m_CheckBox_EnableDisplay.CheckedChanged += new System.EventHandler(this.m_CheckBox_EnableDisplay_CheckedChanged);
	        // 
	        // m_Label_MotDetSensitivityDescription
	        // 
	        resources.ApplyResources(this.m_Label_MotDetSensitivityDescription, "m_Label_MotDetSensitivityDescription");
	        this.m_Label_MotDetSensitivityDescription.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_MotDetSensitivityDescription.Name = "m_Label_MotDetSensitivityDescription";
	        // 
	        // m_Text_MotDetSens
	        // 
	        this.m_Text_MotDetSens.BackColor = System.Drawing.Color.Silver;
	        this.m_Text_MotDetSens.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
	        resources.ApplyResources(this.m_Text_MotDetSens, "m_Text_MotDetSens");
	        this.m_Text_MotDetSens.Name = "m_Text_MotDetSens";
	        this.m_ToolTip.SetToolTip(this.m_Text_MotDetSens, resources.GetString("m_Text_MotDetSens.ToolTip"));
	        // 
	        // m_Panel_MotDetSlider
	        // 
	        resources.ApplyResources(this.m_Panel_MotDetSlider, "m_Panel_MotDetSlider");
	        this.m_Panel_MotDetSlider.Name = "m_Panel_MotDetSlider";
	        this.m_Panel_MotDetSlider.Tag = "3";
	        this.m_ToolTip.SetToolTip(this.m_Panel_MotDetSlider, resources.GetString("m_Panel_MotDetSlider.ToolTip"));
	        this.m_Panel_MotDetSlider.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_MotDetSlider_Paint);
	        // 
	        // m_Panel_MotDetSliderBackground
	        // 
	        this.m_Panel_MotDetSliderBackground.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Panel_MotDetSliderBackground, "m_Panel_MotDetSliderBackground");
	        this.m_Panel_MotDetSliderBackground.Name = "m_Panel_MotDetSliderBackground";
	        this.m_Panel_MotDetSliderBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_SliderBackground_Paint);
	        // 
	        // m_Label_Sensitivity
	        // 
	        this.m_Label_Sensitivity.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Label_Sensitivity, "m_Label_Sensitivity");
	        this.m_Label_Sensitivity.Name = "m_Label_Sensitivity";
	        // 
	        // m_Icon_MotionDetection
	        // 
	        this.m_Icon_MotionDetection.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Icon_MotionDetection, "m_Icon_MotionDetection");
	        this.m_Icon_MotionDetection.Name = "m_Icon_MotionDetection";
	        this.m_Icon_MotionDetection.TabStop = false;
	        // 
	        // m_Divider_Recording
	        // 
	        resources.ApplyResources(this.m_Divider_Recording, "m_Divider_Recording");
	        this.m_Divider_Recording.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_Recording.Name = "m_Divider_Recording";
	        // 
	        // m_Divider_MotDetZones
	        // 
	        resources.ApplyResources(this.m_Divider_MotDetZones, "m_Divider_MotDetZones");
	        this.m_Divider_MotDetZones.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_MotDetZones.Name = "m_Divider_MotDetZones";
	        // 
	        // m_Divider_MotionSensitivity
	        // 
	        resources.ApplyResources(this.m_Divider_MotionSensitivity, "m_Divider_MotionSensitivity");
	        this.m_Divider_MotionSensitivity.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_MotionSensitivity.Name = "m_Divider_MotionSensitivity";
	        // 
	        // m_TabPage_Alerts
	        // 
	        this.m_TabPage_Alerts.BackColor = System.Drawing.Color.Gray;
	        resources.ApplyResources(this.m_TabPage_Alerts, "m_TabPage_Alerts");
	        this.m_TabPage_Alerts.Controls.Add(this.DesktopNotificationsOptionsLabel);
	        this.m_TabPage_Alerts.Controls.Add(this.NotificationsDescriptionLabel);
	        this.m_TabPage_Alerts.Controls.Add(this.m_Label_EmailAlertsDescription);
	        this.m_TabPage_Alerts.Controls.Add(this.EmailAndCellAlertsTableLayout);
	        this.m_TabPage_Alerts.Controls.Add(this.DesktopNotificationsAdvancedButton);
	        this.m_TabPage_Alerts.Controls.Add(this.MuteAllSoundsCheckBox);
	        this.m_TabPage_Alerts.Controls.Add(this.DisableAllNotificationWindowsCheckBox);
	        this.m_TabPage_Alerts.Controls.Add(this.m_Icon_Platinum_AllDesktopNotifications);
	        this.m_TabPage_Alerts.Controls.Add(this.NotificationMotionActionsTableLayout);
	        this.m_TabPage_Alerts.Controls.Add(this.NotificationMotionParametersTableLayout);
	        this.m_TabPage_Alerts.Controls.Add(this.MotionDetectedNotificationLabel);
	        this.m_TabPage_Alerts.Controls.Add(this.m_Icon_Platinum_CameraDesktopNotifications);
	        this.m_TabPage_Alerts.Controls.Add(this.m_Icon_EmailAction);
	        this.m_TabPage_Alerts.Controls.Add(this.m_Divider_AllNotifications);
	        this.m_TabPage_Alerts.Controls.Add(this.m_Divider_CameraNotifications);
	        this.m_TabPage_Alerts.Controls.Add(this.m_Divider_EmailAlert);
	        this.m_TabPage_Alerts.Name = "m_TabPage_Alerts";
	        this.m_TabPage_Alerts.UseVisualStyleBackColor = true;
	        // 
	        // DesktopNotificationsOptionsLabel
	        // 
	        resources.ApplyResources(this.DesktopNotificationsOptionsLabel, "DesktopNotificationsOptionsLabel");
	        this.DesktopNotificationsOptionsLabel.BackColor = System.Drawing.Color.Transparent;
	        this.DesktopNotificationsOptionsLabel.Name = "DesktopNotificationsOptionsLabel";
	        // 
	        // NotificationsDescriptionLabel
	        // 
	        resources.ApplyResources(this.NotificationsDescriptionLabel, "NotificationsDescriptionLabel");
	        this.NotificationsDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
	        this.NotificationsDescriptionLabel.Name = "NotificationsDescriptionLabel";
	        // 
	        // m_Label_EmailAlertsDescription
	        // 
	        resources.ApplyResources(this.m_Label_EmailAlertsDescription, "m_Label_EmailAlertsDescription");
	        this.m_Label_EmailAlertsDescription.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_EmailAlertsDescription.Name = "m_Label_EmailAlertsDescription";
	        // 
	        // EmailAndCellAlertsTableLayout
	        // 
	        this.EmailAndCellAlertsTableLayout.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.EmailAndCellAlertsTableLayout, "EmailAndCellAlertsTableLayout");
	        this.EmailAndCellAlertsTableLayout.Controls.Add(this.SetupEmailButton, 0, 0);
	        this.EmailAndCellAlertsTableLayout.Controls.Add(this.m_Button_ShowAlertsSchedule, 0, 1);
	        this.EmailAndCellAlertsTableLayout.Controls.Add(this.m_Button_ShowManualAlertProperties, 0, 2);
	        this.EmailAndCellAlertsTableLayout.Name = "EmailAndCellAlertsTableLayout";
	        // 
	        // SetupEmailButton
	        // 
	        resources.ApplyResources(this.SetupEmailButton, "SetupEmailButton");
	        this.SetupEmailButton.BackColor = System.Drawing.SystemColors.Control;
	        this.SetupEmailButton.MinimumSize = new System.Drawing.Size(200, 23);
	        this.SetupEmailButton.Name = "SetupEmailButton";
	        this.SetupEmailButton.UseVisualStyleBackColor = false;
	        this.SetupEmailButton.Click += new System.EventHandler(this.SetupEmailButton_Click);
	        // 
	        // m_Button_ShowAlertsSchedule
	        // 
	        resources.ApplyResources(this.m_Button_ShowAlertsSchedule, "m_Button_ShowAlertsSchedule");
	        this.m_Button_ShowAlertsSchedule.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_ShowAlertsSchedule.MinimumSize = new System.Drawing.Size(200, 23);
	        this.m_Button_ShowAlertsSchedule.Name = "m_Button_ShowAlertsSchedule";
	        this.m_Button_ShowAlertsSchedule.UseVisualStyleBackColor = false;
	        this.m_Button_ShowAlertsSchedule.Click += new System.EventHandler(this.m_Button_ShowAlertsSchedule_Click);
	        // 
	        // m_Button_ShowManualAlertProperties
	        // 
	        resources.ApplyResources(this.m_Button_ShowManualAlertProperties, "m_Button_ShowManualAlertProperties");
	        this.m_Button_ShowManualAlertProperties.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_ShowManualAlertProperties.MinimumSize = new System.Drawing.Size(200, 23);
	        this.m_Button_ShowManualAlertProperties.Name = "m_Button_ShowManualAlertProperties";
	        this.m_Button_ShowManualAlertProperties.UseVisualStyleBackColor = false;
	        this.m_Button_ShowManualAlertProperties.Click += new System.EventHandler(this.m_Button_ShowManualAlertProperties_Click);
	        // 
	        // DesktopNotificationsAdvancedButton
	        // 
	        resources.ApplyResources(this.DesktopNotificationsAdvancedButton, "DesktopNotificationsAdvancedButton");
	        this.DesktopNotificationsAdvancedButton.BackColor = System.Drawing.SystemColors.Control;
	        this.DesktopNotificationsAdvancedButton.Name = "DesktopNotificationsAdvancedButton";
	        this.DesktopNotificationsAdvancedButton.UseVisualStyleBackColor = false;
	        this.DesktopNotificationsAdvancedButton.Click += new System.EventHandler(this.DesktopNotificationsAdvancedButton_Click);
	        // 
	        // MuteAllSoundsCheckBox
	        // 
	        resources.ApplyResources(this.MuteAllSoundsCheckBox, "MuteAllSoundsCheckBox");
	        this.MuteAllSoundsCheckBox.BackColor = System.Drawing.Color.Transparent;
	        this.MuteAllSoundsCheckBox.Name = "MuteAllSoundsCheckBox";
	        this.MuteAllSoundsCheckBox.UseVisualStyleBackColor = false;
	        this.MuteAllSoundsCheckBox.CheckedChanged += new System.EventHandler(this.MuteAllSoundsCheckBox_CheckedChanged);
	        // 
	        // DisableAllNotificationWindowsCheckBox
	        // 
	        resources.ApplyResources(this.DisableAllNotificationWindowsCheckBox, "DisableAllNotificationWindowsCheckBox");
	        this.DisableAllNotificationWindowsCheckBox.BackColor = System.Drawing.Color.Transparent;
	        this.DisableAllNotificationWindowsCheckBox.Name = "DisableAllNotificationWindowsCheckBox";
	        this.DisableAllNotificationWindowsCheckBox.UseVisualStyleBackColor = false;
	        this.DisableAllNotificationWindowsCheckBox.CheckedChanged += new System.EventHandler(this.DisableAllNotificationWindowsCheckBox_CheckedChanged);
	        // 
	        // m_Icon_Platinum_AllDesktopNotifications
	        // 
	        this.m_Icon_Platinum_AllDesktopNotifications.BackColor = System.Drawing.Color.Transparent;
	        this.m_Icon_Platinum_AllDesktopNotifications.Cursor = System.Windows.Forms.Cursors.Hand;
	        resources.ApplyResources(this.m_Icon_Platinum_AllDesktopNotifications, "m_Icon_Platinum_AllDesktopNotifications");
	        this.m_Icon_Platinum_AllDesktopNotifications.Name = "m_Icon_Platinum_AllDesktopNotifications";
	        this.m_Icon_Platinum_AllDesktopNotifications.TabStop = false;
	        this.m_Icon_Platinum_AllDesktopNotifications.MouseLeave += new System.EventHandler(this.m_Icon_Platinum_AllDesktopNotifications_MouseLeave);
	        this.m_Icon_Platinum_AllDesktopNotifications.Click += new System.EventHandler(this.m_Icon_Platinum_AllDesktopNotifications_Click);
	        this.m_Icon_Platinum_AllDesktopNotifications.MouseEnter += new System.EventHandler(this.m_Icon_Platinum_AllDesktopNotifications_MouseEnter);
	        // 
	        // NotificationMotionActionsTableLayout
	        // 
	        resources.ApplyResources(this.NotificationMotionActionsTableLayout, "NotificationMotionActionsTableLayout");
	        this.NotificationMotionActionsTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.NotificationMotionActionsTableLayout.Controls.Add(this.MotionDetectionPlaySoundButton, 2, 1);
	        this.NotificationMotionActionsTableLayout.Controls.Add(this.MotionDetectionSoundToPlayComboBox, 1, 1);
	        this.NotificationMotionActionsTableLayout.Controls.Add(this.MotionDetectionPlaySoundCheckBox, 0, 1);
	        this.NotificationMotionActionsTableLayout.Controls.Add(this.MotionDetectionNotificationWindowCheckBox, 0, 0);
	        this.NotificationMotionActionsTableLayout.Name = "NotificationMotionActionsTableLayout";
	        // 
	        // MotionDetectionPlaySoundButton
	        // 
	        resources.ApplyResources(this.MotionDetectionPlaySoundButton, "MotionDetectionPlaySoundButton");
	        this.MotionDetectionPlaySoundButton.BackColor = System.Drawing.SystemColors.Control;
	        this.MotionDetectionPlaySoundButton.Name = "MotionDetectionPlaySoundButton";
	        this.MotionDetectionPlaySoundButton.UseVisualStyleBackColor = false;
	        this.MotionDetectionPlaySoundButton.Click += new System.EventHandler(this.MotionDetectionPlaySoundButton_Click);
	        // 
	        // MotionDetectionSoundToPlayComboBox
	        // 
	        resources.ApplyResources(this.MotionDetectionSoundToPlayComboBox, "MotionDetectionSoundToPlayComboBox");
	        this.MotionDetectionSoundToPlayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.MotionDetectionSoundToPlayComboBox.DropDownWidth = 200;
	        this.MotionDetectionSoundToPlayComboBox.FormattingEnabled = true;
	        this.MotionDetectionSoundToPlayComboBox.Name = "MotionDetectionSoundToPlayComboBox";
	        this.MotionDetectionSoundToPlayComboBox.SelectedValueChanged += new System.EventHandler(this.MotionDetectionSoundToPlayComboBox_SelectedValueChanged);
	        // 
	        // MotionDetectionPlaySoundCheckBox
	        // 
	        resources.ApplyResources(this.MotionDetectionPlaySoundCheckBox, "MotionDetectionPlaySoundCheckBox");
	        this.MotionDetectionPlaySoundCheckBox.BackColor = System.Drawing.Color.Transparent;
	        this.MotionDetectionPlaySoundCheckBox.Name = "MotionDetectionPlaySoundCheckBox";
	        this.MotionDetectionPlaySoundCheckBox.UseVisualStyleBackColor = false;
	        this.MotionDetectionPlaySoundCheckBox.CheckedChanged += new System.EventHandler(this.MotionDetectionPlaySoundCheckBox_CheckedChanged);
	        // 
	        // MotionDetectionNotificationWindowCheckBox
	        // 
	        resources.ApplyResources(this.MotionDetectionNotificationWindowCheckBox, "MotionDetectionNotificationWindowCheckBox");
	        this.MotionDetectionNotificationWindowCheckBox.BackColor = System.Drawing.Color.Transparent;
	        this.NotificationMotionActionsTableLayout.SetColumnSpan(this.MotionDetectionNotificationWindowCheckBox, 3);
	        this.MotionDetectionNotificationWindowCheckBox.Name = "MotionDetectionNotificationWindowCheckBox";
	        this.MotionDetectionNotificationWindowCheckBox.UseVisualStyleBackColor = false;
	        this.MotionDetectionNotificationWindowCheckBox.CheckedChanged += new System.EventHandler(this.MotionDetectionNotificationCheckBox_CheckedChanged);
	        // 
	        // NotificationMotionParametersTableLayout
	        // 
	        resources.ApplyResources(this.NotificationMotionParametersTableLayout, "NotificationMotionParametersTableLayout");
	        this.NotificationMotionParametersTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.NotificationMotionParametersTableLayout.Controls.Add(this.MaxFrequencyNotificationUnits, 2, 1);
	        this.NotificationMotionParametersTableLayout.Controls.Add(this.MaxFrequencyNotificationUpDown, 1, 1);
	        this.NotificationMotionParametersTableLayout.Controls.Add(this.MaxFrequencyNotificationLabel, 0, 1);
	        this.NotificationMotionParametersTableLayout.Controls.Add(this.MinimumMotionNotificationUnits, 2, 0);
	        this.NotificationMotionParametersTableLayout.Controls.Add(this.MinimumMotionNotificationUpDown, 1, 0);
	        this.NotificationMotionParametersTableLayout.Controls.Add(this.MinimumMotionNotificationLabel, 0, 0);
	        this.NotificationMotionParametersTableLayout.Name = "NotificationMotionParametersTableLayout";
	        // 
	        // MaxFrequencyNotificationUnits
	        // 
	        resources.ApplyResources(this.MaxFrequencyNotificationUnits, "MaxFrequencyNotificationUnits");
	        this.MaxFrequencyNotificationUnits.BackColor = System.Drawing.Color.Transparent;
	        this.MaxFrequencyNotificationUnits.Name = "MaxFrequencyNotificationUnits";
	        // 
	        // MaxFrequencyNotificationUpDown
	        // 
	        resources.ApplyResources(this.MaxFrequencyNotificationUpDown, "MaxFrequencyNotificationUpDown");
	        this.MaxFrequencyNotificationUpDown.Maximum = new decimal(new int[] {
	        99,
	        0,
	        0,
	        0});
	        this.MaxFrequencyNotificationUpDown.Name = "MaxFrequencyNotificationUpDown";
	        this.m_ToolTip.SetToolTip(this.MaxFrequencyNotificationUpDown, resources.GetString("MaxFrequencyNotificationUpDown.ToolTip"));
	        this.MaxFrequencyNotificationUpDown.Value = new decimal(new int[] {
	        2,
	        0,
	        0,
	        0});
	        this.MaxFrequencyNotificationUpDown.ValueChanged += new System.EventHandler(this.MaxFrequencyNotificationUpDown_ValueChanged);
	        this.MaxFrequencyNotificationUpDown.Validated += new System.EventHandler(this.MaxFrequencyNotificationUpDown_Validated);
	        // 
	        // MaxFrequencyNotificationLabel
	        // 
	        resources.ApplyResources(this.MaxFrequencyNotificationLabel, "MaxFrequencyNotificationLabel");
	        this.MaxFrequencyNotificationLabel.BackColor = System.Drawing.Color.Transparent;
	        this.MaxFrequencyNotificationLabel.Name = "MaxFrequencyNotificationLabel";
	        this.m_ToolTip.SetToolTip(this.MaxFrequencyNotificationLabel, resources.GetString("MaxFrequencyNotificationLabel.ToolTip"));
	        // 
	        // MinimumMotionNotificationUnits
	        // 
	        resources.ApplyResources(this.MinimumMotionNotificationUnits, "MinimumMotionNotificationUnits");
	        this.MinimumMotionNotificationUnits.BackColor = System.Drawing.Color.Transparent;
	        this.MinimumMotionNotificationUnits.Name = "MinimumMotionNotificationUnits";
	        // 
	        // MinimumMotionNotificationUpDown
	        // 
	        resources.ApplyResources(this.MinimumMotionNotificationUpDown, "MinimumMotionNotificationUpDown");
	        this.MinimumMotionNotificationUpDown.Maximum = new decimal(new int[] {
	        99,
	        0,
	        0,
	        0});
	        this.MinimumMotionNotificationUpDown.Name = "MinimumMotionNotificationUpDown";
	        this.m_ToolTip.SetToolTip(this.MinimumMotionNotificationUpDown, resources.GetString("MinimumMotionNotificationUpDown.ToolTip"));
	        this.MinimumMotionNotificationUpDown.Value = new decimal(new int[] {
	        1,
	        0,
	        0,
	        0});
	        this.MinimumMotionNotificationUpDown.ValueChanged += new System.EventHandler(this.MinimumMotionNotificationUpDown_ValueChanged);
	        this.MinimumMotionNotificationUpDown.Validated += new System.EventHandler(this.MinimumMotionNotificationUpDown_Validated);
	        // 
	        // MinimumMotionNotificationLabel
	        // 
	        resources.ApplyResources(this.MinimumMotionNotificationLabel, "MinimumMotionNotificationLabel");
	        this.MinimumMotionNotificationLabel.BackColor = System.Drawing.Color.Transparent;
	        this.MinimumMotionNotificationLabel.Name = "MinimumMotionNotificationLabel";
	        this.m_ToolTip.SetToolTip(this.MinimumMotionNotificationLabel, resources.GetString("MinimumMotionNotificationLabel.ToolTip"));
	        // 
	        // MotionDetectedNotificationLabel
	        // 
	        resources.ApplyResources(this.MotionDetectedNotificationLabel, "MotionDetectedNotificationLabel");
	        this.MotionDetectedNotificationLabel.BackColor = System.Drawing.Color.Transparent;
	        this.MotionDetectedNotificationLabel.Name = "MotionDetectedNotificationLabel";
	        // 
	        // m_Icon_Platinum_CameraDesktopNotifications
	        // 
	        this.m_Icon_Platinum_CameraDesktopNotifications.BackColor = System.Drawing.Color.Transparent;
	        this.m_Icon_Platinum_CameraDesktopNotifications.Cursor = System.Windows.Forms.Cursors.Hand;
	        resources.ApplyResources(this.m_Icon_Platinum_CameraDesktopNotifications, "m_Icon_Platinum_CameraDesktopNotifications");
	        this.m_Icon_Platinum_CameraDesktopNotifications.Name = "m_Icon_Platinum_CameraDesktopNotifications";
	        this.m_Icon_Platinum_CameraDesktopNotifications.TabStop = false;
	        this.m_Icon_Platinum_CameraDesktopNotifications.MouseLeave += new System.EventHandler(this.m_Icon_Platinum_CameraDesktopNotifications_MouseLeave);
	        this.m_Icon_Platinum_CameraDesktopNotifications.Click += new System.EventHandler(this.m_Icon_Platinum_CameraDesktopNotifications_Click);
	        this.m_Icon_Platinum_CameraDesktopNotifications.MouseEnter += new System.EventHandler(this.m_Icon_Platinum_CameraDesktopNotifications_MouseEnter);
	        // 
	        // m_Icon_EmailAction
	        // 
	        this.m_Icon_EmailAction.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Icon_EmailAction, "m_Icon_EmailAction");
	        this.m_Icon_EmailAction.Name = "m_Icon_EmailAction";
	        this.m_Icon_EmailAction.TabStop = false;
	        // 
	        // m_Divider_AllNotifications
	        // 
	        resources.ApplyResources(this.m_Divider_AllNotifications, "m_Divider_AllNotifications");
	        this.m_Divider_AllNotifications.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_AllNotifications.Name = "m_Divider_AllNotifications";
	        // 
	        // m_Divider_CameraNotifications
	        // 
	        resources.ApplyResources(this.m_Divider_CameraNotifications, "m_Divider_CameraNotifications");
	        this.m_Divider_CameraNotifications.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_CameraNotifications.Name = "m_Divider_CameraNotifications";
	        // 
	        // m_Divider_EmailAlert
	        // 
	        resources.ApplyResources(this.m_Divider_EmailAlert, "m_Divider_EmailAlert");
	        this.m_Divider_EmailAlert.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_EmailAlert.Name = "m_Divider_EmailAlert";
	        // 
	        // m_TabPage_Online
	        // 
	        this.m_TabPage_Online.BackColor = System.Drawing.Color.Gray;
	        resources.ApplyResources(this.m_TabPage_Online, "m_TabPage_Online");
	        this.m_TabPage_Online.Controls.Add(this.OnlineStorageStatusLabel);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenOnlineStorageViewVideosLinkLabel);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenOnlineStorageLabel);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenOnlineStorageTableLayout);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenPlatinumStatusTableLayout);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenPlatinumDescriptionLabel);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenOnlinePlatinumIcon);
	        this.m_TabPage_Online.Controls.Add(this.m_LinkLabel_SyriRenOnline);
	        this.m_TabPage_Online.Controls.Add(this.m_Label_Description_ViewOnline);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenOnlineStatusTableLayout);
	        this.m_TabPage_Online.Controls.Add(this.OnlineConnectionStatusDescriptionLabel);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenOnlineConnectTableLayout);
	        this.m_TabPage_Online.Controls.Add(this.SyriRenOnlineAccountTableLayout);
	        this.m_TabPage_Online.Controls.Add(this.m_Label_RVAccountDescription);
	        this.m_TabPage_Online.Controls.Add(this.m_Divider_SyriRenPlatinum);
	        this.m_TabPage_Online.Controls.Add(this.m_Divider_SyriRenOnlineConnection);
	        this.m_TabPage_Online.Controls.Add(this.m_Divider_SyriRenOnline);
	        this.m_TabPage_Online.Name = "m_TabPage_Online";
	        this.m_TabPage_Online.UseVisualStyleBackColor = true;
	        // 
	        // OnlineStorageStatusLabel
	        // 
	        resources.ApplyResources(this.OnlineStorageStatusLabel, "OnlineStorageStatusLabel");
	        this.OnlineStorageStatusLabel.BackColor = System.Drawing.Color.Transparent;
	        this.OnlineStorageStatusLabel.Name = "OnlineStorageStatusLabel";
	        // 
	        // SyriRenOnlineStorageViewVideosLinkLabel
	        // 
	        this.SyriRenOnlineStorageViewVideosLinkLabel.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.SyriRenOnlineStorageViewVideosLinkLabel, "SyriRenOnlineStorageViewVideosLinkLabel");
	        this.SyriRenOnlineStorageViewVideosLinkLabel.Name = "SyriRenOnlineStorageViewVideosLinkLabel";
	        this.SyriRenOnlineStorageViewVideosLinkLabel.TabStop = true;
	        this.SyriRenOnlineStorageViewVideosLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SyriRenOnlineStorageViewVideosLinkLabel_LinkClicked);
	        // 
	        // SyriRenOnlineStorageLabel
	        // 
	        resources.ApplyResources(this.SyriRenOnlineStorageLabel, "SyriRenOnlineStorageLabel");
	        this.SyriRenOnlineStorageLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineStorageLabel.Name = "SyriRenOnlineStorageLabel";
	        // 
	        // SyriRenOnlineStorageTableLayout
	        // 
	        this.SyriRenOnlineStorageTableLayout.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.SyriRenOnlineStorageTableLayout, "SyriRenOnlineStorageTableLayout");
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.VideoStorageUsageChart, 3, 0);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceAvailableTextBox, 2, 3);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceAvailableLabel, 1, 3);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceAvailableColorLabel, 0, 3);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceUsedTextBox, 2, 2);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceUsedLabel, 1, 2);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceUsedColorLabel, 0, 2);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceTotalTextBox, 2, 1);
	        this.SyriRenOnlineStorageTableLayout.Controls.Add(this.StorageSpaceTotalLabel, 1, 1);
	        this.SyriRenOnlineStorageTableLayout.Name = "SyriRenOnlineStorageTableLayout";
	        // 
	        // VideoStorageUsageChart
	        // 
	        resources.ApplyResources(this.VideoStorageUsageChart, "VideoStorageUsageChart");
	        this.VideoStorageUsageChart.Inclination = 0.6283185F;
	        this.VideoStorageUsageChart.Name = "VideoStorageUsageChart";
	        this.VideoStorageUsageChart.Radius = 64F;
	        this.SyriRenOnlineStorageTableLayout.SetRowSpan(this.VideoStorageUsageChart, 5);
	        this.VideoStorageUsageChart.Thickness = 20F;
	        this.VideoStorageUsageChart.SizeChanged += new System.EventHandler(this.VideoStorageUsageChart_SizeChanged);
	        this.VideoStorageUsageChart.LocationChanged += new System.EventHandler(this.VideoStorageUsageChart_LocationChanged);
	        // 
	        // StorageSpaceAvailableTextBox
	        // 
	        resources.ApplyResources(this.StorageSpaceAvailableTextBox, "StorageSpaceAvailableTextBox");
	        this.StorageSpaceAvailableTextBox.BackColor = System.Drawing.SystemColors.Control;
	        this.StorageSpaceAvailableTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
	        this.StorageSpaceAvailableTextBox.Name = "StorageSpaceAvailableTextBox";
	        this.StorageSpaceAvailableTextBox.ReadOnly = true;
	        this.StorageSpaceAvailableTextBox.TabStop = false;
	        // 
	        // StorageSpaceAvailableLabel
	        // 
	        resources.ApplyResources(this.StorageSpaceAvailableLabel, "StorageSpaceAvailableLabel");
	        this.StorageSpaceAvailableLabel.BackColor = System.Drawing.Color.Transparent;
	        this.StorageSpaceAvailableLabel.Name = "StorageSpaceAvailableLabel";
	        // 
	        // StorageSpaceAvailableColorLabel
	        // 
	        resources.ApplyResources(this.StorageSpaceAvailableColorLabel, "StorageSpaceAvailableColorLabel");
	        this.StorageSpaceAvailableColorLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(158)))), ((int)(((byte)(0)))));
	        this.StorageSpaceAvailableColorLabel.Name = "StorageSpaceAvailableColorLabel";
	        // 
	        // StorageSpaceUsedTextBox
	        // 
	        resources.ApplyResources(this.StorageSpaceUsedTextBox, "StorageSpaceUsedTextBox");
	        this.StorageSpaceUsedTextBox.BackColor = System.Drawing.SystemColors.Control;
	        this.StorageSpaceUsedTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
	        this.StorageSpaceUsedTextBox.Name = "StorageSpaceUsedTextBox";
	        this.StorageSpaceUsedTextBox.ReadOnly = true;
	        this.StorageSpaceUsedTextBox.TabStop = false;
	        // 
	        // StorageSpaceUsedLabel
	        // 
	        resources.ApplyResources(this.StorageSpaceUsedLabel, "StorageSpaceUsedLabel");
	        this.StorageSpaceUsedLabel.BackColor = System.Drawing.Color.Transparent;
	        this.StorageSpaceUsedLabel.Name = "StorageSpaceUsedLabel";
	        // 
	        // StorageSpaceUsedColorLabel
	        // 
	        resources.ApplyResources(this.StorageSpaceUsedColorLabel, "StorageSpaceUsedColorLabel");
	        this.StorageSpaceUsedColorLabel.BackColor = System.Drawing.Color.SteelBlue;
	        this.StorageSpaceUsedColorLabel.Name = "StorageSpaceUsedColorLabel";
	        // 
	        // StorageSpaceTotalTextBox
	        // 
	        resources.ApplyResources(this.StorageSpaceTotalTextBox, "StorageSpaceTotalTextBox");
	        this.StorageSpaceTotalTextBox.BackColor = System.Drawing.SystemColors.Control;
	        this.StorageSpaceTotalTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
	        this.StorageSpaceTotalTextBox.Name = "StorageSpaceTotalTextBox";
	        this.StorageSpaceTotalTextBox.ReadOnly = true;
	        this.StorageSpaceTotalTextBox.TabStop = false;
	        // 
	        // StorageSpaceTotalLabel
	        // 
	        resources.ApplyResources(this.StorageSpaceTotalLabel, "StorageSpaceTotalLabel");
	        this.StorageSpaceTotalLabel.BackColor = System.Drawing.Color.Transparent;
	        this.StorageSpaceTotalLabel.Name = "StorageSpaceTotalLabel";
	        // 
	        // SyriRenPlatinumStatusTableLayout
	        // 
	        resources.ApplyResources(this.SyriRenPlatinumStatusTableLayout, "SyriRenPlatinumStatusTableLayout");
	        this.SyriRenPlatinumStatusTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenPlatinumStatusTableLayout.Controls.Add(this.SyriRenPlatinumStatusLinkLabel, 1, 0);
	        this.SyriRenPlatinumStatusTableLayout.Controls.Add(this.SyriRenPlatinumStatusLabel, 0, 0);
	        this.SyriRenPlatinumStatusTableLayout.Name = "SyriRenPlatinumStatusTableLayout";
	        // 
	        // SyriRenPlatinumStatusLinkLabel
	        // 
	        resources.ApplyResources(this.SyriRenPlatinumStatusLinkLabel, "SyriRenPlatinumStatusLinkLabel");
	        this.SyriRenPlatinumStatusLinkLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenPlatinumStatusLinkLabel.Name = "SyriRenPlatinumStatusLinkLabel";
	        this.SyriRenPlatinumStatusLinkLabel.TabStop = true;
	        this.SyriRenPlatinumStatusLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
	        this.SyriRenPlatinumStatusLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SyriRenPlatinumStatusLinkLabel_LinkClicked);
	        // 
	        // SyriRenPlatinumStatusLabel
	        // 
	        resources.ApplyResources(this.SyriRenPlatinumStatusLabel, "SyriRenPlatinumStatusLabel");
	        this.SyriRenPlatinumStatusLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenPlatinumStatusLabel.Name = "SyriRenPlatinumStatusLabel";
	        this.m_ToolTip.SetToolTip(this.SyriRenPlatinumStatusLabel, resources.GetString("SyriRenPlatinumStatusLabel.ToolTip"));
	        // 
	        // SyriRenPlatinumDescriptionLabel
	        // 
	        resources.ApplyResources(this.SyriRenPlatinumDescriptionLabel, "SyriRenPlatinumDescriptionLabel");
	        this.SyriRenPlatinumDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenPlatinumDescriptionLabel.Name = "SyriRenPlatinumDescriptionLabel";
	        // 
	        // SyriRenOnlinePlatinumIcon
	        // 
	        this.SyriRenOnlinePlatinumIcon.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlinePlatinumIcon.Cursor = System.Windows.Forms.Cursors.Hand;
	        resources.ApplyResources(this.SyriRenOnlinePlatinumIcon, "SyriRenOnlinePlatinumIcon");
	        this.SyriRenOnlinePlatinumIcon.Name = "SyriRenOnlinePlatinumIcon";
	        this.SyriRenOnlinePlatinumIcon.TabStop = false;
	        this.SyriRenOnlinePlatinumIcon.MouseLeave += new System.EventHandler(this.SyriRenOnlinePlatinumIcon_MouseLeave);
	        this.SyriRenOnlinePlatinumIcon.Click += new System.EventHandler(this.SyriRenOnlinePlatinumIcon_Click);
	        this.SyriRenOnlinePlatinumIcon.MouseEnter += new System.EventHandler(this.SyriRenOnlinePlatinumIcon_MouseEnter);
	        // 
	        // m_LinkLabel_SyriRenOnline
	        // 
	        resources.ApplyResources(this.m_LinkLabel_SyriRenOnline, "m_LinkLabel_SyriRenOnline");
	        this.m_LinkLabel_SyriRenOnline.BackColor = System.Drawing.Color.Transparent;
	        this.m_LinkLabel_SyriRenOnline.Name = "m_LinkLabel_SyriRenOnline";
	        this.m_LinkLabel_SyriRenOnline.TabStop = true;
	        this.m_LinkLabel_SyriRenOnline.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_SyriRenOnlineCameraView_LinkClicked);
	        // 
	        // m_Label_Description_ViewOnline
	        // 
	        resources.ApplyResources(this.m_Label_Description_ViewOnline, "m_Label_Description_ViewOnline");
	        this.m_Label_Description_ViewOnline.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_Description_ViewOnline.Name = "m_Label_Description_ViewOnline";
	        // 
	        // SyriRenOnlineStatusTableLayout
	        // 
	        resources.ApplyResources(this.SyriRenOnlineStatusTableLayout, "SyriRenOnlineStatusTableLayout");
	        this.SyriRenOnlineStatusTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineStatusTableLayout.Controls.Add(this.m_LinkLabel_RVStreamingStatus, 1, 1);
	        this.SyriRenOnlineStatusTableLayout.Controls.Add(this.OnlineRVStreamingStatusLabel, 0, 1);
	        this.SyriRenOnlineStatusTableLayout.Controls.Add(this.m_LinkLabel_RVStatus, 1, 0);
	        this.SyriRenOnlineStatusTableLayout.Controls.Add(this.OnlineStatusLabel, 0, 0);
	        this.SyriRenOnlineStatusTableLayout.Name = "SyriRenOnlineStatusTableLayout";
	        // 
	        // m_LinkLabel_RVStreamingStatus
	        // 
	        resources.ApplyResources(this.m_LinkLabel_RVStreamingStatus, "m_LinkLabel_RVStreamingStatus");
	        this.m_LinkLabel_RVStreamingStatus.BackColor = System.Drawing.Color.Transparent;
	        this.m_LinkLabel_RVStreamingStatus.Name = "m_LinkLabel_RVStreamingStatus";
	        this.m_LinkLabel_RVStreamingStatus.TabStop = true;
	        this.m_LinkLabel_RVStreamingStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_RVStreamingStatus_LinkClicked);
	        // 
	        // OnlineRVStreamingStatusLabel
	        // 
	        resources.ApplyResources(this.OnlineRVStreamingStatusLabel, "OnlineRVStreamingStatusLabel");
	        this.OnlineRVStreamingStatusLabel.BackColor = System.Drawing.Color.Transparent;
	        this.OnlineRVStreamingStatusLabel.Name = "OnlineRVStreamingStatusLabel";
	        this.m_ToolTip.SetToolTip(this.OnlineRVStreamingStatusLabel, resources.GetString("OnlineRVStreamingStatusLabel.ToolTip"));
	        // 
	        // m_LinkLabel_RVStatus
	        // 
	        resources.ApplyResources(this.m_LinkLabel_RVStatus, "m_LinkLabel_RVStatus");
	        this.m_LinkLabel_RVStatus.BackColor = System.Drawing.Color.Transparent;
	        this.m_LinkLabel_RVStatus.Name = "m_LinkLabel_RVStatus";
	        this.m_LinkLabel_RVStatus.TabStop = true;
	        this.m_LinkLabel_RVStatus.VisitedLinkColor = System.Drawing.Color.Blue;
	        this.m_LinkLabel_RVStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_RVStatus_LinkClicked);
	        // 
	        // OnlineStatusLabel
	        // 
	        resources.ApplyResources(this.OnlineStatusLabel, "OnlineStatusLabel");
	        this.OnlineStatusLabel.BackColor = System.Drawing.Color.Transparent;
	        this.OnlineStatusLabel.Name = "OnlineStatusLabel";
	        this.m_ToolTip.SetToolTip(this.OnlineStatusLabel, resources.GetString("OnlineStatusLabel.ToolTip"));
	        // 
	        // OnlineConnectionStatusDescriptionLabel
	        // 
	        resources.ApplyResources(this.OnlineConnectionStatusDescriptionLabel, "OnlineConnectionStatusDescriptionLabel");
	        this.OnlineConnectionStatusDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
	        this.OnlineConnectionStatusDescriptionLabel.Name = "OnlineConnectionStatusDescriptionLabel";
	        // 
	        // SyriRenOnlineConnectTableLayout
	        // 
	        resources.ApplyResources(this.SyriRenOnlineConnectTableLayout, "SyriRenOnlineConnectTableLayout");
	        this.SyriRenOnlineConnectTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineConnectTableLayout.Controls.Add(this.SyriRenOnlineDisconnectButton, 1, 0);
	        this.SyriRenOnlineConnectTableLayout.Controls.Add(this.SyriRenOnlineConnectButton, 0, 0);
	        this.SyriRenOnlineConnectTableLayout.Controls.Add(this.SyriRenOnlineAdvancedButton, 3, 0);
	        this.SyriRenOnlineConnectTableLayout.Name = "SyriRenOnlineConnectTableLayout";
	        // 
	        // SyriRenOnlineDisconnectButton
	        // 
	        resources.ApplyResources(this.SyriRenOnlineDisconnectButton, "SyriRenOnlineDisconnectButton");
	        this.SyriRenOnlineDisconnectButton.BackColor = System.Drawing.SystemColors.Control;
	        this.SyriRenOnlineDisconnectButton.Name = "SyriRenOnlineDisconnectButton";
	        this.SyriRenOnlineDisconnectButton.UseVisualStyleBackColor = false;
	        this.SyriRenOnlineDisconnectButton.Click += new System.EventHandler(this.SyriRenOnlineDisconnectButton_Click);
	        // 
	        // SyriRenOnlineConnectButton
	        // 
	        resources.ApplyResources(this.SyriRenOnlineConnectButton, "SyriRenOnlineConnectButton");
	        this.SyriRenOnlineConnectButton.BackColor = System.Drawing.SystemColors.Control;
	        this.SyriRenOnlineConnectButton.Name = "SyriRenOnlineConnectButton";
	        this.SyriRenOnlineConnectButton.UseVisualStyleBackColor = false;
	        this.SyriRenOnlineConnectButton.Click += new System.EventHandler(this.SyriRenOnlineConnectButton_Click);
	        // 
	        // SyriRenOnlineAdvancedButton
	        // 
	        resources.ApplyResources(this.SyriRenOnlineAdvancedButton, "SyriRenOnlineAdvancedButton");
	        this.SyriRenOnlineAdvancedButton.BackColor = System.Drawing.SystemColors.Control;
	        this.SyriRenOnlineAdvancedButton.Name = "SyriRenOnlineAdvancedButton";
	        this.SyriRenOnlineAdvancedButton.UseVisualStyleBackColor = false;
	        this.SyriRenOnlineAdvancedButton.Click += new System.EventHandler(this.SyriRenOnlineAdvancedButton_Click);
	        // 
	        // SyriRenOnlineAccountTableLayout
	        // 
	        resources.ApplyResources(this.SyriRenOnlineAccountTableLayout, "SyriRenOnlineAccountTableLayout");
	        this.SyriRenOnlineAccountTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineAccountTableLayout.Controls.Add(this.SyriRenOnlineLocationLinkLabel, 1, 1);
	        this.SyriRenOnlineAccountTableLayout.Controls.Add(this.SyriRenOnlineLocationLabel, 0, 1);
	        this.SyriRenOnlineAccountTableLayout.Controls.Add(this.SyriRenOnlineUserNameLinkLabel, 1, 0);
	        this.SyriRenOnlineAccountTableLayout.Controls.Add(this.SyriRenOnlineUserNameLabel, 0, 0);
	        this.SyriRenOnlineAccountTableLayout.Name = "SyriRenOnlineAccountTableLayout";
	        // 
	        // SyriRenOnlineLocationLinkLabel
	        // 
	        resources.ApplyResources(this.SyriRenOnlineLocationLinkLabel, "SyriRenOnlineLocationLinkLabel");
	        this.SyriRenOnlineLocationLinkLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineLocationLinkLabel.MaximumSize = new System.Drawing.Size(600, 13);
	        this.SyriRenOnlineLocationLinkLabel.Name = "SyriRenOnlineLocationLinkLabel";
	        this.SyriRenOnlineLocationLinkLabel.TabStop = true;
	        this.SyriRenOnlineLocationLinkLabel.LocationChanged += new System.EventHandler(this.SyriRenOnlineLocationLinkLabel_LocationChanged);
	        this.SyriRenOnlineLocationLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SyriRenOnlineLocationLinkLabel_LinkClicked);
	        this.SyriRenOnlineLocationLinkLabel.SizeChanged += new System.EventHandler(this.SyriRenOnlineLocationLinkLabel_SizeChanged);
	        // 
	        // SyriRenOnlineLocationLabel
	        // 
	        resources.ApplyResources(this.SyriRenOnlineLocationLabel, "SyriRenOnlineLocationLabel");
	        this.SyriRenOnlineLocationLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineLocationLabel.MaximumSize = new System.Drawing.Size(600, 13);
	        this.SyriRenOnlineLocationLabel.Name = "SyriRenOnlineLocationLabel";
	        // 
	        // SyriRenOnlineUserNameLinkLabel
	        // 
	        resources.ApplyResources(this.SyriRenOnlineUserNameLinkLabel, "SyriRenOnlineUserNameLinkLabel");
	        this.SyriRenOnlineUserNameLinkLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineUserNameLinkLabel.MaximumSize = new System.Drawing.Size(600, 13);
	        this.SyriRenOnlineUserNameLinkLabel.Name = "SyriRenOnlineUserNameLinkLabel";
	        this.SyriRenOnlineUserNameLinkLabel.TabStop = true;
	        this.SyriRenOnlineUserNameLinkLabel.LocationChanged += new System.EventHandler(this.SyriRenOnlineUserNameLinkLabel_LocationChanged);
	        this.SyriRenOnlineUserNameLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SyriRenOnlineUserNameLinkLabel_LinkClicked);
	        this.SyriRenOnlineUserNameLinkLabel.SizeChanged += new System.EventHandler(this.SyriRenOnlineUserNameLinkLabel_SizeChanged);
	        // 
	        // SyriRenOnlineUserNameLabel
	        // 
	        resources.ApplyResources(this.SyriRenOnlineUserNameLabel, "SyriRenOnlineUserNameLabel");
	        this.SyriRenOnlineUserNameLabel.BackColor = System.Drawing.Color.Transparent;
	        this.SyriRenOnlineUserNameLabel.MaximumSize = new System.Drawing.Size(600, 13);
	        this.SyriRenOnlineUserNameLabel.Name = "SyriRenOnlineUserNameLabel";
	        // 
	        // m_Label_RVAccountDescription
	        // 
	        resources.ApplyResources(this.m_Label_RVAccountDescription, "m_Label_RVAccountDescription");
	        this.m_Label_RVAccountDescription.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_RVAccountDescription.Name = "m_Label_RVAccountDescription";
	        // 
	        // m_Divider_SyriRenPlatinum
	        // 
	        resources.ApplyResources(this.m_Divider_SyriRenPlatinum, "m_Divider_SyriRenPlatinum");
	        this.m_Divider_SyriRenPlatinum.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_SyriRenPlatinum.Name = "m_Divider_SyriRenPlatinum";
	        // 
	        // m_Divider_SyriRenOnlineConnection
	        // 
	        resources.ApplyResources(this.m_Divider_SyriRenOnlineConnection, "m_Divider_SyriRenOnlineConnection");
	        this.m_Divider_SyriRenOnlineConnection.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_SyriRenOnlineConnection.Name = "m_Divider_SyriRenOnlineConnection";
	        // 
	        // m_Divider_SyriRenOnline
	        // 
	        resources.ApplyResources(this.m_Divider_SyriRenOnline, "m_Divider_SyriRenOnline");
	        this.m_Divider_SyriRenOnline.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_SyriRenOnline.Name = "m_Divider_SyriRenOnline";
	        // 
	        // m_TabPage_Advanced
	        // 
	        this.m_TabPage_Advanced.BackColor = System.Drawing.Color.Gray;
	        resources.ApplyResources(this.m_TabPage_Advanced, "m_TabPage_Advanced");
	        this.m_TabPage_Advanced.Controls.Add(this.StartupOptionsTableLayout);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Label_StartupOptions);
	        this.m_TabPage_Advanced.Controls.Add(this.AdvancedAboutTableLayout);
	        this.m_TabPage_Advanced.Controls.Add(this.AdvancedUpdateTableLayout);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Label_SoftwareUpdates);
	        this.m_TabPage_Advanced.Controls.Add(this.AdvancedSecurityTableLayout);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Label_ChangePassword);
	        this.m_TabPage_Advanced.Controls.Add(this.AdvancedFindCameraTableLayout);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Label_Advanced_Camera);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Icon_AdvancedCamera);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Divider_Advanced_StartupOptions);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Divider_Advanced_About);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Divider_Advanced_Updates);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Divider_Advanced_Security);
	        this.m_TabPage_Advanced.Controls.Add(this.m_Divider_Advanced_Camera);
	        this.m_TabPage_Advanced.Name = "m_TabPage_Advanced";
	        this.m_TabPage_Advanced.UseVisualStyleBackColor = true;
	        // 
	        // StartupOptionsTableLayout
	        // 
	        resources.ApplyResources(this.StartupOptionsTableLayout, "StartupOptionsTableLayout");
	        this.StartupOptionsTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.StartupOptionsTableLayout.Controls.Add(this.LanguageChoiceButton, 1, 0);
	        this.StartupOptionsTableLayout.Controls.Add(this.StartupOptionsButton, 0, 0);
	        this.StartupOptionsTableLayout.Name = "StartupOptionsTableLayout";
	        // 
	        // LanguageChoiceButton
	        // 
	        resources.ApplyResources(this.LanguageChoiceButton, "LanguageChoiceButton");
	        this.LanguageChoiceButton.BackColor = System.Drawing.SystemColors.Control;
	        this.LanguageChoiceButton.Name = "LanguageChoiceButton";
	        this.m_ToolTip.SetToolTip(this.LanguageChoiceButton, resources.GetString("LanguageChoiceButton.ToolTip"));
	        this.LanguageChoiceButton.UseVisualStyleBackColor = false;
	        this.LanguageChoiceButton.Click += new System.EventHandler(this.LanguageChoiceButton_Click);
	        // 
	        // StartupOptionsButton
	        // 
	        resources.ApplyResources(this.StartupOptionsButton, "StartupOptionsButton");
	        this.StartupOptionsButton.BackColor = System.Drawing.SystemColors.Control;
	        this.StartupOptionsButton.Name = "StartupOptionsButton";
	        this.m_ToolTip.SetToolTip(this.StartupOptionsButton, resources.GetString("StartupOptionsButton.ToolTip"));
	        this.StartupOptionsButton.UseVisualStyleBackColor = false;
	        this.StartupOptionsButton.Click += new System.EventHandler(this.StartupOptionsButton_Click);
	        // 
	        // m_Label_StartupOptions
	        // 
	        resources.ApplyResources(this.m_Label_StartupOptions, "m_Label_StartupOptions");
	        this.m_Label_StartupOptions.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_StartupOptions.Name = "m_Label_StartupOptions";
	        // 
	        // AdvancedAboutTableLayout
	        // 
	        this.AdvancedAboutTableLayout.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.AdvancedAboutTableLayout, "AdvancedAboutTableLayout");
	        this.AdvancedAboutTableLayout.Controls.Add(this.m_Button_Diagnostics, 1, 6);
	        this.AdvancedAboutTableLayout.Controls.Add(this.m_Button_SystemInfo, 0, 6);
	        this.AdvancedAboutTableLayout.Controls.Add(this.m_LinkLabel_SupportUrl, 0, 4);
	        this.AdvancedAboutTableLayout.Controls.Add(this.m_LinkLabel_WebUrl, 0, 3);
	        this.AdvancedAboutTableLayout.Controls.Add(this.m_Label_Phone, 0, 2);
	        this.AdvancedAboutTableLayout.Controls.Add(this.m_Label_ContactInfo, 0, 1);
	        this.AdvancedAboutTableLayout.Controls.Add(this.m_Label_SoftwareVersion, 0, 0);
	        this.AdvancedAboutTableLayout.Name = "AdvancedAboutTableLayout";
	        // 
	        // m_Button_Diagnostics
	        // 
	        resources.ApplyResources(this.m_Button_Diagnostics, "m_Button_Diagnostics");
	        this.m_Button_Diagnostics.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_Diagnostics.Name = "m_Button_Diagnostics";
	        this.m_ToolTip.SetToolTip(this.m_Button_Diagnostics, resources.GetString("m_Button_Diagnostics.ToolTip"));
	        this.m_Button_Diagnostics.UseVisualStyleBackColor = false;
	        this.m_Button_Diagnostics.Click += new System.EventHandler(this.m_Button_Diagnostics_Click);
	        // 
	        // m_Button_SystemInfo
	        // 
	        resources.ApplyResources(this.m_Button_SystemInfo, "m_Button_SystemInfo");
	        this.m_Button_SystemInfo.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_SystemInfo.Name = "m_Button_SystemInfo";
	        this.m_ToolTip.SetToolTip(this.m_Button_SystemInfo, resources.GetString("m_Button_SystemInfo.ToolTip"));
	        this.m_Button_SystemInfo.UseVisualStyleBackColor = false;
	        this.m_Button_SystemInfo.Click += new System.EventHandler(this.m_Button_SystemInfo_Click);
	        // 
	        // m_LinkLabel_SupportUrl
	        // 
	        resources.ApplyResources(this.m_LinkLabel_SupportUrl, "m_LinkLabel_SupportUrl");
	        this.m_LinkLabel_SupportUrl.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedAboutTableLayout.SetColumnSpan(this.m_LinkLabel_SupportUrl, 2);
	        this.m_LinkLabel_SupportUrl.Name = "m_LinkLabel_SupportUrl";
	        this.m_LinkLabel_SupportUrl.TabStop = true;
	        this.m_ToolTip.SetToolTip(this.m_LinkLabel_SupportUrl, resources.GetString("m_LinkLabel_SupportUrl.ToolTip"));
	        this.m_LinkLabel_SupportUrl.UseCompatibleTextRendering = true;
	        this.m_LinkLabel_SupportUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_LinkClicked);
	        // 
	        // m_LinkLabel_WebUrl
	        // 
	        resources.ApplyResources(this.m_LinkLabel_WebUrl, "m_LinkLabel_WebUrl");
	        this.m_LinkLabel_WebUrl.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedAboutTableLayout.SetColumnSpan(this.m_LinkLabel_WebUrl, 2);
	        this.m_LinkLabel_WebUrl.Name = "m_LinkLabel_WebUrl";
	        this.m_LinkLabel_WebUrl.TabStop = true;
	        this.m_ToolTip.SetToolTip(this.m_LinkLabel_WebUrl, resources.GetString("m_LinkLabel_WebUrl.ToolTip"));
	        this.m_LinkLabel_WebUrl.UseCompatibleTextRendering = true;
	        this.m_LinkLabel_WebUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_LinkClicked);
	        // 
	        // m_Label_Phone
	        // 
	        resources.ApplyResources(this.m_Label_Phone, "m_Label_Phone");
	        this.m_Label_Phone.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedAboutTableLayout.SetColumnSpan(this.m_Label_Phone, 2);
	        this.m_Label_Phone.Name = "m_Label_Phone";
	        // 
	        // m_Label_ContactInfo
	        // 
	        resources.ApplyResources(this.m_Label_ContactInfo, "m_Label_ContactInfo");
	        this.m_Label_ContactInfo.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedAboutTableLayout.SetColumnSpan(this.m_Label_ContactInfo, 2);
	        this.m_Label_ContactInfo.Name = "m_Label_ContactInfo";
	        // 
	        // m_Label_SoftwareVersion
	        // 
	        resources.ApplyResources(this.m_Label_SoftwareVersion, "m_Label_SoftwareVersion");
	        this.m_Label_SoftwareVersion.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedAboutTableLayout.SetColumnSpan(this.m_Label_SoftwareVersion, 2);
	        this.m_Label_SoftwareVersion.Name = "m_Label_SoftwareVersion";
	        // 
	        // AdvancedUpdateTableLayout
	        // 
	        resources.ApplyResources(this.AdvancedUpdateTableLayout, "AdvancedUpdateTableLayout");
	        this.AdvancedUpdateTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedUpdateTableLayout.Controls.Add(this.m_Button_InstallFirmware, 1, 0);
	        this.AdvancedUpdateTableLayout.Controls.Add(this.m_Button_CheckForUpdates, 0, 0);
	        this.AdvancedUpdateTableLayout.Name = "AdvancedUpdateTableLayout";
	        // 
	        // m_Button_InstallFirmware
	        // 
	        resources.ApplyResources(this.m_Button_InstallFirmware, "m_Button_InstallFirmware");
	        this.m_Button_InstallFirmware.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_InstallFirmware.Name = "m_Button_InstallFirmware";
	        this.m_ToolTip.SetToolTip(this.m_Button_InstallFirmware, resources.GetString("m_Button_InstallFirmware.ToolTip"));
	        this.m_Button_InstallFirmware.UseVisualStyleBackColor = false;
	        this.m_Button_InstallFirmware.Click += new System.EventHandler(this.m_Button_InstallFirmware_Click);
	        // 
	        // m_Button_CheckForUpdates
	        // 
	        resources.ApplyResources(this.m_Button_CheckForUpdates, "m_Button_CheckForUpdates");
	        this.m_Button_CheckForUpdates.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_CheckForUpdates.Name = "m_Button_CheckForUpdates";
	        this.m_ToolTip.SetToolTip(this.m_Button_CheckForUpdates, resources.GetString("m_Button_CheckForUpdates.ToolTip"));
	        this.m_Button_CheckForUpdates.UseVisualStyleBackColor = false;
	        this.m_Button_CheckForUpdates.Click += new System.EventHandler(this.m_Button_CheckForUpdates_Click);
	        // 
	        // m_Label_SoftwareUpdates
	        // 
	        resources.ApplyResources(this.m_Label_SoftwareUpdates, "m_Label_SoftwareUpdates");
	        this.m_Label_SoftwareUpdates.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_SoftwareUpdates.Name = "m_Label_SoftwareUpdates";
	        // 
	        // AdvancedSecurityTableLayout
	        // 
	        resources.ApplyResources(this.AdvancedSecurityTableLayout, "AdvancedSecurityTableLayout");
	        this.AdvancedSecurityTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedSecurityTableLayout.Controls.Add(this.m_Button_ChangePassword, 1, 0);
	        this.AdvancedSecurityTableLayout.Name = "AdvancedSecurityTableLayout";
	        // 
	        // m_Button_ChangePassword
	        // 
	        resources.ApplyResources(this.m_Button_ChangePassword, "m_Button_ChangePassword");
	        this.m_Button_ChangePassword.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_ChangePassword.Name = "m_Button_ChangePassword";
	        this.m_ToolTip.SetToolTip(this.m_Button_ChangePassword, resources.GetString("m_Button_ChangePassword.ToolTip"));
	        this.m_Button_ChangePassword.UseVisualStyleBackColor = false;
	        this.m_Button_ChangePassword.Click += new System.EventHandler(this.m_Button_ChangePassword_Click);
	        // 
	        // m_Label_ChangePassword
	        // 
	        resources.ApplyResources(this.m_Label_ChangePassword, "m_Label_ChangePassword");
	        this.m_Label_ChangePassword.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_ChangePassword.Name = "m_Label_ChangePassword";
	        // 
	        // AdvancedFindCameraTableLayout
	        // 
	        resources.ApplyResources(this.AdvancedFindCameraTableLayout, "AdvancedFindCameraTableLayout");
	        this.AdvancedFindCameraTableLayout.BackColor = System.Drawing.Color.Transparent;
	        this.AdvancedFindCameraTableLayout.Controls.Add(this.m_Button_RemoveAndRediscover, 1, 0);
	        this.AdvancedFindCameraTableLayout.Controls.Add(this.m_Button_FindMyCameras, 0, 0);
	        this.AdvancedFindCameraTableLayout.Name = "AdvancedFindCameraTableLayout";
	        // 
	        // m_Button_RemoveAndRediscover
	        // 
	        resources.ApplyResources(this.m_Button_RemoveAndRediscover, "m_Button_RemoveAndRediscover");
	        this.m_Button_RemoveAndRediscover.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_RemoveAndRediscover.Name = "m_Button_RemoveAndRediscover";
	        this.m_ToolTip.SetToolTip(this.m_Button_RemoveAndRediscover, resources.GetString("m_Button_RemoveAndRediscover.ToolTip"));
	        this.m_Button_RemoveAndRediscover.UseVisualStyleBackColor = false;
	        this.m_Button_RemoveAndRediscover.Click += new System.EventHandler(this.m_Button_RemoveAndRediscover_Click);
	        // 
	        // m_Button_FindMyCameras
	        // 
	        resources.ApplyResources(this.m_Button_FindMyCameras, "m_Button_FindMyCameras");
	        this.m_Button_FindMyCameras.BackColor = System.Drawing.SystemColors.Control;
	        this.m_Button_FindMyCameras.Name = "m_Button_FindMyCameras";
	        this.m_ToolTip.SetToolTip(this.m_Button_FindMyCameras, resources.GetString("m_Button_FindMyCameras.ToolTip"));
	        this.m_Button_FindMyCameras.UseVisualStyleBackColor = false;
	        this.m_Button_FindMyCameras.Click += new System.EventHandler(this.m_Button_FindMyCameras_Click);
	        // 
	        // m_Label_Advanced_Camera
	        // 
	        resources.ApplyResources(this.m_Label_Advanced_Camera, "m_Label_Advanced_Camera");
	        this.m_Label_Advanced_Camera.BackColor = System.Drawing.Color.Transparent;
	        this.m_Label_Advanced_Camera.Name = "m_Label_Advanced_Camera";
	        // 
	        // m_Icon_AdvancedCamera
	        // 
	        this.m_Icon_AdvancedCamera.BackColor = System.Drawing.Color.Transparent;
	        resources.ApplyResources(this.m_Icon_AdvancedCamera, "m_Icon_AdvancedCamera");
	        this.m_Icon_AdvancedCamera.Name = "m_Icon_AdvancedCamera";
	        this.m_Icon_AdvancedCamera.TabStop = false;
	        // 
	        // m_Divider_Advanced_StartupOptions
	        // 
	        resources.ApplyResources(this.m_Divider_Advanced_StartupOptions, "m_Divider_Advanced_StartupOptions");
	        this.m_Divider_Advanced_StartupOptions.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_Advanced_StartupOptions.Name = "m_Divider_Advanced_StartupOptions";
	        // 
	        // m_Divider_Advanced_About
	        // 
	        resources.ApplyResources(this.m_Divider_Advanced_About, "m_Divider_Advanced_About");
	        this.m_Divider_Advanced_About.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_Advanced_About.Name = "m_Divider_Advanced_About";
	        // 
	        // m_Divider_Advanced_Updates
	        // 
	        resources.ApplyResources(this.m_Divider_Advanced_Updates, "m_Divider_Advanced_Updates");
	        this.m_Divider_Advanced_Updates.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_Advanced_Updates.Name = "m_Divider_Advanced_Updates";
	        // 
	        // m_Divider_Advanced_Security
	        // 
	        resources.ApplyResources(this.m_Divider_Advanced_Security, "m_Divider_Advanced_Security");
	        this.m_Divider_Advanced_Security.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_Advanced_Security.Name = "m_Divider_Advanced_Security";
	        // 
	        // m_Divider_Advanced_Camera
	        // 
	        resources.ApplyResources(this.m_Divider_Advanced_Camera, "m_Divider_Advanced_Camera");
	        this.m_Divider_Advanced_Camera.BackColor = System.Drawing.Color.Transparent;
	        this.m_Divider_Advanced_Camera.Name = "m_Divider_Advanced_Camera";
	        // 
	        // m_Button_Camera1
	        // 
	        this.m_Button_Camera1.BackColor = System.Drawing.SystemColors.Control;
	        resources.ApplyResources(this.m_Button_Camera1, "m_Button_Camera1");
	        this.m_Button_Camera1.Name = "m_Button_Camera1";
	        this.m_Button_Camera1.Tag = "1";
	        this.m_ToolTip.SetToolTip(this.m_Button_Camera1, resources.GetString("m_Button_Camera1.ToolTip"));
	        this.m_Button_Camera1.Click += new System.EventHandler(this.m_Button_Camera_Click);
	        this.m_Button_Camera1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Camera_MouseDown);
	        this.m_Button_Camera1.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Camera_Paint);
	        // 
	        // m_Button_Camera2
	        // 
	        this.m_Button_Camera2.BackColor = System.Drawing.SystemColors.Control;
	        resources.ApplyResources(this.m_Button_Camera2, "m_Button_Camera2");
	        this.m_Button_Camera2.Name = "m_Button_Camera2";
	        this.m_Button_Camera2.Tag = "2";
	        this.m_ToolTip.SetToolTip(this.m_Button_Camera2, resources.GetString("m_Button_Camera2.ToolTip"));
	        this.m_Button_Camera2.Click += new System.EventHandler(this.m_Button_Camera_Click);
	        this.m_Button_Camera2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Camera_MouseDown);
	        this.m_Button_Camera2.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Camera_Paint);
	        // 
	        // m_Button_Camera3
	        // 
	        this.m_Button_Camera3.BackColor = System.Drawing.SystemColors.Control;
	        resources.ApplyResources(this.m_Button_Camera3, "m_Button_Camera3");
	        this.m_Button_Camera3.Name = "m_Button_Camera3";
	        this.m_Button_Camera3.Tag = "3";
	        this.m_ToolTip.SetToolTip(this.m_Button_Camera3, resources.GetString("m_Button_Camera3.ToolTip"));
	        this.m_Button_Camera3.Click += new System.EventHandler(this.m_Button_Camera_Click);
	        this.m_Button_Camera3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Camera_MouseDown);
	        this.m_Button_Camera3.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Camera_Paint);
	        // 
	        // m_Button_Camera4
	        // 
	        this.m_Button_Camera4.BackColor = System.Drawing.SystemColors.Control;
	        resources.ApplyResources(this.m_Button_Camera4, "m_Button_Camera4");
	        this.m_Button_Camera4.Name = "m_Button_Camera4";
	        this.m_Button_Camera4.Tag = "4";
	        this.m_ToolTip.SetToolTip(this.m_Button_Camera4, resources.GetString("m_Button_Camera4.ToolTip"));
	        this.m_Button_Camera4.Click += new System.EventHandler(this.m_Button_Camera_Click);
	        this.m_Button_Camera4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Camera_MouseDown);
	        this.m_Button_Camera4.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Camera_Paint);
	        // 
	        // m_Button_Camera5
	        // 
	        this.m_Button_Camera5.BackColor = System.Drawing.SystemColors.Control;
	        resources.ApplyResources(this.m_Button_Camera5, "m_Button_Camera5");
	        this.m_Button_Camera5.Name = "m_Button_Camera5";
	        this.m_Button_Camera5.Tag = "5";
	        this.m_ToolTip.SetToolTip(this.m_Button_Camera5, resources.GetString("m_Button_Camera5.ToolTip"));
	        this.m_Button_Camera5.Click += new System.EventHandler(this.m_Button_Camera_Click);
	        this.m_Button_Camera5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Camera_MouseDown);
	        this.m_Button_Camera5.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Camera_Paint);
	        // 
	        // m_Button_Camera6
	        // 
	        this.m_Button_Camera6.BackColor = System.Drawing.SystemColors.Control;
	        resources.ApplyResources(this.m_Button_Camera6, "m_Button_Camera6");
	        this.m_Button_Camera6.Name = "m_Button_Camera6";
	        this.m_Button_Camera6.Tag = "6";
	        this.m_ToolTip.SetToolTip(this.m_Button_Camera6, resources.GetString("m_Button_Camera6.ToolTip"));
	        this.m_Button_Camera6.Click += new System.EventHandler(this.m_Button_Camera_Click);
	        this.m_Button_Camera6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Camera_MouseDown);
	        this.m_Button_Camera6.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Camera_Paint);
	        // 
	        // m_Panel_LineUnderButtons
	        // 
	        this.m_Panel_LineUnderButtons.BackColor = System.Drawing.Color.Black;
	        resources.ApplyResources(this.m_Panel_LineUnderButtons, "m_Panel_LineUnderButtons");
	        this.m_Panel_LineUnderButtons.Name = "m_Panel_LineUnderButtons";
	        // 
	        // m_MotionLedTimer
	        // 
	        this.m_MotionLedTimer.AutoReset = false;
	        this.m_MotionLedTimer.Enabled = true;
	        this.m_MotionLedTimer.Interval = 500;
	        this.m_MotionLedTimer.SynchronizingObject = this;
	        this.m_MotionLedTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.m_MotionLedTimer_Elapsed);
	        // 
	        // m_Tooltip_Balloon
	        // 
	        this.m_Tooltip_Balloon.IsBalloon = true;
	        this.m_Tooltip_Balloon.ShowAlways = true;
	        // 
	        // CSetupControls
	        // 
	        resources.ApplyResources(this, "$this");
	        this.Controls.Add(this.m_Button_Camera1);
	        this.Controls.Add(this.m_Button_Camera2);
	        this.Controls.Add(this.m_Button_Camera3);
	        this.Controls.Add(this.m_Button_Camera4);
	        this.Controls.Add(this.m_Button_Camera5);
	        this.Controls.Add(this.m_Button_Camera6);
	        this.Controls.Add(this.m_Panel_LineUnderButtons);
	        this.Controls.Add(this.m_TabControl);
	        this.DoubleBuffered = true;
	        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
	        this.MaximizeBox = false;
	        this.MinimizeBox = false;
	        this.Name = "CSetupControls";
	        this.ShowInTaskbar = false;
	        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
	        this.Activated += new System.EventHandler(this.CSetupControls_Activated);
	        this.VisibleChanged += new System.EventHandler(this.CSetupControls_VisibleChanged);
	        this.Closing += new System.ComponentModel.CancelEventHandler(this.CSetupControls_FormClosing);
	        this.LocationChanged += new System.EventHandler(this.CSetupControls_LocationChanged);
	        this.Load += new System.EventHandler(this.CSetupControls_Load);
	        this.m_TabControl.ResumeLayout(false);
	        this.m_TabPage_Camera.ResumeLayout(false);
	        this.m_TabPage_Camera.PerformLayout();
	        this.CameraAdvancedOptionsTableLayout.ResumeLayout(false);
	        this.CameraAdvancedOptionsTableLayout.PerformLayout();
	        this.AdvancedCameraBoolOptionsTableLayout.ResumeLayout(false);
	        this.AdvancedCameraBoolOptionsTableLayout.PerformLayout();
	        this.CameraFlipMirrorTableLayout.ResumeLayout(false);
	        this.CameraFlipMirrorTableLayout.PerformLayout();
	        this.CameraOverlayTextTableLayout.ResumeLayout(false);
	        this.CameraOverlayTextTableLayout.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_CameraOptions)).EndInit();
	        this.m_TabPage_Recording.ResumeLayout(false);
	        this.m_TabPage_Recording.PerformLayout();
	        this.RecordingOptionsTableLayout.ResumeLayout(false);
	        this.RecordingOptionsTableLayout.PerformLayout();
	        this.MotionZonesActionsTableLayout.ResumeLayout(false);
	        this.MotionZonesActionsTableLayout.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_MotionDetection)).EndInit();
	        this.m_TabPage_Alerts.ResumeLayout(false);
	        this.m_TabPage_Alerts.PerformLayout();
	        this.EmailAndCellAlertsTableLayout.ResumeLayout(false);
	        this.EmailAndCellAlertsTableLayout.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_Platinum_AllDesktopNotifications)).EndInit();
	        this.NotificationMotionActionsTableLayout.ResumeLayout(false);
	        this.NotificationMotionActionsTableLayout.PerformLayout();
	        this.NotificationMotionParametersTableLayout.ResumeLayout(false);
	        this.NotificationMotionParametersTableLayout.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.MaxFrequencyNotificationUpDown)).EndInit();
	        ((System.ComponentModel.ISupportInitialize)(this.MinimumMotionNotificationUpDown)).EndInit();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_Platinum_CameraDesktopNotifications)).EndInit();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_EmailAction)).EndInit();
	        this.m_TabPage_Online.ResumeLayout(false);
	        this.m_TabPage_Online.PerformLayout();
	        this.SyriRenOnlineStorageTableLayout.ResumeLayout(false);
	        this.SyriRenOnlineStorageTableLayout.PerformLayout();
	        this.SyriRenPlatinumStatusTableLayout.ResumeLayout(false);
	        this.SyriRenPlatinumStatusTableLayout.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.SyriRenOnlinePlatinumIcon)).EndInit();
	        this.SyriRenOnlineStatusTableLayout.ResumeLayout(false);
	        this.SyriRenOnlineStatusTableLayout.PerformLayout();
	        this.SyriRenOnlineConnectTableLayout.ResumeLayout(false);
	        this.SyriRenOnlineConnectTableLayout.PerformLayout();
	        this.SyriRenOnlineAccountTableLayout.ResumeLayout(false);
	        this.SyriRenOnlineAccountTableLayout.PerformLayout();
	        this.m_TabPage_Advanced.ResumeLayout(false);
	        this.m_TabPage_Advanced.PerformLayout();
	        this.StartupOptionsTableLayout.ResumeLayout(false);
	        this.StartupOptionsTableLayout.PerformLayout();
	        this.AdvancedAboutTableLayout.ResumeLayout(false);
	        this.AdvancedAboutTableLayout.PerformLayout();
	        this.AdvancedUpdateTableLayout.ResumeLayout(false);
	        this.AdvancedUpdateTableLayout.PerformLayout();
	        this.AdvancedSecurityTableLayout.ResumeLayout(false);
	        this.AdvancedSecurityTableLayout.PerformLayout();
	        this.AdvancedFindCameraTableLayout.ResumeLayout(false);
	        this.AdvancedFindCameraTableLayout.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.m_Icon_AdvancedCamera)).EndInit();
	        ((System.ComponentModel.ISupportInitialize)(this.m_MotionLedTimer)).EndInit();
	        this.ResumeLayout(false);
	    }
	}
}
