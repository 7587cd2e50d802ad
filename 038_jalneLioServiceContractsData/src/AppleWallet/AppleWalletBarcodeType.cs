/*
 * Barcode formats for Apple Wallet passes, with implicit values QR 0 through Code128 3.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[DataContract]
	public enum AppleWalletBarcodeType
	{
		[EnumMember]
		QR,

		[EnumMember]
		PDF417,

		[EnumMember]
		Aztec,

		[EnumMember]
		Code128
	}
}
