using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using SyriRen.Evrotec.XMPP;
using Syriren.Core.Types;
using Syriren.Core.Types.Products;
using Syriren.Core.Types.RemoteViewing;
using Xunit;

namespace Xmpp013.Tests
{
	/// <summary>The site's session: login (accepted, refused, server down), registration of the site and its cameras with the gateway, logout.</summary>
	[Collection("site")]
	public class SessionManagerTests
	{
		private readonly SiteFixture _f;
		public SessionManagerTests(SiteFixture f) { _f = f; }

		/// <summary>
		/// Blocks up to 30 seconds for the event and fails with "timed out" if it never fires.
		/// </summary>
		private static T Wait<T>(TaskCompletionSource<T> done)
		{
			Assert.True(done.Task.Wait(30000), "timed out");
			return done.Task.Result;
		}

		[Fact]
		public void LogsInRegistersSiteAndCamerasAndLogsOut()
		{
			Guid guid = Guid.NewGuid();
			// The GUID serves both as the manager's id and in the resource, so the gateway record
			// can be looked up by that exact JID below.
			using (ClientSessionManager site = new ClientSessionManager(guid.ToString(), new Version(3, 1)))
			{
				Assert.Equal(ResponseType.Success, SiteFixture.Login(site, SiteFixture.SiteEmail, SiteFixture.SitePassword, "CommandCenter/" + guid).Result);
				TaskCompletionSource<RegisterSiteCompleteEventArgs> registered = new TaskCompletionSource<RegisterSiteCompleteEventArgs>();
				site.RegisterSiteComplete += (s, e) => registered.TrySetResult(e);
				site.RegisterSiteAsync(new Version(3, 1, 0, 7), "Home", guid, new SiteOperatingSystem(new Version(6, 1), "Win32NT", "Windows 7"));
				RegisterSiteCompleteEventArgs r = Wait(registered);
				Assert.Equal(ResponseType.Success, r.Result);
				// A freshly registered site is expected to have no products, which the last test's
				// cleanup keeps true.
				Assert.Empty(r.RegisteredProducts);

				RegisterCameraCollection cameras = new RegisterCameraCollection();
				cameras.AddNew(new MacAddress("00:11:22:33:44:55")).Online = true;
				Assert.Equal(ResponseType.Success, site.RegisterCameras(cameras).Result);
				// The gateway keys sites by full JID: escaped node, "@localhost/", then the
				// resource used at login.
				var record = _f.Gateway.FindSite(Coversant.SoapBox.Base.JabberID.EscapeNode(SiteFixture.SiteEmail) + "@localhost/CommandCenter/" + guid);
				Assert.Equal("Home", record.Name);
				Assert.True(record.Cameras[new MacAddress("00:11:22:33:44:55")].Online);

				site.Logout();
				Assert.False(site.IsConnected);
				// After Logout, RegisterCameras reports Fail through its result instead of
				// throwing.
				Assert.Equal(ResponseType.Fail, site.RegisterCameras(cameras).Result);
			}
		}

		[Fact]
		public void WrongPasswordIsDenied()
		{
			using (ClientSessionManager site = new ClientSessionManager(Guid.NewGuid().ToString(), new Version(3, 1)))
				Assert.Equal(ResponseType.Deny, SiteFixture.Login(site, SiteFixture.SiteEmail, "wrong", "CommandCenter/denied").Result);
		}

		[Fact]
		public void ServerDownFails()
		{
			// Binding port 0 lets the system pick a free port; stopping the listener right after
			// leaves nothing listening there, so the login below gets a SocketException.
			TcpListener free = new TcpListener(System.Net.IPAddress.Loopback, 0);
			free.Start();
			int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			// The test relies on the constructor reading the port, because Reload restores the
			// settings before LoginAsync runs.
			SyriRen.Evrotec.XMPP.Properties.Settings.Default["XmppServerPort"] = port;
			ClientSessionManager site;
			try { site = new ClientSessionManager(Guid.NewGuid().ToString(), new Version(3, 1)); }
			finally { SyriRen.Evrotec.XMPP.Properties.Settings.Default.Reload(); }
			using (site)
			{
				ResponseTypeEventArgs e = SiteFixture.Login(site, SiteFixture.SiteEmail, SiteFixture.SitePassword, "CommandCenter/down");
				Assert.Equal(ResponseType.Fail, e.Result);
				Assert.IsType<SocketException>(e.Error);
			}
		}

