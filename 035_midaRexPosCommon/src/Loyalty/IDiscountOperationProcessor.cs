/*
 * Applies loyalty-engine operations to a POS order; a flag chooses whether pay-from-balance
 * transactions get deleted.
 */
using Quarimex.Pos.Domain.BO;
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;
namespace midaRex.Pos.Common.Loyalty
{
    public interface IDiscountOperationProcessor
    {
        void ProcessOperations(PosOrder order, List<BaseOperation> operations, bool deletePayFromBalanceTransactions);
    }
}
