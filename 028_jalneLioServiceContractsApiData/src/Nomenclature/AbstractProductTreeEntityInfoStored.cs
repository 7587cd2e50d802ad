/*
 * Compact storage form of the shared tree-entity fields, filled from an
 * AbstractProductTreeEntityInfo. AbstractProductInfoStored builds on it by calling this
 * constructor first. Every member has EmitDefaultValue = false, so Guid.Empty ids, null strings,
 * false flags and null tags are not written out.
 */
using System.Runtime.Serialization;
using System.Linq;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    [DataContract]
    public class AbstractProductTreeEntityInfoStored
    {
        /// <summary>
        /// Dereferences source right away, so a null source throws. There is no parameterless
        /// constructor, so code must always create instances from a source.
        /// </summary>
        public AbstractProductTreeEntityInfoStored(AbstractProductTreeEntityInfo source)
        {
            Id = source.Id;
            Code = source.Code;
            Name = source.Name;
            Description = source.Description;
            AdditionalInfo = source.AdditionalInfo;
            IsDeleted = source.IsDeleted;
            SeoDescription = source.SeoDescription;
            SeoText = source.SeoText;
            SeoKeywords = source.SeoKeywords;
            SeoTitle = source.SeoTitle;
            // Keeps the same List instance only when it has elements. Null and empty both become
            // null, so an empty tag list is not stored.
            Tags = source.Tags?.Any() ?? false ? source.Tags : null;
        }
        
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public System.Guid Id { get; set; }

        [DataMember(Name = "code", EmitDefaultValue = false)]
        public string Code { get; set; }

        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Name = "description", EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Name = "additionalInfo", EmitDefaultValue = false)]
        public string AdditionalInfo { get; set; }

        [DataMember(Name = "tags", EmitDefaultValue = false)]
        public System.Collections.Generic.List<string> Tags { get; set; }

        /// <summary>
        /// Stored under "d" instead of "isDeleted", and omitted when false, so only deleted
        /// entities carry the field.
        /// </summary>
        [DataMember(Name = "d", EmitDefaultValue = false)]
        public bool IsDeleted { get; set; }
        
        [DataMember(Name = "seoDescription", EmitDefaultValue = false)]
        public string SeoDescription { get; set; }

        [DataMember(Name = "seoText", EmitDefaultValue = false)]
        public string SeoText { get; set; }

        [DataMember(Name = "seoKeywords", EmitDefaultValue = false)]
        public string SeoKeywords { get; set; }

        [DataMember(Name = "seoTitle", EmitDefaultValue = false)]
        public string SeoTitle { get; set; }
    }
}
