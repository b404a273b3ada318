// Stand-in for the interfaces and enums of the DWUpdateServiceLib COM interop assembly (the auto-update
// agent's type library) that the part's own declarations name but that are not in the part: base
// interfaces, coclass interfaces with their default and event interfaces, and enums. Nothing calls
// them, so they carry no members beyond the one enum member used in default arguments.
namespace DWUpdateServiceLib
{
    public interface IAgentEx { }
    public interface IAgentEx5 : IAgentEx4 { }
    public interface IUpdateEx2 { }
    public interface Updates : IUpdates { }
    public interface ILauncher { }
    public interface IScriptObject { }

    public interface IInstanceList { }
    public interface InstanceList : IInstanceList { }
    public interface IInstrumentationMgr6 { }
    public interface InstrumentationMgr : IInstrumentationMgr6 { }
    public interface IMessageProperties { }
    public interface MessageProperties : IMessageProperties { }
    public interface IMessages { }
    public interface Messages : IMessages { }
    public interface IMsgExceptionList { }
    public interface MsgExceptionList : IMsgExceptionList { }
    public interface _IMsgExceptionListEvents_Event { }
    public interface INotification6 { }
    public interface Notification : INotification6 { }
    public interface _INotificationEvents6_Event { }
    public interface INotificationCollection { }
    public interface NotificationCollection : INotificationCollection { }
    public interface IProductList { }
    public interface ProductList : IProductList { }
    public interface _IProductListEvents_Event { }
    public interface IProfileCollection { }
    public interface ProfileCollection : IProfileCollection { }
    public interface IProfileList { }
    public interface ProfileList : IProfileList { }
    public interface IProfileManager2 { }
    public interface ProfileManager : IProfileManager2 { }

    public enum RunType { AppStart }
    public enum UpdateProperty { }
    public enum TStage { }
    public enum ConsumedNotificationProperty { }
}
