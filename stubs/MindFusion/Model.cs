// Stand-in for the MindFusion.Scheduling model (items, appointments, weekly recurrence, reminders, styles)
// and MindFusion.Drawing brushes: only the members the program calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace MindFusion.Drawing
{
	public abstract class Brush
	{
		public abstract System.Drawing.Brush CreateGdiBrush(RectangleF bounds);
	}

	public class LinearGradientBrush : Brush
	{
		private readonly Color m_Color1, m_Color2;
		private readonly float m_Angle;

		public LinearGradientBrush(Color color1, Color color2, float angle)
		{
			m_Color1 = color1;
			m_Color2 = color2;
			m_Angle = angle;
		}

		public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds)
		{
			if (bounds.Width < 1 || bounds.Height < 1)
			{
				return new System.Drawing.SolidBrush(m_Color1);
			}
			return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, m_Color1, m_Color2, m_Angle);
		}
	}
}

namespace MindFusion.Scheduling
{
	[Flags]
	public enum DaysOfWeek
	{
		None = 0,
		NoDay = None,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
		AllDays = 127,
		EveryDay = AllDays,
	}

	/// <summary>
	/// Only daily and weekly patterns exist in this stub, and Expand treats Daily as every day from
	/// StartDate with no interval; MindFusion's recurrence also offers monthly and yearly patterns.
	/// </summary>
	public enum RecurrencePattern { Daily, Weekly }
	public enum RecurrenceEnd { Never }
	public enum RecurrenceState { None, Master, Occurrence }
	public enum ReminderType { Message, Event }
	public enum ShadowStyle { None, Soft }
	public enum ContentType { Xml, Binary }

	public class SerializationContext
	{
		/// <summary>Depth of the element that holds the item being read.</summary>
		internal int ItemDepth;
	}

	public class Style
	{
		public MindFusion.Drawing.Brush Brush { get; set; }
		public Color TextColor { get; set; } = Color.Black;
		public Color HeaderTextColor { get; set; } = Color.Black;
		public Font Font { get; set; }
		public int ImageIndex { get; set; } = -1;

		public Style Clone()
		{
			return (Style)MemberwiseClone();
		}
	}

	public class Location
	{
		public string Name { get; set; } = "";
	}

	public class Contact
	{
		public string FirstName { get; set; } = "";
		public string LastName { get; set; } = "";
	}

	public class Resource
	{
		public string Name { get; set; } = "";
	}

	public class Task
	{
		public string Name { get; set; } = "";
	}

	public class Reminder
	{
		public ReminderType Type { get; set; } = ReminderType.Message;
		public TimeSpan TimeInterval { get; set; } = TimeSpan.FromMinutes(15);

		public object Clone()
		{
			return MemberwiseClone();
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

	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	public class ItemCollection : Collection<Item>
	{
	}

	/// <summary>
	/// Repeats its master on the flagged days of every week from StartDate on: each occurrence starts at the
	/// master's time of day and lasts as long as the master (it may run past midnight).
	/// </summary>
	public class Recurrence
	{
		private readonly List<DateTime> m_Exceptions = new List<DateTime>();

		public RecurrencePattern Pattern { get; set; } = RecurrencePattern.Weekly;
		public DateTime StartDate { get; set; } = DateTime.Today;
		public RecurrenceEnd RecurrenceEnd { get; set; } = RecurrenceEnd.Never;
		public DaysOfWeek DaysOfWeek { get; set; } = DaysOfWeek.None;
		public Item Master { get; internal set; }

		/// <summary>
		/// Nothing in this stub ever adds an exception, and Expand never reads the list, so
		/// clearing it changes no occurrence; in MindFusion, recurrence exceptions remove or alter
		/// single occurrences of the series.
		/// </summary>
		public void ClearExceptions()
		{
			m_Exceptions.Clear();
		}

		internal static DaysOfWeek DayFlag(DayOfWeek day)
		{
			return (DaysOfWeek)(1 << (int)day);
		}

		/// <summary>Occurrences whose start lies in [from, to).</summary>
		public ItemCollection GenerateItems(DateTime from, DateTime to)
		{
			ItemCollection result = new ItemCollection();
			foreach (Item occurrence in Expand(from, to))
			{
				if (occurrence.StartTime >= from && occurrence.StartTime < to)
				{
					result.Add(occurrence);
				}
			}
			return result;
		}

