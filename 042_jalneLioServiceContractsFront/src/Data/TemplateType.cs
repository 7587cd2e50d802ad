/*
 * Template kinds exchanged through data contract serialization, with None first and the other
 * members naming program and discount templates.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    [DataContract]
    public enum TemplateType
    {
        /// <summary>
        /// None takes the implicit value 0, so an unset field of this type reads as None.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember]
        BraratroWebBonusProgram,
        [EnumMember]
        BraratroWebDiscountProgram,
        [EnumMember]
        BraratroWebNthDishProgram

        // braratroWeb
        , [EnumMember]
        BraratroWebManualOrderAnonymousDiscount
        , [EnumMember]
        BraratroWebAutoOrderAnonymousDiscount
        , [EnumMember]
        BraratroWebAutoDishAnonymousDiscount
        , [EnumMember]
        BraratroWebPromotionsProgram
        , [EnumMember]
        BraratroWebNthDishPromotionsProgram
    }
}
