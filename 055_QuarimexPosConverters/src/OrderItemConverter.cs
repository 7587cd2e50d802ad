/*
 * Converts incoming order item contracts for one order into domain order items, taking payment
 * totals from items already stored. ToBo and ToBoList both go through ToBoEnumerable, which
 * rejects null input and repeated non-null ids. It then maps each item with the per-item ToBo,
 * passing the stored item that has the same id. The per-item mapping fills in a missing id and
 * parent and converts the item type enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BO = Quarimex.Pos.Domain.BO;
using jalneLio.Common.Exceptions;
using OrderItemData = Quarimex.Pos.Contracts.Data.OrderItem;

namespace Quarimex.Pos.Converters
{
	public static class OrderItemConverter
	{
		public static BO.OrderItem[] ToBo(this ICollection<OrderItemData> orderItems, Guid orderId,
			ICollection<BO.OrderItem> storedOrderItems)
		{
			return orderItems.ToBoEnumerable(orderId, storedOrderItems).ToArray();
		}

		public static List<BO.OrderItem> ToBoList(this ICollection<OrderItemData> orderItems, Guid orderId,
			ICollection<BO.OrderItem> storedOrderItems)
		{
			return orderItems.ToBoEnumerable(orderId, storedOrderItems).ToList();
		}

		private static IEnumerable<BO.OrderItem> ToBoEnumerable(this ICollection<OrderItemData> orderItems, Guid orderId,
			ICollection<BO.OrderItem> storedOrderItems)
		{
			if (orderItems == null)
			{
				throw new ArgumentNullException(nameof(orderItems));
			}

			// Items without an id are left out of this check, so any number of new items may be
			// sent; two items that share an id raise a 400 ApiException before any item is mapped.
			if (orderItems.Where(soi => soi.Id != null).GroupBy(soi => soi.Id).Any(g => g.Count() > 1))
			{
				throw new ApiException("Duplicate order item ids", HttpStatusCode.BadRequest, ErrorCodes.CardInvalidRequestData);
			}

			// Select is deferred, so the mapping runs when ToArray or ToList enumerates.
			// SingleOrDefault throws if two stored items share the id, and when storedOrderItems
			// is null every item is mapped with no stored match.
			return orderItems.Select(i => i.ToBo(orderId, storedOrderItems?.SingleOrDefault(soi => soi.Id == i.Id)));
		}

		private static BO.OrderItem ToBo(this OrderItemData orderItem, Guid orderId, BO.OrderItem storedOrderItem)
		{
			if (orderItem == null)
			{
				throw new ArgumentNullException(nameof(orderItem));
			}
			// A missing id gets a new Guid and a missing parent becomes the order id, so top-level
			// items hang off the order. Bonus and wallet paid sums come only from the stored item
			// and are zero when none matches. SumAfterAllDiscounts falls back to SumAfterDiscount.
			return new BO.OrderItem
			{
				Id = orderItem.Id ?? Guid.NewGuid(),
				ParentId = orderItem.ParentId ?? orderId,
				ComboId = orderItem.ComboInformation?.ComboId,
				ComboSourceId = orderItem.ComboInformation?.ComboSourceId,
				ComboGroupId = orderItem.ComboInformation?.GroupId,
				ComboSize = orderItem.ComboInformation?.Size,
				Amount = orderItem.Amount,
				Comment = orderItem.Comment,
				PrintTime = orderItem.PrintTime,
				ProductCategory = orderItem.ProductCategory,
				Size = orderItem.Size,
				ProductCode = orderItem.ProductCode,
				ProductName = orderItem.ProductName,
				Sum = orderItem.Sum,
				SumAfterDiscount = orderItem.SumAfterDiscount,
				SumAfterAllDiscounts = orderItem.SumAfterAllDiscounts ?? orderItem.SumAfterDiscount,
				SumPaidByBonuses = storedOrderItem?.SumPaidByBonuses ?? decimal.Zero,
				SumPaidByMoneyWallet = storedOrderItem?.SumPaidByMoneyWallet ?? decimal.Zero,
				ItemType = orderItem.ItemType.ToBo(),
				IsSplitBill = orderItem.IsSplitBill
			};
		}

		/// <summary>
		/// The four contract item types map one to one; any other value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static BO.OrderItem.OrderItemType ToBo(this OrderItemData.OrderItemType type)
		{
			switch (type)
			{
				case OrderItemData.OrderItemType.ProductItem:
					return BO.OrderItem.OrderItemType.ProductItem;
				case OrderItemData.OrderItemType.CommonModifier:
					return BO.OrderItem.OrderItemType.CommonModifier;
				case OrderItemData.OrderItemType.CompoundComponent:
					return BO.OrderItem.OrderItemType.CompoundComponent;
				case OrderItemData.OrderItemType.Modifier:
					return BO.OrderItem.OrderItemType.Modifier;
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, "Unexpected order item type");
			}
		}
	}
}