		/// <summary>Occurrences starting from the day before <paramref name="from"/> up to <paramref name="to"/>.</summary>
		internal IEnumerable<Item> Expand(DateTime from, DateTime to)
		{
			if (Master == null)
			{
				yield break;
			}
			TimeSpan duration = Master.EndTime - Master.StartTime;
			TimeSpan timeOfDay = Master.StartTime.TimeOfDay;
			DateTime day = from.Date.AddDays(-1);
			if (day < StartDate.Date)
			{
				day = StartDate.Date;
			}
			for (; day < to; day = day.AddDays(1))
			{
				if (Pattern == RecurrencePattern.Weekly && (DaysOfWeek & DayFlag(day.DayOfWeek)) == 0)
				{
					continue;
				}
				Item occurrence = Master.CreateOccurrence(day + timeOfDay, duration);
				if (occurrence != null)
				{
					yield return occurrence;
				}
			}
		}

		public object Clone()
		{
			Recurrence copy = (Recurrence)MemberwiseClone();
			copy.Master = null;
			return copy;
		}

		public override string ToString()
		{
			List<string> days = new List<string>();
			DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
			for (int d = 0; d < 7; d++)
			{
				if ((DaysOfWeek & DayFlag((DayOfWeek)d)) != 0)
				{
					days.Add(dtfi.GetDayName((DayOfWeek)d));
				}
			}
			string text = string.Format(CultureInfo.CurrentCulture, "Occurs every {0} effective {1:d}", string.Join(", ", days.ToArray()), StartDate);
			if (Master != null)
			{
				text += string.Format(CultureInfo.CurrentCulture, " from {0:t} to {1:t}", Master.StartTime, Master.EndTime);
			}
			return text;
		}
	}

	public class Item
	{
		private Recurrence m_Recurrence;
		private RecurrenceState m_RecurrenceState = RecurrenceState.None;

		public Item()
		{
			Id = Guid.NewGuid().ToString();
		}

		public string Id { get; set; }
		public string Subject { get; set; } = "";
		public string HeaderText { get; set; } = "";
		public string DescriptionText { get; set; } = "";
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public bool AllDayEvent { get; set; }
		public bool Locked { get; set; }
		public bool Visible { get; set; } = true;
		public int Priority { get; set; }
		public object Tag { get; set; }
		public Task Task { get; set; }
		public Location Location { get; set; }
		public Style Style { get; set; } = new Style();
		public Style SelectedStyle { get; set; } = new Style();
		public List<Resource> Resources { get; } = new List<Resource>();
		public List<Contact> Contacts { get; } = new List<Contact>();
		public Reminder Reminder { get; set; }

		public Recurrence Recurrence
		{
			get { return m_Recurrence; }
			set
			{
				m_Recurrence = value;
				if (value != null)
				{
					value.Master = this;
				}
				m_RecurrenceState = value != null ? RecurrenceState.Master : RecurrenceState.None;
			}
		}

		public RecurrenceState RecurrenceState
		{
			get { return m_RecurrenceState; }
		}

		public virtual object Clone()
		{
			Item copy = (Item)Activator.CreateInstance(GetType());
			copy.CopyOccurrence(this);
			copy.Id = Guid.NewGuid().ToString();
			copy.m_RecurrenceState = RecurrenceState.None;
			copy.m_Recurrence = null;
			return copy;
		}

		internal Item CreateOccurrence(DateTime start, TimeSpan duration)
		{
			Item occurrence = (Item)Activator.CreateInstance(GetType());
			occurrence.CopyOccurrence(this);
			occurrence.StartTime = start;
			occurrence.EndTime = start + duration;
			return occurrence;
		}

		/// <summary>Makes this item an occurrence of <paramref name="master"/>: same Id, text, look and recurrence.</summary>
		protected virtual void CopyOccurrence(Item master)
		{
			Id = master.Id;
			Subject = master.Subject;
			HeaderText = master.HeaderText;
			DescriptionText = master.DescriptionText;
			StartTime = master.StartTime;
			EndTime = master.EndTime;
			AllDayEvent = master.AllDayEvent;
			Locked = master.Locked;
			Visible = master.Visible;
			Priority = master.Priority;
			Tag = master.Tag;
			Task = master.Task;
			Location = master.Location;
			Style = master.Style;
			SelectedStyle = master.SelectedStyle;
			Reminder = master.Reminder;
			Resources.AddRange(master.Resources);
			Contacts.AddRange(master.Contacts);
			m_Recurrence = master.m_Recurrence;
			m_RecurrenceState = RecurrenceState.Occurrence;
		}

