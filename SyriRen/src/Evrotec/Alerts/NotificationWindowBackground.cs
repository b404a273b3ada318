/*
 * Describes one notification window background: its type, the bitmap loaded from a named resource,
 * that bitmap's size, a text offset and whether a thumbnail is used. The bitmap and its size are
 * fixed when the object is built, while the offset and thumbnail flag can be changed afterwards.
 */
using System;
using System.Drawing;

namespace SyriRen.Evrotec.Alerts
{
	public class NotificationWindowBackground
	{
		#region member Methods

		public NotificationWindowBackground(NotificationWindowBackgroundType type, string resourceName)
		{
			m_type = type;
			m_bitmap = ResourceLoader.Current.TryLoadLocalizedBitmapResource(resourceName);
            m_textOffset = new Size(0, 0);
            m_usesThumbnailImage = false;
            // The size is read once here, so BackgroundImageSize never has to touch the shared
            // bitmap.
            m_bitmapSize = m_bitmap.Size;
		}

		#endregion member Methods

		#region static Methods
		#endregion static Methods

		#region Member Fields

		NotificationWindowBackgroundType m_type;
		Bitmap m_bitmap;
        Size m_bitmapSize;

        private Size m_textOffset;
        private bool m_usesThumbnailImage;

		#endregion Member Fields

		#region Properties

		public NotificationWindowBackgroundType Type
		{
			get { return m_type; }
		}

		public Bitmap BackgroundImage
		{
			// Returns the shared instance itself, not a copy.
			get { return m_bitmap; }
		}

        public Bitmap BackgroundImageCopy
        {
            get
            {
                Bitmap copy;
                // Locking on the bitmap stops callers of this property from copying it at the same
                // time, and each caller gets a new Bitmap of its own.
                lock (m_bitmap)
                {
                    copy = new Bitmap(m_bitmap);
                }
                return copy;
            }
        }

        public Size BackgroundImageSize
        {
            get { return m_bitmapSize; }
        }

        public Size TextOffset
        {
            get { return m_textOffset; }
            set { m_textOffset = value; }
        }

        public bool UsesThumbnailImage
        {
            get { return m_usesThumbnailImage; }
            set { m_usesThumbnailImage = value; }
        }

		#endregion Properties
	}
}
