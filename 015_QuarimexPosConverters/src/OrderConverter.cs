/*
 * Turns an order sent by the frontend into a PosOrder, converting its items through
 * OrderItemConverter and attaching the supplied delivery and guest authentication details.
 */
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Deliveries;
using Quarimex.Pos.Domain.BO.Guests;
using BraratroOrder = Quarimex.Pos.Contracts.Data.Order;

namespace Quarimex.Pos.Converters {
    public static class OrderConverter {
        /// <summary>
        /// Converts <see cref="BraratroOrder"/> sent from frontend to <see cref="PosOrder"/>.
        /// </summary>
        /// <param name="order">DTO to convert</param>
        public static PosOrder ToBo(this BraratroOrder order, Delivery delivery, AuthGuestResult authGuestResult)
        {
            // The three totals are recomputed from the items instead of being read from the DTO.
            // For example, items with Sum 100 and 50 give Sum 150. An item with no
            // SumAfterAllDiscounts contributes its SumAfterDiscount. No stored items are passed,
            // so every item's bonus and wallet sums start at 0. A null authGuestResult gives no
            // guest, no credential and AuthType.None.
            return new PosOrder
            {
                Id = order.Id,
                Items = order.Items.ToBo(order.Id, null),
                Number = order.Number,
                OpenTime = order.OpenTime,
                PointOfSaleGroupName = order.PointOfSaleGroupName,
                Sum = order.Items.Sum(i => i.Sum),
                SumAfterDiscount = order.Items.Sum(i => i.SumAfterDiscount),
                SumAfterAllDiscounts = order.Items.Sum(i => i.SumAfterAllDiscounts ?? i.SumAfterDiscount),
                GuestId = authGuestResult?.Guest?.Id,
                AuthCredential = authGuestResult?.AuthCredential,
                AuthType = authGuestResult?.AuthType ?? AuthType.None,
                Delivery = delivery,
                CloseTime = order.CloseTime,
                OrderTypeId = order.OrderTypeId,
            };
        }
    }
}
