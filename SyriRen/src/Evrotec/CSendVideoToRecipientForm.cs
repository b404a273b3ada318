/*
 * Runs a modal dialog that emails part of one camera's playback segment: a JPEG of the current
 * frame, a clip capped at about ten seconds, or the whole segment file. The constructor reads the
 * camera's playback segment and fills the info labels and the thumbnail. Load then fills the
 * recipient list from the shared G.Mail settings, falling back to the alerts list when the send-to
 * list is empty. The radio buttons, the comment box and the validated recipient list all write
 * back into G.Mail, which is the state shared with the rest of the program. Pressing Send
 * validates and stores every address first, and only then dispatches on the chosen item to one of
 * three sender methods, which read the fields captured by the constructor.
 */
#region Using directives
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net.Mail;
using System.ComponentModel;
using System.Drawing;

using SyriRen.Interop;
using SyriRen.Controls;

using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Interop;
#endregion

namespace SyriRen.Evrotec
{
	/// <summary>
	/// This modal dialog allows the user to select which type of video is to be sent as an attachment to
	/// a recipient, and allows the user to add comments to be included with the email message.
	/// </summary>
	public class CSendVideoToRecipientForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Captures the camera, its segment index, playback segment, file path and start time into
		/// fields. When the camera or either segment object is null, these stay null or default,
		/// the labels stay empty and the sender methods later skip sending. InitializeComponent
		/// must run first because every control used below is created there.
		/// </summary>
		public CSendVideoToRecipientForm(CCamera camera)
		{
			// Make sure WR is running
			CMainForm wr = G.MainForm;

			this.InitializeComponent();
			Icon = MyBitmaps.CommandCenterIcon;
			// This dialog should be Command Center's responsibility, so explicitly set Command Center as its owner
			Owner = (Form)G.MainForm;

			// Start with a blank comment
			CommentTextBox.Text = String.Format(CultureInfo.InvariantCulture, String.Empty);

			// Goes through the property setter, so it also writes StillFrame into G.Mail and
			// checks the matching radio button.
			SelectedItemToSend = CMail.ItemToSendToRecipient.StillFrame;
			// Emptied here; Load fills the list once the form is about to show.
			RecipientsListBox.Items.Clear();


			m_camera = camera;
			if (m_camera != null)
			{
				m_segmentsIndex = m_camera.VideoSegments;
				m_segment = m_camera.PlaybackSegment;
				if (m_segment != null && m_segmentsIndex != null)
				{
					m_fullFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(m_camera, m_segment);
					// The start time is copied so that the excerpt and whole-segment senders can
					// pass it on. The Excerpt choice is enabled only for segments longer than ten
					// seconds, because shorter ones would be sent whole anyway.
					m_segmentStartTime = m_segment.StartTime;

					// Allow sending an excerpt only if the video is longer than 10 seconds
					if (m_segment.Duration100ns > (10 * C.s64_100NS_Per_Second))
						SendExcerptRadioButton.Enabled = true;
					else
						SendExcerptRadioButton.Enabled = false;

					TimeSpan tsDuration = m_segment.Duration;

					CameraNameValueLabel.Text = m_camera.strAssignedName;

					// For a 95-second segment, the long format receives TotalMinutes of about 1.58
					// and Seconds of 35. A 42-second segment uses the short format with
					// TotalSeconds of 42.
					if (tsDuration.TotalSeconds >= 60f)
						DurationValueLabel.Text = String.Format(CultureInfo.CurrentCulture, Properties.Resources.SendVideoToRecipientForm_DurationValueLong, tsDuration.TotalMinutes, tsDuration.Seconds);
					else
						DurationValueLabel.Text = String.Format(CultureInfo.CurrentCulture, Properties.Resources.SendVideoToRecipientForm_DurationValue, tsDuration.TotalSeconds);

					// Turns the raw byte count into a readable size string for the label.
					SizeValueLabel.Text = Shlwapi.StrFormatByteSize(m_segment.FileSizeBytes);

					/////
					///// Get the current playback frame for the camera
					/////
					IntPtr hCurrFrame = CDxCam.VMR_GetCurrentImage_AsBitmap(m_camera.s8Index, G.MainForm.DvssMode);
					// A zero handle means no frame was available, and the picture box is left
					// blank.
					if (hCurrFrame != IntPtr.Zero)
					{
						// Set the frame to the picturebox control
						using (Bitmap fullFrame = Bitmap.FromHbitmap(hCurrFrame))
							CurrentFramePictureBox.Image = fullFrame.GetThumbnailImage(CurrentFramePictureBox.Width, CurrentFramePictureBox.Height, null, IntPtr.Zero);

						// Need to release the current frame or else the resource stays open, causing problems later
						Gdi32.DeleteObject(hCurrFrame);
						// FromHbitmap makes its own GDI+ copy, so the GDI handle can be deleted as
						// soon as the thumbnail is built; zeroing it keeps it from being used
						// again.
						hCurrFrame = IntPtr.Zero;
					}
				}
			}
		}

