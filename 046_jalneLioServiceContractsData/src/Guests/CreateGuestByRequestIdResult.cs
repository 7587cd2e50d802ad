/*
 * Wraps the guest token produced when a guest is created from a request id; it is set only by the
 * constructor.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class CreateGuestByRequestIdResult
    {
        public CreateGuestByRequestIdResult(string guestToken)
        {
            GuestToken = guestToken;
        }

        [DataMember(IsRequired = true)]
        public string GuestToken { get; private set; }
    }
}
