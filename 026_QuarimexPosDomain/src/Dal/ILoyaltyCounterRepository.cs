using System;
using System.Collections.Generic;

using NHibernate;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Values of guest loyalty counters, one value per guest and counter id.
    /// </summary>
    public interface ILoyaltyCounterRepository<TValue>
    {
        TValue GetCounterValue(ISession session, Guid parentId, Guid counterId);

        void CreateOrUpdateCounterValue(ISession session, Guid guestId, Guid counterId, TValue newValue);

        void CreateOrUpdate(ISession session, Guid guestId, IReadOnlyDictionary<Guid, TValue> newValues);
    }
}
