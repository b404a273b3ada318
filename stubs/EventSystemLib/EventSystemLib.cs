// Stand-in for the EventSystemLib COM interop assembly (COM+ Event System, es.dll): IEventSystem,
// IEventSubscription and the EventSystem / EventSubcription coclasses. There is no COM+ Event System
// on this machine: creating either coclass fails as an unregistered COM class does (REGDB_E_CLASSNOTREG).
using System.Runtime.InteropServices;

namespace EventSystemLib
{
    public interface IEventSystem
    {
        void Store(string ProgID, object pInterface);
        void Remove(string ProgID, string QueryCriteria, out int errorIndex);
    }

    public interface IEventSubscription
    {
        string SubscriptionID { get; set; }
        string SubscriptionName { get; set; }
        string PublisherID { get; set; }
        string EventClassID { get; set; }
        string methodName { get; set; }
        object SubscriberInterface { get; set; }
    }

    public class EventSystem
    {
        public EventSystem()
        {
            throw new COMException("Class not registered: COM+ Event System", unchecked((int)0x80040154));
        }
    }

    public class EventSubcription
    {
        public EventSubcription()
        {
            throw new COMException("Class not registered: COM+ Event Subscription", unchecked((int)0x80040154));
        }
    }
}
