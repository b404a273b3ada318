using System;
using System.Drawing;
using System.Globalization;
using System.Runtime;
using System.Resources;
using System.Timers;
using System.Windows.Forms;
using SyriRen;
using SyriRen.Logging;
using SyriRen.UPnP;
using System.Xml.Serialization;

namespace SyriRen.Evrotec {
	public partial class CMainForm : Form, IMessageFilter {

		#region Init Button routines

		#region Camera-Live Buttons
		private void Buttons_Camera_Live_Init() {
			CBitmapRegion.CreateControlRegion(m_Button_CamDetected_1, MyBitmaps.CamNotDetected_1, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamDetected_2, MyBitmaps.CamNotDetected_2, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamDetected_3, MyBitmaps.CamNotDetected_3, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamDetected_4, MyBitmaps.CamNotDetected_4, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamDetected_5, MyBitmaps.CamNotDetected_5, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamDetected_6, MyBitmaps.CamNotDetected_6, m_Panel_MainSkin);

			CBitmapRegion.CreateControlRegion(m_Button_StreamingLed_1, MyBitmaps.LED_Green_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_StreamingLed_2, MyBitmaps.LED_Green_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_StreamingLed_3, MyBitmaps.LED_Green_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_StreamingLed_4, MyBitmaps.LED_Green_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_StreamingLed_5, MyBitmaps.LED_Green_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_StreamingLed_6, MyBitmaps.LED_Green_Off, m_Panel_MainSkin);

			CBitmapRegion.CreateControlRegion(m_Button_RecordingLed_1, MyBitmaps.LED_Red_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_RecordingLed_2, MyBitmaps.LED_Red_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_RecordingLed_3, MyBitmaps.LED_Red_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_RecordingLed_4, MyBitmaps.LED_Red_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_RecordingLed_5, MyBitmaps.LED_Red_Off, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_RecordingLed_6, MyBitmaps.LED_Red_Off, m_Panel_MainSkin);

			CBitmapRegion.CreateControlRegion(m_Button_CamEnabled_1, MyBitmaps.CamEnabled_None, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamEnabled_2, MyBitmaps.CamEnabled_None, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamEnabled_3, MyBitmaps.CamEnabled_None, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamEnabled_4, MyBitmaps.CamEnabled_None, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamEnabled_5, MyBitmaps.CamEnabled_None, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_CamEnabled_6, MyBitmaps.CamEnabled_None, m_Panel_MainSkin);

			m_CamButtonDown = null;
			m_s32CamButtonDown_CamNum = -1;


			// Init Point for paint routines
			m_PointZero = new Point(0, 0);

			// Init bitmaps used in "paint" events
			m_Bitmap_NotDet_C1 = new Bitmap(MyBitmaps.CamNotDetected_1);
			m_Bitmap_NotDet_C2 = new Bitmap(MyBitmaps.CamNotDetected_2);
			m_Bitmap_NotDet_C3 = new Bitmap(MyBitmaps.CamNotDetected_3);
			m_Bitmap_NotDet_C4 = new Bitmap(MyBitmaps.CamNotDetected_4);
			m_Bitmap_NotDet_C5 = new Bitmap(MyBitmaps.CamNotDetected_5);
			m_Bitmap_NotDet_C6 = new Bitmap(MyBitmaps.CamNotDetected_6);

			m_Bitmap_Det_AlertsDisabled_C1 = new Bitmap(MyBitmaps.CamDetected_EmailDisabled_1);
			m_Bitmap_Det_AlertsDisabled_C2 = new Bitmap(MyBitmaps.CamDetected_EmailDisabled_2);
			m_Bitmap_Det_AlertsDisabled_C3 = new Bitmap(MyBitmaps.CamDetected_EmailDisabled_3);
			m_Bitmap_Det_AlertsDisabled_C4 = new Bitmap(MyBitmaps.CamDetected_EmailDisabled_4);
			m_Bitmap_Det_AlertsDisabled_C5 = new Bitmap(MyBitmaps.CamDetected_EmailDisabled_5);
			m_Bitmap_Det_AlertsDisabled_C6 = new Bitmap(MyBitmaps.CamDetected_EmailDisabled_6);
			
			m_Bitmap_Det_AlertsEnabled_C1 = new Bitmap(MyBitmaps.CamDetected_EmailEnabled_1);
			m_Bitmap_Det_AlertsEnabled_C2 = new Bitmap(MyBitmaps.CamDetected_EmailEnabled_2);
			m_Bitmap_Det_AlertsEnabled_C3 = new Bitmap(MyBitmaps.CamDetected_EmailEnabled_3);
			m_Bitmap_Det_AlertsEnabled_C4 = new Bitmap(MyBitmaps.CamDetected_EmailEnabled_4);
			m_Bitmap_Det_AlertsEnabled_C5 = new Bitmap(MyBitmaps.CamDetected_EmailEnabled_5);
			m_Bitmap_Det_AlertsEnabled_C6 = new Bitmap(MyBitmaps.CamDetected_EmailEnabled_6);
			
			m_Bitmap_LED_Green_Off = new Bitmap(MyBitmaps.LED_Green_Off);
			m_Bitmap_LED_Green_On = new Bitmap(MyBitmaps.LED_Green_On);
			
			m_Bitmap_LED_Red_Off = new Bitmap(MyBitmaps.LED_Red_Off);
			m_Bitmap_LED_Red_On = new Bitmap(MyBitmaps.LED_Red_On);
			
			m_Bitmap_CamEnabled_Off = new Bitmap(MyBitmaps.CamEnabled_Off);
			m_Bitmap_CamEnabled_On_Active = new Bitmap(MyBitmaps.CamEnabled_On_Active);
			m_Bitmap_CamEnabled_On_Inactive = new Bitmap(MyBitmaps.CamEnabled_On_Inactive);
			m_Bitmap_CamEnabled_None = new Bitmap(MyBitmaps.CamEnabled_None);

			// Init the arrays
			m_bStreamingLedOn = new bool[C.s8MaxSyriRenCams + 1];
			m_bRecordingLedOn = new bool[C.s8MaxSyriRenCams + 1];

			// Init the arrays with 'false'
			for ( sbyte s8 = 0; s8 <= C.s8MaxSyriRenCams; ++s8 ) {
				m_bStreamingLedOn[s8] = false;
				m_bRecordingLedOn[s8] = false;
			}	// for ( sbyte s8 = 0; s8 <= C.s8MaxSyriRenCams; ++s8 )

		}	//	private void Buttons_Camera_Live_Init()

