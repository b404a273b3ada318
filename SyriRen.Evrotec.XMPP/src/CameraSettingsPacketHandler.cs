/*
 * Receives camera get-settings and set-settings requests from a Soap.Box session and answers each
 * one with a result response or an XMPP error packet. InitializePacketHandlers routes both packet
 * types to HandleIncomingPacket. That method checks for an application delegate for the packet
 * type and queues the work to the thread pool. GetHandlerCallback or SetHandlerCallback then call
 * the delegate and turn its result code into a reply. The session and the two delegates are shared
 * between the receiving thread and the pool threads, so each callback checks them again before
 * using them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Reflection;
using System.Globalization;

using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using SyriRen.Logging;
using SyriRen.Evrotec.XMPP.Properties;

using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;
using Syriren.Core.Interfaces;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Once Dispose has run and m_session is null, queued callbacks do nothing and SendAndForget
    /// drops packets.
    /// </summary>
    public class CameraSettingsPacketHandler : IDisposable, IEvrotecXmppPacketHandler
    {
        #region Member Variables

        /// <summary>
        /// Has dispose been called successfully.
        /// </summary>
        protected bool m_disposed;

        /// <summary>
        /// My Soap.Box Session.
        /// </summary>
        protected ClientSessionManager m_session;

        /// <summary>
        /// The Log to write logging messages to.
        /// </summary>
        protected ILog m_evrotecLog;

        /// <summary>
        /// Application callback that fills in camera settings and constraints; when null, get
        /// requests are answered with a feature-not-implemented error.
        /// </summary>
        protected HandlerDelegates.CameraGetSettingsHandlerDelegate m_cameraGetSettingsHandler;
        /// <summary>
        /// Application callback that applies new camera settings; when null, set requests are
        /// answered with a feature-not-implemented error.
        /// </summary>
        protected HandlerDelegates.CameraSetSettingsHandlerDelegate m_cameraSetSettingsHandler;

        #endregion // Member Variables
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the CameraSettingsPacketHandler class.
        /// <param name="session">The my session.</param>
        /// </summary>
        public CameraSettingsPacketHandler(ClientSessionManager session)
        {
            // Set session
            this.m_session = session;

            // Open the event log.
            this.m_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CameraSettingsPacketHandler"/> class. 
        /// </summary>
        ~CameraSettingsPacketHandler()
        {
            // The finalizer reaches this only if Dispose was never called, because Dispose
            // suppresses finalization.
            if (!this.m_disposed)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Handlers registered on a session are not removed here, so call
        /// UninitializePacketHandlers first if the factory should stop routing packets to this
        /// instance.
        /// </summary>
        public void Dispose()
        {
            if (!this.m_disposed)
            {
                m_disposed = true;
                // Clearing the session makes any callback still waiting in the thread pool skip
                // its work, since both callbacks test m_session before doing anything.
                this.m_session = null;
            }
            // Runs even on a repeated call, which has no other effect.
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// The session passed here is used only as a packet factory for routing; replies go through
        /// the ClientSessionManager given to the constructor.
        /// </summary>
        public void InitializePacketHandlers(Session session)
        {
            // Uses the session as a PacketFactory so handlers can be registered by packet type.
            Coversant.SoapBox.Base.PacketFactory factory = session;

            // Both packet types share one entry point, which sorts them by runtime type.
            factory.AddHandler(typeof(CameraGetSettingsPacket),
                new PacketFactory.PacketReceivedDelegate(HandleIncomingPacket));
            factory.AddHandler(typeof(CameraSetSettingsPacket),
                new PacketFactory.PacketReceivedDelegate(HandleIncomingPacket));            
        }
        /// <summary>
        /// Removes the same two packet-type routes that InitializePacketHandlers added, using fresh
        /// delegates over the same method and instance.
        /// </summary>
        public void UninitializePacketHandlers(Session session)
        {
            Coversant.SoapBox.Base.PacketFactory factory = session;

            factory.RemoveHandler(typeof(CameraSetSettingsPacket),
                new PacketFactory.PacketReceivedDelegate(HandleIncomingPacket));
            factory.RemoveHandler(typeof(CameraGetSettingsPacket),
                new PacketFactory.PacketReceivedDelegate(HandleIncomingPacket));

        }


        #region Properties

        /// <summary>
        /// The value read when a packet arrives decides whether it is queued, and the callback
        /// reads it again before calling it.
        /// </summary>
        public HandlerDelegates.CameraGetSettingsHandlerDelegate CameraGetSettingsHandler
        {
            get { return m_cameraGetSettingsHandler; }
            set { m_cameraGetSettingsHandler = value; }
        }

        /// <summary>
        /// Works like CameraGetSettingsHandler, but is used for set requests.
        /// </summary>
        public HandlerDelegates.CameraSetSettingsHandlerDelegate CameraSetSettingsHandler
        {
            get { return m_cameraSetSettingsHandler; }
            set { m_cameraSetSettingsHandler = value; }
        }

        #endregion // Properties

        #region Private Functions

        /// <summary>
        /// Handler for incoming camera settings packets.
        /// </summary>
        /// <param name="p">The incoming packet.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="Required to propogate back the response packets")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Implementation may change in the future")]
        private void HandleIncomingPacket(Packet p)
        {
            // Gives this receiving thread the session's culture before any CurrentCulture resource
            // message is formatted.
            ClientSessionManager.SetThreadCulture();

            try
            {
                // These two flags choose the error reply: not handled gives
                // feature-not-implemented, and handled but not queued gives internal-server-error.
                bool handled = false;
                bool successfullyQueued = false;

                // A packet of neither type leaves handled false, so it also gets the
                // feature-not-implemented reply.
                if (p is CameraGetSettingsPacket)
                {
                    CameraGetSettingsPacket pk = p as CameraGetSettingsPacket;
                    if (m_cameraGetSettingsHandler != null)
                    {
                        handled = true;
                        // The delegate runs on a pool thread, so this method returns to the
                        // session without waiting for the application.
                        successfullyQueued = ThreadPool.QueueUserWorkItem(new WaitCallback(GetHandlerCallback), pk);
                    }
                }
                else if (p is CameraSetSettingsPacket)
                {
                    CameraSetSettingsPacket pk = p as CameraSetSettingsPacket;
                    if (m_cameraSetSettingsHandler != null)
                    {
                        handled = true;
                        successfullyQueued = ThreadPool.QueueUserWorkItem(new WaitCallback(SetHandlerCallback), pk);
                    }
                }
                #region Error handling
                // For example, a get request that arrives while CameraGetSettingsHandler is null
                // is logged at Information level and answered with a feature-not-implemented
                // error.
                if (!handled)
                {
                    // Log the requested feature is not implemented.
                    if (m_evrotecLog != null)
                    {
                        m_evrotecLog.Write(LogLevel.Information, "XMPP", string.Format(
                            CultureInfo.InvariantCulture,
                            "XMPP Session Manager: {0}.{1}: No handler is registered for {2}: {3}",
                            MethodBase.GetCurrentMethod().DeclaringType.Name,
                            MethodBase.GetCurrentMethod().Name,
                            p.GetType().Name,
                            p.GetXML()));
                    }

                    // Uses the throwing send variant, so a send failure here falls through to the
                    // catch block below.
                    ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p, new FeatureNotImplementedPacketException(
                        p, string.Format(
                          CultureInfo.CurrentCulture,
                          Resources.FeatureNotImplementedPacketException_NoHandler_Message,
                          p.GetType().Name)));
                }
                else if (!successfullyQueued)
                {
                    // Log the error
                    if (m_evrotecLog != null)
                    {
                        m_evrotecLog.Write(LogLevel.Information, "XMPP", string.Format(
                            CultureInfo.InvariantCulture,
                            "XMPP Session Manager: {0}.{1}: Failed to queue work item to process {2}: {3}",
                            MethodBase.GetCurrentMethod().DeclaringType.Name,
                            MethodBase.GetCurrentMethod().Name,
                            p.GetType().Name,
                            p.GetXML()));
                    }

                    // Uses the no-throw variant, so a failed send cannot raise a second exception
                    // from the error path.
                    ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p, new InternalServerErrorPacketException(
                        p, string.Format(
                          CultureInfo.CurrentCulture,
                          Resources.InternalServerErrorPacketException_FailedToQueueWorkItem_Message,
                          p.GetType().Name)));
                }
                #endregion
            }
            catch (Exception exception)
            {
                // Log the error
                if (m_evrotecLog != null)
                {
                    m_evrotecLog.Write(LogLevel.Information, "XMPP", string.Format(
                        CultureInfo.InvariantCulture,
                        "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                        MethodBase.GetCurrentMethod().DeclaringType.Name,
                        MethodBase.GetCurrentMethod().Name,
                        p.GetType().Name,
                        p.GetXML(),
                        exception));
                }

                // The last error reply of this method, sent with the Cancel action and the caught
                // exception attached.
                ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p, new InternalServerErrorPacketException(
                    string.Format(
                      CultureInfo.CurrentCulture,
                      Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                      MethodBase.GetCurrentMethod().DeclaringType.Name,
                      MethodBase.GetCurrentMethod().Name),
                      p,
                      exception,
                      PacketExceptionActionTypeEnum.Cancel));
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread with the queued get request as state.
        /// </summary>
        private void GetHandlerCallback(object state)
        {
            // Pool threads do not keep the culture of the thread that queued them, so it is set
            // again here.
            ClientSessionManager.SetThreadCulture();

            // The session or delegate may have been cleared since the packet was queued; if so,
            // the request is dropped without a reply.
            if (m_session != null && m_cameraGetSettingsHandler != null)
            {
                CameraGetSettingsPacket p = state as CameraGetSettingsPacket;
                if (p != null)
                {
                    try
                    {
                        // The response is built from the request and given the request's MAC
                        // before the delegate fills it in.
                        CameraGetSettingsResultResponse responsePacket = new CameraGetSettingsResultResponse(p);
                        responsePacket.Mac = p.Mac;

                        // The response object itself is passed through both interfaces, so the
                        // delegate writes its values straight into the packet that is sent.
                        ICamera cameraProperties = (ICamera)responsePacket;
                        ICameraConstraints cameraConstraints = (ICameraConstraints)responsePacket;

                        // If the delegate points the ref arguments at other objects, those objects
                        // are ignored, because responsePacket is sent and the locals are not read
                        // again.
                        CameraGetSettingsResult result = m_cameraGetSettingsHandler(p.Mac, ref cameraProperties, ref cameraConstraints);

                        switch (result)
                        {
                            case CameraGetSettingsResult.Success:
                                // Goes through the private guard, so a success reply is quietly
                                // dropped if the session has disconnected.
                                SendAndForget(responsePacket);
                                break;

                            case CameraGetSettingsResult.CameraWithMacAddressNotFound:
                                // Uses the Modify action and puts the requested MAC in the
                                // message, because a different MAC may succeed.
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p, new ItemNotFoundPacketException(
                                    string.Format(
                                      CultureInfo.CurrentCulture,
                                      Resources.CameraSettingsResult_CameraWithMacAddressNotFound_Message,
                                      p.Mac),
                                      p,
                                      PacketExceptionActionTypeEnum.Modify));
                                break;

                            case CameraGetSettingsResult.CameraNotDetected:
                                // Uses the Cancel action, since retrying the same request is not
                                // expected to help.
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p, new ItemNotFoundPacketException(
                                    Resources.CameraSettingsResult_CameraNotDetected_Message,
                                      p,
                                      PacketExceptionActionTypeEnum.Cancel));
                                break;

                            default:
                                // Any result code not handled above becomes an
                                // internal-server-error reply.
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p, new InternalServerErrorPacketException(
                                    Resources.InternalServerErrorPacketException_UnexpectedError_Message,
                                      p,
                                      PacketExceptionActionTypeEnum.Cancel));
                                break;
                        }

                    }
                    catch (Exception exception)
                    {
                        // Log an unhandled exception.
                        if (m_evrotecLog != null)
                        {
                            m_evrotecLog.Write(LogLevel.Information, "XMPP", string.Format(
                                CultureInfo.InvariantCulture,
                                "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                                MethodBase.GetCurrentMethod().DeclaringType.Name,
                                MethodBase.GetCurrentMethod().Name,
                                p.GetType().Name,
                                p.GetXML(),
                                exception));
                        }

                        // Uses the no-throw send, so an exception from the delegate ends here and
                        // does not escape the pool thread.
                        ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p, new InternalServerErrorPacketException(
                            string.Format(
                              CultureInfo.CurrentCulture,
                              Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                              MethodBase.GetCurrentMethod().DeclaringType.Name,
                              MethodBase.GetCurrentMethod().Name),
                              p,
                              exception,
                              PacketExceptionActionTypeEnum.Cancel));
                    }
                }
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread with the queued set request as state, and follows the same
        /// guards and result mapping as GetHandlerCallback.
        /// </summary>
        private void SetHandlerCallback(object state)
        {
            ClientSessionManager.SetThreadCulture();

            if (m_session != null && m_cameraSetSettingsHandler != null)
            {
                CameraSetSettingsPacket p = state as CameraSetSettingsPacket;
                if (p != null)
                {
                    try
                    {
                        // The reply is created before the delegate runs, but it is sent only on
                        // Success.
                        CameraSetSettingsResultResponse responsePacket = new CameraSetSettingsResultResponse(p);
                        // The request packet itself carries the new settings, so it is handed to
                        // the delegate through ICamera and not copied.
                        ICamera cameraProperties = (ICamera)p;

                        CameraSetSettingsResult result = m_cameraSetSettingsHandler(cameraProperties);

                        switch (result)
                        {
                            case CameraSetSettingsResult.Success:
                                SendAndForget(responsePacket);
                                break;

                            case CameraSetSettingsResult.CameraWithMacAddressNotFound:
                                // The MAC in the message comes from the request, since the set
                                // delegate gets no separate MAC argument.
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p, new ItemNotFoundPacketException(
                                    string.Format(
                                      CultureInfo.CurrentCulture,
                                      Resources.CameraSettingsResult_CameraWithMacAddressNotFound_Message,
                                      p.Mac),
                                      p,
                                      PacketExceptionActionTypeEnum.Modify));
                                break;

                            case CameraSetSettingsResult.CameraNotDetected:
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p, new ItemNotFoundPacketException(
                                    Resources.CameraSettingsResult_CameraNotDetected_Message,
                                      p,
                                      PacketExceptionActionTypeEnum.Cancel));
                                break;

                            default:
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p, new InternalServerErrorPacketException(
                                    Resources.InternalServerErrorPacketException_UnexpectedError_Message,
                                      p,
                                      PacketExceptionActionTypeEnum.Cancel));
                                break;
                        }

                    }
                    catch (Exception exception)
                    {
                        // Log an unhandled exception.
                        if (m_evrotecLog != null)
                        {
                            m_evrotecLog.Write(LogLevel.Information, "XMPP", string.Format(
                                CultureInfo.InvariantCulture,
                                "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                                MethodBase.GetCurrentMethod().DeclaringType.Name,
                                MethodBase.GetCurrentMethod().Name,
                                p.GetType().Name,
                                p.GetXML(),
                                exception));
                        }

                        ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p, new InternalServerErrorPacketException(
                            string.Format(
                              CultureInfo.CurrentCulture,
                              Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                              MethodBase.GetCurrentMethod().DeclaringType.Name,
                              MethodBase.GetCurrentMethod().Name),
                              p,
                              exception,
                              PacketExceptionActionTypeEnum.Cancel));
                    }
                }
            }
        }

        /// <summary>
        /// Sends only while a session is present and connected; otherwise the packet is discarded
        /// without any error.
        /// </summary>
        private void SendAndForget(Packet p)
        {
            if (m_session != null && m_session.IsConnected)
            {
                m_session.SendAndForget(p);
            }
        }
        /// <summary>
        /// Uses the same connection guard as SendAndForget, but calls the session's no-throw send.
        /// </summary>
        private void SendAndForgetNoThrow(Packet p)
        {
            if (m_session != null && m_session.IsConnected)
            {
                m_session.SendAndForgetNoThrow(p);
            }
        }

        #endregion // Private Functions
    }
}
