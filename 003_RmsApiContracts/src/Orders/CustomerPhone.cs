/*
 * Wraps one additional customer phone number as a required string.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class CustomerPhone
    {
        [DataMember(Name = "phone", IsRequired = true)]
        public string Phone { get; set; }
    }
}
