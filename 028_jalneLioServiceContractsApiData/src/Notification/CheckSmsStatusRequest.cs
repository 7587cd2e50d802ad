using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    /// <summary>
    /// Request for the statuses of previously sent SMS messages by their ids.
    /// </summary>
    [DataContract]
    public class CheckSmsStatusRequest
    {
        /// <summary>
        /// Создать запрос на проверку статусов СМС
        /// </summary>
        /// <param name="smsIds">Идентификаторы СМС, статус которых нужно проверить</param>
        public CheckSmsStatusRequest(Guid[] smsIds)
        {
            // Stored as given; a null array is not rejected here.
            SmsIds = smsIds;
        }

        [DataMember(Name = "smsIds", IsRequired = true)]
        public Guid[] SmsIds { get; private set; }
    }
}
