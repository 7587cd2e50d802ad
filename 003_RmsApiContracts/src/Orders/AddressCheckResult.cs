/*
 * Result contract with one required flag: whether the checked address lies inside a zone.
 */
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class AddressCheckResult
    {
        [DataMember(Name = "addressInZone", IsRequired = true)]
        public bool AddressInZone { get; set; }
    }
}
