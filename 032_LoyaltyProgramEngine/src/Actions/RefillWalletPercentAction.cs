/*
 * Turns a percentage of an order's eligible item sum into one wallet top-up for the guest.
 * GetOperations narrows the context's order items to the happy-hour-satisfied ones when that
 * condition is bound, filters them by the product filter and masks, and then AdjustRefillSum
 * limits the eligible sum by wallet payments and applies the percent. A non-zero sum becomes an
 * add-money operation, which is registered on the context. The returned list is then built from
 * that operation's campaign-info update and the optional custom notification and web-hook
 * operations. The other members read the current settings for the engine: the affected guest, the
 * templates and the percent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
    public class RefillWalletPercentAction : BaseRefillWalletPercentAction, IChequeAction, IAffectReferrer, IRazorTemplateAction, ICustomSmsAction, ICustomWebHookAction
    {
        public bool ChangesOrderSum
        {
            get { return false; }
        }

        public override bool SupportsSplitBill
        {
            get { return true; }
        }

        /// <summary>
        /// Each early exit returns NoOperations: no guest, a wallet of a product program, a zero
        /// refill sum, or a null add-money operation from the factory. A factory without a WalletId
        /// throws instead.
        /// </summary>
        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            if (factory.WalletId == null) throw new ArgumentNullException("WalletId");

            var guest = context.Guest;
            if (guest == null)
            {
                return NoOperations;
            }


            // The wallet info supplies both the program type, checked here, and the refill type
            // that AdjustRefillSum uses.
            var walletInfo = context.GetWalletInfo(factory.WalletId.Value);
            if (walletInfo.ProgramType == ProgramType.Product)
            {
                context.Log.InfoFormat("\"{0}\" is not available for the product program. Wallet won't be refilled. (Guest: {1})", this.GetType().Name, guest);
                return NoOperations;
            }

            var settings = InternalSettings.CurrentSettings;
            // ProgramType.Bonus is passed as a constant, whatever the wallet's program type. The
            // label names this action and instance for the helper.
            var filteredItems = WildcardHelper.GetAllowedProducts(settings.ProductsFilter, settings.MaskItems, GetOrderItems(context, factory.HasHappyHourOrderItemCondition, factory.HappyHourSatisfiedOrderItems),
                $"RefillWalletPercentAction {this.Id}", ProgramType.Bonus, logFilteredOut: true);
            // A zero result covers both a DontRefillWithPayment order that used a wallet and a
            // percent or eligible sum of zero.
            var sum = AdjustRefillSum(filteredItems, context.Order, settings.RefillPercent, walletInfo.RefillType, walletInfo.ProgramType);
            if (sum == 0)
            {
                return NoOperations;
            }

            // Only the wallet notification type is carried into the top-up, and a missing
            // Notifications block gives None.
            var notifications = new SendNotificationsSettings
            {
                WalletNotificationType = settings.Notifications?.WalletNotificationType ?? WalletNotificationType.None
            };
            // When Push settings are missing, UseCustom is false and there is no subscription id.
            var push = new SendWebHookSettings
            {
                UseCustom = settings.Push?.UseCustom ?? false,
                SubscriptionId = settings.Push?.SubscriptionId
            };
                
            // The top-up never nullifies the balance before the refill, and it always applies the
            // binding multiplier.
            const bool nullifyBeforeRefill = false;
            const bool useMultiplier = true;
            var addMoneyOperation = factory.CreateAddMoneyInWalletOperation(sum, settings.MaxSupplementsPerDay, notifications, push, nullifyBeforeRefill, useMultiplier);
            // A null from the factory ends the method before any follow-up operation is built,
            // because they all depend on this one.
            if (addMoneyOperation == null)
            {
                return NoOperations;
            }
            // The add-money operation goes to the context here and is not in the returned list,
            // which holds only operations derived from it.
            context.AddOperation(addMoneyOperation);

            var operations = new List<BaseOperation> { factory.UpdateMarketingCampaignInfo(addMoneyOperation) };

            // Each custom operation is added only when its check passes and the helper returns a
            // non-null operation.
            if (settings.CanSendCustomNotification())
            {
                operations.AddIfNotNull(ActionHelper.GetSendCustomNotificationOperation(this, context, factory, settings, addMoneyOperation));
            }

            if (settings.CanSendCustomWebHook())
            {
                operations.AddIfNotNull(ActionHelper.GetSendCustomWebHookOperation(this, context, factory, settings, addMoneyOperation));
            }

            return operations;
        }

        /// <summary>
        /// Example with PaidSum, a Bonus program and a percent of 5: one filtered item with
        /// SumForPayment 1000 and 200 paid by bonuses, in an order whose payable total is 1500. The
        /// filtered sum is 1000-200=800, the wallet-paid sum is 200 and the cap is max(1500-200,
        /// 0)=1300, so the result is min(800, 1300)*0.05=40. No rounding is applied.
        /// </summary>
        private static decimal AdjustRefillSum(LoyaltyOrderItem[] filteredItems, Order order, decimal refillPercent, RefillType refillType, ProgramType programType)
        {
            // Here a bonus or money-wallet payment on any order item, not only on the filtered
            // ones, cancels the whole refill.
            if (refillType == RefillType.DontRefillWithPayment)
            {
                var hasPaymentFromWallet = order.Items.Any(x => x.SumPaidByBonuses > 0 || x.SumPaidByMoneyWallet > 0);
                if (hasPaymentFromWallet)
                {
                    return 0;
                }
            }

            var filteredItemsSum = GetFilteredItemsSum(filteredItems, refillType, programType);
            var sumPaidWithWallet = GetSumPaidWithWallet(filteredItems, refillType, programType);
            // The cap is the whole order's payable sum less the wallet payments on the filtered
            // items, floored at zero so that the refill can't go negative.
            var orderSumThatCanBeRefillable = Math.Max(order.Items.Sum(i => i.SumForPayment) - sumPaidWithWallet, 0);
            var sum = Math.Min(filteredItemsSum, orderSumThatCanBeRefillable) * (refillPercent / 100);
            return sum;
        }

        /// <summary>
        /// Only PaidSum and DontRefillWithPayment count wallet payments: bonus payments for a Bonus
        /// program, money-wallet payments for a Money program, and 0 for any other program.
        /// Unspecified and FullSum give 0, and an unlisted RefillType throws.
        /// </summary>
        private static decimal GetSumPaidWithWallet(LoyaltyOrderItem[] filteredItems, RefillType refillType, ProgramType programType)
        {
            switch (refillType)
            {
                case RefillType.PaidSum:
                case RefillType.DontRefillWithPayment:
                    switch (programType)
                    {
                        case ProgramType.Bonus:
                            return filteredItems.Sum(i => i.SumPayedByBonuses);
                        case ProgramType.Money:
                            return filteredItems.Sum(i => i.SumPayedByMoneyWallet);
                        default:
                            return 0;
                    }

                case RefillType.Unspecified:
                case RefillType.FullSum:
                    return 0;

                default:
                    throw new ArgumentOutOfRangeException(nameof(refillType), refillType, null);
            }
        }

        /// <summary>
        /// Starts from the plain payable sum, which stays the result for Unspecified, for FullSum
        /// and for PaidSum under a program that is neither Bonus nor Money. PaidSum subtracts each
        /// item's payment from the matching wallet. DontRefillWithPayment sets the sum to zero if
        /// any filtered item used the matching wallet.
        /// </summary>
        private static decimal GetFilteredItemsSum(LoyaltyOrderItem[] filteredItems, RefillType refillType, ProgramType programType)
        {
            var result = filteredItems.Sum(i => i.SumForPayment);
            switch (refillType)
            {
                case RefillType.FullSum:
                    result = filteredItems.Sum(i => i.SumForPayment);
                    break;

                case RefillType.PaidSum:
                    if (programType == ProgramType.Bonus)
                    {
                        result = filteredItems.Sum(i => i.SumForPayment - i.SumPayedByBonuses);
                    }
                    else if (programType == ProgramType.Money)
                    {
                        result = filteredItems.Sum(i => i.SumForPayment - i.SumPayedByMoneyWallet);
                    }
                    break;

                case RefillType.DontRefillWithPayment:
                    if (programType == ProgramType.Bonus)
                    {
                        if (filteredItems.Sum(i => i.SumPayedByBonuses) > 0)
                        {
                            result = 0;
                        }
                    }

                    if (programType == ProgramType.Money)
                    {
                        if (filteredItems.Sum(i => i.SumPayedByMoneyWallet) > 0)
                        {
                            result = 0;
                        }
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Selects items the same way as GetOperations, with the binding in place of the factory
        /// and without logging excluded items. No refill-type or wallet-payment adjustment is
        /// applied.
        /// </summary>
        public IReadOnlyCollection<LoyaltyOrderItem> GetRefillableItems(IOrderActionContext context, ICheckedActionConditionsBinding binding)
        {
            var settings = InternalSettings.CurrentSettings;

            var filteredItems = WildcardHelper.GetAllowedProducts(settings.ProductsFilter, settings.MaskItems, GetOrderItems(context, binding.HasHappyHourOrderItemCondition, binding.HappyHourSatisfiedOrderItems),
                null, ProgramType.Bonus, logFilteredOut: false);
            return filteredItems;
        }

        /// <summary>
        /// With a happy-hour order-item condition, keeps only the items whose SourceItemId is in
        /// the satisfied set, so an empty set gives no items. Without the condition, the context's
        /// list is returned as it is.
        /// </summary>
        private static IList<LoyaltyOrderItem> GetOrderItems(IOrderActionContext context, bool hasHappyHourOrderItemCondition, ISet<Guid> happyHourSatisfiedOrderItems)
        {
            if (!hasHappyHourOrderItemCondition)
            {
                return context.OrderItems;
            }

            var orderItems = context.OrderItems
                                    .Where(item => happyHourSatisfiedOrderItems.Contains(item.SourceItemId))
                                    .ToList();
            return orderItems;
        }

        /// <inheritdoc />
        public AffectedGuest AffectedGuest
        {
            get { return InternalSettings.CurrentSettings.AffectedGuest; }
        }

        /// <inheritdoc />
        public string GetSmsTemplate()
        {
            // The SMS, web-hook and Razor templates all read the same Notifications text, which
            // falls back to the obsolete Sms block in the settings.
            return InternalSettings.CurrentSettings.Notifications?.Text;
        }

        /// <inheritdoc />
        public Guid? SubscriptionId
        {
            get { return InternalSettings.CurrentSettings.Push?.SubscriptionId; }
        }

        /// <inheritdoc />
        public string GetWebHookTemplate()
        {
            return InternalSettings.CurrentSettings.Notifications?.Text;
        }

        /// <inheritdoc />
        public string GetRazorTemplate()
        {
            return InternalSettings.CurrentSettings.Notifications?.Text;
        }

        /// <inheritdoc />
        public string GetGuestChequeTemplate()
        {
            return InternalSettings.CurrentSettings.ChequeText;
        }

        /// <inheritdoc />
        public string GetAnonymousChequeTemplate()
        {
            // An anonymous cheque has no template for this action.
            return null;
        }

        public decimal GetRefillPercent()
        {
            return InternalSettings.CurrentSettings.RefillPercent;
        }
    }
}
