using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Both members are required, so a wallet entry without a wallet or a balance fails
	/// deserialization.
	/// </summary>
	[DataContract]
	public class UserWalletInfo {
		/// <summary>
		/// Счет.
		/// </summary>
		[DataMember(Name = "wallet", IsRequired = true)]
		public WalletInfo Wallet { get; set; }

		/// <summary>
		/// Баланс счета пользователя.
		/// </summary>
		[DataMember(Name = "balance", IsRequired = true)]
		public decimal Balance { get; set; }
	}
}
