/*
 * Shows two label-and-bar pairs during video file format conversion, one for camera progress and
 * one for file progress. Callers on any thread use the public UpdateProgress methods, which post
 * the update to the UI thread with BeginInvoke and return without waiting. The private Display
 * methods do the actual control updates. When the form becomes visible, it pulls the current
 * counters from G.VideoFileFormatConverter so it does not open blank.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Evrotec.RecordedVideo
{
    public class CVideoConvertProgressForm : Form
    {
        /// <summary>
        /// This mirrors Visible and is set only in the VisibleChanged handler.
        /// </summary>
        bool m_bFormVisible = false;
        public bool bFormVisible
        {
            get
            {
                return m_bFormVisible;
            }
        }

        /// <summary>
        /// Nothing in this class reads it; it only holds the value for callers.
        /// </summary>
        bool m_bDisplayForAllCameras = false;
        public bool bDisplayForAllCameras
        {
            get
            {
                return m_bDisplayForAllCameras;
            }
            set
            {
                m_bDisplayForAllCameras = value;
            }
        }

        public CVideoConvertProgressForm()
        {
            InitializeComponent();

            this.Icon = MyBitmaps.CommandCenterIcon;
        }

        public void UpdateProgress_CamInfo(string camInfo, int camProgress, int totalCamProgress)
        {
            UpdateProgress_CamInfo_ThreadSafe_Async(camInfo, camProgress, totalCamProgress);
        }

        public void UpdateProgress_FileInfo(string fileInfo, int fileProgress, int totalFileProgress)
        {
            UpdateProgress_FileInfo_ThreadSafe_Async(fileInfo, fileProgress, totalFileProgress);
        }

        private void DisplayCameraProgressBar(string camInfo, int camProgress, int totalCamProgress)
        {
            // A null or empty text hides the label instead of showing a blank row.
            if (string.IsNullOrEmpty(camInfo))
            {
                labelCameraInfo.Visible = false;
            }
            else
            {
                labelCameraInfo.Visible = true;
                labelCameraInfo.Text = camInfo;
            }

            // A negative count or total hides the bar, so -1 works as a no-progress value.
            if (camProgress < 0 || totalCamProgress < 0)
            {
                progressBarCameraInfo.Visible = false;
            }
            else
            {
                progressBarCameraInfo.Visible = true;
                progressBarCameraInfo.Minimum = 0;
                // Maximum is set before Value, so a move from 3 of 5 to 7 of 10 does not assign 7
                // while Maximum is still 5, which ProgressBar rejects. camProgress must stay
                // between 0 and totalCamProgress.
                progressBarCameraInfo.Maximum = totalCamProgress;
                progressBarCameraInfo.Value = camProgress;
            }
        }

        private void DisplayFileProgressBar(string fileInfo, int fileProgress, int totalFileProgress)
        {
            if (string.IsNullOrEmpty(fileInfo))
            {
                labelFileInfo.Visible = false;
            }
            else
            {
                labelFileInfo.Visible = true;
                labelFileInfo.Text = fileInfo;
            }

            if (fileProgress < 0 || totalFileProgress < 0)
            {
                progressBarFileInfo.Visible = false;
            }
            else
            {
                progressBarFileInfo.Visible = true;
                progressBarFileInfo.Minimum = 0;
                progressBarFileInfo.Maximum = totalFileProgress;
                progressBarFileInfo.Value = fileProgress;
            }
        }

        // Added to allow thread safe calls to update the status bar

        private delegate void UpdateProgress_CamInfo_Delegate(string camInfo, int camProgress, int totalCamProgress);
        /// <summary>
        /// Called off the UI thread, it re-enters itself through BeginInvoke, and that second call
        /// takes the else branch.
        /// </summary>
        private void UpdateProgress_CamInfo_ThreadSafe_Async(string camInfo, int camProgress, int totalCamProgress)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                UpdateProgress_CamInfo_Delegate d = new UpdateProgress_CamInfo_Delegate(UpdateProgress_CamInfo_ThreadSafe_Async);
                // BeginInvoke queues the update and returns at once, so the worker thread is not
                // held up by the UI.
                this.BeginInvoke(d, new object[] { camInfo, camProgress, totalCamProgress });
            }
            else
            {
                DisplayCameraProgressBar(camInfo, camProgress, totalCamProgress);
            }
        }

        private delegate void UpdateProgress_FileInfo_Delegate(string fileInfo, int fileProgress, int totalFileProgress);
        private void UpdateProgress_FileInfo_ThreadSafe_Async(string fileInfo, int fileProgress, int totalFileProgress)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                UpdateProgress_FileInfo_Delegate d = new UpdateProgress_FileInfo_Delegate(UpdateProgress_FileInfo_ThreadSafe_Async);
                this.BeginInvoke(d, new object[] { fileInfo, fileProgress, totalFileProgress });
            }
            else
            {
                DisplayFileProgressBar(fileInfo, fileProgress, totalFileProgress);
            }
        }

        private void CVideoConvertProgressForm_VisibleChanged(object sender, EventArgs e)
        {
            m_bFormVisible = this.Visible;

            if (m_bFormVisible)
            {
                // Each count is lowered by one before display, so a count of N shows as N-1 of the
                // total. A count of 0 becomes -1 and hides the bar until the converter reports
                // progress.
                DisplayCameraProgressBar(G.VideoFileFormatConverter.CameraProgressString, G.VideoFileFormatConverter.CameraProgressCount - 1, G.VideoFileFormatConverter.CameraProgressTotalCount);
                DisplayFileProgressBar(G.VideoFileFormatConverter.FileProgressString, G.VideoFileFormatConverter.FileProgressCount - 1, G.VideoFileFormatConverter.FileProgressTotalCount);
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a single-column table: the info label, the camera label and bar, the file label
        /// and bar, then the OK button in rows 0 to 5. Texts and layout come from the form's
        /// resources, and labels wrap at 420 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CVideoConvertProgressForm));
            this.labelInfo = new Label();
            this.labelCameraInfo = new Label();
            this.labelFileInfo = new Label();
            this.progressBarCameraInfo = new ProgressBar();
            this.progressBarFileInfo = new ProgressBar();
            this.TableLayoutPanel = new TableLayoutPanel();
            this.FormOkButton = new Button();
            this.TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.MaximumSize = new Size(420, 0);
            this.labelInfo.Name = "labelInfo";
            // 
            // labelCameraInfo
            // 
            resources.ApplyResources(this.labelCameraInfo, "labelCameraInfo");
            this.labelCameraInfo.MaximumSize = new Size(420, 0);
            this.labelCameraInfo.Name = "labelCameraInfo";
            // 
            // labelFileInfo
            // 
            resources.ApplyResources(this.labelFileInfo, "labelFileInfo");
            this.labelFileInfo.MaximumSize = new Size(420, 0);
            this.labelFileInfo.Name = "labelFileInfo";
            // 
            // progressBarCameraInfo
            // 
            resources.ApplyResources(this.progressBarCameraInfo, "progressBarCameraInfo");
            this.progressBarCameraInfo.Name = "progressBarCameraInfo";
            // 
            // progressBarFileInfo
            // 
            resources.ApplyResources(this.progressBarFileInfo, "progressBarFileInfo");
            this.progressBarFileInfo.Name = "progressBarFileInfo";
            // 
            // TableLayoutPanel
            // 
            resources.ApplyResources(this.TableLayoutPanel, "TableLayoutPanel");
            this.TableLayoutPanel.Controls.Add(this.labelInfo, 0, 0);
            this.TableLayoutPanel.Controls.Add(this.progressBarFileInfo, 0, 4);
            this.TableLayoutPanel.Controls.Add(this.labelFileInfo, 0, 3);
            this.TableLayoutPanel.Controls.Add(this.progressBarCameraInfo, 0, 2);
            this.TableLayoutPanel.Controls.Add(this.labelCameraInfo, 0, 1);
            this.TableLayoutPanel.Controls.Add(this.FormOkButton, 0, 5);
            this.TableLayoutPanel.Name = "TableLayoutPanel";
            // 
            // FormOkButton
            // 
            resources.ApplyResources(this.FormOkButton, "FormOkButton");
            this.FormOkButton.DialogResult = DialogResult.OK;
            this.FormOkButton.Name = "FormOkButton";
            this.FormOkButton.UseVisualStyleBackColor = true;
            // 
            // CVideoConvertProgressForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.TableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CVideoConvertProgressForm";
            this.ShowInTaskbar = false;
            this.VisibleChanged += new EventHandler(this.CVideoConvertProgressForm_VisibleChanged);
            this.TableLayoutPanel.ResumeLayout(false);
            this.TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label labelInfo;
        private Label labelCameraInfo;
        private Label labelFileInfo;
        private ProgressBar progressBarCameraInfo;
        private ProgressBar progressBarFileInfo;
        private TableLayoutPanel TableLayoutPanel;
        private Button FormOkButton;
    }
}
