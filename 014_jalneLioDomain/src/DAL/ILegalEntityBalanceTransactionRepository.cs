/*
 * Declares how legal-entity balance transactions are created, either for an Organization operation
 * with a LegalEntityWalletType or for a MessagesSubscription. Both methods take an SMS cost, an
 * optional minimum allocation and a custom-provider flag, run in the caller's ISession, and return
 * a typed transaction.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Crm;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.Transaction;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ILegalEntityBalanceTransactionRepository : IRepository<LegalEntityBalanceTransaction>
    {
        OperationLegalEntityBalanceTransaction CreateOperationTransactionIfHasMoney(
            ISession session, Organization organization, LegalEntityWalletType walletType,
            int smsCost, int? minimumAllocation, bool useCustomProviderSettings);

        SubscriptionLegalEntityBalanceTransaction CreateSubscriptionTransactionIfHasMoney(
            ISession session, MessagesSubscription subscription,
            int smsCost, int? minimumAllocation, bool useCustomProviderSettings);
    }
}
