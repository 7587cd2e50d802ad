/*
 * Maps the contract delivery type to the domain delivery type by name. Only Hall and HomeDelivery
 * are known.
 */
using Quarimex.Pos.Domain.BO.Deliveries;

namespace Quarimex.Pos.Converters.Deliveries
{
    public static class DeliveryTypeConverter
    {
        public static DeliveryType ToBo(this Quarimex.Pos.Contracts.Data.Deliveries.DeliveryType type)
        {
            switch (type)
            {
                case Quarimex.Pos.Contracts.Data.Deliveries.DeliveryType.Hall:
                    return global::Quarimex.Pos.Domain.BO.Deliveries.DeliveryType.Hall;
                case Quarimex.Pos.Contracts.Data.Deliveries.DeliveryType.HomeDelivery:
                    return global::Quarimex.Pos.Domain.BO.Deliveries.DeliveryType.HomeDelivery;
                // Any other value, such as an integer cast into the enum, raises
                // InvalidEnumArgumentException carrying its numeric value and the enum type.
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("type", (int)type, typeof(Quarimex.Pos.Contracts.Data.Deliveries.DeliveryType));
            }
        }
    }
}
