using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    /// <summary>
    /// Promotion kind of a marketing campaign; values as in
    /// jalneLio.Domain.BO.MarketingCampaign.BraratroWebPromotionType, 0 meaning none.
    /// </summary>
    [DataContract]
    public enum BraratroWebPromotionType
    {
        /// <summary>
        /// Keep numbers equal to the domain enum. 0 is also what an unset field holds.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        Main = 1,

        [EnumMember]
        Ranks = 2,

        [EnumMember]
        BasePromotion = 3,

        [EnumMember]
        NthDishPromotion = 4,

        [EnumMember]
        WelcomeBonusPromotion = 5,

        [EnumMember]
        ManualPromotion = 6,

        [EnumMember]
        BirthdayPromotion = 7,

        [EnumMember]
        FreeNthDishPromotion = 8,

        [EnumMember]
        HappyHourPromotion = 9
    }
}
