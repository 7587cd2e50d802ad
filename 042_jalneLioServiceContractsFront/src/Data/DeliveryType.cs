using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    /// <summary>
    /// Kind of a delivery order; values as in the POS and loyalty engine DeliveryType.
    /// </summary>
    [DataContract]
    public enum DeliveryType
    {
        [EnumMember]
        Delivery = 0,

        [EnumMember]
        SelfPickup = 1,

        [EnumMember]
        Common = 2
    }
}
