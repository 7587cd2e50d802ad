/*
 * Guest card kinds, with Default 0, GooglePay 1 and AppleWallet 2, serialized by name.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests {
	[DataContract]
	public enum MagnetCardType {
		[EnumMember]
		Default,
		[EnumMember]
		GooglePay,
		[EnumMember]
		AppleWallet
	}
}
