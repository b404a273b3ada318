using System.Globalization;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core.Message;
using SyriRen.Logging;

namespace SyriRen.Evrotec.XMPP
{
    public partial class ErrorPacketHelper
    {
        /// <summary>
        /// Answers the request with an error stanza carrying the exception's condition and text: an iq of type
        /// error for an iq, a message of type error for a message.
        /// </summary>
        private static void SendAndForgetErrorPacket(
            SendPacketDelegate sendPacket,
            ClientSessionManager sessionManager,
            Packet originalPacket,
            PacketException packetException)
        {
            ILog log = Logs.OpenNamedLog("SyriRen Event Log");
            if (log != null)
            {
                log.Write(LogLevel.Warning, "XMPP", string.Format(CultureInfo.InvariantCulture,
                    "XMPP Session Manager: sending error {0} ({1}) to {2}: {3}",
                    packetException.ErrorCode, packetException.GetType().Name, originalPacket.From, packetException.Message));
            }
            if (originalPacket is AbstractMessagePacket)
            {
                MessageErrorPacket error = new MessageErrorPacket();
                error.ID = originalPacket.ID;
                error.To = originalPacket.From;
                error.MessageType = "error";
                error.Body = packetException.Message;
                sendPacket(error);
            }
            else
            {
                sendPacket(new IQErrorResponse(originalPacket, packetException));
            }
        }
    }
}
