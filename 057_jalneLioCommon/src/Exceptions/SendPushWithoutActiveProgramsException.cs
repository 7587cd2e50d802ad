using System.Net;

namespace jalneLio.Common.Exceptions
{
    /// <summary>
    /// Исключение при отправке push-уведомления гостю без активных маркетинговых программ
    /// </summary>
    public class SendPushWithoutActiveProgramsException : ApiExceptionWithEndUserMessage
    {
        /// <inheritdoc cref="SendPushWithoutActiveProgramsException"/>
        public SendPushWithoutActiveProgramsException() : base("Ошибка отправки push-уведомления без существующих маркетинговых программ", HttpStatusCode.BadRequest)
        { }
    }
}
