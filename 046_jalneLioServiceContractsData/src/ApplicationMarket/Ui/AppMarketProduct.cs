/*
 * Serializable market product: nullable id, name, description, logo URL, deletion flag, CRM
 * product and price book ids, and flags for free products and hidden prices. Every member is
 * required.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
    [DataContract]
    public class AppMarketProduct
    {
        [DataMember(IsRequired = true)]
        public Guid? Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Virtual, so a subclass can override how the description is stored or returned.
        /// </summary>
        [DataMember(IsRequired = true)]
        public virtual string Description { get; set; }

        [DataMember(IsRequired = true)]
        public string LogoUrl { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }

        [DataMember(IsRequired = true)]
        public long CrmProductId { get; set; }

        [DataMember(IsRequired = true)]
        public long CrmPriceBookId { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsFree { get; set; }

        [DataMember(IsRequired = true)]
        public bool HidePrice { get; set; }
    }
}
