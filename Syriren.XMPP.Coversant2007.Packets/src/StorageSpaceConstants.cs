/*
 * Holds the namespace and element name that mark the storage-space query and its result.
 */
namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	public class StorageSpaceConstants
	{
		public StorageSpaceConstants()
		{
		}
		public const string StorageSpaceNamespaceUri = "urn:syriren-com:xmpp:iq:video:storage-space";
		public const string StorageSpaceElementName = "storageSpace";
	}
}
