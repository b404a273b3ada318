using System;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// The program's entry point: sets up the culture, builds the whole application (G) and runs the message loop
	/// on the system tray, which the shutdown disposes to end it.
	/// </summary>
	public static class MainStartup
	{
		/// <summary>Set when this instance was started by a previous one restarting itself (normal or after an exception).</summary>
		public static bool g_bAutoStartFromExitingInstance_NoException = false;
		public static bool g_bAutoStartFromExitingInstance_Exception = false;

		private const string StartedAtLogonArgument = "/logon";

		[STAThread]
		public static void Main(string[] args)
		{
			foreach (string arg in args)
			{
				if (String.Equals(arg, StartedAtLogonArgument, StringComparison.OrdinalIgnoreCase))
				{
					G.bStartedAtLogon = true;
				}
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			SyriRenCultureManager.Initialize(false);
			G.GetInstance();
			Application.Run(G.SystemTray);
		}

		/// <summary>
		/// Checks every screen against the minimum resolution (C.s32MinimumResolutionWidth x Height).
		/// Returns 1 when all screens meet it, else 0; primaryMin is the same for the primary screen alone.
		/// </summary>
		public static int CheckMinimumResolutionForAllScreens(out int primaryMin, out string primaryDevice)
		{
			int allMin = 1;
			primaryMin = 1;
			primaryDevice = String.Empty;
			foreach (Screen screen in Screen.AllScreens)
			{
				int meets = (screen.Bounds.Width >= C.s32MinimumResolutionWidth && screen.Bounds.Height >= C.s32MinimumResolutionHeight) ? 1 : 0;
				allMin = Math.Min(allMin, meets);
				if (screen.Primary)
				{
					primaryMin = meets;
					primaryDevice = screen.DeviceName;
				}
			}
			return allMin;
		}
	}
}
