/*
 * Holds the namespace and element name shared by the stored-videos request and result, visible
 * only within this assembly.
 */
namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	internal class StoredVideosConstants
	{
		public StoredVideosConstants()
		{
		}
		public const string StoredVideosNamespaceUri = "urn:syriren-com:xmpp:iq:video:stored";
		public const string StoredVideosElementName = "storedvideos";
	}
}
