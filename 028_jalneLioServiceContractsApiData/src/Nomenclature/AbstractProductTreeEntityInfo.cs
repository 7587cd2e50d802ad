/*
 * Holds the fields shared by every product tree entity: id, code, name, texts, tags, deletion flag
 * and SEO strings. AbstractProductInfo extends it. All members use plain DataMember settings, so
 * null values are still emitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary>
    /// Описание базовой сущности дерева продуктов 
    /// </summary>
    [DataContract]
    public class AbstractProductTreeEntityInfo
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "additionalInfo")]
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// May be null. AbstractProductTreeEntityInfoStored keeps it only when it has at least one
        /// tag.
        /// </summary>
        [DataMember(Name = "tags")]
        public List<string> Tags { get; set; }

        /// <summary>
        /// A flag, not a removal: entities with true are still carried and serialized.
        /// </summary>
        [DataMember(Name = "isDeleted")]
        public bool IsDeleted { get; set; }
        
        [DataMember(Name = "seoDescription")]
        public string SeoDescription { get; set; }

        [DataMember(Name = "seoText")]
        public string SeoText { get; set; }

        [DataMember(Name = "seoKeywords")]
        public string SeoKeywords { get; set; }

        [DataMember(Name = "seoTitle")]
        public string SeoTitle { get; set; }
    }
}
