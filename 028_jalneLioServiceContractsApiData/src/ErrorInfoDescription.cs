/*
 * Slimmer error payload with only an error code, description, HTTP status and nullable integration
 * flag, all optional on the wire. The four-argument constructor sets each of them, while the
 * parameterless one leaves the status at 0.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    /// <summary> Информация об ошибке</summary>
    [Serializable]
    [DataContract(Namespace = "Brarovo.Card.Presentation.Api")]
    public class ErrorInfoDescription
    {
        public ErrorInfoDescription() { }

        public ErrorInfoDescription(string errorCode, string description, HttpStatusCode httpStatusCode, bool? isIntegrationError) {
            ErrorCode = errorCode;
            Description = description;
            HttpStatusCode = httpStatusCode;
            // A null flag is kept as null, distinct from false.
            IsIntegrationError = isIntegrationError;
        }


        [DataMember(Name = "errorCode", IsRequired = false)]
        public string ErrorCode { get; set; }


        /// <summary>Подробное описание ошибки</summary>
        [DataMember(Name = "description", IsRequired = false)]
        public string Description { get; set; }

        /// <summary>Код HTTP-статуса ответа</summary>
        [DataMember(Name = "httpStatusCode", IsRequired = false)]
        public HttpStatusCode HttpStatusCode { get; set; }

        /// <summary>Признак ошибки интеграции</summary>
        [DataMember(Name = "isIntegrationError", IsRequired = false)]
        public bool? IsIntegrationError { get; set; }

        /// <summary>
        /// Omits the integration flag: new ErrorInfoDescription("E1", "bad",
        /// HttpStatusCode.NotFound, null) gives "Description:bad HttpStatus:NotFound ErrorCode:E1".
        /// </summary>
        public override string ToString() {
            return $"Description:{Description} HttpStatus:{HttpStatusCode} ErrorCode:{ErrorCode}";
        }
    }
}
