/*
 * Shows each camera's manual alert settings in an owner-drawn list, lets the user edit them, and
 * writes the edited values back to the cameras when the user arms. Load adds one row per existing
 * camera, with the camera in the row Tag and a SubItemTags value in each cell Tag. It also builds
 * m_pcasCollection, the working copies that all cell text is drawn from. Editing clones that
 * dictionary, and on OK merges back only the entries flagged bChanged. Email status is checked at
 * load and on every validation-change event, and the setup button image blinks until the status is
 * Valid. Load subscribes to two events, and FormClosing removes both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using Syriren.Core.Attributes;
using SyriRen.Controls;
using SyriRen.Interop;
using SyriRen.Evrotec.Controls;
using RC = SyriRen.Evrotec.Properties.Resources;
using System.Globalization;

namespace SyriRen.Evrotec.Scheduler {
	public class ManualAlertPropertiesForm : Form {

        /// <summary>
        /// One edit button per camera number, indexed by that number; slot 0 stays null, so every
        /// loop over the array must skip nulls.
        /// </summary>
        private Button[] m_editButtons;
        /// <summary>
        /// Caption of every edit button; Load also measures it to set the button width.
        /// </summary>
        private string EditButtonText = string.Format(CultureInfo.InvariantCulture, "...");

        /// <summary>
        /// Horizontal padding added to the measured caption width; m_Margin_Y is the vertical inset
        /// of a button inside its row.
        /// </summary>
        private int m_Margin_X;
        private int m_Margin_Y;
        private int m_EditButtonWidth;
        private Font m_Font;
        private Font m_FontBold;
        /// <summary>
        /// Last vertical scroll position seen in DrawItem; it starts at -1, so the first paint
        /// counts as a scroll and hides every button.
        /// </summary>
        private int m_VScrollbarPos;
        /// <summary>
        /// Top of the first item drawn, recorded once; buttons whose top is above it would overlap
        /// the header, so they stay hidden.
        /// </summary>
        private int m_TopItem_Y;
        /// <summary>
        /// Created lazily, and only once email setup has been found invalid.
        /// </summary>
        private System.Timers.Timer m_Timer_WarningBlinker;
        private Bitmap m_bmpWarning;
        private Bitmap m_bmpWarningMono;

        /// <summary>
        /// Working settings keyed by camera; rows draw from here, and Arm copies changed entries
        /// from here to the cameras.
        /// </summary>
        private Dictionary<CCamera, PerCameraAlertSettings> m_pcasCollection;

        private StringFormat m_stringFormat;

        /// <summary>
        /// Fractions of the list width for columns 0 to 3; column 4 instead takes whatever width is
        /// left.
        /// </summary>
        private double[] m_DefaultColumnWidthPercentages;

        /// <summary>
        /// Row under the mouse; DrawItem and DrawSubItem draw its text in bold.
        /// </summary>
        private ListViewItem m_ListViewItemUnderMouse;

        /// <summary>
        /// Tag of the last hovered cell; the list tooltip changes only when this changes.
        /// </summary>
        private SubItemTags m_CurrentSubItemTag;

        /// <summary>
        /// Form size at the previous resize step; SizeChanged adds the width change to column 0.
        /// </summary>
        System.Drawing.Size m_SizeBeforeChange;  // used for resizing checks

        /// <summary>
        /// Kept in each cell's Tag so drawing and hover code know what a cell shows without relying
        /// on its column index.
        /// </summary>
        private enum SubItemTags { Undefined = 0, CamName, Sends, Filter, Frequency, Edit }

		#region Constructor
        public ManualAlertPropertiesForm() {
			InitializeComponent();


			m_DefaultColumnWidthPercentages = new double[] { 0.42, 0.21, 0.13, 0.13, 0.11 };

			m_stringFormat = new StringFormat();
			m_stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			m_stringFormat.FormatFlags = StringFormatFlags.NoWrap;

			m_Font = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.Pixel);
			m_FontBold = new Font("Tahoma", 11, FontStyle.Bold, GraphicsUnit.Pixel);

			this.Icon = MyBitmaps.CommandCenterIcon;

			// The buttons belong to the form, not to the list view, so DrawSubItem must add the
			// list's location to cell coordinates; each stays hidden until its cell is drawn and
			// found fully visible.
			m_editButtons = new Button[C.s8MaxSyriRenCams + 1];   // create 1 per camera, PLUS ONE for 0th [not used]
			for (int i = 1; i <= C.s8MaxSyriRenCams; i++) {
				Button btn = m_editButtons[i] = new Button();
				btn.Click += this.EditButton_Click;

				btn.UseVisualStyleBackColor = true;
				btn.TextAlign = ContentAlignment.BottomCenter;
				btn.Text = EditButtonText;
				btn.ForeColor = Color.Black;

				m_ToolTip.SetToolTip(btn, SchedulerResources.EventPropertiesForm_Tooltip_EditAlertSettingsForThisCamera);

				this.Controls.Add(btn);
				btn.Hide();
			}

			// -1 marks "not yet seen", so DrawItem always records both values on the first paint.
			m_VScrollbarPos = -1;
			m_TopItem_Y = -1;

			// for email not completed warning
			m_bmpWarning = null;
			m_bmpWarningMono = null;
		}
		#endregion

		private void ManualAlertPropertiesForm_Load(object sender, EventArgs e) {
			// Removes the sample rows that the designer loads from resources before the real
			// camera rows are added.
			m_ListView.Items.Clear();

			m_Margin_X = 10;
			m_Margin_Y = 1;

			m_ListView.Columns[0].Width = DefaultColumnWidth(0);
			m_ListView.Columns[1].Width = DefaultColumnWidth(1);
			m_ListView.Columns[2].Width = DefaultColumnWidth(2);
			m_ListView.Columns[3].Width = DefaultColumnWidth(3);
			// Column 4 gets the remainder minus 1 pixel; for a list 600 wide, columns 0 to 3 get
			// 252, 126, 78 and 78, so column 4 gets 600 - 534 - 1 = 65.
			m_ListView.Columns[4].Width = m_ListView.Width - m_ListView.Columns[0].Width - m_ListView.Columns[1].Width - m_ListView.Columns[2].Width
				- m_ListView.Columns[3].Width - 1;

			// Button width is the caption width plus m_Margin_X.
			using (Graphics gMeasure = CreateGraphics()) {
				m_EditButtonWidth = (int) gMeasure.MeasureString(EditButtonText, Font).Width + m_Margin_X;
			}

			// Add all the cameras to the list
			for (sbyte s8CamNum = 1; s8CamNum <= C.s8MaxSyriRenCams; ++s8CamNum) {
				// A camera number without a camera returns null, so it gets no row and its button
				// keeps a null Tag.
				CCamera camera = G.CameraMgr.CameraNumber2Camera(s8CamNum);
				if (camera != null) {
					m_editButtons[s8CamNum].Tag = camera;

					string strText = String.Format( CultureInfo.CurrentCulture,
                        SchedulerResources.CamNumAndName_ShortFormat,
                        camera.s8CameraNumber, camera.strAssignedName );
					// Cells are added in column order (name, action, minimum motion, frequency,
					// edit) with empty text, because DrawSubItem renders their text from
					// m_pcasCollection.
					ListViewItem lvi = m_ListView.Items.Add(strText);
					lvi.Tag = camera;
					lvi.SubItems[0].Tag = SubItemTags.CamName;

					strText = "";
					ListViewItem.ListViewSubItem lvsi_sends = lvi.SubItems.Add(strText);
					lvsi_sends.Tag = SubItemTags.Sends;

					ListViewItem.ListViewSubItem lvsi_minMotion = lvi.SubItems.Add(strText);
					lvsi_minMotion.Tag = SubItemTags.Filter;

					ListViewItem.ListViewSubItem lvsi_maxFrequency = lvi.SubItems.Add(strText);
					lvsi_maxFrequency.Tag = SubItemTags.Frequency;

					ListViewItem.ListViewSubItem lvsi_edit = lvi.SubItems.Add(strText);
					lvsi_edit.Tag = SubItemTags.Edit;
				}
			}

            // Clamped to the spin box Maximum (60 in the designer), since setting Value above
            // Maximum throws; a stored delay of 90 minutes shows as 60.
            m_NumericUpDown_ExitDelay.Value = (decimal) Math.Min(G.MainForm.AlertArmExitDelay.TotalMinutes, (double) m_NumericUpDown_ExitDelay.Maximum);

			// Subscribed before the first check so later validation changes update the warning.
			G.Mail.OnEmailValidationStateChanged += Mail_OnEmailValidationStateChanged;
            // Closes the form when authorization expires while setup options are protected.
            G.Password.PasswordAuthorizationExpired += new EventHandler(PasswordAuthorizationExpired);
			
			// If setup is incomplete, the email configuration dialog opens at once, and cancelling
			// it closes this form.
			if (! CheckEmailSetupStatus()) {
				// pop open email configuration if alerts enabled and not completed
				using (EmailConfigurationForm ecf = new EmailConfigurationForm()) {
					ecf.ShowFormRequest(this); // will open modally
					if (ecf.DialogResult == DialogResult.Cancel) {
						Close();
					}
				}
			}

			// For now, put in placeholders since we haven't read the schedule, yet

			m_pcasCollection = new Dictionary<CCamera, PerCameraAlertSettings>();

			for (sbyte s8CameraNumber = 1; s8CameraNumber <= C.s8MaxSyriRenCams; ++s8CameraNumber) {
				CCamera camera = G.CameraMgr.CameraNumber2Camera(s8CameraNumber);
				if (camera != null) {
					// Seeded from the camera's current manual values, so cancelling this form
					// leaves the cameras unchanged.
					PerCameraAlertSettings pcas = new PerCameraAlertSettings( camera, null, camera.AlertAction_Manual, camera.MinMotionForEmail_Manual, camera.MaxFrequencyForEmail_Manual, true );
					m_pcasCollection.Add(camera, pcas);
				}
			}

			// Sets the list width to the client width minus an equal margin on both sides.
			CheckListViewWidthAndColumnWidths();
		}

		/// <summary>
		/// The cast truncates; 600 * 0.21 = 126.
		/// </summary>
		int DefaultColumnWidth(int colIndex) {
			return (int) (m_ListView.Width * m_DefaultColumnWidthPercentages[colIndex]);
		}

		void PasswordAuthorizationExpired(object sender, EventArgs e) {
			if (G.Password.AccessControlObject.ProtectSetupOptions)
				Close();
		}

		/// <summary>
		/// Read live from the spin box, so the value is whatever is showing at the moment it is
		/// read.
		/// </summary>
		public TimeSpan ArmingDelay {
			get {
				return TimeSpan.FromMinutes( (double) m_NumericUpDown_ExitDelay.Value );
			}
		}

		void Mail_OnEmailValidationStateChanged(object sender, EventArgs e) {
			CheckEmailSetupStatus();
		}

		/// <summary>
		/// Returns true only when ValidateEmailValues reports Valid for alert recipients. Otherwise
		/// it creates the timer and loads both bitmaps once, starts the blinking and sets a tooltip
		/// that asks for setup. When valid, it stops the timer, clears the button image and sets
		/// the view/edit tooltip.
		/// </summary>
		bool CheckEmailSetupStatus() {
			Boolean bool_emailSetupIsComplete = false;

			var emailRet = G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true);
			if (emailRet != CMail.EmailSetupResult.NoErrors) {
				if (m_Timer_WarningBlinker == null) {
					m_Timer_WarningBlinker = new System.Timers.Timer();
					m_Timer_WarningBlinker.Interval = 400;
					m_Timer_WarningBlinker.AutoReset = true;
					// Raises Elapsed on the UI thread, which the handler needs because it changes
					// a control's Image.
					m_Timer_WarningBlinker.SynchronizingObject = this; // synched w/ main thread
					m_Timer_WarningBlinker.Elapsed += m_WarningBlinkTimer_Elapsed;

					// NOTE:  They won't be loaded if the tooltip was already set at the call below, because this call causes GenerateToolTip to be called
					// immediately for this control, which then causes it to call the child control Tooltip settings, but since those controls are not
					// instantiated yet, they fail.  Thus, we need to load them first.
					if (m_bmpWarning == null) {
						m_bmpWarning = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.WarningHS.png");
					}
					if (m_bmpWarningMono == null) {
						m_bmpWarningMono = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.WarningHS_Mono.png");
					}

					
				}

				m_Timer_WarningBlinker.Enabled = true;
				

				m_ToolTip.SetToolTip(m_Button_EmailSetup, SchedulerResources.Tooltip_EmailSetupNotComplete_ClickToSetup);

				return bool_emailSetupIsComplete;
			}

			bool_emailSetupIsComplete = true; // it was valid 

			if (m_Timer_WarningBlinker != null)
				m_Timer_WarningBlinker.Enabled = false;

			// Cleared here because the timer may have stopped on either bitmap.
			m_Button_EmailSetup.Image = null;

			m_ToolTip.SetToolTip(m_Button_EmailSetup, SchedulerResources.Tooltip_ClickToViewOrEditEmailSetup);

			return bool_emailSetupIsComplete;
		}

		void m_WarningBlinkTimer_Elapsed(object sender, ElapsedEventArgs e) {
			// Alternates the two bitmaps every 400 ms; on the first tick the Image is null, so the
			// colour bitmap is shown first.
			if (m_Button_EmailSetup.Image == m_bmpWarning) {
				m_Button_EmailSetup.Image = m_bmpWarningMono;
			}
			else {
				m_Button_EmailSetup.Image = m_bmpWarning; // whichever it is, flip it
			}
		}

		private void m_ListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e) {
			Graphics g = e.Graphics;

			e.DrawBackground();

			int xOffset = 0;

			// Columns 0 and 1 are left aligned with a 2 px inset; the other columns are centred.
			switch (e.ColumnIndex) {
				case 0:
				case 1:
					xOffset = 2;
					break;

				default:
					xOffset = GetXOffsetForCentering(e.Bounds.Width, e.Header.Text, m_Font, g);
					break;
			}

			if (xOffset < 2)
				xOffset = 2;   // allow room for vscrollbar at rhs

			{
				// Drawn 2 px below the top, with ellipsis trimming on a single line.
				RectangleF rect = new RectangleF(e.Bounds.Left + xOffset, e.Bounds.Top + 2, e.Bounds.Width - xOffset, e.Bounds.Height - 2);
				g.DrawString(e.Header.Text, m_Font, Brushes.Black, rect, m_stringFormat);
			}
		}

		private void m_ListView_DrawItem(object sender, DrawListViewItemEventArgs e) {
			// has the scrollbar moved
			SyriRen.Interop.User32.SCROLLINFO info;
			info = new SyriRen.Interop.User32.SCROLLINFO();
			info.cbSize = Marshal.SizeOf(info);
			info.fMask = User32.ScrollInfoMask.SIF_ALL;
			// Any change of scroll position hides all edit buttons, since as form children they do
			// not scroll with the rows; DrawSubItem then shows again those whose cells are fully
			// visible.
			User32.GetScrollInfo(m_ListView.Handle, (int) User32.ScrollBarType.SB_VERT, ref info);
			if (info.nPos != m_VScrollbarPos) {
				// scrollbar moved
				m_VScrollbarPos = info.nPos;
				HideAllEditButtons(); // turn them all off
			}

			Graphics g = e.Graphics;
			ListViewItem lvi = e.Item;
			int nLeftMargin = 2;

			// DRAW TEXT ITSELF
			RectangleF rectCamName = new RectangleF(e.Bounds.X + nLeftMargin, e.Bounds.Y,
						m_ListView.Columns[0].Width - nLeftMargin, e.Bounds.Height);
			if (lvi == m_ListViewItemUnderMouse)
				g.DrawString(lvi.Text, m_FontBold, Brushes.Black, rectCamName, m_stringFormat);
			else
				g.DrawString(lvi.Text, m_Font, Brushes.Black, rectCamName, m_stringFormat);

			// save the actual top Y if it's the first item
			if (m_TopItem_Y < 0)
				m_TopItem_Y = e.Bounds.Top;
		}

		private void m_ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e) {
			// Column 0 text is drawn by DrawItem.
			if (e.ColumnIndex == 0) {
				return; // return early
			}

			ListViewItem.ListViewSubItem lvsi = e.SubItem;

			CCamera cam = (CCamera) e.Item.Tag;

			PerCameraAlertSettings pcas;
			// Rows without a camera or without a settings entry draw no cells.
			if ( cam == null || ! m_pcasCollection.TryGetValue( cam, out pcas) )
				return; // return early

			{
				string strDrawMe = "";

				if ((SubItemTags)lvsi.Tag == SubItemTags.Sends) {
					// The action text is the enum value's description, looked up through the
					// resource manager.
					strDrawMe = EnumAttributeHelper.GetDescription(pcas.AlertAction, SyriRen.Evrotec.Properties.Resources.ResourceManager);
				}
				else if ((SubItemTags)lvsi.Tag == SubItemTags.Filter) {
					// The minimum motion is shown in seconds and the maximum frequency in minutes,
					// each passed through a localized format string.
					strDrawMe = String.Format(CultureInfo.CurrentCulture,
                        SchedulerResources.MinMotion_F0_Sec,
                        pcas.MinMotion.TotalSeconds);
				}
				else if ((SubItemTags)lvsi.Tag == SubItemTags.Frequency) {
					strDrawMe = String.Format(CultureInfo.CurrentCulture,
                        SchedulerResources.MaxFreq_F0_Min,
                        pcas.MaxFreq.TotalMinutes);
				}
				else if ((SubItemTags)lvsi.Tag == SubItemTags.Edit) {
					try {
						// The edit button is a real control positioned over the cell, so WinForms moves, sizes, shows and hides it
						// together with vscroll and size changes.
						Button btnEdit = m_editButtons[cam.s8CameraNumber];
						if (btnEdit != null) {
							// Height is the first row's height minus 2 * m_Margin_Y; a row 18 high
							// gives a button 16 high.
							btnEdit.Size = new System.Drawing.Size(m_EditButtonWidth, m_ListView.GetItemRect(0).Height - 2 * m_Margin_Y);

							// Centred in the cell: with cell X 500, cell width 60 and button width
							// 30, the button goes at 500 + 30 - 15 = 515, then it is offset into
							// form coordinates.
							Point p = new Point(lvsi.Bounds.X + lvsi.Bounds.Width / 2 - btnEdit.Width / 2, lvsi.Bounds.Y + m_Margin_Y + 1);
							p.Offset(m_ListView.Location);
							btnEdit.Location = p;

							// Gap from the button's right edge to the list's right edge; zero or
							// less means the button would stick out past the list.
							var iRight = m_ListView.Location.X + m_ListView.Width - btnEdit.Location.X - btnEdit.Width;

							// Have to make sure it is showable, but if it is clipped, do not show it...
							if (btnEdit.Location.Y + btnEdit.Height <= m_ListView.Location.Y + m_ListView.Height
								&& btnEdit.Location.Y >= m_TopItem_Y + m_ListView.Location.Y	// top not cut off
								&& iRight > 0 ) // ! should not show, but could due to resize where we can't control things -- at least avoid crash
								{
								btnEdit.Show();
								btnEdit.BringToFront();
							}
							else {
								btnEdit.Hide();
							}
						}
					}
					catch (System.Exception) {
						// ignore
					}
				}

				// Now draw subitem text, if it has any (except rendering of an edit button for the manual entry)
				if (strDrawMe.Length > 0) {
					Graphics g = e.Graphics;
					int xOffset = 0;
					// Centring measures against e.Bounds.Width; the action column stays left
					// aligned at 2 px.
					if ((SubItemTags)lvsi.Tag != SubItemTags.Sends)
						xOffset = GetXOffsetForCentering(e.Bounds.Width, strDrawMe, m_Font, g);
					if (xOffset < 2)
						xOffset = 2;
					RectangleF rect = new RectangleF(lvsi.Bounds.Left + xOffset, lvsi.Bounds.Top, lvsi.Bounds.Width - xOffset, lvsi.Bounds.Height);
					var lviMe = e.Item;
					if (lviMe == m_ListViewItemUnderMouse)
						g.DrawString(strDrawMe, m_FontBold, Brushes.Black, rect, m_stringFormat);
					else
						g.DrawString(strDrawMe, m_Font, Brushes.Black, rect, m_stringFormat);
				}
			}
		}

		/// <summary>
		/// With a cell 100 wide and text 40 wide, the offset is 30; text wider than the cell gives
		/// 0.
		/// </summary>
		int GetXOffsetForCentering(int CellWidth, string text, Font font, Graphics g) {
			SizeF sizeText = g.MeasureString(text, font);
			float fXOffset = ((float) CellWidth - sizeText.Width) / 2;
			if (fXOffset < 0)
				fXOffset = 0;
			return (int) fXOffset;
		}

		void EditButton_Click(object sender, EventArgs e) {
			Button btn = (Button) sender;

			// The Tag is set in Load, but only for camera numbers that have a camera.
			CCamera camera = (CCamera) btn.Tag;
			EditCameraSettings(camera);
		}

		/// <summary>
		/// The dialog receives clones of every entry, so cancelling discards all of its changes. On
		/// OK, only clones flagged bChanged replace the originals, and the list is repainted in
		/// either case.
		/// </summary>
		private void EditCameraSettings(CCamera camera) {

			Dictionary<CCamera, PerCameraAlertSettings> dictionary = new Dictionary<CCamera, PerCameraAlertSettings>();

			foreach (PerCameraAlertSettings pcas in m_pcasCollection.Values) {
				PerCameraAlertSettings pcas_New = new PerCameraAlertSettings(pcas); // clone
				dictionary.Add(pcas_New.Camera, pcas_New);
			}

			using (CameraAlertProperties cap = new CameraAlertProperties(camera, dictionary)) {
				DialogResult dr = cap.ShowDialog(this);
				if (dr == DialogResult.OK) {
					// may have updated this PCAS
					foreach (PerCameraAlertSettings pcas in dictionary.Values) {
						if (pcas != null && pcas.Camera != null && pcas.bChanged) {
							// Remove then Add replaces the stored value for that camera.
							m_pcasCollection.Remove(pcas.Camera);
							m_pcasCollection.Add(pcas.Camera, pcas);
						}
					}
				}

				m_ListView.Invalidate();
			}
		}

		/// <summary>
		/// Steps run in this order: scan for an action (and give such cameras a full-screen motion
		/// rectangle), check email, check that an action exists, copy changed values to the
		/// cameras, store the exit delay, then close with OK. The rectangle is set even when a
		/// later check refuses to arm.
		/// </summary>
		private void m_Button_Arm_Click(object sender, EventArgs e) {

			// First, check to see if at least one PCAS has a real event alert set...
			// Also assure each has a motion rect, if selected

			Boolean bHasAtLeastOnePCAS = false;

			foreach (PerCameraAlertSettings pcas in m_pcasCollection.Values) {
				// Undefined counts as no action for the "at least one" check.
				if (pcas != null && pcas.AlertAction != CCamera.AlertActions.DoNothing) {
					bHasAtLeastOnePCAS = true;
					if (pcas.Camera != null && pcas.Camera.s8NumMotDetRects < 1)
						pcas.Camera.MD_SetFullScreenRect(); // ensure at least 1 rect
				}
			}

			// Now -- the email must be valid!
			var emailRet = G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true);
			if (emailRet != CMail.EmailSetupResult.NoErrors) {
				MessageBox.Show(this, SchedulerResources.ManualAlertPropertiesForm_CompleteEmailSetupBeforeTryingToArmAlerts,
					SchedulerResources.ManualAlertPropertiesForm_EmailSetupIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				return; // return early, DO NOT CLOSE the form
			}

			if (!bHasAtLeastOnePCAS) {
				MessageBox.Show(this, SchedulerResources.ManualAlertPropertiesForm_SelectAnActionBeforeArming,
					SchedulerResources.ManualAlertPropertiesForm_NoActionSelected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				return; // return early, DO NOT CLOSE the form
			}

			// If we get here, we are going to arm...

			// First, move the values back...
			foreach (PerCameraAlertSettings pcas in m_pcasCollection.Values) {
				// Only entries flagged bChanged are written; if setting the action throws, minimum
				// motion and frequency are still written.
				if (pcas != null && pcas.bChanged) {
					try {
						pcas.Camera.AlertAction_Manual = pcas.AlertAction;
					}
					catch {
					}
					pcas.Camera.MinMotionForEmail_Manual = pcas.MinMotion;
					pcas.Camera.MaxFrequencyForEmail_Manual = pcas.MaxFreq;
				}
			}

            // Saved so the next time this form opens, it starts with this delay.
            G.MainForm.AlertArmExitDelay = System.TimeSpan.FromMinutes((double)m_NumericUpDown_ExitDelay.Value);

            DialogResult = DialogResult.OK;
			Close();

		}

		private void m_Button_Cancel_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// This handler does not recheck the status itself; the warning updates only through
		/// OnEmailValidationStateChanged.
		/// </summary>
		private void m_Button_EmailSetup_Click(object sender, EventArgs e) {
			using (EmailConfigurationForm ecf = new EmailConfigurationForm()) {
				ecf.ShowFormRequest( this );
			}
		}

		/// <summary>
		/// With OneClick activation, a single click on a row opens the editor for that row's
		/// camera.
		/// </summary>
		private void m_ListView_ItemActivate(object sender, EventArgs e) {
			ListView lv = (ListView) sender;
			if (lv.SelectedItems.Count > 0) {
				ListViewItem lvi = lv.SelectedItems[0];
				CCamera camera = (CCamera) lvi.Tag;
                EditCameraSettings(camera);
			}
		}

		private void m_ListView_MouseMove(object sender, MouseEventArgs e) {
			ListViewItem lviUnderMouse = null;
			ListViewItem.ListViewSubItem lvsiUnderMouse = null;

			// Points within 40 pixels of the list's right edge count as over no row.
			if (e.X < m_ListView.Width - 40) {
				foreach (ListViewItem lvi in m_ListView.Items) {
					lvsiUnderMouse = lvi.GetSubItemAt(e.X, e.Y);
					if (lvsiUnderMouse != null) {
						lviUnderMouse = lvi;
						break;
					}
				}
			}

			// Repaints only when the hovered row changes, which moves the bold text.
			if (m_ListViewItemUnderMouse != lviUnderMouse) {
				m_ListViewItemUnderMouse = lviUnderMouse;
				m_ListView.Invalidate();
			}

			// The name and edit cells set an empty tooltip.
			if (lvsiUnderMouse != null && lvsiUnderMouse.Tag != null && (SubItemTags)lvsiUnderMouse.Tag != m_CurrentSubItemTag) {
				m_CurrentSubItemTag = (SubItemTags)lvsiUnderMouse.Tag;

				// set up the new tooltip
				string tooltip = "";
				switch ((SubItemTags)lvsiUnderMouse.Tag) {
					case SubItemTags.Sends:
                        tooltip = SchedulerResources.Tooltip_ActionExplanation;
						break;
					case SubItemTags.Filter:
                        tooltip = SchedulerResources.Tooltip_MinMotionExplanation;
						break;
					case SubItemTags.Frequency:
                        tooltip = SchedulerResources.Tooltip_MaxFrequencyExplanation;
						break;
				}
				m_ToolTip.SetToolTip(m_ListView, tooltip);
			}
		}

		private void ManualAlertPropertiesForm_Activated(object sender, EventArgs e) {
			// only one of these up at a time
			G.MainForm.FormForHelp = this;
		}

		private void ManualAlertPropertiesForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Delegates compare equal by target and method, so a new EventHandler removes the
            // earlier subscription.
            G.Password.PasswordAuthorizationExpired -= new EventHandler(PasswordAuthorizationExpired);
			G.Mail.OnEmailValidationStateChanged -= Mail_OnEmailValidationStateChanged;
		}

		private void ManualAlertPropertiesForm_ResizeBegin(object sender, EventArgs e) {
			m_SizeBeforeChange = this.Size;
		}

		private void ManualAlertPropertiesForm_SizeChanged(object sender, EventArgs e) {
			// Widening the form by 50 px widens column 0 by 50 px, and shrinking it narrows column
			// 0 by the same amount.
			Size deltaFormSize = (sender as Form).Size - m_SizeBeforeChange;
			m_SizeBeforeChange = this.Size;

			// Keep this simple.  As long as the width doesn't shrink, we are ok.
			m_ListView.Columns[0].Width = m_ListView.Columns[0].Width + deltaFormSize.Width;
		}

		void CheckListViewWidthAndColumnWidths() {
			int nWidthDesired = ClientSize.Width - 2 * m_ListView.Location.X;
			m_ListView.Width = nWidthDesired;
		}

		void HideAllEditButtons() {
			// Skips null entries, including slot 0.
			foreach (Button b in m_editButtons) {
				if (b != null)
					b.Hide();
			}
		}

		private void m_ListView_MouseLeave(object sender, EventArgs e) {
			// Clears the bold row when the mouse leaves the list.
			m_ListViewItemUnderMouse = null;
			m_ListView.Invalidate();
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			if (disposing) {
				if (m_Timer_WarningBlinker != null)
					m_Timer_WarningBlinker.Dispose();
				if (m_Font != null)
					m_Font.Dispose();
				if (m_FontBold != null)
					m_FontBold.Dispose();
				if (m_stringFormat != null)
					m_stringFormat.Dispose();
				if (m_bmpWarning != null)
					m_bmpWarning.Dispose();
				if (m_bmpWarningMono != null)
					m_bmpWarningMono.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: OwnerDraw routes all list painting to the three Draw handlers, the exit
		/// delay is capped at 60, and the sample rows set here are replaced in Load.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualAlertPropertiesForm));
			this.m_Label_SetManualAlertActions = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.m_NumericUpDown_ExitDelay = new System.Windows.Forms.NumericUpDown();
			this.m_Label_ExitDelay = new System.Windows.Forms.Label();
			this.m_Label_Min = new System.Windows.Forms.Label();
			this.m_Button_EmailSetup = new System.Windows.Forms.Button();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Button_Arm = new System.Windows.Forms.Button();
			this.m_tableLayoutPanel_BottomButtons = new System.Windows.Forms.TableLayoutPanel();
			this.m_Button_Cancel = new System.Windows.Forms.Button();
			this.divider1 = new SyriRen.Controls.Divider();
			this.m_ListView = new SyriRen.Evrotec.Controls.DoubleBufferedListView();
			this.m_ColumnHeader_Camera = new System.Windows.Forms.ColumnHeader();
			this.m_ColumnHeader_Send = new System.Windows.Forms.ColumnHeader();
			this.m_ColumnHeader_Filter = new System.Windows.Forms.ColumnHeader();
			this.m_ColumnHeader_Frequency = new System.Windows.Forms.ColumnHeader();
			this.m_ColumnHeader_Edit = new System.Windows.Forms.ColumnHeader();
			this.m_divider_top = new SyriRen.Controls.Divider();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_ExitDelay)).BeginInit();
			this.m_tableLayoutPanel_BottomButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Label_SetManualAlertActions
			// 
			resources.ApplyResources(this.m_Label_SetManualAlertActions, "m_Label_SetManualAlertActions");
			this.m_Label_SetManualAlertActions.Name = "m_Label_SetManualAlertActions";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_NumericUpDown_ExitDelay
			// 
			resources.ApplyResources(this.m_NumericUpDown_ExitDelay, "m_NumericUpDown_ExitDelay");
			this.m_NumericUpDown_ExitDelay.Maximum = new decimal(new int[] {
				60,
				0,
				0,
				0});
			this.m_NumericUpDown_ExitDelay.Name = "m_NumericUpDown_ExitDelay";
			this.m_ToolTip.SetToolTip(this.m_NumericUpDown_ExitDelay, resources.GetString("m_NumericUpDown_ExitDelay.ToolTip"));
			// 
			// m_Label_ExitDelay
			// 
			resources.ApplyResources(this.m_Label_ExitDelay, "m_Label_ExitDelay");
			this.m_Label_ExitDelay.Name = "m_Label_ExitDelay";
			// 
			// m_Label_Min
			// 
			resources.ApplyResources(this.m_Label_Min, "m_Label_Min");
			this.m_Label_Min.Name = "m_Label_Min";
			// 
			// m_Button_EmailSetup
			// 
			resources.ApplyResources(this.m_Button_EmailSetup, "m_Button_EmailSetup");
			this.m_Button_EmailSetup.Name = "m_Button_EmailSetup";
			this.m_ToolTip.SetToolTip(this.m_Button_EmailSetup, resources.GetString("m_Button_EmailSetup.ToolTip"));
			this.m_Button_EmailSetup.UseVisualStyleBackColor = true;
			this.m_Button_EmailSetup.Click += new System.EventHandler(this.m_Button_EmailSetup_Click);
			// 
			// m_ToolTip
			// 
			this.m_ToolTip.AutomaticDelay = 0;
			this.m_ToolTip.AutoPopDelay = 0;
			this.m_ToolTip.InitialDelay = 1500;
			this.m_ToolTip.ReshowDelay = 100;
			// 
			// m_Button_Arm
			// 
			resources.ApplyResources(this.m_Button_Arm, "m_Button_Arm");
			this.m_Button_Arm.Name = "m_Button_Arm";
			this.m_ToolTip.SetToolTip(this.m_Button_Arm, resources.GetString("m_Button_Arm.ToolTip"));
			this.m_Button_Arm.UseVisualStyleBackColor = true;
			this.m_Button_Arm.Click += new System.EventHandler(this.m_Button_Arm_Click);
			// 
			// m_tableLayoutPanel_BottomButtons
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_BottomButtons, "m_tableLayoutPanel_BottomButtons");
			this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Label_ExitDelay, 2, 0);
			this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_NumericUpDown_ExitDelay, 3, 0);
			this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Label_Min, 4, 0);
			this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_EmailSetup, 0, 0);
			this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Arm, 6, 0);
			this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Cancel, 7, 0);
			this.m_tableLayoutPanel_BottomButtons.Name = "m_tableLayoutPanel_BottomButtons";
			// 
			// m_Button_Cancel
			// 
			resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
			this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_Button_Cancel.Name = "m_Button_Cancel";
			this.m_Button_Cancel.UseVisualStyleBackColor = true;
			this.m_Button_Cancel.Click += new System.EventHandler(this.m_Button_Cancel_Click);
			// 
			// divider1
			// 
			resources.ApplyResources(this.divider1, "divider1");
			this.divider1.Name = "divider1";
			// 
			// m_ListView
			// 
			this.m_ListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
			resources.ApplyResources(this.m_ListView, "m_ListView");
			this.m_ListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.m_ColumnHeader_Camera,
				this.m_ColumnHeader_Send,
				this.m_ColumnHeader_Filter,
				this.m_ColumnHeader_Frequency,
				this.m_ColumnHeader_Edit});
			this.m_ListView.FullRowSelect = true;
			this.m_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_ListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items"))),
				((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items1"))),
				((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items2"))),
				((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items3"))),
				((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items4"))),
				((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items5")))});
			this.m_ListView.MultiSelect = false;
			this.m_ListView.Name = "m_ListView";
			this.m_ListView.OwnerDraw = true;
			this.m_ListView.SmallImageList = this.imageList1;
			this.m_ToolTip.SetToolTip(this.m_ListView, resources.GetString("m_ListView.ToolTip"));
			this.m_ListView.UseCompatibleStateImageBehavior = false;
			this.m_ListView.View = System.Windows.Forms.View.Details;
			this.m_ListView.ItemActivate += new System.EventHandler(this.m_ListView_ItemActivate);
			this.m_ListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.m_ListView_DrawItem);
			this.m_ListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.m_ListView_DrawSubItem);
			this.m_ListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_ListView_MouseMove);
			this.m_ListView.MouseLeave += new System.EventHandler(this.m_ListView_MouseLeave);
			this.m_ListView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.m_ListView_DrawColumnHeader);
			// 
			// m_ColumnHeader_Camera
			// 
			resources.ApplyResources(this.m_ColumnHeader_Camera, "m_ColumnHeader_Camera");
			// 
			// m_ColumnHeader_Send
			// 
			resources.ApplyResources(this.m_ColumnHeader_Send, "m_ColumnHeader_Send");
			// 
			// m_ColumnHeader_Filter
			// 
			resources.ApplyResources(this.m_ColumnHeader_Filter, "m_ColumnHeader_Filter");
			// 
			// m_ColumnHeader_Frequency
			// 
			resources.ApplyResources(this.m_ColumnHeader_Frequency, "m_ColumnHeader_Frequency");
			// 
			// m_ColumnHeader_Edit
			// 
			resources.ApplyResources(this.m_ColumnHeader_Edit, "m_ColumnHeader_Edit");
			// 
			// m_divider_top
			// 
			resources.ApplyResources(this.m_divider_top, "m_divider_top");
			this.m_divider_top.Name = "m_divider_top";
			// 
			// ManualAlertPropertiesForm
			// 
			this.AcceptButton = this.m_Button_Arm;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_Button_Cancel;
			this.Controls.Add(this.m_tableLayoutPanel_BottomButtons);
			this.Controls.Add(this.divider1);
			this.Controls.Add(this.m_ListView);
			this.Controls.Add(this.m_Label_SetManualAlertActions);
			this.Controls.Add(this.m_divider_top);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManualAlertPropertiesForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResizeBegin += new System.EventHandler(this.ManualAlertPropertiesForm_ResizeBegin);
			this.SizeChanged += new System.EventHandler(this.ManualAlertPropertiesForm_SizeChanged);
			this.Activated += new System.EventHandler(this.ManualAlertPropertiesForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ManualAlertPropertiesForm_FormClosing);
			this.Load += new System.EventHandler(this.ManualAlertPropertiesForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_ExitDelay)).EndInit();
			this.m_tableLayoutPanel_BottomButtons.ResumeLayout(false);
			this.m_tableLayoutPanel_BottomButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private SyriRen.Controls.Divider m_divider_top;
		private System.Windows.Forms.Label m_Label_SetManualAlertActions;
		/// <summary>
		/// The list control whose rows, cells and headers are all painted by this form's Draw
		/// handlers.
		/// </summary>
		private SyriRen.Evrotec.Controls.DoubleBufferedListView m_ListView;
		private System.Windows.Forms.NumericUpDown m_NumericUpDown_ExitDelay;
		private System.Windows.Forms.Label m_Label_ExitDelay;
		private System.Windows.Forms.Label m_Label_Min;
		private System.Windows.Forms.ColumnHeader m_ColumnHeader_Camera;
		private System.Windows.Forms.ColumnHeader m_ColumnHeader_Send;
		private System.Windows.Forms.ColumnHeader m_ColumnHeader_Filter;
		private System.Windows.Forms.ColumnHeader m_ColumnHeader_Frequency;
		private System.Windows.Forms.ColumnHeader m_ColumnHeader_Edit;
		private System.Windows.Forms.Button m_Button_EmailSetup;
		private SyriRen.Controls.Divider divider1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_BottomButtons;
		private System.Windows.Forms.Button m_Button_Cancel;
		private System.Windows.Forms.Button m_Button_Arm;

		#endregion
	}
}
