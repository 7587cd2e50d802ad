/*
 * An upsale offer: suggestion text plus the products it proposes, both required on the wire and
 * not checked by the constructor.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    [DataContract(Name = "upsale")]
    public sealed class Upsale
    {
        public Upsale(string suggestionText, Product[] products)
        {
            SuggestionText = suggestionText;
            Products = products;
        }

        [DataMember(Name = "suggestionText", IsRequired = true)]
        public string SuggestionText { get; set; }

        [DataMember(Name = "products", IsRequired = true)]
        public Product[] Products { get; set; }
    }
}
