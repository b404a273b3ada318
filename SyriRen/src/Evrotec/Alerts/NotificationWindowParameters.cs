/*
 * Holds what one pop-up shows and how it reacts, for the notification window to read at load,
 * paint and click time. The background supplies the window size, base bitmap and text inset. Null
 * text fields are skipped when painting, and null callbacks fall back to showing the main window.
 */
namespace SyriRen.Evrotec.Alerts
{
    using System;
    using System.Drawing;

    public class NotificationWindowParameters
    {
        private NotificationWindowBackground m_notificationBackground;
        private Image m_thumbnailImage;
        private string m_headline;
        private string m_subHeadline;
        private string m_details;
        private EventHandler m_clickWindow;
        private EventHandler m_clickImage;
        private int m_offsetFromBottom;

        public NotificationWindowParameters()
        {
        }

        /// <summary>
        /// Callbacks are left null and OffsetFromBottom is left at 0, so the window sits at the
        /// bottom of the working area.
        /// </summary>
        public NotificationWindowParameters(NotificationWindowBackground notificationBackground,
            Bitmap thumbnailImage, string headline, string subHeadline, string details)
        {
            this.m_notificationBackground = notificationBackground;
            this.m_thumbnailImage = thumbnailImage;
            this.m_headline = headline;
            this.m_subHeadline = subHeadline;
            this.m_details = details;
        }

        public NotificationWindowBackground NotificationBackground
        {
            get { return this.m_notificationBackground; }
            set { this.m_notificationBackground = value; }
        }

        /// <summary>
        /// Centred in a 128x96 box. A larger image gets negative centring offsets and extends up
        /// and left past that box.
        /// </summary>
        public Image ThumbnailImage
        {
            get { return this.m_thumbnailImage; }
            set { this.m_thumbnailImage = value; }
        }

        public string Headline
        {
            get { return this.m_headline; }
            set { this.m_headline = value; }
        }

        public string SubHeadline
        {
            get { return this.m_subHeadline; }
            set { this.m_subHeadline = value; }
        }

        public string Details
        {
            get { return this.m_details; }
            set { this.m_details = value; }
        }

        public EventHandler ClickWindowCallback
        {
            get { return this.m_clickWindow; }
            set { this.m_clickWindow = value; }
        }

        public EventHandler ClickImageCallback
        {
            get { return this.m_clickImage; }
            set { this.m_clickImage = value; }
        }

        /// <summary>
        /// Pixels subtracted from the window's vertical position, raising it above the working
        /// area's bottom edge.
        /// </summary>
        public int OffsetFromBottom
        {
            get { return this.m_offsetFromBottom; }
            set { this.m_offsetFromBottom = value; }
        }
    }
}
