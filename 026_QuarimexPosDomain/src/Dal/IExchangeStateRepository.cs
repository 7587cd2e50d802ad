/*
 * Exchange progress records looked up by concrete type; the new() constraint lets an
 * implementation build a missing T itself.
 */
using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO.ExchangeState;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IExchangeStateRepository : IRepository<ExchangeState>, IReadonlyRepository<ExchangeState>
    {
        T GetOrCreateTwoWayExchangeState<T>(ISession session) where T : TwoWayExchangeState, new();

        T GetOrCreateExchangeState<T>(ISession session) where T : ExchangeState, new();
    }
}
