// Starts the stand-in for the company's XMPP gateway (see Gateway.cs) until Enter or end of input.
using System;
using System.Threading;

namespace Syriren.Stubs.Gateway
{
	public static class Program
	{
		/// <summary>Arguments: [component domain] [host] [port] [secret]; defaults match stubs/prosody/prosody.cfg.lua.</summary>
		public static int Main(string[] args)
		{
			using (Gateway gateway = new Gateway(
				args.Length > 0 ? args[0] : "gateway.localhost",
				args.Length > 1 ? args[1] : "127.0.0.1",
				args.Length > 2 ? int.Parse(args[2]) : 5347,
				args.Length > 3 ? args[3] : Environment.GetEnvironmentVariable("SYRIREN_GATEWAY_SECRET") ?? "gateway-secret"))
			{
				gateway.Start();
				Console.WriteLine("Gateway {0} connected; Enter stops it.", gateway.Domain);
				if (Console.ReadLine() == null)
					Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