		private void CSendVideoToRecipientForm_Load(object sender, EventArgs e)
		{
			// Reapplies the item stored in G.Mail so the radio buttons match it.
			SelectedItemToSend = G.Mail.MyItemToSendToRecipient;

			// Restores the comment that CommentTextBox_Validating saved into G.Mail on an earlier
			// use of the dialog.
			CommentTextBox.Text = G.Mail.strEmailComment;

			MailAddressCollection sendList = G.Mail.EmailDestinations_SendToList;

			// A null or empty send-to list both lead to the alerts list, which may itself be null;
			// the null check below covers that case.
			if (sendList == null || sendList.Count < 1)
			{
				// If nobody exists in the Send List but the Alerts List contains email addresses, use
				// those email addresses to populate the Send To List
				sendList = G.Mail.EmailDestinations_AlertsList;
			}

			// BeginUpdate and EndUpdate hold off repainting while the items are added one by one.
			RecipientsListBox.BeginUpdate();
			RecipientsListBox.Items.Clear();
			if (sendList != null && sendList.Count > 0)
			{
				foreach (MailAddress address in sendList)
				{
					// Only the address part of each MailAddress is listed, so any display name is
					// dropped; ValidateAndStoreEmailAddresses rebuilds MailAddress objects from
					// these strings.
					RecipientsListBox.Items.Add(address.Address);
				}
			}
			RecipientsListBox.EndUpdate();

			// Nothing is selected after the rebuild, so Remove and Edit start disabled. Send is
			// enabled only when at least one address was loaded.
			bool bSelected = RecipientsListBox.SelectedIndex >= 0;
			RemoveRecipientButton.Enabled = bSelected;
			EditRecipientButton.Enabled = bSelected;

			SendButton.Enabled = (RecipientsListBox.Items.Count > 0);
		}

		/// <summary>
		/// Each radio handler goes through SelectedItemToSend, so G.Mail always holds the current
		/// choice that SendButton_Click dispatches on.
		/// </summary>
		private void SendStillFrameRadioButton_Click(object sender, EventArgs e)
		{
			SelectedItemToSend = CMail.ItemToSendToRecipient.StillFrame;
		}

		private void SendExcerptRadioButton_Click(object sender, EventArgs e)
		{
			SelectedItemToSend = CMail.ItemToSendToRecipient.Excerpt;
		}

		private void SendEntireSegmentRadioButton_Click(object sender, EventArgs e)
		{
			SelectedItemToSend = CMail.ItemToSendToRecipient.EntireSegment;
		}

		private void RecipientsListBox_DoubleClick(object sender, EventArgs e)
		{
			// Find out where the mouse was clicked

			Point ptAbsoluteMousePosition = Control.MousePosition;
			// Control.MousePosition is in screen coordinates; it is converted to list box client
			// coordinates for IndexFromPoint.
			Point ptRelativeMousePosition = RecipientsListBox.PointToClient(ptAbsoluteMousePosition);

			// IndexFromPoint returns ListBox.NoMatches, which is -1, for a point below the last
			// item; the else branch relies on this.
			int selectedIndex = RecipientsListBox.IndexFromPoint(ptRelativeMousePosition);

			// Only do something if the mouse was clicked on an item in the list box;
			if (selectedIndex >= 0)
			{
				// Item was clicked on -- edit its name
				EditRecipientButton.PerformClick();
			}
			else
			{
				// Blank space after the last item was clicked on -- add a new recipient
				AddRecipientButton.PerformClick();
			}
		}

