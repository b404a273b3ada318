using System;
using SyriRen.Evrotec.Utilities;
using SensEvents;
using EventSystemLib;
using G = SyriRen.Evrotec.G;

namespace SyriRen.Interop
{
    /// <summary>
    /// COM implementation of the SensLogon event subscriber
    /// </summary>
    [System.Runtime.InteropServices.Guid("E59BA705-BC6B-49bd-A375-50127BE007F3")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SensLogon : ISensLogon
    {
        private const string SubscriberId_Logon_Logon = "{8CB54D4A-D070-495f-B20E-D50F1818C884}";
        private const string SubscriberId_Logon_Logoff = "{D5D4F188-6923-4e53-B222-1AE3CCCCF7B4}";
        private const string SubscriberId_Logon_StartShell = "{90A4FBCA-328D-4d40-8DE4-63BA46F38945}";
        private const string SubscriberId_Logon_DisplayLock = "{6665A42B-5E70-4c29-9C56-6E2A6D9690FA}";
        private const string SubscriberId_Logon_DisplayUnlock = "{E94FDBE4-86C3-4643-A269-BE6D0294A6A5}";
        private const string SubscriberId_Logon_StartScreenSaver = "{0FFE8284-5D0A-43c0-B36E-9A92568915EC}";
        private const string SubscriberId_Logon_StopScreenSaver = "{E4F0942B-154F-444c-B315-06FE4A6D517D}";

        private const string MethodName_Logon_Logon = "Logon";
        private const string MethodName_Logon_Logoff = "Logoff";
        private const string MethodName_Logon_StartShell = "StartShell";
        private const string MethodName_Logon_DisplayLock = "DisplayLock";
        private const string MethodName_Logon_DisplayUnlock = "DisplayUnlock";
        private const string MethodName_Logon_StartScreenSaver = "StartScreenSaver";
        private const string MethodName_Logon_StopScreenSaver = "StopScreenSaver";

        private bool m_disposed;

        /// <summary>
        /// Events that trigger when an event handler is added or removed from any of
        /// the SENS events. Note that the events are a fully synchronized COM event
        /// handler
        /// </summary>
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event SensLogonEventHandler OnLogon;
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event SensLogonEventHandler OnLogoff;
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event SensLogonEventHandler OnStartShell;
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event SensLogonEventHandler OnDisplayLock;
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event SensLogonEventHandler OnDisplayUnlock;
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event SensLogonEventHandler OnStartScreenSaver;
        [method: System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public event SensLogonEventHandler OnStopScreenSaver;

        /// <summary>
        /// SENS ISensLogon EventArgs
        /// </summary>
        public class SensLogonEventArgs : EventArgs
        {
            protected string m_userName;

            public SensLogonEventArgs(string userName)
            {
                m_userName = userName;
            }

            public string UserName
            {
                get { return m_userName; }
            }
        }

        /// <summary>
        /// EventHandler delegate for the events fired by ISensLogon
        /// </summary>
        public delegate void SensLogonEventHandler(Object sender, SensLogonEventArgs e);

        public SensLogon()
        {
        }

        private EventSystemLib.IEventSystem m_eventSystem;

        /// <summary>
        /// The Dispose method is used to unsubscribe from the SENS events and clean
        /// up our references to the COM+ EventSystem
        /// </summary>
        public void Dispose()
        {
            if (m_disposed == false)
            {
                if (m_eventSystem != null)
                {
                    try
                    {
                        UnsubscribeFromEvents();
                    }
                    catch (Exception)
                    {
                    }
                    m_eventSystem = null;
                }
            }
            m_disposed = true;

            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///  Put the finalizer in just in case the COM object is released before Dispose
        ///  is called
        /// </summary>
        ~SensLogon()
        {
            if (m_disposed == false) Dispose();
        }

        public void SubscribeToEvents()
        {
            m_eventSystem = (IEventSystem)new EventSystem();
            if (m_eventSystem != null)
            {
                SubscribeToLogonEvent(SubscriberId_Logon_Logon, MethodName_Logon_Logon);
                SubscribeToLogonEvent(SubscriberId_Logon_Logoff, MethodName_Logon_Logoff);
                SubscribeToLogonEvent(SubscriberId_Logon_StartShell, MethodName_Logon_StartShell);
                SubscribeToLogonEvent(SubscriberId_Logon_DisplayLock, MethodName_Logon_DisplayLock);
                SubscribeToLogonEvent(SubscriberId_Logon_DisplayUnlock, MethodName_Logon_DisplayUnlock);
                SubscribeToLogonEvent(SubscriberId_Logon_StartScreenSaver, MethodName_Logon_StartScreenSaver);
                SubscribeToLogonEvent(SubscriberId_Logon_StopScreenSaver, MethodName_Logon_StopScreenSaver);
            }
        }

        public void UnsubscribeFromEvents()
        {
            if (m_eventSystem != null)
            {
                UnsubscribeFromLogonEvent(SubscriberId_Logon_Logon);
                UnsubscribeFromLogonEvent(SubscriberId_Logon_Logoff);
                UnsubscribeFromLogonEvent(SubscriberId_Logon_StartShell);
                UnsubscribeFromLogonEvent(SubscriberId_Logon_DisplayLock);
                UnsubscribeFromLogonEvent(SubscriberId_Logon_DisplayUnlock);
                UnsubscribeFromLogonEvent(SubscriberId_Logon_StartScreenSaver);
                UnsubscribeFromLogonEvent(SubscriberId_Logon_StopScreenSaver);

                //Release the Event System object since COM+'s event system is not free
                //threaded and will deadlock in certain circumstances if we don't
                //explicitly release it
                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_eventSystem);
            }

            m_eventSystem = null;
        }

        public void SubscribeToLogonEvent(string id, string method)
        {
            IEventSubscription eventSubscription = new EventSubcription() as IEventSubscription;
            if (eventSubscription != null)
            {
                eventSubscription.PublisherID = "{5FEE1BD6-5B9B-11D1-8DD2-00AA004ABD5E}";
                eventSubscription.EventClassID = "{D5978630-5B9F-11D1-8DD2-00AA004ABD5E}";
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
        #region SensLogon Event Handlers

        public void Logon(string bstrUserName)
        {
            EventHelper.FireEventAsync(OnLogon, this, new SensLogonEventArgs(bstrUserName), G.EvrotecEventLog);
        }

        public void Logoff(string bstrUserName)
        {
            EventHelper.FireEventAsync(OnLogoff, this, new SensLogonEventArgs(bstrUserName), G.EvrotecEventLog);
        }

        public void StartShell(string bstrUserName)
        {
            EventHelper.FireEventAsync(OnStartShell, this, new SensLogonEventArgs(bstrUserName), G.EvrotecEventLog);
        }

        public void DisplayLock(string bstrUserName)
        {
            EventHelper.FireEventAsync(OnDisplayLock, this, new SensLogonEventArgs(bstrUserName), G.EvrotecEventLog);
        }

        public void DisplayUnlock(string bstrUserName)
        {
            EventHelper.FireEventAsync(OnDisplayUnlock, this, new SensLogonEventArgs(bstrUserName), G.EvrotecEventLog);
        }

        public void StartScreenSaver(string bstrUserName)
        {
            EventHelper.FireEventAsync(OnStartScreenSaver, this, new SensLogonEventArgs(bstrUserName), G.EvrotecEventLog);
        }

        public void StopScreenSaver(string bstrUserName)
        {
            EventHelper.FireEventAsync(OnStopScreenSaver, this, new SensLogonEventArgs(bstrUserName), G.EvrotecEventLog);
        }

        #endregion
    }
}
