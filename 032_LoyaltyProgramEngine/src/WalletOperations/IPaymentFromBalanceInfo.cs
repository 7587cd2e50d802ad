using System;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
    /// <summary>
    /// A payment of the order from a balance: how much may be paid and how the guest is told.
    /// </summary>
    public interface IPaymentFromBalanceInfo
    {
        IPaymentBalanceInfo BalanceInfo { get; }

        Guid MarketingCampaignId { get; }

        bool NeedGuestVerification { get; }

        bool AllowMinusBalance { get; }

        PaymentLimit PaymentLimit { get; }

        bool IsOffline { get; }

        WalletNotificationType WalletNotificationType { get; }

        bool SendCustomPush { get; }

        string PushText { get; }

        Guid? PushEndpointId { get; }

        int ExchangeRate { get; }
    }
}
