/*
 * A product allowed in a combo group, identified by code and size, with a list of forbidden
 * modifier codes, a price modification amount and a position. No argument is checked, so the
 * strings and the array may be null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class ComboProduct
    {
        public ComboProduct(string code, string size, string[] forbiddenModifiersCodes, decimal priceModificationAmount, int position)
        {
            Code = code;
            Size = size;
            ForbiddenModifiersCodes = forbiddenModifiersCodes;
            PriceModificationAmount = priceModificationAmount;
            Position = position;
        }

        [DataMember(Name = "code")]
        public string Code { get; private set; }

        [DataMember(Name = "size")]
        public string Size { get; private set; }

        [DataMember(Name = "forbiddenModifiersCodes")]
        public string[] ForbiddenModifiersCodes { get; private set; }

        [DataMember(Name = "priceModificationAmount")]
        public decimal PriceModificationAmount { get; private set; }
        
        /// <summary>
        /// Any int is accepted, including negatives and values repeated across products.
        /// </summary>
        [DataMember(Name = "position")]
        public int Position { get; private set; }
    }
}
