namespace SyriRen.Evrotec.SetupWizard
{
    public partial class CSetupWizardForm : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSetupWizardForm));
            this.m_ToolTip_Normal = new System.Windows.Forms.ToolTip(this.components);
            this.m_LinkLabel_FirewallFailure_BadGuys = new System.Windows.Forms.LinkLabel();
            this.m_Button_Browse = new System.Windows.Forms.Button();
            this.m_TextBox_VideoPath = new System.Windows.Forms.TextBox();
            this.m_TextBox_ExistingEvrotecVideo = new System.Windows.Forms.TextBox();
            this.m_TextBox_DriveSize = new System.Windows.Forms.TextBox();
            this.m_TextBox_FreeSpace = new System.Windows.Forms.TextBox();
            this.m_TextBox_DvssAllocation = new System.Windows.Forms.TextBox();
            this.m_Button_RestoreRecommendedSettings = new System.Windows.Forms.Button();
            this.m_TrackBar_MaxSpaceAdjust = new System.Windows.Forms.TrackBar();
            this.m_RadioButton_ConflictingAdapters_IgnoreProblem = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_ConflictingAdapters_TestAgain = new System.Windows.Forms.RadioButton();
            this.m_TextBox_CameraName_6 = new System.Windows.Forms.TextBox();
            this.m_TextBox_CameraName_5 = new System.Windows.Forms.TextBox();
            this.m_TextBox_CameraName_4 = new System.Windows.Forms.TextBox();
            this.m_TextBox_CameraName_3 = new System.Windows.Forms.TextBox();
            this.m_TextBox_CameraName_2 = new System.Windows.Forms.TextBox();
            this.m_TextBox_CameraName_1 = new System.Windows.Forms.TextBox();
            this.m_NumericUpDown_HowManyCameras = new System.Windows.Forms.NumericUpDown();
            this.m_RadioButton_Connection_OtherLAN = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_Connection_OtherHomePlug = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_Connection_SyriRenUSB = new System.Windows.Forms.RadioButton();
            this.m_TextBox_RV_ExistingAcct_SiteName = new System.Windows.Forms.TextBox();
            this.m_CheckBox_RVExistingAccount_EnableRV = new System.Windows.Forms.CheckBox();
            this.m_TextBox_RV_ExistingAcct_Password = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_ExistingAcct_EmailAddress = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_SecretQuestion = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_EnterPassword = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_EmailAddress = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_LastName = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_SiteName = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_FirstName = new System.Windows.Forms.TextBox();
            this.m_RadioButton_RVSetupNewAccount = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_RVUseExistingAccount = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_RVSetupLater = new System.Windows.Forms.RadioButton();
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_ToolTip_Problem = new System.Windows.Forms.ToolTip(this.components);
            this.m_MyWizard = new Gui.Wizard.Wizard();
            this.m_wpFindMyCameras_Support = new Gui.Wizard.WizardPage();
            this.m_hdr_FindMyCameras_Support = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_UnableFind = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_FindMyCameras_UnableToFind_SupportOptions = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_UnableToFind_1 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_UnableToFind_2 = new System.Windows.Forms.Label();
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1 = new System.Windows.Forms.LinkLabel();
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2 = new System.Windows.Forms.LinkLabel();
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3 = new System.Windows.Forms.LinkLabel();
            this.m_Label_FindMyCameras_UnableToFind_3 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_UnableToFind_Instructions = new System.Windows.Forms.Label();
            this.m_wpFindMyCameras_Troubleshooting_2 = new Gui.Wizard.WizardPage();
            this.m_RadioButton_CameraTroubleshooting2_NeverMind = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_CameraTroubleshooting2_SearchAgain = new System.Windows.Forms.RadioButton();
            this.m_hdr_FindMyCameras_Troubleshooting_2 = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_Troubleshoot2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step4 = new System.Windows.Forms.Label();
            this.m_Label_Check_2 = new System.Windows.Forms.Label();
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step3 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting2_Instructions = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting2_Step4 = new System.Windows.Forms.Label();
            this.m_Label_Check_1 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting2_Step1 = new System.Windows.Forms.Label();
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step2 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting2_Step3 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting2_Step2 = new System.Windows.Forms.Label();
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step1 = new System.Windows.Forms.Label();
            this.m_wpFindMyCameras_Troubleshooting_1 = new Gui.Wizard.WizardPage();
            this.m_RadioButton_CameraTroubleshooting1_NeverMind = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_CameraTroubleshooting1_SearchAgain = new System.Windows.Forms.RadioButton();
            this.m_hdr_FindMyCameras_Troubleshooting_1 = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_Troubleshoot = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_Number_FindMyCameras_Troubleshooting1_Step1 = new System.Windows.Forms.Label();
            this.m_Label_Number_FindMyCameras_Troubleshooting1_Step2 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting1_Instructions = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting1_Step2 = new System.Windows.Forms.Label();
            this.m_Label_FindMyCameras_Troubleshooting1_Step1 = new System.Windows.Forms.Label();
            this.m_wpFindMyCameras_FirewallFailure = new Gui.Wizard.WizardPage();
            this.m_RadioButton_FirewallFailure_NeverMind = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_FirewallFailure_TryAgain = new System.Windows.Forms.RadioButton();
            this.m_hdr_FindMyCameras_FirewallFailure = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_FirewallDetected = new System.Windows.Forms.TableLayoutPanel();
            this.m_LinkLabel_FirewallFailure_Instructions = new System.Windows.Forms.LinkLabel();
            this.m_Label_FirewallFailure_Instructions_B = new System.Windows.Forms.Label();
            this.m_Label_FirewallFailure_Instructions_A = new System.Windows.Forms.Label();
            this.m_Label_FirewallFailure_BlockedTraffic = new System.Windows.Forms.Label();
            this.m_wpFindMyCameras_PowerBridgeFailure = new Gui.Wizard.WizardPage();
            this.m_hdr_FindMyCameras_PowerBridgeFailure = new Gui.Wizard.Header();
            this.m_RadioButton_PowerBridgeFailure_NeverMind = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_PowerBridgeFailure_TestAgain = new System.Windows.Forms.RadioButton();
            this.m_TableLayoutPanel_PowerBridgeError = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_PowerFailure_Instructions_2 = new System.Windows.Forms.Label();
            this.m_Label_PowerFailure_Instructions_1 = new System.Windows.Forms.Label();
            this.m_Label_PowerBridgeError_Index2 = new System.Windows.Forms.Label();
            this.m_Label_PowerBridgeError_Index1 = new System.Windows.Forms.Label();
            this.m_Label_PowerFailure_Instructions_Top = new System.Windows.Forms.Label();
            this.m_wpFindMyCameras_USBFailure = new Gui.Wizard.WizardPage();
            this.m_RadioButton_USBFailure_NeverMind = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_USBFailure_TestAgain = new System.Windows.Forms.RadioButton();
            this.m_hdr_FindMyCameras_USBFailure = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_USBError = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_UsbFailure_Instructions_2 = new System.Windows.Forms.Label();
            this.m_Label_UsbFailure_Instructions_1 = new System.Windows.Forms.Label();
            this.m_Label_UsbError_Index2 = new System.Windows.Forms.Label();
            this.m_Label_UsbError_Index1 = new System.Windows.Forms.Label();
            this.m_Label_UsbFailure_Instructions_Top = new System.Windows.Forms.Label();
            this.m_wpFindMyCameras_MultipleHomePlugDevices = new Gui.Wizard.WizardPage();
            this.m_hdr_FindMyCameras_MultipleHomePlugDevices = new Gui.Wizard.Header();
            this.m_RadioButton_MultipleHomePlugDevices_NeverMind = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_MultipleHomePlugDevices_TestAgain = new System.Windows.Forms.RadioButton();
            this.m_TableLayoutPanel_MultipleHomePlugDevices = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_MultipleHomePlugDevices_Index3 = new System.Windows.Forms.Label();
            this.m_Label_MultipleHomePlugDevices_Index2 = new System.Windows.Forms.Label();
            this.m_Label_MultipleHomePlugDevices_Instructions_2 = new System.Windows.Forms.Label();
            this.m_Label_MultipleHomePlugDevices_Index1 = new System.Windows.Forms.Label();
            this.m_Label_MultipleHomePlugDevices_Instructions_1 = new System.Windows.Forms.Label();
            this.m_Label_MultipleHomePlugDevices_Instructions_Top_3 = new System.Windows.Forms.Label();
            this.m_Label_MultipleHomePlugDevices_Instructions_Top_2 = new System.Windows.Forms.Label();
            this.m_Label_MultipleHomePlugDevices_Instructions_3 = new System.Windows.Forms.Label();
            this.m_wpNameMyCameras = new Gui.Wizard.WizardPage();
            this.m_PictureBox_Cam6 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Cam5 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Cam4 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Cam3 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Cam2 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Cam1 = new System.Windows.Forms.PictureBox();
            this.m_hdr_NameMyCameras = new Gui.Wizard.Header();
            this.m_wpFindMyCameras_SearchForCameras = new Gui.Wizard.WizardPage();
            this.m_PictureBox_Icon_Cam6 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Icon_Cam5 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Icon_Cam4 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Icon_Cam3 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Icon_Cam2 = new System.Windows.Forms.PictureBox();
            this.m_PictureBox_Icon_Cam1 = new System.Windows.Forms.PictureBox();
            this.m_Label_FindMyCameras_SearchForCameras_CameraTally = new System.Windows.Forms.Label();
            this.m_GroupBox_SearchForCameras_Details = new System.Windows.Forms.GroupBox();
            this.m_Label_SearchForCameras_Details = new System.Windows.Forms.Label();
            this.m_ProgressBar_SearchingForCameras = new System.Windows.Forms.ProgressBar();
            this.m_Label_SearchForCameras_SearchingforCameras = new System.Windows.Forms.Label();
            this.m_PictureBox_SearchForCameras_Animation = new System.Windows.Forms.PictureBox();
            this.m_Label_Icon_Cam6 = new System.Windows.Forms.Label();
            this.m_Label_Icon_Cam5 = new System.Windows.Forms.Label();
            this.m_Label_Icon_Cam4 = new System.Windows.Forms.Label();
            this.m_Label_Icon_Cam3 = new System.Windows.Forms.Label();
            this.m_Label_Icon_Cam2 = new System.Windows.Forms.Label();
            this.m_Label_Icon_Cam1 = new System.Windows.Forms.Label();
            this.m_hdr_FindMyCameras_SearchForCameras = new Gui.Wizard.Header();
            this.m_wpFindMyCameras_ComputerSetup = new Gui.Wizard.WizardPage();
            this.m_PictureBox_ComputerSetup_Animation = new System.Windows.Forms.PictureBox();
            this.m_GroupBox_ComputerSetup_Details = new System.Windows.Forms.GroupBox();
            this.m_Label_ComputerSetup_Details = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_ClickNext = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_Info = new System.Windows.Forms.Label();
            this.m_hdr_FindMyCameras_ComputerSetup = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_ComputerSetup = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_ComputerSetup_Conflicting169AdapterCheck_Status = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_Conflicting169Adapter = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_ConfigureUsb_Status = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_ConfigureWindowsFirewall_Status = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_CheckOtherFirewalls = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_ConfigureUsb = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_ConfigureWindowsFirewall = new System.Windows.Forms.Label();
            this.m_Label_ComputerSetup_CheckOtherFirewalls_Status = new System.Windows.Forms.Label();
            this.m_wpFindMyCameras_PlugInCamerasReminder = new Gui.Wizard.WizardPage();
            this.m_PictureBox_PlugInCameras = new System.Windows.Forms.PictureBox();
            this.m_Label_PlugInCameras_ClickNext = new System.Windows.Forms.Label();
            this.m_Label_PlugInCameras_Instructions = new System.Windows.Forms.Label();
            this.m_hdrPlugInCameras = new Gui.Wizard.Header();
            this.m_wpFindMyCameras_PlugInUSBReminder = new Gui.Wizard.WizardPage();
            this.m_label_WaitingForUsbPlugin = new System.Windows.Forms.Label();
            this.m_PictureBox_PlugInUsb = new System.Windows.Forms.PictureBox();
            this.m_Label_PlugInUsbAdapter_Instructions = new System.Windows.Forms.Label();
            this.m_hdrPlugInUSB = new Gui.Wizard.Header();
            this.m_wpFindMyCameras_GetConfig = new Gui.Wizard.WizardPage();
            this.m_GroupBox_HowManyCameras = new System.Windows.Forms.GroupBox();
            this.m_PictureBox_Icon_Cam = new System.Windows.Forms.PictureBox();
            this.m_Label_HowManyCameras = new System.Windows.Forms.Label();
            this.m_GroupBox_ConnectionType = new System.Windows.Forms.GroupBox();
            this.m_Label_HowAreYouConnected = new System.Windows.Forms.Label();
            this.m_hdrFindMyCameras_GetNumCams = new Gui.Wizard.Header();
            this.m_wpRVUseExistingAccount = new Gui.Wizard.WizardPage();
            this.m_GroupBox_UseExistingAccount_LocationSettings = new System.Windows.Forms.GroupBox();
            this.m_Label_RV_ExistingAcct_SiteLocation = new System.Windows.Forms.Label();
            this.m_Label_RV_ExistingAcct_Instructions = new System.Windows.Forms.Label();
            this.m_GroupBox_UseExistingAccount_AccountInfo = new System.Windows.Forms.GroupBox();
            this.m_LinkLabel_ForgotPassword = new System.Windows.Forms.LinkLabel();
            this.m_Label_RV_ExistingAcct_EmailAddress = new System.Windows.Forms.Label();
            this.m_Label_RV_ExistingAcct_Password = new System.Windows.Forms.Label();
            this.m_hdrRVUseExistingAccount = new Gui.Wizard.Header();
            this.m_wpRVCreateNewAccount_P2 = new Gui.Wizard.WizardPage();
            this.m_Checkbox_AgreeToPrivacyPolicy = new System.Windows.Forms.CheckBox();
            this.m_LinkLabel_AgreeToPrivacyPolicy = new System.Windows.Forms.LinkLabel();
            this.m_TextBox_RV_NewAcct_SecretAnswer = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_ConfirmPassword = new System.Windows.Forms.TextBox();
            this.m_TextBox_RV_NewAcct_ConfirmEmailAddress = new System.Windows.Forms.TextBox();
            this.m_Label_RV_NewAcct_Answer = new System.Windows.Forms.Label();
            this.m_Label_RV_NewAcct_SecretQuestion = new System.Windows.Forms.Label();
            this.m_Label_RV_NewAcct_ConfirmPassword = new System.Windows.Forms.Label();
            this.m_Label_RV_NewAcct_Password = new System.Windows.Forms.Label();
            this.m_Label_RV_NewAcct_ConfirmEmail = new System.Windows.Forms.Label();
            this.m_Label_RV_NewAcct_Email = new System.Windows.Forms.Label();
            this.m_Label_RVNewAccount_Information_2 = new System.Windows.Forms.Label();
            this.m_hdrRv_NewAcct_P1 = new Gui.Wizard.Header();
            this.m_wpRVCreateNewAccount_P1 = new Gui.Wizard.WizardPage();
            this.m_CheckBox_RV_NewAcct_CanContact = new System.Windows.Forms.CheckBox();
            this.m_CheckBox_RV_NewAcct_EnableRV = new System.Windows.Forms.CheckBox();
            this.m_Label_RVNewAccount_LocationName = new System.Windows.Forms.Label();
            this.m_Label_RVNewAccount_LastName = new System.Windows.Forms.Label();
            this.m_Label_RVNewAccount_FirstName = new System.Windows.Forms.Label();
            this.m_Label_RVNewAccount_Information = new System.Windows.Forms.Label();
            this.m_hdrRVCreateNewAccount = new Gui.Wizard.Header();
            this.m_wpSetupRemoteViewing = new Gui.Wizard.WizardPage();
            this.m_Label_RVInitialPage_Instructions = new System.Windows.Forms.Label();
            this.m_Label_RVInitialPage_Remember = new System.Windows.Forms.Label();
            this.m_hdrSetupRemoteViewing = new Gui.Wizard.Header();
            this.m_wpSetupEvrotecVideoStorage = new Gui.Wizard.WizardPage();
            this.m_Label_VideoSetupWarning = new System.Windows.Forms.Label();
            this.m_hdrSetupVideoStorage = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_VideoStorage1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_VideoPath = new System.Windows.Forms.Label();
            this.m_TableLayoutPanel_VideoStorage2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_DriveSize = new System.Windows.Forms.Label();
            this.m_Label_FreeSpace = new System.Windows.Forms.Label();
            this.m_Label_ExistingEvrotecVideo = new System.Windows.Forms.Label();
            this.m_Label_DvssAllocation = new System.Windows.Forms.Label();
            this.m_TableLayoutPanel_VideoStorage3 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Panel_Pie = new System.Windows.Forms.Panel();
            this.m_TableLayoutPanel_VideoStorage5 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_AdjustDiskAlloc = new System.Windows.Forms.Label();
            this.m_TableLayoutPanel_VideoStorage4 = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_Less = new System.Windows.Forms.Label();
            this.m_Label_More = new System.Windows.Forms.Label();
            this.m_MyPieChart = new SyriRen.Controls.PieChart.PieChartControl();
            this.m_wpWelcome = new Gui.Wizard.WizardPage();
            this.m_infoContainer_Welcome = new Gui.Wizard.InfoContainer();
            this.m_TableLayoutPanel_Welcome = new System.Windows.Forms.TableLayoutPanel();
            this.m_Welcome_Bullet5 = new System.Windows.Forms.Label();
            this.m_Label_Welcome_NameCam = new System.Windows.Forms.Label();
            this.m_Label_Welcome_ConnectCam = new System.Windows.Forms.Label();
            this.m_Welcome_Bullet3 = new System.Windows.Forms.Label();
            this.m_Label_WelcomeNext = new System.Windows.Forms.Label();
            this.m_Welcome_Bullet4 = new System.Windows.Forms.Label();
            this.m_Label_Welcome_CreateAccount = new System.Windows.Forms.Label();
            this.m_Welcome_Bullet2 = new System.Windows.Forms.Label();
            this.m_Label_Welcome_TestConfig = new System.Windows.Forms.Label();
            this.m_Welcome_Bullet1 = new System.Windows.Forms.Label();
            this.m_Label_Welcome_SetDiskUsage = new System.Windows.Forms.Label();
            this.m_Label_WelcomeRemind2 = new System.Windows.Forms.Label();
            this.m_Label_WelcomeRemind = new System.Windows.Forms.Label();
            this.m_wpFinish = new Gui.Wizard.WizardPage();
            this.m_infoContainer_Finish = new Gui.Wizard.InfoContainer();
            this.m_RichTextBox_FinishPageInfo = new System.Windows.Forms.RichTextBox();
            this.m_wpUsbPasswordMismatch = new Gui.Wizard.WizardPage();
            this.m_Header_PowerlineAdapterMismatch = new Gui.Wizard.Header();
            this.m_TableLayoutPanel_PasswordMismatch = new System.Windows.Forms.TableLayoutPanel();
            this.m_Label_PasswordMismatchInstructions1 = new System.Windows.Forms.Label();
            this.m_Label_PasswordMismatchInstructions2 = new System.Windows.Forms.Label();
            this.m_Label_NewPassword = new System.Windows.Forms.Label();
            this.m_TextBox_NewUsbPassword = new System.Windows.Forms.TextBox();
            this.m_TextBox_NewUsbPasswordConfirm = new System.Windows.Forms.TextBox();
            this.m_Label_NewPasswordConfirm = new System.Windows.Forms.Label();
            this.m_wpConflictingAdapter = new Gui.Wizard.WizardPage();
            this.m_LinkLabel_ConflictingAdapter_Instructions = new System.Windows.Forms.LinkLabel();
            this.m_hdr_FindMyCameras_ConflictingAdapter = new Gui.Wizard.Header();
            this.infoPage_Finish = new Gui.Wizard.InfoPage();
            ((System.ComponentModel.ISupportInitialize)(this.m_TrackBar_MaxSpaceAdjust)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_HowManyCameras)).BeginInit();
            this.m_MyWizard.SuspendLayout();
            this.m_wpFindMyCameras_Support.SuspendLayout();
            this.m_TableLayoutPanel_UnableFind.SuspendLayout();
            this.m_wpFindMyCameras_Troubleshooting_2.SuspendLayout();
            this.m_TableLayoutPanel_Troubleshoot2.SuspendLayout();
            this.m_wpFindMyCameras_Troubleshooting_1.SuspendLayout();
            this.m_TableLayoutPanel_Troubleshoot.SuspendLayout();
            this.m_wpFindMyCameras_FirewallFailure.SuspendLayout();
            this.m_TableLayoutPanel_FirewallDetected.SuspendLayout();
            this.m_wpFindMyCameras_PowerBridgeFailure.SuspendLayout();
            this.m_TableLayoutPanel_PowerBridgeError.SuspendLayout();
            this.m_wpFindMyCameras_USBFailure.SuspendLayout();
            this.m_TableLayoutPanel_USBError.SuspendLayout();
            this.m_wpFindMyCameras_MultipleHomePlugDevices.SuspendLayout();
            this.m_TableLayoutPanel_MultipleHomePlugDevices.SuspendLayout();
            this.m_wpNameMyCameras.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam1)).BeginInit();
            this.m_wpFindMyCameras_SearchForCameras.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam1)).BeginInit();
            this.m_GroupBox_SearchForCameras_Details.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_SearchForCameras_Animation)).BeginInit();
            this.m_wpFindMyCameras_ComputerSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_ComputerSetup_Animation)).BeginInit();
            this.m_GroupBox_ComputerSetup_Details.SuspendLayout();
            this.m_TableLayoutPanel_ComputerSetup.SuspendLayout();
            this.m_wpFindMyCameras_PlugInCamerasReminder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_PlugInCameras)).BeginInit();
            this.m_wpFindMyCameras_PlugInUSBReminder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_PlugInUsb)).BeginInit();
            this.m_wpFindMyCameras_GetConfig.SuspendLayout();
            this.m_GroupBox_HowManyCameras.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam)).BeginInit();
            this.m_GroupBox_ConnectionType.SuspendLayout();
            this.m_wpRVUseExistingAccount.SuspendLayout();
            this.m_GroupBox_UseExistingAccount_LocationSettings.SuspendLayout();
            this.m_GroupBox_UseExistingAccount_AccountInfo.SuspendLayout();
            this.m_wpRVCreateNewAccount_P2.SuspendLayout();
            this.m_wpRVCreateNewAccount_P1.SuspendLayout();
            this.m_wpSetupRemoteViewing.SuspendLayout();
            this.m_wpSetupEvrotecVideoStorage.SuspendLayout();
            this.m_TableLayoutPanel_VideoStorage1.SuspendLayout();
            this.m_TableLayoutPanel_VideoStorage2.SuspendLayout();
            this.m_TableLayoutPanel_VideoStorage3.SuspendLayout();
            this.m_Panel_Pie.SuspendLayout();
            this.m_TableLayoutPanel_VideoStorage5.SuspendLayout();
            this.m_TableLayoutPanel_VideoStorage4.SuspendLayout();
            this.m_wpWelcome.SuspendLayout();
            this.m_infoContainer_Welcome.SuspendLayout();
            this.m_TableLayoutPanel_Welcome.SuspendLayout();
            this.m_wpFinish.SuspendLayout();
            this.m_infoContainer_Finish.SuspendLayout();
            this.m_wpUsbPasswordMismatch.SuspendLayout();
            this.m_TableLayoutPanel_PasswordMismatch.SuspendLayout();
            this.m_wpConflictingAdapter.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ToolTip_Normal
            // 
            this.m_ToolTip_Normal.IsBalloon = true;
            // 
            // m_LinkLabel_FirewallFailure_BadGuys
            // 
            resources.ApplyResources(this.m_LinkLabel_FirewallFailure_BadGuys, "m_LinkLabel_FirewallFailure_BadGuys");
            this.m_LinkLabel_FirewallFailure_BadGuys.Name = "m_LinkLabel_FirewallFailure_BadGuys";
            this.m_LinkLabel_FirewallFailure_BadGuys.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_LinkLabel_FirewallFailure_BadGuys, resources.GetString("m_LinkLabel_FirewallFailure_BadGuys.ToolTip"));
            this.m_LinkLabel_FirewallFailure_BadGuys.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_FirewallFailure_BadGuys_LinkClicked);
            // 
            // m_Button_Browse
            // 
            resources.ApplyResources(this.m_Button_Browse, "m_Button_Browse");
            this.m_Button_Browse.BackColor = System.Drawing.SystemColors.Control;
            this.m_Button_Browse.Name = "m_Button_Browse";
            this.m_ToolTip_Normal.SetToolTip(this.m_Button_Browse, resources.GetString("m_Button_Browse.ToolTip"));
            this.m_Button_Browse.UseVisualStyleBackColor = false;
            this.m_Button_Browse.Click += new System.EventHandler(this.m_Button_Browse_Click);
            // 
            // m_TextBox_VideoPath
            // 
            resources.ApplyResources(this.m_TextBox_VideoPath, "m_TextBox_VideoPath");
            this.m_TextBox_VideoPath.Name = "m_TextBox_VideoPath";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_VideoPath, resources.GetString("m_TextBox_VideoPath.ToolTip"));
            this.m_TextBox_VideoPath.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_VideoPath_Validating);
            // 
            // m_TextBox_ExistingEvrotecVideo
            // 
            resources.ApplyResources(this.m_TextBox_ExistingEvrotecVideo, "m_TextBox_ExistingEvrotecVideo");
            this.m_TextBox_ExistingEvrotecVideo.Name = "m_TextBox_ExistingEvrotecVideo";
            this.m_TextBox_ExistingEvrotecVideo.ReadOnly = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_ExistingEvrotecVideo, resources.GetString("m_TextBox_ExistingEvrotecVideo.ToolTip"));
            // 
            // m_TextBox_DriveSize
            // 
            resources.ApplyResources(this.m_TextBox_DriveSize, "m_TextBox_DriveSize");
            this.m_TextBox_DriveSize.Name = "m_TextBox_DriveSize";
            this.m_TextBox_DriveSize.ReadOnly = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_DriveSize, resources.GetString("m_TextBox_DriveSize.ToolTip"));
            // 
            // m_TextBox_FreeSpace
            // 
            resources.ApplyResources(this.m_TextBox_FreeSpace, "m_TextBox_FreeSpace");
            this.m_TextBox_FreeSpace.Name = "m_TextBox_FreeSpace";
            this.m_TextBox_FreeSpace.ReadOnly = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_FreeSpace, resources.GetString("m_TextBox_FreeSpace.ToolTip"));
            // 
            // m_TextBox_DvssAllocation
            // 
            resources.ApplyResources(this.m_TextBox_DvssAllocation, "m_TextBox_DvssAllocation");
            this.m_TextBox_DvssAllocation.Name = "m_TextBox_DvssAllocation";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_DvssAllocation, resources.GetString("m_TextBox_DvssAllocation.ToolTip"));
            this.m_TextBox_DvssAllocation.MouseEnter += new System.EventHandler(this.HideProblemTooltipOnMouseEnter);
            this.m_TextBox_DvssAllocation.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_DvssAllocation_Validating);
            this.m_TextBox_DvssAllocation.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_DvssAllocation_KeyDown);
            // 
            // m_Button_RestoreRecommendedSettings
            // 
            resources.ApplyResources(this.m_Button_RestoreRecommendedSettings, "m_Button_RestoreRecommendedSettings");
            this.m_Button_RestoreRecommendedSettings.BackColor = System.Drawing.SystemColors.Control;
            this.m_Button_RestoreRecommendedSettings.Name = "m_Button_RestoreRecommendedSettings";
            this.m_ToolTip_Normal.SetToolTip(this.m_Button_RestoreRecommendedSettings, resources.GetString("m_Button_RestoreRecommendedSettings.ToolTip"));
            this.m_Button_RestoreRecommendedSettings.UseVisualStyleBackColor = false;
            this.m_Button_RestoreRecommendedSettings.Click += new System.EventHandler(this.m_Button_RestoreRecommendedSettings_Click);
            // 
            // m_TrackBar_MaxSpaceAdjust
            // 
            resources.ApplyResources(this.m_TrackBar_MaxSpaceAdjust, "m_TrackBar_MaxSpaceAdjust");
            this.m_TrackBar_MaxSpaceAdjust.Maximum = 199;
            this.m_TrackBar_MaxSpaceAdjust.Name = "m_TrackBar_MaxSpaceAdjust";
            this.m_TrackBar_MaxSpaceAdjust.TickFrequency = 10;
            this.m_ToolTip_Normal.SetToolTip(this.m_TrackBar_MaxSpaceAdjust, resources.GetString("m_TrackBar_MaxSpaceAdjust.ToolTip"));
            this.m_TrackBar_MaxSpaceAdjust.Scroll += new System.EventHandler(this.m_TrackBar_MaxSpaceAdjust_Scroll);
            // 
            // m_RadioButton_ConflictingAdapters_IgnoreProblem
            // 
            resources.ApplyResources(this.m_RadioButton_ConflictingAdapters_IgnoreProblem, "m_RadioButton_ConflictingAdapters_IgnoreProblem");
            this.m_RadioButton_ConflictingAdapters_IgnoreProblem.Name = "m_RadioButton_ConflictingAdapters_IgnoreProblem";
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_ConflictingAdapters_IgnoreProblem, resources.GetString("m_RadioButton_ConflictingAdapters_IgnoreProblem.ToolTip"));
            this.m_RadioButton_ConflictingAdapters_IgnoreProblem.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_ConflictingAdapters_TestAgain
            // 
            resources.ApplyResources(this.m_RadioButton_ConflictingAdapters_TestAgain, "m_RadioButton_ConflictingAdapters_TestAgain");
            this.m_RadioButton_ConflictingAdapters_TestAgain.Checked = true;
            this.m_RadioButton_ConflictingAdapters_TestAgain.Name = "m_RadioButton_ConflictingAdapters_TestAgain";
            this.m_RadioButton_ConflictingAdapters_TestAgain.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_ConflictingAdapters_TestAgain, resources.GetString("m_RadioButton_ConflictingAdapters_TestAgain.ToolTip"));
            this.m_RadioButton_ConflictingAdapters_TestAgain.UseVisualStyleBackColor = true;
            // 
            // m_TextBox_CameraName_6
            // 
            resources.ApplyResources(this.m_TextBox_CameraName_6, "m_TextBox_CameraName_6");
            this.m_TextBox_CameraName_6.Name = "m_TextBox_CameraName_6";
            this.m_TextBox_CameraName_6.Tag = "5";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_CameraName_6, resources.GetString("m_TextBox_CameraName_6.ToolTip"));
            this.m_TextBox_CameraName_6.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_CameraName_Validating);
            this.m_TextBox_CameraName_6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_CameraName_KeyDown);
            // 
            // m_TextBox_CameraName_5
            // 
            resources.ApplyResources(this.m_TextBox_CameraName_5, "m_TextBox_CameraName_5");
            this.m_TextBox_CameraName_5.Name = "m_TextBox_CameraName_5";
            this.m_TextBox_CameraName_5.Tag = "4";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_CameraName_5, resources.GetString("m_TextBox_CameraName_5.ToolTip"));
            this.m_TextBox_CameraName_5.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_CameraName_Validating);
            this.m_TextBox_CameraName_5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_CameraName_KeyDown);
            // 
            // m_TextBox_CameraName_4
            // 
            resources.ApplyResources(this.m_TextBox_CameraName_4, "m_TextBox_CameraName_4");
            this.m_TextBox_CameraName_4.Name = "m_TextBox_CameraName_4";
            this.m_TextBox_CameraName_4.Tag = "3";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_CameraName_4, resources.GetString("m_TextBox_CameraName_4.ToolTip"));
            this.m_TextBox_CameraName_4.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_CameraName_Validating);
            this.m_TextBox_CameraName_4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_CameraName_KeyDown);
            // 
            // m_TextBox_CameraName_3
            // 
            resources.ApplyResources(this.m_TextBox_CameraName_3, "m_TextBox_CameraName_3");
            this.m_TextBox_CameraName_3.Name = "m_TextBox_CameraName_3";
            this.m_TextBox_CameraName_3.Tag = "2";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_CameraName_3, resources.GetString("m_TextBox_CameraName_3.ToolTip"));
            this.m_TextBox_CameraName_3.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_CameraName_Validating);
            this.m_TextBox_CameraName_3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_CameraName_KeyDown);
            // 
            // m_TextBox_CameraName_2
            // 
            resources.ApplyResources(this.m_TextBox_CameraName_2, "m_TextBox_CameraName_2");
            this.m_TextBox_CameraName_2.Name = "m_TextBox_CameraName_2";
            this.m_TextBox_CameraName_2.Tag = "1";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_CameraName_2, resources.GetString("m_TextBox_CameraName_2.ToolTip"));
            this.m_TextBox_CameraName_2.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_CameraName_Validating);
            this.m_TextBox_CameraName_2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_CameraName_KeyDown);
            // 
            // m_TextBox_CameraName_1
            // 
            resources.ApplyResources(this.m_TextBox_CameraName_1, "m_TextBox_CameraName_1");
            this.m_TextBox_CameraName_1.Name = "m_TextBox_CameraName_1";
            this.m_TextBox_CameraName_1.Tag = "0";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_CameraName_1, resources.GetString("m_TextBox_CameraName_1.ToolTip"));
            this.m_TextBox_CameraName_1.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_CameraName_Validating);
            this.m_TextBox_CameraName_1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_CameraName_KeyDown);
            // 
            // m_NumericUpDown_HowManyCameras
            // 
            this.m_NumericUpDown_HowManyCameras.InterceptArrowKeys = false;
            resources.ApplyResources(this.m_NumericUpDown_HowManyCameras, "m_NumericUpDown_HowManyCameras");
            this.m_NumericUpDown_HowManyCameras.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.m_NumericUpDown_HowManyCameras.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_NumericUpDown_HowManyCameras.Name = "m_NumericUpDown_HowManyCameras";
            this.m_ToolTip_Normal.SetToolTip(this.m_NumericUpDown_HowManyCameras, resources.GetString("m_NumericUpDown_HowManyCameras.ToolTip"));
            this.m_NumericUpDown_HowManyCameras.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_NumericUpDown_HowManyCameras.ValueChanged += new System.EventHandler(this.m_NumericUpDown_HowManyCameras_ValueChanged);
            // 
            // m_RadioButton_Connection_OtherLAN
            // 
            resources.ApplyResources(this.m_RadioButton_Connection_OtherLAN, "m_RadioButton_Connection_OtherLAN");
            this.m_RadioButton_Connection_OtherLAN.Name = "m_RadioButton_Connection_OtherLAN";
            this.m_RadioButton_Connection_OtherLAN.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_Connection_OtherLAN, resources.GetString("m_RadioButton_Connection_OtherLAN.ToolTip"));
            this.m_RadioButton_Connection_OtherLAN.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_Connection_OtherHomePlug
            // 
            resources.ApplyResources(this.m_RadioButton_Connection_OtherHomePlug, "m_RadioButton_Connection_OtherHomePlug");
            this.m_RadioButton_Connection_OtherHomePlug.Name = "m_RadioButton_Connection_OtherHomePlug";
            this.m_RadioButton_Connection_OtherHomePlug.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_Connection_OtherHomePlug, resources.GetString("m_RadioButton_Connection_OtherHomePlug.ToolTip"));
            this.m_RadioButton_Connection_OtherHomePlug.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_Connection_SyriRenUSB
            // 
            resources.ApplyResources(this.m_RadioButton_Connection_SyriRenUSB, "m_RadioButton_Connection_SyriRenUSB");
            this.m_RadioButton_Connection_SyriRenUSB.Name = "m_RadioButton_Connection_SyriRenUSB";
            this.m_RadioButton_Connection_SyriRenUSB.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_Connection_SyriRenUSB, resources.GetString("m_RadioButton_Connection_SyriRenUSB.ToolTip"));
            this.m_RadioButton_Connection_SyriRenUSB.UseVisualStyleBackColor = true;
            // 
            // m_TextBox_RV_ExistingAcct_SiteName
            // 
            resources.ApplyResources(this.m_TextBox_RV_ExistingAcct_SiteName, "m_TextBox_RV_ExistingAcct_SiteName");
            this.m_TextBox_RV_ExistingAcct_SiteName.Name = "m_TextBox_RV_ExistingAcct_SiteName";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_ExistingAcct_SiteName, resources.GetString("m_TextBox_RV_ExistingAcct_SiteName.ToolTip"));
            this.m_TextBox_RV_ExistingAcct_SiteName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_CheckBox_RVExistingAccount_EnableRV
            // 
            resources.ApplyResources(this.m_CheckBox_RVExistingAccount_EnableRV, "m_CheckBox_RVExistingAccount_EnableRV");
            this.m_CheckBox_RVExistingAccount_EnableRV.Checked = true;
            this.m_CheckBox_RVExistingAccount_EnableRV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_CheckBox_RVExistingAccount_EnableRV.Name = "m_CheckBox_RVExistingAccount_EnableRV";
            this.m_ToolTip_Normal.SetToolTip(this.m_CheckBox_RVExistingAccount_EnableRV, resources.GetString("m_CheckBox_RVExistingAccount_EnableRV.ToolTip"));
            this.m_CheckBox_RVExistingAccount_EnableRV.UseVisualStyleBackColor = true;
            // 
            // m_TextBox_RV_ExistingAcct_Password
            // 
            resources.ApplyResources(this.m_TextBox_RV_ExistingAcct_Password, "m_TextBox_RV_ExistingAcct_Password");
            this.m_TextBox_RV_ExistingAcct_Password.Name = "m_TextBox_RV_ExistingAcct_Password";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_ExistingAcct_Password, resources.GetString("m_TextBox_RV_ExistingAcct_Password.ToolTip"));
            this.m_TextBox_RV_ExistingAcct_Password.UseSystemPasswordChar = true;
            this.m_TextBox_RV_ExistingAcct_Password.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_ExistingAcct_EmailAddress
            // 
            resources.ApplyResources(this.m_TextBox_RV_ExistingAcct_EmailAddress, "m_TextBox_RV_ExistingAcct_EmailAddress");
            this.m_TextBox_RV_ExistingAcct_EmailAddress.Name = "m_TextBox_RV_ExistingAcct_EmailAddress";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_ExistingAcct_EmailAddress, resources.GetString("m_TextBox_RV_ExistingAcct_EmailAddress.ToolTip"));
            this.m_TextBox_RV_ExistingAcct_EmailAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_SecretQuestion
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_SecretQuestion, "m_TextBox_RV_NewAcct_SecretQuestion");
            this.m_TextBox_RV_NewAcct_SecretQuestion.Name = "m_TextBox_RV_NewAcct_SecretQuestion";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_NewAcct_SecretQuestion, resources.GetString("m_TextBox_RV_NewAcct_SecretQuestion.ToolTip"));
            this.m_TextBox_RV_NewAcct_SecretQuestion.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_EnterPassword
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_EnterPassword, "m_TextBox_RV_NewAcct_EnterPassword");
            this.m_TextBox_RV_NewAcct_EnterPassword.Name = "m_TextBox_RV_NewAcct_EnterPassword";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_NewAcct_EnterPassword, resources.GetString("m_TextBox_RV_NewAcct_EnterPassword.ToolTip"));
            this.m_TextBox_RV_NewAcct_EnterPassword.UseSystemPasswordChar = true;
            this.m_TextBox_RV_NewAcct_EnterPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_EmailAddress
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_EmailAddress, "m_TextBox_RV_NewAcct_EmailAddress");
            this.m_TextBox_RV_NewAcct_EmailAddress.Name = "m_TextBox_RV_NewAcct_EmailAddress";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_NewAcct_EmailAddress, resources.GetString("m_TextBox_RV_NewAcct_EmailAddress.ToolTip"));
            this.m_TextBox_RV_NewAcct_EmailAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_LastName
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_LastName, "m_TextBox_RV_NewAcct_LastName");
            this.m_TextBox_RV_NewAcct_LastName.Name = "m_TextBox_RV_NewAcct_LastName";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_NewAcct_LastName, resources.GetString("m_TextBox_RV_NewAcct_LastName.ToolTip"));
            this.m_TextBox_RV_NewAcct_LastName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_SiteName
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_SiteName, "m_TextBox_RV_NewAcct_SiteName");
            this.m_TextBox_RV_NewAcct_SiteName.Name = "m_TextBox_RV_NewAcct_SiteName";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_NewAcct_SiteName, resources.GetString("m_TextBox_RV_NewAcct_SiteName.ToolTip"));
            this.m_TextBox_RV_NewAcct_SiteName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_FirstName
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_FirstName, "m_TextBox_RV_NewAcct_FirstName");
            this.m_TextBox_RV_NewAcct_FirstName.Name = "m_TextBox_RV_NewAcct_FirstName";
            this.m_ToolTip_Normal.SetToolTip(this.m_TextBox_RV_NewAcct_FirstName, resources.GetString("m_TextBox_RV_NewAcct_FirstName.ToolTip"));
            this.m_TextBox_RV_NewAcct_FirstName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_RadioButton_RVSetupNewAccount
            // 
            resources.ApplyResources(this.m_RadioButton_RVSetupNewAccount, "m_RadioButton_RVSetupNewAccount");
            this.m_RadioButton_RVSetupNewAccount.Name = "m_RadioButton_RVSetupNewAccount";
            this.m_RadioButton_RVSetupNewAccount.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_RVSetupNewAccount, resources.GetString("m_RadioButton_RVSetupNewAccount.ToolTip"));
            this.m_RadioButton_RVSetupNewAccount.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_RVUseExistingAccount
            // 
            resources.ApplyResources(this.m_RadioButton_RVUseExistingAccount, "m_RadioButton_RVUseExistingAccount");
            this.m_RadioButton_RVUseExistingAccount.Name = "m_RadioButton_RVUseExistingAccount";
            this.m_RadioButton_RVUseExistingAccount.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_RVUseExistingAccount, resources.GetString("m_RadioButton_RVUseExistingAccount.ToolTip"));
            this.m_RadioButton_RVUseExistingAccount.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_RVSetupLater
            // 
            resources.ApplyResources(this.m_RadioButton_RVSetupLater, "m_RadioButton_RVSetupLater");
            this.m_RadioButton_RVSetupLater.Name = "m_RadioButton_RVSetupLater";
            this.m_RadioButton_RVSetupLater.TabStop = true;
            this.m_ToolTip_Normal.SetToolTip(this.m_RadioButton_RVSetupLater, resources.GetString("m_RadioButton_RVSetupLater.ToolTip"));
            this.m_RadioButton_RVSetupLater.UseVisualStyleBackColor = true;
            // 
            // m_ImageList
            // 
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.m_ImageList, "m_ImageList");
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_ToolTip_Problem
            // 
            this.m_ToolTip_Problem.IsBalloon = true;
            this.m_ToolTip_Problem.ShowAlways = true;
            // 
            // m_MyWizard
            // 
            resources.ApplyResources(this.m_MyWizard, "m_MyWizard");
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_Troubleshooting_2);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_Troubleshooting_1);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_FirewallFailure);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_PowerBridgeFailure);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_USBFailure);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_MultipleHomePlugDevices);
            this.m_MyWizard.Controls.Add(this.m_wpNameMyCameras);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_SearchForCameras);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_ComputerSetup);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_PlugInCamerasReminder);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_PlugInUSBReminder);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_GetConfig);
            this.m_MyWizard.Controls.Add(this.m_wpRVUseExistingAccount);
            this.m_MyWizard.Controls.Add(this.m_wpRVCreateNewAccount_P2);
            this.m_MyWizard.Controls.Add(this.m_wpRVCreateNewAccount_P1);
            this.m_MyWizard.Controls.Add(this.m_wpSetupRemoteViewing);
            this.m_MyWizard.Controls.Add(this.m_wpSetupEvrotecVideoStorage);
            this.m_MyWizard.Controls.Add(this.m_wpWelcome);
            this.m_MyWizard.Controls.Add(this.m_wpFinish);
            this.m_MyWizard.Controls.Add(this.m_wpUsbPasswordMismatch);
            this.m_MyWizard.Controls.Add(this.m_wpConflictingAdapter);
            this.m_MyWizard.Controls.Add(this.m_wpFindMyCameras_Support);
            this.m_MyWizard.Name = "m_MyWizard";
            this.m_MyWizard.Pages.AddRange(new Gui.Wizard.WizardPage[] {
            this.m_wpWelcome,
            this.m_wpSetupEvrotecVideoStorage,
            this.m_wpSetupRemoteViewing,
            this.m_wpRVCreateNewAccount_P1,
            this.m_wpRVCreateNewAccount_P2,
            this.m_wpRVUseExistingAccount,
            this.m_wpFindMyCameras_GetConfig,
            this.m_wpFindMyCameras_PlugInUSBReminder,
            this.m_wpFindMyCameras_PlugInCamerasReminder,
            this.m_wpFindMyCameras_ComputerSetup,
            this.m_wpFindMyCameras_SearchForCameras,
            this.m_wpNameMyCameras,
            this.m_wpFindMyCameras_MultipleHomePlugDevices,
            this.m_wpFindMyCameras_USBFailure,
            this.m_wpFindMyCameras_PowerBridgeFailure,
            this.m_wpFindMyCameras_FirewallFailure,
            this.m_wpFindMyCameras_Troubleshooting_1,
            this.m_wpFindMyCameras_Troubleshooting_2,
            this.m_wpFindMyCameras_Support,
            this.m_wpConflictingAdapter,
            this.m_wpUsbPasswordMismatch,
            this.m_wpFinish});
            this.m_MyWizard.Load += new System.EventHandler(this.MyWizard_Load);
            this.m_MyWizard.CloseFromCancel += new System.ComponentModel.CancelEventHandler(this.MyWizard_CloseFromCancel);
            // 
            // m_wpFindMyCameras_Support
            // 
            this.m_wpFindMyCameras_Support.Controls.Add(this.m_hdr_FindMyCameras_Support);
            this.m_wpFindMyCameras_Support.Controls.Add(this.m_TableLayoutPanel_UnableFind);
            resources.ApplyResources(this.m_wpFindMyCameras_Support, "m_wpFindMyCameras_Support");
            this.m_wpFindMyCameras_Support.IsFinishPage = false;
            this.m_wpFindMyCameras_Support.Name = "m_wpFindMyCameras_Support";
            this.m_wpFindMyCameras_Support.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_Support_CloseFromNext);
            this.m_wpFindMyCameras_Support.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_Support_CloseFromBack);
            this.m_wpFindMyCameras_Support.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_Support_ShowFromBack);
            this.m_wpFindMyCameras_Support.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_Support_ShowFromNext);
            // 
            // m_hdr_FindMyCameras_Support
            // 
            this.m_hdr_FindMyCameras_Support.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_Support.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_Support, "m_hdr_FindMyCameras_Support");
            this.m_hdr_FindMyCameras_Support.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_Support.Name = "m_hdr_FindMyCameras_Support";
            this.m_hdr_FindMyCameras_Support.TabStop = false;
            // 
            // m_TableLayoutPanel_UnableFind
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_UnableFind, "m_TableLayoutPanel_UnableFind");
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_Label_FindMyCameras_UnableToFind_SupportOptions, 0, 1);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_Label_FindMyCameras_UnableToFind_1, 0, 2);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_Label_FindMyCameras_UnableToFind_2, 0, 3);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1, 1, 2);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2, 1, 3);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3, 1, 4);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_Label_FindMyCameras_UnableToFind_3, 0, 4);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember, 0, 5);
            this.m_TableLayoutPanel_UnableFind.Controls.Add(this.m_Label_FindMyCameras_UnableToFind_Instructions, 0, 0);
            this.m_TableLayoutPanel_UnableFind.MaximumSize = new System.Drawing.Size(460, 230);
            this.m_TableLayoutPanel_UnableFind.Name = "m_TableLayoutPanel_UnableFind";
            // 
            // m_Label_FindMyCameras_UnableToFind_SupportOptions
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_UnableToFind_SupportOptions, "m_Label_FindMyCameras_UnableToFind_SupportOptions");
            this.m_TableLayoutPanel_UnableFind.SetColumnSpan(this.m_Label_FindMyCameras_UnableToFind_SupportOptions, 2);
            this.m_Label_FindMyCameras_UnableToFind_SupportOptions.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_FindMyCameras_UnableToFind_SupportOptions.Name = "m_Label_FindMyCameras_UnableToFind_SupportOptions";
            // 
            // m_Label_FindMyCameras_UnableToFind_1
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_UnableToFind_1, "m_Label_FindMyCameras_UnableToFind_1");
            this.m_Label_FindMyCameras_UnableToFind_1.Name = "m_Label_FindMyCameras_UnableToFind_1";
            // 
            // m_Label_FindMyCameras_UnableToFind_2
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_UnableToFind_2, "m_Label_FindMyCameras_UnableToFind_2");
            this.m_Label_FindMyCameras_UnableToFind_2.Name = "m_Label_FindMyCameras_UnableToFind_2";
            // 
            // m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1
            // 
            resources.ApplyResources(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1, "m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1");
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.MaximumSize = new System.Drawing.Size(410, 0);
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.Name = "m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1";
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.TabStop = true;
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.UseCompatibleTextRendering = true;
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_1_LinkClicked);
            // 
            // m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2
            // 
            resources.ApplyResources(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2, "m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2");
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.MaximumSize = new System.Drawing.Size(410, 0);
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.Name = "m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2";
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.TabStop = true;
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.UseCompatibleTextRendering = true;
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_2_LinkClicked);
            // 
            // m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3
            // 
            resources.ApplyResources(this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3, "m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3");
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3.MaximumSize = new System.Drawing.Size(410, 0);
            this.m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3.Name = "m_LinkLabel_FindMyCameras_UnableToFind_SupportOptions_3";
            // 
            // m_Label_FindMyCameras_UnableToFind_3
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_UnableToFind_3, "m_Label_FindMyCameras_UnableToFind_3");
            this.m_Label_FindMyCameras_UnableToFind_3.Name = "m_Label_FindMyCameras_UnableToFind_3";
            // 
            // m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember, "m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember");
            this.m_TableLayoutPanel_UnableFind.SetColumnSpan(this.m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember, 2);
            this.m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember.Name = "m_Label_FindMyCameras_UnableToFind_SupportOptions_Remember";
            // 
            // m_Label_FindMyCameras_UnableToFind_Instructions
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_UnableToFind_Instructions, "m_Label_FindMyCameras_UnableToFind_Instructions");
            this.m_TableLayoutPanel_UnableFind.SetColumnSpan(this.m_Label_FindMyCameras_UnableToFind_Instructions, 2);
            this.m_Label_FindMyCameras_UnableToFind_Instructions.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_FindMyCameras_UnableToFind_Instructions.Name = "m_Label_FindMyCameras_UnableToFind_Instructions";
            // 
            // m_wpFindMyCameras_Troubleshooting_2
            // 
            this.m_wpFindMyCameras_Troubleshooting_2.Controls.Add(this.m_RadioButton_CameraTroubleshooting2_NeverMind);
            this.m_wpFindMyCameras_Troubleshooting_2.Controls.Add(this.m_RadioButton_CameraTroubleshooting2_SearchAgain);
            this.m_wpFindMyCameras_Troubleshooting_2.Controls.Add(this.m_hdr_FindMyCameras_Troubleshooting_2);
            this.m_wpFindMyCameras_Troubleshooting_2.Controls.Add(this.m_TableLayoutPanel_Troubleshoot2);
            resources.ApplyResources(this.m_wpFindMyCameras_Troubleshooting_2, "m_wpFindMyCameras_Troubleshooting_2");
            this.m_wpFindMyCameras_Troubleshooting_2.IsFinishPage = false;
            this.m_wpFindMyCameras_Troubleshooting_2.Name = "m_wpFindMyCameras_Troubleshooting_2";
            this.m_wpFindMyCameras_Troubleshooting_2.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_Troubleshooting_2_CloseFromNext);
            this.m_wpFindMyCameras_Troubleshooting_2.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_Troubleshooting_2_CloseFromBack);
            this.m_wpFindMyCameras_Troubleshooting_2.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_Troubleshooting_2_ShowFromBack);
            this.m_wpFindMyCameras_Troubleshooting_2.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_Troubleshooting_2_ShowFromNext);
            // 
            // m_RadioButton_CameraTroubleshooting2_NeverMind
            // 
            resources.ApplyResources(this.m_RadioButton_CameraTroubleshooting2_NeverMind, "m_RadioButton_CameraTroubleshooting2_NeverMind");
            this.m_RadioButton_CameraTroubleshooting2_NeverMind.Name = "m_RadioButton_CameraTroubleshooting2_NeverMind";
            this.m_RadioButton_CameraTroubleshooting2_NeverMind.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_CameraTroubleshooting2_SearchAgain
            // 
            resources.ApplyResources(this.m_RadioButton_CameraTroubleshooting2_SearchAgain, "m_RadioButton_CameraTroubleshooting2_SearchAgain");
            this.m_RadioButton_CameraTroubleshooting2_SearchAgain.Checked = true;
            this.m_RadioButton_CameraTroubleshooting2_SearchAgain.Name = "m_RadioButton_CameraTroubleshooting2_SearchAgain";
            this.m_RadioButton_CameraTroubleshooting2_SearchAgain.TabStop = true;
            this.m_RadioButton_CameraTroubleshooting2_SearchAgain.UseVisualStyleBackColor = true;
            // 
            // m_hdr_FindMyCameras_Troubleshooting_2
            // 
            this.m_hdr_FindMyCameras_Troubleshooting_2.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_Troubleshooting_2.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_Troubleshooting_2, "m_hdr_FindMyCameras_Troubleshooting_2");
            this.m_hdr_FindMyCameras_Troubleshooting_2.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_Troubleshooting_2.Name = "m_hdr_FindMyCameras_Troubleshooting_2";
            this.m_hdr_FindMyCameras_Troubleshooting_2.TabStop = false;
            // 
            // m_TableLayoutPanel_Troubleshoot2
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_Troubleshoot2, "m_TableLayoutPanel_Troubleshoot2");
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step4, 1, 4);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_Check_2, 0, 2);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step3, 1, 3);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting2_Instructions, 0, 0);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting2_Step4, 2, 4);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting2_Step1, 2, 1);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step2, 1, 2);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting2_Step3, 2, 3);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting2_Step2, 2, 2);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step1, 1, 1);
            this.m_TableLayoutPanel_Troubleshoot2.Controls.Add(this.m_Label_Check_1, 0, 1);
            this.m_TableLayoutPanel_Troubleshoot2.MaximumSize = new System.Drawing.Size(460, 200);
            this.m_TableLayoutPanel_Troubleshoot2.Name = "m_TableLayoutPanel_Troubleshoot2";
            // 
            // m_Label_Number_FindMyCameras_Troubleshooting2_Step4
            // 
            resources.ApplyResources(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step4, "m_Label_Number_FindMyCameras_Troubleshooting2_Step4");
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step4.Name = "m_Label_Number_FindMyCameras_Troubleshooting2_Step4";
            // 
            // m_Label_Check_2
            // 
            resources.ApplyResources(this.m_Label_Check_2, "m_Label_Check_2");
            this.m_Label_Check_2.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Check_2.ForeColor = System.Drawing.Color.Green;
            this.m_Label_Check_2.Name = "m_Label_Check_2";
            // 
            // m_Label_Number_FindMyCameras_Troubleshooting2_Step3
            // 
            resources.ApplyResources(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step3, "m_Label_Number_FindMyCameras_Troubleshooting2_Step3");
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step3.Name = "m_Label_Number_FindMyCameras_Troubleshooting2_Step3";
            // 
            // m_Label_FindMyCameras_Troubleshooting2_Instructions
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting2_Instructions, "m_Label_FindMyCameras_Troubleshooting2_Instructions");
            this.m_TableLayoutPanel_Troubleshoot2.SetColumnSpan(this.m_Label_FindMyCameras_Troubleshooting2_Instructions, 3);
            this.m_Label_FindMyCameras_Troubleshooting2_Instructions.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_FindMyCameras_Troubleshooting2_Instructions.Name = "m_Label_FindMyCameras_Troubleshooting2_Instructions";
            // 
            // m_Label_FindMyCameras_Troubleshooting2_Step4
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting2_Step4, "m_Label_FindMyCameras_Troubleshooting2_Step4");
            this.m_Label_FindMyCameras_Troubleshooting2_Step4.MaximumSize = new System.Drawing.Size(390, 0);
            this.m_Label_FindMyCameras_Troubleshooting2_Step4.Name = "m_Label_FindMyCameras_Troubleshooting2_Step4";
            // 
            // m_Label_Check_1
            // 
            resources.ApplyResources(this.m_Label_Check_1, "m_Label_Check_1");
            this.m_Label_Check_1.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_Check_1.ForeColor = System.Drawing.Color.Green;
            this.m_Label_Check_1.Name = "m_Label_Check_1";
            // 
            // m_Label_FindMyCameras_Troubleshooting2_Step1
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting2_Step1, "m_Label_FindMyCameras_Troubleshooting2_Step1");
            this.m_Label_FindMyCameras_Troubleshooting2_Step1.ForeColor = System.Drawing.Color.Silver;
            this.m_Label_FindMyCameras_Troubleshooting2_Step1.MaximumSize = new System.Drawing.Size(390, 0);
            this.m_Label_FindMyCameras_Troubleshooting2_Step1.Name = "m_Label_FindMyCameras_Troubleshooting2_Step1";
            // 
            // m_Label_Number_FindMyCameras_Troubleshooting2_Step2
            // 
            resources.ApplyResources(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step2, "m_Label_Number_FindMyCameras_Troubleshooting2_Step2");
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step2.ForeColor = System.Drawing.Color.Silver;
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step2.Name = "m_Label_Number_FindMyCameras_Troubleshooting2_Step2";
            // 
            // m_Label_FindMyCameras_Troubleshooting2_Step3
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting2_Step3, "m_Label_FindMyCameras_Troubleshooting2_Step3");
            this.m_Label_FindMyCameras_Troubleshooting2_Step3.MaximumSize = new System.Drawing.Size(390, 0);
            this.m_Label_FindMyCameras_Troubleshooting2_Step3.Name = "m_Label_FindMyCameras_Troubleshooting2_Step3";
            // 
            // m_Label_FindMyCameras_Troubleshooting2_Step2
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting2_Step2, "m_Label_FindMyCameras_Troubleshooting2_Step2");
            this.m_Label_FindMyCameras_Troubleshooting2_Step2.ForeColor = System.Drawing.Color.Silver;
            this.m_Label_FindMyCameras_Troubleshooting2_Step2.MaximumSize = new System.Drawing.Size(390, 0);
            this.m_Label_FindMyCameras_Troubleshooting2_Step2.Name = "m_Label_FindMyCameras_Troubleshooting2_Step2";
            // 
            // m_Label_Number_FindMyCameras_Troubleshooting2_Step1
            // 
            resources.ApplyResources(this.m_Label_Number_FindMyCameras_Troubleshooting2_Step1, "m_Label_Number_FindMyCameras_Troubleshooting2_Step1");
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step1.ForeColor = System.Drawing.Color.Silver;
            this.m_Label_Number_FindMyCameras_Troubleshooting2_Step1.Name = "m_Label_Number_FindMyCameras_Troubleshooting2_Step1";
            // 
            // m_wpFindMyCameras_Troubleshooting_1
            // 
            this.m_wpFindMyCameras_Troubleshooting_1.Controls.Add(this.m_RadioButton_CameraTroubleshooting1_NeverMind);
            this.m_wpFindMyCameras_Troubleshooting_1.Controls.Add(this.m_RadioButton_CameraTroubleshooting1_SearchAgain);
            this.m_wpFindMyCameras_Troubleshooting_1.Controls.Add(this.m_hdr_FindMyCameras_Troubleshooting_1);
            this.m_wpFindMyCameras_Troubleshooting_1.Controls.Add(this.m_TableLayoutPanel_Troubleshoot);
            resources.ApplyResources(this.m_wpFindMyCameras_Troubleshooting_1, "m_wpFindMyCameras_Troubleshooting_1");
            this.m_wpFindMyCameras_Troubleshooting_1.IsFinishPage = false;
            this.m_wpFindMyCameras_Troubleshooting_1.Name = "m_wpFindMyCameras_Troubleshooting_1";
            this.m_wpFindMyCameras_Troubleshooting_1.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_Troubleshooting_1_CloseFromNext);
            this.m_wpFindMyCameras_Troubleshooting_1.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_Troubleshooting_1_CloseFromBack);
            this.m_wpFindMyCameras_Troubleshooting_1.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_Troubleshooting_1_ShowFromBack);
            this.m_wpFindMyCameras_Troubleshooting_1.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_Troubleshooting_1_ShowFromNext);
            // 
            // m_RadioButton_CameraTroubleshooting1_NeverMind
            // 
            resources.ApplyResources(this.m_RadioButton_CameraTroubleshooting1_NeverMind, "m_RadioButton_CameraTroubleshooting1_NeverMind");
            this.m_RadioButton_CameraTroubleshooting1_NeverMind.Name = "m_RadioButton_CameraTroubleshooting1_NeverMind";
            this.m_RadioButton_CameraTroubleshooting1_NeverMind.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_CameraTroubleshooting1_SearchAgain
            // 
            resources.ApplyResources(this.m_RadioButton_CameraTroubleshooting1_SearchAgain, "m_RadioButton_CameraTroubleshooting1_SearchAgain");
            this.m_RadioButton_CameraTroubleshooting1_SearchAgain.Checked = true;
            this.m_RadioButton_CameraTroubleshooting1_SearchAgain.Name = "m_RadioButton_CameraTroubleshooting1_SearchAgain";
            this.m_RadioButton_CameraTroubleshooting1_SearchAgain.TabStop = true;
            this.m_RadioButton_CameraTroubleshooting1_SearchAgain.UseVisualStyleBackColor = true;
            // 
            // m_hdr_FindMyCameras_Troubleshooting_1
            // 
            this.m_hdr_FindMyCameras_Troubleshooting_1.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_Troubleshooting_1.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_Troubleshooting_1, "m_hdr_FindMyCameras_Troubleshooting_1");
            this.m_hdr_FindMyCameras_Troubleshooting_1.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_Troubleshooting_1.Name = "m_hdr_FindMyCameras_Troubleshooting_1";
            this.m_hdr_FindMyCameras_Troubleshooting_1.TabStop = false;
            // 
            // m_TableLayoutPanel_Troubleshoot
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_Troubleshoot, "m_TableLayoutPanel_Troubleshoot");
            this.m_TableLayoutPanel_Troubleshoot.Controls.Add(this.m_Label_Number_FindMyCameras_Troubleshooting1_Step1, 0, 1);
            this.m_TableLayoutPanel_Troubleshoot.Controls.Add(this.m_Label_Number_FindMyCameras_Troubleshooting1_Step2, 0, 2);
            this.m_TableLayoutPanel_Troubleshoot.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting1_Instructions, 0, 0);
            this.m_TableLayoutPanel_Troubleshoot.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting1_Step2, 1, 2);
            this.m_TableLayoutPanel_Troubleshoot.Controls.Add(this.m_Label_FindMyCameras_Troubleshooting1_Step1, 1, 1);
            this.m_TableLayoutPanel_Troubleshoot.MaximumSize = new System.Drawing.Size(440, 160);
            this.m_TableLayoutPanel_Troubleshoot.Name = "m_TableLayoutPanel_Troubleshoot";
            // 
            // m_Label_Number_FindMyCameras_Troubleshooting1_Step1
            // 
            resources.ApplyResources(this.m_Label_Number_FindMyCameras_Troubleshooting1_Step1, "m_Label_Number_FindMyCameras_Troubleshooting1_Step1");
            this.m_Label_Number_FindMyCameras_Troubleshooting1_Step1.Name = "m_Label_Number_FindMyCameras_Troubleshooting1_Step1";
            // 
            // m_Label_Number_FindMyCameras_Troubleshooting1_Step2
            // 
            resources.ApplyResources(this.m_Label_Number_FindMyCameras_Troubleshooting1_Step2, "m_Label_Number_FindMyCameras_Troubleshooting1_Step2");
            this.m_Label_Number_FindMyCameras_Troubleshooting1_Step2.Name = "m_Label_Number_FindMyCameras_Troubleshooting1_Step2";
            // 
            // m_Label_FindMyCameras_Troubleshooting1_Instructions
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting1_Instructions, "m_Label_FindMyCameras_Troubleshooting1_Instructions");
            this.m_TableLayoutPanel_Troubleshoot.SetColumnSpan(this.m_Label_FindMyCameras_Troubleshooting1_Instructions, 2);
            this.m_Label_FindMyCameras_Troubleshooting1_Instructions.MaximumSize = new System.Drawing.Size(430, 0);
            this.m_Label_FindMyCameras_Troubleshooting1_Instructions.Name = "m_Label_FindMyCameras_Troubleshooting1_Instructions";
            // 
            // m_Label_FindMyCameras_Troubleshooting1_Step2
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting1_Step2, "m_Label_FindMyCameras_Troubleshooting1_Step2");
            this.m_Label_FindMyCameras_Troubleshooting1_Step2.MaximumSize = new System.Drawing.Size(395, 0);
            this.m_Label_FindMyCameras_Troubleshooting1_Step2.Name = "m_Label_FindMyCameras_Troubleshooting1_Step2";
            // 
            // m_Label_FindMyCameras_Troubleshooting1_Step1
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_Troubleshooting1_Step1, "m_Label_FindMyCameras_Troubleshooting1_Step1");
            this.m_Label_FindMyCameras_Troubleshooting1_Step1.MaximumSize = new System.Drawing.Size(395, 0);
            this.m_Label_FindMyCameras_Troubleshooting1_Step1.Name = "m_Label_FindMyCameras_Troubleshooting1_Step1";
            // 
            // m_wpFindMyCameras_FirewallFailure
            // 
            this.m_wpFindMyCameras_FirewallFailure.Controls.Add(this.m_RadioButton_FirewallFailure_NeverMind);
            this.m_wpFindMyCameras_FirewallFailure.Controls.Add(this.m_RadioButton_FirewallFailure_TryAgain);
            this.m_wpFindMyCameras_FirewallFailure.Controls.Add(this.m_hdr_FindMyCameras_FirewallFailure);
            this.m_wpFindMyCameras_FirewallFailure.Controls.Add(this.m_TableLayoutPanel_FirewallDetected);
            this.m_wpFindMyCameras_FirewallFailure.Controls.Add(this.m_LinkLabel_FirewallFailure_BadGuys);
            this.m_wpFindMyCameras_FirewallFailure.Controls.Add(this.m_Label_FirewallFailure_BlockedTraffic);
            resources.ApplyResources(this.m_wpFindMyCameras_FirewallFailure, "m_wpFindMyCameras_FirewallFailure");
            this.m_wpFindMyCameras_FirewallFailure.IsFinishPage = false;
            this.m_wpFindMyCameras_FirewallFailure.Name = "m_wpFindMyCameras_FirewallFailure";
            this.m_wpFindMyCameras_FirewallFailure.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_FirewallFailure_CloseFromNext);
            this.m_wpFindMyCameras_FirewallFailure.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_FirewallFailure_CloseFromBack);
            this.m_wpFindMyCameras_FirewallFailure.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_FirewallFailure_ShowFromBack);
            this.m_wpFindMyCameras_FirewallFailure.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_FirewallFailure_ShowFromNext);
            // 
            // m_RadioButton_FirewallFailure_NeverMind
            // 
            resources.ApplyResources(this.m_RadioButton_FirewallFailure_NeverMind, "m_RadioButton_FirewallFailure_NeverMind");
            this.m_RadioButton_FirewallFailure_NeverMind.Name = "m_RadioButton_FirewallFailure_NeverMind";
            this.m_RadioButton_FirewallFailure_NeverMind.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_FirewallFailure_TryAgain
            // 
            resources.ApplyResources(this.m_RadioButton_FirewallFailure_TryAgain, "m_RadioButton_FirewallFailure_TryAgain");
            this.m_RadioButton_FirewallFailure_TryAgain.Checked = true;
            this.m_RadioButton_FirewallFailure_TryAgain.Name = "m_RadioButton_FirewallFailure_TryAgain";
            this.m_RadioButton_FirewallFailure_TryAgain.TabStop = true;
            this.m_RadioButton_FirewallFailure_TryAgain.UseVisualStyleBackColor = true;
            // 
            // m_hdr_FindMyCameras_FirewallFailure
            // 
            this.m_hdr_FindMyCameras_FirewallFailure.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_FirewallFailure.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_FirewallFailure, "m_hdr_FindMyCameras_FirewallFailure");
            this.m_hdr_FindMyCameras_FirewallFailure.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_FirewallFailure.Name = "m_hdr_FindMyCameras_FirewallFailure";
            this.m_hdr_FindMyCameras_FirewallFailure.TabStop = false;
            // 
            // m_TableLayoutPanel_FirewallDetected
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_FirewallDetected, "m_TableLayoutPanel_FirewallDetected");
            this.m_TableLayoutPanel_FirewallDetected.Controls.Add(this.m_LinkLabel_FirewallFailure_Instructions, 0, 2);
            this.m_TableLayoutPanel_FirewallDetected.Controls.Add(this.m_Label_FirewallFailure_Instructions_B, 0, 1);
            this.m_TableLayoutPanel_FirewallDetected.Controls.Add(this.m_Label_FirewallFailure_Instructions_A, 0, 0);
            this.m_TableLayoutPanel_FirewallDetected.MaximumSize = new System.Drawing.Size(460, 135);
            this.m_TableLayoutPanel_FirewallDetected.Name = "m_TableLayoutPanel_FirewallDetected";
            // 
            // m_LinkLabel_FirewallFailure_Instructions
            // 
            resources.ApplyResources(this.m_LinkLabel_FirewallFailure_Instructions, "m_LinkLabel_FirewallFailure_Instructions");
            this.m_LinkLabel_FirewallFailure_Instructions.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_LinkLabel_FirewallFailure_Instructions.Name = "m_LinkLabel_FirewallFailure_Instructions";
            this.m_LinkLabel_FirewallFailure_Instructions.TabStop = true;
            this.m_LinkLabel_FirewallFailure_Instructions.UseCompatibleTextRendering = true;
            this.m_LinkLabel_FirewallFailure_Instructions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_FirewallFailure_Instructions_LinkClicked);
            // 
            // m_Label_FirewallFailure_Instructions_B
            // 
            resources.ApplyResources(this.m_Label_FirewallFailure_Instructions_B, "m_Label_FirewallFailure_Instructions_B");
            this.m_TableLayoutPanel_FirewallDetected.SetColumnSpan(this.m_Label_FirewallFailure_Instructions_B, 3);
            this.m_Label_FirewallFailure_Instructions_B.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_FirewallFailure_Instructions_B.Name = "m_Label_FirewallFailure_Instructions_B";
            // 
            // m_Label_FirewallFailure_Instructions_A
            // 
            resources.ApplyResources(this.m_Label_FirewallFailure_Instructions_A, "m_Label_FirewallFailure_Instructions_A");
            this.m_TableLayoutPanel_FirewallDetected.SetColumnSpan(this.m_Label_FirewallFailure_Instructions_A, 3);
            this.m_Label_FirewallFailure_Instructions_A.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_FirewallFailure_Instructions_A.Name = "m_Label_FirewallFailure_Instructions_A";
            // 
            // m_Label_FirewallFailure_BlockedTraffic
            // 
            resources.ApplyResources(this.m_Label_FirewallFailure_BlockedTraffic, "m_Label_FirewallFailure_BlockedTraffic");
            this.m_Label_FirewallFailure_BlockedTraffic.Name = "m_Label_FirewallFailure_BlockedTraffic";
            // 
            // m_wpFindMyCameras_PowerBridgeFailure
            // 
            this.m_wpFindMyCameras_PowerBridgeFailure.Controls.Add(this.m_hdr_FindMyCameras_PowerBridgeFailure);
            this.m_wpFindMyCameras_PowerBridgeFailure.Controls.Add(this.m_RadioButton_PowerBridgeFailure_NeverMind);
            this.m_wpFindMyCameras_PowerBridgeFailure.Controls.Add(this.m_RadioButton_PowerBridgeFailure_TestAgain);
            this.m_wpFindMyCameras_PowerBridgeFailure.Controls.Add(this.m_TableLayoutPanel_PowerBridgeError);
            resources.ApplyResources(this.m_wpFindMyCameras_PowerBridgeFailure, "m_wpFindMyCameras_PowerBridgeFailure");
            this.m_wpFindMyCameras_PowerBridgeFailure.IsFinishPage = false;
            this.m_wpFindMyCameras_PowerBridgeFailure.Name = "m_wpFindMyCameras_PowerBridgeFailure";
            this.m_wpFindMyCameras_PowerBridgeFailure.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_PowerBridgeFailure_CloseFromNext);
            this.m_wpFindMyCameras_PowerBridgeFailure.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_PowerBridgeFailure_CloseFromBack);
            this.m_wpFindMyCameras_PowerBridgeFailure.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_PowerBridgeFailure_ShowFromBack);
            this.m_wpFindMyCameras_PowerBridgeFailure.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_PowerBridgeFailure_ShowFromNext);
            // 
            // m_hdr_FindMyCameras_PowerBridgeFailure
            // 
            this.m_hdr_FindMyCameras_PowerBridgeFailure.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_PowerBridgeFailure.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_PowerBridgeFailure, "m_hdr_FindMyCameras_PowerBridgeFailure");
            this.m_hdr_FindMyCameras_PowerBridgeFailure.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_PowerBridgeFailure.Name = "m_hdr_FindMyCameras_PowerBridgeFailure";
            this.m_hdr_FindMyCameras_PowerBridgeFailure.TabStop = false;
            // 
            // m_RadioButton_PowerBridgeFailure_NeverMind
            // 
            resources.ApplyResources(this.m_RadioButton_PowerBridgeFailure_NeverMind, "m_RadioButton_PowerBridgeFailure_NeverMind");
            this.m_RadioButton_PowerBridgeFailure_NeverMind.Name = "m_RadioButton_PowerBridgeFailure_NeverMind";
            this.m_RadioButton_PowerBridgeFailure_NeverMind.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_PowerBridgeFailure_TestAgain
            // 
            resources.ApplyResources(this.m_RadioButton_PowerBridgeFailure_TestAgain, "m_RadioButton_PowerBridgeFailure_TestAgain");
            this.m_RadioButton_PowerBridgeFailure_TestAgain.Checked = true;
            this.m_RadioButton_PowerBridgeFailure_TestAgain.Name = "m_RadioButton_PowerBridgeFailure_TestAgain";
            this.m_RadioButton_PowerBridgeFailure_TestAgain.TabStop = true;
            this.m_RadioButton_PowerBridgeFailure_TestAgain.UseVisualStyleBackColor = true;
            // 
            // m_TableLayoutPanel_PowerBridgeError
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_PowerBridgeError, "m_TableLayoutPanel_PowerBridgeError");
            this.m_TableLayoutPanel_PowerBridgeError.Controls.Add(this.m_Label_PowerFailure_Instructions_2, 1, 2);
            this.m_TableLayoutPanel_PowerBridgeError.Controls.Add(this.m_Label_PowerFailure_Instructions_1, 1, 1);
            this.m_TableLayoutPanel_PowerBridgeError.Controls.Add(this.m_Label_PowerBridgeError_Index2, 0, 2);
            this.m_TableLayoutPanel_PowerBridgeError.Controls.Add(this.m_Label_PowerBridgeError_Index1, 0, 1);
            this.m_TableLayoutPanel_PowerBridgeError.Controls.Add(this.m_Label_PowerFailure_Instructions_Top, 0, 0);
            this.m_TableLayoutPanel_PowerBridgeError.MaximumSize = new System.Drawing.Size(420, 120);
            this.m_TableLayoutPanel_PowerBridgeError.Name = "m_TableLayoutPanel_PowerBridgeError";
            // 
            // m_Label_PowerFailure_Instructions_2
            // 
            resources.ApplyResources(this.m_Label_PowerFailure_Instructions_2, "m_Label_PowerFailure_Instructions_2");
            this.m_Label_PowerFailure_Instructions_2.MaximumSize = new System.Drawing.Size(375, 0);
            this.m_Label_PowerFailure_Instructions_2.Name = "m_Label_PowerFailure_Instructions_2";
            // 
            // m_Label_PowerFailure_Instructions_1
            // 
            resources.ApplyResources(this.m_Label_PowerFailure_Instructions_1, "m_Label_PowerFailure_Instructions_1");
            this.m_Label_PowerFailure_Instructions_1.MaximumSize = new System.Drawing.Size(375, 0);
            this.m_Label_PowerFailure_Instructions_1.Name = "m_Label_PowerFailure_Instructions_1";
            // 
            // m_Label_PowerBridgeError_Index2
            // 
            resources.ApplyResources(this.m_Label_PowerBridgeError_Index2, "m_Label_PowerBridgeError_Index2");
            this.m_Label_PowerBridgeError_Index2.Name = "m_Label_PowerBridgeError_Index2";
            // 
            // m_Label_PowerBridgeError_Index1
            // 
            resources.ApplyResources(this.m_Label_PowerBridgeError_Index1, "m_Label_PowerBridgeError_Index1");
            this.m_Label_PowerBridgeError_Index1.Name = "m_Label_PowerBridgeError_Index1";
            // 
            // m_Label_PowerFailure_Instructions_Top
            // 
            resources.ApplyResources(this.m_Label_PowerFailure_Instructions_Top, "m_Label_PowerFailure_Instructions_Top");
            this.m_TableLayoutPanel_PowerBridgeError.SetColumnSpan(this.m_Label_PowerFailure_Instructions_Top, 2);
            this.m_Label_PowerFailure_Instructions_Top.MaximumSize = new System.Drawing.Size(410, 0);
            this.m_Label_PowerFailure_Instructions_Top.Name = "m_Label_PowerFailure_Instructions_Top";
            // 
            // m_wpFindMyCameras_USBFailure
            // 
            this.m_wpFindMyCameras_USBFailure.Controls.Add(this.m_RadioButton_USBFailure_NeverMind);
            this.m_wpFindMyCameras_USBFailure.Controls.Add(this.m_RadioButton_USBFailure_TestAgain);
            this.m_wpFindMyCameras_USBFailure.Controls.Add(this.m_hdr_FindMyCameras_USBFailure);
            this.m_wpFindMyCameras_USBFailure.Controls.Add(this.m_TableLayoutPanel_USBError);
            resources.ApplyResources(this.m_wpFindMyCameras_USBFailure, "m_wpFindMyCameras_USBFailure");
            this.m_wpFindMyCameras_USBFailure.IsFinishPage = false;
            this.m_wpFindMyCameras_USBFailure.Name = "m_wpFindMyCameras_USBFailure";
            this.m_wpFindMyCameras_USBFailure.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_USBFailure_CloseFromNext);
            this.m_wpFindMyCameras_USBFailure.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_USBFailure_CloseFromBack);
            this.m_wpFindMyCameras_USBFailure.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_USBFailure_ShowFromBack);
            this.m_wpFindMyCameras_USBFailure.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_USBFailure_ShowFromNext);
            // 
            // m_RadioButton_USBFailure_NeverMind
            // 
            resources.ApplyResources(this.m_RadioButton_USBFailure_NeverMind, "m_RadioButton_USBFailure_NeverMind");
            this.m_RadioButton_USBFailure_NeverMind.Name = "m_RadioButton_USBFailure_NeverMind";
            this.m_RadioButton_USBFailure_NeverMind.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_USBFailure_TestAgain
            // 
            resources.ApplyResources(this.m_RadioButton_USBFailure_TestAgain, "m_RadioButton_USBFailure_TestAgain");
            this.m_RadioButton_USBFailure_TestAgain.Checked = true;
            this.m_RadioButton_USBFailure_TestAgain.Name = "m_RadioButton_USBFailure_TestAgain";
            this.m_RadioButton_USBFailure_TestAgain.TabStop = true;
            this.m_RadioButton_USBFailure_TestAgain.UseVisualStyleBackColor = true;
            // 
            // m_hdr_FindMyCameras_USBFailure
            // 
            this.m_hdr_FindMyCameras_USBFailure.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_USBFailure.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_USBFailure, "m_hdr_FindMyCameras_USBFailure");
            this.m_hdr_FindMyCameras_USBFailure.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_USBFailure.Name = "m_hdr_FindMyCameras_USBFailure";
            this.m_hdr_FindMyCameras_USBFailure.TabStop = false;
            // 
            // m_TableLayoutPanel_USBError
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_USBError, "m_TableLayoutPanel_USBError");
            this.m_TableLayoutPanel_USBError.Controls.Add(this.m_Label_UsbFailure_Instructions_2, 1, 2);
            this.m_TableLayoutPanel_USBError.Controls.Add(this.m_Label_UsbFailure_Instructions_1, 1, 1);
            this.m_TableLayoutPanel_USBError.Controls.Add(this.m_Label_UsbError_Index2, 0, 2);
            this.m_TableLayoutPanel_USBError.Controls.Add(this.m_Label_UsbError_Index1, 0, 1);
            this.m_TableLayoutPanel_USBError.Controls.Add(this.m_Label_UsbFailure_Instructions_Top, 0, 0);
            this.m_TableLayoutPanel_USBError.MaximumSize = new System.Drawing.Size(410, 150);
            this.m_TableLayoutPanel_USBError.Name = "m_TableLayoutPanel_USBError";
            // 
            // m_Label_UsbFailure_Instructions_2
            // 
            resources.ApplyResources(this.m_Label_UsbFailure_Instructions_2, "m_Label_UsbFailure_Instructions_2");
            this.m_Label_UsbFailure_Instructions_2.MaximumSize = new System.Drawing.Size(360, 0);
            this.m_Label_UsbFailure_Instructions_2.Name = "m_Label_UsbFailure_Instructions_2";
            // 
            // m_Label_UsbFailure_Instructions_1
            // 
            resources.ApplyResources(this.m_Label_UsbFailure_Instructions_1, "m_Label_UsbFailure_Instructions_1");
            this.m_Label_UsbFailure_Instructions_1.MaximumSize = new System.Drawing.Size(360, 0);
            this.m_Label_UsbFailure_Instructions_1.Name = "m_Label_UsbFailure_Instructions_1";
            // 
            // m_Label_UsbError_Index2
            // 
            resources.ApplyResources(this.m_Label_UsbError_Index2, "m_Label_UsbError_Index2");
            this.m_Label_UsbError_Index2.Name = "m_Label_UsbError_Index2";
            // 
            // m_Label_UsbError_Index1
            // 
            resources.ApplyResources(this.m_Label_UsbError_Index1, "m_Label_UsbError_Index1");
            this.m_Label_UsbError_Index1.Name = "m_Label_UsbError_Index1";
            // 
            // m_Label_UsbFailure_Instructions_Top
            // 
            resources.ApplyResources(this.m_Label_UsbFailure_Instructions_Top, "m_Label_UsbFailure_Instructions_Top");
            this.m_TableLayoutPanel_USBError.SetColumnSpan(this.m_Label_UsbFailure_Instructions_Top, 2);
            this.m_Label_UsbFailure_Instructions_Top.MaximumSize = new System.Drawing.Size(400, 0);
            this.m_Label_UsbFailure_Instructions_Top.Name = "m_Label_UsbFailure_Instructions_Top";
            // 
            // m_wpFindMyCameras_MultipleHomePlugDevices
            // 
            this.m_wpFindMyCameras_MultipleHomePlugDevices.Controls.Add(this.m_hdr_FindMyCameras_MultipleHomePlugDevices);
            this.m_wpFindMyCameras_MultipleHomePlugDevices.Controls.Add(this.m_RadioButton_MultipleHomePlugDevices_NeverMind);
            this.m_wpFindMyCameras_MultipleHomePlugDevices.Controls.Add(this.m_RadioButton_MultipleHomePlugDevices_TestAgain);
            this.m_wpFindMyCameras_MultipleHomePlugDevices.Controls.Add(this.m_TableLayoutPanel_MultipleHomePlugDevices);
            resources.ApplyResources(this.m_wpFindMyCameras_MultipleHomePlugDevices, "m_wpFindMyCameras_MultipleHomePlugDevices");
            this.m_wpFindMyCameras_MultipleHomePlugDevices.IsFinishPage = false;
            this.m_wpFindMyCameras_MultipleHomePlugDevices.Name = "m_wpFindMyCameras_MultipleHomePlugDevices";
            this.m_wpFindMyCameras_MultipleHomePlugDevices.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_MultipleHomePlugDevices_CloseFromNext);
            this.m_wpFindMyCameras_MultipleHomePlugDevices.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_MultipleHomePlugDevices_CloseFromBack);
            this.m_wpFindMyCameras_MultipleHomePlugDevices.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_MultipleHomePlugDevices_ShowFromBack);
            this.m_wpFindMyCameras_MultipleHomePlugDevices.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_MultipleHomePlugDevices_ShowFromNext);
            // 
            // m_hdr_FindMyCameras_MultipleHomePlugDevices
            // 
            this.m_hdr_FindMyCameras_MultipleHomePlugDevices.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_MultipleHomePlugDevices.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_MultipleHomePlugDevices, "m_hdr_FindMyCameras_MultipleHomePlugDevices");
            this.m_hdr_FindMyCameras_MultipleHomePlugDevices.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_MultipleHomePlugDevices.Name = "m_hdr_FindMyCameras_MultipleHomePlugDevices";
            this.m_hdr_FindMyCameras_MultipleHomePlugDevices.TabStop = false;
            // 
            // m_RadioButton_MultipleHomePlugDevices_NeverMind
            // 
            resources.ApplyResources(this.m_RadioButton_MultipleHomePlugDevices_NeverMind, "m_RadioButton_MultipleHomePlugDevices_NeverMind");
            this.m_RadioButton_MultipleHomePlugDevices_NeverMind.Name = "m_RadioButton_MultipleHomePlugDevices_NeverMind";
            this.m_RadioButton_MultipleHomePlugDevices_NeverMind.UseVisualStyleBackColor = true;
            // 
            // m_RadioButton_MultipleHomePlugDevices_TestAgain
            // 
            resources.ApplyResources(this.m_RadioButton_MultipleHomePlugDevices_TestAgain, "m_RadioButton_MultipleHomePlugDevices_TestAgain");
            this.m_RadioButton_MultipleHomePlugDevices_TestAgain.Checked = true;
            this.m_RadioButton_MultipleHomePlugDevices_TestAgain.Name = "m_RadioButton_MultipleHomePlugDevices_TestAgain";
            this.m_RadioButton_MultipleHomePlugDevices_TestAgain.TabStop = true;
            this.m_RadioButton_MultipleHomePlugDevices_TestAgain.UseVisualStyleBackColor = true;
            // 
            // m_TableLayoutPanel_MultipleHomePlugDevices
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_MultipleHomePlugDevices, "m_TableLayoutPanel_MultipleHomePlugDevices");
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Index3, 0, 4);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Index2, 0, 3);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Instructions_2, 1, 3);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Index1, 0, 2);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Instructions_1, 1, 2);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Instructions_Top_3, 0, 1);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Instructions_Top_2, 0, 0);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Controls.Add(this.m_Label_MultipleHomePlugDevices_Instructions_3, 1, 4);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.MaximumSize = new System.Drawing.Size(410, 220);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.Name = "m_TableLayoutPanel_MultipleHomePlugDevices";
            // 
            // m_Label_MultipleHomePlugDevices_Index3
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Index3, "m_Label_MultipleHomePlugDevices_Index3");
            this.m_Label_MultipleHomePlugDevices_Index3.Name = "m_Label_MultipleHomePlugDevices_Index3";
            // 
            // m_Label_MultipleHomePlugDevices_Index2
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Index2, "m_Label_MultipleHomePlugDevices_Index2");
            this.m_Label_MultipleHomePlugDevices_Index2.Name = "m_Label_MultipleHomePlugDevices_Index2";
            // 
            // m_Label_MultipleHomePlugDevices_Instructions_2
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Instructions_2, "m_Label_MultipleHomePlugDevices_Instructions_2");
            this.m_Label_MultipleHomePlugDevices_Instructions_2.MaximumSize = new System.Drawing.Size(360, 0);
            this.m_Label_MultipleHomePlugDevices_Instructions_2.Name = "m_Label_MultipleHomePlugDevices_Instructions_2";
            // 
            // m_Label_MultipleHomePlugDevices_Index1
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Index1, "m_Label_MultipleHomePlugDevices_Index1");
            this.m_Label_MultipleHomePlugDevices_Index1.Name = "m_Label_MultipleHomePlugDevices_Index1";
            // 
            // m_Label_MultipleHomePlugDevices_Instructions_1
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Instructions_1, "m_Label_MultipleHomePlugDevices_Instructions_1");
            this.m_Label_MultipleHomePlugDevices_Instructions_1.MaximumSize = new System.Drawing.Size(360, 0);
            this.m_Label_MultipleHomePlugDevices_Instructions_1.Name = "m_Label_MultipleHomePlugDevices_Instructions_1";
            // 
            // m_Label_MultipleHomePlugDevices_Instructions_Top_3
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Instructions_Top_3, "m_Label_MultipleHomePlugDevices_Instructions_Top_3");
            this.m_TableLayoutPanel_MultipleHomePlugDevices.SetColumnSpan(this.m_Label_MultipleHomePlugDevices_Instructions_Top_3, 2);
            this.m_Label_MultipleHomePlugDevices_Instructions_Top_3.MaximumSize = new System.Drawing.Size(400, 0);
            this.m_Label_MultipleHomePlugDevices_Instructions_Top_3.Name = "m_Label_MultipleHomePlugDevices_Instructions_Top_3";
            this.m_Label_MultipleHomePlugDevices_Instructions_Top_3.UseWaitCursor = true;
            // 
            // m_Label_MultipleHomePlugDevices_Instructions_Top_2
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Instructions_Top_2, "m_Label_MultipleHomePlugDevices_Instructions_Top_2");
            this.m_TableLayoutPanel_MultipleHomePlugDevices.SetColumnSpan(this.m_Label_MultipleHomePlugDevices_Instructions_Top_2, 2);
            this.m_Label_MultipleHomePlugDevices_Instructions_Top_2.MaximumSize = new System.Drawing.Size(400, 0);
            this.m_Label_MultipleHomePlugDevices_Instructions_Top_2.Name = "m_Label_MultipleHomePlugDevices_Instructions_Top_2";
            // 
            // m_Label_MultipleHomePlugDevices_Instructions_3
            // 
            resources.ApplyResources(this.m_Label_MultipleHomePlugDevices_Instructions_3, "m_Label_MultipleHomePlugDevices_Instructions_3");
            this.m_Label_MultipleHomePlugDevices_Instructions_3.MaximumSize = new System.Drawing.Size(360, 0);
            this.m_Label_MultipleHomePlugDevices_Instructions_3.Name = "m_Label_MultipleHomePlugDevices_Instructions_3";
            // 
            // m_wpNameMyCameras
            // 
            this.m_wpNameMyCameras.Controls.Add(this.m_TextBox_CameraName_6);
            this.m_wpNameMyCameras.Controls.Add(this.m_TextBox_CameraName_5);
            this.m_wpNameMyCameras.Controls.Add(this.m_TextBox_CameraName_4);
            this.m_wpNameMyCameras.Controls.Add(this.m_TextBox_CameraName_3);
            this.m_wpNameMyCameras.Controls.Add(this.m_TextBox_CameraName_2);
            this.m_wpNameMyCameras.Controls.Add(this.m_PictureBox_Cam6);
            this.m_wpNameMyCameras.Controls.Add(this.m_PictureBox_Cam5);
            this.m_wpNameMyCameras.Controls.Add(this.m_PictureBox_Cam4);
            this.m_wpNameMyCameras.Controls.Add(this.m_PictureBox_Cam3);
            this.m_wpNameMyCameras.Controls.Add(this.m_PictureBox_Cam2);
            this.m_wpNameMyCameras.Controls.Add(this.m_TextBox_CameraName_1);
            this.m_wpNameMyCameras.Controls.Add(this.m_PictureBox_Cam1);
            this.m_wpNameMyCameras.Controls.Add(this.m_hdr_NameMyCameras);
            resources.ApplyResources(this.m_wpNameMyCameras, "m_wpNameMyCameras");
            this.m_wpNameMyCameras.IsFinishPage = false;
            this.m_wpNameMyCameras.Name = "m_wpNameMyCameras";
            this.m_wpNameMyCameras.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpNameMyCameras_CloseFromNext);
            this.m_wpNameMyCameras.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpNameMyCameras_CloseFromBack);
            this.m_wpNameMyCameras.ShowFromBack += new System.EventHandler(this.m_wpNameMyCameras_ShowFromBack);
            this.m_wpNameMyCameras.ShowFromNext += new System.EventHandler(this.m_wpNameMyCameras_ShowFromNext);
            // 
            // m_PictureBox_Cam6
            // 
            this.m_PictureBox_Cam6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_PictureBox_Cam6, "m_PictureBox_Cam6");
            this.m_PictureBox_Cam6.Name = "m_PictureBox_Cam6";
            this.m_PictureBox_Cam6.TabStop = false;
            // 
            // m_PictureBox_Cam5
            // 
            this.m_PictureBox_Cam5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_PictureBox_Cam5, "m_PictureBox_Cam5");
            this.m_PictureBox_Cam5.Name = "m_PictureBox_Cam5";
            this.m_PictureBox_Cam5.TabStop = false;
            // 
            // m_PictureBox_Cam4
            // 
            this.m_PictureBox_Cam4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_PictureBox_Cam4, "m_PictureBox_Cam4");
            this.m_PictureBox_Cam4.Name = "m_PictureBox_Cam4";
            this.m_PictureBox_Cam4.TabStop = false;
            // 
            // m_PictureBox_Cam3
            // 
            this.m_PictureBox_Cam3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_PictureBox_Cam3, "m_PictureBox_Cam3");
            this.m_PictureBox_Cam3.Name = "m_PictureBox_Cam3";
            this.m_PictureBox_Cam3.TabStop = false;
            // 
            // m_PictureBox_Cam2
            // 
            this.m_PictureBox_Cam2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_PictureBox_Cam2, "m_PictureBox_Cam2");
            this.m_PictureBox_Cam2.Name = "m_PictureBox_Cam2";
            this.m_PictureBox_Cam2.TabStop = false;
            // 
            // m_PictureBox_Cam1
            // 
            this.m_PictureBox_Cam1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_PictureBox_Cam1, "m_PictureBox_Cam1");
            this.m_PictureBox_Cam1.Name = "m_PictureBox_Cam1";
            this.m_PictureBox_Cam1.TabStop = false;
            // 
            // m_hdr_NameMyCameras
            // 
            this.m_hdr_NameMyCameras.BackColor = System.Drawing.SystemColors.Window;
            this.m_hdr_NameMyCameras.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_NameMyCameras, "m_hdr_NameMyCameras");
            this.m_hdr_NameMyCameras.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_NameMyCameras.Name = "m_hdr_NameMyCameras";
            // 
            // m_wpFindMyCameras_SearchForCameras
            // 
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_PictureBox_Icon_Cam6);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_PictureBox_Icon_Cam5);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_PictureBox_Icon_Cam4);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_PictureBox_Icon_Cam3);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_PictureBox_Icon_Cam2);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_PictureBox_Icon_Cam1);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_FindMyCameras_SearchForCameras_CameraTally);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_GroupBox_SearchForCameras_Details);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_ProgressBar_SearchingForCameras);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_SearchForCameras_SearchingforCameras);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_PictureBox_SearchForCameras_Animation);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_Icon_Cam6);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_Icon_Cam5);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_Icon_Cam4);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_Icon_Cam3);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_Icon_Cam2);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_Label_Icon_Cam1);
            this.m_wpFindMyCameras_SearchForCameras.Controls.Add(this.m_hdr_FindMyCameras_SearchForCameras);
            resources.ApplyResources(this.m_wpFindMyCameras_SearchForCameras, "m_wpFindMyCameras_SearchForCameras");
            this.m_wpFindMyCameras_SearchForCameras.IsFinishPage = false;
            this.m_wpFindMyCameras_SearchForCameras.Name = "m_wpFindMyCameras_SearchForCameras";
            this.m_wpFindMyCameras_SearchForCameras.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_SearchForCameras_CloseFromNext);
            this.m_wpFindMyCameras_SearchForCameras.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_SearchForCameras_CloseFromBack);
            this.m_wpFindMyCameras_SearchForCameras.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_SearchForCameras_ShowFromBack);
            this.m_wpFindMyCameras_SearchForCameras.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_SearchForCameras_ShowFromNext);
            // 
            // m_PictureBox_Icon_Cam6
            // 
            resources.ApplyResources(this.m_PictureBox_Icon_Cam6, "m_PictureBox_Icon_Cam6");
            this.m_PictureBox_Icon_Cam6.Name = "m_PictureBox_Icon_Cam6";
            this.m_PictureBox_Icon_Cam6.TabStop = false;
            // 
            // m_PictureBox_Icon_Cam5
            // 
            resources.ApplyResources(this.m_PictureBox_Icon_Cam5, "m_PictureBox_Icon_Cam5");
            this.m_PictureBox_Icon_Cam5.Name = "m_PictureBox_Icon_Cam5";
            this.m_PictureBox_Icon_Cam5.TabStop = false;
            // 
            // m_PictureBox_Icon_Cam4
            // 
            resources.ApplyResources(this.m_PictureBox_Icon_Cam4, "m_PictureBox_Icon_Cam4");
            this.m_PictureBox_Icon_Cam4.Name = "m_PictureBox_Icon_Cam4";
            this.m_PictureBox_Icon_Cam4.TabStop = false;
            // 
            // m_PictureBox_Icon_Cam3
            // 
            resources.ApplyResources(this.m_PictureBox_Icon_Cam3, "m_PictureBox_Icon_Cam3");
            this.m_PictureBox_Icon_Cam3.Name = "m_PictureBox_Icon_Cam3";
            this.m_PictureBox_Icon_Cam3.TabStop = false;
            // 
            // m_PictureBox_Icon_Cam2
            // 
            resources.ApplyResources(this.m_PictureBox_Icon_Cam2, "m_PictureBox_Icon_Cam2");
            this.m_PictureBox_Icon_Cam2.Name = "m_PictureBox_Icon_Cam2";
            this.m_PictureBox_Icon_Cam2.TabStop = false;
            // 
            // m_PictureBox_Icon_Cam1
            // 
            resources.ApplyResources(this.m_PictureBox_Icon_Cam1, "m_PictureBox_Icon_Cam1");
            this.m_PictureBox_Icon_Cam1.Name = "m_PictureBox_Icon_Cam1";
            this.m_PictureBox_Icon_Cam1.TabStop = false;
            // 
            // m_Label_FindMyCameras_SearchForCameras_CameraTally
            // 
            resources.ApplyResources(this.m_Label_FindMyCameras_SearchForCameras_CameraTally, "m_Label_FindMyCameras_SearchForCameras_CameraTally");
            this.m_Label_FindMyCameras_SearchForCameras_CameraTally.Name = "m_Label_FindMyCameras_SearchForCameras_CameraTally";
            // 
            // m_GroupBox_SearchForCameras_Details
            // 
            this.m_GroupBox_SearchForCameras_Details.Controls.Add(this.m_Label_SearchForCameras_Details);
            resources.ApplyResources(this.m_GroupBox_SearchForCameras_Details, "m_GroupBox_SearchForCameras_Details");
            this.m_GroupBox_SearchForCameras_Details.Name = "m_GroupBox_SearchForCameras_Details";
            this.m_GroupBox_SearchForCameras_Details.TabStop = false;
            // 
            // m_Label_SearchForCameras_Details
            // 
            resources.ApplyResources(this.m_Label_SearchForCameras_Details, "m_Label_SearchForCameras_Details");
            this.m_Label_SearchForCameras_Details.Name = "m_Label_SearchForCameras_Details";
            // 
            // m_ProgressBar_SearchingForCameras
            // 
            resources.ApplyResources(this.m_ProgressBar_SearchingForCameras, "m_ProgressBar_SearchingForCameras");
            this.m_ProgressBar_SearchingForCameras.Maximum = 30;
            this.m_ProgressBar_SearchingForCameras.Name = "m_ProgressBar_SearchingForCameras";
            // 
            // m_Label_SearchForCameras_SearchingforCameras
            // 
            resources.ApplyResources(this.m_Label_SearchForCameras_SearchingforCameras, "m_Label_SearchForCameras_SearchingforCameras");
            this.m_Label_SearchForCameras_SearchingforCameras.Name = "m_Label_SearchForCameras_SearchingforCameras";
            // 
            // m_PictureBox_SearchForCameras_Animation
            // 
            this.m_PictureBox_SearchForCameras_Animation.Image = global::SyriRen.Evrotec.Properties.Resources.FindCamera;
            resources.ApplyResources(this.m_PictureBox_SearchForCameras_Animation, "m_PictureBox_SearchForCameras_Animation");
            this.m_PictureBox_SearchForCameras_Animation.Name = "m_PictureBox_SearchForCameras_Animation";
            this.m_PictureBox_SearchForCameras_Animation.TabStop = false;
            // 
            // m_Label_Icon_Cam6
            // 
            resources.ApplyResources(this.m_Label_Icon_Cam6, "m_Label_Icon_Cam6");
            this.m_Label_Icon_Cam6.Name = "m_Label_Icon_Cam6";
            // 
            // m_Label_Icon_Cam5
            // 
            resources.ApplyResources(this.m_Label_Icon_Cam5, "m_Label_Icon_Cam5");
            this.m_Label_Icon_Cam5.Name = "m_Label_Icon_Cam5";
            // 
            // m_Label_Icon_Cam4
            // 
            resources.ApplyResources(this.m_Label_Icon_Cam4, "m_Label_Icon_Cam4");
            this.m_Label_Icon_Cam4.Name = "m_Label_Icon_Cam4";
            // 
            // m_Label_Icon_Cam3
            // 
            resources.ApplyResources(this.m_Label_Icon_Cam3, "m_Label_Icon_Cam3");
            this.m_Label_Icon_Cam3.Name = "m_Label_Icon_Cam3";
            // 
            // m_Label_Icon_Cam2
            // 
            resources.ApplyResources(this.m_Label_Icon_Cam2, "m_Label_Icon_Cam2");
            this.m_Label_Icon_Cam2.Name = "m_Label_Icon_Cam2";
            // 
            // m_Label_Icon_Cam1
            // 
            resources.ApplyResources(this.m_Label_Icon_Cam1, "m_Label_Icon_Cam1");
            this.m_Label_Icon_Cam1.Name = "m_Label_Icon_Cam1";
            // 
            // m_hdr_FindMyCameras_SearchForCameras
            // 
            this.m_hdr_FindMyCameras_SearchForCameras.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_SearchForCameras.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_SearchForCameras, "m_hdr_FindMyCameras_SearchForCameras");
            this.m_hdr_FindMyCameras_SearchForCameras.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_SearchForCameras.Name = "m_hdr_FindMyCameras_SearchForCameras";
            this.m_hdr_FindMyCameras_SearchForCameras.TabStop = false;
            // 
            // m_wpFindMyCameras_ComputerSetup
            // 
            this.m_wpFindMyCameras_ComputerSetup.Controls.Add(this.m_PictureBox_ComputerSetup_Animation);
            this.m_wpFindMyCameras_ComputerSetup.Controls.Add(this.m_GroupBox_ComputerSetup_Details);
            this.m_wpFindMyCameras_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_ClickNext);
            this.m_wpFindMyCameras_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_Info);
            this.m_wpFindMyCameras_ComputerSetup.Controls.Add(this.m_hdr_FindMyCameras_ComputerSetup);
            this.m_wpFindMyCameras_ComputerSetup.Controls.Add(this.m_TableLayoutPanel_ComputerSetup);
            resources.ApplyResources(this.m_wpFindMyCameras_ComputerSetup, "m_wpFindMyCameras_ComputerSetup");
            this.m_wpFindMyCameras_ComputerSetup.IsFinishPage = false;
            this.m_wpFindMyCameras_ComputerSetup.Name = "m_wpFindMyCameras_ComputerSetup";
            this.m_wpFindMyCameras_ComputerSetup.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_ComputerSetup_CloseFromNext);
            this.m_wpFindMyCameras_ComputerSetup.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_ComputerSetup_CloseFromBack);
            this.m_wpFindMyCameras_ComputerSetup.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_ComputerSetup_ShowFromBack);
            this.m_wpFindMyCameras_ComputerSetup.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_ComputerSetup_ShowFromNext);
            // 
            // m_PictureBox_ComputerSetup_Animation
            // 
            this.m_PictureBox_ComputerSetup_Animation.Image = global::SyriRen.Evrotec.Properties.Resources.FindComp;
            resources.ApplyResources(this.m_PictureBox_ComputerSetup_Animation, "m_PictureBox_ComputerSetup_Animation");
            this.m_PictureBox_ComputerSetup_Animation.Name = "m_PictureBox_ComputerSetup_Animation";
            this.m_PictureBox_ComputerSetup_Animation.TabStop = false;
            // 
            // m_GroupBox_ComputerSetup_Details
            // 
            this.m_GroupBox_ComputerSetup_Details.Controls.Add(this.m_Label_ComputerSetup_Details);
            resources.ApplyResources(this.m_GroupBox_ComputerSetup_Details, "m_GroupBox_ComputerSetup_Details");
            this.m_GroupBox_ComputerSetup_Details.Name = "m_GroupBox_ComputerSetup_Details";
            this.m_GroupBox_ComputerSetup_Details.TabStop = false;
            // 
            // m_Label_ComputerSetup_Details
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_Details, "m_Label_ComputerSetup_Details");
            this.m_Label_ComputerSetup_Details.Name = "m_Label_ComputerSetup_Details";
            // 
            // m_Label_ComputerSetup_ClickNext
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_ClickNext, "m_Label_ComputerSetup_ClickNext");
            this.m_Label_ComputerSetup_ClickNext.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_ComputerSetup_ClickNext.Name = "m_Label_ComputerSetup_ClickNext";
            // 
            // m_Label_ComputerSetup_Info
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_Info, "m_Label_ComputerSetup_Info");
            this.m_Label_ComputerSetup_Info.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_ComputerSetup_Info.Name = "m_Label_ComputerSetup_Info";
            // 
            // m_hdr_FindMyCameras_ComputerSetup
            // 
            this.m_hdr_FindMyCameras_ComputerSetup.BackColor = System.Drawing.SystemColors.Window;
            this.m_hdr_FindMyCameras_ComputerSetup.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_ComputerSetup, "m_hdr_FindMyCameras_ComputerSetup");
            this.m_hdr_FindMyCameras_ComputerSetup.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_ComputerSetup.Name = "m_hdr_FindMyCameras_ComputerSetup";
            // 
            // m_TableLayoutPanel_ComputerSetup
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_ComputerSetup, "m_TableLayoutPanel_ComputerSetup");
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_Conflicting169AdapterCheck_Status, 0, 3);
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_ConfigureWindowsFirewall_Status, 0, 1);
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_Conflicting169Adapter, 1, 3);
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_ConfigureUsb_Status, 0, 0);
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_CheckOtherFirewalls, 1, 2);
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_ConfigureUsb, 1, 0);
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_ConfigureWindowsFirewall, 1, 1);
            this.m_TableLayoutPanel_ComputerSetup.Controls.Add(this.m_Label_ComputerSetup_CheckOtherFirewalls_Status, 0, 2);
            this.m_TableLayoutPanel_ComputerSetup.Name = "m_TableLayoutPanel_ComputerSetup";
            // 
            // m_Label_ComputerSetup_Conflicting169AdapterCheck_Status
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_Conflicting169AdapterCheck_Status, "m_Label_ComputerSetup_Conflicting169AdapterCheck_Status");
            this.m_Label_ComputerSetup_Conflicting169AdapterCheck_Status.Name = "m_Label_ComputerSetup_Conflicting169AdapterCheck_Status";
            // 
            // m_Label_ComputerSetup_Conflicting169Adapter
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_Conflicting169Adapter, "m_Label_ComputerSetup_Conflicting169Adapter");
            this.m_Label_ComputerSetup_Conflicting169Adapter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_Label_ComputerSetup_Conflicting169Adapter.ImageList = this.m_ImageList;
            this.m_Label_ComputerSetup_Conflicting169Adapter.Name = "m_Label_ComputerSetup_Conflicting169Adapter";
            // 
            // m_Label_ComputerSetup_ConfigureUsb_Status
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_ConfigureUsb_Status, "m_Label_ComputerSetup_ConfigureUsb_Status");
            this.m_Label_ComputerSetup_ConfigureUsb_Status.Name = "m_Label_ComputerSetup_ConfigureUsb_Status";
            // 
            // m_Label_ComputerSetup_ConfigureWindowsFirewall_Status
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_ConfigureWindowsFirewall_Status, "m_Label_ComputerSetup_ConfigureWindowsFirewall_Status");
            this.m_Label_ComputerSetup_ConfigureWindowsFirewall_Status.Name = "m_Label_ComputerSetup_ConfigureWindowsFirewall_Status";
            // 
            // m_Label_ComputerSetup_CheckOtherFirewalls
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_CheckOtherFirewalls, "m_Label_ComputerSetup_CheckOtherFirewalls");
            this.m_Label_ComputerSetup_CheckOtherFirewalls.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_Label_ComputerSetup_CheckOtherFirewalls.ImageList = this.m_ImageList;
            this.m_Label_ComputerSetup_CheckOtherFirewalls.Name = "m_Label_ComputerSetup_CheckOtherFirewalls";
            // 
            // m_Label_ComputerSetup_ConfigureUsb
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_ConfigureUsb, "m_Label_ComputerSetup_ConfigureUsb");
            this.m_Label_ComputerSetup_ConfigureUsb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_Label_ComputerSetup_ConfigureUsb.ImageList = this.m_ImageList;
            this.m_Label_ComputerSetup_ConfigureUsb.Name = "m_Label_ComputerSetup_ConfigureUsb";
            // 
            // m_Label_ComputerSetup_ConfigureWindowsFirewall
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_ConfigureWindowsFirewall, "m_Label_ComputerSetup_ConfigureWindowsFirewall");
            this.m_Label_ComputerSetup_ConfigureWindowsFirewall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_Label_ComputerSetup_ConfigureWindowsFirewall.ImageList = this.m_ImageList;
            this.m_Label_ComputerSetup_ConfigureWindowsFirewall.Name = "m_Label_ComputerSetup_ConfigureWindowsFirewall";
            // 
            // m_Label_ComputerSetup_CheckOtherFirewalls_Status
            // 
            resources.ApplyResources(this.m_Label_ComputerSetup_CheckOtherFirewalls_Status, "m_Label_ComputerSetup_CheckOtherFirewalls_Status");
            this.m_Label_ComputerSetup_CheckOtherFirewalls_Status.Name = "m_Label_ComputerSetup_CheckOtherFirewalls_Status";
            // 
            // m_wpFindMyCameras_PlugInCamerasReminder
            // 
            this.m_wpFindMyCameras_PlugInCamerasReminder.Controls.Add(this.m_PictureBox_PlugInCameras);
            this.m_wpFindMyCameras_PlugInCamerasReminder.Controls.Add(this.m_Label_PlugInCameras_ClickNext);
            this.m_wpFindMyCameras_PlugInCamerasReminder.Controls.Add(this.m_Label_PlugInCameras_Instructions);
            this.m_wpFindMyCameras_PlugInCamerasReminder.Controls.Add(this.m_hdrPlugInCameras);
            resources.ApplyResources(this.m_wpFindMyCameras_PlugInCamerasReminder, "m_wpFindMyCameras_PlugInCamerasReminder");
            this.m_wpFindMyCameras_PlugInCamerasReminder.IsFinishPage = false;
            this.m_wpFindMyCameras_PlugInCamerasReminder.Name = "m_wpFindMyCameras_PlugInCamerasReminder";
            this.m_wpFindMyCameras_PlugInCamerasReminder.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_PlugInCamerasReminder_CloseFromNext);
            this.m_wpFindMyCameras_PlugInCamerasReminder.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_PlugInCamerasReminder_CloseFromBack);
            this.m_wpFindMyCameras_PlugInCamerasReminder.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_PlugInCamerasReminder_ShowFromBack);
            this.m_wpFindMyCameras_PlugInCamerasReminder.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_PlugInCamerasReminder_ShowFromNext);
            // 
            // m_PictureBox_PlugInCameras
            // 
            this.m_PictureBox_PlugInCameras.BackColor = System.Drawing.Color.Transparent;
            this.m_PictureBox_PlugInCameras.BackgroundImage = global::SyriRen.Evrotec.Properties.Resources.PlugInCameras;
            resources.ApplyResources(this.m_PictureBox_PlugInCameras, "m_PictureBox_PlugInCameras");
            this.m_PictureBox_PlugInCameras.Name = "m_PictureBox_PlugInCameras";
            this.m_PictureBox_PlugInCameras.TabStop = false;
            // 
            // m_Label_PlugInCameras_ClickNext
            // 
            resources.ApplyResources(this.m_Label_PlugInCameras_ClickNext, "m_Label_PlugInCameras_ClickNext");
            this.m_Label_PlugInCameras_ClickNext.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_PlugInCameras_ClickNext.Name = "m_Label_PlugInCameras_ClickNext";
            // 
            // m_Label_PlugInCameras_Instructions
            // 
            resources.ApplyResources(this.m_Label_PlugInCameras_Instructions, "m_Label_PlugInCameras_Instructions");
            this.m_Label_PlugInCameras_Instructions.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_PlugInCameras_Instructions.Name = "m_Label_PlugInCameras_Instructions";
            // 
            // m_hdrPlugInCameras
            // 
            this.m_hdrPlugInCameras.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdrPlugInCameras.CausesValidation = false;
            resources.ApplyResources(this.m_hdrPlugInCameras, "m_hdrPlugInCameras");
            this.m_hdrPlugInCameras.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrPlugInCameras.Name = "m_hdrPlugInCameras";
            this.m_hdrPlugInCameras.TabStop = false;
            // 
            // m_wpFindMyCameras_PlugInUSBReminder
            // 
            this.m_wpFindMyCameras_PlugInUSBReminder.Controls.Add(this.m_label_WaitingForUsbPlugin);
            this.m_wpFindMyCameras_PlugInUSBReminder.Controls.Add(this.m_PictureBox_PlugInUsb);
            this.m_wpFindMyCameras_PlugInUSBReminder.Controls.Add(this.m_Label_PlugInUsbAdapter_Instructions);
            this.m_wpFindMyCameras_PlugInUSBReminder.Controls.Add(this.m_hdrPlugInUSB);
            resources.ApplyResources(this.m_wpFindMyCameras_PlugInUSBReminder, "m_wpFindMyCameras_PlugInUSBReminder");
            this.m_wpFindMyCameras_PlugInUSBReminder.IsFinishPage = false;
            this.m_wpFindMyCameras_PlugInUSBReminder.Name = "m_wpFindMyCameras_PlugInUSBReminder";
            this.m_wpFindMyCameras_PlugInUSBReminder.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_PlugInUSBReminder_CloseFromNext);
            this.m_wpFindMyCameras_PlugInUSBReminder.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFindMyCameras_PlugInUSBReminder_CloseFromBack);
            this.m_wpFindMyCameras_PlugInUSBReminder.ShowFromBack += new System.EventHandler(this.m_wpFindMyCameras_PlugInUSBReminder_ShowFromBack);
            this.m_wpFindMyCameras_PlugInUSBReminder.ShowFromNext += new System.EventHandler(this.m_wpFindMyCameras_PlugInUSBReminder_ShowFromNext);
            // 
            // m_label_WaitingForUsbPlugin
            // 
            resources.ApplyResources(this.m_label_WaitingForUsbPlugin, "m_label_WaitingForUsbPlugin");
            this.m_label_WaitingForUsbPlugin.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_label_WaitingForUsbPlugin.Name = "m_label_WaitingForUsbPlugin";
            // 
            // m_PictureBox_PlugInUsb
            // 
            this.m_PictureBox_PlugInUsb.BackColor = System.Drawing.Color.Transparent;
            this.m_PictureBox_PlugInUsb.BackgroundImage = global::SyriRen.Evrotec.Properties.Resources.PlugInUsb;
            resources.ApplyResources(this.m_PictureBox_PlugInUsb, "m_PictureBox_PlugInUsb");
            this.m_PictureBox_PlugInUsb.Name = "m_PictureBox_PlugInUsb";
            this.m_PictureBox_PlugInUsb.TabStop = false;
            // 
            // m_Label_PlugInUsbAdapter_Instructions
            // 
            resources.ApplyResources(this.m_Label_PlugInUsbAdapter_Instructions, "m_Label_PlugInUsbAdapter_Instructions");
            this.m_Label_PlugInUsbAdapter_Instructions.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_PlugInUsbAdapter_Instructions.Name = "m_Label_PlugInUsbAdapter_Instructions";
            // 
            // m_hdrPlugInUSB
            // 
            this.m_hdrPlugInUSB.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdrPlugInUSB.CausesValidation = false;
            resources.ApplyResources(this.m_hdrPlugInUSB, "m_hdrPlugInUSB");
            this.m_hdrPlugInUSB.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrPlugInUSB.Name = "m_hdrPlugInUSB";
            this.m_hdrPlugInUSB.TabStop = false;
            // 
            // m_wpFindMyCameras_GetConfig
            // 
            this.m_wpFindMyCameras_GetConfig.Controls.Add(this.m_GroupBox_HowManyCameras);
            this.m_wpFindMyCameras_GetConfig.Controls.Add(this.m_GroupBox_ConnectionType);
            this.m_wpFindMyCameras_GetConfig.Controls.Add(this.m_hdrFindMyCameras_GetNumCams);
            resources.ApplyResources(this.m_wpFindMyCameras_GetConfig, "m_wpFindMyCameras_GetConfig");
            this.m_wpFindMyCameras_GetConfig.IsFinishPage = false;
            this.m_wpFindMyCameras_GetConfig.Name = "m_wpFindMyCameras_GetConfig";
            this.m_wpFindMyCameras_GetConfig.CloseFromNext += new Gui.Wizard.PageEventHandler(this.wpFindMyCameras_GetConfig_CloseFromNext);
            this.m_wpFindMyCameras_GetConfig.CloseFromBack += new Gui.Wizard.PageEventHandler(this.wpFindMyCameras_GetConfig_CloseFromBack);
            this.m_wpFindMyCameras_GetConfig.ShowFromBack += new System.EventHandler(this.wpFindMyCameras_GetConfig_ShowFromBack);
            this.m_wpFindMyCameras_GetConfig.ShowFromNext += new System.EventHandler(this.wpFindMyCameras_GetConfig_ShowFromNext);
            // 
            // m_GroupBox_HowManyCameras
            // 
            this.m_GroupBox_HowManyCameras.Controls.Add(this.m_PictureBox_Icon_Cam);
            this.m_GroupBox_HowManyCameras.Controls.Add(this.m_Label_HowManyCameras);
            this.m_GroupBox_HowManyCameras.Controls.Add(this.m_NumericUpDown_HowManyCameras);
            resources.ApplyResources(this.m_GroupBox_HowManyCameras, "m_GroupBox_HowManyCameras");
            this.m_GroupBox_HowManyCameras.Name = "m_GroupBox_HowManyCameras";
            this.m_GroupBox_HowManyCameras.TabStop = false;
            // 
            // m_PictureBox_Icon_Cam
            // 
            resources.ApplyResources(this.m_PictureBox_Icon_Cam, "m_PictureBox_Icon_Cam");
            this.m_PictureBox_Icon_Cam.Name = "m_PictureBox_Icon_Cam";
            this.m_PictureBox_Icon_Cam.TabStop = false;
            // 
            // m_Label_HowManyCameras
            // 
            resources.ApplyResources(this.m_Label_HowManyCameras, "m_Label_HowManyCameras");
            this.m_Label_HowManyCameras.MaximumSize = new System.Drawing.Size(200, 0);
            this.m_Label_HowManyCameras.Name = "m_Label_HowManyCameras";
            // 
            // m_GroupBox_ConnectionType
            // 
            this.m_GroupBox_ConnectionType.Controls.Add(this.m_RadioButton_Connection_OtherLAN);
            this.m_GroupBox_ConnectionType.Controls.Add(this.m_RadioButton_Connection_OtherHomePlug);
            this.m_GroupBox_ConnectionType.Controls.Add(this.m_RadioButton_Connection_SyriRenUSB);
            this.m_GroupBox_ConnectionType.Controls.Add(this.m_Label_HowAreYouConnected);
            resources.ApplyResources(this.m_GroupBox_ConnectionType, "m_GroupBox_ConnectionType");
            this.m_GroupBox_ConnectionType.Name = "m_GroupBox_ConnectionType";
            this.m_GroupBox_ConnectionType.TabStop = false;
            // 
            // m_Label_HowAreYouConnected
            // 
            resources.ApplyResources(this.m_Label_HowAreYouConnected, "m_Label_HowAreYouConnected");
            this.m_Label_HowAreYouConnected.MaximumSize = new System.Drawing.Size(300, 0);
            this.m_Label_HowAreYouConnected.Name = "m_Label_HowAreYouConnected";
            // 
            // m_hdrFindMyCameras_GetNumCams
            // 
            this.m_hdrFindMyCameras_GetNumCams.BackColor = System.Drawing.SystemColors.Window;
            this.m_hdrFindMyCameras_GetNumCams.CausesValidation = false;
            resources.ApplyResources(this.m_hdrFindMyCameras_GetNumCams, "m_hdrFindMyCameras_GetNumCams");
            this.m_hdrFindMyCameras_GetNumCams.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrFindMyCameras_GetNumCams.Name = "m_hdrFindMyCameras_GetNumCams";
            // 
            // m_wpRVUseExistingAccount
            // 
            this.m_wpRVUseExistingAccount.Controls.Add(this.m_GroupBox_UseExistingAccount_LocationSettings);
            this.m_wpRVUseExistingAccount.Controls.Add(this.m_Label_RV_ExistingAcct_Instructions);
            this.m_wpRVUseExistingAccount.Controls.Add(this.m_GroupBox_UseExistingAccount_AccountInfo);
            this.m_wpRVUseExistingAccount.Controls.Add(this.m_hdrRVUseExistingAccount);
            resources.ApplyResources(this.m_wpRVUseExistingAccount, "m_wpRVUseExistingAccount");
            this.m_wpRVUseExistingAccount.IsFinishPage = false;
            this.m_wpRVUseExistingAccount.Name = "m_wpRVUseExistingAccount";
            this.m_wpRVUseExistingAccount.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpRVUseExistingAccount_CloseFromNext);
            this.m_wpRVUseExistingAccount.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpRVUseExistingAccount_CloseFromBack);
            this.m_wpRVUseExistingAccount.ShowFromBack += new System.EventHandler(this.m_wpRVUseExistingAccount_ShowFromBack);
            this.m_wpRVUseExistingAccount.ShowFromNext += new System.EventHandler(this.m_wpRVUseExistingAccount_ShowFromNext);
            // 
            // m_GroupBox_UseExistingAccount_LocationSettings
            // 
            this.m_GroupBox_UseExistingAccount_LocationSettings.Controls.Add(this.m_TextBox_RV_ExistingAcct_SiteName);
            this.m_GroupBox_UseExistingAccount_LocationSettings.Controls.Add(this.m_CheckBox_RVExistingAccount_EnableRV);
            this.m_GroupBox_UseExistingAccount_LocationSettings.Controls.Add(this.m_Label_RV_ExistingAcct_SiteLocation);
            resources.ApplyResources(this.m_GroupBox_UseExistingAccount_LocationSettings, "m_GroupBox_UseExistingAccount_LocationSettings");
            this.m_GroupBox_UseExistingAccount_LocationSettings.Name = "m_GroupBox_UseExistingAccount_LocationSettings";
            this.m_GroupBox_UseExistingAccount_LocationSettings.TabStop = false;
            // 
            // m_Label_RV_ExistingAcct_SiteLocation
            // 
            resources.ApplyResources(this.m_Label_RV_ExistingAcct_SiteLocation, "m_Label_RV_ExistingAcct_SiteLocation");
            this.m_Label_RV_ExistingAcct_SiteLocation.Name = "m_Label_RV_ExistingAcct_SiteLocation";
            // 
            // m_Label_RV_ExistingAcct_Instructions
            // 
            resources.ApplyResources(this.m_Label_RV_ExistingAcct_Instructions, "m_Label_RV_ExistingAcct_Instructions");
            this.m_Label_RV_ExistingAcct_Instructions.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_RV_ExistingAcct_Instructions.Name = "m_Label_RV_ExistingAcct_Instructions";
            // 
            // m_GroupBox_UseExistingAccount_AccountInfo
            // 
            this.m_GroupBox_UseExistingAccount_AccountInfo.Controls.Add(this.m_TextBox_RV_ExistingAcct_Password);
            this.m_GroupBox_UseExistingAccount_AccountInfo.Controls.Add(this.m_TextBox_RV_ExistingAcct_EmailAddress);
            this.m_GroupBox_UseExistingAccount_AccountInfo.Controls.Add(this.m_LinkLabel_ForgotPassword);
            this.m_GroupBox_UseExistingAccount_AccountInfo.Controls.Add(this.m_Label_RV_ExistingAcct_EmailAddress);
            this.m_GroupBox_UseExistingAccount_AccountInfo.Controls.Add(this.m_Label_RV_ExistingAcct_Password);
            resources.ApplyResources(this.m_GroupBox_UseExistingAccount_AccountInfo, "m_GroupBox_UseExistingAccount_AccountInfo");
            this.m_GroupBox_UseExistingAccount_AccountInfo.Name = "m_GroupBox_UseExistingAccount_AccountInfo";
            this.m_GroupBox_UseExistingAccount_AccountInfo.TabStop = false;
            // 
            // m_LinkLabel_ForgotPassword
            // 
            resources.ApplyResources(this.m_LinkLabel_ForgotPassword, "m_LinkLabel_ForgotPassword");
            this.m_LinkLabel_ForgotPassword.Name = "m_LinkLabel_ForgotPassword";
            this.m_LinkLabel_ForgotPassword.TabStop = true;
            this.m_LinkLabel_ForgotPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_ForgotPassword_LinkClicked);
            // 
            // m_Label_RV_ExistingAcct_EmailAddress
            // 
            this.m_Label_RV_ExistingAcct_EmailAddress.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_Label_RV_ExistingAcct_EmailAddress, "m_Label_RV_ExistingAcct_EmailAddress");
            this.m_Label_RV_ExistingAcct_EmailAddress.Name = "m_Label_RV_ExistingAcct_EmailAddress";
            // 
            // m_Label_RV_ExistingAcct_Password
            // 
            resources.ApplyResources(this.m_Label_RV_ExistingAcct_Password, "m_Label_RV_ExistingAcct_Password");
            this.m_Label_RV_ExistingAcct_Password.Name = "m_Label_RV_ExistingAcct_Password";
            // 
            // m_hdrRVUseExistingAccount
            // 
            this.m_hdrRVUseExistingAccount.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdrRVUseExistingAccount.CausesValidation = false;
            resources.ApplyResources(this.m_hdrRVUseExistingAccount, "m_hdrRVUseExistingAccount");
            this.m_hdrRVUseExistingAccount.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrRVUseExistingAccount.Name = "m_hdrRVUseExistingAccount";
            // 
            // m_wpRVCreateNewAccount_P2
            // 
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Checkbox_AgreeToPrivacyPolicy);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_LinkLabel_AgreeToPrivacyPolicy);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_TextBox_RV_NewAcct_SecretAnswer);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_TextBox_RV_NewAcct_SecretQuestion);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_TextBox_RV_NewAcct_ConfirmPassword);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_TextBox_RV_NewAcct_EnterPassword);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_TextBox_RV_NewAcct_ConfirmEmailAddress);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_TextBox_RV_NewAcct_EmailAddress);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Label_RV_NewAcct_Answer);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Label_RV_NewAcct_SecretQuestion);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Label_RV_NewAcct_ConfirmPassword);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Label_RV_NewAcct_Password);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Label_RV_NewAcct_ConfirmEmail);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Label_RV_NewAcct_Email);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_Label_RVNewAccount_Information_2);
            this.m_wpRVCreateNewAccount_P2.Controls.Add(this.m_hdrRv_NewAcct_P1);
            resources.ApplyResources(this.m_wpRVCreateNewAccount_P2, "m_wpRVCreateNewAccount_P2");
            this.m_wpRVCreateNewAccount_P2.IsFinishPage = false;
            this.m_wpRVCreateNewAccount_P2.Name = "m_wpRVCreateNewAccount_P2";
            this.m_wpRVCreateNewAccount_P2.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpRVCreateNewAccount_2_CloseFromNext);
            this.m_wpRVCreateNewAccount_P2.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpRVCreateNewAccount_2_CloseFromBack);
            this.m_wpRVCreateNewAccount_P2.ShowFromBack += new System.EventHandler(this.m_wpRVCreateNewAccount_2_ShowFromBack);
            this.m_wpRVCreateNewAccount_P2.ShowFromNext += new System.EventHandler(this.m_wpRVCreateNewAccount_2_ShowFromNext);
            // 
            // m_Checkbox_AgreeToPrivacyPolicy
            // 
            resources.ApplyResources(this.m_Checkbox_AgreeToPrivacyPolicy, "m_Checkbox_AgreeToPrivacyPolicy");
            this.m_Checkbox_AgreeToPrivacyPolicy.Name = "m_Checkbox_AgreeToPrivacyPolicy";
            this.m_Checkbox_AgreeToPrivacyPolicy.UseVisualStyleBackColor = false;
            this.m_Checkbox_AgreeToPrivacyPolicy.MouseEnter += new System.EventHandler(this.HideProblemTooltipOnMouseEnter);
            // 
            // m_LinkLabel_AgreeToPrivacyPolicy
            // 
            resources.ApplyResources(this.m_LinkLabel_AgreeToPrivacyPolicy, "m_LinkLabel_AgreeToPrivacyPolicy");
            this.m_LinkLabel_AgreeToPrivacyPolicy.Name = "m_LinkLabel_AgreeToPrivacyPolicy";
            this.m_LinkLabel_AgreeToPrivacyPolicy.TabStop = true;
            this.m_LinkLabel_AgreeToPrivacyPolicy.UseCompatibleTextRendering = true;
            this.m_LinkLabel_AgreeToPrivacyPolicy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_AgreeToPrivacyPolicy_LinkClicked);
            this.m_LinkLabel_AgreeToPrivacyPolicy.MouseEnter += new System.EventHandler(this.HideProblemTooltipOnMouseEnter);
            // 
            // m_TextBox_RV_NewAcct_SecretAnswer
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_SecretAnswer, "m_TextBox_RV_NewAcct_SecretAnswer");
            this.m_TextBox_RV_NewAcct_SecretAnswer.Name = "m_TextBox_RV_NewAcct_SecretAnswer";
            this.m_TextBox_RV_NewAcct_SecretAnswer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_ConfirmPassword
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_ConfirmPassword, "m_TextBox_RV_NewAcct_ConfirmPassword");
            this.m_TextBox_RV_NewAcct_ConfirmPassword.Name = "m_TextBox_RV_NewAcct_ConfirmPassword";
            this.m_TextBox_RV_NewAcct_ConfirmPassword.UseSystemPasswordChar = true;
            this.m_TextBox_RV_NewAcct_ConfirmPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_TextBox_RV_NewAcct_ConfirmEmailAddress
            // 
            resources.ApplyResources(this.m_TextBox_RV_NewAcct_ConfirmEmailAddress, "m_TextBox_RV_NewAcct_ConfirmEmailAddress");
            this.m_TextBox_RV_NewAcct_ConfirmEmailAddress.Name = "m_TextBox_RV_NewAcct_ConfirmEmailAddress";
            this.m_TextBox_RV_NewAcct_ConfirmEmailAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_RV_KeyDown);
            // 
            // m_Label_RV_NewAcct_Answer
            // 
            this.m_Label_RV_NewAcct_Answer.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_RV_NewAcct_Answer, "m_Label_RV_NewAcct_Answer");
            this.m_Label_RV_NewAcct_Answer.Name = "m_Label_RV_NewAcct_Answer";
            // 
            // m_Label_RV_NewAcct_SecretQuestion
            // 
            this.m_Label_RV_NewAcct_SecretQuestion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_RV_NewAcct_SecretQuestion, "m_Label_RV_NewAcct_SecretQuestion");
            this.m_Label_RV_NewAcct_SecretQuestion.Name = "m_Label_RV_NewAcct_SecretQuestion";
            // 
            // m_Label_RV_NewAcct_ConfirmPassword
            // 
            this.m_Label_RV_NewAcct_ConfirmPassword.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_RV_NewAcct_ConfirmPassword, "m_Label_RV_NewAcct_ConfirmPassword");
            this.m_Label_RV_NewAcct_ConfirmPassword.Name = "m_Label_RV_NewAcct_ConfirmPassword";
            // 
            // m_Label_RV_NewAcct_Password
            // 
            this.m_Label_RV_NewAcct_Password.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_RV_NewAcct_Password, "m_Label_RV_NewAcct_Password");
            this.m_Label_RV_NewAcct_Password.Name = "m_Label_RV_NewAcct_Password";
            // 
            // m_Label_RV_NewAcct_ConfirmEmail
            // 
            this.m_Label_RV_NewAcct_ConfirmEmail.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_RV_NewAcct_ConfirmEmail, "m_Label_RV_NewAcct_ConfirmEmail");
            this.m_Label_RV_NewAcct_ConfirmEmail.Name = "m_Label_RV_NewAcct_ConfirmEmail";
            // 
            // m_Label_RV_NewAcct_Email
            // 
            this.m_Label_RV_NewAcct_Email.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_RV_NewAcct_Email, "m_Label_RV_NewAcct_Email");
            this.m_Label_RV_NewAcct_Email.Name = "m_Label_RV_NewAcct_Email";
            // 
            // m_Label_RVNewAccount_Information_2
            // 
            resources.ApplyResources(this.m_Label_RVNewAccount_Information_2, "m_Label_RVNewAccount_Information_2");
            this.m_Label_RVNewAccount_Information_2.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_RVNewAccount_Information_2.Name = "m_Label_RVNewAccount_Information_2";
            // 
            // m_hdrRv_NewAcct_P1
            // 
            this.m_hdrRv_NewAcct_P1.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdrRv_NewAcct_P1.CausesValidation = false;
            resources.ApplyResources(this.m_hdrRv_NewAcct_P1, "m_hdrRv_NewAcct_P1");
            this.m_hdrRv_NewAcct_P1.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrRv_NewAcct_P1.Name = "m_hdrRv_NewAcct_P1";
            this.m_hdrRv_NewAcct_P1.TabStop = false;
            // 
            // m_wpRVCreateNewAccount_P1
            // 
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_TextBox_RV_NewAcct_LastName);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_TextBox_RV_NewAcct_SiteName);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_TextBox_RV_NewAcct_FirstName);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_CheckBox_RV_NewAcct_CanContact);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_CheckBox_RV_NewAcct_EnableRV);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_Label_RVNewAccount_LocationName);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_Label_RVNewAccount_LastName);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_Label_RVNewAccount_FirstName);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_Label_RVNewAccount_Information);
            this.m_wpRVCreateNewAccount_P1.Controls.Add(this.m_hdrRVCreateNewAccount);
            resources.ApplyResources(this.m_wpRVCreateNewAccount_P1, "m_wpRVCreateNewAccount_P1");
            this.m_wpRVCreateNewAccount_P1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_wpRVCreateNewAccount_P1.IsFinishPage = false;
            this.m_wpRVCreateNewAccount_P1.Name = "m_wpRVCreateNewAccount_P1";
            this.m_wpRVCreateNewAccount_P1.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpRVCreateNewAccount_CloseFromNext);
            this.m_wpRVCreateNewAccount_P1.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpRVCreateNewAccount_CloseFromBack);
            this.m_wpRVCreateNewAccount_P1.ShowFromBack += new System.EventHandler(this.m_wpRVCreateNewAccount_ShowFromBack);
            this.m_wpRVCreateNewAccount_P1.ShowFromNext += new System.EventHandler(this.m_wpRVCreateNewAccount_ShowFromNext);
            // 
            // m_CheckBox_RV_NewAcct_CanContact
            // 
            this.m_CheckBox_RV_NewAcct_CanContact.Checked = true;
            this.m_CheckBox_RV_NewAcct_CanContact.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_CheckBox_RV_NewAcct_CanContact, "m_CheckBox_RV_NewAcct_CanContact");
            this.m_CheckBox_RV_NewAcct_CanContact.Name = "m_CheckBox_RV_NewAcct_CanContact";
            this.m_CheckBox_RV_NewAcct_CanContact.UseVisualStyleBackColor = true;
            // 
            // m_CheckBox_RV_NewAcct_EnableRV
            // 
            this.m_CheckBox_RV_NewAcct_EnableRV.Checked = true;
            this.m_CheckBox_RV_NewAcct_EnableRV.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.m_CheckBox_RV_NewAcct_EnableRV, "m_CheckBox_RV_NewAcct_EnableRV");
            this.m_CheckBox_RV_NewAcct_EnableRV.Name = "m_CheckBox_RV_NewAcct_EnableRV";
            this.m_CheckBox_RV_NewAcct_EnableRV.UseVisualStyleBackColor = true;
            this.m_CheckBox_RV_NewAcct_EnableRV.MouseEnter += new System.EventHandler(this.m_CheckBox_RVNewAccount_EnableRV_MouseEnter);
            // 
            // m_Label_RVNewAccount_LocationName
            // 
            resources.ApplyResources(this.m_Label_RVNewAccount_LocationName, "m_Label_RVNewAccount_LocationName");
            this.m_Label_RVNewAccount_LocationName.Name = "m_Label_RVNewAccount_LocationName";
            // 
            // m_Label_RVNewAccount_LastName
            // 
            resources.ApplyResources(this.m_Label_RVNewAccount_LastName, "m_Label_RVNewAccount_LastName");
            this.m_Label_RVNewAccount_LastName.Name = "m_Label_RVNewAccount_LastName";
            // 
            // m_Label_RVNewAccount_FirstName
            // 
            resources.ApplyResources(this.m_Label_RVNewAccount_FirstName, "m_Label_RVNewAccount_FirstName");
            this.m_Label_RVNewAccount_FirstName.Name = "m_Label_RVNewAccount_FirstName";
            // 
            // m_Label_RVNewAccount_Information
            // 
            resources.ApplyResources(this.m_Label_RVNewAccount_Information, "m_Label_RVNewAccount_Information");
            this.m_Label_RVNewAccount_Information.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_RVNewAccount_Information.Name = "m_Label_RVNewAccount_Information";
            // 
            // m_hdrRVCreateNewAccount
            // 
            this.m_hdrRVCreateNewAccount.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdrRVCreateNewAccount.CausesValidation = false;
            resources.ApplyResources(this.m_hdrRVCreateNewAccount, "m_hdrRVCreateNewAccount");
            this.m_hdrRVCreateNewAccount.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrRVCreateNewAccount.Name = "m_hdrRVCreateNewAccount";
            this.m_hdrRVCreateNewAccount.TabStop = false;
            // 
            // m_wpSetupRemoteViewing
            // 
            this.m_wpSetupRemoteViewing.Controls.Add(this.m_Label_RVInitialPage_Instructions);
            this.m_wpSetupRemoteViewing.Controls.Add(this.m_Label_RVInitialPage_Remember);
            this.m_wpSetupRemoteViewing.Controls.Add(this.m_RadioButton_RVSetupNewAccount);
            this.m_wpSetupRemoteViewing.Controls.Add(this.m_RadioButton_RVUseExistingAccount);
            this.m_wpSetupRemoteViewing.Controls.Add(this.m_RadioButton_RVSetupLater);
            this.m_wpSetupRemoteViewing.Controls.Add(this.m_hdrSetupRemoteViewing);
            resources.ApplyResources(this.m_wpSetupRemoteViewing, "m_wpSetupRemoteViewing");
            this.m_wpSetupRemoteViewing.IsFinishPage = false;
            this.m_wpSetupRemoteViewing.Name = "m_wpSetupRemoteViewing";
            this.m_wpSetupRemoteViewing.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpSetupRemoteViewing_CloseFromNext);
            this.m_wpSetupRemoteViewing.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpSetupRemoteViewing_CloseFromBack);
            this.m_wpSetupRemoteViewing.ShowFromBack += new System.EventHandler(this.m_wpSetupRemoteViewing_ShowFromBack);
            this.m_wpSetupRemoteViewing.ShowFromNext += new System.EventHandler(this.m_wpSetupRemoteViewing_ShowFromNext);
            // 
            // m_Label_RVInitialPage_Instructions
            // 
            resources.ApplyResources(this.m_Label_RVInitialPage_Instructions, "m_Label_RVInitialPage_Instructions");
            this.m_Label_RVInitialPage_Instructions.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_RVInitialPage_Instructions.Name = "m_Label_RVInitialPage_Instructions";
            // 
            // m_Label_RVInitialPage_Remember
            // 
            resources.ApplyResources(this.m_Label_RVInitialPage_Remember, "m_Label_RVInitialPage_Remember");
            this.m_Label_RVInitialPage_Remember.MaximumSize = new System.Drawing.Size(480, 0);
            this.m_Label_RVInitialPage_Remember.Name = "m_Label_RVInitialPage_Remember";
            // 
            // m_hdrSetupRemoteViewing
            // 
            this.m_hdrSetupRemoteViewing.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdrSetupRemoteViewing.CausesValidation = false;
            resources.ApplyResources(this.m_hdrSetupRemoteViewing, "m_hdrSetupRemoteViewing");
            this.m_hdrSetupRemoteViewing.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrSetupRemoteViewing.Name = "m_hdrSetupRemoteViewing";
            // 
            // m_wpSetupEvrotecVideoStorage
            // 
            this.m_wpSetupEvrotecVideoStorage.Controls.Add(this.m_Label_VideoSetupWarning);
            this.m_wpSetupEvrotecVideoStorage.Controls.Add(this.m_hdrSetupVideoStorage);
            this.m_wpSetupEvrotecVideoStorage.Controls.Add(this.m_TableLayoutPanel_VideoStorage1);
            this.m_wpSetupEvrotecVideoStorage.Controls.Add(this.m_TableLayoutPanel_VideoStorage2);
            this.m_wpSetupEvrotecVideoStorage.Controls.Add(this.m_TableLayoutPanel_VideoStorage3);
            this.m_wpSetupEvrotecVideoStorage.Controls.Add(this.m_Panel_Pie);
            resources.ApplyResources(this.m_wpSetupEvrotecVideoStorage, "m_wpSetupEvrotecVideoStorage");
            this.m_wpSetupEvrotecVideoStorage.IsFinishPage = false;
            this.m_wpSetupEvrotecVideoStorage.Name = "m_wpSetupEvrotecVideoStorage";
            this.m_wpSetupEvrotecVideoStorage.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpSetupEvrotecVideoStorage_CloseFromNext);
            this.m_wpSetupEvrotecVideoStorage.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpSetupEvrotecVideoStorage_CloseFromBack);
            this.m_wpSetupEvrotecVideoStorage.ShowFromBack += new System.EventHandler(this.m_wpSetupEvrotecVideoStorage_ShowFromBack);
            this.m_wpSetupEvrotecVideoStorage.ShowFromNext += new System.EventHandler(this.m_wpSetupEvrotecVideoStorage_ShowFromNext);
            // 
            // m_Label_VideoSetupWarning
            // 
            resources.ApplyResources(this.m_Label_VideoSetupWarning, "m_Label_VideoSetupWarning");
            this.m_Label_VideoSetupWarning.ForeColor = System.Drawing.Color.OrangeRed;
            this.m_Label_VideoSetupWarning.Name = "m_Label_VideoSetupWarning";
            // 
            // m_hdrSetupVideoStorage
            // 
            this.m_hdrSetupVideoStorage.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdrSetupVideoStorage.CausesValidation = false;
            resources.ApplyResources(this.m_hdrSetupVideoStorage, "m_hdrSetupVideoStorage");
            this.m_hdrSetupVideoStorage.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdrSetupVideoStorage.Name = "m_hdrSetupVideoStorage";
            // 
            // m_TableLayoutPanel_VideoStorage1
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_VideoStorage1, "m_TableLayoutPanel_VideoStorage1");
            this.m_TableLayoutPanel_VideoStorage1.Controls.Add(this.m_Button_Browse, 2, 0);
            this.m_TableLayoutPanel_VideoStorage1.Controls.Add(this.m_Label_VideoPath, 0, 0);
            this.m_TableLayoutPanel_VideoStorage1.Controls.Add(this.m_TextBox_VideoPath, 1, 0);
            this.m_TableLayoutPanel_VideoStorage1.MaximumSize = new System.Drawing.Size(470, 0);
            this.m_TableLayoutPanel_VideoStorage1.Name = "m_TableLayoutPanel_VideoStorage1";
            // 
            // m_Label_VideoPath
            // 
            this.m_Label_VideoPath.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_Label_VideoPath, "m_Label_VideoPath");
            this.m_Label_VideoPath.Name = "m_Label_VideoPath";
            // 
            // m_TableLayoutPanel_VideoStorage2
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_VideoStorage2, "m_TableLayoutPanel_VideoStorage2");
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_Label_DriveSize, 0, 0);
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_Label_FreeSpace, 0, 1);
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_Label_ExistingEvrotecVideo, 0, 2);
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_Label_DvssAllocation, 0, 3);
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_TextBox_ExistingEvrotecVideo, 1, 2);
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_TextBox_DriveSize, 1, 0);
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_TextBox_FreeSpace, 1, 1);
            this.m_TableLayoutPanel_VideoStorage2.Controls.Add(this.m_TextBox_DvssAllocation, 1, 3);
            this.m_TableLayoutPanel_VideoStorage2.Name = "m_TableLayoutPanel_VideoStorage2";
            // 
            // m_Label_DriveSize
            // 
            this.m_Label_DriveSize.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_Label_DriveSize, "m_Label_DriveSize");
            this.m_Label_DriveSize.Name = "m_Label_DriveSize";
            // 
            // m_Label_FreeSpace
            // 
            this.m_Label_FreeSpace.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_FreeSpace, "m_Label_FreeSpace");
            this.m_Label_FreeSpace.Name = "m_Label_FreeSpace";
            // 
            // m_Label_ExistingEvrotecVideo
            // 
            this.m_Label_ExistingEvrotecVideo.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_Label_ExistingEvrotecVideo, "m_Label_ExistingEvrotecVideo");
            this.m_Label_ExistingEvrotecVideo.Name = "m_Label_ExistingEvrotecVideo";
            // 
            // m_Label_DvssAllocation
            // 
            this.m_Label_DvssAllocation.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_Label_DvssAllocation, "m_Label_DvssAllocation");
            this.m_Label_DvssAllocation.Name = "m_Label_DvssAllocation";
            // 
            // m_TableLayoutPanel_VideoStorage3
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_VideoStorage3, "m_TableLayoutPanel_VideoStorage3");
            this.m_TableLayoutPanel_VideoStorage3.Controls.Add(this.m_Button_RestoreRecommendedSettings, 0, 0);
            this.m_TableLayoutPanel_VideoStorage3.Name = "m_TableLayoutPanel_VideoStorage3";
            // 
            // m_Panel_Pie
            // 
            this.m_Panel_Pie.Controls.Add(this.m_TableLayoutPanel_VideoStorage5);
            this.m_Panel_Pie.Controls.Add(this.m_TableLayoutPanel_VideoStorage4);
            this.m_Panel_Pie.Controls.Add(this.m_TrackBar_MaxSpaceAdjust);
            this.m_Panel_Pie.Controls.Add(this.m_MyPieChart);
            resources.ApplyResources(this.m_Panel_Pie, "m_Panel_Pie");
            this.m_Panel_Pie.Name = "m_Panel_Pie";
            // 
            // m_TableLayoutPanel_VideoStorage5
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_VideoStorage5, "m_TableLayoutPanel_VideoStorage5");
            this.m_TableLayoutPanel_VideoStorage5.Controls.Add(this.m_Label_AdjustDiskAlloc, 0, 0);
            this.m_TableLayoutPanel_VideoStorage5.Name = "m_TableLayoutPanel_VideoStorage5";
            // 
            // m_Label_AdjustDiskAlloc
            // 
            resources.ApplyResources(this.m_Label_AdjustDiskAlloc, "m_Label_AdjustDiskAlloc");
            this.m_Label_AdjustDiskAlloc.Name = "m_Label_AdjustDiskAlloc";
            // 
            // m_TableLayoutPanel_VideoStorage4
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_VideoStorage4, "m_TableLayoutPanel_VideoStorage4");
            this.m_TableLayoutPanel_VideoStorage4.Controls.Add(this.m_Label_Less, 0, 0);
            this.m_TableLayoutPanel_VideoStorage4.Controls.Add(this.m_Label_More, 1, 0);
            this.m_TableLayoutPanel_VideoStorage4.Name = "m_TableLayoutPanel_VideoStorage4";
            // 
            // m_Label_Less
            // 
            resources.ApplyResources(this.m_Label_Less, "m_Label_Less");
            this.m_Label_Less.Name = "m_Label_Less";
            // 
            // m_Label_More
            // 
            resources.ApplyResources(this.m_Label_More, "m_Label_More");
            this.m_Label_More.Name = "m_Label_More";
            // 
            // m_MyPieChart
            // 
            resources.ApplyResources(this.m_MyPieChart, "m_MyPieChart");
            this.m_MyPieChart.Name = "m_MyPieChart";
            this.m_MyPieChart.Radius = 200F;
            this.m_MyPieChart.TabStop = false;
            this.m_MyPieChart.Thickness = 10F;
            // 
            // m_wpWelcome
            // 
            this.m_wpWelcome.Controls.Add(this.m_infoContainer_Welcome);
            resources.ApplyResources(this.m_wpWelcome, "m_wpWelcome");
            this.m_wpWelcome.IsFinishPage = false;
            this.m_wpWelcome.Name = "m_wpWelcome";
            this.m_wpWelcome.VisibleChanged += new System.EventHandler(this.m_wpWelcome_VisibleChanged);
            this.m_wpWelcome.ShowFromBack += new System.EventHandler(this.m_wpWelcome_ShowFromBack);
            this.m_wpWelcome.ShowFromNext += new System.EventHandler(this.m_wpWelcome_ShowFromNext);
            // 
            // m_infoContainer_Welcome
            // 
            this.m_infoContainer_Welcome.BackColor = System.Drawing.Color.White;
            this.m_infoContainer_Welcome.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_infoContainer_Welcome.Controls.Add(this.m_TableLayoutPanel_Welcome);
            resources.ApplyResources(this.m_infoContainer_Welcome, "m_infoContainer_Welcome");
            this.m_infoContainer_Welcome.Image = global::SyriRen.Evrotec.Properties.Resources.WizardLeft;
            this.m_infoContainer_Welcome.Name = "m_infoContainer_Welcome";
            // 
            // m_TableLayoutPanel_Welcome
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_Welcome, "m_TableLayoutPanel_Welcome");
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Welcome_Bullet5, 0, 6);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_Welcome_NameCam, 1, 6);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_Welcome_ConnectCam, 1, 5);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Welcome_Bullet3, 0, 5);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_WelcomeNext, 0, 7);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Welcome_Bullet4, 0, 4);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_Welcome_CreateAccount, 1, 4);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Welcome_Bullet2, 0, 3);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_Welcome_TestConfig, 1, 3);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Welcome_Bullet1, 0, 2);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_Welcome_SetDiskUsage, 1, 2);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_WelcomeRemind2, 0, 1);
            this.m_TableLayoutPanel_Welcome.Controls.Add(this.m_Label_WelcomeRemind, 0, 0);
            this.m_TableLayoutPanel_Welcome.Name = "m_TableLayoutPanel_Welcome";
            // 
            // m_Welcome_Bullet5
            // 
            resources.ApplyResources(this.m_Welcome_Bullet5, "m_Welcome_Bullet5");
            this.m_Welcome_Bullet5.Name = "m_Welcome_Bullet5";
            // 
            // m_Label_Welcome_NameCam
            // 
            resources.ApplyResources(this.m_Label_Welcome_NameCam, "m_Label_Welcome_NameCam");
            this.m_Label_Welcome_NameCam.Name = "m_Label_Welcome_NameCam";
            // 
            // m_Label_Welcome_ConnectCam
            // 
            resources.ApplyResources(this.m_Label_Welcome_ConnectCam, "m_Label_Welcome_ConnectCam");
            this.m_Label_Welcome_ConnectCam.Name = "m_Label_Welcome_ConnectCam";
            // 
            // m_Welcome_Bullet3
            // 
            resources.ApplyResources(this.m_Welcome_Bullet3, "m_Welcome_Bullet3");
            this.m_Welcome_Bullet3.Name = "m_Welcome_Bullet3";
            // 
            // m_Label_WelcomeNext
            // 
            resources.ApplyResources(this.m_Label_WelcomeNext, "m_Label_WelcomeNext");
            this.m_TableLayoutPanel_Welcome.SetColumnSpan(this.m_Label_WelcomeNext, 2);
            this.m_Label_WelcomeNext.MaximumSize = new System.Drawing.Size(320, 0);
            this.m_Label_WelcomeNext.Name = "m_Label_WelcomeNext";
            // 
            // m_Welcome_Bullet4
            // 
            resources.ApplyResources(this.m_Welcome_Bullet4, "m_Welcome_Bullet4");
            this.m_Welcome_Bullet4.Name = "m_Welcome_Bullet4";
            // 
            // m_Label_Welcome_CreateAccount
            // 
            resources.ApplyResources(this.m_Label_Welcome_CreateAccount, "m_Label_Welcome_CreateAccount");
            this.m_Label_Welcome_CreateAccount.Name = "m_Label_Welcome_CreateAccount";
            // 
            // m_Welcome_Bullet2
            // 
            resources.ApplyResources(this.m_Welcome_Bullet2, "m_Welcome_Bullet2");
            this.m_Welcome_Bullet2.Name = "m_Welcome_Bullet2";
            // 
            // m_Label_Welcome_TestConfig
            // 
            resources.ApplyResources(this.m_Label_Welcome_TestConfig, "m_Label_Welcome_TestConfig");
            this.m_Label_Welcome_TestConfig.Name = "m_Label_Welcome_TestConfig";
            // 
            // m_Welcome_Bullet1
            // 
            resources.ApplyResources(this.m_Welcome_Bullet1, "m_Welcome_Bullet1");
            this.m_Welcome_Bullet1.Name = "m_Welcome_Bullet1";
            // 
            // m_Label_Welcome_SetDiskUsage
            // 
            resources.ApplyResources(this.m_Label_Welcome_SetDiskUsage, "m_Label_Welcome_SetDiskUsage");
            this.m_Label_Welcome_SetDiskUsage.Name = "m_Label_Welcome_SetDiskUsage";
            // 
            // m_Label_WelcomeRemind2
            // 
            resources.ApplyResources(this.m_Label_WelcomeRemind2, "m_Label_WelcomeRemind2");
            this.m_TableLayoutPanel_Welcome.SetColumnSpan(this.m_Label_WelcomeRemind2, 2);
            this.m_Label_WelcomeRemind2.Name = "m_Label_WelcomeRemind2";
            // 
            // m_Label_WelcomeRemind
            // 
            resources.ApplyResources(this.m_Label_WelcomeRemind, "m_Label_WelcomeRemind");
            this.m_TableLayoutPanel_Welcome.SetColumnSpan(this.m_Label_WelcomeRemind, 2);
            this.m_Label_WelcomeRemind.MaximumSize = new System.Drawing.Size(320, 0);
            this.m_Label_WelcomeRemind.Name = "m_Label_WelcomeRemind";
            // 
            // m_wpFinish
            // 
            this.m_wpFinish.Controls.Add(this.m_infoContainer_Finish);
            resources.ApplyResources(this.m_wpFinish, "m_wpFinish");
            this.m_wpFinish.IsFinishPage = true;
            this.m_wpFinish.Name = "m_wpFinish";
            this.m_wpFinish.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpComplete_CloseFromNext);
            this.m_wpFinish.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpFinish_CloseFromBack);
            this.m_wpFinish.ShowFromBack += new System.EventHandler(this.m_wpFinish_ShowFromBack);
            this.m_wpFinish.ShowFromNext += new System.EventHandler(this.m_wpComplete_ShowFromNext);
            // 
            // m_infoContainer_Finish
            // 
            this.m_infoContainer_Finish.BackColor = System.Drawing.Color.White;
            this.m_infoContainer_Finish.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_infoContainer_Finish.Controls.Add(this.m_RichTextBox_FinishPageInfo);
            resources.ApplyResources(this.m_infoContainer_Finish, "m_infoContainer_Finish");
            this.m_infoContainer_Finish.Image = global::SyriRen.Evrotec.Properties.Resources.WizardLeft;
            this.m_infoContainer_Finish.Name = "m_infoContainer_Finish";
            // 
            // m_RichTextBox_FinishPageInfo
            // 
            resources.ApplyResources(this.m_RichTextBox_FinishPageInfo, "m_RichTextBox_FinishPageInfo");
            this.m_RichTextBox_FinishPageInfo.BackColor = System.Drawing.Color.White;
            this.m_RichTextBox_FinishPageInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_RichTextBox_FinishPageInfo.Name = "m_RichTextBox_FinishPageInfo";
            this.m_RichTextBox_FinishPageInfo.ReadOnly = true;
            this.m_RichTextBox_FinishPageInfo.TabStop = false;
            // 
            // m_wpUsbPasswordMismatch
            // 
            this.m_wpUsbPasswordMismatch.Controls.Add(this.m_Header_PowerlineAdapterMismatch);
            this.m_wpUsbPasswordMismatch.Controls.Add(this.m_TableLayoutPanel_PasswordMismatch);
            resources.ApplyResources(this.m_wpUsbPasswordMismatch, "m_wpUsbPasswordMismatch");
            this.m_wpUsbPasswordMismatch.IsFinishPage = false;
            this.m_wpUsbPasswordMismatch.Name = "m_wpUsbPasswordMismatch";
            this.m_wpUsbPasswordMismatch.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpUsbPasswordMismatch_CloseFromNext);
            this.m_wpUsbPasswordMismatch.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpUsbPasswordMismatch_CloseFromBack);
            this.m_wpUsbPasswordMismatch.ShowFromBack += new System.EventHandler(this.m_wpUsbPasswordMismatch_ShowFromBack);
            this.m_wpUsbPasswordMismatch.ShowFromNext += new System.EventHandler(this.m_wpUsbPasswordMismatch_ShowFromNext);
            // 
            // m_Header_PowerlineAdapterMismatch
            // 
            this.m_Header_PowerlineAdapterMismatch.BackColor = System.Drawing.SystemColors.Control;
            this.m_Header_PowerlineAdapterMismatch.CausesValidation = false;
            resources.ApplyResources(this.m_Header_PowerlineAdapterMismatch, "m_Header_PowerlineAdapterMismatch");
            this.m_Header_PowerlineAdapterMismatch.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_Header_PowerlineAdapterMismatch.Name = "m_Header_PowerlineAdapterMismatch";
            this.m_Header_PowerlineAdapterMismatch.TabStop = false;
            // 
            // m_TableLayoutPanel_PasswordMismatch
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_PasswordMismatch, "m_TableLayoutPanel_PasswordMismatch");
            this.m_TableLayoutPanel_PasswordMismatch.Controls.Add(this.m_Label_PasswordMismatchInstructions1, 0, 0);
            this.m_TableLayoutPanel_PasswordMismatch.Controls.Add(this.m_Label_PasswordMismatchInstructions2, 0, 1);
            this.m_TableLayoutPanel_PasswordMismatch.Controls.Add(this.m_Label_NewPassword, 0, 2);
            this.m_TableLayoutPanel_PasswordMismatch.Controls.Add(this.m_TextBox_NewUsbPassword, 1, 2);
            this.m_TableLayoutPanel_PasswordMismatch.Controls.Add(this.m_TextBox_NewUsbPasswordConfirm, 1, 3);
            this.m_TableLayoutPanel_PasswordMismatch.Controls.Add(this.m_Label_NewPasswordConfirm, 0, 3);
            this.m_TableLayoutPanel_PasswordMismatch.MaximumSize = new System.Drawing.Size(460, 220);
            this.m_TableLayoutPanel_PasswordMismatch.Name = "m_TableLayoutPanel_PasswordMismatch";
            // 
            // m_Label_PasswordMismatchInstructions1
            // 
            resources.ApplyResources(this.m_Label_PasswordMismatchInstructions1, "m_Label_PasswordMismatchInstructions1");
            this.m_TableLayoutPanel_PasswordMismatch.SetColumnSpan(this.m_Label_PasswordMismatchInstructions1, 2);
            this.m_Label_PasswordMismatchInstructions1.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_PasswordMismatchInstructions1.Name = "m_Label_PasswordMismatchInstructions1";
            // 
            // m_Label_PasswordMismatchInstructions2
            // 
            resources.ApplyResources(this.m_Label_PasswordMismatchInstructions2, "m_Label_PasswordMismatchInstructions2");
            this.m_TableLayoutPanel_PasswordMismatch.SetColumnSpan(this.m_Label_PasswordMismatchInstructions2, 2);
            this.m_Label_PasswordMismatchInstructions2.MaximumSize = new System.Drawing.Size(450, 0);
            this.m_Label_PasswordMismatchInstructions2.Name = "m_Label_PasswordMismatchInstructions2";
            // 
            // m_Label_NewPassword
            // 
            this.m_Label_NewPassword.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_NewPassword.CausesValidation = false;
            resources.ApplyResources(this.m_Label_NewPassword, "m_Label_NewPassword");
            this.m_Label_NewPassword.Name = "m_Label_NewPassword";
            // 
            // m_TextBox_NewUsbPassword
            // 
            this.m_TextBox_NewUsbPassword.CausesValidation = false;
            resources.ApplyResources(this.m_TextBox_NewUsbPassword, "m_TextBox_NewUsbPassword");
            this.m_TextBox_NewUsbPassword.Name = "m_TextBox_NewUsbPassword";
            this.m_TextBox_NewUsbPassword.Leave += new System.EventHandler(this.m_TextBox_NewUsbPassword_Leave);
            // 
            // m_TextBox_NewUsbPasswordConfirm
            // 
            this.m_TextBox_NewUsbPasswordConfirm.CausesValidation = false;
            resources.ApplyResources(this.m_TextBox_NewUsbPasswordConfirm, "m_TextBox_NewUsbPasswordConfirm");
            this.m_TextBox_NewUsbPasswordConfirm.Name = "m_TextBox_NewUsbPasswordConfirm";
            this.m_TextBox_NewUsbPasswordConfirm.Leave += new System.EventHandler(this.m_TextBox_NewUsbPasswordConfirm_Leave);
            // 
            // m_Label_NewPasswordConfirm
            // 
            this.m_Label_NewPasswordConfirm.BackColor = System.Drawing.Color.Transparent;
            this.m_Label_NewPasswordConfirm.CausesValidation = false;
            resources.ApplyResources(this.m_Label_NewPasswordConfirm, "m_Label_NewPasswordConfirm");
            this.m_Label_NewPasswordConfirm.Name = "m_Label_NewPasswordConfirm";
            // 
            // m_wpConflictingAdapter
            // 
            this.m_wpConflictingAdapter.Controls.Add(this.m_RadioButton_ConflictingAdapters_IgnoreProblem);
            this.m_wpConflictingAdapter.Controls.Add(this.m_RadioButton_ConflictingAdapters_TestAgain);
            this.m_wpConflictingAdapter.Controls.Add(this.m_LinkLabel_ConflictingAdapter_Instructions);
            this.m_wpConflictingAdapter.Controls.Add(this.m_hdr_FindMyCameras_ConflictingAdapter);
            resources.ApplyResources(this.m_wpConflictingAdapter, "m_wpConflictingAdapter");
            this.m_wpConflictingAdapter.IsFinishPage = false;
            this.m_wpConflictingAdapter.Name = "m_wpConflictingAdapter";
            this.m_wpConflictingAdapter.CloseFromNext += new Gui.Wizard.PageEventHandler(this.m_wpConflictingAdapter_CloseFromNext);
            this.m_wpConflictingAdapter.CloseFromBack += new Gui.Wizard.PageEventHandler(this.m_wpConflictingAdapter_CloseFromBack);
            this.m_wpConflictingAdapter.ShowFromBack += new System.EventHandler(this.m_wpConflictingAdapter_ShowFromBack);
            this.m_wpConflictingAdapter.ShowFromNext += new System.EventHandler(this.m_wpConflictingAdapter_ShowFromNext);
            // 
            // m_LinkLabel_ConflictingAdapter_Instructions
            // 
            resources.ApplyResources(this.m_LinkLabel_ConflictingAdapter_Instructions, "m_LinkLabel_ConflictingAdapter_Instructions");
            this.m_LinkLabel_ConflictingAdapter_Instructions.Name = "m_LinkLabel_ConflictingAdapter_Instructions";
            this.m_LinkLabel_ConflictingAdapter_Instructions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_ConflictingAdapter_Instructions_LinkClicked);
            // 
            // m_hdr_FindMyCameras_ConflictingAdapter
            // 
            this.m_hdr_FindMyCameras_ConflictingAdapter.BackColor = System.Drawing.SystemColors.Control;
            this.m_hdr_FindMyCameras_ConflictingAdapter.CausesValidation = false;
            resources.ApplyResources(this.m_hdr_FindMyCameras_ConflictingAdapter, "m_hdr_FindMyCameras_ConflictingAdapter");
            this.m_hdr_FindMyCameras_ConflictingAdapter.Image = global::SyriRen.Evrotec.Properties.Resources.CameraWizardTopIcon;
            this.m_hdr_FindMyCameras_ConflictingAdapter.Name = "m_hdr_FindMyCameras_ConflictingAdapter";
            this.m_hdr_FindMyCameras_ConflictingAdapter.TabStop = false;
            // 
            // infoPage_Finish
            // 
            this.infoPage_Finish.BackColor = System.Drawing.Color.White;
            this.infoPage_Finish.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.infoPage_Finish, "infoPage_Finish");
            this.infoPage_Finish.Image = global::SyriRen.Evrotec.Properties.Resources.WizardLeft;
            this.infoPage_Finish.Name = "infoPage_Finish";
            this.infoPage_Finish.PageText = "Command Center is now ready to run.  Hit Finish to continue running Evrotec.";
            // 
            // CSetupWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_MyWizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSetupWizardForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.CSetupWizardForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CSetupWizardForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_TrackBar_MaxSpaceAdjust)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_HowManyCameras)).EndInit();
            this.m_MyWizard.ResumeLayout(false);
            this.m_wpFindMyCameras_Support.ResumeLayout(false);
            this.m_wpFindMyCameras_Support.PerformLayout();
            this.m_TableLayoutPanel_UnableFind.ResumeLayout(false);
            this.m_TableLayoutPanel_UnableFind.PerformLayout();
            this.m_wpFindMyCameras_Troubleshooting_2.ResumeLayout(false);
            this.m_wpFindMyCameras_Troubleshooting_2.PerformLayout();
            this.m_TableLayoutPanel_Troubleshoot2.ResumeLayout(false);
            this.m_TableLayoutPanel_Troubleshoot2.PerformLayout();
            this.m_wpFindMyCameras_Troubleshooting_1.ResumeLayout(false);
            this.m_wpFindMyCameras_Troubleshooting_1.PerformLayout();
            this.m_TableLayoutPanel_Troubleshoot.ResumeLayout(false);
            this.m_TableLayoutPanel_Troubleshoot.PerformLayout();
            this.m_wpFindMyCameras_FirewallFailure.ResumeLayout(false);
            this.m_wpFindMyCameras_FirewallFailure.PerformLayout();
            this.m_TableLayoutPanel_FirewallDetected.ResumeLayout(false);
            this.m_TableLayoutPanel_FirewallDetected.PerformLayout();
            this.m_wpFindMyCameras_PowerBridgeFailure.ResumeLayout(false);
            this.m_wpFindMyCameras_PowerBridgeFailure.PerformLayout();
            this.m_TableLayoutPanel_PowerBridgeError.ResumeLayout(false);
            this.m_TableLayoutPanel_PowerBridgeError.PerformLayout();
            this.m_wpFindMyCameras_USBFailure.ResumeLayout(false);
            this.m_wpFindMyCameras_USBFailure.PerformLayout();
            this.m_TableLayoutPanel_USBError.ResumeLayout(false);
            this.m_TableLayoutPanel_USBError.PerformLayout();
            this.m_wpFindMyCameras_MultipleHomePlugDevices.ResumeLayout(false);
            this.m_wpFindMyCameras_MultipleHomePlugDevices.PerformLayout();
            this.m_TableLayoutPanel_MultipleHomePlugDevices.ResumeLayout(false);
            this.m_TableLayoutPanel_MultipleHomePlugDevices.PerformLayout();
            this.m_wpNameMyCameras.ResumeLayout(false);
            this.m_wpNameMyCameras.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Cam1)).EndInit();
            this.m_wpFindMyCameras_SearchForCameras.ResumeLayout(false);
            this.m_wpFindMyCameras_SearchForCameras.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam1)).EndInit();
            this.m_GroupBox_SearchForCameras_Details.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_SearchForCameras_Animation)).EndInit();
            this.m_wpFindMyCameras_ComputerSetup.ResumeLayout(false);
            this.m_wpFindMyCameras_ComputerSetup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_ComputerSetup_Animation)).EndInit();
            this.m_GroupBox_ComputerSetup_Details.ResumeLayout(false);
            this.m_TableLayoutPanel_ComputerSetup.ResumeLayout(false);
            this.m_TableLayoutPanel_ComputerSetup.PerformLayout();
            this.m_wpFindMyCameras_PlugInCamerasReminder.ResumeLayout(false);
            this.m_wpFindMyCameras_PlugInCamerasReminder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_PlugInCameras)).EndInit();
            this.m_wpFindMyCameras_PlugInUSBReminder.ResumeLayout(false);
            this.m_wpFindMyCameras_PlugInUSBReminder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_PlugInUsb)).EndInit();
            this.m_wpFindMyCameras_GetConfig.ResumeLayout(false);
            this.m_GroupBox_HowManyCameras.ResumeLayout(false);
            this.m_GroupBox_HowManyCameras.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Icon_Cam)).EndInit();
            this.m_GroupBox_ConnectionType.ResumeLayout(false);
            this.m_GroupBox_ConnectionType.PerformLayout();
            this.m_wpRVUseExistingAccount.ResumeLayout(false);
            this.m_wpRVUseExistingAccount.PerformLayout();
            this.m_GroupBox_UseExistingAccount_LocationSettings.ResumeLayout(false);
            this.m_GroupBox_UseExistingAccount_LocationSettings.PerformLayout();
            this.m_GroupBox_UseExistingAccount_AccountInfo.ResumeLayout(false);
            this.m_GroupBox_UseExistingAccount_AccountInfo.PerformLayout();
            this.m_wpRVCreateNewAccount_P2.ResumeLayout(false);
            this.m_wpRVCreateNewAccount_P2.PerformLayout();
            this.m_wpRVCreateNewAccount_P1.ResumeLayout(false);
            this.m_wpRVCreateNewAccount_P1.PerformLayout();
            this.m_wpSetupRemoteViewing.ResumeLayout(false);
            this.m_wpSetupRemoteViewing.PerformLayout();
            this.m_wpSetupEvrotecVideoStorage.ResumeLayout(false);
            this.m_wpSetupEvrotecVideoStorage.PerformLayout();
            this.m_TableLayoutPanel_VideoStorage1.ResumeLayout(false);
            this.m_TableLayoutPanel_VideoStorage1.PerformLayout();
            this.m_TableLayoutPanel_VideoStorage2.ResumeLayout(false);
            this.m_TableLayoutPanel_VideoStorage2.PerformLayout();
            this.m_TableLayoutPanel_VideoStorage3.ResumeLayout(false);
            this.m_TableLayoutPanel_VideoStorage3.PerformLayout();
            this.m_Panel_Pie.ResumeLayout(false);
            this.m_Panel_Pie.PerformLayout();
            this.m_TableLayoutPanel_VideoStorage5.ResumeLayout(false);
            this.m_TableLayoutPanel_VideoStorage5.PerformLayout();
            this.m_TableLayoutPanel_VideoStorage4.ResumeLayout(false);
            this.m_TableLayoutPanel_VideoStorage4.PerformLayout();
            this.m_wpWelcome.ResumeLayout(false);
            this.m_infoContainer_Welcome.ResumeLayout(false);
            this.m_infoContainer_Welcome.PerformLayout();
            this.m_TableLayoutPanel_Welcome.ResumeLayout(false);
            this.m_TableLayoutPanel_Welcome.PerformLayout();
            this.m_wpFinish.ResumeLayout(false);
            this.m_infoContainer_Finish.ResumeLayout(false);
            this.m_wpUsbPasswordMismatch.ResumeLayout(false);
            this.m_wpUsbPasswordMismatch.PerformLayout();
            this.m_TableLayoutPanel_PasswordMismatch.ResumeLayout(false);
            this.m_TableLayoutPanel_PasswordMismatch.PerformLayout();
            this.m_wpConflictingAdapter.ResumeLayout(false);
            this.m_wpConflictingAdapter.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
