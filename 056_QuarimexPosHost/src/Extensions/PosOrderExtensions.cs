/*
 * Applies an order DTO onto a stored PosOrder and can rebind the order's guest from an
 * authentication result. UpdateFromDto overwrites the order's fields and items, then calls
 * UpdateGuest only when an auth result is supplied.
 */
using System.Linq;

using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Guests;
using Quarimex.Pos.Contracts.Data;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;

namespace Quarimex.Pos.Host.Extensions
{
    public static class PosOrderExtensions
    {
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(PosOrderExtensions));

		public static void UpdateFromDto(this PosOrder order, Order dto, AuthGuestResult authGuestResult, Contracts.Data.DiscountsMode requestDiscountsMode)
        {
			order.CloseTime = dto.CloseTime;
			// The current items are copied with ToArray before Set replaces the collection, so the
			// converter reads a snapshot that the replacement does not alter.
			order.Items.Set(OrderItemConverter.ToBo(dto.Items, order.Id, order.Items.ToArray()));
            order.Number = dto.Number;
			order.OpenTime = dto.OpenTime;
			order.PointOfSaleGroupName = dto.PointOfSaleGroupName;
			order.Sum = dto.Sum;
			order.SumAfterDiscount = dto.SumAfterDiscount;
			// Each item's SumAfterAllDiscounts is used, falling back to SumAfterDiscount when it
			// is null; items (null, 90) and (45, 50) give 90 + 45 = 135.
			order.SumAfterAllDiscounts = dto.Items.Sum(i => i.SumAfterAllDiscounts ?? i.SumAfterDiscount);
			// Switches to Calculate only when the request flags include it; otherwise the order's
			// mode is kept, so this line never clears Calculate.
			order.DiscountsMode = requestDiscountsMode.HasFlag(Contracts.Data.DiscountsMode.Calculate) ? Domain.BO.DiscountsMode.Calculate : order.DiscountsMode;

			if (authGuestResult != null)
			{
				UpdateGuest(order, authGuestResult);
			}
		}

		/// <summary>
		/// A failed authentication leaves the order unchanged. An unbound order takes the guest
		/// silently, and a different guest is logged then replaced. If the guest is the same, the
		/// stored credential and auth type are kept even when the new ones differ.
		/// </summary>
		public static void UpdateGuest(PosOrder order, AuthGuestResult authGuestResult)
		{
			if (!authGuestResult.Success)
			{
				return;
			}

			var guest = authGuestResult.Guest;
			var authCredential = authGuestResult.AuthCredential;
			var authType = authGuestResult.AuthType;

			if (!order.GuestId.HasValue)
			{
				order.GuestId = guest.Id;
				order.AuthCredential = authCredential;
				order.AuthType = authType;
				return;
			}

			if (order.GuestId != guest.Id)
			{
				Log.InfoFormat("Updating order's guest binding. Order id {0}. Before: {1} ({2}:{3}), after: {4} ({5}:{6}).", order.Id, order.GuestId, order.AuthType, order.AuthCredential, guest, authType, authCredential);
				order.GuestId = guest.Id;
				order.AuthCredential = authCredential;
				order.AuthType = authType;
			}
		}
	}
}
