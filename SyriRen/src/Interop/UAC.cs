using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace SyriRen.Interop
{
	/// <summary>
	/// User Account Control: which Windows version runs, and whether the process has administrator rights.
	/// Outside Windows, a process is elevated when it runs as root and cannot elevate itself.
	/// </summary>
	public static class UAC
	{
		public enum ElevationType
		{
			Default = 1,
			Full = 2,
			Limited = 3
		}

		private static bool IsWindowsNT
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
		}

		public static bool IsVistaOrLater
		{
			get { return IsWindowsNT && Environment.OSVersion.Version.Major >= 6; }
		}

		public static bool IsXpOrLater
		{
			get { return IsWindowsNT && Environment.OSVersion.Version >= new Version(5, 1); }
		}

		public static bool IsElevated()
		{
			if (!IsWindowsNT)
			{
				return geteuid() == 0;
			}
			using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
			{
				return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
			}
		}

		/// <summary>True when the user could get administrator rights through the UAC prompt ("runas").</summary>
		public static bool CanElevate()
		{
			return IsVistaOrLater && !IsElevated();
		}

		public static ElevationType GetElevationType()
		{
			if (!IsVistaOrLater)
			{
				return IsElevated() ? ElevationType.Full : ElevationType.Default;
			}
			return IsElevated() ? ElevationType.Full : ElevationType.Limited;
		}

		[DllImport("libc")]
		private static extern uint geteuid();
	}
}
