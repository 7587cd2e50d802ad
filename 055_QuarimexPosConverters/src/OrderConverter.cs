/*
 * Builds the POS business-object order from a contract order plus optional delivery and guest
 * authorisation. Guest fields become null, or AuthType.None, when there is no authorisation. The
 * order totals are recomputed as sums over the items. For SumAfterAllDiscounts, an item without
 * its own value falls back to SumAfterDiscount: items (after 90, all null) and (after 45, all 40)
 * give 130.
 */
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Deliveries;
using Quarimex.Pos.Domain.BO.Guests;

namespace Quarimex.Pos.Converters
{
	public static class OrderConverter
	{
		public static PosOrder ToBo(this Order order, Delivery delivery, AuthGuestResult authGuestResult)
		{
			var bo = new PosOrder
			{
				GuestId = authGuestResult?.Guest?.Id,
				AuthCredential = authGuestResult?.AuthCredential,
				AuthType = authGuestResult?.AuthType ?? AuthType.None,
				Delivery = delivery, 
				Id = order.Id, 
				Items = OrderItemConverter.ToBo(order.Items, order.Id, null), 
				Number = order.Number, 
				OpenTime = order.OpenTime,
				CloseTime = order.CloseTime,
				PointOfSaleGroupName = order.PointOfSaleGroupName,
				TerminalGroupId = order.TerminalGroupId,
				Sum = order.Items.Sum(i => i.Sum),
				SumAfterDiscount = order.Items.Sum(i => i.SumAfterDiscount),
				SumAfterAllDiscounts = order.Items.Sum(i => i.SumAfterAllDiscounts ?? i.SumAfterDiscount),
				OrderTypeId = order.OrderTypeId,
				OrderTypeName = order.OrderTypeName,
				IsSplitBill = order.IsSplitBill,
				PriceCategoryId = order.PriceCategoryId
			};

			return bo;
		}
	}
}
