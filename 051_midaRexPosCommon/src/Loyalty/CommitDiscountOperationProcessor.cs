/*
 * Commits loyalty discounts for an order within the supplied NHibernate session. ProcessOperations
 * first loads the guest record, when a guest was given, and tries to confirm transactions already
 * stored for the order. Only when nothing was confirmed does it add one DiscountSumTransaction for
 * each IDiscountOperation, taken in ascending MarketingCampaignId order; other operation types are
 * skipped by OfType.
 */
using LoyaltyProgramEngine.Operations;
using NHibernate;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using jalneLio.Common;

namespace midaRex.Pos.Common.Loyalty;

/// <inheritdoc />
internal class CommitDiscountOperationProcessor : IDiscountOperationProcessor
{
    private readonly ISession session;

    private readonly LoyaltyProgramEngine.Context.Guest guest;

    public CommitDiscountOperationProcessor(ISession session, LoyaltyProgramEngine.Context.Guest guest)
    {
        this.session = session;
        this.guest = guest;
    }

    /// <inheritdoc />
    public void ProcessOperations(PosOrder order, List<BaseOperation> operations, bool deletePayFromBalanceTransactions)
    {
        // With no guest, guestBo stays null and is passed as null both to ConfirmTransactions and
        // to every new transaction.
        var guestBo = (guest == null) ? null : Quarimex.Pos.Domain.Repositories.Guest.GetById(session, guest.Id);
        // A positive count means earlier transactions for this order were confirmed, so the
        // operations list is not used at all; zero falls through to creating new transactions.
        if (Quarimex.Pos.Domain.Repositories.Transaction.ConfirmTransactions(session, order.Id, guestBo) > 0)
        {
            return;
        }

        foreach (var item in from op in operations.OfType<IDiscountOperation>()
                 orderby op.MarketingCampaignId
                 select op)
        {
            Process(item, order, guestBo);
        }
    }

    private void Process(IDiscountOperation operation, PosOrder order, Quarimex.Pos.Domain.BO.Guest guestBo)
    {
        var discountSum = operation.DiscountSum;
        // Each transaction is stamped with SystemTime.NowOffset at the moment it is built.
        DiscountSumTransaction entity = new DiscountSumTransaction(SystemTime.NowOffset, guestBo, order.Id, discountSum, operation.MarketingCampaignId, operation.ActionId, order.TerminalGroupId);
        Quarimex.Pos.Domain.Repositories.Transaction.Add(session, entity);
    }
}
