/*
 * Declares managed forms of the COM message-filter interface, with its call, pending and
 * server-call enums and the interface-info struct. These types let a .NET object answer incoming
 * calls and decide retries while an outgoing call waits.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyriRen.Interop
{
	public enum CALLTYPE : uint
	{
		/// <summary>
		/// Later members count up implicitly from 1, so CALLTYPE_ASYNC_CALLPENDING is 5.
		/// </summary>
		CALLTYPE_TOPLEVEL = 1U,
		CALLTYPE_NESTED,
		CALLTYPE_ASYNC,
		CALLTYPE_TOPLEVEL_CALLPENDING,
		CALLTYPE_ASYNC_CALLPENDING
	}

	/// <summary>
	/// Sequential layout with 4-byte packing lets the marshaler build the struct the native caller
	/// passes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct INTERFACEINFO
	{
		[MarshalAs(UnmanagedType.IUnknown)]
		public object punk;
		public Guid iid;
		public ushort wMethod;
	}

	public enum PENDINGMSG : uint
	{
		PENDINGMSG_CANCELCALL,
		PENDINGMSG_WAITNOPROCESS,
		PENDINGMSG_WAITDEFPROCESS
	}

	public enum PENDINGTYPE : uint
	{
		PENDINGTYPE_TOPLEVEL = 1U,
		PENDINGTYPE_NESTED
	}

	public enum SERVERCALL : uint
	{
		SERVERCALL_ISHANDLED,
		SERVERCALL_REJECTED,
		SERVERCALL_RETRYLATER
	}

	// ComMessageFilter.cs - Defines the COM message filter interface.
	[ComVisible(false), ComImport,
	Guid("00000016-0000-0000-C000-000000000046"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IComMessageFilter
	{
		/// <summary>
		/// PreserveSig returns the enum value as is instead of turning an HRESULT into an
		/// exception.
		/// </summary>
		[PreserveSig]
		SERVERCALL HandleInComingCall([In] CALLTYPE callType,
			[In] IntPtr htaskCaller,
			[In] uint dwTickCount,
			[MarshalAs(UnmanagedType.LPArray), In] INTERFACEINFO[] lpInterfaceInfo);

		[PreserveSig]
		int RetryRejectedCall([In] IntPtr htaskCallee,
			[In] uint dwTickCount,
			[In] SERVERCALL rejectType);

		[PreserveSig]
		PENDINGMSG MessagePending([In] IntPtr htaskCallee,
			[In] uint dwTickCount,
			[In] PENDINGTYPE pendingType);
	}
}
