#region UsingDirectives

using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;



using SyriRen.Logging;
using SyriRen.Evrotec.PanTiltZoom;

using System.Diagnostics.CodeAnalysis;

#endregion

namespace SyriRen.Evrotec 
{
	public partial class CMainForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter 
	{
		#region Windows Form Designer generated code

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMainForm));
			this.m_Timer_Update = new System.Timers.Timer();
			this.m_Button_LiveSearch = new System.Windows.Forms.Label();
			this.m_Button_SyriRen = new System.Windows.Forms.Label();
			this.m_Panel_AnalogClock = new System.Windows.Forms.Panel();
			this.m_Button_InfoButton = new System.Windows.Forms.Panel();
			this.m_Button_FullScreen = new System.Windows.Forms.Panel();
			this.m_Button_Close = new System.Windows.Forms.Panel();
			this.m_Button_Jog_PlayFwd = new System.Windows.Forms.Panel();
			this.m_Button_Jog_PrevSeg = new System.Windows.Forms.Panel();
			this.m_Button_Jog_Wheel = new System.Windows.Forms.Panel();
			this.m_Label_PlaybackSpeed = new System.Windows.Forms.Label();
			this.m_Button_Jog_FrameRight = new System.Windows.Forms.Panel();
			this.m_Button_Jog_FrameLeft = new System.Windows.Forms.Panel();
			this.m_Button_Jog_NextSeg = new System.Windows.Forms.Panel();
			this.m_Button_Collapse = new System.Windows.Forms.Panel();
			this.m_Button_Setup = new System.Windows.Forms.Label();
			this.m_Button_LayoutSelect_1 = new System.Windows.Forms.Panel();
			this.m_Button_LayoutSelect_4 = new System.Windows.Forms.Panel();
			this.m_Button_LayoutSelect_6 = new System.Windows.Forms.Panel();
			this.m_Panel_DateTime = new System.Windows.Forms.Panel();
			this.m_Button_CamDetected_1 = new System.Windows.Forms.Panel();
			this.m_Button_CamDetected_2 = new System.Windows.Forms.Panel();
			this.m_Button_CamDetected_3 = new System.Windows.Forms.Panel();
			this.m_Button_CamDetected_4 = new System.Windows.Forms.Panel();
			this.m_Button_CamDetected_5 = new System.Windows.Forms.Panel();
			this.m_Button_CamDetected_6 = new System.Windows.Forms.Panel();
			this.m_Button_StreamingLed_1 = new System.Windows.Forms.Panel();
			this.m_Button_StreamingLed_2 = new System.Windows.Forms.Panel();
			this.m_Button_StreamingLed_3 = new System.Windows.Forms.Panel();
			this.m_Button_StreamingLed_4 = new System.Windows.Forms.Panel();
			this.m_Button_StreamingLed_5 = new System.Windows.Forms.Panel();
			this.m_Button_StreamingLed_6 = new System.Windows.Forms.Panel();
			this.m_Button_RecordingLed_6 = new System.Windows.Forms.Panel();
			this.m_Button_RecordingLed_5 = new System.Windows.Forms.Panel();
			this.m_Button_RecordingLed_4 = new System.Windows.Forms.Panel();
			this.m_Button_RecordingLed_3 = new System.Windows.Forms.Panel();
			this.m_Button_RecordingLed_2 = new System.Windows.Forms.Panel();
			this.m_Button_RecordingLed_1 = new System.Windows.Forms.Panel();
			this.m_Button_CamEnabled_1 = new System.Windows.Forms.Panel();
			this.m_Button_CamEnabled_2 = new System.Windows.Forms.Panel();
			this.m_Button_CamEnabled_3 = new System.Windows.Forms.Panel();
			this.m_Button_CamEnabled_6 = new System.Windows.Forms.Panel();
			this.m_Button_CamEnabled_5 = new System.Windows.Forms.Panel();
			this.m_Button_CamEnabled_4 = new System.Windows.Forms.Panel();
			this.m_Panel_JogBackground = new System.Windows.Forms.Panel();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Button_RestoreEvrotecGui = new System.Windows.Forms.Panel();
			this.m_Panel_Info = new System.Windows.Forms.Panel();
			this.m_helpProvider = new System.Windows.Forms.HelpProvider();
			this.PanTiltZoomControls = new SyriRen.Evrotec.PanTiltZoom.PtzControls();
			this.m_Panel_ProductionTestControls = new System.Windows.Forms.Panel();
			this.m_ProgressBar_PTC = new System.Windows.Forms.ProgressBar();
			this.m_Label_PTC_Title = new System.Windows.Forms.Label();
			this.m_Label_PTC_CurrentOperation = new System.Windows.Forms.Label();
			this.m_Button_PTC_ProgramMode = new System.Windows.Forms.Button();
			this.m_Panel_MainSkin = new SyriRen.Evrotec.CMainSkinPanel();
			this.m_ToolStrip_Alerts = new System.Windows.Forms.ToolStrip();
			this.m_ToolStripButton_AlertStatus = new System.Windows.Forms.ToolStripDropDownButton();
			this.m_ToolStripMenuItem_ManualArmAlerts = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ToolStripMenuItem_ArmNextEvent = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ToolStripMenuItem_DisarmNow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_ToolStripMenuItem_ViewSchedule = new System.Windows.Forms.ToolStripMenuItem();
			this.m_Tooltip_CamEnabledButton_Normal = new System.Windows.Forms.ToolTip(this.components);
			this.m_Tooltip_CamEnabledButton_CtrlKey = new System.Windows.Forms.ToolTip(this.components);
			this.m_Tooltip_CamEnabledButton_Disabled = new System.Windows.Forms.ToolTip(this.components);
			this.m_Tooltip_Balloon = new System.Windows.Forms.ToolTip(this.components);
			this.VideoWindowContainer = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.m_Timer_Update)).BeginInit();
			this.m_Button_Jog_Wheel.SuspendLayout();
			this.m_Panel_JogBackground.SuspendLayout();
			this.m_Panel_ProductionTestControls.SuspendLayout();
			this.m_ToolStrip_Alerts.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Timer_Update
			// 
			this.m_Timer_Update.AutoReset = false;
			this.m_Timer_Update.Interval = 1000;
			this.m_Timer_Update.SynchronizingObject = this;
			this.m_Timer_Update.Elapsed += new System.Timers.ElapsedEventHandler(this.Timer_Update_Elapsed);
			// 
			// m_Button_LiveSearch
			// 
			this.m_Button_LiveSearch.BackColor = System.Drawing.Color.Gray;
			this.m_Button_LiveSearch.CausesValidation = false;
			resources.ApplyResources(this.m_Button_LiveSearch, "m_Button_LiveSearch");
			this.m_Button_LiveSearch.ForeColor = System.Drawing.Color.Black;
			this.m_Button_LiveSearch.Name = "m_Button_LiveSearch";
			this.m_helpProvider.SetShowHelp(this.m_Button_LiveSearch, ((bool)(resources.GetObject("m_Button_LiveSearch.ShowHelp"))));
			this.m_Button_LiveSearch.MouseLeave += new System.EventHandler(this.m_Button_LiveSearch_MouseLeave);
			this.m_Button_LiveSearch.Click += new System.EventHandler(this.m_Button_LiveSearch_Click);
			this.m_Button_LiveSearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_LiveSearch_MouseDown);
			this.m_Button_LiveSearch.MouseEnter += new System.EventHandler(this.m_Button_LiveSearch_MouseEnter);
			this.m_Button_LiveSearch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_LiveSearch_MouseUp);
			// 
			// m_Button_SyriRen
			// 
			this.m_Button_SyriRen.BackColor = System.Drawing.Color.Gray;
			this.m_Button_SyriRen.CausesValidation = false;
			resources.ApplyResources(this.m_Button_SyriRen, "m_Button_SyriRen");
			this.m_Button_SyriRen.ForeColor = System.Drawing.Color.Black;
			this.m_Button_SyriRen.Name = "m_Button_SyriRen";
			this.m_helpProvider.SetShowHelp(this.m_Button_SyriRen, ((bool)(resources.GetObject("m_Button_SyriRen.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_SyriRen, resources.GetString("m_Button_SyriRen.ToolTip"));
			this.m_Button_SyriRen.MouseLeave += new System.EventHandler(this.m_Button_SyriRen_MouseLeave);
			this.m_Button_SyriRen.Click += new System.EventHandler(this.m_Button_SyriRen_Click);
			this.m_Button_SyriRen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_SyriRen_MouseDown);
			this.m_Button_SyriRen.MouseEnter += new System.EventHandler(this.m_Button_SyriRen_MouseEnter);
			this.m_Button_SyriRen.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_SyriRen_MouseUp);
			// 
			// m_Panel_AnalogClock
			// 
			this.m_Panel_AnalogClock.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Panel_AnalogClock, "m_Panel_AnalogClock");
			this.m_Panel_AnalogClock.CausesValidation = false;
			this.m_Panel_AnalogClock.Name = "m_Panel_AnalogClock";
			this.m_helpProvider.SetShowHelp(this.m_Panel_AnalogClock, ((bool)(resources.GetObject("m_Panel_AnalogClock.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Panel_AnalogClock, resources.GetString("m_Panel_AnalogClock.ToolTip"));
			this.m_Panel_AnalogClock.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_AnalogClock_Live_Paint);
			// 
			// m_Button_InfoButton
			// 
			this.m_Button_InfoButton.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Button_InfoButton, "m_Button_InfoButton");
			this.m_Button_InfoButton.CausesValidation = false;
			this.m_Button_InfoButton.ForeColor = System.Drawing.Color.LightGray;
			this.m_Button_InfoButton.Name = "m_Button_InfoButton";
			this.m_helpProvider.SetShowHelp(this.m_Button_InfoButton, ((bool)(resources.GetObject("m_Button_InfoButton.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_InfoButton, resources.GetString("m_Button_InfoButton.ToolTip"));
			this.m_Button_InfoButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_InfoButton_MouseDown);
			this.m_Button_InfoButton.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_InfoButton_Paint);
			// 
			// m_Button_FullScreen
			// 
			this.m_Button_FullScreen.BackColor = System.Drawing.Color.LightGray;
			this.m_Button_FullScreen.CausesValidation = false;
			this.m_Button_FullScreen.ForeColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Button_FullScreen, "m_Button_FullScreen");
			this.m_Button_FullScreen.Name = "m_Button_FullScreen";
			this.m_helpProvider.SetShowHelp(this.m_Button_FullScreen, ((bool)(resources.GetObject("m_Button_FullScreen.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_FullScreen, resources.GetString("m_Button_FullScreen.ToolTip"));
			this.m_Button_FullScreen.Click += new System.EventHandler(this.m_Button_FullScreen_Click);
			this.m_Button_FullScreen.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_FullScreen_Paint);
			// 
			// m_Button_Close
			// 
			this.m_Button_Close.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Button_Close, "m_Button_Close");
			this.m_Button_Close.CausesValidation = false;
			this.m_Button_Close.ForeColor = System.Drawing.Color.LightGray;
			this.m_Button_Close.Name = "m_Button_Close";
			this.m_helpProvider.SetShowHelp(this.m_Button_Close, ((bool)(resources.GetObject("m_Button_Close.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_Close, resources.GetString("m_Button_Close.ToolTip"));
			this.m_Button_Close.Click += new System.EventHandler(this.m_Button_Close_Click);
			this.m_Button_Close.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Close_Paint);
			// 
			// m_Button_Jog_PlayFwd
			// 
			this.m_Button_Jog_PlayFwd.BackColor = System.Drawing.Color.Transparent;
			this.m_Button_Jog_PlayFwd.CausesValidation = false;
			this.m_Button_Jog_PlayFwd.ForeColor = System.Drawing.Color.Gray;
			resources.ApplyResources(this.m_Button_Jog_PlayFwd, "m_Button_Jog_PlayFwd");
			this.m_Button_Jog_PlayFwd.Name = "m_Button_Jog_PlayFwd";
			this.m_helpProvider.SetShowHelp(this.m_Button_Jog_PlayFwd, ((bool)(resources.GetObject("m_Button_Jog_PlayFwd.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_Jog_PlayFwd, resources.GetString("m_Button_Jog_PlayFwd.ToolTip"));
			this.m_Button_Jog_PlayFwd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_PlayFwd_MouseDown);
			this.m_Button_Jog_PlayFwd.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Jog_PlayFwd_Paint);
			this.m_Button_Jog_PlayFwd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_PlayFwd_MouseUp);
			// 
			// m_Button_Jog_PrevSeg
			// 
			this.m_Button_Jog_PrevSeg.BackColor = System.Drawing.Color.Gray;
			resources.ApplyResources(this.m_Button_Jog_PrevSeg, "m_Button_Jog_PrevSeg");
			this.m_Button_Jog_PrevSeg.CausesValidation = false;
			this.m_Button_Jog_PrevSeg.Name = "m_Button_Jog_PrevSeg";
			this.m_helpProvider.SetShowHelp(this.m_Button_Jog_PrevSeg, ((bool)(resources.GetObject("m_Button_Jog_PrevSeg.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_Jog_PrevSeg, resources.GetString("m_Button_Jog_PrevSeg.ToolTip"));
			this.m_Button_Jog_PrevSeg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_PrevSeg_MouseDown);
			this.m_Button_Jog_PrevSeg.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Jog_PrevSeg_Paint);
			this.m_Button_Jog_PrevSeg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_PrevSeg_MouseUp);
			// 
			// m_Button_Jog_Wheel
			// 
			this.m_Button_Jog_Wheel.BackColor = System.Drawing.Color.Gray;
			resources.ApplyResources(this.m_Button_Jog_Wheel, "m_Button_Jog_Wheel");
			this.m_Button_Jog_Wheel.CausesValidation = false;
			this.m_Button_Jog_Wheel.Controls.Add(this.m_Label_PlaybackSpeed);
			this.m_Button_Jog_Wheel.ForeColor = System.Drawing.Color.Gray;
			this.m_Button_Jog_Wheel.Name = "m_Button_Jog_Wheel";
			this.m_helpProvider.SetShowHelp(this.m_Button_Jog_Wheel, ((bool)(resources.GetObject("m_Button_Jog_Wheel.ShowHelp"))));
			this.m_Button_Jog_Wheel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_Wheel_MouseDown);
			this.m_Button_Jog_Wheel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_Wheel_MouseMove);
			this.m_Button_Jog_Wheel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Jog_Wheel_Paint);
			this.m_Button_Jog_Wheel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_Wheel_MouseUp);
			// 
			// m_Label_PlaybackSpeed
			// 
			resources.ApplyResources(this.m_Label_PlaybackSpeed, "m_Label_PlaybackSpeed");
			this.m_Label_PlaybackSpeed.BackColor = System.Drawing.Color.Transparent;
			this.m_Label_PlaybackSpeed.ForeColor = System.Drawing.Color.Black;
			this.m_Label_PlaybackSpeed.Name = "m_Label_PlaybackSpeed";
			this.m_helpProvider.SetShowHelp(this.m_Label_PlaybackSpeed, ((bool)(resources.GetObject("m_Label_PlaybackSpeed.ShowHelp"))));
			// 
			// m_Button_Jog_FrameRight
			// 
			this.m_Button_Jog_FrameRight.BackColor = System.Drawing.Color.Gray;
			resources.ApplyResources(this.m_Button_Jog_FrameRight, "m_Button_Jog_FrameRight");
			this.m_Button_Jog_FrameRight.CausesValidation = false;
			this.m_Button_Jog_FrameRight.ForeColor = System.Drawing.Color.Gray;
			this.m_Button_Jog_FrameRight.Name = "m_Button_Jog_FrameRight";
			this.m_helpProvider.SetShowHelp(this.m_Button_Jog_FrameRight, ((bool)(resources.GetObject("m_Button_Jog_FrameRight.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_Jog_FrameRight, resources.GetString("m_Button_Jog_FrameRight.ToolTip"));
			this.m_Button_Jog_FrameRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_FrameRight_MouseDown);
			this.m_Button_Jog_FrameRight.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Jog_FrameRight_Paint);
			this.m_Button_Jog_FrameRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_FrameRight_MouseUp);
			// 
			// m_Button_Jog_FrameLeft
			// 
			this.m_Button_Jog_FrameLeft.BackColor = System.Drawing.Color.Gray;
			resources.ApplyResources(this.m_Button_Jog_FrameLeft, "m_Button_Jog_FrameLeft");
			this.m_Button_Jog_FrameLeft.CausesValidation = false;
			this.m_Button_Jog_FrameLeft.ForeColor = System.Drawing.Color.Gray;
			this.m_Button_Jog_FrameLeft.Name = "m_Button_Jog_FrameLeft";
			this.m_helpProvider.SetShowHelp(this.m_Button_Jog_FrameLeft, ((bool)(resources.GetObject("m_Button_Jog_FrameLeft.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_Jog_FrameLeft, resources.GetString("m_Button_Jog_FrameLeft.ToolTip"));
			this.m_Button_Jog_FrameLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_FrameLeft_MouseDown);
			this.m_Button_Jog_FrameLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Jog_FrameLeft_Paint);
			this.m_Button_Jog_FrameLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_FrameLeft_MouseUp);
			// 
			// m_Button_Jog_NextSeg
			// 
			this.m_Button_Jog_NextSeg.BackColor = System.Drawing.Color.Gray;
			resources.ApplyResources(this.m_Button_Jog_NextSeg, "m_Button_Jog_NextSeg");
			this.m_Button_Jog_NextSeg.CausesValidation = false;
			this.m_Button_Jog_NextSeg.ForeColor = System.Drawing.Color.Gray;
			this.m_Button_Jog_NextSeg.Name = "m_Button_Jog_NextSeg";
			this.m_helpProvider.SetShowHelp(this.m_Button_Jog_NextSeg, ((bool)(resources.GetObject("m_Button_Jog_NextSeg.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_Jog_NextSeg, resources.GetString("m_Button_Jog_NextSeg.ToolTip"));
			this.m_Button_Jog_NextSeg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_NextSeg_MouseDown);
			this.m_Button_Jog_NextSeg.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Jog_NextSeg_Paint);
			this.m_Button_Jog_NextSeg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_Jog_NextSeg_MouseUp);
			// 
			// m_Button_Collapse
			// 
			this.m_Button_Collapse.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Button_Collapse, "m_Button_Collapse");
			this.m_Button_Collapse.CausesValidation = false;
			this.m_Button_Collapse.ForeColor = System.Drawing.Color.LightGray;
			this.m_Button_Collapse.Name = "m_Button_Collapse";
			this.m_helpProvider.SetShowHelp(this.m_Button_Collapse, ((bool)(resources.GetObject("m_Button_Collapse.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_Collapse, resources.GetString("m_Button_Collapse.ToolTip"));
			this.m_Button_Collapse.Click += new System.EventHandler(this.m_Button_Collapse_Click);
			this.m_Button_Collapse.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_Collapse_Paint);
			// 
			// m_Button_Setup
			// 
			this.m_Button_Setup.BackColor = System.Drawing.Color.Gray;
			this.m_Button_Setup.CausesValidation = false;
			resources.ApplyResources(this.m_Button_Setup, "m_Button_Setup");
			this.m_Button_Setup.ForeColor = System.Drawing.Color.Black;
			this.m_Button_Setup.Name = "m_Button_Setup";
			this.m_helpProvider.SetShowHelp(this.m_Button_Setup, ((bool)(resources.GetObject("m_Button_Setup.ShowHelp"))));
			this.m_Button_Setup.MouseLeave += new System.EventHandler(this.m_Button_Setup_MouseLeave);
			this.m_Button_Setup.Click += new System.EventHandler(this.m_Button_Setup_Click);
			this.m_Button_Setup.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_Setup_MouseDown);
			this.m_Button_Setup.MouseEnter += new System.EventHandler(this.m_Button_Setup_MouseEnter);
			this.m_Button_Setup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_Setup_MouseUp);
			// 
			// m_Button_LayoutSelect_1
			// 
			this.m_Button_LayoutSelect_1.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Button_LayoutSelect_1, "m_Button_LayoutSelect_1");
			this.m_Button_LayoutSelect_1.CausesValidation = false;
			this.m_Button_LayoutSelect_1.ForeColor = System.Drawing.Color.LightGray;
			this.m_Button_LayoutSelect_1.Name = "m_Button_LayoutSelect_1";
			this.m_helpProvider.SetShowHelp(this.m_Button_LayoutSelect_1, ((bool)(resources.GetObject("m_Button_LayoutSelect_1.ShowHelp"))));
			this.m_Button_LayoutSelect_1.MouseLeave += new System.EventHandler(this.m_Button_LayoutSelect_1_MouseLeave);
			this.m_Button_LayoutSelect_1.Click += new System.EventHandler(this.m_Button_LayoutSelect_1_Click);
			this.m_Button_LayoutSelect_1.MouseEnter += new System.EventHandler(this.m_Button_LayoutSelect_1_MouseEnter);
			this.m_Button_LayoutSelect_1.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_LayoutSelect_1_Paint);
			// 
			// m_Button_LayoutSelect_4
			// 
			this.m_Button_LayoutSelect_4.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Button_LayoutSelect_4, "m_Button_LayoutSelect_4");
			this.m_Button_LayoutSelect_4.CausesValidation = false;
			this.m_Button_LayoutSelect_4.ForeColor = System.Drawing.Color.LightGray;
			this.m_Button_LayoutSelect_4.Name = "m_Button_LayoutSelect_4";
			this.m_helpProvider.SetShowHelp(this.m_Button_LayoutSelect_4, ((bool)(resources.GetObject("m_Button_LayoutSelect_4.ShowHelp"))));
			this.m_Button_LayoutSelect_4.MouseLeave += new System.EventHandler(this.m_Button_LayoutSelect_4_MouseLeave);
			this.m_Button_LayoutSelect_4.Click += new System.EventHandler(this.m_Button_LayoutSelect_4_Click);
			this.m_Button_LayoutSelect_4.MouseEnter += new System.EventHandler(this.m_Button_LayoutSelect_4_MouseEnter);
			this.m_Button_LayoutSelect_4.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_LayoutSelect_4_Paint);
			// 
			// m_Button_LayoutSelect_6
			// 
			this.m_Button_LayoutSelect_6.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.m_Button_LayoutSelect_6, "m_Button_LayoutSelect_6");
			this.m_Button_LayoutSelect_6.CausesValidation = false;
			this.m_Button_LayoutSelect_6.ForeColor = System.Drawing.Color.LightGray;
			this.m_Button_LayoutSelect_6.Name = "m_Button_LayoutSelect_6";
			this.m_helpProvider.SetShowHelp(this.m_Button_LayoutSelect_6, ((bool)(resources.GetObject("m_Button_LayoutSelect_6.ShowHelp"))));
			this.m_Button_LayoutSelect_6.MouseLeave += new System.EventHandler(this.m_Button_LayoutSelect_6_MouseLeave);
			this.m_Button_LayoutSelect_6.Click += new System.EventHandler(this.m_Button_LayoutSelect_6_Click);
			this.m_Button_LayoutSelect_6.MouseEnter += new System.EventHandler(this.m_Button_LayoutSelect_6_MouseEnter);
			this.m_Button_LayoutSelect_6.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Button_LayoutSelect_6_Paint);
			// 
			// m_Panel_DateTime
			// 
			resources.ApplyResources(this.m_Panel_DateTime, "m_Panel_DateTime");
			this.m_Panel_DateTime.CausesValidation = false;
			this.m_Panel_DateTime.Name = "m_Panel_DateTime";
			this.m_helpProvider.SetShowHelp(this.m_Panel_DateTime, ((bool)(resources.GetObject("m_Panel_DateTime.ShowHelp"))));
			this.m_Panel_DateTime.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_DateTime_Paint);
			// 
			// m_Button_CamDetected_1
			// 
			this.m_Button_CamDetected_1.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamDetected_1, "m_Button_CamDetected_1");
			this.m_Button_CamDetected_1.CausesValidation = false;
			this.m_Button_CamDetected_1.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamDetected_1.Name = "m_Button_CamDetected_1";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamDetected_1, ((bool)(resources.GetObject("m_Button_CamDetected_1.ShowHelp"))));
			this.m_Button_CamDetected_1.Tag = 1;
			this.m_Button_CamDetected_1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamDetected_MouseDown);
			// 
			// m_Button_CamDetected_2
			// 
			this.m_Button_CamDetected_2.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamDetected_2, "m_Button_CamDetected_2");
			this.m_Button_CamDetected_2.CausesValidation = false;
			this.m_Button_CamDetected_2.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamDetected_2.Name = "m_Button_CamDetected_2";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamDetected_2, ((bool)(resources.GetObject("m_Button_CamDetected_2.ShowHelp"))));
			this.m_Button_CamDetected_2.Tag = 2;
			this.m_Button_CamDetected_2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamDetected_MouseDown);
			// 
			// m_Button_CamDetected_3
			// 
			this.m_Button_CamDetected_3.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamDetected_3, "m_Button_CamDetected_3");
			this.m_Button_CamDetected_3.CausesValidation = false;
			this.m_Button_CamDetected_3.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamDetected_3.Name = "m_Button_CamDetected_3";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamDetected_3, ((bool)(resources.GetObject("m_Button_CamDetected_3.ShowHelp"))));
			this.m_Button_CamDetected_3.Tag = 3;
			this.m_Button_CamDetected_3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamDetected_MouseDown);
			// 
			// m_Button_CamDetected_4
			// 
			this.m_Button_CamDetected_4.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamDetected_4, "m_Button_CamDetected_4");
			this.m_Button_CamDetected_4.CausesValidation = false;
			this.m_Button_CamDetected_4.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamDetected_4.Name = "m_Button_CamDetected_4";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamDetected_4, ((bool)(resources.GetObject("m_Button_CamDetected_4.ShowHelp"))));
			this.m_Button_CamDetected_4.Tag = 4;
			this.m_Button_CamDetected_4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamDetected_MouseDown);
			// 
			// m_Button_CamDetected_5
			// 
			this.m_Button_CamDetected_5.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamDetected_5, "m_Button_CamDetected_5");
			this.m_Button_CamDetected_5.CausesValidation = false;
			this.m_Button_CamDetected_5.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamDetected_5.Name = "m_Button_CamDetected_5";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamDetected_5, ((bool)(resources.GetObject("m_Button_CamDetected_5.ShowHelp"))));
			this.m_Button_CamDetected_5.Tag = 5;
			this.m_Button_CamDetected_5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamDetected_MouseDown);
			// 
			// m_Button_CamDetected_6
			// 
			this.m_Button_CamDetected_6.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamDetected_6, "m_Button_CamDetected_6");
			this.m_Button_CamDetected_6.CausesValidation = false;
			this.m_Button_CamDetected_6.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamDetected_6.Name = "m_Button_CamDetected_6";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamDetected_6, ((bool)(resources.GetObject("m_Button_CamDetected_6.ShowHelp"))));
			this.m_Button_CamDetected_6.Tag = 6;
			this.m_Button_CamDetected_6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamDetected_MouseDown);
			// 
			// m_Button_StreamingLed_1
			// 
			this.m_Button_StreamingLed_1.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_StreamingLed_1, "m_Button_StreamingLed_1");
			this.m_Button_StreamingLed_1.CausesValidation = false;
			this.m_Button_StreamingLed_1.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_StreamingLed_1.Name = "m_Button_StreamingLed_1";
			this.m_helpProvider.SetShowHelp(this.m_Button_StreamingLed_1, ((bool)(resources.GetObject("m_Button_StreamingLed_1.ShowHelp"))));
			this.m_Button_StreamingLed_1.Tag = 1;
			// 
			// m_Button_StreamingLed_2
			// 
			this.m_Button_StreamingLed_2.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_StreamingLed_2, "m_Button_StreamingLed_2");
			this.m_Button_StreamingLed_2.CausesValidation = false;
			this.m_Button_StreamingLed_2.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_StreamingLed_2.Name = "m_Button_StreamingLed_2";
			this.m_helpProvider.SetShowHelp(this.m_Button_StreamingLed_2, ((bool)(resources.GetObject("m_Button_StreamingLed_2.ShowHelp"))));
			this.m_Button_StreamingLed_2.Tag = 2;
			// 
			// m_Button_StreamingLed_3
			// 
			this.m_Button_StreamingLed_3.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_StreamingLed_3, "m_Button_StreamingLed_3");
			this.m_Button_StreamingLed_3.CausesValidation = false;
			this.m_Button_StreamingLed_3.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_StreamingLed_3.Name = "m_Button_StreamingLed_3";
			this.m_helpProvider.SetShowHelp(this.m_Button_StreamingLed_3, ((bool)(resources.GetObject("m_Button_StreamingLed_3.ShowHelp"))));
			this.m_Button_StreamingLed_3.Tag = 3;
			// 
			// m_Button_StreamingLed_4
			// 
			this.m_Button_StreamingLed_4.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_StreamingLed_4, "m_Button_StreamingLed_4");
			this.m_Button_StreamingLed_4.CausesValidation = false;
			this.m_Button_StreamingLed_4.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_StreamingLed_4.Name = "m_Button_StreamingLed_4";
			this.m_helpProvider.SetShowHelp(this.m_Button_StreamingLed_4, ((bool)(resources.GetObject("m_Button_StreamingLed_4.ShowHelp"))));
			this.m_Button_StreamingLed_4.Tag = 4;
			// 
			// m_Button_StreamingLed_5
			// 
			this.m_Button_StreamingLed_5.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_StreamingLed_5, "m_Button_StreamingLed_5");
			this.m_Button_StreamingLed_5.CausesValidation = false;
			this.m_Button_StreamingLed_5.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_StreamingLed_5.Name = "m_Button_StreamingLed_5";
			this.m_helpProvider.SetShowHelp(this.m_Button_StreamingLed_5, ((bool)(resources.GetObject("m_Button_StreamingLed_5.ShowHelp"))));
			this.m_Button_StreamingLed_5.Tag = 5;
			// 
			// m_Button_StreamingLed_6
			// 
			this.m_Button_StreamingLed_6.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_StreamingLed_6, "m_Button_StreamingLed_6");
			this.m_Button_StreamingLed_6.CausesValidation = false;
			this.m_Button_StreamingLed_6.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_StreamingLed_6.Name = "m_Button_StreamingLed_6";
			this.m_helpProvider.SetShowHelp(this.m_Button_StreamingLed_6, ((bool)(resources.GetObject("m_Button_StreamingLed_6.ShowHelp"))));
			this.m_Button_StreamingLed_6.Tag = 6;
			// 
			// m_Button_RecordingLed_6
			// 
			this.m_Button_RecordingLed_6.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_RecordingLed_6, "m_Button_RecordingLed_6");
			this.m_Button_RecordingLed_6.CausesValidation = false;
			this.m_Button_RecordingLed_6.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_RecordingLed_6.Name = "m_Button_RecordingLed_6";
			this.m_helpProvider.SetShowHelp(this.m_Button_RecordingLed_6, ((bool)(resources.GetObject("m_Button_RecordingLed_6.ShowHelp"))));
			this.m_Button_RecordingLed_6.Tag = 6;
			// 
			// m_Button_RecordingLed_5
			// 
			this.m_Button_RecordingLed_5.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_RecordingLed_5, "m_Button_RecordingLed_5");
			this.m_Button_RecordingLed_5.CausesValidation = false;
			this.m_Button_RecordingLed_5.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_RecordingLed_5.Name = "m_Button_RecordingLed_5";
			this.m_helpProvider.SetShowHelp(this.m_Button_RecordingLed_5, ((bool)(resources.GetObject("m_Button_RecordingLed_5.ShowHelp"))));
			this.m_Button_RecordingLed_5.Tag = 5;
			// 
			// m_Button_RecordingLed_4
			// 
			this.m_Button_RecordingLed_4.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_RecordingLed_4, "m_Button_RecordingLed_4");
			this.m_Button_RecordingLed_4.CausesValidation = false;
			this.m_Button_RecordingLed_4.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_RecordingLed_4.Name = "m_Button_RecordingLed_4";
			this.m_helpProvider.SetShowHelp(this.m_Button_RecordingLed_4, ((bool)(resources.GetObject("m_Button_RecordingLed_4.ShowHelp"))));
			this.m_Button_RecordingLed_4.Tag = 4;
			// 
			// m_Button_RecordingLed_3
			// 
			this.m_Button_RecordingLed_3.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_RecordingLed_3, "m_Button_RecordingLed_3");
			this.m_Button_RecordingLed_3.CausesValidation = false;
			this.m_Button_RecordingLed_3.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_RecordingLed_3.Name = "m_Button_RecordingLed_3";
			this.m_helpProvider.SetShowHelp(this.m_Button_RecordingLed_3, ((bool)(resources.GetObject("m_Button_RecordingLed_3.ShowHelp"))));
			this.m_Button_RecordingLed_3.Tag = 3;
			// 
			// m_Button_RecordingLed_2
			// 
			this.m_Button_RecordingLed_2.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_RecordingLed_2, "m_Button_RecordingLed_2");
			this.m_Button_RecordingLed_2.CausesValidation = false;
			this.m_Button_RecordingLed_2.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_RecordingLed_2.Name = "m_Button_RecordingLed_2";
			this.m_helpProvider.SetShowHelp(this.m_Button_RecordingLed_2, ((bool)(resources.GetObject("m_Button_RecordingLed_2.ShowHelp"))));
			this.m_Button_RecordingLed_2.Tag = 2;
			// 
			// m_Button_RecordingLed_1
			// 
			this.m_Button_RecordingLed_1.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_RecordingLed_1, "m_Button_RecordingLed_1");
			this.m_Button_RecordingLed_1.CausesValidation = false;
			this.m_Button_RecordingLed_1.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_RecordingLed_1.Name = "m_Button_RecordingLed_1";
			this.m_helpProvider.SetShowHelp(this.m_Button_RecordingLed_1, ((bool)(resources.GetObject("m_Button_RecordingLed_1.ShowHelp"))));
			this.m_Button_RecordingLed_1.Tag = 1;
			// 
			// m_Button_CamEnabled_1
			// 
			this.m_Button_CamEnabled_1.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamEnabled_1, "m_Button_CamEnabled_1");
			this.m_Button_CamEnabled_1.CausesValidation = false;
			this.m_Button_CamEnabled_1.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamEnabled_1.Name = "m_Button_CamEnabled_1";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamEnabled_1, ((bool)(resources.GetObject("m_Button_CamEnabled_1.ShowHelp"))));
			this.m_Button_CamEnabled_1.Tag = 1;
			this.m_Button_CamEnabled_1.MouseLeave += new System.EventHandler(this.m_Button_CamEnabled_MouseLeave);
			this.m_Button_CamEnabled_1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseDown);
			this.m_Button_CamEnabled_1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseMove);
			this.m_Button_CamEnabled_1.MouseEnter += new System.EventHandler(this.m_Button_CamEnabled_MouseEnter);
			this.m_Button_CamEnabled_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseUp);
			// 
			// m_Button_CamEnabled_2
			// 
			this.m_Button_CamEnabled_2.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamEnabled_2, "m_Button_CamEnabled_2");
			this.m_Button_CamEnabled_2.CausesValidation = false;
			this.m_Button_CamEnabled_2.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamEnabled_2.Name = "m_Button_CamEnabled_2";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamEnabled_2, ((bool)(resources.GetObject("m_Button_CamEnabled_2.ShowHelp"))));
			this.m_Button_CamEnabled_2.Tag = 2;
			this.m_Button_CamEnabled_2.MouseLeave += new System.EventHandler(this.m_Button_CamEnabled_MouseLeave);
			this.m_Button_CamEnabled_2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseDown);
			this.m_Button_CamEnabled_2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseMove);
			this.m_Button_CamEnabled_2.MouseEnter += new System.EventHandler(this.m_Button_CamEnabled_MouseEnter);
			this.m_Button_CamEnabled_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseUp);
			// 
			// m_Button_CamEnabled_3
			// 
			this.m_Button_CamEnabled_3.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamEnabled_3, "m_Button_CamEnabled_3");
			this.m_Button_CamEnabled_3.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamEnabled_3.Name = "m_Button_CamEnabled_3";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamEnabled_3, ((bool)(resources.GetObject("m_Button_CamEnabled_3.ShowHelp"))));
			this.m_Button_CamEnabled_3.Tag = 3;
			this.m_Button_CamEnabled_3.MouseLeave += new System.EventHandler(this.m_Button_CamEnabled_MouseLeave);
			this.m_Button_CamEnabled_3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseDown);
			this.m_Button_CamEnabled_3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseMove);
			this.m_Button_CamEnabled_3.MouseEnter += new System.EventHandler(this.m_Button_CamEnabled_MouseEnter);
			this.m_Button_CamEnabled_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseUp);
			// 
			// m_Button_CamEnabled_6
			// 
			this.m_Button_CamEnabled_6.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamEnabled_6, "m_Button_CamEnabled_6");
			this.m_Button_CamEnabled_6.CausesValidation = false;
			this.m_Button_CamEnabled_6.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamEnabled_6.Name = "m_Button_CamEnabled_6";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamEnabled_6, ((bool)(resources.GetObject("m_Button_CamEnabled_6.ShowHelp"))));
			this.m_Button_CamEnabled_6.Tag = 6;
			this.m_Button_CamEnabled_6.MouseLeave += new System.EventHandler(this.m_Button_CamEnabled_MouseLeave);
			this.m_Button_CamEnabled_6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseDown);
			this.m_Button_CamEnabled_6.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseMove);
			this.m_Button_CamEnabled_6.MouseEnter += new System.EventHandler(this.m_Button_CamEnabled_MouseEnter);
			this.m_Button_CamEnabled_6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseUp);
			// 
			// m_Button_CamEnabled_5
			// 
			this.m_Button_CamEnabled_5.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamEnabled_5, "m_Button_CamEnabled_5");
			this.m_Button_CamEnabled_5.CausesValidation = false;
			this.m_Button_CamEnabled_5.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamEnabled_5.Name = "m_Button_CamEnabled_5";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamEnabled_5, ((bool)(resources.GetObject("m_Button_CamEnabled_5.ShowHelp"))));
			this.m_Button_CamEnabled_5.Tag = 5;
			this.m_Button_CamEnabled_5.MouseLeave += new System.EventHandler(this.m_Button_CamEnabled_MouseLeave);
			this.m_Button_CamEnabled_5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseDown);
			this.m_Button_CamEnabled_5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseMove);
			this.m_Button_CamEnabled_5.MouseEnter += new System.EventHandler(this.m_Button_CamEnabled_MouseEnter);
			this.m_Button_CamEnabled_5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseUp);
			// 
			// m_Button_CamEnabled_4
			// 
			this.m_Button_CamEnabled_4.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.m_Button_CamEnabled_4, "m_Button_CamEnabled_4");
			this.m_Button_CamEnabled_4.CausesValidation = false;
			this.m_Button_CamEnabled_4.ForeColor = System.Drawing.Color.Silver;
			this.m_Button_CamEnabled_4.Name = "m_Button_CamEnabled_4";
			this.m_helpProvider.SetShowHelp(this.m_Button_CamEnabled_4, ((bool)(resources.GetObject("m_Button_CamEnabled_4.ShowHelp"))));
			this.m_Button_CamEnabled_4.Tag = 4;
			this.m_Button_CamEnabled_4.MouseLeave += new System.EventHandler(this.m_Button_CamEnabled_MouseLeave);
			this.m_Button_CamEnabled_4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseDown);
			this.m_Button_CamEnabled_4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseMove);
			this.m_Button_CamEnabled_4.MouseEnter += new System.EventHandler(this.m_Button_CamEnabled_MouseEnter);
			this.m_Button_CamEnabled_4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Button_CamEnabled_MouseUp);
			// 
			// m_Panel_JogBackground
			// 
			this.m_Panel_JogBackground.BackColor = System.Drawing.Color.Gray;
			resources.ApplyResources(this.m_Panel_JogBackground, "m_Panel_JogBackground");
			this.m_Panel_JogBackground.CausesValidation = false;
			this.m_Panel_JogBackground.Controls.Add(this.m_Button_Jog_PlayFwd);
			this.m_Panel_JogBackground.Controls.Add(this.m_Button_Jog_PrevSeg);
			this.m_Panel_JogBackground.Controls.Add(this.m_Button_Jog_Wheel);
			this.m_Panel_JogBackground.Controls.Add(this.m_Button_Jog_FrameRight);
			this.m_Panel_JogBackground.Controls.Add(this.m_Button_Jog_FrameLeft);
			this.m_Panel_JogBackground.Controls.Add(this.m_Button_Jog_NextSeg);
			this.m_Panel_JogBackground.ForeColor = System.Drawing.Color.Gray;
			this.m_Panel_JogBackground.Name = "m_Panel_JogBackground";
			this.m_helpProvider.SetShowHelp(this.m_Panel_JogBackground, ((bool)(resources.GetObject("m_Panel_JogBackground.ShowHelp"))));
			this.m_Panel_JogBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_JogBackground_Paint);
			// 
			// m_ToolTip
			// 
			this.m_ToolTip.AutoPopDelay = 5000;
			this.m_ToolTip.InitialDelay = 1000;
			this.m_ToolTip.ReshowDelay = 1000;
			this.m_ToolTip.ShowAlways = true;
			// 
			// m_Button_RestoreEvrotecGui
			// 
			this.m_Button_RestoreEvrotecGui.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.m_Button_RestoreEvrotecGui, "m_Button_RestoreEvrotecGui");
			this.m_Button_RestoreEvrotecGui.Name = "m_Button_RestoreEvrotecGui";
			this.m_helpProvider.SetShowHelp(this.m_Button_RestoreEvrotecGui, ((bool)(resources.GetObject("m_Button_RestoreEvrotecGui.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Button_RestoreEvrotecGui, resources.GetString("m_Button_RestoreEvrotecGui.ToolTip"));
			this.m_Button_RestoreEvrotecGui.Click += new System.EventHandler(this.m_Button_RestoreEvrotecGui_Click);
			// 
			// m_Panel_Info
			// 
			resources.ApplyResources(this.m_Panel_Info, "m_Panel_Info");
			this.m_Panel_Info.CausesValidation = false;
			this.m_Panel_Info.ForeColor = System.Drawing.Color.Red;
			this.m_Panel_Info.Name = "m_Panel_Info";
			this.m_helpProvider.SetShowHelp(this.m_Panel_Info, ((bool)(resources.GetObject("m_Panel_Info.ShowHelp"))));
			this.m_ToolTip.SetToolTip(this.m_Panel_Info, resources.GetString("m_Panel_Info.ToolTip"));
			this.m_Panel_Info.Paint += new System.Windows.Forms.PaintEventHandler(this.m_Panel_Info_Paint);
			// 
			// m_helpProvider
			// 
			resources.ApplyResources(this.m_helpProvider, "m_helpProvider");
			// 
			// PanTiltZoomControls
			// 
			resources.ApplyResources(this.PanTiltZoomControls, "PanTiltZoomControls");
			this.PanTiltZoomControls.ButtonFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.PanTiltZoomControls.ForeColor = System.Drawing.Color.Black;
			this.PanTiltZoomControls.Name = "PanTiltZoomControls";
			this.m_helpProvider.SetShowHelp(this.PanTiltZoomControls, ((bool)(resources.GetObject("PanTiltZoomControls.ShowHelp"))));
			// 
			// m_Panel_ProductionTestControls
			// 
			this.m_Panel_ProductionTestControls.Controls.Add(this.m_ProgressBar_PTC);
			this.m_Panel_ProductionTestControls.Controls.Add(this.m_Label_PTC_Title);
			this.m_Panel_ProductionTestControls.Controls.Add(this.m_Label_PTC_CurrentOperation);
			this.m_Panel_ProductionTestControls.Controls.Add(this.m_Button_PTC_ProgramMode);
			resources.ApplyResources(this.m_Panel_ProductionTestControls, "m_Panel_ProductionTestControls");
			this.m_Panel_ProductionTestControls.Name = "m_Panel_ProductionTestControls";
			this.m_helpProvider.SetShowHelp(this.m_Panel_ProductionTestControls, ((bool)(resources.GetObject("m_Panel_ProductionTestControls.ShowHelp"))));
			// 
			// m_ProgressBar_PTC
			// 
			resources.ApplyResources(this.m_ProgressBar_PTC, "m_ProgressBar_PTC");
			this.m_ProgressBar_PTC.Name = "m_ProgressBar_PTC";
			this.m_helpProvider.SetShowHelp(this.m_ProgressBar_PTC, ((bool)(resources.GetObject("m_ProgressBar_PTC.ShowHelp"))));
			// 
			// m_Label_PTC_Title
			// 
			this.m_Label_PTC_Title.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.m_Label_PTC_Title, "m_Label_PTC_Title");
			this.m_Label_PTC_Title.ForeColor = System.Drawing.Color.Maroon;
			this.m_Label_PTC_Title.Name = "m_Label_PTC_Title";
			this.m_helpProvider.SetShowHelp(this.m_Label_PTC_Title, ((bool)(resources.GetObject("m_Label_PTC_Title.ShowHelp"))));
			// 
			// m_Label_PTC_CurrentOperation
			// 
			this.m_Label_PTC_CurrentOperation.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.m_Label_PTC_CurrentOperation, "m_Label_PTC_CurrentOperation");
			this.m_Label_PTC_CurrentOperation.ForeColor = System.Drawing.Color.Yellow;
			this.m_Label_PTC_CurrentOperation.Name = "m_Label_PTC_CurrentOperation";
			this.m_helpProvider.SetShowHelp(this.m_Label_PTC_CurrentOperation, ((bool)(resources.GetObject("m_Label_PTC_CurrentOperation.ShowHelp"))));
			// 
			// m_Button_PTC_ProgramMode
			// 
			this.m_Button_PTC_ProgramMode.BackColor = System.Drawing.Color.LightSteelBlue;
			resources.ApplyResources(this.m_Button_PTC_ProgramMode, "m_Button_PTC_ProgramMode");
			this.m_Button_PTC_ProgramMode.Name = "m_Button_PTC_ProgramMode";
			this.m_helpProvider.SetShowHelp(this.m_Button_PTC_ProgramMode, ((bool)(resources.GetObject("m_Button_PTC_ProgramMode.ShowHelp"))));
			this.m_Button_PTC_ProgramMode.UseVisualStyleBackColor = false;
			this.m_Button_PTC_ProgramMode.Click += new System.EventHandler(this.m_Button_ProgramMode_Click);
			// 
			// m_Panel_MainSkin
			// 
			this.m_Panel_MainSkin.BackColor = System.Drawing.Color.DimGray;
			this.m_Panel_MainSkin.CausesValidation = false;
			this.m_Panel_MainSkin.ForeColor = System.Drawing.Color.Red;
			resources.ApplyResources(this.m_Panel_MainSkin, "m_Panel_MainSkin");
			this.m_Panel_MainSkin.Name = "m_Panel_MainSkin";
			this.m_helpProvider.SetShowHelp(this.m_Panel_MainSkin, ((bool)(resources.GetObject("m_Panel_MainSkin.ShowHelp"))));
			// 
			// m_ToolStrip_Alerts
			// 
			this.m_ToolStrip_Alerts.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.m_ToolStrip_Alerts, "m_ToolStrip_Alerts");
			this.m_ToolStrip_Alerts.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_ToolStrip_Alerts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripButton_AlertStatus});
			this.m_ToolStrip_Alerts.Name = "m_ToolStrip_Alerts";
			this.m_helpProvider.SetShowHelp(this.m_ToolStrip_Alerts, ((bool)(resources.GetObject("m_ToolStrip_Alerts.ShowHelp"))));
			// 
			// m_ToolStripButton_AlertStatus
			// 
			this.m_ToolStripButton_AlertStatus.AutoToolTip = false;
			this.m_ToolStripButton_AlertStatus.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.m_ToolStripButton_AlertStatus, "m_ToolStripButton_AlertStatus");
			this.m_ToolStripButton_AlertStatus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripMenuItem_ManualArmAlerts,
            this.m_ToolStripMenuItem_ArmNextEvent,
            this.m_ToolStripMenuItem_DisarmNow,
            this.toolStripSeparator1,
            this.m_ToolStripMenuItem_ViewSchedule});
			this.m_ToolStripButton_AlertStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.m_ToolStripButton_AlertStatus.Name = "m_ToolStripButton_AlertStatus";
			this.m_ToolStripButton_AlertStatus.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
			this.m_ToolStripButton_AlertStatus.TextChanged += new System.EventHandler(this.m_ToolStripButton_AlertStatus_TextChanged);
			this.m_ToolStripButton_AlertStatus.DropDownOpening += new System.EventHandler(this.m_ToolStripButton_AlertStatus_DropDownOpening);
			// 
			// m_ToolStripMenuItem_ManualArmAlerts
			// 
			this.m_ToolStripMenuItem_ManualArmAlerts.Name = "m_ToolStripMenuItem_ManualArmAlerts";
			resources.ApplyResources(this.m_ToolStripMenuItem_ManualArmAlerts, "m_ToolStripMenuItem_ManualArmAlerts");
			this.m_ToolStripMenuItem_ManualArmAlerts.Click += new System.EventHandler(this.m_ToolStripMenuItem_ManualArmAlerts_Click);
			// 
			// m_ToolStripMenuItem_ArmNextEvent
			// 
			this.m_ToolStripMenuItem_ArmNextEvent.Name = "m_ToolStripMenuItem_ArmNextEvent";
			resources.ApplyResources(this.m_ToolStripMenuItem_ArmNextEvent, "m_ToolStripMenuItem_ArmNextEvent");
			this.m_ToolStripMenuItem_ArmNextEvent.Click += new System.EventHandler(this.m_ToolStripMenuItem_ArmNextEvent_Click);
			// 
			// m_ToolStripMenuItem_DisarmNow
			// 
			this.m_ToolStripMenuItem_DisarmNow.BackColor = System.Drawing.SystemColors.Control;
			this.m_ToolStripMenuItem_DisarmNow.Name = "m_ToolStripMenuItem_DisarmNow";
			resources.ApplyResources(this.m_ToolStripMenuItem_DisarmNow, "m_ToolStripMenuItem_DisarmNow");
			this.m_ToolStripMenuItem_DisarmNow.Click += new System.EventHandler(this.m_ToolStripMenuItem_DisarmNow_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// m_ToolStripMenuItem_ViewSchedule
			// 
			this.m_ToolStripMenuItem_ViewSchedule.Name = "m_ToolStripMenuItem_ViewSchedule";
			resources.ApplyResources(this.m_ToolStripMenuItem_ViewSchedule, "m_ToolStripMenuItem_ViewSchedule");
			this.m_ToolStripMenuItem_ViewSchedule.Click += new System.EventHandler(this.m_ToolStripMenuItem_ViewSchedule_Click);
			// 
			// m_Tooltip_CamEnabledButton_Disabled
			// 
			this.m_Tooltip_CamEnabledButton_Disabled.AutoPopDelay = 5000;
			this.m_Tooltip_CamEnabledButton_Disabled.InitialDelay = 0;
			this.m_Tooltip_CamEnabledButton_Disabled.IsBalloon = true;
			this.m_Tooltip_CamEnabledButton_Disabled.ReshowDelay = 100;
			this.m_Tooltip_CamEnabledButton_Disabled.ShowAlways = true;
			this.m_Tooltip_CamEnabledButton_Disabled.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
			this.m_Tooltip_CamEnabledButton_Disabled.ToolTipTitle = global::SyriRen.Evrotec.Properties.Resources.ToolTipTitle_CameraEnabledButtonDisabled;
			// 
			// m_Tooltip_Balloon
			// 
			this.m_Tooltip_Balloon.IsBalloon = true;
			this.m_Tooltip_Balloon.ToolTipTitle = global::SyriRen.Evrotec.Properties.Resources.ToolTipTitle_PlaybackSpeedReduced;
			// 
			// VideoWindowContainer
			// 
			this.VideoWindowContainer.BackColor = System.Drawing.Color.Black;
			this.VideoWindowContainer.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.VideoWindowContainer, "VideoWindowContainer");
			this.VideoWindowContainer.Name = "VideoWindowContainer";
			// 
			// CMainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Silver;
			this.CausesValidation = false;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.VideoWindowContainer);
			this.Controls.Add(this.PanTiltZoomControls);
			this.Controls.Add(this.m_ToolStrip_Alerts);
			this.Controls.Add(this.m_Button_RecordingLed_6);
			this.Controls.Add(this.m_Button_StreamingLed_1);
			this.Controls.Add(this.m_Panel_JogBackground);
			this.Controls.Add(this.m_Button_StreamingLed_4);
			this.Controls.Add(this.m_Button_CamEnabled_6);
			this.Controls.Add(this.m_Button_CamEnabled_5);
			this.Controls.Add(this.m_Button_CamEnabled_4);
			this.Controls.Add(this.m_Button_CamEnabled_3);
			this.Controls.Add(this.m_Button_CamEnabled_2);
			this.Controls.Add(this.m_Button_CamEnabled_1);
			this.Controls.Add(this.m_Button_RecordingLed_5);
			this.Controls.Add(this.m_Button_RecordingLed_4);
			this.Controls.Add(this.m_Button_RecordingLed_3);
			this.Controls.Add(this.m_Button_RecordingLed_2);
			this.Controls.Add(this.m_Button_RecordingLed_1);
			this.Controls.Add(this.m_Button_StreamingLed_6);
			this.Controls.Add(this.m_Button_StreamingLed_5);
			this.Controls.Add(this.m_Button_StreamingLed_3);
			this.Controls.Add(this.m_Button_StreamingLed_2);
			this.Controls.Add(this.m_Button_CamDetected_6);
			this.Controls.Add(this.m_Button_CamDetected_5);
			this.Controls.Add(this.m_Button_CamDetected_4);
			this.Controls.Add(this.m_Button_CamDetected_3);
			this.Controls.Add(this.m_Button_CamDetected_2);
			this.Controls.Add(this.m_Button_CamDetected_1);
			this.Controls.Add(this.m_Button_Close);
			this.Controls.Add(this.m_Button_FullScreen);
			this.Controls.Add(this.m_Button_Collapse);
			this.Controls.Add(this.m_Panel_Info);
			this.Controls.Add(this.m_Panel_DateTime);
			this.Controls.Add(this.m_Button_InfoButton);
			this.Controls.Add(this.m_Button_LayoutSelect_6);
			this.Controls.Add(this.m_Button_LayoutSelect_4);
			this.Controls.Add(this.m_Button_LayoutSelect_1);
			this.Controls.Add(this.m_Button_Setup);
			this.Controls.Add(this.m_Button_SyriRen);
			this.Controls.Add(this.m_Button_LiveSearch);
			this.Controls.Add(this.m_Panel_AnalogClock);
			this.Controls.Add(this.m_Button_RestoreEvrotecGui);
			this.Controls.Add(this.m_Panel_MainSkin);
			this.Controls.Add(this.m_Panel_ProductionTestControls);
			this.ForeColor = System.Drawing.Color.Red;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CMainForm";
			this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Resize += new System.EventHandler(this.CMainForm_Resize);
			this.Activated += new System.EventHandler(this.CMainForm_Activated);
			this.VisibleChanged += new System.EventHandler(this.CMainForm_VisibleChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CMainForm_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CMainForm_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.m_Timer_Update)).EndInit();
			this.m_Button_Jog_Wheel.ResumeLayout(false);
			this.m_Button_Jog_Wheel.PerformLayout();
			this.m_Panel_JogBackground.ResumeLayout(false);
			this.m_Panel_ProductionTestControls.ResumeLayout(false);
			this.m_ToolStrip_Alerts.ResumeLayout(false);
			this.m_ToolStrip_Alerts.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
