using System;
using SyriRen.Evrotec.Utilities;
using SensEvents;
using EventSystemLib;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using G = SyriRen.Evrotec.G;

namespace SyriRen.Interop
{
	/// <summary>
	/// COM implementation of the SensLogon2 event subscriber
	/// </summary>
	[Guid("73B3E2C7-7264-45e4-A7BF-45840AE5D4EC")]
	[ClassInterface(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SensLogon2 : ISensLogon2
	{
        private const string SubscriberId_Logon2_Logon = "{7C5289E6-B070-4009-BDEA-C7B270CF6B9B}";
        private const string SubscriberId_Logon2_Logoff = "{3F45416B-A2BA-4113-BC66-C3DAF7FFCC17}";
        private const string SubscriberId_Logon2_SessionDisconnect = "{BC28D77B-A767-4b57-B034-F627C17A2E99}";
        private const string SubscriberId_Logon2_SessionReconnect = "{AC2C2F72-2CF3-4682-97A9-72FB7F01DEE8}";
        private const string SubscriberId_Logon2_PostShell = "{FFFEF6F4-BA5F-4568-B284-635956F8A860}";

        private const string MethodName_Logon2_Logon = "Logon";
        private const string MethodName_Logon2_Logoff = "Logoff";
        private const string MethodName_Logon2_SessionDisconnect = "SessionDisconnect";
        private const string MethodName_Logon2_SessionReconnect = "SessionReconnect";
        private const string MethodName_Logon2_PostShell = "PostShell";

        private bool m_disposed;

        /// <summary>
        /// Events that trigger when an event handler is added or removed from any of
        /// the SENS events. Note that the events are a fully synchronized COM event
        /// handler
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event SensLogon2EventHandler OnLogon;
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event SensLogon2EventHandler OnLogoff;
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event SensLogon2EventHandler OnSessionDisconnect;
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event SensLogon2EventHandler OnSessionReconnect;
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event SensLogon2EventHandler OnPostShell;

        /// <summary>
        /// SENS ISensLogon2 EventArgs
        /// </summary>
        public class SensLogon2EventArgs : EventArgs
        {
            protected string m_userName;
            protected uint m_sessionId;

            public SensLogon2EventArgs(string userName, uint sessionId)
            {
                m_userName = userName;
                m_sessionId = sessionId;
            }

            public string UserName
            {
                get { return m_userName; }
            }

            public uint SessionId
            {
                get { return m_sessionId; }
            }
        }

        /// <summary>
        /// EventHandler delegate for the events fired by ISensLogon2
        /// </summary>
        public delegate void SensLogon2EventHandler(Object sender, SensLogon2EventArgs e);

        public SensLogon2()
        {
        }

        private EventSystemLib.IEventSystem m_eventSystem;

		/// <summary>
		/// The Dispose method is used to unsubscribe from the SENS events and clean
		/// up our references to the COM+ EventSystem
		/// </summary>
		public void Dispose()
		{
			if(m_disposed == false) 
			{
                if (m_eventSystem != null)
                {
                    UnsubscribeFromEvents();
                }
            }
            m_disposed = true;

            GC.SuppressFinalize(this);
        }

		/// <summary>
		///  Put the finalizer in just in case the COM object is released before Dispose
		///  is called
		/// </summary>
		~SensLogon2()
		{
			if(m_disposed == false) Dispose();
		}

		public void SubscribeToEvents()
		{
            m_eventSystem = (IEventSystem)new EventSystem();
            if (m_eventSystem != null)
            {
                SubscribeToLogon2Event(SubscriberId_Logon2_Logon, MethodName_Logon2_Logon);
                SubscribeToLogon2Event(SubscriberId_Logon2_Logoff, MethodName_Logon2_Logoff);
                SubscribeToLogon2Event(SubscriberId_Logon2_SessionDisconnect, MethodName_Logon2_SessionDisconnect);
                SubscribeToLogon2Event(SubscriberId_Logon2_SessionReconnect, MethodName_Logon2_SessionReconnect);
                SubscribeToLogon2Event(SubscriberId_Logon2_PostShell, MethodName_Logon2_PostShell);
            }
		}

		public void UnsubscribeFromEvents()
		{
			if(m_eventSystem != null) 
			{
                UnsubscribeFromLogonEvent(SubscriberId_Logon2_Logon);
                UnsubscribeFromLogonEvent(SubscriberId_Logon2_Logoff);
                UnsubscribeFromLogonEvent(SubscriberId_Logon2_SessionDisconnect);
                UnsubscribeFromLogonEvent(SubscriberId_Logon2_SessionReconnect);
                UnsubscribeFromLogonEvent(SubscriberId_Logon2_PostShell);

                //Release the Event System object since COM+'s event system is not free
                //threaded and will deadlock in certain circumstances if we don't
                //explicitly release it
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_eventSystem);
			}

			m_eventSystem = null;
		}

		private void SubscribeToLogon2Event(string id, string method)
		{
			IEventSubscription eventSubscription = new EventSubcription() as IEventSubscription;
			if(eventSubscription != null)
			{
                eventSubscription.PublisherID = "{5FEE1BD6-5B9B-11D1-8DD2-00AA004ABD5E}";
                eventSubscription.EventClassID = "{D5978650-5B9F-11D1-8DD2-00AA004ABD5E}";
                eventSubscription.SubscriptionID = id;
                eventSubscription.SubscriptionName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Subscription to SENS {0} event", method);
                eventSubscription.methodName = method;
                eventSubscription.SubscriberInterface = (System.Object)this;

				m_eventSystem.Store("EventSystem.EventSubscription", eventSubscription);
			}
		}

		public void UnsubscribeFromLogonEvent(string id)
		{
			int matchingEventCount = 0;

            m_eventSystem.Remove("EventSystem.EventSubscription", string.Format(System.Globalization.CultureInfo.InvariantCulture, "SubscriptionID={0}", id), out matchingEventCount);
        }

        /// <summary>
        /// Handler methods for the event triggered within the service.
        /// These methods wrap the user's event and send it back to the client
        /// that subscribed to it, or multiple clients if they've subscribed.
        /// It's important that this happens using a copy of event handler delegate
        /// rather than the actual class member, otherwise the list of event subscribers
        /// can get put into a bad state
        /// </summary>
        #region SensLogon2 Event Handlers

        public void Logon(string bstrUserName, uint dwSessionId)
        {
            EventHelper.FireEventAsync(OnLogon, this, new SensLogon2EventArgs(bstrUserName, dwSessionId), G.EvrotecEventLog);
        }

        public void Logoff(string bstrUserName, uint dwSessionId)
        {
            EventHelper.FireEventAsync(OnLogoff, this, new SensLogon2EventArgs(bstrUserName, dwSessionId), G.EvrotecEventLog);
        }

        public void SessionDisconnect(string bstrUserName, uint dwSessionId)
        {
            EventHelper.FireEventAsync(OnSessionDisconnect, this, new SensLogon2EventArgs(bstrUserName, dwSessionId), G.EvrotecEventLog);
        }

        public void SessionReconnect(string bstrUserName, uint dwSessionId)
        {
            EventHelper.FireEventAsync(OnSessionReconnect, this, new SensLogon2EventArgs(bstrUserName, dwSessionId), G.EvrotecEventLog);
        }

        public void PostShell(string bstrUserName, uint dwSessionId)
        {
            EventHelper.FireEventAsync(OnPostShell, this, new SensLogon2EventArgs(bstrUserName, dwSessionId), G.EvrotecEventLog);
        }

        #endregion
    }
}
