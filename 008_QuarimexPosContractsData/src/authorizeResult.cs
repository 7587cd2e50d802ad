/*
 * Authorization result holding user data with the card track and card number as given.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "authorizeResult")]
    public class AuthorizeResult
    {
        public AuthorizeResult(UserData userData, string cardTrack, string cardNumber)
        {
            this.UserData = userData;
            this.CardTrack = cardTrack;
            this.CardNumber = cardNumber;
        }

        [DataMember(Name = "userData")]
        public UserData UserData { get; set; }

        [DataMember(Name = "cardTrack")]
        public string CardTrack { get; set; }

        [DataMember(Name = "cardNumber")]
        public string CardNumber { set; get; }

        public override string ToString()
        {
            // Only the track is masked, and CardNumber is left out; a 16-character track prints
            // its first and last 4 characters with 8 stars between, and a null track prints
            // nothing.
            return $"{UserData},cardTrack={CardTrack?.Mask()}";
        }
    }
}
