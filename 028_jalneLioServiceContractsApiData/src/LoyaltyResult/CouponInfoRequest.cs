/*
 * Asks for coupon details by number and an optional series.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class CouponInfoRequest
    {
        public CouponInfoRequest(string number, string series)
        {
            Number = number;
            Series = series;
        }
        
        /// <summary>
        /// Marked required on the wire, so the serializer rejects data without a number; series may
        /// be left out.
        /// </summary>
        [DataMember(Name = "number", IsRequired = true)]
        public string Number { get; private set; }
        
        [DataMember(Name = "series")]
        public string Series { get; private set; }
    }
}
