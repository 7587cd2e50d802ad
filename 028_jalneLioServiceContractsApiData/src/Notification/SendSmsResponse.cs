/*
 * Response carrying the id assigned to a sent SMS.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class SendSmsResponse
    {
        public SendSmsResponse(Guid smsId)
        {
            SmsId = smsId;
        }

        /// <summary>
        /// Not required, and being a non-nullable Guid it defaults to Guid.Empty when absent.
        /// </summary>
        [DataMember(Name = "smsId", IsRequired = false)]
        public Guid SmsId { get; private set; }
    }
}
