using System;
using System.Collections.Generic;
using jalneLio.Common;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Context in which the actions of an order build their operations.
    /// </summary>
    public interface IOrderActionContext : IBaseOrderContext, IGuestCounterLoyaltyContext, ICounterContext,
        ILoyaltyEngineContext, ICertificateLoyaltyContext, IOverdraftContext, IHoldMoneyContext
    {
        /// <summary>
        /// Every item of the order, claimed ones included.
        /// </summary>
        IList<LoyaltyOrderItem> OrderItems { get; }

        ILoyaltyEnginePrintService LoyaltyEnginePrintService { get; }

        Func<OfflineStatus> OfflineStatusFunc { get; }

        Action<FailedPaymentReason> LogEventFunc { get; }

        IDictionary<Guid, IList<AddMoneyInWalletOperation>> RefillWalletOperations { get; set; }

        decimal SumPaidByBonuses { get; }

        IList<WalletInfo> GetWallets();

        bool NeedApplyAction(MarketingCampaignInfo campaignInfo, IAction action);

        void AddOperation(BaseOperation operation);

        bool IsOrderItemActionStillActual(Guid actionId);
    }
}
