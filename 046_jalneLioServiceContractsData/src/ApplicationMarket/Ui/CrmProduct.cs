/*
 * Serializable CRM product record: nullable local id, CRM and price book ids, name, decimal price,
 * minimum and optional maximum order counts, license type and deletion flag.
 */
using System;

using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
    [DataContract]
    public class CrmProduct
    {
        [DataMember(IsRequired = true)]
        public Guid? Id { get; set; }

        [DataMember(IsRequired = true)]
        public long CrmId { get; set; }

        [DataMember(IsRequired = true)]
        public long PriceBookId { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public decimal Price { get; set; }

        [DataMember(IsRequired = true)]
        public decimal MinOrderCount { get; set; }

        /// <summary>
        /// May be present with a null value; nothing here keeps it at or above MinOrderCount.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal? MaxOrderCount { get; set; }

        [DataMember(IsRequired = true)]
        public ProductLicenseType LicenseType { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }
    }
}
