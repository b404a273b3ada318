using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using SyriRen.Evrotec.XMPP;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;
using Xunit;

namespace Xmpp013.Tests
{
	/// <summary>Starts prosody (stubs/prosody/start.sh) and the gateway stand-in; logs in a site through ClientSessionManager and a viewer.</summary>
	public class SiteFixture : IDisposable
	{
		public const string SiteEmail = "site013@example.com", SitePassword = "sitepass013";
		public const string ViewerEmail = "viewer013@example.com", ViewerPassword = "viewerpass013";

		public SiteFixture()
		{
			// These are static, so they also apply to the managers that SessionManagerTests builds
			// on its own.
			ClientSessionManager.UICulture = CultureInfo.InvariantCulture;
			ClientSessionManager.FormatCulture = CultureInfo.InvariantCulture;
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "stubs/prosody/start.sh"))) dir = Path.GetDirectoryName(dir);
			// Each account is passed as email:password, separated by spaces.
			using (Process p = Process.Start(new ProcessStartInfo("bash", Path.Combine(dir, "stubs/prosody/start.sh") + " " + SiteEmail + ":" + SitePassword + " " + ViewerEmail + ":" + ViewerPassword) { UseShellExecute = false }))
			{
				p.WaitForExit();
				if (p.ExitCode != 0) throw new InvalidOperationException("stubs/prosody/start.sh failed");
			}
			// The secret comes from SYRIREN_GATEWAY_SECRET, with a fallback written here when it
			// is unset.
			Gateway = new Syriren.Stubs.Gateway.Gateway("gateway.localhost", "127.0.0.1", 5347, Environment.GetEnvironmentVariable("SYRIREN_GATEWAY_SECRET") ?? "gateway-secret");
			Gateway.Start();
			SiteGuid = Guid.NewGuid();
			Site = new ClientSessionManager(SiteGuid.ToString(), new Version(3, 1, 0, 7));
			Assert.Equal(Syriren.Core.Types.RemoteViewing.ResponseType.Success, Login(Site, SiteEmail, SitePassword, SiteResource).Result);
			Viewer = Session.EndLogin(Session.BeginLogin(JabberID.EscapeNode(ViewerEmail), ViewerPassword, "viewer", true, new ConnectionOptions("localhost", 5222), null, null));
			AssemblyPacketScanner.BuildPriorityTrees(typeof(CameraGetSettingsPacket).Assembly, Viewer);
		}

		public Syriren.Stubs.Gateway.Gateway Gateway { get; }
		public Guid SiteGuid { get; }
		public string SiteResource { get { return "CommandCenter/" + SiteGuid; } }
		public JabberID SiteJid { get { return new JabberID(JabberID.EscapeNode(SiteEmail) + "@localhost/" + SiteResource); } }
		public ClientSessionManager Site { get; }
		public Session Viewer { get; }

		/// <summary>LoginAsync and the LoginComplete it fires.</summary>
		public static ResponseTypeEventArgs Login(ClientSessionManager manager, string email, string password, string resource)
		{
			TaskCompletionSource<ResponseTypeEventArgs> done = new TaskCompletionSource<ResponseTypeEventArgs>();
			// The subscription is never removed, so each call leaves a handler on the manager;
			// TrySetResult makes later firings of LoginComplete harmless.
			manager.LoginComplete += (s, e) => done.TrySetResult(e);
			manager.LoginAsync(email, password, resource);
			// Login waits up to 40 seconds, and a missing LoginComplete fails the test instead of
			// hanging.
			Assert.True(done.Task.Wait(40000), "no LoginComplete");
			return done.Task.Result;
		}

		public void Dispose()
		{
			Site.Dispose();
			Viewer.CloseStream();
			Viewer.Dispose();
			Gateway.Dispose();
		}
	}

	/// <summary>
	/// Binds the name "site" to SiteFixture, so classes marked [Collection("site")] share one
	/// instance and do not run in parallel with each other.
	/// </summary>
	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
