/*
 * Draws each item as a slice whose sweep is its share of the total weight out of 360 degrees, on
 * an ellipse squashed by the sine of the inclination. The side is built by filling the same slice
 * repeatedly at one-pixel steps below the top. Mouse moves hit-test the top ellipse to find the
 * item under the pointer. That item becomes the focused item, which is painted with
 * FocusedItemStyle and whose tooltip is shown. Painting and hit-testing both count negative
 * weights as zero, which keeps their slice angles aligned.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyriRen.Controls.PieChart
{
	/// <summary>
	/// Draws a tilted (3-D) pie from the weights of its items and shows an item's tooltip when the mouse is over it.
	/// </summary>
	public class PieChartControl : Control
	{
		public enum TextDisplayTypes
		{
			Never,
			FitOnly,
			Always,
		}

		/// <summary>How the slices are painted.</summary>
		public class PieChartStyle
		{
			/// <summary>
			/// Starts fully opaque; brightness starts at 0, which keeps the item's own colour.
			/// </summary>
			private float m_surfaceAlphaTransparency = 1f;
			private float m_surfaceBrightnessFactor;

			/// <summary>Opacity of the top surface, 0 (clear) to 1 (opaque).</summary>
			public float SurfaceAlphaTransparency { get { return m_surfaceAlphaTransparency; } set { m_surfaceAlphaTransparency = Math.Max(0f, Math.Min(1f, value)); } }

			/// <summary>-1 (black) to 1 (white); 0 keeps the item's colour.</summary>
			public float SurfaceBrightnessFactor { get { return m_surfaceBrightnessFactor; } set { m_surfaceBrightnessFactor = Math.Max(-1f, Math.Min(1f, value)); } }
		}

		public class PieChartItemEventArgs : EventArgs
		{
			public PieChartItemEventArgs(PieChartItem item) { Item = item; }

			public PieChartItem Item { get; private set; }
		}

		public class PieChartItemFocusEventArgs : PieChartItemEventArgs
		{
			public PieChartItemFocusEventArgs(PieChartItem oldItem, PieChartItem item) : base(item) { OldItem = oldItem; }

			public PieChartItem OldItem { get; private set; }
		}

		/// <summary>The items of the chart; adding, removing or clearing repaints it.</summary>
		public class ItemCollection : Collection<PieChartItem>
		{
			private readonly PieChartControl m_owner;

			internal ItemCollection(PieChartControl owner) { m_owner = owner; }

			/// <summary>
			/// Sets Owner before storing the item, then repaints.
			/// </summary>
			protected override void InsertItem(int index, PieChartItem item) { item.Owner = m_owner; base.InsertItem(index, item); m_owner.Invalidate(); }

			protected override void SetItem(int index, PieChartItem item) { item.Owner = m_owner; base.SetItem(index, item); m_owner.Invalidate(); }

			/// <summary>
			/// Clears Owner while the item can still be reached by index, before it is removed.
			/// </summary>
			protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); m_owner.Invalidate(); }

			/// <summary>
			/// Detaches every item before the list is emptied.
			/// </summary>
			protected override void ClearItems() { foreach (PieChartItem item in this) { item.Owner = null; } base.ClearItems(); m_owner.Invalidate(); }
		}

		private readonly ItemCollection m_items;
		private readonly ToolTip m_toolTip = new ToolTip();
		private float m_radius = 100f;
		private float m_thickness = 10f;
		/// <summary>
		/// Default tilt of 45 degrees.
		/// </summary>
		private float m_inclination = (float)(Math.PI / 4);
		private float m_rotation;
		private PieChartItem m_focusedItem;

		public PieChartControl()
		{
			// Double buffering avoids flicker from the many FillPie calls per slice; ResizeRedraw
			// re-centres the pie when the size changes.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			m_items = new ItemCollection(this);
			ItemStyle = new PieChartStyle();
			// The focused slice is lightened 30 percent toward white.
			FocusedItemStyle = new PieChartStyle { SurfaceBrightnessFactor = 0.3f };
			TextDisplayMode = TextDisplayTypes.FitOnly;
		}

		public float Radius { get { return m_radius; } set { m_radius = Math.Max(0f, value); Invalidate(); } }

		public float Thickness { get { return m_thickness; } set { m_thickness = Math.Max(0f, value); Invalidate(); } }

		/// <summary>Tilt of the pie in radians: 0 is seen edge-on, PI/2 from straight above.</summary>
		public float Inclination { get { return m_inclination; } set { m_inclination = value; Invalidate(); } }

		/// <summary>Angle in radians where the first slice starts.</summary>
		public float Rotation { get { return m_rotation; } set { m_rotation = value; Invalidate(); } }

		public TextDisplayTypes TextDisplayMode { get; set; }

		public PieChartStyle ItemStyle { get; set; }

		public PieChartStyle FocusedItemStyle { get; set; }

		public ItemCollection Items { get { return m_items; } }

		private double TotalWeight
		{
			get
			{
				double total = 0;
				// Negative weights count as zero: weights 3, -2 and 1 give a total of 4.
				foreach (PieChartItem item in m_items) { total += Math.Max(0, item.Weight); }
				return total;
			}
		}

		private RectangleF PieBounds
		{
			get
			{
				float rx = m_radius;
				// Example: with radius 100 and inclination PI/4, ry is 70.7 and depth is 10*0.707
				// = 7.07. In a 300x200 client, the top rectangle is (50, 25.8, 200, 141.4). The
				// centre is lifted by half the depth so the side fits below, and the height is at
				// least 1 so an edge-on pie still has an ellipse.
				float ry = m_radius * (float)Math.Abs(Math.Sin(m_inclination));
				float depth = m_thickness * (float)Math.Abs(Math.Cos(m_inclination));
				float cx = ClientSize.Width / 2f;
				float cy = (ClientSize.Height - depth) / 2f;
				return new RectangleF(cx - rx, cy - ry, 2 * rx, Math.Max(1f, 2 * ry));
			}
		}

		private static Color Shade(Color color, float brightness, float alpha)
		{
			// Positive brightness moves a channel toward 255 and negative brightness toward 0:
			// channel 100 becomes 146 at 0.3 and 70 at -0.3.
			Func<int, int> adjust = c => brightness >= 0 ? (int)(c + (255 - c) * brightness) : (int)(c * (1 + brightness));
			return Color.FromArgb((int)(alpha * 255), adjust(color.R), adjust(color.G), adjust(color.B));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			double total = TotalWeight;
			// With no positive weight or a zero radius nothing is drawn, which also avoids
			// dividing by a zero total.
			if (total <= 0 || m_radius <= 0) { return; }
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF top = PieBounds;
			float depth = m_thickness * (float)Math.Abs(Math.Cos(m_inclination));
			// FillPie takes degrees, so the rotation is converted from radians.
			float start = (float)(m_rotation * 180 / Math.PI);
			foreach (PieChartItem item in m_items)
			{
				// Weights 3 and 1 give sweeps of 270 and 90 degrees.
				float sweep = (float)(Math.Max(0, item.Weight) / total * 360);
				if (sweep <= 0) { continue; }
				PieChartStyle style = item == m_focusedItem ? FocusedItemStyle : ItemStyle;
				// Moves the slice outward along its middle angle by the item's offset.
				RectangleF rect = OffsetRect(top, start + sweep / 2, item.Offset);
				using (SolidBrush side = new SolidBrush(Shade(item.Color, -0.3f, 1f)))
				{
					// Fills from the deepest layer upward, so depth 7.07 gives eight fills, at
					// 7.07, 6.07 and so on down to 0.07.
					for (float d = depth; d > 0; d -= 1f)
					{
						g.FillPie(side, rect.X, rect.Y + d, rect.Width, rect.Height, start, sweep);
					}
				}
				// The top surface is drawn last so it covers the side layers.
				using (SolidBrush surface = new SolidBrush(Shade(item.Color, style.SurfaceBrightnessFactor, style.SurfaceAlphaTransparency)))
				{
					g.FillPie(surface, rect.X, rect.Y, rect.Width, rect.Height, start, sweep);
				}
				if (!string.IsNullOrEmpty(item.Text) && TextDisplayMode != TextDisplayTypes.Never)
				{
					double mid = (start + sweep / 2) * Math.PI / 180;
					// The label is centred one third of the way from the centre to the rim, along
					// the slice's middle angle.
					PointF at = new PointF(rect.X + rect.Width / 2 + (float)(Math.Cos(mid) * rect.Width / 3), rect.Y + rect.Height / 2 + (float)(Math.Sin(mid) * rect.Height / 3));
					SizeF size = g.MeasureString(item.Text, Font);
					// FitOnly requires the arc at half the radius to be wider than the text: 90
					// degrees at radius 100 gives 1.571*50 = 78.5 pixels.
					if (TextDisplayMode == TextDisplayTypes.Always || sweep * Math.PI / 180 * m_radius / 2 > size.Width)
					{
						using (SolidBrush text = new SolidBrush(ForeColor))
						{
							g.DrawString(item.Text, Font, text, at.X - size.Width / 2, at.Y - size.Height / 2);
						}
					}
				}
				start += sweep;
			}
		}

		private static RectangleF OffsetRect(RectangleF rect, float angle, float offset)
		{
			if (offset == 0) { return rect; }
			double a = angle * Math.PI / 180;
			// The vertical shift is scaled by height/width so the slice moves along the tilted
			// ellipse: an offset of 10 at 90 degrees with ratio 0.707 moves it 7.07 pixels down.
			rect.Offset((float)(Math.Cos(a) * offset), (float)(Math.Sin(a) * offset * rect.Height / rect.Width));
			return rect;
		}

		private PieChartItem ItemAt(Point point)
		{
			double total = TotalWeight;
			RectangleF top = PieBounds;
			if (total <= 0 || top.Width <= 0) { return null; }
			// Scales the point to a unit circle around the top ellipse; anything outside it hits
			// no item. Slice offsets and the side are not tested.
			double dx = (point.X - (top.X + top.Width / 2)) / (top.Width / 2);
			double dy = (point.Y - (top.Y + top.Height / 2)) / (top.Height / 2);
			if (dx * dx + dy * dy > 1) { return null; }
			// Multiplying back by height and width gives the point's angle from the centre in
			// screen coordinates, from which the rotation is subtracted.
			double angle = Math.Atan2(dy * top.Height, dx * top.Width) * 180 / Math.PI - m_rotation * 180 / Math.PI;
			// Wraps into the range 0 to 360, so -30 becomes 330.
			angle = ((angle % 360) + 360) % 360;
			double start = 0;
			foreach (PieChartItem item in m_items)
			{
				double sweep = Math.Max(0, item.Weight) / total * 360;
				// The range is half-open, so a shared edge belongs to the later slice and
				// zero-weight items never match.
				if (angle >= start && angle < start + sweep) { return item; }
				start += sweep;
			}
			return null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			PieChartItem item = ItemAt(e.Location);
			// The tooltip and repaint change only when the item under the pointer changes.
			if (item != m_focusedItem)
			{
				m_focusedItem = item;
				m_toolTip.SetToolTip(this, item == null ? null : item.ToolTipText);
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (m_focusedItem != null)
			{
				m_focusedItem = null;
				m_toolTip.SetToolTip(this, null);
				Invalidate();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The tooltip is created by this control, so it is disposed here.
			if (disposing) { m_toolTip.Dispose(); }
			base.Dispose(disposing);
		}
	}
}
