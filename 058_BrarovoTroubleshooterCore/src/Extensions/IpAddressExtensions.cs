using System.Net;
using System.Net.Sockets;

namespace Brarovo.Troubleshooter.Core.Extensions
{
	/// <summary>
	/// Extensions for <see cref="IPAddress"/>
	/// </summary>
	public static class IpAddressExtensions
	{
		/// <summary>
		/// Gets a value indicating whether the IP is private network
		/// </summary>
		/// <param name="ipAddress">IP to check</param>
		/// <returns>true - the IP is private network; otherwise - false</returns>
		public static bool IsPrivateNetworkIpv4( this IPAddress ipAddress )
		{
			// IPv6 and any other address family is never reported as private.
			if ( ipAddress.AddressFamily != AddressFamily.InterNetwork )
			{
				return false;
			}
			var bytes = ipAddress.GetAddressBytes();
			if ( bytes[ 0 ] == 10 ) return true;
			// Covers the three RFC 1918 ranges: 10/8, 172.16/12 (second byte 16..31) and
			// 192.168/16.
			if ( bytes[ 0 ] == 172 && bytes[ 1 ] >= 16 && bytes[ 1 ] <= 31 ) return true;
			if ( bytes[ 0 ] == 192 && bytes[ 1 ] == 168 ) return true;
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether the IP is a multicast IP
		/// </summary>
		/// <param name="ipAddress">IP to check</param>
		/// <returns>true - the IP is multicast IP; otherwise - false</returns>
		public static bool IsMulticastIpv4( this IPAddress ipAddress )
		{
			if ( ipAddress.AddressFamily != AddressFamily.InterNetwork )
			{
				return false;
			}
			var bytes = ipAddress.GetAddressBytes();
			if ( bytes[ 0 ] >= 224 && bytes[ 0 ] <= 239 ) return true;
			return false;
		}
	}
}
