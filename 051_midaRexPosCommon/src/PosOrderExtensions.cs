/*
 * Copies an order DTO onto a PosOrder, then reconciles its delivery and guest binding.
 * UpdateFromDto overwrites the scalar fields and rebuilds the items, passing the existing items to
 * the converter. It recomputes the all-discount total from the DTO items and adds, updates or
 * removes the delivery. When a guest auth result is given, it finishes through UpdateGuest.
 */
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Deliveries;
using Quarimex.Pos.Domain.BO.Guests;
using jalneLio.Common.Logging;
using System.Linq;

namespace midaRex.Pos.Common
{
	public static class PosOrderExtensions
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(PosOrderExtensions));
		
		public static void UpdateFromDto(
			this PosOrder order, Order dto, Delivery delivery, AuthGuestResult authGuestResult, Quarimex.Pos.Contracts.Data.DiscountsMode requestDiscountsMode)
		{
			order.CloseTime = dto.CloseTime;
			order.Items = OrderItemConverter.ToBoList(dto.Items, order.Id, order.Items);
			order.Number = dto.Number;
			order.OpenTime = dto.OpenTime;
			order.PointOfSaleGroupName = dto.PointOfSaleGroupName;
			order.TerminalGroupId = dto.TerminalGroupId;
			order.Sum = dto.Sum;
			order.SumAfterDiscount = dto.SumAfterDiscount;
			// Each item adds SumAfterAllDiscounts, or SumAfterDiscount when that is null: items
			// (90, null/50) give 140.
			order.SumAfterAllDiscounts = dto.Items.Sum(i => i.SumAfterAllDiscounts ?? i.SumAfterDiscount);
			// The mode changes only when the request carries the RefreshDiscounts flag; otherwise
			// the order keeps its current mode.
			order.DiscountsMode = requestDiscountsMode.HasFlag(Quarimex.Pos.Contracts.Data.DiscountsMode.RefreshDiscounts) ? Quarimex.Pos.Domain.BO.DiscountsMode.RefreshDiscounts : order.DiscountsMode;
			order.OrderTypeId = dto.OrderTypeId;
			order.OrderTypeName = dto.OrderTypeName;
			order.IsSplitBill = dto.IsSplitBill;
			order.PriceCategoryId = dto.PriceCategoryId;

			// Both present: the existing delivery is updated in place. Only one present: the
			// order's delivery is replaced, which either removes it or adds the new one. Both
			// null: nothing happens.
			if (delivery != null && order.Delivery != null)
				order.Delivery.Update(delivery);
			else if (order.Delivery != null || delivery != null)
			{
				Log.Debug(delivery == null
					? $"Removing delivery {order.Delivery.Id} from order with id {order.Id}"
					: $"Adding delivery {delivery.Id} to order with id {order.Id}.");
				order.Delivery = delivery;
			}

			if (authGuestResult != null)
				UpdateGuest(order, authGuestResult);
		}

		public static void UpdateGuest(this PosOrder order, AuthGuestResult authGuestResult)
		{
			// A failed authentication leaves the existing guest binding untouched.
			if (!authGuestResult.Success)
				return;
			var guest = authGuestResult.Guest;
			var authCredential = authGuestResult.AuthCredential;
			var authType = authGuestResult.AuthType;

			// An unbound order takes the guest and its credential and auth type. If the same guest
			// is already bound, the stored credential and auth type are kept.
			if (order.GuestId == null)
			{
				order.GuestId = guest.Id;
				order.AuthCredential = authCredential;
				order.AuthType = authType;
			}
			else if (order.GuestId != guest.Id)
			{
				// Rebinding to a different guest is logged with the old and new binding before the
				// fields are overwritten.
				Log.InfoFormat(
					"Updating order's guest binding. Order id {0}. Before: {1} ({2}:{3}), after: {4} ({5}:{6}).",
					order.Id, order.GuestId, order.AuthType, order.AuthCredential, guest, authType, authCredential);
				order.GuestId = guest.Id;
				order.AuthCredential = authCredential;
				order.AuthType = authType;
			}
		}

	}
}