		private void ShowCamButtons(Boolean bShow) {
			m_Button_CamDetected_1.Visible = bShow;
			m_Button_CamDetected_2.Visible = bShow;
			m_Button_CamDetected_3.Visible = bShow;
			m_Button_CamDetected_4.Visible = bShow;
			m_Button_CamDetected_5.Visible = bShow;
			m_Button_CamDetected_6.Visible = bShow;

			m_Button_StreamingLed_1.Visible = bShow;
			m_Button_StreamingLed_2.Visible = bShow;
			m_Button_StreamingLed_3.Visible = bShow;
			m_Button_StreamingLed_4.Visible = bShow;
			m_Button_StreamingLed_5.Visible = bShow;
			m_Button_StreamingLed_6.Visible = bShow;

			m_Button_RecordingLed_1.Visible = bShow;
			m_Button_RecordingLed_2.Visible = bShow;
			m_Button_RecordingLed_3.Visible = bShow;
			m_Button_RecordingLed_4.Visible = bShow;
			m_Button_RecordingLed_5.Visible = bShow;
			m_Button_RecordingLed_6.Visible = bShow;

			m_Button_CamEnabled_1.Visible = bShow;
			m_Button_CamEnabled_2.Visible = bShow;
			m_Button_CamEnabled_3.Visible = bShow;
			m_Button_CamEnabled_4.Visible = bShow;
			m_Button_CamEnabled_5.Visible = bShow;
			m_Button_CamEnabled_6.Visible = bShow;
		}

