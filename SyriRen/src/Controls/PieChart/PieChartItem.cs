using System.Drawing;

namespace SyriRen.Controls.PieChart
{
	/// <summary>
	/// One slice of a <see cref="PieChartControl"/>: its share (weight), colour, label and tooltip.
	/// </summary>
	public class PieChartItem
	{
		private double m_weight;
		private Color m_color;

		public PieChartItem(double weight, Color color, string text, string toolTipText, float offset)
		{
			m_weight = weight;
			m_color = color;
			Text = text;
			ToolTipText = toolTipText;
			Offset = offset;
		}

		internal PieChartControl Owner { get; set; }

		public double Weight { get { return m_weight; } set { m_weight = value; Changed(); } }

		public Color Color { get { return m_color; } set { m_color = value; Changed(); } }

		public string Text { get; set; }

		public string ToolTipText { get; set; }

		/// <summary>How far (pixels) the slice is pulled out of the pie.</summary>
		public float Offset { get; set; }

		public object Tag { get; set; }

		private void Changed()
		{
			if (Owner != null) { Owner.Invalidate(); }
		}
	}
}
