/*
 * Shows a dialog that offers the user clickable remedies when the camera system is overloaded,
 * built from the current state of the cameras and the window layout. On Load the form counts ready
 * cameras by resolution and frame rate. It then appends one bulleted line for each remedy that
 * applies, plus an ignore line that is always present, and turns each matching substring into a
 * link whose data is that substring. A click compares the link data with the same stored strings
 * to pick the action, applies it and usually closes the form. On Closing the overload events are
 * cleared unless the user chose to ignore.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

using SyriRen.Logging;
using SyriRen.Evrotec.Properties;


#endregion

namespace SyriRen.Evrotec
{
	public class COverloadManagementForm : Form
	{
		private string m_strCpuLoad;
		/// <summary>
		/// Counts of detected-and-ready cameras, filled on Load; the click handler reads the
		/// frame-rate counts again, so they decide which cap it applies after the list was shown.
		/// </summary>
		private sbyte m_s8NumVgaCams;
		private sbyte m_s8Num15FpsCams;
		private sbyte m_s8Num10FpsCams;
		/// <summary>
		/// True only after the ignore link is clicked; while it is true, Closing leaves the camera
		/// manager's overload events in place.
		/// </summary>
		private bool m_bUserRequestedNoAction;
		/// <summary>
		/// Set true at the start of each click and reset only when the disable-cameras dialog is
		/// not confirmed, which keeps the form open.
		/// </summary>
		private bool m_bOkToCloseForm;
		/// <summary>
		/// Six clickable strings, slot n belonging to remedy n; each is both the text searched for
		/// in the link label and the link data compared in the click handler.
		/// </summary>
		private string[] m_strLinkLabels;

		private string m_strInstructions;
		private Label m_Label_Instructions;
		private LinkLabel m_LinkLabel_ActionList;
		private TableLayoutPanel m_tableLayoutPanel;

		public COverloadManagementForm()
		{
			CMainForm DummyObject = G.MainForm;

			InitializeComponent();

			Icon = MyBitmaps.CommandCenterIcon;

			m_strLinkLabels = new string[6];

			m_bOkToCloseForm = false;
			m_bUserRequestedNoAction = false;
		}


		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		// ---------------------------------------------------------------------------
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(COverloadManagementForm));
			this.m_Label_Instructions = new Label();
			this.m_LinkLabel_ActionList = new LinkLabel();
			this.m_tableLayoutPanel = new TableLayoutPanel();
			this.m_tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Label_Instructions
			// 
			resources.ApplyResources(this.m_Label_Instructions, "m_Label_Instructions");
			this.m_Label_Instructions.MaximumSize = new System.Drawing.Size(336, 0);
			this.m_Label_Instructions.Name = "m_Label_Instructions";
			// 
			// m_LinkLabel_ActionList
			// 
			resources.ApplyResources(this.m_LinkLabel_ActionList, "m_LinkLabel_ActionList");
			this.m_LinkLabel_ActionList.Name = "m_LinkLabel_ActionList";
			this.m_LinkLabel_ActionList.TabStop = true;
			this.m_LinkLabel_ActionList.LinkClicked += new LinkLabelLinkClickedEventHandler(this.m_LinkLabel_ActionList_LinkClicked);
			// 
			// m_tableLayoutPanel
			// 
			resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
			this.m_tableLayoutPanel.Controls.Add(this.m_LinkLabel_ActionList, 0, 1);
			this.m_tableLayoutPanel.Controls.Add(this.m_Label_Instructions, 0, 0);
			this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
			// 
			// COverloadManagementForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_tableLayoutPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "COverloadManagementForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.Closing += new CancelEventHandler(this.COverloadManagementForm_Closing);
			this.Load += new EventHandler(this.COverloadManagementForm_Load);
			this.m_tableLayoutPanel.ResumeLayout(false);
			this.m_tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		// ---------------------------------------------------------------------------
		#endregion

		#region Public methods
		// ---------------------------------------------------------------------------
		public void SetCurrentCpuLoad(string strCpuLoad)
		{
			m_strCpuLoad = strCpuLoad;
		}
		// ---------------------------------------------------------------------------
		public void CloseAndRestoreWithoutWarning()
		{
			// Clearing the flag makes the Closing handler clear the overload events even if ignore
			// was chosen earlier.
			m_bUserRequestedNoAction = false;
			Close();
		}

		// ---------------------------------------------------------------------------
		#endregion


		// =========================================================================
		#region Event handlers
		// ---------------------------------------------------------------------------
		private void COverloadManagementForm_Load(object sender, EventArgs e)
		{
			m_strInstructions = SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_ExplanationAndInstructionsMessage;

			m_Label_Instructions.Text = m_strInstructions;

			m_s8NumVgaCams = 0;
			m_s8Num15FpsCams = 0;
			m_s8Num10FpsCams = 0;
			// Only cameras in the DetectedAndReady state are counted; null slots are skipped.
			for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
			{
				CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Index);
				if (Camera != null && Camera.UPnPState == CCamera._UPnPState.DetectedAndReady)
				{
					if (Camera.ImageRes == C.Res_VGA_640_480)
						m_s8NumVgaCams++;

					// u16FrameRateX10 holds the rate times ten: 150 counts as a 15 fps camera, 100
					// or 60 as a 10 fps camera, and 50 or less falls in neither count.
					if (Camera.u16FrameRateX10 > 10 * 10)
						m_s8Num15FpsCams++;
					else if (Camera.u16FrameRateX10 > 5 * 10)
						m_s8Num10FpsCams++;
				}
			}


			// Create Link text
			StringBuilder LinkTextBuilder = new StringBuilder();
			string strFormatPreamble = "    •  ";

			if (m_s8NumVgaCams > 0)
			{
				LinkTextBuilder.Append(strFormatPreamble);
				LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_0_ChangeCameraResolutionFromVGAToQVGA);
				LinkTextBuilder.Append(Environment.NewLine);
			}

			bool bBackgroundVisible;

			bBackgroundVisible = (G.WindowMgr.IsVideoWindowAreaVisible == true);

			if (bBackgroundVisible == true)
			{
				LinkTextBuilder.Append(strFormatPreamble);
				LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_1_UseBackgroundModeForCommandCenter);
				LinkTextBuilder.Append(Environment.NewLine);
			}

			// At most one frame-rate line is added and the 15 fps one takes priority, so a mix of
			// 150 and 100 cameras offers only the reduction to 10 fps.
			if (m_s8Num15FpsCams > 0)
			{
				LinkTextBuilder.Append(strFormatPreamble);
				LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_2_ReduceTheFrameRateTo10FPS);
				LinkTextBuilder.Append(Environment.NewLine);
			}
			else if (m_s8Num10FpsCams > 0)
			{
				LinkTextBuilder.Append(strFormatPreamble);
				LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_2_ReduceTheFrameRateTo5FPS);
				LinkTextBuilder.Append(Environment.NewLine);
			}

			// Layouts other than six or four images add no layout line.
			if (G.WindowMgr.ActiveLayoutStyleEnum == ImageLayoutStyle.SixImages)
			{
				LinkTextBuilder.Append(strFormatPreamble);
				LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_3_ChangeViewLayoutTo4CameraView);
				LinkTextBuilder.Append(Environment.NewLine);
			}
			else if (G.WindowMgr.ActiveLayoutStyleEnum == ImageLayoutStyle.FourImages)
			{
				LinkTextBuilder.Append(strFormatPreamble);
				LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_3_ChangeViewLayoutTo1CameraView);
				LinkTextBuilder.Append(Environment.NewLine);
			}

			// Disabling is offered only when more than one camera is detected.
			if (G.CameraMgr.u8NumCameras_Detected > 1)
			{
				LinkTextBuilder.Append(strFormatPreamble);
				LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_4_DisableOneOrMoreCameras);
				LinkTextBuilder.Append(Environment.NewLine);
			}

			// The ignore line is appended unconditionally, so the list always has at least one
			// entry.
			LinkTextBuilder.Append(strFormatPreamble);
			LinkTextBuilder.Append(SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_LinkLabelText_5_IgnoreThisMessageNoChanges);
			LinkTextBuilder.Append(Environment.NewLine);


			string strLinkText = LinkTextBuilder.ToString();
			m_LinkLabel_ActionList.Text = strLinkText;

			// Both frame-rate lines share slot 2 and both layout lines share slot 3; a visible
			// line gets a link only if its text contains the clickable string for its slot.
			m_strLinkLabels[0] = SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_ClickableLink_0_ChangeCameraResolution;
			m_strLinkLabels[1] = SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_ClickableLink_1_UseBackgroundMode;
			m_strLinkLabels[2] = SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_ClickableLink_2_ReduceTheFrameRate;
			m_strLinkLabels[3] = SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_ClickableLink_3_ChangeViewLayout;
			m_strLinkLabels[4] = SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_ClickableLink_4_Disable;
			m_strLinkLabels[5] = SyriRen.Evrotec.Properties.Resources.OverloadManagementForm_ClickableLink_5_Ignore;

			for (int LinkIndex = 0; LinkIndex < m_strLinkLabels.Length; LinkIndex++)
			{
				// IndexOf finds the first occurrence in the whole text; a remedy whose line was
				// not added gets no link when its string is absent, and a zero-length string is
				// skipped.
				int iLinkStart = strLinkText.IndexOf(m_strLinkLabels[LinkIndex]);
				int iLinkLength = m_strLinkLabels[LinkIndex].Length;
				if (iLinkStart >= 0 && iLinkLength > 0)
				{
					// Create link objects in the LinkLabel
					m_LinkLabel_ActionList.Links.Add(iLinkStart, iLinkLength, m_strLinkLabels[LinkIndex]);
				}
			} // End: for (int LinkIndex = 0; LinkIndex < m_strLinkLabels.Length; LinkIndex++)

		} // End: private void COverloadManagementForm_Load(object sender, EventArgs e)
		// ---------------------------------------------------------------------------
		private void m_LinkLabel_ActionList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) 
		{
			// Change the mouse cursor to an hour glass
			Cursor PreviousCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			if(G.SetupControls.Visible)
			{
				G.SetupControls.Hide();
			}

			// Assume the click closes the form; only the disable-cameras branch may undo this.
			m_bOkToCloseForm = true;

			string strLinkData = (string)e.Link.LinkData;
			// Missing link data is logged and the form is closed without any action.
			if (string.IsNullOrEmpty(strLinkData))
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "e.Link.LinkData is empty in {0}", System.Reflection.MethodBase.GetCurrentMethod().Name), true);
				Close();
				return;
			}

			if (strLinkData == m_strLinkLabels[0])
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Overload management form, user selected resolution reduction"), false);

				// All VGA cameras

				for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
				{
					CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Index);
					if (Camera != null && Camera.UPnPState == CCamera._UPnPState.DetectedAndReady && Camera.ImageRes == C.Res_VGA_640_480)
					{
						// Every ready VGA camera is switched to QVGA, not just the first one
						// found.
						Camera.ImageRes = C.Res_QVGA_320_240;
					}
				}
			}
			else if (strLinkData == m_strLinkLabels[1])
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Overload management form, user selected \"Use background mode\" option"), false);

				if (G.MainForm != null)
				{
					G.MainForm.HideEvrotec();
				}
			}
			else if (strLinkData == m_strLinkLabels[2])
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Overload management form, user selected frame rate reduction"), false);

				// All 15FPS and 10FPS cameras
				for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
				{
					CCamera Camera = G.CameraMgr.CameraIndex2Camera(s8Index);
					if (Camera != null && Camera.UPnPState == CCamera._UPnPState.DetectedAndReady)
					{
						// Uses the counts from Load: if any camera runs above 10 fps, only those
						// are capped at 100 (10 fps); otherwise cameras above 5 fps are capped at
						// 50. This matches whichever line was shown.
						if (m_s8Num15FpsCams > 0)
						{
							// Set 15FPS camera to 10FPS
							if (Camera.u16FrameRateX10 > 10 * 10)
							{
								Camera.u16FrameRateX10 = 10 * 10;
							}
						}
						else if (m_s8Num10FpsCams > 0)
						{
							// Set 10FPS camera to 5FPS
							if (Camera.u16FrameRateX10 > 5 * 10)
							{
								Camera.u16FrameRateX10 = 5 * 10;
							}
						}

					}
				}
			}
			else if (strLinkData == m_strLinkLabels[3])
			{
				if (G.WindowMgr.ActiveLayoutStyleEnum == ImageLayoutStyle.SixImages)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Overload management form, user selected view change (6 to 4)"), false);
					G.MainForm.UpdateUserSelectedLayout(ImageLayoutStyle.FourImages);
				}
				else if (G.WindowMgr.ActiveLayoutStyleEnum == ImageLayoutStyle.FourImages)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Overload management form, user selected view change (4 to 1)"), false);
					G.MainForm.UpdateUserSelectedLayout(ImageLayoutStyle.OneImage);
				}
			}
			else if (strLinkData == m_strLinkLabels[4])
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Overload management form, user selected disable camera option"), false);
				CDisableCamerasForm DisableCamerasForm = new CDisableCamerasForm();
				DialogResult Result = DisableCamerasForm.ShowDialog(this);
				DisableCamerasForm.Dispose();

				// Cancelling the disable-cameras dialog keeps this form open so the user can pick
				// another remedy.
				if (Result != DialogResult.OK)
				{
					m_bOkToCloseForm = false;
				}
			}
			else if (strLinkData == m_strLinkLabels[5])
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Overload management form, user selected ignore option"), false);

				// The user didn't select any action
				m_bUserRequestedNoAction = true;
			}


			// When the form stays open, the wait cursor set above is put back; when the form
			// closes, the cursor is not restored.
			if (m_bOkToCloseForm)
			{
				Close();
			}
			else
			{
				// restore the mouse cursor
				this.Cursor = PreviousCursor;
			}


		} // End: private void m_LinkLabel_ActionList_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) 
		// ---------------------------------------------------------------------------
		private void COverloadManagementForm_Closing(object sender, CancelEventArgs e)
		{
			// Only the ignore choice keeps the overload events subscribed; any other close path
			// clears them.
			if (m_bUserRequestedNoAction == false)
			{
				// Unsubscribe from the events
				G.CameraMgr.ClearOverloadEvents();
			}
		} // End: private void COverloadManagementForm_Closing(object sender, CancelEventArgs e)
		// ---------------------------------------------------------------------------
		#endregion
		// =========================================================================	

	} // End: public class COverloadManagementForm : Form
} // End: namespace SyriRen.Evrotec
