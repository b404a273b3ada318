/*
 * Shows a notice about one premium feature, with an image, a subscription link, a help link and an
 * OK button. The constructor stores the chosen feature, builds normal and hot copies of a 48-pixel
 * icon and clips the icon's picture box to a circle. The Load handler then uses that stored
 * feature to pick an image resource, the help link's wording and a help topic. It sizes the form
 * to the image and takes the background colour from one of its pixels. The click handlers later
 * open the subscription page in a browser or show the help topic saved during Load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace SyriRen.Evrotec
{
    public class PlatinumNoticeForm : Form
    {
        /// <summary>
        /// Each value is mapped in the Load handler to an image, a link subject and a help topic; a
        /// value with no case there gets none of them.
        /// </summary>
        public enum PlatinumFeatures
        {
            DigitalPTZ,
            ScheduledAlerts,
            Notifications,
            UploadVideo,
            PasswordLock                        //  Password Locking for WiCC
        };

        /// <summary>
        /// The two icon bitmaps are swapped as the mouse enters and leaves the picture box.
        /// </summary>
        Bitmap m_PlatinumIcon_Normal = null;
        Bitmap m_PlatinumIcon_Hot = null;
        /// <summary>
        /// Set in the Load handler, to HID_Undefined unless a feature case matches, and read when
        /// the feature link is clicked.
        /// </summary>
        CMainForm.HelpIds m_HelpId;
        PlatinumFeatures m_PlatinumFeatureType;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_Button_OK;
        private System.Windows.Forms.LinkLabel m_LinkLabel_LearnMoreAboutPlatinum;
        private System.Windows.Forms.PictureBox m_PictureBox_Platinum;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.LinkLabel m_LinkLabel_LearnMoreAboutSpecificFeature;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;


        /// <summary>
        /// Only stores the feature here; the choices that depend on it wait for the Load event, so
        /// this field must be set first.
        /// </summary>
        public PlatinumNoticeForm(Form owner, PlatinumFeatures PlatinumFeatureType)
        {
            InitializeComponent();

            this.Icon = MyBitmaps.CommandCenterIcon;

            this.Owner = owner;
            m_PlatinumFeatureType = PlatinumFeatureType;

            m_LinkLabel_LearnMoreAboutPlatinum.Text =
                Properties.Resources.LearnMoreAboutPlatinum;

            // Asks each icon resource for its 48 by 48 image before turning it into a bitmap.
            using (Icon iconNormal = new Icon(Properties.Resources.PlatinumIcon_Normal, 48, 48))
                m_PlatinumIcon_Normal = iconNormal.ToBitmap();
            using (Icon iconHot = new Icon(Properties.Resources.PlatinumIcon_Hot, 48, 48))
                m_PlatinumIcon_Hot = iconHot.ToBitmap();
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Normal;
            m_PictureBox_Platinum.Cursor = Cursors.Hand;
            // The ellipse reaches one pixel past the bitmap on every side: for a 48 by 48 icon the
            // bounds are (-1, -1, 50, 50). This keeps the round icon's edge inside the region, and
            // clicks outside the circle miss the picture box.
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(
                -1,
                -1,
                m_PlatinumIcon_Hot.Width + 2,
                m_PlatinumIcon_Hot.Height + 2 );
            m_PictureBox_Platinum.Region = new Region(path);
            path.Dispose();
        }


        private void PlatinumNoticeForm_Load(object sender, EventArgs e)
        {
            try
            {
                string imageResourceName = null;
                
                // The link text is built as the shared first part, a space, then the feature's
                // subject.
                m_LinkLabel_LearnMoreAboutSpecificFeature.Text =
                    Properties.Resources.PlatinumNoticeForm_LinkLabel_FirstPart_LearnMoreAbout;
                m_LinkLabel_LearnMoreAboutSpecificFeature.Text += " ";

                m_HelpId = CMainForm.HelpIds.HID_Undefined;

                // There is no default case, so an unmapped feature leaves no image, link text
                // ending in the space, and an undefined help topic.
                switch ( m_PlatinumFeatureType )
                {
                    case PlatinumFeatures.DigitalPTZ:
                        imageResourceName = "SyriRen.Evrotec.Images.PlatinumDialogs.DigitalPTZ.png";
                        m_LinkLabel_LearnMoreAboutSpecificFeature.Text +=
                            Properties.Resources.PlatinumNoticeForm_LinkLabel_Subject_DigitalPTZ;
                        m_HelpId = CMainForm.HelpIds.HID_DitigalPTZ;
                        break;
                    case PlatinumFeatures.Notifications:
                        imageResourceName = "SyriRen.Evrotec.Images.PlatinumDialogs.DesktopNotifications.png";
                        m_LinkLabel_LearnMoreAboutSpecificFeature.Text +=
                            Properties.Resources.PlatinumNoticeForm_LinkLabel_Subject_DesktopNotifications;
                        m_HelpId = CMainForm.HelpIds.HID_DesktopPopupAlerts;
                        break;
                    case PlatinumFeatures.PasswordLock:
                        imageResourceName = "SyriRen.Evrotec.Images.PlatinumDialogs.PasswordLock.png";     //  password locking
                        m_LinkLabel_LearnMoreAboutSpecificFeature.Text +=
                            Properties.Resources.PlatinumNoticeForm_LinkLabel_Subject_PasswordLockingCommandCenter;
                        m_HelpId = CMainForm.HelpIds.HID_PasswordLockWiCC;
                        break;
                    case PlatinumFeatures.ScheduledAlerts:
                        imageResourceName = "SyriRen.Evrotec.Images.PlatinumDialogs.ScheduledAlerts.png";
                        m_LinkLabel_LearnMoreAboutSpecificFeature.Text +=
                            Properties.Resources.PlatinumNoticeForm_LinkLabel_Subject_ScheduledAlerts;
                        m_HelpId = CMainForm.HelpIds.HID_ScheduledAlerts;
                        break;
                    case PlatinumFeatures.UploadVideo:
                        imageResourceName = "SyriRen.Evrotec.Images.PlatinumDialogs.UploadVideo.png";
                        m_LinkLabel_LearnMoreAboutSpecificFeature.Text +=
                            Properties.Resources.PlatinumNoticeForm_LinkLabel_Subject_UploadingVideo;
                        m_HelpId = CMainForm.HelpIds.HID_UploadAndProtectVideos;
                        break;
                }

                if (imageResourceName != null)
                {
                    // When no image comes back, the form keeps the size and colour set by the
                    // designer.
                    Image image = ResourceLoader.Current.TryLoadLocalizedBitmapResource(imageResourceName);
                    if (image != null)
                    {
                        this.BackgroundImage = image;
                        // Sizing the client area to the image makes one copy of the background
                        // fill the whole form.
                        this.ClientSize = image.Size;
                        // The image is copied into a Bitmap so a pixel can be read. The colour at
                        // (1, 1) becomes BackColor, so anything painted with the form colour
                        // matches the image. An image smaller than 2 by 2 makes GetPixel throw,
                        // and that is caught below.
                        Bitmap Bm = new Bitmap(image);
                        try
                        {
                            if (Bm != null)
                            {
                                Color pixout = (Bm.GetPixel(1, 1));
                                this.BackColor = pixout;
                            }
                        }
                        finally
                        {
                            if ( Bm != null )
                            { Bm.Dispose(); }
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {
                // Any failure while loading is written to the event log, and the dialog closes
                // instead of showing.
                G.MsgToEventLog(
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "Exception in PlatinumNoticeForm_Load, {0}",
                        Ex.Message ),
                    true );
                this.Close();
            }
        }
        private void PlatinumNoticeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void PlatinumNoticeForm_Activated(object sender, EventArgs e)
        {
            // Makes this dialog the form that help requests go to while it is active.
            G.MainForm.FormForHelp = this;
        }

        private void m_PictureBox_Platinum_Click(object sender, EventArgs e)
        {
            // The link handler does not use its arguments, so passing nulls is enough.
            m_LinkLabel_LearnMoreAboutPlatinum_LinkClicked(null, null);
        }

        private void m_PictureBox_Platinum_MouseEnter(object sender, EventArgs e)
        {
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Hot;
        }

        private void m_PictureBox_Platinum_MouseLeave(object sender, EventArgs e)
        {
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Normal;
        }

        private void m_LinkLabel_LearnMoreAboutPlatinum_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UrlManager.LaunchUrlInWebBrowser(UrlManager.UrlName.SyriRenPlatinumFindOutAbout);
        }

        private void m_LinkLabel_LearnMoreAboutSpecificFeature_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Uses the topic chosen in the Load handler, which is HID_Undefined if no case
            // matched.
            G.MainForm.ShowHelp_TopicId(m_HelpId);
        }

        /// <summary>
        /// The designer container, which owns the tooltip, and the two icon bitmaps are disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (m_PlatinumIcon_Normal != null) m_PlatinumIcon_Normal.Dispose();
                if (m_PlatinumIcon_Hot != null) m_PlatinumIcon_Hot.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources supplies each control's localized text and layout. The OK button's
        /// DialogResult closes the dialog when it is shown modally. The table panel puts both links
        /// and the button in one row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlatinumNoticeForm));
            this.m_Button_OK = new System.Windows.Forms.Button();
            this.m_LinkLabel_LearnMoreAboutPlatinum = new System.Windows.Forms.LinkLabel();
            this.m_PictureBox_Platinum = new System.Windows.Forms.PictureBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_LinkLabel_LearnMoreAboutSpecificFeature = new System.Windows.Forms.LinkLabel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Platinum)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Button_OK
            // 
            resources.ApplyResources(this.m_Button_OK, "m_Button_OK");
            this.m_Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_OK.MinimumSize = new System.Drawing.Size(75, 0);
            this.m_Button_OK.Name = "m_Button_OK";
            this.m_Button_OK.UseVisualStyleBackColor = true;
            // 
            // m_LinkLabel_LearnMoreAboutPlatinum
            // 
            resources.ApplyResources(this.m_LinkLabel_LearnMoreAboutPlatinum, "m_LinkLabel_LearnMoreAboutPlatinum");
            this.m_LinkLabel_LearnMoreAboutPlatinum.BackColor = System.Drawing.Color.Transparent;
            this.m_LinkLabel_LearnMoreAboutPlatinum.Name = "m_LinkLabel_LearnMoreAboutPlatinum";
            this.m_LinkLabel_LearnMoreAboutPlatinum.TabStop = true;
            this.m_LinkLabel_LearnMoreAboutPlatinum.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_LearnMoreAboutPlatinum_LinkClicked);
            // 
            // m_PictureBox_Platinum
            // 
            resources.ApplyResources(this.m_PictureBox_Platinum, "m_PictureBox_Platinum");
            this.m_PictureBox_Platinum.Name = "m_PictureBox_Platinum";
            this.m_PictureBox_Platinum.TabStop = false;
            this.m_ToolTip.SetToolTip(this.m_PictureBox_Platinum, resources.GetString("m_PictureBox_Platinum.ToolTip"));
            this.m_PictureBox_Platinum.MouseLeave += new System.EventHandler(this.m_PictureBox_Platinum_MouseLeave);
            this.m_PictureBox_Platinum.Click += new System.EventHandler(this.m_PictureBox_Platinum_Click);
            this.m_PictureBox_Platinum.MouseEnter += new System.EventHandler(this.m_PictureBox_Platinum_MouseEnter);
            // 
            // m_LinkLabel_LearnMoreAboutSpecificFeature
            // 
            resources.ApplyResources(this.m_LinkLabel_LearnMoreAboutSpecificFeature, "m_LinkLabel_LearnMoreAboutSpecificFeature");
            this.m_LinkLabel_LearnMoreAboutSpecificFeature.BackColor = System.Drawing.Color.Transparent;
            this.m_LinkLabel_LearnMoreAboutSpecificFeature.Name = "m_LinkLabel_LearnMoreAboutSpecificFeature";
            this.m_LinkLabel_LearnMoreAboutSpecificFeature.TabStop = true;
            this.m_LinkLabel_LearnMoreAboutSpecificFeature.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_LinkLabel_LearnMoreAboutSpecificFeature_LinkClicked);
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_tableLayoutPanel.Controls.Add(this.m_LinkLabel_LearnMoreAboutPlatinum, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_LinkLabel_LearnMoreAboutSpecificFeature, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_Button_OK, 2, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            //
            // PlatinumNoticeForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_PictureBox_Platinum);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlatinumNoticeForm";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.PlatinumNoticeForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlatinumNoticeForm_FormClosing);
            this.Load += new System.EventHandler(this.PlatinumNoticeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Platinum)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
