/*
 * Wraps the single token string returned when a Google card is created; it is required and set
 * only through the constructor.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class CreateGoogleCardResult
    {
        public CreateGoogleCardResult(string javaScriptWebToken)
        {
            JavaScriptWebToken = javaScriptWebToken;
        }

        [DataMember(IsRequired = true)]
        public string JavaScriptWebToken { get; private set; }
    }
}
