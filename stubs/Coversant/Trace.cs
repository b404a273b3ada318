// Stand-in for Coversant.Trace of the Coversant SoapBox XMPP library: trace levels per class and a window showing the XMPP traffic.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Coversant.Trace
{
	public enum TraceLevel { None, Instance, MEDIUM, Info, Verbose, Debug }

	[AttributeUsage(AttributeTargets.Class)]
	public class TraceableAttribute : Attribute
	{
		public TraceableAttribute(TraceLevel level) { Level = level; }
		public TraceLevel Level { get; }
	}

	public class TraceSetting
	{
		public TraceLevel Level { get; set; }
	}

	public class TraceLevelSettingCollection
	{
		private readonly Dictionary<string, TraceSetting> _settings = new Dictionary<string, TraceSetting>();
		private TraceLevel _global = TraceLevel.Info;

		public void SetGlobalLevel(TraceLevel level) { lock (_settings) { _global = level; _settings.Clear(); } }
		public void SetLevel(string className, TraceLevel level) { GetSetting(className).Level = level; }

		public TraceSetting GetSetting(string className)
		{
			lock (_settings)
			{
				if (!_settings.TryGetValue(className, out TraceSetting s))
					_settings[className] = s = new TraceSetting { Level = _global };
				return s;
			}
		}
	}

	public delegate void TraceableClassLoadEventHandler(Type t, TraceLevel defaultLevel);

	/// <summary>Receives the traces of every class; passes on those allowed by <see cref="TraceLevelSettings"/>.</summary>
	public class TraceDisplayListener
	{
		public event TraceableClassLoadEventHandler TraceableClassLoad;
		public TraceLevelSettingCollection TraceLevelSettings { get; } = new TraceLevelSettingCollection();
		internal event Action<string> Line;

		internal void OnClassLoaded(Type t, TraceLevel level) { TraceableClassLoad?.Invoke(t, level); }

		internal void OnWrite(Type source, TraceLevel level, string text)
		{
			if (level != TraceLevel.None && level <= TraceLevelSettings.GetSetting(source.FullName).Level)
				Line?.Invoke(DateTime.Now.ToString("HH:mm:ss.fff") + " " + source.Name + ": " + text);
		}
	}

	internal static class Tracer
	{
		private static readonly List<TraceDisplayListener> s_listeners = new List<TraceDisplayListener>();

		internal static void Add(TraceDisplayListener l) { lock (s_listeners) s_listeners.Add(l); }
		internal static void Remove(TraceDisplayListener l) { lock (s_listeners) s_listeners.Remove(l); }

		internal static void ClassLoaded(Type t, TraceLevel level)
		{
			lock (s_listeners) foreach (TraceDisplayListener l in s_listeners) l.OnClassLoaded(t, level);
		}

		internal static void Write(Type source, TraceLevel level, string text)
		{
			lock (s_listeners) foreach (TraceDisplayListener l in s_listeners) l.OnWrite(source, level, text);
		}
	}

	/// <summary>A window listing the XMPP traffic while it is open.</summary>
	public class WTraceDisplay : Form
	{
		private readonly TextBox _text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };

		public WTraceDisplay()
		{
			Text = "XMPP Trace";
			Width = 800;
			Height = 500;
			Controls.Add(_text);
			Listener.Line += line =>
			{
				if (IsHandleCreated) BeginInvoke(new MethodInvoker(() => _text.AppendText(line + Environment.NewLine)));
			};
			Tracer.Add(Listener);
			FormClosed += (s, e) => Tracer.Remove(Listener);
		}

		public TraceDisplayListener Listener { get; } = new TraceDisplayListener();
	}
}
