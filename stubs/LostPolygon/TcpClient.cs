// Stand-in for LostPolygon's sockets for Unity (LostPolygon.System.Net.Sockets.TcpClient): it is
// .NET's own TcpClient, so a connection really goes out.
namespace LostPolygon.System.Net.Sockets
{
	public class TcpClient : global::System.Net.Sockets.TcpClient
	{
		public TcpClient(string hostname, int port) : base(hostname, port) { }
	}
}
