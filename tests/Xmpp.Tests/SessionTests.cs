/*
 * Tests that a session refuses a wrong password with a SASL not-authorized exception, and that a
 * second login to the same account and resource ends the first session's stream. The end of the
 * stream is seen through StreamCloseEvent completing a TaskCompletionSource.
 */
using System.Threading.Tasks;
using Coversant.SoapBox.Core;
using Xunit;

namespace Xmpp.Tests
{
	/// <summary>Login and stream rules the session manager relies on (Deny on a wrong password, reconnect on a closed stream).</summary>
	public class SessionTests : IClassFixture<XmppFixture>
	{
		[Fact]
		public void WrongPasswordIsRefused()
		{
			Assert.Throws<NotAuthorizedSASLException>(() => XmppFixture.Login(XmppFixture.ViewerEmail, "wrong", "refused"));
		}

		[Fact]
		public void ServerClosingTheStreamReachesTheHandler()
		{
			Session first = XmppFixture.Login(XmppFixture.ViewerEmail, XmppFixture.ViewerPassword, "twice");
			TaskCompletionSource<ConnectionCloseReason> closed = new TaskCompletionSource<ConnectionCloseReason>();
			first.StreamCloseEvent += reason => closed.TrySetResult(reason);

			// The test expects this second login, which reuses the resource "twice", to make the
			// server end the first stream with a StreamError within ten seconds.
			using (Session second = XmppFixture.Login(XmppFixture.ViewerEmail, XmppFixture.ViewerPassword, "twice"))
			{
				Assert.True(closed.Task.Wait(10000), "no stream close event");
				Assert.Equal(ConnectionCloseReason.StreamError, closed.Task.Result);
				Assert.False(first.IsConnected);
				second.CloseStream();
			}
			first.Dispose();
		}
	}
}
