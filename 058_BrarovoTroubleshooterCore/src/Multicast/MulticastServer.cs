/*
 * Listens on a multicast group and exposes receives as observables. Start must run before any
 * GetSocketData subscription, because that subscription uses the socket Start creates.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;

namespace Brarovo.Troubleshooter.Core.Multicast
{
	public sealed class MulticastServer : IDisposable
	{
		private readonly IPAddress multicastAddress;
		private readonly int multicastPort;
		private Socket socket;

		public MulticastServer( string ipAddress, int port )
		{
			multicastAddress = IPAddress.Parse( ipAddress );
			multicastPort = port;
		}

		public void Start()
		{
			socket = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp );
			// ReuseAddress lets several listeners on one machine bind the same port. It has to be
			// set before Bind.
			socket.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, optionValue : true );
			socket.Bind( new IPEndPoint( IPAddress.Any, multicastPort ) );
			socket.SetSocketOption( SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption( multicastAddress ) );
		}

		/// <summary>
		/// Each subscription issues one receive into a new buffer of sizeToRead bytes and emits
		/// that buffer once, then completes. The received count is not passed on, so bytes past the
		/// datagram stay zero.
		/// </summary>
		public IObservable<byte[]> GetSocketData(int sizeToRead)
		{
			return Observable.Create<byte[]>( observer =>
			{
				var beginReceiveFromAsync = Observable.FromAsyncPattern<byte[], int, int, SocketFlags, int>(
					socket.BeginReceive,
					socket.EndReceive);
				var buffer = new byte[ sizeToRead ];
				return beginReceiveFromAsync( buffer, 0, sizeToRead, SocketFlags.None )
					.Subscribe(_ => observer.OnNext(buffer), observer.OnError, observer.OnCompleted);
			} );
		}

		public void Dispose()
		{
			if ( socket != null ) socket.Close();
		}
	}
}
