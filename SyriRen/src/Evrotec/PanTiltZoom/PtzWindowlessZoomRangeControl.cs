/*
 * Windowless horizontal slider for the zoom-range fraction from 0 to 1. It draws a groove across
 * the middle and a knob bitmap chosen by its pressed, hover or normal state. ZoomRangePercent
 * clamps the value and derives the knob rectangle from it, and each change made by mouse or Escape
 * is also sent to the owner's edit-and-preview control. A press outside the knob first jumps the
 * knob to the pointer, and any press then starts a drag that captures the mouse through the owner.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SyriRen.Evrotec.PanTiltZoom
{
	///////////////////////////////////////////////////////////////////////////////
	//
	//	PtzWindowlssZoomRangeControl
	//
	//	The purpose of this control is just to depict the "zoom range".  It is
	//	just a horizontal line with a sliding indicator (knob.)  The knob may
	//	be clicked on and slid left and right along the horizontal track of the slider
	//	control and changes the zoom factor as it changes position.
	//
	///////////////////////////////////////////////////////////////////////////////

	public class PtzWindowlessZoomRangeControl : PtzWindowlessControl
	{
		/// <summary>
		/// Knob width in pixels; the knob's left edge travels over the bounds width minus this.
		/// </summary>
		const	int				_knobBreadth = 6;
		float					m_zoomRangePercent;
		float					m_dragStartPercent;
		Rectangle				m_knobRect;

		bool					m_draggingKnob;
		Point					m_dragStartPoint;

		Bitmap					m_imageHot;
		Bitmap					m_imageNormal;
		Bitmap					m_imagePressed;


		public PtzWindowlessZoomRangeControl(PtzControls owner) : base(owner)
		{
			m_dragStartPoint = new Point(-1, -1);
			m_dragStartPercent = -1.0f;
			// Starting at -1 makes the assignment of 0 differ from the stored value, so the setter
			// runs and builds the first knob rectangle.
			m_zoomRangePercent = -1.0f;
			this.ZoomRangePercent = 0.0f;			
		}

		public float ZoomRangePercent
		{
			get { return m_zoomRangePercent; }
			set 
			{
				if (m_zoomRangePercent != value)
				{
					// Out-of-range values are clamped, not rejected: 1.3 becomes 1. The equality
					// test runs before clamping, so assigning 1.3 while already at 1 still
					// recalculates and invalidates.
					if (value < 0.0f)
						m_zoomRangePercent = 0.0f;
					else if (value > 1.0f)
						m_zoomRangePercent = 1.0f;
					else
						m_zoomRangePercent = value;

					RecalculateKnobRect();
					Invalidate();
				}
			}
		}

		public Bitmap KnobImageHot
		{
			get { return m_imageHot; }
			set { m_imageHot = value; }
		}

		public Bitmap KnobImageNormal
		{
			get { return m_imageNormal; }
			set { m_imageNormal = value; }
		}

		public Bitmap KnobImagePressed
		{
			get { return m_imagePressed; }
			set { m_imagePressed = value; }
		}
			
		#region IRenderable implementation

		public override void PaintBackground(Graphics graphics)
		{
			if (Visible)
			{
				Rectangle bounds			= this.Bounds;
				
				// The groove uses four rows (one above the middle row and two below), so shorter
				// bounds draw nothing.
				if (bounds.Height < 4)
					return;

				int topOfHorzLine		= (int)(((bounds.Bottom - bounds.Top) / 2) + bounds.Top);
				Pen darkGrayPen			= new Pen( Color.FromArgb(255, 31, 31, 31) );
				Pen mediumGrayPen		= new Pen( Color.FromArgb(255, 64, 64, 64) );
				Pen lightGrayPen		= new Pen( Color.FromArgb(255, 168, 168, 168) );
				Pen paleGrayPen			= new Pen( Color.FromArgb(255, 204, 204, 204) );

				graphics.DrawLine(lightGrayPen, bounds.Left, topOfHorzLine - 1, bounds.Right - 1, topOfHorzLine - 1);
				graphics.DrawLine(darkGrayPen, bounds.Left, topOfHorzLine, bounds.Right - 1, topOfHorzLine);
				graphics.DrawLine(mediumGrayPen, bounds.Left, topOfHorzLine + 1, bounds.Right - 1, topOfHorzLine + 1);
				graphics.DrawLine(paleGrayPen, bounds.Left, topOfHorzLine + 2, bounds.Right - 1, topOfHorzLine + 2);

				darkGrayPen.Dispose();
				mediumGrayPen.Dispose();
				lightGrayPen.Dispose();
				paleGrayPen.Dispose();
			}
		}

		public override void Paint(Graphics graphics)
		{
			if (Visible && Enabled)
			{
				// The pressed image takes priority over hover. A missing bitmap for the current
				// state draws no knob and does not fall back to another image.
				if (this.IsMouseDown)
				{
					if (m_imagePressed != null)
						graphics.DrawImageUnscaled(m_imagePressed, m_knobRect);
				}
				else if (this.IsMouseOver)
				{
					if (m_imageHot != null)
						graphics.DrawImageUnscaled(m_imageHot, m_knobRect);
				}
				else
				{
					if (m_imageNormal != null)
						graphics.DrawImageUnscaled(m_imageNormal, m_knobRect);
				}
			}
		}

		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
		}
		
		public override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);

			if (m_draggingKnob)
			{
				m_draggingKnob = false;
				Owner.ReleaseCapture(this);
			}

			Owner.Cursor = Cursors.Arrow;
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if (Enabled)
			{
				if (!m_knobRect.Contains(e.Location))
				{
					Rectangle bounds = this.Bounds;
					// Centres the knob on the click: with Left 0 and Width 106, a click at X 53
					// gives (53 - 0 - 3) / 100 = 0.5. The setter clamps clicks near either end.
					this.ZoomRangePercent = ((float)(e.Location.X - bounds.Left - (_knobBreadth >> 1)) / (float)(bounds.Width - _knobBreadth));
					
					Owner.PtzEditAndPreviewControl.PerformPtzSetZoomRangePercent(this.ZoomRangePercent);
				}
				
				// Clicks on the knob and clicks that just moved it both start a drag. The value
				// and point are stored so OnMouseMove can work from the press point.
				m_draggingKnob = true;
				m_dragStartPercent = m_zoomRangePercent;
				m_dragStartPoint = e.Location;
				
				Owner.Cursor = Cursors.SizeWE;
				Owner.SetCapture(this);
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if (m_draggingKnob)
			{
				m_draggingKnob = false;
				Owner.ReleaseCapture(this);
			}
			
			// Cursor.Position is in screen coordinates, so the knob and bounds are converted
			// through the owner before the test.
			Rectangle knobRect = Owner.RectangleToScreen(m_knobRect);

			if (knobRect.Contains(Cursor.Position))
			{
				Owner.Cursor = Cursors.SizeWE;
			}
			else if (Owner.RectangleToScreen(this.Bounds).Contains(Cursor.Position))
			{
				Owner.Cursor = Cursors.Hand;
			}
			else
			{
				Owner.Cursor = Cursors.Arrow;
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			
			if (m_draggingKnob)
			{
				Rectangle bounds = this.Bounds;
				// The offset is measured from the press point, not from the last move: with Width
				// 106, moving 25 pixels right from a start of 0.5 gives 0.5 + 25/100 = 0.75.
				this.ZoomRangePercent = m_dragStartPercent + ((e.Location.X - m_dragStartPoint.X) / (float)(bounds.Width - _knobBreadth));
				
				Owner.PtzEditAndPreviewControl.PerformPtzSetZoomRangePercent(this.ZoomRangePercent);
			}
			else
			{
				Owner.Cursor = Cursors.Hand;
			}
		}
		
		public override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged (e);
			
			// Losing capture ends the drag but keeps the current value, unlike Escape.
			if (m_draggingKnob)
			{
				m_draggingKnob = false;

				Rectangle knobRect = Owner.RectangleToScreen(m_knobRect);

				if (knobRect.Contains(Cursor.Position))
				{
					Owner.Cursor = Cursors.SizeWE;
				}
				else if (Owner.RectangleToScreen(this.Bounds).Contains(Cursor.Position))
				{
					Owner.Cursor = Cursors.Hand;
				}
				else
				{
					Owner.Cursor = Cursors.Arrow;
				}
			}
		}

		protected override void OnEnabledChanged(bool newValue)
		{
			base.OnEnabledChanged (newValue);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			if (e.KeyCode == Keys.Escape)
			{
				if (m_draggingKnob)
				{
					m_draggingKnob = false;
					Owner.ReleaseCapture(this);

					// Puts back the value from when the drag began and resends it, undoing the
					// drag.
					this.ZoomRangePercent = m_dragStartPercent;
					Owner.PtzEditAndPreviewControl.PerformPtzSetZoomRangePercent(this.ZoomRangePercent);

					Rectangle knobRect = Owner.RectangleToScreen(m_knobRect);

					if (knobRect.Contains(Cursor.Position))
					{
						Owner.Cursor = Cursors.SizeWE;
					}
					else if (Owner.RectangleToScreen(this.Bounds).Contains(Cursor.Position))
					{
						Owner.Cursor = Cursors.Hand;
					}
					else
					{
						Owner.Cursor = Cursors.Arrow;
					}
				}
			}
		}

		protected override void SetBounds(Rectangle value)
		{
			base.SetBounds (value);

			this.RecalculateKnobRect();
			Invalidate();
		}

		#endregion

		#region Helper functions

		private void RecalculateKnobRect()
		{
			Rectangle bounds = this.Bounds;
			
			// Bounds narrower than the knob keep the previous rectangle. The left edge is Left +
			// (Width - 6) * percent: Left 0, Width 106 and 0.5 give 50.
			if (bounds.Width >= _knobBreadth)
			{
				int knobTop = bounds.Left + (int)((bounds.Width - _knobBreadth) * m_zoomRangePercent);
				m_knobRect = new Rectangle(knobTop, bounds.Top, _knobBreadth, bounds.Height);
			}
		}

		#endregion
		
	}
}
