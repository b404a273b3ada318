using System;

namespace SyriRen.Controls.PieChart
{
	/// <summary>
	/// Delegate Handler for doing any Pie chart item work on EventArgs
	/// </summary>
	public delegate void PieChartItemEventHandler(object sender, PieChartControl.PieChartItemEventArgs e);

	/// <summary>
	/// Delegate Handler for doing any Pie chart item work on focus(which includes EventArgs)
	/// </summary>
	public delegate void PieChartItemFocusEventHandler(object sender, PieChartControl.PieChartItemFocusEventArgs e);
}
