// Stand-in for MindFusion.Scheduling.WinForms.Calendar in its timetable view: draws one column per date in
// TimetableSettings.Dates and one row per cell (48 half-hours), paints the schedule's occurrences with their
// style brush and the owner's Draw callbacks, and turns mouse and keyboard input into the calendar events
// (DateClick, ItemClick, range selection, item moves, Del, tooltips).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MindFusion.Scheduling.WinForms
{
	public class Calendar : Control, ISupportInitialize
	{
		private readonly ToolTip m_ToolTip = new ToolTip();
		private Schedule m_Schedule;
		private bool m_Selecting;
		private DateTime m_SelectionAnchor;
		private Item m_DragItem;
		private DateTime m_DragOrigin;
		private TimeSpan m_DragDelta;
		private Item m_TooltipItem;

		public Calendar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.Selectable, true);
			BackColor = Color.White;
			TabStop = true;
			m_Schedule = new Schedule();
			Selection.Changed += delegate { Invalidate(); };
			ItemSelection.Changed += delegate
			{
				ItemSelectionChanged?.Invoke(this, new ItemSelectionEventArgs());
				Invalidate();
			};
		}

		public bool AllowAutoScroll { get; set; }
		/// <summary>
		/// AllowInplaceCreate and AllowInplaceEdit are stored but never read here, so no item is
		/// created or edited by typing in the control, which the MindFusion Calendar allows when
		/// these are set.
		/// </summary>
		public bool AllowInplaceCreate { get; set; }
		public bool AllowInplaceEdit { get; set; }
		/// <summary>
		/// ControlAppearance and Theme change nothing in this stub; painting uses fixed system and
		/// named colours instead of the theme the MindFusion Calendar draws with.
		/// </summary>
		public ControlAppearance ControlAppearance { get; set; }
		/// <summary>
		/// CurrentView is stored but never read: this stub always draws the timetable, whereas the
		/// MindFusion Calendar lays itself out by its current view, such as its month views.
		/// </summary>
		public CalendarView CurrentView { get; set; }
		public CustomDrawElements CustomDraw { get; set; }
		public DateTime Date { get; set; }
		public DateTime EndDate { get; set; }
		public DateTimeFormatInfo DateTimeFormat { get; set; }
		public bool KeepItemSelection { get; set; }
		public bool ShowToolTips { get; set; } = true;
		public System.Drawing.Text.TextRenderingHint TextRendering { get; set; }
		public ThemeType Theme { get; set; }
		/// <summary>
		/// ItemCloneKey is never read and ItemCloned is never raised here: a drag always moves the
		/// item, where the MindFusion Calendar copies it when this key is held during the drag.
		/// </summary>
		public Keys ItemCloneKey { get; set; }
		public Type InteractiveItemType { get; set; } = typeof(Appointment);
		public string ItemTooltipFormat { get; set; } = "%s[t] - %e[t]";
		public DayRangeSettings DayRangeSettings { get; } = new DayRangeSettings();
		public ItemSettings ItemSettings { get; } = new ItemSettings();
		public MonthSettings MonthSettings { get; } = new MonthSettings();
		public TimetableSettings TimetableSettings { get; } = new TimetableSettings();
		public Selection Selection { get; } = new Selection();
		public ItemSelection ItemSelection { get; } = new ItemSelection();

		public Schedule Schedule
		{
			get { return m_Schedule; }
			set { m_Schedule = value ?? new Schedule(); Invalidate(); }
		}

		public event ItemSelectionEventHandler ItemSelectionChanged;
		public event ItemModifiedEventHandler ItemModified;
		public event MindFusion.Scheduling.WinForms.CustomDraw Draw;
		public event ItemEventHandler ItemDeleted;
		public event ItemEventHandler ItemCloned;
		public event ItemMouseEventHandler ItemClick;
		public event ResourceDateEventHandler DateClick;
		public event ItemTooltipEventHandler ItemTooltipDisplaying;

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>Ends any range selection or item drag in progress.</summary>
		public void ResetDrag()
		{
			m_Selecting = false;
			m_DragItem = null;
			m_DragDelta = TimeSpan.Zero;
			Capture = false;
			Invalidate();
		}

		#region Geometry

		private DateTimeFormatInfo Format
		{
			get { return DateTimeFormat ?? CultureInfo.CurrentCulture.DateTimeFormat; }
		}

		private int CellCount
		{
			get { return (int)(TimeSpan.TicksPerDay / Math.Max(TimeSpan.TicksPerMinute, TimetableSettings.CellTime.Ticks)); }
		}

		private RectangleF Grid
		{
			get
			{
				int left = TimetableSettings.TimelineSize, top = TimetableSettings.MainHeaderSize;
				return new RectangleF(left, top, Math.Max(1, ClientSize.Width - left - 1), Math.Max(1, ClientSize.Height - top - 1));
			}
		}

		private float ColumnWidth
		{
			get { return Grid.Width / Math.Max(1, TimetableSettings.Dates.Count); }
		}

		private float CellHeight
		{
			get { return Grid.Height / CellCount; }
		}

		/// <summary>The cell under a point, clamped to the grid; false when there are no columns.</summary>
		private bool HitCell(Point p, out DateTime cell)
		{
			cell = DateTime.MinValue;
			int columns = TimetableSettings.Dates.Count;
			if (columns == 0)
			{
				return false;
			}
			RectangleF grid = Grid;
			int col = Math.Min(columns - 1, Math.Max(0, (int)((p.X - grid.Left) / ColumnWidth)));
			int row = Math.Min(CellCount - 1, Math.Max(0, (int)((p.Y - grid.Top) / CellHeight)));
			cell = TimetableSettings.Dates[col].Date + TimeSpan.FromTicks(TimetableSettings.CellTime.Ticks * row);
			return true;
		}

		private bool InGrid(Point p)
		{
			return Grid.Contains(p);
		}

		/// <summary>The rectangles of a time range, one per shown date it touches.</summary>
		private List<Rectangle> RangeBounds(DateTime start, DateTime end)
		{
			List<Rectangle> result = new List<Rectangle>();
			RectangleF grid = Grid;
			for (int col = 0; col < TimetableSettings.Dates.Count; col++)
			{
				DateTime day = TimetableSettings.Dates[col].Date;
				DateTime from = start > day ? start : day;
				DateTime to = end < day.AddDays(1) ? end : day.AddDays(1);
				if (from >= to)
				{
					continue;
				}
				float top = grid.Top + (float)((from - day).TotalDays * CellCount * CellHeight);
				float bottom = grid.Top + (float)((to - day).TotalDays * CellCount * CellHeight);
				result.Add(Rectangle.Round(new RectangleF(grid.Left + col * ColumnWidth + 2, top, ColumnWidth - 5, Math.Max(3, bottom - top))));
			}
			return result;
		}

		/// <summary>Every shown occurrence with its rectangles, in drawing order.</summary>
		private List<KeyValuePair<Rectangle, Item>> LayoutItems()
		{
			List<KeyValuePair<Rectangle, Item>> result = new List<KeyValuePair<Rectangle, Item>>();
			if (TimetableSettings.Dates.Count == 0)
			{
				return result;
			}
			DateTime first = TimetableSettings.Dates[0].Date;
			DateTime last = TimetableSettings.Dates[TimetableSettings.Dates.Count - 1].Date.AddDays(1);
			foreach (Item item in m_Schedule.GetAllItems(first, last))
			{
				if (!item.Visible)
				{
					continue;
				}
				TimeSpan shift = (m_DragItem != null && Same(item, m_DragItem)) ? m_DragDelta : TimeSpan.Zero;
				foreach (Rectangle r in RangeBounds(item.StartTime + shift, item.EndTime + shift))
				{
					result.Add(new KeyValuePair<Rectangle, Item>(r, item));
				}
			}
			return result;
		}

		private static bool Same(Item a, Item b)
		{
			return a.Id == b.Id && a.StartTime == b.StartTime;
		}

		private Item HitItem(Point p)
		{
			List<KeyValuePair<Rectangle, Item>> items = LayoutItems();
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i].Key.Contains(p))
				{
					return items[i].Value;
				}
			}
			return null;
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.TextRenderingHint = TextRendering;
			g.Clear(BackColor);
			RectangleF grid = Grid;
			int columns = TimetableSettings.Dates.Count;
			using (StringFormat centered = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
			using (Pen line = new Pen(Color.Silver), hourLine = new Pen(Color.Gray))
			{
				for (int col = 0; col < columns; col++)
				{
					RectangleF header = new RectangleF(grid.Left + col * ColumnWidth, 0, ColumnWidth, grid.Top);
					g.FillRectangle(SystemBrushes.Control, header);
					g.DrawString(TimetableSettings.Dates[col].ToString(TimetableSettings.HeaderDateFormat, Format), Font, SystemBrushes.ControlText, header, centered);
					g.DrawLine(hourLine, header.Left, 0, header.Left, grid.Bottom);
				}
				g.FillRectangle(SystemBrushes.Control, 0, grid.Top, grid.Left, grid.Height);
				for (int row = 0; row <= CellCount; row++)
				{
					float y = grid.Top + row * CellHeight;
					TimeSpan time = TimeSpan.FromTicks(TimetableSettings.CellTime.Ticks * row);
					bool fullHour = time.Minutes == 0;
					g.DrawLine(fullHour ? hourLine : line, fullHour ? 0 : grid.Left, y, grid.Right, y);
					if (fullHour && row < CellCount)
					{
						DateTime t = DateTime.Today + time;
						string label = TimetableSettings.TwelveHourFormat == State.True
							? t.ToString(TimetableSettings.ShowAM == State.True ? "h tt" : "h:mm", Format)
							: t.ToString("HH:mm", Format);
						g.DrawString(label, Font, SystemBrushes.ControlText, 2, y + 1);
					}
				}
				g.DrawLine(hourLine, grid.Right, 0, grid.Right, grid.Bottom);
			}
			if (!Selection.IsEmpty)
			{
				using (Brush selected = new SolidBrush(Color.FromArgb(90, SystemColors.Highlight)))
				{
					foreach (Rectangle r in RangeBounds((DateTime)Selection.Ranges[0], (DateTime)Selection.Ranges[1]))
					{
						g.FillRectangle(selected, r);
					}
				}
			}
			foreach (KeyValuePair<Rectangle, Item> entry in LayoutItems())
			{
				PaintItem(g, entry.Key, entry.Value);
			}
			if (TimetableSettings.ShowCurrentTime == State.True)
			{
				foreach (Rectangle r in RangeBounds(DateTime.Now, DateTime.Now.AddMinutes(1)))
				{
					g.DrawLine(Pens.Red, r.Left - 2, r.Top, r.Right + 3, r.Top);
				}
			}
			base.OnPaint(e);
		}

		private void PaintItem(Graphics g, Rectangle bounds, Item item)
		{
			MindFusion.Drawing.Brush painted = item.Style.Brush;
			FillItem(g, bounds, item);
			RaiseDraw(g, CustomDrawElements.Background, item, bounds);
			if (item.Style.Brush != painted)
			{
				// The background callback chose the item's look: paint it with the new brush.
				FillItem(g, bounds, item);
				RaiseDraw(g, CustomDrawElements.Background, item, bounds);
			}
			bool selected = ItemSelection.Contains(item);
			using (Pen frame = new Pen(selected ? Color.Navy : Color.DimGray, selected ? 2 : 1))
			{
				g.DrawRectangle(frame, bounds);
			}
			using (Brush text = new SolidBrush(item.Style.HeaderTextColor))
			{
				g.DrawString(item.Subject, item.Style.Font ?? Font, text, new RectangleF(bounds.X + 2, bounds.Y + 1, bounds.Width - 4, bounds.Height - 2));
			}
			RaiseDraw(g, CustomDrawElements.Content, item, bounds);
		}

		private void FillItem(Graphics g, Rectangle bounds, Item item)
		{
			if (item.Style.Brush == null)
			{
				g.FillRectangle(Brushes.LightSteelBlue, bounds);
				return;
			}
			using (Brush fill = item.Style.Brush.CreateGdiBrush(bounds))
			{
				g.FillRectangle(fill, bounds);
			}
		}

		private void RaiseDraw(Graphics g, CustomDrawElements element, Item item, Rectangle bounds)
		{
			if (Draw == null || (CustomDraw & element) == 0)
			{
				return;
			}
			Style style = item.Style.Clone();
			style.Font = style.Font ?? ItemSettings.Style.Font ?? Font;
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			g.SetClip(bounds);
			Draw(this, new CustomDrawArgs(g, element, item, bounds, style));
			g.Restore(state);
		}

		#endregion

		#region Input

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			Item item = InGrid(e.Location) ? HitItem(e.Location) : null;
			DateTime cell;
			if (item != null)
			{
				if (!ItemSelection.Contains(item))
				{
					if ((ModifierKeys & Keys.Control) == 0)
					{
						ItemSelection.Clear();
					}
					ItemSelection.Add(item);
				}
				Selection.Reset();
				if (e.Button == MouseButtons.Left && e.Clicks == 1 && !item.Locked && HitCell(e.Location, out cell))
				{
					m_DragItem = item;
					m_DragOrigin = cell;
					m_DragDelta = TimeSpan.Zero;
					Capture = true;
				}
				ItemClick?.Invoke(this, new ItemMouseEventArgs(item, e.Button, e.Clicks));
			}
			else if (InGrid(e.Location) && HitCell(e.Location, out cell))
			{
				ItemSelection.Clear();
				if (e.Button == MouseButtons.Left)
				{
					m_Selecting = true;
					m_SelectionAnchor = cell;
					Selection.Set(cell, cell + TimetableSettings.CellTime);
					Capture = true;
				}
				else if (Selection.IsEmpty || cell < (DateTime)Selection.Ranges[0] || cell >= (DateTime)Selection.Ranges[1])
				{
					Selection.Reset();
				}
				DateClick?.Invoke(this, new ResourceDateEventArgs(cell, e.Button, e.Clicks));
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			DateTime cell;
			if (m_Selecting && HitCell(e.Location, out cell))
			{
				DateTime start = cell < m_SelectionAnchor ? cell : m_SelectionAnchor;
				DateTime end = (cell < m_SelectionAnchor ? m_SelectionAnchor : cell) + TimetableSettings.CellTime;
				if (Selection.IsEmpty || (DateTime)Selection.Ranges[0] != start || (DateTime)Selection.Ranges[1] != end)
				{
					Selection.Set(start, end);
				}
			}
			else if (m_DragItem != null && HitCell(e.Location, out cell))
			{
				if (cell - m_DragOrigin != m_DragDelta)
				{
					m_DragDelta = cell - m_DragOrigin;
					Invalidate();
				}
			}
			else if (e.Button == MouseButtons.None && ShowToolTips)
			{
				Item item = InGrid(e.Location) ? HitItem(e.Location) : null;
				if (item == null ? m_TooltipItem != null : (m_TooltipItem == null || !Same(item, m_TooltipItem)))
				{
					m_TooltipItem = item;
					string text = null;
					if (item != null)
					{
						ItemTooltipDisplaying?.Invoke(this, new ItemTooltipEventArgs(item));
						text = FormatTooltip(item);
					}
					m_ToolTip.SetToolTip(this, text);
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_Selecting = false;
			Capture = false;
			if (m_DragItem != null)
			{
				Item moved = m_DragItem;
				TimeSpan delta = m_DragDelta;
				m_DragItem = null;
				m_DragDelta = TimeSpan.Zero;
				if (delta != TimeSpan.Zero)
				{
					moved.StartTime += delta;
					moved.EndTime += delta;
					ItemModified?.Invoke(this, new ItemModifiedEventArgs(moved));
				}
				Invalidate();
			}
			base.OnMouseUp(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && ItemSelection.Count > 0)
			{
				foreach (Item item in ItemSelection.Items)
				{
					ItemDeleted?.Invoke(this, new ItemEventArgs(item));
					for (int i = m_Schedule.Items.Count - 1; i >= 0; i--)
					{
						if (m_Schedule.Items[i].Id == item.Id)
						{
							m_Schedule.Items.RemoveAt(i);
						}
					}
				}
				ItemSelection.Clear();
				Invalidate();
			}
			base.OnKeyDown(e);
		}

		/// <summary>Expands %s, %e (start, end; [format] optional), %h (header) and %d (description).</summary>
		private string FormatTooltip(Item item)
		{
			return Regex.Replace(ItemTooltipFormat ?? "", @"%([sehd])(?:\[([^\]]*)\])?", delegate (Match m)
			{
				string format = m.Groups[2].Success ? m.Groups[2].Value : "g";
				switch (m.Groups[1].Value)
				{
				case "s": return item.StartTime.ToString(format, Format);
				case "e": return item.EndTime.ToString(format, Format);
				case "h": return string.IsNullOrEmpty(item.HeaderText) ? item.Subject : item.HeaderText;
				default: return item.DescriptionText;
				}
			});
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_ToolTip.Dispose();
				m_Schedule.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
