/*
 * Round windowless button that zooms in or out one step per press, with its outline set to the
 * ellipse inside its bounds. A press first clears any running auto-repeat. Then, if the button is
 * enabled, it registers this button for auto-repeat and sends one zoom-in or zoom-out step to the
 * owner's edit-and-preview control. Leaving the button or releasing it stops the repeat.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


///////////////////////////////////////////////////////////////////////////////
//
//	PtzWindowlessZoomButton
//
///////////////////////////////////////////////////////////////////////////////

namespace SyriRen.Evrotec.PanTiltZoom {
	//////////////////////////////////////////////
	public class PtzWindowlessZoomButton : PtzWindowlessButton {
		////////////////////////////
		public enum ZoomDirection {
			ZoomIn,
			ZoomOut,
		}

		////////////////////////////
		ZoomDirection m_direction;

		////////////////////////////
		public PtzWindowlessZoomButton(PtzControls owner, ZoomDirection direction) 
			: base(owner) {
			m_direction = direction;
			}

		//////////////////////
		public ZoomDirection Direction {
			get { 
				return m_direction; 
				}
			}

		//////////////////////////////////////
		protected override void SetBounds(System.Drawing.Rectangle value) {
			base.SetBounds (value);

			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(Bounds);
			Outline = path;
			}

		/////////////////////////////////
		public override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			}

		/////////////////////////////////
		public override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);

			Owner.DisableButtonAutoRepeat();
			}

		//////////////////////////////////
		public override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown (e);

			// Stops any auto-repeat still running before this button claims it, and does so even
			// when the button is disabled.
			Owner.DisableButtonAutoRepeat();
			if (Enabled) {
				Owner.EnableButtonAutoRepeat(this);

				switch(m_direction) {
					case ZoomDirection.ZoomIn:  Owner.PtzEditAndPreviewControl.PerformPtzZoomInStep();  break;
					case ZoomDirection.ZoomOut: Owner.PtzEditAndPreviewControl.PerformPtzZoomOutStep(); break;
					}
				}

			}

		///////////////////////////////////
		public override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			Owner.DisableButtonAutoRepeat();
			}
		}
	}
