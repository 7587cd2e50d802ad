/*
 * Wallet balance entry tied to a login entry and specific login info, carrying the revision,
 * identifiers and deletion flag its implemented interfaces expose.
 */
using System;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    public class UserWalletBalanceInfo : IMainToPosSyncedEntity, IRevision, ISpecificLoginInfoLinkedEntity
    {
        public long Revision { get; set; }

        public Guid Id { get; set; }

        public Guid WalletId { get; set; }

        public decimal Balance { get; set; }

        public Guid LoginEntryId { get; set; }

        public Guid SpecificLoginInfoId { get; set; }

        public virtual bool IsDeleted { get; set; }
    }
}
