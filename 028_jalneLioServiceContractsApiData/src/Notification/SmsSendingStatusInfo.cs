/*
 * Immutable status record for one SMS, built through its constructor: the SMS id, its sending
 * status and an optional internal error text.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class SmsSendingStatusInfo
    {
        public SmsSendingStatusInfo(Guid smsId, SmsSendingStatus status, string internalError)
        {
            SmsId = smsId;
            Status = status;
            InternalError = internalError;
        }
        
        [DataMember(Name = "smsId", IsRequired = true)]
        public Guid SmsId { get; private set; }

        [DataMember(Name = "status", IsRequired = true)]
        public SmsSendingStatus Status { get; private set; }

        /// <summary>
        /// Optional and may be null when no error was recorded.
        /// </summary>
        [DataMember(Name = "internalError", IsRequired = false)]
        public string InternalError { get; private set; }
    }
}
