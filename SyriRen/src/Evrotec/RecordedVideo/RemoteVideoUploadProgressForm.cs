/*
 * Uploads one recorded video segment of a camera to online storage and shows the progress. The
 * form is centred over the main form on load. It reads the segment's title and thumbnail, then
 * starts the upload. BeginVideoUpload resets the display and hands off to a thread-pool callback,
 * which checks free space, reads the upload URLs and starts an asynchronous UploadVideoFile. Every
 * outcome reaches UploadVideoFile_UploadCompleted, either from the uploader or posted through
 * BeginInvoke on a failure. That handler uses ParseUploadResponse and the fields it sets
 * (m_uploadFileSuccessful, m_responseErrorMessage) to choose between closing on a timer and
 * showing an error with a retry button.
 */
namespace SyriRen.Evrotec.RecordedVideo
{
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;

    using Syriren.Core.Attributes;
    using Syriren.Core.Types;
    using SyriRen.Controls;
    using SyriRen.Interop;
    using SyriRen.Logging;
    using SyriRen.Evrotec.Interop;
    using SyriRen.Evrotec.Properties;
    using SyriRen.Evrotec.RemoteViewing;
    using SyriRen.Evrotec.XMPP;
    using SyriRen.WindowsMedia.Common;
    using SyriRen.WindowsMedia.MetaData;

    public class RemoteVideoUploadProgressForm : Form
    {
        /// <summary>
        /// Expected namespace and root element of the server's XML reply; elements outside this
        /// namespace are not matched.
        /// </summary>
        private const string _responseNamespaceUri = "urn:syriren.com:video:upload:response"         ;
        private const string _responseRootLocalName = "VideoFileUploadResponse"                    ;

        private CCamera m_camera                                                                   ;
        private VideoSegment m_segment                                                             ;
        /// <summary>
        /// Defaults to true, so a successful upload also marks the segment protected unless a
        /// caller clears ProtectVideoOnSuccessfulUpload first.
        /// </summary>
        private bool m_protectVideoOnSuccessfulUpload                                          = true;
        /// <summary>
        /// Set on each completion and cleared when a new attempt starts; while it is set, progress
        /// reports no longer move the bar.
        /// </summary>
        private bool m_uploadFileAttempted                                                         ;
        private bool m_uploadFileSuccessful                                                        ;
        /// <summary>
        /// Text shown in ErrorMessageTextBox after a failed attempt; ParseUploadResponseMessage
        /// sets it to empty on success.
        /// </summary>
        private string m_responseErrorMessage                                                      ;
        /// <summary>
        /// Icon drawn by StatusPictureBox_Paint; null until a failure picks the Error or Warning
        /// icon.
        /// </summary>
        private Icon m_iconStatusPictureBox                                                        ;

        private IContainer components;
        private Button FormCancelButton;
        private Button TryAgainButton;
        private Label UploadLabel;
        private Label UploadProgressLabel;
        private Label UploadStatusLabel;
        private PictureBox UploadVideoPictureBox;
        private PictureBox UploadAnimation;
        private ProgressBar UploadProgressBar;
        private PictureBox StatusPictureBox;
        private TextBox ErrorMessageTextBox;
        private System.Windows.Forms.Timer SuccessCloseTimer;
        private TableLayoutPanel TableLayoutPanel_Buttons;
        private TableLayoutPanel TableLayoutPanel_Status;

        public  RemoteVideoUploadProgressForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Camera and Segment must be set before the form loads, because Load reads metadata and
        /// uploads through them at once.
        /// </summary>
        public CCamera Camera                                                                       
        {
            get { return this.m_camera; }
            set { this.m_camera = value; }
        }

        public VideoSegment Segment                                                                
        {
            get { return this.m_segment; }
            set { this.m_segment = value; }
        }

        public bool ProtectVideoOnSuccessfulUpload
        {
            get { return this.m_protectVideoOnSuccessfulUpload; }
            set { this.m_protectVideoOnSuccessfulUpload = value; }
        }

        /// <summary>
        /// Centres the form, then reads metadata before starting the upload, so the caption and
        /// thumbnail are in place first.
        /// </summary>
        private void RemoteVideoUploadProgressForm_Load(object sender, EventArgs e)
        {
            Point pMain = G.MainForm.Location;
            Int32 iMainFormWidth = G.MainForm.Width;
            Int32 iMainFormHeight = G.MainForm.Height;
            // Example: main form at (100,100) sized 800x600 and this form 400x200 gives
            // (100+400-200, 100+300-100) = (300,300).
            this.Location = new Point(pMain.X + iMainFormWidth / 2 - this.Width / 2, pMain.Y + iMainFormHeight / 2 - this.Height / 2);

            this.Icon = MyBitmaps.CommandCenterIcon;

            // In Search mode all playback is stopped before the video file is opened for metadata
            // and upload.
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                G.CameraMgr.Playback_StopAllCameras();
            }

