/*
 * Converts a batch of camera registrations to and from the payload of an XMPP IQ set, and does the
 * same for the reply, which carries a numeric response code and optional error text. Both classes
 * find their payload element by the name and namespace pair in RegisterCamerasConstants.
 * GetProperties writes the fields into the XML once the base class has written its part, and
 * SetProperties reads them back, so element names and value formats must agree between the two.
 * The set packet names RegisterCamerasResultResponse as its reply type.
 */
using System;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Interfaces;
using Syriren.Core.Interfaces.RemoteViewing;
using Syriren.Core.Types;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Types.XMPP;

namespace Syriren.XMPP.Coversant2007.Packets.RemoteViewing
{
	/// <summary>
	/// Both packet classes find the payload child of the iq element by exactly this name and
	/// namespace, so changing either value changes the wire format for sender and receiver alike.
	/// </summary>
	public class RegisterCamerasConstants
	{
		public const string RegisterCameraNamespaceUri = "urn:syriren-com:xmpp:iq:camera:register";
		public const string RegisterCameraElementName = "registercameras";
	}

	[AsynchronousPacket(typeof(GenericIQSetPacket))]
	public class RegisterCamerasSetPacket : IQSetPacket
	{
		/// <summary>
		/// Cameras exposes this collection with a getter only, so callers fill it in place;
		/// SetProperties appends to it rather than clearing it.
		/// </summary>
		private Syriren.Core.Types.RegisterCameraCollection _registerCameras = new Syriren.Core.Types.RegisterCameraCollection();

		public RegisterCamerasSetPacket() : base(RegisterCamerasConstants.RegisterCameraNamespaceUri, RegisterCamerasConstants.RegisterCameraElementName, typeof(RegisterCamerasResultResponse))
		{ }

		public RegisterCamerasSetPacket(JabberID to) : base(RegisterCamerasConstants.RegisterCameraNamespaceUri, RegisterCamerasConstants.RegisterCameraElementName, typeof(RegisterCamerasResultResponse), to)
		{ }

		public override void GetProperties(XmlNode properties)
		{
			base.GetProperties(properties);
			// The XmlNode indexer returns null when no child with this name and namespace exists,
			// and the next line would then throw a NullReferenceException.
			XmlElement iq = properties["iq"][RegisterCamerasConstants.RegisterCameraElementName, RegisterCamerasConstants.RegisterCameraNamespaceUri];
			XmlDocument ownerDoc = iq.OwnerDocument;

			XmlElement camerasNode = XMLNodeUtilities.GetCreateElement(iq, "cameras", RegisterCamerasConstants.RegisterCameraNamespaceUri, true);
			foreach (IRegisterCamera camera in _registerCameras)
			{
				XmlElement cameraNode = ownerDoc.CreateElement("camera", RegisterCamerasConstants.RegisterCameraNamespaceUri);
				// Each camera becomes one camera element holding mac, siteguid and isonline.
				// Online is written as 1 or 0, which XmlConvert.ToBoolean in SetProperties reads
				// back as true or false.
				XMLNodeUtilities.SetElementText(cameraNode, "mac", camera.Mac.ToString(), RegisterCamerasConstants.RegisterCameraNamespaceUri);
				XMLNodeUtilities.SetElementText(cameraNode, "siteguid", camera.SiteGuid.ToString(), RegisterCamerasConstants.RegisterCameraNamespaceUri);
				XMLNodeUtilities.SetElementText(cameraNode, "isonline", (camera.Online ? "1" : "0"), RegisterCamerasConstants.RegisterCameraNamespaceUri);
				camerasNode.AppendChild(cameraNode);
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement iq = properties["iq"][RegisterCamerasConstants.RegisterCameraElementName, RegisterCamerasConstants.RegisterCameraNamespaceUri];

			// Matching on local-name() ignores namespace and prefix. A missing cameras element
			// gives an empty list, and no cameras are added.
			XmlNodeList cameras = iq.SelectNodes("*[local-name()='cameras']/*[local-name()='camera']");
			foreach (XmlNode cameraNode in cameras)
			{
				XmlElement cameraElem = cameraNode as XmlElement;

				MacAddress mac = new MacAddress(XMLNodeUtilities.GetNodeText(cameraElem["mac"]));
				// AddNew returns the entry for this MAC, and the remaining fields are then set on
				// that object.
				IRegisterCamera newReg = _registerCameras.AddNew(mac);
				// Malformed input throws here: new Guid raises FormatException on text that is not
				// a GUID, and XmlConvert.ToBoolean accepts only true, false, 1 or 0.
				newReg.SiteGuid = new Guid(XMLNodeUtilities.GetNodeText(cameraElem["siteguid"]));
				newReg.Online = XmlConvert.ToBoolean(XMLNodeUtilities.GetNodeText(cameraElem["isonline"]));
			}
		}

		/// <summary>
		/// Returns a new empty set packet whose Cameras collection starts empty.
		/// </summary>
		public override Packet CreateInstance()
		{
			return new RegisterCamerasSetPacket();
		}

		[PacketPayload()]
		public RegisterCameraCollection Cameras
		{
			get { return _registerCameras; }
		}
	}

	[AsynchronousPacket(typeof(IQResultResponse))]
	public class RegisterCamerasResultResponse : IQResultPacket, IRemoteViewingResult
	{
		private ResponseType _result;
		private Exception _exception;

		public RegisterCamerasResultResponse() : base(RegisterCamerasConstants.RegisterCameraNamespaceUri, RegisterCamerasConstants.RegisterCameraElementName)
		{ }

		public RegisterCamerasResultResponse(RegisterCamerasSetPacket p) : base(RegisterCamerasConstants.RegisterCameraNamespaceUri, RegisterCamerasConstants.RegisterCameraElementName, p)
		{ }

		[PacketPayload]
		public ResponseType Result
		{
			get { return _result; }
			set { _result = value; }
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
			XmlElement iq = properties["iq"][RegisterCamerasConstants.RegisterCameraElementName, RegisterCamerasConstants.RegisterCameraNamespaceUri];
			// The enum is stored as its integer value and cast back on read. For example, a member
			// valued 2 is written as "2" and read as that same member, so renumbering ResponseType
			// changes the meaning of values already exchanged.
			XMLNodeUtilities.SetElementText(iq, "result", ((int)this.Result).ToString(), RegisterCamerasConstants.RegisterCameraNamespaceUri);
			if (this.ResultException != null)
			{
				// Exception.ToString includes the type name, message and stack trace.
				// SetProperties turns all of that text into the message of a plain Exception, so
				// the original exception type is not restored.
				XMLNodeUtilities.SetElementText(iq, "exception", this.ResultException.ToString(), RegisterCamerasConstants.RegisterCameraNamespaceUri);
			}
		}

		public override void SetProperties(XmlNode properties)
		{
			base.SetProperties(properties);
			XmlElement iq = properties["iq"][RegisterCamerasConstants.RegisterCameraElementName, RegisterCamerasConstants.RegisterCameraNamespaceUri];

			this.Result = (ResponseType)Convert.ToInt32(XMLNodeUtilities.GetNodeText(iq["result"]));
			// When the exception text is null or empty, ResultException is left unchanged, so on a
			// newly created packet it stays null.
			if (!string.IsNullOrEmpty(XMLNodeUtilities.GetNodeText(iq["exception"])))
			{
				this.ResultException = new Exception(XMLNodeUtilities.GetNodeText(iq["exception"]));
			}
		}
	}
}
