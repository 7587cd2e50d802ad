using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Template a program was made from; members as in jalneLio.Service.Contracts.Front.Data.TemplateType.
    /// </summary>
    [DataContract]
    public enum TemplateType
    {
        [EnumMember]
        None,
        [EnumMember]
        BraratroWebBonusProgram,
        [EnumMember]
        BraratroWebDiscountProgram,
        [EnumMember]
        BraratroWebNthDishProgram,
        [EnumMember]
        BraratroWebManualOrderAnonymousDiscount,
        [EnumMember]
        BraratroWebAutoOrderAnonymousDiscount,
        [EnumMember]
        BraratroWebAutoDishAnonymousDiscount,
        [EnumMember]
        BraratroWebPromotionsProgram,
        [EnumMember]
        BraratroWebNthDishPromotionsProgram,
        /// <summary>
        /// A program that comes from an external system.
        /// </summary>
        [EnumMember]
        External
    }
}
