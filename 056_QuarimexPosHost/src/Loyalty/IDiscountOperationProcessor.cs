/*
 * Contract for applying engine operations to a point-of-sale order, with a
 * deletePayFromBalanceTransactions flag whose effect is left to each implementation.
 */
using System.Collections.Generic;
using Quarimex.Pos.Domain.BO;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Operations;
using NHibernate;

namespace Quarimex.Pos.Host.Loyalty
{
    public interface IDiscountOperationProcessor
    {
        void ProcessOperations(PosOrder order, List<BaseOperation> operations, bool deletePayFromBalanceTransactions);
    }
}
