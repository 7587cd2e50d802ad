/*
 * Counts the order items that match any configured mask and compares that quantity with ItemsCount
 * through CheckSum. When IgnoreFreeItems is set, units given away by RMS discounts or covered by
 * the campaign wallet are left out, so only paid units count. The public overload passes a zero
 * wallet sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Exceptions;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
	public class ProductInOrderCondition : BaseProductInOrderCondition, IOrderCondition, IAppendableToStringBuilder
	{
		public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo)
		{
			return CheckCondition(context, campaignInfo, 0);
		}

		protected IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo, decimal sumPaidFromCampaignWallet)
		{
			if (context.Order == null)
				throw new LoyaltyProgramEngineException("Order is null for ProductInOrderCondition {0}", Id);
			OrderItemCountConditionSettings currentSettings = settings.CurrentSettings;
			CompareOperationTypeWithMultiply checkedType = currentSettings.CheckedType.GetValueOrDefault();

			// The default is written back into the settings so that CheckedType.Value at the final
			// CheckSum call always has a value.
			if (!currentSettings.CheckedType.HasValue)
			{
				checkedType = OrderItemCountConditionSettings.DefaultCheckedTypeValue;
				currentSettings.CheckedType = checkedType;
			}
			IEnumerable<LoyaltyOrderItem> orderItems = context.OrderItems.AsEnumerable();
			List<WildcardWithSizeItem> wildcardItems = currentSettings.MaskItems;
			if (!wildcardItems.IsNullOrEmpty())
				orderItems = orderItems.Where(delegate (LoyaltyOrderItem orderItem)
				{
					return wildcardItems.Any(delegate (WildcardWithSizeItem wi)
					{
						return wi.Match(orderItem);
					});
				});
			decimal sum;
			if (currentSettings.IgnoreFreeItems)
			{
				sum = 0m;
				decimal sumPaid = sumPaidFromCampaignWallet;
				// Items are grouped by SourceItemId and ordered by paid unit price, highest first,
				// so the wallet amount is spent on the most expensive products first.
				foreach (var itemGroup in (from g in orderItems.GroupBy(delegate (LoyaltyOrderItem oi)
											{
												return oi.SourceItemId;
											})
											select new
											{
												SumAfterRmsDiscount = g.Sum((LoyaltyOrderItem i) => i.SumAfterRmsDiscounts),
												SumForPayment = g.Sum((LoyaltyOrderItem i) => i.SumForPayment),
												Amount = g.Sum((LoyaltyOrderItem i) => i.Amount)
											} into i
											orderby (i.Amount > 0m) ? (i.SumForPayment / i.Amount) : 0m descending
											select i))
				{
					decimal sumPaidForProduct = Math.Min(sumPaid, itemGroup.SumForPayment);
					sumPaid -= sumPaidForProduct;
					decimal remaining = itemGroup.SumForPayment - sumPaidForProduct;

					// Groups that the wallet fully covers add nothing to the count.
					if (remaining == 0)
						continue;
					
					decimal itemPrice = itemGroup.SumAfterRmsDiscount / itemGroup.Amount;
					decimal itemsRemaining = itemGroup.SumAfterRmsDiscount - remaining;
					if (itemsRemaining < 0)
					{
						context.Log.Warn($"{nameof(itemGroup.SumForPayment)} more than {nameof(itemGroup.SumAfterRmsDiscount)}, {remaining} > {itemGroup.SumAfterRmsDiscount}");
						continue;
					}
					// The unpaid value divided by the unit price gives the free units. Example: 3
					// units at 300 after RMS discounts with 200 to pay give a price of 100, 100
					// unpaid, 1 free and 2 counted. A 100 wallet share raises this to 2 free and 1
					// counted.
					decimal amountOfFree = Math.Floor(itemsRemaining / itemPrice);
					sum += itemGroup.Amount - amountOfFree;
				}
			}
			else
			{
				sum = orderItems.Sum((LoyaltyOrderItem i) => i.Amount);
			}
			return CheckSum(sum, currentSettings.ItemsCount, currentSettings.CheckedType.Value, currentSettings.MultiplicityEnabled, nameof(ProductInOrderCondition));
		}
	}
}
