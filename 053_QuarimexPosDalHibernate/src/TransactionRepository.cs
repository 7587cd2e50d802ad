/*
 * Stores and queries loyalty transactions through NHibernate, and each transaction row has a
 * TransactionExchangeState row that tracks whether it has been exported. Most queries treat a
 * confirmed transaction as void when some cancel transaction points at it through
 * ParentTransaction, or when an abort transaction exists for its order. Unconfirmed transactions
 * live in their own rows and are added to the confirmed results. ConfirmTransactions turns them
 * into confirmed rows and then deletes them. Reset methods write cancel transactions for confirmed
 * rows and simply delete unconfirmed ones. Shared state is a static criterion, a static cached
 * list of discriminator values and a per-instance SQL text cache keyed by program type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Dal.Hibernate.Properties;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Repositories = Quarimex.Pos.Domain.Repositories;
using Quarimex.Pos.Domain.BO.Transaction;
using Brarovo.Framework.Common;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Impl;
using NHibernate.Transform;
using NHibernate.Criterion.Lambda;
using NHibernate.Util;
using PayFromBalanceTransaction = Quarimex.Pos.Domain.BO.Transaction.PayFromBalanceTransaction;
using HoldMoneyTransaction = Quarimex.Pos.Domain.BO.Transaction.HoldMoneyTransaction;
using Projections = NHibernate.Criterion.Projections;
using CancelHoldMoneyTransaction = Quarimex.Pos.Domain.BO.Transaction.CancelHoldMoneyTransaction;
using PayFromBalanceTransactionUnconfirmed = Quarimex.Pos.Domain.BO.Transaction.PayFromBalanceTransactionUnconfirmed;
using HoldMoneyTransactionUnconfirmed = Quarimex.Pos.Domain.BO.Transaction.HoldMoneyTransactionUnconfirmed;
using SendSmsTransactionUnconfirmed = Quarimex.Pos.Domain.BO.Transaction.SendSmsTransactionUnconfirmed;
using SendPushTransactionUnconfirmed = Quarimex.Pos.Domain.BO.Transaction.SendPushTransactionUnconfirmed;
using CloseOrderTransaction = Quarimex.Pos.Domain.BO.Transaction.CloseOrderTransaction;
using AbortOrderTransaction = Quarimex.Pos.Domain.BO.Transaction.AbortOrderTransaction;
using CancelPayFromBalanceTransaction = Quarimex.Pos.Domain.BO.Transaction.CancelPayFromBalanceTransaction;
using CancelRefillWalletFromOrderTransaction = Quarimex.Pos.Domain.BO.Transaction.CancelRefillWalletFromOrderTransaction;
using WelcomeBonusTransaction = Quarimex.Pos.Domain.BO.Transaction.WelcomeBonusTransaction;
using RefillWalletFromOrderTransaction = Quarimex.Pos.Domain.BO.Transaction.RefillWalletFromOrderTransaction;
using MoneyWalletTransaction = Quarimex.Pos.Domain.BO.Transaction.MoneyWalletTransaction;
using CouponActivationTransaction = Quarimex.Pos.Domain.BO.Transaction.CouponActivationTransaction;
using TransactionUnconfirmed = Quarimex.Pos.Domain.BO.Transaction.TransactionUnconfirmed;
using MoneyTransaction = Quarimex.Pos.Domain.BO.Transaction.MoneyTransaction;

namespace Quarimex.Pos.Dal.Hibernate
{
    /// <summary>
    /// Репозиторий для транзакций
    /// </summary>
    public class TransactionRepository : Repository<Transaction>, ITransactionRepository
    {
        /// <summary>
        /// Проекция OrderId
        /// </summary>
        private static readonly IProjection OrderIdProperty = Projections.Property<Transaction>(t => t.OrderId);

        /// <summary>
        /// Cache of SQL text per program type, filled lazily by GetNotSentWalletTransactionsSumSql
        /// under a lock on this dictionary. Entries are never removed, so each program type is
        /// built at most once per repository instance.
        /// </summary>
        private readonly Dictionary<ProgramType, string> notSentBalanceTransactionsSumSql = new Dictionary<ProgramType, string>();

        /// <summary>
        /// Критерий транзакций кошельков
        /// </summary>
        private static readonly AbstractCriterion WalletTransactionsCriteria;

        #region Overrides of Repository<Transaction>

        /// <summary>
        /// Удаляет объект из базы
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="entity">Удаляемый объект</param>
        public override void Remove(ISession session, Transaction entity)
        {
            // The exchange-state row shares the transaction's Id (the SQL templates join tes.Id =
            // t.Id), so it is removed before the transaction itself. A transaction that has no
            // exchange state is removed directly.
            var exchangeState = Repositories.TransactionExchangeState.TryGetByTransaction(session, entity);
            if (exchangeState != null)
            {
                Repositories.TransactionExchangeState.Remove(session, exchangeState);
            }

            base.Remove(session, entity);
        }

        #endregion

        /// <summary>
        /// Возвращает все транзакции по заказу
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <returns>Список транзакций</returns>
        public IList<Transaction> GetAllByOrderId(ISession session, Guid orderId)
        {
            // Matches on OrderIdProperty against the base Transaction type, so every subtype
            // recorded for the order comes back, including cancel and abort records, in no
            // particular order.
            if (session == null) throw new ArgumentNullException("session");

            return session.QueryOver<Transaction>()
                .Where(Restrictions.Eq(OrderIdProperty, orderId))
                .List();
        }

        /// <summary>
        /// The SQL text comes from resources and is not built here. It must declare the named
        /// parameters guestId and walletId, which are taken from the user wallet, and it yields a
        /// single integer.
        /// </summary>
        public int GetNotResetNotSentRefillWalletFromOrderTransactionsCount(ISession session, UserWallet userWallet)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (userWallet == null) throw new ArgumentNullException("userWallet");

            string sql = Resources.NotResetNotSentRefillWalletFromOrderTransactionsQuery;
            return session.CreateSQLQuery(sql)
                .SetGuid("guestId", userWallet.GuestId)
                .SetGuid("walletId", userWallet.WalletId)
                .UniqueResultAsInt32();
        }

        /// <summary>
        /// Возвращает сумму проводок по закрытию заказов
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="guest">Карта гостя</param>
        /// <param name="createdFrom"><inheritdoc cref="ITransactionRepository.GetNotResetNotSentCloseOrderTransactionsSum"/></param>
        /// <returns><inheritdoc cref="ITransactionRepository.GetNotResetNotSentCloseOrderTransactionsSum"/></returns>
        public decimal GetNotResetNotSentCloseOrderTransactionsSum(ISession session, Guest guest, DateTimeOffset? createdFrom)
        {
            // The sum is computed in memory over the projected rows. An empty list gives 0.
            return GetNotResetNotSentCloseOrderTransactions(session, guest, createdFrom).Sum(t => t.Sum);
        }

        /// <summary>
        /// Возвращает количество проводок по закрытию заказов, которые не отправлены
        /// и не аннулированы
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="guest">Карта гостя</param>
        /// <param name="createdFrom"><inheritdoc cref="ITransactionRepository.GetNotResetNotSentCloseOrderTransactionsSum"/></param>
        /// <returns><inheritdoc cref="ITransactionRepository.GetNotResetNotSentCloseOrderTransactionsCount"/></returns>
        public int GetNotResetNotSentCloseOrderTransactionsCount(ISession session, Guest guest, DateTimeOffset? createdFrom)
        {
            // Counts the same filtered rows that the sum method adds up, so the two always agree
            // for equal arguments.
            return GetNotResetNotSentCloseOrderTransactions(session, guest, createdFrom).Count;
        }

        /// <summary>
        /// Возвращает проводки инфо по закрытию заказов, которые не отправлены
        /// и не аннулированы
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="guest">Карта гостя</param>
        /// <param name="createdFrom"><inheritdoc cref="ITransactionRepository.GetNotResetNotSentCloseOrderTransactionsSum"/></param>
        /// <returns><inheritdoc cref="ITransactionRepository.GetNotResetNotSentCloseOrderTransactionsCount"/></returns>
        private static IList<CloseOrderTransactionInfo> GetNotResetNotSentCloseOrderTransactions(ISession session, Guest guest, DateTimeOffset? createdFrom)
        {
            // Shared by the sum, count and first/last date methods, so their filtering rules live
            // only here.
            if (session == null) throw new ArgumentNullException("session");
            if (guest == null) throw new ArgumentNullException("guest");

            // Both locals stay null. QueryOver reads them only as alias markers inside the
            // expressions, one for the joined transaction and one for the projection target.
            CloseOrderTransactionInfo transactionInfo = null;
            Transaction transaction = null;

            // A null createdFrom becomes DateTimeOffset.MinValue, so the CreatedOn >= created
            // condition keeps every row and there is no lower bound.
            var created = createdFrom ?? DateTimeOffset.MinValue;

            // Starts from exchange states with IsExported false. It joins their transaction and
            // keeps only rows whose exact class is CloseOrderTransaction (GetType compares the
            // mapped class), for this guest and created on or after the bound. The WhereNotExists
            // subquery is correlated on the joined transaction's OrderId, so a close row is
            // dropped when any AbortOrderTransaction shares its order. Only CreatedOn and Sum are
            // selected, and AliasToBeanResultTransformer maps them onto CloseOrderTransactionInfo
            // by the aliases given.
            return session.QueryOver<TransactionExchangeState>()
                .JoinAlias(tes => tes.Transaction, () => transaction)
                .Where(tes => tes.IsExported == false)
                .And(() => transaction.GetType() == typeof(CloseOrderTransaction))
                .And(() => transaction.Guest == guest)
                .And(() => transaction.CreatedOn >= created)
                // Если по заказу есть аннулирование, то не учтется
                .WithSubquery.WhereNotExists(QueryOver.Of<AbortOrderTransaction>()
                    .Where(abortTransaction => abortTransaction.OrderId == transaction.OrderId)
                    .Select(x => x.Id))
                .SelectList(gn =>
                    gn.Select(() => transaction.CreatedOn).WithAlias(() => transactionInfo.CreatedOn)
                      .Select(() => ((CloseOrderTransaction)transaction).Sum).WithAlias(() => transactionInfo.Sum))
                .TransformUsing(new AliasToBeanResultTransformer(typeof(CloseOrderTransactionInfo)))
                .List<CloseOrderTransactionInfo>();
        }

        /// <summary>
        /// Проверяет, что заказ закрылся
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <returns>true - Заказ закрылся</returns>
        public bool IsOrderClosed(ISession session, Guid orderId)
        {
            // Returns true when at least one CloseOrderTransaction exists for the order and no
            // AbortOrderTransaction exists for it. The subquery uses the constant orderId rather
            // than a correlation, so a single abort for the order makes the result false whatever
            // the close rows are. The session is not checked for null here.
            return session.QueryOver<CloseOrderTransaction>()
                .Where(Restrictions.Eq(OrderIdProperty, orderId))
                // Если по заказу есть аннулирование, то не учтется
                .WithSubquery.WhereNotExists(QueryOver.Of<AbortOrderTransaction>()
                    .Where(Restrictions.Eq(OrderIdProperty, orderId))
                    .Select(x => x.Id))
                .AtLeastOneExists();
        }

        /// <summary>
        /// Возвращает сумму незахолдированных денег
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="order">Заказ</param>
        /// <returns>Незахолдированная сумма</returns>
        public decimal GetNotCanceledMoneyTransactionsSum<T, TC>(ISession session, PosOrder order)
            where T : MoneyTransaction
            where TC : MoneyTransaction, ICancelTransaction<MoneyTransaction>
        {
            // The sum is done in SQL through a projection over the query that excludes cancelled
            // rows, and it is read back as a decimal.
            var sums = GetNotCanceledMoneyTransactionsQuery<T, TC>(session, order);
            return sums
                .Select(Projections.Sum<T>(acct => acct.Sum))
                .SingleOrDefault<decimal>();
        }

        /// <summary>
        /// Builds, but does not run, a query for rows of type T in the order that no TC row has as
        /// its ParentTransaction. For example, three T rows with ids A, B and C and one TC row
        /// whose parent is B leave A and C.
        /// </summary>
        private IQueryOver<T, T> GetNotCanceledMoneyTransactionsQuery<T, TC>(ISession session, PosOrder order)
            where T : MoneyTransaction
            where TC : MoneyTransaction, ICancelTransaction<MoneyTransaction>
        {
            if (session == null) throw new ArgumentNullException("session");
            if (order == null) throw new ArgumentNullException("order");

            // Collects the parent ids of every cancel row of type TC in the same order. This
            // becomes the NOT IN list below.
            var canceledMoneyTransactions = QueryOver.Of<TC>()
                .Where(Restrictions.Eq(OrderIdProperty, order.Id))
                .Select(r => r.ParentTransaction.Id);

            var notCanceledMoneyTransactions = session.QueryOver<T>()
                .Where(Restrictions.Eq(OrderIdProperty, order.Id))
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(canceledMoneyTransactions);

            return notCanceledMoneyTransactions;
        }

        /// <summary>
        /// Возвращает транзакции списания с баланса, которые не отменены.
        /// </summary>
        public IList<IPayFromBalanceTransaction> GetNotResetPayFromBalanceOrHoldMoneyTransactions(ISession session, Guest guest, Guid? certificateId, Guid orderId)
        {
            // At least one of guest and certificateId must be given, because every filter below
            // matches on guest or certificate.
            if (session == null) throw new ArgumentNullException("session");
            if (guest == null && !certificateId.HasValue)
                throw new ArgumentException("Both guest and certificate can't be null at the same time.");

            // Cancellations are matched by guest or certificate only, not by order. A cancel row
            // anywhere for the same holder still removes its parent from the order's list.
            var canceledMoneyTransactions = QueryOver.Of<Domain.BO.Transaction.CancelPayFromBalanceTransaction>()
                .Where(transaction => transaction.Guest == guest || transaction.CertificateId == certificateId)
                .Select(r => r.ParentTransaction.Id);

            var notCanceledMoneyTransactions = QueryOver.Of<PayFromBalanceTransaction>()
                .Where(transaction => transaction.Guest == guest || transaction.CertificateId == certificateId)
                .Where(Restrictions.Eq(OrderIdProperty, orderId))
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(canceledMoneyTransactions);

            // Unconfirmed pay rows for the same holder and order are loaded as they are. They have
            // no cancel counterpart and are always included.
            var payFromBalanceTransactions = session.QueryOver<PayFromBalanceTransactionUnconfirmed>()
                .Where(t => t.Guest == guest || t.CertificateId == certificateId)
                .Where(t => t.OrderId == orderId)
                .List();

            // Each part runs as its own query. The result holds confirmed, not-cancelled pay rows
            // first and then the unconfirmed ones.
            var result = notCanceledMoneyTransactions
                    .GetExecutableQueryOver(session)
                    .List<PayFromBalanceTransaction>()
                    .Cast<IPayFromBalanceTransaction>()
                    .Concat(payFromBalanceTransactions);

            //Экзамен показал, что могут быть проводки HoldMoneyTransaction без гостя,
            //так как есть возможность использовать только вирт.номер или список обычных купонов.
            if (guest != null)
            {
                // Hold rows and their cancellations are matched by guest alone, with no
                // certificate alternative.
                var canceledHoldMoneyTransactions = QueryOver.Of<Domain.BO.Transaction.CancelHoldMoneyTransaction>()
                .Where(transaction => transaction.Guest == guest)
                .Select(r => r.ParentTransaction.Id);

                var notCanceledHoldMoneyTransactions = QueryOver.Of<HoldMoneyTransaction>()
                    .Where(transaction => transaction.Guest == guest)
                    .Where(Restrictions.Eq(OrderIdProperty, orderId))
                    .WithSubquery
                    .WhereProperty(r => r.Id).NotIn(canceledHoldMoneyTransactions);

                var holdMoneyTransactions = session.QueryOver<HoldMoneyTransactionUnconfirmed>()
                    .Where(t => t.Guest == guest)
                    .Where(t => t.OrderId == orderId)
                    .List();

                result = result.Concat(notCanceledHoldMoneyTransactions
                    .GetExecutableQueryOver(session)
                    .List<HoldMoneyTransaction>()
                    .Cast<IPayFromBalanceTransaction>()
                    .Concat(holdMoneyTransactions));
            }

            // Materializes the concatenation. The order is confirmed pay, unconfirmed pay,
            // confirmed hold, unconfirmed hold.
            return result.ToList();
        }

        /// <summary>
        /// Возвращает транзакции списания с баланса, не отменённые и ещё не отпрваленные на сервер.
        /// </summary>
        public virtual IList<IPayFromBalanceTransaction> GetNotResetNotSentPayFromWalletTransactions(ISession session, Guest guest, Guid walletId)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (guest == null) throw new ArgumentNullException("guest");

            // Null alias marker for the joined transaction, used by the disjunction, the wallet
            // filter and the correlated cancel subqueries.
            Transaction transaction = null;

            // The cancel subqueries exclude pay rows cancelled by CancelPayFromBalanceTransaction
            // and hold rows cancelled by CancelHoldMoneyTransaction.
            var payFromBalanceTransactionsNotResetNotSentQuery = session.QueryOver<TransactionExchangeState>()
                .JoinAlias(tes => tes.Transaction, () => transaction)
                .Where(tes => tes.IsExported == false)
                .And(Restrictions.Disjunction()
                    .Add(() => transaction.GetType() == typeof(PayFromBalanceTransaction))
                    .Add(() => transaction.GetType() == typeof(HoldMoneyTransaction)))
                .And(() => transaction.Guest == guest)
                .And(() => ((MoneyWalletTransaction)transaction).Wallet.Id == walletId)
                .WithSubquery
                .WhereNotExists(QueryOver.Of<CancelPayFromBalanceTransaction>()
                    .Where(cancelTransaction => cancelTransaction.ParentTransaction.Id == transaction.Id)
                    .Select(x => 1))
                .WithSubquery
                .WhereNotExists(QueryOver.Of<CancelHoldMoneyTransaction>()
                    .Where(cancelTransaction => cancelTransaction.ParentTransaction.Id == transaction.Id)
                    .Select(x => 1))
                .List()
                .Select(tes => tes.Transaction);

            // Unconfirmed pay and hold rows are matched only by guest and wallet. No export-state
            // condition is applied to them.
            var payFromBalanceTransactionsUnconfirmedQuery = session.QueryOver<PayFromBalanceTransactionUnconfirmed>()
                .Where(t => t.Guest == guest)
                .Where(t => t.Wallet.Id == walletId)
                .List();

            var holdMoneyTransactionsUnconfirmedQuery= session.QueryOver<HoldMoneyTransactionUnconfirmed>()
                .Where(t => t.Guest == guest)
                .Where(t => t.Wallet.Id == walletId)
                .List();

            // Confirmed not-exported rows come first, followed by unconfirmed pay rows and then
            // unconfirmed hold rows.
            var payFromBalanceTransactions = payFromBalanceTransactionsNotResetNotSentQuery.Cast<IPayFromBalanceTransaction>()
                .Concat(payFromBalanceTransactionsUnconfirmedQuery).Concat(holdMoneyTransactionsUnconfirmedQuery);

            return payFromBalanceTransactions.ToList();
        }

        /// <summary>
        /// Builds a disjunction on the null alias that matches four exact transaction classes by
        /// GetType. Unlike the dtype list built further down, it does not include
        /// WelcomeBonusTransaction.
        /// </summary>
        static TransactionRepository()
        {
            Transaction transaction = null;

            WalletTransactionsCriteria = Restrictions
                .Disjunction()
                .Add(() => transaction.GetType() == typeof(PayFromBalanceTransaction))
                .Add(() => transaction.GetType() == typeof(CancelPayFromBalanceTransaction))
                .Add(() => transaction.GetType() == typeof(RefillWalletFromOrderTransaction))
                .Add(() => transaction.GetType() == typeof(CancelRefillWalletFromOrderTransaction));
        }

        /// <summary>
        /// Quoted discriminator list, computed once from the session's mappings and kept for the
        /// life of the process. It assumes every session shares those mappings.
        /// </summary>
        private static string walletTransactionsDtypesSqlString;

        private static string GetWalletTransactionsDtypesSqlString(ISession session)
        {
            // There is no lock here. Concurrent first calls may each compute the string, and the
            // last assignment is kept.
            if (walletTransactionsDtypesSqlString != null)
                return walletTransactionsDtypesSqlString;

            // These five classes define which rows the raw SQL templates count as wallet
            // transactions.
            var types = new[]
            {
                typeof(PayFromBalanceTransaction),
                typeof(CancelPayFromBalanceTransaction),
                typeof(RefillWalletFromOrderTransaction),
                typeof(CancelRefillWalletFromOrderTransaction),
                typeof(WelcomeBonusTransaction)
            };

            // Each discriminator value is wrapped in single quotes and the values are joined with
            // commas, so the result can go directly inside an SQL in (...) list.
            var dtypesSqlStr = String.Join(",",
                types.Select(subclass => "'" + HibernateUtil.GetDiscriminatorValue(session, subclass) + "'"));

            walletTransactionsDtypesSqlString = dtypesSqlStr;

            return dtypesSqlStr;
        }

        /// <summary>
        /// Placeholder {0} is a column name placed inside sum(t.{0}). Placeholder {1} is the quoted
        /// dtype list. For TokensCounting the text becomes sum(t.Count), a total of the Count
        /// column rather than SQL COUNT. coalesce turns an empty match into 0. A row counts when
        /// its exchange state is not exported or has a revision at or above :revision.
        /// </summary>
        private const string NotConfirmedWalletTransactionsSumSqlTemplate = @"
select coalesce(sum(t.{0}), 0) 
from [TransactionExchangeState] tes 
join [Transaction] t on tes.Id = t.Id
where (tes.Revision >= :revision or tes.IsExported = 0)
and t.GuestId = :guestId
and t.Wallet = :walletId
and t.dtype in ({1})";

        /// <summary>
        /// Takes one placeholder only, the dtype list. It always totals Sum and filters by
        /// certificate instead of guest and wallet.
        /// </summary>
        private const string NotConfirmedCertificateTransactionsSumSqlTemplate = @"
select coalesce(sum(t.Sum), 0)
from [TransactionExchangeState] tes
join [Transaction] t on tes.Id = t.Id
where (tes.Revision >= :revision or tes.IsExported = 0)
and t.CertificateId = :certificateId
and t.dtype in ({0})";

        /// <summary>
        /// Returns cached SQL when present. Otherwise it checks again inside the lock before
        /// building, so two threads racing on the same program type do not both call Add, which
        /// would throw on the duplicate key.
        /// </summary>
        private string GetNotSentWalletTransactionsSumSql(ISession session, ProgramType programType)
        {
            string sql;

            if (notSentBalanceTransactionsSumSql.TryGetValue(programType, out sql))
            {
                return sql;
            }

            lock (notSentBalanceTransactionsSumSql)
            {
                if (notSentBalanceTransactionsSumSql.TryGetValue(programType, out sql))
                {
                    return sql;
                }

                string operation;
                // Chooses the column to total. Discounting, Bonus and Certificate use Sum, and
                // TokensCounting uses Count. CustomDiscounting and unknown values throw, and
                // nothing is cached for them.
                switch (programType)
                {
                    case ProgramType.Discounting:
                    case ProgramType.Bonus:
                    case ProgramType.Certificate:
                        operation = "Sum";
                        break;
                    case ProgramType.TokensCounting:
                        operation = "Count";
                        break;
                    case ProgramType.CustomDiscounting:
                        throw new InvalidOperationException("Discount program cannot have wallet operations");
                    default:
                        throw new ArgumentOutOfRangeException("programType", programType, null);
                }

                string discriminatorsString = GetWalletTransactionsDtypesSqlString(session);

                // Certificate gets its own template, and the chosen operation is ignored there.
                // Every other type fills both placeholders of the wallet template.
                sql = programType == ProgramType.Certificate
                    ? string.Format(NotConfirmedCertificateTransactionsSumSqlTemplate, discriminatorsString)
                    : string.Format(NotConfirmedWalletTransactionsSumSqlTemplate, operation, discriminatorsString);

                notSentBalanceTransactionsSumSql.Add(programType, sql);
            }

            return sql;
        }

        public decimal GetNotSentWalletTransactionsSum(ISession session, Guest guest, Domain.BO.Wallet wallet)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (guest == null)
                throw new ArgumentNullException("guest");
            if (wallet == null)
                throw new ArgumentNullException("wallet");

            // The revision comes from the guest's user wallet. Exchange states at or above it,
            // plus unexported ones, count toward the total.
            var programType = wallet.Program.ProgramType;
            var revision = Repositories.UserWallet.GetRevision(session, guest, wallet.Id);

            // The named parameters set here must match the wallet template: revision, guestId and
            // walletId.
            var query = session.CreateSQLQuery(GetNotSentWalletTransactionsSumSql(session, programType))
                .SetInt64("revision", revision)
                .SetGuid("guestId", guest.Id)
                .SetGuid("walletId", wallet.Id);

            // Discounting and Bonus return the decimal total. TokensCounting is read as an Int32
            // and widened to decimal. Certificate wallets must go through
            // GetNotSentCertificateTransactionsSum.
            switch (programType)
            {
                case ProgramType.Discounting:
                case ProgramType.Bonus:
                    return Convert.ToDecimal(query.UniqueResult());
                case ProgramType.TokensCounting:
                    return Convert.ToInt32(query.UniqueResult());
                case ProgramType.Certificate:
                    throw new InvalidOperationException("Certificate program operations must use another method.");
                case ProgramType.CustomDiscounting:
                    throw new InvalidOperationException("Discount program cannot have wallet operations.");
                default:
                    throw new ArgumentOutOfRangeException("programType", programType, null);
            }
        }

        public decimal GetNotSentCertificateTransactionsSum(ISession session, Certificate certificate)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            // Uses the certificate template, with the revision taken from the certificate itself
            // and no guest or wallet parameters.
            var query = session.CreateSQLQuery(GetNotSentWalletTransactionsSumSql(session, ProgramType.Certificate))
                    .SetInt64("revision", certificate.Revision)
                    .SetGuid("certificateId", certificate.Id);

            return Convert.ToDecimal(query.UniqueResult());
        }

        public DateTimeOffset? GetNotSentLastCloseOrderDate(ISession session, Guest guest)
        {
            // Passing null for createdFrom scans every unexported, non-aborted close-order row of
            // the guest. The method returns null when there are none and otherwise the latest
            // CreatedOn.
            var transactions = GetNotResetNotSentCloseOrderTransactions(session, guest, null);

            if (transactions.IsNullOrEmpty())
            {
                return null;
            }
            return transactions.Max(t => t.CreatedOn);
        }

        public DateTimeOffset? GetNotSentFirstCloseOrderDate(ISession session, Guest guest)
        {
            // Same scan as the previous method, but it returns the earliest CreatedOn, or null
            // when nothing matches.
            var transactions = GetNotResetNotSentCloseOrderTransactions(session, guest, null);

            if (transactions.IsNullOrEmpty())
            {
                return null;
            }
            return transactions.Min(t => t.CreatedOn);
        }

        public IList<RefillWalletFromOrderTransaction> GetNotResetRefillWalletFromOrderTransactions(ISession session, Guest guest, Guid orderId)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (guest == null) throw new ArgumentNullException("guest");

            // Cancellations are matched by guest only, so a cancel row of this guest from any
            // order excludes its parent.
            var canceledRefillWalletFromOrderTransactions = QueryOver.Of<CancelRefillWalletFromOrderTransaction>()
                .Where(transaction => transaction.Guest == guest)
                .Select(r => r.ParentTransaction.Id);

            var notCanceledRefillWalletFromOrderTransactions = QueryOver.Of<RefillWalletFromOrderTransaction>()
                .Where(transaction => transaction.Guest == guest)
                .Where(Restrictions.Eq(OrderIdProperty, orderId))
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(canceledRefillWalletFromOrderTransactions);

            // The query is built detached and then bound to the session for execution.
            return notCanceledRefillWalletFromOrderTransactions
                .GetExecutableQueryOver(session)
                .List<RefillWalletFromOrderTransaction>();
        }

        /// <summary>
        /// Проверяет существует ли транзакция по заказу
        /// </summary>
        /// <typeparam name="TTransactionType">Тип транзакции</typeparam>
        /// <param name="session">Сессия</param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <returns>true - если транзакция найдена</returns>
        public bool CheckIfExistsByOrderId<TTransactionType>(ISession session, Guid orderId)
            where TTransactionType : Transaction
        {
            // Checks existence only and loads no entities. The answer depends solely on rows
            // mapped to TTransactionType having this order id.
            if (session == null) throw new ArgumentNullException("session");

            return session.QueryOver<TTransactionType>()
                .Where(Restrictions.Eq(OrderIdProperty, orderId))
                .AtLeastOneExists();
        }

        public IList<Transaction> GetNotExported(ISession session, int count)
        {
            Transaction transaction = null;

            // This correlated subquery is satisfied whenever the outer transaction's OrderId is
            // non-null, because that transaction matches itself. Together with the guest and
            // certificate check, the filter keeps rows that have an order, a guest or a
            // certificate.
            var innerGuestCheck = QueryOver.Of<Transaction>()
                .Where(t => t.OrderId != null)
                .And(t => t.OrderId == transaction.OrderId)
                .Select(r => r.OrderId);

            // Unexported rows are returned oldest first by AutoId and capped at count. Callers
            // pass int.MaxValue when they want all of them.
            return session.QueryOver<TransactionExchangeState>()
                .JoinAlias(s => s.Transaction, () => transaction)
                .Where(s => s.IsExported == false)
                .Where(
                    Restrictions.Disjunction()
                    .Add(Subqueries.WhereExists(innerGuestCheck))
                    .Add(() => transaction.Guest != null || transaction.CertificateId != null)
                )
                .OrderBy(() => transaction.AutoId).Asc
                .Take(count)
                .List()
                .Select(s => s.Transaction)
                .ToList();
        }

        private static string BuildPropertyAccess<T>(Expression<Func<T>> alias, string propertyName)
        {
            return ExpressionProcessor.FindMemberExpression(alias.Body) + "." + propertyName;
        }

        /// <summary>
        /// Возвращает сумму (количество) транзакций по списанию денег
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="orderId">Заказ</param>
        /// <param name="programType">Тип программы</param>
        /// <param name="walletId">Идентификатор кошелька</param>
        /// <param name="includeHoldSum">Включить в сумму холдированные транзакции</param>
        /// <param name="holdSum">Холдированная сумма</param>
        /// <returns>Значение в зависимости от типа</returns>
        public decimal GetPayFromWalletTransactionsSumOrCount(ISession session, Guid orderId,
            ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum)
        {
            // Only the order is required. The program type and the wallet each narrow the
            // confirmed and unconfirmed queries in the same way, and cancelled confirmed rows are
            // removed by parent id within the order.
            if (session == null) throw new ArgumentNullException("session");

            var canceledTransactions = QueryOver.Of<CancelPayFromBalanceTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .Select(r => r.ParentTransaction.Id);

            var notCanceledMoneyTransactions = QueryOver.Of<PayFromBalanceTransaction>()
                .Where(transaction => transaction.OrderId == orderId);

            var unconfirmedTransactions = session.QueryOver<PayFromBalanceTransactionUnconfirmed>()
                .Where(transaction => transaction.OrderId == orderId);

            // Null alias markers for the joined wallet and program. Each query keeps its own alias
            // scope, so reusing them for both queries is allowed.
            Wallet wallet = null;
            Program program = null;

            if (programType != null)
            {
                // The joins through Wallet and Program are added only when a program type is
                // given. Without one, rows from every program are totalled together.
                notCanceledMoneyTransactions = notCanceledMoneyTransactions
                .JoinAlias(transaction => transaction.Wallet, () => wallet)
                .JoinAlias(() => wallet.Program, () => program)
                    .Where(_ => program.ProgramType == programType.Value);

                unconfirmedTransactions = unconfirmedTransactions
                    .JoinAlias(transaction => transaction.Wallet, () => wallet)
                    .JoinAlias(() => wallet.Program, () => program)
                        .Where(_ => program.ProgramType == programType.Value);
            }

            if (walletId != null)
            {
                notCanceledMoneyTransactions = notCanceledMoneyTransactions
                    .Where(t => t.Wallet.Id == walletId);

                unconfirmedTransactions = unconfirmedTransactions
                    .Where(t => t.Wallet.Id == walletId);
            }

            // The cancel exclusion is applied after the optional filters. It matches only
            // cancellations recorded for the same order.
            notCanceledMoneyTransactions = notCanceledMoneyTransactions
                .WithSubquery
                .WhereProperty(r => r.Id)
                .NotIn(canceledTransactions);

            // The out parameter must be set on every path. It stays 0 unless includeHoldSum is
            // true.
            holdSum = 0;

            // For TokensCounting the Count columns are totalled as integers. Otherwise the Sum
            // columns are totalled as decimals, and a null programType also takes the Sum branch.
            // Example: confirmed rows of 100 and 30 where the 30 row is cancelled, plus an
            // unconfirmed row of 20, give 100 + 20 = 120.
            var processedSum = programType != null && programType.Value == ProgramType.TokensCounting 
                ? notCanceledMoneyTransactions.GetExecutableQueryOver(session)
                    .Select(Projections.Sum<PayFromBalanceTransaction>(t => t.Count))
                    .SingleOrDefault<int>()
                        + unconfirmedTransactions
                            .Select(Projections.Sum<PayFromBalanceTransactionUnconfirmed>(t => t.Count))
                            .SingleOrDefault<int>()
                                : notCanceledMoneyTransactions.GetExecutableQueryOver(session)
                                    .Select(Projections.Sum<PayFromBalanceTransaction>(t => t.Sum))
                                    .SingleOrDefault<decimal>()
                                        + unconfirmedTransactions
                                            .Select(Projections.Sum<PayFromBalanceTransactionUnconfirmed>(t => t.Sum))
                                            .SingleOrDefault<decimal>();

            // The hold total goes only into holdSum. It is never added to the returned value.
            if (!includeHoldSum)
                return processedSum;
            else
                holdSum = GetHoldMoneyTransactionsSumOrCount(session, orderId, programType, walletId);

            return processedSum;
        }

        /// <summary>
        /// Возвращает <see cref="HoldMoneyTransaction"/> заказа <paramref name="orderId"/>, не отменённые.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="programType">Тип программы</param>
        /// <param name="walletId"></param>
        /// <returns>Холдированная сумма, не отменённая.</returns>
        private static decimal GetHoldMoneyTransactionsSumOrCount(ISession session, Guid orderId,
            ProgramType? programType, Guid? walletId)
        {
            // Mirrors the pay-from-wallet total for hold transactions, using
            // CancelHoldMoneyTransaction to exclude cancelled holds of the order.
            var canceledTransactions = QueryOver.Of<CancelHoldMoneyTransaction>()
                .Where(transaction => transaction.OrderId == orderId)
                .Select(r => r.ParentTransaction.Id);

            var notCanceledMoneyTransactions = QueryOver.Of<HoldMoneyTransaction>()
                .Where(transaction => transaction.OrderId == orderId);

            var unconfirmedTransactions = session.QueryOver<HoldMoneyTransactionUnconfirmed>()
                .Where(transaction => transaction.OrderId == orderId);

            Wallet wallet = null;
            Program program = null;

            if (programType != null)
            {
                notCanceledMoneyTransactions = notCanceledMoneyTransactions
                    .JoinAlias(transaction => transaction.Wallet, () => wallet)
                    .JoinAlias(() => wallet.Program, () => program)
                    .Where(_ => program.ProgramType == programType.Value);

                unconfirmedTransactions = unconfirmedTransactions
                    .JoinAlias(transaction => transaction.Wallet, () => wallet)
                    .JoinAlias(() => wallet.Program, () => program)
                    .Where(_ => program.ProgramType == programType.Value);
            }

            if (walletId != null)
            {
                notCanceledMoneyTransactions = notCanceledMoneyTransactions
                    .Where(t => t.Wallet.Id == walletId);

                unconfirmedTransactions = unconfirmedTransactions
                    .Where(t => t.Wallet.Id == walletId);
            }

            notCanceledMoneyTransactions = notCanceledMoneyTransactions
                .WithSubquery
                .WhereProperty(r => r.Id).NotIn(canceledTransactions);

            // A null programType compares unequal to TokensCounting, so it totals Sum. The
            // confirmed and unconfirmed totals are added together.
            return programType == ProgramType.TokensCounting
                ? notCanceledMoneyTransactions.GetExecutableQueryOver(session)
                    .Select(Projections.Sum<HoldMoneyTransaction>(t => t.Count))
                    .SingleOrDefault<int>()
                        + unconfirmedTransactions
                            .Select(Projections.Sum<HoldMoneyTransactionUnconfirmed>(t => t.Count))
                            .SingleOrDefault<int>()
                                : notCanceledMoneyTransactions.GetExecutableQueryOver(session)
                                    .Select(Projections.Sum<HoldMoneyTransaction>(t => t.Sum))
                                    .SingleOrDefault<decimal>()
                                        + unconfirmedTransactions
                                            .Select(Projections.Sum<HoldMoneyTransactionUnconfirmed>(t => t.Sum))
                                            .SingleOrDefault<decimal>();
        }

        /// <summary>
        /// Подтверждает транзакции заказа
        /// </summary>
        /// <param name="session">Сеанс</param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="guest">Гость</param>
        /// <returns>Количество сручных купонов</returns>
        public int ConfirmTransactions(ISession session, Guid orderId, Guest guest)
        {
            //Подтверждаем транзакции
            IList<TransactionUnconfirmed> unconfirmedTransactions = session.QueryOver<TransactionUnconfirmed>()
                .Where(t => t.OrderId == orderId).List();
            // With no unconfirmed rows for the order, nothing is added or deleted and 0 is
            // returned.
            if (unconfirmedTransactions.Count > 0)
            {
                // Each unconfirmed row produces its confirmed counterpart through GetConfirmed
                // with the given guest. They are added through the base repository Add.
                var confirmed = unconfirmedTransactions.Select(ut => ut.GetConfirmed(guest));
                confirmed.ForEach(t => base.Add(session, t));
                // Deletes every unconfirmed row of the order, including pay, hold, SMS and push
                // rows, after the confirmed copies have been added.
                ClearUnconfirmedTransactions(session, orderId, true);
                // The returned number counts the confirmed transactions that are
                // DiscountSumTransaction.
                return confirmed.Count(c => c is DiscountSumTransaction);
            }
            return 0;
        }

        /// <summary>
        /// Удаляет все неподтверждённые транзакции заказа
        /// </summary>
        /// <param name="session">Сеанс</param>
        /// <param name="orderId">Идентификатор заказа</param>
        /// <param name="deletePayFromBalanceTransactions">Удалить транзакции списания со счета</param>
        public void ClearUnconfirmedTransactions(ISession session, Guid orderId, bool deletePayFromBalanceTransactions)
        {
            // A raw SQL delete on the TransactionUnconfirmed table, executed directly rather than
            // through entity removal. The order id is a bound parameter.
            var query = new StringBuilder("DELETE FROM TransactionUnconfirmed WHERE OrderId = :orderId");
            // When pay rows are to be kept, the discriminators of the unconfirmed pay, hold, SMS
            // and push classes are excluded. Only the other unconfirmed kinds of the order are
            // deleted.
            if (!deletePayFromBalanceTransactions)
            {
                query.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(PayFromBalanceTransactionUnconfirmed)) + "'");
                query.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(HoldMoneyTransactionUnconfirmed)) + "'");
                query.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(SendSmsTransactionUnconfirmed)) + "'");
                query.Append(" and dtype != '" + HibernateUtil.GetDiscriminatorValue(session, typeof(SendPushTransactionUnconfirmed)) + "'");
            }
            session.CreateSQLQuery(query.ToString()).SetGuid("orderId", orderId).ExecuteUpdate();
        }

        public void ResetTransaction(ISession session, IPayFromBalanceTransaction payFromBalanceTransaction)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (payFromBalanceTransaction == null) throw new ArgumentNullException("payFromBalanceTransaction");

            // Dispatches on the runtime class. Confirmed pay and hold rows get a new cancel
            // transaction that leaves the original in place. Unconfirmed pay and hold rows are
            // deleted outright, and any other implementation throws NotSupportedException.
            switch (payFromBalanceTransaction)
            {
                case PayFromBalanceTransaction transaction:
                    {
                        decimal? balanceAfter = null;
                        // For a wallet payment, balanceAfter is the accurate balance of the
                        // guest's non-deleted user wallet. It stays null when no such wallet
                        // exists. It is read before the cancel row is added.
                        if (!transaction.CertificateId.HasValue)
                        {
                            UserWallet userWallet = Repositories.UserWallet.GetNotDeleted(
                            session,
                            transaction.Guest,
                            transaction.Wallet.Id);

                            if (userWallet != null)
                            {
                                balanceAfter = Repositories.UserWallet.GetAccurateBalance(session, userWallet);
                            }
                        }
                        else
                        {
                            Certificate certificate = Repositories.Certificate.GetById(session, transaction.CertificateId.Value);
                            // For a certificate payment, balanceAfter is the stored balance plus
                            // the total of its not-sent certificate transactions. For example, a
                            // balance of 500 with a not-sent total of -120 gives 380.
                            balanceAfter = certificate.Balance + GetNotSentCertificateTransactionsSum(session, certificate);
                        }
                        CancelPayFromBalanceTransaction cancelTransaction = new CancelPayFromBalanceTransaction(
                            transaction,
                            balanceAfter,
                            SystemTime.Now);
                        Repositories.Transaction.Add(session, cancelTransaction);
                        break;
                    }
                case HoldMoneyTransaction transaction:
                    {
                        // A hold cancellation carries no balance, only the parent transaction and
                        // the current time.
                        CancelHoldMoneyTransaction cancelTransaction = new CancelHoldMoneyTransaction(
                            transaction,
                            SystemTime.Now);
                        Repositories.Transaction.Add(session, cancelTransaction);
                        break;
                    }
                case PayFromBalanceTransactionUnconfirmed transaction:
                    Repositories.Transaction.Remove(session, transaction);
                    break;
                case HoldMoneyTransactionUnconfirmed transaction:
                    Repositories.Transaction.Remove(session, transaction);
                    break;
                default:
                    throw new NotSupportedException(string.Format("Transaction of type {0} cannot be reset.", payFromBalanceTransaction.GetType()));
            }
        }

        public void ResetTransaction(ISession session, RefillWalletFromOrderTransaction transaction)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (transaction == null) throw new ArgumentNullException("transaction");

            // Both checks here and in the private method guard the same arguments, so the public
            // entry point fails before any repository work starts.
            ResetRefillWalletFromOrderTransaction(session, transaction);
        }

        public void RecreateDeletedOrdersForNotSentTransactions(ISession session)
        {
            // Distinct order ids of every unexported transaction that has an order. int.MaxValue
            // removes any practical cap on the count.
            var notExportedTransactionsWithOrders = Repositories.Transaction.GetNotExported(session, int.MaxValue)
                .Where(t => t.OrderId != null)
                .Select(t => t.OrderId.Value)
                .Distinct()
                .ToList();

            var now = SystemTime.Now;

            var undeletedCount = 0;

            Log.Debug(string.Format("Total amount orders to process = {0}", notExportedTransactionsWithOrders.Count()));
            foreach (var orderId in notExportedTransactionsWithOrders)
            {
                // Orders that still exist are skipped, so only missing orders are rebuilt.
                if (Repositories.Order.TryGetById(orderId) != null) continue;

                Log.Warn(string.Format("Try restore order {0}...", orderId));

                // Sorted newest first, so each FirstOrDefault below picks the latest transaction
                // of its type.
                var transactions = Repositories.Transaction.GetAllByOrderId(session, orderId)
                    .OrderByDescending(c => c.CreatedOn)
                    .ToList();

                var closeTransaction = transactions.OfType<CloseOrderTransaction>().FirstOrDefault();
                var couponActivationTransaction = transactions.OfType<CouponActivationTransaction>().FirstOrDefault();
                var certificateActivationTransaction = transactions.OfType<CouponActivationTransaction>().FirstOrDefault();

                // Without a close transaction the order sum is 0. The open time becomes now and
                // the close time stays null.
                var orderSum = closeTransaction?.Sum ?? 0;

                // All three sum fields get the same close sum, so the rebuilt order shows no
                // discount. The guest comes from the close transaction and the coupon from the
                // latest coupon activation.
                var order = new PosOrder
                {
                    Id = orderId,
                    OpenTime = closeTransaction?.CreatedOn ?? now,
                    CloseTime = closeTransaction?.CreatedOn,
                    CouponId = couponActivationTransaction?.Coupon.Id,
                    GuestId = closeTransaction?.Guest?.Id,
                    CertificateId = certificateActivationTransaction?.CertificateId,
                    Sum = orderSum,
                    SumAfterDiscount = orderSum,
                    SumAfterAllDiscounts = orderSum
                };

                Repositories.Order.Add(order);

                undeletedCount++;
            }

            // A summary is logged only when at least one order was rebuilt.
            if (undeletedCount > 0)
            {
                Log.Warn(string.Format("{0} orders were restored.", undeletedCount));
            }
        }

        /// <summary>
        /// Writes a CancelRefillWalletFromOrderTransaction whose balanceAfter is the accurate
        /// balance of the guest's non-deleted user wallet, or null when that wallet is missing. The
        /// balance is read before the cancel row is added.
        /// </summary>
        private void ResetRefillWalletFromOrderTransaction(ISession session, RefillWalletFromOrderTransaction inputTransaction)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (inputTransaction == null) throw new ArgumentNullException("inputTransaction");

            UserWallet userWallet = Repositories.UserWallet.GetNotDeleted(
                session,
                inputTransaction.Guest,
                inputTransaction.Wallet.Id);

            decimal? balanceAfter = null;

            if (userWallet != null)
            {
                balanceAfter = Repositories.UserWallet.GetAccurateBalance(session, userWallet);
            }

            CancelRefillWalletFromOrderTransaction cancelTransaction = new CancelRefillWalletFromOrderTransaction(
                inputTransaction,
                balanceAfter,
                SystemTime.Now);

            Repositories.Transaction.Add(session, cancelTransaction);
        }
    }
}
