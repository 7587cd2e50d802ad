/*
 * Upsell suggestion made of a source action id, a suggestion text and product codes, all required
 * when deserialized; the constructor stores the product code array by reference without copying
 * it.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "upsale")]
    public sealed class Upsale
    {
        public Upsale(Guid sourceActionId, string suggestionText, string[] productCodes)
        {
            SourceActionId = sourceActionId;
            SuggestionText = suggestionText;
            ProductCodes = productCodes;
        }

        [DataMember(Name = "sourceActionId", IsRequired = true)]
        public Guid SourceActionId { get; set; }

        [DataMember(Name = "suggestionText", IsRequired = true)]
        public string SuggestionText { get; set; }

        [DataMember(Name = "productCodes", IsRequired = true)]
        public string[] ProductCodes { get; set; }
    }
}
