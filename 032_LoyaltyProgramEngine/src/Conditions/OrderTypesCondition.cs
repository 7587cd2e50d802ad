/*
 * Decides whether an order's fulfilment matches a campaign's delivery restrictions. Without
 * delivery data only the Common delivery type can pass, and then only the order-type check
 * applies. With delivery data the checks run in a fixed order and return the first failure:
 * delivery type, order type, marketing source mask, source mask, then street, city and region
 * masks unless the type is SelfPickup. Order types are matched by ID first. Names are used as a
 * fallback only when the ID and name lists have equal counts, and two null lists also count as
 * equal.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Helpers;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
	public abstract class BaseOrderTypesCondition : BaseCondition<OrderTypesConditionSettings>
	{
	}

	public class OrderTypesCondition : BaseOrderTypesCondition, IOrderCondition
	{
		public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo)
		{
			var delivery = context.Delivery;
			var currentSettings = settings.CurrentSettings;
			var orderTypeId = context.Order.OrderTypeId;
			var orderTypeName = context.Order.OrderTypeName;

			// A missing delivery object is treated as the Common delivery type, so any other
			// configured type fails here.
			if (delivery == null)
			{
				if (currentSettings.DeliveryType != DeliveryType.Common)
				{
					IConditionCheckResult result = ConditionCheckResult.GetNotSatisfied($"delivery=null, condition={currentSettings.DeliveryType}");
					return result;
				}

				return GetOrderTypeCheckResult(orderTypeId, orderTypeName, currentSettings);
			}

			if (delivery.DeliveryType != currentSettings.DeliveryType)
			{
				return ConditionCheckResult.GetNotSatisfied($"deliveryType={delivery.DeliveryType}, condition={currentSettings.DeliveryType}");
			}
			if (!CheckOrderType(orderTypeId, currentSettings.OrderTypeIds))
			{
				// Example: IDs [A, B] and names [Hall, Bar] with an order of type C named Hall
				// passes on the name. IDs [A] with null names fails at once.
				if (currentSettings.OrderTypeIds?.Count == currentSettings.OrderTypeNames?.Count)
				{
					// Если разное количество, то была накладка v288.6.0 - в версиях до нее до орг. типа были доступны только
					// варианты БД - имена отсутствовали, после - только имена.
					// В этом случае будет срабатывать условие, на которое среагировал харкод и с новой версии старые акции
					// работали как раньше
					if (!CheckOrderTypeName(orderTypeName, currentSettings.OrderTypeNames))
					{
						return GetNotSatisfiedOrderTypeCheckResult(orderTypeId, currentSettings.OrderTypeIds, orderTypeName, currentSettings.OrderTypeNames);
					}
				}
				else
				{
					return GetNotSatisfiedOrderTypeCheckResult(orderTypeId, currentSettings.OrderTypeIds, orderTypeName, currentSettings.OrderTypeNames);
				}
			}
			if (!string.IsNullOrEmpty(currentSettings.MarketingSourceMask))
			{
				// A missing marketing source is matched as an empty string rather than passed as
				// null.
				if (!WildcardHelper.WildcardsMatch(delivery.MarketingSource ?? string.Empty, currentSettings.MarketingSourceMask, false))
				{
					return ConditionCheckResult.GetNotSatisfied($"marketingSource={delivery.MarketingSource}, condition={currentSettings.MarketingSourceMask}");
				}
			}
			if (!string.IsNullOrEmpty(currentSettings.SourceMask))
			{
				if (!WildcardHelper.WildcardsMatch(delivery.SourceKey ?? string.Empty, currentSettings.SourceMask, false))
				{
					return ConditionCheckResult.GetNotSatisfied($"sourceKey={delivery.SourceKey}, condition={currentSettings.SourceMask}");
				}
			}
			// Self-pickup orders have no address to check, so the street, city and region masks
			// are skipped.
			if (currentSettings.DeliveryType == DeliveryType.SelfPickup)
			{
				return ConditionCheckResult.GetSatisfied();
			}
			if (!string.IsNullOrEmpty(currentSettings.StreetMask))
			{
				// Address masks require a non-empty field, so a missing street fails before any
				// wildcard matching.
				if (string.IsNullOrEmpty(delivery.Street) || !WildcardHelper.WildcardsMatch(delivery.Street, currentSettings.StreetMask, false))
				{
					return ConditionCheckResult.GetNotSatisfied($"street={delivery.Street}, condition={currentSettings.StreetMask}");
				}
			}
			if (!string.IsNullOrEmpty(currentSettings.CityMask))
			{
				if (string.IsNullOrEmpty(delivery.City) || !WildcardHelper.WildcardsMatch(delivery.City, currentSettings.CityMask, false))
				{
					return ConditionCheckResult.GetNotSatisfied($"city={delivery.City}, condition={currentSettings.CityMask}");
				}
			}
			if (!string.IsNullOrEmpty(currentSettings.RegionMask))
			{
				if (string.IsNullOrEmpty(delivery.Region) || !WildcardHelper.WildcardsMatch(delivery.Region, currentSettings.RegionMask, false))
				{
					return ConditionCheckResult.GetNotSatisfied($"region={delivery.Region}, condition={currentSettings.RegionMask}");
				}
			}

			return ConditionCheckResult.GetSatisfied();
		}

		private static bool CheckOrderType(Guid? orderTypeId, List<Guid> allowOrderTypeIds)
		{
			// An empty or null allow-list accepts every order, including one with no type ID.
			return allowOrderTypeIds.IsNullOrEmpty() ||
				orderTypeId.HasValue && allowOrderTypeIds.Contains(orderTypeId.Value);
		}

		private static bool CheckOrderTypeName(string orderTypeName, List<string> allowOrderTypeNames)
		{
			return allowOrderTypeNames.IsNullOrEmpty() ||
				!string.IsNullOrEmpty(orderTypeName) && allowOrderTypeNames.Contains(orderTypeName);
		}

		/// <summary>
		/// Used when there is no delivery. It applies the same ID-then-name logic as the main path,
		/// but here a name match returns satisfied directly.
		/// </summary>
		private static IConditionCheckResult GetOrderTypeCheckResult(Guid? orderTypeId, string orderTypeName, OrderTypesConditionSettings currentSettings)
		{

			if (CheckOrderType(orderTypeId, currentSettings.OrderTypeIds))
			{
				return ConditionCheckResult.GetSatisfied();
			}

			// Та же история с невозможностью значимо проверить тип заказа до версии 288.6.0
			if (currentSettings.OrderTypeIds?.Count == currentSettings.OrderTypeNames?.Count)
			{
				if (!CheckOrderTypeName(orderTypeName, currentSettings.OrderTypeNames))
				{
					return GetNotSatisfiedOrderTypeCheckResult(orderTypeId, currentSettings.OrderTypeIds, orderTypeName, currentSettings.OrderTypeNames);
				}

				return ConditionCheckResult.GetSatisfied();
			}
			return GetNotSatisfiedOrderTypeCheckResult(orderTypeId, currentSettings.OrderTypeIds, orderTypeName, currentSettings.OrderTypeNames);
		}

		private static IConditionCheckResult GetNotSatisfiedOrderTypeCheckResult(
			Guid? orderTypeId,
			List<Guid> allowOrderTypeIds,
			string orderTypeName,
			List<string> allowOrderTypeNames)
		{
			// Callers reach this only after the ID check failed, which needs a non-empty ID list,
			// so only the name list needs a null guard here.
			string result = allowOrderTypeNames != null ? string.Join("', '", allowOrderTypeNames) : "null";
			return ConditionCheckResult.GetNotSatisfied($"orderType='{orderTypeId}', condition values: " +
					$"'{string.Join($"', '", allowOrderTypeIds)}'; orderTypeName='{orderTypeName}', " +
					$"condition values: '{result}'");
		}
	}

	public sealed class OrderTypesConditionSettings : IActionConditionSettings
	{
		/// <summary>
		/// Must equal the order's delivery type exactly; Common also stands for orders without
		/// delivery data.
		/// </summary>
		public DeliveryType DeliveryType;
		public List<Guid> OrderTypeIds;

		//  Использовать, если БД созданы до 25-03-2015. Используются только варианты БД - имена отсутствуют
		public List<string> OrderTypeNames;

		public string SourceMask;
		public string MarketingSourceMask;
		public string RegionMask;
		public string StreetMask;
		public string CityMask;

		/// <summary>
		/// Builds a new five-entry list on each access, in a fixed order, keeping null for unset
		/// masks.
		/// </summary>
		public List<string> AllMasks => new List<string>(5)
		{
			SourceMask,
			MarketingSourceMask,
			RegionMask,
			StreetMask,
			CityMask
		};
	}
}
