/*
 * Tracks how many matching products a guest has bought across orders and tests that total against
 * a threshold. A persistent loyalty counter, identified by LoyaltyCounterId, holds past purchases.
 * CheckCondition adds the current order's matching quantity to it, then either compares the total
 * or, in Multiply mode, counts whole multiples. GetOperation produces the counter increment for
 * the current order. CounterMetricId and Period expose the counter identity and history window to
 * code outside the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using Newtonsoft.Json;
using Brarovo.Framework.Common;
using static LoyaltyProgramEngine.Conditions.ConditionCheckResult;

namespace LoyaltyProgramEngine.Conditions
{
	public abstract class BaseProductCountHistoryCondition : BaseCondition<ProductCountHistoryConditionSettings>
	{
		// После обновления проекта, настройки проинициализируются с LoyaltyCounterId равным Guid.Empty, 
		// что нельзя будет отличить от случая, когда шаблон счетчика еще не создан в БД.
		// Заменим его на новый Guid, а в случае отсутствия шаблона в БД - проинициализируем его.
		protected ProductCountHistoryConditionSettings SetSettings(Guid loyaltyCounterId)
		{
			var currentSettings = settings.CurrentSettings;
			// The counter ID is chosen only once; after that, Initialized stays true and later
			// calls keep the ID even if a different one is passed.
			if (!currentSettings.Initialized)
				currentSettings.LoyaltyCounterId = loyaltyCounterId == Guid.Empty ? Guid.NewGuid() : loyaltyCounterId;
			currentSettings.Initialized = true;
			return currentSettings;
		}
	}

	public class ProductCountHistoryConditionSettings : IActionConditionSettings
	{
		public bool Initialized;

		public Guid LoyaltyCounterId;

		public MaskType MaskType;
		public int Value;
		public OrderHistoryPeriod Period;

		public List<WildcardWithSizeItem> MaskItems = new List<WildcardWithSizeItem>();

	    public CompareOperationTypeWithMultiply Operation = CompareOperationTypeWithMultiply.GreaterOrEqual;

		public bool MultiplicityEnabled;
	}

	public class ProductCountHistoryCondition : BaseProductCountHistoryCondition, IGuestCounterCondition, IOutOfEngineAction
	{
		public IConditionCheckResult CheckCondition(IGuestCounterLoyaltyContext context, MarketingCampaignInfo campaignInfo)
		{
			if (context.GuestId == null)
				return ConditionCheckResult.NotSatisfied.GuestNotSet;
			var currentSettings = settings.CurrentSettings;
			decimal counterValue = context.GetLoyaltyCounterValue(context.GuestId.Value, currentSettings.LoyaltyCounterId);
			// Only order-bearing contexts add current items; otherwise just the stored counter is
			// checked.
			int fitCount = context is IOrderActionContext orderContext ? CountOrderItemsMatchingCondition(orderContext.OrderItems) : 0;
			if (currentSettings.Operation == CompareOperationTypeWithMultiply.Multiply)
			{
				if (currentSettings.Value == 0)
					return ConditionCheckResult.NotSatisfied.ConditionNumberToCheckIsZero;
				
				// Only the remainder of the stored counter carries over, so multiples already
				// completed are not counted again. Example: counter 7, Value 5 and 4 matching
				// items give 2+4=6, and floor(6/5) gives 1 time.
				decimal currentValue = (counterValue % currentSettings.Value) + fitCount;
				int actualTimesCount = (int)Math.Floor(currentValue / currentSettings.Value);
				if (actualTimesCount <= 0)
					return GetNotSatisfied($"{currentSettings.Operation}: actual={currentValue} ({counterValue}%{currentSettings.Value}+{fitCount}), condition={currentSettings.Operation:G} {currentSettings.Value}");

				return GetSatisfied(currentSettings.MultiplicityEnabled ? actualTimesCount : 1);
			}
			context.Log.Info($"{this} check: actual={counterValue}+{fitCount}, condition={currentSettings.Operation:G} {currentSettings.Value}");
			return CheckSum(fitCount + counterValue, currentSettings.Value, currentSettings.Operation, currentSettings.MultiplicityEnabled, nameof(ProductCountHistoryCondition));
		}
		
		public Guid CounterMetricId => settings.CurrentSettings.LoyaltyCounterId;
		public OrderHistoryPeriod Period => settings.CurrentSettings.Period;

		public BaseOperation GetOperation(IOrderActionContext context)
		{
			if (context.GuestId == null)
				return null;

			int fitCount = CountOrderItemsMatchingCondition(context.OrderItems);
			// Returns null, meaning no counter change, when nothing in the order matches.
			if (fitCount > 0)
				return new ChangeCounterValueOperation(context.GuestId.Value, settings.CurrentSettings.LoyaltyCounterId, fitCount, Id);

			return null;
		}

		private int CountOrderItemsMatchingCondition(ICollection<LoyaltyOrderItem> orderItems)
		{
			var wildcardItems = settings.CurrentSettings.MaskItems;

			// An empty MaskItems list matches nothing, so the count is 0. Amounts are truncated to
			// int per ParentId group, so two halves under one parent count as 1, while halves
			// under different parents count as 0.
			return orderItems
				.Where(orderItem => wildcardItems.Any((wi) => wi.Match(orderItem)))
				.GroupBy(i => i.ParentId)
				.Sum(group => (int)group.Sum(i => i.Amount));
		}
	}
}
