/*
 * Free-product group tied to a source action. It holds a user-facing description and lists its
 * products twice: as obsolete code strings and as FreeProduct entries.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "freeProductsGroup")]
    public sealed class FreeProductsGroup
    {
        [DataMember(Name = "sourceActionId", IsRequired = true)]
        public Guid SourceActionId { get; set; }

        [DataMember(Name = "descriptionForUser", IsRequired = true)]
        public string DescriptionForUser { get; set; }

        /// <summary>
        /// Codes to which you can add a free product.
        /// </summary>
        [Obsolete]
        [DataMember(Name = "productCodes", IsRequired = true)]
        public string[] ProductCodes { get; set; }

        /// <summary>
        /// Products carries per-size rules through FreeProduct.Sizes, which the plain code strings
        /// in ProductCodes cannot express.
        /// </summary>
        [DataMember(Name = "products", IsRequired = true)]
        public FreeProduct[] Products { get; set; }
    }
}
