/*
 * Wraps an asynchronous SOAP web service proxy for account setup. A caller first requests an
 * authorization ticket, then checks account validity or availability or creates an account, and
 * each call sends the stored ticket. Each of the four proxy completion events lands on a handler
 * that packs the error, cancel state, result and call kind into CreateAccountEventArgs and raises
 * one shared CreateAccountEvent; the handler logs cancels, errors and a missing subscriber, and
 * raises ExceptionEvent if it throws itself. The ticket is a Ticket object with a random nonce and
 * creation time, XML serialized, Rijndael encrypted and base64 encoded, and the server's reply
 * replaces it. The constructor sets the service URL and a process-wide certificate check; Dispose
 * detaches the handlers and disposes the proxy.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Web.Services.Protocols;
using System.Configuration;

using SyriRen.Logging;
using EvrotecService = SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService;
using System.Net.Security;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using System.Threading;

namespace SyriRen.Evrotec.RemoteServices
{
	/// <summary>
	/// Holds one proxy instance, the current ticket string and per-call account fields. Every
	/// service call is asynchronous, so results reach callers only through CreateAccountEvent,
	/// ExceptionEvent and Disposed.
	/// </summary>
	public class RemoteAdapterWS : IDisposable
	{
		public delegate void ConnectionTestEventHandler(object sender, ConnectionTestEventArgs e);
		public delegate void CreateAccountEventHandler(object sender, CreateAccountEventArgs e);
        public delegate void DisposedEventHandler(object sender, EventArgs e);
        public delegate void ExceptionEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Relayed from the proxy's own Disposed event, so the sender argument is the proxy, not
        /// this adapter.
        /// </summary>
        public event DisposedEventHandler Disposed;
        /// <summary>
        /// Raised for all four kinds of completion, including cancelled and failed ones. Handlers
        /// tell them apart by EventType and must check Canceled and Error before trusting Result.
        /// </summary>
        public event CreateAccountEventHandler CreateAccountEvent;
        /// <summary>
        /// Subscribers receive null as the EventArgs argument, so they must not dereference it.
        /// </summary>
        public event ExceptionEventHandler ExceptionEvent;

        private const int MAX_INTERVAL = 15000;

        private string _wsUrl;
        private string _username;
		private string _password;
		private Guid _siteGuid;
		/// <summary>
		/// Created once in the constructor and kept for the object's life; Dispose disposes it but
		/// leaves the reference set.
		/// </summary>
		private EvrotecService.EvrotecService30 _service;
		/// <summary>
		/// Only disposed here, in Dispose and EndConnection. Both set it to null after disposal, so
		/// a second call skips it.
		/// </summary>
		private System.Threading.Timer _timer;
		private int _videoPort;
		private bool _videoOpen;
		private int _videoPortEnd;
		private int _major;
		private int _minor;
		private int _build;
		private int _revision;
		private ILog _evrotecLog;
        private object _lockObj = new object();
        /// <summary>
        /// Ticket string sent with every service call. It is null until GetAuthorizationTicket
        /// runs, then holds the locally built ticket, which the server's reply replaces when
        /// RequestAuthTicket succeeds.
        /// </summary>
        private string _ticket;

        /// <summary>
        /// Base64 text decoded to the Rijndael initialization vector on every SerializeTicket and
        /// DeserializeTicket call. Both methods must share this value and key64 for a ticket to
        /// round-trip.
        /// </summary>
        private readonly string iv64 = "YOUR_BASE64_IV"; // Init_Vector
        private readonly string key64 = "YOUR_BASE64_KEY"; // key

		//** AddAccount variables
		private string _firstName;
		/// <summary>
		/// Together with _firstName, these hold copies of the last CreateUserAccount arguments;
		/// that method also overwrites the _username and _password set by the constructor.
		/// </summary>
		private string _lastName;
		private string _secretQuestion;
		private string _secretAnswer;
        private string _purchased;
        private bool _accept;
        private bool _contact;
		/// <summary>
		/// _bDisposing turns true at the start of Dispose and _bDisposed at its end; neither is
		/// ever reset.
		/// </summary>
		private bool _bDisposed;
		private bool _bDisposing;

		/// <summary>
		/// Opens the log, installs the certificate check, creates the proxy with its URL and
		/// subscribes the completion handlers. The version numbers, port range and site Guid are
		/// only stored.
		/// </summary>
		public RemoteAdapterWS(	string username, 
								string password, 
								Guid siteGuid, 
								int videoPort, 
								int videoPortEnd, 
								int major, 
								int minor, 
								int build, 
								int revision, 
								string exePath)
		{
			_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");

			if (_evrotecLog != null)
			{
				_evrotecLog.Write("RemoteViewing", string.Format(CultureInfo.InvariantCulture, "Constructed RemoteAdapterWS, username: {0}", username));
			}

            // The callback delegate is cached in a static field, so every instance assigns the
            // same delegate. Assigning it to ServicePointManager applies it to all HTTPS
            // connections made through that class in the process and replaces any callback set
            // before.
            if (_certHandler == null)
            {
                _certHandler = RemoteAdapterWS.MyRemoteCertificateValidationCallback;
            }
            ServicePointManager.ServerCertificateValidationCallback = _certHandler;

            _videoPort = videoPort;
			_videoPortEnd = videoPortEnd;

			// The proxy gets its URL a few lines below; no request is sent until one of the public
			// call methods runs.
			_service = new EvrotecService.EvrotecService30();

			// Open app configuration to obtain Url from settings since user config may no longer
			// contain an old url.
			_wsUrl = ConfigurationManager.AppSettings["wsUrl"];
			// If the running application's appSettings lacks wsUrl, the configuration file of the
			// executable at exePath is read instead.
			if (_wsUrl == null)
			{
				Configuration config = ConfigurationManager.OpenExeConfiguration(exePath);

				if (config != null)
				{
					_wsUrl = config.AppSettings.Settings["wsUrl"].Value;
				}
			}
			_service.Url = _wsUrl;
			_username = username;
			_password = password;
			_siteGuid = siteGuid;

			_major = major;
			_minor = minor;
			_build = build;
			_revision = revision;

            // Each completion event gets its own handler. Dispose removes these four and the
            // Disposed handler, so any new subscription here needs a matching removal there.
            _service.RequestAuthTicketCompleted += new SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.RequestAuthTicketCompletedEventHandler(_service_RequestAuthTicketCompleted);
            _service.CreateUserAccountCompleted += new SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.CreateUserAccountCompletedEventHandler(_service_CreateUserAccountCompleted);
            _service.CheckAccountAvailabilityCompleted += new SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.CheckAccountAvailabilityCompletedEventHandler(_service_CheckAccountAvailabilityCompleted);
            _service.CheckAccountValidityCompleted += new SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.CheckAccountValidityCompletedEventHandler(_service_CheckAccountValidityCompleted);
            _service.Disposed += new EventHandler(_service_Disposed);
		}



        /// <summary>
        /// Builds the event args from the proxy's error, cancel flag and result, tagged
        /// AccountValidity. A cancel is logged as a message and an error as an error, and the event
        /// is still raised in both cases. Any exception thrown while building the args or inside a
        /// CreateAccountEvent subscriber is caught, logged and reported through ExceptionEvent, so
        /// it does not escape into the proxy's completion callback.
        /// </summary>
        void _service_CheckAccountValidityCompleted(object sender, SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.CheckAccountValidityCompletedEventArgs e)
        {
            try {
                CreateAccountEventArgs args = new CreateAccountEventArgs(e.Error, e.Cancelled, e.Result, CreateAccountEventArgs.EventTypes.AccountValidity);

                if (e.Cancelled == true)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Message, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Check Account Validity completed but was cancelled."));
                    }
                }
                else if (e.Error != null)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Unexpected exception with Check Account Validity: {0}", e.Error));
                    }
                }

                // With no subscriber the outcome would be lost, so its full contents are written
                // to the log instead.
                if (CreateAccountEvent != null)
                {
                    CreateAccountEvent(this, args);
                }
                else
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEvent delegate unexpectedly is null in _service_CheckAccountValidityCompleted"));
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEventArgs received Result: {0}, EventType: {1}, Canceled: {2}, Error: {3}", args.Result, args.EventType, args.Canceled, args.Error));
                    }
                }
            }
            catch (Exception ex) {

                if (_evrotecLog != null)
                {
                    _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: _service_CheckAccountValidityCompleted unexpected exception: {0}", ex));
                }
                if (ExceptionEvent != null)
                {
                    ExceptionEvent(this, null);
                }
            }
        }

        /// <summary>
        /// Writes a debug line and relays the proxy's notification. During Dispose the log
        /// reference is still set when this runs, so the debug line is written.
        /// </summary>
        void _service_Disposed(object sender, EventArgs e)
        {
            if (_evrotecLog != null)
            {
                _evrotecLog.Write(LogLevel.Debug, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Service disposed"));
            }

            if (Disposed != null)
            {
                Disposed(sender, e);
            }
        }

        /// <summary>
        /// Same flow as the validity handler, tagged AccountAvailability; the proxy's result passes
        /// through unchanged as args.Result.
        /// </summary>
        void _service_CheckAccountAvailabilityCompleted(object sender, SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.CheckAccountAvailabilityCompletedEventArgs e)
        {
            try {
                CreateAccountEventArgs args = new CreateAccountEventArgs(e.Error, e.Cancelled, e.Result, CreateAccountEventArgs.EventTypes.AccountAvailability);
                if (e.Cancelled == true)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Message, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Check Account Availability completed but was cancelled."));
                    }
                }
                else if (e.Error != null)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Unexpected exception with Check Account Availability: {0}", e.Error));
                    }
                }
                if (CreateAccountEvent != null)
                {
                    CreateAccountEvent(this, args);
                }
                else
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEvent delegate unexpectedly is null in _service_CheckAccountAvailabilityCompleted"));
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEventArgs received Result: {0}, EventType: {1}, Canceled: {2}, Error: {3}", args.Result, args.EventType, args.Canceled, args.Error));
                    }
                }
            }
            catch (Exception ex) {

                if (_evrotecLog != null)
                {
                    _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: _service_CheckAccountAvailabilityCompleted unexpected exception: {0}", ex));
                }
                if (ExceptionEvent != null)
                {
                    ExceptionEvent(this, null);
                }
            }
        }

        /// <summary>
        /// Same flow again, tagged AccountCreation; this handler alone reports the outcome of
        /// CreateUserAccount.
        /// </summary>
        void _service_CreateUserAccountCompleted(object sender, SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.CreateUserAccountCompletedEventArgs e)
        {
            try {
                CreateAccountEventArgs args = new CreateAccountEventArgs(e.Error, e.Cancelled, e.Result, CreateAccountEventArgs.EventTypes.AccountCreation);
                if (e.Cancelled == true)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Message, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Create User Account completed but was cancelled."));
                    }
                }
                else if (e.Error != null)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Unexpected exception with Create User Account: {0}", e.Error));
                    }
                }
                if (CreateAccountEvent != null)
                {
                    CreateAccountEvent(this, args);
                }
                else
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEvent delegate unexpectedly is null in _service_CreateUserAccountCompleted"));
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEventArgs received Result: {0}, EventType: {1}, Canceled: {2}, Error: {3}", args.Result, args.EventType, args.Canceled, args.Error));
                    }
                }
            }
            catch (Exception ex) {

                if (_evrotecLog != null)
                {
                    _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: _service_CreateUserAccountCompleted unexpected exception: {0}", ex));
                }
                if (ExceptionEvent != null)
                {
                    ExceptionEvent(this, null);
                }
            }
        }

        /// <summary>
        /// Differs from the other three handlers. The service returns a ticket string rather than
        /// an account response, so the args start as Success, and only a clean completion changes
        /// the stored ticket and possibly the Result.
        /// </summary>
        void _service_RequestAuthTicketCompleted(object sender, SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService.RequestAuthTicketCompletedEventArgs e)
        {
            try
            {
                // Success is only a starting value. On cancel or error it stays Success, so
                // subscribers must rely on Canceled and Error instead.
                CreateAccountEventArgs args = new CreateAccountEventArgs(e.Error, e.Cancelled, EvrotecService.AccountResponse.Success, CreateAccountEventArgs.EventTypes.AuthTicket);

                if (e.Cancelled == true)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Message, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Request Auth Ticket completed but was cancelled."));
                    }
                }
                else if (e.Error != null)
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: Unexpected exception with Request Auth Ticket: {0}", e.Error));
                    }
                }
                else
                {
                    // The server's ticket replaces the locally built one, so later calls send it.
                    // For example, a reply of "" sets _ticket to empty and Result to
                    // MissingOrInvalidTicket. On cancel or error, _ticket keeps the value
                    // GetAuthorizationTicket built.
                    _ticket = e.Result;
                    if (string.IsNullOrEmpty(_ticket) == true)
                    {
                        args.Result = EvrotecService.AccountResponse.MissingOrInvalidTicket;
                    }
                }
                if (CreateAccountEvent != null)
                {
                    CreateAccountEvent(this, args);
                }
                else
                {
                    if (_evrotecLog != null)
                    {
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEvent delegate unexpectedly is null in _service_RequestAuthTicketCompleted"));
                        _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: CreateAccountEventArgs received Result: {0}, EventType: {1}, Canceled: {2}, Error: {3}", args.Result, args.EventType, args.Canceled, args.Error));
                    }
                }
            }
            catch (Exception ex)
            {

                if (_evrotecLog != null)
                {
                    _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: _service_RequestAuthTicketCompleted unexpected exception: {0}", ex));
                }
                if (ExceptionEvent != null)
                {
                    ExceptionEvent(this, null);
                }
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Mirrors the flags set at the start and end of Dispose; IsDisposing stays true after
        /// disposal finishes.
        /// </summary>
        public bool IsDisposing { get { return _bDisposing; } }
		public bool IsDisposed { get { return _bDisposed; } }
		#endregion


		/// <summary>
		/// Routes finalization into Dispose, so the handlers are detached and the proxy disposed
		/// even when no caller disposed the adapter.
		/// </summary>
		~RemoteAdapterWS()
		{
			Dispose();
		}

        /// <summary>
        /// Maps a communication exception to a service response code. Exceptions that are neither
        /// WebException nor SoapException keep the default ServiceResponseCommError, as do unlisted
        /// WebException statuses such as RequestCanceled or KeepAliveFailure. For example, status
        /// Timeout gives ServiceResponseServiceUnreachable and TrustFailure gives
        /// ServiceResponseSecureConnectionFailure.
        /// </summary>
        private EvrotecService.ResponseType GetErrorResponseCode(Exception e)
        {
            EvrotecService.ResponseType responseCode = EvrotecService.ResponseType.ServiceResponseCommError;

            if (e is WebException)
            {
                switch ((e as WebException).Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.ReceiveFailure:
                    case WebExceptionStatus.SendFailure:
                    case WebExceptionStatus.PipelineFailure:
                    case WebExceptionStatus.ProtocolError:
                    case WebExceptionStatus.ConnectionClosed:
                    case WebExceptionStatus.ServerProtocolViolation:
                    case WebExceptionStatus.Timeout:
                    case WebExceptionStatus.UnknownError:
                        responseCode = EvrotecService.ResponseType.ServiceResponseServiceUnreachable;
                        break;
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.CacheEntryNotFound:
                        // Requested data not available in local cache.
                        responseCode = EvrotecService.ResponseType.ServiceResponseServiceNotFound;
                        break;
                    case WebExceptionStatus.ProxyNameResolutionFailure:
                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                    case WebExceptionStatus.RequestProhibitedByProxy:
                        responseCode = EvrotecService.ResponseType.ServiceResponseProxyReject;
                        break;
                    case WebExceptionStatus.TrustFailure:
                    case WebExceptionStatus.SecureChannelFailure:
                        responseCode = EvrotecService.ResponseType.ServiceResponseSecureConnectionFailure;
                        break;
                }
            }

            // Fault codes are tested in a fixed order: client, must-understand, server, then
            // version mismatch, and the first match wins. An unrecognized fault code leaves
            // ServiceResponseCommError.
            if (e is SoapException)
            {
                if (SoapException.IsClientFaultCode((e as SoapException).Code) == true)
                {
                    responseCode = EvrotecService.ResponseType.ServiceResponseCommunicationClientError;
                }
                else if (SoapException.IsMustUnderstandFaultCode((e as SoapException).Code) == true)
                {
                    responseCode = EvrotecService.ResponseType.ServiceResponseCommunicationNotUnderstood;
                }
                else if (SoapException.IsServerFaultCode((e as SoapException).Code) == true)
                {
                    responseCode = EvrotecService.ResponseType.ServiceResponseCommunicationServerError;
                }
                else if (SoapException.IsVersionMismatchFaultCode((e as SoapException).Code) == true)
                {
                    responseCode = EvrotecService.ResponseType.ServiceResponseCommunicationVersionMismatch;
                }
            }

            return responseCode;
        }


		protected void LogThreadMessage(string func)
		{
		}
        /// <summary>
        /// Sends the stored ticket with the given credentials. Call GetAuthorizationTicket first,
        /// since before that the ticket sent is null. The result arrives later as a
        /// CreateAccountEvent with EventType AccountValidity.
        /// </summary>
        public void CheckAccountValidity(string username, string password)
        {
            LogThreadMessage("CheckAccountValidity");

            _service.CheckAccountValidityAsync(_ticket, username, password, Guid.NewGuid());
        }

        /// <summary>
        /// Builds a fresh ticket locally, stores its encrypted form and sends it to the service,
        /// which answers through _service_RequestAuthTicketCompleted.
        /// </summary>
        public void GetAuthorizationTicket()
        {
            LogThreadMessage("GetAuthorizationTicket");

            Ticket t = new Ticket();
            // Four random bytes from the system cryptographic generator become the nonce.
            byte[] nonce = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(nonce);
            }
            // Masking with int.MaxValue clears the sign bit, so the nonce is never negative. For
            // example, bytes read as -5 (0xFFFFFFFB) become 0x7FFFFFFB, which is 2147483643.
            t.nOnce = BitConverter.ToInt32(nonce, 0) & int.MaxValue;
            t.utcCreated = DateTime.UtcNow;
            // _ticket is set before the request so the call carries it; if SerializeTicket failed,
            // null is sent.
            _ticket = SerializeTicket(t); //a hack because web service interface doesn't also use credentials
            _service.RequestAuthTicketAsync(_ticket, Guid.NewGuid());
        }

        /// <summary>
        /// Sends only the username with the stored ticket; the answer arrives as a
        /// CreateAccountEvent with EventType AccountAvailability.
        /// </summary>
        public void CheckAccountAvailability(string username)
        {
            LogThreadMessage("CheckAccountAvailability");

            _service.CheckAccountAvailabilityAsync(_ticket, username, Guid.NewGuid());
        }

        /// <summary>
        /// Copies every argument into fields, then sends those fields with the stored ticket. The
        /// outcome arrives as a CreateAccountEvent with EventType AccountCreation.
        /// </summary>
        public void CreateUserAccount(string firstName,
			string lastName, 
			string username, 
			string password, 
			string secretQuestion, 
			string secretAnswer, 
            bool accept,
            bool contact,
            string purchased)
        {
            LogThreadMessage("CreateUserAccount");

            _firstName = firstName;
            _lastName = lastName;
            _username = username;
            _password = password;
            _secretQuestion = secretQuestion;
            _secretAnswer = secretAnswer;
            _accept = accept;
            _contact = contact;
            _purchased = purchased;

            _service.CreateUserAccountAsync(_ticket, _firstName, _lastName, _username, _password, _secretQuestion, _secretAnswer, _accept, _contact, _purchased);
        }

        /// <summary>
        /// Logs the end of the connection and disposes the timer if one exists. Dispose calls this
        /// after it has already cleared the timer, so from there it only writes the log line.
        /// </summary>
        protected void EndConnection()
        {
            LogThreadMessage("EndConnection");

            if (_evrotecLog != null) _evrotecLog.Write("RemoteViewing", string.Format(CultureInfo.InvariantCulture, "Remote viewing:  Ending connection"));

            if (_timer != null) _timer.Dispose();
            _timer = null;

        }

        /// <summary>
        /// Reports the stored video port and open flag through out parameters and logs both at
        /// debug level; it makes no service call.
        /// </summary>
        public void GetPortStatus(out int videoPort, out bool videoOpen)
        {
            videoPort = _videoPort;
            videoOpen = _videoOpen;
            if (_evrotecLog != null)
            {
                _evrotecLog.Write(LogLevel.Debug, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "Remote Viewing: Port Status VideoPort: {0}, Open {1}", videoPort, videoOpen));
            }
        }

		/// <summary>
		/// The order matters. The flags are set first, then the timer and EndConnection are
		/// handled, then the four completion handlers are detached so late completions no longer
		/// reach this object. Next the proxy is disposed while its Disposed handler is still
		/// attached, so the event is relayed, and only then is the log cleared so that the relay
		/// can still log.
		/// </summary>
		public void Dispose()
		{
			_bDisposing = true;

			if (_timer != null) _timer.Dispose();
			_timer = null;

			EndConnection();

			if (_service != null)
			{
				_service.RequestAuthTicketCompleted -= _service_RequestAuthTicketCompleted;
				_service.CreateUserAccountCompleted -= _service_CreateUserAccountCompleted;
				_service.CheckAccountAvailabilityCompleted -= _service_CheckAccountAvailabilityCompleted;
				_service.CheckAccountValidityCompleted -= _service_CheckAccountValidityCompleted;
				_service.Dispose();
				_service.Disposed -= _service_Disposed;
			}
			
			// From here on, every handler's null check skips logging.
			_evrotecLog = null;
			_bDisposed = true;
		}
        /// <summary>
        /// Reverses SerializeTicket: base64 decode, Rijndael decrypt with the same key and IV, then
        /// XML deserialize. Any failure, whether in decoding, decryption or XML, is logged, and a
        /// new default Ticket is returned instead of null, so a null check cannot detect failure.
        /// </summary>
        public Ticket DeserializeTicket(string ticketString)
        {
            byte[] ticket = null;
            Ticket t = new Ticket();
            try
            {
                ticket = Convert.FromBase64String(ticketString);
                XmlSerializer ts = new XmlSerializer(typeof(Ticket));
                RijndaelManaged rm = new RijndaelManaged();
                using (MemoryStream decryptMStream = new MemoryStream(ticket))
                using (CryptoStream decryptCStream = new CryptoStream(decryptMStream, rm.CreateDecryptor(Convert.FromBase64String(key64), Convert.FromBase64String(iv64)), CryptoStreamMode.Read))
                    {
                    t = (Ticket)ts.Deserialize(decryptCStream);

                }
            }
            catch (Exception ex)
            {

                if (_evrotecLog != null)
                {
                    _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: DeserializeTicket unexpected exception: {0}", ex));
                }
            }

            return t;
        }
        /// <summary>
        /// Writes the ticket's XML form through an encrypting CryptoStream into memory and returns
        /// it as base64. If any step throws, the error is logged and null is returned.
        /// </summary>
        public string SerializeTicket(Ticket t) // obfuscates the login ticket for accounts, and formats to base64
        {
            byte[] ticket = null;

            try
            {
                RijndaelManaged rm = new RijndaelManaged();
                using (MemoryStream encryptMStream = new MemoryStream())
                    using (CryptoStream encryptCStream = new CryptoStream(encryptMStream, rm.CreateEncryptor(Convert.FromBase64String(key64), Convert.FromBase64String(iv64)), CryptoStreamMode.Write))
                {
                    XmlSerializer ts = new XmlSerializer(typeof(Ticket));
                    ts.Serialize(encryptCStream, t);
                    // FlushFinalBlock writes the last padded block. Reading the memory stream
                    // before it would miss the final bytes, and the output would not decrypt.
                    encryptCStream.FlushFinalBlock();
                    ticket = encryptMStream.ToArray();
                }
            }
            catch (Exception ex)
            {

                if (_evrotecLog != null)
                {
                    _evrotecLog.Write(LogLevel.Error, "RemoteViewing", string.Format(CultureInfo.InvariantCulture, "RemoteAdapterWS: SerializeTicket unexpected exception: {0}", ex));
                }
            }

            if (ticket == null)
                return null;

            return Convert.ToBase64String(ticket);
        }

        private static RemoteCertificateValidationCallback _certHandler;

        /// <summary>
        /// Accepts a server certificate only when the SSL policy check found no errors; a name
        /// mismatch, chain error or missing certificate fails the connection.
        /// </summary>
        private static bool MyRemoteCertificateValidationCallback(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
	}
}
