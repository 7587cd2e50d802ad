/*
 * Carries a pass's barcode type as a contract that both data contract and protobuf serializers can
 * read and write, and the type is set only through the constructor.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	[ProtoContract]
	public class AppleWalletBarcode
	{
		/// <summary>
		/// Private, so callers must name a barcode type, while the serializer can still build an
		/// empty instance.
		/// </summary>
		private AppleWalletBarcode() { }

		public AppleWalletBarcode(AppleWalletBarcodeType barcodeType)
		{
			BarcodeType = barcodeType;
		}

		[DataMember( Name = "barcodeType", IsRequired = true )]
		[ProtoMember( 1, IsRequired = true )]
		public AppleWalletBarcodeType BarcodeType { get; protected set; }
	}
}
