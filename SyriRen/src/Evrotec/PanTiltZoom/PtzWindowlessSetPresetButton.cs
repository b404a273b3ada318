/*
 * A rounded toggle button with centered text and an image on the right. When enabled, a click
 * first clears the owner's preset selection with SelectPtzPresetButton(null) and then flips its
 * own checked state. OnCheckedChanged keeps the tool tip text in step with that state. The owner
 * can size it with CalculateButtonWidthForString.
 */
using System;
using System.Drawing;

namespace SyriRen.Evrotec.PanTiltZoom
{
    public class PtzWindowlessSetPresetButton : PtzWindowlessRoundedOutlineCheckButton
    {
        public PtzWindowlessSetPresetButton(PtzControls owner)
            : base(owner)
        {
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.ImageAlign = ContentAlignment.MiddleRight;
        }

        /// <summary>
        /// The result is always height - 4 plus the measured text width, truncated. For example,
        /// height 24 and a 61.7-wide text give 20 + 61 = 81. The initial value of height is
        /// overwritten.
        /// </summary>
        public int CalculateButtonWidthForString(int height, string text)
        {
            int minWidth = height;
            using (Graphics graphics = Owner.CreateGraphics())
            {
                SizeF labelSize = graphics.MeasureString(text, Owner.ButtonFont);
                minWidth = height - 4 + (int) labelSize.Width;
            }
            return minWidth;
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.Enabled)
            {
                // The preset selection is cleared before toggling, so no preset button stays
                // selected while this button changes state.
                Owner.SelectPtzPresetButton(null);
                Checked = !Checked;
            }
        }

        /// <summary>
        /// The base handler runs first, then the tool tip is switched. The tool tip changes only
        /// through this override, not in the constructor.
        /// </summary>
        protected override void OnCheckedChanged(bool newValue)
        {
            base.OnCheckedChanged(newValue);
            if (newValue)
            {
                this.ToolTipText = PtzControlResources.PtzToolTip_PresetSetButton_Active;
            }
            else
            {
                this.ToolTipText = PtzControlResources.PtzToolTip_PresetButton_NotSet;
            }
        }
    }
}
