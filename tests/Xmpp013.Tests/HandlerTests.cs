/*
 * Tests for the site's handler delegates. Each test sets a delegate on the shared
 * ClientSessionManager, then the viewer session either sends an IQ request and checks the typed
 * reply, or sends a message and waits until the delegate completes a TaskCompletionSource. Error
 * replies arrive as exceptions thrown by Send, which is how refusals are checked. xUnit builds a
 * new instance for each test and disposes it afterwards, and Dispose nulls every delegate. That
 * way the shared site starts each test with no handlers, which the last test relies on.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core.IQ;
using Coversant.SoapBox.Core.Message;
using Syriren.Core.Interfaces;
using Syriren.Core.Types;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Types.VideoSearch;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;
using SyriRen.Evrotec.XMPP;
using Xunit;

namespace Xmpp013.Tests
{
	/// <summary>Each packet handler of the site answers a remote viewer through the delegate its caller hands in, and with an error when none is set.</summary>
	[Collection("site")]
	public class HandlerTests : IDisposable
	{
		/// <summary>
		/// The only camera MAC the camera-settings delegate accepts; any other MAC makes it return
		/// CameraNotFound.
		/// </summary>
		private static readonly MacAddress Mac = new MacAddress("00:11:22:33:44:55");
		private readonly SiteFixture _f;
		public HandlerTests(SiteFixture f) { _f = f; }

		/// <summary>
		/// Addresses the request to the site's full JID and sends it synchronously; IsType fails
		/// the test if the reply is of any other packet type.
		/// </summary>
		private T Ask<T>(IQPacket request) where T : Packet
		{
			request.To = _f.SiteJid;
			return Assert.IsType<T>(_f.Viewer.Send(request));
		}

		/// <summary>
		/// Messages get no reply, so the result is seen only through the delegate completing the
		/// source; if it is not completed within 20 seconds the test fails.
		/// </summary>
		private T Tell<T>(Packet message, TaskCompletionSource<T> received)
		{
			message.To = _f.SiteJid;
			_f.Viewer.SendAndForget(message);
			Assert.True(received.Task.Wait(20000), "the delegate was not called");
			return received.Task.Result;
		}

		[Fact]
		public void CameraSettingsAreReadAndSet()
		{
			// The delegate fills the ref camera and constraints that the site turns into the
			// reply, so Name "Porch" and MaxNameLength 32 come back in the response.
			_f.Site.CameraGetSettingsHandler = (MacAddress mac, ref ICamera camera, ref ICameraConstraints constraints) =>
			{
				if (mac != Mac) return CameraGetSettingsResult.CameraNotFound;
				camera.Name = "Porch";
				camera.SiteGuid = _f.SiteGuid;
				constraints.MaxNameLength = 32;
				return CameraGetSettingsResult.Ok;
			};
			CameraGetSettingsResultResponse got = Ask<CameraGetSettingsResultResponse>(new CameraGetSettingsPacket { Mac = Mac });
			Assert.Equal("Porch", got.Name);
			Assert.Equal(32, got.MaxNameLength);
			// This MAC differs from Mac in the last byte, so the delegate returns CameraNotFound,
			// which the viewer receives as an item-not-found error.
			Assert.Throws<ItemNotFoundPacketException>(() => _f.Viewer.Send(new CameraGetSettingsPacket { Mac = new MacAddress("00:11:22:33:44:66"), To = _f.SiteJid }));

			string newName = null;
			_f.Site.CameraSetSettingsHandler = camera => { newName = camera.Name; return CameraSetSettingsResult.Ok; };
			Ask<CameraSetSettingsResultResponse>(new CameraSetSettingsPacket { Mac = Mac, Name = "Garden", Resolution = "640x480", AlertAction = "" });
			Assert.Equal("Garden", newName);
		}

		[Fact]
		public void AlertsModeIsReadAndAWrongModeRefused()
		{
			// One pair is added, so the reply's AlertsModes has exactly one entry, keyed "Armed",
			// and "Armed" is also the active mode.
			_f.Site.AlertsModeGetHandler = (ref List<KeyValuePair<string, string>> modes, ref string active) =>
			{
				modes.Add(new KeyValuePair<string, string>("Armed", "1"));
				active = "Armed";
				return AlertsModeGetResult.Success;
			};
			AlertsModeGetResultPacket got = Ask<AlertsModeGetResultPacket>(new AlertsModeGetPacket());
			Assert.Equal("Armed", got.ActiveAlertsMode);
			Assert.Equal("Armed", Assert.Single(got.AlertsModes).Key);

			// Any mode but "Armed" yields InputArgInvalid, which the viewer sees as a
			// not-acceptable error; "Party" takes that path.
			_f.Site.AlertsModeSetHandler = mode => mode == "Armed" ? AlertsModeSetResult.Success : AlertsModeSetResult.InputArgInvalid;
			Ask<AlertsModeSetResultPacket>(new AlertsModeSetPacket { ActiveAlertsMode = "Armed" });
			Assert.Throws<NotAcceptablePacketException>(() => _f.Viewer.Send(new AlertsModeSetPacket { ActiveAlertsMode = "Party", To = _f.SiteJid }));
		}

		[Fact]
		public void VideoSearchListsTheRequestedCameras()
		{
			// One camera is added per requested MAC, so requesting only Mac gives one result
			// camera with that MAC and the name "Porch"; the latest count is not used.
			_f.Site.VideoSearchCamerasHandler = (int latest, List<MacAddress> requested, ref VideoSearchCameraCollection results) =>
			{
				foreach (MacAddress m in requested) results.AddNew(m).Name = "Porch";
				return VideoSearchCamerasResult.Success;
			};
			VideoSearchCamerasGetPacket request = new VideoSearchCamerasGetPacket { LatestVideoRequestCount = 1 };
			request.RequestedCameras.Add(Mac);
			VideoSearchCamera camera = Assert.Single(Ask<VideoSearchCamerasResultPacket>(request).Cameras);
			Assert.Equal(Mac, camera.Mac);
			Assert.Equal("Porch", camera.Name);
		}

		[Fact]
		public void VideoStreamStartsAndEndsWithItsDuration()
		{
			string streamName = null;
			// Of the ten arguments only the stream name is recorded, to check that "live1" from
			// the request reached the delegate.
			_f.Site.VideoRequestHandler = (name, sources, url, limit, rate, fps, ip, stream, w, h) => { streamName = name; return StateCodes.Success; };
			VideoRequestResultResponse started = Ask<VideoRequestResultResponse>(new VideoRequestGetPacket { StreamName = "live1", Url = new Uri("rtmp://127.0.0.1/live"), RequestIP = IPAddress.Loopback, Stream = StreamType.Pull });
			Assert.Equal(StateCodes.Success, started.State);
			Assert.Equal("live1", streamName);

			// The ref values set here become DurationValid and Duration in the reply, so 90
			// seconds round-trips to the viewer.
			_f.Site.EndVideoStreamHandler = (ref bool valid, ref TimeSpan duration) => { valid = true; duration = TimeSpan.FromSeconds(90); return StateCodes.Success; };
			EndVideoStreamResultResponse ended = Ask<EndVideoStreamResultResponse>(new EndVideoStreamGetPacket { StreamName = "live1", Url = new Uri("rtmp://127.0.0.1/live") });
			Assert.True(ended.DurationValid);
			Assert.Equal(TimeSpan.FromSeconds(90), ended.Duration);
		}

		[Fact]
		public void DeletedVideosAndChangedCredentialsReachTheirDelegates()
		{
			TaskCompletionSource<string> deleted = new TaskCompletionSource<string>();
			// If the message carries a file count other than one, Single throws inside the
			// delegate and the source is never completed, so Tell times out.
			_f.Site.DeletedVideosMessagePacketHandler = files => deleted.TrySetResult(Assert.Single(files).Id);
			DeletedVideosMessagePacket message = new DeletedVideosMessagePacket();
			message.Files.Add(new VideoFile { Id = "v1" });
			Assert.Equal("v1", Tell(message, deleted));

			TaskCompletionSource<string> changed = new TaskCompletionSource<string>();
			_f.Site.UserCredentialsChangedHandler = user => changed.TrySetResult(user);
			Assert.Equal(SiteFixture.SiteEmail, Tell(new UserCredentialsChangedMessagePacket { UserName = SiteFixture.SiteEmail }, changed));
		}

		[Fact]
		public void RequestsWithoutADelegateAreAnsweredWithAnError()
		{
			// No delegate is set at this point, because Dispose cleared them after earlier tests.
			// Each of these request types is then expected to come back as
			// feature-not-implemented.
			foreach (IQPacket request in new IQPacket[] { new CameraGetSettingsPacket { Mac = Mac }, new AlertsModeGetPacket(), new VideoSearchCamerasGetPacket(), new VideoRequestGetPacket { StreamName = "x", Url = new Uri("rtmp://127.0.0.1/live"), RequestIP = IPAddress.Loopback } })
			{
				request.To = _f.SiteJid;
				Assert.Throws<FeatureNotImplementedPacketException>(() => _f.Viewer.Send(request));
			}

			// A message with no delegate gets no typed reply, so the viewer catches the site's
			// message error through a temporary handler for MessageErrorPacket.
			TaskCompletionSource<Packet> error = new TaskCompletionSource<Packet>();
			Coversant.SoapBox.Base.PacketFactory.PacketReceivedDelegate onError = p => error.TrySetResult(p);
			_f.Viewer.AddHandler(typeof(MessageErrorPacket), onError);
			// The finally block removes the handler again, so the shared viewer session does not
			// keep it for later tests.
			try { Assert.Equal("error", ((MessageErrorPacket)Tell(new UserCredentialsChangedMessagePacket { UserName = "x" }, error)).MessageType); }
			finally { _f.Viewer.RemoveHandler(typeof(MessageErrorPacket), onError); }
		}

		/// <summary>
		/// Clears every delegate the tests set, so no handler leaks into the next test on the
		/// shared site.
		/// </summary>
		public void Dispose()
		{
			ClientSessionManager s = _f.Site;
			s.CameraGetSettingsHandler = null; s.CameraSetSettingsHandler = null;
			s.AlertsModeGetHandler = null; s.AlertsModeSetHandler = null;
			s.VideoSearchCamerasHandler = null; s.VideoRequestHandler = null; s.EndVideoStreamHandler = null;
			s.DeletedVideosMessagePacketHandler = null; s.UserCredentialsChangedHandler = null;
		}
	}
}
