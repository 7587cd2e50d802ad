/*
 * Empty data contract used as the reply to an email send.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notification
{
    [DataContract]
    public class SendEmailResponse
    {
    }
}
