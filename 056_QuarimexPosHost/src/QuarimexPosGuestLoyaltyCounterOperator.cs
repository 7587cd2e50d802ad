/*
 * Answers the engine's loyalty counter queries, where the counter is named by its Guid, by reading
 * the guest's stored value and converting it to the requested type.
 */
using System;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;

namespace Quarimex.Pos.Host
{
    internal sealed class QuarimexPosGuestLoyaltyCounterOperator : ICounterOperator<Guid>
    {
        private readonly ISession session;

        public QuarimexPosGuestLoyaltyCounterOperator(ISession session)
        {
            this.session = session;
        }

        public TValue GetCounterValue<TValue>(Guid parentEntityId, Guid counterId, CounterPeriod period)
        {
            // The period is not passed to the repository, so every period reads the same stored
            // value.
            var guestCounter = Domain.Repositories.GuestLoyaltyCounterRepository.GetCounterValue(session, parentEntityId, counterId);

            return (TValue)Convert.ChangeType(guestCounter, typeof(TValue));
        }
    }
}
