/*
 * Declares a COM interface that managed code uses to drive a native agent. Nearly every call is
 * keyed by a product-code string, covering registration, connectivity checks, message scheduling
 * and display, update and view runs, per-product user data, and enumeration of updates, products
 * and message exception lists. No member has a body: the runtime marshals each call to the native
 * object, converting strings to BSTRs and interface pointers to runtime callable wrappers. No
 * method sets PreserveSig, so a failing HRESULT from the native side is thrown as an exception,
 * and each declared return type is the method's retval. The order of the members fixes their
 * vtable slots, and their DispId values fix their late-bound identities, so both must match the
 * native type library.
 */
namespace DWUpdateServiceLib {
    using System.Runtime.InteropServices;


    /// <summary>
    /// As TypeLibTypeFlags, 4160 is 4096 plus 64, that is FDispatchable and FDual, so the interface
    /// is reachable both through IDispatch and directly through its vtable. With no InterfaceType
    /// attribute the runtime also treats it as dual, so the slots declared here come after the
    /// seven of IUnknown and IDispatch. ComImport with this GUID makes a cast of a COM object to
    /// this type query for that IID, and the cast throws InvalidCastException if the object does
    /// not expose it.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute((short)4160)]
    [System.Runtime.InteropServices.GuidAttribute("DB3B4F4A-BB7A-491B-868E-2B97CD778734")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IAgentEx3 : DWUpdateServiceLib.IAgentEx2 {
        
        /// <summary>
        /// The bool return has no MarshalAs, so under COM interop it marshals as a two-byte
        /// VARIANT_BOOL. The same holds for every bool parameter and return in this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        bool HasMessages(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        /// <summary>
        /// ProductCode is sent as a BSTR that the marshaler allocates for the call and frees
        /// afterward, and a null string arrives on the native side as a null BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void DisplayMessages(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        /// <summary>
        /// The returned interface pointer is wrapped in a runtime callable wrapper, which holds a
        /// native reference until it is released or collected, and a null pointer comes back as
        /// null. The other members that return interfaces behave the same way.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        DWUpdateServiceLib.Messages GetMessages(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        /// <summary>
        /// The In attribute on a by-value int only documents direction, since the value is copied
        /// in either way. nTypesAllowed crosses as a plain 32-bit integer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void SetMessageFilter(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()] int nTypesAllowed);

        /// <summary>
        /// The managed side does not check nDays, so zero, negative or very large values go
        /// straight to the native implementation. GetScheduleInterval below reads the value back
        /// for the same ProductCode.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void SetScheduleInterval(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()] int nDays);

        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int GetScheduleInterval(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void DisplayScheduledMessages(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        [System.Runtime.InteropServices.DispIdAttribute(8)]
        bool HasIntervalElapsed(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        /// <summary>
        /// IsConnected and CanConnect take no product code, unlike IsConnectedEx at DispId 28.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        bool IsConnected();

        [System.Runtime.InteropServices.DispIdAttribute(10)]
        bool CanConnect();

        /// <summary>
        /// RegisterEx at DispId 26 takes the same two strings plus a Server string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void Register(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductVersion);

        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void Unregister(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        /// <summary>
        /// These defaults are C# optional values compiled into each call site, so a caller that
        /// omits them sends false, 0 and 0. Changing a default here only affects callers once they
        /// are recompiled.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        bool AutoUpdate(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()] bool bSilent = false, 
                    [System.Runtime.InteropServices.InAttribute()] int nOptions = 0, 
                    [System.Runtime.InteropServices.InAttribute()] int nExtraInfo = 0);

        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void CancelAutoUpdate();

        /// <summary>
        /// DispIds jump from 14 to 21 here. Late-bound callers invoke members by these numbers, so
        /// the values must stay as the type library defines them and must not be renumbered to
        /// close the gap.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        void SetUserData(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string key, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string Value);

        /// <summary>
        /// The marshaler copies the returned BSTR into a managed string and then frees it; a null
        /// BSTR comes back as null. The key pairs with the one passed to SetUserData for the same
        /// ProductCode.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        string GetUserData(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string key);

        /// <summary>
        /// RunType.AppStart is a compile-time default like those on AutoUpdate, so it is baked into
        /// callers that omit the argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        void AppUpdate(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()] DWUpdateServiceLib.RunType RunType = DWUpdateServiceLib.RunType.AppStart);

        /// <summary>
        /// These parameters carry no In attribute, but by-value strings and ints marshal into the
        /// call either way, so they behave like the attributed ones elsewhere. reserved is passed
        /// straight through.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        bool CheckVersion(
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Version, 
                    int reserved);

        /// <summary>
        /// Version lacks the In attribute that its neighbours have, which does not change how a
        /// by-value string is marshaled.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        void AppView(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Version, 
                    [System.Runtime.InteropServices.InAttribute()] DWUpdateServiceLib.RunType RunType = DWUpdateServiceLib.RunType.AppStart, 
                    [System.Runtime.InteropServices.InAttribute()] int nExtraInfo = 0);

        [System.Runtime.InteropServices.DispIdAttribute(26)]
        void RegisterEx(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductVersion, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Server);

        /// <summary>
        /// HostURL is passed through as a BSTR without any managed-side check of its format.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        void SetHost(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string HostURL);

        [System.Runtime.InteropServices.DispIdAttribute(28)]
        bool IsConnectedEx(
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        /// <summary>
        /// AppViewEx has no defaults, so every argument must be given, and host sits between nType
        /// and nExtraInfo, unlike in AppView.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        void AppViewEx(
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Version, 
                    DWUpdateServiceLib.RunType nType, 
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string host, int nExtraInfo);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        DWUpdateServiceLib.Updates EnumUpdates(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        [System.Runtime.InteropServices.DispIdAttribute(32)]
        void ResetLastCheckPerformed(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string ProductCode);

        /// <summary>
        /// The get_ and set_ pairs share one DispId because together they form a parameterized COM
        /// property, which C# can only express as separate methods. IDispatch tells the two apart
        /// by invoke kind, property get versus property put, not by the number.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        int get_UpdateMode(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        /// <summary>
        /// bEnable is an int rather than a bool, so it crosses as a 32-bit integer and not as a
        /// VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        void set_UpdateMode(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()] int bEnable);

        /// <summary>
        /// LanguageCode marshals as its underlying integer, so a native value that has no named
        /// member still arrives as that number cast to the enum.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        DWUpdateServiceLib.LanguageCode get_LanguageID(
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        [System.Runtime.InteropServices.DispIdAttribute(34)]
        void set_LanguageID(
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()]
                    DWUpdateServiceLib.LanguageCode pVal);

        /// <summary>
        /// AppViewEx2 takes language as a plain int, not as the LanguageCode enum that
        /// get_LanguageID and set_LanguageID use.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        void AppViewEx2(
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Version, 
                    DWUpdateServiceLib.RunType nType, 
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string host, 
                    int language, 
                    int nExtraInfo);

        /// <summary>
        /// If pVal is a managed object, the runtime hands the native side a COM callable wrapper.
        /// That keeps the managed object alive for as long as the native side holds a reference to
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        void SetLauncherInterface(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
                    DWUpdateServiceLib.ILauncher pVal);

        /// <summary>
        /// The name IntializeEx must stay spelled as declared, because early-bound calls go by
        /// vtable slot and late-bound calls go by DispId 37.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        void IntializeEx(
                    [System.Runtime.InteropServices.InAttribute()] int reserved, 
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string inp);

        /// <summary>
        /// The result comes back as an untyped IUnknown wrapper. Casting it to a ComImport
        /// interface makes the runtime issue QueryInterface, and the cast throws if that interface
        /// is not supported.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        object GetServiceInterface(
                    [System.Runtime.InteropServices.InAttribute()] int reserved);

        /// <summary>
        /// RemoveMsgFromExceptionList, ClearMsgExceptionList and EnumMsgExceptionList all act on
        /// the exception list held for one ProductCode.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        void RemoveMsgFromExceptionList(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode, 
                    [System.Runtime.InteropServices.InAttribute()] int MsgID);

        [System.Runtime.InteropServices.DispIdAttribute(40)]
        void ClearMsgExceptionList(
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ProductCode);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        DWUpdateServiceLib.MsgExceptionList EnumMsgExceptionList(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string ProductCode);

        /// <summary>
        /// bAll is an int flag passed straight through, not a bool, so it crosses as a 32-bit
        /// integer.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        DWUpdateServiceLib.ProductList EnumProducts(
                    [System.Runtime.InteropServices.InAttribute()] int bAll);

        /// <summary>
        /// get_ScriptObject is declared as a method at DispId 43 with no matching setter, and its
        /// key parameter is named productID rather than ProductCode.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        DWUpdateServiceLib.IScriptObject get_ScriptObject(
                    [System.Runtime.InteropServices.InAttribute()]
                    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
                    string productID);
    }
}