		//
		// CMainForm::GetButton_CamDetected()
		//
		// given the camera number, return the appropriate window handle/control handle to write to
		//
		public Panel GetButton_CamDetected(sbyte s8CamNum) {
			Panel Button_WindowHandle = null;

			switch ( s8CamNum ) {
				case 1 :
					Button_WindowHandle = this.m_Button_CamDetected_1;
					break;
				case 2 :
					Button_WindowHandle = this.m_Button_CamDetected_2;
					break;
				case 3 :
					Button_WindowHandle = this.m_Button_CamDetected_3;
					break;
				case 4 :
					Button_WindowHandle = this.m_Button_CamDetected_4;
					break;
				case 5 :
					Button_WindowHandle = this.m_Button_CamDetected_5;
					break;
				case 6 :
					Button_WindowHandle = this.m_Button_CamDetected_6;
					break;
				default :
					return null;
			}	//	switch ( s8CamNum )

			return Button_WindowHandle;

		}   // GetButton_CamDetected(sbyte s8CamNum)




		//
		// CMainForm::GetButton_CamEnabled_Live()
		//
		// given the camera number, return the appropriate window handle/control handle to write to
		//
		public Panel GetButton_CamEnabled_Live(sbyte s8CamNum) {
			Panel Button_WindowHandle = null;

			switch ( s8CamNum ) {
				case 1 :
					Button_WindowHandle = this.m_Button_CamEnabled_1;
					break;
				case 2 :
					Button_WindowHandle = this.m_Button_CamEnabled_2;
					break;
				case 3 :
					Button_WindowHandle = this.m_Button_CamEnabled_3;
					break;
				case 4 :
					Button_WindowHandle = this.m_Button_CamEnabled_4;
					break;
				case 5 :
					Button_WindowHandle = this.m_Button_CamEnabled_5;
					break;
				case 6 :
					Button_WindowHandle = this.m_Button_CamEnabled_6;
					break;
				default :
					return null;
			}	//	switch ( s8CamNum )

			return Button_WindowHandle;

		}   // GetButton_CamEnabled_Live(sbyte s8CamNum)




		//
		// CMainForm::GetButton_StreamingLed()
		//
		// given the camera number, return the appropriate window handle/control handle to write to
		//
		public Panel GetButton_StreamingLed(sbyte s8CamNum) {
			Panel	Button_WindowHandle = null;

			switch ( s8CamNum ) {
				case 1 :
					Button_WindowHandle = this.m_Button_StreamingLed_1;
					break;
				case 2 :
					Button_WindowHandle = this.m_Button_StreamingLed_2;
					break;
				case 3 :
					Button_WindowHandle = this.m_Button_StreamingLed_3;
					break;
				case 4 :
					Button_WindowHandle = this.m_Button_StreamingLed_4;
					break;
				case 5 :
					Button_WindowHandle = this.m_Button_StreamingLed_5;
					break;
				case 6 :
					Button_WindowHandle = this.m_Button_StreamingLed_6;
					break;
				default :
					return null;
			}	//	switch ( s8CamNum )

			return Button_WindowHandle;

		}   // GetButton_StreamingLed(sbyte s8CamNum)




		//
		// CMainForm::GetButton_RecordingLed()
		//
		// given the camera number, return the appropriate window handle/control handle to write to
		//
		public Panel GetButton_RecordingLed(sbyte s8CamNum) {
			Panel	Button_WindowHandle = null;

			switch ( s8CamNum ) {
				case 1 :
					Button_WindowHandle = this.m_Button_RecordingLed_1;
					break;
				case 2 :
					Button_WindowHandle = this.m_Button_RecordingLed_2;
					break;
				case 3 :
					Button_WindowHandle = this.m_Button_RecordingLed_3;
					break;
				case 4 :
					Button_WindowHandle = this.m_Button_RecordingLed_4;
					break;
				case 5 :
					Button_WindowHandle = this.m_Button_RecordingLed_5;
					break;
				case 6 :
					Button_WindowHandle = this.m_Button_RecordingLed_6;
					break;
				default :
					return null;
			}	//	switch ( s8CamNum )

			return Button_WindowHandle;

		}   // GetButton_RecordingLed(sbyte s8CamNum)



