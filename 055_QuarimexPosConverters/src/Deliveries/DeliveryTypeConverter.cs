/*
 * Maps the contract delivery type to the domain one: client delivery becomes self pickup, courier
 * delivery becomes delivery, and any other value throws InvalidEnumArgumentException.
 */
using System.ComponentModel;

using ContractedDeliveryType = Quarimex.Pos.Contracts.Data.Deliveries.DeliveryType;

namespace Quarimex.Pos.Converters.Deliveries
{
 using Domain.BO.Deliveries;

 public static class DeliveryTypeConverter
 {
  public static DeliveryType ToBo(this ContractedDeliveryType type)
  {
   switch (type)
   {
    case ContractedDeliveryType.DeliveryByClient:
     return DeliveryType.SelfPickup;
    case ContractedDeliveryType.DeliveryByCourier:
     return DeliveryType.Delivery;
   }
   throw new InvalidEnumArgumentException(nameof(type), (int)type, typeof(ContractedDeliveryType));
  }
 }
}
