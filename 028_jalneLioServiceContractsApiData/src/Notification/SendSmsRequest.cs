/*
 * Immutable SMS request holding a phone number and text.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class SendSmsRequest
    {
        /// <summary>
        /// Stores the values unchecked. The private setters keep them fixed after construction.
        /// </summary>
        public SendSmsRequest(string phoneNumber, string text)
        {
            PhoneNumber = phoneNumber;
            Text = text;
        }

        [DataMember(Name = "phoneNumber", IsRequired = true)]
        public string PhoneNumber { get; private set; }

        [DataMember(Name = "text", IsRequired = true)]
        public string Text { get; private set; }
    }
}
