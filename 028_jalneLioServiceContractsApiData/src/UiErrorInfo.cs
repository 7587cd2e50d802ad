/*
 * ErrorInfo with a UI message set at construction, alongside the message and HTTP status passed to
 * the base.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    [Serializable]
    [DataContract(Namespace = "Brarovo.Card.Presentation.Api")]
    public class UiErrorInfo : ErrorInfo
    {
        public UiErrorInfo()
        {}
        
        public UiErrorInfo(string uiMessage, string message, HttpStatusCode httpStatusCode) 
            : base(message, httpStatusCode)
        {
            // Sets the UiMessage declared in this class, which hides rather than shares
            // ErrorInfo.UiMessage.
            UiMessage = uiMessage;
        }

        /// <summary>Сообщение о ошибке, понятное для UI</summary>
        [DataMember(Name = "uiMessage", IsRequired = false)]
        public string UiMessage { get; set; }
    }
}
