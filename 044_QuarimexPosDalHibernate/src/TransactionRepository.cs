/*
 * Reads, totals and changes POS loyalty transactions through NHibernate: per-order and per-guest
 * lookups, unexported and not-yet-sent wallet or certificate totals, the confirmation of
 * unconfirmed transactions, and cancelling (resetting) payments and refills. Most queries pair
 * each transaction kind with its cancel counterpart and drop any transaction whose Id appears as a
 * cancel's ParentTransaction, then add the matching Unconfirmed rows, which are kept in a separate
 * TransactionUnconfirmed table. Export status comes from joining TransactionExchangeState to its
 * Transaction. Raw SQL is used for the not-sent balance totals and for bulk deletes; its text is
 * chosen by whether the session talks to PostgreSQL or MS SQL and is cached after the first build.
 * Several methods call other repositories through the static Repositories accessor (UserWallet,
 * Certificate, Order, TransactionExchangeState) and call back into this repository through
 * Repositories.Transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using midaRex.Pos.Dal.Hibernate.Properties;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using NHibernate;
using NHibernate.Criterion;
using Brarovo.Framework.Common;
using Iesi.Collections.Generic;

namespace Quarimex.Pos.Dal.Hibernate
{
    using System.Collections;
    using System.Linq.Expressions;

    using global::jalneLio.Common;
    using global::jalneLio.Common.Enums;
    using global::jalneLio.Common.Hibernate;
    using global::jalneLio.Common.Hibernate.DAL;
    using global::jalneLio.Common.Logging;

    using NHibernate.Impl;

    /// <summary>
    /// Repository for Transaction and all its subclasses, which share one table told apart by the
    /// dtype discriminator column. Every public method takes the caller's ISession and neither
    /// opens nor commits a transaction, so the caller decides when work is flushed.
    /// </summary>
    public class TransactionRepository :
        Repository<Transaction>,
        ITransactionRepository
    {
        /// <summary>
        /// Shared projection on Transaction.OrderId, so that Restrictions.Eq filters by order work
        /// the same way for QueryOver and for Criteria queries on any subclass.
        /// </summary>
        private static readonly IProjection OrderIdProperty =
            Projections.Property<Transaction>(t => t.OrderId);

        /// <summary>
        /// Projection on the guest's Id, letting guest filters compare a Guid directly without
        /// loading the Guest entity.
        /// </summary>
        private static readonly IProjection GuestIdProperty =
            Projections.Property<Transaction>(t => t.Guest.Id);

        /// <summary>
        /// Projects the transaction Id from an exchange-state row; GetNotExportedIds uses it to
        /// return bare Guids instead of entities.
        /// </summary>
        private static readonly IProjection TransactionIdProperty =
            Projections.Property<TransactionExchangeState>(t => t.Transaction.Id);

        private static readonly AbstractCriterion WalletTransactionsCriteria;

        /// <summary>
        /// Per-instance cache of finished SQL text keyed by ProgramType, filled by
        /// GetNotSentWalletTransactionsSumSql. An entry keeps the dialect and discriminator values
        /// of the session that built it, so every session served by one instance must point at the
        /// same kind of database.
        /// </summary>
        private readonly Dictionary<ProgramType, string> notSentBalanceTransactionsSumSql =
            new Dictionary<ProgramType, string>();

        /// <summary>
        /// MS SQL template for the not-sent total of one guest's wallet. Placeholder {0} is the
        /// summed column (Sum or Count) and {1} is a comma-separated list of quoted dtype values. A
        /// row counts when its exchange-state revision is at least the wallet's stored revision or
        /// when it has not been exported; coalesce turns an empty match into 0 rather than NULL.
        /// </summary>
        private const string NotConfirmedWalletTransactionsSumSqlTemplateMsSql = @"
select coalesce(sum(t.{0}), 0) 
from [TransactionExchangeState] tes 
join [Transaction] t on tes.Id = t.Id
where (tes.Revision >= :revision or tes.IsExported = 0)
and t.GuestId = :guestId
and t.Wallet = :walletId
and t.dtype in ({1})";

	    /// <summary>
	    /// PostgreSQL form of the wallet template: the same filter, but with a double-quoted
	    /// transaction table name and IsExported compared against the boolean literal 'false'
	    /// instead of 0.
	    /// </summary>
	    private const string NotConfirmedWalletTransactionsSumSqlTemplatePgSql = @"
select coalesce(sum(t.{0}), 0) 
from TransactionExchangeState tes 
join ""transaction"" t on tes.Id = t.Id
where (tes.Revision >= :revision or tes.IsExported = 'false')
and t.GuestId = :guestId
and t.Wallet = :walletId
and t.dtype in ({1})";

        /// <summary>
        /// MS SQL template for the not-sent certificate total. It always sums the Sum column,
        /// filters by certificate instead of guest and wallet, and has a single placeholder {0} for
        /// the dtype list.
        /// </summary>
        private const string NotConfirmedCertificateTransactionsSumSqlTemplateMsSql = @"
select coalesce(sum(t.Sum), 0)
from [TransactionExchangeState] tes
join [Transaction] t on tes.Id = t.Id
where (tes.Revision >= :revision or tes.IsExported = 0)
and t.CertificateId = :certificateId
and t.dtype in ({0})";

	    /// <summary>
	    /// PostgreSQL form of the certificate template, with the same quoting and boolean
	    /// differences as the wallet pair.
	    /// </summary>
	    private const string NotConfirmedCertificateTransactionsSumSqlTemplatePgSql = @"
select coalesce(sum(t.Sum), 0)
from TransactionExchangeState tes
join ""transaction"" t on tes.Id = t.Id
where (tes.Revision >= :revision or tes.IsExported = 'false')
and t.CertificateId = :certificateId
and t.dtype in ({0})";

        /// <summary>
        /// Static cache of the quoted dtype list for the five wallet-affecting transaction kinds,
        /// shared by every instance and built the first time it is needed from the session passed
        /// at that moment.
        /// </summary>
        private static string walletTransactionsDtypesSqlString;
        
        /// <summary>
        /// Removes a transaction together with its exchange-state row, if there is one.
        /// </summary>
        public override void Remove(ISession session, Transaction entity)
        {
            // The exchange-state row is removed before the transaction so that no exchange-state
            // row is left pointing at a transaction that has already been deleted.
            var item = Repositories.TransactionExchangeState.TryGetByTransaction(session, entity);
            if (item != null)
            {
                Repositories.TransactionExchangeState.Remove(session, item);
            }
            base.Remove(session, entity);
        }

        /// <summary>
        /// Counts transactions of every subclass attached to an order; an order with no
        /// transactions gives 0.
        /// </summary>
        public int GetCountByOrderId(ISession session, Guid orderId)
        {
            return session.QueryOver<Transaction>().Where(Restrictions.Eq(OrderIdProperty, orderId)).RowCount();
        }

        /// <summary>
        /// Loads all transactions of an order, whatever their subclass, as Transaction instances.
        /// </summary>
        public IList<Transaction> GetAllByOrderId(ISession session, Guid orderId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            return session.QueryOver<Transaction>().Where(Restrictions.Eq(OrderIdProperty, orderId)).List();
        }

        /// <summary>
        /// Same lookup, but the Criteria query is rooted at TType, so only rows of that subclass
        /// (and its own subclasses) come back, already typed.
        /// </summary>
        public IList<TType> GetAllByOrderId<TType>(ISession session, Guid orderId) where TType : Transaction
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            return session.CreateCriteria<TType>().Add(Restrictions.Eq(OrderIdProperty, orderId)).List<TType>();
        }

        /// <summary>
        /// All transactions of a guest. Unlike the order lookups it does not check session for null
        /// first.
        /// </summary>
        public IList<Transaction> GetAllByGuestId(ISession session, Guid guestId)
        {
            return session.QueryOver<Transaction>().Where(Restrictions.Eq(GuestIdProperty, guestId)).List();
        }

        /// <summary>
        /// Guest lookup limited to TType through a Criteria query rooted at that subclass.
        /// </summary>
        public IList<TType> GetAllByGuestId<TType>(ISession session, Guid guestId) where TType : Transaction
        {
            return session.CreateCriteria<TType>().Add(Restrictions.Eq(GuestIdProperty, guestId)).List<TType>();
        }

        /// <summary>
        /// Counts the guest's RefillWalletFromOrder transactions for one wallet that the stored
        /// resource query treats as not reset and not sent; both ids come from the given
        /// UserWallet.
        /// </summary>
        public int GetNotResetNotSentRefillWalletFromOrderTransactionsCount(ISession session, UserWallet userWallet)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (userWallet == null)
            {
                throw new ArgumentNullException("userWallet");
            }
            // The SQL text lives in resources in two dialect variants; IsPostgres picks the
            // variant that matches the session's database.
            var sqlQuery = HibernateUtil.IsPostgres(session) ? Resources.NotResetNotSentRefillWalletFromOrderTransactionsQueryPgSql : Resources.NotResetNotSentRefillWalletFromOrderTransactionsQueryMsSql;
            return HibernateUtil.UniqueResultAsInt32(
                session.CreateSQLQuery(sqlQuery)
                    .SetGuid("guestId", userWallet.GuestId)
                    .SetGuid("walletId", userWallet.WalletId));
        }

        /// <summary>
        /// Total Sum of the guest's unexported, non-aborted CloseOrder transactions created at or
        /// after createdFrom; null means no lower bound.
        /// </summary>
        public decimal GetNotResetNotSentCloseOrderTransactionsSum(
            ISession session,
            Guid guestId,
            DateTimeOffset? createdFrom)
        {
            // A null alias that exists only so the projection lambda can name the joined
            // transaction; it is never dereferenced at run time.
            Transaction transaction = null;
            // SingleOrDefault<decimal> reads the single aggregate row. When nothing matches, the
            // database SUM is NULL and the call falls back to decimal's default of 0.
            return GetNotResetNotSentCloseOrderTransactionsQuery(
                    session,
                    guestId,
                    createdFrom)
                .Select(Projections.Sum<decimal>(_ => ((CloseOrderTransaction)transaction).Sum))
                .SingleOrDefault<decimal>();
        }

        /// <summary>
        /// Number of exchange-state rows that pass the same filter as the sum above, so the count
        /// and the sum always describe the same set of close-order transactions.
        /// </summary>
        public int GetNotResetNotSentCloseOrderTransactionsCount(
            ISession session,
            Guid guestId,
            DateTimeOffset? createdFrom)
        {
            return GetNotResetNotSentCloseOrderTransactionsQuery(
                    session,
                    guestId,
                    createdFrom)
                .RowCount();
        }

        /// <summary>
        /// Shared base query for the CloseOrder helpers (sum, count, first and last date). It joins
        /// exchange state to its transaction under the alias "transaction" and keeps rows that are
        /// unexported, of exactly the CloseOrderTransaction type, owned by the guest and created no
        /// earlier than the lower bound.
        /// </summary>
        private static IQueryOver<TransactionExchangeState, TransactionExchangeState> GetNotResetNotSentCloseOrderTransactionsQuery(
            ISession session,
            Guid guestId,
            DateTimeOffset? createdFrom)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            Transaction transaction = null;
            // Null is mapped to DateTimeOffset.MinValue so the CreatedOn condition stays in the
            // query but accepts every row.
            var created = createdFrom ?? DateTimeOffset.MinValue;
            // The correlated NOT EXISTS drops a close transaction whenever any
            // AbortOrderTransaction carries the same OrderId. For example, an order that was
            // closed and then aborted adds nothing to the sum, the count or the dates.
            return session.QueryOver<TransactionExchangeState>()
                .JoinAlias(tes => tes.Transaction, () => transaction)
                .Where(tes => tes.IsExported == false)
                .And(() => transaction.GetType() == typeof(CloseOrderTransaction))
                .And(() => transaction.Guest.Id == guestId)
                .And(() => transaction.CreatedOn >= created)
                .WithSubquery
                .WhereNotExists(QueryOver.Of<AbortOrderTransaction>()
                    .Where(abortTransaction => abortTransaction.OrderId == transaction.OrderId)
                    .Select(x => x.Id));
        }

        /// <summary>
        /// True when the order has at least one CloseOrderTransaction and no AbortOrderTransaction
        /// at all. The abort subquery compares against the orderId constant rather than the outer
        /// row, so a single abort for the order makes the result false no matter how many close
        /// transactions exist.
        /// </summary>
        public bool IsOrderClosed(ISession session, Guid orderId)
        {
            return HibernateUtil.AtLeastOneExists(
                session.QueryOver<CloseOrderTransaction>()
                    .Where(Restrictions.Eq(OrderIdProperty, orderId))
                    .WithSubquery
                    .WhereNotExists(QueryOver.Of<AbortOrderTransaction>()
                        .Where(Restrictions.Eq(OrderIdProperty, orderId))
                        .Select(x => x.Id)));
        }

        /// <summary>
        /// Total Sum of the order's T transactions that no TC cancellation points at. For example,
        /// payments of 100 and 40 with a cancellation whose parent is the 40 give 100. With no rows
        /// the result falls back to 0.
        /// </summary>
        public decimal GetNotCanceledMoneyTransactionsSum<T, TC>(ISession session, PosOrder order)
            where T : MoneyTransaction
            where TC : MoneyTransaction, ICancelTransaction<MoneyTransaction>
        {
            var query = GetNotCanceledMoneyTransactionsQuery<T, TC>(session, order);
            return query
                .Select(Projections.Sum<T>(acct => acct.Sum))
                .SingleOrDefault<decimal>();
        }

        /// <summary>
        /// Builds the query behind the sum above: a subquery collects ParentTransaction ids of TC
        /// rows for the order, and the outer T query keeps only the order's rows whose Id is not in
        /// that list. Both session and order are checked because order.Id is read while the query
        /// is built.
        /// </summary>
        private static IQueryOver<T, T> GetNotCanceledMoneyTransactionsQuery<T, TC>(
            ISession session,
            PosOrder order)
            where T : MoneyTransaction
            where TC : MoneyTransaction, ICancelTransaction<MoneyTransaction>
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }
            // The cancellation subquery is also limited to the order, so a cancellation recorded
            // under a different order does not hide a transaction of this one.
            var cancelTransactionCriteria = QueryOver.Of<TC>()
                .Where(Restrictions.Eq(OrderIdProperty, order.Id))
                .Select(r => r.ParentTransaction.Id);
            return session.QueryOver<T>()
                .Where(Restrictions.Eq(OrderIdProperty, order.Id))
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(cancelTransactionCriteria);
        }

        /// <summary>
        /// Collects everything still charging a guest or certificate on one order: confirmed
        /// PayFromBalance transactions that have not been cancelled, unconfirmed PayFromBalance
        /// rows, and, when a guest is given, confirmed but uncancelled HoldMoney transactions plus
        /// unconfirmed HoldMoney rows.
        /// </summary>
        public IList<IPayFromBalanceTransaction> GetNotResetPayFromBalanceOrHoldMoneyTransactions(
            ISession session,
            Guest guest,
            Guid? certificateId,
            Guid orderId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            // At least one owner must be known, because every query below filters by guest or by
            // certificate.
            if (guest == null && !certificateId.HasValue)
            {
                throw new ArgumentException("Both guest and certificate can't be null at the same time.");
            }
            // Cancellations are matched by owner rather than by order; the payment query that uses
            // them is the one restricted to orderId.
            var cancelPayFromBalanceTransactionCriteria = QueryOver.Of<CancelPayFromBalanceTransaction>()
                .Where(transaction => transaction.Guest == guest || transaction.CertificateId == certificateId)
                .Select(r => r.ParentTransaction.Id);

            var payFromBalanceTransactionsCriteria = QueryOver.Of<PayFromBalanceTransaction>()
                .Where(transaction => transaction.Guest == guest || transaction.CertificateId == certificateId)
                .Where(Restrictions.Eq(OrderIdProperty, orderId))
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(cancelPayFromBalanceTransactionCriteria);

            // Unconfirmed rows have no cancel counterpart, so they are taken whole for the owner
            // and order and run right away.
            var payFromBalanceTransactionsUnconfirmed =
                session.QueryOver<PayFromBalanceTransactionUnconfirmed>()
                    .Where(t => t.Guest == guest || t.CertificateId == certificateId)
                    .Where(t => t.OrderId == orderId)
                    .List();

            // Each executable query runs when List is called; Concat only chains the
            // already-loaded lists, and the confirmed payments come first.
            var result = payFromBalanceTransactionsCriteria
                .GetExecutableQueryOver(session).List().Cast<IPayFromBalanceTransaction>()
                .Concat(payFromBalanceTransactionsUnconfirmed);

            // Hold transactions are matched only by guest, so a lookup by certificate alone
            // returns payments only.
            if (guest != null)
            {
                var cancelHoldMoneyTransactionCriteria = QueryOver.Of<CancelHoldMoneyTransaction>()
                    .Where(transaction => transaction.Guest == guest)
                    .Select(r => r.ParentTransaction.Id);

                var holdMoneyTransactionsCriteria = QueryOver.Of<HoldMoneyTransaction>()
                    .Where(transaction => transaction.Guest == guest)
                    .Where(Restrictions.Eq(OrderIdProperty, orderId))
                    .WithSubquery
                    .WhereProperty(r => r.Id).NotIn(cancelHoldMoneyTransactionCriteria);

                var holdMoneyTransactionsUnconfirmed =
                    session.QueryOver<HoldMoneyTransactionUnconfirmed>()
                        .Where(t => t.Guest == guest)
                        .Where(t => t.OrderId == orderId)
                        .List();

                var holdMoneyTransactions = holdMoneyTransactionsCriteria
                    .GetExecutableQueryOver(session)
                    .List()
                    .Cast<IPayFromBalanceTransaction>();

                result = result.Concat(holdMoneyTransactions.Concat(holdMoneyTransactionsUnconfirmed));
            }

            // ToList materialises the chain into a fresh list, in the order payments, unconfirmed
            // payments, holds, unconfirmed holds.
            return result.ToList();
        }

        /// <summary>
        /// Возвращает все "зафлашенные" транзакции одного кошелька.
        /// </summary>
        public virtual IList<IPayFromBalanceTransaction> GetNotResetNotSentPayFromWalletTransactions(
          ISession session,
          Guest guest,
          Guid walletId,
          Guid? excludeOrderId = null)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }
            // The alias lets the conditions refer to the joined transaction; the exchange-state
            // root keeps the result limited to rows not yet exported.
            Transaction transaction = null;
            // Unexported PayFromBalance or HoldMoney transactions of the guest on this wallet,
            // excluding any that a CancelPayFromBalance or CancelHoldMoney row points at through
            // ParentTransaction. Both NOT EXISTS subqueries are correlated on the joined
            // transaction's Id, and each exchange-state row is mapped back to its transaction.
            // excludeOrderId does not apply to this part.
            var exportedResult = session.QueryOver<TransactionExchangeState>()
                            .JoinAlias(tes => tes.Transaction, () => transaction)
                            .Where(tes => tes.IsExported == false)
                            .And(Restrictions.Disjunction()
                                    .Add(() => transaction.GetType() == typeof(PayFromBalanceTransaction))
                                    .Add(() => transaction.GetType() == typeof(HoldMoneyTransaction)))
                            .And(() => transaction.Guest == guest)
                            .And(() => ((MoneyWalletTransaction)transaction).Wallet.Id == walletId)
                            .WithSubquery.WhereNotExists(QueryOver.Of<CancelPayFromBalanceTransaction>()
                                            .Where(cancelTransaction => cancelTransaction.ParentTransaction.Id == transaction.Id)
                                            .Select(x => 1))
                            .WithSubquery.WhereNotExists(QueryOver.Of<CancelHoldMoneyTransaction>()
                                            .Where(cancelTransaction => cancelTransaction.ParentTransaction.Id == transaction.Id)
                                            .Select(x => 1))
                            .List()
                            .Select(tes => tes.Transaction).Cast<IPayFromBalanceTransaction>();

            // Unconfirmed payments of the guest on this wallet; the query stays open so the
            // optional order exclusion can still be added.
            var notExportedPayFromWalletTransactionsUnconfirmedCriteria = session
              .QueryOver<PayFromBalanceTransactionUnconfirmed>()
              .Where(t => t.Guest == guest)
              .Where(t => t.Wallet.Id == walletId);
            // When excludeOrderId is set, unconfirmed rows of that order are left out, for example
            // so a caller can leave out the order it is currently working on.
            if (excludeOrderId.HasValue)
            {
                notExportedPayFromWalletTransactionsUnconfirmedCriteria = notExportedPayFromWalletTransactionsUnconfirmedCriteria
                  .Where(t => t.OrderId != excludeOrderId.Value);
            }
            // Same query built for unconfirmed HoldMoney rows, with the same optional order
            // exclusion.
            var notExportedHoldMoneyTransactionsUnconfirmedCriteria = session
              .QueryOver<HoldMoneyTransactionUnconfirmed>()
              .Where(t => t.Guest == guest)
              .Where(t => t.Wallet.Id == walletId);
            if (excludeOrderId.HasValue)
            {
                notExportedHoldMoneyTransactionsUnconfirmedCriteria = notExportedHoldMoneyTransactionsUnconfirmedCriteria
                  .Where(t => t.OrderId != excludeOrderId.Value);
            }

            // Runs both unconfirmed queries and returns the unexported confirmed rows first, then
            // unconfirmed payments, then unconfirmed holds.
            return exportedResult.Concat(notExportedPayFromWalletTransactionsUnconfirmedCriteria.List()).Concat(notExportedHoldMoneyTransactionsUnconfirmedCriteria.List()).ToList();
        }

        static TransactionRepository()
        {
            Transaction transaction = null;
            WalletTransactionsCriteria = Restrictions.Disjunction()
                .Add(() => transaction.GetType() == typeof(PayFromBalanceTransaction))
                .Add(() => transaction.GetType() == typeof(CancelPayFromBalanceTransaction))
                .Add(() => transaction.GetType() == typeof(RefillWalletFromOrderTransaction))
                .Add(() => transaction.GetType() == typeof(CancelRefillWalletFromOrderTransaction));
        }

        /// <summary>
        /// Builds the dtype IN-list for the wallet SQL templates: five kinds (payment, payment
        /// cancel, refill from order, refill cancel, welcome bonus), each discriminator wrapped in
        /// single quotes and joined with commas, giving five quoted entries.
        /// </summary>
        private static string GetWalletTransactionsDtypesSqlString(ISession session)
        {
            // Built only once; later calls return the stored string whatever session they pass.
            if (walletTransactionsDtypesSqlString == null)
            {
                walletTransactionsDtypesSqlString = string.Join(",", new[]
                    {
                        typeof(PayFromBalanceTransaction),
                        typeof(CancelPayFromBalanceTransaction),
                        typeof(RefillWalletFromOrderTransaction),
                        typeof(CancelRefillWalletFromOrderTransaction),
                        typeof(WelcomeBonusTransaction)
                    }.Select(subclass => "'" + HibernateUtil.GetDiscriminatorValue(session, subclass) + "'"));
            }
            return walletTransactionsDtypesSqlString;
        }
        /// <summary>
        /// Returns the not-sent total SQL for a program type, building it from the matching
        /// template on first use and caching it in notSentBalanceTransactionsSumSql.
        /// </summary>
        private string GetNotSentWalletTransactionsSumSql(ISession session, ProgramType programType)
        {
            string sql;
            // Опрос кэша особняком от основной операции для лучшей конкурентности.
            if (notSentBalanceTransactionsSumSql.TryGetValue(programType, out sql))
            {
                return sql;
            }

            lock (notSentBalanceTransactionsSumSql)
            {
                // Двойная проверка для пущей безопастности.
                if (notSentBalanceTransactionsSumSql.TryGetValue(programType, out sql))
                {
                    return sql;
                }

                string propertyName;
                // Picks the column to sum: Money, Bonus and Certificate sum Sum and Product sums
                // Count. Discount throws, and an undefined enum value throws
                // ArgumentOutOfRangeException.
                switch (programType)
                {
                    case ProgramType.Money:
                    case ProgramType.Bonus:
                    case ProgramType.Certificate:
                        propertyName = "Sum";
                        break;
                    case ProgramType.Product:
                        propertyName = "Count";
                        break;
                    case ProgramType.Discount:
                        throw new InvalidOperationException("Discount program cannot have wallet operations");
                    default:
                        throw new ArgumentOutOfRangeException("programType", programType, null);
                }
                // Called inside the lock, so the dtype list is built from the same session as the
                // template choice on first use.
                var dtypes = GetWalletTransactionsDtypesSqlString(session);
                // Certificate uses its own template with the dtype list as its only argument;
                // every other type fills the wallet template with the column name as {0} and the
                // dtype list as {1}.
                sql = programType == ProgramType.Certificate ? string.Format(
                    HibernateUtil.IsPostgres(session) ? NotConfirmedCertificateTransactionsSumSqlTemplatePgSql : NotConfirmedCertificateTransactionsSumSqlTemplateMsSql,
                    dtypes) : string.Format(
                        HibernateUtil.IsPostgres(session) ? NotConfirmedWalletTransactionsSumSqlTemplatePgSql : NotConfirmedWalletTransactionsSumSqlTemplateMsSql,
                        propertyName,
                        dtypes);
                // Add would throw on a duplicate key, but the second check under the lock returns
                // early when another thread has already stored this type.
                notSentBalanceTransactionsSumSql.Add(programType, sql);
            }
            return sql;
        }

        /// <summary>
        /// Adds up the guest's wallet transactions that are newer than the wallet's stored revision
        /// or not yet exported. The value is a decimal amount for Money and Bonus and a unit count
        /// for Product.
        /// </summary>
        public decimal GetNotSentWalletTransactionsSum(ISession session, Guid guestId, Wallet wallet)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (wallet == null)
            {
                throw new ArgumentNullException("wallet");
            }
            var program = wallet.Program;
            var programType = program.ProgramType;
            // The revision is the guest's wallet revision from the UserWallet repository; rows
            // whose exchange-state Revision is at least this value count as not yet reflected.
            var revision = Repositories.UserWallet.GetRevision(session, guestId, wallet.Id);

            // The SQL is fetched or built before the type switch below, so a Certificate or
            // Discount wallet is turned away with an exception only after this step.
            var query = session.CreateSQLQuery(GetNotSentWalletTransactionsSumSql(session, programType))
                .SetInt64("revision", revision)
                .SetGuid("guestId", guestId)
                .SetGuid("walletId", wallet.Id);

            // The result is converted according to the summed column: coalesce makes it 0 on no
            // rows, and Product's integer count is widened to the decimal return type.
            switch (programType)
            {
                case ProgramType.Money:
                case ProgramType.Bonus:
                    return Convert.ToDecimal(query.UniqueResult());
                case ProgramType.Product:
                    return Convert.ToInt32(query.UniqueResult());
                case ProgramType.Certificate:
                    // Certificates go through GetNotSentCertificateTransactionsSum, which binds
                    // certificateId and the certificate's revision instead of guestId and
                    // walletId.
                    throw new InvalidOperationException("Certificate program operations must use another method.");
                case ProgramType.Discount:
                    throw new InvalidOperationException("Discount program cannot have wallet operations.");
                default:
                    throw new ArgumentOutOfRangeException("programType", programType, null);
            }
        }

        /// <summary>
        /// Not-sent total for a certificate: rows with exchange-state revision at or above the
        /// certificate's own Revision, or not exported, summed over the wallet-affecting dtypes.
        /// </summary>
        public decimal GetNotSentCertificateTransactionsSum(ISession session, Certificate certificate)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }
            // Binds the certificate template from the shared cache; the template has no guest or
            // wallet parameters, only revision and certificateId.
            var query = session.CreateSQLQuery(GetNotSentWalletTransactionsSumSql(session, ProgramType.Certificate))
              .SetInt64("revision", certificate.Revision)
              .SetGuid("certificateId", certificate.Id);
            return Convert.ToDecimal(query.UniqueResult());
        }

        /// <summary>
        /// CreatedOn of the newest unexported, non-aborted CloseOrder transaction of the guest, or
        /// null when there is none.
        /// </summary>
        public DateTimeOffset? GetNotSentLastCloseOrderDate(ISession session, Guid guestId)
        {
            Transaction transaction = null;
            // Passing null as the lower bound takes every date; Max over no rows returns NULL,
            // which comes back as a null DateTimeOffset?.
            return GetNotResetNotSentCloseOrderTransactionsQuery(
                session,
                guestId,
                null)
                .Select(Projections.Max<DateTimeOffset>(_ => transaction.CreatedOn))
                .SingleOrDefault<DateTimeOffset?>();
        }

        /// <summary>
        /// CreatedOn of the oldest unexported, non-aborted CloseOrder transaction of the guest, or
        /// null when there is none.
        /// </summary>
        public DateTimeOffset? GetNotSentFirstCloseOrderDate(ISession session, Guid guestId)
        {
            Transaction transaction = null;
            return GetNotResetNotSentCloseOrderTransactionsQuery(
                session,
                guestId,
                null)
                .Select(Projections.Min<DateTimeOffset>(_ => transaction.CreatedOn))
                .SingleOrDefault<DateTimeOffset?>();
        }

        /// <summary>
        /// The guest's RefillWalletFromOrder transactions on one order that no
        /// CancelRefillWalletFromOrder row points at through ParentTransaction.
        /// </summary>
        public IList<RefillWalletFromOrderTransaction> GetNotResetRefillWalletFromOrderTransactions(
            ISession session,
            Guest guest,
            Guid orderId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }
            // The cancellation subquery is limited to the guest only, so a cancellation stored
            // under any order still excludes its parent.
            var cancelRefillWalletFromOrderTransactionCriteria = QueryOver.Of<CancelRefillWalletFromOrderTransaction>()
                .Where(transaction => transaction.Guest == guest)
                .Select(r => r.ParentTransaction.Id);
            return QueryOver.Of<RefillWalletFromOrderTransaction>()
                .Where(transaction => transaction.Guest == guest)
                .Where(Restrictions.Eq(OrderIdProperty, orderId))
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(cancelRefillWalletFromOrderTransactionCriteria)
                .GetExecutableQueryOver(session)
                .List();
        }

        /// <summary>
        /// True when at least one transaction of exactly TTransactionType, or one of its
        /// subclasses, is attached to the order.
        /// </summary>
        public bool CheckIfExistsByOrderId<TTransactionType>(ISession session, Guid orderId)
            where TTransactionType : Transaction
        {
            return HibernateUtil.AtLeastOneExists(session.QueryOver<TTransactionType>().Where(Restrictions.Eq(OrderIdProperty, orderId)));
        }

        /// <summary>
        /// Возвращает все транзакции, которые ещё не были выгружены в сторонние системы.
        /// </summary>
        /// <param name="count">Максимальное количество выгружаемых транзакций</param>
        public IList<Transaction> GetNotExported(ISession session, int count)
        {
            // Take limits the exchange-state rows before loading, and each row is then mapped to
            // its transaction while keeping the AutoId order from the base query.
            return GetNotExportedQuery(session)
                .Take(count)
                .List()
                .Select(s => s.Transaction)
                .ToList();
        }

        /// <summary>
        /// Unexported WelcomeBonus transactions that have a guest set, loaded through their
        /// exchange-state rows.
        /// </summary>
        public IList<WelcomeBonusTransaction> GetNotExportedWelcomeBonusTransactions(ISession session)
        {
            Transaction transaction = null;
            return session.QueryOver<TransactionExchangeState>()
                .JoinAlias(tes => tes.Transaction, () => transaction)
                .Where(tes => tes.IsExported == false)
                .Where(() => transaction.GetType() == typeof(WelcomeBonusTransaction))
                .Where(() => transaction.Guest != null)
                .List()
                .Select(tes => tes.Transaction)
                .Cast<WelcomeBonusTransaction>()
                .ToList();
        }

        /// <summary>
        /// Возвращает идентификаторы всех транзакций, которые ещё не были выгружены в сторонние системы.
        /// </summary>
        /// <param name="count">Максимальное количество выгружаемых транзакций</param>
        public ICollection<Guid> GetNotExportedIds(ISession session, int count)
        {
            // Projects only the transaction Id from the same ordered query, so no Transaction
            // entities are loaded.
            return GetNotExportedQuery(session)
                .Select(TransactionIdProperty)
                .Take(count)
                .List<Guid>();
        }

        /// <summary>
        /// Возвращает запрос для транзакций, которые не были выгружены в сторонние системы.
        /// Сортировка по возрастанию AutoId.
        /// </summary>
        private static IQueryOver<TransactionExchangeState, TransactionExchangeState> GetNotExportedQuery(ISession session)
        {
            // The alias ties the subquery below to the outer joined transaction.
            Transaction transaction = null;
            // Correlated subquery that is true when some transaction with a non-null OrderId
            // shares the outer transaction's OrderId; the outer row matches itself, so in practice
            // it means the transaction has an order.
            var criteria = QueryOver.Of<Transaction>()
                .Where(t => t.OrderId != null)
                .And(t => t.OrderId == transaction.OrderId)
                .Select(r => r.OrderId);

            // A not-exported row qualifies when its transaction belongs to an order, or has a
            // guest, or has a certificate; transactions with none of the three are left out of the
            // export.
            return session
                .QueryOver<TransactionExchangeState>()
                .JoinAlias(s => s.Transaction, () => transaction)
                .Where(s => s.IsExported == false)
                .Where(
                    Restrictions.Disjunction()
                        .Add(Subqueries.WhereExists(criteria))
                        .Add(() => transaction.Guest != null ||
                            transaction.CertificateId != default(Guid?))
                )
                .OrderBy(() => transaction.AutoId).Asc;
        }

        private IQueryOver<TransactionExchangeState, TransactionExchangeState> GetNotExportedWelcomeBonusQuery(ISession session)
        {
            Transaction transaction = null;

            return session
                .QueryOver<TransactionExchangeState>()
                .JoinAlias(s => s.Transaction, () => transaction)
                .Where(s => s.IsExported == false)
                .Where(() => transaction.Guest != null ||
                    transaction.CertificateId != default(Guid?))
                .OrderBy(() => transaction.AutoId).Asc;
        }

        private static string BuildPropertyAccess<T>(Expression<Func<T>> alias, string propertyName)
        {
            return ExpressionProcessor.FindMemberExpression(alias.Body) + "." + propertyName;
        }
        
        /// <summary>
        /// Sum (or unit count for Product) of an order's uncancelled confirmed PayFromBalance
        /// transactions plus its unconfirmed ones, optionally narrowed by program type and wallet.
        /// For example, confirmed 300 and 200 with the 200 cancelled, plus unconfirmed 50, give
        /// 350. The HoldMoney total is returned separately through holdSum.
        /// </summary>
        public decimal GetPayFromWalletTransactionsSumOrCount(
            ISession session,
            Guid orderId,
            ProgramType? programType,
            Guid? walletId,
            bool includeHoldSum,
            out decimal holdSum)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            // Cancellations of this order; their ParentTransaction ids are excluded only from the
            // confirmed query, since unconfirmed rows have no cancel counterpart.
            var cancelPayFromBalanceTransactionCriteria = QueryOver.Of<CancelPayFromBalanceTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .Select(r => r.ParentTransaction.Id);

            var payFromBalanceTransactionsCriteria = QueryOver.Of<PayFromBalanceTransaction>()
                .Where(transaction => transaction.OrderId == orderId);

            var payFromBalanceTransactionsUnconfirmedCriteria =
                session.QueryOver<PayFromBalanceTransactionUnconfirmed>()
                    .Where(transaction => transaction.OrderId == orderId);

            // Null aliases for the joins below; they exist only so the lambdas can name the joined
            // wallet and program.
            Wallet wallet = null;
            Program program = null;
            // A program type filter needs the wallet to program join on both queries, so confirmed
            // and unconfirmed rows are limited in the same way.
            if (programType.HasValue)
            {
                payFromBalanceTransactionsCriteria = payFromBalanceTransactionsCriteria
                    .JoinAlias(transaction => transaction.Wallet, () => wallet)
                    .JoinAlias(() => wallet.Program, () => program)
                    .Where(() => program.ProgramType == programType.Value);
                payFromBalanceTransactionsUnconfirmedCriteria = payFromBalanceTransactionsUnconfirmedCriteria
                    .JoinAlias(transaction => transaction.Wallet, () => wallet)
                    .JoinAlias(() => wallet.Program, () => program)
                    .Where(() => program.ProgramType == programType.Value);
            }
            // The wallet filter is applied to both queries.
            if (walletId.HasValue)
            {
                payFromBalanceTransactionsCriteria = payFromBalanceTransactionsCriteria
                    .Where(t => t.Wallet.Id == walletId);
                payFromBalanceTransactionsUnconfirmedCriteria = payFromBalanceTransactionsUnconfirmedCriteria
                    .Where(t => t.Wallet.Id == walletId);
            }
            // The NOT IN on cancellations is added last, after every optional filter.
            payFromBalanceTransactionsCriteria = payFromBalanceTransactionsCriteria
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(cancelPayFromBalanceTransactionCriteria);
            // holdSum must be assigned before return because it is an out parameter; it stays 0
            // unless includeHoldSum is set.
            holdSum = 0;

            decimal result;

            // Only an explicit Product type sums the Count column; a null programType falls to the
            // Sum branch even if the order holds product wallets.
            if (programType.HasValue && programType.Value == ProgramType.Product)
            {
                var payFromBalanceTransactionCount = payFromBalanceTransactionsCriteria
                    .GetExecutableQueryOver(session)
                    .Select(Projections.Sum<PayFromBalanceTransaction>(t => t.Count))
                    .SingleOrDefault<int>();

                var payFromBalanceTransactionUnconfirmedCount = payFromBalanceTransactionsUnconfirmedCriteria
                    .Select(Projections.Sum<PayFromBalanceTransactionUnconfirmed>(t => t.Count))
                    .SingleOrDefault<int>();
                // Each SUM falls back to 0 when it has no rows, so an order without payments
                // returns 0.
                result = payFromBalanceTransactionCount + payFromBalanceTransactionUnconfirmedCount;
            }
            else
            {
                var payFromBalanceTransactionSum = payFromBalanceTransactionsCriteria
                    .GetExecutableQueryOver(session)
                    .Select(Projections.Sum<PayFromBalanceTransaction>(t => t.Sum))
                    .SingleOrDefault<decimal>();

                var payFromBalanceTransactionUnconfirmedSum = payFromBalanceTransactionsUnconfirmedCriteria
                    .Select(Projections.Sum<PayFromBalanceTransactionUnconfirmed>(t => t.Sum))
                    .SingleOrDefault<decimal>();
                result = payFromBalanceTransactionSum + payFromBalanceTransactionUnconfirmedSum;
            }

            // The hold total uses the same order, program type and wallet filters, through
            // GetHoldMoneyTransactionsSumOrCount.
            if (includeHoldSum)
            {
                holdSum = GetHoldMoneyTransactionsSumOrCount(session, orderId, programType, walletId);
            }
            return result;
        }

        /// <summary>
        /// Loads every transaction still charging the order: uncancelled confirmed payments,
        /// unconfirmed payments, uncancelled confirmed holds and unconfirmed holds, with each query
        /// run right away.
        /// </summary>
        public IReadOnlyList<IPayFromBalanceTransaction> GetPayFromWalletTransactions(
            ISession session,
            Guid orderId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            // Cancellations are limited to the same order as the payments they exclude.
            var cancelPayFromBalanceTransactionCriteria = QueryOver.Of<CancelPayFromBalanceTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .Select(r => r.ParentTransaction.Id);

            var payFromBalanceTransactionsCriteria = session
                .QueryOver<PayFromBalanceTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .WithSubquery
                .WhereProperty(t => t.Id).NotIn(cancelPayFromBalanceTransactionCriteria)
                .List();

            var payFromBalanceTransactionsUnconfirmed =
                session.QueryOver<PayFromBalanceTransactionUnconfirmed>()
                    .Where(transaction => transaction.OrderId == orderId)
                    .List();

            var cancelHoldMoneyTransactionCriteria = QueryOver.Of<CancelHoldMoneyTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .Select(r => r.ParentTransaction.Id);

            var holdMoneyTransactionsCriteria = session
                .QueryOver<HoldMoneyTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .WithSubquery
                .WhereProperty(t => t.Id).NotIn(cancelHoldMoneyTransactionCriteria)
                .List();

            var holdMoneyTransactionsUnconfirmedCriteria =
                session.QueryOver<HoldMoneyTransactionUnconfirmed>()
                    .Where(transaction => transaction.OrderId == orderId)
                    .List();

            // The result keeps the order payments, unconfirmed payments, holds, unconfirmed holds,
            // and is copied into a new list.
            var result = payFromBalanceTransactionsCriteria
                .Cast<IPayFromBalanceTransaction>()
                .Concat(payFromBalanceTransactionsUnconfirmed)
                .Concat(holdMoneyTransactionsCriteria)
                .Concat(holdMoneyTransactionsUnconfirmedCriteria);

            return result.ToList();
        }

        /// <summary>
        /// Turns every unconfirmed transaction of the order into a confirmed one for the given
        /// guest, saves each, then deletes all unconfirmed rows of the order.
        /// </summary>
        public int ConfirmTransactions(ISession session, Guid orderId, Guest guest)
        {
            var unconfirmed = session.QueryOver<TransactionUnconfirmed>()
                .Where(t => t.OrderId == orderId)
                .List();
            // With nothing to confirm, 0 is returned and no delete is run.
            if (unconfirmed.Count == 0)
            {
                return 0;
            }
            // The list is materialised before any Add, so the conversion of every unconfirmed row
            // is done before the first save.
            var confirmedByGuest = unconfirmed
                .Select(ut => ut.GetConfirmed(guest))
                .ToList();

            var confirmedCount = 0;

            foreach (var tr in confirmedByGuest)
            {
                Add(session, tr);
                // Only the confirmed DiscountSumTransaction instances are counted; other kinds are
                // saved but do not add to the returned number. For example, three unconfirmed rows
                // of which one becomes a DiscountSumTransaction return 1.
                if (tr is DiscountSumTransaction)
                {
                    confirmedCount++;
                }
            }

            // Passing true clears every kind, payments and holds included, because all of them
            // have just been stored as confirmed transactions.
            ClearUnconfirmedTransactions(session, orderId, true);
            return confirmedCount;
        }

        /// <summary>
        /// Deletes the order's rows in TransactionUnconfirmed with one SQL statement, skipping the
        /// session cache.
        /// </summary>
        public void ClearUnconfirmedTransactions(
            ISession session,
            Guid orderId,
            bool deletePayFromBalanceTransactions)
        {
            var sql = new StringBuilder("DELETE FROM TransactionUnconfirmed WHERE OrderId = :orderId");
            // When false, five kinds are kept: unconfirmed payments, holds, SMS, wallet
            // notifications and push messages. Each is excluded by its discriminator value taken
            // from the session's mapping.
            if (!deletePayFromBalanceTransactions)
            {
                sql.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(PayFromBalanceTransactionUnconfirmed)) + "'");
                sql.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(HoldMoneyTransactionUnconfirmed)) + "'");
                sql.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(SendSmsTransactionUnconfirmed)) + "'");
                sql.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(SendWalletNotificationTransactionUnconfirmed)) + "'");
                sql.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(SendPushTransactionUnconfirmed)) + "'");
            }
            // ExecuteUpdate runs the delete at once; unconfirmed entities already loaded in the
            // session are not updated by it.
            session.CreateSQLQuery(sql.ToString()).SetGuid("orderId", orderId).ExecuteUpdate();
        }

        /// <summary>
        /// Undoes one payment-like transaction of an order. Confirmed payments and holds get a
        /// matching cancel transaction that records the current balance and the order's terminal
        /// group, while unconfirmed ones are simply deleted. order must not be null when a cancel
        /// is created, because its TerminalGroupId is read.
        /// </summary>
        public void ResetTransaction(ISession session, PosOrder order, IPayFromBalanceTransaction payFromBalanceTransaction)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (payFromBalanceTransaction == null)
            {
                throw new ArgumentNullException("payFromBalanceTransaction");
            }
            // The type checks run in order: confirmed payment, confirmed hold, unconfirmed
            // payment, unconfirmed hold.
            var transaction = payFromBalanceTransaction as PayFromBalanceTransaction;
            if (transaction != null)
            {
                // The balance is read before the cancel is added, so the cancel records the
                // balance as it was before the reset.
                var transactionBalance = GetCurrentBalance(session, transaction);
                var cancelPayFromBalanceTransaction = new CancelPayFromBalanceTransaction(
                    transaction,
                    transactionBalance,
                    SystemTime.NowOffset,
                    order.TerminalGroupId);

                Repositories.Transaction.Add(session, cancelPayFromBalanceTransaction);
            }
            else
            {
                var holdMoneyTransaction = payFromBalanceTransaction as HoldMoneyTransaction;
                if (holdMoneyTransaction != null)
                {
                    var transactionBalance = GetCurrentBalance(session, holdMoneyTransaction);
                    var cancelHoldMoneyTransaction = new CancelHoldMoneyTransaction(
                        holdMoneyTransaction,
                        transactionBalance,
                        SystemTime.NowOffset,
                        order.TerminalGroupId);

                    Repositories.Transaction.Add(session, cancelHoldMoneyTransaction);
                }
                else
                {
                    // Unconfirmed rows are not part of the exported history, so they are removed
                    // instead of being matched with a cancel transaction.
                    var transactionUnconfirmed = payFromBalanceTransaction as PayFromBalanceTransactionUnconfirmed;
                    if (transactionUnconfirmed != null)
                    {
                        Repositories.Transaction.Remove(session, transactionUnconfirmed);
                    }
                    else
                    {
                        var holdTransactionUnconfirmed = payFromBalanceTransaction as HoldMoneyTransactionUnconfirmed;
                        if (holdTransactionUnconfirmed != null)
                        {
                            Repositories.Transaction.Remove(session, holdTransactionUnconfirmed);
                        }
                        else
                        {
                            // Any other IPayFromBalanceTransaction kind cannot be reset and ends
                            // in NotSupportedException.
                            throw new NotSupportedException(
                                string.Format(
                                    "Transaction of type {0} cannot be reset.",
                                    payFromBalanceTransaction.GetType()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Public entry for cancelling a refill-from-order transaction; after the null checks it
        /// hands off to the static helper.
        /// </summary>
        public void ResetTransaction(ISession session, RefillWalletFromOrderTransaction transaction)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
            ResetRefillWalletFromOrderTransaction(session, transaction);
        }

        /// <summary>
        /// Current balance for a wallet transaction. Guest wallets use the UserWallet repository's
        /// accurate balance, or null when the guest's wallet is deleted or missing. Certificates
        /// use the stored certificate balance plus its not-sent total.
        /// </summary>
        private decimal? GetCurrentBalance(ISession session, MoneyWalletTransaction transaction)
        {
            decimal? balance = null;
            if (!transaction.CertificateId.HasValue)
            {
                var userWallet = Repositories.UserWallet.GetNotDeleted(session, transaction.Guest.Id, transaction.Wallet.Id);
                if (userWallet != null)
                {
                    balance = Repositories.UserWallet.GetAccurateBalance(session, userWallet);
                }
            }
            else
            {
                // For example, a stored certificate balance of 1000 and a not-sent total of 150
                // give 1150. GetById is expected to find the certificate, because its Balance is
                // read without a null check.
                var certificate = Repositories.Certificate.GetById(session, transaction.CertificateId.Value);
                balance = certificate.Balance + GetNotSentCertificateTransactionsSum(session, certificate);
            }
            return balance;
        }

        /// <summary>
        /// Records a CancelRefillWalletFromOrderTransaction for the given refill, carrying the
        /// wallet's current balance (null when the guest wallet is deleted or missing) and the
        /// current time.
        /// </summary>
        private static void ResetRefillWalletFromOrderTransaction(
            ISession session,
            RefillWalletFromOrderTransaction inputTransaction)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (inputTransaction == null)
            {
                throw new ArgumentNullException("inputTransaction");
            }
            // The lookup excludes deleted wallets, which is why the balance can be null.
            var userWallet = Repositories.UserWallet.GetNotDeleted(session, inputTransaction.Guest.Id, inputTransaction.Wallet.Id);
            decimal? userWalletBalance = null;
            if (userWallet != null)
            {
                userWalletBalance = Repositories.UserWallet.GetAccurateBalance(session, userWallet);
            }
            // Unlike the payment cancels, this one takes SystemTime.Now and no terminal group.
            var cancelRefillWalletFromOrderTransaction = new CancelRefillWalletFromOrderTransaction(
                inputTransaction,
                userWalletBalance,
                SystemTime.Now);

            Repositories.Transaction.Add(session, cancelRefillWalletFromOrderTransaction);
        }

        /// <summary>
        /// Counterpart of the payment total for HoldMoney transactions on an order: uncancelled
        /// confirmed holds plus unconfirmed holds, with the same optional program type and wallet
        /// filters.
        /// </summary>
        private static decimal GetHoldMoneyTransactionsSumOrCount(
            ISession session,
            Guid orderId,
            ProgramType? programType,
            Guid? walletId)
        {
            var cancelHoldMoneyTransactionCriteria = QueryOver.Of<CancelHoldMoneyTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .Select(r => r.ParentTransaction.Id);

            var holdMoneyTransactionsCriteria = QueryOver.Of<HoldMoneyTransaction>()
                .Where(transaction => transaction.OrderId == orderId);

            var holdMoneyTransactionsUnconfirmedCriteria =
                session.QueryOver<HoldMoneyTransactionUnconfirmed>()
                    .Where(transaction => transaction.OrderId == orderId);

            // Null aliases used only inside the join lambdas.
            Wallet wallet = null;
            Program program = null;
            if (programType.HasValue)
            {
                holdMoneyTransactionsCriteria = holdMoneyTransactionsCriteria
                    .JoinAlias(transaction => transaction.Wallet, () => wallet)
                    .JoinAlias(() => wallet.Program, () => program)
                    .Where(() => program.ProgramType == programType.Value);
                holdMoneyTransactionsUnconfirmedCriteria = holdMoneyTransactionsUnconfirmedCriteria
                    .JoinAlias(transaction => transaction.Wallet, () => wallet)
                    .JoinAlias(() => wallet.Program, () => program)
                    .Where(() => program.ProgramType == programType.Value);
            }
            if (walletId.HasValue)
            {
                holdMoneyTransactionsCriteria = holdMoneyTransactionsCriteria
                    .Where(t => t.Wallet.Id == walletId);
                holdMoneyTransactionsUnconfirmedCriteria = holdMoneyTransactionsUnconfirmedCriteria
                    .Where(t => t.Wallet.Id == walletId);
            }
            // Cancellations are excluded only from the confirmed holds, after the optional filters
            // are in place.
            holdMoneyTransactionsCriteria = holdMoneyTransactionsCriteria
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(cancelHoldMoneyTransactionCriteria);

            // Only an explicit Product type sums Count; in every other case the Sum column is
            // added.
            if (programType.HasValue && programType.Value == ProgramType.Product)
            {
                var holdMoneyTransactionCount = holdMoneyTransactionsCriteria
                    .GetExecutableQueryOver(session)
                    .Select(Projections.Sum<HoldMoneyTransaction>(t => t.Count))
                    .SingleOrDefault<int>();

                var holdMoneyTransactionUnconfirmedCount = holdMoneyTransactionsUnconfirmedCriteria
                    .Select(Projections.Sum<HoldMoneyTransactionUnconfirmed>(t => t.Count))
                    .SingleOrDefault<int>();
                return holdMoneyTransactionCount + holdMoneyTransactionUnconfirmedCount;
            }

            var holdMoneyTransactionSum = holdMoneyTransactionsCriteria
                .GetExecutableQueryOver(session)
                .Select(Projections.Sum<HoldMoneyTransaction>(t => t.Sum))
                .SingleOrDefault<decimal>();

            var holdMoneyTransactionUnconfirmedSum = holdMoneyTransactionsUnconfirmedCriteria
                .Select(Projections.Sum<HoldMoneyTransactionUnconfirmed>(t => t.Sum))
                .SingleOrDefault<decimal>();
            return holdMoneyTransactionSum + holdMoneyTransactionUnconfirmedSum;
        }

        /// <summary>
        /// Total of the guest's unconfirmed payments on one wallet, leaving out the order given in
        /// excludeOrderId. Confirmed and exported rows are not counted here.
        /// </summary>
        public decimal GetUnconfirmedPayFromWalletTransactionsSum(
            ISession session,
            Guest guest,
            Wallet wallet,
            Guid? excludeOrderId)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }
            if (wallet == null)
            {
                throw new ArgumentNullException("wallet");
            }
            // The query stays open until the program type picks which column to project.
            var notExportedPayFromWalletTransactionsUnconfirmedCriteria = session
                .QueryOver<PayFromBalanceTransactionUnconfirmed>()
                .Where(t => t.Guest == guest)
                .Where(t => t.Wallet.Id == wallet.Id);
            // Rows of the excluded order drop out, so a caller can get the amount held back by
            // other orders.
            if (excludeOrderId.HasValue)
            {
                notExportedPayFromWalletTransactionsUnconfirmedCriteria = notExportedPayFromWalletTransactionsUnconfirmedCriteria
                    .Where(t => t.OrderId != excludeOrderId.Value);
            }
            // Money and Bonus sum the amount, Product sums units, and Certificate and Discount
            // wallets are turned away with exceptions.
            switch (wallet.Program.ProgramType)
            {
                case ProgramType.Money:
                case ProgramType.Bonus:
                    return notExportedPayFromWalletTransactionsUnconfirmedCriteria
                        .Select(Projections.Sum<PayFromBalanceTransactionUnconfirmed>(t => t.Sum))
                        .SingleOrDefault<decimal>();
                // The integer count is widened to the decimal return value; no rows give 0.
                case ProgramType.Product:
                    return notExportedPayFromWalletTransactionsUnconfirmedCriteria
                        .Select(Projections.Sum<PayFromBalanceTransactionUnconfirmed>(t => t.Count))
                        .SingleOrDefault<int>();
                case ProgramType.Certificate:
                    throw new InvalidOperationException("Certificate program operations must use another method.");
                case ProgramType.Discount:
                    throw new InvalidOperationException("Discount program cannot have wallet operations.");
                default:
                    throw new ArgumentOutOfRangeException("wallet", wallet.Program.ProgramType, null);
            }
        }

        /// <summary>
        /// Recreates a minimal PosOrder for every order that still has unexported transactions but
        /// no longer exists in the order repository, so those transactions again have an order to
        /// belong to.
        /// </summary>
        public void RecreateDeletedOrdersForNotSentTransactions(ISession session)
        {
            // int.MaxValue takes every unexported transaction; Distinct leaves one entry per order
            // id.
            var orders = Repositories.Transaction.GetNotExported(session, int.MaxValue)
                .Where(t => t.OrderId.HasValue)
                .Select(t => t.OrderId.Value)
                .Distinct()
                .ToList();
            // now is read once, so every restored order without a close transaction gets the same
            // open time.
            var now = SystemTime.Now;
            var restoredOrdersCount = 0;
            Log.Debug(string.Format("Total amount orders to process = {0}", orders.Count));
            foreach (var orderId in orders)
            {
                var orderRepository = Repositories.Order;
                // Only orders that the order repository cannot find are rebuilt; existing ones are
                // left as they are.
                if (orderRepository.TryGetById(orderId) == null)
                {
                    CloseOrderTransaction closeOrderTransaction = null;
                    var coupons = new List<CouponActivationTransaction>();
                    CertificateActivationTransaction certificateActivationTransaction = null;
                    Log.Warn(string.Format("Try restore order {0}...", orderId));
                    // Transactions are walked newest first, so the first-match checks below keep
                    // the most recent close and certificate activation, while every coupon
                    // activation is collected.
                    foreach (var transaction in Repositories.Transaction.GetAllByOrderId(session, orderId).OrderByDescending(c => c.CreatedOn))
                    {
                        if (closeOrderTransaction == null)
                        {
                            closeOrderTransaction = transaction as CloseOrderTransaction;
                        }
                        var coupon = transaction as CouponActivationTransaction;
                        if (coupon != null)
                        {
                            coupons.Add(coupon);
                        }
                        if (certificateActivationTransaction == null)
                        {
                            certificateActivationTransaction = transaction as CertificateActivationTransaction;
                        }
                    }
                    // An order without a close transaction is restored with sum 0, open time now
                    // and no close time. One with a close of 500 gets all three sums set to 500
                    // and open and close times equal to that transaction's CreatedOn.
                    var orderSum = closeOrderTransaction != null ? closeOrderTransaction.Sum : decimal.Zero;
                    // Guest comes from the close transaction, certificate from the activation and
                    // coupon ids from all coupon activations; any that are missing are left null
                    // or empty.
                    var restoredOrder = new PosOrder
                                            {
                                                Id = orderId,
                                                OpenTime = closeOrderTransaction != null ? closeOrderTransaction.CreatedOn : now,
                                                CloseTime = closeOrderTransaction != null ? closeOrderTransaction.CreatedOn : default(DateTimeOffset?),
                                                CouponIds = coupons.Select(ct => ct.Coupon.Id).ToLinkedHashSetOrEmpty(),
                                                GuestId = closeOrderTransaction?.Guest?.Id,
                                                CertificateId = certificateActivationTransaction?.CertificateId,
                                                Sum = orderSum,
                                                SumAfterDiscount = orderSum,
                                                SumAfterAllDiscounts = orderSum
                                            };
                    // Each restored order is added straight away; the count is only logged when at
                    // least one order was rebuilt.
                    orderRepository.Add(restoredOrder);
                    restoredOrdersCount++;
                }
            }
            if (restoredOrdersCount > 0)
            {
                Log.Warn(string.Format("{0} orders were restored.", restoredOrdersCount));
            }
        }
    }
}
