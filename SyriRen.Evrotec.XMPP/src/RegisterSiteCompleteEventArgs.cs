using System;
using System.ComponentModel;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Custom event args for the Register Site Complete event
    /// </summary>
    public class RegisterSiteCompleteEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        #region Member Variables

        private ProductCollection<RegisteredProduct> m_Products;
        private ResponseType m_ResponseType;
        private TimeSpan m_MaxReconnectDelay;

        #endregion // Member Variables

        #region Constructors and Destructors

        /// <summary>
        /// Creates a new Register Site Complete event arg object, and populates the response type and the exception arguments.
        /// </summary>
        public RegisterSiteCompleteEventArgs(ResponseType response, Exception error, bool canceled)
            : base(error, canceled, null)
        {
            m_ResponseType = response;
        }

        /// <summary>
        /// Creates a new RegisterSiteCompleteEventArg that contains a collection of Registered Products.
        /// </summary>
        public RegisterSiteCompleteEventArgs(ResponseType response, ProductCollection<RegisteredProduct> products, TimeSpan reconnectDelay)
            : base(null, false, null)
        {
            m_ResponseType = response;
            m_Products = products;
            m_MaxReconnectDelay = reconnectDelay;
        }
        #endregion // Constructors and Destructors

        #region Properties

        /// <summary>
        /// A collection of registered products
        /// </summary>
        public ProductCollection<RegisteredProduct> RegisteredProducts
        {
            get { return m_Products; }
        }

        /// <summary>
        /// The response to the Register Site action.
        /// </summary>
        public ResponseType Result
        {
            get { return m_ResponseType; }
        }

        /// <summary>
        /// The maximum reconnect delay.
        /// </summary>
        public TimeSpan MaxReconnectDelay
        {
            get { return m_MaxReconnectDelay; }
        }
        #endregion //Properties
    }
}
