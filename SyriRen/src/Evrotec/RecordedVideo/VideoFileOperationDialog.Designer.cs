namespace SyriRen.Evrotec.RecordedVideo
{
    partial class VideoFileOperationDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.Label LabelCurrentProgress;
        private System.Windows.Forms.Label LabelCurrentItem;
        private System.Windows.Forms.ProgressBar Progress;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoFileOperationDialog));
			this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.LabelCurrentProgress = new System.Windows.Forms.Label();
			this.LabelCurrentItem = new System.Windows.Forms.Label();
			this.Progress = new System.Windows.Forms.ProgressBar();
			this.m_tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tableLayoutPanel
			// 
			resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
			this.m_tableLayoutPanel.Controls.Add(this.ButtonCancel, 1, 2);
			this.m_tableLayoutPanel.Controls.Add(this.LabelCurrentProgress, 0, 1);
			this.m_tableLayoutPanel.Controls.Add(this.LabelCurrentItem, 0, 0);
			this.m_tableLayoutPanel.Controls.Add(this.Progress, 0, 2);
			this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			// 
			// LabelCurrentProgress
			// 
			resources.ApplyResources(this.LabelCurrentProgress, "LabelCurrentProgress");
			this.LabelCurrentProgress.Name = "LabelCurrentProgress";
			// 
			// LabelCurrentItem
			// 
			resources.ApplyResources(this.LabelCurrentItem, "LabelCurrentItem");
			this.m_tableLayoutPanel.SetColumnSpan(this.LabelCurrentItem, 2);
			this.LabelCurrentItem.MaximumSize = new System.Drawing.Size(344, 0);
			this.LabelCurrentItem.Name = "LabelCurrentItem";
			// 
			// Progress
			// 
			resources.ApplyResources(this.Progress, "Progress");
			this.Progress.Name = "Progress";
			// 
			// VideoFileOperationDialog
			// 
			this.AcceptButton = this.ButtonCancel;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.ButtonCancel;
			this.Controls.Add(this.m_tableLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VideoFileOperationDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VideoFileOperationDialog_Closing);
			this.Load += new System.EventHandler(this.VideoFileOperationDialog_Load);
			this.m_tableLayoutPanel.ResumeLayout(false);
			this.m_tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

    }
}
