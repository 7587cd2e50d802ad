using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Показатели
	/// </summary>
	[DataContract]
	public enum CounterMetric {
		/// <summary>
		/// Количество заправок в кошелек
		/// </summary>
		[EnumMember] RefillWalletCount,
		/// <summary>
		/// Сумма всех заказов
		/// </summary>
		[EnumMember] OrdersSum,
		/// <summary>
		/// Количество заказов
		/// </summary>
		[EnumMember] OrdersCount,
		/// <summary>
		/// Оплаты с кошелька
		/// </summary>
		[EnumMember] PayFromWallet
	}
}