		private void RecipientsListBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter edits the selected address, or adds a new one when nothing is selected. Delete
			// removes the selected address and otherwise does nothing. Setting Handled marks the
			// key as consumed by the list box.
			switch (e.KeyCode)
			{
				case Keys.Enter:
					// See which key was pressed
					if (RecipientsListBox.SelectedIndex >= 0)
					{
						// An item is selected, so allow editing it
						EditRecipientButton.PerformClick();
						e.Handled = true;
					}
					else
					{
						// No item is selected, so allow adding a new name
						AddRecipientButton.PerformClick();
						e.Handled = true;
					}
					break;

				case Keys.Delete:
					// See if there is an item selected
					if (RecipientsListBox.SelectedIndex >= 0)
					{
						RemoveRecipientButton.PerformClick();
						e.Handled = true;
					}
					break;
			}
		}

		/// <summary>
		/// Keeps Remove and Edit enabled only while an item is selected; Send's state is kept by
		/// the add and remove handlers instead.
		/// </summary>
		private void RecipientsListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool bSelected = RecipientsListBox.SelectedIndex >= 0;
			RemoveRecipientButton.Enabled = bSelected;
			EditRecipientButton.Enabled = bSelected;
		}

		private void AddRecipientButton_Click(object sender, EventArgs e)
		{
			// Calculate where the add dialog is going to be shown; right next to the Recipients List Box
			Point listBoxPoint = RecipientsListBox.Parent.PointToScreen(RecipientsListBox.Location);
			// Places the dialog at the list box's right edge, level with its top, in screen
			// coordinates. A list box at screen point (100, 200) that is 150 wide opens it at
			// (250, 200).
			Point addDialogLocation = new Point(listBoxPoint.X + RecipientsListBox.Width, listBoxPoint.Y);

			SetupEmailAddressForm addForm = new SetupEmailAddressForm(addDialogLocation);
			DialogResult result = addForm.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				// Add new item
				string newString = addForm.EmailAddress;

				// If the user canceled or did not enter anything then do not add an item to the list box
				if (newString != null && newString.Length > 0)
				{
					// Make sure the item is not already present before adding it
					if (RecipientsListBox.Items.Contains(newString))
					{
						// A duplicate is rejected with a warning, and the list is left as it was.
						MessageBox.Show(this, Properties.Resources.EmailConfiguration_AddressIsAlreadyEntered, Properties.Resources.SendVideoToRecipientForm_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						// Selecting the new item raises SelectedIndexChanged, which enables Edit
						// and Remove.
						int addedIndex = RecipientsListBox.Items.Add(newString);
						// If the item was added, select it
						if (addedIndex >= 0)
						{
							// Select the item
							RecipientsListBox.SelectedIndex = addedIndex;
						}
					}
				}
			}
			addForm.Dispose();
			// Enable/Disable the SendButton as appropriate
			SendButton.Enabled = RecipientsListBox.Items.Count > 0;

		}

		/// <summary>
		/// Shows the same address dialog prefilled with the selected entry and replaces that entry
		/// in place. A cancelled, empty or unchanged result leaves the list untouched.
		/// </summary>
		private void EditButton_Click(object sender, System.EventArgs e)
		{
			// Make sure there is an item in the list box that is selected
			int selectedIndex = RecipientsListBox.SelectedIndex;
			if (selectedIndex >= 0)
			{
				string originalText = (string)RecipientsListBox.Items[selectedIndex];

				// Calculate where the edit dialog is going to be shown; right next to the Recipients List Box
				Point listBoxPoint = RecipientsListBox.Parent.PointToScreen(RecipientsListBox.Location);
				Point editDialogLocation = new Point(listBoxPoint.X + RecipientsListBox.Width, listBoxPoint.Y);

				SetupEmailAddressForm editForm = new SetupEmailAddressForm(editDialogLocation);
				editForm.EmailAddress = originalText;

				DialogResult result = editForm.ShowDialog(this);

				if (result == DialogResult.OK)
				{
					// Retrieve the new entry, if any was added
					string newText = editForm.EmailAddress;

					// Only accept the changes if the new entry is not blank and it is changed from the original entry
					if (newText != null && newText.Length > 0 && newText != originalText)
					{
						// Make sure the item is not already present before adding it
						if (RecipientsListBox.Items.Contains(newText))
						{
							// Returns before replacement, so the original entry and the selection
							// stay as they were.
							MessageBox.Show(this, Properties.Resources.EmailConfiguration_AddressIsAlreadyEntered, Properties.Resources.SendVideoToRecipientForm_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							// Do not replace the original entry
							editForm.Dispose();
							return;
						}
						else
						{
							// Replace the original entry with the new entry
							RecipientsListBox.Items[selectedIndex] = newText;

							// Reselects the edited entry so that it stays highlighted and Edit and
							// Remove remain enabled.
							RecipientsListBox.SelectedIndex = selectedIndex;
						}
					}
				}
				editForm.Dispose();
			}
		}

		/// <summary>
		/// Remove a recipient email address
		/// </summary>
		private void RemoveRecipientButton_Click(object sender, EventArgs e)
		{
			int index = RecipientsListBox.SelectedIndex;
			if (index >= 0)
			{
				// Keeps an adjacent item selected. In a list of three, removing index 1 selects
				// the new index 1 (the former third item), and removing index 2 selects index 1.
				// Removing the only item yields index - 1 = -1, which clears the selection.
				RecipientsListBox.Items.RemoveAt(index);
				// Select an adjacent item in the list box, if one exists
				if (index < RecipientsListBox.Items.Count)
				{
					RecipientsListBox.SelectedIndex = index;
				}
				else if ((index - 1) < RecipientsListBox.Items.Count)
				{
					RecipientsListBox.SelectedIndex = index - 1;
				}
			}

			// Enable/Disable the SendButton as appropriate
			SendButton.Enabled = RecipientsListBox.Items.Count > 0;
		}

		// assume that the selected video is already loaded into WW playback mode
		private void SendButton_Click(object sender, System.EventArgs e)
		{
			bool bEmailsValid = ValidateAndStoreEmailAddresses();
			// Validation also sets G.Mail.MyRecipientsType, which every sender passes on, so it
			// must come first. SendButton carries DialogResult.OK, so the form would close after
			// this handler; resetting it to None keeps the dialog open for corrections.
			if (!bEmailsValid)
			{
				// Cancel closure of the dialog
				this.DialogResult = DialogResult.None;
				return;  // don't send anything if no valid email address exists
			}

			// This is a potentially long process, so show the hourglass cursor
			using (WaitCursor waitCursor = new WaitCursor())
			{
				if (m_camera != null)
				{
					// Dispatches on the choice held in G.Mail. Without a camera the switch is
					// skipped and the dialog closes without sending anything.
					switch (G.Mail.MyItemToSendToRecipient)
					{
						case CMail.ItemToSendToRecipient.StillFrame:
							// Send the current frame
							SendStillFrame();
							break;

						case CMail.ItemToSendToRecipient.Excerpt:
							// Send an excerpt of the video
							SendVideoExcerpt();
							break;

						case CMail.ItemToSendToRecipient.EntireSegment:
							// Send the entire video segment
							SendEntireSegment();
							break;
					}
				}
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			// ButtonCancel also carries DialogResult.Cancel and is the form's CancelButton, so
			// Escape reaches this handler too.
			Close();
		}

		private void CommentTextBox_Validating(object sender, CancelEventArgs e)
		{
			// Validating fires when focus leaves the comment box. Storing the text in G.Mail lets
			// Load restore it next time; the senders read CommentTextBox.Text directly.
			G.Mail.strEmailComment = CommentTextBox.Text;
		}

		/// <summary>
		/// Private worker method to send the current frame to the specified email addresses
		/// </summary>
		private void SendStillFrame()
		{
			// Save the current frame to a JPEG file
			uint iQuality = SaveImage.LastEmailImageJpegQuality;
			// A null path means no JPEG was written. The failure is logged with the camera number
			// and index, and the method returns without telling the user.
			String sCurrentFramePath = m_camera.CreateJpegFromCurrentImage(iQuality);
			if (sCurrentFramePath == null)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "EmailFrame:  null file name for camera {0}, /H{1}", m_camera.s8CameraNumber, m_camera.s8Index), true);
				return;
			}

			// Obtain the current time that corresponds to the current frame
			DateTime dtCurrentPlaybackDate = DateTime.FromFileTime(CDxCam.GetCurrentPbTime());
			// FromFileTime reads the playback time as a Windows file time and converts it to local
			// time. The video id stays null unless both the segment and its index exist.
			String videoId = null;
			if (m_segmentsIndex != null && m_segment != null)
			{
				videoId = m_segmentsIndex.VideoIdFromVideoSegment(m_segment);
			}

			if (!m_camera.EmailFrame(videoId, CCamera.EmailReason.UserRequest, sCurrentFramePath,
												dtCurrentPlaybackDate, CommentTextBox.Text, G.Mail.MyRecipientsType))
			{
				// A false result from EmailFrame is reported through the main form as a warning
				// box.
				G.MainForm.ShowModalMessageBox(Properties.Resources.SendVideoToRecipientForm_ErrorSendingVideoFrame, Properties.Resources.SendVideoToRecipientForm_ImageNotSent_Caption,
													MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}


		/// <summary>
		/// send an email message that contains a video excerpt from the recorded video segment
		/// </summary>
		private void SendVideoExcerpt()
		{
			// A null path means the constructor found no segment, so nothing is sent.
			if (m_fullFilePath != null)
			{
				// Check to determine if the segment is longer that the clip limit.  If it is, trim the clip size
				Int64 lClipDuration = m_segment.Duration100ns;
				// A 25-second segment has its clip duration cut to ten seconds. A segment of ten
				// seconds or less is handed to SendEntireSegment instead.
				if (lClipDuration > (10 * C.s64_100NS_Per_Second))
				{
					// Clip the duration to 10 seconds
					lClipDuration = 10 * C.s64_100NS_Per_Second;
				}
				else
				{
					// The segment is short, send the entire segment instead
					SendEntireSegment();
					return;
				}

				TimeSpan tsClipDuration = TimeSpan.FromTicks(lClipDuration);

				// Get the email comment
				String sEmailComment = CommentTextBox.Text;

				String videoId = null;
				if (m_segmentsIndex != null && m_segment != null)
				{
					videoId = m_segmentsIndex.VideoIdFromVideoSegment(m_segment);
				}
				// Passes the segment's file and start time together with the
				// C.s64_Email_MaxClipDuration_100NSec and C.s64_Email_MaxClipSize_Bytes limits.
				m_camera.EmailVideoSegmentExcerpt(videoId, CCamera.EmailReason.UserRequest, m_fullFilePath, m_segmentStartTime,
																	C.s64_Email_MaxClipDuration_100NSec, C.s64_Email_MaxClipSize_Bytes,
																	sEmailComment, G.Mail.MyRecipientsType);
			}
		}

		/// <summary>
		/// Send an email message that contains the entire segment
		/// </summary>
		private void SendEntireSegment()
		{
			// The segment, its index and the file path must all be present; otherwise the method
			// returns without sending or reporting.
			if (m_segment != null && m_segmentsIndex != null && m_fullFilePath != null)
			{
				// Get the email comment
				String sEmailComment = CommentTextBox.Text;

				String videoId = null;
				if (m_segmentsIndex != null && m_segment != null)
				{
					videoId = m_segmentsIndex.VideoIdFromVideoSegment(m_segment);
				}
				m_camera.EmailVideoSegment(videoId, CCamera.EmailReason.UserRequest, m_fullFilePath,
						m_segmentStartTime, sEmailComment, G.Mail.MyRecipientsType, false);
			}
		}


		/// <summary>
		/// This property is write-only, and G.Mail is the only place the value is kept. Checking
		/// one radio button clears the others, since they share WhatToSendGroupBox. The guards
		/// avoid reassigning a button that is already checked.
		/// </summary>
		private CMail.ItemToSendToRecipient SelectedItemToSend
		{
			set
			{
				// Store the authoritative value in the mail settings
				G.Mail.MyItemToSendToRecipient = value;

				// Set the radio buttons to reflect the state of the item to send
				switch (value)
				{
					case CMail.ItemToSendToRecipient.StillFrame:
						if (!SendStillFrameRadioButton.Checked)
							SendStillFrameRadioButton.Checked = true;
						break;

					case CMail.ItemToSendToRecipient.Excerpt:
						if (!SendExcerptRadioButton.Checked)
							SendExcerptRadioButton.Checked = true;
						break;

					case CMail.ItemToSendToRecipient.EntireSegment:
						if (!SendEntireSegmentRadioButton.Checked)
							SendEntireSegmentRadioButton.Checked = true;
						break;
				}
			}
		}

		/// <summary>
		/// Performs basic email address validation on the user-specified list and then
		/// places the parsed email address list into the local mail variables.
		/// This must occur before attempting to send any recorded video to a recipient
		/// </summary>
		/// <returns>Returns false if all recipients are not valid email addresses or no recipients were specified</returns>
		private bool ValidateAndStoreEmailAddresses()
		{
			// Assume all addresses are valid until shown to be otherwise
			bool bAllAddressesValid = true;

			// Builds a fresh collection so that G.Mail's list is replaced only after a full pass
			// succeeds.
			MailAddressCollection recipients = new MailAddressCollection();

			// Must have at least one recipient
			bAllAddressesValid = RecipientsListBox.Items.Count > 0;

			// An empty list returns false without any message, but SendButton is disabled in that
			// state anyway.
			if (RecipientsListBox.Items.Count > 0)
			{
				// Validate the email addresses in the recipients list
				foreach (string address in RecipientsListBox.Items)
				{
					// Blank entries are skipped
					if (address.Length > 0)
					{
						if (CMail.ValidateEmailAddress(address))
						{
							// Add the email address to the list of recipients
							recipients.Add(address);
						}
						else
						{
							bAllAddressesValid = false;
							MessageBox.Show(this, String.Format(CultureInfo.CurrentCulture, Properties.Resources.SendVideoToRecipientForm_InvalidEmailAddress, address), Properties.Resources.SendVideoToRecipientForm_InvalidEmailAddress_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						}
					}
				}
			}

			// Only replace the mail recipient list if all addresses are valid
			if (bAllAddressesValid)
			{
				// Replaces the whole stored send-to list, so removals made in this dialog persist
				// as well.
				G.Mail.EmailDestinations_SendToList = recipients;
				// Set the mail recipient type to Send To List so it is pre-checked
				// the next time Command Center opens
				G.Mail.MyRecipientsType = CMail.RecipientsType.SendToRecipients;
			}

			return bAllAddressesValid;
		}

		private void CSendVideoToRecipientForm_Activated(object sender, EventArgs e)
		{
			// Records this dialog as the main form's FormForHelp each time it becomes active.
			G.MainForm.FormForHelp = this;
		}


		//----------------------------------------------------------

		/// <summary>
		/// The camera from which the segment was recorded
		/// </summary>
		private CCamera m_camera;

		/// <summary>
		/// Collection of recorded segments
		/// </summary>
		private VideoSegmentsIndex m_segmentsIndex;

		/// <summary>
		/// Segment being sent to the recipient
		/// </summary>
		private VideoSegment m_segment;

		/// <summary>
		/// The full path to the file being saved.  NULL if no file being saved
		/// </summary>
		private string m_fullFilePath;

		/// <summary>
		/// Start time of m_segment, captured by the constructor and left at the DateTime default
		/// when no segment was found; both video senders pass it on.
		/// </summary>
		private DateTime m_segmentStartTime;

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer's components container, which owns m_ToolTip, before the base form
		/// disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Creates every control, applies text, sizes and positions from the form's resources, and
		/// wires the event handlers. SendButton returns OK and ButtonCancel returns Cancel, and
		/// they are the AcceptButton and CancelButton, which ties Enter and Escape to them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSendVideoToRecipientForm));
			this.WhatToSendGroupBox = new System.Windows.Forms.GroupBox();
			this.SendStillFrameRadioButton = new System.Windows.Forms.RadioButton();
			this.SendExcerptRadioButton = new System.Windows.Forms.RadioButton();
			this.SendEntireSegmentRadioButton = new System.Windows.Forms.RadioButton();
			this.RecipientsGroupBox = new System.Windows.Forms.GroupBox();
			this.TableLayoutPanel_RecipientsButtons = new System.Windows.Forms.TableLayoutPanel();
			this.RecipientsListBox = new System.Windows.Forms.ListBox();
			this.AddRecipientButton = new System.Windows.Forms.Button();
			this.EditRecipientButton = new System.Windows.Forms.Button();
			this.RemoveRecipientButton = new System.Windows.Forms.Button();
			this.CommentGroupBox = new System.Windows.Forms.GroupBox();
			this.CommentTextBox = new System.Windows.Forms.TextBox();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.SendButton = new System.Windows.Forms.Button();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.FileInfoGroupBox = new System.Windows.Forms.GroupBox();
			this.CurrentFramePictureBox = new System.Windows.Forms.PictureBox();
			this.TableLayoutPanel_SegmentInfo = new System.Windows.Forms.TableLayoutPanel();
			this.CameraNameDescription = new System.Windows.Forms.Label();
			this.DurationDescription = new System.Windows.Forms.Label();
			this.SizeDescription = new System.Windows.Forms.Label();
			this.CameraNameValueLabel = new System.Windows.Forms.Label();
			this.DurationValueLabel = new System.Windows.Forms.Label();
			this.SizeValueLabel = new System.Windows.Forms.Label();
			this.Divider = new System.Windows.Forms.Label();
			this.TableLayoutPanel_BottomButtons = new System.Windows.Forms.TableLayoutPanel();
			this.TableLayoutPanel_UpperSection = new System.Windows.Forms.TableLayoutPanel();
			this.WhatToSendGroupBox.SuspendLayout();
			this.RecipientsGroupBox.SuspendLayout();
			this.TableLayoutPanel_RecipientsButtons.SuspendLayout();
			this.CommentGroupBox.SuspendLayout();
			this.FileInfoGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CurrentFramePictureBox)).BeginInit();
			this.TableLayoutPanel_SegmentInfo.SuspendLayout();
			this.TableLayoutPanel_BottomButtons.SuspendLayout();
			this.TableLayoutPanel_UpperSection.SuspendLayout();
			this.SuspendLayout();
			// 
			// WhatToSendGroupBox
			// 
			resources.ApplyResources(this.WhatToSendGroupBox, "WhatToSendGroupBox");
			this.WhatToSendGroupBox.Controls.Add(this.SendStillFrameRadioButton);
			this.WhatToSendGroupBox.Controls.Add(this.SendExcerptRadioButton);
			this.WhatToSendGroupBox.Controls.Add(this.SendEntireSegmentRadioButton);
			this.WhatToSendGroupBox.Name = "WhatToSendGroupBox";
			this.WhatToSendGroupBox.TabStop = false;
			// 
			// SendStillFrameRadioButton
			// 
			resources.ApplyResources(this.SendStillFrameRadioButton, "SendStillFrameRadioButton");
			this.SendStillFrameRadioButton.Name = "SendStillFrameRadioButton";
			this.SendStillFrameRadioButton.TabStop = true;
			this.m_ToolTip.SetToolTip(this.SendStillFrameRadioButton, resources.GetString("SendStillFrameRadioButton.ToolTip"));
			this.SendStillFrameRadioButton.UseVisualStyleBackColor = true;
			this.SendStillFrameRadioButton.Click += new System.EventHandler(this.SendStillFrameRadioButton_Click);
			// 
			// SendExcerptRadioButton
			// 
			resources.ApplyResources(this.SendExcerptRadioButton, "SendExcerptRadioButton");
			this.SendExcerptRadioButton.Name = "SendExcerptRadioButton";
			this.SendExcerptRadioButton.TabStop = true;
			this.m_ToolTip.SetToolTip(this.SendExcerptRadioButton, resources.GetString("SendExcerptRadioButton.ToolTip"));
			this.SendExcerptRadioButton.UseVisualStyleBackColor = true;
			this.SendExcerptRadioButton.Click += new System.EventHandler(this.SendExcerptRadioButton_Click);
			// 
			// SendEntireSegmentRadioButton
			// 
			resources.ApplyResources(this.SendEntireSegmentRadioButton, "SendEntireSegmentRadioButton");
			this.SendEntireSegmentRadioButton.Name = "SendEntireSegmentRadioButton";
			this.SendEntireSegmentRadioButton.TabStop = true;
			this.m_ToolTip.SetToolTip(this.SendEntireSegmentRadioButton, resources.GetString("SendEntireSegmentRadioButton.ToolTip"));
			this.SendEntireSegmentRadioButton.UseVisualStyleBackColor = true;
			this.SendEntireSegmentRadioButton.Click += new System.EventHandler(this.SendEntireSegmentRadioButton_Click);
			// 
			// RecipientsGroupBox
			// 
			resources.ApplyResources(this.RecipientsGroupBox, "RecipientsGroupBox");
			this.RecipientsGroupBox.Controls.Add(this.TableLayoutPanel_RecipientsButtons);
			this.RecipientsGroupBox.Name = "RecipientsGroupBox";
			this.RecipientsGroupBox.TabStop = false;
			// 
			// TableLayoutPanel_RecipientsButtons
			// 
			resources.ApplyResources(this.TableLayoutPanel_RecipientsButtons, "TableLayoutPanel_RecipientsButtons");
			this.TableLayoutPanel_RecipientsButtons.Controls.Add(this.RecipientsListBox, 0, 0);
			this.TableLayoutPanel_RecipientsButtons.Controls.Add(this.AddRecipientButton, 0, 1);
			this.TableLayoutPanel_RecipientsButtons.Controls.Add(this.EditRecipientButton, 1, 1);
			this.TableLayoutPanel_RecipientsButtons.Controls.Add(this.RemoveRecipientButton, 2, 1);
			this.TableLayoutPanel_RecipientsButtons.Name = "TableLayoutPanel_RecipientsButtons";
			// 
			// RecipientsListBox
			// 
			resources.ApplyResources(this.RecipientsListBox, "RecipientsListBox");
			this.TableLayoutPanel_RecipientsButtons.SetColumnSpan(this.RecipientsListBox, 3);
			this.RecipientsListBox.FormattingEnabled = true;
			this.RecipientsListBox.Name = "RecipientsListBox";
			this.RecipientsListBox.DoubleClick += new System.EventHandler(this.RecipientsListBox_DoubleClick);
			this.RecipientsListBox.SelectedIndexChanged += new System.EventHandler(this.RecipientsListBox_SelectedIndexChanged);
			this.RecipientsListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecipientsListBox_KeyDown);
			// 
			// AddRecipientButton
			// 
			resources.ApplyResources(this.AddRecipientButton, "AddRecipientButton");
			this.AddRecipientButton.Name = "AddRecipientButton";
			this.AddRecipientButton.UseVisualStyleBackColor = true;
			this.AddRecipientButton.Click += new System.EventHandler(this.AddRecipientButton_Click);
			// 
			// EditRecipientButton
			// 
			resources.ApplyResources(this.EditRecipientButton, "EditRecipientButton");
			this.EditRecipientButton.Name = "EditRecipientButton";
			this.EditRecipientButton.UseVisualStyleBackColor = true;
			this.EditRecipientButton.Click += new System.EventHandler(this.EditButton_Click);
			// 
			// RemoveRecipientButton
			// 
			resources.ApplyResources(this.RemoveRecipientButton, "RemoveRecipientButton");
			this.RemoveRecipientButton.Name = "RemoveRecipientButton";
			this.RemoveRecipientButton.UseVisualStyleBackColor = true;
			this.RemoveRecipientButton.Click += new System.EventHandler(this.RemoveRecipientButton_Click);
			// 
			// CommentGroupBox
			// 
			resources.ApplyResources(this.CommentGroupBox, "CommentGroupBox");
			this.CommentGroupBox.Controls.Add(this.CommentTextBox);
			this.CommentGroupBox.Name = "CommentGroupBox";
			this.CommentGroupBox.TabStop = false;
			// 
			// CommentTextBox
			// 
			resources.ApplyResources(this.CommentTextBox, "CommentTextBox");
			this.CommentTextBox.Name = "CommentTextBox";
			this.m_ToolTip.SetToolTip(this.CommentTextBox, resources.GetString("CommentTextBox.ToolTip"));
			this.CommentTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.CommentTextBox_Validating);
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			this.m_ToolTip.SetToolTip(this.ButtonCancel, resources.GetString("ButtonCancel.ToolTip"));
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// SendButton
			// 
			resources.ApplyResources(this.SendButton, "SendButton");
			this.SendButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.SendButton.Name = "SendButton";
			this.m_ToolTip.SetToolTip(this.SendButton, resources.GetString("SendButton.ToolTip"));
			this.SendButton.UseVisualStyleBackColor = true;
			this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
			// 
			// FileInfoGroupBox
			// 
			resources.ApplyResources(this.FileInfoGroupBox, "FileInfoGroupBox");
			this.FileInfoGroupBox.Controls.Add(this.CurrentFramePictureBox);
			this.FileInfoGroupBox.Controls.Add(this.TableLayoutPanel_SegmentInfo);
			this.FileInfoGroupBox.Name = "FileInfoGroupBox";
			this.TableLayoutPanel_UpperSection.SetRowSpan(this.FileInfoGroupBox, 2);
			this.FileInfoGroupBox.TabStop = false;
			// 
			// CurrentFramePictureBox
			// 
			this.CurrentFramePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.CurrentFramePictureBox, "CurrentFramePictureBox");
			this.CurrentFramePictureBox.Name = "CurrentFramePictureBox";
			this.CurrentFramePictureBox.TabStop = false;
			// 
			// TableLayoutPanel_SegmentInfo
			// 
			resources.ApplyResources(this.TableLayoutPanel_SegmentInfo, "TableLayoutPanel_SegmentInfo");
			this.TableLayoutPanel_SegmentInfo.Controls.Add(this.CameraNameDescription, 0, 0);
			this.TableLayoutPanel_SegmentInfo.Controls.Add(this.DurationDescription, 0, 1);
			this.TableLayoutPanel_SegmentInfo.Controls.Add(this.SizeDescription, 0, 2);
			this.TableLayoutPanel_SegmentInfo.Controls.Add(this.CameraNameValueLabel, 1, 0);
			this.TableLayoutPanel_SegmentInfo.Controls.Add(this.DurationValueLabel, 1, 1);
			this.TableLayoutPanel_SegmentInfo.Controls.Add(this.SizeValueLabel, 1, 2);
			this.TableLayoutPanel_SegmentInfo.Name = "TableLayoutPanel_SegmentInfo";
			// 
			// CameraNameDescription
			// 
			resources.ApplyResources(this.CameraNameDescription, "CameraNameDescription");
			this.CameraNameDescription.Name = "CameraNameDescription";
			// 
			// DurationDescription
			// 
			resources.ApplyResources(this.DurationDescription, "DurationDescription");
			this.DurationDescription.Name = "DurationDescription";
			// 
			// SizeDescription
			// 
			resources.ApplyResources(this.SizeDescription, "SizeDescription");
			this.SizeDescription.Name = "SizeDescription";
			// 
			// CameraNameValueLabel
			// 
			resources.ApplyResources(this.CameraNameValueLabel, "CameraNameValueLabel");
			this.CameraNameValueLabel.MaximumSize = new System.Drawing.Size(110, 0);
			this.CameraNameValueLabel.Name = "CameraNameValueLabel";
			// 
			// DurationValueLabel
			// 
			resources.ApplyResources(this.DurationValueLabel, "DurationValueLabel");
			this.DurationValueLabel.MaximumSize = new System.Drawing.Size(110, 0);
			this.DurationValueLabel.Name = "DurationValueLabel";
			// 
			// SizeValueLabel
			// 
			resources.ApplyResources(this.SizeValueLabel, "SizeValueLabel");
			this.SizeValueLabel.MaximumSize = new System.Drawing.Size(110, 0);
			this.SizeValueLabel.Name = "SizeValueLabel";
			// 
			// Divider
			// 
			resources.ApplyResources(this.Divider, "Divider");
			this.Divider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Divider.Name = "Divider";
			// 
			// TableLayoutPanel_BottomButtons
			// 
			resources.ApplyResources(this.TableLayoutPanel_BottomButtons, "TableLayoutPanel_BottomButtons");
			this.TableLayoutPanel_BottomButtons.Controls.Add(this.SendButton, 0, 0);
			this.TableLayoutPanel_BottomButtons.Controls.Add(this.ButtonCancel, 1, 0);
			this.TableLayoutPanel_BottomButtons.Name = "TableLayoutPanel_BottomButtons";
			// 
			// TableLayoutPanel_UpperSection
			// 
			resources.ApplyResources(this.TableLayoutPanel_UpperSection, "TableLayoutPanel_UpperSection");
			this.TableLayoutPanel_UpperSection.Controls.Add(this.FileInfoGroupBox, 0, 0);
			this.TableLayoutPanel_UpperSection.Controls.Add(this.RecipientsGroupBox, 1, 1);
			this.TableLayoutPanel_UpperSection.Controls.Add(this.WhatToSendGroupBox, 1, 0);
			this.TableLayoutPanel_UpperSection.Name = "TableLayoutPanel_UpperSection";
			// 
			// CSendVideoToRecipientForm
			// 
			this.AcceptButton = this.SendButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.Controls.Add(this.TableLayoutPanel_UpperSection);
			this.Controls.Add(this.TableLayoutPanel_BottomButtons);
			this.Controls.Add(this.Divider);
			this.Controls.Add(this.CommentGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CSendVideoToRecipientForm";
			this.ShowInTaskbar = false;
			this.Activated += new System.EventHandler(this.CSendVideoToRecipientForm_Activated);
			this.Load += new System.EventHandler(this.CSendVideoToRecipientForm_Load);
			this.WhatToSendGroupBox.ResumeLayout(false);
			this.WhatToSendGroupBox.PerformLayout();
			this.RecipientsGroupBox.ResumeLayout(false);
			this.RecipientsGroupBox.PerformLayout();
			this.TableLayoutPanel_RecipientsButtons.ResumeLayout(false);
			this.TableLayoutPanel_RecipientsButtons.PerformLayout();
			this.CommentGroupBox.ResumeLayout(false);
			this.CommentGroupBox.PerformLayout();
			this.FileInfoGroupBox.ResumeLayout(false);
			this.FileInfoGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CurrentFramePictureBox)).EndInit();
			this.TableLayoutPanel_SegmentInfo.ResumeLayout(false);
			this.TableLayoutPanel_SegmentInfo.PerformLayout();
			this.TableLayoutPanel_BottomButtons.ResumeLayout(false);
			this.TableLayoutPanel_BottomButtons.PerformLayout();
			this.TableLayoutPanel_UpperSection.ResumeLayout(false);
			this.TableLayoutPanel_UpperSection.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Container that m_ToolTip is created in, so disposing it in Dispose releases the tooltip.
		/// </summary>
		private IContainer components;
		private GroupBox WhatToSendGroupBox;
		private RadioButton SendExcerptRadioButton;
		private RadioButton SendStillFrameRadioButton;
		private RadioButton SendEntireSegmentRadioButton;
		private GroupBox RecipientsGroupBox;
		private GroupBox CommentGroupBox;
		private TextBox CommentTextBox;
		private Button ButtonCancel;
		private Button SendButton;
		private ToolTip m_ToolTip;
		private GroupBox FileInfoGroupBox;
		private ListBox RecipientsListBox;
		private Button AddRecipientButton;
		private Button RemoveRecipientButton;
		private PictureBox CurrentFramePictureBox;
		private Label Divider;
		private Label DurationDescription;
		private Label CameraNameValueLabel;
		private Label CameraNameDescription;
		private Label SizeValueLabel;
		private Label SizeDescription;
		private Label DurationValueLabel;
		private Button EditRecipientButton;
		private TableLayoutPanel TableLayoutPanel_RecipientsButtons;
		private TableLayoutPanel TableLayoutPanel_BottomButtons;
		private TableLayoutPanel TableLayoutPanel_SegmentInfo;
		private TableLayoutPanel TableLayoutPanel_UpperSection;
	}
}
