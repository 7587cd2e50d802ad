/*
 * Records the sum of the customer's current order against a login entry. It also reports itself to
 * the counters interface with neither a wallet nor a count. The company comes from the login info,
 * so that argument must be non-null.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция установки суммы текущего заказа.
    /// </summary>
    public class SetCurrentOrderSumTransaction: MoneyTransaction, IAffectCountersTransactionInfo
    {
        protected SetCurrentOrderSumTransaction() { }

        /// <summary>
        /// The login entry is stored without a check.
        /// </summary>
        public SetCurrentOrderSumTransaction(SpecificLoginInfo specificLoginInfo, DaldeZaLoginEntry daldeZaLoginEntry, decimal sum, Guid? terminalGroupId = null) 
            : base(specificLoginInfo.Company, sum, terminalGroupId)
        {
            SpecificLoginInfo = specificLoginInfo;
            DaldeZaLoginEntry = daldeZaLoginEntry;
        }

        public override TransactionType TransactionType => TransactionType.SetCurrentOrderSum;

        public virtual DaldeZaLoginEntry DaldeZaLoginEntry { get; set; }

        /// <summary>
        /// Throws when DaldeZaLoginEntry is null.
        /// </summary>
        public virtual Guid DaldeZaLoginEntryId => DaldeZaLoginEntry.Id;

        /// <summary>
        /// Both explicit interface members return null, so counter code sees no wallet and no count
        /// for this transaction; both are excluded from company export.
        /// </summary>
        [CompanyExportIgnore]
        Guid? IAffectCountersTransactionInfo.WalletId => default;
        [CompanyExportIgnore]
        int? IAffectCountersTransactionInfo.Count => default;
    }
}
