/*
 * Declares the nested types shared by the main window's partial-class files: settings keys,
 * playback and network-password states, process statistics, alert actions, window system-command
 * codes and two delegate shapes.
 */
using System;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{
	public partial class CMainForm
	{
		/// <summary>The main window's fields in the settings file (saved by name).</summary>
		private enum PersSubObj
		{
			/// <summary>
			/// Since entries are saved by name, renaming a member changes the key its value is
			/// stored under.
			/// </summary>
			LastSaveTime,
			TimeZoneName,
			WinLoc_X,
			WinLoc_Y,
			ShowSystemShutdownWarning,
			ShowUserExitWarning,
			ShowCloseWarning,
			ShowStandbyWarning,
			ShowDiagnosticsTestWarning,
			DvssMode,
			AutoRestartEnabled,
			AutoRestartTime,
			StartUpHidden,
			StartUpFullscreen,
			TipOfTheDayMode,
			TipOfTheDayNextTip,
			PreferredRenderer,
			NetworkConnectionType,
			FirstRunWizardComplete,
			EmailVideoFrameDelay,
			RecordingQueueDepth,
			PbRenderOverloadAction,
			AlertArmExitDelay,
			AlertsManuallyArmedOnShutdown
		}

		public enum PlaybackControlStates
		{
			/// <summary>
			/// Stopped is the zero value, so a default-initialized field of this type reads as
			/// Stopped.
			/// </summary>
			Stopped,
			Play_Fwd,
			Paused_Fwd
		}

		public enum Network_Password_Configs
		{
			Undefined,
			SyriRenUSB_Default,
			SyriRenUSB_Private,
			OtherHomePlug,
			NonHomePlug_Default,
			NonHomePlug_Private
		}

		public struct ProcessStats
		{
			public int s32Threads;
			public int s32Handles;
			public long s64Memory_KB;
			public string strPriority;
		}

		/// <summary>An alerts arm/disarm action, from the alerts toolstrip or a remote viewer (parsed by name).</summary>
		public enum RemoteAction
		{
			/// <summary>
			/// DoNothing is the zero value and so the default for an unset field.
			/// </summary>
			DoNothing,
			Arm_Manual,
			ArmNextEventEarly,
			Disarm_Manual,
			DisarmActiveEvent
		}

		/// <summary>The WM_SYSCOMMAND commands (wParam &amp; 0xFFF0).</summary>
		private enum SysCommand_Command
		{
			/// <summary>
			/// For example, a wParam of 0xF061 masked with 0xFFF0 gives 0xF060, which matches
			/// SC_CLOSE.
			/// </summary>
			SC_SIZE = 0xF000,
			SC_MOVE = 0xF010,
			SC_MINIMIZE = 0xF020,
			SC_MAXIMIZE = 0xF030,
			SC_NEXTWINDOW = 0xF040,
			SC_PREVWINDOW = 0xF050,
			SC_CLOSE = 0xF060,
			SC_VSCROLL = 0xF070,
			SC_HSCROLL = 0xF080,
			SC_MOUSEMENU = 0xF090,
			SC_KEYMENU = 0xF100,
			SC_ARRANGE = 0xF110,
			SC_RESTORE = 0xF120,
			SC_TASKLIST = 0xF130,
			SC_SCREENSAVE = 0xF140,
			SC_HOTKEY = 0xF150,
			SC_DEFAULT = 0xF160,
			SC_MONITORPOWER = 0xF170,
			SC_CONTEXTHELP = 0xF180
		}

		private delegate void NullParameterDelegate();

		/// <summary>
		/// Its parameters and DialogResult return match the MessageBox.Show overload that takes
		/// text, caption, buttons, icon and default button.
		/// </summary>
		private delegate DialogResult ShowModalMessageBox_Delegate(string text, string caption, MessageBoxButtons buttons,
			MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
	}
}
