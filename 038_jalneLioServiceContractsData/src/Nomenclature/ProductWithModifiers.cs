/*
 * Pairs one product with its simple and group modifiers, each keyed by Guid, for data-contract
 * serialization. The serializer works on the private fields, while callers use the read-only
 * properties and fill the modifier dictionaries in place.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Nomenclature;

namespace jalneLio.Service.Contracts.Data.Nomenclature
{
    [DataContract]
    public class ProductWithModifiers
    {
        [DataMember]
        private readonly ProductInfo product;

        [DataMember]
        private readonly Dictionary<Guid, SimpleModifierInfoDto> modifiers = new Dictionary<Guid, SimpleModifierInfoDto>();

        [DataMember]
        private readonly Dictionary<Guid, GroupModifierInfoDto> groupModifiers = new Dictionary<Guid, GroupModifierInfoDto>();

        private ProductWithModifiers()
        { }

        public ProductWithModifiers(ProductInfo product)
        {
            this.product = product;
        }

        public ProductInfo Product => product;

        /// <summary>
        /// Returns the same dictionary instance the field holds, so entries added through it are
        /// the ones that get serialized.
        /// </summary>
        public Dictionary<Guid, SimpleModifierInfoDto> Modifiers => modifiers;

        public Dictionary<Guid, GroupModifierInfoDto> GroupModifiers => groupModifiers;
    }
}
