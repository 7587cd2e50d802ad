/*
 * Describes a place tied to a pass as a latitude, a longitude and a text string. The values are
 * set once by the constructor and are written under tags 1 to 3.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	[ProtoContract]
	public class AppleWalletLocation
	{
		private AppleWalletLocation() { }

		/// <summary>
		/// Coordinates are stored as given, so values outside the usual degree ranges are not
		/// rejected here.
		/// </summary>
		public AppleWalletLocation( double latitude, double longitude, string relevantText )
		{
			Latitude = latitude;
			Longitude = longitude;
			RelevantText = relevantText;
		}

		[DataMember( Name = "latitude", IsRequired = true )]
		[ProtoMember( 1, IsRequired = true )]
		public double Latitude { get; protected set; }

		[DataMember( Name = "longitude", IsRequired = true )]
		[ProtoMember( 2, IsRequired = true )]
		public double Longitude { get; protected set; }

		[DataMember( Name = "relevantText", IsRequired = true )]
		[ProtoMember( 3, IsRequired = true )]
		public string RelevantText { get; protected set; }
	}
}
