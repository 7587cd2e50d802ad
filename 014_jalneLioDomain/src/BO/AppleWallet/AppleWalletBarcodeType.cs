/*
 * Barcode format for a wallet pass, exposed to data-contract serialization through EnumMember on
 * each member.
 */
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.AppleWallet
{
	[DataContract]
	public enum AppleWalletBarcodeType
	{
		[EnumMember]
		QR = 0,

		[EnumMember]
		PDF417 = 1,

		[EnumMember]
		Aztec = 2,

		[EnumMember]
		Code128 = 3
	}
}
