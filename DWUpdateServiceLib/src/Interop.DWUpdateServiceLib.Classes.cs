/*
 * Declares the managed COM interop surface of DWUpdateServiceLib, so .NET code can call a COM
 * update service through runtime-callable wrappers instead of managed implementations. Interfaces
 * and coclasses bind to their COM counterparts by GUID, and each method is an extern stub the
 * runtime forwards to the COM object. The wrapper marshals strings as BSTRs, object parameters as
 * VARIANTs and Array results as SAFEARRAYs, and it turns a failing HRESULT into a thrown
 * exception. Collection types expose DispId -4 with a custom marshaler, so foreach works over
 * them. The enums supply the integer codes passed to property, stage, language and message-type
 * parameters.
 */
namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The Guid is the interface ID the runtime uses in QueryInterface when a COM object is cast to
    /// IUpdateEx3, so it must equal the type library's value or the cast throws
    /// InvalidCastException. FDual with FDispatchable marks the interface as callable both through
    /// its vtable and through IDispatch.
    /// </summary>
    [ComImport()]
    [Guid("0390E79E-CC92-4F21-A816-913CB70CF365")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IUpdateEx3 : IUpdateEx2
    {
        /// <summary>
        /// Early-bound calls use vtable slots in declaration order, so members here must not be
        /// reordered. DispId is the member id used for late-bound IDispatch calls. The enum
        /// argument travels as a 32-bit integer, and the returned BSTR is copied into a managed
        /// string.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryValue([In()] UpdateProperty prop);
        /// <summary>
        /// Without PreserveSig, each call hides its HRESULT; a failure code surfaces as an
        /// exception rather than a return value.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelUpdate();
        /// <summary>
        /// A bool with no MarshalAs is marshaled as VARIANT_BOOL in COM signatures, and the
        /// returned value comes from the method's retval out parameter.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Download(bool bSilent);
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Execute();
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DownloadAndExecute();
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExecuteEx([MarshalAs(UnmanagedType.BStr)] string location);
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectandContinueDownloading();
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetErrorDescription(int LanguageID);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool DownloadEx(bool bSilent, [In()] bool bBackground, [In()] [MarshalAs(UnmanagedType.BStr)] string Destination);
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsNextUse();
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsSoftwareUpdate();
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsInfoUpdate();
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Complete([In()] bool bDeleteLocalFile);
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLauncherInterface([In()] [MarshalAs(UnmanagedType.Interface)] ILauncher pVal);
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddToExceptionList([In()] int attribute);
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetValue([In()] UpdateProperty prop, [In()] [MarshalAs(UnmanagedType.BStr)] string PropValue);
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        Array GetAuthenticationParameters();
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Authenticate([In()] [MarshalAs(UnmanagedType.Struct)] ref object saValues, [In(), Out()] [MarshalAs(UnmanagedType.Struct)] ref object bstrResponse);
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AutoAuthenticate();
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool ScheduleDownload();
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    /// <summary>
    /// Deriving from IEnumerable lets managed code use foreach on an IUpdates reference.
    /// </summary>
    [ComImport()]
    [Guid("B41D9DC0-86F7-4EFF-80A6-277DB7E4D3CF")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IUpdates : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enumerator id. The custom marshaler wraps the COM
        /// IEnumVARIANT in an IEnumerator, so items arrive as objects that must be cast. The new
        /// modifier hides IEnumerable.GetEnumerator, so calls through IUpdates use this marshaled
        /// version.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport()]
    [Guid("608287AF-1D91-4583-90B6-12C20650257E")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IUploadManager
    {
        /// <summary>
        /// All five arguments are input only and the method returns nothing; the caller learns of a
        /// failed upload only through the exception raised from the HRESULT.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UploadFile([In()] [MarshalAs(UnmanagedType.BStr)] string localfile, [In()] [MarshalAs(UnmanagedType.BStr)] string remotefile, [In()] bool bCompress, [In()] [MarshalAs(UnmanagedType.BStr)] string headers, [In()] bool bUsePut);
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    /// <summary>
    /// ClassInterface None stops the runtime from generating a class interface, so members are
    /// reached through the implemented interfaces. FCanCreate records that the type library marks
    /// this coclass creatable; new InstanceListClass() calls CoCreateInstance with this CLSID,
    /// which throws COMException if the class is not registered.
    /// </summary>
    [ComImport()]
    [Guid("E42CE23D-69F9-480A-A15F-BFF5E4D170C3")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class InstanceListClass : IInstanceList, InstanceList, IEnumerable
    {
        /// <summary>
        /// public virtual extern has no managed body; the runtime supplies the call into the COM
        /// object, as it does for every member of these classes.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ComImport()]
    [Guid("CFDF1D28-10CE-496C-9D76-9CF4CE73D8CE")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class InstrumentationMgrClass : IInstrumentationMgr6, InstrumentationMgr
    {
        /// <summary>
        /// Stage travels as a 32-bit integer. Value is marshaled as a VARIANT, so a boxed number, a
        /// bool or a string can be passed and arrives with its matching variant type.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void LogTransaction([In()] [MarshalAs(UnmanagedType.BStr)] string ProductCode, [In()] [MarshalAs(UnmanagedType.BStr)] string Group, [In()] [MarshalAs(UnmanagedType.BStr)] string Action, [In()] TStage Stage, [In()] [MarshalAs(UnmanagedType.Struct)] object Value);
        /// <summary>
        /// UploadTransactions takes only the product code; the other LogTransaction arguments play
        /// no part in the call.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UploadTransactions([In()] [MarshalAs(UnmanagedType.BStr)] string ProductCode);
    }
}

namespace DWUpdateServiceLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid attribute only records the enum's type library identity and has no effect on its
    /// member values.
    /// </summary>
    [Guid("2E267012-DABC-4CC2-9D85-1FFC8D916D89")]
    public enum LanguageCode
    {
        /// <summary>
        /// The values are Windows locale identifiers. No method shown takes this enum directly:
        /// GetErrorDescription and GetDownloadErrorDescription take int, so callers cast, for
        /// example (int)LanguageCode.English gives 1033.
        /// </summary>
        English = 1033,
        ChineseTraditional = 1028,
        ChineseSimplified = 2052,
        Danish = 1030,
        German = 1031,
        Dutch = 1043,
        FrenchFrance = 1036,
        FrenchCanada = 3084,
        PortugueseBrazil = 1046,
        PortuguesePortugal = 2070,
        Indonesian = 1057,
        Italian = 1040,
        Japanese = 1041,
        Korean = 1042,
        Norwegian = 1044,
        Russian = 1049,
        Swedish = 1053,
        Thai = 1054,
        Spanish = 1034,
        Turkish = 1055,
        Polish = 1045,
        Czech = 1029,
        Croatian = 1050,
        Hungarian = 1038,
        Finnish = 1035,
        Greek = 1032,
        /// <summary>
        /// Values are not in numeric order (SerbianCyrillic is 2074, after Greek at 1032), so code
        /// must not assume the declaration order follows the codes.
        /// </summary>
        SerbianCyrillic = 2074,
        Romanian = 1048,
        Slovak = 1051,
        Slovenian = 1060,
        Bulgarian = 1026,
        Basque = 1069,
        Catalan = 1027,
    }
}

namespace DWUpdateServiceLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// This coclass lacks FCanCreate in its type library flags, unlike InstanceListClass.
    /// </summary>
    [ComImport()]
    [Guid("000ED2CB-0858-48DC-9FF0-1B22A3D1E78F")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MessagePropertiesClass : IMessageProperties, MessageProperties
    {
        /// <summary>
        /// QueryValue and SetValue take the same UpdateProperty key, so a value written with
        /// SetValue is read back by passing that key to QueryValue.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string QueryValue([In()] UpdateProperty prop);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetValue([In()] UpdateProperty prop, [In()] [MarshalAs(UnmanagedType.BStr)] string PropValue);
    }
}

namespace DWUpdateServiceLib
{
    /// <summary>
    /// Each nonzero member is a distinct power of two, so members can be combined with bitwise OR
    /// and tested with AND. The enum has no Flags attribute, so ToString prints a combined value as
    /// a bare number.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// unknown has no bits set, so x.HasFlag(MessageType.unknown) is true for every x; test for
        /// it with == instead.
        /// </summary>
        unknown = 0,
        infoSoftwareUpdate = 1,
        infoProduct = 2,
        infoCompany = 4,
        infoPartner = 8,
        /// <summary>
        /// Example: infoSoftwareUpdate | autoSoftwareUpdate is 1 + 16 = 17, and (17 &amp; 16) != 0
        /// confirms the auto bit is set.
        /// </summary>
        autoSoftwareUpdate = 16,
        endInstallSoftwareUpdate = 32,
        installSoftwareUpdate = 64,
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    [ComImport()]
    [Guid("EAF58340-102E-4D4D-BAE2-298C654678AF")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MessagesClass : IMessages, Messages, IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    /// <summary>
    /// ComSourceInterfaces names the event source interface in a null-separated list that ends with
    /// a double null. The runtime pairs that list with _IMsgExceptionListEvents_Event to hook the
    /// COM connection point when a handler is added with +=.
    /// </summary>
    [ComImport()]
    [Guid("F15B12FF-0F47-495E-92F6-C7C7DB146447")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DWUpdateServiceLib._IMsgExceptionListEvents\0\0")]
    public class MsgExceptionListClass : IMsgExceptionList, MsgExceptionList, _IMsgExceptionListEvents_Event, IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// NotificationClass combines authentication, property access, download and execution in one
    /// coclass, and raises events through _INotificationEvents6.
    /// </summary>
    [ComImport()]
    [Guid("62CC66B1-690D-4FB0-A49C-82EF1E6C9A69")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DWUpdateServiceLib._INotificationEvents6\0\0")]
    public class NotificationClass : INotification6, Notification, _INotificationEvents6_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern Array GetAuthenticationParameters();
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Authenticate([In()] [MarshalAs(UnmanagedType.Struct)] ref object saValues, [In(), Out()] [MarshalAs(UnmanagedType.Struct)] ref object bstrResponse);
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AutoAuthenticate();
        /// <summary>
        /// GetProperty and SetProperty key values by NotificationProperty, passed as a 32-bit
        /// integer.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetProperty([In()] NotificationProperty prop);
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProperty([In()] NotificationProperty prop, [In()] [MarshalAs(UnmanagedType.BStr)] string PropValue);
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsNextUse();
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsUpdate();
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsMessage();
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Download([In()] bool bSilent, [In()] bool bBackground, [In()] [MarshalAs(UnmanagedType.BStr)] string Destination = "");
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DownloadAndExecute();
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsDownloadInProgress();
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelUpdate();
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetComplete([In()] bool bDeleteLocalFile);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetLauncherInterface([In()] [MarshalAs(UnmanagedType.Interface)] ILauncher pLauncher);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDownloadErrorDescription([In()] int LanguageID = 1033);
        /// <summary>
        /// Late-bound callers reach this member through DispId 50; early-bound callers reach it by
        /// the name as declared.
        /// </summary>
        [DispId(50)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool __ScheduleDownload();
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    [ComImport()]
    [Guid("7D587A72-FE03-4918-A45D-0BEDF4E83933")]
    [ClassInterface(ClassInterfaceType.None)]
    public class NotificationCollectionClass : INotificationCollection, NotificationCollection, IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The members run consecutively from 0 to 34, and each one is passed to GetProperty or
    /// SetProperty as a plain integer.
    /// </summary>
    [Guid("00A8E8CE-9040-469D-8279-B2FC2E76679B")]
    public enum NotificationProperty
    {
        NP_TITLE = 0,
        NP_DOWNLOAD_URL = 1,
        NP_PRODUCT_CODE = 2,
        NP_PRODUCT_VERSION = 3,
        NP_ID = 4,
        NP_PRODUCT_NAME = 5,
        NP_DOWNLOAD_SIZE = 6,
        NP_COMMAND_LINE = 7,
        NP_TARGETDIR = 8,
        NP_ADDITIONAL_INFO_URL = 9,
        NP_DESCRIPTION = 10,
        NP_CATEGORY = 11,
        NP_LOCAL_FILENAME = 12,
        NP_BASKET_PRIORITY = 13,
        NP_BASKETABLE = 14,
        NP_INSTALL_PACKAGE_TYPE = 15,
        NP_AUTHENTICATION_REQUIRED = 16,
        NP_INSTALL_INSTRUCTIONS = 17,
        NP_TYPE = 18,
        NP_AUTHENTICATION_QUESTION = 19,
        NP_AUTHENTICATION_NOT_ENTITLED_MSG = 20,
        NP_AUTHENTICATION_INFO_URL = 21,
        NP_CALLOUT_URL = 22,
        NP_SECURITY_TYPE = 23,
        NP_SECURITY_SIGNATURE = 24,
        NP_START_DATE = 25,
        NP_EXPIRE_DATE = 26,
        NP_NEW = 27,
        NP_HIDDEN = 28,
        NP_SECONDARY_URL = 29,
        NP_DOWNLOAD_TYPE = 30,
        NP_DBVERSION_ID = 31,
        NP_PRODUCT_DISPLAY_NAME = 32,
        NP_ELEVATION_REQUIRED = 33,
        /// <summary>
        /// A C# enum does no range check, so a cast such as (NotificationProperty)35 compiles and
        /// reaches the COM side unchanged.
        /// </summary>
        NP_SEVERITY = 34,
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    /// <summary>
    /// This coclass is creatable and, through _IProductListEvents_Event, lets managed handlers
    /// subscribe to the list's COM events.
    /// </summary>
    [ComImport()]
    [Guid("2A3522F6-4694-4E3E-9729-3268E6A8F3D3")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DWUpdateServiceLib._IProductListEvents\0\0")]
    public class ProductListClass : IProductList, ProductList, _IProductListEvents_Event, IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    /// <summary>
    /// This coclass lacks FCanCreate in its type library flags, while ProfileListClass below
    /// carries it.
    /// </summary>
    [ComImport()]
    [Guid("69E675F4-FC23-4770-8701-B7B425CE077E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProfileCollectionClass : IProfileCollection, ProfileCollection, IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;

    [ComImport()]
    [Guid("5A3622F6-3694-2E33-5729-7268E6A8F3D3")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProfileListClass : IProfileList, ProfileList, IEnumerable
    {
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}

namespace DWUpdateServiceLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// ProfileManagerClass edits profiles keyed by product code plus profile name, and it returns
    /// enumerations as ProfileList objects.
    /// </summary>
    [ComImport()]
    [Guid("037FB476-15E0-4ED1-B11A-E420B750B1A8")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProfileManagerClass : IProfileManager2, ProfileManager
    {
        /// <summary>
        /// The returned interface pointer is wrapped in a runtime-callable wrapper, so the caller
        /// gets a ProfileList it can enumerate with foreach.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ProfileList ProfileEnum([MarshalAs(UnmanagedType.BStr)] string ProductCode);
        /// <summary>
        /// These string parameters carry no In attribute but are passed by value, so the marshaler
        /// still sends them to the COM side without copying anything back.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProfileSetValue([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string ProfileName, [MarshalAs(UnmanagedType.BStr)] string propname, [MarshalAs(UnmanagedType.BStr)] string PropValue);
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProfileClearValue([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string ProfileName, [MarshalAs(UnmanagedType.BStr)] string propname);
        /// <summary>
        /// Flag travels as a plain 32-bit integer with no enum to constrain it.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProfileAdd([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string ProfileName, int Flag);
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProfileDelete([MarshalAs(UnmanagedType.BStr)] string ProductCode, [MarshalAs(UnmanagedType.BStr)] string ProfileName);
        /// <summary>
        /// SynchProfiles takes only the product code, so it is not limited to a single named
        /// profile.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SynchProfiles([MarshalAs(UnmanagedType.BStr)] string ProductCode);
    }
}
