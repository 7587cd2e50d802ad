/*
 * Sends UDP datagrams to one multicast group and port. Open must run before Send, and Dispose
 * closes the socket only if Open created it.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Brarovo.Troubleshooter.Core.Multicast
{
	public sealed class MulticastClient : IDisposable
	{
		private readonly IPAddress multicastAddress;
		private readonly int multicastPort;
		private Socket socket;

		public MulticastClient(string ipAddress, int port)
		{
			multicastAddress = IPAddress.Parse( ipAddress );
			multicastPort = port;
		}

		public void Open()
		{
			socket = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp );
			// A time-to-live of 2 lets datagrams pass at most one router.
			socket.SetSocketOption( SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 2 );
			// Connecting a UDP socket only fixes the default destination, so Send needs no
			// endpoint.
			socket.Connect( new IPEndPoint( multicastAddress, multicastPort ) );
		}

		public void Send(byte[] b)
		{
			socket.Send(b, b.Length, SocketFlags.None);
		}

		public void Dispose()
		{
			if ( socket != null ) socket.Close();
		}
	}
}
