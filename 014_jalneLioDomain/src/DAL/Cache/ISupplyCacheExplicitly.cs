/*
 * Lets a caller explicitly hand a cache a set of Guid ids.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Domain.DAL.Cache
{
    public interface ISupplyCacheExplicitly
    {
        void SupplyCache(IEnumerable<Guid> id);
    }
}
