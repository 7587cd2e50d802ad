/*
 * Present-bonus action that gives configured products for free. It matches them by code and size
 * wildcards against order lines of amount one, taking the most expensive first. GetOperations caps
 * the number of gifts by the factory multiplier and, when gifts are paid from the wallet, also by
 * the wallet balance. It makes matched items free, charges the wallet for them, and offers any
 * remaining gifts for manual choice. GetPresentItems runs the same matching without caps, and
 * WasActivated tells real gifts from offers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;

namespace LoyaltyProgramEngine.Actions
{
	public class PresentBonusAction : BasePresentBonusAction, IMayNotBeActivated
	{
		public bool ChangesOrderSum => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderItemActionContext context, OperationFactory factory)
		{
			var presentBonusSettings = InternalSettings.CurrentSettings;

			// Split bills get no gifts, and a null item list means nothing is configured.
			if (context.IsSplitBill || presentBonusSettings.Items == null)
			{
				return NoOperations;
			}

			var multiplier = factory.Multiplier;

			var walletCap = int.MaxValue;
			if (presentBonusSettings.WithdrawFromWalletOnUse)
			{
				// Gifts the balance can pay for: the integer balance divided by
				// WithdrawalMultiplier, e.g. a balance of 25.7 with multiplier 10 gives 25 / 10 =
				// 2; no guest or no balance info gives 0.
				walletCap = context.GuestId != null
					? (int)(context.GetBalanceInfo(context.GuestId, (Guid)factory.CampaignInfo.WalletId)?.Balance ?? 0m) / (int)presentBonusSettings.WithdrawalMultiplier
					: 0;
				multiplier = System.Math.Min(multiplier, walletCap);
			}

			int applied = 0;
			var operations = new List<BaseOperation>();

			foreach(var orderItem in GetNonFractionalItems(context))
			{
				// Stops once the allowed number of gifts is applied; with a cap of 0 the loop ends
				// at the first item.
				if(multiplier == applied)
				{
					break;
				}

				foreach (var item in FilterMatchedItems(orderItem))
				{
					var itemMultiplier = context.CalcActionMultiplierWithDiscount(orderItem, 0m, this);

					// An item counts only if its own multiplier exceeds the number of gifts
					// already applied.
					if (itemMultiplier > applied)
					{
						// When the item's multiplier differs from the factory's, it replaces the
						// cap, still bounded by the wallet-based limit from above.
						if (itemMultiplier != factory.Multiplier)
						{
							multiplier = System.Math.Min(itemMultiplier, walletCap);
						}

						applied++;

						operations.Add(factory.CreateFreeProductOperation(orderItem, Resources.FreeProductSuffix));

						context.Log.DebugFormat("PresentBonusAction: Found product with code: {0}", item.Code);

						if (!presentBonusSettings.IncludeModifiers)
						{
							break;
						}

						var modifiers = LoyaltyOrderItemHelper.GetAllPayModifiersByOrderItem(orderItem, context.OrderItems);

						operations.AddRange(modifiers.Select(modifier => factory.CreateFreeProductOperation(modifier, Resources.FreeProductSuffix)));

						context.Log.DebugFormat("PresentBonusAction: Found modifiers with codes: {0}", string.Join(", ", modifiers.Select(m => m.SourceItem.ProductCode)));

						// Either way, only the first matching present item is used for this order
						// line.
						break;
					}
				}
			}
            
			var walletNotificationType = WalletNotificationType.None;
			if (factory.CampaignInfo.Program != null)
			{
				walletNotificationType = factory.CampaignInfo.Program.NotificationSettings.WalletNotificationType;
			}
			var sendNotificationsSettings = new SendNotificationsSettings
			{
				WalletNotificationType = walletNotificationType
			};

			if (applied > 0 && presentBonusSettings.WithdrawFromWalletOnUse)
			{
				// Charges the wallet only for the gifts applied above, e.g. 2 gifts at multiplier
				// 10 subtract 20; offered gifts are not charged here.
				operations.Add(factory.CreateAddMoneyInWalletOperation(-applied * presentBonusSettings.WithdrawalMultiplier.Value, null, notifications: sendNotificationsSettings, useMultiplier: false));
			}

			// Each gift still allowed but left unmatched becomes an offer to pick one of the
			// configured items; null offers are skipped.
			for (var i = 0; i < multiplier - applied; i++)
			{
				var manualActionOperation = factory.CreateOfferFreeProductOperation(presentBonusSettings.Caption, presentBonusSettings.Items);

				if (manualActionOperation != null)
				{
					operations.Add(manualActionOperation);
				}
			}

			return operations;
		}

		public bool WasActivated(ICollection<BaseOperation> appliedOperations)
		{
			// Activated only when at least one operation is something other than an offer; an
			// empty list counts as not activated.
			if (appliedOperations.Any())
			{
				return !appliedOperations.All(x => x is OfferFreeProductOperation);
			}

			return false;
		}

		public IEnumerable<LoyaltyOrderItem> GetPresentItems(IOrderItemActionContext context)
		{
			// Unlike GetOperations, this method ignores split bills, multipliers and wallet caps.
			var presentItems = new List<LoyaltyOrderItem>();

			if (InternalSettings.CurrentSettings.Items == null)
			{
				return presentItems;
			}

			foreach (var orderItem in GetNonFractionalItems(context))
			{
				foreach (var item in FilterMatchedItems(orderItem))
				{
					presentItems.Add(orderItem);

					context.Log.DebugFormat("PresentBonusAction: Found product with code: {0}", item.Code);

					if (!InternalSettings.CurrentSettings.IncludeModifiers)
					{
						break;
					}

					var modifiers = LoyaltyOrderItemHelper.GetAllPayModifiersByOrderItem(orderItem, context.OrderItems);

					presentItems.AddRange(modifiers);

					context.Log.DebugFormat("PresentBonusAction: Found modifiers with codes: {0}", string.Join(", ", modifiers.Select(m => m.SourceItem.ProductCode)));

					break;
				}
			}

			return presentItems;
		}

		private IEnumerable<PresentItem> FilterMatchedItems(LoyaltyOrderItem orderItem)
		{
			if (InternalSettings.CurrentSettings.Items.Count == 0)
			{
				return new PresentItem[0];
			}

			var wildCard = new WildcardItem(string.Empty);

			// One WildcardItem is reset to each code as the lazy Where runs, so the items are
			// matched one after another.
			return InternalSettings.CurrentSettings.Items.Where(i => wildCard.Reset(i.Code).MatchWithSizeIfNotEmpty(i.Sizes, orderItem));
		}

		private static IOrderedEnumerable<LoyaltyOrderItem> GetNonFractionalItems(IOrderItemActionContext context)
		{
			// Only lines with an amount of exactly 1 qualify, ordered by SumForDiscounts
			// descending so the dearest items are gifted first.
			return context.OrderItems.Where(i => i.Amount == 1m).OrderByDescending(x => x.SumForDiscounts);
		}
	}
}
