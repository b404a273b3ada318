/*
 * Brings the main window from constructed to running. FinalizeInitialization subscribes the form
 * to camera manager, timeline, password, scheduler and mail events, and cuts holes in the skin
 * panel for the child controls and the round clock. It also starts UPnP discovery, remote viewing,
 * alerts and device services, restores window state and arms a daily auto restart. The mutually
 * exclusive StartUpHidden and StartUpFullscreen flags are read near its end to decide how the
 * window first appears. The other members log an NTP time check once, read or change
 * start-at-login through the registry Run key or an admin helper, and stop or restart the DHCP
 * server around firewall tests.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Management;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Microsoft.Win32;


using SyriRen;
using SyriRen.Interop;
using SyriRen.Logging;

using SyriRen.Evrotec.PanTiltZoom;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Alerts;
using SyriRen.Evrotec.Scheduler;

namespace SyriRen.Evrotec
{
	public partial class CMainForm : Form, IMessageFilter
	{
		#region Private Methods
		/// <summary>
		/// Unsubscribes itself before doing anything else, so the handler runs once per
		/// subscription. The info is stored whether or not the check succeeded, so NTPTimeCheckInfo
		/// always holds the last reported result, which may be null.
		/// </summary>
		private void ntpts_OnPcTimeInfoReady(object sender, NTPTimeChecker.PcTimeInfoEventArgs e)
		{
			m_NTPTimeChecker.OnPcTimeInfoReady -= new NTPTimeChecker.PcTimeInfoEvent(ntpts_OnPcTimeInfoReady);
			m_NTPTimeCheckInfo = e.info;
			if (e.bSuccess)
			{
				// A successful check can still deliver null info; in that case nothing is logged.
				if (m_NTPTimeCheckInfo != null)
				{

					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
						"Time Info:  Local Time (NIST): {0}",
						m_NTPTimeCheckInfo.dtLocalTime_Nist),
						false);
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
						"Time Info:  Local Time (PC): {0}",
						m_NTPTimeCheckInfo.dtLocalTime_PC),
						false);
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
						"Time Info:  Current PC Time Error: {0}",
						m_NTPTimeCheckInfo.strPcTimeError_Invariant),
						false);
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
						"Time Info:  PC Time Zone Offset: {0} minutes",
						m_NTPTimeCheckInfo.strPcTimeZoneOffset_Invariant),
						false);
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
						"Time Info:  Time Server: {0}",
						m_NTPTimeCheckInfo.TimeServer),
						false);
				}
			}
			else
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
						"Time Info:  Unable to connect to time server for PC time check"),
						false);
			}
		}
		#endregion
		#region Public Fields
		/// <summary>
		/// Returns null until ntpts_OnPcTimeInfoReady has run.
		/// </summary>
		public NTPTimeChecker.PcTimeCheckInfo NTPTimeCheckInfo { get { return m_NTPTimeCheckInfo; } }
		#endregion

		#region Private and Protected Methods
		/// <summary>
		/// Called near the end of FinalizeInitialization, after Handle exists, because it changes
		/// the native window style through that handle.
		/// </summary>
		private void SetWindowMenu()
		{
			// fix for folowing vista/windows5 window managment guidelines if window does not have border
			User32.ModifyStyle(Handle, User32.WindowStyle.WS_GROUP, User32.WindowStyle.WS_SYSMENU | User32.WindowStyle.WS_GROUP);
		}

		/// <summary>
		/// AutoReset is false, so Elapsed fires once each time the timer is enabled. With
		/// SynchronizingObject null, Elapsed runs on a thread-pool thread rather than the UI
		/// thread. The interval converts seconds to milliseconds, e.g. 30 s becomes 30000.
		/// </summary>
		private void StartWatchdog()
		{
			m_Timer_Watchdog = new System.Timers.Timer();
			m_Timer_Watchdog.SynchronizingObject = null;
			m_Timer_Watchdog.Interval = (C.s32WatchdogTimer_Timeout_Sec * 1000);
			m_Timer_Watchdog.AutoReset = false;
			m_Timer_Watchdog.Elapsed += new ElapsedEventHandler(Timer_Watchdog_Elapsed);
			Enable_Timer_Watchdog(true);
		}
		#region FinalizeInitialization
		/// <summary>
		/// Order matters here. Handlers are attached before DvssMode and RestoreState change
		/// anything, and button regions are built before the skin cutouts. m_bInitComplete is set
		/// only as the last step before returning. The method has no path that returns false.
		/// </summary>
		public bool FinalizeInitialization()
		{
			CIntellonUtils.CamMaintenanceInit();		// start the Camera Maintenance interface
			
			// register for events: camera mgr
			G.CameraMgr.OnAnyCameraEnabledLiveChanged   += new CCameraMgr.AnyCameraEnabledLiveChangedEvent(OnCameraEnabledLiveChanged);
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(OnCameraDiscoveryStatusChanged);
			G.CameraMgr.OnAnyCameraStreamingStatusChanged += new CCameraMgr.AnyCameraStreamingStatusChangedEvent(OnCameraStreamingStatusChanged);
			G.CameraMgr.OnAnyCameraRecordingStatusChanged += new CCameraMgr.AnyCameraRecordingStatusChangedEvent(OnCameraRecordingStatusChanged);
			G.CameraMgr.OnAnyCameraNumberChanged += new CCameraMgr.AnyCameraNumberChangedEvent(OnAnyCameraNumberChanged);
			G.CameraMgr.OnCameraObjectCreated += new CCameraMgr.CameraObjectCreatedEvent(OnCameraObjectCreated);
			G.CameraMgr.OnCameraObjectDestroyed += new CCameraMgr.CameraObjectDestroyedEvent(OnCameraObjectDestroyed);
			G.CameraMgr.OnAnyCameraRemoved += new CCameraMgr.CameraRemovedEvent(OnAnyCameraRemoved);

			// The same handler is called directly further down with null arguments, so the UI
			// matches the armed state that exists at startup.
			G.CameraMgr.OnAnyCameraAlertsArmedStatusChanged += new EventHandler(CameraMgr_OnAnyCameraAlertsArmedStatusChanged);

			// time line events
			G.TimeLine.OnCursorTimeChange += new CTimeLine.CursorTimeChangeEvent(TimeLine_OnCursorTimeChange);
			G.TimeLine.OnCursorDateChange += new CTimeLine.CursorDateChangeEvent(TimeLine_OnCursorDateChange);

			// for mouse messages for the window locking
			Application.AddMessageFilter(this);

			#region start in live view mode
			// Setting the mode here goes through the DvssMode property while the handlers above
			// are already attached.
			DvssMode = DvssModes.LiveView;
			#endregion

			#region MainSkin
			// specify default skin
			m_Panel_MainSkin.BackgroundImage = MyBitmaps.MainSkin_Evrotec;
			m_Panel_MainSkin.Location = new Point(0, 0);
			// The skin region built next uses this size, so Size must be assigned first; the panel
			// spans the whole form from its top-left corner.
			m_Panel_MainSkin.Size = this.Size;

			// create a new region for the main skin panel (its own bounds: GDI+ on Mono cannot cut shapes out of an infinite region)
			m_Panel_MainSkin.Region = new Region(new Rectangle(Point.Empty, m_Panel_MainSkin.Size));
			#endregion

			G.SetupControls.Hide();
			G.DiskUsageForm.Hide();

			// Ensure Dhcp server running...
			CIntellonUtils.SetupDhcpServer();

			G.SystemTray.RegisterForEventNotifications();
			G.CameraMgr.RegisterForOtherEvents();
			G.Scheduler.RegisterForOtherEvents();

			PanTiltZoomControls.RegisterForExternalEvents();

			G.Password.RegisterForExternalEvents();
			G.Password.PasswordAuthorizationExpired += new EventHandler(PasswordAuthorizationExpired);

			G.Scheduler.OnUserAssignedAlertsModeChanged += new EventHandler(Scheduler_UserAssignedAlertsModeChanged);
			G.Scheduler.OnSchedulerEvent += new CScheduler.SchedulerEvent(Scheduler_OnSchedulerEvent);

			// Started under G.Lock_ThreadCreation, the same lock used for the other thread starts
			// in this form and passed to the UPnP NAT interface below.
			Thread thr = new Thread(new ThreadStart(CFirewallTest.CheckWebForRevisedFirewallData));
			thr.Name = "CheckWebForRevisedFirewallData";
			lock (G.Lock_ThreadCreation)
			{
				thr.Start();
			}

			G.WindowMgr.SetNormalWindowLayoutModeContainerWindow(VideoWindowContainer);
			// The normal-mode container is registered with WindowMgr first, because restored
			// layout state is applied into it.
			RestoreState();

			if (!G.RemoteViewing.IsPlatinum)
			{
				G.Password.AccessControlObject.SetToNonPlatinumValues();
			}

			// Forces schedule-driven alerts on every start, whatever RestoreState loaded; the
			// direct call that follows refreshes the UI for it.
			G.Scheduler.UserAssignedAlertsMode = UserAssignedAlertsMode.UsingSchedule;
			CameraMgr_OnAnyCameraAlertsArmedStatusChanged(null, null);

			G.Mail.OnEmailValidationStateChanged += new EventHandler(Mail_OnEmailValidationStateChanged);
			G.CameraMgr.OnAnyCameraAlertActionChanged += new EventHandler(CameraMgr_OnAnyCameraAlertActionChanged);

			#region Setup timeline
			// The timeline is left-aligned with the video container and sits 8 px below it; e.g. a
			// container bottom of 600 puts the timeline at y = 608.
			int xStart = VideoWindowContainer.Left;
			int yStart = VideoWindowContainer.Bottom + 8;
			m_TimeLineLocation = new Point(xStart, yStart);
			G.TimeLine.Location = m_TimeLineLocation;
			Controls.Add(G.TimeLine);
			#endregion

			G.WindowMgr.ActiveLayoutStyleEnum = ImageLayoutStyle.OneImage;

			m_bAnalogClock_ForceUpdate = true;

			#region Verify VMR
			// A failed check is only logged and initialization continues; the result is kept in
			// m_bVMR_OK for later use.
			m_bVMR_OK = CDxCam.VerifyVMR(m_preferredRenderer);
			if (!m_bVMR_OK)
			{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
					"VerifyVMR failed, live rendering disabled."), true);
			}
			#endregion

			CDxCam.SetFileLimits(G.VideoFileManager.MaxVideoFileSizeBytes, G.VideoFileManager.MinTimeBetweenFilesMilliseconds);

			G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SyriRen UPnP Start by {0}", "MainForm, FinalizeInitialization"), false);
			WiUPnPInterface.Init();
			WiUPnPInterface.WiUPnPCPStartUp();
			WiUPnPInterface.WiRescan(6, 4000, 4000);

			SyriRen.Evrotec.RemoteServices.UPnPNATInterface.WiUPnPNATInterface.Init();
			// The NAT interface gets the shared thread-creation lock and both cultures before any
			// of its own threads run.
			SyriRen.Evrotec.RemoteServices.UPnPNATInterface.WiUPnPNATInterface.ThreadLock = G.Lock_ThreadCreation;
			SyriRen.Evrotec.RemoteServices.UPnPNATInterface.WiUPnPNATInterface.RemoteServicesUICulture = SyriRenCultureManager.UICulture;
			SyriRen.Evrotec.RemoteServices.UPnPNATInterface.WiUPnPNATInterface.RemoteServicesFormatCulture = SyriRenCultureManager.FormatCulture;

			AnalogClock_SetupForMode();

			m_Panel_ProductionTestControls.Hide();

			Button_Setup_Init();
			Button_LiveSearch_Init();
			Button_SyriRen_Init();
			Button_LayoutSelect_Init();
			Buttons_Small_Init();
			Buttons_Camera_Live_Init();
			JogControls_Init();
			// create cutouts in main skin after control cutouts created from above..
			
			CutoutControlRegionInMainSkinPanel(VideoWindowContainer);
			CutoutControlRegionInMainSkinPanel(m_Panel_Info);
			CutoutControlRegionInMainSkinPanel(m_Panel_DateTime);
			CutoutControlRegionInMainSkinPanel(m_Button_LayoutSelect_1);
			CutoutControlRegionInMainSkinPanel(m_Button_LayoutSelect_4);
			CutoutControlRegionInMainSkinPanel(m_Button_LayoutSelect_6);

			// setup analog clock
			GraphicsPath path = new GraphicsPath();
			// The ellipse fills the clock panel's bounding box, so the panel is clipped to a
			// circle. The same path is then moved into form coordinates and removed from the skin.
			// For example, a 100x100 clock at (700, 20) removes the circle inside (700, 20)–(800,
			// 120).
			path.AddEllipse(new Rectangle(0, 0, m_Panel_AnalogClock.Width, m_Panel_AnalogClock.Height));
			m_Panel_AnalogClock.Region = new Region(path);

			Region region = new Region(path);
			region.Translate(m_Panel_AnalogClock.Location.X, m_Panel_AnalogClock.Location.Y);
			// The change is made on a copy of the region, which is then assigned back, the same
			// way CutoutControlRegionInMainSkinPanel does it.
			Region skinRegion = m_Panel_MainSkin.Region.Clone();
			skinRegion.Exclude(region);
			m_Panel_MainSkin.Region = skinRegion;

			Button_Setup_UpdateGui();
			Button_LiveSearch_UpdateGui();
			Buttons_LayoutSelect_UpdateGui();
			
			G.TimeLine.UpdatePlaybackEnabledLED_All();

			#region Setup tooltip
			m_ToolTip.Active = true;
			m_ToolTip.ShowAlways = true;
			#endregion

			// Camera numbers here run from 1 to C.s8MaxSyriRenCams inclusive, unlike the 0-based
			// camera index used by CameraIndex2Camera.
			for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
			{
				UpdateAllCameraButtons(s8Cam);
			}

			PanTiltZoomControls.UpdateAllCameraPtzInfo();

			Buttons_Small_UpdateGui();

			if (G.RemoteViewing.Enabled)
			{
				G.RemoteViewing.StartRemoteViewing(0);
			}

			SyriRen.Evrotec.Alerts.AlertsManager.Initialize();
			CameraStatusRequestMonitor.Start();

			// Start ticks are taken only after most services have been started.
			G.s64InitialTicks = DateTime.Now.Ticks;

			LoadCustomConfig();		

			G.LUKSDKDeviceInstance.Start();
			G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "MainForm handle 0x{0:x8}", Handle), false);

			SetWindowMenu();

			// The tip is shown only after the first-run wizard is done and when no tip form is
			// already visible.
			if (bShowTipOfTheDayAtStartup && bFirstRunWizardComplete && (!bTipOfTheDayFormVisible))
			{
				ShowTipOfTheDay(true, false, 2500);
			}

			// Both active-event lists are emptied so ProcessEventsForCurrentTime evaluates the
			// current time against empty lists.
			if (G.Scheduler.ActiveEvents_Alerts != null)
			{
				G.Scheduler.ActiveEvents_Alerts.Clear();
			}
			if (G.Scheduler.ActiveEvents_Recording != null)
			{
				G.Scheduler.ActiveEvents_Recording.Clear();
			}
			G.Scheduler.ProcessEventsForCurrentTime();

			// The window is shown at startup only if the command center is not password-protected
			// or the password is still the default. Fullscreen is checked before hidden. The
			// splash is made topmost during the switch and released afterwards.
			if ((G.Password.AccessControlObject.ProtectShowCommandCenter == false) ||
				 G.Password.bPasswordIsDefault)
			{
				if (m_bStartUpFullscreen)
				{
					G.EvrotecSplashScreen.SetTopMost(true);
					G.WindowMgr.ActiveWindowLayoutMode = WindowLayoutMode.FullScreen;
					G.EvrotecSplashScreen.SetTopMost(false);
				}
				else if (m_bStartUpHidden == false)
				{
					G.EvrotecSplashScreen.SetTopMost(true);
					UserRequestedShow();
					G.EvrotecSplashScreen.SetTopMost(false);
				}
			}

			// The timer object is created once and reused. Change reschedules it to the next
			// occurrence of the configured hour and minute.
			if (m_bAutoRestartEnabled)
			{
				if (m_timer_AutoRestart == null)
				{
					m_timer_AutoRestart = new System.Threading.Timer(new TimerCallback(TimerCallback_AutoRestart));
				}

				DateTime now = DateTime.Now;
				DateTime autoStartPoint = new DateTime(now.Year, now.Month, now.Day, m_dtAutoRestartTime.Hour, m_dtAutoRestartTime.Minute, 0);
				// Seconds were zeroed, so a restart time already passed today moves to tomorrow.
				// For example, at 14:30 with a 03:00 setting, 03:00 today is earlier, so tomorrow
				// 03:00 is used, 12 h 30 min ahead.
				if (autoStartPoint < now)
				{
					autoStartPoint = autoStartPoint.AddDays(1.0);
				}

				// The interval is at most one day, so the Hours, Minutes and Seconds parts logged
				// below describe all of it.
				TimeSpan nextIntervalEvrotecDied = autoStartPoint - now;

				string s = String.Format(CultureInfo.InvariantCulture,
					"Setting auto restart to occur at {0}, (in {1} hours {2} minutes {3} seconds)",
					autoStartPoint.ToShortTimeString(),
					nextIntervalEvrotecDied.Hours,
					nextIntervalEvrotecDied.Minutes,
					nextIntervalEvrotecDied.Seconds);
				G.EvrotecEventLog.Write(LogLevel.Info, s);

				// A period of -1 ms disables repetition, so the callback fires once per
				// scheduling.
				m_timer_AutoRestart.Change(nextIntervalEvrotecDied, TimeSpan.FromMilliseconds(-1));
			}

			G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
				"FinalizeInitialization() Complete"), false);

			// The update timer is enabled only after the completion flag is set.
			m_bInitComplete = true;
			Enable_Timer_Update(true);
			return true;
		}
		#endregion
		#endregion
		#region Auto Restart
		/// <summary>
		/// Runs on a thread-pool thread, so the culture must be set before RestartEvrotec formats
		/// any text.
		/// </summary>
		protected void TimerCallback_AutoRestart(object state)
		{
			// timers run on background thread, need to make sure culture is set..
			SyriRenCultureManager.SetThreadCulture();

			RestartEvrotec("Auto restart event", true);
		}
		#endregion
		#region Public Methods
		#region Properties
		/// <summary>
		/// Setting true clears StartUpFullscreen; setting false leaves it unchanged. When both are
		/// false, the window is shown normally at startup.
		/// </summary>
		public bool StartUpHidden
		{
			get { return m_bStartUpHidden; }
			set
			{
				m_bStartUpHidden = value;
				if (m_bStartUpHidden == true)
				{
					m_bStartUpFullscreen = false;
				}
			}
		}

		public bool StartUpFullscreen
		{
			get { return m_bStartUpFullscreen; }
			set
			{
				m_bStartUpFullscreen = value;
				if (m_bStartUpFullscreen == true)
				{
					m_bStartUpHidden = false;
				}
			}
		}

		/// <summary>
		/// Only the presence of the Run value counts; its data is not compared with the executable
		/// path. A missing Run key also reads as false.
		/// </summary>
		public bool StartAtLogin
		{
			get
			{
				try
				{
					using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run"))
					{
						if (rk != null)
						{
							object obj = rk.GetValue("SyriRen Command Center");
							if (obj != null)
							{
								return true;
							}
							else
							{
								return false;
							}
						}
					}

					return false;
				}
				catch (Exception) // unable to read keys
				{
					//last resort, call the admin action app to read key...
					UInt32 result = (UInt32)G.PerformAdminAction( SyriRen.PerformAdminAction.AdminActions.GetStartAtLogin.ToString(), (180 * C.s32_1MS_Per_Second));
					// Anything other than the single value compared here reads as false. The
					// helper is given 180 seconds, counted in milliseconds.
					return ( (result == 16777216) ? true : false );
				}
			}
			// Both directions go through the admin helper and never write the registry directly.
			// Enabling sends the action name and Application.ExecutablePath joined by '$' inside
			// double quotes.
			set
			{
				string strAction = "";

				if (value == false)
				{
					strAction = SyriRen.PerformAdminAction.AdminActions.DeleteStartAtLogin.ToString();
				}
				else
				{
					strAction = String.Format(CultureInfo.InvariantCulture,
						"\"{0}${1}\"",
						SyriRen.PerformAdminAction.AdminActions.CreateStartAtLogin,
						Application.ExecutablePath);
				}

				G.PerformAdminAction(strAction, (180 * C.s32_1MS_Per_Second));
			}			
		}

		/// <summary>
		/// Only a Search session is ended when authorization expires, and only if playback is
		/// password-protected.
		/// </summary>
		private void PasswordAuthorizationExpired(object sender, EventArgs e)
		{
			if (G.Password.AccessControlObject.ProtectPlayback)
			{
				if (DvssMode == DvssModes.Search)
				{
					DvssMode = DvssModes.LiveView;
				}
			}
		}

		public bool bBandwidthTestActive { get { return m_bBandwidthTestActive; } }

		#endregion
		#region Functions
		/// <summary>
		/// c.Location is relative to c's parent, so the cut lines up with the control only because
		/// the skin panel sits at (0, 0) of that same parent.
		/// </summary>
		private void CutoutControlRegionInMainSkinPanel(Control c)
		{
			Rectangle rect = new Rectangle(c.Location, c.Size);
			Region skinRegion = m_Panel_MainSkin.Region.Clone();
			skinRegion.Exclude(rect);
			m_Panel_MainSkin.Region = skinRegion;
		}
		#endregion
		#endregion

		#region Public Fields
		/// <summary>
		/// Acts only on a real change, so setting the same value twice neither restarts nor stops
		/// DHCP. Starting a test stops the DHCP server; ending it sets the server up again.
		/// </summary>
		public bool bNonWindowsFirewallTestActive
		{
			get { return m_bNonWindowsFirewallTestActive; }
			set
			{
				if (value != m_bNonWindowsFirewallTestActive)
				{
					m_bNonWindowsFirewallTestActive = value;
					if (m_bNonWindowsFirewallTestActive == false)
					{
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
							"Starting DHCP server after firewall tests..."), false);
						CIntellonUtils.SetupDhcpServer();
					}
					else
					{
						G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
							"Stopping DHCP server to run firewall tests..."), false);
						CCamMaint.DhcpServerStop();
					}
				}
			}
		}
		#endregion
	}
}
