/*
 * Internal contracts that limit balance payments. A calculator builds PaymentLimit values from the
 * wallet balance, time limits, order contents, a percentage cap and an overdraft. A strategy turns
 * balance info and items into a CanPayFromBalanceOperation, or a failure reason, through the
 * payment operation factory. Overdraft modes are defined here too.
 */
using System.Collections.Generic;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit;

namespace LoyaltyProgramEngine.Actions.Payment
{
    internal interface IPaymentLimitCalculator
    {
        PaymentLimit GetBalanceLimit(IPaymentBalanceInfo userWallet, ICollection<LoyaltyOrderItem> allowedProducts, PaymentLimit mcLimit, int exchangeRate);

        /// <summary>
        /// Returns an ISimplePaymentLimit rather than a PaymentLimit, so the result is bound to
        /// concrete items later through ApplyOnItems.
        /// </summary>
        ISimplePaymentLimit GetTimeLimit(ICounterContext counterContext, IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo);

        PaymentLimit GetLimitByOrder(ICollection<LoyaltyOrderItem> orderItems, LoyaltyOrderItem[] allowedProducts);

        /// <summary>
        /// paymentLimitPercent is nullable, so callers can pass null when no percentage cap is
        /// configured.
        /// </summary>
        PaymentLimit ApplyPaymentLimitPercent(PaymentLimit inputLimit, ICollection<LoyaltyOrderItem> orderItems, decimal? paymentLimitPercent);

        /// <summary>
        /// Like the time limit, the overdraft limit comes back as an ISimplePaymentLimit to be
        /// applied to items afterwards.
        /// </summary>
        ISimplePaymentLimit GetOverdraftLimit(decimal overdraftAmount, TransactionsSumInfo paidOfflineInfo, ILog log);
    }

    internal interface IPaymentLimitStrategy
    {
        bool IsNeedCheckBalance { get; }

        (jalneLio.Common.FailedPaymentReason reason, CanPayFromBalanceOperation operation) GetOperation(IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> items, IPaymentOperationFactory factory, ILog log, bool isHoldFromPos = false);
    }
    
    public enum OverdraftMode
    {
        /// <summary>
        /// Овердрафт с ограничением по лимиту
        /// </summary>
        EnabledWithLimit = 0,

        /// <summary>
        /// Овердрафт без ограничения по лимиту
        /// </summary>
        EnabledWithoutLimit = 1,

        /// <summary>
        /// Овердрафт с ограничением по последнему известному значению баланса
        /// </summary>
        EnableWithLastKnownBalanceSum = 2
    }
}
