// Stand-in for MindFusion.Scheduling.Schedule: the item store, occurrence expansion, XML save/load through the
// items' SaveTo/LoadFrom virtuals, and the reminder checker.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml;

namespace MindFusion.Scheduling
{
	public class Schedule : IDisposable
	{
		private static readonly Dictionary<string, Type> s_ItemClasses = new Dictionary<string, Type>();
		private static readonly Dictionary<Type, string> s_ItemClassNames = new Dictionary<Type, string>();

		private readonly Timer m_ReminderTimer;
		private readonly SynchronizationContext m_Context;
		private readonly HashSet<string> m_Reminded = new HashSet<string>();
		private int m_RemindersCheckInterval = 60;

		public Schedule()
		{
			// Reminder events are raised on the thread that made the schedule when it has a message loop.
			m_Context = SynchronizationContext.Current;
			m_ReminderTimer = new Timer(delegate
			{
				if (m_Context != null)
				{
					m_Context.Post(delegate { CheckReminders(DateTime.Now); }, null);
				}
				else
				{
					CheckReminders(DateTime.Now);
				}
			}, null, TimeSpan.FromSeconds(m_RemindersCheckInterval), TimeSpan.FromSeconds(m_RemindersCheckInterval));
		}

		public ItemCollection Items { get; } = new ItemCollection();
		public List<Location> Locations { get; } = new List<Location>();
		public List<Contact> Contacts { get; } = new List<Contact>();
		public bool DisableReminders { get; set; }

		/// <summary>Seconds between two reminder checks.</summary>
		public int RemindersCheckInterval
		{
			get { return m_RemindersCheckInterval; }
			set
			{
				m_RemindersCheckInterval = Math.Max(1, value);
				m_ReminderTimer.Change(TimeSpan.FromSeconds(m_RemindersCheckInterval), TimeSpan.FromSeconds(m_RemindersCheckInterval));
			}
		}

		public event ItemEventHandler ItemReminderTriggered;
		public event ItemEventHandler ItemEndTimeTriggered;

		public static void RegisterItemClass(Type itemClass, string className, int version)
		{
			lock (s_ItemClasses)
			{
				if (s_ItemClasses.ContainsKey(className) || s_ItemClassNames.ContainsKey(itemClass))
				{
					throw new ArgumentException("Item class already registered: " + className);
				}
				s_ItemClasses.Add(className, itemClass);
				s_ItemClassNames.Add(itemClass, className);
			}
		}

		public void Clear()
		{
			Items.Clear();
		}

		/// <summary>Every item and occurrence that overlaps [from, to).</summary>
		public ItemCollection GetAllItems(DateTime from, DateTime to)
		{
			ItemCollection result = new ItemCollection();
			foreach (Item item in Items.ToArrayCopy())
			{
				IEnumerable<Item> candidates = item.Recurrence != null ? item.Recurrence.Expand(from, to) : new Item[] { item };
				foreach (Item candidate in candidates)
				{
					if (candidate.StartTime < to && candidate.EndTime > from)
					{
						result.Add(candidate);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Raises ItemReminderTriggered once for each occurrence with a reminder whose reminder time has come
		/// and that has not ended, and ItemEndTimeTriggered once such an occurrence has ended.
		/// </summary>
		public void CheckReminders(DateTime now)
		{
			if (DisableReminders)
			{
				return;
			}
			foreach (Item occurrence in GetAllItems(now.AddDays(-1), now.AddDays(1)))
			{
				if (occurrence.Reminder == null)
				{
					continue;
				}
				string key = occurrence.Id + "|" + occurrence.StartTime.Ticks.ToString(CultureInfo.InvariantCulture);
				if (occurrence.StartTime - occurrence.Reminder.TimeInterval <= now && now < occurrence.EndTime)
				{
					if (m_Reminded.Add(key))
					{
						ItemReminderTriggered?.Invoke(this, new ItemEventArgs(occurrence));
					}
				}
				else if (now >= occurrence.EndTime && m_Reminded.Remove(key))
				{
					ItemEndTimeTriggered?.Invoke(this, new ItemEventArgs(occurrence));
				}
			}
		}

		/// <summary>Writes the items, each in an item element named by its registered class.</summary>
		public void SaveTo(XmlWriter writer, bool writeDocument)
		{
			SerializationContext context = new SerializationContext();
			if (writeDocument)
			{
				writer.WriteStartDocument();
			}
			writer.WriteStartElement("schedule");
			writer.WriteAttributeString("version", "1");
			writer.WriteStartElement("items");
			foreach (Item item in Items)
			{
				string className;
				lock (s_ItemClasses)
				{
					if (!s_ItemClassNames.TryGetValue(item.GetType(), out className))
					{
						className = item.GetType().FullName;
					}
				}
				writer.WriteStartElement("item");
				writer.WriteAttributeString("class", className);
				item.SaveTo(writer, context);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			if (writeDocument)
			{
				writer.WriteEndDocument();
			}
			writer.Flush();
		}

		public void LoadFrom(string fileName, ContentType contentType)
		{
			// Any content type other than XML throws in this stub, while MindFusion's Schedule can
			// also load schedules saved in its binary format.
			if (contentType != ContentType.Xml)
			{
				throw new NotSupportedException("Only XML schedules are supported.");
			}
			XmlReaderSettings settings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true };
			List<Item> loaded = new List<Item>();
			using (XmlReader reader = XmlReader.Create(fileName, settings))
			{
				SerializationContext context = new SerializationContext();
				reader.MoveToContent();
				while (reader.Read())
				{
					if (reader.NodeType != XmlNodeType.Element || reader.Name != "item")
					{
						continue;
					}
					Type itemClass;
					lock (s_ItemClasses)
					{
						if (!s_ItemClasses.TryGetValue(reader.GetAttribute("class") ?? "", out itemClass))
						{
							itemClass = typeof(Appointment);
						}
					}
					Item item = (Item)Activator.CreateInstance(itemClass);
					context.ItemDepth = reader.Depth;
					if (reader.IsEmptyElement)
					{
						loaded.Add(item);
						continue;
					}
					reader.Read();
					reader.MoveToContent();
					item.LoadFrom(reader, context);
					loaded.Add(item);
				}
			}
			Items.Clear();
			foreach (Item item in loaded)
			{
				Items.Add(item);
			}
		}

		public void Dispose()
		{
			m_ReminderTimer.Dispose();
		}
	}

	internal static class ItemCollectionExtensions
	{
		internal static Item[] ToArrayCopy(this ItemCollection items)
		{
			Item[] copy = new Item[items.Count];
			items.CopyTo(copy, 0);
			return copy;
		}
	}
}
