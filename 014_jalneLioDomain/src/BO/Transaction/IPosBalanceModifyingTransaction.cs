namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Задает свойство <see cref="PosBalanceBefore"/>.
	/// </summary>
	public interface IPosBalanceModifyingTransaction
	{
		/// <summary>
		/// Баланс гостя в pos системе до выполнения транзакции.
		/// </summary>
		decimal? PosBalanceBefore { get; set; }
	}
}
