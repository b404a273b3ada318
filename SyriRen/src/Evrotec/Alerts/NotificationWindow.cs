/*
 * Shows a borderless pop-up alert in the corner of the primary screen's working area. The
 * constructor takes sizes, bitmaps, brushes, fonts and text rectangles from a background
 * description and the designer-laid labels. Load then slides the window in and starts a
 * five-second timer. All drawing happens in OnPaintBackground from the parameters object. A single
 * m_allowAutoClose flag, shared by the hover handlers, the timer and the click handlers, decides
 * whether the timer's fade ends in Close or in showing the window again.
 */
namespace SyriRen.Evrotec.Alerts
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;
    using SyriRen.Interop;
    using SyriRen.Logging;

    public class NotificationWindow : Form
    {
        public NotificationWindow()
        {
            this.InitializeComponent();

            // Parameters stay unset here, so Parameters must be assigned before the form loads,
            // since Load and painting read it.
            NotificationWindowBackground notificationBackground;
            notificationBackground = NotificationWindowBackgrounds.Backgrounds[NotificationWindowBackgroundType.EvrotecGeneral];

            this.InitializeControls(notificationBackground);
        }

        public NotificationWindow(NotificationWindowParameters parameters)
        {
            this.InitializeComponent();

            this.m_parameters = parameters;

            this.InitializeControls(parameters.NotificationBackground);
        }

        private void InitializeControls(NotificationWindowBackground background)
        {
            try
            {
                // Form.ActiveForm is non-null only while one of this application's forms is
                // active. In that case the window is not kept on top, and ShowWithoutActivation
                // keeps it from taking focus.
                if (Form.ActiveForm != null)
                {
                    this.TopMost = false;
                }
                else
                {
                    this.TopMost = true;
                }

                this.Icon = MyBitmaps.CommandCenterIcon;

                // ClientSize is set before the handle exists, so SizeChanged skips the outline and
                // it is computed explicitly below.
                this.ClientSize = background.BackgroundImageSize;

                this.m_backgroundBitmap = background.BackgroundImageCopy;

                this.m_closeButtonActiveBitmap = ResourceLoader.Current.TryLoadLocalizedBitmapResource(@"SyriRen.Evrotec.Images.Notifications.CloseButtonActive.png", false);
                this.m_closeButtonPassiveBitmap = ResourceLoader.Current.TryLoadLocalizedBitmapResource(@"SyriRen.Evrotec.Images.Notifications.CloseButtonPassive.png", false);

                this.ClosePictureBox.BackgroundImage = this.m_closeButtonPassiveBitmap;

                this.m_backgroundBrush = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, Color.Azure, Color.Beige, 45F);

                this.m_textForeColorBrush = new SolidBrush(Color.Black);

                this.m_outlinePen = new Pen(Color.FromArgb(123, 150, 198));

                this.CalculateOutlneLines();

                this.m_headlineFont = new Font(this.Font, FontStyle.Bold);
                this.m_subHeadlineFont = new Font(this.Font, FontStyle.Bold);
                this.m_detailsFont = this.Font;

                // Each text rectangle starts at the label's bounds and is shifted in by
                // TextOffset, then shrunk on both sides. For example, a 200x16 label at (10,20)
                // with offset (2,1) becomes (12,21,200,16) and then (14,22,196,14).
                this.m_headlineClipRect = this.HeadlineLabel.ClientRectangle;
                this.m_headlineClipRect.Offset((PointF)this.HeadlineLabel.Location);
                this.m_headlineClipRect.Offset(background.TextOffset.Width, background.TextOffset.Height);
                this.m_headlineClipRect.Inflate(-background.TextOffset.Width, -background.TextOffset.Height);

                this.m_subHeadlineClipRect = this.SubHeadlineLabel.ClientRectangle;
                this.m_subHeadlineClipRect.Offset((PointF)this.SubHeadlineLabel.Location);
                this.m_subHeadlineClipRect.Offset(background.TextOffset.Width, background.TextOffset.Height);
                this.m_subHeadlineClipRect.Inflate(-background.TextOffset.Width, -background.TextOffset.Height);

                this.m_detailsClipRect = this.DetailsLabel.ClientRectangle;
                this.m_detailsClipRect.Offset((PointF)this.DetailsLabel.Location);
                this.m_detailsClipRect.Offset(background.TextOffset.Width, background.TextOffset.Height);
                this.m_detailsClipRect.Inflate(-background.TextOffset.Width, -background.TextOffset.Height);
            }
            catch (Exception e)
            {
                G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture,
                    "Notification Window: Unexpected error in {0}: {1}", MethodBase.GetCurrentMethod().Name, e));
                throw;
            }
        }

        public NotificationWindowParameters Parameters
        {
            get { return this.m_parameters; }
            set { this.m_parameters = value; }
        }

        /// <summary>
        /// When another form of this application is active, the pop-up is shown without taking
        /// focus from it.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                if (Form.ActiveForm != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private void NotificationWindow_Load(object sender, EventArgs e)
        {
            // The window sits 2 px in from the right and bottom of the working area, raised by
            // OffsetFromBottom. For example, with Right 1920, Bottom 1040, a 300x150 window and
            // offset 0, it is placed at (1618, 888).
            Rectangle screenRect = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(screenRect.Right - this.Width - 2, screenRect.Bottom - this.Height - this.m_parameters.OffsetFromBottom - 2);

            if (this.m_parameters.NotificationBackground.UsesThumbnailImage && this.m_parameters.ThumbnailImage != null)
            {
                // Centres the thumbnail in a 128x96 box whose top-left corner is at (50,12). A
                // 120x90 image gets an offset of (4,3) and is drawn at (54,15).
                this.m_thumbnailImagePoint = new Point(50, 12);
                this.m_thumbnailImagePoint.Offset(new Point((128 - this.m_parameters.ThumbnailImage.Width) / 2, (96 - this.m_parameters.ThumbnailImage.Height) / 2));
            }
            // Brings the still-hidden window to the front of the z-order without activating it, so
            // the 400 ms bottom-to-top slide appears above other windows.
            User32.SetWindowPos(this.Handle, User32.HWND_TOPMOST, 0, 0, 0, 0, User32.SetWindowPosFlags.SWP_NOSIZE | User32.SetWindowPosFlags.SWP_NOMOVE | User32.SetWindowPosFlags.SWP_NOACTIVATE | User32.SetWindowPosFlags.SWP_HIDEWINDOW);
            User32.SetWindowPos(this.Handle, User32.HWND_TOP, 0, 0, 0, 0, User32.SetWindowPosFlags.SWP_NOSIZE | User32.SetWindowPosFlags.SWP_NOMOVE | User32.SetWindowPosFlags.SWP_NOACTIVATE | User32.SetWindowPosFlags.SWP_HIDEWINDOW);
            User32.AnimateWindow(this.Handle, 400, User32.AnimateWindowFlags.AW_VER_NEGATIVE | User32.AnimateWindowFlags.AW_SLIDE);

            this.m_allowAutoClose = true;
            this.NotificationTimer.Start();
        }

        private void NotificationWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void NotificationWindow_SizeChanged(object sender, EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                this.CalculateOutlneLines();
            }
        }

        private void NotificationWindow_Click(object sender, EventArgs e)
        {
            // A value of -1 means no mouse-down was recorded on the form, so no callback runs, but
            // the window still closes.
            if (this.m_lastMouseDownPoint.X >= 0)
            {
                // The hit test uses a fixed 128x96 box at the thumbnail point, not the image's own
                // size.
                Rectangle thumbnailRectangle = new Rectangle(this.m_thumbnailImagePoint, new Size(128, 96));

                if (this.m_parameters.NotificationBackground.UsesThumbnailImage && this.m_parameters.ThumbnailImage != null && thumbnailRectangle.Contains(this.m_lastMouseDownPoint))
                {
                    // A missing callback falls back to showing the main window, if there is one.
                    if (this.m_parameters.ClickImageCallback != null)
                    {
                        this.m_parameters.ClickImageCallback(this, EventArgs.Empty);
                    }
                    else if (G.MainForm != null)
                    {
                        G.MainForm.UserRequestedShow();
                    }
                }
                else
                {
                    if (this.m_parameters.ClickWindowCallback != null)
                    {
                        this.m_parameters.ClickWindowCallback(this, EventArgs.Empty);
                    }
                    else if (G.MainForm != null)
                    {
                        G.MainForm.UserRequestedShow();
                    }
                }
            }

            // Clearing the flag and stopping the timer first means a pending tick cannot start a
            // second fade or close.
            this.m_allowAutoClose = false;
            this.NotificationTimer.Stop();
            User32.AnimateWindow(this.Handle, 100, User32.AnimateWindowFlags.AW_HIDE | User32.AnimateWindowFlags.AW_BLEND);
            this.Close();
        }

        private void NotificationWindow_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_lastMouseDownPoint = new Point(e.X, e.Y);
        }

        #region OnPaint and OnPaintBackground

        /// <summary>
        /// Left empty so the base class does not raise the Paint event. All drawing is done in
        /// OnPaintBackground.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Drawing order is gradient, outline, background bitmap, thumbnail, then text. The
            // bitmap is drawn over the outline, so only its transparent parts let the gradient and
            // outline show.
            Graphics dc = e.Graphics;

            dc.FillRectangle(this.m_backgroundBrush, this.ClientRectangle);

            dc.DrawLines(this.m_outlinePen, this.m_outlineLines);

            dc.DrawImageUnscaled(this.m_backgroundBitmap, 0, 0);

            if (this.m_parameters.ThumbnailImage != null)
            {
                Rectangle thumbnailRect = new Rectangle(this.m_thumbnailImagePoint, this.m_parameters.ThumbnailImage.Size);

                // Each item is drawn only when the current clip bounds cover it completely. A
                // repaint of a region that cuts through an item leaves that item out.
                RectangleF gdiPlusClipRect = dc.ClipBounds;
                if (gdiPlusClipRect.Contains(thumbnailRect))
                {
                    dc.DrawImageUnscaled(this.m_parameters.ThumbnailImage, this.m_thumbnailImagePoint);
                }
            }

            if (this.m_parameters.Headline != null)
            {
                RectangleF gdiPlusClipRect = dc.ClipBounds;
                if (gdiPlusClipRect.Contains(this.m_headlineClipRect))
                {
                    dc.DrawString(this.m_parameters.Headline, this.m_headlineFont, this.m_textForeColorBrush, this.m_headlineClipRect);
                }
            }

            if (this.m_parameters.SubHeadline != null)
            {
                RectangleF gdiPlusClipRect = dc.ClipBounds;
                if (gdiPlusClipRect.Contains(this.m_subHeadlineClipRect))
                {
                    dc.DrawString(this.m_parameters.SubHeadline, this.m_subHeadlineFont, this.m_textForeColorBrush, this.m_subHeadlineClipRect);
                }
            }

            if (this.m_parameters.Details != null)
            {
                if (dc.ClipBounds.Contains(this.m_detailsClipRect))
                {
                    dc.DrawString(this.m_parameters.Details, this.m_detailsFont, this.m_textForeColorBrush, this.m_detailsClipRect);
                }
            }
        }

        #endregion

