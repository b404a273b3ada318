/*
 * Converts a batch of camera updates to and from the payload of an XMPP IQ set, and does the same
 * for the matching reply with a response code and optional error text. Compared with registration,
 * each camera also carries firmware version, name and product id. The set packet and the reply
 * find their payload element through the name and namespace pair in UpdateCamerasConstants. In
 * each class, GetProperties writes the fields into the XML after the base class, and SetProperties
 * parses them back, so element names and formats must match on both sides. The set packet names
 * UpdateCamerasResultResponse as its reply type.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Interfaces.RemoteViewing;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Types;
using Syriren.Core.Interfaces.Device;
using Syriren.Core.Interfaces;
using Syriren.Core.Types.XMPP;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	/// <summary>
	/// Both classes find the payload element under iq by this name and namespace, so a change here
	/// changes the protocol for sender and receiver together.
	/// </summary>
	public class UpdateCamerasConstants
	{
		public const string UpdateCameraNamespaceUri = "urn:syriren-com:xmpp:iq:camera:update";
		public const string UpdateCameraElementName = "updatecameras";
	}

	[AsynchronousPacket(typeof(GenericIQSetPacket))]
	public class UpdateCamerasSetPacket : IQSetPacket
	{
		/// <summary>
		/// The getter-only Cameras property exposes this collection; SetProperties adds parsed
		/// cameras to it without clearing it first.
		/// </summary>
		private RegisterCameraCollection _updateCameras = new RegisterCameraCollection();
		
		public UpdateCamerasSetPacket() : base(UpdateCamerasConstants.UpdateCameraNamespaceUri, UpdateCamerasConstants.UpdateCameraElementName, typeof(UpdateCamerasResultResponse))
		{ }

		public UpdateCamerasSetPacket(JabberID to): base(UpdateCamerasConstants.UpdateCameraNamespaceUri, UpdateCamerasConstants.UpdateCameraElementName, typeof(UpdateCamerasResultResponse), to)
		{ }


		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			// The indexer returns null when the iq element or its payload child with this name and
			// namespace is absent, and the following line would then throw.
			XmlElement iq = properties["iq"][UpdateCamerasConstants.UpdateCameraElementName, UpdateCamerasConstants.UpdateCameraNamespaceUri];
			XmlDocument ownerDoc = iq.OwnerDocument;

			XmlElement camerasNode = XMLNodeUtilities.GetCreateElement(iq, "cameras", UpdateCamerasConstants.UpdateCameraNamespaceUri, true);
			foreach (IRegisterCamera camera in _updateCameras)
			{
				XmlElement cameraNode = ownerDoc.CreateElement("camera", UpdateCamerasConstants.UpdateCameraNamespaceUri);
				// The MAC is written with ToEvrotecString, while the reading side passes the text
				// to the MacAddress constructor, so that constructor must accept this format.
				XMLNodeUtilities.SetElementText(cameraNode, "mac", camera.Mac.ToEvrotecString(), UpdateCamerasConstants.UpdateCameraNamespaceUri);
				XMLNodeUtilities.SetElementText(cameraNode, "siteguid", camera.SiteGuid.ToString(), UpdateCamerasConstants.UpdateCameraNamespaceUri);
				// Online is written as 1 or 0, which XmlConvert.ToBoolean reads back as true or
				// false.
				XMLNodeUtilities.SetElementText(cameraNode, "isonline", (camera.Online ? "1" : "0"), UpdateCamerasConstants.UpdateCameraNamespaceUri);
				XMLNodeUtilities.SetElementText(cameraNode, "firmwareVersion", camera.Firmware, UpdateCamerasConstants.UpdateCameraNamespaceUri);
				XMLNodeUtilities.SetElementText(cameraNode, "name", camera.Name, UpdateCamerasConstants.UpdateCameraNamespaceUri);
				// ProductId is written as decimal text and parsed back with Convert.ToInt32.
				XMLNodeUtilities.SetElementText(cameraNode, "productId", camera.ProductId.ToString(), UpdateCamerasConstants.UpdateCameraNamespaceUri);
				camerasNode.AppendChild(cameraNode);
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement iq = properties["iq"][UpdateCamerasConstants.UpdateCameraElementName, UpdateCamerasConstants.UpdateCameraNamespaceUri];

			// local-name() matching ignores namespaces, and a packet without a cameras element
			// yields no cameras.
			XmlNodeList cameras = iq.SelectNodes("*[local-name()='cameras']/*[local-name()='camera']");
			foreach (XmlNode cameraNode in cameras)
			{
				XmlElement cameraElem = cameraNode as XmlElement;

				MacAddress mac = new MacAddress(XMLNodeUtilities.GetNodeText(cameraElem["mac"]));
				IRegisterCamera newReg = _updateCameras.AddNew(mac);
				// new Guid throws FormatException on malformed siteguid text, and
				// XmlConvert.ToBoolean throws for anything except true, false, 1 or 0.
				newReg.SiteGuid = new Guid(XMLNodeUtilities.GetNodeText(cameraElem["siteguid"]));
				newReg.Online = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(cameraElem["isonline"]));
				newReg.Firmware = XMLNodeUtilities.GetNodeText(cameraElem["firmwareVersion"]);
				newReg.Name = XMLNodeUtilities.GetNodeText(cameraElem["name"]);
				// Convert.ToInt32 returns 0 for a null string and throws FormatException on
				// non-numeric text. Firmware and Name above are taken as raw text with no checks.
				newReg.ProductId = Convert.ToInt32(XMLNodeUtilities.GetNodeText(cameraElem["productId"]));
			}
		}

		public override Packet CreateInstance()
		{
			return new UpdateCamerasSetPacket();
		}

		[PacketPayload()]
		public RegisterCameraCollection Cameras
		{
			get { return _updateCameras; }
		}
	}

	[AsynchronousPacket(typeof(IQResultResponse))]
	public class UpdateCamerasResultResponse : IQResultPacket, IRemoteViewingResult
	{
		private ResponseType _resultCode;
		private Exception _exception;

		public UpdateCamerasResultResponse() : base(UpdateCamerasConstants.UpdateCameraNamespaceUri, UpdateCamerasConstants.UpdateCameraElementName)
		{ }

		public UpdateCamerasResultResponse(UpdateCamerasSetPacket p) : base(UpdateCamerasConstants.UpdateCameraNamespaceUri, UpdateCamerasConstants.UpdateCameraElementName, p)
		{ }

		[PacketPayload]
		public ResponseType Result
		{
			get { return _resultCode; }
			set { _resultCode = value; }
		}

		[PacketPayload]
		public Exception ResultException
		{
			get { return _exception; }
			set { _exception = value; }
		}

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			XmlElement iq = properties["iq"][UpdateCamerasConstants.UpdateCameraElementName, UpdateCamerasConstants.UpdateCameraNamespaceUri];
			// The result is sent as the integer value of the enum, so renumbering ResponseType
			// changes what existing senders and receivers mean by each number.
			XMLNodeUtilities.SetElementText(iq, "result", ((int)this.Result).ToString(), UpdateCamerasConstants.UpdateCameraNamespaceUri);
			if (this.ResultException != null)
			{
				// ToString packs the type name, message and stack trace into one string, which the
				// receiver keeps as the message of a plain Exception.
				XMLNodeUtilities.SetElementText(iq, "exception", this.ResultException.ToString(), UpdateCamerasConstants.UpdateCameraNamespaceUri);
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement iq = properties["iq"][UpdateCamerasConstants.UpdateCameraElementName, UpdateCamerasConstants.UpdateCameraNamespaceUri];
			
			this.Result = (ResponseType)Convert.ToInt32(XMLNodeUtilities.GetNodeText(iq["result"]));
			// An empty or absent exception text leaves ResultException unchanged, which is null
			// for a new instance.
			if (!string.IsNullOrEmpty(XMLNodeUtilities.GetNodeText(iq["exception"])))
			{
				this.ResultException = new Exception(XMLNodeUtilities.GetNodeText(iq["exception"]));
			}
		}

		/// <summary>
		/// Returns an empty reply with the default Result and a null ResultException.
		/// </summary>
		public override Packet CreateInstance()
		{
			return new UpdateCamerasResultResponse();
		}
	}
}
