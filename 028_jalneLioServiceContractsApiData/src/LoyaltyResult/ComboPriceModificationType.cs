using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    /// <summary>
    /// How a combo changes the price; values as in jalneLio.Service.Contracts.Data.ComboSettings.ComboPriceModificationType.
    /// </summary>
    [DataContract]
    public enum ComboPriceModificationType
    {
        /// <summary>
        /// Keep each number equal to its namesake in the service enum. DataContract writes the
        /// members by name, so a rename also matters.
        /// </summary>
        [EnumMember]
        FixedPrice = 0,

        [EnumMember]
        FixedPositionPrice = 1,

        [EnumMember]
        CheapestProductDiscountPercent = 2,

        [EnumMember]
        MostExpensiveProductDiscountPercent = 3,

        [EnumMember]
        DiscountPercent = 4,

        [EnumMember]
        FixedCustomPositionPrice = 5
    }
}
