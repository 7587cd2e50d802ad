/*
 * Promo data contract with a required code and required text.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Order
{
    [DataContract]
    public class PromoInfo
    {
        [DataMember(Name = "promoCode", IsRequired = true)]
        public string PromoCode { get; set; }
        
        [DataMember(Name = "promoText", IsRequired = true)]
        public string PromoText { get; set; }
    }
}
