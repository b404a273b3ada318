/*
 * A SOAP client for one ConnectivityTest operation; its endpoint URL is read from the application
 * settings when it is constructed. The blocking call and the asynchronous call send the same
 * eleven arguments in the same order. The reply is an object array: element 0 is the ResponseType
 * and element 1 is the videoOpen out value. In the asynchronous form, InvokeAsync later calls
 * OnConnectivityTestOperationCompleted, which wraps the outcome in
 * ConnectivityTestCompletedEventArgs and raises ConnectivityTestCompleted.
 */
namespace SyriRen.Evrotec.RemoteServices.com.selnevik.services_3.ConnectionTest {
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ConnectionTestSoap", Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public class ConnectionTest : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Created on the first asynchronous call and reused after that, so every InvokeAsync
        /// returns to the same completion method.
        /// </summary>
        private System.Threading.SendOrPostCallback ConnectivityTestOperationCompleted;

        public ConnectionTest() {
            this.Url = SyriRen.Evrotec.RemoteServices.Properties.Settings.Default.RemoteServices_com_selnevik_services_3_ConnectionTest_ConnectionTest;
        }

        public event ConnectivityTestCompletedEventHandler ConnectivityTestCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.selnevik.com/schemas/werksservice/ConnectivityTest", RequestNamespace="http://www.selnevik.com/schemas/werksservice/", ResponseNamespace="http://www.selnevik.com/schemas/werksservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResponseType ConnectivityTest(string username, string password, System.Guid siteGuid, int videoPort, string routerManufacturer, string routerModelName, string routerModelNumber, string routerName, int routerMajor, int routerMinor, int upnpResult, out bool videoOpen) {
            // The array order must match the declared parameter order of the service method,
            // because the arguments are matched to those parameters by position.
            object[] results = this.Invoke("ConnectivityTest", new object[] {
                        username, password, siteGuid, videoPort, routerManufacturer, routerModelName, routerModelNumber, routerName, routerMajor, routerMinor, upnpResult});
            // results[1] holds the out parameter and results[0] the return value, which is how the
            // wrapped reply lays out the method's outputs.
            videoOpen = ((bool)(results[1]));
            return ((ResponseType)(results[0]));
        }

        public void ConnectivityTestAsync(string username, string password, System.Guid siteGuid, int videoPort, string routerManufacturer, string routerModelName, string routerModelNumber, string routerName, int routerMajor, int routerMinor, int upnpResult) {
            // Passes a null userState to the full overload.
            this.ConnectivityTestAsync(username, password, siteGuid, videoPort, routerManufacturer, routerModelName, routerModelNumber, routerName, routerMajor, routerMinor, upnpResult, null);
        }

        public void ConnectivityTestAsync(string username, string password, System.Guid siteGuid, int videoPort, string routerManufacturer, string routerModelName, string routerModelNumber, string routerName, int routerMajor, int routerMinor, int upnpResult, object userState) {
            if ((this.ConnectivityTestOperationCompleted == null)) {
                this.ConnectivityTestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConnectivityTestOperationCompleted);
            }
            this.InvokeAsync("ConnectivityTest", new object[] {
                        username, password, siteGuid, videoPort, routerManufacturer, routerModelName, routerModelNumber, routerName, routerMajor, routerMinor, upnpResult}, this.ConnectivityTestOperationCompleted, userState);
        }

        private void OnConnectivityTestOperationCompleted(object arg) {
            // With no subscriber the completed result is dropped, since nothing else observes it.
            if ((this.ConnectivityTestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Error, cancellation and user state pass through unchanged. The results array
                // stays unconverted until a property of the args reads it.
                this.ConnectivityTestCompleted(this, new ConnectivityTestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    [XmlType(Namespace="http://www.selnevik.com/schemas/werksservice/")]
    public enum ResponseType {
        ServiceResponseOK,
        ServiceResponseCommError,
        ServiceResponseServiceUnreachable,
        ServiceResponseServiceNotFound,
        ServiceResponseProxyReject,
        ServiceResponseSecureConnectionFailure,
        ServiceResponseCommunicationClientError,
        ServiceResponseCommunicationNotUnderstood,
        ServiceResponseCommunicationServerError,
        ServiceResponseCommunicationVersionMismatch,
    }

    public delegate void ConnectivityTestCompletedEventHandler(object sender, ConnectivityTestCompletedEventArgs e);

    public partial class ConnectivityTestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        internal ConnectivityTestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ResponseType Result {
            get {
                // RaiseExceptionIfNecessary throws when the call failed or was cancelled, so the
                // array is only indexed after a successful reply.
                this.RaiseExceptionIfNecessary();
                return ((ResponseType)(this.results[0]));
            }
        }

        /// <summary>
        /// Reads the out parameter from element 1, under the same failure check as Result.
        /// </summary>
        public bool videoOpen {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }
}