		/// <summary>
		/// Get all the Camera Buttons/LEDs for this camera number
		/// </summary>
		/// <param name="s8CamNum">the camera number</param>
		/// <param name="Button_Detected">typically 'Panel' control</param>
		/// <param name="Button_LED_Streaming">typically 'Panel' control</param>
		/// <param name="Button_LED_Recording">typically 'Panel' control</param>
		/// <returns>true/false indicating success</returns>
		public bool GetButton_AllLiveCamButtons(sbyte s8CamNum, out Panel Button_Detected, out Panel Button_LED_Streaming, out Panel Button_LED_Recording, out Panel Button_CamEnabled) {
			Button_Detected = null;
			Button_LED_Streaming = null;
			Button_LED_Recording = null;
			Button_CamEnabled = null;

			switch ( s8CamNum ) {
				case 1 :
					Button_Detected = this.m_Button_CamDetected_1;
					Button_LED_Streaming = this.m_Button_StreamingLed_1;
					Button_LED_Recording = this.m_Button_RecordingLed_1;
					Button_CamEnabled = this.m_Button_CamEnabled_1;
					break;
				case 2 :
					Button_Detected = this.m_Button_CamDetected_2;
					Button_LED_Streaming = this.m_Button_StreamingLed_2;
					Button_LED_Recording = this.m_Button_RecordingLed_2;
					Button_CamEnabled = this.m_Button_CamEnabled_2;
					break;
				case 3 :
					Button_Detected = this.m_Button_CamDetected_3;
					Button_LED_Streaming = this.m_Button_StreamingLed_3;
					Button_LED_Recording = this.m_Button_RecordingLed_3;
					Button_CamEnabled = this.m_Button_CamEnabled_3;
					break;
				case 4 :
					Button_Detected = this.m_Button_CamDetected_4;
					Button_LED_Streaming = this.m_Button_StreamingLed_4;
					Button_LED_Recording = this.m_Button_RecordingLed_4;
					Button_CamEnabled = this.m_Button_CamEnabled_4;
					break;
				case 5 :
					Button_Detected = this.m_Button_CamDetected_5;
					Button_LED_Streaming = this.m_Button_StreamingLed_5;
					Button_LED_Recording = this.m_Button_RecordingLed_5;
					Button_CamEnabled = this.m_Button_CamEnabled_5;
					break;
				case 6 :
					Button_Detected = this.m_Button_CamDetected_6;
					Button_LED_Streaming = this.m_Button_StreamingLed_6;
					Button_LED_Recording = this.m_Button_RecordingLed_6;
					Button_CamEnabled = this.m_Button_CamEnabled_6;
					break;
				default :
					return false;
			}	//	switch ( s8CamNum )

			return true;

		}	//	public bool GetButton_AllLiveCamButtons()



		/// <summary>
		/// Update all the Camera Buttons
		/// </summary>
		/// <param name="s8CamNum">Camera Number</param>
		public void UpdateAllCameraButtons(sbyte s8CamNum) {

			CCamera Camera = G.CameraMgr.CameraNumber2Camera(s8CamNum);
			UpdateDetectedButtonAndTooltips(Camera, s8CamNum);

			UpdateStreamingButtonAndTooltips(Camera, s8CamNum);

			UpdateRecordingButtonAndTooltips(Camera, s8CamNum);

			UpdateCamEnabledButtonAndTooltips(Camera, s8CamNum);

		}   // UpdateAllCameraButtons(sbyte s8CamNum)

		public void SelectCameraForPtzControl( CCamera camera )
		{
			if ( DvssMode == DvssModes.LiveView &&
				PanTiltZoomControls.IsPtzControlAvailable )
			{
				PanTiltZoomControls.SelectCameraForPtzControl( camera );
			}
		}

		/// <summary>
		/// handles both the left and right mouse button events for the Camera Button on the Upper Left
		/// </summary>
		/// <param name="sender">control handle sending event</param>
		/// <param name="e">action type</param>
		private void m_Button_CamEnabled_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			m_CamButtonDown = (Panel)sender;
			m_s32CamButtonDown_CamNum = Convert.ToInt32(m_CamButtonDown.Tag, System.Globalization.CultureInfo.InvariantCulture);
			CCamera Camera = G.CameraMgr.CameraNumber2Camera((sbyte)m_s32CamButtonDown_CamNum);
			if ( Camera == null ) {
                return;
			}

