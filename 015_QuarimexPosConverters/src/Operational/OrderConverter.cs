/*
 * Builds the server synchronization Order DTO from a POS order. The caller supplies the guest's
 * main-server id separately, while the local guest id comes from the order itself.
 */
using System;
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using jalneLio.Common;

namespace Quarimex.Pos.Converters.Operational
{
    public static class OrderConverter
    {
        public static Order ToApiDto(this PosOrder order, Guid? guestMainServerId)
        {
            // Only the order is checked; a null guestMainServerId is allowed and is sent as is.
            if (order is null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // An OpenTime still at DateTimeOffset.MinValue is replaced with the current
            // SystemTime.NowOffset, so the server never gets the minimum value as an open time.
            return new Order
            {
                Id = order.Id,
                Sum = order.Sum,
                SumAfterDiscount = order.SumAfterDiscount,
                Number = order.Number,
                OpenTime = order.OpenTime > DateTimeOffset.MinValue ? order.OpenTime : SystemTime.NowOffset,
                CloseTime = order.CloseTime,
                MainServerGuestId = guestMainServerId,
                PosGuestId = order.GuestId,
                CertificateId = order.CertificateId,
                CouponId = order.CouponId
            };
        }
    }
}
