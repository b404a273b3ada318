/*
 * A label that draws etched horizontal rules at mid-height in the space its text leaves free: left
 * of right-aligned text, on both sides of centred text, and right of left-aligned text. The line
 * ends come from the measured text width, the label's Padding and its client rectangle.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Controls
{
	/// <summary>
	/// Summary description for DividerLabel.
	/// </summary>
	public class DividerLabel : System.Windows.Forms.Label
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DividerLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Overrides
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Base painting comes first, so the background and text are in place before the lines
			// are drawn over the free space.
			base.OnPaint (pe);
			Rectangle rectClient = ClientRectangle;
			Graphics graph = pe.Graphics;

			// Determine text area
			SizeF szfText = graph.MeasureString(Text, Font);

			// Draw the line halfway down
			float yLine = (float)(rectClient.Height / 2);
			// yLine halves the height in integer arithmetic before the cast, so a label 15 pixels
			// high puts the line at row 7. A segment left at zero start and stop fails the length
			// check below and is not drawn.
			float leftStart=0F, leftStop=0F, rightStart=0F, rightStop=0F;
			
			switch (TextAlign)
			{
				// Align to right side
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					leftStart = (float)rectClient.Left + Padding.Left;
					leftStop = (float)rectClient.Left + (rectClient.Width - szfText.Width) - Padding.Left;
					break;
				// Align to center
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					// Example: client width 200 at left 0, text width 50 and no padding. The left
					// segment runs from 0 to 75 and the right one from 125 to 200.
					leftStart = (float)rectClient.Left + Padding.Left;
					leftStop = (float)rectClient.Left + rectClient.Width/2 - szfText.Width/2 - Padding.Left;
					rightStart = (float)rectClient.Left + rectClient.Width/2 + szfText.Width/2 + Padding.Right;
					rightStop = (float)rectClient.Right - Padding.Right;
					break;
				// Align to top/middle/bottom left - default
				default:
					// Left-aligned text, and any TextAlign value not listed above, draws only the
					// right segment, starting just past the text.
					rightStart = (float)rectClient.Left + szfText.Width + Padding.Right;
					rightStop = (float)rectClient.Right - Padding.Right;
					break;
			}
			
			// Draw if necessary
			if (leftStop > leftStart)
			{
				// A segment is drawn only when it has positive length, so text as wide as the
				// control leaves no line. The dark row sits one pixel above yLine, the light row
				// on yLine, and a light tick one pixel before the stop joins them.
				graph.DrawLine(SystemPens.ControlDark, leftStart, yLine-1, leftStop-1, yLine-1);
				graph.DrawLine(SystemPens.ControlLightLight, leftStart, yLine, leftStop, yLine);
				graph.DrawLine(SystemPens.ControlLightLight, leftStop-1, yLine-1, leftStop-1, yLine);
			}

			if (rightStop > rightStart)
			{
				graph.DrawLine(SystemPens.ControlDark, rightStart, yLine-1, rightStop-1, yLine-1);
				graph.DrawLine(SystemPens.ControlLightLight, rightStart, yLine, rightStop, yLine);
				graph.DrawLine(SystemPens.ControlLightLight, rightStop-1, yLine-1, rightStop-1, yLine);
			}
		}
		#endregion
	}
}
