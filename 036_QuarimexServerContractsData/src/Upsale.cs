/*
 * Links an action to a suggestion text and a set of product codes, with every member marked
 * required.
 */
namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Card loyalty upsale information to source action identifier.
    /// </summary>
    [DataContract(Name = "upsale")]
    public sealed class Upsale
    {
        [DataMember(Name = "sourceActionId", IsRequired = true)]
        public Guid SourceActionId { get; set; }

        [DataMember(Name = "suggestionText", IsRequired = true)]
        public string SuggestionText { get; set; }

        /// <summary>
        /// IsRequired only demands that the member be present, so an empty array is still accepted.
        /// </summary>
        [DataMember(Name = "productCodes", IsRequired = true)]
        public string[] ProductCodes { get; set; }
    }
}
