/*
 * Sends every packet family from the viewer client through the server to the site client of a
 * shared fixture and compares sent and received packets by their wire form. For IQ requests the
 * site's handler builds an answer from the packet it received and sends it back, and the viewer's
 * blocking Send returns that answer as its result. Messages go one way and are caught through a
 * TaskCompletionSource with a timeout. Payload removes the addressing attributes, so only the
 * packet's own fields are compared. Further tests cover a settings answer that lacks its optional
 * parts, number formatting across cultures, and requests that no handler takes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Coversant.SoapBox.Core.IQ;
using Syriren.Core.Interfaces;
using Syriren.Core.Interfaces.RemoteViewing;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Types.VideoSearch;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;
using Xunit;

namespace Xmpp.Tests
{
	/// <summary>Each packet family goes from one client through prosody to the other and arrives as the same typed packet.</summary>
	public class PacketFamilyTests : IClassFixture<XmppFixture>
	{
		/// <summary>
		/// Fixed values reused by every family; SiteGuid also serves as the product id in Product.
		/// </summary>
		private static readonly MacAddress Mac = new MacAddress("00-1A-2B-3C-4D-5E");
		private static readonly Guid SiteGuid = new Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff");
		/// <summary>Sent with every packet: packets that show their culture get it back instead of the server's default.</summary>
		private static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("de-DE");
		private readonly XmppFixture _xmpp;

		public PacketFamilyTests(XmppFixture xmpp) { _xmpp = xmpp; }

		/// <summary>The packet's wire form without the addressing (to, from, id).</summary>
		private static string Payload(Packet p)
		{
			// GetProperties writes the packet's fields into the skeleton, and removing to, from
			// and id lets a sent copy and a received copy compare equal on those fields alone.
			XmlDocument doc = p.XMLSkeleton;
			p.GetProperties(doc);
			foreach (string a in new[] { "to", "from", "id" }) doc.DocumentElement.RemoveAttribute(a);
			return doc.DocumentElement.OuterXml;
		}

		private static RegisteredProduct Product()
		{
			return new RegisteredProduct { ProductId = SiteGuid, Name = "Online storage", Sku = "ST-1", DateExpires = new DateTime(2030, 1, 2, 0, 0, 0, DateTimeKind.Utc) };
		}

		/// <summary>A request of the family with its own field values, and the answer the other side gives to it.</summary>
		private static (IQPacket request, Func<Packet, Packet> answer) IqFamily(string family)
		{
			// Each case returns a request filled with non-default values and an answer function;
			// the function casts the received packet to that family's request type and builds the
			// result from it. An unknown family name throws ArgumentException, so a mistyped
			// InlineData fails at once.
			switch (family)
			{
				case "CameraGetSettings":
					return (new CameraGetSettingsPacket { Mac = Mac }, r =>
					{
						// Ranges, units and flags are all set so that every one of them goes
						// through the wire comparison.
						CameraGetSettingsResultResponse a = new CameraGetSettingsResultResponse((CameraGetSettingsPacket)r)
						{
							SiteGuid = SiteGuid, Mac = Mac, Online = true, Firmware = "2.1.7", Name = "Porch", MaxNameLength = 32, ProductId = 7,
							Mirror = true, Resolution = "640x480", FrameRate = 15, BitRate = 512, EnableStatusLed = true, EnableMotionLed = false,
							EnableMotionDetection = true, MotionSensitivity = 5, MotionSensitivityMin = 1, MotionSensitivityMax = 10,
							AlertsEnabled = true, MinAlertMotion = 2, MinAlertMotionUnits = "s", MinAlertMotionMin = 1, MinAlertMotionMax = 60,
							MaxAlertFrequency = 3, MaxAlertFrequencyUnits = "min", MaxAlertFrequencyMin = 1, MaxAlertFrequencyMax = 30, AlertAction = "email"
						};
						// AddNew returns the new resolution entry, so its nested bit-rate list is
						// filled in the same expression and nesting is compared as well.
						a.AllowedResolutions.AddNew("VGA", "640x480").AllowedBitRates.Add(new KeyValuePair<string, string>("High", "1024"));
						a.AllowedFrameRates.Add(new KeyValuePair<string, string>("15 fps", "15"));
						a.AlertActions.Add(new KeyValuePair<string, string>("E-mail", "email"));
						return a;
					});
				case "CameraSetSettings":
					return (new CameraSetSettingsPacket
					{
						SiteGuid = SiteGuid, Mac = Mac, Name = "Garage", Online = true, Firmware = "2.1.7", ProductId = 7, Invert = true, Resolution = "320x240",
						FrameRate = 10, BitRate = 256, EnableBacklight = true, EnableMotionDetection = true, MotionSensitivity = 8, AlertsEnabled = false,
						MinAlertMotion = 4, MaxAlertFrequency = 6, AlertAction = "sound"
					}, r => new CameraSetSettingsResultResponse((CameraSetSettingsPacket)r));
				case "RegisterCameras":
				{
					RegisterCamerasSetPacket p = new RegisterCamerasSetPacket();
					IRegisterCamera c = p.Cameras.AddNew(Mac);
					c.SiteGuid = SiteGuid; c.Online = true;
					return (p, r => new RegisterCamerasResultResponse((RegisterCamerasSetPacket)r) { Result = ResponseType.Deny });
				}
				case "UpdateCameras":
				{
					UpdateCamerasSetPacket p = new UpdateCamerasSetPacket();
					IRegisterCamera c = p.Cameras.AddNew(Mac);
					c.SiteGuid = SiteGuid; c.Firmware = "2.1.7"; c.Name = "Porch"; c.ProductId = 7;
					return (p, r => new UpdateCamerasResultResponse((UpdateCamerasSetPacket)r) { Result = ResponseType.Fail });
				}
				case "RegisterSite":
					return (new RegisterSiteSetPacket
					{
						Major = 2, Minor = 1, Build = 300, Revision = 4, SiteName = "Home", SiteGuid = SiteGuid, Online = true,
						OperatingSystem = new SiteOperatingSystem(new Version(6, 1, 7601), "Win32NT", "Windows 7")
					}, r =>
					{
						// A success result that also carries an exception and a product list, so
						// all three must survive the round trip.
						RegisterSiteResultResponse a = new RegisterSiteResultResponse((RegisterSiteSetPacket)r) { Result = ResponseType.Success, MaxReconnectDelay = TimeSpan.FromMinutes(30), ResultException = new Exception("late") };
						a.RegisteredProducts.Add(Product());
						return a;
					});
				case "AlertsModeGet":
					return (new AlertsModeGetPacket(), r =>
					{
						AlertsModeGetResultPacket a = new AlertsModeGetResultPacket((AlertsModeGetPacket)r) { ActiveAlertsMode = "Armed" };
						a.AlertsModes.Add(new KeyValuePair<string, string>("Armed", "1"));
						a.AlertsModes.Add(new KeyValuePair<string, string>("Disarmed", "0"));
						return a;
					});
				case "AlertsModeSet":
					return (new AlertsModeSetPacket { ActiveAlertsMode = "Disarmed" }, r => new AlertsModeSetResultPacket((AlertsModeSetPacket)r));
				case "StorageSpace":
					return (new StorageSpaceGetPacket(), r => new StorageSpaceResultPacket((StorageSpaceGetPacket)r) { Total = 1000, Protected = 200, Unprotected = 300, AuthChallenge = new byte[] { 1, 2, 3 } });
				case "StoredVideos":
					return (new StoredVideosGetPacket(), r =>
					{
						StoredVideosResultResponse a = new StoredVideosResultResponse((StoredVideosGetPacket)r);
						a.Files.Add(new VideoFile { Id = "a" });
						a.Files.Add(new VideoFile { Id = "b" });
						return a;
					});
				case "VideoSearchCameras":
				{
					VideoSearchCamerasGetPacket p = new VideoSearchCamerasGetPacket { LatestVideoRequestCount = 3 };
					p.RequestedCameras.Add(Mac);
					return (p, r =>
					{
						VideoSearchCamerasResultPacket a = new VideoSearchCamerasResultPacket((VideoSearchCamerasGetPacket)r);
						VideoSearchCamera c = a.Cameras.AddNew(Mac);
						c.Name = "Porch"; c.ProductId = 7; c.Firmware = "2.1.7"; c.Online = true; c.SiteGuid = SiteGuid; c.VideoCount = 2; c.VideoBytesTotal = 4096; c.VideoBytesProtected = 1024;
						VideoSearchResultItem v = c.RequestedVideos.AddNew("v1");
						v.Mac = Mac; v.Duration = TimeSpan.FromSeconds(42); v.Protected = true;
						return a;
					});
				}
				case "VideoSearchQuery":
				{
					VideoSearchQueryGetPacket p = new VideoSearchQueryGetPacket();
					p.ResultSet.Max = 10;
					p.ResultSet.After = "v0";
					// The result field is added with the default FieldType and then named
					// "StartTime".
					p.ResultFields.AddNew(default(FieldType)).Name = "StartTime";
					// The criterion carries a value and all three sort settings, so each of them
					// is part of the compared payload.
					VideoSearchDataField criterion = p.CriteriaFields.AddNew(FieldName.Camera);
					criterion.Values.Add("Porch");
					criterion.Sort.Allowed = true;
					criterion.Sort.Order = 1;
					criterion.Sort.Direction = FieldSortDirection.Descending;
					return (p, r =>
					{
						VideoSearchQueryResultPacket a = new VideoSearchQueryResultPacket((VideoSearchQueryGetPacket)r);
						a.ResultSet.Count = 1;
						a.ResultSet.First = "v1";
						a.ResultFields.AddNew(FieldName.Duration).Required = true;
						VideoSearchResultItem v = a.ResultItems.AddNew("v1");
						v.Mac = Mac; v.CameraName = "Porch"; v.StartTime = new DateTime(2026, 12, 18, 9, 30, 0); v.FileSize = 2048; v.Thumbnail = new byte[] { 9, 8, 7 };
						return a;
					});
				}
				case "VideoRequest":
					// Two sources with different stream functions, each with its own fields set,
					// so the list and both element shapes are compared.
					return (new VideoRequestGetPacket
					{
						StreamName = "cam1", Url = new Uri("rtmp://127.0.0.1/live"), TimeLimit = TimeSpan.FromMinutes(5), DataRate = 256000, FrameRate = 10,
						RequestIP = IPAddress.Loopback, Stream = StreamType.Push, Width = 640, Height = 480,
						Sources = new List<IVideoSource>
						{
							new VideoSource { StreamFunction = StreamFunctionType.SlideShow, CameraMac = Mac, Interval = 5 },
							new VideoSource { StreamFunction = StreamFunctionType.Recorded, File = "porch.wmv" }
						}
					}, r => new VideoRequestResultResponse((VideoRequestGetPacket)r) { State = StateCodes.Failed_ArgumentError });
				case "EndVideoStream":
					return (new EndVideoStreamGetPacket { Url = new Uri("rtmp://127.0.0.1/live"), StreamName = "cam1" },
						r => new EndVideoStreamResultResponse((EndVideoStreamGetPacket)r) { State = StateCodes.Success, DurationValid = true, Duration = TimeSpan.FromSeconds(90) });
				case "VideoStreamEnded":
					return (new VideoStreamEndedGetPacket
					{
						StreamName = "cam1", Stream = StreamType.Pull, Url = new Uri("rtmp://127.0.0.1/live"), State = StateCodes.Failed_GeneralEngineError,
						DurationValid = true, Duration = TimeSpan.FromSeconds(12)
					}, r => new VideoStreamEndedResultResponse((VideoStreamEndedGetPacket)r) { Result = ResponseType.Unavailable });
				default:
					throw new ArgumentException(family);
			}
		}

		[Theory]
		[InlineData("CameraGetSettings")]
		[InlineData("CameraSetSettings")]
		[InlineData("RegisterCameras")]
		[InlineData("UpdateCameras")]
		[InlineData("RegisterSite")]
		[InlineData("AlertsModeGet")]
		[InlineData("AlertsModeSet")]
		[InlineData("StorageSpace")]
		[InlineData("StoredVideos")]
		[InlineData("VideoSearchCameras")]
		[InlineData("VideoSearchQuery")]
		[InlineData("VideoRequest")]
		[InlineData("EndVideoStream")]
		[InlineData("VideoStreamEnded")]
		public void RequestArrivesTypedAndItsResultAnswersIt(string family)
		{
			(IQPacket request, Func<Packet, Packet> answer) = IqFamily(family);
			// Filled in by the handler; the asserts can read them after Send returns, because the
			// result Send waits for is sent from inside that handler.
			Packet received = null, sentAnswer = null;
			PacketFactory.PacketReceivedDelegate handler = p =>
			{
				received = p;
				sentAnswer = answer(p);
				// The answer carries the same culture as the request, in line with how Culture is
				// used.
				sentAnswer.Culture = Culture;
				_xmpp.Site.SendAndForget(sentAnswer);
			};
			// Registered by request type and removed in finally, so a later theory case is never
			// answered by this case's handler.
			_xmpp.Site.AddHandler(request.GetType(), handler);
			try
			{
				request.To = _xmpp.Site.ClientJID;
				request.Culture = Culture;
				// Blocks until the answer sent from the site arrives, and returns it.
				Packet result = _xmpp.Viewer.Send(request);

				Assert.IsType(request.GetType(), received);
				Assert.Equal(Payload(request), Payload(received));
				// The result must be of the type the request names as its ResultType, not only of
				// some packet type.
				Assert.IsType(request.ResultType, result);
				Assert.Equal(Payload(sentAnswer), Payload(result));
			}
			finally
			{
				_xmpp.Site.RemoveHandler(request.GetType(), handler);
			}
		}

		private Packet Message(string family)
		{
			switch (family)
			{
				case "DeletedVideos":
					DeletedVideosMessagePacket deleted = new DeletedVideosMessagePacket();
					deleted.Files.Add(new VideoFile { Id = "a" });
					return deleted;
				case "VideoControl":
					// Built with explicit viewer and site JIDs; the control value and item are
					// passed as they stand.
					return new VideoControlMessagePacket(_xmpp.Viewer.ClientJID, _xmpp.Site.ClientJID, "control", (VideoControl)3, "item7");
				case "RegisteredProducts":
					RegisteredProductMessagePacket products = new RegisteredProductMessagePacket();
					products.RegisteredProducts.Add(Product());
					return products;
				case "UserCredentialsChanged":
					return new UserCredentialsChangedMessagePacket { UserName = XmppFixture.SiteEmail };
				default:
					throw new ArgumentException(family);
			}
		}

		[Theory]
		[InlineData("DeletedVideos")]
		[InlineData("VideoControl")]
		[InlineData("RegisteredProducts")]
		[InlineData("UserCredentialsChanged")]
		public void MessageArrivesTyped(string family)
		{
			Packet message = Message(family);
			// TrySetResult does not throw when a second packet arrives after the first.
			TaskCompletionSource<Packet> received = new TaskCompletionSource<Packet>();
			PacketFactory.PacketReceivedDelegate handler = p => received.TrySetResult(p);
			_xmpp.Site.AddHandler(message.GetType(), handler);
			try
			{
				message.To = _xmpp.Site.ClientJID;
				message.Culture = Culture;
				_xmpp.Viewer.SendAndForget(message);

				// Waits at most ten seconds; a message that never arrives fails here rather than
				// hanging the run.
				Assert.True(received.Task.Wait(10000), "no message arrived");
				Assert.IsType(message.GetType(), received.Task.Result);
				Assert.Equal(Payload(message), Payload(received.Task.Result));
			}
			finally
			{
				_xmpp.Site.RemoveHandler(message.GetType(), handler);
			}
		}

		[Fact]
		public void CameraSettingsWithoutAnAlertActionArrive()
		{
			// The answer leaves out the alert action, the min/max ranges and all lists; the result
			// must still parse, with AlertAction null or empty.
			PacketFactory.PacketReceivedDelegate handler = r => _xmpp.Site.SendAndForget(new CameraGetSettingsResultResponse((CameraGetSettingsPacket)r)
			{
				SiteGuid = SiteGuid, Mac = Mac, Online = true, Firmware = "2.1.7", Name = "Porch", ProductId = 7, Resolution = "640x480", FrameRate = 15, BitRate = 512,
				AlertsEnabled = true, MinAlertMotion = 2, MinAlertMotionUnits = "s", MaxAlertFrequency = 3, MaxAlertFrequencyUnits = "min"
			});
			_xmpp.Site.AddHandler(typeof(CameraGetSettingsPacket), handler);
			try
			{
				CameraGetSettingsResultResponse result = (CameraGetSettingsResultResponse)_xmpp.Viewer.Send(new CameraGetSettingsPacket { Mac = Mac, To = _xmpp.Site.ClientJID });
				Assert.Equal("Porch", result.Name);
				Assert.Equal(3, result.MaxAlertFrequency);
				Assert.True(string.IsNullOrEmpty(result.AlertAction));
			}
			finally
			{
				_xmpp.Site.RemoveHandler(typeof(CameraGetSettingsPacket), handler);
			}
		}

		[Fact]
		public void VideoSearchRatesWrittenInOneCultureReadInAnother()
		{
			VideoSearchQueryResultPacket written = new VideoSearchQueryResultPacket(new VideoSearchQueryGetPacket());
			VideoSearchResultItem v = written.ResultItems.AddNew("v1");
			v.AmountOfMotionRatio = 0.25f; v.BytesPerSecond = 1500.5f;
			VideoSearchQueryResultPacket read = new VideoSearchQueryResultPacket();
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			try
			{
				// Under de-DE a culture-dependent write would give "1500,5", which en-US would not
				// read back as 1500.5; equal values show the written form does not follow the
				// current culture.
				Thread.CurrentThread.CurrentCulture = Culture;
				XmlDocument doc = written.XMLSkeleton;
				written.GetProperties(doc);
				Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
				read.SetProperties(doc);
			}
			finally
			{
				// Restores the thread's culture even if writing or reading throws, so later tests
				// on this thread are not affected.
				Thread.CurrentThread.CurrentCulture = saved;
			}
			Assert.Equal(0.25f, read.ResultItems[0].AmountOfMotionRatio);
			Assert.Equal(1500.5f, read.ResultItems[0].BytesPerSecond);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void RequestNobodyHandlesComesBackAsError(bool knownPacketWithoutHandler)
		{
			// One case is a known packet type for which the site has no handler, the other a plain
			// IQ get in a namespace no packet type uses; both must come back as the same error.
			IQPacket request = knownPacketWithoutHandler ? new VideoSearchFieldsGetPacket() : (IQPacket)new IQGetPacket("urn:example:unknown", "query", null);
			request.To = _xmpp.Site.ClientJID;

			PacketException e = Assert.Throws<FeatureNotImplementedPacketException>(() => _xmpp.Viewer.Send(request));
			Assert.Equal(501, e.ErrorCode);
		}
	}
}
