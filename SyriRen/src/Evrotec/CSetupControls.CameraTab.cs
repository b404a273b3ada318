/*
 * Runs the camera tab of the setup form. It shows or hides the LED and illumination controls for
 * each camera model and firmware. It fills and selects the resolution, frame rate, bit rate and
 * illumination combo boxes, and writes the user's choices back to m_SelectedCamera. Combo
 * selections go into working fields ending in _Wkg. ApplyIsNeeded_CameraTab compares those fields
 * with the camera, and ApplyChanges_CameraTab copies over what differs, then reloads the combos
 * from the camera. The bit-rate list depends on the resolution: choosing a resolution rebuilds the
 * list from the VGA or QVGA array and reselects the rate remembered for that group. Name, flip,
 * mirror, auto brightness, text color and text position are written to the camera as soon as they
 * change, with no Apply step.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using SyriRen.Controls;
using SyriRen.Logging;

namespace SyriRen.Evrotec {
	public partial class CSetupControls : System.Windows.Forms.Form {

		#region Private Methods
		/// <summary>
		/// Sets the visibility, enabled state and checked state of the LED and illumination
		/// controls for the given model, then relabels the motion-LED checkbox. It reads
		/// m_SelectedCamera without a null check, so a camera must be selected first. Device types
		/// not named in a switch leave those controls as they were.
		/// </summary>
		private void UpdateControlsDependingOnCameraType(FirmwareDeviceType deviceType, System.Version firmwareVersion) {
			switch (deviceType) {
			case FirmwareDeviceType.SyriRenStandardCamera:
			case FirmwareDeviceType.SyriRenStandardPoECamera:
			case FirmwareDeviceType.SyriRenGoldenCamera:
				// System.Version compares the minor part as an integer, so 1.60 passes (60 ≥ 54)
				// and 1.9 fails (9 < 54). On failure the label explains why the checkbox is
				// disabled.
				if (firmwareVersion >= new System.Version(1, 54)) {
					m_CheckBox_EnableStatusLEDs.Enabled = true;
					m_Label_WhyStatusLEDsDisabled.Visible = false;
				} else {
					m_Label_WhyStatusLEDsDisabled.Text = SyriRen.Evrotec.Properties.Resources.SetupControls_FeatureRequiresNewerFirmware;
					m_CheckBox_EnableStatusLEDs.Enabled = false;
					m_Label_WhyStatusLEDsDisabled.Visible = true;
				}
				m_CheckBox_EnableStatusLEDs.Visible = true;
				m_CheckBox_EnableStatusLEDs.Checked = m_SelectedCamera.bEnableStatusLEDs;

				m_CheckBox_EnableMotionLED.Visible = true;
				m_CheckBox_EnableMotionLED.Enabled = true;
				m_CheckBox_EnableMotionLED.Checked = m_SelectedCamera.bEnableMotionLED;

				m_Label_IlluminationMode.Visible = false;
				m_ComboBox_IlluminationMode.Visible = false;
				break;
			case FirmwareDeviceType.SyriRenOutdoorCamera:
				// Models without status LEDs get the checkbox hidden, disabled and unchecked.
				// Because it is disabled, ApplyIsNeeded_CameraTab and ApplyChanges_CameraTab
				// ignore it.
				m_CheckBox_EnableStatusLEDs.Visible = false;
				m_CheckBox_EnableStatusLEDs.Enabled = false;
				m_CheckBox_EnableStatusLEDs.Checked = false;

				m_CheckBox_EnableMotionLED.Visible = true;
				m_CheckBox_EnableMotionLED.Enabled = true;
				m_CheckBox_EnableMotionLED.Checked = m_SelectedCamera.bEnableMotionLED;
				m_Label_WhyStatusLEDsDisabled.Visible = false;

				m_Label_IlluminationMode.Visible = false;
				m_ComboBox_IlluminationMode.Visible = false;
				break;
			case FirmwareDeviceType.SyriRenDayNightCamera:
			case FirmwareDeviceType.SyriRenDayNightPoECamera:
				m_CheckBox_EnableStatusLEDs.Visible = false;
				m_CheckBox_EnableStatusLEDs.Enabled = false;
				m_CheckBox_EnableStatusLEDs.Checked = false;

				m_CheckBox_EnableMotionLED.Visible = true;
				m_CheckBox_EnableMotionLED.Enabled = true;
				m_CheckBox_EnableMotionLED.Checked = m_SelectedCamera.bEnableMotionLED;
				m_Label_WhyStatusLEDsDisabled.Visible = false;

				m_Label_IlluminationMode.Visible = true;
				m_ComboBox_IlluminationMode.Visible = true;

				// The combo index is the enum's integer value, so the combo items must be listed
				// in the same order as the CCamera.Illumination numbering.
				int iIndex = (int) m_SelectedCamera.IlluminationMode;
				m_ComboBox_IlluminationMode.SelectedIndex = iIndex;
				break;
			case FirmwareDeviceType.SyriRenSpyCamera:
				m_CheckBox_EnableStatusLEDs.Visible = false;
				m_CheckBox_EnableStatusLEDs.Enabled = false;
				m_CheckBox_EnableStatusLEDs.Checked = false;

				m_CheckBox_EnableMotionLED.Visible = true;
				m_CheckBox_EnableMotionLED.Enabled = true;
				m_CheckBox_EnableMotionLED.Checked = m_SelectedCamera.bEnableMotionLED;
				m_Label_WhyStatusLEDsDisabled.Visible = false;

				m_Label_IlluminationMode.Visible = false;
				m_ComboBox_IlluminationMode.Visible = false;
				break;
			}

			// One checkbox serves two meanings. On the spy camera it is labelled as the clock-face
			// backlight; on the other listed models it is the front red LED. Only the text and
			// tooltip change, and the value is still stored in bEnableMotionLED.
			switch (deviceType) {
			case FirmwareDeviceType.SyriRenStandardCamera:
			case FirmwareDeviceType.SyriRenOutdoorCamera:
			case FirmwareDeviceType.SyriRenStandardPoECamera:
			case FirmwareDeviceType.SyriRenDayNightCamera:
			case FirmwareDeviceType.SyriRenDayNightPoECamera:
			case FirmwareDeviceType.SyriRenGoldenCamera:
				m_CheckBox_EnableMotionLED.Text = SyriRen.Evrotec.Properties.Resources.SetupControls_EnableMotionLED;
				m_ToolTip.SetToolTip(m_CheckBox_EnableMotionLED, SyriRen.Evrotec.Properties.Resources.SetupControls_Tooltip_EnablesFrontRedLEDOnCamera);
				break;
			case FirmwareDeviceType.SyriRenSpyCamera:
				m_CheckBox_EnableMotionLED.Text = SyriRen.Evrotec.Properties.Resources.SetupControls_EnableBacklight;
				m_ToolTip.SetToolTip(m_CheckBox_EnableMotionLED, SyriRen.Evrotec.Properties.Resources.SetupControls_Tooltip_EnablesBacklightIlluminationForClockFace);
				break;
			}
		}

		private void UpdateValues_NonCamera_TabPage_Camera() {
		}

		/// <summary>
		/// Selects the item whose Resolution equals NewRes, records it as the working resolution
		/// and rebuilds the bit-rate list. If no item matches, it returns false and leaves the
		/// combo and the working value untouched. Setting SelectedIndex from code does not raise
		/// SelectionChangeCommitted, so the Apply button is not enabled here.
		/// </summary>
		private bool SetComboBox_Resolution(CamRes NewRes) {
			// Let's look for the item in combobox - find it and select it
			for (int iIndex = 0; iIndex < m_ComboBox_Resolution.Items.Count; iIndex++) {
				object item = m_ComboBox_Resolution.Items[iIndex];
				if (item is ResolutionComboBoxItemData) {
					ResolutionComboBoxItemData resComboBoxItemData = (ResolutionComboBoxItemData)item;
					if (resComboBoxItemData.Resolution == NewRes) {
						m_ComboBox_Resolution.SelectedIndex = iIndex;
						m_ComboBox_Resolution.Text = resComboBoxItemData.DisplayString;
						// Update work values
						m_CamResolution_Wkg = NewRes;
						// UpdateBitRateChoices reads the combo's selected item, not
						// m_CamResolution_Wkg, so the selection has to be made before this call.
						UpdateBitRateChoices();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Falls back to VGA when nothing is selected or the item is not a
		/// ResolutionComboBoxItemData. Callers therefore always get a resolution, and in that case
		/// they use the VGA bit-rate group.
		/// </summary>
		private CamRes GetResolutionFromComboBox() {
			if (m_ComboBox_Resolution.SelectedItem == null) {
				return CamRes.VGA_640x480;
			}
			if (m_ComboBox_Resolution.SelectedItem is ResolutionComboBoxItemData) {
				return ((ResolutionComboBoxItemData)m_ComboBox_Resolution.SelectedItem).Resolution;
			}
			return CamRes.VGA_640x480;
		}

		/// <summary>
		/// Returns 0 when there is no selection or the item is of another type; 0 stands for no
		/// usable frame rate.
		/// </summary>
		private ushort GetFrameRateX10FromComboBox() {
			if (m_ComboBox_FrameRate.SelectedItem == null) {
				return 0;
			}
			if (m_ComboBox_FrameRate.SelectedItem is FrameRateComboBoxItemData) {
				return ((FrameRateComboBoxItemData) m_ComboBox_FrameRate.SelectedItem).FrameRateX10;
			}
			return 0;
		}

		/// <summary>
		/// Uses the same search as SetComboBox_Resolution and matches FrameRateX10 exactly; it
		/// returns false if no item matches.
		/// </summary>
		private bool SetComboBox_FrameRate(ushort u16FrameRateX10) {
			// Let's look for the item in combobox - find it and select it
			for (int iIndex = 0; iIndex < m_ComboBox_FrameRate.Items.Count; iIndex++) {
				object item = m_ComboBox_FrameRate.Items[iIndex];
				if (item is FrameRateComboBoxItemData) {
					FrameRateComboBoxItemData frameRateComboBoxItemData = (FrameRateComboBoxItemData)item;
					if (frameRateComboBoxItemData.FrameRateX10 == u16FrameRateX10) {
						m_ComboBox_FrameRate.SelectedIndex = iIndex;
						m_ComboBox_FrameRate.Text = frameRateComboBoxItemData.DisplayString;
						// Update work values
						this.m_u16FrameRateX10_Wkg = u16FrameRateX10;
						// The rebuild depends only on the current resolution. Its effect here is
						// to re-list the standard rates and reselect the rate remembered for that
						// resolution.
						UpdateBitRateChoices();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Selects the item for the given rate, appending it if the list lacks it. It records the
		/// rate as the working value and as the most recent rate for the current resolution group.
		/// A rate of 0 returns false and selects nothing; any other rate returns true.
		/// </summary>
		private bool SetComboBox_BitRate(ushort u16BitRateKbps) {
			if (u16BitRateKbps <= 0) {
				return false;
			}
			// Let's look for the item in combobox - find it and select it
			int index = m_ComboBox_BitRate.FindStringExact(String.Format(CultureInfo.CurrentCulture, "{0} {1}", u16BitRateKbps, SyriRen.Evrotec.Properties.Resources.KilobitsPerSecond_Abbrev));
			if (index < 0) {
				// We found nothing for that, so we must ADD this item to the combobox of bitrates
				index = AddBitRateChoice(u16BitRateKbps);
			}

			if (index >= 0) {
				m_ComboBox_BitRate.SelectedIndex = index;

				// Here, we must simply fish the string out of the object and assign THAT to the .Text property instead
				object bitRateDisplayStringBoxed = m_ComboBox_BitRate.SelectedItem;
				m_ComboBox_BitRate.Text = bitRateDisplayStringBoxed.ToString();
				// Update the wkg var too:
				this.m_u16BitRateKbps_Wkg = u16BitRateKbps;
				// VGA rates are remembered in the VGA field; CIF, QVGA and every other resolution
				// share the QVGA field. This is the same grouping that UpdateBitRateChoices uses
				// to pick the rate to reselect.
				CamRes camRes = GetResolutionFromComboBox();
				switch (camRes) {
				case CamRes.VGA_640x480:
					m_u16MostRecentVGABitRate_GUI = u16BitRateKbps;
					break;
				case CamRes.CIF_352x288:
				case CamRes.QVGA_320x240:
				default:
					m_u16MostRecentQVGABitRate_GUI = u16BitRateKbps;
					break;
				}
			}

			return true;
		}

		/// <summary>
		/// Appends the display string and returns its index; the parse in
		/// m_ComboBox_BitRate_SelectionChangeCommitted expects the number before the first space.
		/// </summary>
		private int AddBitRateChoice(ushort u16BitRateKbps) {
			// Make the string that will be shown in the box
			string displayString = String.Format(CultureInfo.CurrentCulture, "{0} {1}", u16BitRateKbps, SyriRen.Evrotec.Properties.Resources.KilobitsPerSecond_Abbrev);

			// And let's add this new item to the combobox for the standard bitrates.
			int index = this.m_ComboBox_BitRate.Items.Add(displayString);
			return index;
		}

		/// <summary>
		/// VGA uses the VGA array and its remembered rate; every other resolution, including
		/// unlisted ones, uses the QVGA pair.
		/// </summary>
		private void UpdateBitRateChoices() {
			CamRes camRes = GetResolutionFromComboBox();
			switch (camRes) {
			case CamRes.VGA_640x480:
				UpdateBitRateChoices(ref m_bitRatesVGA, ref m_u16MostRecentVGABitRate_GUI);
				break;
			case CamRes.CIF_352x288:
			case CamRes.QVGA_320x240:
			default:
				UpdateBitRateChoices(ref m_bitRatesQVGA, ref m_u16MostRecentQVGABitRate_GUI);
				break;
			}
		}

		/// <summary>
		/// Refills the list with the standard rates, then selects a rate. BeginUpdate and EndUpdate
		/// suppress repainting during the refill. The ref parameters are only read here, never
		/// reassigned.
		/// </summary>
		private void UpdateBitRateChoices(ref ushort[] bitRates, ref ushort mostRecentBitRate) {
			// Add this to the combobox of bitrates - the standard values - they can always switch back to them easily
			this.m_ComboBox_BitRate.BeginUpdate();
			this.m_ComboBox_BitRate.Items.Clear();
			int iLen = bitRates.Length;
			for (int i = 0; i < iLen; ++i) {
				AddBitRateChoice(bitRates[i]);
			}
			this.m_ComboBox_BitRate.EndUpdate();

			//
			// What is the NEWEST ONE - based on memory of what is in the camera?
			//
			ushort u16BitRateToSelect;
			// A remembered rate above zero is reselected; SetComboBox_BitRate appends it if it is
			// not one of the standard rates.
			if (mostRecentBitRate > 0) {
				u16BitRateToSelect = mostRecentBitRate;
				SetComboBox_BitRate(u16BitRateToSelect);
			} else {
				// Default to one that makes most sense
				if (bitRates.Length >= 2) {
					// This reference comparison recognises the VGA array. VGA defaults to its
					// first entry and the other group to its second. With fewer than two entries
					// nothing is selected, and the working bit rate keeps its previous value.
					if (bitRates == m_bitRatesVGA) {
						SetComboBox_BitRate(bitRates[0]);
					} else {
						SetComboBox_BitRate(bitRates[1]);
					}
				}
			}
		}

		/// <summary>
		/// Selects by the enum's integer value and skips undefined values. It returns true in both
		/// cases.
		/// </summary>
		private bool SetComboBox_IlluminationMode(CCamera.Illumination mode) {
			if (Enum.IsDefined(typeof(CCamera.Illumination), mode)) {
				m_ComboBox_IlluminationMode.SelectedIndex = (int) mode;
				object illuminationModeDisplayStringBoxed = m_ComboBox_IlluminationMode.SelectedItem;
				m_ComboBox_IlluminationMode.Text = illuminationModeDisplayStringBoxed.ToString();
				// Update the wkg var too:
				this.m_IlluminationMode_Wkg = mode;
			}
			return true;
		}

		#endregion Private Methods

		#region Variables

		/// <summary>
		/// Gets a bool indicating the state of the auto brightness checkbox
		/// </summary>
		public bool bAutoBrightnessChecked {
			get { return this.m_CheckBox_AutoBrightness.Checked; }
		}

		#endregion Variables

		#region UI Event Handlers

		/// <summary>
		/// Opens the color dialog, seeded with the camera's overlay color and the custom colors
		/// kept from earlier use. On OK it stores the color on the camera at once and repaints the
		/// position panel.
		/// </summary>
		private void m_Button_TextColor_Click(object sender, System.EventArgs e) {
			if (m_SelectedCamera == null) {
				return;
			}

			m_ColorDialog.Color = m_SelectedCamera.OverlayTextColor;
			m_ColorDialog.CustomColors = m_CustomColors;
			m_ColorDialog.AllowFullOpen = true;
			m_ColorDialog.FullOpen = false;

			if (DialogResult.OK == m_ColorDialog.ShowDialog(this)) {
				// Keeps the custom colors edited in the dialog for the next time it opens.
				m_CustomColors = m_ColorDialog.CustomColors;
				Color colorNew = m_ColorDialog.Color;

				// Let's draw it, but let's be smart about making sure that 
				// color will be visible on gray background.
				// Else, it is invisible, for say - Azuru blue on light gray.
				Color colorBackground;
				// GetBrightness is HSL lightness from 0 to 1. Pure blue (0,0,255) gives 0.5, so
				// the button text is black; navy (0,0,100) gives about 0.2, so it is white.
				if (colorNew.GetBrightness() > 0.3f) {
					// Make background black
					colorBackground = Color.Black;
				} else {
					colorBackground = Color.White;
				}

				// Show the back-color for what you have selected
				m_Button_TextColor.BackColor = colorNew;
				m_Button_TextColor.ForeColor = colorBackground;

				// Update the graphics
				m_Panel_TextLocation.Invalidate();

				// Save new text color
				m_SelectedCamera.OverlayTextColor = colorNew;
			}
		}

		/// <summary>
		/// Maps the click to one cell of a 3×3 grid, then stores the alignment both on the camera
		/// and in m_OverlayTextAlign. The paint handler reads m_OverlayTextAlign.
		/// </summary>
		private void m_Panel_TextLocation_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (m_SelectedCamera == null) {
				return;
			}

			// We have to divide the image in 9 squares and figure out where they clicked
			Point ptClick = new System.Drawing.Point(e.X, e.Y);
			// Thirds use integer division. For a 300×300 panel each third is 100, so a click at
			// (150, 250) is in the middle column (100 ≤ 150 < 200) and the bottom row (250 ≥ 200),
			// giving BottomCenter. Pixels left over from the division fall into the right column
			// or bottom row.
			int nOneThirdX = m_Panel_TextLocation.Width / 3;
			int nOneThirdY = m_Panel_TextLocation.Height / 3;
			TextAlign textAlignNew;
			if (ptClick.X < nOneThirdX) {
				if (ptClick.Y < nOneThirdY) {
					textAlignNew = TextAlign.TopLeft;
				} else if (ptClick.Y < (2 * nOneThirdY)) {
					textAlignNew = TextAlign.CenterLeft;
				} else {
					textAlignNew = TextAlign.BottomLeft;
				}
			} else if (ptClick.X < (2 * nOneThirdX)) {
				if (ptClick.Y < nOneThirdY) {
					textAlignNew = TextAlign.TopCenter;
				} else if (ptClick.Y < (2 * nOneThirdY)) {
					textAlignNew = TextAlign.Center;
				} else {
					textAlignNew = TextAlign.BottomCenter;
				}
			} else {
				if (ptClick.Y < nOneThirdY) {
					textAlignNew = TextAlign.TopRight;
				} else if (ptClick.Y < (2 * nOneThirdY)) {
					textAlignNew = TextAlign.CenterRight;
				} else {
					textAlignNew = TextAlign.BottomRight;
				}
			}

			// Update the Selected camera
			m_SelectedCamera.OverlayTextAlign = textAlignNew;
			m_OverlayTextAlign = textAlignNew;

			// Update the GUI
			m_Panel_TextLocation.Invalidate();
		}

		/// <summary>
		/// Draws the sample word at the chosen alignment and a small circle at each of the other
		/// eight positions. The text color follows the text-color button.
		/// </summary>
		private void m_Panel_TextLocation_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			if (m_SelectedCamera == null) {
				return;
			}
			Graphics graphics = e.Graphics;

			string strText2Draw = SyriRen.Evrotec.Properties.Resources.SetupControls_WordShownToDesignateTextPositionInImage;
			SizeF szOfString = graphics.MeasureString(strText2Draw, this.Font);
			// Anchors are inset by half the measured text size so the centred word stays inside
			// the panel. With a panel 200 wide and text 40 wide, the X anchors are 20, 100 and
			// 180.
			int nHalfTextWidth = (int)szOfString.Width / 2;
			int nHalfTextHeight = (int)szOfString.Height / 2;

			// Get the 9 panel areas inside of which we will draw something
			Rectangle rectPanel = m_Panel_TextLocation.ClientRectangle;
			int nLeftX = nHalfTextWidth;
			int nCenterX = rectPanel.Width / 2;
			int nRightX = rectPanel.Width - nHalfTextWidth;
			int nTopY = nHalfTextHeight;
			int nCenterY = rectPanel.Height / 2;
			int nBottomY = rectPanel.Height - nHalfTextHeight;

			Point ptTL = new System.Drawing.Point(nLeftX, nTopY);
			Point ptTC = new System.Drawing.Point(nCenterX, nTopY);
			Point ptTR = new System.Drawing.Point(nRightX, nTopY);
			Point ptCL = new System.Drawing.Point(nLeftX, nCenterY);
			Point ptCC = new System.Drawing.Point(nCenterX, nCenterY);
			Point ptCR = new System.Drawing.Point(nRightX, nCenterY);
			Point ptBL = new System.Drawing.Point(nLeftX, nBottomY);
			Point ptBC = new System.Drawing.Point(nCenterX, nBottomY);
			Point ptBR = new System.Drawing.Point(nRightX, nBottomY);

			// What colors to use
			StringFormat stringFormatTextDraw = new StringFormat(StringFormatFlags.NoWrap);
			// Centring in both directions makes each anchor point the middle of the drawn word.
			stringFormatTextDraw.Alignment = StringAlignment.Center;
			stringFormatTextDraw.LineAlignment = StringAlignment.Center;
			Brush brushTextDraw = new SolidBrush(this.m_Button_TextColor.BackColor);
			Pen penCircleColor = new Pen(C.Color_CorporateGray);

			// Draw the 9 items
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptTL, (m_OverlayTextAlign == TextAlign.TopLeft));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptTC, (m_OverlayTextAlign == TextAlign.TopCenter));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptTR, (m_OverlayTextAlign == TextAlign.TopRight));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptCL, (m_OverlayTextAlign == TextAlign.CenterLeft));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptCC, (m_OverlayTextAlign == TextAlign.Center));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptCR, (m_OverlayTextAlign == TextAlign.CenterRight));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptBL, (m_OverlayTextAlign == TextAlign.BottomLeft));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptBC, (m_OverlayTextAlign == TextAlign.BottomCenter));
			TextLocation_Paint_Item(ref graphics, ref brushTextDraw, ref penCircleColor, ref stringFormatTextDraw, ref strText2Draw, ref ptBR, (m_OverlayTextAlign == TextAlign.BottomRight));

			// Dispose of what we created
			brushTextDraw.Dispose();
			penCircleColor.Dispose();
			stringFormatTextDraw.Dispose();
		}

		/// <summary>
		/// The ref parameters only pass references along and are not reassigned. The circle is 6 px
		/// across, centred on the point.
		/// </summary>
		private void TextLocation_Paint_Item(ref Graphics g, ref Brush foreBrush, ref Pen circlePen, ref StringFormat format, ref string strText, ref Point location, bool drawText) {
			if (drawText) {
				g.DrawString(strText, this.Font, foreBrush, location, format);
			} else {
				g.DrawEllipse(circlePen, location.X - 3, location.Y - 3, 6, 6);
			}
		}

		/// <summary>
		/// Pushes the camera's stored settings into the four combos, which also resets the working
		/// values. Resolution goes first because it rebuilds the bit-rate list that the bit-rate
		/// call then selects from.
		/// </summary>
		private void TabPage_Camera_LoadWkgValues() {
			if (m_SelectedCamera != null) {
				SetComboBox_Resolution(m_SelectedCamera.CamResolution);
				SetComboBox_FrameRate(m_SelectedCamera.u16FrameRateX10);
				SetComboBox_BitRate(m_SelectedCamera.u16TargetBitrateKbps);
				SetComboBox_IlluminationMode(m_SelectedCamera.IlluminationMode);
			}
		}

		/// <summary>
		/// Returns true only when the camera was detected over UPnP and some working value or
		/// checkbox differs from it. Status LEDs count only while their checkbox is enabled, and
		/// illumination counts only on the two day/night models.
		/// </summary>
		private bool ApplyIsNeeded_CameraTab() {
			if (m_SelectedCamera != null
				&& m_SelectedCamera.bIsDetected_UPnP) {
				if (m_CamResolution_Wkg != m_SelectedCamera.CamResolution
					|| m_u16FrameRateX10_Wkg != m_SelectedCamera.u16FrameRateX10
					|| (m_u16BitRateKbps_Wkg != m_SelectedCamera.u16TargetBitrateKbps)
					|| (m_CheckBox_EnableStatusLEDs.Enabled && (m_CheckBox_EnableStatusLEDs.Checked != m_SelectedCamera.bEnableStatusLEDs))
					|| (m_CheckBox_EnableMotionLED.Checked != m_SelectedCamera.bEnableMotionLED)
					|| ((m_SelectedCamera.DeviceType == FirmwareDeviceType.SyriRenDayNightCamera || m_SelectedCamera.DeviceType == FirmwareDeviceType.SyriRenDayNightPoECamera)
						&& (int) m_SelectedCamera.IlluminationMode != this.m_ComboBox_IlluminationMode.SelectedIndex)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes each differing value to a detected camera, then reloads the combos and disables
		/// Apply even if the camera was not detected. The wait cursor is shown for the duration and
		/// the previous cursor is restored afterwards.
		/// </summary>
		private void ApplyChanges_CameraTab() {
			if (m_SelectedCamera != null) {
				Cursor cursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				if (m_SelectedCamera.bIsDetected_UPnP) {
					// Resolution
					CamRes camRes = GetResolutionFromComboBox();
					// Resolution is written through the matching ImageRes constant; CIF and values
					// without a case leave ImageRes as it was.
					if (camRes != m_SelectedCamera.CamResolution
						&& this.m_ComboBox_Resolution.SelectedItem != null) {
						switch (camRes) {
						case CamRes.VGA_640x480:
							m_SelectedCamera.ImageRes = C.Res_VGA_640_480;
							break;
						case CamRes.QVGA_320x240:
							m_SelectedCamera.ImageRes = C.Res_QVGA_320_240;
							break;
						case CamRes.QSIF_160x120:
							m_SelectedCamera.ImageRes = C.Res_QSIF_160_120;
							break;
						case CamRes.QCIF_176x144:
							m_SelectedCamera.ImageRes = C.Res_QCIF_176_144;
							break;
						default:
							break;
						}
					}

					// Frame Rate
					ushort u16FrameRateX10_Wkg = GetFrameRateX10FromComboBox();
					if (u16FrameRateX10_Wkg != m_SelectedCamera.u16FrameRateX10) {
						m_SelectedCamera.u16FrameRateX10 = u16FrameRateX10_Wkg;
					}

					// Bit Rate
					if (m_u16BitRateKbps_Wkg != m_SelectedCamera.u16TargetBitrateKbps) {
						m_SelectedCamera.u16TargetBitrateKbps = m_u16BitRateKbps_Wkg;
						// The remembered rate for the resolution group is also copied to the
						// camera, so it is stored there alongside the target rate.
						switch (camRes) {
						case CamRes.VGA_640x480:
							m_SelectedCamera.u16MostRecentVGABitRate = m_u16MostRecentVGABitRate_GUI;
							break;
						case CamRes.CIF_352x288:
						case CamRes.QVGA_320x240:
						default:
							m_SelectedCamera.u16MostRecentQVGABitRate = m_u16MostRecentQVGABitRate_GUI;
							break;
						}
					}

					// Misc settings
					if (m_CheckBox_EnableStatusLEDs.Enabled && (m_CheckBox_EnableStatusLEDs.Checked != m_SelectedCamera.bEnableStatusLEDs)) {
						m_SelectedCamera.bEnableStatusLEDs = m_CheckBox_EnableStatusLEDs.Checked;
					}
					if (m_CheckBox_EnableMotionLED.Checked != m_SelectedCamera.bEnableMotionLED) {
						m_SelectedCamera.bEnableMotionLED = m_CheckBox_EnableMotionLED.Checked;
					}
					// This write is not limited to a model, while ApplyIsNeeded_CameraTab counts
					// illumination only on day/night models.
					if (this.m_ComboBox_IlluminationMode.SelectedIndex != (int) m_SelectedCamera.IlluminationMode) {
						m_SelectedCamera.IlluminationMode = (CCamera.Illumination) this.m_ComboBox_IlluminationMode.SelectedIndex;
					}
				}

				// Load the new values 
				TabPage_Camera_LoadWkgValues();

				this.m_Button_ApplyCameraChanges.Enabled = false;
				this.Cursor = cursor;
			}


		}

		private void m_Button_ApplyCameraChanges_Click(object sender, System.EventArgs e) {
			if (ApplyIsNeeded_CameraTab()) {
				ApplyChanges_CameraTab();
			}
		}

		/// <summary>
		/// SelectionChangeCommitted fires for user choices but not for SelectedIndex set from code.
		/// Only user actions reach this handler and enable Apply.
		/// </summary>
		private void m_ComboBox_Resolution_SelectionChangeCommitted(object sender, System.EventArgs e) {
			m_CamResolution_Wkg = GetResolutionFromComboBox();
			UpdateBitRateChoices();
			this.m_Button_ApplyCameraChanges.Enabled = true;
		}

		private void m_ComboBox_FrameRate_SelectionChangeCommitted(object sender, System.EventArgs e) {
			m_u16FrameRateX10_Wkg = GetFrameRateX10FromComboBox();
			this.m_Button_ApplyCameraChanges.Enabled = true;
		}

		private void m_ComboBox_BitRate_SelectionChangeCommitted(object sender, System.EventArgs e) {
			// Reads back the number before the first space: "512 kbps" becomes "512", then 512.
			// Convert.ToUInt16 throws if that text is not a number within the ushort range.
			string displayString = m_ComboBox_BitRate.SelectedItem.ToString();
			int indexOfSpace = displayString.IndexOf(' ');
			if (indexOfSpace >= 0) {
				displayString = displayString.Substring(0, indexOfSpace);
			}
			this.m_u16BitRateKbps_Wkg = Convert.ToUInt16(displayString, CultureInfo.CurrentCulture);
			CamRes camRes = GetResolutionFromComboBox();
			switch (camRes) {
			case CamRes.VGA_640x480:
				m_u16MostRecentVGABitRate_GUI = m_u16BitRateKbps_Wkg;
				break;
			case CamRes.CIF_352x288:
			case CamRes.QVGA_320x240:
			default:
				m_u16MostRecentQVGABitRate_GUI = m_u16BitRateKbps_Wkg;
				break;
			}
			this.m_Button_ApplyCameraChanges.Enabled = true;
		}

		private void m_ComboBox_IlluminationMode_SelectionChangeCommitted(object sender, System.EventArgs e) {
			int selectedIndex = m_ComboBox_IlluminationMode.SelectedIndex;
			// The index is cast straight to the enum, which relies on the item order matching the
			// enum numbering.
			this.m_IlluminationMode_Wkg = (CCamera.Illumination) selectedIndex;
			this.m_Button_ApplyCameraChanges.Enabled = true;
		}

		private void m_TabPage_Camera_MouseEnter(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Pressing Enter commits the name and repaints that camera's button. Clearing Modified
		/// keeps TextChanged from saving the same text again.
		/// </summary>
		private void m_TextBox_CameraName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Save when they press Enter
			if (e.KeyCode == Keys.Return) {
				if (m_SelectedCamera != null) {
					m_SelectedCamera.strAssignedName = m_TextBox_CameraName.Text;
					m_TextBox_CameraName.Modified = false;
					CamButton_Invalidate(m_SelectedCamera);
				}
			}
		}

		private void m_TextBox_CameraName_TextChanged(object sender, System.EventArgs e) {
			// Save as they type
			if (m_SelectedCamera != null && m_TextBox_CameraName.Modified) {
				m_SelectedCamera.strAssignedName = m_TextBox_CameraName.Text;
				m_TextBox_CameraName.Modified = false;
				CamButton_Invalidate(m_SelectedCamera);
			}
		}

		private void m_CheckBox_FlipImage_CheckedChanged(object sender, System.EventArgs e) {
			// Save as they type
			if (m_SelectedCamera != null && this.m_CheckBox_FlipImage.Checked != m_SelectedCamera.bImageFlip) {
				m_SelectedCamera.bImageFlip = this.m_CheckBox_FlipImage.Checked;
			}
		}

		private void m_CheckBox_MirrorImage_CheckedChanged(object sender, System.EventArgs e) {
			// Save as they type
			if (m_SelectedCamera != null && this.m_CheckBox_MirrorImage.Checked != m_SelectedCamera.bImageMirror) {
				m_SelectedCamera.bImageMirror = this.m_CheckBox_MirrorImage.Checked;
			}
		}

		private void m_CheckBox_AutoBrightness_CheckedChanged(object sender, System.EventArgs e) {
			// Update sliders enabled based on whether autobright enabled
			if (m_SelectedCamera != null && this.m_CheckBox_AutoBrightness.Checked != m_SelectedCamera.bAutoBrightness) {
				m_SelectedCamera.bAutoBrightness = this.m_CheckBox_AutoBrightness.Checked;
			}
			// The sliders are enabled only when the checkbox is itself enabled and unchecked. For
			// example, enabled and checked gives disabled sliders.
			bool bSlidersEnabled = this.m_CheckBox_AutoBrightness.Enabled && !this.m_CheckBox_AutoBrightness.Checked;
			m_Panel_BrightnessSlider.Enabled = bSlidersEnabled;
			m_Panel_ContrastSlider.Enabled = bSlidersEnabled;
		}

		private void m_CheckBox_AutoBrightness_EnabledChanged(object sender, System.EventArgs e) {
			// Update sliders enabled based on whether autobright enabled
			bool bSlidersEnabled = this.m_CheckBox_AutoBrightness.Enabled && !this.m_CheckBox_AutoBrightness.Checked;
			m_Panel_BrightnessSlider.Enabled = bSlidersEnabled;
			m_Panel_ContrastSlider.Enabled = bSlidersEnabled;
		}

		private void m_Panel_BrightnessSlider_EnabledChanged(object sender, System.EventArgs e) {
			m_Panel_BrightnessSlider_UpdateSliderImage();
		}

		private void m_Panel_ContrastSlider_EnabledChanged(object sender, System.EventArgs e) {
			m_Panel_ContrastSlider_UpdateSliderImage();
		}

		/// <summary>
		/// Shows the blue bitmap while enabled and the gray one while disabled, then invalidates
		/// the panel so it repaints with the new image.
		/// </summary>
		private void m_Panel_BrightnessSlider_UpdateSliderImage() {
			if (m_Panel_BrightnessSlider.Enabled) {
				m_Panel_BrightnessSlider.BackgroundImage = m_Bitmap_CamAdjSlider_Blue;
			} else {
				m_Panel_BrightnessSlider.BackgroundImage = m_Bitmap_CamAdjSlider_Gray;
			}
			m_Panel_BrightnessSlider.Invalidate();
		}

		private void m_Panel_ContrastSlider_UpdateSliderImage() {
			if (m_Panel_ContrastSlider.Enabled) {
				m_Panel_ContrastSlider.BackgroundImage = m_Bitmap_CamAdjSlider_Blue;
			} else {
				m_Panel_ContrastSlider.BackgroundImage = m_Bitmap_CamAdjSlider_Gray;
			}
			m_Panel_ContrastSlider.Invalidate();
		}

		private void m_CheckBox_EnableStatusLEDs_CheckedChanged(object sender, System.EventArgs e) {
			// Any toggle enables Apply; ApplyIsNeeded_CameraTab still decides whether anything is
			// actually written.
			this.m_Button_ApplyCameraChanges.Enabled = true;
		}

		private void m_CheckBox_EnableMotionLED_CheckedChanged(object sender, System.EventArgs e) {
			this.m_Button_ApplyCameraChanges.Enabled = true;
		}

		private void m_Button_RemoveCamera_Click(object sender, System.EventArgs e) {
			if (m_SelectedCamera != null) {
				// The confirmation names the camera by its display name and the value of
				// strMacAddress_Camera.
				string strAreYouSure = String.Format(CultureInfo.CurrentCulture,
					SyriRen.Evrotec.Properties.Resources.Menu_RightClick_ConfirmRemoveCamera,
					m_SelectedCamera.strCamNameNotNullOrEmpty, m_SelectedCamera.strMacAddress_Camera);

				DialogResult dlgResult = MessageBox.Show(this, strAreYouSure, SyriRen.Evrotec.Properties.Resources.SetupControls_RemoveCamera, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (dlgResult == DialogResult.Yes) {
					using (new WaitCursor()) {
						// Log what we are removing
						G.EvrotecEventLog.Write(LogLevel.INFORMATION,
							String.Format(CultureInfo.InvariantCulture, "User requested removal of {0} ({1}) #{2}, /H{3}",
							m_SelectedCamera.strCamNameNotNullOrEmpty, m_SelectedCamera.strMacAddress_Camera, m_SelectedCamera.s8CameraNumber,
							m_SelectedCamera.s8Index
							));

						// Remove camera
						G.CameraMgr.RemoveCamera(m_SelectedCamera.s8Index);
					}
				}
			}
		}

		/// <summary>
		/// Keeps at most one info window: a new one is created only when none is open. It is shown
		/// without being modal, owned by G.MainForm, and tied to the camera that was selected when
		/// it was created.
		/// </summary>
		private void m_Button_CameraInformation_Click(object sender, System.EventArgs e) {
			if (m_CameraNetworkInfoForm == null) {
				m_CameraNetworkInfoForm = new CCameraNetworkInfoForm();
				if (m_CameraNetworkInfoForm != null) {
					m_CameraNetworkInfoForm.FormClosing += new FormClosingEventHandler(m_CameraNetworkInfoForm_FormClosing);
					m_CameraNetworkInfoForm.SelectedCamera = m_SelectedCamera;
					m_CameraNetworkInfoForm.Owner = G.MainForm;
					m_CameraNetworkInfoForm.Show();
				}
			}
		}

		private void m_CameraNetworkInfoForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			// Removing the handler through a new delegate works because delegates compare equal by
			// target and method. Clearing the field lets the next click create a fresh window.
			m_CameraNetworkInfoForm.FormClosing -= new FormClosingEventHandler(m_CameraNetworkInfoForm_FormClosing);
			m_CameraNetworkInfoForm = null;
		}

		#endregion UI Event Handlers
	}
}
