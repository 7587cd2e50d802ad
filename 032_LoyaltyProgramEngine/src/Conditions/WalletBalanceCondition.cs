/*
 * Defines a guest condition that compares the balance of the campaign's wallet with a configured
 * sum. CheckCondition returns early with a not-satisfied reason when the guest, the campaign
 * wallet id or the balance info is missing. Otherwise it passes the balance, sum, comparison
 * operation and multiplicity flag to the shared CheckSum.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Exceptions;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
    public class BaseWalletBalanceCondition : BaseCondition<WalletBalanceConditionSettings>
    {
    }

    public class WalletBalanceCondition : BaseWalletBalanceCondition, IGuestCondition
    {
        public override bool SupportsSplitBill => true;

        public IConditionCheckResult CheckCondition(IGuestExtendedNotificationsContext context, MarketingCampaignInfo campaignInfo)
        {
            if (!context.GuestId.HasValue)
                return ConditionCheckResult.NotSatisfied.GuestNotSet;
            if (!campaignInfo.WalletId.HasValue)
                return ConditionCheckResult.NotSatisfied.GuestHasNoUserWallet;
            WalletBalanceConditionSettings currentSettings = settings.CurrentSettings;
            // The wallet id comes from the campaign info; this method does not read the settings'
            // WalletId.
            var balanceInfo = context.GetBalanceInfo(context.GuestId, campaignInfo.WalletId.Value);
            // A missing balance record reports the same reason as a campaign without a wallet id.
            if (balanceInfo == null)
                return ConditionCheckResult.NotSatisfied.GuestHasNoUserWallet;
            return CheckSum(balanceInfo.Balance, currentSettings.Sum, currentSettings.Operation, currentSettings.MultiplicityEnabled,
                "WalletBalanceCondition");
        }
    }

    public class WalletBalanceConditionSettings : IActionConditionSettings
    {
        public Guid WalletId { get; set; }

        public decimal Sum { get; set; }
        public CompareOperationType Operation { get; set; }
        public bool MultiplicityEnabled { get; set; }
    }
}
