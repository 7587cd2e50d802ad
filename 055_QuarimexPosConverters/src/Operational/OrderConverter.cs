/*
 * Converts a POS order to the server sync order, copying its sums, number, times and linked Ids.
 * The caller supplies the guest's main server Id.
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
   // A null order throws ArgumentNullException.
   if (order == null)
    throw new ArgumentNullException(nameof(order));

   return new Order
   {
    Id = order.Id,
    Sum = order.Sum,
    SumAfterDiscount = order.SumAfterDiscount,
    Number = order.Number,
    IsDelivery = order.IsDelivery,
    OpenTime = order.OpenTime > DateTimeOffset.MinValue ? order.OpenTime : SystemTime.NowOffset,
    CloseTime = order.CloseTime,
    MainServerGuestId = guestMainServerId,
    PosGuestId = order.GuestId,
    CertificateId = order.CertificateId,
    CouponId = order.CouponId,
    TerminalGroupId = order.TerminalGroupId
   };
  }
 }
}
