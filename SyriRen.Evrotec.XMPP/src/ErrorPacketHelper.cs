/*
 * Wraps a PacketException as an error reply to a received packet and sends it without waiting.
 * Each public method passes the session's throwing or no-throw send to a common overload.
 */
using Coversant.SoapBox.Base;
using SyriRen.Logging;
using SyriRen.Evrotec.XMPP.Properties;

namespace SyriRen.Evrotec.XMPP
{
    public partial class ErrorPacketHelper
    {
        #region Delegates and Events

        /// <summary>
        /// Lets the overload take either session send method.
        /// </summary>
        private delegate void SendPacketDelegate(Packet p);

        #endregion // Delegates and Events

        #region Public Methods

        public static void SendAndForgetErrorPacket(
            ClientSessionManager sessionManager,
            Packet originalPacket,
            PacketException packetException)
        {
            SendAndForgetErrorPacket(sessionManager.SendAndForget, sessionManager, originalPacket, packetException);
        }
        /// <summary>
        /// Same as the method above, but uses the session's no-throw send.
        /// </summary>
        public static void SendAndForgetErrorPacketNoThrow(
            ClientSessionManager sessionManager,
            Packet originalPacket,
            PacketException packetException)
        {
            SendAndForgetErrorPacket(sessionManager.SendAndForgetNoThrow, sessionManager, originalPacket, packetException);
        }

        #endregion
    }
}
