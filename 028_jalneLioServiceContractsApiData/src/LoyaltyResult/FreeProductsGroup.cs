/*
 * Groups free products under the action they come from: text for the user, a plain list of product
 * codes, and FreeProduct entries with sizes. No argument is checked.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class FreeProductsGroup
    {
        public FreeProductsGroup(Guid sourceActionId, string descriptionForUser, string[] productCodes, FreeProduct[] products)
        {
            SourceActionId = sourceActionId;
            DescriptionForUser = descriptionForUser;
            ProductCodes = productCodes;
            Products = products;
        }

        [DataMember(Name = "sourceActionId")]
        public Guid SourceActionId { get; private set; }

        [DataMember(Name = "descriptionForUser")]
        public string DescriptionForUser { get; private set; }

        /// <summary>
        /// ProductCodes and Products are set independently; nothing here keeps them in step.
        /// </summary>
        [DataMember(Name = "productCodes")]
        public string[] ProductCodes { get; private set; }

        [DataMember(Name = "products")]
        public FreeProduct[] Products { get; private set; }
    }
}
