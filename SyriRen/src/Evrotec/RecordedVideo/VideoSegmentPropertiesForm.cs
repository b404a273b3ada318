/*
 * Shows one recorded clip's properties and lets the user edit some of them; the caller must set
 * Camera and Segment before the form loads, because every step dereferences both. On load the form
 * subscribes to the camera's segment-change events, makes sure the clip file holds a thumbnail,
 * fills the boxes from values cached on the segment, then overrides and extends them with metadata
 * and media info read from the file itself. Baseline fields record the title, description and
 * protection last read or written, so a save touches only what differs. FormClosing removes the
 * event subscriptions that Load added.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.XMPP;
using SyriRen.WindowsMedia.MetaData;
using SyriRen.WindowsMedia.MediaTypes;
using SyriRen.WindowsMedia.Common;
using SyriRen.WindowsMedia.Readers;

namespace SyriRen.Evrotec.RecordedVideo
{
    /// <summary>
    /// Designer layout and event wiring live in InitializeComponent at the end; all behaviour is in
    /// the handlers and the three read/save helpers.
    /// </summary>
    public class VideoSegmentPropertiesForm : Form
    {
        /// <summary>
        /// Camera that owns the segment; also the source of the VideoSegments collection used for
        /// events, protection and thumbnail flags.
        /// </summary>
        private CCamera m_camera;
        private VideoSegment m_segment;
        /// <summary>
        /// Title as last read from or written to the file, or empty when the file had none; a
        /// generated default title shown in the box therefore differs from it and is written on the
        /// next save.
        /// </summary>
        private string m_originalTitle;
        private string m_originalDescription;
        /// <summary>
        /// Protection state the segment had when last read or saved; SaveVideoSegmentData compares
        /// the checkbox against it to decide whether to call SetVideoSegmentIsProtected.
        /// </summary>
        private bool m_originalProtectedLocally;
        /// <summary>
        /// Stored for display only; nothing in this form writes the uploaded-online state back.
        /// </summary>
        private bool m_originalUploadedOnline;

        /// <summary>
        /// Never assigned by InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl PropertiesTabControl;
        private System.Windows.Forms.TabPage GeneralTabPage;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Button FormCancelButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.TextBox DescriptionTextBox;
        private System.Windows.Forms.TextBox TitleTextBox;
        private System.Windows.Forms.Label DescriptionLabel;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.TextBox CameraNameTextBox;
        private System.Windows.Forms.Label CameraNameLabel;
        private System.Windows.Forms.PictureBox ThumbnailPictureBox;
        private System.Windows.Forms.TextBox DurationTextBox;
        private System.Windows.Forms.Label DurationLabel;
        private System.Windows.Forms.TextBox StartTimeTextBox;
        private System.Windows.Forms.Label StartTimeLabel;
        private System.Windows.Forms.TextBox FileSizeTextBox;
        private System.Windows.Forms.Label FileSizeLabel;
        private System.Windows.Forms.Label UploadedOnlineLabel;
        private System.Windows.Forms.Label ProtectedLocallyLabel;
        private System.Windows.Forms.Label TriggeredEmailAlertLabel;
        private System.Windows.Forms.TextBox VideoFileTextBox;
        private System.Windows.Forms.Label VideoFileLabel;
        private System.Windows.Forms.PictureBox CameraTypePictureBox;
        private System.Windows.Forms.TextBox BitRateTextBox;
        private System.Windows.Forms.Label BitRateLabel;
        private System.Windows.Forms.TextBox ResolutionTextBox;
        private System.Windows.Forms.Label ResolutionLabel;
        private System.Windows.Forms.TextBox FrameRateTextBox;
        private System.Windows.Forms.Label FrameRateLabel;
        private System.Windows.Forms.CheckBox UploadedOnlineCheckBox;
        private System.Windows.Forms.CheckBox ProtectedLocallyCheckBox;
        private System.Windows.Forms.CheckBox TriggeredEmailAlertCheckBox;
        private System.Windows.Forms.Button UploadButton;
        private System.Windows.Forms.TextBox AmountOfMotionTextBox;
        private System.Windows.Forms.Label AmountOfMotionLabel;
        private System.Windows.Forms.TableLayoutPanel VideoPropertiesTableLayout;
        private System.Windows.Forms.TableLayoutPanel OkCancelApplyTableLayout;
        private System.Windows.Forms.TableLayoutPanel BooleanPropertiesTableLayout;

        public VideoSegmentPropertiesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before Show, since Load reads m_camera without a null check.
        /// </summary>
        public CCamera Camera
        {
            get { return m_camera; }
            set { m_camera = value; }
        }

        public VideoSegment Segment
        {
            get { return m_segment; }
            set { m_segment = value; }
        }

        /// <summary>
        /// Centres the dialog on the main window, for example main at (100, 50) sized 1000x800 and
        /// dialog 400x300 gives (100+500-200, 50+400-150) = (400, 300).
        /// </summary>
        private void VideoSegmentPropertiesForm_Load(object sender, EventArgs e)
        {
            //position in middle of evrotec editor
            Point p = G.MainForm.Location;
            int w = G.MainForm.Width;
            int h = G.MainForm.Height;
            Location = new Point(p.X + (w / 2) - (Width / 2),
                                 p.Y + (h / 2) - (Height / 2));
            
            Icon = MyBitmaps.CommandCenterIcon;

            // Paired with the removals in FormClosing; if they were not removed, the collection
            // would keep calling into a closed form.
            m_camera.VideoSegments.VideoSegmentIsProtectedChanged += VideoSegments_VideoSegmentIsProtectedChanged;
            m_camera.VideoSegments.VideoSegmentIsUploadedOnlineChanged += VideoSegments_VideoSegmentIsUploadedOnlineChanged;


			//  Stop any Timeline Playback
			if(G.MainForm.DvssMode==DvssModes.Search)
				G.CameraMgr.Playback_StopAllCameras();

            // Runs before the metadata read so that the picture attribute read there can already
            // be present in the file.
            EnsureVideoFileHasThumbnail();

            // Must come before ReadVideoSegmentMetaData, which overwrites the camera name box when
            // the file carries its own camera name.
            ReadVideoSegmentCachedData();

            // Filling the title and description boxes raises TextChanged and enables Apply, which
            // is why Apply is disabled again only after both reads.
            ReadVideoSegmentMetaData();

            //disable the apply button
            ApplyButton.Enabled = false;
        }

        private void VideoSegmentPropertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_camera.VideoSegments.VideoSegmentIsProtectedChanged -= VideoSegments_VideoSegmentIsProtectedChanged;
            m_camera.VideoSegments.VideoSegmentIsUploadedOnlineChanged -= VideoSegments_VideoSegmentIsUploadedOnlineChanged;
        }

        /// <summary>
        /// Events for other segments of the camera are ignored; for this one, re-reading replaces
        /// the checkbox states and baselines with the segment's current values, dropping any
        /// unsaved checkbox change.
        /// </summary>
        private void VideoSegments_VideoSegmentIsProtectedChanged(object sender, VideoSegmentEventArgs e)
        {
            if (e.Segment == m_segment)
            {
                ReadVideoSegmentCachedData();
            }
        }

        private void VideoSegments_VideoSegmentIsUploadedOnlineChanged(object sender, VideoSegmentEventArgs e)
        {
            if (e.Segment == m_segment)
            {
                ReadVideoSegmentCachedData();
            }
        }

        /// <summary>
        /// Closes only when the save fully succeeded; on failure SaveVideoSegmentData has already
        /// shown the error and the dialog stays open for another try.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (SaveVideoSegmentData())
            {
                Close();
            }
        }

        /// <summary>
        /// Closes without saving, so any edits not yet applied are discarded.
        /// </summary>
        private void FormCancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saves and keeps the dialog open; the result is ignored because failures are reported
        /// inside the save.
        /// </summary>
        private void ApplyButton_Click(object sender, EventArgs e)
        { 
            SaveVideoSegmentData();
        }

        /// <summary>
        /// Acts only while the button is shown, which ReadVideoSegmentCachedData allows only for a
        /// clip not yet uploaded with a logged-in, registered session.
        /// </summary>
        private void UploadButton_Click(object sender, EventArgs e)
        {
            if (UploadButton.Visible)
            {
                // Saves first so an edited title or description is in the file before it is
                // uploaded; the upload proceeds even if this save fails.
                SaveVideoSegmentData();

                RemoteVideoUploadProgressForm uploadForm = new RemoteVideoUploadProgressForm();

                uploadForm.Camera = m_camera;
                uploadForm.Segment = m_segment;
                uploadForm.ProtectVideoOnSuccessfulUpload = false;
                // Shown modeless and owned by this dialog, so the properties form stays usable
                // during the upload.
                uploadForm.Show(this);
            }
        }

        /// <summary>
        /// Any change enables Apply, including the programmatic assignment during load; Load
        /// disables it again afterwards.
        /// </summary>
        private void TitleTextBox_TextChanged(object sender, EventArgs e)
        {
            //enable the apply button
            ApplyButton.Enabled = true;
        }

        private void DescriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            //enable the apply button
            ApplyButton.Enabled = true;
        }

        /// <summary>
        /// Only this checkbox has a handler; the other two checkboxes are never saved by this form.
        /// </summary>
        private void ProtectedLocallyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            //enable the apply button
            ApplyButton.Enabled = true;
        }

        /// <summary>
        /// Holds an AllowVideoFileWrite scope for the whole operation so the file may be modified,
        /// and the scope ends when the using block disposes it.
        /// </summary>
        private void EnsureVideoFileHasThumbnail()
        {
            using (new AllowVideoFileWrite(m_camera, m_segment))
            {
                string fullFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(m_camera, m_segment);

                //  This call needs to be made on the main thread for Win_Xp, otherwise it won't work
                CDxCam.EnsureThumbnailIsPresent(fullFilePath, 2000 * C.s64_100NS_Per_Millisecond, 750 * C.s64_100NS_Per_Millisecond);

                // Records on the segment that it now has a thumbnail, so the segment's cached
                // state matches the file.
                m_camera.VideoSegments.SetVideoSegmentHasThumbnail(m_segment, true);
            }
        }

        /// <summary>
        /// Fills the boxes from values cached on the segment and reads nothing from the video file;
        /// also called again from the segment-change handlers.
        /// </summary>
        private void ReadVideoSegmentCachedData()
        {
            DateTime startTime = m_segment.StartTime;
            TimeSpan duration = m_segment.Duration;
            TimeSpan amountOfMotion = m_segment.AmountOfMotion;

            CameraNameTextBox.Text = m_camera.strCamNameNotNullOrEmpty;
            // Uses the "f" pattern, the current culture's long date with short time.
            StartTimeTextBox.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:f}", startTime);
            
            // milliseconds left over after the whole seconds, rounded to the nearest millisecond
            duration = TimeSpan.FromTicks((long)Math.Round((double)duration.Ticks / TimeSpan.TicksPerMillisecond) * TimeSpan.TicksPerMillisecond);
            int hundredsOfThousandthsOfASecondRoundedToNearestThousandth
                            = (int)Math.Round((double)(duration.Ticks - duration.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond)
                                              / TimeSpan.TicksPerMillisecond);

            // Hours, minutes and seconds come from the TimeSpan, and milliseconds from the rounded
            // sub-second remainder; for 1:02:03.4567 the remainder is 4,567,000 ticks, which is
            // 456.7 ms, rounded to 457, and the result is shown as 01:02:03.457 using the
            // culture's time and decimal separators.
            DurationTextBox.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{2:D2}{0}{3:D2}{0}{4:D2}{1}{5:D3}",
                                                 System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator,
                                                 System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                                 duration.Hours, duration.Minutes, duration.Seconds,
                                                 hundredsOfThousandthsOfASecondRoundedToNearestThousandth);


            // Zero motion is shown with the "not set" resource text rather than as 00:00:00.000.
            if (amountOfMotion.Ticks == 0)
            {
                AmountOfMotionTextBox.Text = Resources.VideoSegmentPropertiesForm_PropertyNotSet;
            }
            else
            {
                // Same sub-second rounding as for the duration, applied to the amount of motion.
                amountOfMotion = TimeSpan.FromTicks((long)Math.Round((double)amountOfMotion.Ticks / TimeSpan.TicksPerMillisecond) * TimeSpan.TicksPerMillisecond);
                hundredsOfThousandthsOfASecondRoundedToNearestThousandth = (int)Math.Round((double)(amountOfMotion.Ticks - amountOfMotion.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond)
                                              / TimeSpan.TicksPerMillisecond);

                AmountOfMotionTextBox.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{2:D2}{0}{3:D2}{0}{4:D2}{1}{5:D3}",
                                                     System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator,
                                                     System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                                     amountOfMotion.Hours, amountOfMotion.Minutes, amountOfMotion.Seconds,
                                                     hundredsOfThousandthsOfASecondRoundedToNearestThousandth);
            }

            // The Windows shell formatter turns the byte count into a short size string in units
            // it chooses.
            FileSizeTextBox.Text = Shlwapi.StrFormatByteSize(m_segment.FileSizeBytes);
            VideoFileTextBox.Text = G.VideoFileManager.GetFullFilePathForVideoSegment(m_camera, m_segment);

            //store current state
            m_originalProtectedLocally = m_segment.IsProtected;
            // Baselines are refreshed every time this runs, so the event handlers also reset what
            // a later save compares against.
            m_originalUploadedOnline = m_segment.IsUploadedOnline;

            //cached variables
            TriggeredEmailAlertCheckBox.Checked = m_segment.TriggeredEmailAlert;
            ProtectedLocallyCheckBox.Checked = m_originalProtectedLocally;
            UploadedOnlineCheckBox.Checked = m_originalUploadedOnline;

            // Hidden by default; it becomes visible only when the clip is not uploaded, remote
            // viewing is logged in, and both the registered product count and the serial number
            // are above zero.
            UploadButton.Visible = false;

            if (!m_segment.IsUploadedOnline && G.RemoteViewing.LoginStatus == LoginStatus.LoggedIn)
            {
                int productCount;
                long seialNumber;
                G.RemoteViewing.ExtractRegisteredProductInfo(out productCount,
                                                               out seialNumber);

                if (productCount > 0 && seialNumber > 0)
                {
                    UploadButton.Visible = true;
                }
            }
        }

        /// <summary>
        /// Opens the file read-only for metadata, then separately with a synchronous reader for the
        /// frame size; both are opened and closed within this method.
        /// </summary>
        private void ReadVideoSegmentMetaData()
        {
            string title = string.Empty;
            string description = string.Empty;
            string framerate = string.Empty;
            string bitrate = string.Empty;
            string cameraName = string.Empty;
            byte[] thumbnailBytes = null;

            // Reset so that any attribute missing from the file leaves an empty baseline.
            m_originalTitle = string.Empty;
            m_originalDescription = string.Empty;


            string fullFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(m_camera, m_segment);

            using (WMFSDKMetadataEditor metaDataEditor = new WMFSDKMetadataEditor(G.EvrotecEventLog))
            {
                if (metaDataEditor.OpenFileForRead(fullFilePath))
                {
                    // When the file has no title, the box shows a default built from the camera
                    // name and start time while the baseline stays empty, so the first save writes
                    // that default even when the user did not edit it.
                    if (metaDataEditor.GetAttribute("Title", 0, out title))
                    {
                        m_originalTitle = title;
                    }
                    else
                    {
                        title = string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                                              Resources.VideoSegment_CameraNameAndStartTime, 
                                              m_camera.strCamNameNotNullOrEmpty,
                                              m_segment.StartTime);
                    }

                    if (metaDataEditor.GetAttribute("Description", 0, out description))
                    {
                        m_originalDescription = description;
                    }

                    // These are shown below only when they come back non-empty.
                    metaDataEditor.GetAttribute("LukFramerate", 0, out framerate);
                    metaDataEditor.GetAttribute("LukBitrate", 0, out bitrate);
                    metaDataEditor.GetAttribute("LukCamName", 0, out cameraName);

                    WM_PICTURE wmPicture;
                    // Reads the picture attribute at index 0; its bytes become the thumbnail
                    // below.
                    if (metaDataEditor.GetAttribute(0, out wmPicture))
                    {
                        thumbnailBytes = wmPicture.data;
                    }

                    // Nothing was changed, so the file is closed without writing.
                    metaDataEditor.CloseFileWithoutSavingChanges();
                }
            }

            int frameWidth = 0;
            int frameHeight = 0;

            // When several output types carry video info, the last one wins; with none, the
            // resolution is formatted with 0 and 0.
            using (WMFSDKSyncReader reader = new WMFSDKSyncReader())
            {
                reader.Open(fullFilePath);
                foreach (WindowsMediaType traverse in reader.GetOutputMediaTypes())
                {
                    if (traverse.MediaType.formattype == MediaTypes.WMFORMAT_VideoInfo)
                    {
                        frameWidth = traverse.WindowsMediaVideoInfoHeader.bmiHeader.biWidth;
                        frameHeight = traverse.WindowsMediaVideoInfoHeader.bmiHeader.biHeight;
                    }
                }
                reader.Close();
            }

            TitleTextBox.Text = title;
            DescriptionTextBox.Text = description;
            ResolutionTextBox.Text = string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        Resources.VideoSegment_Resolution,
                        frameWidth, frameHeight);

            if (!string.IsNullOrEmpty(framerate))
            {
                FrameRateTextBox.Text = string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        Resources.VideoSegment_FrameRate_0_FramesPerSecond,
                        framerate);
            }

            if (!string.IsNullOrEmpty(bitrate))
            {
                BitRateTextBox.Text = string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        Resources.BitRate_0_KilobitsPerSecond,
                        bitrate);
            }

            if (!string.IsNullOrEmpty(cameraName))
            {
                // The camera name stored in the file takes precedence over the camera's current
                // name.
                CameraNameTextBox.Text = cameraName;
            }

            // Used as-is when it already matches the picture box size; otherwise it is scaled with
            // GetThumbnailImage, whose abort callback always returns false, so the scaling is
            // never cancelled.
            if (thumbnailBytes != null &&
                thumbnailBytes.Length > 0)
            {
                System.IO.MemoryStream MemoryStream =
                    new System.IO.MemoryStream(thumbnailBytes);

                System.Drawing.Bitmap bitmap =
                    new System.Drawing.Bitmap(MemoryStream);

                // Rescale not really required, old size is one thats used
                if (bitmap.Width == ThumbnailPictureBox.Width &&
                    bitmap.Height == ThumbnailPictureBox.Height)
                {
                    ThumbnailPictureBox.BackgroundImage = bitmap;
                }
                else
                {
                    ThumbnailPictureBox.BackgroundImage =
                        bitmap.GetThumbnailImage(
                            ThumbnailPictureBox.Width,
                            ThumbnailPictureBox.Height, delegate { return false; }, IntPtr.Zero);
                }

            }
        }

		/// <summary>
		/// Returns true only when every metadata write succeeded. Title and description are written
		/// only if they differ from the baselines, and only the changed attribute is set. The
		/// protection change is applied whatever the metadata outcome. The default error text is
		/// replaced by the write-to-file message when the file cannot be opened for writing.
		/// </summary>
		private bool SaveVideoSegmentData()
		{
			bool allGood = true;
			string errorMessage = Resources.VideoSegmentPropertiesForm_SaveError_Unexpected;

			// The write scope covers only the metadata writes; the protection change below happens
			// after it has been disposed.
			using (new AllowVideoFileWrite(m_camera, m_segment))
			{
				try
				{
					string newTitle = TitleTextBox.Text;
					string newDescription = DescriptionTextBox.Text;

					//see if anything differs
					if (newTitle != m_originalTitle ||
						newDescription != m_originalDescription)
					{
						string fullFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(m_camera, m_segment);

						//write to meta data
						using (WMFSDKMetadataEditor metaDataEditor = new WMFSDKMetadataEditor(G.EvrotecEventLog))
						{
							allGood = metaDataEditor.OpenFileForReadWrite(fullFilePath);
						    if (!allGood)
						    {
						        errorMessage = Resources.VideoSegmentPropertiesForm_SaveError_WriteToFile;
						    }
						    else
						    {
						        try
						        {
						            // Each write is attempted only if the earlier steps succeeded,
						            // and a baseline moves only after its own write succeeds, so a
						            // retry writes just what is still outstanding.
						            if (allGood &&
						                newTitle != m_originalTitle)
						            {
						                allGood = metaDataEditor.SetAttribute("Title", newTitle);
						                if (allGood)
						                {
						                    m_originalTitle = newTitle;
						                }
						            }

						            if (allGood &&
						                newDescription != m_originalDescription)
						            {
						                allGood = metaDataEditor.SetAttribute("Description", newDescription);
						                if (allGood)
						                {
						                    m_originalDescription = newDescription;
						                }
						            }
						        }
						        catch (Exception exception)
						        {
						            allGood = false;
						            G.EvrotecEventLog.Write(LogLevel.Error,
						                                  string.Format(CultureInfo.InvariantCulture, 
                                                          "Unexpected error in {0}: {1}",
						                                                  MethodBase.GetCurrentMethod().Name,
						                                                  exception));

						        }

						        // Reached even after a write throws, because the inner catch logs
						        // the exception and continues.
						        metaDataEditor.CloseFile();
						    }
						}
					}
				}
				catch (Exception exception)
				{
					allGood = false;
					G.EvrotecEventLog.Write(LogLevel.Error,
					                      string.Format(CultureInfo.InvariantCulture, "Unexpected error in {0}: {1}",
					                                    MethodBase.GetCurrentMethod().Name, exception));

				}
			}

			// Compared against the baseline rather than the original load value, so saving twice
			// without a change does not call SetVideoSegmentIsProtected again.
			bool isProtectedLocally = ProtectedLocallyCheckBox.Checked;
			if (m_originalProtectedLocally != isProtectedLocally)
			{
				m_camera.VideoSegments.SetVideoSegmentIsProtected(m_segment, isProtectedLocally);
				m_originalProtectedLocally = isProtectedLocally;
			}

			// Apply is disabled only after full success, so after a failure it stays enabled for a
			// retry.
			if (allGood)
			{
				//no further update is needed until a change is made
				ApplyButton.Enabled = false;
			}
			else
			{
				MessageBox.Show(this, errorMessage, Resources.VideoSegmentPropertiesForm_SaveError_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return allGood;
		}

		/// <summary>
		/// Disposes the designer container when present, then the form's own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Builds the controls, applies text and layout from the form's resource file, places the
        /// controls in the table layouts, and wires the handlers: title and description
        /// TextChanged, protection CheckedChanged, the four buttons, Load and FormClosing.
        /// Read-only text boxes are given fixed minimum sizes, and some with maximum sizes too, and
        /// the Cancel button also sets DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoSegmentPropertiesForm));
            this.PropertiesTabControl = new System.Windows.Forms.TabControl();
            this.GeneralTabPage = new System.Windows.Forms.TabPage();
            this.DescriptionTextBox = new System.Windows.Forms.TextBox();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.TitleTextBox = new System.Windows.Forms.TextBox();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.BooleanPropertiesTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.UploadedOnlineCheckBox = new System.Windows.Forms.CheckBox();
            this.UploadedOnlineLabel = new System.Windows.Forms.Label();
            this.ProtectedLocallyCheckBox = new System.Windows.Forms.CheckBox();
            this.ProtectedLocallyLabel = new System.Windows.Forms.Label();
            this.TriggeredEmailAlertCheckBox = new System.Windows.Forms.CheckBox();
            this.TriggeredEmailAlertLabel = new System.Windows.Forms.Label();
            this.VideoPropertiesTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.UploadButton = new System.Windows.Forms.Button();
            this.FrameRateTextBox = new System.Windows.Forms.TextBox();
            this.ResolutionTextBox = new System.Windows.Forms.TextBox();
            this.CameraTypePictureBox = new System.Windows.Forms.PictureBox();
            this.FileSizeTextBox = new System.Windows.Forms.TextBox();
            this.AmountOfMotionTextBox = new System.Windows.Forms.TextBox();
            this.DurationTextBox = new System.Windows.Forms.TextBox();
            this.VideoFileTextBox = new System.Windows.Forms.TextBox();
            this.StartTimeTextBox = new System.Windows.Forms.TextBox();
            this.StartTimeLabel = new System.Windows.Forms.Label();
            this.CameraNameTextBox = new System.Windows.Forms.TextBox();
            this.CameraNameLabel = new System.Windows.Forms.Label();
            this.ThumbnailPictureBox = new System.Windows.Forms.PictureBox();
            this.BitRateTextBox = new System.Windows.Forms.TextBox();
            this.VideoFileLabel = new System.Windows.Forms.Label();
            this.DurationLabel = new System.Windows.Forms.Label();
            this.AmountOfMotionLabel = new System.Windows.Forms.Label();
            this.FileSizeLabel = new System.Windows.Forms.Label();
            this.ResolutionLabel = new System.Windows.Forms.Label();
            this.FrameRateLabel = new System.Windows.Forms.Label();
            this.BitRateLabel = new System.Windows.Forms.Label();
            this.ApplyButton = new System.Windows.Forms.Button();
            this.FormCancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.OkCancelApplyTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.PropertiesTabControl.SuspendLayout();
            this.GeneralTabPage.SuspendLayout();
            this.BooleanPropertiesTableLayout.SuspendLayout();
            this.VideoPropertiesTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CameraTypePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThumbnailPictureBox)).BeginInit();
            this.OkCancelApplyTableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // PropertiesTabControl
            // 
            resources.ApplyResources(this.PropertiesTabControl, "PropertiesTabControl");
            this.PropertiesTabControl.Controls.Add(this.GeneralTabPage);
            this.PropertiesTabControl.Name = "PropertiesTabControl";
            this.PropertiesTabControl.SelectedIndex = 0;
            // 
            // GeneralTabPage
            // 
            this.GeneralTabPage.Controls.Add(this.DescriptionTextBox);
            this.GeneralTabPage.Controls.Add(this.DescriptionLabel);
            this.GeneralTabPage.Controls.Add(this.TitleTextBox);
            this.GeneralTabPage.Controls.Add(this.TitleLabel);
            this.GeneralTabPage.Controls.Add(this.BooleanPropertiesTableLayout);
            this.GeneralTabPage.Controls.Add(this.VideoPropertiesTableLayout);
            resources.ApplyResources(this.GeneralTabPage, "GeneralTabPage");
            this.GeneralTabPage.Name = "GeneralTabPage";
            this.GeneralTabPage.UseVisualStyleBackColor = true;
            // 
            // DescriptionTextBox
            // 
            resources.ApplyResources(this.DescriptionTextBox, "DescriptionTextBox");
            this.DescriptionTextBox.Name = "DescriptionTextBox";
            this.DescriptionTextBox.TextChanged += new System.EventHandler(this.DescriptionTextBox_TextChanged);
            // 
            // DescriptionLabel
            // 
            resources.ApplyResources(this.DescriptionLabel, "DescriptionLabel");
            this.DescriptionLabel.Name = "DescriptionLabel";
            // 
            // TitleTextBox
            // 
            resources.ApplyResources(this.TitleTextBox, "TitleTextBox");
            this.TitleTextBox.Name = "TitleTextBox";
            this.TitleTextBox.TextChanged += new System.EventHandler(this.TitleTextBox_TextChanged);
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.Name = "TitleLabel";
            // 
            // BooleanPropertiesTableLayout
            // 
            resources.ApplyResources(this.BooleanPropertiesTableLayout, "BooleanPropertiesTableLayout");
            this.BooleanPropertiesTableLayout.Controls.Add(this.UploadedOnlineCheckBox, 7, 0);
            this.BooleanPropertiesTableLayout.Controls.Add(this.UploadedOnlineLabel, 6, 0);
            this.BooleanPropertiesTableLayout.Controls.Add(this.ProtectedLocallyCheckBox, 4, 0);
            this.BooleanPropertiesTableLayout.Controls.Add(this.ProtectedLocallyLabel, 3, 0);
            this.BooleanPropertiesTableLayout.Controls.Add(this.TriggeredEmailAlertCheckBox, 1, 0);
            this.BooleanPropertiesTableLayout.Controls.Add(this.TriggeredEmailAlertLabel, 0, 0);
            this.BooleanPropertiesTableLayout.Name = "BooleanPropertiesTableLayout";
            // 
            // UploadedOnlineCheckBox
            // 
            resources.ApplyResources(this.UploadedOnlineCheckBox, "UploadedOnlineCheckBox");
            this.UploadedOnlineCheckBox.Name = "UploadedOnlineCheckBox";
            this.UploadedOnlineCheckBox.UseVisualStyleBackColor = true;
            // 
            // UploadedOnlineLabel
            // 
            resources.ApplyResources(this.UploadedOnlineLabel, "UploadedOnlineLabel");
            this.UploadedOnlineLabel.Name = "UploadedOnlineLabel";
            // 
            // ProtectedLocallyCheckBox
            // 
            resources.ApplyResources(this.ProtectedLocallyCheckBox, "ProtectedLocallyCheckBox");
            this.ProtectedLocallyCheckBox.Name = "ProtectedLocallyCheckBox";
            this.ProtectedLocallyCheckBox.UseVisualStyleBackColor = true;
            this.ProtectedLocallyCheckBox.CheckedChanged += new System.EventHandler(this.ProtectedLocallyCheckBox_CheckedChanged);
            // 
            // ProtectedLocallyLabel
            // 
            resources.ApplyResources(this.ProtectedLocallyLabel, "ProtectedLocallyLabel");
            this.ProtectedLocallyLabel.Name = "ProtectedLocallyLabel";
            // 
            // TriggeredEmailAlertCheckBox
            // 
            resources.ApplyResources(this.TriggeredEmailAlertCheckBox, "TriggeredEmailAlertCheckBox");
            this.TriggeredEmailAlertCheckBox.Name = "TriggeredEmailAlertCheckBox";
            this.TriggeredEmailAlertCheckBox.UseVisualStyleBackColor = true;
            // 
            // TriggeredEmailAlertLabel
            // 
            resources.ApplyResources(this.TriggeredEmailAlertLabel, "TriggeredEmailAlertLabel");
            this.TriggeredEmailAlertLabel.Name = "TriggeredEmailAlertLabel";
            // 
            // VideoPropertiesTableLayout
            // 
            resources.ApplyResources(this.VideoPropertiesTableLayout, "VideoPropertiesTableLayout");
            this.VideoPropertiesTableLayout.BackColor = System.Drawing.Color.Transparent;
            this.VideoPropertiesTableLayout.Controls.Add(this.UploadButton, 3, 8);
            this.VideoPropertiesTableLayout.Controls.Add(this.FrameRateTextBox, 2, 7);
            this.VideoPropertiesTableLayout.Controls.Add(this.ResolutionTextBox, 2, 6);
            this.VideoPropertiesTableLayout.Controls.Add(this.CameraTypePictureBox, 0, 0);
            this.VideoPropertiesTableLayout.Controls.Add(this.FileSizeTextBox, 2, 5);
            this.VideoPropertiesTableLayout.Controls.Add(this.AmountOfMotionTextBox, 2, 4);
            this.VideoPropertiesTableLayout.Controls.Add(this.DurationTextBox, 2, 3);
            this.VideoPropertiesTableLayout.Controls.Add(this.VideoFileTextBox, 2, 2);
            this.VideoPropertiesTableLayout.Controls.Add(this.StartTimeTextBox, 2, 1);
            this.VideoPropertiesTableLayout.Controls.Add(this.StartTimeLabel, 1, 1);
            this.VideoPropertiesTableLayout.Controls.Add(this.CameraNameTextBox, 2, 0);
            this.VideoPropertiesTableLayout.Controls.Add(this.CameraNameLabel, 1, 0);
            this.VideoPropertiesTableLayout.Controls.Add(this.ThumbnailPictureBox, 3, 3);
            this.VideoPropertiesTableLayout.Controls.Add(this.BitRateTextBox, 2, 8);
            this.VideoPropertiesTableLayout.Controls.Add(this.VideoFileLabel, 0, 2);
            this.VideoPropertiesTableLayout.Controls.Add(this.DurationLabel, 0, 3);
            this.VideoPropertiesTableLayout.Controls.Add(this.AmountOfMotionLabel, 0, 4);
            this.VideoPropertiesTableLayout.Controls.Add(this.FileSizeLabel, 0, 5);
            this.VideoPropertiesTableLayout.Controls.Add(this.ResolutionLabel, 0, 6);
            this.VideoPropertiesTableLayout.Controls.Add(this.FrameRateLabel, 0, 7);
            this.VideoPropertiesTableLayout.Controls.Add(this.BitRateLabel, 0, 8);
            this.VideoPropertiesTableLayout.Name = "VideoPropertiesTableLayout";
            // 
            // UploadButton
            // 
            resources.ApplyResources(this.UploadButton, "UploadButton");
            this.UploadButton.Name = "UploadButton";
            this.VideoPropertiesTableLayout.SetRowSpan(this.UploadButton, 2);
            this.UploadButton.UseVisualStyleBackColor = true;
            this.UploadButton.Click += new System.EventHandler(this.UploadButton_Click);
            // 
            // FrameRateTextBox
            // 
            resources.ApplyResources(this.FrameRateTextBox, "FrameRateTextBox");
            this.FrameRateTextBox.MaximumSize = new System.Drawing.Size(150, 21);
            this.FrameRateTextBox.MinimumSize = new System.Drawing.Size(40, 21);
            this.FrameRateTextBox.Name = "FrameRateTextBox";
            this.FrameRateTextBox.ReadOnly = true;
            // 
            // ResolutionTextBox
            // 
            resources.ApplyResources(this.ResolutionTextBox, "ResolutionTextBox");
            this.ResolutionTextBox.MaximumSize = new System.Drawing.Size(150, 21);
            this.ResolutionTextBox.MinimumSize = new System.Drawing.Size(40, 21);
            this.ResolutionTextBox.Name = "ResolutionTextBox";
            this.ResolutionTextBox.ReadOnly = true;
            // 
            // CameraTypePictureBox
            // 
            resources.ApplyResources(this.CameraTypePictureBox, "CameraTypePictureBox");
            this.CameraTypePictureBox.Name = "CameraTypePictureBox";
            this.VideoPropertiesTableLayout.SetRowSpan(this.CameraTypePictureBox, 2);
            this.CameraTypePictureBox.TabStop = false;
            // 
            // FileSizeTextBox
            // 
            resources.ApplyResources(this.FileSizeTextBox, "FileSizeTextBox");
            this.FileSizeTextBox.MaximumSize = new System.Drawing.Size(150, 21);
            this.FileSizeTextBox.MinimumSize = new System.Drawing.Size(40, 21);
            this.FileSizeTextBox.Name = "FileSizeTextBox";
            this.FileSizeTextBox.ReadOnly = true;
            // 
            // AmountOfMotionTextBox
            // 
            resources.ApplyResources(this.AmountOfMotionTextBox, "AmountOfMotionTextBox");
            this.AmountOfMotionTextBox.MaximumSize = new System.Drawing.Size(150, 21);
            this.AmountOfMotionTextBox.MinimumSize = new System.Drawing.Size(40, 21);
            this.AmountOfMotionTextBox.Name = "AmountOfMotionTextBox";
            this.AmountOfMotionTextBox.ReadOnly = true;
            // 
            // DurationTextBox
            // 
            resources.ApplyResources(this.DurationTextBox, "DurationTextBox");
            this.DurationTextBox.MaximumSize = new System.Drawing.Size(150, 21);
            this.DurationTextBox.MinimumSize = new System.Drawing.Size(40, 21);
            this.DurationTextBox.Name = "DurationTextBox";
            this.DurationTextBox.ReadOnly = true;
            // 
            // VideoFileTextBox
            // 
            resources.ApplyResources(this.VideoFileTextBox, "VideoFileTextBox");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.VideoFileTextBox, 2);
            this.VideoFileTextBox.MinimumSize = new System.Drawing.Size(100, 21);
            this.VideoFileTextBox.Name = "VideoFileTextBox";
            this.VideoFileTextBox.ReadOnly = true;
            // 
            // StartTimeTextBox
            // 
            resources.ApplyResources(this.StartTimeTextBox, "StartTimeTextBox");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.StartTimeTextBox, 2);
            this.StartTimeTextBox.MinimumSize = new System.Drawing.Size(100, 21);
            this.StartTimeTextBox.Name = "StartTimeTextBox";
            this.StartTimeTextBox.ReadOnly = true;
            // 
            // StartTimeLabel
            // 
            resources.ApplyResources(this.StartTimeLabel, "StartTimeLabel");
            this.StartTimeLabel.Name = "StartTimeLabel";
            // 
            // CameraNameTextBox
            // 
            resources.ApplyResources(this.CameraNameTextBox, "CameraNameTextBox");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.CameraNameTextBox, 2);
            this.CameraNameTextBox.MinimumSize = new System.Drawing.Size(100, 21);
            this.CameraNameTextBox.Name = "CameraNameTextBox";
            this.CameraNameTextBox.ReadOnly = true;
            // 
            // CameraNameLabel
            // 
            resources.ApplyResources(this.CameraNameLabel, "CameraNameLabel");
            this.CameraNameLabel.Name = "CameraNameLabel";
            // 
            // ThumbnailPictureBox
            // 
            resources.ApplyResources(this.ThumbnailPictureBox, "ThumbnailPictureBox");
            this.ThumbnailPictureBox.Name = "ThumbnailPictureBox";
            this.VideoPropertiesTableLayout.SetRowSpan(this.ThumbnailPictureBox, 5);
            this.ThumbnailPictureBox.TabStop = false;
            // 
            // BitRateTextBox
            // 
            resources.ApplyResources(this.BitRateTextBox, "BitRateTextBox");
            this.BitRateTextBox.MaximumSize = new System.Drawing.Size(150, 21);
            this.BitRateTextBox.MinimumSize = new System.Drawing.Size(40, 21);
            this.BitRateTextBox.Name = "BitRateTextBox";
            this.BitRateTextBox.ReadOnly = true;
            // 
            // VideoFileLabel
            // 
            resources.ApplyResources(this.VideoFileLabel, "VideoFileLabel");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.VideoFileLabel, 2);
            this.VideoFileLabel.Name = "VideoFileLabel";
            // 
            // DurationLabel
            // 
            resources.ApplyResources(this.DurationLabel, "DurationLabel");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.DurationLabel, 2);
            this.DurationLabel.Name = "DurationLabel";
            // 
            // AmountOfMotionLabel
            // 
            resources.ApplyResources(this.AmountOfMotionLabel, "AmountOfMotionLabel");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.AmountOfMotionLabel, 2);
            this.AmountOfMotionLabel.Name = "AmountOfMotionLabel";
            // 
            // FileSizeLabel
            // 
            resources.ApplyResources(this.FileSizeLabel, "FileSizeLabel");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.FileSizeLabel, 2);
            this.FileSizeLabel.Name = "FileSizeLabel";
            // 
            // ResolutionLabel
            // 
            resources.ApplyResources(this.ResolutionLabel, "ResolutionLabel");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.ResolutionLabel, 2);
            this.ResolutionLabel.Name = "ResolutionLabel";
            // 
            // FrameRateLabel
            // 
            resources.ApplyResources(this.FrameRateLabel, "FrameRateLabel");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.FrameRateLabel, 2);
            this.FrameRateLabel.Name = "FrameRateLabel";
            // 
            // BitRateLabel
            // 
            resources.ApplyResources(this.BitRateLabel, "BitRateLabel");
            this.VideoPropertiesTableLayout.SetColumnSpan(this.BitRateLabel, 2);
            this.BitRateLabel.Name = "BitRateLabel";
            // 
            // ApplyButton
            // 
            resources.ApplyResources(this.ApplyButton, "ApplyButton");
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // FormCancelButton
            // 
            resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
            this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.FormCancelButton.Name = "FormCancelButton";
            this.FormCancelButton.UseVisualStyleBackColor = true;
            this.FormCancelButton.Click += new System.EventHandler(this.FormCancelButton_Click);
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // OkCancelApplyTableLayout
            // 
            resources.ApplyResources(this.OkCancelApplyTableLayout, "OkCancelApplyTableLayout");
            this.OkCancelApplyTableLayout.BackColor = System.Drawing.Color.Transparent;
            this.OkCancelApplyTableLayout.Controls.Add(this.ApplyButton, 2, 0);
            this.OkCancelApplyTableLayout.Controls.Add(this.FormCancelButton, 1, 0);
            this.OkCancelApplyTableLayout.Controls.Add(this.OKButton, 0, 0);
            this.OkCancelApplyTableLayout.Name = "OkCancelApplyTableLayout";
            // 
            // VideoSegmentPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.OkCancelApplyTableLayout);
            this.Controls.Add(this.PropertiesTabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VideoSegmentPropertiesForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VideoSegmentPropertiesForm_FormClosing);
            this.Load += new System.EventHandler(this.VideoSegmentPropertiesForm_Load);
            this.PropertiesTabControl.ResumeLayout(false);
            this.GeneralTabPage.ResumeLayout(false);
            this.GeneralTabPage.PerformLayout();
            this.BooleanPropertiesTableLayout.ResumeLayout(false);
            this.BooleanPropertiesTableLayout.PerformLayout();
            this.VideoPropertiesTableLayout.ResumeLayout(false);
            this.VideoPropertiesTableLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CameraTypePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThumbnailPictureBox)).EndInit();
            this.OkCancelApplyTableLayout.ResumeLayout(false);
            this.OkCancelApplyTableLayout.PerformLayout();
            this.ResumeLayout(false);
        }
	}
}
