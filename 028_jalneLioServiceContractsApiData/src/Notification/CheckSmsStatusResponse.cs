/*
 * Response listing the status of each SMS asked about. It cannot be built without an array.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class CheckSmsStatusResponse
    {
        public CheckSmsStatusResponse(SmsSendingStatusInfo[] statuses)
        {
            // Throws ArgumentNullException on null. An empty array is allowed.
            Statuses = statuses ?? throw new ArgumentNullException(nameof(statuses));
        }

        [DataMember(Name = "statuses", IsRequired = true)]
        public SmsSendingStatusInfo[] Statuses { get; private set; }
    }
}
