/*
 * Converts frontend order items into domain order items. The public overload walks the array and
 * pairs each incoming item with a stored item of the same Id, if one is given. The private
 * overload builds each domain item, carrying payment sums from the stored item, and the type
 * overload maps the item kind.
 */
using System;
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using BraratroOrderItem = Quarimex.Pos.Contracts.Data.OrderItem;

namespace Quarimex.Pos.Converters {
    public static class OrderItemConverter {
        /// <summary>
        /// Converts collection of <see cref="BraratroOrderItem"/>s sent from frontend.
        /// </summary>
        public static Domain.BO.OrderItem[] ToBo(this BraratroOrderItem[] orderItems, Guid orderId, Domain.BO.OrderItem[] storedOrderItems)
        {
            // The array itself must not be null; storedOrderItems may be null, in which case no
            // item finds a stored match.
            if (orderItems == null)
            {
                throw new ArgumentNullException(nameof(orderItems));
            }
            
            // SingleOrDefault throws if more than one stored item shares an id, so stored items
            // are expected to have unique ids.
            return orderItems.Select(i => i.ToBo(orderId, storedOrderItems?.SingleOrDefault(soi => soi.Id == i.Id)))
                .ToArray();
        }

        private static Domain.BO.OrderItem ToBo(this BraratroOrderItem orderItem, Guid orderId, Domain.BO.OrderItem storedOrderItem)
        {
            // A null element inside the array fails here, not in the caller.
            if (orderItem == null)
            {
                throw new ArgumentNullException(nameof(orderItem));
            }
            
            // An item without an Id gets a fresh Guid on every conversion. An item without a
            // ParentId is parented to the order itself. SumAfterAllDiscounts falls back to
            // SumAfterDiscount. Bonus and money-wallet sums are never read from the frontend: they
            // are copied from the matched stored item, or set to 0 for an item with no match.
            return new Domain.BO.OrderItem
            {
                Id = orderItem.Id ?? Guid.NewGuid(),
                ParentId = orderItem.ParentId ?? orderId,
                ComboId = orderItem.ComboInformation?.ComboId,
                ComboSourceId = orderItem.ComboInformation?.ComboSourceId,
                ComboGroupId = orderItem.ComboInformation?.GroupId,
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
                SumPaidByBonuses = storedOrderItem != null ? storedOrderItem.SumPaidByBonuses : 0,
                SumPaidByMoneyWallet = storedOrderItem != null ? storedOrderItem.SumPaidByMoneyWallet : 0,
                ItemType = orderItem.ItemType.ToBo()
            };
        }

        private static Domain.BO.OrderItem.OrderItemType ToBo(this BraratroOrderItem.OrderItemType type)
        {
            // The four item kinds map by name; any other value throws ArgumentOutOfRangeException.
            switch (type)
            {
                case BraratroOrderItem.OrderItemType.Compound:
                    return Domain.BO.OrderItem.OrderItemType.Compound;
                case BraratroOrderItem.OrderItemType.Product:
                    return Domain.BO.OrderItem.OrderItemType.Product;
                case BraratroOrderItem.OrderItemType.PrepaidService:
                    return Domain.BO.OrderItem.OrderItemType.PrepaidService;
                case BraratroOrderItem.OrderItemType.Service:
                    return Domain.BO.OrderItem.OrderItemType.Service;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }
    }
}
