using System;
using System.Xml.Serialization;

namespace Syriren.Core.Types.RemoteViewing
{
    /// <summary>
    /// A video stored by the online service, identified by its id.
    /// </summary>
    [Serializable]
    public class VideoFile : IEquatable<VideoFile>
    {
        [XmlAttribute("id")]
        public string Id { get; set; }

        public bool Equals(VideoFile other)
        {
            return other != null && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VideoFile);
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }
    }
}
