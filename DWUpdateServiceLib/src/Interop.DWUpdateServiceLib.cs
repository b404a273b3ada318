/*
 * Declares the managed view of a COM interface, IAgentEx2, that extends IAgentEx and is imported
 * rather than implemented here. The attribute value 4160 combines the dual and dispatchable
 * type-library flags. Each method has no body: the runtime forwards the call to the native object,
 * turns a failing HRESULT into an exception, and marshals strings as BSTRs. Most calls are keyed
 * by a ProductCode string, so per-product settings such as schedule, filter, user data, update
 * mode and language live on the native side.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DWUpdateServiceLib {

	/// <summary>
	/// Members map to vtable slots in declaration order, so inserting, removing or reordering them
	/// would send calls to the wrong native method; DispIds must also match the type library, which
	/// is why they skip from 14 to 21 and from 29 to 31.
	/// </summary>
	[TypeLibType((short) 4160), Guid("528D0ED5-8E94-4E13-9453-31E221DAFCA4"), ComImport]
	public interface IAgentEx2 : IAgentEx {
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		bool HasMessages([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void DisplayMessages([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Messages GetMessages([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		void SetMessageFilter([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] int nTypesAllowed);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		void SetScheduleInterval([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] int nDays);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		int GetScheduleInterval([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		void DisplayScheduledMessages([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		bool HasIntervalElapsed([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
		bool IsConnected();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		bool CanConnect();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
		void Register([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In][MarshalAs(UnmanagedType.BStr)] string ProductVersion);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
		void Unregister([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		/// <summary>
		/// When a C# caller omits the trailing arguments, the compiler supplies false, 0 and 0 from
		/// the DefaultParameterValue attributes at the call site.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
		bool AutoUpdate([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In, Optional, DefaultParameterValue(false)] bool bSilent, [In, Optional, DefaultParameterValue(0)] int nOptions, [In, Optional, DefaultParameterValue(0)] int nExtraInfo);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
		void CancelAutoUpdate();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(21)]
		void SetUserData([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In][MarshalAs(UnmanagedType.BStr)] string key, [In][MarshalAs(UnmanagedType.BStr)] string Value);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetUserData([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In][MarshalAs(UnmanagedType.BStr)] string key);

		/// <summary>
		/// An omitted RunType becomes RunType.AppStart at the call site.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
		void AppUpdate([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In, Optional, DefaultParameterValue(RunType.AppStart)] RunType RunType);

		/// <summary>
		/// These strings have no explicit In attribute, but a BSTR passed by value is still
		/// marshaled only into the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(24)]
		bool CheckVersion([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, int reserved);

		/// <summary>
		/// Version takes no default, while RunType and nExtraInfo fall back to RunType.AppStart and
		/// 0 when a caller omits them.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(25)]
		void AppView([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, [Optional, DefaultParameterValue(RunType.AppStart), In] RunType RunType, [In, Optional, DefaultParameterValue(0)] int nExtraInfo);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(26)]
		void RegisterEx([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In][MarshalAs(UnmanagedType.BStr)] string ProductVersion, [In][MarshalAs(UnmanagedType.BStr)] string Server);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(27)]
		void SetHost([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In][MarshalAs(UnmanagedType.BStr)] string HostURL);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(28)]
		bool IsConnectedEx([MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(29)]
		void AppViewEx([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, RunType nType, [MarshalAs(UnmanagedType.BStr)] string host, int nExtraInfo);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(31)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Updates EnumUpdates([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(32)]
		void ResetLastCheckPerformed([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		/// <summary>
		/// SpecialName together with the shared DispId 33 makes this getter and the setter below
		/// one indexed property, UpdateMode, whose index is the ProductCode.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(33)]
		int get_UpdateMode([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(33)]
		void set_UpdateMode([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] int bEnable);

		/// <summary>
		/// This accessor pairs with set_LanguageID under DispId 34 as an indexed property keyed by
		/// ProductCode.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(34)]
		LanguageCode get_LanguageID([MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(34)]
		void set_LanguageID([MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] LanguageCode pVal);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(35)]
		void AppViewEx2([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, RunType nType, [MarshalAs(UnmanagedType.BStr)] string host, int language, int nExtraInfo);

		/// <summary>
		/// The managed ILauncher is handed to the native agent as a COM interface pointer, so the
		/// native side can call back into managed code through it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(36)]
		void SetLauncherInterface([In][MarshalAs(UnmanagedType.Interface)] ILauncher pVal);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(37)]
		void IntializeEx([In] int reserved, [In][MarshalAs(UnmanagedType.BStr)] string inp);

		/// <summary>
		/// The result comes back as a raw IUnknown in an object, so callers must cast it to the
		/// interface they need; an invalid cast throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(38)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetServiceInterface([In] int reserved);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(39)]
		void RemoveMsgFromExceptionList([In][MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] int MsgID);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(40)]
		void ClearMsgExceptionList([MarshalAs(UnmanagedType.BStr)] string ProductCode);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(41)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MsgExceptionList EnumMsgExceptionList([In][MarshalAs(UnmanagedType.BStr)] string ProductCode);

		/// <summary>
		/// Unlike most members, this call takes no ProductCode; bAll is an int flag rather than a
		/// bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(42)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ProductList EnumProducts([In] int bAll);
	}
}