		public virtual void SaveTo(BinaryWriter writer, SerializationContext context)
		{
			writer.Write(Id);
			writer.Write(Subject ?? "");
			writer.Write(DescriptionText ?? "");
			writer.Write(StartTime.Ticks);
			writer.Write(EndTime.Ticks);
		}

		public virtual void LoadFrom(BinaryReader reader, SerializationContext context)
		{
			Id = reader.ReadString();
			Subject = reader.ReadString();
			DescriptionText = reader.ReadString();
			StartTime = new DateTime(reader.ReadInt64());
			EndTime = new DateTime(reader.ReadInt64());
		}

		private static string Date(DateTime dt)
		{
			return dt.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}

		private static DateTime Date(string s)
		{
			return DateTime.ParseExact(s, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Writes the item's own fields as child elements of the current element.</summary>
		public virtual void SaveTo(XmlWriter writer, SerializationContext context)
		{
			writer.WriteElementString("Id", Id);
			writer.WriteElementString("Subject", Subject ?? "");
			writer.WriteElementString("HeaderText", HeaderText ?? "");
			writer.WriteElementString("DescriptionText", DescriptionText ?? "");
			writer.WriteElementString("StartTime", Date(StartTime));
			writer.WriteElementString("EndTime", Date(EndTime));
			writer.WriteElementString("AllDayEvent", AllDayEvent.ToString());
			writer.WriteElementString("Locked", Locked.ToString());
			writer.WriteElementString("Visible", Visible.ToString());
			writer.WriteElementString("Priority", Priority.ToString(CultureInfo.InvariantCulture));
			if (Reminder != null)
			{
				writer.WriteStartElement("Reminder");
				writer.WriteAttributeString("Type", Reminder.Type.ToString());
				writer.WriteAttributeString("TimeInterval", Reminder.TimeInterval.ToString("c", CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			if (Recurrence != null)
			{
				writer.WriteStartElement("Recurrence");
				writer.WriteAttributeString("Pattern", Recurrence.Pattern.ToString());
				writer.WriteAttributeString("StartDate", Date(Recurrence.StartDate));
				writer.WriteAttributeString("RecurrenceEnd", Recurrence.RecurrenceEnd.ToString());
				writer.WriteAttributeString("DaysOfWeek", ((int)Recurrence.DaysOfWeek).ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads the item's own fields by name from wherever the reader stands inside the item's element,
		/// skipping anything else, and stops on the item's end tag.
		/// </summary>
		public virtual void LoadFrom(XmlReader reader, SerializationContext context)
		{
			int depth = context.ItemDepth;
			while (!reader.EOF && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth) && reader.Depth > depth - 1)
			{
				if (reader.NodeType != XmlNodeType.Element || reader.Depth != depth + 1)
				{
					reader.Read();
					continue;
				}
				switch (reader.Name)
				{
				case "Reminder":
					Reminder = new Reminder
					{
						Type = (ReminderType)Enum.Parse(typeof(ReminderType), reader.GetAttribute("Type")),
						TimeInterval = TimeSpan.ParseExact(reader.GetAttribute("TimeInterval"), "c", CultureInfo.InvariantCulture),
					};
					reader.Skip();
					continue;
				case "Recurrence":
					Recurrence = new Recurrence
					{
						Pattern = (RecurrencePattern)Enum.Parse(typeof(RecurrencePattern), reader.GetAttribute("Pattern")),
						StartDate = Date(reader.GetAttribute("StartDate")),
						RecurrenceEnd = (RecurrenceEnd)Enum.Parse(typeof(RecurrenceEnd), reader.GetAttribute("RecurrenceEnd")),
						DaysOfWeek = (DaysOfWeek)int.Parse(reader.GetAttribute("DaysOfWeek"), CultureInfo.InvariantCulture),
					};
					reader.Skip();
					continue;
				}
				string name = reader.Name;
				string value = reader.ReadElementContentAsString();
				switch (name)
				{
				case "Id": Id = value; break;
				case "Subject": Subject = value; break;
				case "HeaderText": HeaderText = value; break;
				case "DescriptionText": DescriptionText = value; break;
				case "StartTime": StartTime = Date(value); break;
				case "EndTime": EndTime = Date(value); break;
				case "AllDayEvent": AllDayEvent = bool.Parse(value); break;
				case "Locked": Locked = bool.Parse(value); break;
				case "Visible": Visible = bool.Parse(value); break;
				case "Priority": Priority = int.Parse(value, CultureInfo.InvariantCulture); break;
				}
			}
		}
	}

	public class Appointment : Item
	{
	}
}
