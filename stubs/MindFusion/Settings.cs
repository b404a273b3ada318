// Stand-in for the MindFusion.Scheduling.WinForms enums, view settings and event argument types used by the
// program's calendar (designer settings are kept as plain values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Scheduling;

namespace MindFusion.Scheduling.WinForms
{
	public enum State { False, True }
	public enum ControlAppearance { Office2003 }
	public enum CalendarView { Timetable }
	public enum ThemeType { Silver }
	public enum ItemAction { None }
	public enum MinuteFormat { Number }

	[Flags]
	public enum CustomDrawElements
	{
		None = 0,
		Background = 1,
		Content = 2,
		All = Background | Content,
	}

	public class DayRangeSettings
	{
		public string TitleFormat { get; set; }
		public int VisibleColumns { get; set; }
	}

	public class ItemSettings
	{
		public int HeaderSize { get; set; }
		public int Size { get; set; }
		public State ScaleClocks { get; set; }
		public State ShowContinuationArrows { get; set; }
		public State ShowRecurrenceExceptionIcons { get; set; }
		public State ShowRecurrenceIcons { get; set; }
		public State ShowReminderIcons { get; set; }
		public Style Style { get; set; } = new Style();
	}

	public class MonthSettings
	{
		public int SubHeaderHeight { get; set; }
		public int WeekNumbersHeaderWidth { get; set; }
	}

	public class TimetableSettings
	{
		/// <summary>The dates shown, one column each.</summary>
		public List<DateTime> Dates { get; } = new List<DateTime>();
		public int VisibleColumns { get; set; } = 7;
		public TimeSpan CellTime { get; set; } = TimeSpan.FromMinutes(30);
		public int CellSize { get; set; } = 11;
		public int MainHeaderSize { get; set; } = 20;
		public int TimelineSize { get; set; } = 50;
		public string HeaderDateFormat { get; set; } = "dddd";
		public string GeneralFormat { get; set; } = "h:mm";
		public State TwelveHourFormat { get; set; }
		public State ShowAM { get; set; }
		public State ShowCurrentTime { get; set; } = State.True;
		public Style Style { get; set; } = new Style();
		public State AllowResizeColumns { get; set; }
		public int ColumnBandSize { get; set; }
		public int DayHeaderMinSize { get; set; }
		public State EnableDayItems { get; set; }
		public State EnableSnapping { get; set; }
		public ItemAction ExpandActiveItemOn { get; set; }
		public int HeaderShadowOffset { get; set; }
		public ShadowStyle HeaderShadowStyle { get; set; }
		public int MaxAllDayItems { get; set; }
		public MinuteFormat MinuteFormat { get; set; }
		public int ScrollStep { get; set; }
		public State SelectWholeDayOnHeaderClick { get; set; }
		public State ShowWorkTime { get; set; }
		public TimeSpan SnapInterval { get; set; }
		public State UseZoom { get; set; }
		public int WorkTimeEndHour { get; set; }
		public int WorkTimeStartHour { get; set; }
	}

	/// <summary>The selected time range: Ranges[0] is its start and Ranges[1] its end.</summary>
	public class Selection
	{
		public ArrayList Ranges { get; } = new ArrayList();
		public bool IsEmpty { get { return Ranges.Count == 0; } }
		public event EventHandler Changed;

		public void Reset()
		{
			if (Ranges.Count > 0)
			{
				Ranges.Clear();
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		internal void Set(DateTime start, DateTime end)
		{
			Ranges.Clear();
			Ranges.Add(start);
			Ranges.Add(end);
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class ItemSelection
	{
		internal readonly List<Item> m_Items = new List<Item>();

		/// <summary>A copy of the selected items, so callers may change the selection while going through it.</summary>
		public Item[] Items { get { return m_Items.ToArray(); } }
		public int Count { get { return m_Items.Count; } }
		public event EventHandler Changed;

		public void Clear()
		{
			if (m_Items.Count > 0)
			{
				m_Items.Clear();
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		internal bool Contains(Item item)
		{
			return m_Items.Exists(i => i.Id == item.Id && i.StartTime == item.StartTime);
		}

		internal void Add(Item item)
		{
			if (!Contains(item))
			{
				m_Items.Add(item);
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}
	}

	public class ItemEventArgs : EventArgs
	{
		public ItemEventArgs(Item item)
		{
			Item = item;
		}
		public Item Item { get; }
	}

	public class ItemMouseEventArgs : ItemEventArgs
	{
		public ItemMouseEventArgs(Item item, MouseButtons button, int clicks) : base(item)
		{
			Button = button;
			Clicks = clicks;
		}
		public MouseButtons Button { get; }
		public int Clicks { get; }
	}

	public class ItemTooltipEventArgs : ItemEventArgs
	{
		public ItemTooltipEventArgs(Item item) : base(item)
		{
		}
	}

	public class ItemModifiedEventArgs : ItemEventArgs
	{
		public ItemModifiedEventArgs(Item item) : base(item)
		{
		}
	}

	public class ItemSelectionEventArgs : EventArgs
	{
	}

	public class ResourceDateEventArgs : EventArgs
	{
		public ResourceDateEventArgs(DateTime date, MouseButtons button, int clicks)
		{
			Date = date;
			Button = button;
			Clicks = clicks;
		}
		public DateTime Date { get; }
		public MouseButtons Button { get; }
		public int Clicks { get; }
	}

	public class CustomDrawArgs : EventArgs
	{
		public CustomDrawArgs(Graphics graphics, CustomDrawElements element, Item item, Rectangle bounds, Style style)
		{
			Graphics = graphics;
			Element = element;
			Item = item;
			Bounds = bounds;
			Style = style;
		}
		public Graphics Graphics { get; }
		public CustomDrawElements Element { get; }
		public Item Item { get; }
		public Rectangle Bounds { get; }
		public Style Style { get; }
	}

	public delegate void ItemEventHandler(object sender, ItemEventArgs e);
	public delegate void ItemMouseEventHandler(object sender, ItemMouseEventArgs e);
	public delegate void ItemTooltipEventHandler(object sender, ItemTooltipEventArgs e);
	public delegate void ItemModifiedEventHandler(object sender, ItemModifiedEventArgs e);
	public delegate void ItemSelectionEventHandler(object sender, ItemSelectionEventArgs e);
	public delegate void ResourceDateEventHandler(object sender, ResourceDateEventArgs e);
	public delegate void CustomDraw(object sender, CustomDrawArgs e);
}
