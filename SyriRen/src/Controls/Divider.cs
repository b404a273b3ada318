/*
 * Draws a two-pixel etched horizontal rule along the top edge of the control and shows no text, so
 * it works as a plain separator.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRen.Controls
{
	/// <summary>
	/// Summary description for Divider.
	/// </summary>
	public class Divider : System.Windows.Forms.Control
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Divider()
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
			// A dark line on the top row and a light line on the row below give the sunken look.
			// The lines span the control's width, whatever its height.
			Rectangle rectClient = ClientRectangle;
			Graphics graph = pe.Graphics;

			// Draw the line
			graph.DrawLine(SystemPens.ControlDark, 0, 0, rectClient.Width-1, 0);
			graph.DrawLine(SystemPens.ControlLightLight, 0, 1, rectClient.Width, 1);
			graph.DrawLine(SystemPens.ControlLightLight, rectClient.Width, 0, rectClient.Width, 1);
			
			// Base painting runs after the lines, so Paint event handlers draw on top of them.
			base.OnPaint (pe);
		}
		#endregion

		#region Properties
		public override string Text
		{
			// Text always reads as empty and assignments are dropped, so setting Text in the
			// designer or in code has no effect.
			get { return string.Empty; }
			set {}
		}
		#endregion
	}
}