			// if LEFT mouse button clicked
			if ( e.Button == MouseButtons.Left ) {
				if ( Camera.bEnabled_Live ) {
					// Disable Camera
					Camera.bEnabled_Live = false;
				} else {
					// Enable Camera
					Camera.bEnabled_Live = true;

					// if the Camera has been detected but disabled, we need to
					// start UPnP and Video Streaming 
					if ( Camera.UPnPState == CCamera._UPnPState.DetectedButDisabled ) {
						Camera.StartVideoStream_Async();
					}
				}	// if ( Camera.bEnabled_Live )
			} else {

				Point mouse_location = new Point (e.X, e.Y);
				// if RIGHT button clicked
				if ( e.Button == MouseButtons.Right ) {

					CRightClickMenu ccmenu = new CRightClickMenu(m_s32CamButtonDown_CamNum);
					m_PopUpMenu = ccmenu.RCMenu;

					if ( m_CamButtonDown.Visible ) {

						m_PopUpMenu.Show(m_CamButtonDown, mouse_location);

					}   // if ( m_CamButtonDown.Visible )
				} else if ( e.Button == MouseButtons.Left ) {
					// Set that the left button was pressed down
					m_bCamButton_MouseDown_Left = true;
					// Create a rectangle of size 10,10 to indicate if the mouse moves outside of this for a drag operation
					Size dragSize = SystemInformation.DragSize;
					dragSize = new Size(10, 10);
					m_DragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
				}
			}	//	if ( e.Button == MouseButtons.Left )
		}   // private void m_Button_CamEnabled_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)

