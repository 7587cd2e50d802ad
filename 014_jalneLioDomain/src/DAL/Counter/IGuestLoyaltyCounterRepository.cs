using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;

using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
    /// <summary>
    /// Loyalty counters per guest, addressed by a counter id rather than by metric and period.
    /// </summary>
    public interface IGuestLoyaltyCounterRepository : IMergedToNetworkRepository<GuestLoyaltyCounter>,
      ICompanySyncRepository<GuestLoyaltyCounter, BatchedEntitiesInfo>, IMaxRevisionGetter
    {
        decimal GetCounterValue(ISession session, SpecificLoginInfo parentEntity, LoyaltyCounter counter);
        decimal GetCounterValue(ISession session, Guid specificLoginInfoId, Guid counterId);

        /// <summary>
        /// diffs maps a counter id to the amount applied to that counter for one guest.
        /// </summary>
        void CreateOrUpdate(ISession session, Guid specificLoginInfoId, IDictionary<Guid, decimal> diffs);
        /// <summary>
        /// Only the counters in counterIds are resent, not every counter of the guest.
        /// </summary>
        void ResendToPos(ISession session, Guid specificLoginInfoId, ICollection<Guid> counterIds);

        ICollection<GuestLoyaltyCounter> GetByCompany(ISession session, ICompany company);
        ICollection<GuestLoyaltyCounter> GetByCompany(ISession session, ICompany company, ISet<Guid> specificLoginIds);
        ICollection<GuestLoyaltyCounter> GetByRevision(ISession session, long revision, ICompany company);
        ICollection<GuestLoyaltyCounter> GetBySpecificLoginInfo(ISession session, SpecificLoginInfo sli, ICompany company);
        ICollection<GuestLoyaltyCounter> GetBySpecificLoginInfo(ISession session, Guid sliId);
        ICollection<GuestLoyaltyCounter> GetBySpecificLogins(ISession session, ICollection<Guid> sliIds);

        bool DoesCompanyHaveNonEmptyCounter(ISession session, short companyId);

        /// <summary>
        /// Объединить счетчики гостей, например, после объединения гостя.
        /// Предполагается, что у обоих гостей одинаковые счетчики (по логике, field, program, network).
        /// Значения и дата последнего обновления объединяются так, чтобы итоговый счетчик соответствовал правилу ""лучших"". 
        /// Например, значение MAX, дата получения - по более поздней дате последнего обновления.
        /// По итогу, "основной" гость (guestBO) будет иметь объединенные значения счетчиков для своей программы лояльности, 
        /// а "объединенный" гость (<see cref="tGuestCounter"/>) будет ссылаться на основного гостя, при этом данные его счетчиков будут удалены.
        /// </summary>
        void MergeCounters(ISession session, SpecificLoginInfo toDelete, SpecificLoginInfo mergeTarget);

        /// <summary>
        /// The single-guest overload takes a company-linked wrapper, while the list overload passes
        /// companyId separately.
        /// </summary>
        void ResetValuesForSpecificLogin(
            ISession session, CompanyLinked<ISpecificLoginInfoLinkedEntity> guest);
        void ResetValuesForSpecificLogins(ISession session, short companyId, ICollection<Guid> sliIds);
    }
}
