// Replacement for the public daytime servers (RFC 867, TCP port 13) that ScTimeService asks for
// the date: a server on a loopback port that answers each connection with one line in the NIST
// format ("JJJJJ YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) *") and closes it.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Daytime
{
	public class DaytimeServer
	{
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		/// <summary>The UTC time that the server answers; the machine's clock unless a test sets another.</summary>
		public Func<DateTime> clock = () => DateTime.UtcNow;
		public readonly int port;

		public DaytimeServer()
		{
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try
			{
				while (true)
					using (TcpClient client = listener.AcceptTcpClient())
					{
						byte[] line = Encoding.ASCII.GetBytes(Line(clock()));
						client.GetStream().Write(line, 0, line.Length);
					}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		/// <summary>The reply line; its first field is the Modified Julian Date.</summary>
		public static string Line(DateTime utc)
		{
			int mjd = (int)(utc.Date - new DateTime(1858, 11, 17)).TotalDays;
			return "\n" + mjd + " " + utc.ToString("yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " 00 0 0   0.0 UTC(NIST) * \n";
		}

		public void Stop() { listener.Stop(); }
	}
}
