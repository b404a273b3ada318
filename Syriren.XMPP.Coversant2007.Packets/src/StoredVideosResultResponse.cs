/*
 * Carries the stored-videos reply: a collection of video file records serialized into the
 * stored-videos element of an IQ result. GetProperties writes Files through the serializer, and
 * SetProperties reads them back. The second constructor links the reply to the
 * StoredVideosGetPacket it answers.
 */
namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	using System.Collections.ObjectModel;
	using System.Xml;

	using Coversant.SoapBox.Base;
	using Coversant.SoapBox.Core;
	using Coversant.SoapBox.Core.IQ;

	using Syriren.Core;
	using Syriren.Core.Types.RemoteViewing;

	[AsynchronousPacketAttribute (typeof(IQResultResponse))]
	public class StoredVideosResultResponse : IQResultPacket
	{

		public StoredVideosResultResponse (): base (StoredVideosConstants.StoredVideosNamespaceUri,
			StoredVideosConstants.StoredVideosElementName)
		{}

		public StoredVideosResultResponse (StoredVideosGetPacket p): base (StoredVideosConstants.StoredVideosNamespaceUri,
			StoredVideosConstants.StoredVideosElementName,p)
		{}

		public override void GetProperties (XmlNode properties)
		{
			base.GetProperties (properties);

			XmlNode storedVideos = properties["iq"][StoredVideosConstants.StoredVideosElementName, StoredVideosConstants.StoredVideosNamespaceUri];

			this.ser.Serialize(storedVideos, this.Files);

		}

		public override void SetProperties (XmlNode properties)
		{
			base.SetProperties (properties);

			XmlNode storedVideos = properties["iq"][StoredVideosConstants.StoredVideosElementName, StoredVideosConstants.StoredVideosNamespaceUri];
			// Files is replaced on every read, and the as cast leaves it null if the serializer
			// returns another type.
			this.Files = this.ser.Deserialize(storedVideos) as Collection<VideoFile>;
		}

		public override Packet CreateInstance ()
		{
			return new StoredVideosResultResponse ();
		}

		public Collection<VideoFile> Files
		{
			get {return this._files;}
			set {this._files = value;}

		}

		private Collection<VideoFile> _files = new Collection<VideoFile>();
		/// <summary>
		/// The inner element is videoFiles in a core namespace. The deleted-videos message uses the
		/// same element name, but in its own message namespace.
		/// </summary>
		SyrirenSerializer ser = new SyrirenSerializer(typeof(Collection<VideoFile>), "videoFiles","urn:syriren-com:core:remoteviewing");
	}
}