		[Fact]
		public void StoredVideoAndStorageRequestsThatFailReportTheirError()
		{
			// Login still succeeds with this gateway name, but the stored-video and storage-space
			// requests are both expected to report a non-null Error.
			SyriRen.Evrotec.XMPP.Properties.Settings.Default["XmppGatewayName"] = "nogateway";
			ClientSessionManager site;
			try { site = new ClientSessionManager(Guid.NewGuid().ToString(), new Version(3, 1)); }
			finally { SyriRen.Evrotec.XMPP.Properties.Settings.Default.Reload(); }
			using (site)
			{
				Assert.Equal(ResponseType.Success, SiteFixture.Login(site, SiteFixture.SiteEmail, SiteFixture.SitePassword, "CommandCenter/nogateway").Result);
				TaskCompletionSource<VideoCollectionEventArgs> videos = new TaskCompletionSource<VideoCollectionEventArgs>();
				TaskCompletionSource<GetStorageSpaceEventArgs> space = new TaskCompletionSource<GetStorageSpaceEventArgs>();
				site.StoredVideoRequestComplete += (s, e) => videos.TrySetResult(e);
				site.StorageSpaceRequestComplete += (s, e) => space.TrySetResult(e);
				site.GetStoredVideoListAsync();
				site.GetStorageSpaceAsync();
				Assert.NotNull(Wait(videos).Error);
				Assert.NotNull(Wait(space).Error);
			}
		}

		[Fact]
		public void ProductsHandedToTheGatewayReachTheSite()
		{
			TaskCompletionSource<ProductCollection<RegisteredProduct>> pushed = new TaskCompletionSource<ProductCollection<RegisteredProduct>>();
			_f.Site.RegisteredProductHandler = products => pushed.TrySetResult(products);
			TaskCompletionSource<RegisterSiteCompleteEventArgs> registered = new TaskCompletionSource<RegisterSiteCompleteEventArgs>();
			EventHandler<RegisterSiteCompleteEventArgs> onRegistered = (s, e) => registered.TrySetResult(e);
			_f.Site.RegisterSiteComplete += onRegistered;
			try
			{
				// The test waits for registration before pushing products, so the site is
				// registered when the gateway sends them.
				_f.Site.RegisterSiteAsync(new Version(3, 1, 0, 7), "Shop", _f.SiteGuid, new SiteOperatingSystem());
				Wait(registered);
				ProductCollection<RegisteredProduct> paid = new ProductCollection<RegisteredProduct>();
				paid.Add(new RegisteredProduct { ProductId = Guid.NewGuid(), Name = "Storage", DateExpires = DateTime.Now.AddDays(30) });
				// Products are set on the bare JID, so every resource of this account is affected,
				// including the sites the other tests in this class register.
				_f.Gateway.SetRegisteredProducts(_f.SiteJid.BareJID, paid);
				Assert.Equal(paid[0].ProductId, Assert.Single(Wait(pushed)).ProductId);
			}
			finally
			{
				// The product list is reset to empty, or LogsInRegistersSiteAndCamerasAndLogsOut,
				// which uses the same account, would no longer see an empty RegisteredProducts.
				_f.Gateway.SetRegisteredProducts(_f.SiteJid.BareJID, new ProductCollection<RegisteredProduct>());
				_f.Site.RegisteredProductHandler = null;
				_f.Site.RegisterSiteComplete -= onRegistered;
			}
		}
	}
}
