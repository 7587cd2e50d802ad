/*
 * Raises an API error with a fixed end-user message and HTTP 400 status.
 */
using System.Net;

namespace jalneLio.Common.Exceptions;

public class SendPushToInactiveOrganizationException : ApiExceptionWithEndUserMessage
{
    /// <summary>
    /// Takes no arguments, so every instance carries the same message and status.
    /// </summary>
    public SendPushToInactiveOrganizationException() : base("Ошибка отправки push-уведомления неактивной организации",
        HttpStatusCode.BadRequest)
    {
    }
}
