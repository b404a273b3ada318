/*
 * Each asynchronous service operation gets a completion delegate and an event-args class built on
 * AsyncCompletedEventArgs. Every args class stores the raw results array it is given. It exposes
 * element 0, cast to that operation's return type, through a Result property. Result first calls
 * RaiseExceptionIfNecessary, so reading it after a failed or cancelled call throws instead of
 * indexing the array. The constructors are internal, so only this assembly creates the args and
 * handlers only read them.
 */
namespace SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.EvrotecService {

    /// <summary>
    /// Handler signature for HelloWorld completion: sender is the raising object and e carries the
    /// string reply.
    /// </summary>
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);

    public partial class HelloWorldCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        /// <summary>
        /// Error, cancellation flag and userState go to the base class, which is what
        /// RaiseExceptionIfNecessary checks.
        /// </summary>
        internal HelloWorldCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A string element is cast without unboxing, so a null element gives a null Result
                // rather than an exception.
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void RegisterSiteCompletedEventHandler(object sender, RegisterSiteCompletedEventArgs e);

    public partial class RegisterSiteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal RegisterSiteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// ResponseType here is the EvrotecService enum, not the ConnectionTest enum of the same
        /// name.
        /// </summary>
        public ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxing to an enum throws NullReferenceException if the element is null, and
                // InvalidCastException if it holds another type.
                return ((ResponseType)(this.results[0]));
            }
        }
    }

    public delegate void HeartbeatCompletedEventHandler(object sender, HeartbeatCompletedEventArgs e);

    public partial class HeartbeatCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal HeartbeatCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// HeartbeatResponseType2 is a class, so unlike the enum results this cast can return null.
        /// </summary>
        public HeartbeatResponseType2 Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((HeartbeatResponseType2)(this.results[0]));
            }
        }
    }

    public delegate void SetOfflineCompletedEventHandler(object sender, SetOfflineCompletedEventArgs e);

    public partial class SetOfflineCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetOfflineCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads the reply the same way as RegisterSite; only the delegate and class names differ.
        /// </summary>
        public ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResponseType)(this.results[0]));
            }
        }
    }

    public delegate void SetStreamingStateCompletedEventHandler(object sender, SetStreamingStateCompletedEventArgs e);

    public partial class SetStreamingStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal SetStreamingStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The streaming-state reply is unboxed to ResponseType after the same error check.
        /// </summary>
        public ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResponseType)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// A separate args type from RegisterCameras below, so handlers for the two operations are not
    /// interchangeable.
    /// </summary>
    public delegate void RegisterCameras2CompletedEventHandler(object sender, RegisterCameras2CompletedEventArgs e);

    public partial class RegisterCameras2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal RegisterCameras2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResponseType)(this.results[0]));
            }
        }
    }

    public delegate void RegisterCamerasCompletedEventHandler(object sender, RegisterCamerasCompletedEventArgs e);

    public partial class RegisterCamerasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal RegisterCamerasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Same ResponseType reading as RegisterCameras2, through its own delegate type.
        /// </summary>
        public ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResponseType)(this.results[0]));
            }
        }
    }

    public delegate void UpdateCamerasCompletedEventHandler(object sender, UpdateCamerasCompletedEventArgs e);

    public partial class UpdateCamerasCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal UpdateCamerasCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Camera updates report success or failure with the same ResponseType members.
        /// </summary>
        public ResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResponseType)(this.results[0]));
            }
        }
    }

    public delegate void RequestAuthTicketCompletedEventHandler(object sender, RequestAuthTicketCompletedEventArgs e);

    public partial class RequestAuthTicketCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal RequestAuthTicketCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The ticket comes back as the string element, read after the error check like the others.
        /// </summary>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void CheckAccountAvailabilityCompletedEventHandler(object sender, CheckAccountAvailabilityCompletedEventArgs e);

    public partial class CheckAccountAvailabilityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal CheckAccountAvailabilityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns AccountResponse. Its value 0 carries two names, SUCCESS and Success, so test it
        /// by value.
        /// </summary>
        public AccountResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AccountResponse)(this.results[0]));
            }
        }
    }

    public delegate void CheckAccountValidityCompletedEventHandler(object sender, CheckAccountValidityCompletedEventArgs e);

    public partial class CheckAccountValidityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal CheckAccountValidityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Compare Result with AccountResponse members by value, because the aliases make comparing
        /// names by string unreliable.
        /// </summary>
        public AccountResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AccountResponse)(this.results[0]));
            }
        }
    }

    public delegate void CreateUserAccountCompletedEventHandler(object sender, CreateUserAccountCompletedEventArgs e);

    public partial class CreateUserAccountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal CreateUserAccountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reads AccountResponse the same way as the two account checks above.
        /// </summary>
        public AccountResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AccountResponse)(this.results[0]));
            }
        }
    }
}
