/*
 * Declares the managed view of a COM interface whose implementation lives in unmanaged code, so
 * every call here crosses into the COM object through a runtime callable wrapper and no managed
 * logic runs. Most members take a product code string as their first argument. Strings cross as
 * BSTRs, object arguments as VARIANTs, and returned interfaces come back wrapped as managed
 * objects.
 */
namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the interface identifier the runtime uses when a COM object is cast to this
    /// type; the cast issues QueryInterface and throws InvalidCastException if the object does not
    /// support it. Calls are bound to COM slots in declaration order, so reordering, inserting or
    /// removing members here would send calls to the wrong native methods.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1040), Guid("7CB2B661-B336-43D5-ADB4-1829F146F85F")]
    public interface IAgentEx4 : IAgentEx3
    {
        /// <summary>
        /// PreserveSig is not set, so a failing HRESULT from the COM side is thrown as an exception
        /// and the declared return value is the native out-value; a bool return is marshaled by
        /// default as a VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        bool HasMessages([In, MarshalAs(UnmanagedType.BStr)] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void DisplayMessages([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Messages GetMessages([In, MarshalAs(UnmanagedType.BStr)] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void SetMessageFilter([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] int nTypesAllowed);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void SetScheduleInterval([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] int nDays);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        int GetScheduleInterval([In, MarshalAs(UnmanagedType.BStr)] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void DisplayScheduledMessages([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        bool HasIntervalElapsed([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        bool IsConnected();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        bool CanConnect();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Register([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In, MarshalAs(UnmanagedType.BStr)] string ProductVersion);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void Unregister([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        bool AutoUpdate([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] bool bSilent = false, [In] int nOptions = 0, [In] int nExtraInfo = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void CancelAutoUpdate();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        void SetUserData([MarshalAs(UnmanagedType.BStr), In] string ProductCode, [MarshalAs(UnmanagedType.BStr), In] string key, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        string GetUserData([MarshalAs(UnmanagedType.BStr), In] string ProductCode, [In, MarshalAs(UnmanagedType.BStr)] string key);
        /// <summary>
        /// If the caller omits it, RunType.AppStart is filled in at the call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        void AppUpdate([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] DWUpdateServiceLib.RunType RunType = DWUpdateServiceLib.RunType.AppStart);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x18)]
        bool CheckVersion([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, int reserved);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        void AppView([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, [In] DWUpdateServiceLib.RunType RunType = DWUpdateServiceLib.RunType.AppStart, [In] int nExtraInfo = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1a)]
        void RegisterEx([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In, MarshalAs(UnmanagedType.BStr)] string ProductVersion, [MarshalAs(UnmanagedType.BStr), In] string Server);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        void SetHost([MarshalAs(UnmanagedType.BStr), In] string ProductCode, [MarshalAs(UnmanagedType.BStr), In] string HostURL);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        bool IsConnectedEx([MarshalAs(UnmanagedType.BStr)] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)]
        void AppViewEx([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, DWUpdateServiceLib.RunType nType, [MarshalAs(UnmanagedType.BStr)] string host, int nExtraInfo);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Updates EnumUpdates([In, MarshalAs(UnmanagedType.BStr)] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x20)]
        void ResetLastCheckPerformed([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        /// <summary>
        /// This accessor pair shares DispId 0x21, so together they form one property indexed by
        /// product code, read and written as a single dispatch member. C# cannot declare a property
        /// with a parameter, so it appears as separate get_ and set_ methods that must keep the
        /// same DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x21)]
        int get_UpdateMode([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x21)]
        void set_UpdateMode([MarshalAs(UnmanagedType.BStr), In] string ProductCode, [In] int bEnable);
        /// <summary>
        /// Paired with set_LanguageID under DispId 0x22 as another property indexed by product
        /// code; the value crosses as the LanguageCode enum.
        /// </summary>
        [DispId(0x22), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        DWUpdateServiceLib.LanguageCode get_LanguageID([MarshalAs(UnmanagedType.BStr)] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x22)]
        void set_LanguageID([MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] DWUpdateServiceLib.LanguageCode pVal);
        [DispId(0x23), MethodImpl(MethodImplOptions.InternalCall)]
        void AppViewEx2([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, DWUpdateServiceLib.RunType nType, [MarshalAs(UnmanagedType.BStr)] string host, int language, int nExtraInfo);
        /// <summary>
        /// Passing a managed object here hands the COM side a COM callable wrapper for it, so the
        /// object must implement ILauncher.
        /// </summary>
        [DispId(0x24), MethodImpl(MethodImplOptions.InternalCall)]
        void SetLauncherInterface([In, MarshalAs(UnmanagedType.Interface)] DWUpdateServiceLib.ILauncher pVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x25)]
        void IntializeEx([In] int reserved, [In, MarshalAs(UnmanagedType.BStr)] string inp);
        /// <summary>
        /// The result is a bare IUnknown with no declared type; the caller has to cast it to a
        /// specific COM interface, and that cast performs the QueryInterface.
        /// </summary>
        [DispId(0x26), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetServiceInterface([In] int reserved);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)]
        void RemoveMsgFromExceptionList([MarshalAs(UnmanagedType.BStr), In] string ProductCode, [In] int MsgID);
        [DispId(40), MethodImpl(MethodImplOptions.InternalCall)]
        void ClearMsgExceptionList([MarshalAs(UnmanagedType.BStr)] string ProductCode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x29)]
        [return: MarshalAs(UnmanagedType.Interface)]
        DWUpdateServiceLib.MsgExceptionList EnumMsgExceptionList([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2a)]
        DWUpdateServiceLib.ProductList EnumProducts([In] int bAll);
        /// <summary>
        /// Only a getter is declared under DispId 0x2b, so this indexed property can be read but
        /// not set through this interface.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x2b)]
        DWUpdateServiceLib.IScriptObject get_ScriptObject([MarshalAs(UnmanagedType.BStr), In] string productID);
        /// <summary>
        /// The argument is marshaled as a VARIANT whose type follows the managed value passed; for
        /// example, a string becomes a BSTR variant and an int a 4-byte integer variant.
        /// </summary>
        [DispId(0x2c), MethodImpl(MethodImplOptions.InternalCall)]
        void SetMsgCategoryFilter([MarshalAs(UnmanagedType.Struct), In] object categories);
        [DispId(0x2d), MethodImpl(MethodImplOptions.InternalCall)]
        void SetMsgTypeFilter([In] DWUpdateServiceLib.MessageType mtype);
        /// <summary>
        /// Value also crosses as a VARIANT built from its runtime type, while the other arguments
        /// are fixed to BSTRs and the TStage enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2e)]
        void LogTransaction([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In, MarshalAs(UnmanagedType.BStr)] string Group, [MarshalAs(UnmanagedType.BStr), In] string Action, [In] DWUpdateServiceLib.TStage Stage, [In, MarshalAs(UnmanagedType.Struct)] object Value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2f)]
        void UploadTransactionLog([MarshalAs(UnmanagedType.BStr), In] string ProductCode);
        /// <summary>
        /// IsTargeting defaults to false at the call site when omitted.
        /// </summary>
        [DispId(0x30), MethodImpl(MethodImplOptions.InternalCall)]
        void CollectDefaultProfileData([In, MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] bool IsTargeting = false);
    }
}
