/*
 * Holds the namespace URIs and element names shared by the remote-viewing video packets, grouped
 * by exchange: video request, end of streaming, stream-ended notice and the stream-control
 * message.
 */
namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	public class VideoStreamConstants
	{
		public const string VideoRequestIQNamespace = "urn:syriren-com:xmpp:iq:video:request";
		/// <summary>
		/// Has the same value as VideoRequestIQNamespace, so request and reply payloads sit in one
		/// namespace.
		/// </summary>
		public const string VideoRequestGetNamespace = "urn:syriren-com:xmpp:iq:video:request";
		/// <summary>
		/// Matches the namespace literal that VideoRequestGetPacket gives each source element.
		/// </summary>
		public const string VideoRequestGetSourcesNamespace = "urn:syriren-com:xmpp:video:source";
		public const string VideoRequestElementName = "VideoRequest";
		public const string VideoRequestSourcesElementName = "sources";

		public const string EndVideoStreamIQNamespace = "urn:syriren-com:xmpp:iq:video:end-streaming";
		public const string EndVideoStreamGetNamespace = "urn:syriren-com:xmpp:iq:video:end-streaming ";
		public const string EndVideoStreamElementName = "EndVideoStream";

		public const string VideoStreamEndedIQNamespace = "urn:syriren-com:xmpp:iq:video:stream-ended";
		public const string VideoStreamEndedGetNamespace = "urn:syriren-com:xmpp:iq:video:stream-ended";
		public const string VideoStreamEndedElementName = "VideoStreamEnded";

		public const string VideoStreamControlMsgNamespace = "urn:syriren-com:xmpp:msg:video:stream-control";
		public const string VideoStreamControlElementName = "VideoStreamControl";
	}
}
