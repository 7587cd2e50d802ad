/*
 * Records, for one order, an unconfirmed discount-sum transaction for each discount operation the
 * loyalty engine produced. The processor holds the session and the engine guest it was built with.
 * It resolves that guest to a database entity once per call and reuses it for every transaction it
 * adds.
 */
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Transaction;
using jalneLio.Common.Domain;
using SystemTime = jalneLio.Common.SystemTime;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using NHibernate;

namespace midaRex.Pos.Common.Loyalty
{
    internal class UnconfirmedDiscountOperationProcessor : IDiscountOperationProcessor
    {
        private readonly ISession session;
        private readonly LoyaltyProgramEngine.Context.Guest guest;

        public UnconfirmedDiscountOperationProcessor(ISession session, LoyaltyProgramEngine.Context.Guest guest)
        {
            this.session = session;
            this.guest = guest;
        }

        public void ProcessOperations(PosOrder order, List<BaseOperation> operations, bool deletePayFromBalanceTransactions)
        {
            // With no engine guest, the database guest is null and is passed into each transaction
            // as null.
            var guestBo = guest != null ? Repositories.Guest.GetById(session, guest.Id) : null;

            // Operations that are not IDiscountOperation are ignored. The rest are recorded in
            // ascending marketing campaign id order.
            foreach (var operation in operations.OfType<IDiscountOperation>().OrderBy(op => op.MarketingCampaignId))
            {
                Process(operation, order, guestBo);
            }
        }

        private void Process(IDiscountOperation operation, PosOrder order, Quarimex.Pos.Domain.BO.Guest guestBo)
        {
            // Each transaction stores the operation's discount sum, campaign and action together
            // with the order and the current time.
            var sum = operation.DiscountSum;
            var notificationTransaction = new DiscountSumTransactionUnconfirmed(
                                    SystemTime.NowOffset
                                    , guestBo, order, sum,
                                    operation.MarketingCampaignId, operation.ActionId);

            Repositories.Transaction.Add(session, notificationTransaction);
        }
    }
}
