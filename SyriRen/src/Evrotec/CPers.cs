using System;
using System.Globalization;
using System.IO;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// The settings (persistence) file: a version line, then "Obj:Inst:Sub:Value" lines, with a lone "/" line
	/// ending each object's block and "/ text" comment lines (both skipped by readers). Readers check the file version to know which lines a file holds.
	/// </summary>
	public static class CPers
	{
		public enum Version_Key
		{
			Current = 1
		}

		public const string strPersistenceFilename = "SyriRen.ini";

		private const string VersionLinePrefix = "Version:";
		private const string BlockEndLine = "/";

		private static readonly Version s_myVersion = new Version(2, 0, 53);
		private static Version s_fileVersion = s_myVersion;

		/// <summary>The version of the settings file this program writes.</summary>
		public static Version MyVersion
		{
			get { return s_myVersion; }
		}

		/// <summary>The newest settings file version this program knows how to read.</summary>
		public static Version LatestVersion
		{
			get { return s_myVersion; }
		}

		/// <summary>The version of the settings file last read by ReadVersion.</summary>
		public static Version FileVersion
		{
			get { return s_fileVersion; }
		}

		public static void WriteVersion(StreamWriter sw)
		{
			sw.WriteLine(VersionLinePrefix + s_myVersion.ToString(3));
		}

		public static bool ReadVersion(StreamReader sr)
		{
			string line = sr.ReadLine();
			Version version;
			if (line == null || !line.StartsWith(VersionLinePrefix, StringComparison.Ordinal)
				|| !Version.TryParse(line.Substring(VersionLinePrefix.Length).Trim(), out version))
			{
				return false;
			}
			s_fileVersion = version;
			return true;
		}

		public static int CompareFileVersionToLatestVersion()
		{
			return s_fileVersion.CompareTo(LatestVersion);
		}

		public static int CompareFileVersionToVersion(int major, int minor, int build)
		{
			return s_fileVersion.CompareTo(new Version(major, minor, build));
		}

		/// <summary>Reads the next "Obj:Inst:Sub:Value" line (the value may hold ':'); true when it has all four fields.</summary>
		public static bool GetParamsFromNextLine(StreamReader sr, out string param1, out string param2, out string param3, out string param4)
		{
			string[] fields = ReadFields(sr, 4);
			param1 = fields[0];
			param2 = fields[1];
			param3 = fields[2];
			param4 = fields[3];
			return param4 != null;
		}

		/// <summary>Reads the next "Obj:Inst:Sub:Value" line into the object, the value and the numbers of Inst and Sub (0 when not a number); true when it has all four fields.</summary>
		public static bool GetParamsFromNextLine(StreamReader sr, out string obj, out string value, out int inst, out int sub)
		{
			string instText, subText;
			bool complete = GetParamsFromNextLine(sr, out obj, out instText, out subText, out value);
			int.TryParse(instText, out inst);
			int.TryParse(subText, out sub);
			return complete;
		}

		/// <summary>Reads the next "Name:Value" line (the value may hold ':'); true when it has both fields.</summary>
		public static bool GetParamsFromNextLine(StreamReader sr, out string paramName, out string paramValue)
		{
			string[] fields = ReadFields(sr, 2);
			paramName = fields[0];
			paramValue = fields[1];
			return paramValue != null;
		}

		private static string[] ReadFields(StreamReader sr, int count)
		{
			string[] fields = new string[count];
			string line;
			do
			{
				line = sr.ReadLine();
			}
			while (line != null && line.TrimStart().StartsWith(BlockEndLine, StringComparison.Ordinal));

			if (line != null)
			{
				string[] parts = line.Split(new char[] { ':' }, count);
				Array.Copy(parts, fields, parts.Length);
			}
			return fields;
		}
	}
}
