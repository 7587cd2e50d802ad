/*
 * Internal cache contract: evict one order's entries or clear everything.
 */
using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common
{
    internal interface IOrderDependentCache
    {
        void Remove(IOrderDependentPosCacheRequest request);

        void Reset();
    }
}
