/*
 * Reads the current process's session id and the connection state of a session, and declares the
 * calls that register a window for session-change notifications. The WTS_SESSION constants are the
 * change codes such notifications carry. GetSessionState queries the state, reads it from the
 * buffer that wtsapi32 allocates and always frees that buffer.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SyriRen.Interop
{
	/// <summary>
	/// Declarations to interact with the Windows Terminal Services library (session state and notifications).
	/// Callers use them only on Windows XP or later.
	/// </summary>
	public static class Wtsapi32
	{
		public const int WTS_SESSION_CONSOLE_CONNECT = 0x1;
		public const int WTS_SESSION_CONSOLE_DISCONNECT = 0x2;
		public const int WTS_SESSION_REMOTE_CONNECT = 0x3;
		public const int WTS_SESSION_REMOTE_DISCONNECT = 0x4;
		public const int WTS_SESSION_LOGON = 0x5;
		public const int WTS_SESSION_LOGOFF = 0x6;
		public const int WTS_SESSION_LOCK = 0x7;
		public const int WTS_SESSION_UNLOCK = 0x8;
		public const int WTS_SESSION_REMOTE_CONTROL = 0x9;

		public enum WTS_CONNECTSTATE_CLASS
		{
			WTSActive,
			WTSConnected,
			WTSConnectQuery,
			WTSShadow,
			WTSDisconnected,
			WTSIdle,
			WTSListen,
			WTSReset,
			WTSDown,
			WTSInit
		}

		/// <summary>
		/// Only the connect-state query is used, with its native value 8.
		/// </summary>
		private enum WTS_INFO_CLASS
		{
			WTSConnectState = 8
		}

		/// <summary>
		/// Zero stands for the server the process runs on.
		/// </summary>
		private static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

		public static uint GetCurrentSessionId()
		{
			// Taken from the process itself, with no wtsapi32 call.
			return (uint)Process.GetCurrentProcess().SessionId;
		}

		public static WTS_CONNECTSTATE_CLASS GetSessionState(uint sessionId)
		{
			IntPtr buffer;
			uint bytesReturned;
			if (!WTSQuerySessionInformation(WTS_CURRENT_SERVER_HANDLE, sessionId, WTS_INFO_CLASS.WTSConnectState, out buffer, out bytesReturned))
			{
				// A failed query is reported as WTSDown, so it cannot be told apart from a session
				// that is down.
				return WTS_CONNECTSTATE_CLASS.WTSDown;
			}
			try
			{
				// The buffer holds one 32-bit state; the cast relies on the enum order matching
				// the native values, starting at WTSActive = 0.
				return (WTS_CONNECTSTATE_CLASS)Marshal.ReadInt32(buffer);
			}
			finally
			{
				// Runs even if reading throws, so the native buffer is always freed.
				WTSFreeMemory(buffer);
			}
		}

		[DllImport("kernel32.dll")]
		public static extern uint WTSGetActiveConsoleSessionId();

		[DllImport("wtsapi32.dll", SetLastError = true)]
		public static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);

		[DllImport("wtsapi32.dll", SetLastError = true)]
		public static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);

		[DllImport("wtsapi32.dll", SetLastError = true)]
		private static extern bool WTSQuerySessionInformation(IntPtr hServer, uint sessionId, WTS_INFO_CLASS infoClass, out IntPtr buffer, out uint bytesReturned);

		[DllImport("wtsapi32.dll")]
		private static extern void WTSFreeMemory(IntPtr memory);
	}
}
