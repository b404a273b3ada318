// Stand-in for the company's software update service (EvrotecUpdates; its update server can't be had): it never
// offers an update or a message, and keeps no state in the settings file.
using System.IO;
using System.Windows.Forms;

using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
	public static class EvrotecUpdates
	{
		/// <summary>The user asked for updates: tells them that there are none.</summary>
		public static void GetSoftwareUpdates()
		{
			MessageBox.Show(Resources.EvrotecUpdates_NoUpdatesAvailable_Message, Resources.EvrotecUpdates_NoUpdatesAvailable_Title,
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static bool CheckForCriticalSoftwareUpdates()
		{
			return false;
		}

		public static void UpdateSoftwareFromStartup()
		{
		}

		public static void ShowNewMessages(bool showArchived)
		{
		}

		public static void SaveState(StreamWriter sw)
		{
		}

		public static void RestoreState(StreamReader sr)
		{
		}
	}
}
