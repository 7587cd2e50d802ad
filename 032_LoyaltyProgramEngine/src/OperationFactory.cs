/*
 * Builds the loyalty operations one action produces for an order or a guest, such as order and
 * item discounts, surcharges, free products, wallet refills, payments from a balance,
 * notifications and guest category changes, and stamps each one with the campaign info from the
 * binding. The constructor probes the context once for its order facet and its guest facet, and
 * each create method checks the facet it needs. Discount and payment methods draw down shared
 * pools on the context and on order items, so the order of calls decides which action gets what is
 * left. PaymentLimit describes how much a balance payment may take, either as money or as a
 * product count.
 */
using System.Globalization;
using System.Text;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Conditions;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.EngineBase;

using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.WalletOperations;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// Фабрика операций.
	/// </summary>
	public class OperationFactory : IPaymentOperationFactory, IOperationFactory
	{
		/// <summary>
		/// Kept for the rounder and the organization, which both need no order or guest facet.
		/// </summary>
		private readonly ILoyaltyContext commonContext;
		/// <summary>
		/// Null when the context is not an IOrderActionContext; the order-based methods throw
		/// ArgumentNullException in that case.
		/// </summary>
		private readonly IOrderActionContext context;
		/// <summary>
		/// Null when the context is not an IGuestContext; the methods that need a guest id check it
		/// before use.
		/// </summary>
		private readonly IGuestContext guestContext;
		/// <summary>
		/// Passed to UpdateMarketingCampaignInfo on every operation this factory returns, and its
		/// Id is passed into the order and item operations.
		/// </summary>
		public readonly MarketingCampaignInfo CampaignInfo;
		private readonly IAction action;

		/// <summary>
		/// Identifies the action in log lines by its runtime type name and id, e.g. "SomeAction
		/// (id)".
		/// </summary>
		public string LogPrefix => $"{action.GetType().Name} ({action.Id})";

		/// <summary>
		/// OperationFactory
		/// </summary>
		/// <param name="context">Контекст выполнения акции</param>
		/// <param name="binding">CheckedActionConditionsBinding</param>
		/// <param name="action">Действие, которое обрабатывается</param>
		public OperationFactory(ILoyaltyContext context, ICheckedActionConditionsBinding binding, IAction action)
		{
			commonContext = context;
			this.context = context as IOrderActionContext;
			guestContext = context as IGuestContext;
			this.action = action;
			// In the code shown, only wallet refills read the multiplier, and only when
			// useMultiplier is true.
			Multiplier = binding.Multiplier;
			WalletId = binding.CampaignInfo.WalletId;
			CampaignInfo = binding.CampaignInfo;
			HappyHourSatisfiedOrderItems = binding.HappyHourSatisfiedOrderItems;
			HasHappyHourOrderItemCondition = binding.HasHappyHourOrderItemCondition;
			ActivatedManualConditionIds = binding.ActivatedManualConditionsIds;
		}

		public bool HasHappyHourOrderItemCondition { get; }

		public ISet<Guid> HappyHourSatisfiedOrderItems { get; }

		public IList<Guid> ActivatedManualConditionIds { get; }
		
		public int Multiplier { get; }

		public Guid? WalletId { get; }


		/// <summary>
		/// OrderDiscountOperation
		/// </summary>
		/// <param name="discountSum">Скидка</param>
		/// <returns>Операция скидки</returns>
		public OrderFixedSumChangeOperation CreateOrderDiscountOperation(decimal discountSum)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			if (context.Order == null) throw new ArgumentException("context.Order can't be null");

			// Rounding happens before the checks below, so a discount that rounds to zero is
			// rejected rather than applied.
			discountSum = commonContext.Rounder.RoundNext(discountSum);

			// A spent order pool or a non-positive discount logs a warning and yields null, and
			// nothing is reserved.
			if ((context.SumForDiscounts == 0) || (discountSum <= 0))
			{
				context.Log.WarnFormat("Action {0}({1} tried to add incorrect discount {2}", this.action.Id, action.LogDescription, discountSum);
				return null;
			}

			// Caps the discount at what is left, e.g. a pool of 300 and a discount of 500 gives a
			// discount of 300.
			if (discountSum > context.SumForDiscounts)
			{
				discountSum = context.SumForDiscounts;
			}

			// Reserves the sum on the shared context, so discounts created later for the same
			// order see a smaller pool.
			context.SumForDiscounts -= discountSum;

			// The sum is negated so the fixed-sum change lowers the order total; surcharges pass a
			// positive sum to the same operation type.
			var operation = new OrderFixedSumChangeOperation(-discountSum, CampaignInfo.Id, commonContext.Organization, guestContext.GuestId, context.Order.Id, action.Id);

			operation.UpdateMarketingCampaignInfo(CampaignInfo);

			return operation;
		}


		/// <summary>
		/// Создает операцию скидки по коду
		/// </summary>
		/// <param name="discountCode">Код дисконтной карты</param>
		/// <returns>Операция скидки</returns>
		public DiscountByCodeOperation CreateDiscountByCodeOperation(string discountCode)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			if (context.Order == null) throw new ArgumentException("context.Order can't be null");
			// Blank or whitespace-only codes are rejected as well as null.
			if (String.IsNullOrWhiteSpace(discountCode))
				throw new ArgumentException($"Action {this.action.Id}({action.LogDescription} tried to add discount by null or empty code.");

			var operation = new DiscountByCodeOperation(discountCode, CampaignInfo.Id, guestContext.GuestId, context.Order.Id, 
				this.action.Id);

			operation.UpdateMarketingCampaignInfo(CampaignInfo);

			return operation;
		}


		/// <summary>
		/// OrderIncreaseOperation
		/// </summary>
		/// <param name="increaseSum">Добавкa</param>
		/// <param name="combineWithDiscounts"></param>
		/// <returns>Операция добавки</returns>
		public OrderFixedSumChangeOperation CreateOrderIncreaseOperation(decimal increaseSum, bool combineWithDiscounts)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));
			if (context.Order == null) throw new ArgumentException("context.Order can't be null");

			// A zero surcharge returns null before rounding and before the guest check, so it
			// needs no guest.
			if (increaseSum == 0)
				return null;
			
			increaseSum = commonContext.Rounder.RoundNext(increaseSum);
			// Adding the surcharge to the discount pool lets later discounts cover it, e.g. a pool
			// of 200 and a surcharge of 50 leaves 250 to discount.
			if (combineWithDiscounts)
				context.SumForDiscounts += increaseSum;

			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			var operation = new OrderFixedSumChangeOperation(increaseSum, CampaignInfo.Id, commonContext.Organization, guestContext.GuestId, context.Order.Id, action.Id);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);

			return operation;
		}

		/// <summary>
		/// OrderItemDiscountOperation
		/// </summary>
		/// <param name="discountedItem">Скидочная позиция</param>
		/// <param name="discountSum">Скидка</param>
		/// <param name="comment"></param>
		/// <param name="forceClaim">Признак того, что позиция полностью заклеймена</param>
		/// <returns>Операция скидки для позиции</returns>
		public FixedSumDiscountOperation CreateOrderItemDiscountOperation(LoyaltyOrderItem discountedItem, decimal discountSum, string comment, bool forceClaim = false)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));
			if (context.Order == null) throw new ArgumentException("context.Order can't be null");

			// The rounded sum is then capped by the item pool and the order pool, and both are
			// drawn down; a zero result still produces an operation with a zero sum.
			discountSum = commonContext.Rounder.RoundNext(discountSum);
			discountSum = ClaimSumForDiscount(discountedItem, discountSum, forceClaim);
			
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			// The item's amount is passed along with its source item id.
			var operation = new FixedSumDiscountOperation(discountedItem.SourceItemId, discountSum, discountedItem.Amount, comment, CampaignInfo.Id, commonContext.Organization, guestContext.GuestId, action.Id, context.Order.Id);

			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}

		/// <summary>
		/// FreeProductOperation
		/// </summary>
		/// <param name="item">Бесплатная позиция</param>
		/// <param name="comment">Сообщение</param>
		/// <returns>Операция FreeProduct для позиции</returns>
		public FreeProductOperation CreateFreeProductOperation(LoyaltyOrderItem item, string comment)
		{
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			if (context?.Order == null) throw new ArgumentException("context.Order can't be null");
			// An item with nothing left to discount gets no free-product operation.
			if (item.SumForDiscounts == 0) return null;
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			// The whole remaining item discount is claimed, capped by the order pool, and
			// forceClaim marks the item claimed even if it still has a payable sum.
			decimal discountSum = ClaimSumForDiscount(item, item.SumForDiscounts, forceClaim: true);
			
			var operation = new FreeProductOperation(item.SourceItemId, 
				discountSum, 
				item.Amount, comment, CampaignInfo.Id, guestContext.GuestId, context.Order.Id, actionId: action.Id);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}
		
		/// <summary>
		/// UpsaleOperation
		/// </summary>
		/// <param name="suggestionText">Прорекламируемый продукт</param>
		/// <param name="suggestedItems">Прорекламированные продукты. Если пустая коллекция - будет выведен текст из настроек</param>
		/// <returns>UpsaleOperation</returns>
		public UpsaleOperation CreateUpsaleOperation(string suggestionText, IEnumerable<string> suggestedItems)
		{
			// No context checks, so upsale offers need neither an order nor a guest.
			var operation = new UpsaleOperation(suggestionText, suggestedItems, action.Id);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);

			return operation;
		}

		/// <summary>
		/// CreateAddMoneyInWalletOperation
		/// </summary>
		/// <param name="sum">Пополнимыми сумма</param>
		/// <param name="maxSupplementsPerDay">Максимальное количество пополнений в день</param>
		/// <param name="notifications">Нотификации</param>
		/// <param name="webHooks">Вебхуки</param>
		/// <param name="nullifyBeforeRefill">Nullify before refill</param>
		/// <param name="useMultiplier"></param>
		/// <returns>CreateAddMoneyInWalletOperation</returns>
		public AddMoneyInWalletOperation CreateAddMoneyInWalletOperation(decimal sum, int? maxSupplementsPerDay, 
			SendNotificationsSettings notifications = null, SendWebHookSettings webHooks = null, bool nullifyBeforeRefill = false, bool useMultiplier = true)
		{
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));

			WalletInfo existingWallet;

			// Without a wallet on the campaign the attempt is logged and then throws.
			if (WalletId == null)
			{
				guestContext.Log.ErrorFormat("Action {0}({1} tried to refill not existing wallet", this.action.Id, action.LogDescription);
				throw new ArgumentNullException(nameof(WalletId));
			}

			existingWallet = guestContext.GetWalletInfo(WalletId.Value);

			Guid? affectedGuestId; 
			// Actions that implement IAffectReferrer may credit the referrer instead of the
			// current guest; all other actions credit the guest.
			var affectedReferrer = action as IAffectReferrer;
			if (affectedReferrer != null)
				affectedGuestId = affectedReferrer.AffectedGuest == AffectedGuest.Guest ? guestContext.GuestId : guestContext.ReferrerId;
			else
				affectedGuestId = guestContext.GuestId;
			// No guest or no referrer means there is no one to credit, so no operation is made.
			if (affectedGuestId == null)
				return null;

			// A null or zero daily cap means there is no limit, and the order context is then not
			// needed.
			if ((maxSupplementsPerDay != null) && (maxSupplementsPerDay != 0))
			{
				if (context == null) throw new ArgumentNullException(nameof(context));
				var paymentBalanceInfo = context.GetBalanceInfo(affectedGuestId, WalletId.Value);
				// If the guest has no balance record for this wallet yet, the cap is not checked.
				if (paymentBalanceInfo != null)
				{
					var supplementsDone = WalletActionHelper.GetSupplementsDone(context, paymentBalanceInfo.Id);

					// E.g. a cap of 3 with 3 refills already done today returns null and logs the
					// reason.
					if (supplementsDone >= maxSupplementsPerDay)
					{
						context.Log.InfoFormat("Max supplements per day ({0}) has been reached for guest {1}: already done {2}; wallet won't be refilled.", maxSupplementsPerDay, affectedGuestId, supplementsDone);
						return null;
					}
				}
			}

			// The amount is the sum times the binding multiplier when useMultiplier is set, then
			// rounded, e.g. 10 with a multiplier of 3 gives 30; missing notification or webhook
			// settings become false, None and null.
			var operation = new AddMoneyInWalletOperation(commonContext.Rounder.RoundSingle(sum * (useMultiplier ? Multiplier : 1), true), 
				affectedGuestId.Value, action.Id, nullifyBeforeRefill, existingWallet, 
				notifications?.UseCustomNotification == true,
				notifications?.WalletNotificationType ?? WalletNotificationType.None, notifications?.Text, 
				webHooks?.UseCustom == true, webHooks?.Text, webHooks?.SubscriptionId);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}

		/// <summary>
		/// Создает операцию отправки SMS по складу кошелька
		/// </summary>
		internal SendWalletNotificationOperation CreateSendWalletNotificationOperation(WalletNotificationType walletNotificationType, string smsText, TimeSpan smsTtl)
		{
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			// Notifications go only to the current guest, never to a referrer, and need non-blank
			// text.
			if (guestContext.GuestId == null) throw new ArgumentException("context.Guest can't be null");
			if (string.IsNullOrWhiteSpace(smsText))
				throw new ArgumentException("Sms text can't be null or empty.", nameof(smsText));

			var operation = new SendWalletNotificationOperation(guestContext.GuestId.Value, walletNotificationType, smsText, smsTtl, action.Id);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}

		/// <summary>
		/// Создает операцию отправки WebHook по складу кошелька
		/// </summary>
		internal SendWebHookOperation CreateSendWebHookOperation(Guid? subscriptionId, string webHookText, TimeSpan webHookTtl)
		{
			// Needs a guest id and non-blank text; the subscription id may be null.
			if (guestContext.GuestId == null)
				throw new ArgumentException("Guest in context can't be null");
			if (string.IsNullOrWhiteSpace(webHookText)) 
				throw new ArgumentException("Webhook text can't be null or empty.", nameof(webHookText));

			var operation =
				new SendWebHookOperation(guestContext.GuestId.Value, subscriptionId, webHookText, webHookTtl, action.Id);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);

			return operation;
		}

		/// <summary>
		/// Shares its targeting and no-op rules with removal through the private method below.
		/// </summary>
		internal ChangeGuestCategoryOperation CreateSetGuestCategoryOperation(Guid categoryId)
		{ 
			return CreateChangeGuestCategoryOperation(ChangeGuestCategoryOperation.ChangeCategoryMode.Add, categoryId);
		}

		internal ChangeGuestCategoryOperation CreateRemoveGuestCategoryOperation(Guid categoryId)
		{
			return CreateChangeGuestCategoryOperation(ChangeGuestCategoryOperation.ChangeCategoryMode.Remove, categoryId);
		}

		private ChangeGuestCategoryOperation CreateChangeGuestCategoryOperation(ChangeGuestCategoryOperation.ChangeCategoryMode mode, Guid categoryId)
		{
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			if (guestContext.GuestId == null)
				throw new ArgumentException("Impossible case to call change category when guest is not set.");

			// The target is the current guest unless the action is an IAffectReferrer aimed at the
			// referrer; a missing referrer returns null.
			Guid? targetGuestId = guestContext.GuestId;
			AffectedGuest operationAffectedGuest = AffectedGuest.Guest;

			var affectReferrer = this.action as IAffectReferrer;
			
			if (affectReferrer != null && affectReferrer.AffectedGuest == AffectedGuest.Referrer)
			{
				targetGuestId = guestContext.ReferrerId;
				operationAffectedGuest = AffectedGuest.Referrer;

				if (targetGuestId == null)
				{
					guestContext.Log.Debug("Referrer is null.");
					return null;
				}
			}
			else if (targetGuestId == null)
			{
				guestContext.Log.Warn("GuestId can't be null for change category operation");
				return null;
			}

			// For the current guest, a change that would not alter anything returns null, e.g. Add
			// when the guest already has the category; a referrer's categories are not checked
			// here.
			if (targetGuestId == guestContext.GuestId)
			{
				var hasCategory = guestContext.GuestHasCategory(categoryId);
				var modeIsToAdd = mode == ChangeGuestCategoryOperation.ChangeCategoryMode.Add;
				if (hasCategory == modeIsToAdd)
				{
					return null;
				}
			}

			var operation = new ChangeGuestCategoryOperation(mode, categoryId, targetGuestId.Value, action.Id, operationAffectedGuest);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}

		internal ActivateCertificateOperation CreateActivateCertificateOperation()
		{
			if (guestContext == null) throw new ArgumentNullException(nameof(guestContext));
			// The guest id is passed as is and may be null, because only the guest facet itself is
			// required.
			var operation = new ActivateCertificateOperation(guestContext.GuestId, action.Id);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}

		#region Methods

		/// <summary>
		/// Create OfferFreeProductOperation
		/// </summary>
		/// <param name="name">Name</param>
		/// <param name="freeProducts">PresentItem</param>
		/// <returns>OfferFreeProductOperation</returns>
		internal OfferFreeProductOperation CreateOfferFreeProductOperation(string name, List<PresentItem> freeProducts)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			// Returns null once the context no longer treats this action as actual for the order
			// items.
			if (!context.IsOrderItemActionStillActual(this.action.Id))
				return null;

			var operation = new OfferFreeProductOperation(name, freeProducts, this.action.Id);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}


		(FailedPaymentReason FailedReason, CanPayFromBalanceOperation Operation) IPaymentOperationFactory.CreatePayFromBalanceOperation(
			IPaymentBalanceInfo balanceInfo,
			PaymentLimit limit, 
			bool ignoreBalance, 
			bool needVerifyGuest, 
			bool sendCustomNotification,
			WalletNotificationType walletNotificationType,
			int exchangeRate, string smsTemplate,
			bool sendCustomPush, Guid? pushEndpointId, string pushTemplate)
		{
			// A zero limit fails with ZeroLimitToPay before the context is checked, so it needs no
			// order.
			if (limit.Sum == 0)
			{
				return (FailedPaymentReason.ZeroLimitToPay, null);
			}

			if (context == null)
				throw new ArgumentNullException(nameof(context));

			// Money limits are rebuilt with a rounded sum, while count limits are kept as they
			// are.
			if (!limit.IsInteger)
			{
				limit = PaymentLimit.CreateSimpleLimit(Round(limit), limit.MaskItems);
			}

			// The remaining value is a product count for integer limits and money otherwise; see
			// MaxPaymentValue.
			var limitRemaining = limit.MaxPaymentValue;
			var claimed = new Dictionary<Guid, decimal>();
			// Items with nothing payable are skipped. Claims are summed per source item because
			// several mask items can share one source item.
			foreach (var item in limit.MaskItems.Where(i => i.SumForPayment > 0))
			{
				// In product mode the first payable item returns the whole Count, which brings the
				// remainder to zero and ends the loop.
				var claim = ClaimSumForPayment(item, balanceInfo.Wallet.ProgramType, limit, limitRemaining);
				if (claim > 0)
					context.Log.Debug($"Payment from wallet {balanceInfo.Wallet.ProgramName} [{balanceInfo.Wallet.Id}] claims {claim} from {item.SourceItem.ProductName} [{item.Id}], readyToClaim {item.SumForPayment}");
				limitRemaining -= claim;
				if (claimed.ContainsKey(item.SourceItemId))
				{
					claimed[item.SourceItemId] += claim;
				}
				else
				{
					claimed.Add(item.SourceItemId, claim);
				}

				if (limitRemaining == 0) break;
			}

			// A money limit that was not fully used shrinks to what was claimed, e.g. a sum of 100
			// with 30 unclaimed becomes a limit of 70.
			if (limitRemaining != 0 && !limit.IsInteger)
			{
				limit = PaymentLimit.CreateSimpleLimit(limit.Sum - limitRemaining, limit.MaskItems);
			}

			var operation = new CanPayFromBalanceOperation(
				balanceInfo.Wallet,
				balanceInfo.Id, balanceInfo.Balance, 
				limit, ignoreBalance, 
				context.IsOffline, claimed, action.Id, needVerifyGuest,
				sendCustomNotification, walletNotificationType, smsTemplate, sendCustomPush, pushEndpointId, pushTemplate, exchangeRate);
			operation.UpdateMarketingCampaignInfo(CampaignInfo);

			var claimedSum = claimed.Sum(s => s.Value);
			// The in-memory balance is reduced at once, so later payments from the same balance
			// info see less; e.g. 50 claimed at an exchange rate of 10 takes 500.
			balanceInfo.Balance -= exchangeRate > 1 ? claimedSum * exchangeRate : claimedSum;

			// The default reason together with an operation signals success.
			return (default(FailedPaymentReason), operation);
		}
		
		/// <summary>
		/// Rounds the limit sum with the context rounder's single-value rounding.
		/// </summary>
		private decimal Round(PaymentLimit limit)
		{
			return commonContext.Rounder.RoundSingle(limit.Sum);
		}

		/// <summary>
		/// UpdateMarketingCampaignInfo
		/// </summary>
		/// <param name="operation">Операция</param>
		/// <returns>Это же операция но с обновленной информацией</returns>
		public BaseOperation UpdateMarketingCampaignInfo(BaseOperation operation)
		{
			operation.UpdateMarketingCampaignInfo(CampaignInfo);
			return operation;
		}

		/// <summary>
		/// ClaimSumForDiscount
		/// </summary>
		/// <param name="item">Item</param>
		/// <param name="claimedSum">ClaimedSum</param>
		/// <param name="forceClaim">Признак того, что позиция полностью заклеймена</param>
		/// <returns>Decimal</returns>
		private decimal ClaimSumForDiscount(LoyaltyOrderItem item, decimal claimedSum, bool forceClaim)
		{
			// Draws a discount from both the item pool and the order pool, and returns how much
			// was actually taken.
			if (context == null) throw new ArgumentNullException(nameof(context));

			// Zero on either side logs a warning and returns 0 without touching the pools or the
			// claimed flag.
			if ((claimedSum == 0) || (item.SumForDiscounts == 0))
			{
				var errMsg = $"Action {action.Id}({action.LogDescription} tried to claim incorrect sum {claimedSum}";
				context.Log.Warn(errMsg);
				return 0;
			}
			
			var sum = claimedSum;

			// E.g. a claim of 50 with 30 left on the item and 20 on the order gives 20, and both
			// pools drop by 20.
			if (sum > item.SumForDiscounts)
			{
				sum = item.SumForDiscounts;
			}

			if (sum > context.SumForDiscounts)
			{
				sum = context.SumForDiscounts;
			}

			item.SumForDiscounts -= sum;
			context.SumForDiscounts -= sum;

			// The item counts as fully claimed once nothing on it is payable, or when the caller
			// forces it.
			if (item.SumForPayment == 0|(forceClaim)) //полная клеймим позицию
				item.Claimed = true;

			return sum;
		}

		/// <summary>
		/// Списание за наличные
		/// </summary>
		/// <param name="item">Позиция</param>
		/// <param name="programType">Тип программы</param>
		/// <param name="limit">Лимит списания</param>
		/// <param name="sumToClaim">Доступная для списания сумма</param>
		/// <returns>Сумма, на которую списывается позиция</returns>
		private decimal ClaimSumForPayment(LoyaltyOrderItem item, ProgramType programType, PaymentLimit limit, decimal sumToClaim)
		{
			// Draws a payment from the item pool and the order pool and returns the amount counted
			// against the limit.
			if (context == null) throw new ArgumentNullException(nameof(context));

			var useProductCount = programType == ProgramType.Product;
			// Product programs take the limit's Count and ignore the remaining value passed in.
			var realSumToClaim = useProductCount ? limit.Count : sumToClaim;
			if ((realSumToClaim == 0) || (item.SumForPayment == 0))
			{
				var errMsg = $"Action {action.Id}({action.LogDescription} tried to claim incorrect sum {realSumToClaim}";
				context.Log.Warn(errMsg);
				return 0;
			}

			// The item's whole payable sum, capped by the order pool, is consumed, but the count
			// is what gets returned.
			if (useProductCount)
			{
				var sum = item.SumForPayment;

				if (sum > context.SumForPayment)
				{
					sum = context.SumForPayment;
				}

				context.SumForPayment -= sum;
				item.SumForPayment -= sum;

				return realSumToClaim;
			}
			else
			{
				// E.g. 100 to claim, 40 payable on the item and 60 on the order gives 40, taken
				// from both pools.
				var sum = realSumToClaim;

				if (sum > item.SumForPayment)
				{
					sum = item.SumForPayment;
				}

				if (sum > context.SumForPayment)
				{
					sum = context.SumForPayment;
				}

				item.SumForPayment -= sum;
				context.SumForPayment -= sum;

				return sum;
			}
		}

		#endregion
	}

	/// <summary>
	/// Возможные вариации списания бонусных денег в кошелек
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public sealed class PaymentLimit : IAppendableToStringBuilder
	{
		/// <summary>
		/// Set only through CreateIntegerLimit, and read through Count, which guards it.
		/// </summary>
		[System.Runtime.Serialization.DataMember] private int? count;

		[System.Runtime.Serialization.DataMember]
		public bool IsInteger { get; private set; }

		[PublicAPI]
		public int Count
		{
			get
			{
				// Reading Count on a money limit, or before a count is set, throws.
				if (!IsInteger || count == null)
					throw new InvalidOperationException("Count is not defined or IsInteger is false.");
				return count.Value;
			}

			private set { count = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public decimal Sum { get; private set; }
			
		/// <summary>
		/// Множество позиций, из которых можно списывать
		/// Возможно, заказ пришел из апи с какими-то блюдами,
		/// и список списываемых позиций отличается
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		[CanBeNull]
		public IEnumerable<LoyaltyOrderItem> MaskItems { get; private set; }

		/// <summary>
		/// Instances come only from the two factory methods; MaskItems starts empty, but a factory
		/// may replace it with null.
		/// </summary>
		private PaymentLimit()
		{
			MaskItems = new List<LoyaltyOrderItem>();
		}

		public static PaymentLimit CreateSimpleLimit(decimal sum, IEnumerable<LoyaltyOrderItem> maskItems)
		{
			return new PaymentLimit
			{
				IsInteger = false,
				Sum = sum,
				MaskItems = maskItems
			};
		}

		/// <summary>
		/// sumEquivalent holds the money value of the count, which CreatePayFromBalanceOperation
		/// uses for its zero check.
		/// </summary>
		public static PaymentLimit CreateIntegerLimit(int count, decimal sumEquivalent, IEnumerable<LoyaltyOrderItem> maskItems)
		{
			return new PaymentLimit
			{
				IsInteger = true,
				Count = count,
				Sum = sumEquivalent,
				MaskItems = maskItems
			};
		}

		/// <summary>
		/// The value the payment loop counts down: products for integer limits, money otherwise.
		/// </summary>
		[PublicAPI]
		public decimal MaxPaymentValue =>
			IsInteger
				? Count
				: Sum;

		/// <summary>
		/// E.g. an integer limit with Sum 150 and Count 3 prints "150/3", and a money limit of 150
		/// prints "150.00" under the invariant culture.
		/// </summary>
		public override string ToString()
		{
			return IsInteger
				? $"{Sum}/{Count:D}"
				: Sum.ToString("F");
		}

		/// <summary>
		/// Добавляет строковое представление экземпляра класса в <see cref="StringBuilder"/>.
		/// </summary>
		/// <param name="sb">Экземпляр <seealso cref="StringBuilder"/>, куда добавится текст.</param>
		/// <returns>Экземпляр <seealso cref="StringBuilder"/>, куда добавился текст.</returns>
		public StringBuilder AppendToStringBuilder(StringBuilder sb)
		{
			// Writes the same shape as ToString, with Sum formatted by the current culture's
			// number format.
			return IsInteger
				? sb.Append(Sum.ToString(NumberFormatInfo.CurrentInfo), "/", Count.ToString("D"))
				: sb.Append(Sum.ToString("F"));
		}
	}
}
