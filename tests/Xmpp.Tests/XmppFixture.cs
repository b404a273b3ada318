/*
 * Shared xUnit class fixture that runs the prosody start script and fails if it exits non-zero. It
 * then logs in two sessions, each with a resource made unique by a fresh GUID. Login is static so
 * tests can open extra sessions the same way, and Dispose closes and disposes both fixture
 * sessions.
 */
using System;
using System.Diagnostics;
using System.IO;
using Coversant.SoapBox.Base;
using Coversant.SoapBox.Core;
using Syriren.XMPP.Coversant2007.Packets.RemoteViewing;

namespace Xmpp.Tests
{
	/// <summary>Starts prosody with stubs/prosody/start.sh (unless it runs) and logs in a site and a viewer.</summary>
	public class XmppFixture : IDisposable
	{
		public const string SiteEmail = "site@example.com", SitePassword = "sitepass";
		public const string ViewerEmail = "viewer@example.com", ViewerPassword = "viewerpass";

		public XmppFixture()
		{
			// Walks up from the test binary's folder until a parent holds the script; if no parent
			// holds it, GetDirectoryName ends at null and Path.Combine throws.
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "stubs/prosody/start.sh"))) dir = Path.GetDirectoryName(dir);
			using (Process p = Process.Start(new ProcessStartInfo("bash", Path.Combine(dir, "stubs/prosody/start.sh")) { UseShellExecute = false }))
			{
				p.WaitForExit();
				if (p.ExitCode != 0) throw new InvalidOperationException("stubs/prosody/start.sh failed");
			}
			Site = Login(SiteEmail, SitePassword, "CommandCenter/" + Guid.NewGuid());
			Viewer = Login(ViewerEmail, ViewerPassword, "viewer/" + Guid.NewGuid());
		}

		public Session Site { get; }
		public Session Viewer { get; }

		public static Session Login(string email, string password, string resource)
		{
			// BeginLogin followed at once by EndLogin blocks until the login finishes, and a
			// refused login surfaces here as an exception; the email is escaped to a JID node, and
			// the server is localhost:5222.
			Session s = Session.EndLogin(Session.BeginLogin(JabberID.EscapeNode(email), password, resource, true, new ConnectionOptions("localhost", 5222), null, null));
			// Each session, including those opened by tests, gets the packet setup built from the
			// assembly holding CameraGetSettingsPacket, right after login.
			AssemblyPacketScanner.BuildPriorityTrees(typeof(CameraGetSettingsPacket).Assembly, s);
			return s;
		}

		public void Dispose()
		{
			foreach (Session s in new[] { Site, Viewer })
			{
				// The stream is closed before the session is disposed, for both sessions in turn.
				s.CloseStream();
				s.Dispose();
			}
		}
	}
}
