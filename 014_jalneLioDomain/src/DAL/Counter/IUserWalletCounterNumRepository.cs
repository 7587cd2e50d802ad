/*
 * Specializes the counter repository for decimal counters whose parent is a UserWallet. It adds
 * company sync of wallet counters in their POS form, a max-revision getter, and reads and removals
 * per company or wallet.
 */
using System.Collections.Generic;
using System;

using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;

using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
    public interface IUserWalletCounterNumRepository : ICounterRepository<decimal, UserWallet>,
        ICompanySyncRepository<UserWalletCounterForPos, BatchedEntitiesInfo>, IMaxRevisionGetter
    {
        ICollection<UserWalletCounterNum> GetByCompany(ISession session, short companyId);
        /// <summary>
        /// Narrows the company read to the given set of wallet ids.
        /// </summary>
        ICollection<UserWalletCounterNum> GetByCompany(ISession session, short companyId, ISet<Guid> userWalletIds);
        ICollection<UserWalletCounterNum> GetByRevision(ISession session, long revision, short companyId);
        /// <summary>
        /// Removal returns an int. This overload takes one wallet id, and the next one takes a
        /// collection of them.
        /// </summary>
        int RemoveForUserWallet(ISession session, Guid userWalletId);
        int RemoveForUserWallets(ISession session, ICollection<Guid> userWalletIds);

        bool DoesCompanyHaveNonEmptyCounter(ISession session, short companyId);
    }
}
