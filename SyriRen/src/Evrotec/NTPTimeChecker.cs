/*
 * GetPcTimeInfo starts a background thread, and that thread does all the work. It reads the server
 * name, runs one SNTP exchange in QueryClockOffset, turns the measured offset into the PC's error
 * and raises OnPcTimeInfoReady. The event fires on that worker thread, for success and failure
 * alike, so a handler that touches the UI must marshal the call. On failure the PcTimeCheckInfo
 * keeps its defaults: bValid is false and both error strings are the NotCalibrated resource.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using SyriRen.Evrotec.Properties;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Measures the error of the PC clock against a time server with SNTP (RFC 4330). The server is the
	/// "NtpTimeServer" application setting. The check runs on a worker thread and ends with OnPcTimeInfoReady.
	/// </summary>
	public class NTPTimeChecker
	{
		/// <summary>
		/// Snapshot of one check; its fields keep their initial values unless the exchange
		/// completes.
		/// </summary>
		public class PcTimeCheckInfo
		{
			public bool bValid;
			public DateTime dtLocalTime_Nist;
			public DateTime dtLocalTime_PC;
			public string strPcTimeError_Invariant = Resources.NTPTimeChecker_NotCalibrated;
			public string strPcTimeError_CurrentCulture = Resources.NTPTimeChecker_NotCalibrated;
			public string strPcTimeZoneOffset_Invariant;
			public string strPcTimeZoneOffset_CurrentCulture;
			public string TimeServer = String.Empty;

			public PcTimeCheckInfo()
			{
				// Offset from UTC in minutes at construction time, including daylight saving then
				// in force: UTC+1 in summer time gives "120".
				double offsetMinutes = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes;
				strPcTimeZoneOffset_Invariant = offsetMinutes.ToString(CultureInfo.InvariantCulture);
				strPcTimeZoneOffset_CurrentCulture = offsetMinutes.ToString(CultureInfo.CurrentCulture);
			}
		}

		public class PcTimeInfoEventArgs : EventArgs
		{
			public PcTimeCheckInfo info;
			public bool bSuccess;

			public PcTimeInfoEventArgs(PcTimeCheckInfo info, bool bSuccess)
			{
				this.info = info;
				this.bSuccess = bSuccess;
			}
		}

		public delegate void PcTimeInfoEvent(object sender, PcTimeInfoEventArgs e);

		public event PcTimeInfoEvent OnPcTimeInfoReady;

		private const string TimeServerSetting = "NtpTimeServer";
		private const string DefaultTimeServer = "time.nist.gov";
		private const int NtpPort = 123;
		private const int TimeoutMilliseconds = 5000;
		private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>Starts the time check; OnPcTimeInfoReady reports the result.</summary>
		public void GetPcTimeInfo()
		{
			// Each call starts its own thread, so overlapping calls each raise the event once.
			Thread thread = new Thread(GetPcTimeInfo_Thread);
			// A background thread does not keep the process alive at exit while a reply is
			// awaited.
			thread.IsBackground = true;
			thread.Name = "NTPTimeChecker";
			thread.Start();
		}

		private void GetPcTimeInfo_Thread()
		{
			PcTimeCheckInfo info = new PcTimeCheckInfo();
			bool bSuccess = false;
			try
			{
				// The AppSettings indexer gives null for a missing key, and null falls back to
				// DefaultTimeServer just as empty does.
				info.TimeServer = ConfigurationManager.AppSettings[TimeServerSetting];
				if (String.IsNullOrEmpty(info.TimeServer))
				{
					info.TimeServer = DefaultTimeServer;
				}

				TimeSpan offset = QueryClockOffset(info.TimeServer);
				// The PC time is read after the exchange, and the server time is derived from it,
				// so the PC error is exactly minus the offset.
				info.dtLocalTime_PC = DateTime.Now;
				info.dtLocalTime_Nist = info.dtLocalTime_PC + offset;
				TimeSpan pcError = info.dtLocalTime_PC - info.dtLocalTime_Nist;
				info.strPcTimeError_Invariant = pcError.ToString();
				// Example: the server is 2 s ahead, so offset is +2 s and pcError is -2 s, shown
				// as "-2.0 s" here and as "-00:00:02" in the invariant string.
				info.strPcTimeError_CurrentCulture = String.Format(CultureInfo.CurrentCulture, "{0:N1} s", pcError.TotalSeconds);
				info.bValid = true;
				bSuccess = true;
			}
			catch (Exception)
			{
				// offline, no such server, or no answer in time
				bSuccess = false;
			}

			// The handler is copied first so an unsubscribe between the null check and the call
			// cannot leave a null delegate.
			PcTimeInfoEvent handler = OnPcTimeInfoReady;
			if (handler != null)
			{
				handler(this, new PcTimeInfoEventArgs(info, bSuccess));
			}
		}

		/// <summary>One SNTP exchange: the server clock minus the PC clock.</summary>
		private static TimeSpan QueryClockOffset(string server)
		{
			byte[] packet = new byte[48];
			packet[0] = 0x1B; // LI 0, version 3, mode 3 (client)

			using (UdpClient udp = new UdpClient())
			{
				// Without a reply, Receive throws a SocketException after 5 s, which the worker's
				// catch turns into a failed result.
				udp.Client.ReceiveTimeout = TimeoutMilliseconds;
				udp.Connect(server, NtpPort);

				DateTime t1 = DateTime.UtcNow;
				// The client's send time t1 goes in the transmit timestamp field (bytes 40-47).
				WriteTimestamp(packet, 40, t1);
				udp.Send(packet, packet.Length);

				IPEndPoint remote = null;
				byte[] reply = udp.Receive(ref remote);
				DateTime t4 = DateTime.UtcNow;

				// The low three bits of byte 0 are the mode, and 4 means a server reply.
				if (reply.Length < 48 || (reply[0] & 0x7) != 4)
				{
					throw new InvalidOperationException("Not an SNTP server reply.");
				}
				DateTime t2 = ReadTimestamp(reply, 32);
				DateTime t3 = ReadTimestamp(reply, 40);
				// Standard SNTP offset ((t2-t1)+(t3-t4))/2. With t1=10.000, t2=12.050, t3=12.060
				// and t4=10.110 it gives (2.050+1.950)/2 = 2.000 s.
				return TimeSpan.FromTicks(((t2 - t1).Ticks + (t3 - t4).Ticks) / 2);
			}
		}

		private static DateTime ReadTimestamp(byte[] data, int offset)
		{
			// Big-endian 32-bit whole seconds since 1900, then a 32-bit fraction in units of 2^-32
			// s.
			ulong seconds = ((ulong)data[offset] << 24) | ((ulong)data[offset + 1] << 16) | ((ulong)data[offset + 2] << 8) | data[offset + 3];
			ulong fraction = ((ulong)data[offset + 4] << 24) | ((ulong)data[offset + 5] << 16) | ((ulong)data[offset + 6] << 8) | data[offset + 7];
			// The fraction becomes ticks as fraction×10^7>>32, so 0x80000000 gives 5,000,000 ticks
			// (0.5 s); both products fit in a ulong.
			return NtpEpoch.AddTicks((long)(seconds * TimeSpan.TicksPerSecond + ((fraction * TimeSpan.TicksPerSecond) >> 32)));
		}

		private static void WriteTimestamp(byte[] data, int offset, DateTime utc)
		{
			long ticks = (utc - NtpEpoch).Ticks;
			ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
			// The sub-second ticks (under 10^7) are scaled to 2^-32 units: 2,500,000 ticks (0.25
			// s) gives 0x40000000.
			ulong fraction = ((ulong)(ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond;
			for (int i = 0; i < 4; i++)
			{
				// Bytes are written most significant first; the byte cast keeps the low 8 bits of
				// each shift.
				data[offset + i] = (byte)(seconds >> (24 - 8 * i));
				data[offset + 4 + i] = (byte)(fraction >> (24 - 8 * i));
			}
		}
	}
}
