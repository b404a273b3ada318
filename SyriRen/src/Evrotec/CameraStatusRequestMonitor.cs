/*
 * Listens on a loopback TCP port for XML status requests from local software and answers each one
 * over the same connection. Start opens the listener and arms an asynchronous accept.
 * AcceptConnection re-arms the accept after each call and hands each accepted socket to its own
 * background thread running ProcessConnection. That thread answers luksdk status requests with
 * generated data and any other message with an error document. Start, Stop, the accept callback
 * and the connection threads share m_listener under m_lock, and a null listener tells every loop
 * to stop. The port comes only from RestoreState and is written back by SaveState, so RestoreState
 * must run before Start; while the port is zero, Start and Stop do nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;

using SyriRen.Logging;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec
{
    ///------------------------------------------------------------------------------
    /// <summary>
    /// Monitors a port for connection from other software running on the local system
    /// that is requesting the status of this Camera.
    /// </summary>
    ///------------------------------------------------------------------------------
    public class CameraStatusRequestMonitor
    {
        //---------------------------------------------------------------------------
        /// <summary>
        /// We'll keep this private so that it can't be instanciated because it only
        /// contains static properties and methods, i.e. it's nothing but a container 
        /// for those properties and methods.
        /// </summary>
        //--------------------------------------------------------------------------- 
        private CameraStatusRequestMonitor() {}
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static int MonitorPort
        {
            //-----------------------------------------------------------------------
            get { return m_monitorPort;}
            //-----------------------------------------------------------------------
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void Start()
        {
            //-----------------------------------------------------------------------
            // If the monitor port has been set to something non-zero, then start 
            // listening for request.
            //-----------------------------------------------------------------------
            if (m_monitorPort != 0)
            {
                // m_lock makes the null check and the creation of the listener one step, so two
                // concurrent Start calls cannot both bind the port.
                lock (m_lock)
                {
                    //-------------------------------------------------------------
                    // If we're already listening, do nothing.
                    //-------------------------------------------------------------
                    if (m_listener == null)
                    {
                        //---------------------------------------------------------
                        // Start listening
                        //---------------------------------------------------------
                        try
                        {
                            IPEndPoint localEnpoint = new IPEndPoint(IPAddress.Loopback, m_monitorPort);
                            // The listener is assigned to m_listener before Bind and Listen. If
                            // either of them throws, the catch below can still find it, and Stop
                            // closes it and clears it.
                            m_listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                            // Bind throws a SocketException if another process already holds the
                            // port. That failure lands in the catch, which leaves m_listener null,
                            // so a later Start call can try again.
                            m_listener.Bind(localEnpoint);
                            // The backlog is m_pendingConnectionQueueSize, which is 100: the most
                            // connections the operating system should queue before
                            // AcceptConnection takes them.
                            m_listener.Listen(m_pendingConnectionQueueSize);
                            //---------------------------------------------------------
                            // Begin waiting for connections.
                            //---------------------------------------------------------
                            m_listener.BeginAccept(new AsyncCallback(CameraStatusRequestMonitor.AcceptConnection), null);
                        }
                        catch (Exception exception)
                        {
                            //-----------------------------------------------------
                            // Oh well. We tried.
                            //-----------------------------------------------------
                            Stop();
                            // Stop is called above while m_lock is still held. C# locks are
                            // reentrant on the same thread, so it does not deadlock and it sets
                            // m_listener back to null.
                            G.EvrotecEventLog.Write(LogLevel.Error,
                                                  string.Format(CultureInfo.InvariantCulture,
                                                                "Unexpected exception in {0}.{1}: {2}",
                                                                MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                                MethodBase.GetCurrentMethod().Name,
                                                                exception));
                        }
                    }
                }
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void Stop()
        {
            //-----------------------------------------------------------------------
            // If the monitor port hasn't been set to something non-zero, then we
            // haven't been listening.
            //-----------------------------------------------------------------------
            if (m_monitorPort != 0)
            {
                // Closing and clearing the listener under m_lock means an accept callback or
                // connection thread that checks m_listener under the same lock sees either the
                // open socket or null, never a closed socket that is still stored.
                lock (m_lock)
                {
                    //-------------------------------------------------------------
                    // Stop listening and we're done.
                    //-------------------------------------------------------------
                    try
                    {
                        // A null listener means Start never succeeded or Stop already ran, so a
                        // repeated Stop does nothing.
                        if (m_listener != null)
                        {
                            // Closing the listener completes any pending BeginAccept, so
                            // AcceptConnection runs one more time.
                            m_listener.Close();
                            // Clearing the field is the signal to the loop in ProcessConnection
                            // and to AcceptConnection that listening has ended. Connection sockets
                            // that are already open are not closed here.
                            m_listener = null;
                        }
                    }
                    catch (Exception exception)
                    {
                        //-----------------------------------------------------
                        // Oh well, tried.
                        //-----------------------------------------------------
                        G.EvrotecEventLog.Write(LogLevel.Error,
                                              string.Format(CultureInfo.InvariantCulture,
                                                            "Unexpected exception in {0}.{1}: {2}",
                                                            MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                            MethodBase.GetCurrentMethod().Name,
                                                            exception));
                    }
                }
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        protected static void AcceptConnection(IAsyncResult result)
        {
            //-----------------------------------------------------------------------
            // Accept a connection from a status request.
            //-----------------------------------------------------------------------
            Socket newConnection = null;
            // The outer try keeps any exception out of the thread-pool thread that runs the
            // callback. It logs the error and closes a connection that has not yet been handed to
            // a thread.
            try
            {
                // The lock is held only while ending and re-arming the accept. Starting the
                // connection thread happens after the lock is released, so Start and Stop are not
                // delayed by thread creation.
                lock (m_lock)
                {
                    // When the callback runs after Stop has cleared the listener, this check skips
                    // EndAccept and does not re-arm, so the accept loop ends.
                    if (m_listener != null)
                    {
                        // The try/finally re-arms the accept even when EndAccept throws. One
                        // failed accept does not stop the port from serving later clients; the
                        // exception itself still reaches the outer catch.
                        try
                        {
                            // EndAccept returns the socket for this one client, and the listener
                            // keeps listening for others.
                            newConnection = m_listener.EndAccept(result);
                        }
                        finally
                        {
                            //---------------------------------------------------------
                            if (!G.bAppTerminating)
                            {
                                // Each callback arms exactly one next accept, which keeps a single
                                // accept outstanding at a time. When G.bAppTerminating is true, no
                                // accept is armed and the loop ends after this call.
                                m_listener.BeginAccept(new AsyncCallback(CameraStatusRequestMonitor.AcceptConnection), null);
                            }
                        }
                    }
                }
                //---------------------------------------------------------------------
                // If there's a new connection, hand it off to a background thread
                // that answers its status requests.
                //---------------------------------------------------------------------
                if (newConnection != null)
                {
                    // G.bAppTerminating is checked again here because it may have become true
                    // while the accept was being ended. A connection accepted at that point is
                    // closed at once instead of being served.
                    if (G.bAppTerminating)
                    {
                        // No thread owns this socket yet, so it is closed here.
                        newConnection.Close();
                        // Clearing the reference keeps the outer catch from closing the same
                        // socket a second time.
                        newConnection = null;
                    }
                    else
                    {
                        // Each client gets its own thread, so a slow or idle client, blocked in
                        // Receive, cannot hold up the accept loop or other clients.
                        Thread statusRequestConnectionProcessor = new Thread(new ParameterizedThreadStart(ProcessConnection));
                        // A background thread does not keep the process alive, so an open client
                        // connection cannot block application exit.
                        statusRequestConnectionProcessor.IsBackground = true;
                        // The fixed name identifies these threads in debuggers and thread dumps;
                        // every connection thread has the same name.
                        statusRequestConnectionProcessor.Name = "Camera Status Request Connection";
                        //--------------------------------------------------
                        // Start the thread while holding the thread creation lock.
                        //--------------------------------------------------
                        lock (G.Lock_ThreadCreation)
                        {
                            // The socket is passed as the thread's state object, and from here on
                            // ProcessConnection owns it and closes it in its finally block. The
                            // start is serialized with any other code that locks
                            // G.Lock_ThreadCreation.
                            statusRequestConnectionProcessor.Start(newConnection);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                //-------------------------------------------------------------------
                G.EvrotecEventLog.Write(LogLevel.Error,
                                      string.Format(CultureInfo.InvariantCulture,
                                                    "Unexpected exception in {0}.{1}: {2}",
                                                    MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                    MethodBase.GetCurrentMethod().Name,
                                                    exception));
                //-------------------------------------------------------------------
                if (newConnection != null)
                {
                    // Closing can throw, so it has its own try. A failure here is logged too, and
                    // the original exception is not lost.
                    try
                    {
                        // The socket is closed here because the exception came before, or at, the
                        // thread start, so no thread has taken the socket.
                        newConnection.Close();
                    }
                    catch (Exception subException)
                    {
                        //---------------------------------------------------------
                        // Oh well, we tried.
                        //---------------------------------------------------------
                        G.EvrotecEventLog.Write(LogLevel.Error,
                                              string.Format(CultureInfo.InvariantCulture,
                                                            "Unexpected exception in {0}.{1}: {2}",
                                                            MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                            MethodBase.GetCurrentMethod().Name,
                                                            subException));
                    }
                    // After the close attempt, the socket is no longer referenced here, whether
                    // the close succeeded or not.
                    newConnection = null;
                }
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private static void ProcessConnection(object state)
        {
            //-----------------------------------------------------------------------
            // First cast the state as a socket.
            //-----------------------------------------------------------------------
            Socket connection = null;
            // The stream and the socket are declared outside the try so the finally block can
            // release whatever was created before an exception.
            XmlDocumentNetworkStream documentStream = null;
            // Any exception while receiving, building or sending ends this connection only. It is
            // logged in the catch, and the finally block releases the stream and the socket.
            try
            {
                // The cast uses "as", so a state object that is not a Socket becomes null. In that
                // case the whole body is skipped and nothing needs closing.
                connection = state as Socket;
                //-------------------------------------------------------------------
                // Now check for empty content.
                //-------------------------------------------------------------------
                if (connection != null)
                {
                    // Wrap the connection in a document stream, with an infinite
                    // timeout and a one minute timeout.
                    documentStream = new XmlDocumentNetworkStream(connection, -1, 60000);
                    //---------------------------------------------------------------
                    // Loop until either the connection ends, the listener goes
                    // away, or we're terminating.
                    //---------------------------------------------------------------
                    bool bContinue = false;
                    // The listener is checked once before the first Receive, so a connection
                    // accepted just before Stop is not served.
                    lock (m_lock)
                    {
                        // m_listener is read under m_lock because Stop clears it from another
                        // thread.
                        bContinue = (m_listener != null);
                    }
                    // Each pass handles exactly one received document and sends exactly one reply,
                    // so requests on one connection are answered strictly in order.
                    while (bContinue)
                    {
                        //-----------------------------------------------------------
                        // Look for a request for status.
                        //-----------------------------------------------------------
                        XmlDocument receivedMessage = documentStream.Receive();
                        // A null document from Receive ends the loop. The termination checks below
                        // are then skipped, and the finally block closes the connection.
                        if (receivedMessage == null)
                        {
                            // bContinue is set to false here instead of using break, so control
                            // still falls through to the end of the loop and the finally block
                            // does the cleanup.
                            bContinue = false;
                        }
                        else
                        {
                            // Dispatch depends only on the root element's local name and namespace
                            // URI, not on its prefix, so a request with a prefixed or a default
                            // namespace matches the same way.
                            XmlElement receivedMessageElement = receivedMessage.DocumentElement;
                            //-------------------------------------------------------
                            // Handle messages for the luksdk status namespace.
                            //-------------------------------------------------------
                            if (receivedMessageElement.LocalName == "request" &&
                                receivedMessageElement.NamespaceURI == "urn:syriren.com:status:luksdk")
                            {
                                //---------------------------------------------------
                                // Generate the status response
                                //---------------------------------------------------
                                G.EvrotecEventLog.Write(LogLevel.Debug,
                                                      string.Format(CultureInfo.InvariantCulture,
                                                                    "{0}.{1} responding to luksdk " +
                                                                    "status request",
                                                                    MethodBase.GetCurrentMethod().
                                                                               DeclaringType.FullName,
                                                                    MethodBase.GetCurrentMethod().
                                                                               Name));
                                // A fresh status document is generated for every request, so each
                                // reply reflects the state at the time of that request.
                                XmlDocument response = SyriRen.LUKSDK.XMLData.LUKSDKXMLData.GenerateEvrotecData();
                                // XmlElement.GetAttribute returns an empty string when the
                                // attribute is absent, so a request without messageId simply gets
                                // a reply without one.
                                string messageId = receivedMessageElement.GetAttribute("messageId");
                                // A messageId is copied only when it is non-empty. For example, a
                                // request carrying messageId="42" gets a reply whose root element
                                // also carries messageId="42", so the client can match the reply
                                // to its request.
                                if (!string.IsNullOrEmpty(messageId))
                                {
                                    // The attribute is set on the response's root element and
                                    // overwrites any messageId already there.
                                    response.DocumentElement.SetAttribute("messageId", messageId);
                                }
                                //---------------------------------------------------
                                //---------------------------------------------------
                                documentStream.Send(response);
                            }
                            //-------------------------------------------------------
                            // By default, respond with a request not understood error.
                            //-------------------------------------------------------
                            else
                            {
                                //---------------------------------------------------
                                // Generate the error message.
                                //---------------------------------------------------
                                G.EvrotecEventLog.Write(LogLevel.Error,
                                                      string.Format(CultureInfo.InvariantCulture,
                                                                    "{0}.{1} received unknown message " +
                                                                    "(localName='{2}', namespaceUri='{3}')",
                                                                    MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                                    MethodBase.GetCurrentMethod().Name,
                                                                    receivedMessageElement.LocalName,
                                                                    receivedMessageElement.NamespaceURI));
                                // Any root element other than the luksdk request ends up here,
                                // including a "request" in a different namespace. The client gets
                                // an error document, and the connection stays open for its next
                                // message.
                                XmlDocument response = new XmlDocument();
                                // The root element is declared with a default namespace, so the
                                // child added below, in the same namespace, serializes without a
                                // prefix.
                                string errorMessage =
                                    "<error xmlns=\"urn:syriren.com:status\" version=\"1.0\" />";
                                // LoadXml parses this fixed literal, so it cannot fail on this
                                // input.
                                response.LoadXml(errorMessage);
                                // The message element is given an empty prefix and the same
                                // namespace URI as the root, so the result is <error
                                // xmlns="urn:syriren.com:status" version="1.0"><message>Request
                                // not understood</message></error>.
                                XmlElement errorMessageElement = response.CreateElement(string.Empty,
                                                                              "message",
                                                                              "urn:syriren.com:status");
                                // The text node is created by the response document itself,
                                // because XmlDocument only accepts nodes that belong to it.
                                errorMessageElement.AppendChild(response.CreateTextNode("Request not understood"));
                                // The message element has to be appended to the root;
                                // CreateElement alone does not place it in the tree.
                                response.DocumentElement.AppendChild(errorMessageElement);
                                // The error reply echoes messageId the same way the status reply
                                // does, so a client can match a rejection to the request that
                                // caused it.
                                string messageId = receivedMessageElement.GetAttribute("messageId");
                                // An empty or missing messageId adds nothing, and the error root
                                // keeps only its xmlns and version attributes.
                                if (!string.IsNullOrEmpty(messageId))
                                {
                                    // With messageId="7", the reply becomes <error ...
                                    // version="1.0" messageId="7"> with the same message child.
                                    response.DocumentElement.SetAttribute("messageId", messageId);
                                }
                                //---------------------------------------------------
                                //---------------------------------------------------
                                documentStream.Send(response);
                            }
                        }
                        //-----------------------------------------------------------
                        // If we're terminating or the listener goes away then
                        // we're done.
                        //-----------------------------------------------------------
                        if (bContinue)
                        {
                            // G.bAppTerminating is checked first, so m_lock is taken only when
                            // termination has not begun. A connection blocked in Receive sees
                            // either change only after Receive returns.
                            bContinue = !G.bAppTerminating;
                            // Taking the lock only on this branch keeps the check short once the
                            // process is shutting down.
                            if (bContinue)
                            {
                                // The lock makes this read consistent with Stop, which closes and
                                // clears the listener under the same lock.
                                lock (m_lock)
                                {
                                    // Once Stop has cleared the listener, this connection ends
                                    // after the reply it just sent, even though the client may
                                    // still be connected.
                                    bContinue = (m_listener != null);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                //-------------------------------------------------------------------
                G.EvrotecEventLog.Write(LogLevel.Error,
                                      string.Format(CultureInfo.InvariantCulture,
                                                    "Unexpected exception in {0}.{1}: {2}",
                                                    MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                    MethodBase.GetCurrentMethod().Name,
                                                    exception));
            }
            finally
            {
                //-------------------------------------------------------------------
                // Close the document stream if we have it.
                //-------------------------------------------------------------------
                if (documentStream != null)
                {
                    // Disposal has its own try, so a failure while disposing the stream is logged
                    // and the socket below is still closed.
                    try
                    {
                        // The stream is disposed before the socket, so it is released while the
                        // socket it wraps is still open.
                        documentStream.Dispose();
                    }
                    catch (Exception exception)
                    {
                        //---------------------------------------------------------------
                        // Oh well, tried.
                        //---------------------------------------------------------------
                        G.EvrotecEventLog.Write(LogLevel.Error,
                                              string.Format(CultureInfo.InvariantCulture,
                                                            "Unexpected exception when closing " +
                                                            "document stream in {0}.{1}: {2}",
                                                            MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                            MethodBase.GetCurrentMethod().Name,
                                                            exception));
                    }
                    // Clearing the reference here has no effect beyond this method, because the
                    // variable is local.
                    documentStream = null;
                }
                //-------------------------------------------------------------------
                if (connection != null)
                {
                    // The socket is closed even when the stream was never created, for example
                    // when its constructor threw.
                    try
                    {
                        // Closing the socket ends the client's connection. This thread owns the
                        // socket, which was handed over by the thread start in AcceptConnection.
                        connection.Close();
                    }
                    catch (Exception exception)
                    {
                        //---------------------------------------------------------------
                        // Oh well, tried.
                        //---------------------------------------------------------------
                        G.EvrotecEventLog.Write(LogLevel.Error,
                                              string.Format(CultureInfo.InvariantCulture,
                                                            "Unexpected exception when closing " +
                                                            "connection in {0}.{1}: {2}",
                                                            MethodBase.GetCurrentMethod().DeclaringType.FullName,
                                                            MethodBase.GetCurrentMethod().Name,
                                                            exception));
                    }
                    // After this the thread returns and ends; no other code holds this socket.
                    connection = null;
                }
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void RestoreState(StreamReader sr)
        {
            //-----------------------------------------------------------------------
            // Read in the state
            //-----------------------------------------------------------------------
            string header;
            // One variable takes both of the middle out values, because only the first and fourth
            // values are of interest here.
            string dummy;
            // The fourth out value holds the port text. SaveState writes the port as the fourth
            // colon-separated field, for example "CameraStatusRequestMonitor:1:MonitorPort:5000".
            string cleanupPersistentState;
            // The line is parsed only when the version comparison returns zero or more and CPers
            // reports success. Otherwise nothing is read here, and m_monitorPort keeps its current
            // value, which starts at 0.
            if (CPers.CompareFileVersionToVersion(2, 0, 53) >= 0 &&
                CPers.GetParamsFromNextLine(sr,
                                       out header,
                                       out dummy,
                                       out dummy,
                                       out cleanupPersistentState))
            {
                //-------------------------------------------------------------------
                // Read off the monitor port
                //-------------------------------------------------------------------
                try
                {
                    // We entirely skip all the range checking because this is
                    // the only place we change MonitorPort.
                    m_monitorPort = Convert.ToInt32(cleanupPersistentState,
                                                    CultureInfo.InvariantCulture);
                }
                //-------------------------------------------------------------------
                catch (Exception)
                {
                    //---------------------------------------------------------------
                    // Oh well, we tried.  Just leave it as is.
                    //---------------------------------------------------------------
                }
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void SaveState(StreamWriter sw)
        {
            //------------------------------------------------------------------
            //------------------------------------------------------------------
            string fcid = string.Format(CultureInfo.InvariantCulture,
                                        "CameraStatusRequestMonitor:1:{0}:{1}",
                                        "MonitorPort",
                                        m_monitorPort);
            // For a port of 5000 this writes "CameraStatusRequestMonitor:1:MonitorPort:5000". A
            // port of 0 is saved the same way, as "…:MonitorPort:0".
            sw.WriteLine(fcid);
            //------------------------------------------------------------------
            // Last terminating line.
            //------------------------------------------------------------------
            sw.WriteLine(string.Format(CultureInfo.InvariantCulture,
                                       "/"));
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------	
        private static int m_monitorPort = 0;
        /// <summary>
        /// A non-null value means the port is listening. Every read and write of this field is done
        /// under m_lock, and the accept and connection loops stop once it is null.
        /// </summary>
        private static Socket m_listener = null;
        /// <summary>
        /// This is passed to Listen as the backlog: the number of pending connections the operating
        /// system may queue before AcceptConnection takes them.
        /// </summary>
        private static int m_pendingConnectionQueueSize = 100;
        /// <summary>
        /// This object only guards m_listener. Start, Stop, AcceptConnection and the connection
        /// threads all lock it, and nothing else shares it.
        /// </summary>
        private static Object m_lock = new Object();
    }
}
