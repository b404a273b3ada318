/*
 * Checks that a video file collection is written as a child element of an existing XML node and
 * read back from it. Also checks that camera registrations match by MAC address whatever its
 * delimiters, and compare equal only while their content is unchanged.
 */
using System.Collections.ObjectModel;
using System.Xml;
using Syriren.Core;
using Syriren.Core.Types;
using Syriren.Core.Types.RemoteViewing;
using Xunit;

namespace Core.Tests
{
    public class RemoteViewingTypesTests
    {
        [Fact]
        public void VideoFilesRoundTripAsChildElementOfAPacketNode()
        {
            // The element name and namespace given here are the ones the child element gets below.
            SyrirenSerializer ser = new SyrirenSerializer(typeof(Collection<VideoFile>), "videoFiles", "urn:syriren-com:core:remoteviewing");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<iq><storedvideos xmlns=\"urn:syriren-com:xmpp:iq:video:stored\"/></iq>");
            XmlNode parent = doc.DocumentElement.FirstChild;
            // A parent with no such child gives null.
            Assert.Null(ser.Deserialize(parent));

            ser.Serialize(parent, new Collection<VideoFile> { new VideoFile { Id = "a" }, new VideoFile { Id = "b" } });
            Collection<VideoFile> files = (Collection<VideoFile>)ser.Deserialize(parent);

            // The child takes the serializer's namespace, not its parent's.
            Assert.Equal("urn:syriren-com:core:remoteviewing", parent.FirstChild.NamespaceURI);
            // Fresh VideoFile objects equal the loaded ones, so equality is by content.
            Assert.Equal(new[] { new VideoFile { Id = "a" }, new VideoFile { Id = "b" } }, files);
        }

        [Fact]
        public void UnchangedCameraRegistrationsCompareEqual()
        {
            RegisterCameraCollection previous = new RegisterCameraCollection();
            previous.AddNew("00-11-22-33-44-55").Name = "Door";
            RegisterCameraCollection current = new RegisterCameraCollection();
            current.AddNew("00:11:22:33:44:55").Name = "Door";

            // A dash-form address finds the entry added with colons.
            RegisterCamera cam = current[previous[0].Mac];
            // Two separate objects with the same content compare equal with ==, and changing
            // Online makes them differ.
            Assert.True(cam == previous[0]);
            cam.Online = true;
            Assert.True(cam != previous[0]);
            // An address not in the collection gives null.
            Assert.Null(current[new MacAddress("66-77-88-99-AA-BB")]);
        }
    }
}