            this.ReadVideoSegmentMetaData();

            this.BeginVideoUpload();
        }

        private void RemoteVideoUploadProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void StatusPictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until a failure has chosen an icon.
            if (!(this.m_iconStatusPictureBox == null))
            {
                // Draws the icon at its own size from the top-left corner, without scaling it to
                // the box.
                e.Graphics.DrawIconUnstretched(this.m_iconStatusPictureBox, new Rectangle(0, 0, this.m_iconStatusPictureBox.Width, this.m_iconStatusPictureBox.Height));
            }
        }

        private void TryAgainButton_Click(object sender, EventArgs e)
        {
            // The button is shown only after a failed attempt, so a retry cannot start while an
            // upload is running.
            if (this.TryAgainButton.Visible)
            {
                this.BeginVideoUpload();
            }
        }

        private void FormCancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Started only on success; with the 500 ms interval the form closes about half a second
        /// after "complete" is shown.
        /// </summary>
        private void SuccessCloseTimer_Tick(object sender, EventArgs e)
        {
            this.SuccessCloseTimer.Stop();
            this.Close();
        }

        /// <summary>
        /// Single place where every outcome ends: real uploader completions, plus failures posted
        /// by BeginVideoUpload and BeginVideoUploadCallback.
        /// </summary>
        private void UploadVideoFile_UploadCompleted(object sender, UploadVideoFileCompletedEventArgs e)
        {
            using (WaitCursor wc = new WaitCursor())
            {
                this.m_uploadFileAttempted = true;
                // Posted failures pass the form itself as sender, so only a real uploader is
                // unsubscribed; this keeps a retry from adding a second set of handlers to an old
                // uploader.
                if (sender is UploadVideoFile)
                {
                    UploadVideoFile vufLocal = sender as UploadVideoFile;
                    vufLocal.UploadCompleted -= this.UploadVideoFile_UploadCompleted;
                    vufLocal.UploadProgressChanged -= this.UploadVideoFile_UploadProgressChanged;
                }

                this.UploadAnimation.Visible = false;

                Boolean bParsedResponseSuccessfully = false;

                try
                {
                    // An upload exception, a "not logged in" failure or a "no space" failure
                    // arrives as e.Error, and its message is shown to the user as is.
                    if (e.Error != null)
                    {
                        this.m_uploadFileSuccessful = false;
                        this.m_responseErrorMessage = e.Error.Message;
                        G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Video upload: Exception when uploading video '{0}' in {1}: {2}", m_camera.VideoSegments.VideoIdFromVideoSegment(this.m_segment), MethodBase.GetCurrentMethod().Name, e.Error));
                    }
                    else if (e.Response == null)
                    {
                        this.m_uploadFileSuccessful = false;
                        this.m_responseErrorMessage = Resources.VideoUpload_EmptyResponseFromServer;
                        G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Video upload: Uploading '{0}' received no response. {1}.  Considering the upload failed.", m_camera.VideoSegments.VideoIdFromVideoSegment(this.m_segment), MethodBase.GetCurrentMethod().Name));
                    }
                    else
                    {
                        // ParseUploadResponse sets m_uploadFileSuccessful and
                        // m_responseErrorMessage itself, and returns whether a Message element was
                        // found.
                        bParsedResponseSuccessfully = this.ParseUploadResponse(e.Response);
                    }
                }
                catch (Exception ex)
                {
                    this.m_uploadFileSuccessful = false;
                    this.m_responseErrorMessage = Resources.VideoUpload_UnexpectedResponseFromServer;
                    G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Video upload: Unexpected exception uploading video '{0}' in {1}: {2}", m_camera.VideoSegments.VideoIdFromVideoSegment(this.m_segment), MethodBase.GetCurrentMethod().Name, ex));
                    // The raw bytes are logged only when a reply existed and parsing it threw, for
                    // example on malformed XML.
                    if (e.Error == null && e.Response != null)
                    {
                        this.LogUnexpectedResponse(e.Response);
                    }
                }

                if (this.m_uploadFileSuccessful)
                {
                    // Success fills the bar, hides any earlier status icon and flags the segment
                    // as uploaded; protection follows only if the property is true.
                    this.UploadProgressBar.Value = this.UploadProgressBar.Maximum;
                    this.UploadProgressLabel.Text = Resources.RemoteVideoUploadProgressForm_Progress_UploadComplete;
                    this.StatusPictureBox.Visible = false;
                    this.SuccessCloseTimer.Start();
                    this.m_camera.VideoSegments.SetVideoSegmentIsUploadedOnline(this.m_segment, true);

                    if(true == m_protectVideoOnSuccessfulUpload)
                    {
                        this.m_camera.VideoSegments.SetVideoSegmentIsProtected(this.m_segment, true);
                    }
                }
                else
                {
                    this.UploadProgressBar.Value = this.UploadProgressBar.Minimum;
                    // A parsed reply that reports failure is a definite failure (Error icon). No
                    // parsable Message (exception, empty reply, unrecognised XML) means the server
                    // state is unknown, so the label says it may have failed (Warning icon).
                    if (bParsedResponseSuccessfully)
                    {
                        this.UploadProgressLabel.Text = Resources.RemoteVideoUploadProgressForm_Progress_UploadFailed;
                        this.m_iconStatusPictureBox = SystemIcons.Error;
                    }
                    else
                    {
                        this.UploadProgressLabel.Text = Resources.RemoteVideoUploadProgressForm_Progress_UploadMayHaveFailed;
                        this.m_iconStatusPictureBox = SystemIcons.Warning;
                    }
                    this.StatusPictureBox.Visible = true;
                    // Invalidate is needed because the icon is painted in the Paint handler, not
                    // set as the box image.
                    this.StatusPictureBox.Invalidate();
                    this.TryAgainButton.Visible = true;
                    this.ErrorMessageTextBox.Text = this.m_responseErrorMessage;
                    this.ErrorMessageTextBox.Visible = true;
                }
            }

            return;
        }

        private void UploadVideoFile_UploadProgressChanged(object sender, UploadVideoFileProgressChangedArgs e)
        {
            // Reports that arrive after a completion has been handled are ignored, so a late
            // report cannot overwrite the final bar value and label.
            if (this.m_uploadFileAttempted == false)
            {
                // The bar is set to 0..100 in BeginVideoUpload, so ProgressPercentage is assigned
                // straight to Value.
                this.UploadProgressBar.Value = e.ProgressPercentage;
                this.UploadProgressLabel.Text = e.Message;
            }
        }

        /// <summary>
        /// Makes sure the thumbnail exists before reading it, so a fresh recording still shows a
        /// picture.
        /// </summary>
        private void ReadVideoSegmentMetaData()
        {
            this.EnsureVideoFileHasThumbnail();

            String strVideoTitle;
            Byte[] arrThumbnailImageData;
            this.GetVideoSegmentMetaData(out strVideoTitle, out arrThumbnailImageData);

            if (arrThumbnailImageData != null && arrThumbnailImageData.Length > 0)
            {
                // The stream is left open because a Bitmap built from a stream needs that stream
                // for as long as the bitmap lives.
                MemoryStream ms = new MemoryStream(arrThumbnailImageData);
                Bitmap bmp = new Bitmap(ms);
                // An image of exactly the box size is used as is; any other size is scaled to the
                // box, e.g. 320x240 into a 160x120 box.
                if ((bmp.Width == this.UploadVideoPictureBox.Width) && (bmp.Height == this.UploadVideoPictureBox.Height))
                {
                    this.UploadVideoPictureBox.BackgroundImage = bmp;
                }
                else
                {
                    // The abort callback always returns false, so scaling is never cancelled.
                    Image.GetThumbnailImageAbort getThumbnailImageAbort = new Image.GetThumbnailImageAbort(() => false);
                    this.UploadVideoPictureBox.BackgroundImage = bmp.GetThumbnailImage(this.UploadVideoPictureBox.Width, this.UploadVideoPictureBox.Height, getThumbnailImageAbort, IntPtr.Zero);
                    bmp.Dispose();
                    ms.Dispose();
                }
            }

            // titleOut starts as an empty string, so this is skipped only when the metadata reader
            // sets the title to null.
            if (strVideoTitle != null)
            {
                this.Text = string.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoUploadProgressForm_Caption_UploadingFile, strVideoTitle);
            }
        }

        private void EnsureVideoFileHasThumbnail()
        {
            // The AllowVideoFileWrite scope stays open while the thumbnail is created and the
            // segment's thumbnail flag is set, and ends when both are done.
            using (AllowVideoFileWrite avfw = new AllowVideoFileWrite(this.m_camera, this.m_segment))
            {
                String strVideoFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(this.m_camera, this.m_segment);
                // Both spans scale by the same constant, so the wait to EnsureThumbnailIsPresent
                // stays 2000:750 against the sleep.
                Int64 iWaitTime_ms = 2000L * C.s64_100NS_Per_Millisecond;     // 2 seconds
                Int64 iSleepTime_ms = 750L * C.s64_100NS_Per_Millisecond;     // 0.75 seconds
                CDxCam.EnsureThumbnailIsPresent(strVideoFilePath, iWaitTime_ms, iSleepTime_ms);
                // The flag is set right after the call, whether or not a thumbnail was actually
                // written.
                this.m_camera.VideoSegments.SetVideoSegmentHasThumbnail(this.m_segment, true);
            }
        }

        /// <summary>
        /// Returns the title both as the result and through titleOut; ReadVideoSegmentMetaData uses
        /// only the out values.
        /// </summary>
        private String GetVideoSegmentMetaData(out String titleOut, out Byte[] thumbnailImageDataOut)
        {
            titleOut = String.Empty;
            thumbnailImageDataOut = null;

            String strVideoFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(this.m_camera, this.m_segment);
            using (WMFSDKMetadataEditor te = new WMFSDKMetadataEditor(G.EvrotecEventLog))
            {
                // Open the file
                if (te.OpenFileForRead(strVideoFilePath))
                {
                    WM_PICTURE wm_picture;

                    // Get the video title
                    if (te.GetAttribute("Title", (UInt16)0, out titleOut) == false)
                    {
                        // Without a "Title" attribute the caption falls back to the camera name
                        // and segment start time.
                        titleOut = String.Format(CultureInfo.CurrentCulture, Resources.VideoSegment_CameraNameAndStartTime, this.m_camera.strCamNameNotNullOrEmpty, this.m_segment.StartTime);
                    }

                    if (te.GetAttribute((UInt16)0, out wm_picture))
                    {
                        thumbnailImageDataOut = wm_picture.data;
                    }
                    else
                    {
                        // A missing picture is only logged; the form then shows no thumbnail and
                        // the upload goes on.
                        G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture, "Method {0}: file {1} does not contain a thumbnail!", MethodBase.GetCurrentMethod().Name, strVideoFilePath));
                    }

                    // Close the file but do NOT save any changes
                    te.CloseFileWithoutSavingChanges();
                }
            }

            return titleOut;
        }


        /// <summary>
        /// Runs on the UI thread, from Load or the retry button; the network work is moved to a
        /// pool thread so the dialog stays responsive.
        /// </summary>
        private void BeginVideoUpload()
        {
            // When not logged in, a failure is posted rather than handled inline, so it goes
            // through the same completion path after this method returns.
            if (G.RemoteViewing.LoginStatus != LoginStatus.LoggedIn)
            {
                this.BeginInvoke(new EventHandler<UploadVideoFileCompletedEventArgs>(this.UploadVideoFile_UploadCompleted), this, new UploadVideoFileCompletedEventArgs(new Exception(Resources.RemoteVideoUploadProgressForm_Progress_UploadFailed_NotLoggedIn), true, null));
                return;
            }

            using (WaitCursor wc = new WaitCursor())
            {
                // Clears the previous attempt's error display and retry button before the new
                // attempt starts.
                this.StatusPictureBox.Visible = false;
                this.ErrorMessageTextBox.Visible = false;
                this.TryAgainButton.Visible = false;

                this.UploadProgressBar.Minimum = 0;
                this.UploadProgressBar.Maximum = 100;
                this.UploadProgressBar.Value = 0;
                this.m_uploadFileAttempted = false;
                this.UploadProgressLabel.Text = Resources.RemoteVideoUploadProgressForm_Progress_UploadStart;
                this.UploadAnimation.Visible = true;

                // Only a log entry follows if queueing fails; no completion is posted in that
                // case.
                bool queued = ThreadPool.QueueUserWorkItem(new WaitCallback(this.BeginVideoUploadCallback), null);
                if (queued == false)
                {
                    // Report the problem
                    G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture, "Failed to queue BeginVideoUploadCallback on a thread pool thread"));
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread. Any failure here is caught and posted back with BeginInvoke, so
        /// all control updates happen on the UI thread.
        /// </summary>
        private void BeginVideoUploadCallback(object state)
        {
            // Pool threads do not carry the app's culture, and the no-space message below is
            // formatted with CurrentCulture.
            SyriRenCultureManager.SetThreadCulture();

            try
            {
                GetStorageSpaceEventArgs gseaCurrentCameraStorageSpace = G.RemoteViewing.ClientSession.GetStorageSpace();
                // Example: 50 MB free and an 80 MB segment makes the check fail, and the message
                // shows free, total and needed sizes formatted by Shlwapi.
                if (gseaCurrentCameraStorageSpace.AvailableStorageSpace.AvailableBytes < this.m_segment.FileSizeBytes)
                {
                    String strStorageSpaceErrorMessage = String.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoUploadProgressForm_Progress_UploadFailed_NoSpace, Shlwapi.StrFormatByteSize(gseaCurrentCameraStorageSpace.AvailableStorageSpace.AvailableBytes), Shlwapi.StrFormatByteSize(gseaCurrentCameraStorageSpace.AvailableStorageSpace.TotalBytes), Shlwapi.StrFormatByteSize(this.m_segment.FileSizeBytes));
                    // Thrown only to reach the catch below, which turns it into a posted failure
                    // with this text.
                    throw new Exception(strStorageSpaceErrorMessage);
                }

                String strAppConfigVideoUploadUrl = ConfigurationManager.AppSettings["VideoUploadUrl"];
                String strAppConfigServiceLoginUrl = ConfigurationManager.AppSettings["ServiceLoginUrl"];
                // If either URL is missing from the loaded AppSettings, both are read again from
                // the executable's own configuration file.
                if (strAppConfigVideoUploadUrl == null || strAppConfigServiceLoginUrl == null)
                {
                    System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                    if (config != null)
                    {
                        strAppConfigVideoUploadUrl = config.AppSettings.Settings["VideoUploadUrl"].Value;
                        strAppConfigServiceLoginUrl = config.AppSettings.Settings["ServiceLoginUrl"].Value;
                    }
                }


                UploadVideoFile vufLocal = new UploadVideoFile(strAppConfigVideoUploadUrl, strAppConfigServiceLoginUrl);
                // Handlers are attached before UploadVideoAsync starts, so an early completion or
                // progress report is not missed.
                vufLocal.UploadCompleted += this.UploadVideoFile_UploadCompleted;
                vufLocal.UploadProgressChanged += this.UploadVideoFile_UploadProgressChanged;
                vufLocal.UploadVideoAsync(this.m_camera, this.m_segment);
            }
            catch (Exception ex)
            {
                this.BeginInvoke(new EventHandler<UploadVideoFileCompletedEventArgs>(this.UploadVideoFile_UploadCompleted), this, new UploadVideoFileCompletedEventArgs(ex, true, null));
            }
        }

        /// <summary>
        /// Logs a reply as Base64 and then as text, so binary and text replies can both be
        /// examined; any error while logging is swallowed so it cannot disturb the failure path.
        /// </summary>
        public void LogUnexpectedResponse(Byte[] response)
        {
            if (response == null)
            {
                return;
            }

            try
            {
                G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Video upload: Response received that was not understood (Base64): {0}", Convert.ToBase64String(response, Base64FormattingOptions.InsertLineBreaks)));
                String strResponse = String.Empty;
                using (MemoryStream stream = new MemoryStream(response))
                using (StreamReader sr = new StreamReader(stream))
                {
                    strResponse = sr.ReadToEnd();
                }
                G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Video upload: Response received that was not understood (interpretted as string): {0}", strResponse));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts from "failed, bad response"; only a Message element with type "success" sets
        /// success. Returns true when a Message element was read, whatever its type.
        /// </summary>
        public Boolean ParseUploadResponse(Byte[] response)
        {
            this.m_uploadFileSuccessful = false;
            this.m_responseErrorMessage = Resources.RemoteVideoUploadProgressForm_Progress_UploadFailed_BadResponse;

            // CloseInput is false, so the reader leaves the stream open and the stream is disposed
            // separately after xr.Close.
            MemoryStream ms = new MemoryStream(response);
            XmlReaderSettings xrs = new XmlReaderSettings()
            {
                CloseInput = false,
                ConformanceLevel = ConformanceLevel.Document,
                IgnoreComments = true,
                IgnoreWhitespace = true,
                ProhibitDtd = true,
                ValidationType = ValidationType.None
            };
            XmlReader xr = XmlReader.Create(ms, xrs);
            // Names are atomised in the reader's name table, so the comparisons below can use
            // reference equality against the same string instances.
            xr.NameTable.Add(_responseRootLocalName);
            Object namespaceUri = xr.NameTable.Add(_responseNamespaceUri);
            Object uploadResponseMessageLocalName = xr.NameTable.Add("Message");
            Object quotaLocalName = xr.NameTable.Add("Quota");

            Boolean uploadResponseMessageRead = false;
            Boolean uploadResponseQuotaRead = false;
            StorageSpace newQuota = null;

            // Skips ahead to the root element in the expected namespace; if it is absent, nothing
            // is parsed and the raw reply is logged below.
            Boolean foundRoot = xr.ReadToFollowing(_responseRootLocalName, _responseNamespaceUri);
            if (foundRoot)
            {
                Boolean ok = xr.Read();
                while (ok)
                {
                    switch (xr.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                // Each of Message and Quota is handled at most once; later repeats
                                // are skipped.
                                if (!uploadResponseMessageRead && Object.ReferenceEquals(xr.Name, uploadResponseMessageLocalName) && Object.ReferenceEquals(xr.NamespaceURI, namespaceUri))
                                {
                                    uploadResponseMessageRead = true;
                                    this.ParseUploadResponseMessage(xr);
                                }
                                else if (!uploadResponseQuotaRead && Object.ReferenceEquals(xr.Name, quotaLocalName) && Object.ReferenceEquals(xr.NamespaceURI, namespaceUri))
                                {
                                    uploadResponseQuotaRead = true;
                                    this.ParseUploadResponseQuota(xr, out newQuota);
                                }
                            }
                            break;
                    }

                    // The loop stops as soon as Message is parsed, so a Quota element counts only
                    // if it comes before Message in the reply.
                    ok = uploadResponseMessageRead == false;
                    if (ok)
                    {
                        ok = xr.Read();
                    }
                }
            }

            xr.Close();
            ms.Dispose();

            if (!uploadResponseMessageRead)
            {
                this.LogUnexpectedResponse(response);
            }
            else
            {
                // The stored quota is replaced only when the upload succeeded and a Quota element
                // was read.
                if (this.m_uploadFileSuccessful)
                {
                    if (uploadResponseQuotaRead)
                    {
                        G.RemoteViewing.CurrentStorageSpace = newQuota;
                    }
                }
            }

            return uploadResponseMessageRead;
        }

        /// <summary>
        /// Called with the reader on a Message element. Success depends only on type being exactly
        /// "success"; on failure it builds a readable error text.
        /// </summary>
        public void ParseUploadResponseMessage(XmlReader responseReader)
        {
            String type = responseReader.GetAttribute("type");
            if (type == "success")
            {
                this.m_uploadFileSuccessful = true;
                this.m_responseErrorMessage = String.Empty;
                G.EvrotecEventLog.Write(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "Video upload: Upload of '{0}' succeeded.", m_camera.VideoSegments.VideoIdFromVideoSegment(this.m_segment)));
            }
            else
            {
                String strText = String.Empty;

                this.m_uploadFileSuccessful = false;

                String strValue = responseReader.GetAttribute("value");
                VideoUploadResult vurAccurateValue = VideoUploadResult.Undefined;
                if (!String.IsNullOrEmpty(strValue))
                {
                    try
                    {
                        // The value attribute is matched against VideoUploadResult names; a parse
                        // failure is swallowed and the text fallbacks below are used.
                        vurAccurateValue = (VideoUploadResult)Enum.Parse(typeof(VideoUploadResult), strValue);
                        if (vurAccurateValue != VideoUploadResult.Undefined)
                        {
                            strText = EnumAttributeHelper.GetDescription(vurAccurateValue, Resources.ResourceManager);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // If the text remains empty, try again to find it
                if (String.IsNullOrEmpty(strText))
                {
                    // Fallback order: the element's text, then the value attribute, then the type
                    // attribute. E.g. type "error" with no value and no text gives "error". This
                    // call throws XmlException if the element has child elements, and the
                    // completion handler then shows the unexpected-response message.
                    strText = responseReader.ReadElementContentAsString();

                    if (String.IsNullOrEmpty(strText))
                    {
                        strText = strValue;
                    }

                    if (String.IsNullOrEmpty(strText))
                    {
                        strText = type;
                    }
                }

                this.m_responseErrorMessage = String.Format(CultureInfo.CurrentCulture, Resources.RemoteVideoUploadProgressForm_Progress_UploadFailed_ServerError, strText);

                G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Video upload: Upload of '{0}' failed. Message: type '{1}', value '{2}', text '{3}'.", m_camera.VideoSegments.VideoIdFromVideoSegment(this.m_segment), type, strValue, strText));
            }
        }

        /// <summary>
        /// Starts from the current stored quota, so an attribute that is absent or empty keeps its
        /// old number.
        /// </summary>
        public void ParseUploadResponseQuota(XmlReader responseReader, out StorageSpace newQuota)
        {
            newQuota = null;
            StorageSpace oldQuota = G.RemoteViewing.CurrentStorageSpace;

            Int64 newTotal = oldQuota.TotalBytes;
            Int64 newProtected = oldQuota.ProtectedBytes;
            Int64 newUnprotected = oldQuota.UnprotectedBytes;

            String total = responseReader.GetAttribute("total");
            if(!String.IsNullOrEmpty(total))
            {
                // If the text does not parse, TryParse stores 0, so that figure becomes 0 instead
                // of keeping its old value.
                Int64.TryParse(total, out newTotal);
            }
            String pprotected = responseReader.GetAttribute("protected");
            if (!String.IsNullOrEmpty(pprotected))
            {
                Int64.TryParse(pprotected, out newProtected);
            }
            String unprotected = responseReader.GetAttribute("unprotected");
            if (!String.IsNullOrEmpty(unprotected))
            {
                Int64.TryParse(unprotected, out newUnprotected);
            }
            G.EvrotecEventLog.Write(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "Video upload: New quota numbers. Total {0}, Protected {1}, Unprotected {2}.", newTotal, newProtected, newUnprotected));

            // Built here but applied by ParseUploadResponse only after a successful upload.
            newQuota = new StorageSpace(newTotal, newProtected, newUnprotected); 
        }

        /// <summary>
        /// Keeps UploadLabel from running under the thumbnail: its width is capped at the gap to
        /// the picture box minus 10 pixels. Example: picture box at X=300 and label at X=12 gives a
        /// cap of 278.
        /// </summary>
        private void UploadVideoPictureBox_LocationChanged(object sender, EventArgs e)
        {
            Int32 iNewMaximumWidthForUploadLabel;

            Point pUploadVideoPictureBoxLocation = this.UploadVideoPictureBox.Location;
            iNewMaximumWidthForUploadLabel = pUploadVideoPictureBoxLocation.X - this.UploadLabel.Location.X - 10;

            // MaximumSize is reassigned only when the width changes, which avoids extra layout
            // passes.
            if (iNewMaximumWidthForUploadLabel != this.UploadLabel.MaximumSize.Width)
            {
                this.UploadLabel.MaximumSize = new Size(iNewMaximumWidthForUploadLabel, this.UploadLabel.MaximumSize.Height);
            }
        }

        /// <summary>
        /// Disposing the container also disposes SuccessCloseTimer, which was created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls; most sizes and texts come from the form's resources.
        /// CancelButton lets Esc run the same Close as the Cancel button, and the 500 ms timer
        /// interval sets the close delay after success.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RemoteVideoUploadProgressForm));
            this.FormCancelButton = new Button();
            this.TryAgainButton = new Button();
            this.UploadLabel = new Label();
            this.UploadProgressLabel = new Label();
            this.UploadStatusLabel = new Label();
            this.UploadVideoPictureBox = new PictureBox();
            this.UploadAnimation = new PictureBox();
            this.UploadProgressBar = new ProgressBar();
            this.StatusPictureBox = new PictureBox();
            this.ErrorMessageTextBox = new TextBox();
            this.SuccessCloseTimer = new System.Windows.Forms.Timer(this.components);
            this.TableLayoutPanel_Buttons = new TableLayoutPanel();
            this.TableLayoutPanel_Status = new TableLayoutPanel();
            ((ISupportInitialize)(this.UploadVideoPictureBox)).BeginInit();
            ((ISupportInitialize)(this.UploadAnimation)).BeginInit();
            ((ISupportInitialize)(this.StatusPictureBox)).BeginInit();
            this.TableLayoutPanel_Buttons.SuspendLayout();
            this.TableLayoutPanel_Status.SuspendLayout();
            this.SuspendLayout();
            // 
            // FormCancelButton
            // 
            resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
            this.FormCancelButton.DialogResult = DialogResult.Cancel;
            this.FormCancelButton.MinimumSize = new Size(75, 23);
            this.FormCancelButton.Name = "FormCancelButton";
            this.FormCancelButton.UseVisualStyleBackColor = true;
            this.FormCancelButton.Click += new EventHandler(this.FormCancelButton_Click);
            // 
            // TryAgainButton
            // 
            resources.ApplyResources(this.TryAgainButton, "TryAgainButton");
            this.TryAgainButton.MinimumSize = new Size(75, 23);
            this.TryAgainButton.Name = "TryAgainButton";
            this.TryAgainButton.UseVisualStyleBackColor = true;
            this.TryAgainButton.Click += new EventHandler(this.TryAgainButton_Click);
            // 
            // UploadLabel
            // 
            resources.ApplyResources(this.UploadLabel, "UploadLabel");
            this.UploadLabel.Name = "UploadLabel";
            // 
            // UploadProgressLabel
            // 
            resources.ApplyResources(this.UploadProgressLabel, "UploadProgressLabel");
            this.UploadProgressLabel.Name = "UploadProgressLabel";
            // 
            // UploadStatusLabel
            // 
            resources.ApplyResources(this.UploadStatusLabel, "UploadStatusLabel");
            this.UploadStatusLabel.Name = "UploadStatusLabel";
            // 
            // UploadVideoPictureBox
            // 
            resources.ApplyResources(this.UploadVideoPictureBox, "UploadVideoPictureBox");
            this.UploadVideoPictureBox.Name = "UploadVideoPictureBox";
            this.UploadVideoPictureBox.TabStop = false;
            this.UploadVideoPictureBox.LocationChanged += new EventHandler(this.UploadVideoPictureBox_LocationChanged);
            // 
            // UploadAnimation
            // 
            this.UploadAnimation.Image = Resources.Upload;
            resources.ApplyResources(this.UploadAnimation, "UploadAnimation");
            this.UploadAnimation.Name = "UploadAnimation";
            this.UploadAnimation.TabStop = false;
            // 
            // UploadProgressBar
            // 
            resources.ApplyResources(this.UploadProgressBar, "UploadProgressBar");
            this.UploadProgressBar.Name = "UploadProgressBar";
            // 
            // StatusPictureBox
            // 
            resources.ApplyResources(this.StatusPictureBox, "StatusPictureBox");
            this.StatusPictureBox.Name = "StatusPictureBox";
            this.StatusPictureBox.TabStop = false;
            this.StatusPictureBox.Paint += new PaintEventHandler(this.StatusPictureBox_Paint);
            // 
            // ErrorMessageTextBox
            // 
            resources.ApplyResources(this.ErrorMessageTextBox, "ErrorMessageTextBox");
            this.ErrorMessageTextBox.BorderStyle = BorderStyle.None;
            this.ErrorMessageTextBox.Name = "ErrorMessageTextBox";
            this.ErrorMessageTextBox.ReadOnly = true;
            // 
            // SuccessCloseTimer
            // 
            this.SuccessCloseTimer.Interval = 500;
            this.SuccessCloseTimer.Tick += new EventHandler(this.SuccessCloseTimer_Tick);
            // 
            // TableLayoutPanel_Buttons
            // 
            resources.ApplyResources(this.TableLayoutPanel_Buttons, "TableLayoutPanel_Buttons");
            this.TableLayoutPanel_Buttons.Controls.Add(this.TryAgainButton, 0, 0);
            this.TableLayoutPanel_Buttons.Controls.Add(this.FormCancelButton, 1, 0);
            this.TableLayoutPanel_Buttons.Name = "TableLayoutPanel_Buttons";
            // 
            // TableLayoutPanel_Status
            // 
            resources.ApplyResources(this.TableLayoutPanel_Status, "TableLayoutPanel_Status");
            this.TableLayoutPanel_Status.Controls.Add(this.UploadStatusLabel, 0, 0);
            this.TableLayoutPanel_Status.Controls.Add(this.UploadProgressLabel, 1, 0);
            this.TableLayoutPanel_Status.Name = "TableLayoutPanel_Status";
            // 
            // RemoteVideoUploadProgressForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.FormCancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.TableLayoutPanel_Buttons);
            this.Controls.Add(this.TableLayoutPanel_Status);
            this.Controls.Add(this.ErrorMessageTextBox);
            this.Controls.Add(this.StatusPictureBox);
            this.Controls.Add(this.UploadLabel);
            this.Controls.Add(this.UploadVideoPictureBox);
            this.Controls.Add(this.UploadAnimation);
            this.Controls.Add(this.UploadProgressBar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoteVideoUploadProgressForm";
            this.FormClosing += new FormClosingEventHandler(this.RemoteVideoUploadProgressForm_FormClosing);
            this.Load += new EventHandler(this.RemoteVideoUploadProgressForm_Load);
            ((ISupportInitialize)(this.UploadVideoPictureBox)).EndInit();
            ((ISupportInitialize)(this.UploadAnimation)).EndInit();
            ((ISupportInitialize)(this.StatusPictureBox)).EndInit();
            this.TableLayoutPanel_Buttons.ResumeLayout(false);
            this.TableLayoutPanel_Buttons.PerformLayout();
            this.TableLayoutPanel_Status.ResumeLayout(false);
            this.TableLayoutPanel_Status.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
