/*
 * Arrow-shaped windowless button that moves the pan/tilt view one unit per press in its direction.
 * When it is enabled, a press turns on the owner's auto-repeat for this button and at once asks
 * the owner's edit-and-preview control for one reposition action. Leaving the button or releasing
 * it turns auto-repeat off. Its outline is rebuilt as a half-ellipse each time its bounds are set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyriRen.Evrotec.PanTiltZoom
{
	///////////////////////////////////////////////////////////////////////////////
	//
	//	PtzWindowlssRepositionButton
	//
	///////////////////////////////////////////////////////////////////////////////

	public class PtzWindowlessRepositionButton : PtzWindowlessButton
	{
		ArrowDirection		m_direction;

		public PtzWindowlessRepositionButton(PtzControls owner, ArrowDirection direction) : base(owner)
		{
			m_direction = direction;
		}

		public ArrowDirection Direction
		{
			get { return m_direction; }
			set { m_direction = value; }
		}

		public Size RepositionOffsetUnscaled
		{
			get
			{
				// Stays (0,0) for any direction other than the four listed, so such a button has
				// no offset.
				Size offset = new Size(0,0);
				switch (m_direction)
				{
					case ArrowDirection.Left:	offset = new Size(-1, 0);	break;
					case ArrowDirection.Right:	offset = new Size(1, 0);	break;
					case ArrowDirection.Up:		offset = new Size(0, -1);	break;
					case ArrowDirection.Down:	offset = new Size(0, 1);	break;
				}

				return offset;
			}
		}

		public override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			Owner.DisableButtonAutoRepeat();
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if (Enabled)
			{
				Owner.EnableButtonAutoRepeat(this);
				Owner.PtzEditAndPreviewControl.PerformPtzRepositionButtonAction(this);
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Owner.DisableButtonAutoRepeat();
		}

		protected override void SetBounds(Rectangle value)
		{
			base.SetBounds (value);

			Rectangle bounds = Bounds;
			
			GraphicsPath arrowOutline = new GraphicsPath();
			arrowOutline.StartFigure();

			switch (m_direction)
			{
				case ArrowDirection.Left:
					// The ellipse box is twice the button width and starts at its left edge, and
					// the 90-to-270 sweep keeps the left half, so the curve fills the button and
					// bulges left. The other cases mirror this. The box leaves Width free at the
					// top and bottom: bounds (0,0,10,50) give the box (0,10,20,30).
					arrowOutline.AddArc(bounds.Left, bounds.Top + bounds.Width, bounds.Width * 2, bounds.Height - bounds.Width * 2, 90, 180);
					break;

				case ArrowDirection.Right:
					arrowOutline.AddArc(bounds.Left - bounds.Width, bounds.Top + bounds.Width, bounds.Width * 2, bounds.Height - bounds.Width * 2, 270, 180);
					break;

				case ArrowDirection.Up:
					arrowOutline.AddArc(bounds.Left + bounds.Height, bounds.Top, bounds.Width - bounds.Height * 2, bounds.Height * 2, 180, 180);
					break;

				case ArrowDirection.Down:
					arrowOutline.AddArc(bounds.Left + bounds.Height, bounds.Top - bounds.Height, bounds.Width - bounds.Height * 2, bounds.Height * 2, 0, 180);
					break;
			}

			arrowOutline.CloseFigure();
			Outline = arrowOutline;
		}


	}
}
