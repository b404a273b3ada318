/*
 * Wraps user32 window, message, focus, scroll, menu, desktop and system-parameter calls.
 * s_isWindows is set once, and most wrappers branch on it. On Windows they forward to the private
 * NativeMethods declarations. Elsewhere they act on the Windows Forms Control found for the
 * handle, or return a neutral value. When a handle belongs to no control of this process, those
 * fallbacks return false or zero and change nothing. The dialog-hook declarations further down
 * call user32 directly. The list view enums at the end supply message numbers, masks and styles
 * for the SendListView wrappers.
 */
using System;
using System.Media;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace SyriRen.Interop
{
	/// <summary>
	/// Declarations to interact with the User32 Win32 library. Where Windows Forms can do the same job, the call is
	/// done through it (so that it also works where there is no user32, e.g. Mono on Linux); the dialog-hook calls of
	/// the save-image dialog stay plain P/Invoke (only Windows calls such a hook).
	/// </summary>
	public static class User32
	{
		/// <summary>
		/// Evaluated once, when the type is initialized. Win32NT covers every NT-based Windows, so
		/// any other platform value sends the branching wrappers to their Windows Forms path.
		/// </summary>
		private static readonly bool s_isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		#region Structures and enums

		/// <summary>
		/// Sequential layout keeps the fields in declaration order, so the struct matches the
		/// native layout when user32 reads or fills it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;
			public POINT(int x, int y) { this.x = x; this.y = y; }
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct SIZE
		{
			public int cx;
			public int cy;
			public SIZE(int cx, int cy) { this.cx = cx; this.cy = cy; }
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
			/// <summary>
			/// A rectangle anchored at the origin: RECT(640, 480) gives left 0, top 0, right 640,
			/// bottom 480.
			/// </summary>
			public RECT(int width, int height) : this(0, 0, width, height) { }
			public RECT(int left, int top, int right, int bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
			/// <summary>
			/// Right and bottom are location plus size: location (10, 20) and size (100, 50) give
			/// right 110 and bottom 70, so Width() returns 100 and Height() returns 50.
			/// </summary>
			public RECT(POINT location, SIZE size) : this(location.x, location.y, location.x + size.cx, location.y + size.cy) { }
			public int Width() { return right - left; }
			public int Height() { return bottom - top; }
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct HDITEM
		{
			/// <summary>
			/// As in the native header item, mask tells the call which of the following fields to
			/// read or fill.
			/// </summary>
			public uint mask;
			public int cxy;
			public IntPtr pszText;
			public IntPtr hbm;
			public int cchTextMax;
			public int fmt;
			public IntPtr lParam;
			public int iImage;
			public int iOrder;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct LVITEM
		{
			/// <summary>
			/// As in the native list view item, mask tells the call which fields are valid, and
			/// stateMask which bits of state apply.
			/// </summary>
			public uint mask;
			public int iItem;
			public int iSubItem;
			public uint state;
			public uint stateMask;
			public IntPtr pszText;
			public int cchTextMax;
			public int iImage;
			public IntPtr lParam;
			public int iIndent;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct SCROLLINFO
		{
			/// <summary>
			/// The native GetScrollInfo expects cbSize to hold the size of this struct and fMask to
			/// hold ScrollInfoMask bits before the call. The fallback path writes only nPos.
			/// </summary>
			public int cbSize;
			public int fMask;
			public int nMin;
			public int nMax;
			public uint nPage;
			public int nPos;
			public int nTrackPos;
		}

		public static class ScrollInfoMask
		{
			public const int SIF_RANGE = 0x1;
			public const int SIF_PAGE = 0x2;
			public const int SIF_POS = 0x4;
			public const int SIF_TRACKPOS = 0x10;
			/// <summary>
			/// 0x1 | 0x2 | 0x4 | 0x10 = 0x17: range, page, position and track position together.
			/// </summary>
			public const int SIF_ALL = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS;
		}

		public enum ScrollBarType { SB_HORZ = 0, SB_VERT = 1, SB_CTL = 2, SB_BOTH = 3 }

		/// <summary>
		/// The fallback of SetWindowPos reads NOZORDER, NOMOVE, NOSIZE, HIDEWINDOW and SHOWWINDOW;
		/// it does not act on NOACTIVATE.
		/// </summary>
		[Flags]
		public enum SetWindowPosFlags : uint
		{
			SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOZORDER = 0x0004, SWP_NOACTIVATE = 0x0010,
			SWP_SHOWWINDOW = 0x0040, SWP_HIDEWINDOW = 0x0080
		}

		[Flags]
		public enum AnimateWindowFlags : uint
		{
			AW_HOR_POSITIVE = 0x1, AW_HOR_NEGATIVE = 0x2, AW_VER_POSITIVE = 0x4, AW_VER_NEGATIVE = 0x8, AW_CENTER = 0x10,
			AW_HIDE = 0x10000, AW_ACTIVATE = 0x20000, AW_SLIDE = 0x40000, AW_BLEND = 0x80000
		}

		[Flags]
		public enum WindowStyle : uint { WS_TABSTOP = 0x10000, WS_GROUP = 0x20000, WS_SYSMENU = 0x80000 }

		/// <summary>
		/// MF_INSERT, MF_ENABLED and MF_BYCOMMAND are all 0, so OR-ing them in changes nothing and
		/// a bit test cannot detect them.
		/// </summary>
		[Flags]
		public enum MenuItemFlags : uint { MF_INSERT = 0x0, MF_ENABLED = 0x0, MF_GRAYED = 0x1, MF_DISABLED = 0x2, MF_BYCOMMAND = 0x0 }

		public enum ShowWindowFlags { SW_HIDE = 0, SW_SHOW = 5 }

		public enum MessageBeepType : uint { OK = 0x0 }

		[Flags]
		public enum DesktopControlFlags : uint { DF_NONE = 0x0, DF_ALLOWOTHERACCOUNTHOOK = 0x1 }

		[Flags]
		public enum DesktopAccessFlags : uint { DESKTOP_SWITCHDESKTOP = 0x0100 }

		public enum SystemParametersInfoActions : uint { SPI_GETSCREENSAVERRUNNING = 0x0072 }

		public static readonly IntPtr HWND_TOP = IntPtr.Zero;
		/// <summary>
		/// The fallback of SetWindowPos compares hWndInsertAfter against this value to decide
		/// whether a Form becomes TopMost.
		/// </summary>
		public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

		#endregion

		#region Window messages and focus

		/// <summary>Sends a message to the window procedure of a window of this process.</summary>
		public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			if (s_isWindows)
			{
				return NativeMethods.SendMessage(hWnd, msg, wParam, lParam);
			}
			// Only a handle owned by a Windows Forms control of this process can be emulated; any
			// other handle yields zero.
			Control control = Control.FromHandle(hWnd);
			if (control == null)
			{
				return IntPtr.Zero;
			}
			// Message is a struct and WndProc takes it by ref. Reflection writes the updated value
			// back into args[0], so the Result is read from there rather than from the value
			// passed in. WndProc is protected, hence the NonPublic lookup.
			object[] args = { Message.Create(hWnd, (int)msg, wParam, lParam) };
			typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, args);
			return ((Message)args[0]).Result;
		}

		public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, string lParam)
		{
			return NativeMethods.SendMessage(hWnd, msg, wParam, lParam);
		}

		public static bool SendListViewHeaderItemMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref HDITEM lParam)
		{
			// Returns false without sending when not on Windows or when hWnd is zero; otherwise
			// true only for a nonzero reply.
			return s_isWindows && hWnd != IntPtr.Zero && NativeMethods.SendMessage(hWnd, msg, wParam, ref lParam) != IntPtr.Zero;
		}

		public static bool SendListViewItemMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref LVITEM lParam)
		{
			// False when not on Windows; otherwise true only when the reply is nonzero.
			return s_isWindows && NativeMethods.SendMessage(hWnd, msg, wParam, ref lParam) != IntPtr.Zero;
		}

		/// <summary>The handle of the control of this thread that has the keyboard focus, or zero.</summary>
		public static IntPtr GetFocus()
		{
			if (s_isWindows)
			{
				return NativeMethods.GetFocus();
			}
			// The first open form that contains the focus decides the result; a form without focus
			// is skipped.
			foreach (Form form in Application.OpenForms)
			{
				if (form.ContainsFocus)
				{
					Control focused = form;
					ContainerControl container;
					// Descends the ActiveControl chain through nested containers, for example
					// Form, then a UserControl, then a TextBox. It stops at a control that is no
					// container or has no active control.
					while ((container = focused as ContainerControl) != null && container.ActiveControl != null)
					{
						focused = container.ActiveControl;
					}
					return focused.Handle;
				}
			}
			return IntPtr.Zero;
		}

		public static bool IsChild(IntPtr hWndParent, IntPtr hWnd)
		{
			if (s_isWindows)
			{
				return NativeMethods.IsChild(hWndParent, hWnd);
			}
			Control parent = Control.FromHandle(hWndParent);
			// The parent must match its handle exactly, while FromChildHandle also accepts a
			// handle below a control by walking up its parents.
			Control child = Control.FromChildHandle(hWnd);
			// A window is not its own child, so equal controls give false; Contains checks
			// descendants at any depth.
			return parent != null && child != null && parent != child && parent.Contains(child);
		}

		public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags flags)
		{
			if (s_isWindows)
			{
				return NativeMethods.SetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, flags);
			}
			Control control = Control.FromHandle(hWnd);
			if (control == null)
			{
				return false;
			}
			// Unless NOZORDER is given, the control is brought to the front. A Form also becomes
			// TopMost when inserted after HWND_TOPMOST; this path only ever sets TopMost, never
			// clears it.
			if ((flags & SetWindowPosFlags.SWP_NOZORDER) == 0)
			{
				Form form = control as Form;
				if (form != null && hWndInsertAfter == HWND_TOPMOST)
				{
					form.TopMost = true;
				}
				control.BringToFront();
			}
			if ((flags & SetWindowPosFlags.SWP_NOMOVE) == 0)
			{
				control.Location = new System.Drawing.Point(x, y);
			}
			if ((flags & SetWindowPosFlags.SWP_NOSIZE) == 0)
			{
				control.Size = new System.Drawing.Size(cx, cy);
			}
			// Hiding is checked first, so when both HIDEWINDOW and SHOWWINDOW are given the
			// control ends up hidden. For example, NOMOVE | NOSIZE | SHOWWINDOW with HWND_TOPMOST
			// on a Form sets TopMost, brings it to front, keeps its bounds and shows it.
			if ((flags & SetWindowPosFlags.SWP_HIDEWINDOW) != 0)
			{
				control.Visible = false;
			}
			else if ((flags & SetWindowPosFlags.SWP_SHOWWINDOW) != 0)
			{
				control.Visible = true;
			}
			return true;
		}

		/// <summary>Shows or hides a window; where there is no user32 the window is shown or hidden at once.</summary>
		public static bool AnimateWindow(IntPtr hWnd, int time, AnimateWindowFlags flags)
		{
			if (s_isWindows)
			{
				return NativeMethods.AnimateWindow(hWnd, time, flags);
			}
			Control control = Control.FromHandle(hWnd);
			if (control == null)
			{
				return false;
			}
			// The time and the direction and blend flags are ignored here; only AW_HIDE decides
			// visibility.
			control.Visible = (flags & AnimateWindowFlags.AW_HIDE) == 0;
			return true;
		}

		public static void ModifyStyle(IntPtr hWnd, WindowStyle remove, WindowStyle add)
		{
			if (s_isWindows)
			{
				// GWL_STYLE selects the window style in GetWindowLong and SetWindowLong.
				const int GWL_STYLE = -16;
				uint style = (uint)NativeMethods.GetWindowLong(hWnd, GWL_STYLE);
				// Read-modify-write: removed bits are cleared before added bits are set, so a bit
				// in both ends up set. For example, style 0x10080000 with remove WS_SYSMENU and
				// add WS_TABSTOP gives 0x10000000 | 0x10000 = 0x10010000. On other platforms
				// nothing changes.
				NativeMethods.SetWindowLong(hWnd, GWL_STYLE, (int)((style & ~(uint)remove) | (uint)add));
			}
		}

		public static bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, MenuItemFlags uEnable)
		{
			// Always false when not on Windows.
			return s_isWindows && NativeMethods.EnableMenuItem(hMenu, uIDEnableItem, uEnable);
		}

		/// <summary>Reads the scroll position; where there is no user32, a list view's vertical position is its top item.</summary>
		public static bool GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO lpsi)
		{
			if (s_isWindows)
			{
				return NativeMethods.GetScrollInfo(hWnd, fnBar, ref lpsi);
			}
			ListView listView = Control.FromHandle(hWnd) as ListView;
			// Fills only nPos and leaves the caller's other fields as they were. A horizontal bar,
			// or a list view with no top item, gives 0.
			lpsi.nPos = (listView != null && fnBar == (int)ScrollBarType.SB_VERT && listView.TopItem != null) ? listView.TopItem.Index : 0;
			// True for any list view handle, whichever bar was asked for.
			return listView != null;
		}

		public static bool DestroyIcon(IntPtr hIcon)
		{
			// Reports success without a call when not on Windows.
			return !s_isWindows || NativeMethods.DestroyIcon(hIcon);
		}

		public static bool MessageBeep(MessageBeepType type)
		{
			// The beep type is ignored; SystemSounds plays the system beep on every platform, and
			// the result is always true.
			SystemSounds.Beep.Play();
			return true;
		}

		#endregion

		#region Desktop and system parameters

		/// <summary>Opens a desktop; where there is no user32 there is only the one (never locked) desktop.</summary>
		public static nint OpenDesktop(string desktop, DesktopControlFlags flags, bool inherit, DesktopAccessFlags desiredAccess)
		{
			return s_isWindows ? NativeMethods.OpenDesktop(desktop, flags, inherit, desiredAccess) : (nint)1;
		}

		public static bool SwitchDesktop(nint hDesktop)
		{
			return !s_isWindows || NativeMethods.SwitchDesktop(hDesktop);
		}

		public static bool CloseDesktop(nint hDesktop)
		{
			return !s_isWindows || NativeMethods.CloseDesktop(hDesktop);
		}

		/// <summary>Reads a system parameter; where there is no user32 no screen saver is running.</summary>
		public static bool SystemParametersInfoUInt(SystemParametersInfoActions action, uint uiParam, ref uint pvParam, uint fWinIni)
		{
			if (s_isWindows)
			{
				return NativeMethods.SystemParametersInfo(action, uiParam, ref pvParam, fWinIni);
			}
			// Every action gets 0 on this path, not only the screen-saver query.
			pvParam = 0;
			return true;
		}

		#endregion

		#region Dialog hook helpers (Windows only)

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error read the failure cause after a failed call.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle,
			int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

		[DllImport("user32.dll")]
		public static extern bool DestroyWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, ShowWindowFlags nCmdShow);

		[DllImport("user32.dll")]
		public static extern bool GetClientRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

		[DllImport("user32.dll")]
		public static extern bool SetDlgItemInt(IntPtr hDlg, int nIDDlgItem, uint uValue, bool bSigned);

		[DllImport("user32.dll", EntryPoint = "GetDlgItemInt")]
		private static extern uint GetDlgItemInt(IntPtr hDlg, int nIDDlgItem, IntPtr lpTranslated, bool bSigned);

		/// <summary>
		/// Passes no lpTranslated pointer, so a text that cannot be converted reads as 0, the same
		/// as a real 0.
		/// </summary>
		public static uint GetDlgItemInt(IntPtr hDlg, int nIDDlgItem, bool bSigned)
		{
			return GetDlgItemInt(hDlg, nIDDlgItem, IntPtr.Zero, bSigned);
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool SetWindowText(IntPtr hWnd, string lpString);

		[DllImport("user32.dll")]
		public static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);

		[DllImport("user32.dll")]
		private static extern int MapWindowPoints(IntPtr hWndFrom, IntPtr hWndTo, ref RECT lpPoints, uint cPoints);

		/// <summary>Maps a rectangle in screen coordinates to the client coordinates of a window.</summary>
		public static int MapWindowRect(IntPtr hWndTo, ref RECT rect)
		{
			// A zero source handle means screen coordinates, and a point count of 2 treats the
			// RECT as two points, left/top and right/bottom, so the whole rectangle is mapped in
			// place.
			return MapWindowPoints(IntPtr.Zero, hWndTo, ref rect, 2);
		}


		/// <summary>
		/// LOWORD keeps bits 0–15 and HIWORD bits 16–31: 0x00050003 gives 3 and 5.
		/// </summary>
		public static ushort LOWORD(IntPtr value) { return (ushort)((long)value & 0xFFFF); }
		public static ushort HIWORD(IntPtr value) { return (ushort)(((long)value >> 16) & 0xFFFF); }
		/// <summary>
		/// MAKELPARAM(3, 5) gives 0x00050003. low is masked to 16 bits so a negative value cannot
		/// spill into the high word: MAKELPARAM(-1, 0) gives 0xFFFF.
		/// </summary>
		public static IntPtr MAKELPARAM(int low, int high) { return new IntPtr((high << 16) | (low & 0xFFFF)); }

		#endregion

		/// <summary>
		/// Raw user32 entry points, reached only through the public wrappers of User32.
		/// </summary>
		private static class NativeMethods
		{
			[DllImport("user32.dll")] public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
			[DllImport("user32.dll", CharSet = CharSet.Auto)] public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, string lParam);
			[DllImport("user32.dll")] public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref HDITEM lParam);
			[DllImport("user32.dll")] public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref LVITEM lParam);
			[DllImport("user32.dll")] public static extern IntPtr GetFocus();
			[DllImport("user32.dll")] public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);
			[DllImport("user32.dll")] public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags flags);
			[DllImport("user32.dll")] public static extern bool AnimateWindow(IntPtr hWnd, int time, AnimateWindowFlags flags);
			[DllImport("user32.dll")] public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
			[DllImport("user32.dll")] public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
			[DllImport("user32.dll")] public static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, MenuItemFlags uEnable);
			[DllImport("user32.dll")] public static extern bool DestroyIcon(IntPtr hIcon);
			[DllImport("user32.dll")] public static extern bool GetScrollInfo(IntPtr hWnd, int fnBar, ref SCROLLINFO lpsi);
			[DllImport("user32.dll", CharSet = CharSet.Auto)] public static extern nint OpenDesktop(string desktop, DesktopControlFlags flags, bool inherit, DesktopAccessFlags desiredAccess);
			[DllImport("user32.dll")] public static extern bool SwitchDesktop(nint hDesktop);
			[DllImport("user32.dll")] public static extern bool CloseDesktop(nint hDesktop);
			[DllImport("user32.dll", EntryPoint = "SystemParametersInfo")] public static extern bool SystemParametersInfo(SystemParametersInfoActions action, uint uiParam, ref uint pvParam, uint fWinIni);
		}
	}

	/// <summary>
	/// Message numbers are offsets from LVM_FIRST: LVM_GETITEM is 0x1000 + 75 = 0x104B. The +75 and
	/// +76 values are the wide-character item messages.
	/// </summary>
	public enum ListViewMessages : uint
	{
		LVM_FIRST = 0x1000,
		LVM_GETITEM = LVM_FIRST + 75,
		LVM_SETITEM = LVM_FIRST + 76,
		LVM_SETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 54,
		LVM_GETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 55,
		LVM_GETHEADER = LVM_FIRST + 31
	}

	[Flags]
	public enum ListViewItemMask : uint { LVIF_TEXT = 0x1, LVIF_IMAGE = 0x2, LVIF_PARAM = 0x4, LVIF_STATE = 0x8, LVIF_INDENT = 0x10 }

	/// <summary>
	/// Bits for LVM_SETEXTENDEDLISTVIEWSTYLE and LVM_GETEXTENDEDLISTVIEWSTYLE; they can be OR-ed
	/// together.
	/// </summary>
	[Flags]
	public enum ListViewExtendedStyles : int { LVS_EX_GRIDLINES = 0x1, LVS_EX_SUBITEMIMAGES = 0x2, LVS_EX_FULLROWSELECT = 0x20 }
}
