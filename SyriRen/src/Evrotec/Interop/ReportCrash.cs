// Stand-in for the native crash reporter (ReportCrash; mini dumps need Windows' dbghelp): a "dump" here is a text
// file with the process figures and the calling stack, written to the program's dump folder. TestCrash really
// crashes, as the hot keys that call it intend.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SyriRen.Evrotec.Interop
{
	public static class ReportCrash
	{
		[Flags]
		public enum Options
		{
			None = 0x0,
			Continue = 0x1,
			NoUI = 0x2,
			WriteMiniDump = 0x4
		}

		[Flags]
		public enum MiniDumpType
		{
			MiniDumpNormal = 0x0,
			MiniDumpWithDataSegs = 0x1,
			MiniDumpWithIndirectlyReferencedMemory = 0x40,
			MiniDumpWithThreadInfo = 0x1000
		}

		public enum TestTypes
		{
			DereferenceNull
		}

		private const string MiniDumpFileNamePrefix = "SyriRen";
		private static string s_lastMiniDumpFileFullPath;

		public static string GetMiniDumpDirectory()
		{
			return G.GetMiniDumpDirectory();
		}

		public static string GetMiniDumpFileNamePrefix()
		{
			return MiniDumpFileNamePrefix;
		}

		public static string GetLastMiniDumpFileFullPath()
		{
			return s_lastMiniDumpFileFullPath;
		}

		/// <summary>Writes a dump file "prefix_time.dmp" in the dump folder; false when none was written.</summary>
		public static bool GenerateMiniDump(Options options, MiniDumpType dumpType)
		{
			if ((options & Options.WriteMiniDump) == 0)
			{
				return false;
			}
			try
			{
				Process process = Process.GetCurrentProcess();
				Directory.CreateDirectory(GetMiniDumpDirectory());
				string path = Path.Combine(GetMiniDumpDirectory(),
					String.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyyMMdd_HHmmss}.dmp", MiniDumpFileNamePrefix, DateTime.Now));
				File.WriteAllText(path, String.Format(CultureInfo.InvariantCulture,
					"Dump type {0}\r\nThreads {1}, handles {2}, working set {3} KB\r\n{4}\r\n",
					dumpType, process.Threads.Count, process.HandleCount, process.WorkingSet64 / 1024, Environment.StackTrace));
				s_lastMiniDumpFileFullPath = path;
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Dump written to {0}", path), false);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}

		public static void TestCrash(TestTypes testType)
		{
			object nothing = null;
			nothing.GetHashCode();
		}
	}
}
