/*
 * The Setup window's construction and life cycle, the members other classes call (ShowFormRequest,
 * SetActiveTabPageIndex, SelectedCamera, Repaint ...), and the Recording, Alerts and Online tabs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Timers;
using System.Windows.Forms;
using SyriRen.Controls.PieChart;
using SyriRen.Evrotec.Alerts;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RemoteViewing;
using Syriren.Core.Attributes;
using Syriren.Core.Types;
using SyriRen.Evrotec.XMPP;
using Timer = System.Timers.Timer;

namespace SyriRen.Evrotec
{
	public partial class CSetupControls : Form
	{
		private TextAlign m_OverlayTextAlign;
		private CamRes m_CamResolution_Wkg;
		private CCamera.Illumination m_IlluminationMode_Wkg;
		private ushort[] m_bitRatesVGA = { 400, 600, 800 };
		private ushort[] m_bitRatesQVGA = { 150, 300, 450, 600 };
		private int m_TortureTestCount;
		private bool m_bUpdatingAlertsTab;

		/// <summary>
		/// Builds the Setup window. The order of the steps matters: the collections are created
		/// before InitializeComponent, the designer's controls exist before any SetupControlsInit_
		/// step reads them, and the platinum bitmaps exist before the Alerts and Online
		/// initialisers place them on their icon controls. Event registration comes last, once
		/// every control is in place.
		/// </summary>
		public CSetupControls()
		{
			m_Lock_RemoveAndRediscover = new object();
			m_CamDiscData = new Dictionary<string, CamDiscData>();
			m_CustomColors = new int[16];
			// Camera is only the starting value. CSetupControls_Load later replaces it with
			// whatever page the tab control actually shows.
			m_CurrentTabPageIndex = TabPageIndex.Camera;

			InitializeComponent();

			// Both the normal and the "hot" versions are drawn at 32x32. The MouseEnter and
			// MouseLeave handlers swap between these two bitmaps, and they do so on the shared
			// instances rather than loading new ones.
			m_imagePlatinum32x32Normal = new Icon(Resources.PlatinumIcon_Normal, 32, 32).ToBitmap();
			m_imagePlatinum32x32Hot = new Icon(Resources.PlatinumIcon_Hot, 32, 32).ToBitmap();

			// Each initialiser prepares one area of the window (persistence, camera buttons,
			// sliders, then one per tab page). Each initialiser that sets a tab page's background
			// image is shown only for the page whose region it belongs to.
			SetupControlsInit_Persistence();
			SetupControlsInit_CamButtons();
			SetupControlsInit_CameraSliders();
			SetupControlsInit_Camera();
			SetupControlsInit_Recording();
			SetupControlsInit_Alerts();
			SetupControlsInit_Online();
			SetupControlsInit_Advanced();

			RegisterForNonCameraEvents();

			// The rediscovery stress test exists only when G.bCameraDiscoveryTortureTest is set.
			// The timer is created here but not started. With SynchronizingObject set to the form,
			// Elapsed is raised through the form on the UI thread every 60 000 ms (one minute).
			if (G.bCameraDiscoveryTortureTest)
			{
				RediscoverTortureTestTimer = new Timer(60000);
				RediscoverTortureTestTimer.SynchronizingObject = this;
				RediscoverTortureTestTimer.Elapsed += RediscoverTortureTestTimer_Elapsed;
			}
		}

		#region Called from other classes

		/// <summary>
		/// Camera whose settings the tabs show; selecting another one rebinds its events and refreshes the open tab.
		/// </summary>
		public CCamera SelectedCamera
		{
			get { return m_SelectedCamera; }
			set
			{
				// The old camera's events are dropped only when a different camera (or null)
				// replaces it. Likewise, the new camera is registered only on a real change, so
				// assigning the same camera twice never registers it twice. The tab refresh at the
				// end always runs, so re-assigning the current camera is a way to reload the open
				// page. Example: setting null while camera A is selected unregisters A, raises the
				// change event, and then refreshes the page with no camera.
				if (m_SelectedCamera != null && m_SelectedCamera != value)
				{
					UnregisterForCameraEvents(m_SelectedCamera);
				}
				bool bChanged = m_SelectedCamera != value;
				m_SelectedCamera = value;
				if (m_SelectedCamera != null && bChanged)
				{
					RegisterForCameraEvents(m_SelectedCamera);
				}
				if (bChanged && m_OnSelectedCameraChangedEvent != null)
				{
					m_OnSelectedCameraChangedEvent(this, EventArgs.Empty);
				}
				CurrentTabPage_UpdateFromCameraAndRepaint();
			}
		}

		/// <summary>
		/// Read by UpdateValues_SelectedCamera_TabPage_Recording so that a refresh does not move
		/// the sensitivity slider while the user is dragging it. m_Panel_MotDetSlider_MouseUp
		/// clears it again.
		/// </summary>
		public bool bMouseDownOnSlider
		{
			get { return m_bMouseDownOnSlider; }
			set { m_bMouseDownOnSlider = value; }
		}

		/// <summary>
		/// Shows the window (asking for the password first when setup options are protected).
		/// </summary>
		public void ShowFormRequest()
		{
			// The InvokeRequired/BeginInvoke pattern used throughout this class queues the same
			// call onto the window's UI thread and returns at once. A caller on another thread
			// therefore never waits, and the real work runs later on the UI thread.
			if (InvokeRequired)
			{
				BeginInvoke(new NullParameterDelegate(ShowFormRequest));
				return;
			}
			// The password is asked only while the window is hidden, so a request that arrives
			// while it is already open just brings it forward. Any result other than CorrectPwd
			// leaves the window hidden.
			if (G.Password.bUsingPrivatePassword && G.Password.AccessControlObject.ProtectSetupOptions && !Visible)
			{
				CPassword.PwdAuthenticateResult Result = G.Password.AuthenticatePassword(Resources.PasswordAuthenticationReason_ShowTheSetupForm, true);
				if (Result != CPassword.PwdAuthenticateResult.CorrectPwd)
					return;
			}
			// Going through the SelectedCamera property rather than the field registers that
			// camera's events and raises the change event. If no camera is present, the field
			// stays null.
			if (m_SelectedCamera == null)
			{
				SelectedCamera = FirstAvailableCamera();
			}
			if (!Visible)
			{
				Show();
			}
			BringToFront();
			Repaint();
		}

		public void SetActiveTabPageIndex(TabPageIndex NewIndex)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MyDelegate(SetActiveTabPageIndex), NewIndex);
				return;
			}
			// Whoops is ignored, so that value never reaches the tab control as a page index.
			if (NewIndex == TabPageIndex.Whoops)
				return;
			// Assigning SelectedIndex raises m_TabControl_SelectedIndexChanged. That handler can
			// ask about unapplied Camera tab changes before this method records the new index.
			if (m_TabControl.SelectedIndex != (int)NewIndex)
			{
				m_TabControl.SelectedIndex = (int)NewIndex;
			}
			m_CurrentTabPageIndex = NewIndex;
			CurrentTabPage_UpdateFromCameraAndRepaint();
		}

		public TabPageIndex GetActiveTabPageIndex()
		{
			return m_CurrentTabPageIndex;
		}

		public void Repaint()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NullParameterDelegate(Repaint));
				return;
			}
			CamButtons_InvalidateAll();
			// Invalidate(true) also invalidates every child control of the tab control, so the
			// open page's controls are redrawn as well.
			m_TabControl.Invalidate(true);
			Invalidate();
		}

		/// <summary>
		/// Reloads the open tab's controls from the selected camera and redraws.
		/// </summary>
		public void CurrentTabPage_UpdateFromCameraAndRepaint()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NullParameterDelegate(CurrentTabPage_UpdateFromCameraAndRepaint));
				return;
			}
			// Camera and Advanced re-initialise their pages, and Recording loads only camera
			// values. Alerts loads both its per-camera part and its program-wide part, while
			// Online has no per-camera part at all. Any other index reloads nothing but still
			// repaints.
			switch (m_CurrentTabPageIndex)
			{
				case TabPageIndex.Camera: InitializeValues_TabPage_Camera(); break;
				case TabPageIndex.Recording: UpdateValues_SelectedCamera_TabPage_Recording(); break;
				case TabPageIndex.Alerts:
					UpdateValues_SelectedCamera_TabPage_Alerts();
					UpdateValues_NonCamera_TabPage_Alerts();
					break;
				case TabPageIndex.Online: UpdateValues_NonCamera_TabPage_Online(); break;
				case TabPageIndex.Advanced: InitializeValues_TabPage_Advanced(); break;
			}
			Repaint();
		}

		public void ChangeCursor_ThreadSafe(Cursor NewCursor)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Delegate_Cursor(ChangeCursor_ThreadSafe), NewCursor);
				return;
			}
			Cursor = NewCursor;
		}

		/// <summary>
		/// Counterpart of RegisterForNonCameraEvents in the constructor and of the per-camera
		/// registration done by the SelectedCamera setter.
		/// </summary>
		public void UnregisterForEvents()
		{
			UnRegisterForNonCameraEvents();
			if (m_SelectedCamera != null)
			{
				UnregisterForCameraEvents(m_SelectedCamera);
			}
		}

		/// <summary>
		/// Lights the motion "LED" (the sensitivity slider ball turns green) and restarts its timer.
		/// </summary>
		public void RestartMotionLedTimer()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NullParameterDelegate(RestartMotionLedTimer));
				return;
			}
			// Stopping and then restarting the timer makes the green "LED" stay on until one full
			// interval passes with no further call. Each new motion report postpones
			// m_MotionLedTimer_Elapsed, which turns the LED off again.
			m_bMotionLedOn = true;
			m_MotionLedTimer.Stop();
			m_MotionLedTimer.Start();
			m_Panel_MotDetSlider.Invalidate();
		}

		public int GetSliderValue_MotDetSens()
		{
			return m_Slider_MotDetSens.GetSliderValue();
		}

		private CCamera FirstAvailableCamera()
		{
			// Camera numbers start at 1. The scan returns the lowest-numbered camera the manager
			// knows, or null when none of the numbers up to C.s8MaxSyriRenCams maps to a camera.
			for (sbyte s8CamNum = 1; s8CamNum <= C.s8MaxSyriRenCams; s8CamNum++)
			{
				CCamera aCamera = G.CameraMgr.CameraNumber2Camera(s8CamNum);
				if (aCamera != null)
					return aCamera;
			}
			return null;
		}

		private void CameraButton_Refresh(sbyte s8CameraNumber)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Delegate_CamButton_UpdateToolTip_2(CameraButton_Refresh), s8CameraNumber);
				return;
			}
			// The tooltip is rebuilt first and then the button is invalidated to redraw it. A
			// number with no button just updates the tooltip.
			CamButton_UpdateToolTip(s8CameraNumber);
			Control button = CamButton_GetButton(s8CameraNumber);
			if (button != null)
			{
				button.Invalidate();
			}
		}

		/// <summary>
		/// When the open page has changes not yet applied, asks whether to apply them; returns false when the user cancels.
		/// </summary>
		private bool PromptToSaveChangesForCurrentPage(bool bAllowCancel, string strMessage)
		{
			// Only the Camera tab tracks unapplied changes here, so every other page, and a Camera
			// page with nothing to apply, passes straight through. strMessage is a format string
			// whose {0} receives the camera's display name. Yes applies the changes, No reloads
			// the working values and so discards the edits, and Cancel is offered only when
			// bAllowCancel is true.
			if (m_CurrentTabPageIndex != TabPageIndex.Camera || !ApplyIsNeeded_CameraTab())
				return true;

			DialogResult result = MessageBox.Show(this, String.Format(CultureInfo.CurrentCulture, strMessage, m_SelectedCamera.strCamNameNotNullOrEmpty), Resources.SetupControls_SyriRenCommandCenterSetup,
				bAllowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Cancel)
				return false;
			if (result == DialogResult.Yes)
				ApplyChanges_CameraTab();
			else
				TabPage_Camera_LoadWkgValues();
			return true;
		}

		#endregion

		#region Form life cycle and tab control

		private void CSetupControls_Load(object sender, EventArgs e)
		{
			Text = Resources.SetupControls_SyriRenCommandCenterSetup;
			Icon = MyBitmaps.CommandCenterIcon;
			// Brings m_CurrentTabPageIndex in line with the page the designer left selected, and
			// fills that page.
			SetActiveTabPageIndex((TabPageIndex)m_TabControl.SelectedIndex);
		}

		private void CSetupControls_Activated(object sender, EventArgs e)
		{
			// Tooltips are rebuilt each time the window is activated, so they reflect camera state
			// that changed while it was in the background.
			CamButtons_UpdateAllTooltips();
		}

		private void CSetupControls_VisibleChanged(object sender, EventArgs e)
		{
			// Each time the window becomes visible it picks a camera if none is selected, then
			// reloads the open page. The values shown are therefore current rather than whatever
			// they were when it was last hidden.
			if (Visible)
			{
				if (m_SelectedCamera == null)
				{
					SelectedCamera = FirstAvailableCamera();
				}
				CurrentTabPage_UpdateFromCameraAndRepaint();
			}
		}

		private void CSetupControls_LocationChanged(object sender, EventArgs e)
		{
			if (m_CameraNetworkInfoForm != null && m_CameraNetworkInfoForm.Visible)
			{
				// Keeps the network information window attached to this window's right edge,
				// aligned with its top, while Setup is moved.
				m_CameraNetworkInfoForm.Location = new Point(Right, Top);
			}
		}

		/// <summary>
		/// Closing only hides the window (the one instance lives as long as the program), after offering to apply changes.
		/// </summary>
		private void CSetupControls_FormClosing(object sender, CancelEventArgs e)
		{
			FormClosingEventArgs closingArgs = e as FormClosingEventArgs;
			// Only a close started by the user is intercepted. Any other close reason returns
			// without setting Cancel, so the close goes ahead.
			if (closingArgs != null && closingArgs.CloseReason != CloseReason.UserClosing)
				return;
			// Cancel is set before the prompt is shown. Because of that, even Yes or No only hides
			// the window, and Cancel leaves it open on the same page.
			e.Cancel = true;
			if (PromptToSaveChangesForCurrentPage(true, Resources.SetupControls_ApplyChangesBeforeClosingSetup))
			{
				Hide();
			}
		}

		private void m_TabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			TabPageIndex NewIndex = (TabPageIndex)m_TabControl.SelectedIndex;
			// This guard stops re-entry. When SetActiveTabPageIndex or the rollback below assigns
			// SelectedIndex, the event fires again with the index already recorded, and returns
			// here.
			if (NewIndex == m_CurrentTabPageIndex)
				return;
			if (!PromptToSaveChangesForCurrentPage(true, Resources.SetupControls_ApplyChangesBeforeChangingTheSelectedTab))
			{
				// If the user cancels, the tab control is put back on the page still recorded as
				// current, so the visible page and m_CurrentTabPageIndex stay in agreement.
				m_TabControl.SelectedIndex = (int)m_CurrentTabPageIndex;
				return;
			}
			m_CurrentTabPageIndex = NewIndex;
			CurrentTabPage_UpdateFromCameraAndRepaint();
		}

		private void m_TabControl_DrawItem(object sender, DrawItemEventArgs e)
		{
			TabPage page = m_TabControl.TabPages[e.Index];
			// In this owner-drawn header, the selected tab is filled with the window colour and
			// its caption is bold, while the other tabs use the control colour and regular text.
			// The caption is centred both ways within the tab's bounds.
			bool bSelected = (e.State & DrawItemState.Selected) != 0;
			using (Brush back = new SolidBrush(bSelected ? SystemColors.Window : SystemColors.Control))
			{
				e.Graphics.FillRectangle(back, e.Bounds);
			}
			using (Font font = new Font(e.Font, bSelected ? FontStyle.Bold : FontStyle.Regular))
			{
				TextRenderer.DrawText(e.Graphics, page.Text, font, e.Bounds,
					SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}

		private void RediscoverTortureTestTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// A tick is skipped while a remove-and-rediscover is still running. Otherwise the
			// start time is recorded and the same handler the button uses is called.
			if (!m_bRemoveAndRediscoverInProgress)
			{
				m_dtTimeOfLastTortureTestRediscoverStart = DateTime.Now;
				m_Button_RemoveAndRediscover_Click(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Recording tab

		private void SetupControlsInit_Recording()
		{
			m_TabPage_Recording.BackgroundImage = MyBitmaps.Bkgd_TabPage_Main;
			m_Bitmap_MotDetSliderBall_Gray = new Bitmap(MyBitmaps.Ball_MotDetSlider_Gray);
			m_Bitmap_MotDetSliderBall_Blue = new Bitmap(MyBitmaps.Ball_CamAdjSlider_Blue);
			m_Bitmap_MotDetSliderBall_Green = new Bitmap(MyBitmaps.Ball_MotDetSlider_Green);
			// The slider panel's region is shaped from the blue ball bitmap, so the control takes
			// the ball's outline.
			CBitmapRegion.CreateControlRegion(m_Panel_MotDetSlider, new Bitmap(MyBitmaps.Ball_CamAdjSlider_Blue), null);

			int s32XMin = m_Panel_MotDetSliderBackground.Location.X;
			// The ball runs from the left edge of the groove panel to its right edge minus the
			// ball's own width, so it never leaves the groove. Example: a groove at X=20 that is
			// 200 wide, with a 16-wide ball, gives a range of 20 to 204.
			int s32XMax = s32XMin + m_Panel_MotDetSliderBackground.Width - m_Panel_MotDetSlider.Width;
			// The slider maps that pixel range onto sensitivity values 0 to 255 and shows the
			// value in m_Text_MotDetSens.
			m_Slider_MotDetSens = new CSliderControl(m_Panel_MotDetSlider, m_Text_MotDetSens, s32XMin, s32XMax, 0, 255);
			m_Panel_MotDetSlider.MouseMove += new MouseEventHandler(m_Slider_MotDetSens.m_Panel_Slider_MouseMove);
			m_Panel_MotDetSlider.MouseDown += new MouseEventHandler(m_Slider_MotDetSens.m_Panel_Slider_MouseDown);
			// MouseUp goes to this form rather than to the slider, because releasing the ball is
			// the moment the value is sent to the camera.
			m_Panel_MotDetSlider.MouseUp += new MouseEventHandler(m_Panel_MotDetSlider_MouseUp);
		}

		private void UpdateValues_SelectedCamera_TabPage_Recording()
		{
			// The controls are enabled only for a camera detected through UPnP. A camera that is
			// present but not detected still has its values loaded, shown in disabled controls.
			bool bCamera = m_SelectedCamera != null && m_SelectedCamera.bIsDetected_UPnP;
			m_Panel_MotDetSlider.Enabled = bCamera;
			m_CheckBox_MD_Enabled.Enabled = bCamera;
			m_CheckBox_EnableDisplay.Enabled = bCamera;
			if (m_SelectedCamera != null)
			{
				// The stored sensitivity is not written into the slider during a drag, because
				// that would yank the ball away from under the mouse.
				if (!m_bMouseDownOnSlider)
				{
					m_Slider_MotDetSens.SetSliderValue(m_SelectedCamera.u16MotionDetSens);
					// Modified is cleared because this value came from the camera, not from the
					// user.
					m_Slider_MotDetSens.Modified = false;
				}
				m_CheckBox_EnableDisplay.Checked = m_SelectedCamera.bMotDet_DisplayRectsUponMotion;
				m_CheckBox_MD_Enabled.Checked = m_SelectedCamera.MD_bEnabledInCamera;
			}
			UpdateMotionZoneButtons();
			m_Panel_MotDetSlider.Invalidate();
		}

		private void UpdateMotionZoneButtons()
		{
			// The zone buttons need a detected camera with motion detection switched on. Clear All
			// also needs at least one rectangle, and Clear Selected needs a selected rectangle ID
			// of 0 or more, so a negative ID means none is selected.
			bool bZones = m_SelectedCamera != null && m_SelectedCamera.bIsDetected_UPnP && m_CheckBox_MD_Enabled.Checked;
			m_Button_MotDet_ClearAllZones.Enabled = bZones && m_SelectedCamera.s8NumMotDetRects > 0;
			m_Button_MotDet_ClearSelectedZone.Enabled = bZones && m_SelectedCamera.MD_s8SelectedRectID >= 0;
			m_Button_MotDet_EnableEntireImage.Enabled = bZones;
		}

		private void m_Panel_MotDetSlider_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// Only the released value is sent, as the threshold for the camera.
				if (m_SelectedCamera != null)
				{
					m_SelectedCamera.SetMotDetThreshold((ushort)m_Slider_MotDetSens.GetSliderValue());
				}
			}
			catch (Exception E)
			{
				// A failure is written to the event log rather than shown to the user. The two
				// lines after the catch still run, so the drag state is reset either way.
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "m_Panel_MotDetSlider_MouseUp, {0}", E.Message), true);
			}
			m_bMouseDownOnSlider = false;
			m_Slider_MotDetSens.MouseIsUp();
		}

		private void m_Panel_MotDetSlider_Paint(object sender, PaintEventArgs e)
		{
			// Gray when the panel is disabled takes priority over the LED. When enabled, the ball
			// is green while the motion LED is lit and blue otherwise.
			Bitmap ball = !m_Panel_MotDetSlider.Enabled ? m_Bitmap_MotDetSliderBall_Gray
				: m_bMotionLedOn ? m_Bitmap_MotDetSliderBall_Green : m_Bitmap_MotDetSliderBall_Blue;
			if (ball != null)
			{
				e.Graphics.DrawImage(ball, 0, 0, ball.Width, ball.Height);
			}
		}

		/// <summary>
		/// Draws the groove the slider balls run in.
		/// </summary>
		private void m_Panel_SliderBackground_Paint(object sender, PaintEventArgs e)
		{
			Control panel = (Control)sender;
			// Draws a 3-pixel sunken line centred vertically in the panel. Example: a panel 20
			// high gives y = 9, so the line covers rows 9 to 11.
			int y = panel.Height / 2 - 1;
			ControlPaint.DrawBorder3D(e.Graphics, 0, y, panel.Width, 3, Border3DStyle.SunkenOuter);
		}

		private void m_MotionLedTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Turns the LED off; it is lit again only by RestartMotionLedTimer.
			m_bMotionLedOn = false;
			m_Panel_MotDetSlider.Invalidate();
		}

		private void m_CheckBox_MD_Enabled_CheckedChanged(object sender, EventArgs e)
		{
			if (m_SelectedCamera != null)
			{
				// This also runs when a refresh assigns Checked a value that differs from the
				// box's current state. In that case it writes back the value the camera just
				// reported.
				m_SelectedCamera.MD_bEnabledInCamera = m_CheckBox_MD_Enabled.Checked;
			}
			UpdateMotionZoneButtons();
		}

		private void m_CheckBox_EnableDisplay_CheckedChanged(object sender, EventArgs e)
		{
			if (m_SelectedCamera != null)
			{
				m_SelectedCamera.bMotDet_DisplayRectsUponMotion = m_CheckBox_EnableDisplay.Checked;
			}
		}

		private void m_Button_MotDet_ClearAllZones_Click(object sender, EventArgs e)
		{
			if (m_SelectedCamera == null)
				return;
			// Clearing every zone needs a Yes in the confirmation box. Any other answer leaves the
			// zones unchanged.
			if (MessageBox.Show(this, Resources.SetupControls_ConfirmClearAllTheMotionDetectionZones, Resources.SetupControls_ClearAllZones,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				m_SelectedCamera.MD_ClearAllRects();
				UpdateMotionZoneButtons();
			}
		}

		private void m_Button_MotDet_ClearSelectedZone_Click(object sender, EventArgs e)
		{
			// Deletes the rectangle whose ID the camera reports as selected, then re-evaluates
			// which zone buttons can be used.
			if (m_SelectedCamera != null && m_SelectedCamera.MD_s8SelectedRectID >= 0)
			{
				m_SelectedCamera.MD_DeleteRect(m_SelectedCamera.MD_s8SelectedRectID);
				UpdateMotionZoneButtons();
			}
		}

		/// <summary>
		/// Replaces the zones with one zone covering the whole image.
		/// </summary>
		private void m_Button_MotDet_EnableEntireImage_Click(object sender, EventArgs e)
		{
			if (m_SelectedCamera == null)
				return;
			m_SelectedCamera.MD_SetFullScreenRect();
			UpdateMotionZoneButtons();
		}

		private void m_CheckButton_ScheduleRecordingTime_Click(object sender, EventArgs e)
		{
			if (G.Scheduler != null)
			{
				G.Scheduler.EditSchedule();
			}
		}

		private void m_CheckButton_ViewDiskUsage_Click(object sender, EventArgs e)
		{
			G.DiskUsageForm.ShowFormRequest();
		}

		#endregion

		#region Alerts tab

		private void SetupControlsInit_Alerts()
		{
			m_TabPage_Alerts.BackgroundImage = MyBitmaps.Bkgd_TabPage_Main;
			m_Icon_Platinum_AllDesktopNotifications.Image = m_imagePlatinum32x32Normal;
			m_Icon_Platinum_CameraDesktopNotifications.Image = m_imagePlatinum32x32Normal;
		}

		private void UpdateValues_SelectedCamera_TabPage_Alerts()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NullParameterDelegate(UpdateValues_SelectedCamera_TabPage_Alerts));
				return;
			}
			// Both references are cleared first. A camera without a MAC address, or without an
			// entry in AlertsManager, therefore leaves them null and disables the per-camera
			// controls.
			m_perCameraAlertSettings = null;
			m_perCameraMotionDetectedAlertSettings = null;
			if (m_SelectedCamera != null && m_SelectedCamera.strMacAddress_Camera != null)
			{
				// The per-camera alert settings are keyed by the camera's MAC address, and within
				// them by alert type. Only the MotionDetected entry is used on this tab.
				AlertsManager.CameraAlertSettings.TryGetValue(m_SelectedCamera.strMacAddress_Camera, out m_perCameraAlertSettings);
				if (m_perCameraAlertSettings != null)
				{
					m_perCameraAlertSettings.TryGetValue(AlertType.MotionDetected, out m_perCameraMotionDetectedAlertSettings);
				}
			}

			// The flag stays set while the controls are filled, so their change handlers do not
			// write the loaded values straight back.
			m_bUpdatingAlertsTab = true;
			bool bSettings = m_perCameraMotionDetectedAlertSettings != null;
			bool bPlatinum = G.RemoteViewing != null && G.RemoteViewing.IsPlatinum;
			// The desktop notification window also needs Platinum, whereas the sound and timing
			// controls need only the settings to exist.
			MotionDetectionNotificationWindowCheckBox.Enabled = bSettings && bPlatinum;
			MotionDetectionPlaySoundCheckBox.Enabled = bSettings;
			MotionDetectionSoundToPlayComboBox.Enabled = bSettings;
			MotionDetectionPlaySoundButton.Enabled = bSettings;
			MinimumMotionNotificationUpDown.Enabled = bSettings;
			MaxFrequencyNotificationUpDown.Enabled = bSettings;
			if (bSettings)
			{
				MotionDetectedNotificationLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.SetupControls_MotionDetectedOnCamera0_Format, m_SelectedCamera.strCamNameNotNullOrEmpty);
				MotionDetectionNotificationWindowCheckBox.Checked = m_perCameraMotionDetectedAlertSettings.EnableNotificationAlert;
				MotionDetectionPlaySoundCheckBox.Checked = m_perCameraMotionDetectedAlertSettings.EnableSoundAlert;
				// The sound list is rebuilt on each refresh. After Clear nothing is selected, so
				// the box stays unselected unless an available sound has the same Id as the stored
				// sound.
				MotionDetectionSoundToPlayComboBox.Items.Clear();
				foreach (AlertSound sound in AlertSounds.AvailableAlertSounds.Values)
				{
					int index = MotionDetectionSoundToPlayComboBox.Items.Add(sound);
					if (m_perCameraMotionDetectedAlertSettings.Sound != null && sound.Id == m_perCameraMotionDetectedAlertSettings.Sound.Id)
					{
						MotionDetectionSoundToPlayComboBox.SelectedIndex = index;
					}
				}
				// Items are AlertSound objects, and the box shows their DisplayName property.
				MotionDetectionSoundToPlayComboBox.DisplayMember = "DisplayName";
				// Both time limits default to zero when the parameter is missing. They are shown
				// in whole seconds.
				SetUpDownSeconds(MinimumMotionNotificationUpDown, m_perCameraMotionDetectedAlertSettings.GetExtendedParameterValue(AlertTypeExtendedParameterName.MinimumMotion, TimeSpan.Zero));
				SetUpDownSeconds(MaxFrequencyNotificationUpDown, m_perCameraMotionDetectedAlertSettings.GetExtendedParameterValue(AlertTypeExtendedParameterName.MaximumFrequency, TimeSpan.Zero));
			}
			m_bUpdatingAlertsTab = false;
		}

		private static void SetUpDownSeconds(NumericUpDown upDown, TimeSpan value)
		{
			// NumericUpDown rejects a Value outside its Minimum to Maximum range, so the seconds
			// are clamped first. Example: 90 seconds with a maximum of 60 shows 60.
			upDown.Value = Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, (decimal)value.TotalSeconds));
		}

		private void UpdateValues_NonCamera_TabPage_Alerts()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NullParameterDelegate(UpdateValues_NonCamera_TabPage_Alerts));
				return;
			}
			m_bUpdatingAlertsTab = true;
			DisableAllNotificationWindowsCheckBox.Checked = AlertsManager.DisableAllNotificationWindows;
			// These two program-wide switches can be changed only with Platinum. The mute box
			// follows the enabled state of the notification box.
			DisableAllNotificationWindowsCheckBox.Enabled = G.RemoteViewing != null && G.RemoteViewing.IsPlatinum;
			MuteAllSoundsCheckBox.Checked = AlertsManager.MuteAllSounds;
			MuteAllSoundsCheckBox.Enabled = DisableAllNotificationWindowsCheckBox.Enabled;
			m_bUpdatingAlertsTab = false;
			UpdateEmailSetupStatus();
		}

		private void UpdateEmailSetupStatus()
		{
			// Email counts as set up when the alert recipients validate with NoErrors. The
			// button's tooltip then invites viewing the setup instead of completing it.
			bool bEmailOk = G.Mail != null && G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true) == CMail.EmailSetupResult.NoErrors;
			m_ToolTip.SetToolTip(SetupEmailButton, bEmailOk ? Resources.SetupControls_ClickToViewOrEditEmailSetup : Resources.SetupControls_EmailSetupNotCompleteClickToSetup);
		}

		private void AlertsManager_DisableAllNoficationsChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Alerts(); }

		private void AlertsManager_MuteAllSoundsChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Alerts(); }

		private void AlertsManager_DisableAllApplicationAlertsChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Alerts(); }

		private void Mail_OnEmailValidationStateChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				// Only the email tooltip is refreshed, on the UI thread.
				BeginInvoke(new NullParameterDelegate(UpdateEmailSetupStatus));
				return;
			}
			UpdateEmailSetupStatus();
		}

		private void DisableAllNotificationWindowsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_bUpdatingAlertsTab)
				AlertsManager.DisableAllNotificationWindows = DisableAllNotificationWindowsCheckBox.Checked;
		}

		private void MuteAllSoundsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_bUpdatingAlertsTab)
				AlertsManager.MuteAllSounds = MuteAllSoundsCheckBox.Checked;
		}

		private void MotionDetectionNotificationCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The notification switch goes through AlertsManager using the camera's MAC address,
			// whereas the sound switch below writes into the settings object directly.
			if (!m_bUpdatingAlertsTab && m_SelectedCamera != null)
				AlertsManager.EnableMotionDetectedNotification(m_SelectedCamera.strMacAddress_Camera, MotionDetectionNotificationWindowCheckBox.Checked);
		}

		private void MotionDetectionPlaySoundCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!m_bUpdatingAlertsTab && m_perCameraMotionDetectedAlertSettings != null)
				m_perCameraMotionDetectedAlertSettings.EnableSoundAlert = MotionDetectionPlaySoundCheckBox.Checked;
		}

		private void MotionDetectionSoundToPlayComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			AlertSound sound = MotionDetectionSoundToPlayComboBox.SelectedItem as AlertSound;
			// A cleared or non-sound selection is ignored, so the stored sound is kept.
			if (!m_bUpdatingAlertsTab && m_perCameraMotionDetectedAlertSettings != null && sound != null)
				m_perCameraMotionDetectedAlertSettings.Sound = sound;
		}

		private void MotionDetectionPlaySoundButton_Click(object sender, EventArgs e)
		{
			AlertSound sound = MotionDetectionSoundToPlayComboBox.SelectedItem as AlertSound;
			// Plays a preview of the selected sound without waiting for it to finish, provided
			// that sound reports it can be played.
			if (sound != null && sound.CanPlaySound)
				sound.PlayAsync();
		}

		private void MinimumMotionNotificationUpDown_ValueChanged(object sender, EventArgs e)
		{
			StoreExtendedSeconds(AlertTypeExtendedParameterName.MinimumMotion, MinimumMotionNotificationUpDown);
		}

		private void MinimumMotionNotificationUpDown_Validated(object sender, EventArgs e)
		{
			ValidateUpDown(MinimumMotionNotificationUpDown, Resources.SetupControls_MinMotionValueInvalid_Message, Resources.SetupControls_InvalidMinimumMotion);
		}

		private void MaxFrequencyNotificationUpDown_ValueChanged(object sender, EventArgs e)
		{
			StoreExtendedSeconds(AlertTypeExtendedParameterName.MaximumFrequency, MaxFrequencyNotificationUpDown);
		}

		private void MaxFrequencyNotificationUpDown_Validated(object sender, EventArgs e)
		{
			ValidateUpDown(MaxFrequencyNotificationUpDown, Resources.SetupControls_MaxFrequencyValueInvalid_Message, Resources.SetupControls_InvalidMaxFrequency);
		}

		private void StoreExtendedSeconds(AlertTypeExtendedParameterName name, NumericUpDown upDown)
		{
			AlertTypeExtendedParameterValue value;
			// Only an extended parameter that already exists in the settings is updated; none is
			// created here.
			if (!m_bUpdatingAlertsTab && m_perCameraMotionDetectedAlertSettings != null
				&& m_perCameraMotionDetectedAlertSettings.ExtendedParameters.TryGetValue(name, out value))
			{
				// The seconds are stored as the TimeSpan's string form. Example: 30 becomes
				// "00:00:30".
				value.SetValueFromString(TimeSpan.FromSeconds((double)upDown.Value).ToString());
			}
		}

		private void ValidateUpDown(NumericUpDown upDown, string strMessage, string strTitle)
		{
			decimal parsed;
			// The text the user typed is checked in the current culture. Example: "abc", or 500
			// when the maximum is 300, shows the warning, puts back the last accepted Value, and
			// returns the focus to the box.
			if (!decimal.TryParse(upDown.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out parsed) || parsed < upDown.Minimum || parsed > upDown.Maximum)
			{
				MessageBox.Show(this, strMessage, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				upDown.Text = upDown.Value.ToString(CultureInfo.CurrentCulture);
				upDown.Focus();
			}
		}

		private void SetupEmailButton_Click(object sender, EventArgs e)
		{
			// A second email setup window is not opened while one is already up. The tooltip is
			// refreshed afterwards in either case.
			if (!G.Mail.EmailSettingsFormAlreadyUp())
			{
				using (EmailConfigurationForm frm_EmailConfiguration = new EmailConfigurationForm())
				{
					frm_EmailConfiguration.ShowFormRequest(this);
				}
			}
			UpdateEmailSetupStatus();
		}

		private void m_Button_ShowManualAlertProperties_Click(object sender, EventArgs e)
		{
			using (Scheduler.ManualAlertPropertiesForm map = new Scheduler.ManualAlertPropertiesForm())
			{
				map.ShowDialog(this);
			}
		}

		private void m_Button_ShowAlertsSchedule_Click(object sender, EventArgs e)
		{
			if (G.Scheduler != null)
			{
				G.Scheduler.EditSchedule();
			}
		}

		private void DesktopNotificationsAdvancedButton_Click(object sender, EventArgs e)
		{
			// Without Platinum, the Platinum notice is shown instead of the schedule editor.
			if (!G.RemoteViewing.IsPlatinum)
			{
				ShowPlatinumNotice(PlatinumNoticeForm.PlatinumFeatures.Notifications);
				return;
			}
			if (G.Scheduler != null)
			{
				G.Scheduler.EditSchedule();
			}
		}

		private void ShowPlatinumNotice(PlatinumNoticeForm.PlatinumFeatures feature)
		{
			using (PlatinumNoticeForm form = new PlatinumNoticeForm(this, feature))
			{
				form.ShowDialog(this);
			}
		}

		private void m_Icon_Platinum_AllDesktopNotifications_Click(object sender, EventArgs e) { ShowPlatinumNotice(PlatinumNoticeForm.PlatinumFeatures.Notifications); }

		private void m_Icon_Platinum_CameraDesktopNotifications_Click(object sender, EventArgs e) { ShowPlatinumNotice(PlatinumNoticeForm.PlatinumFeatures.Notifications); }

		private void m_Icon_Platinum_AllDesktopNotifications_MouseEnter(object sender, EventArgs e) { m_Icon_Platinum_AllDesktopNotifications.Image = m_imagePlatinum32x32Hot; }

		private void m_Icon_Platinum_AllDesktopNotifications_MouseLeave(object sender, EventArgs e) { m_Icon_Platinum_AllDesktopNotifications.Image = m_imagePlatinum32x32Normal; }

		private void m_Icon_Platinum_CameraDesktopNotifications_MouseEnter(object sender, EventArgs e) { m_Icon_Platinum_CameraDesktopNotifications.Image = m_imagePlatinum32x32Hot; }

		private void m_Icon_Platinum_CameraDesktopNotifications_MouseLeave(object sender, EventArgs e) { m_Icon_Platinum_CameraDesktopNotifications.Image = m_imagePlatinum32x32Normal; }

		#endregion

		#region Online tab

		private void SetupControlsInit_Online()
		{
			m_TabPage_Online.BackgroundImage = MyBitmaps.Bkgd_TabPage_Main;
			SyriRenOnlinePlatinumIcon.Image = m_imagePlatinum32x32Normal;
			VideoStorageUsageChart.Items.Clear();
			// The pie has two slices, space used and space available. Each takes its colour from
			// its legend swatch and carries the legend label's text in Tag. The values 0 and 1 are
			// only initial values.
			VideoStorageUsageChart.Items.Add(new PieChartItem(0, StorageSpaceUsedColorLabel.BackColor, null, null, 0) { Tag = StorageSpaceUsedLabel.Text });
			VideoStorageUsageChart.Items.Add(new PieChartItem(1, StorageSpaceAvailableColorLabel.BackColor, null, null, 0) { Tag = StorageSpaceAvailableLabel.Text });
		}

		private void UpdateValues_NonCamera_TabPage_Online()
		{
			// the remote-viewing events come on other threads, also before this window has a handle: the main form's thread it is
			if (G.MainForm.InvokeRequired)
			{
				G.MainForm.BeginInvoke(new NullParameterDelegate(UpdateValues_NonCamera_TabPage_Online));
				return;
			}
			// Without a remote viewing object, every control on the page keeps what it shows.
			if (G.RemoteViewing == null)
				return;

			SyriRenOnlineUserNameLinkLabel.Text = G.RemoteViewing.UserName ?? string.Empty;
			SyriRenOnlineLocationLinkLabel.Text = G.RemoteViewing.SiteName ?? string.Empty;

			LoginStatus loginStatus = G.RemoteViewing.LoginStatus;
			m_LinkLabel_RVStatus.Text = EnumAttributeHelper.GetShortDescription(loginStatus, Resources.ResourceManager);
			m_ToolTip.SetToolTip(m_LinkLabel_RVStatus, EnumAttributeHelper.GetDescription(loginStatus, Resources.ResourceManager));
			// Connect is offered only when disconnected. Disconnect is enabled for every other
			// login status, including any intermediate one.
			SyriRenOnlineConnectButton.Enabled = loginStatus == LoginStatus.Disconnected;
			SyriRenOnlineDisconnectButton.Enabled = loginStatus != LoginStatus.Disconnected;
			OnlineConnectionStatusDescriptionLabel.Text = EnumAttributeHelper.GetDescription(G.RemoteViewing.CurrentConnectionMode, Resources.ResourceManager);

			UpdateRemoteViewingStreamingStatus();
			UpdateSyriRenPlatinumStatus();
			// The storage snapshot is stored in the field before
			// UpdateCurrentStorageStatusControls runs.
			m_storageSpace = G.RemoteViewing.CurrentStorageSpace;
			UpdateCurrentStorageStatusControls();
		}

		/// <summary>
		/// Every remote viewing change rebuilds the whole Online page. The switch to the main
		/// form's thread happens inside UpdateValues_NonCamera_TabPage_Online.
		/// </summary>
		private void RemoteViewing_OnRVUsernameChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Online(); }

		private void RemoteViewing_OnRVSiteNameChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Online(); }

		private void RemoteViewing_OnRVLoginStatusChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Online(); }

		private void RemoteViewing_OnRVCurrentConnectionModeChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Online(); }

		private void RemoteViewing_OnRemoteStreamingStatusChanged(object sender, StreamingStatusEventArgs e) { UpdateValues_NonCamera_TabPage_Online(); }

		private void RemoteViewing_OnRVStorageSpaceChanged(object sender, EventArgs e) { UpdateValues_NonCamera_TabPage_Online(); }

		private void SyriRenOnlineConnectButton_Click(object sender, EventArgs e)
		{
			// Without a user name, connecting opens the setup wizard instead. The user has to
			// connect again after finishing it.
			if (string.IsNullOrEmpty(G.RemoteViewing.UserName))
			{
				RunRemoteViewingSetupWizard();
				return;
			}
			// Remote viewing is enabled first and then started, and the page is refreshed at once
			// so the buttons follow the new status.
			G.RemoteViewing.Enabled = true;
			G.RemoteViewing.StartRemoteViewing(0);
			UpdateValues_NonCamera_TabPage_Online();
		}

		private void SyriRenOnlineDisconnectButton_Click(object sender, EventArgs e)
		{
			// The reverse of connecting: remote viewing is disabled, ended, and the page
			// refreshed.
			G.RemoteViewing.Enabled = false;
			G.RemoteViewing.EndRemoteViewing();
			UpdateValues_NonCamera_TabPage_Online();
		}

		private void SyriRenOnlineAdvancedButton_Click(object sender, EventArgs e)
		{
			using (RemoteViewingAdvancedForm form = new RemoteViewingAdvancedForm())
			{
				form.ShowDialog(this);
			}
			// The page is reloaded after the advanced dialog closes.
			UpdateValues_NonCamera_TabPage_Online();
		}

		/// <summary>
		/// User name and site are changed through the Setup Remote Viewing wizard.
		/// </summary>
		private void RunRemoteViewingSetupWizard()
		{
			using (SetupWizard.CSetupWizardForm setupWizard = new SetupWizard.CSetupWizardForm(SetupWizard.CSetupWizardForm.WizardPagesEnum.wpSetupRemoteViewing))
			{
				setupWizard.ShowDialog(this);
			}
			// The page is reloaded after the wizard closes, so a new user name or site appears.
			UpdateValues_NonCamera_TabPage_Online();
		}

		private void SyriRenOnlineUserNameLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) { RunRemoteViewingSetupWizard(); }

		private void SyriRenOnlineLocationLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) { RunRemoteViewingSetupWizard(); }

		private void m_LinkLabel_RVStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.KnowledgeBase_SyriRenOnlineSetup);
		}

		private void m_LinkLabel_RVStreamingStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.KnowledgeBase_DirectAndRelayMode);
		}

		private void m_LinkLabel_SyriRenOnlineCameraView_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenOnlineLiveCameraView);
		}

		private void SyriRenOnlineStorageViewVideosLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenPlatinumViewStorage);
		}

		private void SyriRenPlatinumStatusLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The status link opens subscription management for Platinum users and the subscribe
			// page for everyone else.
			UrlManager.LaunchUrlInWebBrowser(G.RemoteViewing.IsPlatinum ? UrlManager.UrlName.SyriRenPlatinumManageSubscription : UrlManager.UrlName.SyriRenPlatinumSubscribe);
		}

		private void SyriRenOnlinePlatinumIcon_Click(object sender, EventArgs e)
		{
			UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenPlatinumFindOutAbout);
		}

		private void SyriRenOnlinePlatinumIcon_MouseEnter(object sender, EventArgs e) { SyriRenOnlinePlatinumIcon.Image = m_imagePlatinum32x32Hot; }

		private void SyriRenOnlinePlatinumIcon_MouseLeave(object sender, EventArgs e) { SyriRenOnlinePlatinumIcon.Image = m_imagePlatinum32x32Normal; }

		/// <summary>
		/// The link labels size themselves to their text; keep their tooltip showing the full text.
		/// </summary>
		private void SyriRenOnlineUserNameLinkLabel_SizeChanged(object sender, EventArgs e) { m_ToolTip.SetToolTip(SyriRenOnlineUserNameLinkLabel, SyriRenOnlineUserNameLinkLabel.Text); }

		/// <summary>
		/// Invalidating after a move redraws the label at its new position; the location label
		/// below is handled the same way.
		/// </summary>
		private void SyriRenOnlineUserNameLinkLabel_LocationChanged(object sender, EventArgs e) { SyriRenOnlineUserNameLinkLabel.Invalidate(); }

		private void SyriRenOnlineLocationLinkLabel_SizeChanged(object sender, EventArgs e) { m_ToolTip.SetToolTip(SyriRenOnlineLocationLinkLabel, SyriRenOnlineLocationLinkLabel.Text); }

		private void SyriRenOnlineLocationLinkLabel_LocationChanged(object sender, EventArgs e) { SyriRenOnlineLocationLinkLabel.Invalidate(); }

		/// <summary>
		/// Keeps the pie filling the chart control as the table layout resizes it.
		/// </summary>
		private void VideoStorageUsageChart_SizeChanged(object sender, EventArgs e)
		{
			// The radius is half the smaller side minus the ring thickness, and never less than 1.
			// Example: a 120x100 chart with thickness 10 gets a radius of 50 - 10 = 40.
			int s32Size = Math.Min(VideoStorageUsageChart.Width, VideoStorageUsageChart.Height);
			VideoStorageUsageChart.Radius = Math.Max(1, s32Size / 2 - (int)VideoStorageUsageChart.Thickness);
		}

		private void VideoStorageUsageChart_LocationChanged(object sender, EventArgs e) { VideoStorageUsageChart.Invalidate(); }

		#endregion
	}
}
