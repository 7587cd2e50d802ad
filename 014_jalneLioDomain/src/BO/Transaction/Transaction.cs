/*
 * Base type for every transaction. It stores the company, creation time, order link, login info,
 * campaign, counters and terminal group shared by all subtypes. Each subtype names itself through
 * TransactionType, which export writes to the "dtype" column as the discriminator. The Order
 * setter keeps OrderId in step with the order, but subtypes that override Order lose that sync.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Абстрактная транзакция.
    /// </summary>
    [CompanyExportAggregateClass]
    public abstract class Transaction : BaseRevisionEntity, ITransaction
    {
        public virtual DateTimeOffset CreatedOn { get; set; }

        /// <summary>
        /// Creation time defaults to the current time even when no other state is set.
        /// </summary>
        protected Transaction()
        {
            CreatedOn = SystemTime.NowOffset;
        }

        protected Transaction(Company company, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
        {
            Company = company;
            // CompanyId is copied from company.Id, so company must be non-null.
            CompanyId = company.Id;
            // A null createdOn falls back to the current time.
            CreatedOn = createdOn ?? SystemTime.NowOffset;
            TerminalGroupId = terminalGroupId;
        }

        [CompanyExportDiscriminator]
        [CompanyExportDbColumnName("dtype")]
        public abstract TransactionType TransactionType { get; }

        private JalneLioOrder order;
        public virtual JalneLioOrder Order
        {
            get { return order; }
            // Setting null clears OrderId too.
            set
            {
                order = value;
                OrderId = value?.Id; 
            }
        }

        /// <summary>
        /// Only this class and its subtypes can set this, normally through the Order setter.
        /// </summary>
        public virtual Guid? OrderId { get; protected set; }
        public virtual string LoyaltyProgramCode { get; set; }

        public virtual string Description { get; set; }

        public virtual string Source { get; set; }
        public virtual SpecificLoginInfo SpecificLoginInfo { get; set; }
        public virtual Guid? SpecificLoginInfoId => SpecificLoginInfo?.Id;

        public virtual Company Company { get; protected set; }
        public virtual short CompanyId { get; protected set; }

        public virtual AffectedCounters AffectedCounters { get; set; }

        public virtual Guid? MarketingCampaignId { get; set; }

        public virtual Guid? ActionId { get; set; }

        public virtual bool IsIgnored { get; set; }
        public virtual Guid? TerminalGroupId { get; set; }
    }
}
