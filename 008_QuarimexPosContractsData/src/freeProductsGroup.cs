/*
 * Group of free products tied to a source action, with a description for the user.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "freeProductsGroup")]
    public sealed class FreeProductsGroup
    {
        [DataMember(Name = "sourceActionId", IsRequired = true)]
        public Guid SourceActionId { get; set; }

        [DataMember(Name = "descriptionForUser", IsRequired = true)]
        public string DescriptionForUser { get; set; }

        /// <summary>
        /// Obsolete only raises compiler warnings; the member is still required on the wire, so it
        /// is sent along with Products.
        /// </summary>
        [Obsolete]
        [DataMember(Name = "productCodes", IsRequired = true)]
        public string[] ProductCodes { get; set; }

        [DataMember(Name = "products", IsRequired = true)]
        public FreeProduct[] Products { get; set; }
    }
}
