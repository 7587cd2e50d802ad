using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// DTO для передачи информации о операциях закрытия заказа.
	/// </summary>
	public sealed class CloseOrderTransactionInfo
	{
		/// <summary>
		/// Возвращает или задает время ипровзедения операции.
		/// </summary>
		public DateTimeOffset CreatedOn { get; set; }

		/// <summary>
		/// Возвращает или задает сумму начисления в валюте Счета.
		/// </summary>
		public decimal Sum { get; set; }
	}
}
