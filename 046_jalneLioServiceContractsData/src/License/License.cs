/*
 * Pairs a short company id with an array of integer license module codes.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.License
{
    using System.Runtime.Serialization;

    [DataContract]
    public class License
    {
        [DataMember]
        public short CompanyId { get; set; }

        [DataMember]
        public int[] LicenseModules { get; set; }
    }
}
