/*
 * Request that pairs a card number with a phone number; the parameterless constructor leaves both
 * null for property setting, and the other constructor stores both values without checks.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System.Runtime.Serialization;

    [DataContract(Name = "bindCardToPhoneRequest")]
    public sealed class BindCardToPhoneRequest
    {
        public BindCardToPhoneRequest() { }

        public BindCardToPhoneRequest(string cardNumber, string phoneNumber)
        {
            CardNumber = cardNumber;
            PhoneNumber = phoneNumber;
        }

        [DataMember(Name = "cardNumber")]
        public string CardNumber { get; set;  }

        [DataMember(Name = "phoneNumber")]
        public string PhoneNumber { get; set; }
    }
}
