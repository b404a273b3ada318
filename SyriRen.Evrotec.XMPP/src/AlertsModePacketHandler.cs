/*
 * Answers the alerts-mode get and set requests that arrive on an XMPP client session, by handing
 * each one to a callback delegate that the host program assigns. InitializePacketHandlers
 * registers a single dispatch method with the session for both packet types. That method checks
 * whether the matching delegate is set, then queues the work on a thread pool thread, or replies
 * with an error straight away. The queued worker calls the delegate and turns its result code into
 * either a result packet or a specific error packet. The session reference and the two delegates
 * are shared between the dispatching thread and the pool threads. Clearing any of them, through
 * Dispose or the properties, makes later work items do nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;

using SyriRen.Evrotec.XMPP;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;

using SyriRen.Logging;
using System.Threading;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Its methods never throw to their caller: the dispatch method and both workers catch every
    /// exception, log it, and try to send an internal-server-error reply.
    /// </summary>
    public class AlertsModePacketHandler : IDisposable, IEvrotecXmppPacketHandler
    {
        /// <summary>
        /// Makes the body of Dispose run only once, whether Dispose is called by the caller or by
        /// the finalizer.
        /// </summary>
        protected bool m_disposed = false;

        /// <summary>
        /// Used to send every reply. Dispose sets it to null, and the worker and send methods check
        /// for null before use, so replies stop after disposal.
        /// </summary>
        protected ClientSessionManager m_session;
        /// <summary>
        /// May be null if the named log could not be opened, so every write below is guarded by a
        /// null check.
        /// </summary>
        protected ILog m_evrotecLog;

        //delegates
        protected HandlerDelegates.AlertsModeGetHandlerDelegate
                                m_alertsModeGetHandler = null;
        /// <summary>
        /// A null delegate means there is no handler for that packet type: the dispatcher then
        /// answers with a feature-not-implemented error instead of queuing work.
        /// </summary>
        protected HandlerDelegates.AlertsModeSetHandlerDelegate
                                m_alertsModeSetHandler = null;

        #region constructors / destructors / dispose methods

        /// <summary>
        /// Only stores the session and opens the log. Packets are not received until
        /// InitializePacketHandlers is called with the session.
        /// </summary>
        public AlertsModePacketHandler(ClientSessionManager session)
        {
            m_session = session;
            m_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");
        }

        /// <summary>
        /// Only runs if Dispose was never called, because Dispose suppresses finalization. Dispose
        /// here only drops a reference.
        /// </summary>
        ~AlertsModePacketHandler()
        {
            if (!m_disposed)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Clears the session reference but leaves the packet handlers registered. Removing them is
        /// done separately by UninitializePacketHandlers.
        /// </summary>
        public void Dispose()
        {
            if (!m_disposed)
            {
                m_disposed = true;

                // Work items that are already queued still run, but they find a null session and
                // exit without replying.
                m_session = null;
                //work items are queued as thread pool threads and will be terminated
                //when the program exits
            }

            // Keep the garbage collector from needlessly finalizing this object.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region message handling methods

        /// <summary>
        /// Both packet types go to the same HandleIncomingPacket, which branches on the packet's
        /// runtime type.
        /// </summary>
        public void InitializePacketHandlers(Session session)
        {
            session.AddHandler(
                typeof(Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetPacket),
                HandleIncomingPacket);

            session.AddHandler(
                typeof(Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetPacket),
                HandleIncomingPacket);
        }

        /// <summary>
        /// Removal must pass the same method as registration, so the two stay paired. Both packet
        /// types are removed.
        /// </summary>
        public void UninitializePacketHandlers(Session session)
        {
            session.RemoveHandler(
                typeof(Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetPacket),
                HandleIncomingPacket);

            session.RemoveHandler(
                typeof(Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetPacket),
                HandleIncomingPacket);
        }
        #endregion

        #region public properties

        /**
         * <summary>Get or Set the GetHandlerDelegateCallback</summary> 
        */ 
        public HandlerDelegates.AlertsModeGetHandlerDelegate AlertsModeGetHandler
        {
            // The worker reads the field again when it runs. If it is set to null after a packet
            // was queued, that packet gets no reply at all.
            get { return m_alertsModeGetHandler; }
            set { m_alertsModeGetHandler = value; }
        }

        /**
         * <summary>Get or Set the SetHandlerDelegateCallback</summary> 
        */
        public HandlerDelegates.AlertsModeSetHandlerDelegate AlertsModeSetHandler
        {
            // The same applies here: setting this to null while a set request is queued leaves
            // that request without a reply.
            get { return m_alertsModeSetHandler; }
            set { m_alertsModeSetHandler = value; }
        }
        #endregion

        #region protected packet handler methods

        /// <summary>
        /// Runs on the session's packet-dispatch thread, so it only decides and queues. The
        /// delegate itself runs later on a pool thread.
        /// </summary>
        private void HandleIncomingPacket(Packet p)
        {
            //thread entry
            ClientSessionManager.SetThreadCulture();

            //handle the incoming packet
            try
            {
                // The two flags separate three outcomes: no handler (both false), handler found
                // but queuing failed (true, false), and work queued (both true).
                bool bHandlerExists = false;
                bool bWorkItemQueued = false;

                // A packet of any other type leaves both flags false, so it is answered as not
                // implemented.
                if (p is Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetPacket)
                {
                    Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetPacket getPacket
                        = p as Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetPacket;

                    // The delegate is checked here at dispatch time and again inside the worker.
                    // The packet is passed to the worker as the thread pool state object.
                    if (null != m_alertsModeGetHandler)
                    {
                        bHandlerExists = true;

                        //process the packet on a thread pool thread so the 
                        //packet dispatching thread doesn't get tied up for 
                        //a long time...
                        bWorkItemQueued = ThreadPool.QueueUserWorkItem(
                            GetHandlerCallback, getPacket);
                    }
                }
                else if (p is Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetPacket)
                {
                    Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetPacket setPacket
                        = p as Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetPacket;

                    if (null != m_alertsModeSetHandler)
                    {
                        bHandlerExists = true;

                        //process the packet on a thread pool thread so the 
                        //packet dispatching thread doesn't get tied up for 
                        //a long time...
                        bWorkItemQueued = ThreadPool.QueueUserWorkItem(
                            SetHandlerCallback, setPacket);
                    }
                }

                // Example: a get packet arrives while AlertsModeGetHandler is null. bHandlerExists
                // stays false, the packet XML is logged, and a feature-not-implemented error
                // naming the packet type is sent.
                if (!bHandlerExists)
                {   //send back a feature not supported packet error
                    if (null != m_evrotecLog)
                    {
                        m_evrotecLog.Write(LogLevel.SIGNIFICANT, "XMPP",
                            string.Format(CultureInfo.InvariantCulture,
                                         "XMPP Session Manager: {0}.{1}: No handler is registered for {2}: {3}",
                                            MethodInfo.GetCurrentMethod().DeclaringType.Name,
                                            MethodInfo.GetCurrentMethod().Name,
                                            p.GetType().Name,
                                            p.GetXML()
                        ));
                    }
                    // This uses the throwing send. If it fails, the catch below logs the failure
                    // and sends an internal-server-error through the no-throw variant.
                    ErrorPacketHelper.SendAndForgetErrorPacket(
                        m_session, p,
                        new FeatureNotImplementedPacketException(
                            p, string.Format(CultureInfo.CurrentCulture,
                                    SyriRen.Evrotec.XMPP.Properties.Resources.FeatureNotImplementedPacketException_NoHandler_Message,
                                    p.GetType().Name)
                        ));
                }
                else if (!bWorkItemQueued)
                {   //internal condition, something's whacked...
                    // Reached only when QueueUserWorkItem returned false, so a handler existed but
                    // the packet will never be processed.
                    if (null != m_evrotecLog)
                    {
                        m_evrotecLog.Write(LogLevel.SIGNIFICANT, "XMPP",
                            string.Format(CultureInfo.InvariantCulture,
                                "XMPP Session Manager: {0}.{1}: Failed to queue work item to process {2}: {3}",
                                    MethodInfo.GetCurrentMethod().DeclaringType.Name,
                                    MethodInfo.GetCurrentMethod().Name,
                                    p.GetType().Name,
                                    p.GetXML()
                        ));
                    }

                    // The no-throw send is used because this is already an error path, and a
                    // second failure would only reach the general catch.
                    ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(
                        m_session, p,
                        new InternalServerErrorPacketException(
                            p, string.Format(CultureInfo.CurrentCulture,
                                SyriRen.Evrotec.XMPP.Properties.Resources.InternalServerErrorPacketException_FailedToQueueWorkItem_Message,
                                p.GetType().Name)
                        ));
                }
            }
            catch (Exception generalException)
            {   //all other exceptions
                //make certain we don't  terminate the thead
                if (null != m_evrotecLog)
                {
                    // The log entry includes the packet XML and the full exception text, which the
                    // error reply sent to the peer does not carry.
                    m_evrotecLog.Write(SyriRen.Logging.LogLevel.SIGNIFICANT,
                        "XMPP", string.Format(CultureInfo.InvariantCulture,
                            "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                            MethodInfo.GetCurrentMethod().DeclaringType.Name,
                            MethodInfo.GetCurrentMethod().Name,
                            p.GetType().Name,
                            p.GetXML(),
                            generalException
                            ));
                }

                // This exception constructor takes the message first, then the packet, the
                // exception and the report action, unlike the constructors above, which take the
                // packet first.
                ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(
                    m_session, p,
                    new InternalServerErrorPacketException(string.Format(
                            CultureInfo.CurrentCulture,
                            SyriRen.Evrotec.XMPP.Properties.Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                            MethodInfo.GetCurrentMethod().DeclaringType.Name,
                            MethodInfo.GetCurrentMethod().Name),
                        p, generalException, PacketExceptionActionTypeEnum.report
                        ));
            }

            //END OF THREAD
        }

        /***************************************************************
         *          a  l  e  r  t  s     m  o  d  e     g  e  t
         ***************************************************************/
        private void GetHandlerCallback(object state)
        {
            //thread entry
            ClientSessionManager.SetThreadCulture();

            // Both checks repeat because Dispose or the property setter may have cleared these
            // after queuing. If either is null, the request is dropped with no reply.
            if ((null != m_session) && (null != m_alertsModeGetHandler))
            {
                Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetPacket
                    getPacket = state as Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetPacket;

                // state is typed as object. A value of the wrong type becomes null after the
                // as-cast and is silently skipped.
                if (null != getPacket)
                {
                    try
                    {
                        // build the result and call the handler
                        Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetResultPacket resultPacket =
                            new Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeGetResultPacket(getPacket);

                        // The delegate receives an empty list and an empty string by reference. It
                        // may fill them or replace them, and whatever it leaves is copied into the
                        // reply.
                        List<KeyValuePair<string, string>> alertsModes = new List<KeyValuePair<string, string>>();
                        string activeAlertsMode = string.Empty;
                        // Only the returned code decides the reply. An exception thrown by the
                        // delegate goes to the catch below instead.
                        AlertsModeGetResult result = m_alertsModeGetHandler(ref alertsModes, ref activeAlertsMode);

                        // The values are copied before the switch, so they are set even on
                        // failure, but the packet is only sent when the result is Success.
                        resultPacket.ActiveAlertsMode = activeAlertsMode;
                        resultPacket.AlertsModes = alertsModes;

                        //handle the result
                        switch (result)
                        {
                            case AlertsModeGetResult.Success:
                                {
                                    // Goes through the guarded helper, so if the session is
                                    // disconnected the result is dropped without error.
                                    SendAndForget(resultPacket);
                                }
                                break;
                            // Any unknown result value falls through with UnexpectedError and is
                            // reported as an internal server error.
                            case AlertsModeGetResult.UnexpectedError:
                            default:
                                {
                                    //there was an error, return an error packet
                                    ErrorPacketHelper.SendAndForgetErrorPacket(
                                                        m_session, getPacket,
                                                        new InternalServerErrorPacketException(
                                                            SyriRen.Evrotec.XMPP.Properties.Resources.InternalServerErrorPacketException_UnexpectedError_Message,
                                                            getPacket, PacketExceptionActionTypeEnum.report));
                                }
                                break;
                        }

                    }
                    catch (Exception generalException)
                    {   //all other exceptions
                        //make certain we don't  terminate the thead
                        if (null != m_evrotecLog)
                        {
                            // getPacket is non-null here, because the try block only runs after
                            // the null check above.
                            m_evrotecLog.Write(SyriRen.Logging.LogLevel.SIGNIFICANT,
                                "XMPP", string.Format(CultureInfo.InvariantCulture,
                                    "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                                    MethodInfo.GetCurrentMethod().DeclaringType.Name,
                                    MethodInfo.GetCurrentMethod().Name,
                                    getPacket.GetType().Name,
                                    getPacket.GetXML(),
                                    generalException
                                    ));
                        }

                        // The no-throw send keeps this catch from raising a second exception on
                        // the pool thread.
                        ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(
                            m_session, getPacket,
                            new InternalServerErrorPacketException(string.Format(
                                    CultureInfo.CurrentCulture,
                                    SyriRen.Evrotec.XMPP.Properties.Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                                    MethodInfo.GetCurrentMethod().DeclaringType.Name,
                                    MethodInfo.GetCurrentMethod().Name),
                                getPacket, generalException, PacketExceptionActionTypeEnum.report
                                ));
                    }
                }
            }

            //END OF THREAD
        }

        /***************************************************************
         *          a  l  e  r  t  s     m  o  d  e     s  e  t
         ***************************************************************/
        private void SetHandlerCallback(object state)
        {
            //thread entry
            ClientSessionManager.SetThreadCulture();

            // As in the get worker, a session or delegate cleared after queuing means the request
            // is dropped with no reply.
            if ((null != m_session) && (null != m_alertsModeSetHandler))
            {
                Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetPacket
                    setPacket = state as Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetPacket;

                if (null != setPacket)
                {
                    try
                    {
                        // build the result and call the handler
                        Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetResultPacket resultPacket =
                            new Syriren.XMPP.Coversant2007.Packets.RemoteViewing.AlertsModeSetResultPacket(setPacket);

                        // The requested mode name is passed through without checking. Null, empty
                        // or unknown names are rejected only through the delegate's result code.
                        AlertsModeSetResult result = m_alertsModeSetHandler(setPacket.ActiveAlertsMode);

                        //handle the result
                        switch (result)
                        {
                            case AlertsModeSetResult.Success:
                                {
                                            SendAndForget(resultPacket);
                                }
                                break;
                            // Client-side errors use the terminateConnection action, whereas the
                            // unexpected-error cases below use report.
                            case AlertsModeSetResult.NullOrEmptyArgumentException:
                                {
                                    //there was an error, null or empty alerts mode name return an error packet
                                    ErrorPacketHelper.SendAndForgetErrorPacket(
                                                        m_session, setPacket,
                                                        new NotAcceptablePacketException(
                                                            SyriRen.Evrotec.XMPP.Properties.Resources.NotAcceptablePacketException_NullOrEmptyArgument_Message,
                                                            setPacket, PacketExceptionActionTypeEnum.terminateConnection));
                                }
                                break;
                            // Example: a request for mode "X" that the delegate does not recognise
                            // gives a not-acceptable error whose message is formatted with "X".
                            case AlertsModeSetResult.InvalidModeException:
                                {
                                    //there was an error, alerts mode name not in list return an error packet
                                    ErrorPacketHelper.SendAndForgetErrorPacket(
                                                        m_session, setPacket,
                                                        new NotAcceptablePacketException(
                                                            string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                            SyriRen.Evrotec.XMPP.Properties.Resources.AlertsModeSetResult_InvalidModeException_Message,
                                                            setPacket.ActiveAlertsMode),
                                                            setPacket, PacketExceptionActionTypeEnum.terminateConnection));
                                }
                                break;
                            // Unknown result values are handled the same way as UnexpectedError.
                            case AlertsModeSetResult.UnexpectedError:
                            default:
                                {
                                    //there was an error, return an error packet
                                    ErrorPacketHelper.SendAndForgetErrorPacket(
                                                        m_session, setPacket,
                                                        new InternalServerErrorPacketException(
                                                            SyriRen.Evrotec.XMPP.Properties.Resources.InternalServerErrorPacketException_UnexpectedError_Message,
                                                            setPacket, PacketExceptionActionTypeEnum.report));
                                }
                                break;
                        }

                    }
                    catch (Exception generalException)
                    {   //all other exceptions
                        //make certain we don't  terminate the thead
                        if (null != m_evrotecLog)
                        {
                            m_evrotecLog.Write(SyriRen.Logging.LogLevel.SIGNIFICANT,
                                "XMPP", string.Format(CultureInfo.InvariantCulture,
                                    "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                                    MethodInfo.GetCurrentMethod().DeclaringType.Name,
                                    MethodInfo.GetCurrentMethod().Name,
                                    setPacket.GetType().Name,
                                    setPacket.GetXML(),
                                    generalException
                                    ));
                        }

                        // setPacket is non-null here, because the try block only runs after the
                        // null check above.
                        ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(
                            m_session, setPacket,
                            new InternalServerErrorPacketException(string.Format(
                                    CultureInfo.CurrentCulture,
                                    SyriRen.Evrotec.XMPP.Properties.Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                                    MethodInfo.GetCurrentMethod().DeclaringType.Name,
                                    MethodInfo.GetCurrentMethod().Name),
                                setPacket, generalException, PacketExceptionActionTypeEnum.report
                                ));
                    }
                }
            }

            //END OF THREAD
        }

        #endregion

        #region send methods
        /// <summary>
        /// Sends only while the session is set and connected, and otherwise drops the packet
        /// silently. Exceptions from the session's send reach the caller's catch block.
        /// </summary>
        private void SendAndForget(Packet p)
        {
            if ((null != m_session) && m_session.IsConnected)
            {
                m_session.SendAndForget(p);
            }
        }

        /// <summary>
        /// Uses the same guard as SendAndForget but calls the session's no-throw send.
        /// </summary>
        private void SendAndForgetNoThrow(Packet p)
        {
            if ((null != m_session) && m_session.IsConnected)
            {
                m_session.SendAndForgetNoThrow(p);
            }
        }
        #endregion
    }// class 
}
