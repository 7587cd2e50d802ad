/*
 * Error payload for API replies: codes, message, description, HTTP status, a UI-facing message and
 * an integration flag, every member optional. The constructors fill only Message, or Message and
 * HttpStatusCode, and the rest is set through properties. ToString flattens all fields except the
 * integration flag into one line.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    /// <summary> Информация об ошибке</summary>
    [Serializable]
    [DataContract(Namespace = "Brarovo.Card.Presentation.Api")]
    public class ErrorInfo
    {
        /// <summary>
        /// Leaves every member at its default, so HttpStatusCode is the enum value 0, which names
        /// no HTTP status.
        /// </summary>
        public ErrorInfo() { }

        public ErrorInfo(string message) {
            Message = message;
        }

        /// <summary>Конструктор</summary>
        /// <param name="message">Сообщение об ошибке</param>
        /// <param name="httpStatusCode">Код HTTP-статуса ответа</param>
        public ErrorInfo(string message, HttpStatusCode httpStatusCode) {
            Message = message;
            HttpStatusCode = httpStatusCode;
        }

        [DataMember(Name = "code", IsRequired = false)]
        public string Code { get; set; }


        [DataMember(Name = "errorCode", IsRequired = false)]
        public string ErrorCode { get; set; }

        /// <summary>Сообщение об ошибке (deprecated, use Description instead)</summary>
        [DataMember(Name = "message", IsRequired = false)]
        public string Message { get; set; }


        /// <summary>Подробное описание ошибки</summary>
        [DataMember(Name = "description", IsRequired = false)]
        public string Description { get; set; }

        /// <summary>Код HTTP-статуса ответа</summary>
        [DataMember(Name = "httpStatusCode", IsRequired = false)]
        public HttpStatusCode HttpStatusCode { get; set; }

        /// <summary>Сообщение о ошибке, понятное для UI (по стандарту локализованное)</summary>
        [DataMember(Name = "uiMessage", IsRequired = false)]
        public string UiMessage { get; set; }

        /// <summary>Признак ошибки интеграции</summary>
        [DataMember(Name = "isIntegrationError", IsRequired = false)]
        public bool? IsIntegrationError { get; set; }

        /// <summary>
        /// Null strings print as empty and an unset status as 0: new ErrorInfo("x").ToString()
        /// gives "Code: Message:x Description: HttpStatus:0 UiMessage:  ErrorCode: ".
        /// </summary>
        public override string ToString() {
            return string.Format("Code:{0} Message:{1} Description:{2} HttpStatus:{3} UiMessage: {4} ErrorCode: {5}", Code, Message, Description,
                                 HttpStatusCode, UiMessage, ErrorCode);
        }
    }
}
