/*
 * Discount-operation processor that ignores the operations it is given and instead asks the
 * transaction repository to clear the order's unconfirmed transactions, passing the
 * deletePayFromBalanceTransactions flag through unchanged.
 */
using LoyaltyProgramEngine.Operations;
using NHibernate;
using System.Collections.Generic;
using Quarimex.Pos.Domain.BO;

namespace midaRex.Pos.Common.Loyalty;

/// <inheritdoc />
internal class ClearUnconfirmedDiscountOperationProcessor : IDiscountOperationProcessor
{
    private readonly ISession session;

    public ClearUnconfirmedDiscountOperationProcessor(ISession session)
    {
        this.session = session;
    }

    /// <inheritdoc />
    public void ProcessOperations(PosOrder order, List<BaseOperation> operations, bool deletePayFromBalanceTransactions)
    {
        Quarimex.Pos.Domain.Repositories.Transaction.ClearUnconfirmedTransactions(session, order.Id, deletePayFromBalanceTransactions);
    }
}
