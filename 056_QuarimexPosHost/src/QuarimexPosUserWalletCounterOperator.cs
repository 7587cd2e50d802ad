/*
 * Supplies the user wallet counter repository to the shared counter logic. Only decimal counters
 * are supported, and any other value type throws NotSupportedException.
 */
using System;
using LoyaltyProgramEngine.Context.Counter;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using NHibernate;

namespace Quarimex.Pos.Host
{
    internal sealed class QuarimexPosUserWalletCounterOperator : QuarimexPosCounterOperator<UserWallet>
    {
        public QuarimexPosUserWalletCounterOperator(ISession session) : base(session)
        {
        }

        protected override ICounterRepository<TValue, UserWallet> GetRepository<TValue>()
        {
            if (typeof(TValue) == typeof(decimal))
            {
                // Casting through object lets the decimal repository be returned as the generic
                // interface once TValue is known to be decimal.
                return (ICounterRepository<TValue, UserWallet>)(object)Domain.Repositories.UserWalletCounterNum;
            }
            throw new NotSupportedException(string.Format("Not supported type {0}, for counter repository.", typeof(TValue).FullName));
        }
    }
}
