/*
 * Reads a guest's loyalty counter value by guest id and counter id from the repository, within the
 * session it was built with.
 */
using System;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;
using Quarimex.Pos.Domain;

namespace midaRex.Pos.Common.LoyaltyOperators
{
    internal sealed class QuarimexPosGuestLoyaltyCounterOperator : ICounterOperator<Guid, decimal>
    {
        private readonly ISession session;

        public QuarimexPosGuestLoyaltyCounterOperator(ISession session)
        {
            this.session = session;
        }

        /// <summary>
        /// The period argument is not used; the value depends only on the guest and the counter.
        /// </summary>
        public decimal GetCounterValue(Guid parentEntityId, Guid counterId, CounterPeriod period)
        {
            return Repositories.GuestLoyaltyCounterRepository.GetCounterValue(session, parentEntityId, counterId);
        }
    }
}
