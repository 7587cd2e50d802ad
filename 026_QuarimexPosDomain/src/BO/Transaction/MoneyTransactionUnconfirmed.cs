namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Base for pending operations that carry an amount but may have no wallet.
	/// </summary>
	public abstract class MoneyTransactionUnconfirmed : TransactionUnconfirmed
	{
		/// <summary>
		/// Возвращает или задает сумму операции в валюте Кошелька.
		/// </summary>
		public virtual decimal Sum { get; set; }

		protected MoneyTransactionUnconfirmed() { }
	}
}
