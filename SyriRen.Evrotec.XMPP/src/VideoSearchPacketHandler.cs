/*
 * Receives video search requests that arrive on an XMPP session, runs each one on a thread-pool
 * thread, and answers with either a filled result packet or an error packet.
 * InitializePacketHandlers routes camera-list requests and query requests to one dispatcher,
 * HandleIncomingPacket. The dispatcher picks a callback by the packet's runtime type. It does so
 * only when the matching delegate property is set; otherwise it replies at once with an error.
 * Each callback checks the shared session and delegate again on the worker thread. It then passes
 * the request's values and the response's parts to the delegate and maps the delegate's result
 * code to a reply. Dispose clears the session reference, so queued work that runs afterwards does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;

using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;

using SyriRen.Logging;
using SyriRen.Evrotec.XMPP.Properties;

using Syriren.Core.Types;
using Syriren.Core.Types.VideoSearch;

using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// The class holds a reference to a ClientSessionManager but does not open or close it. Dispose
    /// only releases that reference and marks the handler as disposed.
    /// </summary>
    public class VideoSearchPacketHandler : IDisposable, IEvrotecXmppPacketHandler
    {
        #region Fields

        /// <summary>
        /// Set once by Dispose. The finalizer checks it so that it does not repeat Dispose.
        /// </summary>
        protected bool m_disposed;
        /// <summary>
        /// Replies go through this session. It becomes null after Dispose, and both callbacks and
        /// SendAndForget test for null before using it.
        /// </summary>
        protected ClientSessionManager m_session;

        /// <summary>
        /// Opened in the constructor. Every write is still guarded by a null check in case the
        /// lookup yields no log.
        /// </summary>
        protected ILog m_evrotecLog;

        /// <summary>
        /// The host supplies this delegate. If it is null when a camera request arrives, the
        /// dispatcher replies with FeatureNotImplemented instead of queuing work.
        /// </summary>
        protected HandlerDelegates.VideoSearchCamerasHandlerDelegate m_videoSearchCamerasHandler;
        protected HandlerDelegates.VideoSearchFieldsHandlerDelegate m_videoSearchFieldsHandler;
        /// <summary>
        /// The host supplies this delegate. If it is null when a query request arrives, the
        /// dispatcher replies with FeatureNotImplemented.
        /// </summary>
        protected HandlerDelegates.VideoSearchQueryHandlerDelegate m_videoSearchQueryHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// Building the handler does not subscribe it to anything; InitializePacketHandlers must be
        /// called before any packets reach it.
        /// </summary>
        public VideoSearchPacketHandler(ClientSessionManager session)
        {
            m_session = session;

            m_evrotecLog = Logs.OpenNamedLog("SyriRen Event Log");
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Finalizer path. Dispose here only sets fields, so it touches no other finalizable
        /// object.
        /// </summary>
        ~VideoSearchPacketHandler()
        {
            if (!m_disposed)
            {
                Dispose();
            }
        }

        #endregion

        #region IDisposable - Public Methods

        /// <summary>
        /// Safe to call more than once: only the first call changes state, but every call
        /// suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            if (!m_disposed)
            {
                m_disposed = true;
                // After this, any callback already queued on the thread pool sees a null session
                // and returns without calling the delegate or sending anything.
                m_session = null;
            }

            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both packet types are routed to the same method, which tells them apart by runtime type.
        /// The session passed here is the one the packets arrive on, and it need not be the field
        /// m_session.
        /// </summary>
        public void InitializePacketHandlers(Session session)
        {
            session.AddHandler(typeof(VideoSearchCamerasGetPacket), HandleIncomingPacket);
            session.AddHandler(typeof(VideoSearchQueryGetPacket), HandleIncomingPacket);
        }

        /// <summary>
        /// Removal passes the same method group for the same types, so it reverses exactly what
        /// InitializePacketHandlers added.
        /// </summary>
        public void UninitializePacketHandlers(Session session)
        {
            session.RemoveHandler(typeof(VideoSearchCamerasGetPacket), HandleIncomingPacket);
            session.RemoveHandler(typeof(VideoSearchQueryGetPacket), HandleIncomingPacket);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The field behind this property is read twice: once when the packet is dispatched, and
        /// again on the worker thread. If it is cleared in between, the request is dropped without
        /// any reply.
        /// </summary>
        public HandlerDelegates.VideoSearchCamerasHandlerDelegate VideoSearchCamerasHandler
        {
            get { return m_videoSearchCamerasHandler; }
            set { m_videoSearchCamerasHandler = value; }
        }

        public HandlerDelegates.VideoSearchFieldsHandlerDelegate VideoSearchFieldsHandler
        {
            get { return m_videoSearchFieldsHandler; }
            set { m_videoSearchFieldsHandler = value; }
        }

        public HandlerDelegates.VideoSearchQueryHandlerDelegate VideoSearchQueryHandler
        {
            get { return m_videoSearchQueryHandler; }
            set { m_videoSearchQueryHandler = value; }
        }

        #endregion

        #region Incoming Packet Handlers

        private void HandleIncomingPacket(Packet p)
        {
            // Sets the culture on the calling thread, because the error messages below are
            // formatted with CultureInfo.CurrentCulture.
            ClientSessionManager.SetThreadCulture();

            try
            {
                // handled means a delegate was present, and queued means the thread pool accepted
                // the work item. Three outcomes follow. With no delegate, the reply is
                // FeatureNotImplemented. With a delegate but a failed queue, the reply is
                // InternalServerError. When both succeed, nothing more happens here, because the
                // callback sends the reply.
                bool handled = false;
                bool queued = false;

                if (p is VideoSearchCamerasGetPacket)
                {
                    VideoSearchCamerasGetPacket request = p as VideoSearchCamerasGetPacket;

                    if (null != m_videoSearchCamerasHandler)
                    {
                        handled = true;
                        // QueueUserWorkItem returns false when the item could not be queued. That
                        // result feeds the second error branch below.
                        queued = ThreadPool.QueueUserWorkItem(
                            new WaitCallback(CamerasGetHandlerCallback),
                            request);
                    }
                }
                else if (p is VideoSearchQueryGetPacket)
                {
                    VideoSearchQueryGetPacket request = p as VideoSearchQueryGetPacket;

                    if (null != m_videoSearchQueryHandler)
                    {
                        handled = true;
                        queued = ThreadPool.QueueUserWorkItem(
                            new WaitCallback(QueryGetHandlerCallback),
                            request);
                    }
                }

                if (!handled)
                {
                    if (null != m_evrotecLog)
                    {
                        m_evrotecLog.Write(LogLevel.Debug, "XMPP",
                            string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: {0}.{1}: No handler is registered for {2}: {3}",
                                MethodBase.GetCurrentMethod().DeclaringType.Name,
                                MethodBase.GetCurrentMethod().Name,
                                p.GetType().Name,
                                p.GetXML()));
                    }

                    // Uses the throwing variant. If sending fails, the catch block below logs the
                    // exception and tries again with an InternalServerError through the NoThrow
                    // variant.
                    ErrorPacketHelper.SendAndForgetErrorPacket(m_session, p,
                        new FeatureNotImplementedPacketException(p,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.FeatureNotImplementedPacketException_NoHandler_Message,
                                p.GetType().Name)));
                }
                else if (!queued)
                {
                    if (null != m_evrotecLog)
                    {
                        m_evrotecLog.Write(LogLevel.Debug, "XMPP",
                            string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: {0}.{1}: Failed to queue work item to process {2}: {3}",
                                MethodBase.GetCurrentMethod().DeclaringType.Name,
                                MethodBase.GetCurrentMethod().Name,
                                p.GetType().Name,
                                p.GetXML()));
                    }

                    // Uses the NoThrow variant, so a send failure here does not reach the catch
                    // block.
                    ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session, p,
                        new InternalServerErrorPacketException(p,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.InternalServerErrorPacketException_FailedToQueueWorkItem_Message,
                                p.GetType().Name)));
                }
            }
            catch (Exception ex)
            {
                if (null != m_evrotecLog)
                {
                    m_evrotecLog.Write(LogLevel.Debug, "XMPP",
                        string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                            MethodBase.GetCurrentMethod().DeclaringType.Name,
                            MethodBase.GetCurrentMethod().Name,
                            p.GetType().Name,
                            p.GetXML(),
                            ex));
                }

                // Last-resort reply for anything thrown above, including a failed
                // FeatureNotImplemented send. It uses the NoThrow variant, so this handler does
                // not throw again.
                ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session,
                    p,
                    new InternalServerErrorPacketException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                            MethodBase.GetCurrentMethod().DeclaringType.Name,
                            MethodBase.GetCurrentMethod().Name),
                        p,
                        ex,
                        PacketExceptionActionTypeEnum.Error));
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It checks the session and delegate again because Dispose
        /// or a property setter may have run since the work was queued. If state is not a camera
        /// request, no reply is sent.
        /// </summary>
        private void CamerasGetHandlerCallback(object state)
        {
            ClientSessionManager.SetThreadCulture();

            if ((null != m_session) && (null != m_videoSearchCamerasHandler))
            {
                VideoSearchCamerasGetPacket request = state as VideoSearchCamerasGetPacket;

                if (null != request)
                {
                    try
                    {
                        // create the response packet
                        VideoSearchCamerasResultPacket response = new VideoSearchCamerasResultPacket(request);

                        // get the "attribute" values from the packet
                        int latestRequestCount = request.LatestVideoRequestCount;
                        // The list may be null. The not-found branch below falls back to a generic
                        // message in that case.
                        List<MacAddress> requestedCameras = request.RequestedCameras;

                        // get the reference to the actual cameras list in the packet
                        VideoSearchCameraCollection cameras = response.Cameras;
                        
                        // call the handler
                        VideoSearchCamerasResult handlerResult = m_videoSearchCamerasHandler(latestRequestCount, requestedCameras, ref cameras);

                        switch (handlerResult)
                        {
                            case VideoSearchCamerasResult.Success:
                            // NoSearchableCamerasFound is treated like Success: the response is
                            // sent as the delegate left it.
                            case VideoSearchCamerasResult.NoSearchableCamerasFound:
                                
                                // Goes through the wrapper, so the result is silently dropped if
                                // the session has been cleared or is disconnected.
                                SendAndForget(response);
                                break;
                            
                            case VideoSearchCamerasResult.CameraWithMacAddressNotFound:
                                
                                // This fallback text stands when requestedCameras is null.
                                string requestedCamerasString = Resources.VideoSearchResult_CameraWithMacAddressNotFound_Fallback_Message;
                                
                                if (null != requestedCameras)
                                {
                                    // The message depends on the count. With 0 cameras it uses the
                                    // ZeroRequested text. With 1 it uses the OneRequested format
                                    // with that address. With 3 it uses the MultipleRequested
                                    // format with the three addresses joined by the JoinString
                                    // resource.
                                    switch (requestedCameras.Count)
                                    {
                                        case 0:
                                            requestedCamerasString = Resources.VideoSearchResult_CameraWithMacAddressNotFound_ZeroRequested_Message;
                                            break;
                                        case 1:
                                            requestedCamerasString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resources.VideoSearchResult_CameraWithMacAddressNotFound_OneRequested_Message,
                                                requestedCameras[0]);
                                            break;
                                        default:
                                            requestedCamerasString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resources.VideoSearchResult_CameraWithMacAddressNotFound_MultipleRequested_Message,
                                                string.Join(
                                                    Resources.VideoSearchResult_CameraWithMacAddressNotFound_JoinString_Message,
                                                    // XML Serialized format
                                                    requestedCameras.ConvertAll<string>(delegate(MacAddress a) { return Convert.ToString(a); }).ToArray()));
                                            break;
                                    }
                                }

                                // Sent through ErrorPacketHelper with m_session directly, not the
                                // connectivity-checked wrapper. NotifyUser marks this error as one
                                // to show to the user.
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, request,
                                    new ItemNotFoundPacketException(requestedCamerasString, request, PacketExceptionActionTypeEnum.NotifyUser));
                                break;

                            // Any other result code is reported as an internal server error with a
                            // generic message.
                            default:
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, request,
                                    new InternalServerErrorPacketException(
                                        Resources.InternalServerErrorPacketException_UnexpectedError_Message,
                                        request, PacketExceptionActionTypeEnum.Error));
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Covers exceptions from the delegate, from building the response, and
                        // from the throwing error sends above.
                        if (null != m_evrotecLog)
                        {
                            m_evrotecLog.Write(LogLevel.Debug, "XMPP",
                                string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                                    MethodBase.GetCurrentMethod().Name,
                                    request.GetType().Name,
                                    request.GetXML(),
                                    ex));
                        }

                        // Uses the NoThrow variant, so an exception never escapes the pool thread
                        // from here.
                        ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session,
                            request,
                            new InternalServerErrorPacketException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                                    MethodBase.GetCurrentMethod().Name),
                                request,
                                ex,
                                PacketExceptionActionTypeEnum.Error));
                    }
                }
            }
        }

        private void FieldsGetHandlerCallback(object state)
        {
            ClientSessionManager.SetThreadCulture();
        }

        /// <summary>
        /// Follows the same pattern as CamerasGetHandlerCallback: it checks again, calls the
        /// delegate, maps the result code, and falls back to an error packet.
        /// </summary>
        private void QueryGetHandlerCallback(object state)
        {
            ClientSessionManager.SetThreadCulture();

            if ((null != m_session) && (null != m_videoSearchQueryHandler))
            {
                VideoSearchQueryGetPacket request = state as VideoSearchQueryGetPacket;

                if (null != request)
                {
                    try
                    {
                        // create the response packet
                        VideoSearchQueryResultPacket response = new VideoSearchQueryResultPacket(request);

                        // get the "attribute" values from the packet
                        VideoSearchResultSet resultSet = request.ResultSet;
                        // ResultFields names the fields the caller wants returned. CriteriaFields
                        // carries the search filters, and the not-found branch reads camera ids
                        // from it.
                        VideoSearchFieldCollection<VideoSearchField> resultFields = request.ResultFields;
                        VideoSearchFieldCollection<VideoSearchDataField> criteriaFields = request.CriteriaFields;
                        
                        // get the references to the actual result set, fields and items in the packet
                        VideoSearchResultSet responseResultSet = response.ResultSet;
                        // References to the response's own parts, which the delegate fills in
                        // place.
                        VideoSearchFieldCollection<VideoSearchDataField> responseResultFields = response.ResultFields;
                        VideoSearchResultItemCollection responseResultItems = response.ResultItems;
                        
                        // call the handler
                        VideoSearchQueryResult handlerResult = m_videoSearchQueryHandler(resultSet, resultFields, criteriaFields, ref responseResultSet, ref responseResultFields, ref responseResultItems);

                        switch (handlerResult)
                        {
                            // Unlike the camera callback, only Success leads to a result packet.
                            // Every other code becomes an error reply.
                            case VideoSearchQueryResult.Success:

                                SendAndForget(response);
                                break;

                            case VideoSearchQueryResult.CameraWithMacAddressNotFound:

                                string requestedCamerasString = Resources.VideoSearchResult_CameraWithMacAddressNotFound_Fallback_Message;

                                // Looks up the camera-id criterion. If none is returned, the
                                // fallback message is used.
                                VideoSearchDataField cameraField = criteriaFields[FieldName.CameraId];

                                if (null != cameraField)
                                {
                                    // The same count rule as for the camera request, applied to
                                    // the criterion's values. For example, 2 values give the
                                    // MultipleRequested format with both values joined.
                                    switch (cameraField.Values.Count)
                                    {
                                        case 0:
                                            requestedCamerasString = Resources.VideoSearchResult_CameraWithMacAddressNotFound_ZeroRequested_Message;
                                            break;
                                        case 1:
                                            requestedCamerasString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resources.VideoSearchResult_CameraWithMacAddressNotFound_OneRequested_Message,
                                                cameraField.Values[0]);
                                            break;
                                        default:
                                            requestedCamerasString = string.Format(
                                                CultureInfo.CurrentCulture,
                                                Resources.VideoSearchResult_CameraWithMacAddressNotFound_MultipleRequested_Message,
                                                string.Join(
                                                    Resources.VideoSearchResult_CameraWithMacAddressNotFound_JoinString_Message,
                                                    // XML Serialized format
                                                    cameraField.Values.ToArray()));
                                            break;
                                    }
                                }

                                // Same error path as the camera request: item not found, flagged
                                // NotifyUser.
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, request,
                                    new ItemNotFoundPacketException(requestedCamerasString, request, PacketExceptionActionTypeEnum.NotifyUser));
                                break;

                            default:
                                // Unrecognised result codes become a generic internal server
                                // error.
                                ErrorPacketHelper.SendAndForgetErrorPacket(m_session, request,
                                    new InternalServerErrorPacketException(
                                        Resources.InternalServerErrorPacketException_UnexpectedError_Message,
                                        request, PacketExceptionActionTypeEnum.Error));
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (null != m_evrotecLog)
                        {
                            m_evrotecLog.Write(LogLevel.Debug, "XMPP",
                                string.Format(CultureInfo.InvariantCulture, "XMPP Session Manager: Unexpected exception in {0}.{1} for {2}, {3}:\r\n{4}",
                                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                                    MethodBase.GetCurrentMethod().Name,
                                    request.GetType().Name,
                                    request.GetXML(),
                                    ex));
                        }

                        // NoThrow variant, as in the other callbacks, so the worker thread ends
                        // without an unhandled exception.
                        ErrorPacketHelper.SendAndForgetErrorPacketNoThrow(m_session,
                            request,
                            new InternalServerErrorPacketException(
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Resources.InternalServerErrorPacketException_UnexpectedException_Message,
                                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                                    MethodBase.GetCurrentMethod().Name),
                                request,
                                ex,
                                PacketExceptionActionTypeEnum.Error));
                    }
                }
            }
        }

        #region Send & Forget

        /// <summary>
        /// Calls SendAndForget with the given packet, checking if we are still in a valid state.
        /// </summary>
        /// <param name="p">The Packet.</param>
        private void SendAndForget(Packet p)
        {
            // If the session is gone or disconnected, the packet is discarded without any error or
            // log entry.
            if ((null != m_session) && m_session.IsConnected)
            {
                m_session.SendAndForget(p);
            }
        }

        /// <summary>
        /// Calls SendAndForgetNoThrow with the given packet, checking if we are still in a valid state.
        /// </summary>
        /// <param name="p">The Packet.</param>
        private void SendAndForgetNoThrow(Packet p)
        {
            if ((null != m_session) && m_session.IsConnected)
            {
                m_session.SendAndForgetNoThrow(p);
            }
        }

        #endregion

        #endregion
    }
}