#pragma warning disable 1591

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Hovering pauses auto-close. Leaving restarts the full five-second interval.
            this.m_allowAutoClose = false;
            this.NotificationTimer.Stop();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            this.m_allowAutoClose = true;
            this.NotificationTimer.Start();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Swaps the close button between its hover and normal bitmaps.
        /// </summary>
        private void ClosePictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.ClosePictureBox.BackgroundImage = this.m_closeButtonActiveBitmap;
            this.ClosePictureBox.Invalidate();
        }

        private void ClosePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.ClosePictureBox.BackgroundImage = this.m_closeButtonPassiveBitmap;
            this.ClosePictureBox.Invalidate();
        }

        private void ClosePictureBox_Click(object sender, EventArgs e)
        {
            this.m_allowAutoClose = false;
            this.NotificationTimer.Stop();
            User32.AnimateWindow(this.Handle, 100, User32.AnimateWindowFlags.AW_HIDE | User32.AnimateWindowFlags.AW_BLEND);
            this.Close();
        }

        private void NotificationTimer_Tick(object sender, EventArgs e)
        {
            // The tick fires once. After that, only a mouse-leave restarts the timer.
            this.NotificationTimer.Stop();
            if (this.m_allowAutoClose)
            {
                // AnimateWindow runs the 750 ms fade synchronously. The close is posted with
                // BeginInvoke so it runs after messages queued meanwhile, which lets a mouse-enter
                // during the fade clear the flag first.
                User32.AnimateWindow(this.Handle, 750, User32.AnimateWindowFlags.AW_HIDE | User32.AnimateWindowFlags.AW_BLEND);
                this.BeginInvoke(new MethodInvoker(AutoCloseIfAllowed));
            }
        }

