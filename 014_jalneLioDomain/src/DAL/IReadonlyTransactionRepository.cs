using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Transaction;
using jalneLio.Domain.DAL.Counter;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Read-only access to loyalty transactions used for balance calculation.
	/// </summary>
	public interface IReadonlyTransactionRepository : IReadonlyRepository<Transaction>
	{
		/// <summary>
		/// ѕолучить транзакции пользовател€ без учета транзакций, св€занных с заказами
		/// </summary>
		/// <typeparam name="TTransactionType"> акую транзакцию получаем (начислени€, списани€, с учетом кошелька или без)</typeparam>
		/// <param name="session">SQL-сесси€ NHibernate</param>
		/// <param name="user">ну, пользователь</param>
		/// <param name="walletId"> кошелек, дл€ которого отбираем транзакции</param>
		/// <param name="from">дата начала</param>
		/// <param name="to">дата окончани€</param>
		/// <returns>список транзакций</returns>
		IList<TTransactionType> GetByUserWithoutOrder<TTransactionType>(
			ISession session,
			SpecificLoginInfo user,
			Guid walletId,
			DateTimeOffset from,
			DateTimeOffset to)
				where TTransactionType : MoneyWalletTransaction;

		/// <summary>
		/// Works like the wallet overload but takes no walletId, and T may be any Transaction.
		/// </summary>
		IList<TTransactionType> GetByUserWithoutOrder<TTransactionType>(
			ISession session,
			SpecificLoginInfo user,
			DateTimeOffset from,
			DateTimeOffset to)
				where TTransactionType : Transaction;
		
		/// <summary>
		/// Per guest sums of T transactions in the period, for one wallet. Cancellations are
		/// matched through TC, and reset transactions are left out.
		/// </summary>
		Dictionary<Guid, decimal> GetNotResetWalletMoneyTransactionsSums<T, TC>(
			ISession session,
			short companyId,
			ISet<Guid> sliIds,
			Guid walletId,
			DateTimeOffset from,
			DateTimeOffset to)
				where T : MoneyWalletTransaction
				where TC : CancelMoneyWalletTransaction<T>;

		/// <summary>
		/// Per guest product counts refilled into the wallet from orders, with resets left out.
		/// </summary>
		Dictionary<Guid, decimal> GetNotResetRefillWalletFromOrderProductCount(
			ISession session,
			short companyId,
			ISet<Guid> sliIds,
			Guid walletId,
			DateTimeOffset from,
			DateTimeOffset to);

		/// <summary>
		/// Checks whether any of the ids has a reset wallet transaction, using the T and TC pair as
		/// in the sum method.
		/// </summary>
		bool CheckIfExistResetWalletMoneyTransactions<T, TC>(ISession session, short companyId, ISet<Guid> ids)
			where T : MoneyWalletTransaction
			where TC : CancelMoneyWalletTransaction<T>;

		/// <summary>
		/// Sums for transaction types that have no cancellation type, so only T is given.
		/// </summary>
		Dictionary<Guid, decimal> GetNonCancellableMoneyWalletTransactionsSums<T>(
			ISession session,
			short companyId,
			ISet<Guid> sliIds,
			Guid walletId,
			DateTimeOffset from,
			DateTimeOffset to)
				where T : MoneyWalletTransaction;

		/// <summary>
		/// Same exclusion of delivery guests as in the counter repository.
		/// </summary>
		IList<RecalculationTransactionInfo> GetByTypeAndDates(
			ISession session,
			RecalculationInfo recalculationInfo,
			ICollection<Guid> excludedDeliveryGuests);

		/// <summary>
		/// ¬ыбирает первую дату транзакции дл€ компании
		/// </summary>
		/// <param name="session"> лючевой параметр NH</param>
		/// <param name="company">компани€, транзакции которой выбираютс€</param>
		/// <returns>первый день транзакции</returns>
		DateTimeOffset? GetFirstTransactionDate(ISession session, ICompany company);

		/// <summary>
		/// This overload returns projected recalculation info rather than entities.
		/// </summary>
		IList<RecalculationTransactionInfo> GetAllTransactionsForSpecificLogin(
			ISession session,
			CompanyLinked<ISpecificLoginInfoLinkedEntity> specificLoginInfo,
			DateTimeOffset from);

		/// <summary>
		/// This overload returns full Transaction entities from the given moment on.
		/// </summary>
		IList<Transaction> GetAllTransactionsForSpecificLogin(
			ISession session,
			SpecificLoginInfo specificLoginInfo,
			DateTimeOffset from);
		/// <summary>
		/// Loads every T transaction of the company; the result may be large.
		/// </summary>
		IList<T> GetByCompany<T>(ISession session, short companyId) where T : Transaction;
		/// <summary>
		/// Tells whether the company has any transaction at all.
		/// </summary>
		bool ExistsByCompany(ISession session, short companyId);

		/// <summary>
		/// Same date cut-off check as in the anonymous and certificate repositories.
		/// </summary>
		bool ExistsByCompanyBeforeDate(ISession session, short companyId, DateTimeOffset before);

		/// <summary>
		/// ¬ыбирает транзакции по типу и фильтрам (как SQLовый, так и xQuilл-овый)
		/// </summary>
		/// <typeparam name="TTransactionType">“ип транзакции</typeparam>
		/// <param name="session">—есси€</param>
		/// <param name="filterFunc">xQuilл-функци€ дл€ обработки QueryOver запроса. ћоет использоватьс€ дл€ объ€влени€ SQL-фильтров и доп. критериев</param>
		IList<TTransactionType> GetByTypeAndFilters<TTransactionType>(
			ISession session,
			Func<IQueryOver<TTransactionType, TTransactionType>, IQueryOver<TTransactionType, TTransactionType>> filterFunc)
				where TTransactionType : Transaction;

		/// <summary>
		/// ¬ыбирает холдинговые транзакции по кошельку, которые не заблокированы другими через BindedsHoldMoneyTransactionRelation
		/// </summary>
		/// <param name="session"></param>
		/// <param name="specificLoginInfo"></param>
		/// <param name="walletId">»дентификатор кошелька</param>
		/// <param name="sum">—умма транзакций дл€ набора</param>
		/// <param name="count">ќграничение количества маскимальных транзакций. <see cref="null"/> - без ограничени€</param>
		/// <returns></returns>
		IList<HoldMoneyTransaction> TryGetFreeHoldMoneyTransactions(
			ISession session,
			SpecificLoginInfo specificLoginInfo,
			Guid walletId,
			decimal sum,
			int? count);

		/// <summary>
		/// Tells whether the parent transaction already has a cancellation of type TC.
		/// </summary>
		bool CheckExistsByParentTransaction<T, TC>(ISession session, Guid parentTransactionId)
			where T : MoneyWalletTransaction
			where TC : CancelMoneyWalletTransaction<T>;

		/// <summary>
		/// Tells whether a hold transaction is already bound to the given parent.
		/// </summary>
		bool CheckExistsByBindedHoldMoneyTransaction(ISession session, Guid parentTransactionId);

		/// <summary>
		/// A null minRevision means there is no lower revision bound.
		/// </summary>
		IList<NotBoundHoldMoneyFromOrderTransactionInfo> GetHoldMoneyFromOrderTransactionsWithoutParent(
			ISession session,
			long? minRevision);

		/// <summary>
		/// Sum of welcome bonuses for one guest and wallet.
		/// </summary>
		decimal GetWelcomeBonusSum(ISession session, Guid specificLoginInfoId, Guid walletId);
	}
}
