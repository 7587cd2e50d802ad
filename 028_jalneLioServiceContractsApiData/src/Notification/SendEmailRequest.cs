/*
 * Email request contract with a receiver, subject and body, all marked required for serialization.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class SendEmailRequest
    {
        /// <summary>
        /// Private, so outside code can only create a request through the three-argument
        /// constructor.
        /// </summary>
        private SendEmailRequest() { }

        /// <summary>
        /// Stores the arguments as given. It does no null or format checks.
        /// </summary>
        public SendEmailRequest(string receiver, string subject, string body)
        {
            Receiver = receiver;
            Subject = subject;
            Body = body;
        }

        [DataMember(Name = "receiver", IsRequired = true)]
        public string Receiver { get; set; }
        
        [DataMember(Name = "subject", IsRequired = true)]
        public string Subject { get; set; }
        
        [DataMember(Name = "body", IsRequired = true)]
        public string Body { get; set; }
    }
}
