/*
 * Supplies guest counter values to the base counter operator by mapping the decimal value type to
 * the guest numeric counter repository.
 */
using System;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using NHibernate;

namespace midaRex.Pos.Common.LoyaltyOperators
{
    internal sealed class QuarimexPosGuestCounterOperator : QuarimexPosCounterOperator<Guest>
    {
        public QuarimexPosGuestCounterOperator(ISession session) : base(session)
        {
        }

        protected override ICounterRepository<TValue, Guest> GetRepository<TValue>()
        {
            // Decimal is the only value type supported. The double cast through object lets the
            // concrete repository satisfy the generic return type. Any other type throws.
            if (typeof(TValue) == typeof(decimal))
            {
                return (ICounterRepository<TValue, Guest>)(object)Repositories.GuestCounterNum;
            }

            throw new NotSupportedException("Not supported type " + typeof(TValue).FullName + ", for counter repository.");
        }
    }
}
