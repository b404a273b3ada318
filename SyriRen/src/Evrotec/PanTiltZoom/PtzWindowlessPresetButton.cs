/*
 * A rounded check button tied to one PtzPreset. Text is on the left and the image is drawn 3
 * pixels from the right edge. When enabled, a click hands the button to the owner's
 * SelectPtzPresetButton. CalculateButtonWidthForString widens the minimum width by the measured
 * label width.
 */
using System;
using System.Drawing;

namespace SyriRen.Evrotec.PanTiltZoom
{
    public class PtzWindowlessPresetButton : PtzWindowlessRoundedOutlineCheckButton
    {
        private PtzPreset m_preset;

        public PtzWindowlessPresetButton(PtzControls owner)
            : base(owner)
        {
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.ImageAlign = ContentAlignment.MiddleRight;
        }

        #region Properties

        public PtzPreset Preset
        {
            get { return m_preset; }
            set { m_preset = value; }
        }

        #endregion

        /// <summary>
        /// MinimumSize.Width grows only when the text is wider than height-2, and then by the text
        /// width minus height. For example, minimum 60, height 24: a 50.4-wide text gives 60 + (50
        /// - 24) = 86, and a 20-wide text keeps 60.
        /// </summary>
        public int CalculateButtonWidthForString(int height, string text)
        {
            int minWidth = MinimumSize.Width;
            // The Graphics comes from the owner and is disposed by the using block after measuring
            // with the owner's button font.
            using (Graphics graphics = Owner.CreateGraphics())
            {
                SizeF labelSize = graphics.MeasureString(text, Owner.ButtonFont);
                if (labelSize.Width > height - 2)
                {
                    minWidth += (int)labelSize.Width - height;
                }
            }
            return minWidth;
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.Enabled)
            {
                Owner.SelectPtzPresetButton(this);
            }
        }

        protected override Point GetDrawImageLocation(Image image)
        {
            // The image is aligned to the right edge with a 3-pixel margin and centered
            // vertically.
            return new Point(this.Left + this.Width - image.Width - 3, this.Top + (this.Height - image.Height) / 2);
        }
    }
}
