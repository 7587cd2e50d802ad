/*
 * Empty request contract for asking whether SMS sending is possible.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class SmsSendingPossibilityRequest
    {
    }
}
