using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL.Counter
{
	/// <summary>
	/// Поля транзакции для расчета счетчиков
	/// </summary>
    public interface IAffectCountersTransactionInfo
    {
        /// <summary>
		/// Время создания
		/// </summary>
		DateTimeOffset CreatedOn { get; }

		/// <summary>
		/// Тип
		/// </summary>
		TransactionType TransactionType { get; }

		/// <summary>
		/// ID логина гостя
		/// </summary>
		Guid? SpecificLoginInfoId { get; }

		/// <summary>
		/// ID компании
		/// </summary>
		short CompanyId { get; }

		/// <summary>
		/// ID кошелька, к которому привязан счет
		/// баланса.
		/// </summary>
		Guid? WalletId { get; }

		/// <summary>
		/// Сумма 
		/// </summary>
		decimal Sum { get; }

		/// <summary>
		/// Количество
		/// </summary>
		int? Count { get; }

		/// <summary>
		/// Какие счетчики затронуты данной операцией
		/// </summary>
		AffectedCounters AffectedCounters { get; set; }
	}
}