#pragma warning restore 1591

        private void AutoCloseIfAllowed()
        {
            // If the user hovered during the fade, the now-hidden window is made visible again
            // instead of closing.
            if (this.m_allowAutoClose)
            {
                this.Close();
            }
            else
            {
                this.Visible = true;
            }
        }

        /// <summary>
        /// Builds a closed outer rectangle on the client edge and a closed rectangle 1 px inside
        /// it. Because DrawLines joins point 4 to point 5, a short diagonal connects the two. For a
        /// 300x150 client area this gives (0,0)-(299,0)-(299,149)-(0,149) and
        /// (1,1)-(298,1)-(298,148)-(1,148).
        /// </summary>
        private void CalculateOutlneLines()
        {
            this.m_outlineLines[0] = new Point(0, 0);
            this.m_outlineLines[1] = new Point(this.ClientRectangle.Width - 1, 0);
            this.m_outlineLines[2] = new Point(this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
            this.m_outlineLines[3] = new Point(0, this.ClientRectangle.Height - 1);
            this.m_outlineLines[4] = this.m_outlineLines[0];
            this.m_outlineLines[5] = new Point(this.m_outlineLines[0].X + 1, this.m_outlineLines[0].Y + 1);
            this.m_outlineLines[6] = new Point(this.m_outlineLines[1].X - 1, this.m_outlineLines[1].Y + 1);
            this.m_outlineLines[7] = new Point(this.m_outlineLines[2].X - 1, this.m_outlineLines[2].Y - 1);
            this.m_outlineLines[8] = new Point(this.m_outlineLines[3].X + 1, this.m_outlineLines[3].Y - 1);
            this.m_outlineLines[9] = this.m_outlineLines[5];
        }

        #region Private Fields and Initialization

        private Bitmap m_backgroundBitmap;
        private Bitmap m_closeButtonActiveBitmap;
        private Bitmap m_closeButtonPassiveBitmap;

        private Pen m_outlinePen;

        private Point[] m_outlineLines = new Point[10];

        private Point m_thumbnailImagePoint;

        /// <summary>
        /// (-1,-1) marks that no mouse-down has been seen yet.
        /// </summary>
        private Point m_lastMouseDownPoint = new Point(-1, -1);

        private NotificationWindowParameters m_parameters;

        private Brush m_backgroundBrush;
        private Brush m_textForeColorBrush;

        private Font m_headlineFont;
        private Font m_subHeadlineFont;
        /// <summary>
        /// Shares the form's own Font object rather than creating a new one.
        /// </summary>
        private Font m_detailsFont;

        private RectangleF m_headlineClipRect;
        private RectangleF m_subHeadlineClipRect;
        private RectangleF m_detailsClipRect;

        /// <summary>
        /// Cleared while the mouse is over the window or once it has been dismissed, and set again
        /// when Load runs or the mouse leaves.
        /// </summary>
        private bool m_allowAutoClose = true;

        /// <summary>
        /// The components container owns the timer, so disposing it also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                if (this.m_backgroundBitmap != null)
                {
                    this.m_backgroundBitmap.Dispose();
                }
                if (this.m_closeButtonActiveBitmap != null)
                {
                    this.m_closeButtonActiveBitmap.Dispose();
                }
                if (this.m_closeButtonPassiveBitmap != null)
                {
                    this.m_closeButtonPassiveBitmap.Dispose();
                }
                if (this.m_backgroundBrush != null)
                {
                    this.m_backgroundBrush.Dispose();
                }
                if (this.m_textForeColorBrush != null)
                {
                    this.m_textForeColorBrush.Dispose();
                }
                if (this.m_outlinePen != null)
                {
                    this.m_outlinePen.Dispose();
                }
                if (this.m_headlineFont != null)
                {
                    this.m_headlineFont.Dispose();
                }
                if (this.m_subHeadlineFont != null)
                {
                    this.m_subHeadlineFont.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the close box, the three labels and the timer from resources. The timer's 5000
        /// ms interval is the auto-close delay, and the labels' bounds are what InitializeControls
        /// turns into text rectangles.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotificationWindow));
            this.ClosePictureBox = new System.Windows.Forms.PictureBox();
            this.HeadlineLabel = new System.Windows.Forms.Label();
            this.SubHeadlineLabel = new System.Windows.Forms.Label();
            this.DetailsLabel = new System.Windows.Forms.Label();
            this.NotificationTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ClosePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // ClosePictureBox
            // 
            resources.ApplyResources(this.ClosePictureBox, "ClosePictureBox");
            this.ClosePictureBox.Name = "ClosePictureBox";
            this.ClosePictureBox.TabStop = false;
            this.ClosePictureBox.MouseLeave += new System.EventHandler(this.ClosePictureBox_MouseLeave);
            this.ClosePictureBox.Click += new System.EventHandler(this.ClosePictureBox_Click);
            this.ClosePictureBox.MouseEnter += new System.EventHandler(this.ClosePictureBox_MouseEnter);
            // 
            // HeadlineLabel
            // 
            resources.ApplyResources(this.HeadlineLabel, "HeadlineLabel");
            this.HeadlineLabel.BackColor = System.Drawing.Color.Transparent;
            this.HeadlineLabel.CausesValidation = false;
            this.HeadlineLabel.Name = "HeadlineLabel";
            // 
            // SubHeadlineLabel
            // 
            resources.ApplyResources(this.SubHeadlineLabel, "SubHeadlineLabel");
            this.SubHeadlineLabel.CausesValidation = false;
            this.SubHeadlineLabel.Name = "SubHeadlineLabel";
            // 
            // DetailsLabel
            // 
            resources.ApplyResources(this.DetailsLabel, "DetailsLabel");
            this.DetailsLabel.CausesValidation = false;
            this.DetailsLabel.Name = "DetailsLabel";
            // 
            // NotificationTimer
            // 
            this.NotificationTimer.Interval = 5000;
            this.NotificationTimer.Tick += new System.EventHandler(this.NotificationTimer_Tick);
            // 
            // NotificationWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.DetailsLabel);
            this.Controls.Add(this.SubHeadlineLabel);
            this.Controls.Add(this.HeadlineLabel);
            this.Controls.Add(this.ClosePictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.SizeChanged += new System.EventHandler(this.NotificationWindow_SizeChanged);
            this.Click += new System.EventHandler(this.NotificationWindow_Click);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NotificationWindow_FormClosing);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NotificationWindow_MouseDown);
            this.Load += new System.EventHandler(this.NotificationWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ClosePictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.PictureBox ClosePictureBox;
        private System.Windows.Forms.Label HeadlineLabel;
        private System.Windows.Forms.Label SubHeadlineLabel;
        private System.Windows.Forms.Label DetailsLabel;
        private System.Windows.Forms.Timer NotificationTimer;
        private System.ComponentModel.IContainer components;
    }
}