		private void m_Button_CamDetected_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (G.Scheduler.ActiveEvents_Alerts.Count > 0) {
                //when there are pending alerts, if the user right clicks on the button
                //they should get a context menu prompting them to clear them.

			    Point mouse_location = new Point (e.X, e.Y);
			    // if RIGHT button clicked
			    if ( e.Button == MouseButtons.Right ) {
				    Panel CamButtonDown = (Panel)sender;
				    int camNumber = Convert.ToInt32(CamButtonDown.Tag, System.Globalization.CultureInfo.InvariantCulture);

					CMenu_RightClick_CamStatusIndicator ccmenu = new CMenu_RightClick_CamStatusIndicator(camNumber);
                    
					m_PopUpMenu = ccmenu.RCMenu;

					if ( CamButtonDown.Visible ) {

						m_PopUpMenu.Show( CamButtonDown, mouse_location );

				    }   // if ( CamButtonDown.Visible )
			    } 
			}
        }

		private void m_Button_CamEnabled_MouseMove(object sender, MouseEventArgs e) {
			// After a left mouse button down we set a flag. Here we see if the flag is set and if the mouse has moved outside of the drag area
			if (m_bCamButton_MouseDown_Left && (!m_DragBoxFromMouseDown.Contains(new Point(e.X, e.Y)))) {
				string MacAddress = G.CameraMgr.CameraNumber2MacAddress((sbyte)m_s32CamButtonDown_CamNum);
				string dragData = string.Format(CultureInfo.InvariantCulture, "{0},{1}", MacAddress, m_s32CamButtonDown_CamNum);
				Panel CamButtonDown = (Panel)sender;
				CamButtonDown.DoDragDrop(dragData, DragDropEffects.Copy);
			}
		}

		private void m_Button_CamEnabled_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Set that the left button is no longer being pressed
			m_bCamButton_MouseDown_Left = false;
		}

		private void m_Button_CamEnabled_MouseLeave(object sender, System.EventArgs e) {
			// Clear the left button down flag if the mouse is leaving the button
			m_bCamButton_MouseDown_Left = false;
		}


		private void m_Button_CamEnabled_MouseEnter(object sender, EventArgs e) {
			Panel CamButtonDown = (Panel)sender;
			int CamButtonDownTagInt = (int)CamButtonDown.Tag;
			// Get the tooltip
			string  tooltip = "";
			CCamera cam = G.CameraMgr.CameraNumber2Camera((sbyte)CamButtonDownTagInt);
			if (cam != null) {
				tooltip = cam.GetToolTipInfo();
				if (m_Tooltip_CamEnabledButton_CtrlKey.GetToolTip(CamButtonDown) != tooltip) {
					m_Tooltip_CamEnabledButton_CtrlKey.SetToolTip(CamButtonDown, tooltip);
				}
			}
			if (Control.ModifierKeys == Keys.Control) {
				// "Control" key is down. Show the Ctrl-Click enable/disable tooltip
				m_Tooltip_CamEnabledButton_CtrlKey.Active = true;
				m_Tooltip_CamEnabledButton_Normal.Active = false;
			} else {
				// "Control" key is up. Show the normal tooltip
				m_Tooltip_CamEnabledButton_CtrlKey.Active = false;
				m_Tooltip_CamEnabledButton_Normal.Active = true;
			}
		}

		#endregion

		#region ToggleWindowsLayout of this application

		private void Button_LayoutSelect_Init() {

			// Init the passed in variables
			m_bMouseOverButton_LayoutSelect1 = false;
			m_bMouseOverButton_LayoutSelect4 = false;
			m_bMouseOverButton_LayoutSelect6 = false;

			// Initialize the Layout Selection bitmaps to avoid initializing it using the resource files
			m_Bitmap_LayoutSelect_1_Inactive = new Bitmap(MyBitmaps.Button_LayoutSelect_1_Inactive);
			m_Bitmap_LayoutSelect_1_Active = new Bitmap(MyBitmaps.Button_LayoutSelect_1_Active);

			m_Bitmap_LayoutSelect_4_Inactive = new Bitmap(MyBitmaps.Button_LayoutSelect_4_Inactive);
			m_Bitmap_LayoutSelect_4_Active = new Bitmap(MyBitmaps.Button_LayoutSelect_4_Active);

			m_Bitmap_LayoutSelect_6_Inactive = new Bitmap(MyBitmaps.Button_LayoutSelect_6_Inactive);
			m_Bitmap_LayoutSelect_6_Active = new Bitmap(MyBitmaps.Button_LayoutSelect_6_Active);

		}	//	Button_LayoutSelect_Init()


		public void Buttons_LayoutSelect_UpdateGui() {
			if ( InvokeRequired ) {
				BeginInvoke(new NullParameterDelegate(Buttons_LayoutSelect_UpdateGui), (object[])null);
				return;
			}
			// Update the tooltips on the buttons. Use the next layout style as the text. The text should mention the style
			// that the button will change things to when it is clicked on.
			switch ( G.WindowMgr.ActiveLayoutStyleEnum ) {
				case ImageLayoutStyle.OneImage :
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_1, Evrotec.Properties.Resources.MainForm_DisplayFormat_Using1CameraFormat);
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_4, Evrotec.Properties.Resources.MainForm_DisplayFormat_ChangeTo4CameraFormat);
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_6, Evrotec.Properties.Resources.MainForm_DisplayFormat_ChangeTo6CameraFormat);
					break;
				case ImageLayoutStyle.FourImages :
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_1, Evrotec.Properties.Resources.MainForm_DisplayFormat_ChangeTo1CameraFormat);
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_4, Evrotec.Properties.Resources.MainForm_DisplayFormat_Using4CameraFormat);
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_6, Evrotec.Properties.Resources.MainForm_DisplayFormat_ChangeTo6CameraFormat);
					break;
				case ImageLayoutStyle.SixImages :
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_1, Evrotec.Properties.Resources.MainForm_DisplayFormat_ChangeTo1CameraFormat);
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_4, Evrotec.Properties.Resources.MainForm_DisplayFormat_ChangeTo4CameraFormat);
					m_ToolTip.SetToolTip(this.m_Button_LayoutSelect_6, Evrotec.Properties.Resources.MainForm_DisplayFormat_Using6CameraFormat);
					break;
			}
			this.m_Button_LayoutSelect_1.Invalidate();
			this.m_Button_LayoutSelect_4.Invalidate();
			this.m_Button_LayoutSelect_6.Invalidate();
		}	//	public void Buttons_LayoutSelect_UpdateGui()



		//
		// m_Button_LayoutSelect_1_Click()
		//
		private void m_Button_LayoutSelect_1_Click(object sender, EventArgs e) {
			UpdateUserSelectedLayout(ImageLayoutStyle.OneImage);
		}	//	private void m_Button_LayoutSelect_1_Click( object sender, EventArgs e )



		//
		// m_Button_LayoutSelect_4_Click()
		//
		private void m_Button_LayoutSelect_4_Click(object sender, EventArgs e) {
			UpdateUserSelectedLayout(ImageLayoutStyle.FourImages);
		}	//	private void m_Button_LayoutSelect_4_Click( object sender, EventArgs e )



		//
		// m_Button_LayoutSelect_6_Click()
		//
		private void m_Button_LayoutSelect_6_Click(object sender, EventArgs e) {
			UpdateUserSelectedLayout(ImageLayoutStyle.SixImages);
		}	//	private void m_Button_LayoutSelect_6_Click( object sender, EventArgs e )



		private void m_Button_LayoutSelect_1_MouseEnter(object sender, System.EventArgs e) {
			m_bMouseOverButton_LayoutSelect1 = true;
			m_Button_LayoutSelect_1.Invalidate();
		}	//	private void m_Button_LayoutSelect_1_MouseEnter()



		private void m_Button_LayoutSelect_1_MouseLeave(object sender, System.EventArgs e) {
			m_bMouseOverButton_LayoutSelect1 = false;
			m_Button_LayoutSelect_1.Invalidate();
		}	//	private void m_Button_LayoutSelect_1_MouseLeave()



		private void m_Button_LayoutSelect_4_MouseEnter(object sender, System.EventArgs e) {
			m_bMouseOverButton_LayoutSelect4 = true;
			m_Button_LayoutSelect_4.Invalidate();
		}	//	private void m_Button_LayoutSelect_4_MouseEnter()



		private void m_Button_LayoutSelect_4_MouseLeave(object sender, System.EventArgs e) {
			m_bMouseOverButton_LayoutSelect4 = false;
			m_Button_LayoutSelect_4.Invalidate();
		}	//	private void m_Button_LayoutSelect_4_MouseLeave()



		private void m_Button_LayoutSelect_6_MouseEnter(object sender, System.EventArgs e) {
			m_bMouseOverButton_LayoutSelect6 = true;
			m_Button_LayoutSelect_6.Invalidate();
		}	//	private void m_Button_LayoutSelect_6_MouseEnter()



		private void m_Button_LayoutSelect_6_MouseLeave(object sender, System.EventArgs e) {
			m_bMouseOverButton_LayoutSelect6 = false;
			m_Button_LayoutSelect_6.Invalidate();
		}	//	private void m_Button_LayoutSelect_6_MouseLeave()



		//
		// m_Button_LayoutSelect_1_Paint()
		//
		private void m_Button_LayoutSelect_1_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			Graphics g = e.Graphics;

			// Draw the active/inactive state image on the button
			if ( G.WindowMgr.ActiveLayoutStyleEnum == ImageLayoutStyle.OneImage ) {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_1_Active, m_PointZero);
			} else if ( m_bMouseOverButton_LayoutSelect1 ) {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_1_Active, m_PointZero);
			} else {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_1_Inactive, m_PointZero);
			}

		}	//	private void m_Button_LayoutSelect_1_Paint()



		//
		// m_Button_LayoutSelect_4_Paint()
		//
		private void m_Button_LayoutSelect_4_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			Graphics g = e.Graphics;

			// Draw the active/inactive state image on the button
			if ( G.WindowMgr.ActiveLayoutStyleEnum == ImageLayoutStyle.FourImages ) {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_4_Active, m_PointZero);
			} else if ( m_bMouseOverButton_LayoutSelect4 ) {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_4_Active, m_PointZero);
			} else {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_4_Inactive, m_PointZero);
			}

		}	//	private void m_Button_LayoutSelect_4_Paint()



		//
		// m_Button_LayoutSelect_6_Paint()
		//
		private void m_Button_LayoutSelect_6_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			Graphics g = e.Graphics;

			// Draw the active/inactive state image on the button
			if ( G.WindowMgr.ActiveLayoutStyleEnum == ImageLayoutStyle.SixImages ) {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_6_Active, m_PointZero);
			} else if ( m_bMouseOverButton_LayoutSelect6 ) {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_6_Active, m_PointZero);
			} else {
				g.DrawImageUnscaled(m_Bitmap_LayoutSelect_6_Inactive, m_PointZero);
			}

		}	//	private void m_Button_LayoutSelect_6_Paint()



		public void UpdateUserSelectedLayout(ImageLayoutStyle NewLayoutStyle) {
			G.WindowMgr.SetUserSelectedLayout(NewLayoutStyle, DvssMode);
			G.WindowMgr.ActiveLayoutStyleEnum = NewLayoutStyle;
		}	//	UpdateUserSelectedLayout()

		#endregion

		#region Close, Minimize & ResizeFullscreen view

		//
		// Buttons_Small_Init()
		//
		private void Buttons_Small_Init() {

			CBitmapRegion.CreateControlRegion(m_Button_InfoButton, MyBitmaps.Button_Info_Normal, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_Collapse, MyBitmaps.Button_Collapse_Normal, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_FullScreen, MyBitmaps.Button_FullScreen_Normal, m_Panel_MainSkin);
			CBitmapRegion.CreateControlRegion(m_Button_Close, MyBitmaps.Button_Close_Normal, m_Panel_MainSkin);

			// Initialize the small bitmaps to avoid initializing it using the resource files
			m_Bitmap_Button_Info_Normal = new Bitmap(MyBitmaps.Button_Info_Normal);
			m_Bitmap_Button_Collapse_Normal = new Bitmap(MyBitmaps.Button_Collapse_Normal);
			m_Bitmap_Button_FullScreen_Normal = new Bitmap(MyBitmaps.Button_FullScreen_Normal);
			m_Bitmap_Button_Close_Normal = new Bitmap(MyBitmaps.Button_Close_Normal);

		}	//	private void Buttons_Small_Init()

		public void Buttons_Small_UpdateGui() {
			this.m_Button_InfoButton.Invalidate();
			this.m_Button_Collapse.Invalidate();
			this.m_Button_FullScreen.Invalidate();
			this.m_Button_Close.Invalidate();
		}

		/// <summary>
		/// When right clicked, the Info button will bring up a context menu
		/// offering help options.  Otherwise, it will bring up the Help.
		/// </summary>
		/// <param name="sender">control handle sending event</param>
		/// <param name="e">action type</param>
		private void m_Button_InfoButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				if (m_rcHelpMenu == null) {
					m_rcHelpMenu = new ContextMenu();

					if (m_rcHelpMenu != null) {
						m_rcHelpMenu.MenuItems.Add(Evrotec.Properties.Resources.MainForm_InfoButtonContextMenuItem_CommandCenterHelp, new EventHandler(HelpContextMenu_Clicked));
						m_rcHelpMenu.MenuItems.Add(Evrotec.Properties.Resources.MainForm_InfoButtonContextMenuItem_ShowTipsOfTheDay, new EventHandler(HelpContextMenu_Clicked));
						m_rcHelpMenu.MenuItems.Add(Evrotec.Properties.Resources.MainForm_InfoButtonContextMenuItem_SyriRenWebSupport, new EventHandler(HelpContextMenu_Clicked));
					}
				}

				if (m_rcHelpMenu != null) {
					m_rcHelpMenu.Show(m_Button_InfoButton, new Point(e.X, e.Y));
				}
			} else {
				if (m_helpProvider != null && m_helpProvider.HelpNamespace != null) {
					Help.ShowHelp(this, m_helpProvider.HelpNamespace);
				}
			}
		}

		public void HelpContextMenu_Clicked(object sender, EventArgs e) {
			if (!(sender is MenuItem)) { return; }
			MenuItem m = (MenuItem)sender;

			switch (m.Index) {
				case 0:
					// Display Help file
					if (m_helpProvider != null && m_helpProvider.HelpNamespace != null) {
						Help.ShowHelp(this, m_helpProvider.HelpNamespace);
					}
					break;
				case 1:
					// Display Tip of the day
					ShowTipOfTheDay(true, false, 100);
					break;
				case 2:
					// Display support website
					UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SupportSite);
					break;
			}
		}


		private void m_Button_RestoreEvrotecGui_Click(object sender, EventArgs e) {
			ToggleHiddenControlsMode();
		}

		#endregion

		#endregion

	}	//	public class CMainForm : Form
}	//	namespace SyriRen.Evrotec
