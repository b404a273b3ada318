/*
 * Runs the remote viewing reachability check in three parts: a UPnP router mapping for the video
 * port, a local TCP listener on that port, and an asynchronous web service call whose result
 * includes whether the video port was open. SetIncomingConnection must run first, because it fills
 * the static fields every other method uses: the log, the service proxy, the credentials and the
 * port range. PerformConnectivityTest opens the router port on a thread-pool thread. UPnPResults
 * then picks the port and router details and calls PerformNetworkTest, which starts the listener
 * and the service call. When the call finishes, _service_ConnectivityTestCompleted stops the
 * listener and raises ConnectionTestEvent. While a mapping is in place, a two-hour timer rechecks
 * it and reruns the whole test if the mapping is gone.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Configuration;

using SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.ConnectionTest;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;
using SyriRen.Logging;
using EvrotecService = SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService;

namespace SyriRen.Evrotec.RemoteServices
{
    /// <summary>
    /// Base event data holding a service response and a canceled flag. Both can be changed after
    /// construction.
    /// </summary>
    public class RegisterEventArgs : EventArgs
    {
        protected EvrotecService.ResponseType _response;
        protected bool _canceled;

        public RegisterEventArgs(EvrotecService.ResponseType response, bool canceled)
        {
            _response = response;
            _canceled = canceled;
        }

        public bool Canceled
        {
            get { return _canceled; }
            set { _canceled = value; }
        }

        public EvrotecService.ResponseType Response
        {
            get { return _response; }
            set { _response = value; }
        }
    }

    public class ConnectionTestEventArgs : RegisterEventArgs
    {
        bool _videoOpen;
        int _videoPort;
        bool _firewallDetected;
        bool _firewallConfigured;

        /// <summary>
        /// The response is cast by its underlying number, so a connection-test value reads
        /// correctly only while both ResponseType enums give each number the same meaning.
        /// </summary>
        public ConnectionTestEventArgs(com.selnevik.services_3.ConnectionTest.ResponseType response,
            bool canceled,
            bool firewallDetected,
            bool firewallConfigured,
            int videoPort,
            bool videoOpen)
            : base((EvrotecService.ResponseType)response, canceled)
        {
            _videoOpen = videoOpen;
            _videoPort = videoPort;
            _firewallDetected = firewallDetected;
            _firewallConfigured = firewallConfigured;
        }

        public bool VideoOpen
        {
            get { return _videoOpen; }
            set { _videoOpen = value; }
        }

        /// <summary>
        /// VideoPort, FirewallDetected and FirewallConfigured are read-only copies of the
        /// IncomingConnection statics at the moment the arguments were built.
        /// </summary>
        public int VideoPort
        {
            get { return _videoPort; }
        }
        public bool FirewallDetected
        {
            get { return _firewallDetected; }
        }
        public bool FirewallConfigured
        {
            get { return _firewallConfigured; }
        }
    }

    /// <summary>
    /// Event data for account requests. EventType says which request the Result and Error belong
    /// to.
    /// </summary>
    public class CreateAccountEventArgs : EventArgs
    {
        /// <summary>
        /// Enumeration of event types that can be returned with this argument
        /// class.
        /// </summary>
        public enum EventTypes
        {
            Undefined,
            AuthTicket,
            AccountAvailability,
            AccountCreation,
            AccountValidity,
            /// <summary>
            /// Aliases share numbers with the names above, so GetTicketResult equals AuthTicket (1)
            /// and a handler cannot tell them apart.
            /// </summary>
            GetTicketResult = AuthTicket,
            CheckIfAccountExistsResult = AccountAvailability,
            CreateAccountResult = AccountCreation,
            CheckIfValidCredentialsResult = AccountValidity,
        }

        private Exception _error;
        private bool _canceled;
        private EvrotecService.AccountResponse _result;
        private EventTypes _eventType;

        /// <summary>
        /// Get or set the exception that was thrown while the event was committing.
        /// </summary>
        public Exception Error
        {
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Get or set the flag to determine if the request was canceled.
        /// </summary>
        public bool Canceled
        {
            get { return _canceled; }
            set { _canceled = value; }
        }

        /// <summary>
        /// Get or set the result of the account request.
        /// </summary>
        public EvrotecService.AccountResponse Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public EventTypes EventType
        {
            get { return _eventType; }
            set { _eventType = value; } 
        } // EventType.

        /// <summary>
        /// Defaults mean no error, not canceled, a Success result and an Undefined event type.
        /// </summary>
        public CreateAccountEventArgs()
        {
            _error = null;
            _canceled = false;
            _result = EvrotecService.AccountResponse.Success;
            _eventType = EventTypes.Undefined;
        }

        public CreateAccountEventArgs(Exception error, bool canceled, 
            EvrotecService.AccountResponse result, EventTypes eventType)
        {
            _error = error;
            _canceled = canceled;
            _result = result;
            _eventType = eventType;
        }
    } // CreateAccountEventArgs.

    public class IncomingConnection
    {
        /// <summary>
        /// The range 20570 to 20599 is inclusive, which gives 30 candidate ports. These are only
        /// defaults until SetIncomingConnection replaces them.
        /// </summary>
        public const int VIDEO_PORT_START = 20570;
        public const int VIDEO_PORT_END = 20599;

        private static string _serviceUrl = null;
        private static ConnectionTest _service = null;

        /// <summary>
        /// _videoPort is the port currently in use and is what the listener and the service
        /// receive. _videoPortStart stays at the first port of the range, which is what
        /// PerformConnectivityTest asks the router for.
        /// </summary>
        private static int _videoPort = 0;
        private static bool _firewallConfigured = false;
        private static bool _firewallDetected = false;
        /// <summary>
        /// The listener is non-null only while a test is running. PerformNetworkTest treats a
        /// non-null listener as busy, and completion resets it to null.
        /// </summary>
        private static TcpListener _listener = null;
        private static bool _videoOpen = false;
        private static int _videoPortEnd = IncomingConnection.VIDEO_PORT_END;
        private static int _videoPortStart = IncomingConnection.VIDEO_PORT_START;

        static Timer _portMappingTimer = null;
        static TimerCallback _portTimerDelegate = null;
        /// <summary>
        /// bFirstTimer lets the timer's first tick, 10 seconds after creation, only log instead of
        /// checking the port.
        /// </summary>
        static private bool bFirstTimer = true;

        public delegate void ConnectionTestEventHandler(object sender,
            ConnectionTestEventArgs e);

        /// <summary>
        /// Has the same signature as CUPnP_NAT.OpenPortOnUPNPNAT so that it can be run through
        /// BeginInvoke/EndInvoke.
        /// </summary>
        public delegate UPnP.CUPnP_NAT.ReturnValue UPnPAsyncDelegate(int PortStart, int PortEnd);

        private static ConnectionTestEventHandler _event;

        public static event ConnectionTestEventHandler ConnectionTestEvent
        {
            // Synchronized on these static accessors locks on the type, so adding and removing
            // handlers from different threads is serialized.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _event += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _event -= value; }
        } // ConnectionTestEvent.

        private static System.Guid _siteGuid;
        private static string _username;
        private static string _password;

        /// <summary>
        /// Set true just before the listener starts. Cleared when the service call completes or
        /// fails to start.
        /// </summary>
        private static bool _performingConnectivityTest = false;
        public static bool PerformingConnectivityTest
        {
            get { return _performingConnectivityTest; }
            private set { _performingConnectivityTest = value; }
        }

        /// <summary>
        /// Router details come from CUPnP_NAT.GetRouterMakeAndModel in UPnPResults and are passed
        /// to the service with each test. _routerResult holds the numeric ReturnValue of the port
        /// opening.
        /// </summary>
        private static string _routerManufacturer;
        private static string _routerName;
        private static string _routerModelName;
        private static string _routerModelNumber;
        private static IPAddress _interfaceToHost;
        private static string _routerInternalIP;
        private static int _routerMajor;
        private static int _routerMinor;
        private static int _routerResult;

        private static ILog _evrotecLog = null;

        /**
         * Initialize the incoming connection with defaults. The router information
         * is gathered later, when the UPnP port opening has completed.
         **/
        public static void SetIncomingConnection(string username, string password,
            System.Guid siteGuid, int videoPort, int videoPortEnd)
        {
            // Later methods write to this log without checking for null (UPnPResults checks once),
            // so calling anything else before this method fails.
            _evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");

            _evrotecLog.Write("RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: IncomingConnection username: {0} port: {1} end Port: {2}",
                        username, videoPort, videoPortEnd));

            _service = new ConnectionTest();

            // When the wsConnectionTestUrl application setting exists it replaces the proxy's URL;
            // otherwise the proxy keeps its own default.
            _serviceUrl = System.Configuration.ConfigurationManager.AppSettings["wsConnectionTestUrl"];
            if (_serviceUrl != null)
            {
                _service.Url = _serviceUrl;
            }

            // ServicePointManager is process-wide, so this callback applies to every HTTPS request
            // in the process. It accepts a certificate only when there are no policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                OnServerCertificateValidation;

            // The current port and the range start both begin at the given port.
            _videoPortStart = _videoPort = videoPort;
            _videoPortEnd = videoPortEnd;
            _siteGuid = siteGuid;
            _username = username;
            _password = password;
            // Each call creates a new proxy and subscribes this handler to it. Any earlier proxy
            // is dropped along with its subscription.
            _service.ConnectivityTestCompleted += new ConnectivityTestCompletedEventHandler(_service_ConnectivityTestCompleted);
        }

        /**
         * Handle the connection test completion and bubble up the event.
         **/
        private static void _service_ConnectivityTestCompleted(object sender,
            ConnectivityTestCompletedEventArgs e)
        {
            PerformingConnectivityTest = false;

            // Starts as ServiceResponseOK. On an error only Canceled changes, so handlers must
            // check Canceled before trusting Response.
            ConnectionTestEventArgs ce = new ConnectionTestEventArgs(com.selnevik.services_3.ConnectionTest.ResponseType.ServiceResponseOK, false,
               _firewallDetected, _firewallConfigured, _videoPort, _videoOpen);

            _evrotecLog.Write(LogLevel.Debug, "RemoteViewing",
                string.Format(CultureInfo.InvariantCulture, "Remote Viewing: Connection test completed event."));

            if (e.Error != null)
            {
                _evrotecLog.Write(LogLevel.Error, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: Exception: ConnectivityTest"));
                _evrotecLog.Write(LogLevel.Error, "RemoteViewing", e.Error.ToString());
                ce.Canceled = true;
            }
            else
            {
                ce.Canceled = e.Cancelled;
                ce.Response = (EvrotecService.ResponseType)e.Result;
                ce.VideoOpen = e.videoOpen;
                // The static flag is updated only on success, so after an error VideoOpen keeps
                // the value from the previous test.
                _videoOpen = e.videoOpen;
            }

            // The listener is stopped on every completion, and setting it to null lets the next
            // PerformNetworkTest past its busy guard.
            if (_listener != null)
                _listener.Stop();
            _listener = null;

            // The sender is null because everything here is static.
            if (_event != null)
                _event(null, ce);
        }

        /// <summary>
        /// Check to see if my portmapping is still open every 2 hours
        /// and if not, repair it.
        /// </summary>
        internal static void PortCheck(object stateInfo)
        {
            // Runs on a timer thread, which needs the thread culture set like the other worker
            // threads.
            WiUPnPNATInterface.SetThreadCulture();
            if (bFirstTimer)
            {
                //this will kick off the timer loop
                bFirstTimer = false;
                _evrotecLog.Write(LogLevel.Debug, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: start Two Hours PortCheck"));
                return;
            }

            // CheckCurrentPort also returns true when no port is mapped, so a retest happens only
            // when a mapping existed and is no longer correct. The retest reopens the port and
            // repeats the network test.
            if (!UPnP.CUPnP_NAT.CheckCurrentPort())
            {
                _evrotecLog.Write(LogLevel.Error, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: CheckCurrentPort() in Two Hours PortCheck failed, try to reopen port"));
                PerformConnectivityTest();
            }
        }

        /// <summary>
        /// Delegate callback to handle the results of the UPnP port opening.
        /// </summary>
        public static void UPnPResults(IAsyncResult ar)
        {
            WiUPnPNATInterface.SetThreadCulture();
            // Preset so that any exception below leaves ErrorExceptionThrown as the result.
            UPnP.CUPnP_NAT.ReturnValue result = UPnP.CUPnP_NAT.ReturnValue.ErrorExceptionThrown;
            UPnPAsyncDelegate upd;

            try
            {
                // AsyncState is the delegate that PerformConnectivityTest passed as the last
                // BeginInvoke argument. EndInvoke also rethrows any exception from
                // OpenPortOnUPNPNAT, which the catch below turns into ErrorExceptionThrown.
                upd = (UPnPAsyncDelegate)ar.AsyncState;
                result = upd.EndInvoke(ar);
            }
            catch (Exception e)
            {
                result = UPnP.CUPnP_NAT.ReturnValue.ErrorExceptionThrown;
                if(_evrotecLog != null)
                _evrotecLog.Write(LogLevel.Error, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: {0}.{1} unexpected exception getting the result: {2}",
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, e));
            }

            // Stored as a number and sent with the service call.
            _routerResult = (int)result;

            // wait to get called on the main OpenPort thread.
            if (result == UPnP.CUPnP_NAT.ReturnValue.ErrorInProgress)
                return;

            // Without a mapping the listener still uses the first port of the range, which is
            // 20570 with the defaults.
            if (result == UPnP.CUPnP_NAT.ReturnValue.Success)
                _videoPort = UPnP.CUPnP_NAT.iOpenPort;
            else
                _videoPort = _videoPortStart;

            // The out parameters overwrite the static router fields on every run. Without router
            // information they become empty strings, zeros and IPAddress.None.
            UPnP.CUPnP_NAT.ReturnValue upnpResult =
                UPnP.CUPnP_NAT.GetRouterMakeAndModel(out _routerManufacturer, out _routerModelName,
                out _routerModelNumber, out _routerName, out _routerMajor, out _routerMinor,
                out _interfaceToHost, out _routerInternalIP);

            if (upnpResult == UPnP.CUPnP_NAT.ReturnValue.Success)
                _evrotecLog.Write(LogLevel.Debug, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: Router Information: {0}, {1}. CUPnP_NAT.ReturnValue: {2}, video port: {3}",
                    _routerManufacturer, _routerModelName, result, _videoPort));
            else
                _evrotecLog.Write(LogLevel.Debug, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: No Router Information. CUPnP_NAT.ReturnValue: {0}, video port: {1}",
                    result, _videoPort));

            // A firewall counts as detected when the router answered at all, whether it accepted
            // or refused the mapping, and as configured only when it accepted. With
            // ErrorRouterNotFound both flags are false.
            _firewallDetected = (result == UPnP.CUPnP_NAT.ReturnValue.Success || result == UPnP.CUPnP_NAT.ReturnValue.ErrorAddingPortMapping);
            _firewallConfigured = (result == UPnP.CUPnP_NAT.ReturnValue.Success);

            // The network test runs whatever the port-opening result was.
            PerformNetworkTest();

            if (_firewallConfigured)
            {
                if (_portMappingTimer == null)
                {
                    _portTimerDelegate = new TimerCallback(PortCheck);
                    // The first tick comes after 10,000 ms and then every 7,200,000 ms (2 hours).
                    // The timer is created only once while mappings keep succeeding.
                    _portMappingTimer = new System.Threading.Timer(_portTimerDelegate,
                        null, 10 * 1000, 2 * 60 * 60 * 1000);
                    bFirstTimer = true;
                }
            }
            else
            {
                // Without a mapping there is nothing to recheck, so the timer is dropped. The next
                // successful opening creates it again.
                if (_portMappingTimer != null)
                {
                    _portMappingTimer.Dispose();
                    _portMappingTimer = null;
                }
            }
        }

        /**
         * Open the listener and make the web service call to test the network connection, this
         * should be the last step in the asynchronous thread and the results will be known when the event
         * is bubbled up to the module.
         **/
        private static void PerformNetworkTest()
        {
            if (_listener != null)
            {
                _evrotecLog.Write(LogLevel.Warning, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: PerformNetworkTest, _listener is not null"));
                return;
            }

            try
            {
                _evrotecLog.Write(LogLevel.Debug, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture,
                    "Remote Viewing: Performing connectivity test for port {0}", _videoPort));

                PerformingConnectivityTest = true;
                // IPAddress.Any makes the listener accept on every local interface, so a
                // connection arriving through the router's mapping can reach it.
                _listener = new TcpListener(IPAddress.Any, _videoPort);
                _listener.Start();

                // Returns at once. The outcome arrives in _service_ConnectivityTestCompleted,
                // which also stops this listener.
                _service.ConnectivityTestAsync(_username, _password, _siteGuid, _videoPort,
                    _routerManufacturer, _routerModelName, _routerModelNumber, _routerName,
                    _routerMajor, _routerMinor, _routerResult);
            }
            catch (Exception e)
            {
                _evrotecLog.Write(LogLevel.Error, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, "Remote Viewing: Exception PerformNetworkTest"));
                _evrotecLog.Write(LogLevel.Error, "RemoteViewing",
                    string.Format(CultureInfo.InvariantCulture, e.ToString()));
                _listener.Stop();
                _listener = null;

                // Clearing the flag here keeps PerformingConnectivityTest from staying true when
                // no completion event will come.
                PerformingConnectivityTest = false;
            }
        }

        /// <summary>
        /// Kicks off the async port openning and connectivity test on the port.
        /// </summary>
        /// <remarks>
        /// This method should be called only after the confirmation UI has been shown
        /// to the user.
        /// </remarks>
        public static void PerformConnectivityTest()
        {
            UPnPAsyncDelegate upd = new UPnPAsyncDelegate(UPnP.CUPnP_NAT.OpenPortOnUPNPNAT);

            _evrotecLog.Write(LogLevel.Debug, "RemoteViewing",
                string.Format(CultureInfo.InvariantCulture,
                "Remote Viewing: PerformConnectivityTest Started"));

            // Passes the delegate as the state so that UPnPResults can call EndInvoke on it.
            upd.BeginInvoke(_videoPortStart, _videoPortEnd, new AsyncCallback(UPnPResults), upd);
        }

        public static bool FirewallConfigured
        {
            get { return _firewallConfigured; }
        }

        public static bool FirewallDetected
        {
            get { return _firewallDetected; }
        }

        public static int VideoPort
        {
            get { return _videoPort; }
            // Changes the port used by the next network test, but not _videoPortStart, which
            // PerformConnectivityTest sends to the router.
            set { _videoPort = value; }
        }

        public static bool VideoOpen
        {
            get { return _videoOpen; }
        }

        private static bool OnServerCertificateValidation(object sender, X509Certificate certificate, 
            X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
