/*
 * Only DigitsOnly is numbered; LettersOnly and DigitsAndLetters take 1 and 2 implicitly.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Coupons
{
    [DataContract]
    public enum CouponSymbolsType
    {
        [EnumMember]
        DigitsOnly = 0,
        
        [EnumMember]
        LettersOnly,
        
        [EnumMember]
        DigitsAndLetters
    }
}
