/*
 * Declares managed views of COM interfaces that are implemented outside this assembly. They let
 * .NET callers reach an agent object, its content handlers and its notification objects through
 * runtime callable wrappers. Each interface is marked ComImport with a fixed GUID, so the runtime
 * queries the COM object for that interface ID and implements none of them itself. Every call goes
 * through the COM marshaler: strings become BSTRs, object parameters tagged Struct become
 * VARIANTs, and a failing HRESULT is raised as an exception because no method uses PreserveSig.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DWUpdateServiceLib
{
    /// <summary>
    /// TypeLibType 4160 is FDispatchable plus FDual in TypeLibTypeFlags. With no InterfaceType
    /// attribute, the interface defaults to dual, so managed calls go through vtable slots in
    /// declaration order, while DispIds serve late-bound IDispatch callers.
    /// </summary>
    [ComImport]
    [TypeLibType(4160)]
    [Guid("27D83478-2293-425C-AF3B-10E6F3B857CC")]
    public interface IConsumedNotificationCollection : IEnumerable
    {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. The custom marshaler wraps the returned IEnumVARIANT as an
        /// IEnumerator, which is what lets foreach walk the collection. The new modifier hides
        /// IEnumerable.GetEnumerator so this COM slot is the one invoked.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImport]
    [TypeLibType(4160)]
    [Guid("B2E4EE48-D528-4D81-A0BD-F794648CAA63")]
    public interface IContentHandler
    {
        [DispId(1)]
        int GetHandlerAttributes();

        /// <summary>
        /// The message object is passed in only. The bool marshals as VARIANT_BOOL, the COM interop
        /// default for interface methods, not as a 4-byte Win32 BOOL.
        /// </summary>
        [DispId(2)]
        void Download([MarshalAs(UnmanagedType.Interface)] [In] MessageProperties pMessage, int langid, bool bSilent);

        [DispId(3)]
        void Execute([MarshalAs(UnmanagedType.Interface)] [In] MessageProperties pMessage, int langid, bool bSilent);
    }

    /// <summary>
    /// A derived ComImport interface gets vtable slots only for members declared in its own body,
    /// not for those it inherits. Inserting, removing or reordering a method here shifts every
    /// later slot and makes calls land on the wrong native function.
    /// </summary>
    [ComImport]
    [Guid("E51CEFD0-9869-4D42-A48D-818FC810F599")]
    [TypeLibType(4160)]
    public interface IAgentEx6 : IAgentEx5
    {
        /// <summary>
        /// The result is read from the method's retval VARIANT_BOOL. A failing HRESULT surfaces as
        /// an exception, so false always means a successful call that answered no.
        /// </summary>
        [DispId(1)]
        bool HasMessages([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(2)]
        void DisplayMessages([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Messages GetMessages([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(4)]
        void SetMessageFilter([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [In] int nTypesAllowed);

        [DispId(5)]
        void SetScheduleInterval([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [In] int nDays);

        [DispId(6)]
        int GetScheduleInterval([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(7)]
        void DisplayScheduledMessages([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(8)]
        bool HasIntervalElapsed([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(9)]
        bool IsConnected();

        [DispId(10)]
        bool CanConnect();

        [DispId(11)]
        void Register([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string ProductVersion);

        [DispId(12)]
        void Unregister([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        /// <summary>
        /// The default values are stored as metadata and filled in by the C# compiler at each call
        /// site. For example, AutoUpdate(code) sends bSilent false, nOptions 0 and nExtraInfo 0 to
        /// the COM object.
        /// </summary>
        [DispId(13)]
        bool AutoUpdate([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [In] bool bSilent = false, [In] int nOptions = 0, [In] int nExtraInfo = 0);

        [DispId(14)]
        void CancelAutoUpdate();

        [DispId(21)]
        void SetUserData([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string key, [MarshalAs(UnmanagedType.BStr)] [In] string Value);

        [DispId(22)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUserData([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string key);

        [DispId(23)]
        void AppUpdate([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [In] RunType RunType = RunType.AppStart);

        [DispId(24)]
        bool CheckVersion([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, int reserved);

        [DispId(25)]
        void AppView([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, [In] RunType RunType = RunType.AppStart, [In] int nExtraInfo = 0);

        [DispId(26)]
        void RegisterEx([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string ProductVersion, [MarshalAs(UnmanagedType.BStr)] [In] string Server);

        [DispId(27)]
        void SetHost([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string HostURL);

        [DispId(28)]
        bool IsConnectedEx([MarshalAs(UnmanagedType.BStr)] string ProductCode);

        [DispId(29)]
        void AppViewEx([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, RunType nType, [MarshalAs(UnmanagedType.BStr)] string host, int nExtraInfo);

        [DispId(31)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Updates EnumUpdates([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(32)]
        void ResetLastCheckPerformed([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        /// <summary>
        /// C# cannot declare a property that takes a parameter, so this indexed COM property is
        /// exposed as a get_/set_ method pair that shares DispId 33. Both accessors must keep that
        /// same DispId for late-bound property get and put to work.
        /// </summary>
        [DispId(33)]
        [SpecialName]
        int get_UpdateMode([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(33)]
        [SpecialName]
        void set_UpdateMode([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [In] int bEnable);

        /// <summary>
        /// Same pattern as UpdateMode: DispId 34 is one indexed property keyed by product code,
        /// read and written through this pair.
        /// </summary>
        [DispId(34)]
        [SpecialName]
        LanguageCode get_LanguageID([MarshalAs(UnmanagedType.BStr)] string ProductCode);

        [DispId(34)]
        [SpecialName]
        void set_LanguageID([MarshalAs(UnmanagedType.BStr)] string ProductCode, [In] LanguageCode pVal);

        [DispId(35)]
        void AppViewEx2([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string Version, RunType nType, [MarshalAs(UnmanagedType.BStr)] string host, int language, int nExtraInfo);

        [DispId(36)]
        void SetLauncherInterface([MarshalAs(UnmanagedType.Interface)] [In] ILauncher pVal);

        [DispId(37)]
        void IntializeEx([In] int reserved, [MarshalAs(UnmanagedType.BStr)] [In] string inp);

        /// <summary>
        /// The result is returned as a raw IUnknown, so callers must cast it to the interface they
        /// expect. That cast performs a QueryInterface, which throws InvalidCastException if the
        /// object does not support the interface.
        /// </summary>
        [DispId(38)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetServiceInterface([In] int reserved);

        [DispId(39)]
        void RemoveMsgFromExceptionList([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [In] int MsgID);

        [DispId(40)]
        void ClearMsgExceptionList([MarshalAs(UnmanagedType.BStr)] string ProductCode);

        [DispId(41)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MsgExceptionList EnumMsgExceptionList([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(42)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ProductList EnumProducts([In] int bAll);

        [DispId(43)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScriptObject get_ScriptObject([MarshalAs(UnmanagedType.BStr)] [In] string productID);

        /// <summary>
        /// The parameter marshals as a VARIANT, so any value the marshaler can convert may be
        /// passed; for example, a managed array becomes a SAFEARRAY inside the VARIANT.
        /// </summary>
        [DispId(44)]
        void SetMsgCategoryFilter([MarshalAs(UnmanagedType.Struct)] [In] object categories);

        [DispId(45)]
        void SetMsgTypeFilter([In] MessageType mtype);

        [DispId(46)]
        void LogTransaction([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string Group, [MarshalAs(UnmanagedType.BStr)] [In] string Action, [In] TStage Stage, [MarshalAs(UnmanagedType.Struct)] [In] object Value);

        [DispId(47)]
        void UploadTransactionLog([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(48)]
        void CollectDefaultProfileData([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [In] bool IsTargeting = false);

        [DispId(50)]
        void SetActiveInstance([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string Instance);

        [DispId(51)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InstanceList EnumInstances([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(52)]
        void RegisterEx3([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string Version, [MarshalAs(UnmanagedType.BStr)] [In] string Instance);

        [DispId(53)]
        void UnRegisterEx([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode, [MarshalAs(UnmanagedType.BStr)] [In] string Instance);

        [DispId(54)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetProfileManagerInterface();

        [DispId(55)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [SpecialName]
        object get_ScriptObjectEx([MarshalAs(UnmanagedType.BStr)] [In] string productID);

        /// <summary>
        /// A ref object parameter marshals as a VARIANT pointer, so the callee may read and replace
        /// the value. After the call, the caller's variable holds whatever VARIANT the callee left
        /// there.
        /// </summary>
        [DispId(56)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Updates EnumUpdatesBatch([MarshalAs(UnmanagedType.Struct)] [In] ref object saProductCodes, [In] bool bIncludeMsgExceptions);

        /// <summary>
        /// The marshaler copies the returned BSTR into a managed string and then frees the BSTR, so
        /// the caller owns no native memory.
        /// </summary>
        [DispId(57)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetHost([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);

        [DispId(58)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Updates EnumHistory([MarshalAs(UnmanagedType.BStr)] [In] string saProductCode);

        [DispId(59)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NSVersion([MarshalAs(UnmanagedType.BStr)] [In] string ProductCode);
    }

    /// <summary>
    /// Declares the same two operations as IAgentEx6 under a separate interface ID, so a caller
    /// reaches them only after casting the object to this interface.
    /// </summary>
    [ComImport]
    [Guid("F32DEFD0-9869-4D42-A48D-818FC810F599")]
    [TypeLibType(4160)]
    public interface IAgentExEx
    {
        /// <summary>
        /// Unlike IAgentEx6.EnumUpdatesBatch, this version returns nothing and uses DispId 1. Which
        /// behaviour runs depends on the interface the caller casts to.
        /// </summary>
        [DispId(1)]
        void EnumUpdatesBatch([MarshalAs(UnmanagedType.Struct)] [In] ref object saProductCodes, [In] bool bIncludeMsgExceptions);

        [DispId(2)]
        void IntializeEx(int reserved, [MarshalAs(UnmanagedType.BStr)] string inparam);
    }

    [ComImport]
    [TypeLibType(4160)]
    [Guid("C2044ADE-C0AB-439A-A1C2-9DB99A9A55DF")]
    public interface IConsumedNotification6
    {
        /// <summary>
        /// The returned BSTR is converted to a managed string and freed by the marshaler. The
        /// property to read is chosen by the enum value passed in.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProperty([In] ConsumedNotificationProperty prop);
    }
}
